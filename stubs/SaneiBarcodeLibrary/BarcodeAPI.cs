// BarcodeAPI.cs
//
// Stand-in for the printer maker's barcode library, which is not available to this build.
// It offers only the members that LibApi.cs (SetBarcode1dData, SetBarcode2dData) and
// ViewData.cs (PlotBarcode1D, PlotBarcode2D) call. The symbol encoding itself is handed to
// ZXing.Net (1D symbols, QR code, PDF417, Data Matrix) and QRCoder (Micro QR code); this class
// only lays the modules out as dots.
//
// Every Draw* returns a 24bpp bitmap, white background, pure black (0,0,0) modules, with no
// quiet zone, or null when the data cannot be encoded in the symbology (the callers treat null
// as an error).
//
// Micro PDF417 and MaxiCode are not drawn by any of the libraries used here: DrawMicroPdf417 and
// DrawMaxiCode give a plain stand-in picture (see the comments on those methods), sized from
// the input, which is NOT a readable symbol.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using ZXing;
using ZXing.Common;
using ZXing.OneD;
using QRCoder;

namespace SaneiBarcodeLibrary
{
    public class BarcodeAPI
    {
        // Height of one HRI (human readable) text band, in dots. ViewData shifts the bitmap up
        // by this much (0x1C) when the text is above the bars.
        private const int HRI_BAND = 28;

        // Settings (dots / modules), set through the setters below.
        public int barcode_width = 1;       // 1D: narrow module width in dots
        public int barcode_height = 1;      // 1D: bar height in dots (2D: not used)
        public int hri_setting = 0;         // 1D: 0 none, 1 above, 2 below, 3 both
        public int cell_size = 1;           // 2D: module size in dots
        public int symbol_size = 0;         // QR: version 1..40, Micro QR: 1..4 = M1..M4 (0: smallest)
        public int symbol_size_dm = 0;      // Data Matrix: square side in modules (0: smallest)

        public void SetBarcodeWidth(int width)
        {
            barcode_width = width;
        }

        public void SetBarcodeHeight(int height)
        {
            barcode_height = height;
        }

        public void SetHriSetting(int hri)
        {
            hri_setting = hri;
        }

        public void SetCellSize(int size)
        {
            cell_size = size;
        }

        public void SetSymbolSize(int size)
        {
            symbol_size = size;
        }

        public void SetSymbolSizeDataMatrix(int size)
        {
            symbol_size_dm = size;
        }

        //==========================================================================================
        // 1D
        //==========================================================================================

        public Bitmap DrawUpca(string data)
        {
            // UPC-A is EAN-13 with a leading 0. 11 digits (check digit added) or 12.
            return DrawEan(new EAN13Writer(), "0", data, 12);
        }

        public Bitmap DrawUpce(string data)
        {
            // 6 digits (number system 0 assumed), 7 digits (check digit added) or 8.
            if (!IsDigits(data) || data.Length < 6 || data.Length > 8)
            {
                return null;
            }
            if (data.Length == 6)
            {
                data = "0" + data;
            }
            if (data[0] != '0' && data[0] != '1')
            {
                return null;
            }
            string hri = data;
            if (data.Length == 7)
            {
                hri = data + CheckDigit(UpceToUpca(data));
            }
            return Draw1D(new UPCEWriter(), data, hri);
        }

        public Bitmap DrawJan13(string data)
        {
            // 12 digits (check digit added) or 13.
            return DrawEan(new EAN13Writer(), "", data, 13);
        }

        public Bitmap DrawJan8(string data)
        {
            // 7 digits (check digit added) or 8.
            return DrawEan(new EAN8Writer(), "", data, 8);
        }

        // digits long with its check digit, or one shorter without it; the HRI text shows the
        // check digit either way.
        private Bitmap DrawEan(OneDimensionalCodeWriter writer, string prefix, string data, int digits)
        {
            if (!IsDigits(data) || (data.Length != digits - 1 && data.Length != digits))
            {
                return null;
            }
            string hri = data;
            if (data.Length == digits - 1)
            {
                hri = data + CheckDigit(data);
            }
            return Draw1D(writer, prefix + data, hri);
        }

