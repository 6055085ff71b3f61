// Microsoft Excel (Worksheet) の代わり: シートの保護と選択範囲。
using System;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    public class WorksheetClass : _Worksheet
    {
        /// <summary>
        /// シートが保護されているか
        /// </summary>
        public bool ProtectContents { get; private set; }

        /// <summary>
        /// 選択範囲のアドレス
        /// </summary>
        public string Selection { get; internal set; } = "A1";

        public Range this[object Cell1, object Cell2]
        {
            get
            {
                string strAddress = (Cell2 == null || Cell2 == Missing.Value) ? Cell1.ToString() : Cell1 + ":" + Cell2;
                return new RangeClass(this, strAddress);
            }
        }

        public void Protect(object Password, object DrawingObjects, object Contents, object Scenarios, object UserInterfaceOnly, object AllowFormattingCells, object AllowFormattingColumns, object AllowFormattingRows, object AllowInsertingColumns, object AllowInsertingRows, object AllowInsertingHyperlinks, object AllowDeletingColumns, object AllowDeletingRows, object AllowSorting, object AllowFiltering, object AllowUsingPivotTables)
        {
            // Contents 省略時は保護する
            ProtectContents = !false.Equals(Contents);
        }

        // 以下は OfficeWorker (002) 用 (未実装)
        public void Activate() => throw new NotImplementedException();

        public PageSetup PageSetup => throw new NotImplementedException();

        public void Select(object Replace) => throw new NotImplementedException();

        public void Unprotect(object Password) => throw new NotImplementedException();

        public Shapes Shapes => throw new NotImplementedException();

        public void Paste(object Destination, object Link) => throw new NotImplementedException();

        public void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter, object PrintToFile, object Collate, object PrToFileName) => throw new NotImplementedException();

        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties, object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr) => throw new NotImplementedException();
    }
}
