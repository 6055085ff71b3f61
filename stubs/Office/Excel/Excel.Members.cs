// Microsoft Excel (Microsoft.Office.Interop.Excel) の代わり。
// OfficeWorker (002) の ExcelControl / OfficeWorker が呼び、interop ファイルに宣言のないメンバーと型。
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_SheetChangeEventHandler(object Sh, Range Target);
    public delegate void AppEvents_WorkbookBeforePrintEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
    public delegate void AppEvents_WorkbookAfterSaveEventHandler(Workbook Wb, bool Success);
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookDeactivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WindowActivateEventHandler(Workbook Wb, Window Wn);
    public delegate void AppEvents_WindowDeactivateEventHandler(Workbook Wb, Window Wn);
    public delegate void AppEvents_AfterCalculateEventHandler();

    /// <summary>
    /// Application のイベント (OfficeWorker が購読するもの)
    /// </summary>
    public interface AppEvents_Event
    {
        event AppEvents_SheetChangeEventHandler SheetChange;
        event AppEvents_WorkbookBeforePrintEventHandler WorkbookBeforePrint;
        event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        event AppEvents_WorkbookAfterSaveEventHandler WorkbookAfterSave;
        event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;
        event AppEvents_WindowActivateEventHandler WindowActivate;
        event AppEvents_WindowDeactivateEventHandler WindowDeactivate;
        event AppEvents_AfterCalculateEventHandler AfterCalculate;
    }

    public partial interface Range
    {
        Range Find(object What, object After, object LookIn, object LookAt, object SearchOrder, XlSearchDirection SearchDirection, object MatchCase, object MatchByte, object SearchFormat);

        bool Replace(object What, object Replacement, object LookAt, object SearchOrder, object MatchCase, object MatchByte, object SearchFormat, object ReplaceFormat);

        int Column { get; }

        int Row { get; }

        dynamic get_Value(object RangeValueDataType);

        dynamic Value { get; set; }

        dynamic Formula { get; set; }

        dynamic Top { get; }

        dynamic Left { get; }

        dynamic Width { get; }

        dynamic Height { get; }

        dynamic MergeCells { get; }

        Range MergeArea { get; }

        dynamic Name { get; }

        Worksheet Worksheet { get; }
    }

    public interface Worksheet : _Worksheet
    {
    }

    public interface Sheets : IEnumerable
    {
    }

    public interface Window
    {
        dynamic Caption { get; }
    }

    public interface PageSetup
    {
        XlPaperSize PaperSize { get; set; }

        string LeftHeader { get; set; }

        string CenterHeader { get; set; }

        string RightHeader { get; set; }

        string LeftFooter { get; set; }

        string CenterFooter { get; set; }

        string RightFooter { get; set; }
    }

    public interface Shapes : IEnumerable
    {
        int Count { get; }
    }

    public interface GroupShapes : IEnumerable
    {
        int Count { get; }
    }

    public interface Shape
    {
        MsoShapeType Type { get; }

        GroupShapes GroupItems { get; }

        TextFrame2 TextFrame2 { get; }

        float Top { get; set; }

        float Left { get; set; }

        float Width { get; set; }

        float Height { get; set; }
    }

    public interface TextFrame2
    {
        MsoTriState HasText { get; }

        TextRange2 TextRange { get; }
    }

    public enum XlLookAt
    {
        xlWhole = 1,
        xlPart = 2,
    }

    public enum XlSearchDirection
    {
        xlNext = 1,
        xlPrevious = 2,
    }

    // SpreadsheetML の paperSize と同じ番号
    public enum XlPaperSize
    {
        xlPaperLetter = 1,
        xlPaperLetterSmall = 2,
        xlPaperTabloid = 3,
        xlPaperLedger = 4,
        xlPaperLegal = 5,
        xlPaperStatement = 6,
        xlPaperExecutive = 7,
        xlPaperA3 = 8,
        xlPaperA4 = 9,
        xlPaperA4Small = 10,
        xlPaperA5 = 11,
        xlPaperB4 = 12,
        xlPaperB5 = 13,
        xlPaperFolio = 14,
        xlPaperQuarto = 15,
        xlPaper10x14 = 16,
        xlPaper11x17 = 17,
        xlPaperNote = 18,
        xlPaperEnvelope9 = 19,
        xlPaperEnvelope10 = 20,
        xlPaperEnvelope11 = 21,
        xlPaperEnvelope12 = 22,
        xlPaperEnvelope14 = 23,
        xlPaperCsheet = 24,
        xlPaperDsheet = 25,
        xlPaperEsheet = 26,
        xlPaperEnvelopeDL = 27,
        xlPaperEnvelopeC5 = 28,
        xlPaperEnvelopeC3 = 29,
        xlPaperEnvelopeC4 = 30,
        xlPaperEnvelopeC6 = 31,
        xlPaperEnvelopeC65 = 32,
        xlPaperEnvelopeB4 = 33,
        xlPaperEnvelopeB5 = 34,
        xlPaperEnvelopeB6 = 35,
        xlPaperEnvelopeItaly = 36,
        xlPaperEnvelopeMonarch = 37,
        xlPaperEnvelopePersonal = 38,
        xlPaperFanfoldUS = 39,
        xlPaperFanfoldStdGerman = 40,
        xlPaperFanfoldLegalGerman = 41,
        xlPaperUser = 256,
    }
}
