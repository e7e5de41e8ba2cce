/*
 * Checks the SDK's edit calls for lines, rectangles, fills, images, text, printer text and macros
 * by following each set call with the matching get call and comparing the values. An empty item
 * name makes a set call add an object and write the new name back. An existing name changes that
 * object and keeps its name, and an unknown name fails. Failures are checked through the false
 * return value plus api.ResultErrorCode, which holds the error code of the object type involved.
 * Several tests also render a preview and test pixels where objects were placed.
 */
using System;
using System.Drawing;
using System.IO;
using LayoutDesigner2_SDK;
using Xunit;

namespace LabelSdk.Tests
{
    public class EditTests : SdkTest
    {
        [Fact]
        public void LineSetThenGet()
        {
            string item = "";
            // An empty item means a new object, and the library writes back the name "Line1".
            Assert.True(api.SetLineData(ref item, new Point(10, 20), new Point(110, 20), LibApi.LINE_WIDTH_3DOT, LibApi.LINE_TYPE_DASH, LibApi.OBJECT_ANGLE0));
            Assert.Equal("Line1", item);
            Point st = Point.Empty, ed = Point.Empty;
            // angle starts at -1 so reading 0 proves it was written. LINE_WIDTH_3DOT reads back as
            // the plain width 3.
            int width = 0, type = 0, angle = -1;
            Assert.True(api.GetLineData(item, ref st, ref ed, ref width, ref type, ref angle));
            Assert.Equal(new Point(10, 20), st);
            Assert.Equal(new Point(110, 20), ed);
            Assert.Equal(new[] { 3, LibApi.LINE_TYPE_DASH, 0 }, new[] { width, type, angle });
        }

        [Fact]
        public void RectSetThenGet()
        {
            string item = "";
            Assert.True(api.SetRectData(ref item, new Rectangle(10, 10, 100, 50), LibApi.LINE_WIDTH_2DOT, LibApi.LINE_TYPE_DOT, LibApi.OBJECT_ANGLE0));
            Rectangle rect = Rectangle.Empty;
            int width = 0, type = 0, angle = -1;
            Assert.True(api.GetRectData(item, ref rect, ref width, ref type, ref angle));
            Assert.Equal(new Rectangle(10, 10, 100, 50), rect);
            // LINE_WIDTH_2DOT comes back as the plain width 2.
            Assert.Equal(new[] { 2, LibApi.LINE_TYPE_DOT, 0 }, new[] { width, type, angle });
        }

        [Fact]
        public void FillSetThenGet()
        {
            string item = "";
            Assert.True(api.SetFillData(ref item, new Rectangle(5, 6, 70, 30), LibApi.FILL_COLOR_INVERSION, LibApi.OBJECT_ANGLE0));
            Rectangle rect = Rectangle.Empty;
            int color = 0, angle = -1;
            Assert.True(api.GetFillData(item, ref rect, ref color, ref angle));
            Assert.Equal(new Rectangle(5, 6, 70, 30), rect);
            Assert.Equal(LibApi.FILL_COLOR_INVERSION, color);
        }

        [Fact]
        public void ImageSetThenGet()
        {
            // Builds a 16 by 8 source image whose left 8 by 8 half is black and right half white,
            // saved under the dir set up by SdkTest.
            string file = Path.Combine(dir, "half.png");
            using (Bitmap src = new Bitmap(16, 8))
            {
                using (Graphics g = Graphics.FromImage(src))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Black, 0, 0, 8, 8);
                }
                src.Save(file);
            }
            string item = "";
            // Places the image in a 32 by 16 box, twice the source size each way, with threshold
            // 128 and aspect set to false.
            Assert.True(api.SetImageData(ref item, new Rectangle(0, 0, 32, 16), file, LibApi.IMAGE_CONVERT_SIMPLE, 128, false, LibApi.OBJECT_ANGLE0));
            Rectangle rect = Rectangle.Empty;
            Bitmap bmp = null;
            // aspect starts true so Assert.False proves the stored false was written.
            bool aspect = true;
            int angle = -1;
            Assert.True(api.GetImageData(item, ref rect, ref bmp, ref aspect, ref angle));
            Assert.Equal(new Rectangle(0, 0, 32, 16), rect);
            Assert.False(aspect);
            // The stored bitmap keeps the source's 16 by 8 size, not the box size. It also keeps
            // the left half black: (2, 2) lies in that half and (12, 2) does not.
            Assert.Equal(new Size(16, 8), bmp.Size);
            Assert.True(Black(bmp, 2, 2));
            Assert.False(Black(bmp, 12, 2));

