/*
 * Declares embedded COM interop interfaces for automating Excel. The application object exposes
 * its workbook collection, the active printer, switches for alerts and visibility, and shutdown. A
 * workbook exposes activation, closing, save state and its sheets. A worksheet exposes selection,
 * pasting, printing and fixed-format export. Each member carries a dispatch identifier and
 * marshaling rules that describe how its call and its arguments cross into Excel.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier marks the interface for type equivalence with interfaces of the same GUID
    /// embedded elsewhere, and DefaultMember names the member that late-bound calls use when no
    /// member is given.
    /// </summary>
    [ComImport, DefaultMember("_Default"), TypeIdentifier, Guid("000208D5-0000-0000-C000-000000000046")]
    public interface _Application
    {
        Application Application { [DispId(148)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// LCIDConversion(0) makes the caller's locale ID the first unmanaged argument of both
        /// accessors, ahead of any value.
        /// </summary>
        string ActivePrinter { [LCIDConversion(0), DispId(0x132)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x132), LCIDConversion(0)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        Microsoft.Office.Core.CommandBars CommandBars { [DispId(0x59f)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// LCIDConversion(1) puts the locale ID after String, the first argument, and the result
        /// comes back as a VARIANT whose runtime type depends on the macro.
        /// </summary>
        [LCIDConversion(1), DispId(350)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ExecuteExcel4Macro([In, MarshalAs(UnmanagedType.BStr)] string String);
        Workbooks Workbooks { [DispId(0x23c)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        bool DisplayAlerts { [LCIDConversion(0), DispId(0x157)] get; [param: In][LCIDConversion(0), DispId(0x157)] set; }

        [DispId(302)]
        void Quit();
        bool UserControl { [DispId(0x4b8)] get; [param: In][DispId(0x4b8)] set; }

        bool Visible { [LCIDConversion(0), DispId(0x22e)] get; [LCIDConversion(0), DispId(0x22e)] [param: In] set; }

        int Hwnd { [DispId(0x79e)] get; }
    }

    public partial interface _Workbook
    {
        Application Application { [DispId(148)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x130), LCIDConversion(0)]
        void Activate();
        /// <summary>
        /// LCIDConversion(3) places the locale ID after all three optional VARIANTs, and an omitted
        /// argument is sent as Type.Missing.
        /// </summary>
        [LCIDConversion(3), DispId(0x115)]
        void Close([In, Optional, MarshalAs(UnmanagedType.Struct)] object SaveChanges, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Filename, [In, MarshalAs(UnmanagedType.Struct), Optional] object RouteWorkbook);
        string Name { [DispId(110)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        bool Saved { [LCIDConversion(0), DispId(0x12a)] get; [DispId(0x12a), LCIDConversion(0)] [param: In] set; }

        Sheets Worksheets { [DispId(0x1ee)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    public partial interface _Worksheet
    {
        [DispId(0x130), LCIDConversion(0)]
        void Activate();
        PageSetup PageSetup { [DispId(0x3e6)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [LCIDConversion(1), DispId(0xeb)]
        void Select([In, MarshalAs(UnmanagedType.Struct), Optional] object Replace);
        [LCIDConversion(1), DispId(0x11d)]
        void Unprotect([Optional, In, MarshalAs(UnmanagedType.Struct)] object Password);
        Shapes Shapes { [DispId(0x561)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0xd3), LCIDConversion(2)]
        void Paste([In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Link);

        /// <summary>
        /// All eight arguments are optional VARIANTs, and LCIDConversion(8) appends the locale ID
        /// after the eighth, PrToFileName.
        /// </summary>
        [DispId(0x6ec), LCIDConversion(8)]
        void PrintOut([Optional, In, MarshalAs(UnmanagedType.Struct)] object From, [In, Optional, MarshalAs(UnmanagedType.Struct)] object To, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Copies, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Preview, [MarshalAs(UnmanagedType.Struct), Optional, In] object ActivePrinter, [Optional, In, MarshalAs(UnmanagedType.Struct)] object PrintToFile, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Collate, [Optional, In, MarshalAs(UnmanagedType.Struct)] object PrToFileName);
        /// <summary>
        /// Only Type is typed and required, and because this member has no LCIDConversion, no
        /// locale ID is added to the eight optional VARIANTs.
        /// </summary>
        [DispId(0x9bd)]
        void ExportAsFixedFormat([In] XlFixedFormatType Type, [MarshalAs(UnmanagedType.Struct), In, Optional] object Filename, [MarshalAs(UnmanagedType.Struct), Optional, In] object Quality, [MarshalAs(UnmanagedType.Struct), Optional, In] object IncludeDocProperties, [MarshalAs(UnmanagedType.Struct), Optional, In] object IgnorePrintAreas, [MarshalAs(UnmanagedType.Struct), In, Optional] object From, [MarshalAs(UnmanagedType.Struct), Optional, In] object To, [In, MarshalAs(UnmanagedType.Struct), Optional] object OpenAfterPublish, [Optional, In, MarshalAs(UnmanagedType.Struct)] object FixedFormatExtClassPtr);
    }
}
