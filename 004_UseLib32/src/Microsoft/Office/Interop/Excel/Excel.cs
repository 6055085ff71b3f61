/*
 * Declares the Excel COM interfaces this program calls, each with only a few members. The runtime
 * matches each one to the Excel object of the same GUID. Calls go out by DispId, so each DispId
 * must equal Excel's for that member. Workbooks gives the count, indexed access, Open and Close.
 * _Workbook gives the active sheet, _Worksheet gives cell ranges and sheet protection, and Range
 * gives selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [CompilerGenerated]
    [Guid("00020846-0000-0000-C000-000000000046")]
    [DefaultMember("_Default")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public partial interface Range : System.Collections.IEnumerable
    {
        /// <summary>
        /// Range is an IDispatch-only interface, so this call goes through IDispatch::Invoke with
        /// DispId 235, and the VARIANT result comes back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [DispId(235)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Select();
    }

    /// <summary>
    /// No InterfaceType is given, so this interface uses the default dual binding. It is
    /// enumerable, so a foreach over it yields the open workbooks.
    /// </summary>
    [TypeIdentifier]
    [CompilerGenerated]
    [Guid("000208DB-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Workbooks : System.Collections.IEnumerable
    {
        /// <summary>
        /// LCIDConversion(0) makes the runtime pass the locale ID as the first unmanaged argument,
        /// so the managed signature has no parameters.
        /// </summary>
        [DispId(277)]
        [LCIDConversion(0)]
        void Close();

        /// <summary>
        /// This is the number of open workbooks and is 0 when none are open. Callers check it
        /// before indexing.
        /// </summary>
        int Count
        {
            [DispId(118)]
            get;
        }

        /// <summary>
        /// This is the default member (DispId 0), and it takes a VARIANT index. Excel collections
        /// are 1-based, so this[1] is the first workbook, and an index of 0 is out of range.
        /// </summary>
        [IndexerName("_Default")]
        Workbook this[[In] [MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// LCIDConversion(15) appends the locale ID after the 15 managed parameters. Optional
        /// object arguments that C# callers leave out are sent as Type.Missing, and Excel then uses
        /// its own default for each one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [LCIDConversion(15)]
        [DispId(1923)]
        Microsoft.Office.Interop.Excel.Workbook Open([In] [MarshalAs(UnmanagedType.BStr)] string Filename, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object UpdateLinks, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Format, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Password, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Origin, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Delimiter, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Editable, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Notify, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Converter, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AddToMru, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Local, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
    }

    [TypeIdentifier]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    [CompilerGenerated]
    [ComImport]
    public partial interface _Workbook
    {
        /// <summary>
        /// ActiveSheet comes back as a plain IDispatch object, so callers cast it to _Worksheet
        /// before using the Range indexer or Protect.
        /// </summary>
        object ActiveSheet
        {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [DispId(307)]
            get;
        }
    }

    [TypeIdentifier]
    [ComImport]
    [Guid("000208D8-0000-0000-C000-000000000046")]
    [CompilerGenerated]
    public partial interface _Worksheet
    {
        /// <summary>
        /// Cell1 alone selects one address such as "A1". Cell1 "A1" with Cell2 "C3" selects the
        /// block between those two corners.
        /// </summary>
        [IndexerName("Range")]
        Microsoft.Office.Interop.Excel.Range this[[In] [MarshalAs(UnmanagedType.Struct)] object Cell1, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Cell2]
        {
            [DispId(197)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Every argument is optional, and each one left out keeps Excel's default for that
        /// protection setting.
        /// </summary>
        [DispId(2029)]
        void Protect([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Password, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object DrawingObjects, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Contents, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Scenarios, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object UserInterfaceOnly, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowFormattingCells, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowFormattingColumns, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowFormattingRows, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowInsertingColumns, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowInsertingRows, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowInsertingHyperlinks, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowDeletingColumns, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowDeletingRows, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowSorting, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowFiltering, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AllowUsingPivotTables);
    }
}
