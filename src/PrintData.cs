/*
 * Turns the edited layout into raw printer command streams and sends them, either to a printer
 * through the Windows spooler or to a file or a BMP. MakeImageToData is the core: it calls
 * ViewData.PrinterPlotData, reads GlobalData.EditInfo.print_bitmap, converts it to packed rows,
 * and wraps the rows in commands chosen by model group, using isSANEI or isSYBEDOR on the
 * one-based GlobalData.HeaderInfo.Printer. The USB query methods write a request through
 * SelectData and then poll SelectData.ReadRawData, with bounded retries. PrinterCheck runs before
 * printing. It checks the driver name, the paper model and the port, and for USB ports it also
 * checks the name the printer reports.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace LayoutDesigner2_SDK
{
    public static class PrintData
    {
        public const int PRINTER_ATTRIBUTE_WORK_OFFLINE = 0x0400;
		/// <summary>
		/// Bounds both the outer send loop and the inner read loop of the query methods, so one
		/// query can make up to 20 sends and 20 × 20 = 400 reads.
		/// </summary>
		public const int USB_READ_COUNT = 20;
		/// <summary>
		/// Wait passed to DelayData.Delay before every read attempt, so a query that never gets a
		/// reply waits 400 × 10 delay units in total.
		/// </summary>
		public const int USB_READ_DELAY = 10;
		public const int DATA_READ_RETRY = 20;

		/// <summary>
		/// Query written by GetManufacturerNameSanei. The reply it accepts starts with 0x5f and
		/// carries a NUL-terminated name from its second byte.
		/// </summary>
		public static byte[] PRINTER_ID_GET = { 0x1d, 0x49, 0x42 };
		/// <summary>
		/// Query written by GetManufacturerNameSybedor. The name is taken from the first reply byte
		/// up to a NUL or a space.
		/// </summary>
		public static byte[] PRINTER_INFO_GET = { 0x1b, 0x5a };

		public static bool isSYBEDOR()
        {
            // HeaderInfo.Printer is compared one below its value, so a Printer of n matches the
            // PRINTER_TYPE member whose value is n - 1.
            return isSYBEDOR_select((int)GlobalData.HeaderInfo.Printer - 1);
        }

        public static bool isSYBEDOR_select(int printer)
        {
            // Takes a zero-based PRINTER_TYPE value, so a caller can classify any model, not only
            // the one in the header. Four models belong to this group.
            bool ret = false;

            if( (printer == (int)Define.PRINTER_TYPE.SK1) ||
                (printer == (int)Define.PRINTER_TYPE.SK4) ||
                (printer == (int)Define.PRINTER_TYPE.BL2) ||
                (printer == (int)Define.PRINTER_TYPE.SD3)
             )
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Unlike isSYBEDOR and isSANEI, this test adds one to the enum instead of subtracting one
        /// from Printer. Both sides stay one-based.
        /// </summary>
        public static bool isSK5()
        {
            // Printer == SK5 + 1 is the same match that isSANEI_select makes for SK5 after its
            // minus-one shift. So whenever isSK5 is true, isSANEI is also true, which lets
            // MakeImageToData test isSK5 inside its isSANEI branch.
            bool ret = false;

            if( GlobalData.HeaderInfo.Printer == ((UInt32)Define.PRINTER_TYPE.SK5 + 1) )
            {
                ret = true;
            }

            return ret;
        }

        public static bool isSANEI()
        {
            return isSANEI_select((int)GlobalData.HeaderInfo.Printer - 1);
        }

        public static bool isSANEI_select(int printer)
        {
            // Eleven models form this group, SK5 among them. MakeImageToData tests this group
            // before isSYBEDOR.
            bool ret = false;

            if( (printer == (int)Define.PRINTER_TYPE.SM1) ||
                (printer == (int)Define.PRINTER_TYPE.BLM) ||
                (printer == (int)Define.PRINTER_TYPE.SB1) ||
                (printer == (int)Define.PRINTER_TYPE.SB2) ||
                (printer == (int)Define.PRINTER_TYPE.SB3) ||
                (printer == (int)Define.PRINTER_TYPE.SB4) ||
                (printer == (int)Define.PRINTER_TYPE.SB5) ||
                (printer == (int)Define.PRINTER_TYPE.SM2) ||
                (printer == (int)Define.PRINTER_TYPE.SK2) ||
                (printer == (int)Define.PRINTER_TYPE.SK3) ||
                (printer == (int)Define.PRINTER_TYPE.SK5)
             )
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Mirrors the bit order of a byte: input bit i becomes result bit 7 - i. Example: 0x01
        /// becomes 0x80, and 0xB0 (1011 0000) becomes 0x0D (0000 1101).
        /// </summary>
        public static byte reverse_bit(byte data)
        {
            int i;
            byte ret = 0;

            for(i=0; i<8; i++)
            {
                if( (data & (1<< i)) != 0 )
                {
                    ret |= (byte)(0x80 >> i);
                }
            }
            return ret;
        }

        public static bool SendBytesToPrinter(string szPrinterName, byte[] pBytes, int dwCount)
        {
            // Sends pBytes as one RAW spooler job with a single page. Each level (printer,
            // document, page) is closed in reverse order, and only if it was opened. The result is
            // true only if the last WritePrinter call succeeds, so any failure on the way in
            // leaves it false.
            int dwWritten = 0;
            IntPtr hPrinter = new IntPtr(0);

            DllWrapper.DOCINFOA di = new DllWrapper.DOCINFOA();
            bool bSuccess = false;

            DllWrapper.PRINTER_DEFAULTS printer_defaults;

            // The port name is looked up through a separate open of the printer before the job
            // starts, because it decides whether padding follows the payload. It is null when the
            // lookup throws.
            string portName = GetPortName(szPrinterName);

            printer_defaults.pDatatype = (IntPtr)0;
            printer_defaults.pDevMode  = (IntPtr)0;
            printer_defaults.DesiredAccess = 0x000F000C;    // PRINTER_ALL_ACCESS

            di.pDocName = "Contoso RAW Document";
            // With the RAW data type the spooler passes the bytes through unchanged, so pBytes
            // must already be a complete printer command stream.
            di.pDataType = "RAW";

            if (DllWrapper.OpenPrinter(szPrinterName.Normalize(), out hPrinter, ref printer_defaults))
            {
                if (DllWrapper.StartDocPrinter(hPrinter, 1, di))
                {
                    if (DllWrapper.StartPagePrinter(hPrinter))
                    {
                        // dwCount, not pBytes.Length, sets how many bytes go out. Callers can
                        // therefore pass the oversized buffer from MakeImageToData together with
                        // its valid size.
                        bSuccess = DllWrapper.WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);

						// For a port whose name starts with a digit or with COM, 4096 zero bytes
						// are written after the data on the same page. bSuccess then holds the
						// result of this second write.
						if( ( portName != null ) && ( (( '0' <= portName[0] ) && ( portName[0] <= '9' )) || ( ( portName[0] == 'C' ) && ( portName[1] == 'O' ) && ( portName[2] == 'M' ) ) ) ) 
						{
							byte[] buf = new byte[4096];

							for (int i = 0; i < buf.Length; i++)
							{
								buf[i] = 0;
							}
							bSuccess = DllWrapper.WritePrinter(hPrinter, buf, buf.Length, out dwWritten);
						}
                        DllWrapper.EndPagePrinter(hPrinter);
                    }
                    DllWrapper.EndDocPrinter(hPrinter);
                }
                DllWrapper.ClosePrinter(hPrinter);
            }
            if (bSuccess == false)
            {
                Marshal.GetLastWin32Error();
            }
            return bSuccess;
        }

        /// <summary>
        /// Runs the same plot pass as MakeImageToData, then draws the page on edit_bitmap and
        /// returns it. The dot, blank and fixed buffers it fills are discarded.
        /// </summary>
        public static Bitmap MakeImageToBitmap()
        {
	        // These locals only receive the outputs of PrinterPlotData. The sizes match those in
	        // MakeImageToData (4096 equals 0x1000), so both paths give the plot pass the same
	        // capacity.
	        int end_addr;
	        int fixed_dots_num;
	        int blank_addr;
	        byte[] img_dots_data;
	        byte[] fixed_dots_data;
	        byte[] blank_data;

	        fixed_dots_data = new byte[64];
	        blank_data      = new byte[64];                  
	        end_addr = 0;
	        fixed_dots_num = 0;
	        blank_addr  = 0;

	        img_dots_data = new byte[4096];

            ViewData.PrinterPlotData(ref fixed_dots_data, ref fixed_dots_num, ref img_dots_data, ref end_addr, ref blank_data, ref blank_addr);
            // The returned object is GlobalData.EditInfo.edit_bitmap itself, so whatever a caller
            // does to it, such as the Dispose in SendImageToBitmap, acts on that shared field.
            ViewData.PlotData(0);

            return GlobalData.EditInfo.edit_bitmap;
        }

        /// <summary>
        /// Builds the whole byte stream for one job in a buffer larger than needed; size receives
        /// the count of valid bytes, which callers must use in place of the array length. The order
        /// is: fixed_dots_data, then a framed raster block and img_dots_data for an isSANEI or
        /// isSYBEDOR printer, then blank_data. A printer in neither group gets only the fixed and
        /// blank parts.
        /// </summary>
        public static byte[] MakeImageToData(ref int size)
        {
	        int image_width, image_height;
	        int bitmap_size;
	        int dots_data_num;
	        int line, end_addr, i;
	        int fixed_dots_addr, fixed_dots_num;
	        int blank_addr;
	        byte[] img_dots_data;
	        byte[] header_data;
	        byte[] g_bitmap;
	        byte[] fixed_dots_data;
	        byte[] blank_data;

	        size = 0;
	        fixed_dots_data = new byte[64];
	        blank_data      = new byte[64];                  
	        line    = 0;
	        end_addr = 0;
	        fixed_dots_num = 0;
	        blank_addr  = 0;

	        img_dots_data = new byte[0x1000];

            // PrinterPlotData receives the buffers by ref and sets the used lengths
            // (fixed_dots_num, end_addr, blank_addr) that bound the copy loops below. print_bitmap
            // is read only after this call.
            ViewData.PrinterPlotData(ref fixed_dots_data, ref fixed_dots_num, ref img_dots_data, ref end_addr, ref blank_data, ref blank_addr);

            Bitmap bitmap = GlobalData.EditInfo.print_bitmap;
            image_width  = bitmap.Width;
            image_height = bitmap.Height;

            // Row width in bytes, rounded up. A 203-pixel-wide image needs 26 bytes: 25 full bytes
            // plus one for the last 3 pixels.
            bitmap_size = image_width / 8;
            if( (image_width % 8) != 0)
            {
	            bitmap_size ++;
            }

	        // Height is rounded up to whole bands of 24 rows before the raster buffer is sized.
	        // Example: 26 bytes × 100 rows gives 5 bands, so 26 × 120 = 3120 bytes.
	        line = image_height / 24;
	        if( (image_height % 24) != 0)
	        {
		        line ++;
	        }

            dots_data_num = bitmap_size * line * 24;
            g_bitmap = new byte[dots_data_num];

            // Capacity is the raster size plus 0x0800 (2048) bytes. Every header, trailer, fixed,
            // image-dot and blank byte below shares that margin with the encoded raster.
            header_data  = new byte[dots_data_num + 0x0800];

            ViewData.GetBitmap(bitmap, bitmap_size, ref g_bitmap);

	        // From here dots_data_num stops being a size and becomes the write position in
	        // header_data. Every append below advances it.
	        dots_data_num = 0;

	        fixed_dots_addr = 0;
	        for(fixed_dots_addr = 0; fixed_dots_addr<fixed_dots_num; fixed_dots_addr++)
	        {
		        header_data[dots_data_num++] = fixed_dots_data[fixed_dots_addr];
	        }

            // Opening for this group: ESC 'L', then ESC 'W' with four zero bytes followed by width
            // and height, then ESC 'T' 0.
            if (isSANEI())
            {
                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;
                header_data[dots_data_num++] = (byte)'L';

                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;
                header_data[dots_data_num++] = (byte)'W';
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                // Width and height are written as two bytes each, low byte first: 384 becomes 0x80
                // 0x01. Values above 65535 keep only their low 16 bits.
                header_data[dots_data_num++] = (byte)( image_width & 0xff );
                header_data[dots_data_num++] = (byte)( (image_width >> 8) & 0xff );
                header_data[dots_data_num++] = (byte)( image_height & 0xff );
                header_data[dots_data_num++] = (byte)( (image_height >> 8) & 0xff );

                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;
                header_data[dots_data_num++] = (byte)'T';
                header_data[dots_data_num++] = 0x00;

                // The raster goes out only when image printing is checked; otherwise img_dots_data
                // follows the header directly. Every raster byte is inverted first: 0xF0 becomes
                // 0x0F.
                if (GlobalData.EditInfo.image_print == (byte)Define.CheckBoxState.Checked)
                {
                    for (i = 0; i < g_bitmap.Length; i++)
                    {
                        g_bitmap[i] ^= 0xff;
                    }

                    // SK5 gets a fixed print width of 80 bytes. Every other model in this group
                    // uses PageWidth / 8 with integer division, so a PageWidth of 578 gives 72.
                    if (isSK5())
                    {
                        Compress.SetPrintWidth(80);
                    }
                    else
                    {
                        Compress.SetPrintWidth((int)GlobalData.HeaderInfo.PageWidth / 8);
                    }

                    // Both encoders take header_data and dots_data_num by ref and continue from
                    // the current write position.
                    if (GlobalData.EditInfo.compress_print ==  (byte)Define.CheckBoxState.Checked)
                    {
                        Compress.CompressBitmap(bitmap.Width, bitmap.Height, bitmap_size, g_bitmap, ref header_data, ref dots_data_num);
                    }
                    else
                    {
                        Compress.NormalBitmap(bitmap.Width, bitmap.Height, bitmap_size, g_bitmap, ref header_data, ref dots_data_num);
                    }
                }

                // Only the first end_addr bytes of the image-dot data are copied.
                for (i = 0; i < end_addr; i++)
                {
                    header_data[dots_data_num++] = img_dots_data[i];
                }

                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;
                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_FF;
                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;
                header_data[dots_data_num++] = (byte)'S';
            }
            else if (isSYBEDOR())
            {
                // Same opening as the other group, except that the third command starts with GS
                // instead of ESC. The raster then goes through a different pair of Compress
                // methods, always with PageWidth / 8, because SK5 is not in this group.
                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;
                header_data[dots_data_num++] = (byte)'L';

                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;
                header_data[dots_data_num++] = (byte)'W';
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = (byte)( image_width & 0xff );
                header_data[dots_data_num++] = (byte)( (image_width >> 8) & 0xff );
                header_data[dots_data_num++] = (byte)( image_height & 0xff );
                header_data[dots_data_num++] = (byte)( (image_height >> 8) & 0xff );

                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_GS;
                header_data[dots_data_num++] = (byte)'T';
                header_data[dots_data_num++] = 0x00;
                if (GlobalData.EditInfo.image_print == (byte)Define.CheckBoxState.Checked)
                {
                    for (i = 0; i < g_bitmap.Length; i++)
                    {
                        g_bitmap[i] ^= 0xff;
                    }

                    Compress.SetPrintWidth((int)GlobalData.HeaderInfo.PageWidth / 8);

                    if (GlobalData.EditInfo.compress_print == (byte)Define.CheckBoxState.Checked)
                    {
                        Compress.CompressBitmapDatecs(bitmap.Width, bitmap.Height, bitmap_size, g_bitmap, ref header_data, ref dots_data_num);
                    }
                    else
                    {
                        Compress.NormalBitmapDatecs(bitmap.Width, bitmap.Height, bitmap_size, g_bitmap, ref header_data, ref dots_data_num);
                    }
                }

                for (i = 0; i < end_addr; i++)
                {
                    header_data[dots_data_num++] = img_dots_data[i];
                }

                // After the image data this group repeats the ESC 'W' block with the same width
                // and height, then ends with GS FF.
                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;
                header_data[dots_data_num++] = (byte)'W';
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = 0x00;
                header_data[dots_data_num++] = (byte)(image_width & 0xff);
                header_data[dots_data_num++] = (byte)((image_width >> 8) & 0xff);
                header_data[dots_data_num++] = (byte)(image_height & 0xff);
                header_data[dots_data_num++] = (byte)((image_height >> 8) & 0xff);

                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_GS;
                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_FF;
            }

            // Blank data is appended for every printer, including one in neither group. The final
            // write position becomes size.
            for (i = 0; i < blank_addr; i++)
            {
                header_data[dots_data_num++] = blank_data[i];
            }

            size = dots_data_num;

            return header_data;
        }

        public static bool SendImageToPrinter(string szPrinterName, int num)
        {
            // Prints num copies. A num of zero or less sends nothing and returns true, which is
            // the result of the online check.
            int cnt;
            int size = 0;
            bool ret;

            //--------------------------------------------------------------------------
            //  プリンタードライバーがオフラインの場合はfalseを返す
            //--------------------------------------------------------------------------
            ret = SelectData.CheckPrinterOnline(szPrinterName);
            if (ret == false)
            {
                return(ret);
            }

            //--------------------------------------------------------------------------
            //  Loop N + 自動印刷通番更新
            //--------------------------------------------------------------------------
            for (cnt = 0; cnt < num; cnt++)
            {
                // The stream is rebuilt inside the loop, after the previous pass's
                // EditData2.TextSerialUpdate, so each copy is built from the state that call
                // leaves.
                byte[] header_data = MakeImageToData(ref size);

                // This send goes through SelectData.SendBytesToPrinter, not this class's method of
                // the same name. It passes size, so only the valid part of the buffer is sent. The
                // first failed send stops the loop and is returned.
                ret = SelectData.SendBytesToPrinter(szPrinterName, header_data, size);
                if (ret == false)
                {
                    break;
                }

                EditData2.TextSerialUpdate();

                // With auto save checked the document is overwritten after every copy, so num
                // copies mean num saves.
                if (GlobalData.EditInfo.auto_save == (byte)Define.CheckBoxState.Checked)
                {
                    FileData fileData = new FileData();
                    fileData.OverWrite();
                }
            }
            // PlotData(0) runs whether the loop finished, broke early or never ran.
            ViewData.PlotData(0);
            return(ret);
        }

        public static bool SendImageToFile(string file)
        {
            // Writes to a file the same stream that a printer would receive. It always returns
            // true; failures surface only as exceptions.
            FileStream fs;
            int size = 0;

            try
            {
                fs = new FileStream(file, FileMode.CreateNew, FileAccess.Write);
            }
            catch
            {
                // CreateNew throws when the file already exists, and this fallback then reopens it
                // with Truncate, which empties the old contents before the write.
                fs = new FileStream(file, FileMode.Truncate, FileAccess.Write);
            }

            byte[] header_data = MakeImageToData(ref size);

            // Only size bytes are written, not the unused margin of the buffer.
            fs.Write(header_data, 0, size);
            fs.Dispose();

            return(true);
        }

        public static bool SendImageToBitmap(string file)
        {
            // The rendered page is drawn over a white background, so transparent pixels of the
            // source come out white in the saved BMP.
            Bitmap orgBitmap = MakeImageToBitmap();

            Bitmap whiteBitmap = new Bitmap(orgBitmap.Width, orgBitmap.Height);
            Graphics g = Graphics.FromImage(whiteBitmap);

            g.Clear(System.Drawing.Color.White);
            g.DrawImage(orgBitmap, 0, 0, orgBitmap.Width, orgBitmap.Height);

            // The Bitmap copy constructor makes an independent bitmap, so the graphics object and
            // both source bitmaps can be disposed before the save.
            Bitmap bitmap = new Bitmap(whiteBitmap);
            g.Dispose();
            whiteBitmap.Dispose();
            orgBitmap.Dispose();

            bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Bmp);
            bitmap.Dispose();

            return (true);
        }

        private static void pd_PrintPage(object sender,
            PrintPageEventArgs e)
        {
            // Pixel units map one bitmap pixel to one device pixel. The bitmap is drawn at the
            // page origin, and HasMorePages = false keeps the job to one page.
            e.Graphics.PageUnit = GraphicsUnit.Pixel;
            Bitmap bitmap = GlobalData.EditInfo.print_bitmap;

            e.Graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
            bitmap.Dispose();

            e.HasMorePages = false;
        }

        public static DllWrapper.PRINTER_INFO_2 GetPrinterInfo(string printerName)
        {
            IntPtr hPrinter;
            DllWrapper.PRINTER_DEFAULTS printer_defaults;

            printer_defaults.pDatatype = (IntPtr)0;
            printer_defaults.pDevMode = (IntPtr)0;
            printer_defaults.DesiredAccess = 0x000F000C;    // PRINTER_ALL_ACCESS

            // Throws Win32Exception when the open or the second GetPrinter call fails, and a plain
            // Exception when no buffer size comes back. GetPortName turns all of these into null.
            if (!DllWrapper.OpenPrinter(printerName, out hPrinter, ref printer_defaults))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            IntPtr pPI2 = IntPtr.Zero;

            try
            {
                int dwNeeded, dummy;

                //  まず必要なメモリ量を調べる
                DllWrapper.GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out dwNeeded);
                if (dwNeeded <= 0)
                {
                    throw new Exception("失敗しました。");
                }

                //  調べた量をメモリ上に確保してからもう一度メソッドを呼ぶ
                pPI2 = Marshal.AllocHGlobal(dwNeeded);
                if (!DllWrapper.GetPrinter(hPrinter, 2, pPI2, dwNeeded, out dummy))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // PtrToStructure copies the fields, marshaled strings included, into managed
                // memory. The returned struct therefore stays valid after the buffer is freed in
                // finally.
                return (DllWrapper.PRINTER_INFO_2)Marshal.PtrToStructure(pPI2, typeof(DllWrapper.PRINTER_INFO_2));
            }
            finally
            {
                DllWrapper.ClosePrinter(hPrinter);
                // Runs on every path, including the throw before any allocation, when pPI2 is
                // still IntPtr.Zero.
                Marshal.FreeHGlobal(pPI2);
                pPI2 = IntPtr.Zero;
            }
        }

        public static string GetPortName(string printer)
        {
            String portName;

            try
            {
                // Any exception from the open or the query ends in null, so callers must test for
                // null rather than catch.
                portName = GetPrinterInfo(printer).pPortName;
            }
            catch
            {
                return(null);
            }
            return (portName);
        }


        public static bool GetManufacturerNameSanei(string printer, out string name)
        {
	        // Asks the printer for its name: writes PRINTER_ID_GET, then polls up to 20 reads for
	        // a reply. Each outer round writes the query again, up to 20 rounds. An offline
	        // printer or a failed send ends the call with false at once.
	        int read_len=0;
	        int error, i;
	        bool bRes;
	        bool bReady = true;
	        byte[] read_data = new byte[32];
	        byte[] name_data = new byte[32];

	        name = "";

            // bReady starts true and turns false only when a reply is accepted; the same flag ends
            // both loops.
            for(i=0; i<USB_READ_COUNT & bReady; i++)
            {
                //--------------------------------------------------------------------------
                //  プリンタードライバーがオフラインの場合は何もせずfalseを返す
                //--------------------------------------------------------------------------
                bRes = SelectData.CheckPrinterOnline(printer);
                if (bRes == false)
                {
                    return (false);
                }

		        bRes = SelectData.SendBytesToPrinter(printer, PRINTER_ID_GET, PRINTER_ID_GET.Length );
		        if( bRes == false )
		        {
			        return(false);
		        }

		        error=0;
		        while( error < USB_READ_COUNT & bReady )
		        {
                    //--------------------------------------------------------------------------
                    //  プリンタードライバーがオフラインの場合は何もせずfalseを返す
                    //--------------------------------------------------------------------------
                    bRes = SelectData.CheckPrinterOnline(printer);
                    if (bRes == false)
                    {
                        return (false);
                    }

			        DelayData.Delay(USB_READ_DELAY );
			        bRes = SelectData.ReadRawData( printer, read_data, ref read_len );
			        // The reply must have at least two bytes and start with 0x5f; the name starts
			        // at the byte after it.
			        if( bRes && read_len > 0 && read_len > 1 && read_data[0] == 0x5f )
			        {
				        bReady = false;
				        break;
			        }
			        error++;
		        }
	        }
	        // After the loops run out without a reply that starts with 0x5f, bReady is still set
	        // and the query fails.
	        if( bReady )
	        {
		        return(false);
	        }
	        for( i=0; i < name_data.Length; i++ )
	        {
		        name_data[i] = 0x00;
	        }
	        // The name is copied from read_data[1] up to the first NUL, at most 31 bytes, and
	        // trailing NULs are trimmed after decoding. Example: 0x5f 'A' 'B' 0x00 gives "AB".
	        // ASCII decoding turns bytes above 0x7F into '?'.
	        for( i=1; i < read_data.Length; i++ )
	        {
		        if(read_data[i] == 0x00)
		        {
			        break;
		        }
		        name_data[i-1] = read_data[i];
	        }

            name = Encoding.ASCII.GetString(name_data);
            name = name.TrimEnd('\0');

		    return(true);
        }

        public static bool GetManufacturerNameSybedor(string printer, out string name)
        {
	        // Same retry pattern as GetManufacturerNameSanei, with PRINTER_INFO_GET and 128-byte
	        // buffers. Any reply of at least two bytes is accepted, whatever its first byte.
	        int read_len=0;
	        int error, i;
	        bool bRes;
	        bool bReady = true;
	        byte[] read_data = new byte[128];
	        byte[] name_data = new byte[128];

	        name = "";

            for(i=0; i<USB_READ_COUNT & bReady; i++)
            {
                //--------------------------------------------------------------------------
                //  プリンタードライバーがオフラインの場合は何もせずfalseを返す
                //--------------------------------------------------------------------------
                bRes = SelectData.CheckPrinterOnline(printer);
                if (bRes == false)
                {
                    return (false);
                }

                bRes = SelectData.SendBytesToPrinter(printer, PRINTER_INFO_GET, PRINTER_INFO_GET.Length );
		        if( bRes == false )
		        {
			        return(false);
		        }

		        error=0;
		        while( error < USB_READ_COUNT & bReady )
		        {
                    //--------------------------------------------------------------------------
                    //  プリンタードライバーがオフラインの場合は何もせずfalseを返す
                    //--------------------------------------------------------------------------
                    bRes = SelectData.CheckPrinterOnline(printer);
                    if (bRes == false)
                    {
                        return (false);
                    }

			        DelayData.Delay(USB_READ_DELAY );
			        bRes = SelectData.ReadRawData( printer, read_data, ref read_len );
			        if( bRes && read_len > 0 && read_len > 1 )
			        {
				        bReady = false;
				        break;
			        }
			        error++;
		        }
	        }
	        if( bReady )
	        {
		        return(false);
	        }
	        for( i=0; i < name_data.Length; i++ )
	        {
		        name_data[i] = 0x00;
	        }
	        // The name starts at byte 0 and stops at the first NUL or space. Example: "ABC 1.0"
	        // gives "ABC".
	        for( i=0; i < read_data.Length; i++ )
	        {
		        if(read_data[i] == 0x00 || read_data[i] == 0x20)
		        {
			        break;
		        }
		        name_data[i] = read_data[i];
	        }

            name = Encoding.ASCII.GetString(name_data);
            name = name.TrimEnd('\0');

		    return(true);
        }

        public static bool GetStatus(string printer, out byte status)
        {
            // Writes ESC 0x76 and returns the first reply byte in status. A failed send waits 1000
            // delay units before the next round. After a successful send up to 20 reads are made,
            // and if none returns data the send repeats, up to 20 rounds.
            int read_len = 0;
            int error, retry;
            bool bRes = false, bReady = true;
            byte[] read_data = new byte[1];
            byte[] write_data = { (byte)Define.CommandCode.CTRL_ESC, 0x76 };

            status = 0;

            for (retry = 0; retry < USB_READ_COUNT & bReady; retry++)
            {
                bRes = SelectData.SendBytesToPrinter(printer, write_data, write_data.Length);
                if (bRes)
                {
                    for (error = 0; error < USB_READ_COUNT & bReady; error++)
                    {
                        DelayData.Delay(USB_READ_DELAY);
                        bRes = SelectData.ReadRawData(printer, read_data, ref read_len);
                        if (bRes && read_len > 0)
                        {
                            bReady = false;
                            break;
                        }
                    }
                }
                else
                {
                    DelayData.Delay(1000);
                }
            }

            // status is set only when a byte arrived. Otherwise it stays 0, and the result is
            // whatever the last send or read returned.
            if (bRes && read_len > 0)
            {
                status = read_data[0];
                bRes = true;
            }

            return (bRes);
        }

        public static bool CheckPrinterJob(string szPrinterName)
        {
            // Returns true only when the printer opens, EnumJobs succeeds and cJobs is zero. A
            // failed open or call gives false, the same as a queue that holds jobs.
            UInt32 cbNeeded=0;
            UInt32 cJobs=0;

            IntPtr hPrinter = new IntPtr(0);

            Boolean bData = false;

            DllWrapper.PRINTER_DEFAULTS printer_defaults;

            printer_defaults.pDatatype = (IntPtr)0;
            printer_defaults.pDevMode = (IntPtr)0;
            printer_defaults.DesiredAccess = 0x000F000C;    // PRINTER_ALL_ACCESS

            if (DllWrapper.OpenPrinter(szPrinterName.Normalize(), out hPrinter, ref printer_defaults))
            {
                // Level 1 with no buffer and a request for up to 0xffffffff jobs from index 0.
                // Only the cJobs count is used.
                bData = DllWrapper.EnumJobs(hPrinter, 0, 0xffffffff, 1, (IntPtr)0, 0, out cbNeeded, out cJobs);

                if (bData)
                {
                    if (cJobs == 0)
                    {
                        bData = true;
                    }
                    else
                    {
                        bData = false;
                    }
                }
                DllWrapper.ClosePrinter(hPrinter);
            }
            if (bData == false)
            {
                Marshal.GetLastWin32Error();
            }

            return bData;
        }

        public static bool SendStandaloneModeMacroToPrinter(string szPrinterName, int sel, string display, string init,
            byte[] native, int native_size)
        {
	        // Stores the rendered form and the native command bytes in a printer macro slot in one
	        // stream, then sends it. sel 1, 2 and 3 map to slot bytes 0x00, 0x01 and 0x03. Any
	        // other sel returns false before anything is drawn or sent.
	        int cmd_count;
	        int image_width, image_height;
	        int bitmap_size;
	        int dots_data_num;
	        int line, i;
	        int fixed_dots_num;
	        int sel_no, define_no;
	        byte[] data = new byte[6];
	        byte[] hData;
	        byte[] header_data;
	        byte[] g_bitmap;
	        byte[] macro_data = new byte[3072];
            // Zero-based model index, as in the _select helpers. Only SK2 and SK3 get the display
            // text and the GS 'C' block below.
            int printer = (int)GlobalData.HeaderInfo.Printer - 1;

            System.Text.Encoding shiftJisEncoding = System.Text.Encoding.GetEncoding("shift_jis");

	        switch(sel)
	        {
	        case 1:		sel_no = 0x00;	break;
  	        case 2:		sel_no = 0x01;	break;
  	        case 3:		sel_no = 0x03;	break;
            default:    return(false);
	        }

            byte[] displayData = shiftJisEncoding.GetBytes(display);

            // 帳票描画処理実施
            ViewData.PlotData(1);

            Bitmap bitmap = GlobalData.EditInfo.print_bitmap;
	        image_width = bitmap.Width;
	        image_height = bitmap.Height;

	        bitmap_size = image_width / 8;
	        if((image_width % 8)!=0)
        	{
		        bitmap_size++;
	        }

            line = image_height / 24;
	        if(( image_height % 24) != 0 )
	        {
		        line ++;
	        }

	        // Same sizing as MakeImageToData: whole bytes per row, height rounded up to 24-row
	        // bands, plus a 0x0800 margin.
	        dots_data_num = bitmap_size * (line * 24);
            g_bitmap = new byte[dots_data_num];
	        header_data = new byte[dots_data_num + 0x0800];

            ViewData.GetBitmap(bitmap, bitmap_size, ref g_bitmap);

            // マクロ印刷
            dots_data_num = 0;
            header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_ESC;      // 0x1b
            header_data[dots_data_num++] = (byte)'@';                              // 0x40
            header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_FS;       // 0x1c
            header_data[dots_data_num++] = (byte)'Q';                              // 0x51
            header_data[dots_data_num++] = (byte)sel_no;

            // Here the raster is always inverted and sent, whether image_print is checked or not.
            for (i = 0; i < g_bitmap.Length; i++)
            {
                g_bitmap[i] ^= 0xff;
            }
            Compress.SetPrintWidth((int)GlobalData.HeaderInfo.PageWidth / 8);

            if (GlobalData.EditInfo.compress_print == (byte)Define.CheckBoxState.Checked)
            {
                Compress.CompressBitmap(bitmap.Width, bitmap.Height, bitmap_size, g_bitmap, ref header_data, ref dots_data_num);
            }
            else
            {
                Compress.NormalBitmap(bitmap.Width, bitmap.Height, bitmap_size, g_bitmap, ref header_data, ref dots_data_num);
            }
            header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_FS;       // 0x1c
            header_data[dots_data_num++] = (byte)'R';                              // 0x52
            header_data[dots_data_num++] = (byte)sel_no;

            // ネイティブ印刷
            cmd_count = 0;
            macro_data[cmd_count++] = (byte)Define.CommandCode.CTRL_FS;      // 0x1c
            macro_data[cmd_count++] = (byte)'O';                             // 0x4F
            macro_data[cmd_count++] = (byte)sel_no;
            for (i = 0; i < native_size; i++)
            {
                macro_data[cmd_count++] = native[i];
            }
            macro_data[cmd_count++] = (byte)Define.CommandCode.CTRL_FS;      // 0x1c
            macro_data[cmd_count++] = (byte)'P';                             // 0x50
            macro_data[cmd_count++] = (byte)sel_no;

            header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_FS;  // 0x1C
            header_data[dots_data_num++] = (byte)':';                         // ':'
            header_data[dots_data_num++] = (byte)sel;                         // マクロ選択

            // SK2 and SK3 follow the selection byte with 0x01 and the Shift-JIS display bytes,
            // whose count varies with the text. Other models send 0x03 0x01 instead.
            if ((printer == (int)Define.PRINTER_TYPE.SK2) || (printer == (int)Define.PRINTER_TYPE.SK3) )
            {
                header_data[dots_data_num++] = 0x01;  // 0x01
                for (i = 0; i < displayData.Length; i++)
                {
                    header_data[dots_data_num++] = displayData[i];
                }
            }
            else
            {
                header_data[dots_data_num++] = 0x03;  // 0x03
                header_data[dots_data_num++] = 0x01;  // 0x01
            }
            header_data[dots_data_num++] = 0x02;  // 0x02

            //--------------------------------------------------------------------------
            // マクロ追加印刷
            //--------------------------------------------------------------------------
            fixed_dots_num = cmd_count;
            if( (printer == (int)Define.PRINTER_TYPE.SK2	) || (printer == (int)Define.PRINTER_TYPE.SK3))
            {
        	    fixed_dots_num += 0x0a;
            }

	        header_data[dots_data_num++] = (byte)(fixed_dots_num & 0xff);  // 可変長データのバイト数
	        header_data[dots_data_num++] = (byte)((fixed_dots_num >> 8) & 0xff);

            //--------------------------------------------------------------------------
            // バーコードデータのパディング
            //--------------------------------------------------------------------------
            if (init != "")
            {
                hData = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(init);
            }
            else
            {
                hData = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes("1");
            }
            // define_no is the number of leading '0' bytes that pad init to six bytes: "123" is
            // sent as "000123", and an empty init counts as "1", giving "000001". Input longer
            // than six bytes makes define_no negative, and then its last six bytes are sent:
            // "12345678" becomes "345678".
            define_no = data.Length - hData.Length;

            if ((printer == (int)Define.PRINTER_TYPE.SK2) || (printer == (int)Define.PRINTER_TYPE.SK3))
            {
                header_data[dots_data_num++] = (byte)Define.CommandCode.CTRL_GS;  // ＜GS＞
                header_data[dots_data_num++] = (byte)'C';                        // 'C'
                header_data[dots_data_num++] = (byte)'3';                        // '3'
                header_data[dots_data_num++] = 0x03;                             // 0x03

                for (i = 0; i < data.Length; i++)
                {
                    if (i < define_no)
                    {
                        header_data[dots_data_num++] = (byte)'0';                // '0'
                    }
                    else
                    {
                        header_data[dots_data_num++] = hData[i - define_no];
                    }
                }
            }
            // The macro bytes end the stream, followed by one NUL.
            for (i = 0; i < cmd_count; i++)
            {
                header_data[dots_data_num++] = macro_data[i];
            }
            header_data[dots_data_num++] = 0x00;  // NUL
            
            // The result is that of the send.
            return SelectData.SendBytesToPrinter(szPrinterName, header_data, dots_data_num);
        }

        //--------------------------------------------------------------------------
        // プリンタードライバのチェック
        //--------------------------------------------------------------------------
        public static bool PrinterCheck( )
        {
            // Checks GlobalData.UsePrinterName in this order: name length, model code, paper
            // model, port name, then, for USB ports only, online state and the reported name. Each
            // failure shows a Japanese or English message by SelectLang and returns false at once.
            string portName;
            string portPrefix;
            string manufacturerName;
            bool res;

            if( GlobalData.UsePrinterName.Length < 10 )
            {
                if (GlobalData.SelectLang == "ja-JP")
                {
                    MessageBox.Show("このプリンタドライバは、サポート外です。", "ERROR",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("This printer driver is not supported.", "ERROR",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }

            // The model code is the three characters at positions 6 to 8 of the driver name; the
            // length test above guarantees they exist. Example: "xxxxxxSK2yyy" gives "SK2".
            string modelCode = GlobalData.UsePrinterName.Substring(6, 3);

            // An error is shown when the driver code is in this group and the paper setting is a
            // model of the other group (SM1, BLM, SM2, SM3): this group's papers are of both the
            // SYBEDOR and the SANEI family. The group below refuses a paper that is not SANEI.
            if( modelCode == "SK1" || modelCode == "SK4" || modelCode == "BL2" || modelCode == "SD3" || modelCode == "SM4" || modelCode == "SK5" )
            {
                int paper = (int)GlobalData.HeaderInfo.Printer - 1;
                if( paper == (int)Define.PRINTER_TYPE.SM1 || paper == (int)Define.PRINTER_TYPE.BLM ||
                    paper == (int)Define.PRINTER_TYPE.SM2 || paper == (int)Define.PRINTER_TYPE.SB3 )
                {
                    if (GlobalData.SelectLang == "ja-JP")
                    {
                        MessageBox.Show("用紙設定のプリンタ名と違います。", "ERROR",
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MessageBox.Show("It is different from the printer name " + "in the Paper Setting.", "ERROR",
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }
            }
            else if( modelCode == "SM1" || modelCode == "BLM" || modelCode == "SM2" || modelCode == "SM3" )
            {
                if( !isSANEI() )
                {
                    if (GlobalData.SelectLang == "ja-JP")
                    {
                        MessageBox.Show("用紙設定のプリンタ名と違います。", "ERROR",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MessageBox.Show("It is different from the printer name " + "in the Paper Setting.", "ERROR",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }
            }
            else
            {
                // The comparisons are exact and case-sensitive, so a code in any other form lands
                // here.
                if (GlobalData.SelectLang == "ja-JP")
                {
                    MessageBox.Show("このプリンタドライバは、サポート外です。", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("This printer driver is not supported.", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }

            portName = GetPortName(GlobalData.UsePrinterName);
	        // The port name must have at least four characters; only its first three are used
	        // below.
	        if( portName == null || portName.Length<4 )
	        {
                if (GlobalData.SelectLang == "ja-JP")
                {
                    MessageBox.Show("プリンタのポート名が異常です。", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("The printer port name is incorrect.", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
	        }

            portPrefix = portName.Substring(0, 3);
            // Only USB ports get the online and identity checks. COM, LPT and names starting with
            // a digit pass without any query, and any other prefix is refused.
            if (portPrefix == "USB")
            {
                //--------------------------------------------------------------------------
                //  プリンタードライバーがオフラインの場合は何もせずfalseを返す
                //--------------------------------------------------------------------------
                res = SelectData.CheckPrinterOnline(GlobalData.UsePrinterName);
                if (res == false)
                {
                    if (GlobalData.SelectLang == "ja-JP")
                    {
                        MessageBox.Show("プリンタがオフラインです。", "ERROR",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MessageBox.Show("The printer is offline.", "ERROR",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }

                // The reported name must match exactly after trailing NULs are trimmed. The
                // isSANEI path accepts one string; the other path accepts either of two.
                if (isSANEI())
                {
                    res = GetManufacturerNameSanei(GlobalData.UsePrinterName, out manufacturerName);
                    if ( res )
                    {
                        if (manufacturerName != "SANEI")
                        {
                            if (GlobalData.SelectLang == "ja-JP")
                            {
                                MessageBox.Show("このプリンタドライバは、サポート外です。", "ERROR",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            else
                            {
                                MessageBox.Show("This printer driver is not supported.", "ERROR",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            return false;
                        }
                    }
                    else
                    {
                        if (GlobalData.SelectLang == "ja-JP")
                        {
                            MessageBox.Show("プリンタ情報の取得に失敗しました。", "ERROR",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            MessageBox.Show("Failed to get the printer information.", "ERROR",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                }
                else
                {
                    res = GetManufacturerNameSybedor(GlobalData.UsePrinterName, out manufacturerName);
                    if ( res )
                    {
                        if (manufacturerName != "SANEI" && manufacturerName != "SYBEDOR")
                        {
                            if (GlobalData.SelectLang == "ja-JP")
                            {
                                MessageBox.Show("このプリンタドライバは、サポート外です。", "ERROR",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            else
                            {
                                MessageBox.Show("This printer driver is not supported.", "ERROR",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            return false;
                        }
                    }
                    else
                    {
                        if (GlobalData.SelectLang == "ja-JP")
                        {
                            MessageBox.Show("プリンタ情報の取得に失敗しました。", "ERROR",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            MessageBox.Show("Failed to get the printer information.", "ERROR",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                }
            }
            else if (portPrefix == "COM" || portPrefix == "LPT" || (portName.Substring(0, 1).All(Char.IsDigit)))
            {
            }
            else
            {
                if (GlobalData.SelectLang == "ja-JP")
                {
                    MessageBox.Show("プリンタのポート名が異常です。", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("The printer port name is incorrect.", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
            return true;

        }
    }
}
