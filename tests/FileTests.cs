/*
 * Round-trips a label layout through the SOP file functions. Objects of every kind are added and
 * the layout is saved, then a different page is made and the file is loaded back. The object
 * names, the rendered preview and each object's stored fields must then match what was set. A
 * second test feeds four loads that must fail: each must zero the reported size and keep the
 * current layout. A third test prints with auto-save on and expects the file to be rewritten with
 * the serial value that follows the last printed copy.
 */
using System.Drawing;
using System.IO;
using LayoutDesigner2_SDK;
using Xunit;

namespace LabelSdk.Tests
{
    public class FileTests : SdkTest
    {
        /// <summary>
        /// Reads the layout's object names into a 20-slot buffer and trims it to the count the SDK
        /// reports, so a layout with 3 objects yields a 3-element array that compares by content.
        /// </summary>
        private string[] Objects()
        {
            string[] list = new string[20];
            int count = 0;
            Assert.True(api.GetObjectList(ref list, ref count));
            System.Array.Resize(ref list, count);
            return list;
        }

        /// <summary>
        /// Checks the sizes first, then compares the two images dot by dot; the failure message
        /// names the first pixel that differs.
        /// </summary>
        private static void SamePixels(Bitmap a, Bitmap b)
        {
            Assert.Equal(a.Size, b.Size);
            for (int y = 0; y < a.Height; y++)
                for (int x = 0; x < a.Width; x++)
                    Assert.True(a.GetPixel(x, y) == b.GetPixel(x, y), "pixel " + x + "," + y);
        }

