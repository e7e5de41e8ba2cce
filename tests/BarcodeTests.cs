/*
 * Exercises the SDK's one- and two-dimensional barcode calls through the api object inherited from
 * SdkTest. Each test adds objects with SetBarcode1dData or SetBarcode2dData, starting from an
 * empty item name so the call creates an object and writes its name back. It then reads that
 * object with the matching get call. The read-back sizes show that the library replaces the placed
 * rectangle's width, and for 2D codes both sides, with the size the symbol needs. The last test
 * renders a preview and checks that drawing stays inside the read-back boxes.
 */
using System.Drawing;
using LayoutDesigner2_SDK;
using Xunit;

namespace LabelSdk.Tests
{
    public class BarcodeTests : SdkTest
    {
        /// <summary>
        /// Shared JAN-13 data string, used wherever a test needs a valid 1D code.
        /// </summary>
        private const string Jan13 = "4901234567894";

        /// <summary>
        /// Adds a 1D barcode and returns the name the library writes into item, failing the test at
        /// once if the call returns false. The 10 by 40 rectangle fixes only the height, because
        /// the width is recalculated, as the size asserts below show.
        /// </summary>
        private string Add1d(string data, int source, int type, int hri, int width, int x = 10, int y = 10, int angle = 0)
        {
            string item = "";
            Assert.True(api.SetBarcode1dData(ref item, new Rectangle(x, y, 10, 40), data, source, type, hri, width, angle));
            return item;
        }

        /// <summary>
        /// Adds a 2D code holding "HELLO 123" as text data at angle 0. The 10 by 10 size is only a
        /// starting box, since the read-back size depends on cell size and symbol settings.
        /// </summary>
        private string Add2d(int type, int cell, int ecc, int symbol, int colum, int x = 10, int y = 10)
        {
            string item = "";
            Assert.True(api.SetBarcode2dData(ref item, new Rectangle(x, y, 10, 10), "HELLO 123", LibApi.BARCODE_SOURCE_TEXT,
                type, cell, ecc, symbol, colum, LibApi.OBJECT_ANGLE0));
            return item;
        }

        /// <summary>
        /// Reads a 1D barcode's settings into the caller's ref variables and returns its stored
        /// rectangle; the angle is read but discarded.
        /// </summary>
        private Rectangle Get1d(string item, ref string data, ref int source, ref int type, ref int hri, ref int width)
        {
            Rectangle r = new Rectangle();
            int angle = 0;
            Assert.True(api.GetBarcode1dData(item, ref r, ref data, ref source, ref type, ref hri, ref width, ref angle));
            return r;
        }

        [Fact]
        public void Jan13WidthFollowsBarWidthAndReadsBack()
        {
            string data = null;
            // Start values such as source and width of -1 differ from the expected results, so the
            // asserts prove GetBarcode1dData wrote them. The same variables are reused by both
            // reads, so the later asserts check the second, wide object.
            int source = -1, type = 0, hri = 0, width = -1;
            Rectangle thin = Get1d(Add1d(Jan13, LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE1D_TYPE_JAN13,
                LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH1), ref data, ref source, ref type, ref hri, ref width);
            Rectangle wide = Get1d(Add1d(Jan13, LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE1D_TYPE_JAN13,
                LibApi.HRI_LOCATE_BOTTOM, LibApi.BAR_WIDTH3), ref data, ref source, ref type, ref hri, ref width);
            // On the default page the thin code is 95 dots wide, and BAR_WIDTH3 makes it exactly
            // three times that. The height stays at the 40 given to Add1d.
            Assert.Equal(95, thin.Width);
            Assert.Equal(3 * thin.Width, wide.Width);
            Assert.Equal(40, wide.Height);
            Assert.Equal(Jan13, data);
            Assert.Equal(LibApi.BARCODE_SOURCE_TEXT, source);
            Assert.Equal(LibApi.BARCODE1D_TYPE_JAN13, type);
            Assert.Equal(LibApi.HRI_LOCATE_BOTTOM, hri);
            Assert.Equal(LibApi.BAR_WIDTH3, width);
        }