        public Bitmap DrawCode39(string data)
        {
            return Draw1D(new Code39Writer(), data, data);
        }

        public Bitmap DrawItf(string data)
        {
            // Interleaved 2 of 5: an even number of digits.
            if (!IsDigits(data) || (data.Length % 2) != 0)
            {
                return null;
            }
            return Draw1D(new ITFWriter(), data, data);
        }

        public Bitmap DrawNw7(string data)
        {
            // NW-7 (Codabar). ZXing adds start/stop A when the data has none.
            return Draw1D(new CodaBarWriter(), data, data);
        }

        public Bitmap DrawCode93(string data)
        {
            return Draw1D(new Code93Writer(), data, data);
        }

        public Bitmap DrawCode128(string data)
        {
            return Draw1D(new Code128Writer(), data, data);
        }

        // Encodes with ZXing (one bool per module, no quiet zone) and draws the bars
        // barcode_width dots per module, barcode_height dots tall, with the HRI bands.
        private Bitmap Draw1D(OneDimensionalCodeWriter writer, string contents, string hri)
        {
            bool[] modules;
            int i, x, y;
            int mw, bh, top, height;

            if (contents == null || contents.Length == 0)
            {
                return null;
            }
            try
            {
                modules = writer.encode(contents);
            }
            catch (Exception)
            {
                return null;
            }
            if (modules == null || modules.Length == 0)
            {
                return null;
            }

            mw = barcode_width < 1 ? 1 : barcode_width;
            bh = barcode_height < 1 ? 1 : barcode_height;
            top = (hri_setting == 1 || hri_setting == 3) ? HRI_BAND : 0;
            height = top + bh + ((hri_setting == 2 || hri_setting == 3) ? HRI_BAND : 0);

            Bitmap bmp = NewWhiteBitmap(modules.Length * mw, height);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] buf = new byte[bd.Stride * bd.Height];
            Marshal.Copy(bd.Scan0, buf, 0, buf.Length);
            for (i = 0; i < modules.Length; i++)
            {
                if (!modules[i])
                {
                    continue;
                }
                for (y = top; y < top + bh; y++)
                {
                    for (x = i * mw; x < (i + 1) * mw; x++)
                    {
                        SetDot(buf, bd.Stride, x, y, true);
                    }
                }
            }
            Marshal.Copy(buf, 0, bd.Scan0, buf.Length);
            bmp.UnlockBits(bd);

            if (hri_setting == 1 || hri_setting == 3)
            {
                DrawHri(bmp, hri, 0);
            }
            if (hri_setting == 2 || hri_setting == 3)
            {
                DrawHri(bmp, hri, top + bh);
            }
            if (hri_setting >= 1 && hri_setting <= 3)
            {
                Binarize(bmp);
            }
            return bmp;
        }

