// Microsoft Word (Microsoft.Office.Interop.Word) の代わり。
// 002 の Word.cs が参照して宣言していない型と、DocRepList / MenuToOffice / OfficeWorker が呼ぶメンバー。
// new Application() は [CoClass] でメモリ上の ApplicationClass になる。
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("00020970-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application, ApplicationEvents4_Event
    {
    }

    [ComImport, Guid("00020970-0000-0000-C000-000000000046")]
    public interface _Application
    {
        Documents Documents { get; }

        bool Visible { get; set; }

        string ActivePrinter { get; set; }

        void Quit();
    }

    /// <summary>
    /// Application のイベント (OfficeWorker が購読するもの)
    /// </summary>
    public interface ApplicationEvents4_Event
    {
        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
    }

    [ComImport, Guid("0002096B-0000-0000-C000-000000000046")]
    public interface _Document
    {
        Application Application { get; }

        Sections Sections { get; }

        Window ActiveWindow { get; }

        bool Saved { get; set; }

        void Close([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);

        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, [Optional] ref object FixedFormatExtClassPtr);
    }

    public interface Document : _Document
    {
    }

    /// <summary>
    /// Only enumeration here; Word's Sections also has Count, First, Last and Item.
    /// </summary>
    public interface Sections : IEnumerable
    {
    }

    public interface Section
    {
        Range Range { get; }
    }

    /// <summary>
    /// Only Find here; Word's Range has many more members.
    /// </summary>
    public interface Range
    {
        Find Find { get; }
    }

    public interface Replacement
    {
        string Text { get; set; }

        void ClearFormatting();
    }

    public interface Window
    {
        bool DisplayRulers { get; set; }

        int Hwnd { get; }
    }

    public interface Shape
    {
    }

    public enum WdReplace
    {
        wdReplaceNone = 0,
        wdReplaceOne = 1,
        wdReplaceAll = 2,
    }

    public enum WdSaveOptions
    {
        wdDoNotSaveChanges = 0,
        wdPromptToSaveChanges = -2,
        wdSaveChanges = -1,
    }

    public enum WdExportFormat
    {
        wdExportFormatPDF = 17,
        wdExportFormatXPS = 18,
    }

    public enum WdExportOptimizeFor
    {
        wdExportOptimizeForPrint = 0,
        wdExportOptimizeForOnScreen = 1,
    }

    public enum WdExportRange
    {
        wdExportAllDocument = 0,
        wdExportSelection = 1,
        wdExportCurrentPage = 2,
        wdExportFromTo = 3,
    }

    public enum WdExportItem
    {
        wdExportDocumentContent = 0,
        wdExportDocumentWithMarkup = 7,
    }

    public enum WdExportCreateBookmarks
    {
        wdExportCreateNoBookmarks = 0,
        wdExportCreateHeadingBookmarks = 1,
        wdExportCreateWordBookmarks = 2,
    }
}
