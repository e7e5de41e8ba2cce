/*
 * Tests that starting a new label file enforces page-size limits and printer ids, and that each
 * printer id in a range maps to one family flag in PrintData; both use the api object and NewPage
 * helper from SdkTest.
 */
using LayoutDesigner2_SDK;
using Xunit;

namespace LabelSdk.Tests
{
    public class StartTests : SdkTest
    {
        [Fact]
        public void NewSopFileRejectsPageOutsideLimitsAndUnknownPrinter()
        {
            // These two calls pass at the edges: width and height 8, then width 832 and height
            // 2000.
            Assert.True(api.NewSopFile(LibApi.PRINTER_SK1_31, 8, 8, 0, 0));
            Assert.True(api.NewSopFile(LibApi.PRINTER_SK1_31, 832, 2000, 0, 0));
            // Each row holds printer, width and height, and breaks one bound by one, or uses
            // printer 0 or 16.
            int[][] bad = {
                new[] { LibApi.PRINTER_SK1_31, 7, 100 }, new[] { LibApi.PRINTER_SK1_31, 833, 100 },
                new[] { LibApi.PRINTER_SK1_31, 100, 7 }, new[] { LibApi.PRINTER_SK1_31, 100, 2001 },
                new[] { 0, 100, 100 }, new[] { 16, 100, 100 } };
            foreach (int[] b in bad)
            {
                Assert.False(api.NewSopFile(b[0], b[1], b[2], 0, 0));
                // A bad printer id gives the same paper-setting error code as a bad size.
                Assert.Equal(LibApi.ERROR_CODE_PAPER_SETTING, api.ResultErrorCode);
            }
        }

        [Fact]
        public void PrinterConstantsFallIntoTheirFamily()
        {
            int[] sybedor = { LibApi.PRINTER_SK1_21, LibApi.PRINTER_SK4_21, LibApi.PRINTER_BL2_58, LibApi.PRINTER_SD3_21 };
            // Counting up from SK1_21 to SK5_31 inclusive treats the printer constants as
            // consecutive integers.
            for (int printer = LibApi.PRINTER_SK1_21; printer <= LibApi.PRINTER_SK5_31; printer++)
            {
                NewPage(printer);
                bool isSybedor = System.Array.IndexOf(sybedor, printer) >= 0;
                Assert.Equal(isSybedor, PrintData.isSYBEDOR());
                Assert.Equal(!isSybedor, PrintData.isSANEI());
                Assert.Equal(printer == LibApi.PRINTER_SK5_31, PrintData.isSK5());
            }
        }
    }
}