            // The preview draws it enlarged to its box.
            Bitmap png = Preview();
            // Drawn at double size, the black half fills the whole 16 by 16 square at the box's
            // left (256 dots), and the strip from x 20 to 32 has none.
            Assert.Equal(16 * 16, BlackIn(png, new Rectangle(0, 0, 16, 16)));
            Assert.Equal(0, BlackIn(png, new Rectangle(20, 0, 12, 16)));
        }

        [Fact]
        public void TextSetThenGet()
        {
            string item = "";
            Assert.True(api.SetTextData(ref item, new Rectangle(10, 10, 200, 40), "Label", LibApi.TEXT_SOURCE_TEXT, "DejaVu Sans", 14,
                1, 0, 1, 0, LibApi.CHARACTER_SET_JAPAN, LibApi.TEXT_ALIGN_RIGHT, false, LibApi.OBJECT_ANGLE0));
            Rectangle rect = Rectangle.Empty;
            string text = "", font = "";
            // Start values differ from the expected ones (italic and strikeout -1, auto true), so
            // each compared field must have been written.
            int source = -1, point = 0, bold = 0, italic = -1, underline = 0, strikeout = -1, charset = 0, align = 0, angle = -1;
            bool auto = true;
            Assert.True(api.GetTextData(item, ref rect, ref text, ref source, ref font, ref point, ref bold, ref italic,
                ref underline, ref strikeout, ref charset, ref align, ref auto, ref angle));
            Assert.Equal(new Rectangle(10, 10, 200, 40), rect);
            Assert.Equal("Label", text);
            Assert.Equal("DejaVu Sans", font);
            // The SetTextData arguments 14, 1, 0, 1, 0 come back in the same order as point, bold,
            // italic, underline and strikeout.
            Assert.Equal(new[] { LibApi.TEXT_SOURCE_TEXT, 14, 1, 0, 1, 0, LibApi.CHARACTER_SET_JAPAN, LibApi.TEXT_ALIGN_RIGHT, 0 },
                new[] { source, point, bold, italic, underline, strikeout, charset, align, angle });
            Assert.False(auto);
        }

        [Fact]
        public void PrinterTextSetThenGet()
        {
            string item = "";
            // Zero width and height are passed, and only the location is checked on read-back, so
            // the stored size is not tested here.
            Assert.True(api.SetPTextData(ref item, new Rectangle(40, 50, 0, 0), "AB12", LibApi.TEXT_SOURCE_TEXT, LibApi.PTEXT_FONTB,
                1, 1, 0, LibApi.PTEXT_ZOOM_SIZE2, LibApi.PTEXT_ZOOM_SIZE3, LibApi.OBJECT_ANGLE0));
            Rectangle rect = Rectangle.Empty;
            string text = "";
            int source = -1, font = 0, bold = 0, italic = 0, underline = -1, wz = 0, hz = 0, angle = -1;
            Assert.True(api.GetPTextData(item, ref rect, ref text, ref source, ref font, ref bold, ref italic, ref underline, ref wz, ref hz, ref angle));
            Assert.Equal("AB12", text);
            Assert.Equal(new Point(40, 50), rect.Location);
            // PTEXT_ZOOM_SIZE2 and PTEXT_ZOOM_SIZE3 read back as the plain zoom factors 2 and 3.
            Assert.Equal(new[] { LibApi.TEXT_SOURCE_TEXT, LibApi.PTEXT_FONTB, 1, 1, 0, 2, 3, 0 },
                new[] { source, font, bold, italic, underline, wz, hz, angle });
        }

        [Fact]
        public void MacroSetThenGetAlsoAsFirstObject()
        {
            string item = "";
            // A macro holds a start list and an end list of command strings, and read-back must
            // return both lists in the same order.
            Assert.True(api.SetMacroData(ref item, new[] { "FEED,10", "FULL_CUT" }, new[] { "PARTIAL_CUT" }));
            string[] start = null, end = null;
            Assert.True(api.GetMacroData(item, ref start, ref end));
            Assert.Equal(new[] { "FEED,10", "FULL_CUT" }, start);
            Assert.Equal(new[] { "PARTIAL_CUT" }, end);

            // A second call changes the same macro.
            string other = "";
            // Even with an empty name, this call writes back the first macro's name and replaces
            // both lists rather than adding to them.
            Assert.True(api.SetMacroData(ref other, new[] { "PRT_INIT" }, new[] { "BACK_FEED,3" }));
            Assert.Equal(item, other);
            Assert.True(api.GetMacroData(item, ref start, ref end));
            Assert.Equal(new[] { "PRT_INIT" }, start);
            Assert.Equal(new[] { "BACK_FEED,3" }, end);
        }

        [Fact]
        public void ChangingAnObjectKeepsItsNameAndTurnsIt()
        {
            string item = "";
            Assert.True(api.SetRectData(ref item, new Rectangle(100, 100, 80, 20), 1, 0, LibApi.OBJECT_ANGLE0));
            string name = item;
            // Reusing the name in item changes the existing rectangle instead of adding one.
            Assert.True(api.SetRectData(ref item, new Rectangle(100, 100, 80, 20), 4, 0, LibApi.OBJECT_ANGLE90));
            Assert.Equal(name, item);
            Rectangle rect = Rectangle.Empty;
            int width = 0, type = 0, angle = 0;
            Assert.True(api.GetRectData(item, ref rect, ref width, ref type, ref angle));
            Assert.Equal(new[] { 4, LibApi.OBJECT_ANGLE90 }, new[] { width, angle });
            // A 90-degree turn keeps the centre. The 80 by 20 box at (100, 100) has centre (140,
            // 110), so the turned 20 by 80 box starts at (140 - 10, 110 - 40) = (130, 70).
            Assert.Equal(new Rectangle(130, 70, 20, 80), rect);
            // A name that does not exist is the type's error, not an exception.
            string none = "nothing";
            Assert.False(api.SetRectData(ref none, new Rectangle(100, 100, 80, 20), 1, 0, LibApi.OBJECT_ANGLE0));
            Assert.Equal(LibApi.ERROR_CODE_RECT_OBJECT_SET, api.ResultErrorCode);

            string[] list = new string[4];
            int count = 0;
            Assert.True(api.GetObjectList(ref list, ref count));
            // Still one object, so the failed set with "nothing" added none.
            Assert.Equal(1, count);

            // A line turns about its midpoint.
            string line = "";
            Assert.True(api.SetLineData(ref line, new Point(0, 50), new Point(100, 50), 1, 0, LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetLineData(ref line, new Point(0, 50), new Point(100, 50), 1, 0, LibApi.OBJECT_ANGLE90));
            Point st = Point.Empty, ed = Point.Empty;
            Assert.True(api.GetLineData(line, ref st, ref ed, ref width, ref type, ref angle));
            // The midpoint (50, 50) stays put, and the ends move to 50 dots above and below it.
            Assert.Equal(new Point(50, 0), st);
            Assert.Equal(new Point(50, 100), ed);
        }

        [Fact]
        public void DeleteRemovesFromObjectList()
        {
            // AddText comes from SdkTest; two calls must give two distinct names.
            string a = AddText("a", LibApi.TEXT_SOURCE_TEXT);
            string b = AddText("b", LibApi.TEXT_SOURCE_TEXT);
            Assert.NotEqual(a, b);
            Assert.True(api.DelObjectData(a));
            string[] list = new string[4];
            int count = 0;
            Assert.True(api.GetObjectList(ref list, ref count));
            Assert.Equal(1, count);
            Assert.Equal(b, list[0]);
            Assert.True(api.DelObjectData(b));
            // Once the page is empty, GetObjectList returns false and sets its own error code.
            Assert.False(api.GetObjectList(ref list, ref count));
            Assert.Equal(LibApi.ERROR_CODE_OBJECT_LIST_GET, api.ResultErrorCode);
        }

        /// <summary>
        /// Reads an object's raw stored data and returns its text. The casts assume a text object
        /// and throw InvalidCastException for any other kind.
        /// </summary>
        private string StoredText(string item)
        {
            object data = null;
            Assert.True(api.GetObjectData(item, ref data));
            return ((StructData.SOP_OBJECT_TEXT)((StructData.StorageObjectItem)data).variable_data).Text;
        }

        [Fact]
        public void DateTextShowsTodayMovedByOffset()
        {
            // Date settings are made before the date-sourced text is added, so the stored text is
            // today's date moved 3 days ahead.
            Assert.True(api.SetDateTime(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE02, LibApi.OFFSET_TYPE_DAY, 3));
            string item = AddText("", LibApi.TEXT_SOURCE_DATE);
            // The '/' is quoted in the .NET format string so it stays a slash whatever the current
            // culture's date separator.
            Assert.Equal(DateTime.Now.AddDays(3).ToString("yyyy'/'MM'/'dd"), StoredText(item));

            Assert.True(api.SetDateTime(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE06, LibApi.OFFSET_TYPE_MONTH, 2));
            item = AddText("", LibApi.TEXT_SOURCE_DATE);
            // DATE_FORMAT_TYPE06 is compared as year, upper-case English short month name and day,
            // built with the invariant culture after a 2-month offset.
            Assert.Equal(DateTime.Now.AddMonths(2).ToString("yyyy MMM dd", System.Globalization.CultureInfo.InvariantCulture).ToUpper(), StoredText(item));

            // A 12-month offset is rejected with the date-time error code.
            Assert.False(api.SetDateTime(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE01, LibApi.OFFSET_TYPE_MONTH, 12));
            Assert.Equal(LibApi.ERROR_CODE_DATE_TIME_SET, api.ResultErrorCode);
        }

        [Fact]
        public void SerialTextRestartsFromInitAndCountsDownToWrap()
        {
            // Printer comes from SdkTest and gives the name later passed to PrintSopFile.
            string printer = Printer("SK1-311");
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_INC, 0, 2, "0000", 5, 9));
            string item = AddText("", LibApi.TEXT_SOURCE_SERIAL);
            // The new serial text first holds the "0000" string, and InitSerial rewrites the
            // already added object, here to "0005".
            Assert.Equal("0000", StoredText(item));
            Assert.True(api.InitSerial());
            Assert.Equal("0005", StoredText(item));

            // Counting down wraps to the maximum.
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_DEC, 0, 1, "", 1, 3));
            item = AddText("", LibApi.TEXT_SOURCE_SERIAL);
            Assert.True(api.InitSerial());
            Assert.True(api.PrintSopFile(printer, 1));
            // After InitSerial and one printed copy, the stored value reads "3".
            Assert.Equal("3", StoredText(item));
        }

        [Fact]
        public void SetObjectDataWithEmptyNameAddsCopy()
        {
            string first = AddText("copy me", LibApi.TEXT_SOURCE_TEXT);
            string item = "";
            // An empty name with null data adds a new object whose text matches the first
            // object's.
            Assert.True(api.SetObjectData(1u, ref item, null));
            Assert.NotEqual(first, item);
            Assert.Equal("copy me", StoredText(item));
            object data = null;
            Assert.True(api.GetObjectData(item, ref data));
            // The name field inside the stored data matches the name written back to item.
            Assert.Equal(item, ((StructData.StorageObjectItem)data).name);
            Assert.False(api.GetObjectData("nothing", ref data));
            Assert.Equal(LibApi.ERROR_CODE_OBJECT_DATA_GET, api.ResultErrorCode);
        }

        [Fact]
        public void PreviewDrawsLineBoxAndFillWherePlaced()
        {
            string item = "";
            Assert.True(api.SetLineData(ref item, new Point(10, 20), new Point(200, 20), 3, 0, 0));
            item = "";
            Assert.True(api.SetRectData(ref item, new Rectangle(50, 100, 100, 60), 2, 0, 0));
            item = "";
            Assert.True(api.SetFillData(ref item, new Rectangle(300, 200, 40, 40), LibApi.FILL_COLOR_BLACK, 0));
            Bitmap png = Preview();
            // The preview page is 576 by 400 dots.
            Assert.Equal(new Size(576, 400), png.Size);
            // (100, 20) lies on the 3-dot line and (100, 100) on the rectangle's top edge. (100,
            // 130) is inside the rectangle and must stay white, so the rectangle is drawn as a
            // border only.
            Assert.True(Black(png, 100, 20));
            Assert.True(Black(png, 100, 100));
            Assert.False(Black(png, 100, 130));
            // The black fill covers all 40 * 40 = 1600 dots of its box, while the square at (250,
            // 250) touches none of the three objects.
            Assert.Equal(40 * 40, BlackIn(png, new Rectangle(300, 200, 40, 40)));
            Assert.Equal(0, BlackIn(png, new Rectangle(250, 250, 40, 40)));

            // A preview into a directory that does not exist fails with the preview error code.
            Assert.False(api.PreviewSopFile(Path.Combine(dir, "missing", "page.png")));
            Assert.Equal(LibApi.ERROR_CODE_FILE_PREVIEW, api.ResultErrorCode);
        }

        [Fact]
        public void InvalidArgumentsGiveTheTypesErrorCode()
        {
            string item = "";
            // Each call breaks one argument: rect angle 4, line width 0, fill color 3, a macro
            // start list of "JUMP", a missing image file and text source 3. Each call sets its own
            // type's error code.
            Assert.False(api.SetRectData(ref item, new Rectangle(0, 0, 10, 10), 1, 0, 4));
            Assert.Equal(LibApi.ERROR_CODE_RECT_OBJECT_SET, api.ResultErrorCode);
            Assert.False(api.SetLineData(ref item, Point.Empty, new Point(5, 5), 0, 0, 0));
            Assert.Equal(LibApi.ERROR_CODE_LINE_OBJECT_SET, api.ResultErrorCode);
            Assert.False(api.SetFillData(ref item, new Rectangle(0, 0, 10, 10), 3, 0));
            Assert.Equal(LibApi.ERROR_CODE_FILL_OBJECT_SET, api.ResultErrorCode);
            Assert.False(api.SetMacroData(ref item, new[] { "JUMP" }, new string[0]));
            Assert.Equal(LibApi.ERROR_CODE_MACRO_OBJECT_SET, api.ResultErrorCode);
            Assert.False(api.SetImageData(ref item, new Rectangle(0, 0, 10, 10), Path.Combine(dir, "none.png"), 0, 128, false, 0));
            Assert.Equal(LibApi.ERROR_CODE_IMAGE_OBJECT_SET, api.ResultErrorCode);
            Assert.False(api.SetTextData(ref item, new Rectangle(0, 0, 10, 10), "x", 3, "DejaVu Sans", 10, 0, 0, 0, 0, 0, 0, false, 0));
            Assert.Equal(LibApi.ERROR_CODE_TEXT_OBJECT_SET, api.ResultErrorCode);
            // None of the failed calls wrote a name into item.
            Assert.Equal("", item);

            Rectangle rect = Rectangle.Empty;
            int color = 0, angle = 0;
            string line = "";
            Assert.True(api.SetLineData(ref line, Point.Empty, new Point(5, 5), 1, 0, 0));
            // Reading a line's name as a fill fails with the fill get error, and so does an
            // unknown name.
            Assert.False(api.GetFillData(line, ref rect, ref color, ref angle));
            Assert.Equal(LibApi.ERROR_CODE_FILL_OBJECT_GET, api.ResultErrorCode);
            Assert.False(api.GetFillData("nothing", ref rect, ref color, ref angle));
        }
    }
}
