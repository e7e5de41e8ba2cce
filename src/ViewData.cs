/*
 * Renders a label layout held in GlobalData.ObjectViewList onto one of two surfaces: the on-screen
 * edit surfaces or an off-screen print bitmap. It also turns printer-font text and document macros
 * into raw printer command bytes. PlotData is the entry point: it rebuilds the view list, sizes
 * the target surfaces through PlotHeader, and dispatches each object by its type code to a Plot*
 * method, drawing inverting fills after everything else. Each object-drawing method picks its
 * Graphics from the select argument and adds the page margins from GlobalData.EditInfo.offset only
 * when drawing on the print surface. PrinterPlotData renders through PlotData(1) before building
 * command bytes. Helper methods convert bitmaps between 32-bit, 24-bit and 1-bit formats, rescale
 * stored images, and draw the grid and rulers on the shared MouseUI picture boxes.
 */
namespace LayoutDesigner2_SDK
{
	using SaneiBarcodeLibrary;
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Drawing.Text;
	using System.Management;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// All working state lives in GlobalData, and this class holds only constants and
	/// AlternativeFontName, so its calls depend on one another. screen_set/ScreenSet or
	/// print_screen_set/PrintScreenSet must create the surfaces before any Plot* method draws on
	/// them.
	/// </summary>
	public static class ViewData
	{
		/// <summary>
		/// Font family for ruler numbers. RuleOut creates it at 7 points on each call and disposes
		/// it at the end.
		/// </summary>
		private const string RULER_FONT = "Arial";
		/// <summary>
		/// Win32 DrawText format flag values. Apart from the zero-valued top and left defaults,
		/// each is a distinct power of two, so they can be combined with bitwise OR.
		/// </summary>
		private const int DT_TOP = 0;
		private const int DT_LEFT = 0;
		private const int DT_CENTER = 1;
		private const int DT_RIGHT = 2;
		private const int DT_VCENTER = 4;
		private const int DT_BOTTOM = 8;
		private const int DT_WORDBREAK = 16;
		private const int DT_SINGLELINE = 32;
		private const int DT_EXPANDTABS = 64;
		private const int DT_TABSTOP = 128;
		private const int DT_NOCLIP = 256;
		private const int DT_EXTERNALLEADING = 512;
		private const int DT_CALCRECT = 1024;
		private const int DT_NOPREFIX = 2048;
		private const int DT_INTERNAL = 4096;

		/// <summary>
		/// Reads a pixel straight from locked bitmap memory, assuming 3 bytes per pixel in blue,
		/// green, red order; LockBits with Format24bppRgb gives that layout, and the callers here
		/// lock that way. Rows are addressed with Stride because they are padded to 4-byte
		/// boundaries, so y * Width * 3 would drift. Alpha is not read, so the result is opaque and
		/// can be compared with Color.FromArgb(0xff, 0, 0, 0). x and y must lie inside the locked
		/// rectangle, as the pointer is not checked.
		/// </summary>
		public static unsafe Color GetPixel(BitmapData _img, int x, int y)
		{
			byte* pixel = (byte*)_img.Scan0 + (x * 3 + _img.Stride * y);
			return Color.FromArgb(pixel[2], pixel[1], pixel[0]);
		}

		public static Bitmap To32bppArgb(Bitmap bmp)
		{
			// Returns the same instance when the bitmap is already 32bpp ARGB. A caller must
			// compare the result with its argument before disposing it, as ResizeBitmap does.
			if (bmp.PixelFormat == PixelFormat.Format32bppArgb)
			{
				return bmp;
			}
			// Otherwise the caller owns a new bitmap, which receives the source drawn at the
			// origin. This converts indexed and 24-bit sources to 32-bit ARGB.
			Bitmap bitmap = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.PageUnit = GraphicsUnit.Pixel;
				graphics.DrawImageUnscaled(bmp, 0, 0);
			}
			return bitmap;
		}

