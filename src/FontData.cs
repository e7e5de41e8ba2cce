// Size and preview of text in the printer's built-in fonts (font A: 24-dot cells, font B:
// 16-dot cells).
// The printer's own glyph bitmaps are not in this repository. The preview instead draws each
// character with an installed monospace font ("DejaVu Sans Mono", else the generic monospace
// family) scaled into its printer cell, so only the layout (cell sizes, zoom, styles) is exact,
// not the glyph shapes.
namespace LayoutDesigner2_SDK
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Drawing.Text;
	using System.Runtime.InteropServices;
	using System.Text;

	public static class FontData
	{
		private const string GLYPH_FONT_NAME = "DejaVu Sans Mono";
		private const float ITALIC_SLOPE = 0.15f;	// horizontal dots per row for the italic shear
		private const int INK_THRESHOLD = 128;		// average RGB below this counts as ink
		private const int SUPERSAMPLE_PIXELS = 96;	// canvas pixels wanted per cell height

		private static FontFamily glyphFamily = null;

		/// <summary>
		/// Size in dots of text printed in a built-in printer font. cell is the cell height (24 for
		/// font A, 16 for font B). Each byte of the text in Shift_JIS takes half a cell's width, so
		/// a one-byte character is cell/2 wide and a two-byte character cell wide. The zooms
		/// multiply width and height. Bold, italic and underline do not change the size. Empty
		/// text gives width 0 and height cell * heightZoom.
		/// For example "ABC" in font A at zoom 1x1 is 36x24, at 2x2 72x48; in font B 1x1 24x16.
		/// </summary>
		public static void GetPrinterStringBitmapSize(int cell, int widthZoom, int heightZoom, string text,
			ref int width, ref int height, bool bold, bool italic, bool underline)
		{
			string[] chars;
			int[] bytes;

			SplitText(text, out chars, out bytes);
			width = CountHalfCells(bytes) * (cell / 2) * widthZoom;
			height = cell * heightZoom;
		}

		/// <summary>
		/// Draws text in a built-in printer font as black glyphs (exactly 0,0,0) on white, in a
		/// 24bpp bitmap with the size GetPrinterStringBitmapSize gives. Returns null for null or
		/// empty text. The caller owns the bitmap.
		/// </summary>
		public static Bitmap DrawString(int cell, int widthZoom, int heightZoom, string text,
			bool bold, bool italic, bool underline)
		{
			int width = 0;
			int height = 0;
			string[] chars;
			int[] bytes;

			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			SplitText(text, out chars, out bytes);
			GetPrinterStringBitmapSize(cell, widthZoom, heightZoom, text, ref width, ref height, bold, italic, underline);
			if ((width <= 0) || (height <= 0))
			{
				return null;
			}

			// The glyphs, bold and italic are worked out on a canvas ss times finer than the
			// result and then reduced, so small cells are not distorted by font hinting.
			int ss = GetSupersample(cell, widthZoom, heightZoom);
			int cw = width * ss;
			int ch = height * ss;
			bool[] canvas = RenderGlyphs(cell, widthZoom * ss, heightZoom * ss, chars, bytes, cw, ch);

			if (bold)
			{
				// Double strike: the glyphs again, one dot (times the width zoom) to the right.
				bool[] src = (bool[]) canvas.Clone();
				int shift = widthZoom * ss;
				for (int y = 0; y < ch; y++)
				{
					for (int x = shift; x < cw; x++)
					{
						if (src[y * cw + x - shift])
						{
							canvas[y * cw + x] = true;
						}
					}
				}
			}

			if (italic)
			{
				// Shear around the baseline: rows above it move right, rows below it left. The
				// slope is in printer dots, so it looks the same at every zoom. Pixels moved past
				// the edges are dropped, so the size does not change.
				bool[] src = canvas;
				canvas = new bool[cw * ch];
				float baseline = GetBaselineRatio() * ch;
				float slope = ITALIC_SLOPE * widthZoom / heightZoom;
				for (int y = 0; y < ch; y++)
				{
					int shift = (int) Math.Round((baseline - (y + 0.5f)) * slope);
					for (int x = 0; x < cw; x++)
					{
						int sx = x - shift;
						if ((sx >= 0) && (sx < cw) && src[y * cw + sx])
						{
							canvas[y * cw + x] = true;
						}
					}
				}
			}

			// A result pixel is ink when at least half of its ss x ss canvas pixels are.
			bool[] ink = new bool[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int count = 0;
					for (int dy = 0; dy < ss; dy++)
					{
						int po = (y * ss + dy) * cw + x * ss;
						for (int dx = 0; dx < ss; dx++)
						{
							if (canvas[po + dx])
							{
								count++;
							}
						}
					}
					ink[y * width + x] = (count * 2 >= ss * ss);
				}
			}

			if (underline)
			{
				// A line across all cells at their bottom: 2 dots for font A, 1 for font B.
				int thickness = Math.Max(1, cell / 12) * heightZoom;
				for (int y = Math.Max(0, height - thickness); y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						ink[y * width + x] = true;
					}
				}
			}

			return InkToBitmap(ink, width, height);
		}

		// Canvas resolution factor: enough for about 96 canvas pixels per cell height at the
		// smaller zoom, at most 8.
		private static int GetSupersample(int cell, int widthZoom, int heightZoom)
		{
			int dots = cell * Math.Min(widthZoom, heightZoom);
			int ss = (SUPERSAMPLE_PIXELS + dots - 1) / dots;
			return Math.Max(1, Math.Min(8, ss));
		}

		// Splits the text into its characters, each with its byte count in Shift_JIS (the
		// encoding of the print commands): 1 for a one-byte character, 2 for a two-byte one.
		private static void SplitText(string text, out string[] chars, out int[] bytes)
		{
			Encoding enc = Encoding.GetEncoding("Shift_JIS");
			int count = string.IsNullOrEmpty(text) ? 0 : text.Length;

			chars = new string[count];
			bytes = new int[count];
			for (int i = 0; i < count; i++)
			{
				chars[i] = text.Substring(i, 1);
				bytes[i] = (enc.GetBytes(chars[i]).Length == 2) ? 2 : 1;
			}
		}

		// Total width of the text in half cells (= its byte count in Shift_JIS).
		private static int CountHalfCells(int[] bytes)
		{
			int total = 0;
			foreach (int n in bytes)
			{
				total += n;
			}
			return total;
		}

		private static FontFamily GetGlyphFamily()
		{
			if (glyphFamily == null)
			{
				try
				{
					glyphFamily = new FontFamily(GLYPH_FONT_NAME);
					if (!glyphFamily.IsStyleAvailable(FontStyle.Regular))
					{
						glyphFamily = null;
					}
				}
				catch (Exception)
				{
					glyphFamily = null;
				}
				if (glyphFamily == null)
				{
					glyphFamily = FontFamily.GenericMonospace;
				}
			}
			return glyphFamily;
		}

		// Ascent / (ascent + descent) of the glyph font: where the baseline sits in a cell.
		private static float GetBaselineRatio()
		{
			FontFamily family = GetGlyphFamily();
			float ascent = family.GetCellAscent(FontStyle.Regular);
			float descent = family.GetCellDescent(FontStyle.Regular);
			if (ascent + descent <= 0)
			{
				return 0.8f;
			}
			return ascent / (ascent + descent);
		}

		// Draws every character into its cell and returns the ink mask (row-major, width*height).
		// widthZoom and heightZoom are canvas pixels per printer dot. The font is sized so that
		// its ascent + descent fills the cell height; a glyph wider than its cell is squeezed
		// horizontally to fit and a narrower one is centred. The font is created at the canvas
		// pixel height and only stretched horizontally, so it is rendered at full resolution.
		private static bool[] RenderGlyphs(int cell, int widthZoom, int heightZoom, string[] chars, int[] bytes, int width, int height)
		{
			FontFamily family = GetGlyphFamily();
			int half = cell / 2;
			float em = family.GetEmHeight(FontStyle.Regular);
			float ascent = family.GetCellAscent(FontStyle.Regular);
			float descent = family.GetCellDescent(FontStyle.Regular);
			float emSize = (ascent + descent > 0) ? (cell * em / (ascent + descent)) : (cell * 0.85f);
			float stretch = (float) widthZoom / heightZoom;

			using (Bitmap work = new Bitmap(width, height, PixelFormat.Format24bppRgb))
			using (Graphics g = Graphics.FromImage(work))
			using (Font font = new Font(family, emSize * heightZoom, FontStyle.Regular, GraphicsUnit.Pixel))
			using (SolidBrush brush = new SolidBrush(Color.Black))
			using (StringFormat sf = (StringFormat) StringFormat.GenericTypographic.Clone())
			{
				g.Clear(Color.White);
				g.PageUnit = GraphicsUnit.Pixel;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;

				int halfCells = 0;
				for (int i = 0; i < chars.Length; i++)
				{
					string s = chars[i];
					float cellX = halfCells * half * widthZoom;
					float cellW = bytes[i] * half * widthZoom;
					halfCells += bytes[i];

					if ((s.Length == 0) || string.IsNullOrEmpty(s.Trim()) || char.IsControl(s[0]))
					{
						continue;
					}

					g.ResetTransform();
					float glyphW = g.MeasureString(s, font, PointF.Empty, sf).Width;
					float scaleX = stretch;
					if (glyphW * scaleX > cellW)
					{
						scaleX = cellW / glyphW;
					}

					// Canvas x = cell centre + scaleX * glyph x, with the glyph centred on 0.
					g.TranslateTransform(cellX + cellW / 2, 0);
					g.ScaleTransform(scaleX, 1.0f);
					g.DrawString(s, font, brush, -glyphW / 2, 0, sf);
				}
				g.ResetTransform();

				return ReadInk(work);
			}
		}

		// Pixels whose average RGB is below INK_THRESHOLD count as ink.
		private static bool[] ReadInk(Bitmap work)
		{
			int width = work.Width;
			int height = work.Height;
			bool[] ink = new bool[width * height];
			BitmapData bd = work.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			try
			{
				int stride = Math.Abs(bd.Stride);
				byte[] row = new byte[stride];
				for (int y = 0; y < height; y++)
				{
					Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long) bd.Stride * y), row, 0, stride);
					for (int x = 0; x < width; x++)
					{
						int sum = row[x * 3] + row[x * 3 + 1] + row[x * 3 + 2];
						ink[y * width + x] = sum < INK_THRESHOLD * 3;
					}
				}
			}
			finally
			{
				work.UnlockBits(bd);
			}
			return ink;
		}

		// 24bpp bitmap: ink pixels exactly black (0,0,0), the rest exactly white.
		private static Bitmap InkToBitmap(bool[] ink, int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			try
			{
				int stride = Math.Abs(bd.Stride);
				byte[] row = new byte[stride];
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						byte v = ink[y * width + x] ? (byte) 0 : (byte) 0xff;
						row[x * 3] = v;
						row[x * 3 + 1] = v;
						row[x * 3 + 2] = v;
					}
					Marshal.Copy(row, 0, new IntPtr(bd.Scan0.ToInt64() + (long) bd.Stride * y), stride);
				}
			}
			finally
			{
				bitmap.UnlockBits(bd);
			}
			return bitmap;
		}
	}
}
