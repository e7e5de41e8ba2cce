/*
 * Checks the byte streams the SDK spools for two printer families against the rendered preview.
 * Each layout is printed to a printer folder, and the job is split into a header, a run-length
 * raster and a closing command tail. The raster is decoded here for each format, and every dot
 * must match the preview's black pixels. Other tests cover the serial counter across copies,
 * failure on missing or offline printers, and writing the spool or the page to files. The rest
 * cover status and manufacturer queries and the printer check for each driver group.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using LayoutDesigner2_SDK;
using Xunit;

namespace LabelSdk.Tests
{
    public class PrintTests : SdkTest
    {
        // ESC L, ESC W 0 0 0 0 576 400 (little-endian)
        static readonly byte[] PageSize = { 0x1b, 0x4c, 0x1b, 0x57, 0, 0, 0, 0, 0x40, 0x02, 0x90, 0x01 };

        /// <summary>
        /// Joins the byte arrays in order into one array.
        /// </summary>
        static byte[] Cat(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }

        static byte[] Bytes(string s) { return Encoding.ASCII.GetBytes(s); }

        // The printer-font text command of a font A, zoom 1x1, plain text at (300, 100).
        static byte[] PTextCommand(string text)
        {
            // The byte built from the text length gives 12 dots per character, the font A width
            // that the 36-dot box of "ABC" shows in the printer-font tests; the other bytes stay
            // fixed for this font, zoom and position.
            byte[] head = { 0x1b, 0x57, 0x2c, 0x01, 0x64, 0x00, (byte)(12 * text.Length), 0x00, 0x18, 0x00,
                0x1b, 0x54, 0, 0x1c, 0x43, 1, 0x1b, 0x21, 0, 0x1c, 0x21, 0, 0x1d, 0x21, 0, 0x1b, 0x33, 0x1c };
            return Cat(head, Bytes(text), new byte[] { 0x0a, 0x0d });
        }

        /// <summary>
        /// Places printer-font text at (300, 100) in font A with 1x zoom; the SDK replaces the
        /// rectangle's zero size with the size it computes.
        /// </summary>
        string AddPText(string text, int source)
        {
            string item = "";
            Assert.True(api.SetPTextData(ref item, new Rectangle(300, 100, 0, 0), text, source, LibApi.PTEXT_FONTA,
                0, 0, 0, LibApi.PTEXT_ZOOM_SIZE1, LibApi.PTEXT_ZOOM_SIZE1, LibApi.OBJECT_ANGLE0));
            return item;
        }

        /// <summary>
        /// Builds a layout with outline-font text, printer-font text, a JAN-13 barcode and start
        /// and end macros, so the job holds raster, a text command and macro bytes.
        /// </summary>
        void SaneiLayout()
        {
            string barcode = "", macro = "";
            AddText("Label 42", LibApi.TEXT_SOURCE_TEXT);
            AddPText("ABC123", LibApi.TEXT_SOURCE_TEXT);
            Assert.True(api.SetBarcode1dData(ref barcode, new Rectangle(16, 200, 0, 80), "4901234567894",
                LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE1D_TYPE_JAN13, LibApi.HRI_LOCATE_BOTTOM, LibApi.BAR_WIDTH2,
                LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetMacroData(ref macro, new[] { "FEED,10" }, new[] { "PARTIAL_CUT" }));
        }

        // Decodes the SANEI raster (DLE v bands) at p into rows of 1 = black, MSB first.
        static byte[][] DecodeSanei(byte[] d, ref int p, int width, int height)
        {
            // Each line is width / 8 bytes, 72 for the 576-dot page; prev holds the last decoded
            // line for the copy codes.
            int bw = width / 8;
            byte[][] rows = new byte[height][];
            byte[] prev = new byte[bw];
            for (int y = 0; y < height;)
            {
                // Every band opens with 0x12 0x76 followed by the number of lines in that band.
                Assert.Equal(new byte[] { 0x12, 0x76 }, d.Skip(p).Take(2));
                int lines = d[p + 2];
                p += 3;
                for (int k = 0; k < lines; k++, y++)
                {
                    // Line code 0x01 leaves the line blank, and 0x02 repeats the previous line but
                    // must not open a band. 0x03 repeats the previous line and then patches
                    // (index, value) pairs until a 0x80 byte. 0x00 carries run-length data.
                    byte code = d[p++];
                    byte[] line = new byte[bw];
                    if (code == 0x02 || code == 0x03) Array.Copy(prev, line, bw);
                    if (code == 0x03)
                    {
                        for (; d[p] != 0x80; p += 2) line[d[p]] = d[p + 1];
                        p++;
                    }
                    else if (code == 0x00)
                    {
                        for (int x = 0; x < bw;)
                        {
                            byte n = d[p++];
                            // A count byte of 0x80 or more repeats the next byte (n & 0x7f) + 1
                            // times, so 0x83 gives 4 copies; a smaller count n is followed by n
                            // literal bytes.
                            if (n >= 0x80) { for (int r = 0; r <= (n & 0x7f); r++) line[x++] = d[p]; p++; }
                            else for (int r = 0; r < n; r++) line[x++] = d[p++];
                        }
                    }
                    else Assert.True(code == 0x01 || (code == 0x02 && k > 0), "line code " + code);
                    // Storing the line into prev lets the next line copy it.
                    rows[y] = prev = line;
                }
            }
            return rows;
        }

        // Decodes the Datecs raster (ESC * 0x11 bands of 24 lines, ESC J feed) into rows of 1 = black,
        // leftmost dot in bit 0.
        static byte[][] DecodeDatecs(byte[] d, ref int p, int width, int height)
        {
            // Datecs lines are also 72 bytes for 576 dots, and the page is sent in bands of 24
            // lines.
            int bw = width / 8;
            byte[][] rows = new byte[height][];
            // For 400 lines this runs bands 0 to 16; the last band holds only 16 real lines.
            for (int band = 0; band * 24 < height; band++)
            {
                // Each band starts with ESC * 0x11 followed by the number of bytes per line.
                Assert.Equal(new byte[] { 0x1b, 0x2a, 0x11, (byte)bw }, d.Skip(p).Take(4));
                p += 4;
                for (int i = 0; i < 24; i++)
                {
                    byte[] line = new byte[bw];
                    for (int x = 0; x < bw;)
                    {
                        byte n = d[p++];
                        // A byte with both top bits set is a run that repeats the next byte n &
                        // 0x3f times, at most 63. The 64 blank bytes of the fill test therefore
                        // need two runs. Any other byte is a literal.
                        if ((n & 0xc0) == 0xc0) { for (int r = 0; r < (n & 0x3f); r++) line[x++] = d[p]; p++; }
                        else line[x++] = n;
                    }
                    // The last band still carries 24 lines; lines past the page height are decoded
                    // to keep the position and then dropped.
                    if (band * 24 + i < height) rows[band * 24 + i] = line;
                }
                // Each band ends with a feed of 24, or of the lines left on the page for the last
                // band, 16 here.
                Assert.Equal(new byte[] { 0x1b, 0x4a, (byte)Math.Min(24, height - band * 24) }, d.Skip(p).Take(3));
                p += 3;
            }
            return rows;
        }

        // Every dot of the raster against the preview, leaving out the box of a printer-font text.
        static void AssertRasterIsPage(byte[][] rows, Bitmap page, bool lsbFirst, Rectangle skip)
        {
            // SANEI bits are read MSB first and Datecs bits LSB first, so dot x sits in byte x / 8
            // at bit 7 - x % 8 or at bit x % 8.
            for (int y = 0; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                {
                    // Printer-font text is sent as a command rather than as raster, yet the
                    // preview draws it, so its box is left out.
                    if (skip.Contains(x, y)) continue;
                    int bit = lsbFirst ? (rows[y][x / 8] >> (x % 8)) & 1 : (rows[y][x / 8] >> (7 - x % 8)) & 1;
                    if ((bit == 1) != Black(page, x, y)) Assert.Fail("dot " + x + "," + y);
                }
        }

        [Fact]
        public void PrintSopFileSpoolsEachCopyOfTheSaneiPage()
        {
            SaneiLayout();
            string p = Printer("SK1-311");
            // Two copies must spool the same page twice, so the job is compared as two equal
            // halves.
            Assert.True(api.PrintSopFile(p, 2));
            Assert.Equal(LibApi.ERROR_CODE_OK, api.ResultErrorCode);

            byte[] data = Spooled(p);
            byte[] job = data.Take(data.Length / 2).ToArray();
            Assert.Equal(job, data.Skip(job.Length));

            // The start macro's FEED,10 comes first, ending in the feed count 10, followed by the
            // page size and one more command.
            byte[] head = Cat(new byte[] { 0x1b, 0x4a, 0x0a }, PageSize, new byte[] { 0x1b, 0x54, 0 });
            Assert.Equal(head, job.Take(head.Length));
            int pos = head.Length;
            byte[][] rows = DecodeSanei(job, ref pos, 576, 400);
            // The skipped box is 72 x 24, the size of "ABC123" in font A at 1x.
            AssertRasterIsPage(rows, Preview(), false, new Rectangle(300, 100, 72, 24));
            // A blank raster would match a blank preview, so the raster must also contain some
            // ink.
            Assert.True(rows.Sum(r => r.Count(b => b != 0)) > 100);

            // After the raster come the printer-font text command and a fixed closing sequence,
            // with nothing after it.
            byte[] tail = Cat(PTextCommand("ABC123"), new byte[] { 0x1b, 0x0c, 0x1b, 0x53, 0x1b, 0x6d });
            Assert.Equal(tail, job.Skip(pos));
        }

        [Fact]
        public void SybedorPageGoesThroughTheDatecsEncoder()
        {
            // This model's page goes through the Datecs encoder, with no start macro and with an
            // LSB-first raster.
            NewPage(LibApi.PRINTER_SK1_21);
            string fill = "";
            // A block 64 dots wide at the left edge: its lines end in a run of 64 blank bytes.
            Assert.True(api.SetFillData(ref fill, new Rectangle(0, 30, 64, 30), LibApi.FILL_COLOR_BLACK, LibApi.OBJECT_ANGLE0));
            AddText("Datecs", LibApi.TEXT_SOURCE_TEXT);
            string p = Printer("SK1-211");
            Assert.True(api.PrintSopFile(p, 1));

            byte[] job = Spooled(p);
            byte[] head = Cat(PageSize, new byte[] { 0x1d, 0x54, 0 });
            Assert.Equal(head, job.Take(head.Length));
            int pos = head.Length;
            byte[][] rows = DecodeDatecs(job, ref pos, 576, 400);
            AssertRasterIsPage(rows, Preview(), true, Rectangle.Empty);
            // The job closes with the page size command minus its first two bytes, followed by one
            // final command.
            Assert.Equal(Cat(PageSize.Skip(2).ToArray(), new byte[] { 0x1d, 0x0c }), job.Skip(pos));
        }

        [Fact]
        public void PrintSopFileFailsForMissingOrOfflinePrinter()
        {
            AddText("x", LibApi.TEXT_SOURCE_TEXT);
            // A printer name with no folder counts as not installed.
            Assert.False(api.PrintSopFile("not installed", 1));
            Assert.Equal(LibApi.ERROR_CODE_FILE_PRINT, api.ResultErrorCode);

            string p = Printer("SK1-311");
            // An "offline" file in the printer's folder makes the printer report offline, and then
            // no job file may be written.
            File.WriteAllText(Path.Combine(dir, p, "offline"), "");
            Assert.False(api.PrintSopFile(p, 1));
            Assert.Equal(LibApi.ERROR_CODE_FILE_PRINT, api.ResultErrorCode);
            Assert.False(File.Exists(Path.Combine(dir, p, "jobs.bin")));
        }

        [Fact]
        public void SerialTextCountsUpWithEachCopyAndWrapsAtItsMaximum()
        {
            // Start 10, step 5, maximum 20: the three copies print 0010, 0015 and 0020.
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_INC,
                0, 5, "0000", 10, 20));
            string item = AddPText("", LibApi.TEXT_SOURCE_SERIAL);
            Assert.True(api.InitSerial());
            string p = Printer("SK1-311");
            Assert.True(api.PrintSopFile(p, 3));

            byte[] data = Spooled(p);
            int a = IndexOf(data, PTextCommand("0010"));
            int b = IndexOf(data, PTextCommand("0015"));
            int c = IndexOf(data, PTextCommand("0020"));
            // The three text commands must appear in copy order.
            Assert.True(a >= 0 && b > a && c > b, a + " " + b + " " + c);

            object o = null;
            Assert.True(api.GetObjectData(item, ref o));
            var text = (StructData.SOP_OBJECT_TEXT_PRINTER)((StructData.StorageObjectItem)o).variable_data;
            // After 20 the next value would pass the maximum of 20, so it wraps back to 10, which
            // is what the object keeps.
            Assert.Equal(10u, text.PrintSerial);
            Assert.Equal("0010", text.Text);
        }

        [Fact]
        public void SendImageToFileWritesTheSpooledStream()
        {
            SaneiLayout();
            string p = Printer("SK1-311");
            Assert.True(api.PrintSopFile(p, 1));
            string file = Path.Combine(dir, "label.prn");
            // An existing longer file is cut to the new stream.
            File.WriteAllBytes(file, new byte[200000]);
            // The file must hold exactly the spooled job, so none of the 200000 zero bytes written
            // first may remain.
            Assert.True(PrintData.SendImageToFile(file));
            Assert.Equal(Spooled(p), File.ReadAllBytes(file));
        }

        [Fact]
        public void SendImageToBitmapSavesThePage()
        {
            string fill = "";
            Assert.True(api.SetFillData(ref fill, new Rectangle(100, 50, 40, 20), LibApi.FILL_COLOR_BLACK, LibApi.OBJECT_ANGLE0));
            string file = Path.Combine(dir, "label.bmp");
            Assert.True(PrintData.SendImageToBitmap(file));
            using (Bitmap bmp = new Bitmap(file))
            {
                // The saved bitmap has the page size and exactly the 800 dots of the 40 x 20 fill,
                // all of them inside its box.
                Assert.Equal(new Size(576, 400), bmp.Size);
                Assert.Equal(40 * 20, BlackIn(bmp, new Rectangle(0, 0, 576, 400)));
                Assert.Equal(40 * 20, BlackIn(bmp, new Rectangle(100, 50, 40, 20)));
            }
            // The SDK goes on measuring and drawing after the save.
            string text = "";
            // Auto-size is on, so the zero-size box grows to fit the text.
            Assert.True(api.SetTextData(ref text, new Rectangle(10, 200, 0, 0), "After", LibApi.TEXT_SOURCE_TEXT, "DejaVu Sans",
                16, 0, 0, 0, 0, LibApi.CHARACTER_SET_EURO, LibApi.TEXT_ALIGN_LEFT, true, LibApi.OBJECT_ANGLE0));
            Bitmap page = Preview();
            // The earlier fill must still render unchanged, and the new text must show ink in its
            // area.
            Assert.Equal(40 * 20, BlackIn(page, new Rectangle(100, 50, 40, 20)));
            Assert.True(BlackIn(page, new Rectangle(10, 200, 100, 40)) > 0);
        }

        [Fact]
        public void PrinterQueriesGetTheStandInsReplies()
        {
            string p = Printer("SK1-311");
            byte status;
            string name;
            // An online printer folder gives status 0 and passes the job check, while an unknown
            // name fails it.
            Assert.True(PrintData.GetStatus(p, out status));
            Assert.Equal(0, status);
            Assert.True(PrintData.CheckPrinterJob(p));
            Assert.False(PrintData.CheckPrinterJob("not installed"));
            Assert.True(PrintData.GetManufacturerNameSanei(p, out name));
            Assert.Equal("SANEI", name);
            // Both manufacturer queries return "SANEI" for this printer.
            Assert.True(PrintData.GetManufacturerNameSybedor(p, out name));
            Assert.Equal("SANEI", name);

            // Once the printer is offline, both queries must fail.
            File.WriteAllText(Path.Combine(dir, p, "offline"), "");
            Assert.False(PrintData.GetManufacturerNameSanei(p, out name));
            Assert.False(PrintData.GetManufacturerNameSybedor(p, out name));
        }

        [Fact]
        public void PrinterCheckPassesOnUsbForBothDriverGroups()
        {
            try
            {
                // Each driver group passes with a paper setting of its own models.
                NewPage(LibApi.PRINTER_SK1_21);
                // Before each check, the page is set to a model and the printer name is set to the
                // same model.
                GlobalData.UsePrinterName = Printer("SANEI SK1-211");
                Assert.True(PrintData.PrinterCheck());
                NewPage(LibApi.PRINTER_SK1_31);
                GlobalData.UsePrinterName = Printer("SANEI SK1-311");
                Assert.True(PrintData.PrinterCheck());
                NewPage(LibApi.PRINTER_SM1_21);
                GlobalData.UsePrinterName = Printer("SANEI SM1-21");
                Assert.True(PrintData.PrinterCheck());
            }
            finally
            {
                // The printer name is global, so it is cleared here to keep later tests from
                // inheriting it.
                GlobalData.UsePrinterName = "";
            }
        }
    }
}
