/*
 * Starts Excel or Word through COM for the file in strFile, attaches handlers to the application's
 * events and records the Office window handle in hOfficeWnd. Each method sets up the file watcher
 * first and starts timer2 only after Office has been created. Any exception shows the file and the
 * error in a message box and closes this form. The Background parameter keeps Excel hidden.
 */
using System;
using excel = Microsoft.Office.Interop.Excel;
using word = Microsoft.Office.Interop.Word;

namespace OfficeWorker
{
    partial class OfficeWorker
    {
        // パラメータ: バックグラウンドで開く（ブックが開くまで Office を表示しない）
        public const string Background = "Background";

        #region Excel

        public void ExcelWorker()
        {
            listBox1.Items.Add("ExcelWorker:" + strFile);
            try
            {
                using (new SysKobo.Stdlib.CCursor(this))
                {
                    fileSystemWatcher();
                    // bBackground is read before Excel is created because it decides the Visible
                    // setting below.
                    bBackground = FindParam(Background);

                    // Excelオブジェクトの作成
                    myExcel = new excel.Application();
                    // The handle is read from the application itself, so it is known before any
                    // workbook opens.
                    hOfficeWnd = (IntPtr)myExcel.Hwnd;
                    listBox1.Items.Add("Hwnd:" + hOfficeWnd.ToString());

                    // Handlers are attached before the workbook opens, so the open and activation
                    // events for it are caught.
                    myExcel.SheetChange += Excel_SheetChange;
                    myExcel.WorkbookBeforePrint += Excel_WorkbookBeforePrint;
                    myExcel.WorkbookBeforeSave += Excel_WorkbookBeforeSave;
                    myExcel.WorkbookAfterSave += Excel_WorkbookAfterSave;
                    myExcel.WorkbookOpen += Excel_WorkbookOpen;
                    myExcel.WorkbookActivate += Excel_WorkbookActivate;
                    myExcel.WorkbookDeactivate += Excel_WorkbookDeactivate;
                    myExcel.WorkbookBeforeClose += Excel_WorkbookBeforeClose;
                    myExcel.WindowActivate += Excel_WindowActivate;
                    myExcel.WindowDeactivate += Excel_WindowDeactivate;
                    myExcel.AfterCalculate += Excel_AfterCalculate;

                    // リボン非表示
                    new ExcelControl().HideRibbon(myExcel, !FindParam(HideRibbon));

                    // Excel stays hidden when Background was given and is shown otherwise, both
                    // before the workbook opens.
                    myExcel.Visible = !bBackground;

                    // Excelを開く
                    if (strFile != string.Empty)
                    {
                        // An empty strFile leaves Excel running with no workbook open.
                        myExcelWB = myExcel.Workbooks.Open(strFile);
                    }
                }
                // timer2 starts only when setup succeeded; a failure closes the form instead.
                timer2.Start();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(strFile + "\r\n" + ex.ToString(), SysKobo.Stdlib.Tool.ProductName);
                Close();
            }
        }

        #endregion

        #region Word

        public void WordWorker()
        {
            listBox1.Items.Add("WordWorker:" + strFile);
            try
            {
                using (new SysKobo.Stdlib.CCursor(this))
                {
                    fileSystemWatcher();
                    bBackground = FindParam(Background);

                    // Wordオブジェクトの作成
                    myWord = new word.Application();

                    // The events interface is used because Word's Application type has methods and
                    // events with the same names, such as Quit, which makes subscribing on it
                    // directly ambiguous.
                    word.ApplicationEvents4_Event wordEvents = myWord;
                    wordEvents.DocumentBeforeClose += Word_ApplicationEvents_DocumentBeforeClose;
                    wordEvents.DocumentBeforePrint += Word_ApplicationEvents_DocumentBeforePrint;
                    wordEvents.DocumentBeforeSave += Word_ApplicationEvents_DocumentBeforeSave;
                    wordEvents.DocumentOpen += Word_ApplicationEvents_DocumentOpen;
                    wordEvents.DocumentChange += Word_ApplicationEvents3_Event_DocumentChange;

                    // Wordを開く
                    object FileName = strFile;
                    // Documents.Open takes the file name by reference as an object, hence the
                    // boxed local.
                    myWordDoc = myWord.Documents.Open(ref FileName);
                    // Unlike Excel, the handle comes from the opened document's window, so it
                    // exists only after the open succeeds.
                    hOfficeWnd = (IntPtr)myWordDoc.ActiveWindow.Hwnd;
                    listBox1.Items.Add("Hwnd:" + hOfficeWnd.ToString());
                }
                timer2.Start();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(strFile + "\r\n" + ex.ToString(), SysKobo.Stdlib.Tool.ProductName);
                // Closing the form after the message ends the work when Word could not be started
                // or opened.
                Close();
            }
        }

        #endregion
    }
}
