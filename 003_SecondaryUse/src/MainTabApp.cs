/*
 * Menu actions for the main window. Each public method takes a MenuParam from the menu, builds a
 * child form or control, and then does one of three things: returns it wrapped in a TabPage from
 * mp.CreateTabPage, adds the page itself through UseDBAccess.Sta.MainFormTabAdd or the tab
 * control, or shows a modal dialog. Most tab-producing methods first resolve their menu entry with
 * UseDBAccess.Sta.ActionMethod. Unless mp.bForced is set, they stop when IsNoActionExit says so,
 * and several also stop when MainFormTabFind already finds a tab with that title. Table data from
 * Excel, CSV, XML or Sta queries travels through mp.dSet and mp.strTitle into one of the two
 * ShowformViewXML4 overloads, which show it in a Succession03 grid. MenuParam is changed along the
 * way (strTitle, nImageNo, dSet, strOptions), so the caller sees those values after the call.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Data.Common;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;

using SysKobo.Stdlib;
using SysKobo.DBService;
using SysKobo.Controls.DataGridMenu;
using System.Diagnostics.Contracts;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using Application = System.Windows.Forms.Application;
using static SysKobo.Controls.DataGridMenu.MenuForm;
using UseDBAccess.USuccession;
using DBBrowser;
using SecondaryUse.UForm;
using System.Net.NetworkInformation;




namespace SecondaryUse
{
    /// <summary>
    /// Has no fields. Every method works only through its MenuParam argument and the static
    /// UseDBAccess.Sta, Public and errinfo members, so nothing carries over between calls on one
    /// instance.
    /// </summary>
    internal class MainTabApp : IDisposable
    {

        /// <summary>
        /// Releases nothing, because the class has no fields. Implementing IDisposable still lets
        /// an instance be used in a using statement.
        /// </summary>
        public void Dispose()
        { }
        #region メソッド
        //FormMainの動的メソッド
        public void CreateShortCut(MenuParam mp)
        {
            // Creates one desktop .lnk for each dbb_jump row with AKBN = 1, a positive SHORTCUT
            // and MLEVEL no higher than the current menu level. Any exception ends the loop and is
            // shown to the user, so shortcuts saved before the failure stay on the desktop.
            try
            {
                // The CCursor scope covers both the database access and every shortcut write, and
                // it ends when the outer using block closes.
                using (var wc = new CCursor(mp.fOwner))
                {
                    // The "orcl_okitlhr" data server stays open until all rows have been processed
                    // and is disposed at the end of this block.
                    using (var wDBACCESS = dbsvex.SetDataServer(mp.fOwner, "orcl_okitlhr", ""))
                    {
                        // A connection failure is only written as a warning log, not shown in a
                        // message, and no shortcuts are created.
                        if (dbsvex.IsServiceError(wDBACCESS))
                        {
                            errinfo.WarningLog(mp.fOwner, wDBACCESS, MethodBase.GetCurrentMethod().Name);
                            return;
                        }
                        // Built as a one-element array because fill takes an array of statements.
                        // The MLEVEL condition limits the shortcuts to entries at or below
                        // Sta.MenuLevel; for example, level 3 appends " and MLEVEL <= 3".
                        string[] wStrSql = { " select * from dbb_jump where AKBN = 1 and SHORTCUT > 0 " };
                        wStrSql[0] += " and MLEVEL <= " + UseDBAccess.Sta.MenuLevel.ToString();
                        var dSet = wDBACCESS.fill(wStrSql);
                        // Query errors, unlike connection errors, are shown to the user in a
                        // message box rather than only logged.
                        if (dbsvex.IsServiceError(wDBACCESS))
                        {
                            errinfo.MsgShow(mp.fOwner, wDBACCESS);
                            return;
                        }
                        // Every shortcut points at this same executable; only the argument string
                        // and the icon differ from row to row.
                        var wExe = Application.ExecutablePath;
                        foreach (DataRow dRow in dSet.Tables[0].Rows)
                        {
                            // The file name comes from the INFO column and is placed in the
                            // current user's desktop folder; for example, INFO "Report" gives
                            // <Desktop>\Report.lnk.
                            var wpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), string.Format("{0}.lnk", dRow["INFO"].ToString()));
                            // The COM type is created late-bound from its CLSID and driven through
                            // InvokeMember, so no interop assembly is referenced. CreateShortcut
                            // returns the shortcut object whose properties are set below.
                            var wsh = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
                            object wShortcut = Activator.CreateInstance(wsh);
                            object wWork = wsh.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, wShortcut, new object[] { wpath });
                            wsh.InvokeMember("TargetPath", BindingFlags.SetProperty, null, wWork, new object[] { wExe });

                            // pparam is a composite format string: {0} receives ACTION, {1} the
                            // user id, {2} the department and {3} the patient number. For example,
                            // pparam "/a={0} /u={1}" with ACTION "X" and user "u1" gives "/a=X
                            // /u=u1". A placeholder index above 3 or unbalanced braces makes
                            // string.Format throw FormatException, which the outer catch reports.
                            var wAction = string.Format(dRow["pparam"].ToString(), dRow["ACTION"].ToString(),
                                Public.ps_user_id, Public.ps_department, Public.ps_patientno);
                            wsh.InvokeMember("Arguments", BindingFlags.SetProperty, null, wWork, new object[] {wAction });
                            // iconpath goes through Tool.PathReplace before it is used, the same
                            // call applied to the file options of the import methods below.
                            wsh.InvokeMember("IconLocation", BindingFlags.SetProperty, null, wWork, new object[] { Tool.PathReplace(dRow["iconpath"].ToString()) });
                            // Save writes the .lnk file. Both COM objects are then released
                            // explicitly, so each pass of the loop frees its own shortcut and
                            // shell instances instead of leaving them to the garbage collector.
                            wsh.InvokeMember("Save", BindingFlags.InvokeMethod, null, wWork, null);
                            Marshal.FinalReleaseComObject(wWork);
                            Marshal.FinalReleaseComObject(wShortcut);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Reports any failure, including one raised by the COM calls, against the owner
                // form. Nothing is retried.
                errinfo.MsgShow(mp.fOwner, err);
            }
        }
        //MainForm
        public TabPage MainDataView(MenuParam mp)
        {
            // ActionMethod resolves this method's menu entry from its own name and mp.strOptions.
            // Element 0 is the title and element 1 the image number as text; both are read after
            // the form is built.
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            // bForced bypasses the IsNoActionExit check, so a forced call builds the tab whatever
            // that check would return.
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                //社内用(CMTZEQST)
                var newform = new UseDBAccess.USuccession.Succession02();
                // form_Init receives the owner's ini file name before any other setup call on the
                // form.
                newform.form_Init(mp.fOwner.iniFile.iniFileName);
                newform.SetOwner(mp.fOwner, mp.tabCon);
                newform.MenuLevel = UseDBAccess.Sta.MenuLevel;
                // Two connection parameter sets are handed over: the "orcl_okitlhr" source and the
                // "errorlog" source.
                newform.SetDBMS(
                                dbsvex.SetDBParam(mp.fOwner, "orcl_okitlhr"),
                                dbsvex.SetDBParam(mp.fOwner, "errorlog"));
                // The five Public session values are passed in the same order in every
                // SetReplaceParams call of this class, password included.
                newform.SetReplaceParams(Public.ps_user_id, Public.ps_user_pass, Public.ps_department, Public.ps_professioncode, Public.ps_patientno);
                newform.BaseGridView = newform.dataGridView1;
                // The SQL group here is always Sta.m_ugroup, whereas SubDataView can take it from
                // mp.strOptions.
                newform.sqlGroup = UseDBAccess.Sta.m_ugroup.ToString();
                // Borderless, non-top-level and fill-docked so the form can live inside a TabPage.
                // WinForms rejects a top-level Form as a child control, so TopLevel must be false
                // before CreateTabPage.
                newform.FormBorderStyle = FormBorderStyle.None;
                newform.TopLevel = false;
                newform.Dock = DockStyle.Fill;
                newform.HideStatusBar(true, false, newform.CloseButtonText);
                newform.BaseTSSL = mp.toolLabel;
                // Show runs before the page is created, and ShowFavoriteMenu runs after Show.
                newform.Show();
                newform.ShowFavoriteMenu();

                // The title and image number are written into mp before CreateTabPage and stay in
                // mp for the caller.
                mp.strTitle = actionMethod[0];
                mp.nImageNo = Tool.atoi(actionMethod[1]);
                newPage = mp.CreateTabPage(newform);
                // After the page exists, its text is replaced by Tool.IsString applied to
                // Sta.m_GroupName and the action title.
                newPage.Text = Tool.IsString(UseDBAccess.Sta.m_GroupName, actionMethod[0]);

            }
            return newPage;
        }
        //お気に入り
        public TabPage FavoriteDataView(MenuParam mp)
        {
            // Same entry resolution and gate as MainDataView, keyed by this method's own name.
            string[] actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                //社内用(CMTZEQST)
                var newform = new UseDBAccess.USuccession.Succession04();
                newform.form_Init(mp.fOwner.iniFile.iniFileName);
                newform.SetOwner(mp.fOwner, mp.tabCon);
                newform.MenuLevel = UseDBAccess.Sta.MenuLevel;
                newform.SetDBMS(
                                dbsvex.SetDBParam(mp.fOwner, "orcl_okitlhr"),
                                dbsvex.SetDBParam(mp.fOwner, "errorlog"));
                newform.SetReplaceParams(Public.ps_user_id, Public.ps_user_pass, Public.ps_department, Public.ps_professioncode, Public.ps_patientno);
                newform.BaseGridView = newform.dataGridView1;
                // Unlike MainDataView, no sqlGroup is assigned to this form.
                newform.FormBorderStyle = FormBorderStyle.None;
                newform.TopLevel = false;
                newform.Dock = DockStyle.Fill;
                newform.HideStatusBar(true, false, newform.CloseButtonText);
                newform.BaseTSSL = mp.toolLabel;
                // IsFavorite is checked after setup but before Show. Results 0 or 1 lead to null,
                // so no tab is created; 2 and above continue to the page.
                if (newform.IsFavorite() < 2)
                {//お気に入りデータがないかエラー
                    // Disposed here because no TabPage will hold the form that was never shown.
                    newform.Dispose();
                    return null;
                }
                newform.Show();
                newform.ShowFavoriteMenu();

                mp.strTitle = actionMethod[0];
                mp.nImageNo = Tool.atoi(actionMethod[1]);
                newPage = mp.CreateTabPage(newform);

            }
            return newPage;
        }
        //社内用メニュー
        public TabPage SelectGroupsDataView(MenuParam mp)
        {
            // Same entry resolution and gate as the other menu actions, keyed by this method's
            // name.
            string[] actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            // The Form15 dialog is modal and disposed as soon as it closes. Any result other than
            // OK abandons the whole action.
            using (var p = new SecondaryUse.UForm.Form15())
            {
                p.form_Init(mp.fOwner.iniFile.iniFileName);
                var ret = mp.ShowDialog(p);
                if (ret != DialogResult.OK)
                { return null; }
            }
            // Runs after the dialog has closed, so Sta.sqlGroupName and Sta.utgroup are read as
            // they are at that moment.
            mp.SetString(UseDBAccess.Sta.sqlGroupName, UseDBAccess.Sta.utgroup.ToString(), string.Empty);
            // The page itself is built by SubDataView, which repeats no gate or duplicate check.
            return SubDataView(mp);

        }
        //ローカルファイルSQL
        public TabPage LocalDataView(MenuParam mp)
        {
            // mp.fOwner must be a MainForm. The as-cast yields null for any other form, and fOwn
            // is dereferenced a few lines below.
            var fOwn = mp.fOwner as MainForm;

            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                //sqlフォルダから読み込むマスターリスト
                var newform = new UseDBAccess.USuccession.Succession01();
                newform.form_Init(fOwn.iniFile.iniFileName);
                // The SQL folder comes from the main form. This view has no ActionMethod lookup
                // and no IsNoActionExit gate.
                newform.SqlDirectory = fOwn.SqlDirectory;
                newform.SetReplaceParams(Public.ps_user_id, Public.ps_user_pass, Public.ps_department, Public.ps_professioncode, Public.ps_patientno);
                newform.SetOwner(mp.fOwner, mp.tabCon);
                newform.MenuLevel = UseDBAccess.Sta.MenuLevel;
                newform.SetDBMS(
                                dbsvex.SetDBParam(fOwn, "orcl_okitlhr"),
                                dbsvex.SetDBParam(fOwn, "errorlog"));
                newform.BaseGridView = newform.dataGridView1;
                newform.FormBorderStyle = FormBorderStyle.None;
                newform.TopLevel = false;
                newform.Dock = DockStyle.Fill;
                newform.HideStatusBar(true, false, newform.CloseButtonText);
                newform.BaseTSSL = mp.toolLabel;
                newform.Show();

                // No title or image number is written to mp first, so CreateTabPage works with
                // whatever mp already carries.
                newPage = mp.CreateTabPage(newform);

            }
            return newPage;
        }
        // サブメニュー  
        public TabPage SubDataView(MenuParam mp)
        {
            // Shared builder for group-specific Succession02 pages. It is reached from menus and
            // from SelectGroupsDataView and has no action gate of its own.
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                //社内用(CMTZEQST)
                var newform = new UseDBAccess.USuccession.Succession02();
                newform.form_Init(mp.fOwner.iniFile.iniFileName);
                newform.SetOwner(mp.fOwner, mp.tabCon);
                newform.MenuLevel = UseDBAccess.Sta.MenuLevel;
                newform.SetDBMS(
                                dbsvex.SetDBParam(mp.fOwner, "orcl_okitlhr"),
                                dbsvex.SetDBParam(mp.fOwner, "errorlog"));
                newform.SetReplaceParams(Public.ps_user_id, Public.ps_user_pass, Public.ps_department, Public.ps_professioncode, Public.ps_patientno);
                newform.BaseGridView = newform.dataGridView1;
                // The group is chosen by Tool.IsString between mp.strOptions and Sta.utgroup,
                // where MainDataView uses m_ugroup.
                newform.sqlGroup = Tool.IsString(mp.strOptions, UseDBAccess.Sta.utgroup.ToString());
                newform.FormBorderStyle = FormBorderStyle.None;
                newform.TopLevel = false;
                newform.Dock = DockStyle.Fill;
                newform.HideStatusBar(true, false, newform.CloseButtonText);

                newform.BaseTSSL = mp.toolLabel;
                newform.Show();
                newform.ShowFavoriteMenu();
                // strTitle and nImageNo are not set here; they come from the caller's MenuParam.
                newPage = mp.CreateTabPage(newform);
            }
            return newPage;
        }
        
        
        //エクセルインポート
        TabPage ShowformViewXML4(MenuParam mp, string[] strMethod)
        {
            // Shared display step for the import methods. It wraps mp.dSet.Tables[0] in a
            // Succession03 grid and returns the page without adding it to the tab control.
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                var newform = new Succession03();
                newform.form_Init(mp.fOwner.iniFile.iniFileName);
                newform.SetOwner(mp.fOwner, mp.tabCon);
                newform.MenuLevel = UseDBAccess.Sta.MenuLevel;
                newform.SetDBMS(
                                dbsvex.SetDBParam(this, "orcl_okitlhr"),
                                dbsvex.SetDBParam(this, "errorlog"));
                newform.SetReplaceParams(Public.ps_user_id, Public.ps_user_pass, Public.ps_department, Public.ps_professioncode, Public.ps_patientno);
                // Only the first table of mp.dSet is shown; the public overload reads mp.nDBNo
                // instead.
                newform.DTable = mp.dSet.Tables[0];
                // strInportTableName gets the full title, which for OpenXMLFile is the whole file
                // path.
                newform.strInportTableName = mp.strTitle;
                newform.BaseGridView = newform.dataGridView1;
                newform.BaseTSSL = mp.toolLabel;
                newform.FormBorderStyle = FormBorderStyle.None;
                newform.TopLevel = false;
                newform.Dock = DockStyle.Fill;
                newform.HideStatusBar(true, false, newform.CloseButtonText);

                newform.Show();
                // DisplayIndex receives mp.strParam and runs only after Show.
                newform.DisplayIndex(mp.strParam);

                newPage = mp.CreateTabPage(newform);
                // With a resolved action of at least two elements, the page is named after the
                // menu entry and takes its image index. Otherwise the name is the file name in
                // mp.strTitle and the image is mp.nImageNo. The text is the file name without
                // extension in both cases; for example, "C:\data\list.xml" gives "list".
                if (strMethod != null && strMethod.Length > 1)
                {
                    newPage.Name = strMethod[0];
                    newPage.ImageIndex = Tool.atoi(strMethod[1]);
                    newPage.Text = Path.GetFileNameWithoutExtension(mp.strTitle);
                }
                else
                {
                    newPage.Name = Path.GetFileNameWithoutExtension(mp.strTitle);
                    newPage.ImageIndex = mp.nImageNo;
                    newPage.Text = Path.GetFileNameWithoutExtension(mp.strTitle);
                }
            }
            return newPage;
        }
        //エクセルインポート
        public TabPage OpenExcelFile(MenuParam mp)
        {
            // Clears any earlier error state before the import starts.
            errinfo.Clear();
            string fBook = string.Empty;
            string fPath = string.Empty;
            using (var wc = new CCursor(mp.fOwner))
            {
                // The importer stays alive until ShowformViewXML4 returns and is disposed only
                // after the page is built.
                using (var wf = new InportExcelClass())
                {
                    // strOptions is passed through PathReplace and written back into mp. An
                    // existing file sets both book and folder, an existing folder sets only the
                    // folder, and anything else leaves both empty. For example, "D:\in\a.xlsx"
                    // sets fBook to that path and fPath to "D:\in".
                    mp.strOptions = Tool.PathReplace(mp.strOptions);
                    if (System.IO.File.Exists(mp.strOptions))
                    {
                        fBook = mp.strOptions;
                        fPath = Path.GetDirectoryName(mp.strOptions);
                    }
                    else if(System.IO.Directory.Exists(mp.strOptions))
                    {
                        fPath = mp.strOptions;
                    }
                    mp.dSet = wf.InportExcel(mp.fOwner, fBook, fPath);
                    // A null DataSet or an empty first table returns null, so no tab is created.
                    if (mp.dSet == null)
                    { return null; }
                    if (mp.dSet.Tables[0].Rows.Count < 1)
                    { return null; }

                    // The first table's Namespace supplies the title, which ShowformViewXML4 turns
                    // into the tab name and text.
                    mp.strTitle = mp.dSet.Tables[0].Namespace;
                    return ShowformViewXML4(mp, null);
                }
            }
        }
        //CSVインポート
        public TabPage OpenCsvFile(MenuParam mp)
        {
            string fBook = string.Empty;
            string fPath = string.Empty;
            using (var wc = new CCursor(mp.fOwner))
            {
                var wmf = mp.fOwner;
                // The CSV import is done by the owner form's InportCsv. A null owner returns null
                // before errinfo is cleared.
                if (wmf == null) { return null; }
                errinfo.Clear();
                mp.strOptions = Tool.PathReplace(mp.strOptions);
                if (System.IO.File.Exists(mp.strOptions))
                {
                    fBook = mp.strOptions;
                    fPath = Path.GetDirectoryName(mp.strOptions);
                }
                else if (System.IO.Directory.Exists(mp.strOptions))
                {
                    fPath = mp.strOptions;
                }


                // Same path resolution as OpenExcelFile; an empty string is passed between the
                // book and the folder.
                mp.dSet = wmf.InportCsv(mp.fOwner, fBook, string.Empty, fPath);
                if (mp.dSet == null)
                { return null; }
                if (mp.dSet.Tables[0].Rows.Count < 1)
                { return null; }

                mp.strTitle = mp.dSet.Tables[0].Namespace;
                return ShowformViewXML4(mp, null);
            }
        }
        //CSVインポート　ヘッダーなし
        public TabPage OpenCsvFileNoHead(MenuParam mp)
        {
            string fBook = string.Empty;
            string fPath = string.Empty;
            using (var wc = new CCursor(mp.fOwner))
            {
                var wmf = mp.fOwner;
                if (wmf == null) { return null; }
                errinfo.Clear();
                mp.strOptions = Tool.PathReplace(mp.strOptions);
                if (System.IO.File.Exists(mp.strOptions))
                {
                    fBook = mp.strOptions;
                    fPath = Path.GetDirectoryName(mp.strOptions);
                }
                else if (System.IO.Directory.Exists(mp.strOptions))
                {
                    fPath = mp.strOptions;
                }
                // Identical to OpenCsvFile except for the importer that is called.
                mp.dSet = wmf.InportCsvNoHead(mp.fOwner, fBook, string.Empty, fPath);
                if (mp.dSet == null)
                { return null; }
                if (mp.dSet.Tables[0].Rows.Count < 1)
                { return null; }

                mp.strTitle = mp.dSet.Tables[0].Namespace;
                return ShowformViewXML4(mp, null);
            }
        }
        //XMLファイルオープン
        public TabPage OpenXMLFile(MenuParam mp)
        {
            // Same gate as the other menu actions. The resolved entry is also passed on to
            // ShowformViewXML4 below.
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            using (var wopen = new OpenFileDialog())
            {
                using (var wc = new CCursor(mp.fOwner))
                {
                    wopen.FileName = string.Empty;
                    // XML is listed first and is therefore the default filter. TXT files are read
                    // with ReadXml as well.
                    wopen.Filter = "XMLファイル(*.XML)|*.XML|TXTファイル(*.TXT)|*.TXT";
                    // Cancelling stores a message in errinfo and returns null.
                    if (wopen.ShowDialog(mp.fOwner) != DialogResult.OK)
                    {
                        errinfo.MsgSet("キャンセル");
                        return null;
                    }
                    mp.strTitle = wopen.FileName;
                    // ReadXml loads the chosen file, which must yield at least one table because
                    // Tables[0] is used next. Malformed XML throws out of this method, since there
                    // is no catch.
                    mp.dSet = new DataSet();
                    mp.dSet.ReadXml(mp.strTitle);
                    // The full path becomes both the Namespace and the TableName of the first
                    // table.
                    mp.dSet.Tables[0].Namespace = mp.strTitle;
                    mp.dSet.Tables[0].TableName = mp.strTitle;
                    // Unlike the other imports, the resolved action is passed, so the page name
                    // and image come from the menu entry while its text is still the file name.
                    return ShowformViewXML4(mp, actionMethod);

                }
            }
        }
        //MainTab マスタ保守
        public TabPage MasterMaintenance(MenuParam mp)
        {
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            // A request for a title that already has a tab returns null instead of adding a second
            // one.
            if (UseDBAccess.Sta.MainFormTabFind(actionMethod[0], mp.tabCon) != null)
            { return null; }
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                var fCon = new UControl.UserControl01();
                //スレッドでデータ提供
                fCon.form_Init(mp.fOwner.iniFile.iniFileName, true);
                fCon.SetOwner(mp.fOwner, mp.tabCon);

                fCon.FormBorderStyle = FormBorderStyle.None;
                fCon.Dock = DockStyle.Fill;
                fCon.TopLevel = false;

                fCon.Show();
                // The title and image number come from the resolved entry and remain set in mp
                // afterwards.
                mp.strTitle = actionMethod[0];
                mp.nImageNo = Tool.atoi(actionMethod[1]);
                newPage = mp.CreateTabPage(fCon);
            }
            return newPage;
        }

        //web browser
        public void DataInquiry(MenuParam mp)
        {
            // strOptions is a '^'-separated list: [0] the target data server key, [1] a number,
            // [2] an optional title, and [3] onwards the key values. At least three fields are
            // required for the array size below. For example, "db1^5^Sales^A01^B02" gives server
            // "db1", number 5, title "Sales" and keys ["A01","B02"].
            var strSQL = mp.strOptions.Split('^');
            var strKey = new string[strSQL.Length - 3];
            // Writes the raw options string to the console output.
            System.Console.WriteLine("★DataInquiry " + mp.strOptions);
            for (int i = 3; i < strSQL.Length; i++)
            {
                strKey[i - 3] = strSQL[i];
            }
            var appTitle = Tool.IsString(strSQL[2], mp.strTitle);

            // Two servers are opened, the fixed "orcl_okitlhr" one and the one named in field [0].
            // The using declarations dispose both when the method returns.
            using var wBROWER = SysKobo.DBService.dbsvex.SetDataServer(this, "orcl_okitlhr", "");
            if (dbsvex.IsServiceError(wBROWER))
            {
                errinfo.MsgShow(mp.fOwner, wBROWER);
                return;
            }
            using var wTARGET = SysKobo.DBService.dbsvex.SetDataServer(this, strSQL[0], "");
            if (dbsvex.IsServiceError(wTARGET))
            {
                errinfo.MsgShow(mp.fOwner, wTARGET);
                return;
            }
            using (var wc = new CCursor(mp.fOwner))
            {
                //カスタマイズ用データビュー(formView3)
                var dbaccess = new UseDBAccess.DBAccess(mp.fOwner, wBROWER, wTARGET);
                // The data and, below, the SQL text are both derived from the same number and
                // keys. Errors are read from pDBAError rather than thrown.
                var dSet = dbaccess.GetTargetDataParam2(mp.fOwner, Tool.atoi(strSQL[1]), strKey);
                if (dbaccess.pDBAError == true)
                {//エラー
                    errinfo.MsgShow(mp.fOwner, dbaccess.pDBErrorMsg);
                    return;
                }
                //データセットの行数が0の場合
                if (dSet.Tables[0].Rows.Count < 1)
                {
                    mp.fOwner.MessageInfo(appTitle + "  データはありません。");
                    return;
                }
                var sqlStr = dbaccess.wBrowserSQLData2(mp.fOwner, Tool.atoi(strSQL[1]), strKey);
                var newForm = new UseDBAccess.USuccession.Succession03();
                newForm.form_Init(mp.fOwner.iniFile.iniFileName);
                newForm.SetOwner(mp.fOwner, mp.tabCon);
                newForm.MenuLevel = mp.MenuLevel;
                newForm.SetDBMS(
                                dbsvex.SetDBParam(this, "orcl_okitlhr"),
                                dbsvex.SetDBParam(this, "errorlog"));
                newForm.SetReplaceParams(Public.ps_user_id, Public.ps_user_pass, Public.ps_department, Public.ps_professioncode, Public.ps_patientno);
                newForm.DTable = dSet.Tables[0];
                newForm.SQL = sqlStr;
                newForm.strInportTableName = string.Empty;
                //HTMLレポートファイル名
                newForm.Text = string.IsNullOrEmpty(strSQL[2]) && strKey.Length > 0
                    ? string.Format("{0} - {1}", appTitle, strKey[0])
                    : string.Format("{0}", appTitle);
                                
                // The grid's Tag carries the same text as the form.
                newForm.dataGridView1.Tag = newForm.Text;
                newForm.strAppName = appTitle;
                newForm.HideColumes = dbaccess.hidecolumes;
                newForm.BaseTSSL = mp.toolLabel;
                // Without a tab control, or with mp.inform below 1, the form opens as its own
                // window. Otherwise it is embedded, and because this method returns nothing, it
                // adds and selects the page itself.
                if (mp.tabCon == null || mp.inform < 1)
                {
                    newForm.Show();
                    return;
                }
                newForm.TopLevel = false;
                newForm.Dock = DockStyle.Fill;
                newForm.FormBorderStyle = FormBorderStyle.None;
                newForm.HideStatusBar(true, false, newForm.CloseButtonText);
                newForm.Show();
                var wp = mp.CreateTabPage(newForm);
                mp.tabCon.Controls.Add(wp);
                mp.tabCon.SelectedTab = wp;
            }
        }

        //処理状況フォーム
        public TabPage MarisLoad(MenuParam mp)
        {
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            // Built without a CCursor scope. Its iniFile is read after form_Init has run.
            var newForm = new UseDBAccess.Maris.MarisForm();
            newForm.form_Init(mp.fOwner.iniFile.iniFileName);
            // An empty option becomes "LocalSQL", and that value stays in mp.strOptions after the
            // call.
            if (string.IsNullOrEmpty(mp.strOptions))
            {
                mp.strOptions = "LocalSQL";
            }
            // SqlDirectory is the personal path joined with the string GetIniString returns for
            // section PublicSQL, key Path, with mp.strOptions as its third argument. For example,
            // "sql\pub" under "C:\Tool" gives "C:\Tool\sql\pub". An absolute returned path
            // replaces the first part, as Path.Combine does.
            newForm.SqlDirectory = Path.Combine(Tool.GetPersonalPath(), newForm.iniFile.GetIniString("PublicSQL", "Path" , mp.strOptions));
            newForm.SetDBMS(
                                dbsvex.SetDBParam(mp.fOwner, "orcl_okitlhr"),
                                dbsvex.SetDBParam(mp.fOwner, "errorlog"));
            newForm.SetOwner(mp.fOwner, mp.tabCon);
            newForm.FormBorderStyle = FormBorderStyle.None;
            newForm.TopLevel = false;
            newForm.Dock = DockStyle.Fill;
            newForm.BaseTSSL = mp.toolLabel;
            // The status strip is hidden directly rather than through HideStatusBar.
            newForm.statusStrip1.Visible = false;
            newForm.Show();
            mp.strTitle = actionMethod[0];
            mp.nImageNo = Tool.atoi(actionMethod[1]);
            return mp.CreateTabPage(newForm);
        }
        // Event Log TabPageメニュー
        public TabPage EventLogForm_Load(MenuParam mp)
        {
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            if (UseDBAccess.Sta.MainFormTabFind(actionMethod[0], mp.tabCon) != null)
            { return null; }
            //スレッド
            UseDBAccess.DllMethod.WaitFormShow(true, mp.fOwner, actionMethod[0]);
            // The wait window opened just above stays up while the form is built. It is closed by
            // the WaitFormShow(false) call after the page exists.
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                var fComp = new UseDBAccess.UForm.EventLogForm();
                fComp.form_Init(mp.fOwner.iniFile.iniFileName);
                fComp.SetOwner(mp.fOwner, mp.tabCon);
                fComp.FormBorderStyle = FormBorderStyle.None;
                fComp.TopLevel = false;
                fComp.Dock = DockStyle.Fill;
                fComp.HideStatusBar(true, false, fComp.CloseButtonText);
                fComp.BaseTSSL = mp.toolLabel;
                fComp.Show();
                mp.strTitle = actionMethod[0];
                mp.nImageNo = Tool.atoi(actionMethod[1]);
                newPage = mp.CreateTabPage(fComp);
            }
            // Closes the wait window only after CreateTabPage has returned.
            UseDBAccess.DllMethod.WaitFormShow(false, null, string.Empty);
            return newPage;
        }

        //ツールランチャー
        public TabPage Launcher_Load(MenuParam mp)
        {
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            if (UseDBAccess.Sta.MainFormTabFind(actionMethod[0], mp.tabCon) != null)
            { return null; }
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                // Same hosting pattern as MasterMaintenance, but this control also receives the
                // tool label through its own toolLabel member.
                var fCon = new SecondaryUse.UControl.UserControl05();
                //スレッドでデータ提供
                fCon.form_Init(mp.fOwner.iniFile.iniFileName, true);
                fCon.SetOwner(mp.fOwner, mp.tabCon);
                fCon.toolLabel = mp.toolLabel;
                fCon.FormBorderStyle = FormBorderStyle.None;
                fCon.Dock = DockStyle.Fill;
                fCon.TopLevel = false;

                fCon.Show();
                mp.strTitle = actionMethod[0];
                mp.nImageNo = Tool.atoi(actionMethod[1]);
                newPage = mp.CreateTabPage(fCon);
            }
            return newPage;
        }
        #endregion
        //アプリケーションSQLメンテナンス
        /// <summary>
        /// MainFormからのメニュー呼び出し
        /// </summary>
        /// <param name="mp"></param>
        public void APPSQLMaintenanceTop(MenuParam mp)
        {
            // Modal variant: one data server object serves as both wBrowser and wTarget. The
            // dialog is shown only when that server opened without error; otherwise nothing is
            // displayed.
            using (var fSQL = new SecondaryUse.UForm.SQLEdit())
            {
                fSQL.form_Init(mp.fOwner.iniFile.iniFileName);
                var dbsv = dbsvex.SetDataServer(this, "orcl_okitlhr");
                if (!dbsvex.IsServiceError(dbsv))
                {
                    fSQL.wBrowser = dbsv;
                    fSQL.wTarget = dbsv;
                    mp.ShowDialog(fSQL);
                }
            }
        }
        //MainTabタブページのメニューのアプリケーションSQLメンテナンス
        public TabPage APPSQLMaintenance(MenuParam mp)
        {
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            if (UseDBAccess.Sta.MainFormTabFind(actionMethod[0], mp.tabCon) != null)
            { return null; }
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                // Tab variant of the same editor; one server object again fills both roles.
                var fCon = new SecondaryUse.UForm.SQLEdit();
                //スレッドでデータ提供
                fCon.form_Init(mp.fOwner.iniFile.iniFileName);
                var dbsv = dbsvex.SetDataServer(this, "orcl_okitlhr");
                fCon.wBrowser = dbsv;
                fCon.wTarget = dbsv;
                fCon.SetOwner(mp.fOwner, mp.tabCon);
                fCon.FormBorderStyle = FormBorderStyle.None;
                fCon.Dock = DockStyle.Fill;
                fCon.TopLevel = false;

                fCon.Show();
                mp.strTitle = actionMethod[0];
                mp.nImageNo = Tool.atoi(actionMethod[1]);
                newPage = mp.CreateTabPage(fCon);
            }
            return newPage;
        }


        //メインフォーム　ツールのインストール先を開く
        public void OpenVelrotroToolFolder(SysKobo.Controls.DataGridMenu.MenuParam mp)
        {
            try
            {
                // Opens Explorer on the personal path. A failure to start the process is shown
                // with the full exception text.
                System.Diagnostics.Process.Start("explorer.exe", Tool.GetPersonalPath());
            }
            catch (Exception err)
            {

                errinfo.MsgShow(mp.fOwner, err.ToString());
            }
        }
        //メインフォーム　ツールのインストール先を開く
        public void OpenInstallFolder(SysKobo.Controls.DataGridMenu.MenuParam mp)
        {
            try
            {
                // Same as OpenVelrotroToolFolder, but for the path from Tool.GetAppPath.
                System.Diagnostics.Process.Start("explorer.exe", Tool.GetAppPath());
            }
            catch (Exception err)
            {

                errinfo.MsgShow(mp.fOwner, err.ToString());
            }
        }
        //MainForm MainTabのメニュー
        //コントロールパネルからアンインストールアプリを取得
        public void GetUninstallApp(MenuParam mp)
        {
            // Clears errinfo before the gate and duplicate checks.
            SysKobo.Stdlib.errinfo.Clear();
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return; }
            }
            if (UseDBAccess.Sta.MainFormTabFind(actionMethod[0], mp.tabCon) != null)
            { return; }
            try
            {
                using (var wc = new CCursor(mp.fOwner))
                {
                    mp.dSet = new DataSet();
                    // The table returned by Sta.GetUninstallApp is placed in a new DataSet. The
                    // void ShowformViewXML4 overload adds the tab itself, which is why this method
                    // returns nothing.
                    mp.dSet.Tables.Add(UseDBAccess.Sta.GetUninstallApp(mp.fOwner, ""));

                    mp.strTitle = actionMethod[0];
                    // The overload reads Tables[mp.nDBNo], so mp.nDBNo must be 0 for this
                    // single-table DataSet.
                    this.ShowformViewXML4(mp);
                }
            }
            catch (Exception err)
            {
                errinfo.MsgShow(mp.fOwner, err);
            }
        }
        // エクスプローラーのルートフォルダ表示
        public void Explorer_Load(MenuParam mp)
        {
            // Nothing happens while Sta.strRootFolder equals the empty string.
            if (UseDBAccess.Sta.strRootFolder == string.Empty)
            { return; }
            using (var wc = new CCursor(mp.fOwner))
            {
                var wsearch = new System.Windows.Forms.ListViewEx();
                wsearch.Owner = mp.fOwner;
                wsearch.Dock = DockStyle.Fill;
                wsearch.BorderStyle = BorderStyle.None;
                mp.strTitle = UseDBAccess.Sta.strRootFolder;
                // The tab takes its title from the root folder and a fixed image index.
                mp.nImageNo = 16;
                TabPage wp = mp.CreateTabPage(wsearch);
                // The page is added before SetRootForder and PopulateFiles, so the list fills
                // while it is already in the tab control.
                UseDBAccess.Sta.MainFormTabAdd(wp, mp.tabCon);
                var wPath = UseDBAccess.Sta.strRootFolder;
                wsearch.SetRootForder(wPath);
                wsearch.PopulateFiles(wPath);
            }
        }
        //DataTableを表示する
        //戻り値無し
        public void ShowformViewXML4(MenuParam mp)
        {
            // Public overload used by the table-producing actions. It shows
            // mp.dSet.Tables[mp.nDBNo] and adds the page with MainFormTabAdd instead of returning
            // it.
            using (var wc = new CCursor(mp.fOwner))
            {
                var newform = new Succession03();
                newform.form_Init(mp.fOwner.iniFile.iniFileName);
                newform.SetOwner(mp.fOwner, mp.tabCon);
                newform.MenuLevel = UseDBAccess.Sta.MenuLevel;
                newform.SetDBMS(
                                dbsvex.SetDBParam(mp.fOwner, "orcl_okitlhr"),
                                dbsvex.SetDBParam(mp.fOwner, "errorlog"));
                newform.SetReplaceParams(Public.ps_user_id, Public.ps_user_pass, Public.ps_department, Public.ps_professioncode, Public.ps_patientno);
                newform.DTable = mp.dSet.Tables[mp.nDBNo];
                newform.strInportTableName = mp.strTitle;
                newform.BaseGridView = newform.dataGridView1;
                newform.BaseTSSL = mp.toolLabel;
                newform.FormBorderStyle = FormBorderStyle.None;
                newform.TopLevel = false;
                newform.Dock = DockStyle.Fill;
                newform.HideStatusBar(true, false, newform.CloseButtonText);
                newform.Show();
                // DisplayIndex runs after Show with mp.strParam, as in the private overload.
                newform.DisplayIndex(mp.strParam);
                var newPage = mp.CreateTabPage(newform);
                UseDBAccess.Sta.MainFormTabAdd(newPage, mp.tabCon);
            }
        }


        //HotFixIDリストを取得
        public void GetKBApp(MenuParam mp)
        {
            SysKobo.Stdlib.errinfo.Clear();
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return; }
            }
            if (UseDBAccess.Sta.MainFormTabFind(actionMethod[0], mp.tabCon) != null)
            { return; }
            try
            {


                using (var wc = new CCursor(mp.fOwner))
                {
                    mp.dSet = new DataSet();
                    // Same pattern as GetUninstallApp, with the table taken from
                    // Sta.GetHotFixIDApp.
                    mp.dSet.Tables.Add(UseDBAccess.Sta.GetHotFixIDApp(mp.fOwner));

                    mp.strTitle = actionMethod[0];
                    this.ShowformViewXML4(mp);
                }
            }
            catch (Exception err)
            {
                errinfo.MsgShow(mp.fOwner, err);
            }
        }
        //駅データをテンプレートから読み込むフォーム
        public void EkiDataInport(MenuParam mp)
        {
            // CreateInportDataTable builds the table from mp.strOptions, and GetInitUrl derives
            // the start URL from that table. Both initial folders are cleared before the modal
            // dialog opens.
            using (var f = new UseDBAccess.Maris.InportForm())
            {
                f.form_Init(mp.fOwner.iniFile.iniFileName);
                f.dTable = f.CreateInportDataTable(mp.strOptions);
                f.InitURL = f.GetInitUrl(f.dTable);
                f.InitFolderD = string.Empty;
                f.InitFolderH = string.Empty;
                f.strMsg = "駅データのインポートを行います" + Environment.NewLine;

                f.Text = mp.strTitle;
                mp.ShowDialog(f);
            }
        }

        //サンプルデータをテンプレートから読み込むフォーム
        public void JpxDataInport(MenuParam mp)
        {
            // Identical to EkiDataInport apart from the message text.
            using (var f = new UseDBAccess.Maris.InportForm())
            {
                f.form_Init(mp.fOwner.iniFile.iniFileName);
                f.dTable = f.CreateInportDataTable(mp.strOptions);
                f.InitURL = f.GetInitUrl(f.dTable);
                f.InitFolderD = string.Empty;
                f.InitFolderH = string.Empty;
                f.strMsg = "サンプルデータのインポートを行います" + Environment.NewLine;
                f.Text = mp.strTitle;
                mp.ShowDialog(f);
            }
        }

        //選択した、ディレクトリから配下のバージョン情報の高（社内用）
        public TabPage VersionList(MenuParam mp)
        {
            // Has no CCursor. The wait window covers the version scan of the directory in
            // mp.strParam, and bAll = false tells this list apart from VersionListAll.
            var frm = new SecondaryUse.UForm.VersionList();
            frm.form_Init(mp.fOwner.iniFile.iniFileName);
            UseDBAccess.DllMethod.WaitFormShow(true, mp.fOwner, string.Empty);
            // The scan runs before SetOwner, while the wait window is showing.
            frm.DTable = UseDBAccess.FileVersionInfo.GetViewVersion(mp.fOwner, mp.strParam);
            frm.SetOwner(mp.fOwner, mp.tabCon);

            frm.Dock = DockStyle.Fill;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.TopLevel = false;
            frm.bAll = false;
            frm.HideStatusBar(true, false, string.Empty);
            frm.BaseTSSL = mp.toolLabel;
            frm.Show();
            var newPage = mp.CreateTabPage(frm);
            UseDBAccess.DllMethod.WaitFormShow(false, null, string.Empty);
            return newPage;
        }
        //選択した、ディレクトリから配下のバージョン情報の（全部（社内用））
        public TabPage VersionListAll(MenuParam mp)
        {
            // Differs from VersionList only in calling GetViewVersionAll and setting bAll = true.
            var frm = new SecondaryUse.UForm.VersionList();
            frm.form_Init(mp.fOwner.iniFile.iniFileName);
            UseDBAccess.DllMethod.WaitFormShow(true, mp.fOwner, string.Empty);
            frm.DTable = UseDBAccess.FileVersionInfo.GetViewVersionAll(mp.fOwner, mp.strParam);
            frm.SetOwner(mp.fOwner, mp.tabCon);
            frm.Dock = DockStyle.Fill;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.TopLevel = false;
            frm.bAll = true;
            frm.HideStatusBar(true, false, string.Empty);
            frm.BaseTSSL = mp.toolLabel;
            frm.Show();
            var newPage = mp.CreateTabPage(frm);
            UseDBAccess.DllMethod.WaitFormShow(false, null, string.Empty);
            return newPage;
        }
        #region ViewForm
        //別ウインドウ
        public void ViewForm_Load(MenuParam mp)
        {
            using (SecondaryUse.UForm.ViewForm f = new SecondaryUse.UForm.ViewForm())
            {
                // The ini name is strIniUser, an underscore, then g_ACTION in upper case; for
                // example, "user1" and "view" give Tool.GetIniFile("user1_VIEW").
                f.form_Init(Tool.GetIniFile(UseDBAccess.Sta.strIniUser + "_" + UseDBAccess.Sta.g_ACTION.ToUpper()));
                f.Text = mp.strTitle;
                f.ShowDialog();
            }
        }
        //ユーザーコントロールに、ビューフォームを追加したい
        public TabPage ViewForm_Show(MenuParam mp)
        {
            // Without a tab control, the view opens modally and null is returned. With one, it is
            // embedded, added with MainFormTabAdd and also returned.
            if (mp.tabCon == null)
            {
                using (SecondaryUse.UForm.ViewForm f = new SecondaryUse.UForm.ViewForm())
                {
                    f.form_Init(Tool.GetIniFile(UseDBAccess.Sta.strIniUser + "_" + UseDBAccess.Sta.g_ACTION.ToUpper()));
                    f.Text = mp.strTitle;
                    f.ShowDialog();
                }
            }
            else
            {
                var f = new SecondaryUse.UForm.ViewForm();
                f.form_Init(Tool.GetIniFile(UseDBAccess.Sta.strIniUser + "_" + UseDBAccess.Sta.g_ACTION.ToUpper()));
                f.SetOwner(mp.fOwner, mp.tabCon);
                f.Dock = DockStyle.Fill;
                f.FormBorderStyle = FormBorderStyle.None;
                f.TopLevel = false;

                f.HideStatusBar();
                f.Show();
                var newPage = mp.CreateTabPage(f);
                UseDBAccess.Sta.MainFormTabAdd(newPage, mp.tabCon);
                return newPage;
            }
            return null;
        }

        #endregion

        #region 出勤状態
        public void information_kanjyaid_Load(MenuParam mp)
        {
            // Only staff may continue. Login reads the user settings and IsComStaff decides, and
            // the Login form is disposed without ever being shown.
            bool bStaff = false;
            using (var f = new SecondaryUse.Login())
            {
                f.GetUserTermParam(mp.fOwner, false);
                bStaff = f.IsComStaff(mp.fOwner, 0);
            }
            if (bStaff == false)
            { return; }
            //出勤状態の略号をオプションから取得パラメータが無ければ、エラー
            if (string.IsNullOrEmpty(mp.strOptions))
            {
                // Missing options stop the action with a parameter error message.
                mp.fOwner.MessageInfo("パラメータエラー");
                return;
            }

            // The dialog title is chosen by Tool.IsString from mp.strParam and mp.strTitle. The
            // options value is passed on as sid.
            var strTitle = Tool.IsString(mp.strParam, mp.strTitle);
            using (var frm = new UseApp.information.InfoForm2())
            {
                frm.form_Init(mp.fOwner.iniFile.iniFileName);
                // SetOwner gets null for the tab control because this form is shown modally.
                frm.SetOwner(mp.fOwner, null);
                frm.Text = strTitle;
                frm.sid = mp.strOptions;
                mp.ShowDialog(frm);
            }
        }
        #endregion
        //予約ノート
        public void YoyakuNote_Load(MenuParam mp)
        {
            // Same staff check as information_kanjyaid_Load, done before the modal form.
            bool bStaff = false;
            using (var f = new SecondaryUse.Login())
            {
                f.GetUserTermParam(mp.fOwner, false);
                bStaff = f.IsComStaff(mp.fOwner, 0);
            }
            if (bStaff == false)
            { return; }
            using (var frm = new UseApp.Yoyaku.YForm1())
            {
                frm.form_Init(mp.fOwner.iniFile.iniFileName);
                mp.ShowDialog(frm);
            }
        }
        //Doc Tabpage メニュー
        public TabPage doc_Load(MenuParam mp)
        {
            var actionMethod = UseDBAccess.Sta.ActionMethod(MethodBase.GetCurrentMethod().Name, mp.strOptions);
            if (!mp.bForced)
            {
                //条件付きで実行する
                if (UseDBAccess.Sta.IsNoActionExit(mp.fOwner, actionMethod))
                { return null; }
            }
            if (UseDBAccess.Sta.MainFormTabFind(actionMethod[0], mp.tabCon) != null)
            { return null; }
            //オプションパラメータが無い
            if (string.IsNullOrEmpty(mp.strOptions))
            {
                // The options name the application database for UserControl11. An empty value is
                // reported and no tab is created.
                errinfo.MsgShow(mp.fOwner, "オプションパラメータが未入力です。");
                return null;
            }
            TabPage newPage;
            using (var wc = new CCursor(mp.fOwner))
            {
                var fCon = new UControl.UserControl11();
                //スレッドでデータ提供
                fCon.form_Init(mp.fOwner.iniFile.iniFileName);
                fCon.strAppDB = mp.strOptions;
                fCon.SetOwner(mp.fOwner, mp.tabCon);
                fCon.Dock = DockStyle.Fill;
                fCon.FormBorderStyle = FormBorderStyle.None;
                fCon.TopLevel = false;

                fCon.Show();
                mp.strTitle = actionMethod[0];
                mp.nImageNo = Tool.atoi(actionMethod[1]);
                newPage = mp.CreateTabPage(fCon);
            }
            return newPage;
        }
        /// <summary>
        /// Runs the Office2Txt dialog modally, and only Cancel stops it. Any other result shows a
        /// copy of the dialog's dTable in a Succession03 tab titled with mp.strTitle and dFindTxt,
        /// for example "Search (abc)".
        /// </summary>
        public TabPage Office2Txt(MenuParam mp)
        {
            using (var f = new SecondaryUse.UForm.Office2Txt())
            {
                f.form_Init(mp.fOwner.iniFile.iniFileName);
                if (mp.ShowDialog(f) == DialogResult.Cancel)
                { return null; }

                using (var wc = new CCursor(mp.fOwner))
                {
                    //社内用(CMTZEQST)
                    var newform = new UseDBAccess.USuccession.Succession03();
                    newform.form_Init(mp.fOwner.iniFile.iniFileName);
                    newform.SetOwner(mp.fOwner, mp.tabCon);
                    newform.MenuLevel = UseDBAccess.Sta.MenuLevel;
                    newform.SetDBMS(
                                    dbsvex.SetDBParam(this, "orcl_okitlhr"),
                                    dbsvex.SetDBParam(this, "errorlog"));
                    newform.SetReplaceParams(Public.ps_user_id, Public.ps_user_pass, Public.ps_department, Public.ps_professioncode, Public.ps_patientno);
                    // Copied so the grid does not share the table of a dialog that is disposed
                    // when this using block ends.
                    newform.DTable = f.dTable.Copy();
                    newform.strInportTableName = mp.strTitle;
                    newform.BaseTSSL = mp.toolLabel;
                    newform.FormBorderStyle = FormBorderStyle.None;
                    newform.TopLevel = false;
                    newform.Dock = DockStyle.Fill;
                    newform.HideStatusBar(true, false, newform.CloseButtonText);
                    newform.Show();
                    var wp = mp.CreateTabPage(newform);
                    wp.Text = string.Format("{0} ({1})", mp.strTitle, f.dFindTxt);
                    // Returned without being added to the tab control, leaving that to the caller.
                    return wp;
                }
            }
        }
    }
}
