/*
 * Opens one document in the matching Office program from a small window that stays alive until
 * that program or document is gone. On load it reads the product name, the file path and an
 * optional fourth argument from the command line, picks the program kind from the file extension,
 * and starts timer1. The single tick of timer1 hands the file to ExcelWorker or WordWorker, starts
 * InfoPath, or opens it through the shell. timer2 then polls once a second for the end condition,
 * which can also be raised by a custom window message or by Excel workbook events through the
 * shared flags bExit, bWbDeactivate and bWbClose. On exit, the close routine for that kind quits
 * the Office application and forces garbage collection before the form closes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Office.Interop;
using System.Reflection;
using System.Runtime.InteropServices;

namespace OfficeWorker
{
    partial class OfficeWorker : SysKobo.Forms.formBase
    {
        public const string HideRibbon = "HideRibbon";
        /// <summary>
        /// Substring marking workbooks that get special handling when bBackground is set: such a
        /// workbook stays hidden while it is alone, and it is flagged as saved on activate and on
        /// close.
        /// </summary>
        private const string strMegaOak = "OutOfMemoryData";

        /// <summary>
        /// Process objects started through the shell for PowerPoint files; timer2_Tick and
        /// OfficeWorker_FormClosing call Close on each of them.
        /// </summary>
        List<Object> lProcess;
        /// <summary>
        /// Kind of program chosen from the file extension by IsExtension; non covers every
        /// extension that is not listed, including a path with no extension at all.
        /// </summary>
        private enum enApp
        {
            non,
            excel,
            word,
            infopath,
            pp
        }
        /// <summary>
        /// Set once in OfficeWorker_Load and read by timer1_Tick, timer2_Tick and
        /// OfficeWorker_FormClosing to choose which open and close path to run.
        /// </summary>
        private enApp eAPL;
        /// <summary>
        /// Parts of the fourth command-line argument split on ';', filled only for Excel, Word and
        /// PowerPoint files; it stays null otherwise, and FindParam then reports false.
        /// </summary>
        private string[] strParam = null;

        /// <summary>
        /// Created lazily by fileSystemWatcher() and disposed and reset to null in
        /// OfficeWorker_FormClosing; the null check there makes repeated closes harmless.
        /// </summary>
        private System.IO.FileSystemWatcher fileSystemWatcher1 = null;

        // ウインドウメッセージフック
        protected override void WndProc(ref Message m)
        {
            // 1025 is WM_USER + 1 (0x401), so another process can ask this window to finish by
            // posting that message to the handle that OfficeWorker_Load writes to the list box.
            switch (m.Msg)
            {
                case 1025:
                    listBox1.Items.Add("WM_OW_MESSAGE_QUIT:");
                    // Only raises the flag; the actual shutdown happens on the next timer2 tick,
                    // which sees bExit and closes the Office program and the form.
                    bExit = true;
                    break;
            }
            // The base handler still runs for every message, including 1025, so normal form
            // processing is not interrupted.
            base.WndProc(ref m);
        }
        bool FindParam(string str)
        {
            listBox1.Items.Add("FindParam:" + str);
            // strParam is null unless a fourth argument was given for an Office file, so a missing
            // argument means no option is set.
            if (strParam == null)
            {
                return false;
            }
            foreach (string param in strParam)
            {
                // Exact, case-sensitive match against each ';'-separated part; for the argument
                // "A;B", FindParam("A") is true and FindParam("a") is false.
                if (param == str)
                {
                    return true;
                }
            }
            return false;
        }
        private void OfficeWorker_Load(object sender, EventArgs e)
        {
            // The InfoPath path comes from the application settings first, and an INI entry under
            // the form's Name overrides it when present.
            strInfoPathAppPath = SysKobo.Stdlib.Tool.GetAppSettings("INFOPATH", "", false);
            using (SysKobo.Stdlib.IniFileHandler iniFile = new SysKobo.Stdlib.IniFileHandler())
            {
                strInfoPathAppPath = iniFile.GetIniString(Name, "INFOPATH", strInfoPathAppPath);
            }
            // Both timers are held stopped until the command line has been checked, so no tick can
            // run against a half-set state.
            timer1.Stop();
            timer2.Stop();

            // Index 0 is the program path, so cmds[1] and cmds[2] are the first two user
            // arguments; "OfficeWorker.exe Prod C:\a\b.xlsx A;B" gives a length of 4, product
            // "Prod", an Excel file and strParam {"A", "B"}.
            string[] cmds = Environment.GetCommandLineArgs();
            foreach(string str in cmds)
            {
                listBox1.Items.Add(str);
            }
            // With fewer than two user arguments, the form falls back to Excel with no file, shows
            // itself in the taskbar, and never starts timer1.
            if (cmds.Length < 3 )
            {
                eAPL = enApp.excel;
                ExcelWorker();
                ShowInTaskbar = true;
                // Opacity 0 makes the form fully transparent; a nonzero value is used here and on
                // the missing-file path so that the logged list box can be seen.
                OfficeWorker_show(100);
                return;
            }

            SysKobo.Stdlib.Tool.ProductName = cmds[1];
            strFile = cmds[2];

            // An empty path skips the existence check and yields enApp.non below; timer1_Tick then
            // reports the template as missing and closes.
            if(strFile != string.Empty )
            {
                strFile = SysKobo.Stdlib.Tool.PathReplace(strFile, "");
                if (!System.IO.File.Exists(strFile))
                {
                    listBox1.Items.Add("FileNot : " + strFile);
                    ShowInTaskbar = true;
                    OfficeWorker_show(100);
                    return;
                }
            }
            // An unknown extension leaves eAPL as non; timer1_Tick later opens such a file through
            // the shell.
            eAPL = IsExtension(strFile);
            switch (eAPL)
            {
                case enApp.excel:               // Excel
                case enApp.word:        // Word
                case enApp.pp:        // PowerPoint
                    if (cmds.Length >3)
                    {
                        // Only the fourth argument is used; any further arguments are ignored.
                        strParam = cmds[3].Split(';');
                    }
                    OfficeWorker_show(0);
                    break;
                case enApp.infopath:               // InfoPath
                    if (cmds.Length > 3)
                    {
                        // For InfoPath the fourth argument is passed whole, unsplit, as the data
                        // argument of NewFromSolutionWithData.
                        strData = cmds[3];
                    }
                    break;
            }
            // Opening happens on the first timer1 tick instead of here, so Load can finish and the
            // window handle exists before Office starts.
            timer1.Start();
            listBox1.Items.Add("Handle:" + Handle.ToString());
        }

        void OfficeWorker_show(double nOpacity = 0)
        {
            Opacity = nOpacity;
        }

        /// <summary>
        /// Matching is case-insensitive through ToLower, so ".XLSX" and ".xlsx" both give excel; a
        /// path such as "a.csv" gives non.
        /// </summary>
        enApp IsExtension(string fileName)
        {
            enApp ret = enApp.non;
            string ext = System.IO.Path.GetExtension(fileName);
            switch (ext.ToLower())
            {
                case ".xlsx":
                case ".xlsm":
                case ".xls":
                    ret = enApp.excel;
                    break;
                case ".docx":
                case ".docm":
                case ".doc":
                    ret = enApp.word;
                    break;
                case ".pptx":
                case ".pptm":
                case ".ppt":
                    ret = enApp.pp;
                    break;
                case ".xsn":
                    ret = enApp.infopath;
                    break;
            }
            return ret;
        }

        #region InfoPath

        System.Exception NewFromFormTemplate(System.IO.Stream stream)
        {
            System.Exception ret = null;
            try
            {
                return ret;
            }
            catch (Exception ex)
            {
                ret = ex;
            }

            try
            {
                return ret;
            }
            catch (Exception ex)
            {
                ret = ex;
            }

            return ret;
        }

        /// <summary>
        /// Sender must be a Process; the handler logs its id and sets bExit so the next timer2 tick
        /// runs the shutdown path.
        /// </summary>
        void p_Exited(object sender, System.EventArgs e)
        {
            listBox1.Items.Add("p_Exited:");
            System.Diagnostics.Process callpro = (System.Diagnostics.Process)sender;
            System.Console.WriteLine(callpro.Id.ToString() + " 終了しました。");
            System.Console.WriteLine(e.ToString());
            bExit = true;
        }

        void fileSystemWatcher()
        {
            // Does nothing when no file is known or a watcher already exists, so calling it more
            // than once creates at most one watcher.
            if (strFile == string.Empty)
            {
                return;
            }
            if (fileSystemWatcher1 != null)
            {
                return;
            }
            // インスタンスの作成
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();

            // 監視するディレクトリを設定
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(strFile);
            // The whole folder of the target file is watched, not just the file itself, and the
            // filter below narrows events to files with the same extension.
            fileSystemWatcher1.Path = fileInfo.DirectoryName;

            // 監視対象のサブディレクトリを含める
            fileSystemWatcher1.IncludeSubdirectories = true;

            // 監視する対象の変更内容を設定
            // ここではファイルの名前とディレクトリの名前の変更、最終更新日時を設定
            fileSystemWatcher1.NotifyFilter =
                (System.IO.NotifyFilters.FileName
                 | System.IO.NotifyFilters.DirectoryName
                 | System.IO.NotifyFilters.LastWrite);

            // 監視対象の拡張子を指定
            fileSystemWatcher1.Filter = "*" + fileInfo.Extension;

            // イベントハンドラの追加
            fileSystemWatcher1.Changed += new System.IO.FileSystemEventHandler(filewatcher_Changed);
            // Created and Deleted share the Changed handler, which tells the cases apart through
            // e.ChangeType.
            fileSystemWatcher1.Created += new System.IO.FileSystemEventHandler(filewatcher_Changed);
            fileSystemWatcher1.Deleted += new System.IO.FileSystemEventHandler(filewatcher_Changed);
            // FileSystemWatcher raises these events on thread-pool threads unless a
            // SynchronizingObject is set, so these handlers must not touch form controls directly.
            fileSystemWatcher1.Renamed += new System.IO.RenamedEventHandler(filewatcher_Renamed);

            // 監視を開始
            // 以降イベントが発生
            fileSystemWatcher1.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Decides whether the Office window should be shown. Without bBackground it shows only
        /// when a file was given. With bBackground it hides when no workbook name is known, or when
        /// the marked workbook is the only one: a name containing strMegaOak with nwkcount 1 gives
        /// false, and with nwkcount 2 gives true.
        /// </summary>
        bool OfficeVisible(int nwkcount)
        {
            if (bBackground == false)
            {
                if (strFile != string.Empty)
                {
                    return true;
                }
                return false;
            }
            if(strBookName == string.Empty)
            {
                return false;
            }
            if (nwkcount < 2 && strBookName.IndexOf(strMegaOak) >= 0)
            {
                return false;
            }
            return true;
        }
        /////////////////////////     FileSystemWatcher       /////////////////////////
        //変更時の処理を定義
        private void filewatcher_Changed(object source, System.IO.FileSystemEventArgs e)
        {
            // The handlers only write to the console; no state of the form changes on file events.
            switch (e.ChangeType)
            {
                case System.IO.WatcherChangeTypes.Changed:
                    System.Console.WriteLine("ファイル 「" + e.FullPath + "」が変更されました。");

                    break;
                case System.IO.WatcherChangeTypes.Created:
                    System.Console.WriteLine("ファイル 「" + e.FullPath + "」が作成されました。");
                    break;
                case System.IO.WatcherChangeTypes.Deleted:
                    System.Console.WriteLine("ファイル 「" + e.FullPath + "」が削除されました。");
                    break;
            }
        }

        //リネーム時の処理を定義
        private void filewatcher_Renamed(object source, System.IO.RenamedEventArgs e)
        {
            // Only the renamed path is read into a FileInfo; no further action follows.
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(e.FullPath);
            
        }
        /////////////////////////     Excel       /////////////////////////
        private void Excel_SheetChange(object Sh, Microsoft.Office.Interop.Excel.Range Target)
        {
            System.Console.WriteLine("Excel_SheetChange {0}, {1}", Sh, Target);
            // Each Excel event is both echoed to the console and written to the warning log
            // together with hOfficeWnd, so the sequence of events can be traced per Office window.
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Excel_SheetChange {0}, {1}, {2}", hOfficeWnd, Sh.ToString(), Target.Name),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);

        }

        private void Excel_WorkbookBeforePrint(Microsoft.Office.Interop.Excel.Workbook Wb,ref bool Cancel)
        {
            System.Console.WriteLine("Event_Excel_WorkbookBeforePrint {0}, {1}", Wb.Name, Cancel);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WorkbookBeforePrint {0}, {1}, {2}", hOfficeWnd, Wb.Name, Cancel),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
        private void Excel_WorkbookBeforeSave(Microsoft.Office.Interop.Excel.Workbook Wb, bool SaveAsUI, ref bool Cancel)
        {
            System.Console.WriteLine("Event_Excel_WorkbookBeforeSave {0}, {1}, {2}", Wb.Name, SaveAsUI, Cancel);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WorkbookBeforeSave {0}, {1}, {2}, {3}", hOfficeWnd, Wb.Name, SaveAsUI, Cancel),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
        private void Excel_WorkbookOpen(Microsoft.Office.Interop.Excel.Workbook Wb)
        {
            System.Console.WriteLine("Event_Excel_WorkbookOpen {0}", Wb.Name);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WorkbookOpen {0}, {1}, {2}", hOfficeWnd, Wb.Application.Hwnd,  Wb.Name),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);
            // Records the opened workbook's name for OfficeVisible, then in background mode shows
            // or hides Excel and ties DisplayAlerts to that choice, so a hidden Excel raises no
            // dialogs.
            Microsoft.Office.Interop.Excel.Application myApp = Wb.Application;
            strBookName = Wb.Name;
            if (bBackground)
            {
                myApp.Visible = OfficeVisible(myApp.Workbooks.Count);
                myApp.DisplayAlerts = myApp.Visible;
            }
        }
        private void Excel_WorkbookActivate(Microsoft.Office.Interop.Excel.Workbook Wb)
        {
            System.Console.WriteLine("Event_Excel_WorkbookActivate {0}", Wb.Name);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WorkbookActivate {0}, {1}, {2}", hOfficeWnd,Wb.Application.Hwnd, Wb.Name),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);

            Microsoft.Office.Interop.Excel.Application myApp = Wb.Application;
            // Activating any workbook clears both closing flags, so a close that was followed by
            // another activation does not count toward exit.
            bWbDeactivate = false;
            bWbClose = false;
            // The name is recorded only while exactly one workbook is open, so switching between
            // several books does not change which name OfficeVisible checks.
            if (myApp.Workbooks.Count ==1)
            {
                // Book名保存
                strBookName = Wb.Name;
            }
            if (bBackground)
            {
                myApp.Visible = OfficeVisible(myApp.Workbooks.Count);
                myApp.DisplayAlerts = myApp.Visible;
                // ブックを閉じるとブックアクティベートされてしまう
                // ブックアクティベートされるということは、ブックを閉じていない
                // 保存したかどうかを判定
                if (Wb.Name.IndexOf(strMegaOak) >= 0)
                {
                    // Setting Saved to true makes Excel treat the marked workbook as unchanged, so
                    // closing it raises no save prompt.
                    Wb.Saved = true;
                }
            }
        }
        private void Excel_WorkbookDeactivate(Microsoft.Office.Interop.Excel.Workbook Wb)
        {
            System.Console.WriteLine("Event_Excel_WorkbookDeactivate {0}", Wb.Name);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WorkbookDeactivate {0}, {1}, {2}", hOfficeWnd,Wb.Application.Hwnd, Wb.Name),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);
            Microsoft.Office.Interop.Excel.Application myApp = Wb.Application;
            // Only the last open workbook matters; in foreground mode, deactivating it sets one of
            // the two flags that IsExcelClose needs before it raises bExit.
            if (myApp.Workbooks.Count == 1 )
            {
                if (bBackground == false)
                {
                    bWbDeactivate = true;
                    return;
                }
                // In background mode, deactivating the last workbook hides Excel instead of
                // flagging an exit.
                myApp.Visible = false;
            }
        }

        private void Excel_WindowActivate(Microsoft.Office.Interop.Excel.Workbook Wb, Microsoft.Office.Interop.Excel.Window Wn)
        {
            System.Console.WriteLine("Event_Excel_WindowActivate {0}  {1}", Wb.Name, Wn.Caption);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WindowActivate {0}, {1}, {2}", hOfficeWnd, Wb.Name, Wn.Caption),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
        private void Excel_WindowDeactivate(Microsoft.Office.Interop.Excel.Workbook Wb, Microsoft.Office.Interop.Excel.Window Wn)
        {
            System.Console.WriteLine("Event_Excel_WindowDeactivate {0}  {1}", Wb.Name, Wn.Caption);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WindowDeactivate {0}, {1}, {2}", hOfficeWnd, Wb.Name, Wn.Caption),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }

        private void Excel_AfterCalculate()
        {
            System.Console.WriteLine("Event_Excel_AfterCalculate ");
            SysKobo.Stdlib.errinfo.WarningLog(
                this, 
                string.Format("Event_Excel_AfterCalculate " ),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }

        private void Excel_WorkbookAfterSave(Microsoft.Office.Interop.Excel.Workbook Wb, bool Success)
        {
            System.Console.WriteLine("Event_Excel_WorkbookBeforeSave {0}, {1}", Wb.Name, Success);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WorkbookBeforeSave {0}, {1}, {2}", hOfficeWnd, Wb.Name, Success),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);

            // Set by this handler and the Word before-save handler; nothing in this class reads it
            // back.
            bSave = true;
        }
        private void Excel_WorkbookBeforeClose(Microsoft.Office.Interop.Excel.Workbook Wb, ref bool Cancel)
        {
            System.Console.WriteLine("Event_Excel_WorkbookBeforeClose {0}, {1}", Wb.Name, Cancel);
            SysKobo.Stdlib.errinfo.WarningLog(
                this, string.Format("Event_Excel_WorkbookBeforeClose {0}, {1}, {2}, {3}", hOfficeWnd,Wb.Application.Hwnd, Wb.Name, Cancel),
                System.Reflection.MethodInfo.GetCurrentMethod().Name);

            System.Console.WriteLine("Event_Excel_WorkbookBeforeClose {0}", Wb.Name);

            Microsoft.Office.Interop.Excel.Application myApp = Wb.Application;
            // Closing the last workbook in foreground mode sets bWbClose; once bWbDeactivate is
            // also set and no activation clears them, IsExcelClose raises bExit on the next timer2
            // tick.
            if (myApp.Workbooks.Count == 1 )
            {
                if (bBackground)
                {
                    return;
                }
                bWbClose = true;
                return;
            }

            // 保存かどうかの判定
            if (bBackground)
            {
                // With several workbooks open in background mode, the marked workbook is flagged
                // as saved so that closing it does not prompt.
                if (Wb.Name.IndexOf(strMegaOak) >= 0)
                {
                    Wb.Saved = true;
                }
            }
        }
        /////////////////////////     Word       /////////////////////////
        private void Word_ApplicationEvents_DocumentBeforeClose(Microsoft.Office.Interop.Word.Document Doc, ref bool Cancel)
        {
            System.Console.WriteLine("Word_ApplicationEvents_DocumentBeforeClose {0} {1}", Doc, Cancel);
        }

        private void Word_ApplicationEvents_DocumentBeforePrint(Microsoft.Office.Interop.Word.Document Doc, ref bool Cancel)
        {
            System.Console.WriteLine("Word_ApplicationEvents_DocumentBeforePrint {0},{1}", Doc, Cancel);
        }

        private void Word_ApplicationEvents_DocumentBeforeSave(Microsoft.Office.Interop.Word.Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            System.Console.WriteLine("Word_ApplicationEvents_DocumentBeforeSave {0},{1},{2}", Doc, SaveAsUI, Cancel);
            // Any Word save attempt sets bSave before the save happens; Cancel is left unchanged,
            // so the save proceeds.
            bSave = true;
        }
        private void Word_ApplicationEvents_DocumentOpen(Microsoft.Office.Interop.Word.Document Doc)
        {
            System.Console.WriteLine("Word_ApplicationEvents_DocumentOpen {0}", Doc);
            Microsoft.Office.Interop.Word.Application myApp = Doc.Application;
            // Passing 0 means that, in background mode, a document whose name contains strMegaOak
            // is always hidden, because the workbook-count condition is then always met.
            myApp.Visible = OfficeVisible(0);
        }

        private void Word_ApplicationEvents3_Event_DocumentChange()
        {
            System.Console.WriteLine("Word_ApplicationEvents3_Event_DocumentChange");
        }

        #endregion


        #region InfoPath

        public void InfoPathWorker()
        {
            try
            {
                using (new SysKobo.Stdlib.CCursor(this))
                {
                    // Starts watching the template's folder before InfoPath opens it; the watcher
                    // is disposed in OfficeWorker_FormClosing.
                    fileSystemWatcher();

                    // InfoPathオブジェクトの作成
                    myInfoPath = new Microsoft.Office.Interop.InfoPath.Application();

                    // InfoPathを開く
                    object FileName = strFile;
                    object sData = strData;

                    // Creates a new InfoPath form from the template at strFile together with the
                    // data from the fourth argument; the form itself closes right after this call
                    // returns.
                    myXDoc = ((Microsoft.Office.Interop.InfoPath.XDocuments2)myInfoPath.XDocuments).NewFromSolutionWithData(sData, FileName, 1);

                    Close();
                }

            }
            catch (Exception ex)
            {
                // Any failure shows the program, data and file values with the exception text
                // under the product name, then closes the form.
                System.Windows.Forms.MessageBox.Show(strApp + "\r\n" + strData + "\r\n" + strFile + "\r\n" + ex.ToString(), SysKobo.Stdlib.Tool.ProductName);
                Close();
            }
        }

        /// <summary>
        /// Runs the collect, wait-for-finalizers, collect sequence: the first pass queues
        /// unreachable wrappers, the wait lets their finalizers release COM references, and the
        /// second pass reclaims what those finalizers freed.
        /// </summary>
        public void InfoPathWorkerClose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

        }


        #endregion


        #region プロパティ(ローカル変数)

        /// <summary>
        /// プロパティ
        /// </summary>
        private string strBookName = string.Empty;
        /// <summary>
        /// Full path of the document from the second user argument, after PathReplace; it stays
        /// empty when no path was given.
        /// </summary>
        private string strFile = string.Empty;
        /// <summary>
        /// Raw fourth command-line argument, used only for InfoPath.
        /// </summary>
        private string strData = string.Empty;
        private string strApp = string.Empty;
        private string strInfoPathAppPath = string.Empty;
        #endregion


        #region 関数
        /// <summary>  
        /// コンストラクタ  
        /// </summary>  
        public OfficeWorker()
        {
            InitializeComponent();
            if (DesignMode)
            {
                return;
            }
            // Filled only by the PowerPoint branch of timer1_Tick.
            lProcess = new List<Object>();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first makes this a one-shot tick, so the open logic runs once even if it
            // takes longer than the timer interval.
            timer1.Stop();

            // Checked again here because the Load check is skipped when the path is empty, and the
            // file may have disappeared since Load.
            if (!System.IO.File.Exists(strFile))
            {
                System.Windows.Forms.MessageBox.Show(strFile + "\r\nテンプレートファイルがありません。", SysKobo.Stdlib.Tool.ProductName);
                Close();
                return;
            }
            switch (eAPL)
            {
                case enApp.word:
                    WordWorker();
                    break;
                case enApp.excel:
                    ExcelWorker();
                    break;
                case enApp.pp:
                    // Process.Start with a path uses the shell, and it returns null when the file
                    // is handed to an instance of the program that is already running, so there is
                    // then nothing to wait for.
                    using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(strFile))
                    {
                        // 起動中のアプリに渡したとき（プロセスが無いか既に終了）は待たない
                        if (p == null || p.HasExited)
                        {
                            Close();
                            break;
                        }
                        // Waits until the new program is idle for input; only if it is still alive
                        // after that is it tracked and polled by timer2.
                        p.WaitForInputIdle();
                        if(!p.HasExited)
                        {
                            lProcess.Add(p);
                            timer2.Start();
                        }
                    }
                    break;
                case enApp.infopath:
                    // InfoPathWorker closes the form itself, on success and on failure; timer2 is
                    // started afterwards.
                    InfoPathWorker();
                    timer2.Start();
                    break;
                default:
                    using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(strFile))
                    {
                        // 起動中のアプリに渡したとき（プロセスが無いか既に終了）は待たない
                        if (p == null || p.HasExited)
                        {
                            Close();
                            break;
                        }
                        // A process that ends during start-up is taken to mean the file type is
                        // not supported; the program then exits at once with exit code 100,
                        // without the normal form-closing path.
                        p.WaitForInputIdle();
                        if (p.HasExited)
                        {
                            MessageBox.Show(this, "サポートしていません。", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Environment.Exit ends the process directly, so
                            // OfficeWorker_FormClosing and its cleanup do not run on this path.
                            Environment.Exit(100);
                        }
                    }
                    // 終了
                    Close();
                    break;
            }
        }


        private void OfficeWorker_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs the same cleanup by kind as timer2_Tick; because of this, the Excel and Word
            // close routines can run twice when timer2 closes the form.
            switch (eAPL)
            {
                case enApp.word:
                    WordWorkerClose();
                    break;
                case enApp.excel:
                    ExcelWorkerClose();
                    break;
                case enApp.pp:
                    foreach (Process p in lProcess)
                    {
                        // Process.Close frees the resources of this Process object only; it does
                        // not end the external program.
                        p.Close();
                    }
                    break;
                case enApp.infopath:
                    InfoPathWorkerClose();
                    break;
                default:
                    foreach (Process p in lProcess)
                    {
                        p.Close();
                    }
                    break;
            }

            // The watcher exists only when InfoPathWorker ran; it is stopped before it is
            // disposed, so no further events arrive.
            if (fileSystemWatcher1 != null)
            {
                // 監視を終了
                fileSystemWatcher1.EnableRaisingEvents = false;
                // オブジェクトを破棄
                fileSystemWatcher1.Dispose();
                this.fileSystemWatcher1 = null;

                System.Console.WriteLine("監視を終了しました。");
            }
        }

        #endregion

        void timer2_Tick(object sender, EventArgs e)
        {
            // The process name to look for comes from the ProductName setting, with the product
            // name from the first user argument as the default; GetProcessesByName expects the
            // name without ".exe".
            string str = SysKobo.Stdlib.Tool.GetAppSettings("ProductName", SysKobo.Stdlib.Tool.ProductName, false);
            Process[] ps = Process.GetProcessesByName(str);

            // Either a missing process or a dead hOfficeWnd forces exit; IsWindow also gives false
            // for IntPtr.Zero, the value the close routines store in hOfficeWnd.
            if (ps.Length < 1)
            {
                bExit = true;
            }
            if (!SysKobo.Win32Api.IsWindow(hOfficeWnd))
            {
                bExit = true;
            }
            try
            {
                // Once bExit is set, by this tick, by WndProc, by p_Exited or by IsExcelClose, the
                // timer stops, the Office program is shut down by kind, and the form closes.
                if (bExit)
                {
                    listBox1.Items.Add("bExit:" + bExit.ToString());
                    timer2.Stop();
                    switch (eAPL)
                    {
                        case enApp.word:
                            WordWorkerClose();
                            break;
                        case enApp.excel:
                            ExcelWorkerClose();
                            break;
                        case enApp.pp:
                            foreach (Process p in lProcess)
                            {
                                p.Close();
                            }
                            break;
                        case enApp.infopath:
                            InfoPathWorkerClose();
                            break;
                        default:
                            foreach (Process p in lProcess)
                            {
                                p.Close();
                            }
                            break;
                    }
                    Close();
                    return;
                }
                switch (eAPL)
                {
                    case enApp.excel:
                        // While no exit is due, Excel gets a per-tick check that may close the
                        // form or set bExit for the next tick.
                        IsExcelClose();
                        break;
                    case enApp.pp:
                        foreach (Process p in lProcess)
                        {
                            // The PowerPoint processes are only released as Process objects here;
                            // polling then relies on the process-name and window checks above.
                            p.Close();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("WordWorkerClose {0}", hOfficeWnd);
                SysKobo.Stdlib.errinfo.WarningLog(
                    this, string.Format("timer2_Tick {0}, {1} ", hOfficeWnd, ex.ToString()),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // Any error while polling is logged and ends the form, so a broken COM connection
                // cannot keep the tick running.
                Close();
                return;
            }
        }
        public void WordWorkerClose()
        {
            try
            {
                // Closes the document first when one is held, then quits Word; without a document,
                // Word alone is quit.
                if (myWordDoc != null)
                {
                    myWordDoc.Close();
                    myWord.Quit();
                }
                else if (myWord != null)
                {
                    myWord.Quit();
                }
                // Clearing the handle makes any later IsWindow check fail, which timer2_Tick
                // treats as an exit condition.
                hOfficeWnd = IntPtr.Zero;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception ex)
            {
                Console.WriteLine("WordWorkerClose {0}", hOfficeWnd);
                SysKobo.Stdlib.errinfo.WarningLog(
                    this, string.Format("WordWorkerClose {0}, {1} ", hOfficeWnd, ex.ToString()),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // On failure the error is logged and the GC pass is skipped; hOfficeWnd keeps its
                // old value.
                return;
            }
        }

        public void IsExcelClose()
        {
            try
            {
                // Does nothing until an Excel application object exists.
                if(myExcel != null)
                {
                    if (!SysKobo.Win32Api.IsWindow(hOfficeWnd))
                    {
                        System.Console.WriteLine("IsExcelClose {0}", hOfficeWnd);
                        SysKobo.Stdlib.errinfo.WarningLog(
                            this, string.Format("IsExcelClose {0}", hOfficeWnd),
                            System.Reflection.MethodInfo.GetCurrentMethod().Name);
                        // A vanished Excel window closes the form directly, without waiting for
                        // bExit.
                        Close();
                    }
                    // Both flags are set only when the last workbook was deactivated and closed in
                    // foreground mode with no activation in between.
                    if(bWbDeactivate && bWbClose) 
                    {
                        bExit = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("IsExcelClose {0}", hOfficeWnd);
                SysKobo.Stdlib.errinfo.WarningLog(
                    this, string.Format("IsExcelClose {0}, {1} ", hOfficeWnd, ex.ToString()),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name);
                Close();
                return;
            }
        }

        public void ExcelWorkerClose()
        {
            try
            {
                if (myExcel != null)
                {
                    myExcel.Quit();
                    // Releasing the runtime wrapper and nulling the field means a second call,
                    // such as the one from OfficeWorker_FormClosing after timer2_Tick, skips Quit
                    // and only runs the GC pass.
                    Marshal.ReleaseComObject(myExcel);
                    myExcel = null;
                    hOfficeWnd = IntPtr.Zero;
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception ex)
            {
                Console.WriteLine("ExcelWorkerClose {0}", hOfficeWnd);
                SysKobo.Stdlib.errinfo.WarningLog(
                    this, string.Format("ExcelWorkerClose {0}, {1} ", hOfficeWnd, ex.ToString()),
                    System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OfficeWorker));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(268, 187);
            this.listBox1.TabIndex = 0;
            // 
            // OfficeWorker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(268, 187);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OfficeWorker";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "OfficeWorker";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OfficeWorker_FormClosing);
            this.Load += new System.EventHandler(this.OfficeWorker_Load);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// No Interval is set in the designer code, so the default of 100 ms applies, and the
        /// single tick fires shortly after OfficeWorker_Load starts it.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Ticks every 1000 ms once started, polling for the end of the Office program.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        /// <summary>
        /// Serves as a visible log of arguments, messages and exit state; it can be seen only when
        /// the form's opacity is above 0.
        /// </summary>
        private System.Windows.Forms.ListBox listBox1;

        #endregion
        Microsoft.Office.Interop.Excel._Workbook myExcelWB = null;
        Microsoft.Office.Interop.Excel.Application myExcel = null;
        Microsoft.Office.Interop.Word._Document myWordDoc = null;
        Microsoft.Office.Interop.Word.Application myWord = null;
        /// <summary>
        /// Handle of the Office window, checked with IsWindow by timer2_Tick and IsExcelClose, and
        /// set to IntPtr.Zero by the Excel and Word close routines.
        /// </summary>
        IntPtr hOfficeWnd = IntPtr.Zero;
        /// <summary>
        /// Set by the deactivation of the last workbook in foreground mode and cleared by any
        /// workbook activation.
        /// </summary>
        bool bWbDeactivate = false;
        bool bWbClose = false;
        /// <summary>
        /// Single exit request shared by WndProc, p_Exited, timer2_Tick and IsExcelClose; only
        /// timer2_Tick acts on it.
        /// </summary>
        bool bExit = false;

        /// <summary>
        /// Selects the hidden-mode rules in OfficeVisible and the Excel event handlers.
        /// </summary>
        bool bBackground = false;

        bool bSave = false;

        #region Excel
        #endregion

        #region Word
        #endregion

        #region InfoPath
        Microsoft.Office.Interop.InfoPath.XDocument myXDoc = null;
        Microsoft.Office.Interop.InfoPath.Application myInfoPath = null;
        #endregion

    }
}
