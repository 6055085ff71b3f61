// Microsoft Excel (Excel.Application) の代わり: メモリ上の Excel。
// 画面は持たず、開いたブックを Workbooks に持つ。
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass : Application
    {
        private readonly WorkbooksClass workbooks;

        public ApplicationClass()
        {
            workbooks = new WorkbooksClass(this);
        }

        public Application Application => this;

        public Workbooks Workbooks => workbooks;

        public bool DisplayAlerts { get; set; } = true;

        // オートメーションで起動した Excel は非表示
        public bool Visible { get; set; }

        public bool UserControl { get; set; }

        /// <summary>
        /// 終了: 開いているブックをすべて閉じる
        /// </summary>
        public void Quit()
        {
            workbooks.Close();
        }

        // 以下は OfficeWorker (002) 用 (未実装)
        public string ActivePrinter { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public Microsoft.Office.Core.CommandBars CommandBars => throw new NotImplementedException();

        public object ExecuteExcel4Macro(string String) => throw new NotImplementedException();

        public int Hwnd => throw new NotImplementedException();
    }
}
