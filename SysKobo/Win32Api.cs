using System;
using System.Runtime.InteropServices;

namespace SysKobo
{
    /// <summary>
    /// Win32 API の宣言
    /// </summary>
    public static class Win32Api
    {
        /// <summary>
        /// Index of the window style for SetWindowLong; the new value replaces the whole style, so
        /// callers build it from the old style rather than a single bit.
        /// </summary>
        public const int GWL_STYLE = -16;
        /// <summary>
        /// Option values for UrlMkSetSessionOption: 38 takes an INTERNET_PROXY_INFO, while 43 and
        /// 44 take a string.
        /// </summary>
        public const int INTERNET_OPTION_PROXY = 38;
        public const int INTERNET_OPTION_PROXY_USERNAME = 43;
        public const int INTERNET_OPTION_PROXY_PASSWORD = 44;

        public enum InternetOpenType
        {
            /// <summary>
            /// Only the named-proxy type is declared, so lpszProxy must be filled in whenever this
            /// is used.
            /// </summary>
            PROXY = 3,
        }

        /// <summary>
        /// Ansi matches the Ansi UrlMkSetSessionOption overloads, so both strings are marshalled as
        /// single-byte char pointers after a 32-bit access type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct INTERNET_PROXY_INFO
        {
            public InternetOpenType dwAccessType;
            public string lpszProxy;
            public string lpszProxyBypass;
        }

        [DllImport("user32.dll", EntryPoint = "IsWindow")]
        static extern bool IsWindowApi(IntPtr hWnd);

        /// <summary>
        /// ウィンドウがあるか（user32 の無い Mono では、このプロセスのウィンドウかどうか）
        /// </summary>
        public static bool IsWindow(IntPtr hWnd)
        {
            // On Windows this is the real IsWindow, true for a window of any process; the catch
            // runs only where user32 cannot be loaded.
            try
            {
                return IsWindowApi(hWnd);
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
                // Control.FromHandle knows only controls created in this process, so a window of
                // another process gives false here.
                return System.Windows.Forms.Control.FromHandle(hWnd) != null;
            }
        }

        /// <summary>
        /// A null class or title matches any window; the first match or zero is returned.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// ウィンドウをアクティブにする（bForeground: 前面に出す）
        /// </summary>
        public static IntPtr SetActiveWindow(IntPtr hWnd, bool bForeground)
        {
            // The window is brought to the foreground first, because SetActiveWindow only
            // activates a window attached to the calling thread's message queue.
            if (bForeground)
                SetForegroundWindow(hWnd);
            // Returns the previously active window, or zero on failure.
            return SetActiveWindow(hWnd);
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        public static extern uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        /// <summary>
        /// bRepaint is a Win32 BOOL: any nonzero value repaints after the move.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, int bRepaint);

        /// <summary>
        /// Queues the message and returns without waiting for the window to handle it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// dwBufferLength is the byte length of the string, and dwReserved must be 0.
        /// </summary>
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        public static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);

        /// <summary>
        /// For INTERNET_OPTION_PROXY; dwBufferLength is the marshalled size of the struct.
        /// </summary>
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        public static extern int UrlMkSetSessionOption(int dwOption, ref INTERNET_PROXY_INFO pBuffer, int dwBufferLength, int dwReserved);

        /// <summary>
        /// A handle obtained here must be released with ClosePrinter; pDefault zero opens with
        /// default access.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        /// <summary>
        /// At level 2 the buffer holds a PRINTER_INFO_2 followed by the strings it points to, so
        /// pcbNeeded exceeds the struct size; a call with cbBuf 0 fails and reports that size.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetPrinter(IntPtr hPrinter, int dwLevel, IntPtr pPrinter, int cbBuf, out int pcbNeeded);

        [DllImport("winspool.drv", SetLastError = true)]
        public static extern bool ClosePrinter(IntPtr hPrinter);
    }

    /// <summary>
    /// プリンタ情報（Win32 PRINTER_INFO_2）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PRINTER_INFO_2
    {
        /// <summary>
        /// Field order and sizes must match the Win32 PRINTER_INFO_2, and CharSet.Auto matches
        /// GetPrinter's, so strings are read in the width GetPrinter wrote them.
        /// </summary>
        public string pServerName;
        public string pPrinterName;
        public string pShareName;
        public string pPortName;
        public string pDriverName;
        public string pComment;
        public string pLocation;
        /// <summary>
        /// Points into the buffer given to GetPrinter and is valid only while that buffer lives.
        /// </summary>
        public IntPtr pDevMode;
        public string pSepFile;
        public string pPrintProcessor;
        public string pDatatype;
        public string pParameters;
        public IntPtr pSecurityDescriptor;
        /// <summary>
        /// Bits of PRINTER_ATTRIBUTE.
        /// </summary>
        public uint Attributes;
        public uint Priority;
        public uint DefaultPriority;
        public uint StartTime;
        public uint UntilTime;
        /// <summary>
        /// Bits of PRINTER_STATUS; several can be set at once.
        /// </summary>
        public uint Status;
        public uint cJobs;
        public uint AveragePPM;
    }