		/// <summary>
		/// Scales a bitmap to width × height so that dark detail survives. The destination starts
		/// white, and each source pixel ANDs its blue, green and red bytes into every destination
		/// cell it maps to, so black wins wherever black and white overlap. Any exception during
		/// the work returns null.
		/// </summary>
		public static Bitmap ResizeBitmap(Bitmap original, int width, int height)
		{
			Bitmap resized;
			try
			{
				Bitmap bitmap = To32bppArgb(original);
				resized = new Bitmap(width, height, PixelFormat.Format32bppArgb);
				// Both buffers are packed at 4 bytes per pixel. For 32-bit formats the stride
				// equals Width * 4, so the strides computed below match the locked memory.
				int pixelSize = 4;
				BitmapData src_data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
				byte[] src_buff = new byte[src_data.Width * src_data.Height * pixelSize];
				Marshal.Copy(src_data.Scan0, src_buff, 0, src_buff.Length);
				// Only the blue, green and red bytes of each destination pixel are written; the
				// fourth byte keeps the 0xff set by the fill loop.
				BitmapData dst_data = resized.LockBits(new Rectangle(0, 0, resized.Width, resized.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);
				byte[] dst_buff = new byte[dst_data.Width * dst_data.Height * pixelSize];
				// Source-to-destination ratios. For example, 100 px scaled to 50 px gives scale_x =
				// 2.0, so source column 10 lands on destination column 5.
				double scale_x = (double)bitmap.Width / resized.Width;
				double scale_y = (double)bitmap.Height / resized.Height;
				// Sets how many destination cells each source pixel covers along an axis.
				// Enlarging 50 px to 100 px gives 100/50 + 1 = 3, so source column 10 writes
				// columns 20, 21 and 22 and leaves no gap. Shrinking 100 px to 50 px gives 1.5,
				// truncated to 1 in the loop, so each source pixel writes one cell and several
				// sources AND into it. An exact 1:1 scale uses 1.
				double spread_x = (scale_x == 1.0) ? 1.0 : ((double)resized.Width / bitmap.Width) + 1.0;
				double spread_y = (scale_y == 1.0) ? 1.0 : ((double)resized.Height / bitmap.Height) + 1.0;
				int src_stride = bitmap.Width * pixelSize;
				int dst_stride = resized.Width * pixelSize;
				// Starts fully white, with every byte 0xff, so the AND below can only darken.
				for (int k = 0; k < dst_buff.Length; k++)
				{
					dst_buff[k] = 0xff;
				}
				for (int i = 0; i < src_data.Height; i++)
				{
					for (int j = 0; j < src_data.Width; j++)
					{
						// A source pixel maps to the destination by dividing its position by the
						// scale and truncating.
						int dst_x = (int)(j / scale_x);
						int dst_y = (int)(i / scale_y);
						byte blue = src_buff[(i * src_stride) + (j * pixelSize)];
						byte green = src_buff[(i * src_stride) + (j * pixelSize) + 1];
						byte red = src_buff[(i * src_stride) + (j * pixelSize) + 2];
						// The extra m/n spread stops at the last destination row and column.
						for (int m = 0; m < (int)spread_y && dst_y + m < resized.Height; m++)
						{
							for (int n = 0; n < (int)spread_x && dst_x + n < resized.Width; n++)
							{
								// AND keeps the darker value of each channel. For pure black and
								// white input, a cell ends black if any source pixel covering it
								// is black.
								dst_buff[((dst_y + m) * dst_stride) + ((dst_x + n) * pixelSize)] &= blue;
								dst_buff[((dst_y + m) * dst_stride) + ((dst_x + n) * pixelSize) + 1] &= green;
								dst_buff[((dst_y + m) * dst_stride) + ((dst_x + n) * pixelSize) + 2] &= red;
							}
						}
					}
				}
				Marshal.Copy(dst_buff, 0, dst_data.Scan0, dst_buff.Length);
				resized.UnlockBits(dst_data);
				bitmap.UnlockBits(src_data);
				// Disposes only the converted copy from To32bppArgb, never the caller's original.
				if (bitmap != original)
				{
					bitmap.Dispose();
				}
			}
			catch
			{
				// Any failure gives null instead of an exception, for example a zero width or
				// height that makes new Bitmap throw.
				return null;
			}
			return resized;
		}

		/// <summary>
		/// Maps a cursor code to a Windows Forms cursor for the current thread. Code 0 is the
		/// diagonal resize cursor, 1 vertical resize, 2 horizontal resize, 3 and 4 the crosshair,
		/// and 5 the hand; any other value restores the default arrow.
		/// </summary>
		public static void MouseCursorChange(int type)
		{
			switch (type)
			{
				case 0:
					Cursor.Current = Cursors.SizeNWSE;
					return;

				case 1:
					Cursor.Current = Cursors.SizeNS;
					return;

				case 2:
					Cursor.Current = Cursors.SizeWE;
					return;

				case 3:
					Cursor.Current = Cursors.Cross;
					return;

				case 4:
					Cursor.Current = Cursors.Cross;
					return;

				case 5:
					Cursor.Current = Cursors.Hand;
					return;
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Redraws the background picture as a white fill with a one-pixel black border at the
		/// zoomed page size, plus an optional dashed grid. It must follow screen_set or ScreenSet,
		/// which create back_image at zoom_screen size.
		/// </summary>
		public static void GridOut()
		{
			GlobalData.MouseUI.back_image.Clear(Color.White);
			GlobalData.MouseUI.back_image.DrawRectangle(Pens.Black, 0, 0, GlobalData.EditInfo.zoom_screen.X - 1, GlobalData.EditInfo.zoom_screen.Y - 1);
			if (GlobalData.ConfigInfo.grid_view)
			{
				Pen pen;
				// Red dashes show that magnet snapping is on, blue that it is off.
				if (GlobalData.ConfigInfo.magnet)
				{
					pen = new Pen(Color.Red, 1f);
				}
				else
				{
					pen = new Pen(Color.Blue, 1f);
				}
				// Grid spacing in zoomed pixels: a grid of 10 at Zoom 200 gives 20, and at Zoom 50
				// gives 5.
				int grid_step = (GlobalData.ConfigInfo.grid * ((int)GlobalData.HeaderInfo.Zoom)) / 100;
				pen.DashStyle = DashStyle.Dash;
				// Lines start one step in from the edge because the border already covers position
				// 0.
				for (int i = grid_step; i < GlobalData.EditInfo.zoom_screen.Y; i += grid_step)
				{
					GlobalData.MouseUI.back_image.DrawLine(pen, 0, i, GlobalData.EditInfo.zoom_screen.X - 1, i);
				}
				for (int j = grid_step; j < GlobalData.EditInfo.zoom_screen.X; j += grid_step)
				{
					GlobalData.MouseUI.back_image.DrawLine(pen, j, 0, j, GlobalData.EditInfo.zoom_screen.Y - 1);
				}
				pen.Dispose();
				GlobalData.ConfigInfo.grid_view = true;
			}
			else
			{
				GlobalData.ConfigInfo.grid_view = false;
			}
			// Refresh makes the picture box repaint from the updated bitmap.
			GlobalData.MouseUI.back_picture.Refresh();
		}

		/// <summary>
		/// Draws both rulers after adding off_x and off_y to the stored scroll offsets, so
		/// successive calls accumulate; passing (0, 0) redraws without scrolling. Ticks come in
		/// three lengths, all scaled by Zoom: full width with a number every 80 page units, two
		/// thirds every 40, and one third every 8.
		/// </summary>
		public static void RuleOut(int off_x, int off_y)
		{
			int pos;
			Font font = new Font(RULER_FONT, 7f);
			GlobalData.MouseUI.rule_x_scroll += off_x;
			GlobalData.MouseUI.rule_y_scroll += off_y;
			// A third of the ruler's thickness. Short ticks start two thirds across and medium
			// ticks one third across, so both reach the far edge. For a vertical ruler 30 px wide,
			// short ticks run from 20 to 29 and medium ticks from 10 to 29.
			int y_third = GlobalData.MouseUI.rule_y_picture.Width / 3;
			int x_third = GlobalData.MouseUI.rule_x_picture.Height / 3;
			int y_short_start = GlobalData.MouseUI.rule_y_picture.Width - y_third;
			int x_short_start = GlobalData.MouseUI.rule_x_picture.Height - x_third;
			int y_medium_start = GlobalData.MouseUI.rule_y_picture.Width - (y_third * 2);
			int x_medium_start = GlobalData.MouseUI.rule_x_picture.Height - (x_third * 2);
			GlobalData.MouseUI.rule_y.Clear(Color.White);
			// The vertical loop counts absolute positions from the scroll offset through one
			// zoomed page height beyond it, and pos turns each back into a ruler position starting
			// at 0. The label is the absolute position divided by the label step.
			for (int i = GlobalData.MouseUI.rule_y_scroll; i < (((int)(GlobalData.HeaderInfo.PageHeight * GlobalData.HeaderInfo.Zoom) / 100) + GlobalData.MouseUI.rule_y_scroll); i++)
			{
				pos = i - GlobalData.MouseUI.rule_y_scroll;
				// At Zoom 100 the steps are 80, 40 and 8; at Zoom 50 they are 40, 20 and 4. The
				// else-if chain draws only the longest tick that applies, so a multiple of 80
				// never also gets a medium tick.
				int label_step = (int)(80 * GlobalData.HeaderInfo.Zoom) / 100;
				int medium_step = (int)(40 * GlobalData.HeaderInfo.Zoom) / 100;
				int short_step = (int)(8 * GlobalData.HeaderInfo.Zoom) / 100;
				if ((i % label_step) == 0)
				{
					GlobalData.MouseUI.rule_y.DrawLine(Pens.Black, 0, pos, GlobalData.MouseUI.rule_y_picture.Width - 1, pos);
					GlobalData.MouseUI.rule_y.DrawString((i / label_step).ToString(), font, Brushes.Black, 0f, pos);
				}
				else if ((i % medium_step) == 0)
				{
					GlobalData.MouseUI.rule_y.DrawLine(Pens.Black, y_medium_start, pos, GlobalData.MouseUI.rule_y_picture.Width - 1, pos);
				}
				else if ((i % short_step) == 0)
				{
					GlobalData.MouseUI.rule_y.DrawLine(Pens.Black, y_short_start, pos, GlobalData.MouseUI.rule_y_picture.Width - 1, pos);
				}
			}
			GlobalData.MouseUI.rule_x.Clear(Color.White);
			// The horizontal loop runs over the zoomed page width starting at 0 and subtracts the
			// scroll offset from each position. Ticks before the offset therefore land at negative
			// coordinates outside the picture, and labels come from the unscrolled position.
			for (int j = 0; j < ((int)(GlobalData.HeaderInfo.PageWidth * GlobalData.HeaderInfo.Zoom) / 100); j++)
			{
				pos = j - GlobalData.MouseUI.rule_x_scroll;
				int label_step = (int)(80 * GlobalData.HeaderInfo.Zoom) / 100;
				int medium_step = (int)(40 * GlobalData.HeaderInfo.Zoom) / 100;
				int short_step = (int)(8 * GlobalData.HeaderInfo.Zoom) / 100;
				if ((j % label_step) == 0)
				{
					GlobalData.MouseUI.rule_x.DrawLine(Pens.Black, pos, 0, pos, GlobalData.MouseUI.rule_x_picture.Height - 1);
					GlobalData.MouseUI.rule_x.DrawString((j / label_step).ToString(), font, Brushes.Black, pos, 0f);
				}
				else if ((j % medium_step) == 0)
				{
					GlobalData.MouseUI.rule_x.DrawLine(Pens.Black, pos, x_medium_start, pos, GlobalData.MouseUI.rule_x_picture.Height - 1);
				}
				else if ((j % short_step) == 0)
				{
					GlobalData.MouseUI.rule_x.DrawLine(Pens.Black, pos, x_short_start, pos, GlobalData.MouseUI.rule_x_picture.Height - 1);
				}
			}
			GlobalData.MouseUI.rule_x_picture.Refresh();
			GlobalData.MouseUI.rule_y_picture.Refresh();
			// The font is created on each call, so it is disposed here once both rulers are drawn.
			font.Dispose();
		}

		/// <summary>
		/// Sizes the three screen surfaces for a page of width × height page pixels: back_picture
		/// and layout_picture at the zoomed size, and edit_bitmap at the full unzoomed size.
		/// Object-drawing methods draw on edit_image, and PlotData later scales edit_bitmap into
		/// layout_image. The method ends by clearing all three surfaces and redrawing the rulers.
		/// It differs from ScreenSet only in using bicubic interpolation on the two zoomed
		/// surfaces.
		/// </summary>
		public static void screen_set(int width, int height)
		{
			GlobalData.EditInfo.screen.X = width;
			GlobalData.EditInfo.screen.Y = height;
			// Zoom is a percentage: a 400 × 300 page at Zoom 150 gives a 600 × 450 zoomed screen.
			GlobalData.EditInfo.zoom_screen.X = (GlobalData.EditInfo.screen.X * ((int)GlobalData.HeaderInfo.Zoom)) / 100;
			GlobalData.EditInfo.zoom_screen.Y = (GlobalData.EditInfo.screen.Y * ((int)GlobalData.HeaderInfo.Zoom)) / 100;
			if (GlobalData.MouseUI.back_picture.Image != null)
			{
				GlobalData.MouseUI.back_picture.Image.Dispose();
			}
			GlobalData.MouseUI.back_picture.Image = new Bitmap(GlobalData.EditInfo.zoom_screen.X, GlobalData.EditInfo.zoom_screen.Y);
			GlobalData.MouseUI.back_image = Graphics.FromImage(GlobalData.MouseUI.back_picture.Image);
			if (GlobalData.MouseUI.layout_picture.Image != null)
			{
				GlobalData.MouseUI.layout_picture.Image.Dispose();
			}
			GlobalData.MouseUI.layout_picture.Image = new Bitmap(GlobalData.EditInfo.zoom_screen.X, GlobalData.EditInfo.zoom_screen.Y);
			GlobalData.MouseUI.layout_image = Graphics.FromImage(GlobalData.MouseUI.layout_picture.Image);
			GlobalData.MouseUI.layout_picture.ClientSize = GlobalData.MouseUI.layout_picture.Image.Size;
			GlobalData.MouseUI.back_picture.ClientSize = GlobalData.MouseUI.back_picture.Image.Size;
			// Bicubic interpolation smooths edit_bitmap when PlotData scales it into layout_image.
			// Smoothing stays off so that lines keep hard edges.
			GlobalData.MouseUI.layout_image.InterpolationMode = InterpolationMode.HighQualityBicubic;
			GlobalData.MouseUI.back_image.InterpolationMode = InterpolationMode.HighQualityBicubic;
			GlobalData.MouseUI.layout_image.SmoothingMode = SmoothingMode.None;
			GlobalData.MouseUI.back_image.SmoothingMode = SmoothingMode.None;
			GlobalData.MouseUI.layout_image.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			if (GlobalData.EditInfo.edit_bitmap != null)
			{
				GlobalData.EditInfo.edit_bitmap.Dispose();
			}
			// edit_bitmap stays at page resolution, so object coordinates map one-to-one onto it
			// at any zoom.
			GlobalData.EditInfo.edit_bitmap = new Bitmap(GlobalData.EditInfo.screen.X, GlobalData.EditInfo.screen.Y);
			GlobalData.EditInfo.edit_image = Graphics.FromImage(GlobalData.EditInfo.edit_bitmap);
			GlobalData.EditInfo.edit_image.InterpolationMode = InterpolationMode.NearestNeighbor;
			GlobalData.EditInfo.edit_image.SmoothingMode = SmoothingMode.None;
			GlobalData.EditInfo.edit_image.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			// The offsets are reset here; PlotHeader sets them to the page margins right after
			// this call.
			GlobalData.EditInfo.offset.X = 0;
			GlobalData.EditInfo.offset.Y = 0;
			GlobalData.MouseUI.back_image.Clear(Color.White);
			GlobalData.MouseUI.back_image.DrawRectangle(Pens.Black, 0, 0, GlobalData.EditInfo.zoom_screen.X - 1, GlobalData.EditInfo.zoom_screen.Y - 1);
			// Both surfaces are cleared to transparent rather than white, so undrawn areas of
			// edit_bitmap stay transparent when copied into layout_image. An inverting fill maps
			// that transparency to black.
			GlobalData.MouseUI.layout_image.Clear(Color.Transparent);
			GlobalData.EditInfo.edit_image.Clear(Color.Transparent);
			RuleOut(0, 0);
		}

		/// <summary>
		/// Creates the off-screen print bitmap at page size, disposing any earlier one. It is
		/// cleared to white, unlike the transparent edit surface. It is identical to
		/// PrintScreenSet.
		/// </summary>
		public static void print_screen_set(int width, int height)
		{
			if (GlobalData.EditInfo.print_bitmap != null)
			{
				GlobalData.EditInfo.print_bitmap.Dispose();
			}
			GlobalData.EditInfo.print_bitmap = new Bitmap(width, height);
			GlobalData.EditInfo.print_image = Graphics.FromImage(GlobalData.EditInfo.print_bitmap);
			GlobalData.EditInfo.print_image.InterpolationMode = InterpolationMode.NearestNeighbor;
			GlobalData.EditInfo.print_image.SmoothingMode = SmoothingMode.None;
			GlobalData.EditInfo.print_image.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			GlobalData.EditInfo.offset.X = 0;
			GlobalData.EditInfo.offset.Y = 0;
			GlobalData.EditInfo.print_image.Clear(Color.White);
		}

		/// <summary>
		/// Converts an image to 1 bit per pixel with one fixed cutoff: a pixel becomes white when
		/// its luminance is at least threshold, and black otherwise.
		/// </summary>
		public static Bitmap TrueToMono_Simple(Bitmap sourceImage, int threshold)
		{
			int width = sourceImage.Width;
			int height = sourceImage.Height;
			// Locking as 32bppRgb makes GDI+ supply 4 bytes per pixel in blue, green, red, unused
			// order whatever the source format. Each row is then exactly width * 4 bytes, which
			// the flat indexing below relies on.
			BitmapData data = sourceImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
			byte[] sourceData = new byte[(width * height) * 4];
			Marshal.Copy(data.Scan0, sourceData, 0, sourceData.Length);
			sourceImage.UnlockBits(data);
			// A new 1bpp indexed bitmap has a two-entry palette with black at index 0 and white at
			// index 1. The zeroed buffer therefore starts all black.
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
			BitmapData mono_data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
			byte[] mono_buff = new byte[mono_data.Stride * mono_data.Height];
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					byte R = sourceData[((i * width) + j) * 4 + 2];
					byte G = sourceData[((i * width) + j) * 4 + 1];
					byte B = sourceData[((i * width) + j) * 4 + 0];
					// Integer luminance with weights 77, 150 and 29, which sum to 256 and
					// approximate 0.30 R + 0.59 G + 0.11 B. The shift by 8 divides by 256, so the
					// result stays in 0..255: pure white gives 255 and pure black 0.
					int luminance = (((R * 77) + (G * 150)) + (B * 29)) >> 8;
					if (threshold <= luminance)
					{
						// Each output byte holds 8 pixels, with the leftmost in the high bit, and
						// rows are Stride bytes apart because of padding. Pixel x = 10 goes to
						// byte 1 of its row with mask 0x80 >> 2 = 0x20.
						int index = (j >> 3) + (mono_data.Stride * i);
						mono_buff[index] |= (byte)(0x80 >> (j & 7));
					}
				}
			}
			Marshal.Copy(mono_buff, 0, mono_data.Scan0, mono_buff.Length);
			bitmap.UnlockBits(mono_data);
			return bitmap;
		}

		/// <summary>
		/// Converts to 1 bit per pixel with ordered dithering. The cutoff varies over a repeating
		/// 4×4 cell, so mid-grey areas become a fixed pattern of black and white dots.
		/// </summary>
		public static Bitmap TrueToMono_Dither(Bitmap sourceImage, int threshold)
		{
			// 4x4のBayer型・組織的ディザ
			int[] matrix = new int[16] {
				0,	8,	2,	10,
				12,	4,	14,	6,
				3,	11,	1,	9,
				15,	7,	13,	5
			};
 
			int w = sourceImage.Width;
			int h = sourceImage.Height;
			// Spreads the 16 matrix levels over 0..threshold*2. With threshold 128, range is 16
			// and the cutoffs run 8, 24, ..., 248 in steps of 16. Luminance 100 is then white only
			// at the 6 cells whose cutoff is 8, 24, 40, 56, 72 or 88.
			int range = (threshold * 2) / 16;
 
			BitmapData data = sourceImage.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
			byte[] sourceData = new byte[(w * h) * 4];
			Marshal.Copy(data.Scan0, sourceData, 0, sourceData.Length);
			sourceImage.UnlockBits(data);
			
			Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format1bppIndexed);
			BitmapData mono_data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
			byte[] mono_buff = new byte[mono_data.Stride * mono_data.Height];
			
			for (int i = 0; i < h; i++)
			{
				for (int j = 0; j < w; j++)
				{
					byte R = sourceData[((i * w) + j) * 4 + 2];
					byte G = sourceData[((i * w) + j) * 4 + 1];
					byte B = sourceData[((i * w) + j) * 4 + 0];
					int luminance = ((R * 77) + (G * 150)) + (B * 29);
					luminance >>= 8;
					// The matrix entry is chosen by row and column modulo 4, which tiles the
					// pattern across the image.
					if ((matrix[(i % 4) * 4 + (j % 4)] * range + 8) <= luminance)
					{
						int index = (j >> 3) + (mono_data.Stride * i);
						mono_buff[index] |= (byte)(0x80 >> (j & 7));
					}
				}
			}
			Marshal.Copy(mono_buff, 0, mono_data.Scan0, mono_buff.Length);
			bitmap.UnlockBits(mono_data);
			return bitmap;
		}

