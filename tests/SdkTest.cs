/*
 * The helpers below make printer folders, read their job file, render a preview to a bitmap, count
 * black dots, add a standard text object and search byte arrays. Test parallelization is off for
 * the whole assembly, because the tests change static SDK settings and a process-wide environment
 * variable.
 */
using System;
using System.Drawing;
using System.IO;
using LayoutDesigner2_SDK;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LabelSdk.Tests
{
    /// <summary>
    /// Base of the tests: the SDK started as a caller starts it, on a 576 x 400 SANEI page, with a
    /// fresh folder for files and for the spooler stand-in's printers.
    /// </summary>
    public class SdkTest : IDisposable
    {
        protected LibApi api = new LibApi();
        protected string dir;

        public SdkTest()
        {
            // A GUID in the folder name keeps each test's files apart.
            dir = Path.Combine(Path.GetTempPath(), "labelsdk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The printing path uses this folder: Printer makes each printer as a subfolder of it,
            // and Spooled reads the job back from that subfolder.
            Environment.SetEnvironmentVariable("WINSPOOL_DIR", dir);
            Assert.True(api.InitSdk());
            NewPage(LibApi.PRINTER_SK1_31);
        }

        public void Dispose()
        {
            // Deletes the folder together with every printer and file the test made.
            Directory.Delete(dir, true);
        }

        protected void NewPage(int printer)
        {
            Assert.True(api.NewSopFile(printer, 576, 400, 0, 0));
        }

        protected string Printer(string name)
        {
            // The folder is what makes the printer exist; PrintSopFile fails for a name that has
            // no folder.
            Directory.CreateDirectory(Path.Combine(dir, name));
            return name;
        }

        protected byte[] Spooled(string name)
        {
            return File.ReadAllBytes(Path.Combine(dir, name, "jobs.bin"));
        }

        protected Bitmap Preview()
        {
            // Each preview goes to a new file name, so earlier previews are not overwritten.
            string file = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
            Assert.True(api.PreviewSopFile(file));
            using (Bitmap png = new Bitmap(file))
            {
                // GDI+ keeps the file locked while a bitmap loaded from it is alive. Copying into
                // a new Bitmap lets the using block release the file, so Dispose can delete the
                // folder.
                return new Bitmap(png);
            }
        }

        protected static bool Black(Bitmap bmp, int x, int y)
        {
            // Only exact opaque black counts; grey anti-aliased dots do not.
            return bmp.GetPixel(x, y).ToArgb() == Color.Black.ToArgb();
        }

        protected static int BlackIn(Bitmap bmp, Rectangle r)
        {
            int n = 0;
            // The rectangle is clipped to the image, so an inflated box near an edge does not
            // throw.
            for (int y = Math.Max(r.Top, 0); y < Math.Min(r.Bottom, bmp.Height); y++)
                for (int x = Math.Max(r.Left, 0); x < Math.Min(r.Right, bmp.Width); x++)
                    if (Black(bmp, x, y)) n++;
            return n;
        }

        protected string AddText(string text, int source)
        {
            string item = "";
            // Every object made here shares the box (10, 10, 200, 40) and these font settings,
            // which FileTests checks after a reload.
            Assert.True(api.SetTextData(ref item, new Rectangle(10, 10, 200, 40), text, source, "DejaVu Sans", 16,
                0, 0, 0, 0, LibApi.CHARACTER_SET_EURO, LibApi.TEXT_ALIGN_LEFT, false, LibApi.OBJECT_ANGLE0));
            return item;
        }

        protected static int IndexOf(byte[] data, byte[] part, int from = 0)
        {
            // Plain first-match search; it returns -1 when part is absent or longer than data.
            for (int i = from; i <= data.Length - part.Length; i++)
            {
                int j = 0;
                while (j < part.Length && data[i + j] == part[j]) j++;
                if (j == part.Length) return i;
            }
            return -1;
        }
    }
}
