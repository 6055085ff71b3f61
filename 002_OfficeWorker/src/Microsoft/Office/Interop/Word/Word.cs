/*
 * Declares embedded COM interop types for automating Word. Documents opens or adds a Document,
 * HeaderFooter exposes a Range, CanvasShapes and HeadersFooters are enumerable collections, and
 * Find runs searches. The event delegates pass the Document involved and report back to Word
 * through ref arguments.
 */
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    /// <summary>
    /// Cancel is marshaled in and out, so a value the handler assigns is copied back to Word, and
    /// the TypeIdentifier arguments give the type library scope and the full name used to match
    /// this delegate by type equivalence.
    /// </summary>
    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_DocumentBeforeCloseEventHandler")]
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler([In, MarshalAs(UnmanagedType.Interface)] Document Doc, [In, Out] ref bool Cancel);

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_DocumentBeforePrintEventHandler")]
    public delegate void ApplicationEvents4_DocumentBeforePrintEventHandler([MarshalAs(UnmanagedType.Interface), In] Document Doc, [Out, In] ref bool Cancel);

    /// <summary>
    /// Of the two ref flags, only Cancel is marked Out as well as In, so a handler's write to
    /// SaveAsUI is not marked for copying back.
    /// </summary>
    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_DocumentBeforeSaveEventHandler")]
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler([In, MarshalAs(UnmanagedType.Interface)] Document Doc, [In] ref bool SaveAsUI, [Out, In] ref bool Cancel);

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_DocumentChangeEventHandler")]
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_DocumentOpenEventHandler")]
    public delegate void ApplicationEvents4_DocumentOpenEventHandler([MarshalAs(UnmanagedType.Interface), In] Document Doc);

    [ComImport, TypeIdentifier, Guid("396F9073-F9FD-11D3-8EA0-0050049A1A01")]
    public interface CanvasShapes : IEnumerable
    {
        int Count { [DispId(2)] get; }

        /// <summary>
        /// DispId(0) makes this indexer the default member, and because Index is a VARIANT, any
        /// value the collection accepts can be passed without a fixed managed type.
        /// </summary>
        Shape this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
    }

    [ComImport, Guid("0002096C-0000-0000-C000-000000000046"), DefaultMember("Item"), TypeIdentifier]
    public interface Documents : IEnumerable
    {
        /// <summary>
        /// Every parameter is an optional ref VARIANT, C# lets callers drop both ref and the
        /// argument itself on COM calls, and an omitted argument is passed as Type.Missing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(14)]
        Document Add([MarshalAs(UnmanagedType.Struct), In, Optional] ref object Template, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object NewTemplate, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object DocumentType, [MarshalAs(UnmanagedType.Struct), Optional, In] ref object Visible);
        /// <summary>
        /// Only FileName is required, and the other fifteen ref VARIANTs are optional, so a caller
        /// sets just the ones it needs, such as ReadOnly or Visible, and leaves the rest as
        /// Type.Missing.
        /// </summary>
        [DispId(0x13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document Open([MarshalAs(UnmanagedType.Struct), In] ref object FileName, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object ReadOnly, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object AddToRecentFiles, [MarshalAs(UnmanagedType.Struct), Optional, In] ref object PasswordDocument, [MarshalAs(UnmanagedType.Struct), Optional, In] ref object PasswordTemplate, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object Revert, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object WritePasswordTemplate, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object Format, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object Encoding, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object Visible, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object OpenAndRepair, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object NoEncodingDialog, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
    }

    [ComImport, Guid("000209B0-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Find
    {
        string Text { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x16)] get; [DispId(0x16)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        Replacement Replacement { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x19)] get; }

        [DispId(0x1f)]
        void ClearFormatting();
        /// <summary>
        /// All fifteen parameters are optional ref VARIANTs, so a call can pass only the few it
        /// needs, such as FindText, ReplaceWith and Replace, with the rest left as Type.Missing,
        /// and the result comes back as a bool.
        /// </summary>
        [DispId(0x1bc)]
        bool Execute([Optional, In, MarshalAs(UnmanagedType.Struct)] ref object FindText, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object MatchCase, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object MatchWholeWord, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object MatchWildcards, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object MatchSoundsLike, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object MatchAllWordForms, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object Forward, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object Wrap, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReplaceWith, [MarshalAs(UnmanagedType.Struct), Optional, In] ref object Replace, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object MatchKashida, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object MatchDiacritics, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object MatchAlefHamza, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object MatchControl);
    }

    /// <summary>
    /// DefaultMember and DispId(0) both point at Range, so a late-bound read of the object itself
    /// yields its Range.
    /// </summary>
    [ComImport, Guid("00020985-0000-0000-C000-000000000046"), DefaultMember("Range"), TypeIdentifier]
    public interface HeaderFooter
    {
        Range Range { [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("00020984-0000-0000-C000-000000000046"), TypeIdentifier, DefaultMember("Item")]
    public interface HeadersFooters : IEnumerable
    {
        /// <summary>
        /// DispId(-4) is the standard dispatch ID for a COM enumerator, and the custom marshaler
        /// wraps the returned IEnumVARIANT as an IEnumerator, which lets foreach walk the headers
        /// or footers.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }
}