        [Fact]
        public void SybedorBarWidthIsOneDotWiderAndReadsBack()
        {
            // NewPage switches to PRINTER_SK1_21 before any object is added, and this changes how
            // bar width maps to dots.
            NewPage(LibApi.PRINTER_SK1_21);
            foreach (int w in new[] { LibApi.BAR_WIDTH1, LibApi.BAR_WIDTH4 })
            {
                string data = null;
                int source = 0, type = 0, hri = 0, width = -1;
                Rectangle r = Get1d(Add1d(Jan13, LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE1D_TYPE_JAN13,
                    LibApi.HRI_LOCATE_NONE, w), ref data, ref source, ref type, ref hri, ref width);
                // On this printer the expected width is 95 * (w + 2) for each bar width w, while
                // the stored bar width still reads back as w unchanged.
                Assert.Equal(95 * (w + 2), r.Width);
                Assert.Equal(w, width);
            }
        }

        [Fact]
        public void SetBarcode1dDataRejectsBadDataAndSettingsWithoutAddingAnObject()
        {
            // Each row differs from the base row {0, 0, JAN13, 0, 0} in exactly one field: the
            // lettered data string, source 2, type 0, type 10, hri 4 or width 4.
            int[][] bad = {         // data index, source, type, hri, width
                new[] { 1, 0, LibApi.BARCODE1D_TYPE_JAN13, 0, 0 }, new[] { 0, 2, LibApi.BARCODE1D_TYPE_JAN13, 0, 0 },
                new[] { 0, 0, 0, 0, 0 }, new[] { 0, 0, 10, 0, 0 }, new[] { 0, 0, LibApi.BARCODE1D_TYPE_JAN13, 4, 0 },
                new[] { 0, 0, LibApi.BARCODE1D_TYPE_JAN13, 0, 4 } };
            string[] data = { Jan13, "49012345678AB" };
            foreach (int[] b in bad)
            {
                string item = "";
                // Every rejected call must return false and set the 1D set error code, whichever
                // field was bad.
                Assert.False(api.SetBarcode1dData(ref item, new Rectangle(10, 10, 10, 40), data[b[0]], b[1], b[2], b[3], b[4],
                    LibApi.OBJECT_ANGLE0));
                Assert.Equal(LibApi.ERROR_CODE_BARCODE_1D_OBJECT_SET, api.ResultErrorCode);
            }
            string[] list = new string[16];
            // count starts at -1 so the assert proves GetObjectList wrote 0. Its return value is
            // not checked, because on an empty page it returns false, as
            // DeleteRemovesFromObjectList in EditTests expects.
            int count = -1;
            api.GetObjectList(ref list, ref count);
            Assert.Equal(0, count);
        }

        [Fact]
        public void QrSideGrowsWithCellSizeAndSettingsReadBack()
        {
            Rectangle r = new Rectangle();
            string data = null;
            int source = 0, type = 0, cell = 0, ecc = 0, symbol = 0, colum = -1, angle = 0;
            // Symbol 3 with cell size 2 gives a 58-dot square, and colum passed as 0 must read
            // back as 0 for a QR code.
            string small = Add2d(LibApi.BARCODE2D_TYPE_QRCODE, 2, LibApi.QRCODE_ECC_Q, 3, 0);
            Assert.True(api.GetBarcode2dData(small, ref r, ref data, ref source, ref type, ref cell, ref ecc, ref symbol,
                ref colum, ref angle));
            Assert.Equal(new Size(58, 58), r.Size);             // version 3: 29 modules of 2 dots
            Assert.Equal(new[] { 2, LibApi.QRCODE_ECC_Q, 3, 0 }, new[] { cell, ecc, symbol, colum });
            Assert.Equal("HELLO 123", data);

            // Same symbol with cell size 4: the module count is unchanged, so the side doubles to
            // 29 * 4 = 116 dots.
            string big = Add2d(LibApi.BARCODE2D_TYPE_QRCODE, 4, LibApi.QRCODE_ECC_Q, 3, 0);
            Assert.True(api.GetBarcode2dData(big, ref r, ref data, ref source, ref type, ref cell, ref ecc, ref symbol,
                ref colum, ref angle));
            Assert.Equal(new Size(116, 116), r.Size);
            Assert.Equal(4, cell);
        }

