using System;
using System.Runtime.InteropServices;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// Printer access used by PrintData: online check, raw send and raw read.
    /// </summary>
    public static class SelectData
    {
        /// <summary>
        /// Returns false when the printer cannot be opened or queried, or when it is set to work
        /// offline (PRINTER_ATTRIBUTE_WORK_OFFLINE in PRINTER_INFO_2.Attributes).
        /// </summary>
        public static bool CheckPrinterOnline(string name)
        {
            DllWrapper.PRINTER_INFO_2 info;

            try
            {
                info = PrintData.GetPrinterInfo(name);
            }
            catch
            {
                return (false);
            }

            if ((info.Attributes & PrintData.PRINTER_ATTRIBUTE_WORK_OFFLINE) != 0)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Sends count bytes as one RAW job (see PrintData.SendBytesToPrinter).
        /// </summary>
        public static bool SendBytesToPrinter(string name, byte[] bytes, int count)
        {
            return PrintData.SendBytesToPrinter(name, bytes, count);
        }

        /// <summary>
        /// Reads the printer's reply into buffer with a new handle. len is the number of bytes
        /// read, 0 when nothing was read or the printer cannot be opened.
        /// </summary>
        public static bool ReadRawData(string name, byte[] buffer, ref int len)
        {
            IntPtr hPrinter;
            int dwRead = 0;
            bool bSuccess = false;
            DllWrapper.PRINTER_DEFAULTS printer_defaults;

            printer_defaults.pDatatype = (IntPtr)0;
            printer_defaults.pDevMode  = (IntPtr)0;
            printer_defaults.DesiredAccess = 0x00000008;    // PRINTER_ACCESS_USE

            len = 0;

            if (DllWrapper.OpenPrinter(name.Normalize(), out hPrinter, ref printer_defaults))
            {
                bSuccess = DllWrapper.ReadPrinter(hPrinter, buffer, buffer.Length, out dwRead);
                if (bSuccess)
                {
                    len = dwRead;
                }
                DllWrapper.ClosePrinter(hPrinter);
            }
            return bSuccess;
        }
    }
}