		/// <summary>
		/// Converts to 1 bit per pixel by error diffusion. Each pixel is compared with a cutoff
		/// after adding error carried from earlier pixels, and what remains is passed to unvisited
		/// neighbours in the proportions 7/16, 5/16, 3/16 and 1/16. Pixels are visited left to
		/// right and top to bottom, so all error flows right and down.
		/// </summary>
		public static Bitmap TrueToMono_ErrorDiffusionMethod(Bitmap sourceImage, int threshold)
		{
			int width = sourceImage.Width;
			int height = sourceImage.Height;
			double pixel;
			
			BitmapData data = sourceImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
			byte[] sourceData = new byte[(width * height) * 4];
			Marshal.Copy(data.Scan0, sourceData, 0, sourceData.Length);
			sourceImage.UnlockBits(data);

			// Holds the carried error per pixel, indexed [x, y], for the whole image at width ×
			// height ints.
			int[,] error = new int[width, height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					error[x,y] = 0;
				}
			}
			
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
			BitmapData mono_data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
			byte[] mono_buff = new byte[mono_data.Stride * mono_data.Height];
			
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					byte R = sourceData[((i * width) + j) * 4 + 2];
					byte G = sourceData[((i * width) + j) * 4 + 1];
					byte B = sourceData[((i * width) + j) * 4 + 0];
					int luminance = ((R * 77) + (G * 150)) + (B * 29);
					luminance >>= 8;
					luminance += error[j,i];

					// The cutoff is threshold * 2, and a white pixel subtracts that same amount.
					// With threshold 128, a pixel of luminance 200 plus 60 carried error reaches
					// 260, turns white, and keeps 4 as error.
					if (luminance >= threshold * 2)
					{
						int index = (j >> 3) + (mono_data.Stride * i);
						mono_buff[index] |= (byte)(0x80 >> (j & 7));
						luminance -= threshold * 2;
					}
					
					// The remainder, which can be negative after a white pixel, is split among the
					// neighbours. The int cast truncates toward zero: from 200 the right neighbour
					// gets 87, the one below 62, below-left 37 and below-right 12, and the
					// fractions are lost.
					pixel = luminance;
					// The neighbour checks keep the spread inside the image; error that would fall
					// past an edge is dropped.
					if ((j + 1) < width)
					{
						error[j+1,i] += (int)(pixel / 16 * 7);
					}
					
