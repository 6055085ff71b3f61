using System;
using Microsoft.Office.Interop.Excel;

namespace UseLib32
{
    public partial class Form32
    {
        /// <summary>
        /// Excel ファイルを Excel で開いておく (この後ビューアが同じブックを表示する)
        /// 作業中のシートは A1 を選択し、保護の指定があれば保護する
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        private void OpenDocumentExcel(string fileName)
        {
            // Failures are logged and swallowed, so the caller carries on even if the book did not
            // open.
            try
            {
                if (IsExtension(fileName) != enApp.excel)
                {
                    return;
                }
                // One Excel instance is reused across calls. DisplayAlerts is switched off only
                // when it is created, so Excel's prompts never block this process.
                if (myExcel == null)
                {
                    myExcel = new Microsoft.Office.Interop.Excel.Application();
                    myExcel.DisplayAlerts = false;
                }
                // The book is opened read-only, so the sheet protection and selection below are
                // never saved to the file.
                Workbook wb = myExcel.Workbooks.Open(fileName, ReadOnly: true);
                _Worksheet ws = (_Worksheet)wb.ActiveSheet;
                // 呼び出し元 (UserControl11) は 2 番目の引数に Protect の設定を渡す
                if (m_bProtect)
                {
                    ws.Protect();
                }
                // Selection happens after protection, so A1 is also the starting cell on a
                // protected sheet.
                ws["A1"].Select();
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, wb.Name, myExcel.Workbooks.Count.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, ex.ToString());
                SysKobo.Stdlib.errinfo.WarningLog(this, ex, "");
            }
        }
    }
}