        [Fact]
        public void SavedLayoutLoadsBackWithTheSameObjectsAndPicture()
        {
            // A 16 x 8 PNG, white except for its left 8 x 8 square, gives the image object a known
            // pattern to check after the load.
            string png = Path.Combine(dir, "img.png");
            using (Bitmap src = new Bitmap(16, 8))
            {
                using (Graphics g = Graphics.FromImage(src)) g.Clear(Color.White);
                for (int x = 0; x < 8; x++) for (int y = 0; y < 8; y++) src.SetPixel(x, y, Color.Black);
                src.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            }
            // The text object uses the base class's fixed box (10, 10, 200, 40); the other names
            // start empty and are filled by each Set call through ref.
            string text = AddText("Hello", LibApi.TEXT_SOURCE_TEXT), ptext = "", rect = "", fill = "", line = "",
                image = "", bar1 = "", bar2 = "", macro = "";
            Assert.True(api.SetPTextData(ref ptext, new Rectangle(10, 60, 0, 0), "PT", LibApi.TEXT_SOURCE_TEXT,
                LibApi.PTEXT_FONTB, 1, 0, 1, 2, 3, LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetRectData(ref rect, new Rectangle(300, 10, 100, 50), 3, LibApi.LINE_TYPE_DASH, LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetFillData(ref fill, new Rectangle(420, 10, 40, 30), LibApi.FILL_COLOR_BLACK, LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetLineData(ref line, new Point(10, 390), new Point(500, 390), 2, LibApi.LINE_TYPE_SOLID, LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetImageData(ref image, new Rectangle(480, 60, 16, 8), png, LibApi.IMAGE_CONVERT_SIMPLE, 128, false, LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetBarcode1dData(ref bar1, new Rectangle(10, 120, 0, 60), "ABC123", LibApi.BARCODE_SOURCE_TEXT,
                LibApi.BARCODE1D_TYPE_CODE128, LibApi.HRI_LOCATE_BOTTOM, LibApi.BAR_WIDTH2, LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetBarcode2dData(ref bar2, new Rectangle(300, 120, 0, 0), "QR data", LibApi.BARCODE_SOURCE_TEXT,
                LibApi.BARCODE2D_TYPE_QRCODE, 4, LibApi.QRCODE_ECC_M, 0, 0, LibApi.OBJECT_ANGLE90));
            Assert.True(api.SetMacroData(ref macro, new[] { "FEED,10", "FULL_CUT" }, new[] { "PARTIAL_CUT" }));
            // The names and the preview are taken before saving, so the reloaded layout can be
            // checked against them.
            string[] names = Objects();
            Bitmap before = Preview();
            string file = Path.Combine(dir, "layout.sop");
            Assert.True(api.SaveSopFile(file));

            // Switching to another printer model and page size first makes sure the later checks
            // see what the file restored, not what was still in memory.
            Assert.True(api.NewSopFile(LibApi.PRINTER_SK4_21, 320, 200, 0, 0));
            // Starts negative so the assertion below proves the load wrote the size, which must
            // equal the file's byte length.
            int size = -5;
            Assert.True(api.LoadSopFile(file, ref size));
            Assert.Equal(new FileInfo(file).Length, size);
            Assert.Equal(names, Objects());
            SamePixels(before, Preview());

            Rectangle r = Rectangle.Empty;
            string s = "", font = "";
            // Every output starts at -1 so that a field the getter fails to write cannot match an
            // expected value by accident.
            int source = -1, a = -1, b = -1, c = -1, d = -1, e = -1, f = -1, angle = -1, pt = -1, cs = -1, al = -1;
            bool auto = true;
            Assert.True(api.GetTextData(text, ref r, ref s, ref source, ref font, ref pt, ref a, ref b, ref c, ref d, ref cs, ref al, ref auto, ref angle));
            // The font, size, character set and false auto-size flag expected here are the values
            // AddText passed.
            Assert.Equal(new object[] { new Rectangle(10, 10, 200, 40), "Hello", LibApi.TEXT_SOURCE_TEXT, "DejaVu Sans", 16, LibApi.CHARACTER_SET_EURO, false },
                new object[] { r, s, source, font, pt, cs, auto });
            Assert.True(api.GetPTextData(ptext, ref r, ref s, ref source, ref a, ref b, ref c, ref d, ref e, ref f, ref angle));
            Assert.Equal(new object[] { "PT", LibApi.PTEXT_FONTB, 1, 0, 1, 2, 3 }, new object[] { s, a, b, c, d, e, f });
            Assert.True(api.GetRectData(rect, ref r, ref a, ref b, ref angle));
            Assert.Equal(new object[] { new Rectangle(300, 10, 100, 50), 3, LibApi.LINE_TYPE_DASH }, new object[] { r, a, b });
            Assert.True(api.GetFillData(fill, ref r, ref a, ref angle));
            Assert.Equal(new object[] { new Rectangle(420, 10, 40, 30), LibApi.FILL_COLOR_BLACK }, new object[] { r, a });
            Point st = Point.Empty, ed = Point.Empty;
            Assert.True(api.GetLineData(line, ref st, ref ed, ref a, ref b, ref angle));
            Assert.Equal(new object[] { new Point(10, 390), new Point(500, 390), 2 }, new object[] { st, ed, a });
            Bitmap bmp = null;
            // The auto variable is reused for the image's own flag, which the save and the load
            // must keep false.
            Assert.True(api.GetImageData(image, ref r, ref bmp, ref auto, ref angle));
            Assert.Equal(new object[] { new Rectangle(480, 60, 16, 8), new Size(16, 8), false }, new object[] { r, bmp.Size, auto });
            // The top-left dot comes from the black square of the source PNG and the bottom-right
            // dot from its white half.
            Assert.True(Black(bmp, 0, 0) && !Black(bmp, 15, 7));
            Assert.True(api.GetBarcode1dData(bar1, ref r, ref s, ref source, ref a, ref b, ref c, ref angle));
            Assert.Equal(new object[] { "ABC123", LibApi.BARCODE1D_TYPE_CODE128, LibApi.HRI_LOCATE_BOTTOM, LibApi.BAR_WIDTH2 }, new object[] { s, a, b, c });
            Assert.True(api.GetBarcode2dData(bar2, ref r, ref s, ref source, ref a, ref b, ref c, ref d, ref e, ref angle));
            // Only this barcode was set at 90 degrees, so its angle is part of the check.
            Assert.Equal(new object[] { "QR data", LibApi.BARCODE2D_TYPE_QRCODE, 4, LibApi.QRCODE_ECC_M, LibApi.OBJECT_ANGLE90 },
                new object[] { s, a, b, c, angle });
            string[] start = null, end = null;
            Assert.True(api.GetMacroData(macro, ref start, ref end));
            Assert.Equal(new[] { "FEED,10", "FULL_CUT" }, start);
            Assert.Equal(new[] { "PARTIAL_CUT" }, end);
        }

        [Fact]
        public void LoadingAMissingOrForeignFileFails()
        {
            // Three files that exist but are not layouts: a standalone macro file, an SOP root
            // element with no content, and plain text; with the missing path they make four loads
            // that must fail.
            string macro = Path.Combine(dir, "macro.xml"), empty = Path.Combine(dir, "empty.sop"), junk = Path.Combine(dir, "junk.sop");
            api.InitStandaloneMacro();
            Assert.True(api.SaveStandaloneMacro(macro));
            File.WriteAllText(empty, "<SOP_FILE />");
            File.WriteAllText(junk, "not a layout");
            // The object added before the failed loads must still be the only object afterwards.
            string kept = AddText("Kept", LibApi.TEXT_SOURCE_TEXT);
            foreach (string file in new[] { Path.Combine(dir, "missing.sop"), macro, empty, junk })
            {
                // Starts non-zero so the test can see that a failed load resets the size to 0.
                int size = 99;
                Assert.False(api.LoadSopFile(file, ref size));
                Assert.Equal(LibApi.ERROR_CODE_FILE_READ, api.ResultErrorCode);
                Assert.Equal(0, size);
                Assert.Equal(new[] { kept }, Objects());
            }
        }

        [Fact]
        public void PrintingWithAutoSaveRewritesTheFileWithTheNextSerial()
        {
            // Text serial counter starting at 5, stepping by 3, with a maximum of 100 and the
            // four-digit "0000" format; printing two copies uses 5 and 8, which leaves 11 as the
            // next value.
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_INC, 0, 3, "0000", 5, 100));
            string item = AddText("", LibApi.TEXT_SOURCE_SERIAL);
            string file = Path.Combine(dir, "serial.sop");
            Assert.True(api.SaveSopFile(file));
            int size = 0;
            Assert.True(api.LoadSopFile(file, ref size));
            Assert.True(api.InitSerial());
            // Auto-save is a global edit setting, so it is switched back in the finally block; a
            // failing print then cannot leave it on for later tests.
            GlobalData.EditInfo.auto_save = (byte)Define.CheckBoxState.Checked;
            try
            {
                Assert.True(api.PrintSopFile(Printer("SK1-311"), 2));
            }
            finally
            {
                GlobalData.EditInfo.auto_save = (byte)Define.CheckBoxState.Unchecked;
            }
            // A fresh page clears the in-memory layout, so the values checked below can only come
            // from the rewritten file.
            NewPage(LibApi.PRINTER_SK1_31);
            Assert.True(api.LoadSopFile(file, ref size));
            object data = null;
            Assert.True(api.GetObjectData(item, ref data));
            // The stored item carries the text fields as its variable data; this cast fails if the
            // item is not a SOP_OBJECT_TEXT.
            StructData.SOP_OBJECT_TEXT text = (StructData.SOP_OBJECT_TEXT)((StructData.StorageObjectItem)data).variable_data;
            Assert.Equal(11u, text.PrintSerial);
            Assert.Equal("0011", text.Text);
        }
    }
}