    /// <summary>
    /// プリンタ情報（WMI Win32_Printer）
    /// </summary>
    public struct PRINT_INFO
    {
        /// <summary>
        /// All fields but ipAddress carry the names of Win32_Printer properties.
        /// </summary>
        public string Name;
        public string Caption;
        public string CreationClassName;
        public string DeviceID;
        public string DriverName;
        public string SystemName;
        public string SystemCreationClassName;
        public string Status;
        public string PortName;
        public string ipAddress;
    }

    [Flags]
    public enum PRINTER_STATUS : uint
    {
        /// <summary>
        /// READY is zero, not a bit: HasFlag(PRINTER_STATUS_READY) is true for every value, so test
        /// Status == 0 instead.
        /// </summary>
        PRINTER_STATUS_READY = 0x00000000,
        PRINTER_STATUS_PAUSED = 0x00000001,
        PRINTER_STATUS_ERROR = 0x00000002,
        PRINTER_STATUS_PENDING_DELETION = 0x00000004,
        PRINTER_STATUS_PAPER_JAM = 0x00000008,
        PRINTER_STATUS_PAPER_OUT = 0x00000010,
        PRINTER_STATUS_MANUAL_FEED = 0x00000020,
        PRINTER_STATUS_PAPER_PROBLEM = 0x00000040,
        /// <summary>
        /// Example: a Status of 0x88 is OFFLINE (0x80) together with PAPER_JAM (0x08).
        /// </summary>
        PRINTER_STATUS_OFFLINE = 0x00000080,
        PRINTER_STATUS_IO_ACTIVE = 0x00000100,
        PRINTER_STATUS_BUSY = 0x00000200,
        PRINTER_STATUS_PRINTING = 0x00000400,
        PRINTER_STATUS_OUTPUT_BIN_FULL = 0x00000800,
        PRINTER_STATUS_NOT_AVAILABLE = 0x00001000,
        PRINTER_STATUS_WAITING = 0x00002000,
        PRINTER_STATUS_PROCESSING = 0x00004000,
        PRINTER_STATUS_INITIALIZING = 0x00008000,
        PRINTER_STATUS_WARMING_UP = 0x00010000,
        PRINTER_STATUS_TONER_LOW = 0x00020000,
        PRINTER_STATUS_NO_TONER = 0x00040000,
        PRINTER_STATUS_PAGE_PUNT = 0x00080000,
        PRINTER_STATUS_USER_INTERVENTION = 0x00100000,
        PRINTER_STATUS_OUT_OF_MEMORY = 0x00200000,
        PRINTER_STATUS_DOOR_OPEN = 0x00400000,
        PRINTER_STATUS_SERVER_UNKNOWN = 0x00800000,
        PRINTER_STATUS_POWER_SAVE = 0x01000000,
    }

    [Flags]
    public enum PRINTER_ATTRIBUTE : uint
    {
        /// <summary>
        /// NONE is zero, so HasFlag(PRINTER_ATTRIBUTE_NONE) is always true; compare with 0 instead.
        /// </summary>
        PRINTER_ATTRIBUTE_NONE = 0x00000000,
        PRINTER_ATTRIBUTE_QUEUED = 0x00000001,
        PRINTER_ATTRIBUTE_DIRECT = 0x00000002,
        PRINTER_ATTRIBUTE_DEFAULT = 0x00000004,
        PRINTER_ATTRIBUTE_SHARED = 0x00000008,
        PRINTER_ATTRIBUTE_NETWORK = 0x00000010,
        PRINTER_ATTRIBUTE_HIDDEN = 0x00000020,
        PRINTER_ATTRIBUTE_LOCAL = 0x00000040,
        PRINTER_ATTRIBUTE_ENABLE_DEVQ = 0x00000080,
        PRINTER_ATTRIBUTE_KEEPPRINTEDJOBS = 0x00000100,
        PRINTER_ATTRIBUTE_DO_COMPLETE_FIRST = 0x00000200,
        PRINTER_ATTRIBUTE_WORK_OFFLINE = 0x00000400,
        PRINTER_ATTRIBUTE_ENABLE_BIDI = 0x00000800,
        PRINTER_ATTRIBUTE_RAW_ONLY = 0x00001000,
        PRINTER_ATTRIBUTE_PUBLISHED = 0x00002000,
    }
}