        // Draws the text centred in the 28-dot band starting at band_y. The font is made smaller
        // until the text fits the bar width.
        private static void DrawHri(Bitmap bmp, string text, int band_y)
        {
            FontFamily family;
            float size;
            SizeF sz = SizeF.Empty;
            Font font = null;

            if (text == null || text.Length == 0)
            {
                return;
            }
            try
            {
                family = new FontFamily("DejaVu Sans Mono");
            }
            catch (Exception)
            {
                family = FontFamily.GenericMonospace;
            }

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                g.SetClip(new Rectangle(0, band_y, bmp.Width, HRI_BAND));
                for (size = 20f; size >= 6f; size -= 1f)
                {
                    if (font != null)
                    {
                        font.Dispose();
                    }
                    font = new Font(family, size, FontStyle.Regular, GraphicsUnit.Pixel);
                    sz = g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
                    if (sz.Width <= bmp.Width)
                    {
                        break;
                    }
                }
                float tx = (bmp.Width - sz.Width) / 2f;
                float ty = band_y + (HRI_BAND - sz.Height) / 2f;
                if (tx < 0)
                {
                    tx = 0;
                }
                g.DrawString(text, font, Brushes.Black, tx, ty, StringFormat.GenericTypographic);
                font.Dispose();
            }
        }

        //==========================================================================================
        // 2D  (module size = cell_size dots; barcode_width / barcode_height are not used)
        //==========================================================================================

        public Bitmap DrawQrCode(int ecc, string data)
        {
            ZXing.QrCode.Internal.ErrorCorrectionLevel level;
            ZXing.QrCode.Internal.QRCode qr;
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            int x, y;

            if (data == null || data.Length == 0)
            {
                return null;
            }
            if (ecc == 1) level = ZXing.QrCode.Internal.ErrorCorrectionLevel.L;
            else if (ecc == 3) level = ZXing.QrCode.Internal.ErrorCorrectionLevel.Q;
            else if (ecc == 4) level = ZXing.QrCode.Internal.ErrorCorrectionLevel.H;
            else level = ZXing.QrCode.Internal.ErrorCorrectionLevel.M;

            if (symbol_size < 0 || symbol_size > 40)
            {
                return null;
            }
            if (symbol_size > 0)
            {
                hints[EncodeHintType.QR_VERSION] = symbol_size;
            }
            if (!IsLatin1(data))
            {
                hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            }
            try
            {
                qr = ZXing.QrCode.Internal.Encoder.encode(data, level, hints);
            }
            catch (Exception)
            {
                return null;
            }
            if (qr == null || qr.Matrix == null)
            {
                return null;
            }
            bool[,] m = new bool[qr.Matrix.Height, qr.Matrix.Width];
            for (y = 0; y < qr.Matrix.Height; y++)
            {
                for (x = 0; x < qr.Matrix.Width; x++)
                {
                    m[y, x] = qr.Matrix[x, y] == 1;
                }
            }
            return DrawModules(m, Cell(), Cell());
        }

        // ecc: 0 error detection only (M1; larger symbols fall back to L), 1 L, 2 M, 3 Q (M4 only),
        // 4 H (not in Micro QR: null). symbol_size: 0 smallest that fits, 1..4 = M1..M4.
        public Bitmap DrawMicroQrCode(int ecc, string data)
        {
            QRCodeData qd = null;
            QRCodeGenerator.ECCLevel level;
            int version, side, pad, x, y;

            if (data == null || data.Length == 0 || symbol_size < 0 || symbol_size > 4)
            {
                return null;
            }
            if (ecc == 1) level = QRCodeGenerator.ECCLevel.L;
            else if (ecc == 2) level = QRCodeGenerator.ECCLevel.M;
            else if (ecc == 3) level = QRCodeGenerator.ECCLevel.Q;
            else if (ecc == 4) level = QRCodeGenerator.ECCLevel.H;
            else level = QRCodeGenerator.ECCLevel.L;

            try
            {
                if (symbol_size == 1 || (symbol_size == 0 && ecc == 0))
                {
                    // M1 has error detection only; QRCoder takes ECCLevel.Default for it.
                    try
                    {
                        qd = QRCodeGenerator.GenerateMicroQrCode(data, QRCodeGenerator.ECCLevel.Default, -1);
                    }
                    catch (Exception)
                    {
                        if (symbol_size == 1)
                        {
                            return null;
                        }
                        qd = null;
                    }
                }
                if (qd == null)
                {
                    // QRCoder: 0 = smallest that fits, -2..-4 = M2..M4.
                    qd = QRCodeGenerator.GenerateMicroQrCode(data, level, symbol_size == 0 ? 0 : -symbol_size);
                }
            }
            catch (Exception)
            {
                return null;
            }
            if (qd == null || qd.ModuleMatrix == null || qd.ModuleMatrix.Count == 0)
            {
                return null;
            }

            // QRCoder's matrix carries a quiet zone; take only the symbol (M1..M4 = 11..17 modules).
            version = qd.Version < 0 ? -qd.Version : qd.Version;
            side = (qd.Version < 0) ? (9 + 2 * version) : (17 + 4 * version);
            pad = (qd.ModuleMatrix.Count - side) / 2;
            if (pad < 0)
            {
                pad = 0;
                side = qd.ModuleMatrix.Count;
            }
            bool[,] m = new bool[side, side];
            for (y = 0; y < side; y++)
            {
                System.Collections.BitArray row = qd.ModuleMatrix[y + pad];
                for (x = 0; x < side; x++)
                {
                    m[y, x] = row[x + pad];
                }
            }
            qd.Dispose();
            return DrawModules(m, Cell(), Cell());
        }

        // ecc: PDF417 error correction level 1..8; 0 leaves it to ZXing (level 2).
        public Bitmap DrawPdf417(int ecc, string data)
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            BitMatrix bm;

            if (data == null || data.Length == 0)
            {
                return null;
            }
            hints[EncodeHintType.MARGIN] = 0;
            if (ecc >= 1 && ecc <= 8)
            {
                hints[EncodeHintType.ERROR_CORRECTION] = ecc;
            }
            if (!IsLatin1(data))
            {
                hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            }
            try
            {
                // Width/height 0: ZXing gives one dot per module, its rows several dots tall.
                bm = new ZXing.PDF417.PDF417Writer().encode(data, BarcodeFormat.PDF_417, 0, 0, hints);
            }
            catch (Exception)
            {
                return null;
            }
            return DrawBitMatrix(bm);
        }

        // Stand-in (no readable symbol): Micro PDF417 is not drawn by ZXing.Net or QRCoder.
        // The size follows the real symbol: per row, a 10-module row address pattern on the left,
        // 17 modules per data column (with a centre address pattern for 3 columns and one between
        // the column pairs for 4), a 10-module right address pattern and a 1-module stop bar, so
        // 38/55/82/99 modules wide for 1..4 columns; rows 2 modules tall, the row count from the
        // data length (about two characters per codeword plus error correction). The bars inside
        // the data columns come from a hash of the data bytes. Data too long for the column count
        // gives null.
        public Bitmap DrawMicroPdf417(int ecc, int columns, string data)
        {
            int[] min_rows = { 0, 11, 8, 6, 4 };
            int[] max_rows = { 0, 28, 44, 44, 44 };
            int codewords, rows, width, r, c, x, k;
            uint h;

            if (data == null || data.Length == 0 || columns < 1 || columns > 4)
            {
                return null;
            }
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
            codewords = (bytes.Length + 1) / 2;
            codewords += codewords / 2 + 4;     // rough error correction share
            rows = (codewords + columns - 1) / columns;
            if (rows < min_rows[columns])
            {
                rows = min_rows[columns];
            }
            if (rows > max_rows[columns])
            {
                return null;
            }

            // Row layout as a list of blocks: 'R' address pattern (10), 'D' data column (17).
            string layout;
            if (columns == 1) layout = "RDR";
            else if (columns == 2) layout = "RDDR";
            else if (columns == 3) layout = "RDRDDR";
            else layout = "RDDRDDR";
            width = 1;                                  // stop bar
            for (k = 0; k < layout.Length; k++)
            {
                width += (layout[k] == 'R') ? 10 : 17;
            }

            bool[,] m = new bool[rows * 2, width];
            h = Fnv(bytes);
            for (r = 0; r < rows; r++)
            {
                x = 0;
                for (k = 0; k < layout.Length; k++)
                {
                    int len = (layout[k] == 'R') ? 10 : 17;
                    // Each block starts with a bar and ends with a space; the inner modules come
                    // from the hash (address patterns from the row number).
                    uint bits = (layout[k] == 'R') ? Mix((uint)(r * 31 + k + 1)) : (h = Mix(h ^ (uint)(r * 131 + k)));
                    for (c = 0; c < len; c++)
                    {
                        bool dark;
                        if (c == 0) dark = true;
                        else if (c == len - 1) dark = false;
                        else dark = ((bits >> (c % 32)) & 1) != 0;
                        m[r * 2, x + c] = dark;
                        m[r * 2 + 1, x + c] = dark;
                    }
                    x += len;
                }
                m[r * 2, x] = true;                     // stop bar
                m[r * 2 + 1, x] = true;
            }
            return DrawModules(m, Cell(), Cell());
        }

        // Stand-in (no readable symbol): MaxiCode is not drawn by ZXing.Net or QRCoder.
        // It keeps MaxiCode's fixed grid of 33 rows of 30 modules, each cell_size dots square
        // (no hexagons, no row offset), with a bull's-eye of three dark rings in the middle and the
        // other modules set from a hash of the data bytes. Data longer than MaxiCode can hold
        // (138 digits, 93 other characters) gives null.
        public Bitmap DrawMaxiCode(string data)
        {
            const int COLS = 30;
            const int ROWS = 33;
            int x, y;
            uint h;

            if (data == null || data.Length == 0)
            {
                return null;
            }
            if (data.Length > (IsDigits(data) ? 138 : 93))
            {
                return null;
            }
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
            h = Fnv(bytes);

            bool[,] m = new bool[ROWS, COLS];
            double cx = (COLS - 1) / 2.0;
            double cy = (ROWS - 1) / 2.0;
            for (y = 0; y < ROWS; y++)
            {
                for (x = 0; x < COLS; x++)
                {
                    double d = Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy));
                    if (d < 7.0)
                    {
                        // bull's-eye: dark rings at radius 0..1, 2..3, 4..5; light ring 6..7
                        m[y, x] = ((int)Math.Floor(d) % 2 == 0) && d < 6.0;
                    }
                    else
                    {
                        h = Mix(h + (uint)(y * COLS + x));
                        m[y, x] = (h & 1) != 0;
                    }
                }
            }
            return DrawModules(m, Cell(), Cell());
        }

        // Data Matrix, square, at least symbol_size_dm x symbol_size_dm modules, larger when the
        // data needs it (LibApi: "10x10 - 26x26" and so on; 0: smallest that fits).
        public Bitmap DrawDataMatrix(string data)
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            BitMatrix bm;

            if (data == null || data.Length == 0 || symbol_size_dm < 0)
            {
                return null;
            }
            hints[EncodeHintType.DATA_MATRIX_SHAPE] = ZXing.Datamatrix.Encoder.SymbolShapeHint.FORCE_SQUARE;
            hints[EncodeHintType.MARGIN] = 0;
            if (symbol_size_dm > 0)
            {
                hints[EncodeHintType.MIN_SIZE] = new Dimension(symbol_size_dm, symbol_size_dm);
            }
            try
            {
                bm = new ZXing.Datamatrix.DataMatrixWriter().encode(data, BarcodeFormat.DATA_MATRIX, 0, 0, hints);
            }
            catch (Exception)
            {
                return null;
            }
            if (bm == null)
            {
                return null;
            }
            return DrawBitMatrix(bm);
        }

        //==========================================================================================
        // Helpers
        //==========================================================================================

        private int Cell()
        {
            return cell_size < 1 ? 1 : cell_size;
        }

        private Bitmap DrawBitMatrix(BitMatrix bm)
        {
            int x, y;

            if (bm == null || bm.Width == 0 || bm.Height == 0)
            {
                return null;
            }
            bool[,] m = new bool[bm.Height, bm.Width];
            for (y = 0; y < bm.Height; y++)
            {
                for (x = 0; x < bm.Width; x++)
                {
                    m[y, x] = bm[x, y];
                }
            }
            return DrawModules(m, Cell(), Cell());
        }

        // m[row, col] true = dark. Each module becomes cw x ch dots.
        private static Bitmap DrawModules(bool[,] m, int cw, int ch)
        {
            int rows = m.GetLength(0);
            int cols = m.GetLength(1);
            int r, c, x, y;

            if (rows == 0 || cols == 0)
            {
                return null;
            }
            Bitmap bmp = NewWhiteBitmap(cols * cw, rows * ch);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] buf = new byte[bd.Stride * bd.Height];
            Marshal.Copy(bd.Scan0, buf, 0, buf.Length);
            for (r = 0; r < rows; r++)
            {
                for (c = 0; c < cols; c++)
                {
                    if (!m[r, c])
                    {
                        continue;
                    }
                    for (y = r * ch; y < (r + 1) * ch; y++)
                    {
                        for (x = c * cw; x < (c + 1) * cw; x++)
                        {
                            SetDot(buf, bd.Stride, x, y, true);
                        }
                    }
                }
            }
            Marshal.Copy(buf, 0, bd.Scan0, buf.Length);
            bmp.UnlockBits(bd);
            return bmp;
        }

        private static Bitmap NewWhiteBitmap(int w, int h)
        {
            Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] buf = new byte[bd.Stride * bd.Height];
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = 0xFF;
            }
            Marshal.Copy(buf, 0, bd.Scan0, buf.Length);
            bmp.UnlockBits(bd);
            return bmp;
        }

        private static void SetDot(byte[] buf, int stride, int x, int y, bool black)
        {
            int p = y * stride + x * 3;
            byte v = black ? (byte)0 : (byte)0xFF;
            buf[p] = v;
            buf[p + 1] = v;
            buf[p + 2] = v;
        }

        // After text drawing: every pixel becomes pure black or pure white.
        private static void Binarize(Bitmap bmp)
        {
            int x, y;

            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] buf = new byte[bd.Stride * bd.Height];
            Marshal.Copy(bd.Scan0, buf, 0, buf.Length);
            for (y = 0; y < bmp.Height; y++)
            {
                for (x = 0; x < bmp.Width; x++)
                {
                    int p = y * bd.Stride + x * 3;
                    SetDot(buf, bd.Stride, x, y, (buf[p] + buf[p + 1] + buf[p + 2]) < 384);
                }
            }
            Marshal.Copy(buf, 0, bd.Scan0, buf.Length);
            bmp.UnlockBits(bd);
        }

        private static bool IsDigits(string s)
        {
            if (s == null || s.Length == 0)
            {
                return false;
            }
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] < '0' || s[i] > '9')
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsLatin1(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] > 0xFF)
                {
                    return false;
                }
            }
            return true;
        }

        // UPC/EAN modulo 10 check digit of the digits given (without check digit).
        private static char CheckDigit(string s)
        {
            int sum = 0;
            int i;
            bool three = true;

            for (i = s.Length - 1; i >= 0; i--)
            {
                sum += (s[i] - '0') * (three ? 3 : 1);
                three = !three;
            }
            return (char)('0' + (10 - sum % 10) % 10);
        }

        // UPC-E (number system + 6 digits) expanded to the 11 UPC-A digits its check digit uses.
        private static string UpceToUpca(string e)
        {
            string d = e.Substring(1, 6);
            char last = d[5];
            string body;

            if (last <= '2')
            {
                body = d.Substring(0, 2) + last + "0000" + d.Substring(2, 3);
            }
            else if (last == '3')
            {
                body = d.Substring(0, 3) + "00000" + d.Substring(3, 2);
            }
            else if (last == '4')
            {
                body = d.Substring(0, 4) + "00000" + d[4];
            }
            else
            {
                body = d.Substring(0, 5) + "0000" + last;
            }
            return e[0] + body;
        }

        private static uint Fnv(byte[] bytes)
        {
            uint h = 2166136261;
            for (int i = 0; i < bytes.Length; i++)
            {
                h = (h ^ bytes[i]) * 16777619;
            }
            return h;
        }

        private static uint Mix(uint h)
        {
            h ^= h >> 16;
            h *= 0x7feb352d;
            h ^= h >> 15;
            h *= 0x846ca68b;
            h ^= h >> 16;
            return h;
        }
    }
}
