/*
 * Declares the Windows spooler entry points and the three native structures passed to them. A
 * print job follows the spooler's fixed order: OpenPrinter, StartDocPrinter, StartPagePrinter,
 * WritePrinter, EndPagePrinter, EndDocPrinter, ClosePrinter, and every later step uses the handle
 * that OpenPrinter returned. Every import sets SetLastError, so after a false return
 * Marshal.GetLastWin32Error gives the cause. ExactSpelling makes the A-suffixed EntryPoint names
 * resolve exactly as written, without the marshaller trying other suffixes.
 */
using System;
using System.Runtime.InteropServices;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// winspool.drv (Windows print spooler) declarations used by PrintData and SelectData.
    /// ANSI entry points. On Linux/Mono the library is resolved to libwinspool.drv.so
    /// (stubs/winspool/winspool.c).
    /// </summary>
    public static class DllWrapper
    {
        //--------------------------------------------------------------------------
        // 構造体
        //--------------------------------------------------------------------------

        /// <summary>
        /// DOC_INFO_1A. A class, so StartDocPrinter receives a pointer to it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            /// <summary>
            /// Name the job shows in the print queue.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            /// <summary>
            /// Null sends the job to the printer's port; a file path sends the output into that
            /// file instead.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            /// <summary>
            /// Datatype of the job's data; "RAW" passes the written bytes to the printer without
            /// driver rendering.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        /// <summary>
        /// PRINTER_DEFAULTSA. Passed by ref to OpenPrinter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PRINTER_DEFAULTS
        {
            /// <summary>
            /// IntPtr.Zero keeps the printer's default datatype.
            /// </summary>
            public IntPtr pDatatype;
            /// <summary>
            /// IntPtr.Zero keeps the printer's default DEVMODE.
            /// </summary>
            public IntPtr pDevMode;
            /// <summary>
            /// Access mask for the handle, such as PRINTER_ACCESS_USE for printing and reading
            /// status.
            /// </summary>
            public int    DesiredAccess;
        }

        /// <summary>
        /// PRINTER_INFO_2A (GetPrinter level 2). Copied out of the GetPrinter buffer with
        /// Marshal.PtrToStructure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct PRINTER_INFO_2
        {
            /// <summary>
            /// Field order and types must match the native PRINTER_INFO_2A layout exactly: with
            /// sequential layout, moving or dropping a field shifts every later offset and corrupts
            /// what PtrToStructure reads. The string fields become managed copies, so they stay
            /// valid after the buffer is freed.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)] public string pServerName;
            [MarshalAs(UnmanagedType.LPStr)] public string pPrinterName;
            [MarshalAs(UnmanagedType.LPStr)] public string pShareName;
            [MarshalAs(UnmanagedType.LPStr)] public string pPortName;
            [MarshalAs(UnmanagedType.LPStr)] public string pDriverName;
            [MarshalAs(UnmanagedType.LPStr)] public string pComment;
            [MarshalAs(UnmanagedType.LPStr)] public string pLocation;
            /// <summary>
            /// Kept as a raw pointer into the GetPrinter buffer, so it is only usable while that
            /// buffer is still allocated.
            /// </summary>
            public IntPtr pDevMode;
            [MarshalAs(UnmanagedType.LPStr)] public string pSepFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pPrintProcessor;
            [MarshalAs(UnmanagedType.LPStr)] public string pDatatype;
            [MarshalAs(UnmanagedType.LPStr)] public string pParameters;
            /// <summary>
            /// Raw pointer as well, with the same lifetime as the buffer.
            /// </summary>
            public IntPtr pSecurityDescriptor;
            /// <summary>
            /// Bit flags made of PRINTER_ATTRIBUTE_* values.
            /// </summary>
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            /// <summary>
            /// Bit flags made of PRINTER_STATUS_* values; zero means the spooler reports no status
            /// condition.
            /// </summary>
            public uint Status;
            /// <summary>
            /// Number of jobs currently queued on this printer.
            /// </summary>
            public uint cJobs;
            public uint AveragePPM;
        }

        //--------------------------------------------------------------------------
        // プリンタのオープン／クローズ
        //--------------------------------------------------------------------------
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, ref PRINTER_DEFAULTS pd);

        /// <summary>
        /// Releases the handle that OpenPrinter returned. It must be called for every handle that
        /// was opened, including when a later step failed, or the handle stays allocated.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        //--------------------------------------------------------------------------
        // ジョブ／ページ
        //--------------------------------------------------------------------------
        // StartDocPrinterA returns the job id; any non-zero id reads as true.
        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFOA di);

        /// <summary>
        /// Closes the job started by StartDocPrinter; it belongs after the last EndPagePrinter.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        /// <summary>
        /// Opens a page inside a started document; WritePrinter calls go between this and
        /// EndPagePrinter.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        /// <summary>
        /// Closes the page opened by StartPagePrinter.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        //--------------------------------------------------------------------------
        // データ送受信
        //--------------------------------------------------------------------------
        [DllImport("winspool.drv", EntryPoint = "WritePrinter", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// Reads data the printer sends back over a bidirectional port. pNoBytesRead tells how much
        /// of pBuf was filled, and [Out] copies those bytes back into the managed array.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "ReadPrinter", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool ReadPrinter(IntPtr hPrinter, [Out] byte[] pBuf, int cbBuf, out int pNoBytesRead);

        //--------------------------------------------------------------------------
        // プリンタ情報／ジョブ一覧
        //--------------------------------------------------------------------------
        [DllImport("winspool.drv", EntryPoint = "GetPrinterA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool GetPrinter(IntPtr hPrinter, int dwLevel, IntPtr pPrinter, int cbBuf, out int pcbNeeded);

        /// <summary>
        /// The spooler fills pJob only when cbBuf is large enough; otherwise the call fails and
        /// pcbNeeded reports the size required, so the buffer is sized with a first call.
        /// pcReturned gives how many job entries of the given Level were written, starting at
        /// FirstJob.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "EnumJobsA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern bool EnumJobs(IntPtr hPrinter, uint FirstJob, uint NoJobs, uint Level, IntPtr pJob, uint cbBuf, out uint pcbNeeded, out uint pcReturned);
    }
}
