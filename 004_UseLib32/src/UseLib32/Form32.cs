/*
 * Hosts an embedded Office document control in a form that another process drives over .NET
 * Remoting IPC. The constructor reads the product name and two flags from the command line. Load
 * then publishes a ClassFileInfo object whose OnTrance event delivers open, close and terminate
 * requests. The handler moves each request onto the UI thread and keeps m_FileName up to date, as
 * drag-and-drop does too. A one-second timer closes the form once no process named after the
 * product exists.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using RemoteTranceObject;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

namespace UseLib32
{
    public partial class Form32 : SysKobo.Forms.formBase
    {
        /// <summary>
        /// This is the remoted object clients call. It is created and published in Form32_Load, and
        /// its OnTrance event feeds m_msg_OnTrance.
        /// </summary>
        ClassFileInfo m_msg = null;
        /// <summary>
        /// This is the path of the document shown in the control, or empty when none is shown. The
        /// IPC open path compares it to skip reopening the same file.
        /// </summary>
        string m_FileName = string.Empty;
        string m_ProductName = string.Empty;
        bool m_NoControl = false;
        bool m_bProtect = false;
        Microsoft.Office.Interop.Excel.Application myExcel;

        /// <summary>
        /// アプリ
        /// </summary>
        enum enApp
        {
            non,
            excel,
            word,
            infopath,
            pp,
        };

        public Form32()
        {
            InitializeComponent();
            // コントロールを付けた時 エラーで落ちるのを防止
            if (DesignMode)
            {
                return;
            }
            try
            {
                // Element 0 is the program path, so the real arguments start at 1. For example,
                // "UseLib32.exe Prod true false" gives m_ProductName "Prod", m_bProtect true and
                // m_NoControl false.
                string[] args = Environment.GetCommandLineArgs();
                if (1 < args.Length)
                {
                    m_ProductName = args[1];
                }
                if (2 < args.Length)
                {
                    // bool.Parse accepts only "true" or "false", ignoring case. Any other value
                    // throws, and the catch block logs the error, shows it and exits.
                    m_bProtect = bool.Parse(args[2]);
                }
                if (3 < args.Length)
                {
                    m_NoControl = bool.Parse(args[3]);
                }
                this.Text = m_ProductName;
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, m_bProtect.ToString(), m_NoControl.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, e.ToString());
                SysKobo.Stdlib.errinfo.WarningLog(this, e, "");
                MessageInfo(e.ToString());
                System.Windows.Forms.Application.Exit();
            }
        }

        private void Form32_Load(object sender, EventArgs e)
        {
            // コントロールを付けた時 エラーで落ちるのを防止
            if (DesignMode)
            {
                return;
            }
            try
            {
                // チャンネルを登録
                IpcServerChannel RemoteChannel;
                // The port name comes from ClassFileInfo.ipcPortName, so the client and server
                // share one value.
                System.Collections.Hashtable channelProps = new System.Collections.Hashtable();
                channelProps["portName"] = ClassFileInfo.ipcPortName;
                // 同じユーザーのプロセスからのみ接続を許可
                channelProps["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                // With exclusive use on, a second instance cannot open the same port. It throws
                // here and closes in the catch block.
                channelProps["exclusiveAddressUse"] = true;
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                // Low filter level limits deserialization to basic types, so request arguments
                // must fit within it.
                serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
                RemoteChannel = new IpcServerChannel(channelProps, serverProvider);
                ChannelServices.RegisterChannel(RemoteChannel, false);

                m_msg = new ClassFileInfo();
                m_msg.OnTrance += new ClassFileInfo.CallEventHandler(m_msg_OnTrance);

                RemotingServices.Marshal(m_msg, "message", typeof(ClassFileInfo));

                // The process check runs every 1000 ms.
                timer1.Interval = 1 * 1000;
                timer1.Enabled = true;
                timer1.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, ex.ToString());
                SysKobo.Stdlib.errinfo.WarningLog(this, ex, "");
                // 要求を受けられないので終了
                Close();
            }
        }

        private void m_msg_OnTrance(ClassFileInfo.ClassFileInfoEventArg e)
        {
            try
            {
                // IPC の受信はリモート処理のスレッドで呼ばれるので、画面のスレッドで処理する
                if (InvokeRequired)
                {
                    // Invoke blocks the remoting thread until the UI thread has finished, so the
                    // calling client waits for the whole open or close.
                    Invoke(new ClassFileInfo.CallEventHandler(m_msg_OnTrance), e);
                    return;
                }
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, e.Mode.ToString(), e.FileName);
                switch (e.Mode)
                {
                    case ClassFileInfo.Mode.OPEN:
                    case ClassFileInfo.Mode.OPEN_READONLY:
                        // A request for a file that does not exist is ignored without any log
                        // beyond the syslog line above.
                        if (!File.Exists(e.FileName))
                        {
                            return;
                        }
                        Console.WriteLine(e.FileName);
                        // The comparison is ordinal and case-sensitive, so the same path with
                        // different casing is opened again.
                        if (this.m_FileName == e.FileName)
                        {
                            return;
                        }
                        axFramerControl1.Close();
                        OpenDocumentExcel(e.FileName);
                        axFramerControl1.Open(e.FileName, true);
                        // 閲覧では非表示に
                        axFramerControl1.Toolbars = (e.Mode == ClassFileInfo.Mode.OPEN) ? false : true;
                        this.m_FileName = e.FileName;
                        break;
                    case ClassFileInfo.Mode.CLOSE:
                        axFramerControl1.Close();
                        this.m_FileName = string.Empty;
                        break;
                    // TERM closes the document, then releases the Excel objects held in myExcel,
                    // then ends the message loop.
                    case ClassFileInfo.Mode.TERM:
                        axFramerControl1.Close();
                        ReleaseComObject(myExcel, null, null);
                        System.Windows.Forms.Application.Exit();
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, ex.ToString());
                SysKobo.Stdlib.errinfo.WarningLog(this, ex, "");
            }
        }

        /// <summary>
        /// DisplayAlerts is turned off so closing workbooks does not prompt. Each RCW is then
        /// released so Excel can exit. Any exception is logged and swallowed, so TERM still goes on
        /// to exit.
        /// </summary>
        private void ReleaseComObject(Microsoft.Office.Interop.Excel.Application objApp, _Workbook objBook, _Worksheet objSheet)
        {
            try
            {
                objApp.DisplayAlerts = false;

                {
                    Workbooks wbs = objApp.Workbooks;

                    if (0 < wbs.Count)
                    {
                        // Index 1 is the first workbook, because the collection is 1-based.
                        Workbook wb = wbs[1];
                        Marshal.ReleaseComObject(wb);
                        // Close on the collection closes every open workbook. Quit is called only
                        // when at least one workbook was open.
                        wbs.Close(); // closes every workbook
                        Marshal.ReleaseComObject(wbs);
                        objApp.Quit(); // Excel close
                    }
                }

                if (null != objBook)
                {
                    Marshal.ReleaseComObject(objBook);
                }
                if (null != objApp.Workbooks)
                {
                    objApp.Workbooks.Close();
                    Marshal.ReleaseComObject(objApp.Workbooks);
                }
                if (null != objApp)
                {
                    Marshal.ReleaseComObject(objApp);
                }
                // The first collect frees unreachable wrappers, WaitForPendingFinalizers runs
                // their finalizers, and the second collect reclaims what those finalizers
                // released.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, ex.ToString());
                SysKobo.Stdlib.errinfo.WarningLog(this, ex, "");
            }
        }

        private void Form32_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any document still open in the control is closed before the form goes away.
            axFramerControl1.Close();
        }

        /// <summary>
        /// アプリケーション判別
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns></returns>
        private enApp IsExtension(string fileName)
        {
            // The method returns non for an unlisted extension, no extension, or a path that makes
            // FileInfo throw. For example, "Book1.XLSX" lowercases to ".xlsx" and gives excel.
            enApp enRet = enApp.non;
            try
            {
                FileInfo fi = new FileInfo(fileName);
                string ext = fi.Extension;
                switch (ext.ToLower())
                {
                    case ".xlsx":
                    case ".xlsm":
                    case ".xls":
                        enRet = enApp.excel;
                        break;
                    case ".docx":
                    case ".docm":
                    case ".doc":
                        enRet = enApp.word;
                        break;
                    case ".xsn":
                        enRet = enApp.infopath;
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, ex.ToString());
                SysKobo.Stdlib.errinfo.WarningLog(this, ex, "");
            }
            return enRet;
        }

        private void Form32_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Only the first dropped file is used, and only Excel or Word files open. Unlike
                // the IPC path, this path does not skip the file already shown.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] fileArr = (string[])e.Data.GetData(DataFormats.FileDrop);
                    string fileName = fileArr[0];
                    switch (IsExtension(fileName))
                    {
                        case enApp.excel:
                        case enApp.word:
                            axFramerControl1.Close();
                            OpenDocumentExcel(fileName);
                            axFramerControl1.Open(fileName, true);
                            this.m_FileName = fileName;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, ex.ToString());
                SysKobo.Stdlib.errinfo.WarningLog(this, ex, "");
            }
        }

        /// <summary>
        /// DragDropの許可
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form32_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag is accepted here, and DragDrop does the filtering by format and
            // extension.
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// プロセスが消えた時に終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            bool bProcess = false;
            // 製品
            Process[] ps = Process.GetProcessesByName(m_ProductName);
            if (ps.Length < 1)
            {
                bProcess = true;
            }
            if (bProcess)
            {
                Console.WriteLine(m_ProductName + " timer1_Tick");
                SysKobo.Stdlib.errinfo.SendSyslogFormat(this, m_ProductName, ps.Length.ToString());
                // The timer is stopped before the message and Close, so no further tick repeats
                // them.
                timer1.Stop();
                MessageInfo(string.Format("{0} プロセスがありません", m_ProductName));
                // Windowsを落としてダイアログが表示されてしまうのを改善
                Close();
            }
        }
    }
}