					if ((i + 1) < height)
					{
						error[j,i+1] += (int)(pixel / 16 * 5);
						if ((j - 1) >= 0)
						{
							error[j-1,i+1] += (int)(pixel / 16 * 3);
						}
						if ((j + 1) < width)
						{
							error[j+1,i+1] += (int)(pixel / 16 * 1);
						}
					}
				}
			}
			Marshal.Copy(mono_buff, 0, mono_data.Scan0, mono_buff.Length);
			bitmap.UnlockBits(mono_data);
			return bitmap;
		}

		/// <summary>
		/// Same as screen_set, except that the two zoomed surfaces use nearest-neighbour
		/// interpolation. Scaling edit_bitmap into layout_image then repeats pixels instead of
		/// blending them, so black and white output stays crisp at any zoom.
		/// </summary>
		public static void ScreenSet(int width, int height)
		{
			GlobalData.EditInfo.screen.X = width;
			GlobalData.EditInfo.screen.Y = height;
			GlobalData.EditInfo.zoom_screen.X = (GlobalData.EditInfo.screen.X * ((int)GlobalData.HeaderInfo.Zoom)) / 100;
			GlobalData.EditInfo.zoom_screen.Y = (GlobalData.EditInfo.screen.Y * ((int)GlobalData.HeaderInfo.Zoom)) / 100;
			if (GlobalData.MouseUI.back_picture.Image != null)
			{
				GlobalData.MouseUI.back_picture.Image.Dispose();
			}
			GlobalData.MouseUI.back_picture.Image = new Bitmap(GlobalData.EditInfo.zoom_screen.X, GlobalData.EditInfo.zoom_screen.Y);
			GlobalData.MouseUI.back_image = Graphics.FromImage(GlobalData.MouseUI.back_picture.Image);
			if (GlobalData.MouseUI.layout_picture.Image != null)
			{
				GlobalData.MouseUI.layout_picture.Image.Dispose();
			}
			GlobalData.MouseUI.layout_picture.Image = new Bitmap(GlobalData.EditInfo.zoom_screen.X, GlobalData.EditInfo.zoom_screen.Y);
			GlobalData.MouseUI.layout_image = Graphics.FromImage(GlobalData.MouseUI.layout_picture.Image);
			GlobalData.MouseUI.layout_picture.ClientSize = GlobalData.MouseUI.layout_picture.Image.Size;
			GlobalData.MouseUI.back_picture.ClientSize = GlobalData.MouseUI.back_picture.Image.Size;
			GlobalData.MouseUI.layout_image.InterpolationMode = InterpolationMode.NearestNeighbor;
			GlobalData.MouseUI.back_image.InterpolationMode = InterpolationMode.NearestNeighbor;
			GlobalData.MouseUI.layout_image.SmoothingMode = SmoothingMode.None;
			GlobalData.MouseUI.back_image.SmoothingMode = SmoothingMode.None;
			GlobalData.MouseUI.layout_image.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			if (GlobalData.EditInfo.edit_bitmap != null)
			{
				GlobalData.EditInfo.edit_bitmap.Dispose();
			}
			GlobalData.EditInfo.edit_bitmap = new Bitmap(GlobalData.EditInfo.screen.X, GlobalData.EditInfo.screen.Y);
			GlobalData.EditInfo.edit_image = Graphics.FromImage(GlobalData.EditInfo.edit_bitmap);
			GlobalData.EditInfo.edit_image.InterpolationMode = InterpolationMode.NearestNeighbor;
			GlobalData.EditInfo.edit_image.SmoothingMode = SmoothingMode.None;
			GlobalData.EditInfo.edit_image.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			GlobalData.EditInfo.offset.X = 0;
			GlobalData.EditInfo.offset.Y = 0;
			GlobalData.MouseUI.back_image.Clear(Color.White);
			GlobalData.MouseUI.back_image.DrawRectangle(Pens.Black, 0, 0, GlobalData.EditInfo.zoom_screen.X - 1, GlobalData.EditInfo.zoom_screen.Y - 1);
			GlobalData.MouseUI.layout_image.Clear(Color.Transparent);
			GlobalData.EditInfo.edit_image.Clear(Color.Transparent);
			RuleOut(0, 0);
		}

		/// <summary>
		/// Same as print_screen_set: replaces the print bitmap with a white width × height surface
		/// and resets the offsets.
		/// </summary>
		public static void PrintScreenSet(int width, int height)
		{
			if (GlobalData.EditInfo.print_bitmap != null)
			{
				GlobalData.EditInfo.print_bitmap.Dispose();
			}
			GlobalData.EditInfo.print_bitmap = new Bitmap(width, height);
			GlobalData.EditInfo.print_image = Graphics.FromImage(GlobalData.EditInfo.print_bitmap);
			GlobalData.EditInfo.print_image.InterpolationMode = InterpolationMode.NearestNeighbor;
			GlobalData.EditInfo.print_image.SmoothingMode = SmoothingMode.None;
			GlobalData.EditInfo.print_image.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			GlobalData.EditInfo.offset.X = 0;
			GlobalData.EditInfo.offset.Y = 0;
			GlobalData.EditInfo.print_image.Clear(Color.White);
		}

		/// <summary>
		/// Builds a GDI+ font from stored object flags. Each flag counts only when it equals
		/// exactly 1, so 2 or any other value is treated as off. point is the size in points, and
		/// charset is passed as the GDI character set, truncated to one byte.
		/// </summary>
		public static Font SetFont(string fontname, uint point, uint italic, uint underline, uint strikeout, uint bold, uint charset)
		{
			FontStyle style = FontStyle.Regular;
			if (italic == 1)
			{
				style |= FontStyle.Italic;
			}
			if (underline == 1)
			{
				style |= FontStyle.Underline;
			}
			if (strikeout == 1)
			{
				style |= FontStyle.Strikeout;
			}
			if (bold == 1)
			{
				style |= FontStyle.Bold;
			}
			else
			{
				style |= FontStyle.Regular;
			}
			// PlotText calls FontCheck first and passes AlternativeFontName here when the stored
			// family is not installed.
			return new Font(fontname, point, style, GraphicsUnit.Point, (byte) charset);
		}

		/// <summary>
		/// Fills a 1bpp bitmap from packed row data. data holds line_size bytes per row back to
		/// back, while the bitmap's rows are Stride bytes apart, so each row is copied to i *
		/// stride. data must hold at least Height * line_size bytes, and line_size must not exceed
		/// Stride.
		/// </summary>
		public static bool SetBitmap(ref Bitmap b, int line_size, byte[] data)
		{
			int index = 0;
			BitmapData bitmapdata = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);
			IntPtr scan0 = bitmapdata.Scan0;
			int stride = bitmapdata.Stride;
			int length = bitmapdata.Stride * bitmapdata.Height;
			byte[] destination = new byte[length];
			// The current contents are read first so that padding bytes beyond line_size keep
			// their values when the buffer is written back.
			Marshal.Copy(scan0, destination, 0, length);
			for (int i = 0; i < b.Height; i++)
			{
				for (int j = 0; j < line_size; j++)
				{
					// With the default palette a 1 bit is white and a 0 bit black, matching how
					// GetBitmap packs.
					destination[(i * stride) + j] = data[index++];
				}
			}
			Marshal.Copy(destination, 0, scan0, destination.Length);
			b.UnlockBits(bitmapdata);
			return true;
		}

		/// <summary>
		/// Packs a bitmap into 1-bit rows of line_size bytes, leftmost pixel in the high bit. A bit
		/// is set for every pixel that is not exactly opaque black, so black becomes 0 and every
		/// other colour, grey included, becomes 1. Columns past the bitmap width stay 0: with width
		/// 12 and line_size 2, each row gives 2 bytes whose last 4 bits are 0. data must hold
		/// Height * line_size bytes.
		/// </summary>
		public static bool GetBitmap(Bitmap bmp, int line_size, ref byte[] data)
		{
			int y;
			int index = 0;
			for (y = 0; y < bmp.Height; y++)
			{
				for (int x = 0; x < (line_size * 8); x += 8)
				{
					byte bits = 0;
					for (int i = 0; i < 8; i++)
					{
						if ((x + i) < bmp.Width)
						{
							Color pixel = bmp.GetPixel(x + i, y);
							// Comparing ToArgb values checks the exact ARGB value. Comparing Color
							// structs directly would also compare their name state, so an unnamed
							// black would not equal Color.Black.
							if (pixel.ToArgb() != Color.Black.ToArgb())
							{
								bits = (byte) (bits | (0x80 >> i));
							}
						}
					}
					data[index++] = bits;
				}
			}
			return true;
		}

		/// <summary>
		/// Linear search of the view list by exact object name. ViewListMake uses it so that a name
		/// is never added twice.
		/// </summary>
		public static bool ViewListSrc(string name)
		{
			for (int i = 0; i < GlobalData.ObjectViewList.Count; i++)
			{
				if (((StructData.StorageObjectItem) GlobalData.ObjectViewList[i]).name == name)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Rebuilds ObjectViewList from ObjectAllList with at most one entry per name. For each
		/// item whose name is not yet listed, EditData2.ObjectNameCheck supplies an index into
		/// ObjectAllList. The entry at that index is added unless the index is -1 or the current
		/// item's type is 0. Each item rescans the view list, so the cost grows with the square of
		/// the list size.
		/// </summary>
		public static void ViewListMake()
		{
			GlobalData.ObjectViewList.Clear();
			for (int i = 0; i < GlobalData.ObjectAllList.Count; i++)
			{
				StructData.StorageObjectItem item = (StructData.StorageObjectItem) GlobalData.ObjectAllList[i];
				if (!ViewListSrc(item.name))
				{
					int index = EditData2.ObjectNameCheck(item.name);
					if ((index != -1) && (item.type != 0))
					{
						item = (StructData.StorageObjectItem) GlobalData.ObjectAllList[index];
						GlobalData.ObjectViewList.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Renders every visible object onto the surface chosen by select: 0 means the edit screen,
		/// and any other value the print bitmap. Objects whose names EditData2.CheckViewMaskTable
		/// finds are skipped. Objects are drawn in view list order, so later objects paint over
		/// earlier ones.
		/// </summary>
		public static void PlotData(int select)
		{
			// The list and the surfaces are rebuilt on every call, so earlier drawing is
			// discarded.
			ViewListMake();
			PlotHeader(select);
			for (int i = 0; i < GlobalData.ObjectViewList.Count; i++)
			{
				StructData.StorageObjectItem obj_item = (StructData.StorageObjectItem) GlobalData.ObjectViewList[i];
				// Type codes: 1 text, 2 printer-font text, 3 rectangle, 4 fill, 5 line, 6 image, 7
				// linear barcode, 8 two-dimensional barcode. Any other code, including 9 for
				// document macros, draws nothing here.
				if (EditData2.CheckViewMaskTable(obj_item.name) == -1)
				{
					if (obj_item.type == 1)
					{
						PlotText(select, obj_item);
					}
					else if (obj_item.type == 2)
					{
						PlotPText(select, obj_item);
					}
					else if (obj_item.type == 3)
					{
						PlotRect(select, obj_item);
					}
					else if (obj_item.type == 4)
					{					
						// Fills with FillColor 2 invert what is already drawn, so they are held
						// back for the second pass.
						if(((StructData.SOP_OBJECT_FILL)obj_item.variable_data).FillColor != 2)
							PlotFill(select, obj_item);
					}
					else if (obj_item.type == 5)
					{
						PlotLine(select, obj_item);
					}
					else if (obj_item.type == 6)
					{
						PlotImage(select, obj_item);
					}
					else if (obj_item.type == 7)
					{
						PlotBarcode1D(select, obj_item);
					}
					else if (obj_item.type == 8)
					{
						PlotBarcode2D(select, obj_item);
					}
				}
			}
			// The second pass draws only the inverting fills, after all other objects, so each
			// inversion covers the text, lines and barcodes beneath it.
			for (int i = 0; i < GlobalData.ObjectViewList.Count; i++)
			{
				StructData.StorageObjectItem obj_item = (StructData.StorageObjectItem) GlobalData.ObjectViewList[i];
				if(EditData2.CheckViewMaskTable(obj_item.name) == -1)
					if (obj_item.type == 4)
						if(((StructData.SOP_OBJECT_FILL)obj_item.variable_data).FillColor == 2)
							PlotFill(select, obj_item);
			}
			
			// Only the screen path copies edit_bitmap into the zoomed layout surface, stretched to
			// zoom_screen, and then redraws the grid on the back surface.
			if (select == 0)
			{
				GlobalData.MouseUI.layout_image.DrawImage(GlobalData.EditInfo.edit_bitmap, 0, 0, GlobalData.EditInfo.zoom_screen.X, GlobalData.EditInfo.zoom_screen.Y);
				GridOut();
			}
		}
		
		/// <summary>
		/// Produces printer data for the current layout. The print bitmap is rendered first through
		/// PlotData(1); then type 2 objects become command bytes appended to work, and a type 9
		/// object supplies start and end command bytes. On return po, start_po and end_po hold the
		/// counts written to work, start_data and end_data. The caller's arrays must be large
		/// enough, because bytes are written by index.
		/// </summary>
		public static void PrinterPlotData(ref byte[] start_data , ref int start_po , ref byte[] work , ref int po , ref byte[] end_data , ref int end_po)
		{
			byte[] start_doc_macro = new byte[1024];
			byte[] work2 = new byte[2048];
			byte[] end_doc_macro = new byte[1024];
			PlotData(1);
			
			StructData.StorageObjectItem obj_item;
			// All three counts are reset, so a second call starts fresh rather than appending.
			po = start_po = end_po = 0;
			for(int i = 0 ; i < GlobalData.ObjectViewList.Count; i++)
			{
				obj_item =(StructData.StorageObjectItem) GlobalData.ObjectViewList[i];
				if(obj_item.type == 2)
				{
					// Each text object's commands are built in a 2048-byte scratch buffer and then
					// appended. value is the count written, which is 0 when the object lies
					// outside the page.
					int value = PrinterPlotPText(ref work2 , obj_item);
					for(int j = 0; j < value; j++)
						work[po++] = work2[j];
				}
				else if(obj_item.type == 9)
				{
					// PrinterPlotDocMacro resets start_po and end_po, so with several type 9
					// objects the counts and leading bytes come from the last one.
					ViewData.PrinterPlotDocMacro(ref start_doc_macro , ref start_po , ref end_doc_macro , ref end_po, obj_item);	
					for(int j = 0; j < start_po; j++)
						start_data[j] = start_doc_macro[j];
					for(int j = 0; j < end_po; j++)
						end_data[j] = end_doc_macro[j];
				}
			}
		}

		/// <summary>
		/// Outlines a selected object in magenta on the edit surface only, drawing width × height
		/// from the current origin. An object counts as selected when the selection table holds its
		/// name or it is the current select_item. Nothing is drawn on the print surface or for
		/// unselected objects.
		/// </summary>
		private static void SelectRectView(string name, Graphics image, int x, int y, int width, int height)
		{
			Pen pen;
			if (image == GlobalData.EditInfo.edit_image)
			{
				if ((EditData2.CheckObjectSelectTable(name) != -1) || (GlobalData.EditInfo.select_item == name))
				{
					pen = new Pen(Color.Magenta, 1f);
				}
				else
				{
					return;
				}
				pen.DashCap = DashCap.Flat;
				image.DrawRectangle(pen, 0, 0, width, height);
				pen.Dispose();
			}
		}

		/// <summary>
		/// Rotated selection outline. It translates to the rectangle's centre, rotates by the angle
		/// code, draws the outline centred on the origin, and resets the transform so that later
		/// drawing is unaffected. Every object-drawing method except PlotLine calls it.
		/// </summary>
		private static void SelectRectView2(string name, Graphics image, int x, int y, int width, int height, int angle)
		{
			Pen pen;
			if (image == GlobalData.EditInfo.edit_image)
			{
				if ((EditData2.CheckObjectSelectTable(name) != -1) || (GlobalData.EditInfo.select_item == name))
				{
					pen = new Pen(Color.Magenta, 1f);
				}
				else
				{
					return;
				}
				pen.DashCap = DashCap.Flat;
				SettingAngle(image, x + (width / 2), y + (height / 2), angle);
				image.DrawRectangle(pen, -width / 2, -height / 2, width, height);
				image.ResetTransform();
				pen.Dispose();
			}
		}

		/// <summary>
		/// Draws the line in magenta when its object is selected and in black otherwise, on the
		/// edit surface only, using the current transform as it stands.
		/// </summary>
		private static void SelectLineView(string name, Graphics image, int sx, int sy, int ex, int ey)
		{
			Pen pen;
			if (image == GlobalData.EditInfo.edit_image)
			{
				if ((EditData2.CheckObjectSelectTable(name) != -1) || (GlobalData.EditInfo.select_item == name))
				{
					pen = new Pen(Color.Magenta, 1f);
				}
				else
				{
					pen = new Pen(Color.Black, 1f);
				}
				pen.DashCap = DashCap.Flat;
				image.DrawLine(pen, sx, sy, ex, ey);
				pen.Dispose();
			}
		}

		/// <summary>
		/// Line version of SelectRectView2. The endpoints are made relative to their midpoint, and
		/// the transform is moved to that midpoint and rotated, so the line turns about its centre.
		/// Unlike the rectangle version, it also draws unselected lines, in black at 1 px, over
		/// what PlotLine drew.
		/// </summary>
		private static void SelectLineView2(string name, Graphics image, int sx, int sy, int ex, int ey, int angle)
		{
			Pen pen;
			if (image == GlobalData.EditInfo.edit_image)
			{
				if ((EditData2.CheckObjectSelectTable(name) != -1) || (GlobalData.EditInfo.select_item == name))
				{
					pen = new Pen(Color.Magenta, 1f);
				}
				else
				{
					pen = new Pen(Color.Black, 1f);
				}
				pen.DashCap = DashCap.Flat;
				
				// Midpoint by integer division: endpoints (10, 5) and (21, 5) give (15, 5) and
				// relative endpoints (-5, 0) and (6, 0), which preserves the original positions.
				int center_x = (sx + ex) / 2;
				int center_y = (sy + ey) / 2;
				sx -= center_x;
				sy -= center_y;
				ex -= center_x;
				ey -= center_y;
				SettingAngle(image, center_x, center_y, angle);				
				image.DrawLine(pen, sx, sy, ex, ey);
				image.ResetTransform();
				pen.Dispose();
			}
		}

		/// <summary>
		/// Moves the origin to (x, y) and rotates by 0, 90, 180 or 270 degrees for angle codes 0 to
		/// 3; any other value falls through to 270. Transforms accumulate on the Graphics, so every
		/// caller resets the transform after drawing; a missed reset would shift and rotate all
		/// later objects. In GDI+'s y-down space, positive angles turn clockwise on screen.
		/// </summary>
		private static void SettingAngle(Graphics image, int x, int y, int angle)
		{
			image.TranslateTransform((float) x, (float) y);
			switch (angle)
			{
				case 0:
					image.RotateTransform(0f);
					return;

				case 1:
					image.RotateTransform(90f);
					return;

				case 2:
					image.RotateTransform(180f);
					return;

				default:
					image.RotateTransform(270f);
					return;
			}
		}

		/// <summary>
		/// Prepares the target surface at the page size from the SOP header, then sets the offset
		/// to the left and top margins. Only drawing on the print surface adds this offset, so the
		/// margins shift printed output but not the screen view.
		/// </summary>
		private static void PlotHeader(int select)
		{
			int width = (int) GlobalData.SopHeader.PageWidth;
			int height = (int) GlobalData.SopHeader.PageHeight;
			if (select == 0)
			{
				screen_set(width, height);
			}
			else
			{
				print_screen_set(width, height);
			}
			GlobalData.EditInfo.offset.X = (int) GlobalData.SopHeader.MarginLeft;
			GlobalData.EditInfo.offset.Y = (int) GlobalData.SopHeader.MarginTop;
		}

		/// <summary>
		/// Draws a line object with its stored width and dash style. The line is drawn about its
		/// midpoint with angle 0, so the stored ObjectAngle is read but does not rotate it.
		/// </summary>
		private static void PlotLine(int select, StructData.StorageObjectItem obj_item)
		{
			Graphics image;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_LINE line = (StructData.SOP_OBJECT_LINE) obj_item.variable_data;
			// select 0 draws on the edit surface; 1 and every other value draw on the print
			// surface. The same choice appears in each object-drawing method.
			if (select == 0)
			{
				image = GlobalData.EditInfo.edit_image;
			}
			else if (select == 1)
			{
				image = GlobalData.EditInfo.print_image;
			}
			else
			{
				image = GlobalData.EditInfo.print_image;
			}
			int sx	= (int) header.ObjectStartX;
			int sy = (int) header.ObjectStartY;
			int ex = (int) header.ObjectEndX;
			int ey = (int) header.ObjectEndY;
			int angle = (int) header.ObjectAngle;
			// Only the print surface gets the margin offset. Comparing the Graphics reference is
			// how the object-drawing methods tell the two surfaces apart.
			if (image == GlobalData.EditInfo.print_image)
			{
				sx += GlobalData.EditInfo.offset.X;
				sy += GlobalData.EditInfo.offset.Y;
				ex += GlobalData.EditInfo.offset.X;
				ey += GlobalData.EditInfo.offset.Y;
			}
			int center_x = (sx + ex) / 2;
			int center_y = (sy + ey) / 2;
			sx -= center_x;
			sy -= center_y;
			ex -= center_x;
			ey -= center_y;
			Pen pen = new Pen(Color.Black, line.LinwWidth);
			// LineType is cast directly to DashStyle, so stored values follow that enum: 0 solid,
			// 1 dash, 2 dot, 3 dash-dot, 4 dash-dot-dot.
			pen.DashStyle = (DashStyle) line.LineType;
			pen.DashCap = DashCap.Flat;
			SettingAngle(image, center_x, center_y, 0);
			image.DrawLine(pen, sx, sy, ex, ey);
			image.ResetTransform();
			SelectLineView2(header.ObjectName, image, (int) header.ObjectStartX, (int) header.ObjectStartY, (int) header.ObjectEndX, (int) header.ObjectEndY, 0);
			pen.Dispose();
		}

		/// <summary>
		/// Draws a rectangle outline with the stored pen width and dash style. Like PlotLine, it
		/// passes angle 0, so the stored angle does not rotate it.
		/// </summary>
		private static void PlotRect(int select, StructData.StorageObjectItem obj_item)
		{
			Graphics image;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_RECTANGLE rect = (StructData.SOP_OBJECT_RECTANGLE) obj_item.variable_data;
			if (select == 0)
			{
				image = GlobalData.EditInfo.edit_image;
			}
			else if (select == 1)
			{
				image = GlobalData.EditInfo.print_image;
			}
			else
			{
				image = GlobalData.EditInfo.print_image;
			}
			int x = (int) header.ObjectStartX;
			int y = (int) header.ObjectStartY;
			int obj_width = (int) header.ObjectWidth;
			int obj_height = (int) header.ObjectHeight;
			int angle = (int) header.ObjectAngle;
			if (image == GlobalData.EditInfo.print_image)
			{
				x += GlobalData.EditInfo.offset.X;
				y += GlobalData.EditInfo.offset.Y;
			}
			Pen pen = new Pen(Color.Black, rect.LinwWidth);
			pen.DashStyle = (DashStyle) rect.LineType;
			pen.DashCap = DashCap.Flat;
			// Drawing centred on a translated origin keeps odd sizes in place. With x = 10 and
			// width 7 the centre is 13, and the rectangle starts at -3, which lands back at 10
			// after the translation.
			SettingAngle(image, x + (obj_width / 2), y + (obj_height / 2), 0);
			image.DrawRectangle(pen, -(obj_width / 2), -(obj_height / 2), obj_width, obj_height);
			image.ResetTransform();
			SelectRectView2(header.ObjectName, image, x, y, obj_width, obj_height, 0);
			pen.Dispose();
		}

		/// <summary>
		/// Paints a filled rectangle rotated about its centre by its angle code. FillColor 0 fills
		/// black, 1 white, and 2 inverts the black and white already on the surface inside the
		/// rectangle; other values draw nothing.
		/// </summary>
		private static void PlotFill(int select, StructData.StorageObjectItem obj_item)
		{
			Graphics image;
			Bitmap bitmap;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_FILL fill = (StructData.SOP_OBJECT_FILL) obj_item.variable_data;
			if (select == 0)
			{
				image = GlobalData.EditInfo.edit_image;
				bitmap = GlobalData.EditInfo.edit_bitmap;
			}
			else if (select == 1)
			{
				image = GlobalData.EditInfo.print_image;
				bitmap = GlobalData.EditInfo.print_bitmap;
			}
			else
			{
				image = GlobalData.EditInfo.print_image;
				bitmap = GlobalData.EditInfo.print_bitmap;
			}
			int x = (int) header.ObjectStartX;
			int y = (int) header.ObjectStartY;
			int obj_width = (int) header.ObjectWidth;
			int obj_height = (int) header.ObjectHeight;
			int angle = (int) header.ObjectAngle;
			// For the quarter-turn codes 1 and 3, the rectangle first goes through
			// EditData2.RectRotate with 1 before the rotation is applied.
			if ((angle == 1) || (angle == 3))
			{
				Rectangle rectangle = new Rectangle();
				rectangle.X = x;
				rectangle.Y = y;
				rectangle.Width = obj_width;
				rectangle.Height = obj_height;
				EditData2.RectRotate(ref rectangle, 1);
				x = rectangle.X;
				y = rectangle.Y;
				obj_width = rectangle.Width;
				obj_height = rectangle.Height;
			}
			if (image == GlobalData.EditInfo.print_image)
			{
				x += GlobalData.EditInfo.offset.X;
				y += GlobalData.EditInfo.offset.Y;
			}
			if (fill.FillColor == 0)
			{
				SettingAngle(image, x + (obj_width / 2), y + (obj_height / 2), angle);
				image.FillRectangle(Brushes.Black, -(obj_width / 2), -(obj_height / 2), obj_width, obj_height);
				image.ResetTransform();
				SelectRectView2(header.ObjectName, image, x, y, obj_width, obj_height, angle);
			}
			else if (fill.FillColor == 1)
			{
				SettingAngle(image, x + (obj_width / 2), y + (obj_height / 2), angle);
				image.FillRectangle(Brushes.White, -(obj_width / 2), -(obj_height / 2), obj_width, obj_height);
				image.ResetTransform();
				SelectRectView2(header.ObjectName, image, x, y, obj_width, obj_height, angle);
			}
			else if (fill.FillColor == 2)  /* 白黒反転 */
			{
				int dest_x = 0;
				int dest_y = 0;
				int width = 0;
				int height = 0;
				// The remap table turns transparent into black, black into white and white into
				// black. Other colours pass through unchanged. On the edit surface, which is
				// cleared to transparent, empty space inside the fill turns black just as white
				// does on the print surface.
				ColorMap[] mapArray = new ColorMap[] { new ColorMap(), new ColorMap(), new ColorMap() };
				mapArray[0].OldColor = Color.FromArgb(0, 0, 0, 0);
				mapArray[0].NewColor = Color.Black;
				mapArray[1].OldColor = Color.Black;
				mapArray[1].NewColor = Color.White;
				mapArray[2].OldColor = Color.White;
				mapArray[2].NewColor = Color.Black;
				ImageAttributes imageAttr = new ImageAttributes();
				imageAttr.SetRemapTable(mapArray);
				dest_x = x;
				dest_y = y;
				width = obj_width;
				height = obj_height;
				SettingAngle(image, dest_x + (width / 2), dest_y + (height / 2), angle);
				// The region is read from the same bitmap that image draws on and written back
				// over itself through the remap, which is why PlotData draws these fills last.
				image.DrawImage(bitmap, new Rectangle(-(width / 2), -(height / 2), width, height), dest_x, dest_y, width, height, GraphicsUnit.Pixel, imageAttr);
				image.ResetTransform();
				SelectRectView2(header.ObjectName, image, dest_x, dest_y, width, height, angle);
				imageAttr.Dispose();
			}
		}

		/// <summary>
		/// Draws a stored 1-bit image. The packed data is rebuilt into a bitmap and rescaled to the
		/// object size. Each pure black pixel is then plotted as a 1×1 black rectangle, rotated by
		/// hand according to the angle code. White pixels are not drawn, so whatever lies under
		/// them stays visible.
		/// </summary>
		private static void PlotImage(int select, StructData.StorageObjectItem obj_item)
		{
			Graphics image;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_IMAGE picture = (StructData.SOP_OBJECT_IMAGE) obj_item.variable_data;
			int x = (int) header.ObjectStartX;
			int y = (int) header.ObjectStartY;
			int obj_width = (int) header.ObjectWidth;
			int obj_height = (int) header.ObjectHeight;
			int angle = (int) header.ObjectAngle;
			int movement = 0;
			if (select == 0)
			{
				image = GlobalData.EditInfo.edit_image;
			}
			else if (select == 1)
			{
				image = GlobalData.EditInfo.print_image;
			}
			else
			{
				image = GlobalData.EditInfo.print_image;
			}
			// Angle code to RectRotate argument: 1 gives 3, 2 gives 2, 3 gives 1, and 0 or any
			// other code gives 0.
			if (angle == 1)
			{
				movement = 3;
			}
			else if (angle == 2)
			{
				movement = 2;
			}
			else if (angle == 3)
			{
				movement = 1;
			}
			Rectangle rectangle = new Rectangle(x, y, obj_width, obj_height);
			// rectangle2 keeps the unrotated rectangle. Its corner anchors the plotted pixels,
			// while the rotated rectangle sets the rescale size and the selection outline.
			Rectangle rectangle2 = rectangle;
			EditData2.RectRotate(ref rectangle, movement);
			x = rectangle.X;
			y = rectangle.Y;
			obj_width = rectangle.Width;
			obj_height = rectangle.Height;
			if (image == GlobalData.EditInfo.print_image)
			{
				x += GlobalData.EditInfo.offset.X;
				y += GlobalData.EditInfo.offset.Y;
			}
			Bitmap bitmapb = new Bitmap(picture.OriginalWidth, picture.OriginalHeight, PixelFormat.Format1bppIndexed);
			byte[] originalData = picture.OriginalData;
			SetBitmap(ref bitmapb, picture.OriginalLineSize, originalData);
			// ResizeBitmap's AND merge keeps thin black lines when an image is shrunk.
			Bitmap bitmap = ResizeBitmap(bitmapb, obj_width, obj_height);
			// Locked as 24bpp so that GetPixel's 3-byte addressing matches.
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			for (int i = 0; i < bitmap.Height; i++)
			{
				for (int j = 0; j < bitmap.Width; j++)
				{
					if (GetPixel(data, j, i) == Color.FromArgb(0xff, 0, 0, 0))
					{
						// Per-pixel rotation for a W × H bitmap: angle 1 sends (j, i) to (H-1-i,
						// j), a quarter turn clockwise; angle 2 sends it to (W-1-j, H-1-i); other
						// codes send it to (i, W-1-j). With W = 3 and H = 2, pixel (0, 0) lands at
						// (1, 0) for angle 1 and at (0, 2) for angle 3.
						if (angle == 0)
						{
							image.FillRectangle(Brushes.Black, rectangle2.X + j, rectangle2.Y + i, 1, 1);
						}
						else if (angle == 1)
						{
							image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Height - i) - 1), rectangle2.Y + j, 1, 1);
						}
						else if (angle == 2)
						{
							image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Width - j) - 1), rectangle2.Y + ((bitmap.Height - i) - 1), 1, 1);
						}
						else
						{
							image.FillRectangle(Brushes.Black, rectangle2.X + i, rectangle2.Y + ((bitmap.Width - j) - 1), 1, 1);
						}
					}
				}
			}
			bitmap.UnlockBits(data);
			SelectRectView2(header.ObjectName, image, x, y, obj_width, obj_height, angle);
			bitmap.Dispose();
			bitmapb.Dispose();
		}

		// フォント名から、フォントの存在チェック
		public static bool FontCheck(String FontName)
		{
			// Enumerates the installed font families and compares names exactly, including case. A
			// new collection is built on each call, so PlotText pays this cost for every text
			// object it draws.
			InstalledFontCollection installFont = new InstalledFontCollection();
			foreach (FontFamily foundFont in installFont.Families)
			{
				if(foundFont.Name == FontName)
				{
					return true;
				}
			}
			return false;
		}
		
		// 代替フォント（外部から設定可能）
		public static string AlternativeFontName = "";
		
		/// <summary>
		/// Draws a TrueType text object centred in its rectangle. The text is the stored text, or a
		/// generated date or time when DateTime is 1, or a serial string when SerialNumber is 1;
		/// DateTime takes precedence. The font falls back to AlternativeFontName when the stored
		/// family is not installed.
		/// </summary>
		private static void PlotText(int select, StructData.StorageObjectItem obj_item)
		{
			Graphics image;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_TEXT text_data = (StructData.SOP_OBJECT_TEXT) obj_item.variable_data;
			int x = (int) header.ObjectStartX;
			int y = (int) header.ObjectStartY;
			int obj_width = (int) header.ObjectWidth;
			int obj_height = (int) header.ObjectHeight;
			int angle = (int) header.ObjectAngle;
			string text = "";
			if (select == 0)
			{
				image = GlobalData.EditInfo.edit_image;
			}
			else if (select == 1)
			{
				image = GlobalData.EditInfo.print_image;
			}
			else
			{
				image = GlobalData.EditInfo.print_image;
			}
			// Only rotated objects go through RectRotate, using the same angle-to-movement mapping
			// as PlotImage.
			if (angle != 0)
			{
				int movement = 0;
				if (angle == 1)
				{
					movement = 3;
				}
				else if (angle == 2)
				{
					movement = 2;
				}
				else if (angle == 3)
				{
					movement = 1;
				}
				Rectangle rectangle = new Rectangle(x, y, obj_width, obj_height);
				EditData2.RectRotate(ref rectangle, movement);
				x = rectangle.X;
				y = rectangle.Y;
				obj_width = rectangle.Width;
				obj_height = rectangle.Height;
			}
			if (image == GlobalData.EditInfo.print_image)
			{
				x += GlobalData.EditInfo.offset.X;
				y += GlobalData.EditInfo.offset.Y;
			}
			if (text_data.DateTime == 1)
			{
				if (text_data.DateTimeSelect == 0)
				{
					text = EditData2.DateString((int) text_data.DateTimeType, (int) text_data.DateTimeOffset1, (int) text_data.DateTimeOffset2);
					text_data.Text = text;
				}
				else
				{
					text = EditData2.TimeString((int) text_data.DateTimeType, (int) text_data.DateTimeOffset1, (int) text_data.DateTimeOffset2);
					text_data.Text = text;
				}
			}
			else if (text_data.SerialNumber == 1)
			{
				text = SerialNumber.SerialString((int) text_data.PrintSerial, text_data.SerialFormat);
				text_data.Text = text;
			}
			else
			{
				text = text_data.Text;
			}
			Font font = null;
			
			if(FontCheck(text_data.FontName))
			{
				font = SetFont(text_data.FontName, text_data.FontSize, text_data.FontItalic, text_data.FontUnderline, text_data.FontStrikeout, text_data.FontBold, text_data.CharSet);
			}
			else
			{
				font = SetFont(ViewData.AlternativeFontName, text_data.FontSize, text_data.FontItalic, text_data.FontUnderline, text_data.FontStrikeout, text_data.FontBold, text_data.CharSet);
			}
			StringFormat format = new StringFormat();
			// Alignment codes 0, 1 and 2 set left, centre and right, each centred vertically. Any
			// other code keeps the StringFormat defaults, which are near on both axes.
			switch (text_data.Align)
			{
				case 0:
					format.Alignment = StringAlignment.Near;
					format.LineAlignment = StringAlignment.Center;
					break;

				case 1:
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					break;

				case 2:
					format.Alignment = StringAlignment.Far;
					format.LineAlignment = StringAlignment.Center;
					break;
			}
			SolidBrush brush = new SolidBrush(Color.Black);
			SettingAngle(image, x + (obj_width / 2), y + (obj_height / 2), angle);
			// The layout rectangle is centred on the translated origin, so rotation turns the text
			// about the object's centre. Because of integer division, an odd width keeps one pixel
			// more on the right.
			RectangleF layoutRectangle = new RectangleF((float) (-obj_width / 2), (float) (-obj_height / 2), (float) obj_width, (float) obj_height);
			// Single-bit rendering makes glyphs pure black with no anti-aliased greys, which the
			// inverting fill's remap table can flip. The setting stays on this Graphics for later
			// drawing.
			image.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;

			image.DrawString(text, font, brush, layoutRectangle, format);
			image.ResetTransform();
			SelectRectView2(header.ObjectName, image, x, y, obj_width, obj_height, angle);
			format.Dispose();
			brush.Dispose();
			font.Dispose();
		}

		/// <summary>
		/// Previews a printer-font text object by rendering it with FontData.DrawString and
		/// plotting its black pixels with the same rotation mapping as PlotImage. With select 1
		/// nothing is drawn, because printed output for this type comes from the commands
		/// PrinterPlotPText builds.
		/// </summary>
		private static void PlotPText(int select, StructData.StorageObjectItem obj_item)
		{
			Graphics image;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_TEXT_PRINTER ptext = (StructData.SOP_OBJECT_TEXT_PRINTER) obj_item.variable_data;
			int x = (int) header.ObjectStartX;
			int y = (int) header.ObjectStartY;
			int obj_width = (int) header.ObjectWidth;
			int obj_height = (int) header.ObjectHeight;
			int angle = (int) header.ObjectAngle;
			int movement = 0;
			string text = "";
			Bitmap bitmap = null;
			bool bold = false;
			bool italic = false;
			bool underline = false;
			if (select == 0)
			{
				image = GlobalData.EditInfo.edit_image;
			}
			else if (select == 1)
			{
				image = GlobalData.EditInfo.print_image;
			}
			else
			{
				image = GlobalData.EditInfo.print_image;
			}
			if (angle == 1)
			{
				movement = 3;
			}
			else if (angle == 2)
			{
				movement = 2;
			}
			else if (angle == 3)
			{
				movement = 1;
			}
			Rectangle rectangle = new Rectangle(x, y, obj_width, obj_height);
			Rectangle rectangle2 = rectangle;
			EditData2.RectRotate(ref rectangle, movement);
			x = rectangle.X;
			y = rectangle.Y;
			obj_width = rectangle.Width;
			obj_height = rectangle.Height;
			if (image == GlobalData.EditInfo.print_image)
			{
				x += GlobalData.EditInfo.offset.X;
				y += GlobalData.EditInfo.offset.Y;
			}
			if (ptext.DateTime == 1)
			{
				if (ptext.DateTimeSelect == 0)
				{
					text = EditData2.DateString((int) ptext.DateTimeType, (int) ptext.DateTimeOffset1, (int) ptext.DateTimeOffset2);
					ptext.Text = text;
				}
				else
				{
					text = EditData2.TimeString((int) ptext.DateTimeType, (int) ptext.DateTimeOffset1, (int) ptext.DateTimeOffset2);
					ptext.Text = text;
				}
			}
			else if (ptext.SerialNumber == 1)
			{
				text = SerialNumber.SerialString((int) ptext.PrintSerial, ptext.SerialFormat);
				ptext.Text = text;
			}
			else
			{
				text = ptext.Text;
			}
			if (ptext.FontBold == 1)
			{
				bold = true;
			}
			if (ptext.FontItalic == 1)
			{
				italic = true;
			}
			if (ptext.FontUnderline == 1)
			{
				underline = true;
			}
			if (select != 1)
			{
				// The cell size is 0x18 unless PrinterFont is 1, which gives 0x10;
				// PrinterPlotPText makes the same choice.
				int cell_size = 0x18;
				if (ptext.PrinterFont == 0)
				{
					cell_size = 0x18;
				}
				if (ptext.PrinterFont == 1)
				{
					cell_size = 0x10;
				}
				bitmap = FontData.DrawString(cell_size, (int) ptext.WidthZoom, (int) ptext.HeightZoom, text, bold, italic, underline);
				if (bitmap != null)
				{
					BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
					for (int i = 0; i < bitmap.Height; i++)
					{
						for (int j = 0; j < bitmap.Width; j++)
						{
							if (GetPixel(data, j, i) == Color.FromArgb(0xff, 0, 0, 0))
							{
								if (angle == 0)
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + j, rectangle2.Y + i, 1, 1);
								}
								else if (angle == 1)
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Height - i) - 1), rectangle2.Y + j, 1, 1);
								}
								else if (angle == 2)
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Width - j) - 1), rectangle2.Y + ((bitmap.Height - i) - 1), 1, 1);
								}
								else
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + i, rectangle2.Y + ((bitmap.Width - j) - 1), 1, 1);
								}
							}
						}
					}
					bitmap.UnlockBits(data);
					// The selection outline uses the rendered bitmap's size rather than the stored
					// object size.
					SelectRectView2(header.ObjectName, image, x, y, bitmap.Width, bitmap.Height, angle);
					bitmap.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws a linear barcode generated by BarcodeAPI and plots its black pixels with the
		/// shared rotation mapping. BarcodeType 1 to 9 selects the draw method; any other value
		/// leaves bitmap null, so nothing is drawn.
		/// </summary>
		private static void PlotBarcode1D(int select, StructData.StorageObjectItem obj_item)
		{
			Graphics image;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_BARCODE_1D barcode = (StructData.SOP_OBJECT_BARCODE_1D) obj_item.variable_data;
			BarcodeAPI dllFromBarcodeImage = new BarcodeAPI();
			int x = (int) header.ObjectStartX;
			int y = (int) header.ObjectStartY;
			int obj_width = (int) header.ObjectWidth;
			int obj_height = (int) header.ObjectHeight;
			int angle = (int) header.ObjectAngle;
			int movement = 0;
			Bitmap bitmap = null;
			if (select == 0)
			{
				image = GlobalData.EditInfo.edit_image;
			}
			else if (select == 1)
			{
				image = GlobalData.EditInfo.print_image;
			}
			else
			{
				image = GlobalData.EditInfo.print_image;
			}
			// Here the margin offset is applied before RectRotate, as in PlotBarcode2D and unlike
			// PlotImage, PlotText and PlotPText.
			if (image == GlobalData.EditInfo.print_image)
			{
				x += GlobalData.EditInfo.offset.X;
				y += GlobalData.EditInfo.offset.Y;
			}
			if (angle == 1)
			{
				movement = 3;
			}
			else if (angle == 2)
			{
				movement = 2;
			}
			else if (angle == 3)
			{
				movement = 1;
			}
			Rectangle rectangle = new Rectangle(x, y, obj_width, obj_height);
			Rectangle rectangle2 = rectangle;
			EditData2.RectRotate(ref rectangle, movement);
			x = rectangle.X;
			y = rectangle.Y;
			obj_width = rectangle.Width;
			obj_height = rectangle.Height;
			dllFromBarcodeImage.SetBarcodeWidth(barcode.BarWidth);
			// The height is capped at 255 before it reaches the barcode library.
			if (obj_height > 0xff)
			{
				obj_height = 0xff;
			}
			dllFromBarcodeImage.SetBarcodeHeight(obj_height);
			dllFromBarcodeImage.SetHriSetting(barcode.HriLocate);
			string barcodeData = barcode.BarcodeData;
			if (barcode.BarcodeType == 4)
			{
				bitmap = dllFromBarcodeImage.DrawJan8(barcodeData);
			}
			else if (barcode.BarcodeType == 3)
			{
				bitmap = dllFromBarcodeImage.DrawJan13(barcodeData);
			}
			else if (barcode.BarcodeType == 2)
			{
				bitmap = dllFromBarcodeImage.DrawUpce(barcodeData);
			}
			else if (barcode.BarcodeType == 1)
			{
				bitmap = dllFromBarcodeImage.DrawUpca(barcodeData);
			}
			else if (barcode.BarcodeType == 5)
			{
				bitmap = dllFromBarcodeImage.DrawCode39(barcodeData);
			}
			else if (barcode.BarcodeType == 7)
			{
				bitmap = dllFromBarcodeImage.DrawNw7(barcodeData);
			}
			else if (barcode.BarcodeType == 9)
			{
				bitmap = dllFromBarcodeImage.DrawCode93(barcodeData);
			}
			else if (barcode.BarcodeType == 8)
			{
				bitmap = dllFromBarcodeImage.DrawCode128(barcodeData);
			}
			else if (barcode.BarcodeType == 6)
			{
				bitmap = dllFromBarcodeImage.DrawItf(barcodeData);
			}
			if (bitmap != null)
			{
				BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
				for (int i = 0; i < bitmap.Height; i++)
				{
					for (int j = 0; j < bitmap.Width; j++)
					{
						if (GetPixel(data, j, i) == Color.FromArgb(0xff, 0, 0, 0))
						{
							if (angle == 0)
							{
								// Some HriLocate values shift every plotted pixel by 0x1c along
								// one axis, depending on the angle. At angle 0, values 1 or 3 move
								// pixels up. At angles 1 and 2, values 2 or 3 move pixels left or
								// up respectively. At the remaining angles, values 1 or 3 move
								// pixels left.
								if ((barcode.HriLocate == 1) || (barcode.HriLocate == 3))
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + j, (rectangle2.Y + i) - 0x1c, 1, 1);
								}
								else
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + j, rectangle2.Y + i, 1, 1);
								}
							}
							else if (angle == 1)
							{
								if ((barcode.HriLocate == 2) || (barcode.HriLocate == 3))
								{
									image.FillRectangle(Brushes.Black, (rectangle2.X + ((bitmap.Height - i) - 1)) - 0x1c, rectangle2.Y + j, 1, 1);
								}
								else
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Height - i) - 1), rectangle2.Y + j, 1, 1);
								}
							}
							else if (angle == 2)
							{
								if ((barcode.HriLocate == 2) || (barcode.HriLocate == 3))
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Width - j) - 1), (rectangle2.Y + ((bitmap.Height - i) - 1)) - 0x1c, 1, 1);
								}
								else
								{
									image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Width - j) - 1), rectangle2.Y + ((bitmap.Height - i) - 1), 1, 1);
								}
							}
							else if ((barcode.HriLocate == 1) || (barcode.HriLocate == 3))
							{
								image.FillRectangle(Brushes.Black, (rectangle2.X + i) - 0x1c, rectangle2.Y + ((bitmap.Width - j) - 1), 1, 1);
							}
							else
							{
								image.FillRectangle(Brushes.Black, rectangle2.X + i, rectangle2.Y + ((bitmap.Width - j) - 1), 1, 1);
							}
						}
					}
				}
				bitmap.UnlockBits(data);
				SelectRectView2(header.ObjectName, image, x, y, obj_width, obj_height, angle);
				bitmap.Dispose();
			}
		}

		/// <summary>
		/// Draws a two-dimensional barcode from BarcodeAPI with the same pixel plotting and
		/// rotation as the linear version. Types 1 to 6 each call one draw method; any other type
		/// draws nothing.
		/// </summary>
		private static void PlotBarcode2D(int select, StructData.StorageObjectItem obj_item)
		{
			Graphics image;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_BARCODE_2D barcode = (StructData.SOP_OBJECT_BARCODE_2D) obj_item.variable_data;
			BarcodeAPI dllFromBarcodeImage = new BarcodeAPI();
			int x = (int) header.ObjectStartX;
			int y = (int) header.ObjectStartY;
			int obj_width = (int) header.ObjectWidth;
			int obj_height = (int) header.ObjectHeight;
			int angle = (int) header.ObjectAngle;
			int movement = 0;
			Pen pen;
			Bitmap bitmap = null;
			if (select == 0)
			{
				image = GlobalData.EditInfo.edit_image;
			}
			else if (select == 1)
			{
				image = GlobalData.EditInfo.print_image;
			}
			else
			{
				image = GlobalData.EditInfo.print_image;
			}
			if (image == GlobalData.EditInfo.print_image)
			{
				x += GlobalData.EditInfo.offset.X;
				y += GlobalData.EditInfo.offset.Y;
			}
			if (angle == 1)
			{
				movement = 3;
			}
			else if (angle == 2)
			{
				movement = 2;
			}
			else if (angle == 3)
			{
				movement = 1;
			}
			Rectangle rectangle = new Rectangle(x, y, obj_width, obj_height);
			Rectangle rectangle2 = rectangle;
			EditData2.RectRotate(ref rectangle, movement);
			x = rectangle.X;
			y = rectangle.Y;
			obj_width = rectangle.Width;
			obj_height = rectangle.Height;
			// The stored CellSize is passed to the library plus one.
			dllFromBarcodeImage.SetCellSize(barcode.CellSize + 1);
			if (barcode.BarcodeType == 5)
			{
				// For type 5, a symbol size outside 10..0x30 is replaced by 0 before it is passed
				// to SetSymbolSizeDataMatrix.
				if ((barcode.SymbolSize > 0x30) || (barcode.SymbolSize < 10))
				{
					barcode.SymbolSize = 0;
				}
				dllFromBarcodeImage.SetSymbolSizeDataMatrix(barcode.SymbolSize);
			}
			else
			{
				dllFromBarcodeImage.SetSymbolSize(barcode.SymbolSize);
			}
			// The rotated width and the capped height are passed to the library, as for the linear
			// barcode.
			dllFromBarcodeImage.SetBarcodeWidth(obj_width);
			if (obj_height > 0xff)
			{
				obj_height = 0xff;
			}
			dllFromBarcodeImage.SetBarcodeHeight(obj_height);
			string barcodeData = barcode.BarcodeData;
			if (barcode.BarcodeType == 1)
			{
				bitmap = dllFromBarcodeImage.DrawQrCode(barcode.EccLevel, barcodeData);
			}
			if (barcode.BarcodeType == 2)
			{
				bitmap = dllFromBarcodeImage.DrawMicroQrCode(barcode.EccLevel, barcodeData);
			}
			if (barcode.BarcodeType == 3)
			{
				bitmap = dllFromBarcodeImage.DrawPdf417(0, barcodeData);
			}
			if (barcode.BarcodeType == 4)
			{
				// Type 4 passes SymbolSize + 1 as well as the data.
				bitmap = dllFromBarcodeImage.DrawMicroPdf417(0, barcode.SymbolSize + 1, barcodeData);
			}
			if (barcode.BarcodeType == 6)
			{
				bitmap = dllFromBarcodeImage.DrawMaxiCode(barcodeData);
			}
			if (barcode.BarcodeType == 5)
			{
				bitmap = dllFromBarcodeImage.DrawDataMatrix(barcodeData);
			}
			if (bitmap != null)
			{
				pen = new Pen(Color.Black, 1f);
				pen.DashCap = DashCap.Flat;
				BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
				for (int i = 0; i < bitmap.Height; i++)
				{
					for (int j = 0; j < bitmap.Width; j++)
					{
						if (GetPixel(data, j, i) == Color.FromArgb(0xff, 0, 0, 0))
						{
							if (angle == 0)
							{
								image.FillRectangle(Brushes.Black, rectangle2.X + j, rectangle2.Y + i, 1, 1);
							}
							else if (angle == 1)
							{
								image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Height - i) - 1), rectangle2.Y + j, 1, 1);
							}
							else if (angle == 2)
							{
								image.FillRectangle(Brushes.Black, rectangle2.X + ((bitmap.Width - j) - 1), rectangle2.Y + ((bitmap.Height - i) - 1), 1, 1);
							}
							else
							{
								image.FillRectangle(Brushes.Black, rectangle2.X + i, rectangle2.Y + ((bitmap.Width - j) - 1), 1, 1);
							}
						}
					}
				}
				bitmap.UnlockBits(data);
				SelectRectView2(header.ObjectName, image, x, y, obj_width, obj_height, angle);
				pen.Dispose();
				bitmap.Dispose();
			}
		}

		// プリンタ専用テキストオブジェクトのプリンタコマンド生成
		private static int PrinterPlotPText(ref byte[] work, StructData.StorageObjectItem obj_item)
		{
			// Builds the printer command bytes for one printer-font text object into work and
			// returns how many were written. It returns 0 when the object's top-left corner, after
			// margins, lies outside the page. The text is first regenerated from its date, time or
			// serial settings. Two byte layouts are produced, chosen by PrintData.isSYBEDOR().
			byte[] data = new byte[512];
			int po = 0;
			byte n = 0;
			byte m = 0;
			bool bold = false;
			bool italic = false;
			bool underline = false;
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER) obj_item.header_data;
			StructData.SOP_OBJECT_TEXT_PRINTER ptext = (StructData.SOP_OBJECT_TEXT_PRINTER) obj_item.variable_data;
			if (ptext.DateTime == 1)
			{
				if (ptext.DateTimeSelect == 0)
				{
					ptext.Text = EditData2.DateString((int) ptext.DateTimeType, (int) ptext.DateTimeOffset1, (int) ptext.DateTimeOffset2);
				}
				else
				{
					ptext.Text = EditData2.TimeString((int) ptext.DateTimeType, (int) ptext.DateTimeOffset1, (int) ptext.DateTimeOffset2);
				}
			}
			else if (ptext.SerialNumber == 1)
			{
				ptext.Text = SerialNumber.SerialString((int) ptext.PrintSerial, ptext.SerialFormat);
			}
			// The position includes the page margins. The height gets 8 extra before
			// GetPrinterStringBitmapSize replaces width and height through ref.
			int x = (int) header.ObjectStartX + GlobalData.EditInfo.offset.X;
			int y = (int) header.ObjectStartY + GlobalData.EditInfo.offset.Y;
			int obj_width = (int) header.ObjectWidth;
			int obj_height = ((int) header.ObjectHeight) + 8;
			int angle = (int) header.ObjectAngle;
			// x must fall within 0 .. PageWidth-1 and y within 0 .. PageHeight-1; otherwise no
			// bytes are written.
			if (((x > -1) && (x < GlobalData.HeaderInfo.PageWidth)) && ((y > -1) && (y < GlobalData.HeaderInfo.PageHeight)))
			{
				int cell_size;
				if (ptext.FontBold == 1)
				{
					// Bold widens the starting width by 8 percent, truncated, so 100 becomes 108.
					obj_width = (int) (obj_width * 1.08);
					bold = true;
				}
				if (ptext.FontItalic == 1)
				{
					italic = true;
				}
				if (ptext.FontUnderline == 1)
				{
					underline = true;
				}
				if (ptext.PrinterFont == 0)
				{
					cell_size = 0x18;
				}
				else
				{
					cell_size = 0x10;
				}
				FontData.GetPrinterStringBitmapSize(cell_size, (int) ptext.WidthZoom, (int) ptext.HeightZoom, ptext.Text, ref obj_width, ref obj_height, bold, italic, underline);
				if (PrintData.isSYBEDOR())
				{
					// Each angle branch writes 0x1b and 0x57, then x, y, width and height as
					// 16-bit little-endian pairs; x = 300 gives 0x2c, 0x01. Width and height are
					// swapped for codes 1 and 3. A three-byte sequence follows, ending in a
					// direction byte: angles 0, 1, 2 and 3 map to 0, 3, 2 and 1. Angle codes above
					// 3 write none of these bytes.
					if (angle == 0)
					{
						work[po++] = 0x1b;
						work[po++] = 0x57;
						work[po++] = (byte) (x & 0xff);
						work[po++] = (byte) ((x >> 8) & 0xff);
						work[po++] = (byte) (y & 0xff);
						work[po++] = (byte) ((y >> 8) & 0xff);
						work[po++] = (byte) (obj_width & 0xff);
						work[po++] = (byte) ((obj_width >> 8) & 0xff);
						work[po++] = (byte) (obj_height & 0xff);
						work[po++] = (byte) ((obj_height >> 8) & 0xff);
						work[po++] = 0x1d;
						work[po++] = 0x54;
						work[po++] = 0;
					}
					else if (angle == 1)
					{
						work[po++] = 0x1b;
						work[po++] = 0x57;
						work[po++] = (byte) (x & 0xff);
						work[po++] = (byte) ((x >> 8) & 0xff);
						work[po++] = (byte) (y & 0xff);
						work[po++] = (byte) ((y >> 8) & 0xff);
						work[po++] = (byte) (obj_height & 0xff);
						work[po++] = (byte) ((obj_height >> 8) & 0xff);
						work[po++] = (byte) (obj_width & 0xff);
						work[po++] = (byte) ((obj_width >> 8) & 0xff);
						work[po++] = 0x1d;
						work[po++] = 0x54;
						work[po++] = 3;
					}
					else if (angle == 2)
					{
						work[po++] = 0x1b;
						work[po++] = 0x57;
						work[po++] = (byte) (x & 0xff);
						work[po++] = (byte) ((x >> 8) & 0xff);
						work[po++] = (byte) (y & 0xff);
						work[po++] = (byte) ((y >> 8) & 0xff);
						work[po++] = (byte) (obj_width & 0xff);
						work[po++] = (byte) ((obj_width >> 8) & 0xff);
						work[po++] = (byte) (obj_height & 0xff);
						work[po++] = (byte) ((obj_height >> 8) & 0xff);
						work[po++] = 0x1d;
						work[po++] = 0x54;
						work[po++] = 2;
					}
					else if (angle == 3)
					{
						work[po++] = 0x1b;
						work[po++] = 0x57;
						work[po++] = (byte) (x & 0xff);
						work[po++] = (byte) ((x >> 8) & 0xff);
						work[po++] = (byte) (y & 0xff);
						work[po++] = (byte) ((y >> 8) & 0xff);
						work[po++] = (byte) (obj_height & 0xff);
						work[po++] = (byte) ((obj_height >> 8) & 0xff);
						work[po++] = (byte) (obj_width & 0xff);
						work[po++] = (byte) ((obj_width >> 8) & 0xff);
						work[po++] = 0x1d;
						work[po++] = 0x54;
						work[po++] = 1;
					}
					work[po++] = 0x1c;
					work[po++] = 0x43;
					work[po++] = 1;
					// n and m are flag bytes built bit by bit. Font 1 sets bit 0 of both, bold
					// sets bit 3 of n, underline sets bit 7 of both, and a width or height zoom
					// above 1 sets further bits. They are written after 0x1b 0x21 and 0x1c 0x21.
					if (ptext.PrinterFont == 1)
					{
						m = (byte) (m | 1);
						n = (byte) (n | 1);
					}
					if (ptext.FontBold == 1)
					{
						n = (byte) (n | 8);
					}
					if (ptext.FontUnderline == 1)
					{
						m = (byte) (m | 0x80);
						n = (byte) (n | 0x80);
						work[po++] = 0x1c;
						work[po++] = 0x2d;
						work[po++] = 1;
						work[po++] = 0x1b;
						work[po++] = 0x2d;
						work[po++] = 1;
					}
					if (ptext.WidthZoom > 1)
					{
						m = (byte) (m | 4);
						n = (byte) (n | 0x20);
					}
					if (ptext.HeightZoom > 1)
					{
						m = (byte) (m | 8);
						n = (byte) (n | 0x10);
					}
					work[po++] = 0x1b;
					work[po++] = 0x21;
					work[po++] = n;
					work[po++] = 0x1c;
					work[po++] = 0x21;
					work[po++] = m;
					// The text is sent in Shift_JIS, followed by bytes 10 and 13.
					data = Encoding.GetEncoding("Shift_JIS").GetBytes(ptext.Text);
					for (int i = 0; i < data.Length; i++)
					{
						work[po++] = data[i];
					}
					work[po++] = 10;
					work[po++] = 13;
				}
				else
				{
					// The second layout adds 0x10 to the height for underlined text. When the text
					// is italic, it also brackets the text with 0x1b 0x34 before and 0x1b 0x35
					// after.
					if (ptext.FontUnderline == 1)
					{
						obj_height += 0x10;
					}
					if (angle == 0)
					{
						work[po++] = 0x1b;
						work[po++] = 0x57;
						work[po++] = (byte) (x & 0xff);
						work[po++] = (byte) ((x >> 8) & 0xff);
						work[po++] = (byte) (y & 0xff);
						work[po++] = (byte) ((y >> 8) & 0xff);
						work[po++] = (byte) (obj_width & 0xff);
						work[po++] = (byte) ((obj_width >> 8) & 0xff);
						work[po++] = (byte) (obj_height & 0xff);
						work[po++] = (byte) ((obj_height >> 8) & 0xff);
						work[po++] = 0x1b;
						work[po++] = 0x54;
						work[po++] = 0;
					}
					else if (angle == 1)
					{
						work[po++] = 0x1b;
						work[po++] = 0x57;
						work[po++] = (byte) (x & 0xff);
						work[po++] = (byte) ((x >> 8) & 0xff);
						work[po++] = (byte) (y & 0xff);
						work[po++] = (byte) ((y >> 8) & 0xff);
						work[po++] = (byte) (obj_height & 0xff);
						work[po++] = (byte) ((obj_height >> 8) & 0xff);
						work[po++] = (byte) (obj_width & 0xff);
						work[po++] = (byte) ((obj_width >> 8) & 0xff);
						work[po++] = 0x1b;
						work[po++] = 0x54;
						work[po++] = 3;
					}
					else if (angle == 2)
					{
						work[po++] = 0x1b;
						work[po++] = 0x57;
						work[po++] = (byte) (x & 0xff);
						work[po++] = (byte) ((x >> 8) & 0xff);
						work[po++] = (byte) (y & 0xff);
						work[po++] = (byte) ((y >> 8) & 0xff);
						work[po++] = (byte) (obj_width & 0xff);
						work[po++] = (byte) ((obj_width >> 8) & 0xff);
						work[po++] = (byte) (obj_height & 0xff);
						work[po++] = (byte) ((obj_height >> 8) & 0xff);
						work[po++] = 0x1b;
						work[po++] = 0x54;
						work[po++] = 2;
					}
					else if (angle == 3)
					{
						work[po++] = 0x1b;
						work[po++] = 0x57;
						work[po++] = (byte) (x & 0xff);
						work[po++] = (byte) ((x >> 8) & 0xff);
						work[po++] = (byte) (y & 0xff);
						work[po++] = (byte) ((y >> 8) & 0xff);
						work[po++] = (byte) (obj_height & 0xff);
						work[po++] = (byte) ((obj_height >> 8) & 0xff);
						work[po++] = (byte) (obj_width & 0xff);
						work[po++] = (byte) ((obj_width >> 8) & 0xff);
						work[po++] = 0x1b;
						work[po++] = 0x54;
						work[po++] = 1;
					}
					work[po++] = 0x1c;
					work[po++] = 0x43;
					work[po++] = 1;
					if (ptext.FontItalic == 1)
					{
						work[po++] = 0x1b;
						work[po++] = 0x34;
					}
					if (ptext.PrinterFont == 1)
					{
						n = (byte) (n | 1);
					}
					if (ptext.FontBold == 1)
					{
						n = (byte) (n | 8);
					}
					if (ptext.FontUnderline == 1)
					{
						m = (byte) (m | 0x80);
						n = (byte) (n | 0x80);
						work[po++] = 0x1c;
						work[po++] = 0x2d;
						work[po++] = 1;
						work[po++] = 0x1b;
						work[po++] = 0x2d;
						work[po++] = 1;
					}
					work[po++] = 0x1b;
					work[po++] = 0x21;
					work[po++] = n;
					work[po++] = 0x1c;
					work[po++] = 0x21;
					work[po++] = m;
					// Packs both zoom factors into one byte, each minus one, with width in the
					// high nibble and height in the low nibble: width 2 and height 3 give 0x12.
					int zoom = ((((int) ptext.WidthZoom) - 1) << 4) | (((int) ptext.HeightZoom) - 1);
					work[po++] = 0x1d;
					work[po++] = 0x21;
					work[po++] = (byte) zoom;
					// HeightZoom * 0x1c follows 0x1b 0x33, so a height zoom of 2 writes 56.
					work[po++] = 0x1b;
					work[po++] = 0x33;
					work[po++] = (byte) (ptext.HeightZoom * 0x1c);
					data = Encoding.GetEncoding("Shift_JIS").GetBytes(ptext.Text);
					for (int j = 0; j < data.Length; j++)
					{
						work[po++] = data[j];
					}
					work[po++] = 10;
					work[po++] = 13;
					if (ptext.FontItalic == 1)
					{
						work[po++] = 0x1b;
						work[po++] = 0x35;
					}
				}
			}
			return po;
		}
		
		/// <summary>
		/// Converts a macro object's start and end command lists from hex text into bytes in start
		/// and end, setting start_po and end_po to the byte counts. Each command's CommandSize
		/// counts hex characters at two per byte, so a command of 0A0D with size 4 gives bytes 0x0a
		/// and 0x0d. The object's name is stored in GlobalData.DocMacroObjectName.
		/// </summary>
		public static void PrinterPlotDocMacro(ref byte[] start , ref int start_po , ref byte[] end , ref int end_po , StructData.StorageObjectItem obj_item)
		{
			StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)obj_item.header_data;
			int i , count;
			StructData.SOP_OBJECT_MACRO macro = (StructData.SOP_OBJECT_MACRO)obj_item.variable_data;
			string value , hex;
			ArrayList start_list , end_list;
			start_po = end_po = 0;
			
			GlobalData.DocMacroObjectName = header.ObjectName;
			
			start_list = macro.StartCommand;
			
			// Only the first StartCommandNumber entries are read, so that count must not exceed
			// the length of the list.
			for(int j = 0 ; j < macro.StartCommandNumber ; j++)
			{
				StructData.DocMacro dm = (StructData.DocMacro)start_list[j];
				
				count = dm.CommandSize;
				value = dm.Command;
				
				for(i = 0 ; i < count ; i+=2)
				{
					hex = value.Substring(i , 2);
					// Masking with 0xff keeps one byte. A pair that is not valid hex makes
					// Int32.Parse throw.
					start[start_po++] = (byte)(Int32.Parse(hex, System.Globalization.NumberStyles.HexNumber) & 0xff);
				}
			}
			
			end_list = macro.EndCommand;
			
			for(int j = 0 ; j < macro.EndCommandNumber; j++ )
			{
				StructData.DocMacro dm = (StructData.DocMacro)end_list[j];
				
				count = dm.CommandSize;
				value = dm.Command;
				
				for(i = 0 ; i < count ; i+=2)
				{
					hex = value.Substring(i , 2);
					end[end_po++] = (byte)(Int32.Parse(hex, System.Globalization.NumberStyles.HexNumber) & 0xff);
				}
			}
		}
	}
}
