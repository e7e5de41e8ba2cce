/*
 * Tests printer-font text boxes. The box size must follow the font, the zoom and the character
 * width. The preview must keep the ink inside the box at all four angles. A bad zoom or font must
 * be refused without adding an object. A requested font that is missing must be drawn in the
 * preview with the fallback font.
 */
using System.Drawing;
using LayoutDesigner2_SDK;
using Xunit;

namespace LabelSdk.Tests
{
    public class PrinterFontTests : SdkTest
    {
        /// <summary>
        /// The 1 x 1 rectangle gives only the position; the SDK fills in the size, which Box reads
        /// back.
        /// </summary>
        private string AddPText(string text, int font, int wz, int hz, int x = 10, int y = 10, int angle = 0)
        {
            string item = "";
            Assert.True(api.SetPTextData(ref item, new Rectangle(x, y, 1, 1), text, LibApi.TEXT_SOURCE_TEXT,
                font, 0, 0, 0, wz, hz, angle));
            return item;
        }

        /// <summary>
        /// Only the rectangle is returned; the other outputs are there because the getter needs
        /// them.
        /// </summary>
        private Rectangle Box(string item)
        {
            Rectangle r = new Rectangle();
            string text = null;
            int source = 0, font = 0, bold = 0, italic = 0, under = 0, wz = 0, hz = 0, angle = 0;
            Assert.True(api.GetPTextData(item, ref r, ref text, ref source, ref font, ref bold, ref italic, ref under,
                ref wz, ref hz, ref angle));
            return r;
        }

        [Fact]
        public void PTextSizeFollowsFontZoomAndTwoByteCharacters()
        {
            // Font A is 12 x 24 dots per character and font B 8 x 16, with each axis multiplied by
            // its zoom, so "ABC" at 1 x 3 is 36 x 72.
            Assert.Equal(new Size(36, 24), Box(AddPText("ABC", LibApi.PTEXT_FONTA, 1, 1)).Size);
            Assert.Equal(new Size(72, 48), Box(AddPText("ABC", LibApi.PTEXT_FONTA, 2, 2)).Size);
            Assert.Equal(new Size(24, 16), Box(AddPText("ABC", LibApi.PTEXT_FONTB, 1, 1)).Size);
            Assert.Equal(new Size(36, 72), Box(AddPText("ABC", LibApi.PTEXT_FONTA, 1, 3)).Size);
            // The two-byte character takes two widths: 12 for "A" plus 24 for the Japanese
            // character gives 36.
            Assert.Equal(new Size(36, 24), Box(AddPText("Aあ", LibApi.PTEXT_FONTA, 1, 1)).Size);
        }

        [Fact]
        public void PreviewDrawsPTextInsideItsBoxOnlyAtEveryAngle()
        {
            // The angles run 0 to 3 through the angle constants, and a new page for each angle
            // keeps only one object on it.
            for (int angle = LibApi.OBJECT_ANGLE0; angle <= LibApi.OBJECT_ANGLE270; angle++)
            {
                NewPage(LibApi.PRINTER_SK1_31);
                Rectangle box = Box(AddPText("ABC", LibApi.PTEXT_FONTA, 2, 2, 200, 200, angle));
                // At 90 and 270 degrees the width and height swap.
                Assert.Equal(angle % 2 == 0 ? new Size(72, 48) : new Size(48, 72), box.Size);
                Bitmap bmp = Preview();
                Rectangle near = box;
                near.Inflate(20, 20);
                Assert.True(BlackIn(bmp, box) > 100);
                // Counting again in a box grown by 20 dots on each side must add no black, so
                // nothing is drawn outside the box.
                Assert.Equal(BlackIn(bmp, box), BlackIn(bmp, near));
            }
        }

        [Fact]
        public void SetPTextDataRejectsBadZoomAndFontWithoutAddingAnObject()
        {
            // Each row holds width zoom, height zoom and font: zoom 0 or 9 on either axis and font
            // 2 must all be refused.
            int[][] bad = { new[] { 0, 1, 0 }, new[] { 9, 1, 0 }, new[] { 1, 0, 0 }, new[] { 1, 9, 0 }, new[] { 1, 1, 2 } };
            foreach (int[] b in bad)
            {
                string item = "";
                Assert.False(api.SetPTextData(ref item, new Rectangle(10, 10, 1, 1), "ABC", LibApi.TEXT_SOURCE_TEXT,
                    b[2], 0, 0, 0, b[0], b[1], LibApi.OBJECT_ANGLE0));
                Assert.Equal(LibApi.ERROR_CODE_PTEXT_OBJECT_SET, api.ResultErrorCode);
            }
            string[] list = new string[16];
            int count = -1;
            // The page made in the constructor started empty, so a count of 0 shows that no
            // refused call added an object.
            api.GetObjectList(ref list, ref count);
            Assert.Equal(0, count);
        }

        [Fact]
        public void MissingWindowsFontPreviewsWithTheAlternativeFont()
        {
            // The alternative font is static state, so it is restored in the finally block.
            string saved = ViewData.AlternativeFontName;
            try
            {
                Assert.True(api.AlternativeFontNameSet("DejaVu Serif"));
                // An unknown font name is refused and leaves the previous setting in place.
                Assert.False(api.AlternativeFontNameSet("No Such Font 42"));
                Assert.Equal("DejaVu Serif", ViewData.AlternativeFontName);

                string item = "";
                Rectangle box = new Rectangle(10, 10, 200, 40);
                Assert.True(api.SetTextData(ref item, box, "Sample", LibApi.TEXT_SOURCE_TEXT, "No Such Font 42", 16,
                    0, 0, 0, 0, LibApi.CHARACTER_SET_EURO, LibApi.TEXT_ALIGN_LEFT, false, LibApi.OBJECT_ANGLE0));
                Bitmap missing = Preview();
                Assert.True(BlackIn(missing, box) > 50);

                Assert.True(api.SetTextData(ref item, box, "Sample", LibApi.TEXT_SOURCE_TEXT, "DejaVu Serif", 16,
                    0, 0, 0, 0, LibApi.CHARACTER_SET_EURO, LibApi.TEXT_ALIGN_LEFT, false, LibApi.OBJECT_ANGLE0));
                Bitmap direct = Preview();
                // Text in the missing font must render dot for dot the same as the same text in
                // the alternative font.
                for (int y = box.Top; y < box.Bottom; y++)
                    for (int x = box.Left; x < box.Right; x++)
                        Assert.Equal(Black(direct, x, y), Black(missing, x, y));
            }
            finally
            {
                ViewData.AlternativeFontName = saved;
            }
        }
    }
}
