// Microsoft Excel (Excel.Application) の代わり: メモリ上の Excel。
// 開いたブックを Workbooks に持ち、Visible のときは作業中のシートをウィンドウに表示する。
// ブックを開く・閉じる・保存する・セルを変えると、Excel と同じイベントを起こす。
using System;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass : Application
    {
        private readonly WorkbooksClass workbooks;
        private readonly CommandBarsClass commandBars = new CommandBarsClass();
        private DataGridView grid;
        private OfficeWindow window;
        private bool bQuit;

        public ApplicationClass()
        {
            workbooks = new WorkbooksClass(this);
        }

        /// <summary>
        /// ウィンドウ (表示かハンドルを求められた時に作る)
        /// </summary>
        private OfficeWindow Window
        {
            get
            {
                if (window != null)
                {
                    return window;
                }
                grid = new DataGridView { AllowUserToAddRows = false };
                grid.CellEndEdit += Grid_CellEndEdit;
                window = new OfficeWindow("Microsoft Excel", grid);
                window.AddMenu("上書き保存(&S)", Keys.Control | Keys.S, () => ActiveBook?.Save());
                window.AddMenu("閉じる(&C)", Keys.Control | Keys.W, () => ActiveBook?.Close(false, Type.Missing, Type.Missing));
                window.AddMenu("終了(&X)", Keys.Control | Keys.Q, () => window.Close());
                // ウィンドウを閉じる: ブックをすべて閉じて終了
                window.FormClosing += (s, e) =>
                {
                    if (!bQuit)
                    {
                        workbooks.Close();
                        e.Cancel = workbooks.Count > 0;
                        bQuit = !e.Cancel;
                    }
                };
                ShowSheet();
                return window;
            }
        }

        public Application Application => this;

        public Workbooks Workbooks => workbooks;

        public bool DisplayAlerts { get; set; } = true;

        // オートメーションで起動した Excel は非表示
        public bool Visible { get => window != null && !window.IsDisposed && window.Visible; set => Window.Visible = value; }

        public bool UserControl { get; set; }

        public int Hwnd => bQuit ? 0 : Window.Hwnd;

        public CommandBars CommandBars => commandBars;

        /// <summary>
        /// The printer starts as an empty string here, while Excel reports the name of its current
        /// printer.
        /// </summary>
        private string activePrinter = string.Empty;

        public string ActivePrinter { get => activePrinter; set => activePrinter = OfficeWindow.CheckPrinter(value); }

        /// <summary>
        /// 終了: 開いているブックをすべて閉じ、ウィンドウを閉じる
        /// </summary>
        public void Quit()
        {
            if (bQuit)
            {
                return;
            }
            bQuit = true;
            workbooks.Close();
            window?.Dispose();
        }

        /// <summary>
        /// Excel evaluates the Excel 4 macro string and returns its result, but this method always
        /// throws NotImplementedException.
        /// </summary>
        public object ExecuteExcel4Macro(string String) => throw new NotImplementedException();

        #region イベント
        public event AppEvents_SheetChangeEventHandler SheetChange;
        public event AppEvents_WorkbookBeforePrintEventHandler WorkbookBeforePrint;
        public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        public event AppEvents_WorkbookAfterSaveEventHandler WorkbookAfterSave;
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        public event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;
        public event AppEvents_WindowActivateEventHandler WindowActivate;
        public event AppEvents_WindowDeactivateEventHandler WindowDeactivate;
        public event AppEvents_AfterCalculateEventHandler AfterCalculate;

        /// <summary>
        /// 作業中のブック
        /// </summary>
        internal WorkbookClass ActiveBook { get; private set; }

        internal void OnOpen(WorkbookClass wb)
        {
            OfficeWindow.Sink(() => WorkbookOpen?.Invoke(wb));
            OnActivate(wb);
        }

        internal void OnActivate(WorkbookClass wb)
        {
            if (ActiveBook != null && ActiveBook != wb)
            {
                OnDeactivate(ActiveBook);
            }
            ActiveBook = wb;
            OfficeWindow.Sink(() => WorkbookActivate?.Invoke(wb));
            OfficeWindow.Sink(() => WindowActivate?.Invoke(wb, wb.Window));
            ShowSheet();
        }

        internal void OnDeactivate(WorkbookClass wb)
        {
            OfficeWindow.Sink(() => WorkbookDeactivate?.Invoke(wb));
            OfficeWindow.Sink(() => WindowDeactivate?.Invoke(wb, wb.Window));
            ActiveBook = null;
        }

        internal bool OnBeforeClose(WorkbookClass wb)
        {
            bool bCancel = false;
            OfficeWindow.Sink(() => WorkbookBeforeClose?.Invoke(wb, ref bCancel));
            return !bCancel;
        }

        internal bool OnBeforeSave(WorkbookClass wb)
        {
            bool bCancel = false;
            OfficeWindow.Sink(() => WorkbookBeforeSave?.Invoke(wb, false, ref bCancel));
            return !bCancel;
        }

        internal void OnAfterSave(WorkbookClass wb, bool bSuccess)
        {
            OfficeWindow.Sink(() => WorkbookAfterSave?.Invoke(wb, bSuccess));
        }

        internal void OnSheetChange(WorksheetClass sheet, RangeClass target)
        {
            OfficeWindow.Sink(() => SheetChange?.Invoke(sheet, target));
            OfficeWindow.Sink(() => AfterCalculate?.Invoke());
            if (sheet.Book == ActiveBook)
            {
                ShowSheet();
            }
        }
        #endregion

        #region ウィンドウ
        /// <summary>
        /// 作業中のシートのセルを表示する
        /// </summary>
        internal void ShowSheet()
        {
            if (window == null || window.IsDisposed)
            {
                return;
            }
            WorksheetClass sheet = ActiveBook?.ActiveWorksheet;
            window.Text = sheet == null ? "Microsoft Excel" : string.Format("{0} - Microsoft Excel", ActiveBook.Name);
            grid.Rows.Clear();
            grid.Columns.Clear();
            if (sheet == null)
            {
                return;
            }
            sheet.UsedSize(out int nRows, out int nCols);
            for (int c = 1; c <= nCols; c++)
            {
                grid.Columns.Add(RangeClass.ColumnName(c), RangeClass.ColumnName(c));
            }
            for (int r = 1; r <= nRows; r++)
            {
                object[] values = new object[nCols];
                for (int c = 1; c <= nCols; c++)
                {
                    values[c - 1] = sheet.GetText(r, c);
                }
                grid.Rows[grid.Rows.Add(values)].HeaderCell.Value = r.ToString();
            }
        }

        private void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            WorksheetClass sheet = ActiveBook?.ActiveWorksheet;
            if (sheet == null)
            {
                return;
            }
            string strText = Convert.ToString(grid[e.ColumnIndex, e.RowIndex].Value);
            window.BeginInvoke((Action)(() => sheet.Cells(e.RowIndex + 1, e.ColumnIndex + 1).Value = strText));
        }
        #endregion
    }
}
