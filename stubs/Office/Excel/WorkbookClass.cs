// Microsoft Excel (Workbook) の代わり: 開いたブックのファイル名と作業中のシート。
using System;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public class WorkbookClass : Workbook
    {
        private readonly ApplicationClass app;
        private readonly WorksheetClass sheet = new WorksheetClass();

        internal WorkbookClass(ApplicationClass app, string fullName)
        {
            this.app = app;
            this.FullName = fullName;
        }

        public string FullName { get; }

        public string Name => Path.GetFileName(FullName);

        public Application Application => app;

        // 開いた直後は保存済み
        public bool Saved { get; set; } = true;

        public object ActiveSheet => sheet;

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            ((WorkbooksClass)app.Workbooks).Remove(this);
        }

        // 以下は OfficeWorker (002) 用 (未実装)
        public void Activate() => throw new NotImplementedException();

        public Sheets Worksheets => throw new NotImplementedException();
    }
}
