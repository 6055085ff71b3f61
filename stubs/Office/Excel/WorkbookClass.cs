// Microsoft Excel (Workbook) の代わり: 開いたブック。
// ファイル (.xlsx / .xlsm) をメモリ上に読み (DocumentFormat.OpenXml)、シートの変更はメモリ上で行い、保存でファイルに書く。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    public class WorkbookClass : Workbook, Sheets
    {
        private readonly ApplicationClass app;
        private readonly SpreadsheetDocument doc;
        private readonly List<WorksheetClass> sheets;
        private readonly bool bReadOnly;

        internal WorkbookClass(ApplicationClass app, string fullName, bool bReadOnly)
        {
            this.app = app;
            this.FullName = fullName;
            this.bReadOnly = bReadOnly;
            // The file is read into memory and not held open, so other programs can change or
            // delete it while the book is open, while Excel keeps an open book's file locked.
            byte[] data = File.ReadAllBytes(fullName);
            try
            {
                doc = SpreadsheetDocument.Open(new MemoryStream(data), true);
                WorkbookPart wbp = doc.WorkbookPart;
                sheets = wbp.Workbook.Sheets.Elements<X.Sheet>()
                    .Select(s => new WorksheetClass(this, s.Name, (WorksheetPart)wbp.GetPartById(s.Id)))
                    .ToList();
            }
            catch (Exception ex)
            {
                throw new COMException(string.Format("'{0}' のファイル形式が正しくありません。{1}", Name, ex.Message), WorkbooksClass.XL_E_FAIL);
            }
            uint nActive = doc.WorkbookPart.Workbook.BookViews?.GetFirstChild<X.WorkbookView>()?.ActiveTab?.Value ?? 0;
            ActiveWorksheet = sheets[(int)Math.Min(nActive, (uint)sheets.Count - 1)];
            Window = new WindowClass(this);
        }

        public string FullName { get; }

        public string Name => Path.GetFileName(FullName);

        public Application Application => app;

        internal ApplicationClass App => app;

        internal Window Window { get; }

        // 開いた直後は保存済み
        public bool Saved { get; set; } = true;

        internal WorksheetClass ActiveWorksheet { get; set; }

        public object ActiveSheet => ActiveWorksheet;

        public Sheets Worksheets => this;

        IEnumerator IEnumerable.GetEnumerator() => sheets.GetEnumerator();

        public void Activate()
        {
            app.OnActivate(this);
        }

        /// <summary>
        /// 閉じる (SaveChanges が true なら保存する)
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (!app.OnBeforeClose(this))
            {
                return;
            }
            // Any value other than true closes without saving and without asking, while Excel
            // prompts about unsaved changes when SaveChanges is omitted. Filename and
            // RouteWorkbook are not used.
            if (true.Equals(SaveChanges))
            {
                Save();
            }
            if (app.ActiveBook == this)
            {
                app.OnDeactivate(this);
            }
            ((WorkbooksClass)app.Workbooks).Remove(this);
            doc.Dispose();
            if (app.Workbooks.Count > 0)
            {
                ((WorkbookClass)app.Workbooks[app.Workbooks.Count]).Activate();
            }
            else
            {
                app.ShowSheet();
            }
        }

        /// <summary>
        /// 上書き保存
        /// </summary>
        public void Save()
        {
            if (bReadOnly)
            {
                throw new COMException(string.Format("'{0}' は読み取り専用です。", Name), WorkbooksClass.XL_E_FAIL);
            }
            if (!app.OnBeforeSave(this))
            {
                return;
            }
            bool bSuccess = false;
            try
            {
                using (doc.Clone(FullName))
                {
                }
                Saved = bSuccess = true;
            }
            finally
            {
                app.OnAfterSave(this, bSuccess);
            }
        }

        internal X.SharedStringTable SharedStrings => doc.WorkbookPart.SharedStringTablePart?.SharedStringTable;

        /// <summary>
        /// ブックのウィンドウ (見出しはブック名)
        /// </summary>
        private class WindowClass : Window
        {
            private readonly WorkbookClass wb;

            internal WindowClass(WorkbookClass wb)
            {
                this.wb = wb;
            }

            public dynamic Caption => wb.Name;
        }
    }
}