        [Fact]
        public void MicroPdf417ColumnCountComesBackInColum()
        {
            Rectangle r = new Rectangle();
            string data = null;
            // symbol and colum start at -1 so both asserts prove the values were written.
            int source = 0, type = 0, cell = 0, ecc = 0, symbol = -1, colum = -1, angle = 0;
            string item = Add2d(LibApi.BARCODE2D_TYPE_MICRO_PDF417, 1, 0, 0, LibApi.MICRO_PDF417_COLUMNS_SIZE3);
            Assert.True(api.GetBarcode2dData(item, ref r, ref data, ref source, ref type, ref cell, ref ecc, ref symbol,
                ref colum, ref angle));
            Assert.Equal(LibApi.MICRO_PDF417_COLUMNS_SIZE3, colum);
            Assert.Equal(0, symbol);
            Assert.Equal(82, r.Width);                          // 3 columns drawn

            string bad = "";
            // A column value of 4 is rejected for MicroPDF417 with the 2D set error code.
            Assert.False(api.SetBarcode2dData(ref bad, new Rectangle(10, 10, 10, 10), "HELLO", LibApi.BARCODE_SOURCE_TEXT,
                LibApi.BARCODE2D_TYPE_MICRO_PDF417, 1, 0, 0, 4, LibApi.OBJECT_ANGLE0));
            Assert.Equal(LibApi.ERROR_CODE_BARCODE_2D_OBJECT_SET, api.ResultErrorCode);
        }

        [Fact]
        public void SerialBarcodeShowsTheSerialString()
        {
            // Serial settings for barcode objects are made before the serial barcode is added. The
            // read-back data is this "000000" string, not the "ignored" text passed to Add1d.
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_BARCODE, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_INC,
                1, 1, "000000", 0, 999));
            string item = Add1d("ignored", LibApi.BARCODE_SOURCE_SERIAL, LibApi.BARCODE1D_TYPE_CODE128,
                LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH1);
            // A plain-text JAN-13 is added after the serial code and before it is read back, so
            // the read covers the serial object with another barcode on the page.
            Add1d(Jan13, LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE1D_TYPE_JAN13, LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH1);
            string data = null;
            int source = -1, type = 0, hri = 0, width = 0;
            Get1d(item, ref data, ref source, ref type, ref hri, ref width);
            Assert.Equal("000000", data);
            Assert.Equal(LibApi.BARCODE_SOURCE_SERIAL, source);
        }

        [Fact]
        public void PreviewDrawsBarsAndModulesInsideTheirBoxes()
        {
            string data = null;
            int source = 0, type = 0, hri = 0, width = 0;
            // Placed at (40, 40) with BAR_WIDTH2; twice the 95-dot thin width gives the 190-wide
            // box asserted below.
            Rectangle bars = Get1d(Add1d(Jan13, LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE1D_TYPE_JAN13,
                LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH2, 40, 40), ref data, ref source, ref type, ref hri, ref width);
            // Turned by OBJECT_ANGLE90, so the read-back size swaps to 40 wide by 95 high.
            Rectangle turned = Get1d(Add1d(Jan13, LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE1D_TYPE_JAN13,
                LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH1, 400, 150, LibApi.OBJECT_ANGLE90), ref data, ref source, ref type,
                ref hri, ref width);
            Rectangle qr = new Rectangle();
            int cell = 0, ecc = 0, symbol = 0, colum = 0, angle = 0;
            Assert.True(api.GetBarcode2dData(Add2d(LibApi.BARCODE2D_TYPE_QRCODE, 3, LibApi.QRCODE_ECC_M, 2, 0, 200, 200),
                ref qr, ref data, ref source, ref type, ref cell, ref ecc, ref symbol, ref colum, ref angle));
            Assert.Equal(new Rectangle(40, 40, 190, 40), bars);
            Assert.Equal(new Size(40, 95), turned.Size);
            Assert.Equal(new Rectangle(200, 200, 75, 75), qr);  // version 2: 25 modules of 3 dots

            Bitmap bmp = Preview();
            // The boxes are far enough apart that no box grown by 15 dots reaches another. For
            // example, the bars' grown box ends at y 95, while the QR code's grown box starts at y
            // 185.
            foreach (Rectangle box in new[] { bars, turned, qr })
            {
                Rectangle near = box;
                near.Inflate(15, 15);
                // BlackIn for each box must exceed a quarter of its area (for the bars, 190 * 40 /
                // 4 = 1900). It must also stay the same when the box grows by 15 dots on every
                // side, so the margin adds nothing.
                Assert.True(BlackIn(bmp, box) > box.Width * box.Height / 4);
                Assert.Equal(BlackIn(bmp, box), BlackIn(bmp, near));
            }
        }
    }
}
