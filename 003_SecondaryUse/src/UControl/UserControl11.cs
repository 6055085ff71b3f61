/*
 * Stores dropped files as blobs in table t_filedata, together with text extracted for searching,
 * lists them by folder in a grid and previews them. Load starts a helper executable, reparents its
 * main window into the right-hand panel and builds an IPC remoting proxy to it. Office files are
 * handed to that helper by path, and other supported types are shown in the embedded web browser.
 * Grid actions first write the row's blob to a personal "filedata" directory, then open it, copy
 * its text or re-extract its text. The bmydata flag decides whether queries filter by the current
 * user id or by CLOSE = 0. The folder combo box text selects the folder used both for listing and
 * for inserting.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Drawing;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.AccessControl;

using SysKobo;
using SysKobo.Forms;
using SysKobo.Stdlib;
using SysKobo.DBService;
using UseDBAccess;

namespace SecondaryUse.UControl
{
    /// <summary>
    /// Builds every SQL statement by string concatenation and runs it through wSrv. Both
    /// splitContainer3 panels and the web browser are shared display targets for every open path.
    /// </summary>
    public class UserControl11 : SysKobo.Forms.formViewBase
    {
        // UseLib.exe プロセス名
        private const string gProcessName32 = "UseLib32";
        /// <summary>
        /// The leading backslash is stripped in GetDSOFramerFile, because Path.Combine returns a
        /// rooted second argument unchanged instead of joining it to the application path.
        /// </summary>
        private const string gExeName32 = @"\UseLib32.exe";

        /// <summary>
        /// The 64-bit pair holds the same values as the 32-bit pair, so the constructor's bitness
        /// branch picks identical names either way.
        /// </summary>
        private const string gProcessName64 = "UseLib32";
        private const string gExeName64 = @"\UseLib32.exe";

        /// <summary>
        /// Set once in the constructor. CreateDSOFramerEx uses the process name to find and kill a
        /// helper that is already running, and the exe name to build the path it starts.
        /// </summary>
        private string gProcessName = string.Empty;
        private string gExeName = string.Empty;

        /// <summary>
        /// Subdirectory of the personal path that receives blobs written back to disk. Several
        /// handlers empty it before writing, so a file in it lives only until the next open, copy
        /// or re-extract.
        /// </summary>
        private const string gFileDataDir = "filedata";

        /// <summary>
        /// Database name passed to SetDataServer on load. If that connection reports a service
        /// error, the fixed name "useAppDB" is tried instead.
        /// </summary>
        public string strAppDB = string.Empty;

        public const string HideRibbon = "HideRibbon";

        /// <summary>
        /// Every process started here is added to this list, and FormClosing kills those that have
        /// not exited.
        /// </summary>
        private List<Object> lProcess;

        /// <summary>
        /// Created in Load. Its xdoc2txt2exe call turns a file on disk into the search text stored
        /// in the txt column.
        /// </summary>
        private UForm.Office2Txt _Office2Txt;

        /// <summary>
        /// Remoting proxy to the helper, obtained in Load. DataTrance sends it a mode (OPEN,
        /// OPEN_READONLY or TERM) and a file path.
        /// </summary>
        private RemoteTranceObject.ClassFileInfo m_msg;

        /// <summary>
        /// Database service for every query in this view. It is assigned in Load, and handlers that
        /// run before Load would see null.
        /// </summary>
        private SysKobo.DBService.websqlcmd wSrv;

        /// <summary>
        /// Signature for an unmanaged text-extraction entry point: a file name and a property flag
        /// go in, the text comes back through a BSTR reference parameter, and the result is an int.
        /// </summary>
        public delegate int ExtractText([MarshalAs(UnmanagedType.BStr)] string lpFileName, bool bProp, [MarshalAs(UnmanagedType.BStr)] ref string lpFileText);

        public UserControl11()
        {
            // Must run first, because splitContainer3 is used a few lines below.
            InitializeComponent();

            // In the designer the helper selection and settings read are skipped.
            if (DesignMode == true) return;

            // 64 bit
            if (Environment.Is64BitProcess)
            {
                this.gProcessName = gProcessName64;
                this.gExeName = gExeName64;
            }
            else
            {
                this.gProcessName = gProcessName32;
                this.gExeName = gExeName32;
            }

            // Created here, before Load, because CreateDSOFramerEx adds the helper process to it.
            lProcess = new List<object>();

            // Starts with Panel1 (the browser) showing and Panel2 (the helper host) collapsed.
            splitContainer3_Panel1Collapsed(false);

            // The "vercharlen" setting defaults to "32000". int.Parse throws on a non-numeric
            // value, and an empty value leaves nMaxLen at 0.
            string s32k = SysKobo.Stdlib.Tool.GetAppSettings("vercharlen", "32000", false);
            if (string.IsNullOrEmpty(s32k) == true) return;
            nMaxLen = int.Parse(s32k);
        }
        /// <summary>
        /// Shift_JIS byte limit for txt on Oracle. At 0, Truncate returns an empty string: no
        /// string has fewer than 0 bytes, and the first character already reaches the limit, so i
        /// stays 0.
        /// </summary>
        private int nMaxLen;

        /// <summary>
        /// Toggled from the menu. When true, Office files are sent to the helper with OPEN_READONLY
        /// instead of OPEN. The change applies only to files opened afterwards.
        /// </summary>
        private bool btoolbar = false;

        /// <summary>
        /// Read only in contextMenuStrip1_Opening. Together with bxdoc2txt it decides whether the
        /// automatic-text item may appear.
        /// </summary>
        private bool bxd2txlib = false;
        /// <summary>
        /// Set in Load from Isxdoc2txtfile and passed into every xdoc2txt2exe call.
        /// </summary>
        private bool bxdoc2txt = false;

        /// <summary>
        /// Joins the application path and the helper exe name. For example, app path C:\App gives
        /// C:\App\UseLib32.exe once the leading backslash is trimmed.
        /// </summary>
        public string GetDSOFramerFile()
        {
            return System.IO.Path.Combine(SysKobo.Stdlib.Tool.GetAppPath(), this.gExeName.TrimStart('\\'));
        }

        /// <summary>
        /// Helper process whose main window lives in splitContainer3.Panel2. The resize handler
        /// reads it, so it stays null when the exe is missing or startup fails.
        /// </summary>
        private Process pDsoFramer = null;
        /// <summary>
        /// Starts a fresh helper, waits for its main window and reparents that window into Panel2.
        /// Load calls this before creating the remoting proxy that talks to the helper.
        /// </summary>
        public void CreateDSOFramerEx()
        {
            // Without the exe, only a message is shown. Load still goes on to create the proxy,
            // and later DataTrance calls are guarded by a separate File.Exists check.
            if (System.IO.File.Exists(GetDSOFramerFile()) == false)
            {
                MessageInfo(GetDSOFramerFile() + " ファイルがありません。");
                return;
            }

            pDsoFramer = null;

            // Kills the first running process with the helper's name, so a leftover instance does
            // not keep the old window. If Kill throws, the error is logged and no new helper is
            // started.
            Process[] pslist = Process.GetProcesses();
            foreach (Process pss in pslist)
            {
                try
                {
                    if (pss.ProcessName == this.gProcessName)
                    {
                        pss.Kill();
                        break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("エラー: {0}", ex.Message);
                    errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
                    return;
                }
            }

            try
            {
                // pDsoFramer was set to null above, so this branch is always taken.
                if (pDsoFramer == null)
                {
                    // The arguments are the current exe name without extension and the "Protect"
                    // ini flag as bool.ToString. For example, a host named App with the flag unset
                    // gives "App False".
                    string strexe = System.IO.Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName);
                    Console.WriteLine("CreateDSOFramerEx : " + strexe);
                    errinfo.WarningLog(this, strexe, MethodBase.GetCurrentMethod().Name);

                    ProcessStartInfo processStartInfo = new ProcessStartInfo();
                    processStartInfo.FileName = GetDSOFramerFile();

                    bool Protect = iniFile.GetIniBool(this.Name, "Protect", false);
                    string strArguments = string.Format("{0} {1}", strexe, Protect.ToString());
                    processStartInfo.Arguments = strArguments;

                    processStartInfo.UseShellExecute = false;
                    pDsoFramer = Process.Start(processStartInfo);
                    string strFileLog = string.Format("{0} : {1}", this.gProcessName, processStartInfo.FileName);
                    string strArgLog = string.Format("{0} : {1}", this.gProcessName, processStartInfo.Arguments);
                    Console.WriteLine(strFileLog);
                    Console.WriteLine(strArgLog);
                    errinfo.WarningLog(this, strFileLog, MethodBase.GetCurrentMethod().Name);
                    errinfo.WarningLog(this, strArgLog, MethodBase.GetCurrentMethod().Name);

                    // Waits until the helper's message loop is idle. If the helper has no GUI this
                    // throws, and the catch below reports it.
                    pDsoFramer.WaitForInputIdle(); 
                    lProcess.Add(pDsoFramer);
                }

                // Polls every millisecond until the helper shows a main window or exits. Refresh
                // is required because Process caches MainWindowHandle after the first read.
                while (pDsoFramer.MainWindowHandle == IntPtr.Zero && pDsoFramer.HasExited == false && Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    System.Threading.Thread.Sleep(1);
                    pDsoFramer.Refresh();
                }
                if (pDsoFramer.MainWindowHandle != IntPtr.Zero)
                {
                    // Makes the helper window a child of Panel2, replaces its style with a fixed
                    // value and sizes it to fill the panel.
                    Win32Api.SetParent(pDsoFramer.MainWindowHandle, splitContainer3.Panel2.Handle);
                    Win32Api.SetWindowLong(pDsoFramer.MainWindowHandle, Win32Api.GWL_STYLE, 0x10010000u);
                    Win32Api.MoveWindow(pDsoFramer.MainWindowHandle, 0, 0, splitContainer3.Panel2.Size.Width, splitContainer3.Panel2.Size.Height, 1);
                    // Both panel resizes and mouse hovers re-fit the helper window. The handlers
                    // are added on each successful call.
                    splitContainer3.Panel2.SizeChanged += new EventHandler(this.DSOFramer_MouseHover);
                    splitContainer3.Panel2.MouseHover += new EventHandler(this.DSOFramer_MouseHover);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                errinfo.MsgShow(this, ex);
            }
        }

        /// <summary>
        /// Re-fits the helper window to Panel2's current size. It does nothing until the helper has
        /// produced a window.
        /// </summary>
        private void DSOFramer_MouseHover(object sender, EventArgs e)
        {
            if (pDsoFramer != null
                && pDsoFramer.MainWindowHandle != IntPtr.Zero)
            {
                Win32Api.MoveWindow(pDsoFramer.MainWindowHandle, 0, 0, splitContainer3.Panel2.Size.Width, splitContainer3.Panel2.Size.Height, 1);
            }
        }

        /// <summary>
        /// Orders startup: the helper process, then the IPC proxy, the database connection, text
        /// extraction, the grid, the folder and file lists, clearing the temp directory and
        /// restoring the layout.
        /// </summary>
        private void UserControl11_Load(object sender, EventArgs e)
        {
            if ((base.DesignMode)) return;

            // Activator.GetObject below only builds a proxy. The helper is first contacted on the
            // first DataTrance call, so it has to be running by then.
            CreateDSOFramerEx();

            ///////// Remote
            System.Runtime.Remoting.Channels.Ipc.IpcClientChannel ipcChannel = new System.Runtime.Remoting.Channels.Ipc.IpcClientChannel();
            // A client channel is registered only when none exists yet. Registering a second
            // channel with the same default name would throw.
            if (ChannelServices.RegisteredChannels.Length < 1)
            {
                ChannelServices.RegisterChannel(ipcChannel, false);
            }
            else
            {
                System.Runtime.Remoting.Channels.IChannel[] chs = null;
                chs = ChannelServices.RegisteredChannels;
            }
            // The returned object is a transparent proxy to the URL named by ipcUrlName. No
            // connection is made at this point.
            this.m_msg = (RemoteTranceObject.ClassFileInfo)Activator.GetObject(typeof(RemoteTranceObject.ClassFileInfo), RemoteTranceObject.ClassFileInfo.ipcUrlName);

            //////
            wSrv = dbsvex.SetDataServer(this, this.strAppDB, "");
            // On a service error the fixed "useAppDB" name is tried. If that also fails, IsDBError
            // reports it and the rest of Load is skipped, which leaves ViewHelper and _Office2Txt
            // unset.
            if (dbsvex.IsServiceError(wSrv))
            {
                wSrv = dbsvex.SetDataServer(this, "useAppDB", "");
                if (base.IsDBError(this, wSrv, "")) return;
            }
            else
            {
                // Runs a row-count query against t_filedata when the first connection works. The
                // result is not kept.
                wSrv.fill1(" select count(*) cc from t_filedata ");
            }

            _Office2Txt = new UForm.Office2Txt();

            bxdoc2txt = _Office2Txt.Isxdoc2txtfile();
            Console.WriteLine("bxdoc2txt {0}", bxdoc2txt.ToString());

            // Enables DragEnter and DragDrop, the only way files get stored.
            this.AllowDrop = true;
            ViewHelper = new SysKobo.Controls.DataGridViewHelper(this, null, base.GetImageList());
            ViewHelper.dataGridView_SetContextMenuStrip(dataGridView1);
            ViewHelper.dataGridView_RowPost(dataGridView1);

            // Folders are loaded first, because DataList_Load filters on the combo text. Binding
            // the combo may itself fire SelectedIndexChanged and so load the list as well.
            FolderList_Load();
            DataList_Load(string.Empty);

            try
            {
                // Empties leftover files from an earlier session. If the directory does not exist,
                // GetFiles throws, and the error is only logged.
                string sdataDir = System.IO.Path.Combine(SysKobo.Stdlib.Tool.GetPersonalPath(), gFileDataDir);
                string[] sFiles = System.IO.Directory.GetFiles(sdataDir);
                foreach (string sfile in sFiles)
                {
                    System.IO.File.Delete(sfile);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
            }

            // The saved value true means Vertical. 表示切り替え writes the same mapping back.
            bool borientation = iniFile.GetIniBool(this.Name, "Orientation", true);
            splitContainer1.Orientation = borientation == true ? System.Windows.Forms.Orientation.Vertical : System.Windows.Forms.Orientation.Horizontal;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, and turns null
        /// into empty. For example, O'Brien becomes O''Brien.
        /// </summary>
        private static string SqlText(string s)
        {
            return (s == null) ? string.Empty : s.Replace("'", "''");
        }

        // 名称をファイル名に：フォルダの区切りは「_」（データのフォルダの外に書かない）
        private static string FileText(string s)
        {
            // For example, the title "a/b\c" becomes "a_b_c", so the written file stays directly
            // inside the filedata directory.
            return s.Replace('\\', '_').Replace('/', '_');
        }

        /// <summary>
        /// Fills the folder combo with distinct folder names and their counts, busiest folder
        /// first, then restores the previous choice.
        /// </summary>
        private void FolderList_Load()
        {
            // An empty user id is replaced by "000000" here and in every other query and insert.
            string suid = (SysKobo.DBService.Public.ps_user_id == string.Empty) ? "000000" : SysKobo.DBService.Public.ps_user_id;
            // Captured before rebinding, because replacing the DataSource changes the displayed
            // text.
            string sfolder = toolStripComboBox1.ComboBox.Text;

            string[] sSQL = { "select " };
            sSQL[0] += "folder ,";
            sSQL[0] += "count(folder) ";
            sSQL[0] += "from t_filedata ";
            sSQL[0] += "where del = 0 ";
            // In my-data mode only the user's own rows count. Otherwise rows of all users count,
            // but only those with CLOSE = 0.
            if (bmydata == true)
            {
                sSQL[0] += "and USER_ID = '" + suid + "'";
            }
            else
            {
                sSQL[0] += "and CLOSE = 0 ";
            }
            sSQL[0] += " group by folder ";
            sSQL[0] += " ORDER BY count(folder) DESC ";

            DataSet ds = wSrv.fill(sSQL);
            if (base.IsDBError(this.Owner, wSrv, "")) return;

            // With no rows the combo keeps its previous items and text.
            if (ds.Tables.Count > 0
                && ds.Tables[0].Rows.Count > 0)
            {
                toolStripComboBox1.ComboBox.DisplayMember = ds.Tables[0].Columns[0].ColumnName;
                toolStripComboBox1.ComboBox.ValueMember = ds.Tables[0].Columns[0].ColumnName;
                toolStripComboBox1.ComboBox.DataSource = ds.Tables[0];

                // FindString matches by prefix, ignoring case. If the old text matches, it is
                // restored; otherwise the saved "SelectedIndex" ini value is used, defaulting to
                // the first item.
                int ind = toolStripComboBox1.ComboBox.FindString(sfolder);
                if (sfolder != string.Empty && ind >= 0)
                {
                    toolStripComboBox1.ComboBox.Text = sfolder;
                }
                else
                {
                    toolStripComboBox1.ComboBox.SelectedIndex = iniFile.GetIniInt(this.Name, "SelectedIndex", 0);
                }
            }
        }

        /// <summary>
        /// Rebinds the grid to the rows of the combo's folder. A non-empty title adds a
        /// comma-separated keyword filter over title and txt.
        /// </summary>
        private void DataList_Load(string title)
        {
            errinfo.Clear();

            using (new CCursor(this.Owner))
            {
                string suid = (SysKobo.DBService.Public.ps_user_id == string.Empty) ? "000000" : SysKobo.DBService.Public.ps_user_id;

                // Widths are saved before the DataSource is replaced and loaded back after
                // binding, so a user's column sizing survives a reload.
                ViewHelper.dataGridView_ColumnsWidth_Save(dataGridView1, this.Name);

                string[] sSQL = { "select " };
                sSQL[0] += "title 名称,";
                sSQL[0] += "ext 拡張子,";
                // Size and visibility columns differ by database. SQLite and ODBC use length() and
                // wSrv.decode, while the other branch uses dbms_lob.getlength, LENGTHB and decode.
                if (wSrv.DBType == DBparam.DBT.SQLite)
                {
                    //データサイズ
                    sSQL[0] += "length(DATABUF) \"データサイズ\",";
                    //テキストサイズ
                    sSQL[0] += "length( txt ) \"テキストサイズ\",";
                    //登録日
                    sSQL[0] += "ADDDATE 登録日,";

                    //表示
                    sSQL[0] += wSrv.decode("close", "1", "'Hide'", "''") + " 表示,";

                    // The user column is added only when other users' rows can appear.
                    if (bmydata == false)
                    {
                        //ユーザー名
                        sSQL[0] += "USER_ID \"ユーザー\",";
                    }
                }
                else if (wSrv.DBType == DBparam.DBT.ODBC)
                {
                    //データサイズ
                    sSQL[0] += "length(DATABUF) \"データサイズ\",";
                    //テキストサイズ
                    sSQL[0] += "length( txt ) \"テキストサイズ\",";
                    //登録日
                    sSQL[0] += "ADDDATE 登録日,";

                    //表示
                    sSQL[0] += wSrv.decode("close", "1", "'Hide'", "''") + " 表示,";

                    if (bmydata == false)
                    {
                        //ユーザー名
                        sSQL[0] += "USER_ID \"ユーザー\",";
                    }
                }
                else
                {
                    //データサイズ
                    sSQL[0] += "to_number(dbms_lob.getlength(DATABUF)) \"データサイズ\",";
                    //テキストサイズ
                    sSQL[0] += "LENGTHB( txt ) \"テキストサイズ\",";
                    //登録日
                    sSQL[0] += "ADDDATE 登録日,";

                    //表示
                    sSQL[0] += "decode(CLOSE,1,'Hide','') 表示,";
                    if (bmydata == false)
                    {
                        //ユーザー名
                        sSQL[0] += "USER_ID \"ユーザー\",";
                    }
                }

                // txt and sid are selected so the menu handlers can read them from the row, and
                // they are hidden after binding.
                sSQL[0] += "txt, ";
                sSQL[0] += "sid ";
                sSQL[0] += "from t_filedata ";
                // Only rows in the selected folder are listed, and soft-deleted rows (del = 1) are
                // always excluded.
                sSQL[0] += "where folder = '" + SqlText(toolStripComboBox1.ComboBox.Text) + "'";
                sSQL[0] += " and del = 0 ";
                if (bmydata == true)
                {
                    sSQL[0] += " and USER_ID = '" + suid + "'";
                }
                else
                {
                    sSQL[0] += " and CLOSE = 0 ";
                }
                //Title
                if (title != string.Empty)
                {
                    // Keywords are OR-ed. For example, "abc,xyz" adds " and ( ( title like '%abc%'
                    // ) or ( txt like '%abc%' ) or ( title like '%xyz%' ) or ( txt like '%xyz%' )
                    // )", with s1Sta empty only before the first term.
                    string s1Sta = string.Empty;
                    sSQL[0] += " and (";

                    string[] ss = title.Split(',');
                    for (var i = 0; i < ss.Length; i++)
                    {
                        sSQL[0] += s1Sta + " ( title like '%" + SqlText(ss[i]) + "%' ) or ( txt like '%" + SqlText(ss[i]) + "%' ) ";
                        s1Sta = " or ";
                    }

                    sSQL[0] += ")";
                }
                // Rows are sorted by title, descending.
                sSQL[0] += " ORDER BY title  DESC ";

                try
                {
                    DataSet ds = wSrv.fill(sSQL);
                    if (base.IsDBError(this, wSrv, "")) return;
                    dataGridView1.DataSource = ds.Tables[0];

                    // Hidden columns stay in the bound table, so dataGridToColumnData can still
                    // read sid and txt from the selected row.
                    ViewHelper.ColumnsHide(dataGridView1.Columns["sid"]);
                    ViewHelper.ColumnsHide(dataGridView1.Columns["txt"]);

                    ViewHelper.dataGridMiddleRight(dataGridView1, "データサイズ", DataGridViewAutoSizeColumnMode.None);
                    ViewHelper.dataGridMiddleRight(dataGridView1, "テキストサイズ", DataGridViewAutoSizeColumnMode.None);

                    ViewHelper.dataGridView_ColumnsWidth_Load(dataGridView1, this.Name, true);

                    // An empty result is reported to the user, but the grid is still rebound to
                    // the empty table.
                    if (ds.Tables[0].Rows.Count <= 0)
                    {
                        errinfo.MsgShow(this.Owner, "該当データなし");
                    }
                }
                catch (Exception ex)
                {
                    errinfo.MsgShow(this.Owner, ex);
                }
            }
        }

        /// <summary>
        /// Only file drops are accepted. Any other dragged data shows the no-drop cursor.
        /// </summary>
        private void UserControl11_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Stores and previews each dropped file, then refreshes folders and the list while keeping
        /// the scroll position.
        /// </summary>
        private void UserControl11_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            errinfo.Clear();
            try
            {
                using (new CCursor(this.Owner))
                {
                    // Each new row takes the combo text as its folder, so an empty name is refused
                    // before anything is stored.
                    if (toolStripComboBox1.ComboBox.Text == string.Empty)
                    {
                        errinfo.MsgShow(this.Owner, "フォルダ名が空白です");
                        return;
                    }

                    // Files are handled in drop order. When several are dropped, the preview ends
                    // on the last one.
                    string[] FileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                    string sFile = FileName[0];
                    for (var i = 0; i < FileName.Length; i++)
                    {
                        sFile = FileName[i];
                        DragDropFils(sFile);
                    }
                    // A negative index means the folder was typed rather than picked, so the
                    // folder list is reloaded to include it.
                    if (toolStripComboBox1.ComboBox.SelectedIndex < 0) FolderList_Load();
                    // The first visible row is remembered and restored only while it still exists
                    // after the reload.
                    int RowInd = dataGridView1.FirstDisplayedScrollingRowIndex;
                    DataList_Load(string.Empty);
                    if (dataGridView1.RowCount > RowInd) dataGridView1.FirstDisplayedScrollingRowIndex = RowInd;
                }
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this.Owner, ex);
            }
        }

        /// <summary>
        /// Routes one dropped path. A .url shortcut only navigates the browser and is not stored. A
        /// supported file is saved first and then shown in the helper or the browser. Anything else
        /// ends in an error message.
        /// </summary>
        private void DragDropFils(string name)
        {
            try
            {
                string sOpen = null;
                if (name.ToLower().EndsWith(".url"))
                {
                    string url = null;
                    using (StreamReader sr = new StreamReader(name))
                    {
                        string line2;
                        // Only the first line starting with "URL=" is used. A shortcut without one
                        // leaves url null and falls through to the error message.
                        while ((line2 = sr.ReadLine()) != null) // [InternetShortcut] の中の URL=http://... の行
                        {
                            if (line2.StartsWith("URL="))
                            {
                                url = line2.Substring(4, line2.Length - 4); // "URL=" を削除
                                break;
                            }
                        }
                    }
                    if (url != null)
                    {
                        // new Uri throws on a malformed address, and the outer catch reports it.
                        webBrowser1.Navigate(new Uri(url));
                        sOpen = name;
                    }
                }
                else
                {
                    // Unsupported extensions skip both the save and the display, so sOpen stays
                    // null and the error below is shown.
                    if (checkExtention(name) == true)
                    {
                        System.Console.WriteLine(name);
                        // The row is inserted before any preview, so a display failure does not
                        // lose the stored file.
                        Data_Save(name);

                        sOpen = name;
                        // Besides testing the extension, checkExtentionOffice switches which
                        // splitContainer3 panel is visible.
                        if (checkExtentionOffice(name) == true)
                        {
                            if (System.IO.File.Exists(GetDSOFramerFile()) == true)
                            {
                                // Office files are shown by the helper. Only the path is passed
                                // over IPC, and btoolbar chooses read-only mode.
                                m_msg.DataTrance(
                                    (btoolbar == false) ? (int)RemoteTranceObject.ClassFileInfo.Mode.OPEN : (int)RemoteTranceObject.ClassFileInfo.Mode.OPEN_READONLY,
                                    name, string.Empty);
                            }
                            else
                            {
                                errinfo.MsgShow(this.Owner, GetDSOFramerFile() + " が見つかりません。");
                            }
                        }
                        else
                        {
                            webBrowser1.Navigate(name);
                        }
                    }
                }

                // Reached with sOpen null for unsupported types and for shortcuts without a URL
                // line.
                if (sOpen == null)
                {
                    sOpen = "Error （このファイルは処理できません）：" + name;
                    errinfo.MsgShow(this.Owner, sOpen);
                    Console.WriteLine(sOpen);
                }
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this.Owner, ex);
            }
        }

        /// <summary>
        /// 表示ページを表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Logs the navigated path and whether it is a local file, both to the console and to
            // the warning log.
            Console.WriteLine(e.Url.AbsolutePath);
            Console.WriteLine(e.Url.IsFile.ToString());
            errinfo.WarningLog(this, e.Url.AbsolutePath, MethodBase.GetCurrentMethod().Name);
            errinfo.WarningLog(this, e.Url.IsFile.ToString(), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// paneinvizible
        /// </summary>
        /// <param name="bCollapsed"></param>
        private void splitContainer3_Panel1Collapsed(bool bCollapsed)
        {
            // Exactly one panel is visible at a time: true shows Panel2 (the helper host) and
            // false shows Panel1 (the browser).
            this.splitContainer3.Panel1Collapsed = (bCollapsed);
            this.splitContainer3.Panel2Collapsed = !(bCollapsed);
        }

        /// <summary>
        /// Extentionのチェック
        /// </summary>
        /// <param name="absolutePath"></param>
        /// <returns></returns>
        private bool checkExtentionOffice(string absolutePath)
        {
            // Excel, Word and PowerPoint extensions. The extension is lower-cased first, so
            // ".DOCX" also matches. On a match Panel2 is shown, otherwise Panel1.
            string[] exs = { ".xls", ".xlsx", ".xlsm", ".doc", ".docx", ".docm", ".ppt", ".pptx" };
            //拡張子を小文字で取得
            System.String ext = System.IO.Path.GetExtension(absolutePath).ToLower();
            if (System.Array.IndexOf(exs, ext) >= 0)
            {
                splitContainer3_Panel1Collapsed(true);
                return true;
            }

            splitContainer3_Panel1Collapsed(false);
            return false;
        }

        /// <summary>
        /// Extentionのチェック
        /// </summary>
        /// <param name="absolutePath"></param>
        /// <returns></returns>
        private bool checkExtention(string absolutePath)
        {
            // A path is supported when its lower-cased extension is in any of the four groups:
            // Office, images, HTML, or PDF/text/ini. A file without an extension gives "" and is
            // rejected.
            string[] exs = { ".xls", ".xlsx", ".xlsm", ".doc", ".docx", ".docm", ".ppt", ".pptx" };
            string[] exp = { ".jpeg", ".jpg", ".png", ".tiff", ".gif", ".bmp" };
            string[] exh = { ".htm", ".html" };
            string[] exm = { ".pdf", ".txt", ".ini" };

            //拡張子を小文字で取得
            System.String ext = System.IO.Path.GetExtension(absolutePath).ToLower();

            if (System.Array.IndexOf(exm, ext) >= 0)
            {
                return true;
            }

            if (System.Array.IndexOf(exh, ext) >= 0)
            {
                return true;
            }

            if (System.Array.IndexOf(exp, ext) >= 0)
            {
                return true;
            }

            if (System.Array.IndexOf(exs, ext) >= 0)
            {
                return true;
            }

            return false;
        }

        private string GetNextIndex(string strKey, string strTable)
        {
            // Next key as MAX + 1. NVL makes an empty table give 1. For example, a current maximum
            // of 41 gives 42.
            string sSQL = " SELECT NVL(MAX(" + strKey + "),0)+1 FROM " + strTable;
            return sSQL;
        }

        private string GetNextIndexSQLite(string strKey, string strTable)
        {
            // Without NVL an empty table yields NULL, and Data_Save turns an empty scalar result
            // into "1".
            string sSQL = " SELECT MAX(" + strKey + ") + 1 FROM " + strTable;
            return sSQL;
        }

        /// <summary>
        /// Truncate Byte
        /// </summary>
        private string Truncate(string s, int maxLength)
        {
            // Cuts text to fewer than maxLength Shift_JIS bytes. For example, "あいう" (2 bytes each)
            // with maxLength 5 keeps "あ" (total 2) and "い" (total 4), then stops at "う" because 6
            // ≥ 5, returning "あい".
            var enc = Encoding.GetEncoding("Shift_JIS");
            // A string already under the limit is returned unchanged. One exactly at maxLength
            // bytes is still cut.
            if (enc.GetByteCount(s) < maxLength)
                return s;
            // サロゲートペアを意識しながら文字数を数える
            char[] chars = s.ToCharArray();
            int byteCount = 0; // 現時点のバイト数
            int i;
            for (i = 0; i < chars.Length; i++)
            {
                int count = 1;
                // A surrogate that is not the last char is measured together with the next char,
                // so a pair is never split. A surrogate in the last position is counted alone.
                if (i < chars.Length - 1 // high-surrogate判定はサロゲートペアの先頭の場合のみ
                    && Char.IsSurrogate(chars[i]))
                    count = 2; // サロゲートペアは4バイト分

                int increment = enc.GetByteCount(chars, i, count); // 増加バイト数
                if (byteCount + increment >= maxLength) // 閾値を超えた
                    break;
                // Together with the loop's i++ this moves past both halves of a pair. i then marks
                // the cut position used by Substring.
                i += count - 1; // サロゲートペアの場合は2文字分進める
                byteCount += increment;
            }
            // サロゲートペアを意識した位置で文字列を省略
            Console.WriteLine("Byte : " + enc.GetByteCount(s.Substring(0, i)));
            return s.Substring(0, i);
        }

        /// <summary>
        /// Inserts one dropped file as a new row: the raw bytes go into DATABUF, and the extracted
        /// text goes into txt under the folder in the combo box.
        /// </summary>
        private void Data_Save(string name)
        {
            errinfo.Clear();

            try
            {
                string stitle = System.IO.Path.GetFileNameWithoutExtension(name);
                string sext = System.IO.Path.GetExtension(name);
                string suid = (SysKobo.DBService.Public.ps_user_id == string.Empty) ? "000000" : SysKobo.DBService.Public.ps_user_id;

                //バイナリーファイルの読み込み           
                FileStream fs = new FileStream(name, FileMode.Open, FileAccess.Read);
                // The whole file is read into memory and later bound as the :blobdata parameter.
                Byte[] buf = new Byte[fs.Length];
                fs.Read(buf, 0, buf.Length);
                fs.Close();

                // Apostrophes become the full-width ’, because this text is placed in a quoted
                // literal below without passing through SqlText.
                string stxt = _Office2Txt.xdoc2txt2exe(name, bxdoc2txt, string.Empty, true).Replace("'", "’");
                Console.WriteLine("Length : " + stxt.Length.ToString());
                // The byte limit is applied only on Oracle. Other databases store the full
                // extracted text.
                if (stxt.Length > 0 && wSrv.DBType == DBparam.DBT.Oracle)
                {
                    stxt = this.Truncate(stxt, nMaxLen);
                }

                string[] sSQL = { "" };
                // SQLite and ODBC use the form without NVL, and other database types use NVL.
                if (wSrv.DBType == DBparam.DBT.ODBC || wSrv.DBType == DBparam.DBT.SQLite)
                {
                    sSQL[0] = GetNextIndexSQLite("SID", "t_filedata");
                }
                else
                {
                    sSQL[0] = GetNextIndex("SID", "t_filedata");
                }
                // The scalar result arrives as a string. An empty result (an empty table under the
                // form without NVL) starts keys at "1".
                string sNextSid = wSrv.ExecuteScalar(sSQL[0]);
                if (sNextSid == string.Empty)
                {
                    sNextSid = "1";
                }

                // sid is written as a quoted literal, title, ext and folder go through SqlText,
                // and the file bytes are bound to the :blobdata placeholder.
                sSQL[0] = "insert into t_filedata(sid, title, ext, user_id, folder, txt, databuf ) values (";
                sSQL[0] += "'" + sNextSid + "',";
                sSQL[0] += "'" + SqlText(stitle) + "',";
                sSQL[0] += "'" + SqlText(sext) + "',";
                sSQL[0] += "'" + suid + "',";
                sSQL[0] += "'" + SqlText(toolStripComboBox1.ComboBox.Text) + "',";
                sSQL[0] += "'" + stxt + "',";
                sSQL[0] += " :blobdata)";

                wSrv.CRLFExecuteNonQuery(sSQL, buf);
                // Any database error is shown to the user. Nothing follows in this method, so the
                // result is not checked.
                base.IsDBError(this, wSrv, "");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                errinfo.MsgShow(this.Owner, ex);
            }
        }

        /// <summary>
        /// Soft-deletes the selected row by setting DEL = 1. The USER_ID condition means another
        /// user's row is left unchanged, without any message.
        /// </summary>
        private void 削除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string sid = ViewHelper.dataGridToColumnData(dataGridView1, "sid");
            string suid = (SysKobo.DBService.Public.ps_user_id == string.Empty) ? "000000" : SysKobo.DBService.Public.ps_user_id;

            string[] sSQL = { "update t_filedata SET " };
            sSQL[0] += " DEL = 1 ";
            sSQL[0] += " where sid = '" + sid + "'";
            sSQL[0] += " and USER_ID = '" + suid + "'";

            wSrv.ExecuteNonQuery(sSQL);
            // A failure here is only logged, and both lists are still reloaded.
            if (dbsvex.IsServiceError(wSrv))
            {
                Console.WriteLine(wSrv.ws_errorMsg);
                errinfo.WarningLog(this, wSrv.ws_errorMsg, MethodBase.GetCurrentMethod().Name);
            }

            FolderList_Load();
            DataList_Load(string.Empty);
        }

        /// <summary>
        /// Attached by ShowInForm and logs the embedded process's id, exit code and exit time.
        /// Failures while reading these values are only logged.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            try
            {
                Process p = sender as Process;
                string str = string.Format("Process_Exited : {0} {1} {2}", p.Id, p.ExitCode, p.ExitTime);
                Console.WriteLine(str);
                errinfo.WarningLog(this, str, MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Closes the window embedded by ShowInForm. Panel2.Tag holds "window;pid;window;pid", and
        /// message 1025 is posted to the third field's window.
        /// </summary>
        private void OfficeKill()
        {
            if (splitContainer3.Panel2.Tag != null)
            {
                string[] stts = splitContainer3.Panel2.Tag.ToString().Split(';');
                // The Tag holds handles as decimal text. If the first handle no longer names a
                // window, nothing is posted and the Tag stays as it is.
                bool isApp = Win32Api.IsWindow((IntPtr)int.Parse(stts[0]));
                if (isApp == true)
                {
                    // GetProcessById throws when no process has that id. Both callers run
                    // OfficeKill inside a try block.
                    Process pp = Process.GetProcessById(int.Parse(stts[1]));
                    if (pp != null)
                    {
                        Win32Api.PostMessage((IntPtr)int.Parse(stts[2]), 1025u, (IntPtr)0, (IntPtr)0);
                        splitContainer3.Panel2.Tag = null;
                    }
                }
            }
        }

        /// <summary>
        /// 指定プロセスをフォームとして埋め込む
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool ShowInForm(Process p, Process pp)
        {
            // Embeds p's main window into Panel2 while both p and the launcher pp are still
            // running. Any exception makes the method return false.
            Form F;
            try
            {
                //その、プロセスが終了してなくて
                if (p.HasExited != true && pp.HasExited != true)
                {
                    //捕まえたプロセスの終了を監視する。
                    p.EnableRaisingEvents = true;
                    // Only p's exit is watched, and it is logged through Process_Exited.
                    p.Exited += new EventHandler(this.Process_Exited);

                    Win32Api.SetParent(p.MainWindowHandle, this.splitContainer3.Panel2.Handle);

                    // Records p's window and id and pp's window and id in that order, separated by
                    // ';'. OfficeKill and Panel_MouseHover parse this later.
                    splitContainer3.Panel2.Tag = string.Format("{0};{1};{2};{3}", p.MainWindowHandle, p.Id.ToString(), pp.MainWindowHandle, pp.Id.ToString());
                    //その、プロセスで持ってるコントロールのフォームを習得する。
                    F = (Form)Control.FromHandle(p.MainWindowHandle);

                    //その、取得してきたFが空じゃないなら
                    if (F != null)
                    {
                        F.FormBorderStyle = FormBorderStyle.None;
                        F.TopLevel = false;
                        F.Dock = DockStyle.Fill;
                    }
                    // The same fixed style and full-panel size as the helper window in
                    // CreateDSOFramerEx.
                    Win32Api.SetWindowLong(p.MainWindowHandle, Win32Api.GWL_STYLE, 0x10010000u);
                    Win32Api.MoveWindow(p.MainWindowHandle, 0, 0, splitContainer3.Panel2.Size.Width, splitContainer3.Panel2.Size.Height, 1);

                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private void Panel_MouseHover(object sender, EventArgs e)
        {
            // Re-fits the window whose handle is the first field of the panel's Tag. A panel
            // without a Tag is ignored.
            SplitterPanel panel = sender as SplitterPanel;
            if (panel.Tag == null)
                return;
            string[] ss = panel.Tag.ToString().Split(';');
            if (Win32Api.IsWindow((IntPtr)int.Parse(ss[0])) == true)
            {
                Win32Api.MoveWindow((IntPtr)int.Parse(ss[0]), 0, 0, panel.Size.Width, panel.Size.Height, 1);
            }
        }

        private void dataGridView1_DoubleClick(object sender, EventArgs e)
        {
            // Writes the selected row's blob to a new file in the filedata directory and opens it.
            // Office files go to the helper and other types go to the browser.
            string sid = ViewHelper.dataGridToColumnData(dataGridView1, "sid");
            string stitle = ViewHelper.dataGridToColumnData(dataGridView1, "名称");
            string sext = ViewHelper.dataGridToColumnData(dataGridView1, "拡張子");
            // All three values are needed to build the file name, so a row missing any of them is
            // ignored.
            if (sid == string.Empty || stitle == string.Empty || sext == string.Empty) return;

            string sdataDir = System.IO.Path.Combine(SysKobo.Stdlib.Tool.GetPersonalPath(), gFileDataDir);
            using (new CCursor(this.Owner))
            {
                //ファイルをOpen
                try
                {
                    // Earlier temp files are removed, or the directory is created. A failure here
                    // is only logged and the open is still tried.
                    if (System.IO.Directory.Exists(sdataDir) == true)
                    {
                        string[] sFiles = System.IO.Directory.GetFiles(sdataDir);
                        foreach (string sfile in sFiles)
                        {
                            System.IO.File.Delete(sfile);
                        }
                    }
                    else
                    {
                        System.IO.Directory.CreateDirectory(sdataDir);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
                }

                try
                {
                    // For example, title "a/b" with ext ".pdf" becomes "a_b_" followed by a
                    // 14-digit timestamp and ".pdf", so every open writes a fresh file name.
                    string sfile = sdataDir + "\\" + FileText(stitle) + DateTime.Now.ToString("_yyyyMMddHHmmss") + sext;

                    string[] sSQL = { "select DATABUF from t_filedata " };
                    sSQL[0] += " where sid = '" + sid + "'";
                    DataSet ds = wSrv.fill(sSQL);

                    // The row must come back exactly once. A null DATABUF would fail the byte[]
                    // cast, and the catch shows the message.
                    if (dbsvex.IsServiceError(wSrv) == false && ds.Tables[0].Rows.Count == 1)
                    {
                        DataRow dr0 = ds.Tables[0].Rows[0];

                        MemoryStream ms = new MemoryStream((byte[])dr0["DATABUF"]);

                        FileStream fileStream = new FileStream(sfile, FileMode.Create, FileAccess.Write);
                        fileStream.Write(ms.ToArray(), 0, ms.ToArray().Length);

                        fileStream.Close();
                        fileStream.Dispose();

                        ms.Dispose();

                        // This call also switches panels: Panel2 for Office files, Panel1
                        // otherwise.
                        if (checkExtentionOffice(sfile) == true)
                        {
                            if (System.IO.File.Exists(GetDSOFramerFile()) == true)
                            {
                                m_msg.DataTrance(
                                    (btoolbar == false) ? (int)RemoteTranceObject.ClassFileInfo.Mode.OPEN : (int)RemoteTranceObject.ClassFileInfo.Mode.OPEN_READONLY,
                                    sfile, string.Empty);
                            }
                            else
                            {
                                errinfo.MsgShow(this.Owner, GetDSOFramerFile() + " が見つかりません。");
                            }
                        }
                        else
                        {
                            // The false argument keeps the navigation in this browser control
                            // rather than a new window.
                            webBrowser1.Navigate(sfile, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    errinfo.MsgShow(this.Owner, ex.Message);
                }
            }
        }

        private void 検索ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // InputBox returns an empty string on Cancel, so Cancel leaves the list unchanged.
            string title = Microsoft.VisualBasic.Interaction.InputBox("検索文字", this.thisOwnerForms.Text);
            if (title == string.Empty) return;

            DataList_Load(title);
        }

        /// <summary>
        /// Starts in my-data mode: only the current user's rows, including hidden ones.
        /// </summary>
        private bool bmydata = true;
        private void myデータのみToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both lists are rebuilt because the folder counts and the rows depend on the mode.
            this.bmydata = !bmydata;

            FolderList_Load();
            DataList_Load(string.Empty);
        }

        private void ツールバー表示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.btoolbar = !btoolbar;
        }

        /// <summary>
        /// Syncs the check marks with the flags each time the menu opens, and decides which items
        /// may be used for the selected row.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ツールバー表示ToolStripMenuItem.Checked = btoolbar;
            myデータのみToolStripMenuItem.Checked = bmydata;

            // Hiding applies only in my-data mode. The item is checked when the row's 表示 cell
            // holds "Hide".
            if (bmydata == true)
            {
                非表示ToolStripMenuItem.Visible = true;
                string sclose = ViewHelper.dataGridToColumnData(dataGridView1, "表示");
                非表示ToolStripMenuItem.Checked = (sclose == string.Empty) ? false : true;
            }
            else
            {
                非表示ToolStripMenuItem.Visible = false;
            }

            if (bxd2txlib == true || bxdoc2txt == true)
            {
                // The automatic-text item needs a text extractor, and even then it is visible only
                // when KeyIsShiftCtrl(true) returns true.
                検索テキスト自動入力ToolStripMenuItem.Visible = SysKobo.Stdlib.Tool.KeyIsShiftCtrl(true);
            }
            else
            {
                検索テキスト自動入力ToolStripMenuItem.Visible = false;
            }
        }

        /// <summary>
        /// Flips the row's CLOSE flag. An empty 表示 cell sets 1 and shows "Hide", otherwise 0 and
        /// empty. Only the grid cell is updated, with no reload.
        /// </summary>
        private void 非表示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            string sid = ViewHelper.dataGridToColumnData(dataGridView1, "sid");
            string sclose = ViewHelper.dataGridToColumnData(dataGridView1, "表示");

            string[] sSQL = { "update t_filedata SET " };
            sSQL[0] += " close = " + ((sclose == string.Empty) ? "1" : "0");
            sSQL[0] += " where sid = '" + sid + "'";

            wSrv.ExecuteNonQuery(sSQL);
            if (base.IsDBError(this, wSrv, "")) return;
            if (sclose == string.Empty)
            {
                ViewHelper.dataGridToSetValue(dataGridView1, "表示", "Hide");
            }
            else
            {
                ViewHelper.dataGridToSetValue(dataGridView1, "表示", string.Empty);
            }
        }

        /// <summary>
        /// orientation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 表示切り替えToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches the split between side-by-side and stacked, and saves "True" for Vertical
            // so Load restores the same layout.
            bool b = false;
            if (splitContainer1.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                splitContainer1.Orientation = System.Windows.Forms.Orientation.Vertical;
                b = true;
            }
            else
            {
                splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
                b = false;
            }

            iniFile.WriteIniString(this.Name, "Orientation", b.ToString());
        }

        /// <summary>
        /// Renames the selected row in the database and in the grid cell. Cancel or an empty entry
        /// changes nothing.
        /// </summary>
        private void 名称変更ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            string sid = ViewHelper.dataGridToColumnData(dataGridView1, "sid");
            string stitle = ViewHelper.dataGridToColumnData(dataGridView1, "名称");

            stitle = Microsoft.VisualBasic.Interaction.InputBox("名称を入力してください。", this.thisOwnerForms.Text, stitle);
            if (stitle == string.Empty) return;
            string[] sSQL = { "update t_filedata SET " };
            sSQL[0] += " TITLE = '" + SqlText(stitle) + "'";
            sSQL[0] += " where sid = '" + sid + "'";

            wSrv.ExecuteNonQuery(sSQL);
            if (base.IsDBError(this, wSrv, "")) return;
            ViewHelper.dataGridToSetValue(dataGridView1, "名称", stitle);
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change of folder, picked or typed into a matching item, reloads the list without
            // a keyword filter.
            DataList_Load(string.Empty);
        }

        /// <summary>
        /// Replaces the row's search text with what the user typed. An empty entry is treated as
        /// Cancel, so txt cannot be cleared this way.
        /// </summary>
        private void テキスト設定ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            string sid = ViewHelper.dataGridToColumnData(dataGridView1, "sid");
            string stext = ViewHelper.dataGridToColumnData(dataGridView1, "txt");

            stext = Microsoft.VisualBasic.Interaction.InputBox("検索テキスト設定", this.thisOwnerForms.Text, stext);
            if (stext == string.Empty) return;

            string[] sSQL = { "update t_filedata SET " };
            sSQL[0] += " txt = '" + SqlText(stext) + "'";
            sSQL[0] += " where sid = '" + sid + "'";

            wSrv.ExecuteNonQuery(sSQL);
            if (base.IsDBError(this, wSrv, "")) return;
            ViewHelper.dataGridToSetValue(dataGridView1, "txt", stext);
        }

        /// <summary>
        /// Rebuilds the row's search text from its stored file. The blob is written to filedata
        /// under the title plus extension, extracted again and stored in txt.
        /// </summary>
        private void 検索テキスト自動入力ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            string sid = ViewHelper.dataGridToColumnData(dataGridView1, "sid");
            string sname = ViewHelper.dataGridToColumnData(dataGridView1, "名称");
            string sext = ViewHelper.dataGridToColumnData(dataGridView1, "拡張子");
            string stext = ViewHelper.dataGridToColumnData(dataGridView1, "txt");
            if (sid == string.Empty || sname == string.Empty || sext == string.Empty) return;

            try
            {
                string sdataDir = System.IO.Path.Combine(SysKobo.Stdlib.Tool.GetPersonalPath(), gFileDataDir);
                // If the directory is missing, GetFiles throws and only a log entry results. The
                // next block creates the directory.
                string[] sFiles = System.IO.Directory.GetFiles(sdataDir);
                foreach (string sfile in sFiles)
                {
                    System.IO.File.Delete(sfile);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
            }

            try
            {
                string sdataDir = System.IO.Path.Combine(SysKobo.Stdlib.Tool.GetPersonalPath(), gFileDataDir);
                if (System.IO.Directory.Exists(sdataDir) == false)
                {
                    System.IO.Directory.CreateDirectory(sdataDir);
                }

                // No timestamp is added here, unlike the double-click path, so the same row always
                // maps to the same file name.
                string sfile = sdataDir + "\\" + FileText(sname) + sext;
                string[] sSQL = { "select DATABUF from t_filedata " };
                sSQL[0] += " where sid = '" + sid + "'";
                DataSet ds = wSrv.fill(sSQL);
                if (dbsvex.IsServiceError(wSrv) == false && ds.Tables[0].Rows.Count == 1)
                {
                    DataRow dr0 = ds.Tables[0].Rows[0];

                    MemoryStream ms = new MemoryStream((byte[])dr0["DATABUF"]);

                    FileStream fileStream = new FileStream(sfile, FileMode.Create, FileAccess.Write);
                    fileStream.Write(ms.ToArray(), 0, ms.ToArray().Length);

                    fileStream.Close();
                    fileStream.Dispose();

                    ms.Dispose();

                    string stxt = _Office2Txt.xdoc2txt2exe(sfile, bxdoc2txt, string.Empty, true).Replace("'", "’");
                    if (wSrv.DBType == DBparam.DBT.Oracle)
                    {
                        stxt = this.Truncate(stxt, nMaxLen);
                    }
                    // An empty extraction result leaves the stored txt unchanged.
                    if (stxt == string.Empty) return;

                    sSQL[0] = "update t_filedata SET " ;
                    // stxt is inserted without SqlText. Apostrophes were already replaced by ’
                    // when it was extracted.
                    sSQL[0] += " txt = '" + stxt + "'";
                    sSQL[0] += " where sid = '" + sid + "'";

                    wSrv.CRLFExecuteNonQuery(sSQL);
                    if (base.IsDBError(this, wSrv, "")) return;

                    ViewHelper.dataGridToSetValue(dataGridView1, "txt", stxt);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                errinfo.MsgShow(this.Owner, ex);
            }
        }

        private void 再読込ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reloads the current folder without a filter and restores the first visible row if it
            // still exists.
            int RowInd = dataGridView1.FirstDisplayedScrollingRowIndex;
            DataList_Load(string.Empty);
            if (dataGridView1.RowCount > RowInd) dataGridView1.FirstDisplayedScrollingRowIndex = RowInd;
        }

        /// <summary>
        /// Copies freshly extracted text from the stored file to the clipboard, not the txt column,
        /// so manual edits to txt are not what gets copied.
        /// </summary>
        private void テキストのコピーToolStripMenuItem_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            string sid = ViewHelper.dataGridToColumnData(dataGridView1, "sid");
            string sname = ViewHelper.dataGridToColumnData(dataGridView1, "名称");
            string sext = ViewHelper.dataGridToColumnData(dataGridView1, "拡張子");
            string stext = ViewHelper.dataGridToColumnData(dataGridView1, "txt");
            if (sid == string.Empty || sname == string.Empty || sext == string.Empty) return;

            string sdataDir = System.IO.Path.Combine(SysKobo.Stdlib.Tool.GetPersonalPath(), gFileDataDir);
            try
            {
                string[] sFiles = System.IO.Directory.GetFiles(sdataDir);
                foreach (string sfile in sFiles)
                {
                    System.IO.File.Delete(sfile);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
            }
            try
            {
                if (System.IO.Directory.Exists(sdataDir) == false)
                {
                    System.IO.Directory.CreateDirectory(sdataDir);
                }

                string sfile = sdataDir + "\\" + FileText(sname) + sext;

                string[] sSQL = { "select DATABUF from t_filedata " };
                sSQL[0] += " where sid = '" + sid + "'";
                DataSet ds = wSrv.fill(sSQL);
                if (base.IsDBError(this, wSrv, "")) return;

                if (ds.Tables[0].Rows.Count == 1)
                {
                    DataRow dr0 = ds.Tables[0].Rows[0];

                    MemoryStream ms = new MemoryStream((byte[])dr0["DATABUF"]);

                    FileStream fileStream = new FileStream(sfile, FileMode.Create, FileAccess.Write);
                    fileStream.Write(ms.ToArray(), 0, ms.ToArray().Length);

                    fileStream.Close();
                    fileStream.Dispose();

                    ms.Dispose();
                    string stxt = _Office2Txt.xdoc2txt2exe(sfile, bxdoc2txt, string.Empty, true).Replace("'", "’");
                    // SetText throws for an empty string, and the catch below reports it.
                    Clipboard.SetText(stxt);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                errinfo.MsgShow(this.Owner, ex);
            }
        }

        /// <summary>
        /// Starts OfficeWorker.exe from the application directory for strFile, then embeds the
        /// window of the process found for that file name. OfficeKill first closes any window
        /// embedded earlier.
        /// </summary>
        private void OpenOfficeFile(string strFile, string strData)
        {
            if (strFile == string.Empty) return;
            errinfo.Clear();

            try
            {
                OfficeKill();

                string strexe = System.IO.Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName);
                Console.WriteLine(strexe);

                // For example, host App with file C:\x\a.xlsx and data D gives: App "C:\x\a.xlsx"
                // D. The quotes keep paths with spaces as one argument.
                string strArguments = string.Format("{0} \"{1}\" {2}", strexe, strFile, strData);

                string strpath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.FileName = strpath + @"\OfficeWorker.exe";
                processStartInfo.Arguments = strArguments;
                processStartInfo.UseShellExecute = false;
                processStartInfo.ErrorDialog = true;
                processStartInfo.ErrorDialogParentHandle = Handle;
                processStartInfo.WorkingDirectory = strpath;
                processStartInfo.CreateNoWindow = true;

                Process p = Process.Start(processStartInfo);
                p.EnableRaisingEvents = true;
                // With SynchronizingObject set to this form, Exited is raised on the UI thread.
                p.SynchronizingObject = this;
                p.Exited += new EventHandler(p_Exited);
                // -1 waits without a time limit until the worker's message loop is idle.
                p.WaitForInputIdle(-1);
                lProcess.Add(p);

                // 内包表示処理
                int pId = UseDBAccess.UsePublic.GetProcessId(this, System.IO.Path.GetFileName(strFile), 100, 0, p);
                if (pId >= 0)
                {
                    Process pp = Process.GetProcessById(pId);
                    if (pp != null
                        && pp.HasExited == false)
                    {
                        pp.WaitForInputIdle(100);
                        // The found process is embedded and the worker is the second argument, so
                        // the Tag's third field, used by OfficeKill, is the worker's window.
                        this.ShowInForm(pp, p);
                    }
                }
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this.Owner, ex);
            }
        }

        private void p_Exited(object sender, System.EventArgs e)
        {
            Process p = (Process)sender;

            // Logs the exited process id and the event arguments to the warning log and the
            // console.
            errinfo.WarningLog(this, p.Id.ToString() + " 終了しました。", MethodBase.GetCurrentMethod().Name);
            errinfo.WarningLog(this, e.ToString(), MethodBase.GetCurrentMethod().Name);

            Console.WriteLine(p.Id.ToString() + " 終了しました。");
            Console.WriteLine(e.ToString());
        }

        private void UserControl11_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // TERM is sent in its own try, so an unreachable helper does not stop the cleanup
                // below.
                try
                {
                    m_msg.DataTrance((int)RemoteTranceObject.ClassFileInfo.Mode.TERM, string.Empty, string.Empty);
                }
                catch (Exception ex)
                {
                    errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
                }

                OfficeKill();
                // Kills every tracked process that is still running. An exception ends the loop
                // and is only logged.
                foreach (Process p in lProcess)
                {
                    if (p.HasExited == false)
                    {
                        p.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            // Closes the tab hosting this view through the base class.
            this.CloseTabPage(this);
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container created in InitializeComponent, which owns the
            // context menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the view: the grid sits in the fixed-width left panel, splitContainer3 on the
        /// right holds the browser in Panel1 and an empty Panel2 for external windows, and the
        /// toolbar holds the close button and the folder combo.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControl11));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.再読込ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.検索ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.非表示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.名称変更ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.myデータのみToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ツールバー表示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.テキスト設定ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.検索テキスト自動入力ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.テキストのコピーToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.表示切り替えToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.削除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 39);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer1.Size = new System.Drawing.Size(655, 430);
            this.splitContainer1.SplitterDistance = 355;
            this.splitContainer1.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(355, 430);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.DoubleClick += new System.EventHandler(this.dataGridView1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.再読込ToolStripMenuItem,
            this.検索ToolStripMenuItem,
            this.非表示ToolStripMenuItem,
            this.名称変更ToolStripMenuItem,
            this.myデータのみToolStripMenuItem,
            this.ツールバー表示ToolStripMenuItem,
            this.テキスト設定ToolStripMenuItem,
            this.検索テキスト自動入力ToolStripMenuItem,
            this.テキストのコピーToolStripMenuItem,
            this.toolStripSeparator1,
            this.表示切り替えToolStripMenuItem,
            this.削除ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(182, 252);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // 再読込ToolStripMenuItem
            // 
            this.再読込ToolStripMenuItem.Name = "再読込ToolStripMenuItem";
            this.再読込ToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.再読込ToolStripMenuItem.Text = "再読込";
            this.再読込ToolStripMenuItem.Click += new System.EventHandler(this.再読込ToolStripMenuItem_Click);
            // 
            // 検索ToolStripMenuItem
            // 
            this.検索ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Search;
            this.検索ToolStripMenuItem.Name = "検索ToolStripMenuItem";
            this.検索ToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.検索ToolStripMenuItem.Text = "検索";
            this.検索ToolStripMenuItem.Click += new System.EventHandler(this.検索ToolStripMenuItem_Click);
            // 
            // 非表示ToolStripMenuItem
            // 
            this.非表示ToolStripMenuItem.Name = "非表示ToolStripMenuItem";
            this.非表示ToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.非表示ToolStripMenuItem.Text = "非表示";
            this.非表示ToolStripMenuItem.Click += new System.EventHandler(this.非表示ToolStripMenuItem_Click);
            // 
            // 名称変更ToolStripMenuItem
            // 
            this.名称変更ToolStripMenuItem.Name = "名称変更ToolStripMenuItem";
            this.名称変更ToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.名称変更ToolStripMenuItem.Text = "名称変更";
            this.名称変更ToolStripMenuItem.Click += new System.EventHandler(this.名称変更ToolStripMenuItem_Click);
            // 
            // myデータのみToolStripMenuItem
            // 
            this.myデータのみToolStripMenuItem.Name = "myデータのみToolStripMenuItem";
            this.myデータのみToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.myデータのみToolStripMenuItem.Text = "Myデータのみ";
            this.myデータのみToolStripMenuItem.Click += new System.EventHandler(this.myデータのみToolStripMenuItem_Click);
            // 
            // ツールバー表示ToolStripMenuItem
            // 
            this.ツールバー表示ToolStripMenuItem.Name = "ツールバー表示ToolStripMenuItem";
            this.ツールバー表示ToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.ツールバー表示ToolStripMenuItem.Text = "ツールバー表示";
            this.ツールバー表示ToolStripMenuItem.Click += new System.EventHandler(this.ツールバー表示ToolStripMenuItem_Click);
            // 
            // テキスト設定ToolStripMenuItem
            // 
            this.テキスト設定ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Modify;
            this.テキスト設定ToolStripMenuItem.Name = "テキスト設定ToolStripMenuItem";
            this.テキスト設定ToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.テキスト設定ToolStripMenuItem.Text = "検索テキスト入力";
            this.テキスト設定ToolStripMenuItem.Click += new System.EventHandler(this.テキスト設定ToolStripMenuItem_Click);
            // 
            // 検索テキスト自動入力ToolStripMenuItem
            // 
            this.検索テキスト自動入力ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Modify;
            this.検索テキスト自動入力ToolStripMenuItem.Name = "検索テキスト自動入力ToolStripMenuItem";
            this.検索テキスト自動入力ToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.検索テキスト自動入力ToolStripMenuItem.Text = "検索テキスト自動入力";
            this.検索テキスト自動入力ToolStripMenuItem.Click += new System.EventHandler(this.検索テキスト自動入力ToolStripMenuItem_Click);
            // 
            // テキストのコピーToolStripMenuItem
            // 
            this.テキストのコピーToolStripMenuItem.Name = "テキストのコピーToolStripMenuItem";
            this.テキストのコピーToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.テキストのコピーToolStripMenuItem.Text = "テキストのコピー";
            this.テキストのコピーToolStripMenuItem.Click += new System.EventHandler(this.テキストのコピーToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(178, 6);
            // 
            // 表示切り替えToolStripMenuItem
            // 
            this.表示切り替えToolStripMenuItem.Name = "表示切り替えToolStripMenuItem";
            this.表示切り替えToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.表示切り替えToolStripMenuItem.Text = "表示切り替え";
            this.表示切り替えToolStripMenuItem.Click += new System.EventHandler(this.表示切り替えToolStripMenuItem_Click);
            // 
            // 削除ToolStripMenuItem
            // 
            this.削除ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Delete;
            this.削除ToolStripMenuItem.Name = "削除ToolStripMenuItem";
            this.削除ToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.削除ToolStripMenuItem.Text = "削除";
            this.削除ToolStripMenuItem.Click += new System.EventHandler(this.削除ToolStripMenuItem_Click);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.webBrowser1);
            this.splitContainer3.Size = new System.Drawing.Size(296, 430);
            this.splitContainer3.SplitterDistance = 144;
            this.splitContainer3.TabIndex = 1;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(144, 430);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser1_Navigated);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton6,
            this.toolStripComboBox1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(655, 39);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(73, 36);
            this.toolStripButton6.Text = "閉じる";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.MaxDropDownItems = 30;
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(350, 39);
            this.toolStripComboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // UserControl11
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(655, 469);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "UserControl11";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UserControl11_FormClosing);
            this.Load += new System.EventHandler(this.UserControl11_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.UserControl11_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.UserControl11_DragEnter);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 削除ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 検索ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem myデータのみToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 非表示ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 表示切り替えToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 名称変更ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem テキスト設定ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 検索テキスト自動入力ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 再読込ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem テキストのコピーToolStripMenuItem;
        /// <summary>
        /// Panel2 of this container hosts external process windows, and its Tag carries their
        /// handles and ids.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.ToolStripMenuItem ツールバー表示ToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        /// <summary>
        /// Its text is the current folder name, for both listing and inserting. It can be typed
        /// freely, which is how a new folder is started.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
    }
}
