/*
 * Turns database launcher rows into a launcher with up to seven tab pages of buttons, and shows a
 * start page in the right-hand panel. On load it queries the launcher rows and a page-size
 * parameter, builds the pages and buttons to fit that size, fills each button from per-user INI
 * values or from its database row, and removes pages that got no database-filled button. A button
 * click, a popup item or a dropped file then leads to one of three outcomes: a URL opens as a
 * browser tab in the owner's tab control, a class and method pair is loaded from an assembly and
 * called by reflection, or a process is started and its window may be embedded. The fields gdSet,
 * bt, tp and nPageItem are shared by all of these paths, and UserControl5_Init must run only after
 * nPageItem has its final value. Context menu handlers save tab names, the start URL and the
 * selected tab under the INI section strAppName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Security.Principal;
using System.Runtime.InteropServices;
using SecondaryUse.UForm;
using UseDBAccess;
using SysKobo;
using SysKobo.DBService;
using SysKobo.Controls;
using SysKobo.Forms;
using SysKobo.Stdlib;
using Microsoft.VisualBasic;

namespace SecondaryUse.UControl
{
    internal partial class UserControl05 : formBase
    {
        /// <summary>
        /// Splits every multi-value field used here: the menu text and image lists, the 'enable',
        /// 'menutitle' and 'prg' columns, and popup item tags of the form "sid^index".
        /// </summary>
        const char delimiter = '^';
        /// <summary>DataSet</summary>
        private DataSet gdSet = new DataSet();
        /// <summary>
        /// Set once in Load and passed to both launcher queries; nothing else is loaded if the
        /// service reports an error.
        /// </summary>
        private websqlcmd wSrv;
        /// <summary>
        /// Filled in UserControl5_Init from the "PortalURL" app setting and passed to Tool.IsString
        /// ahead of Sta.PortalURL to build the default start URL.
        /// </summary>
        private string constURL = string.Empty;
        /// <summary>
        /// Buttons per tab page. It may be replaced by the database parameter in Load before
        /// UserControl5_Init runs. Button i goes to page i / nPageItem and slot i % nPageItem, so
        /// with 20 per page, button 45 lands on page 2, slot 5.
        /// </summary>
        private int nPageItem = 20;
        /// <summary>
        /// Holds nPageItem * 7 buttons. The array index equals the launcher SID, the INI key suffix
        /// and the string kept in Tag.
        /// </summary>
        private Button[] bt;
        /// <summary>
        /// Keeps all seven designer pages in their original order even after empty pages are
        /// removed, so that an index into it still matches the INI keys TABPAGEn and TABIMAGEn.
        /// </summary>
        private TabPage[] tp;
        /// <summary>
        /// Created on first use by UserBrowserNavigate when IsWebView2 reports no support, then
        /// reused for later navigations.
        /// </summary>
        private UserBrowser userControl001;
        /// <summary>
        /// Created on first use by UserBrowserNavigate when IsWebView2 returns a positive value,
        /// then reused.
        /// </summary>
        private UserWebView2 userControl002;
        /// <summary>
        /// Appended to the program path in the message that IsProgramFiles shows for a missing
        /// executable.
        /// </summary>
        private const string strNoExeFileMsg = " ファイルがありません！";
        /// <summary>
        /// Not assigned in this class; MethodInvoke hands it on unchanged inside the MenuParam
        /// given to invoked methods.
        /// </summary>
        public ToolStripStatusLabel toolLabel;
        //
        // コントロール
        //
        public UserControl05()
        {
            InitializeComponent();
            if ( DesignMode ) return;
        }
        /// <summary>
        /// Builds a heading label and the button grid for each page. Load calls it after the final
        /// nPageItem is known, because the size of bt and every button position depend on that
        /// value.
        /// </summary>
        private void UserControl5_Init()
        {
            // This order fixes the page index i used in the INI keys and in the i / nPageItem
            // mapping below.
            tp = new TabPage[] { tabPage1, tabPage2, tabPage3, tabPage4, tabPage5, tabPage6, tabPage7 };
            bt = new Button[this.nPageItem * 7];
            int nTabItem = 0;
            // The designer sets Name to "UserControl05", so that name is the INI section for every
            // setting this control reads or writes.
            strAppName = this.Name;
            constURL = Tool.GetAppSettings( "PortalURL", "", false );
            // TABIMAGEn values below are indexes into the image list produced here.
            tabControl1.ImageList = ImageListToSize( 16 );
            // The i-th caret-separated entry of each list belongs to page i. Split always returns
            // at least one element, so page 0 always has an entry.
            string[] strTxtList = UseDBAccess.Sta.LManu.Split( delimiter );
            string[] strImgList = UseDBAccess.Sta.LImage.Split( delimiter );
            for ( int i = 0; i < tp.Length; i++ )
            {
                Label la = new Label();
                tp[i].Controls.Add( la );
                la.Location = new Point( 6, 12 );
                // The INI key TABPAGEi takes precedence. Otherwise the database list entry is
                // used, or an empty string when that list is shorter than seven.
                la.Text = iniFile.GetIniString( strAppName, "TABPAGE" + i, i < strTxtList.Length ? strTxtList[i] : string.Empty );
                la.Size = new Size( 210, 27 );
                la.AutoSize = true;
                la.Name = "label" + i;
                la.Font = new Font( "MS UI Gothic", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)) );
                la.Tag = la.Name;
                // Only pages that have a database list entry get a new caption and icon. With
                // LManu "A^B", pages 0 and 1 are renamed, and pages 2 to 6 keep their designer
                // captions Menu3 to Menu7.
                if ( strTxtList.Length > i )
                {
                    tp[i].Text = la.Text;
                    // Image index from TABIMAGEi, falling back to the database image entry
                    // converted by Tool.atoi.
                    tp[i].ImageIndex = iniFile.GetIniInt( strAppName, "TABIMAGE" + i, Tool.atoi( i < strImgList.Length ? strImgList[i] : string.Empty ) );
                }

            }
            for ( int i = 0; i < this.bt.Length; i++ )
            {
                // Slot number within the page, which sets the vertical position.
                nTabItem = i % nPageItem;
                Button bt1 = new Button();
                this.tp[i / nPageItem].Controls.Add( bt1 );
                // Buttons start 45 px down, below the label at y 12, and sit 33 px apart; with a
                // height of 27 this leaves a 6 px gap. Slot 5 sits at y 45 + 165 = 210.
                bt1.Location = new Point( 6, 45 + 33 * nTabItem );
                bt1.Name = "button" + i;
                bt1.Size = new Size( 210, 27 );
                // TabIndex uses the global button index, not the slot.
                bt1.TabIndex = i;
                bt1.UseVisualStyleBackColor = true;
                this.bt[i] = bt1;
            }
            // Runs after every label and button has been added, so they are already on the pages
            // when the colors are applied.
            ColorInfo.SetFormColor( this, iniFile, false );

        }
        /// <summary>
        /// Sends two SELECTs in one fill call: table 0 holds launcher rows and table 1 holds the
        /// 'lmenu_cnt' parameter row. Rows are limited to SIDs that fit the buttons, to App 0 or
        /// the current process bitness (an 8-byte IntPtr gives 64), to MLEVEL at or below the
        /// user's menu level, and to the extra condition from GetSQL_Where. Returns null after
        /// IsDBError reports a failure. With nPageItem 20, only SIDs 0 to 139 are read.
        /// </summary>
        private DataSet GetLauncherData( websqlcmd wSrv )
        {
            string[] strsql = new string[2];
            strsql[0] = string.Format(
              "select a.* from DBB_LAUNCHER{0} a ",
              dbsvex.GetDBKbn() )
              + " where a.SID >= 0  and  a.SID < " + ( this.nPageItem * 7 )
              + " and ( a.App = 0 or a.App = " + ( IntPtr.Size == 8 ? "64" : "32" ) + " ) " // 32/64
              + " and a.MLEVEL <= " + UseDBAccess.Sta.MenuLevel
              + this.GetSQL_Where( wSrv );

            // Read in Load by Sta.dbb_param, which may raise the number of buttons per page.
            strsql[1] = string.Format(
              " select * from DBB_PARAM{0} where PKEY = 'lmenu_cnt' ",
              dbsvex.GetDBKbn() );
            // Result tables follow the order of the statements, so Tables[0] is launcher rows and
            // Tables[1] is the parameter.
            DataSet SelSet = wSrv.fill( strsql );        // SELECTを実行します。
            if ( this.IsDBError( this, wSrv, "" ) )
            {
                // Load treats null as "stop": no pages or buttons are built.
                return null;
            }
            errinfo.WarningLog( this, UseDBAccess.Sta.ToStringParam2(), MethodInfo.GetCurrentMethod().Name );
            return SelSet;
        }
        /// <summary>
        /// Reads the 'enable' column as "id^path^path...". A null row gives false, which stops
        /// button3_Click. Fewer than two parts gives true. Only id 1 checks the files, and a single
        /// missing path disables the button. With "1^p1^p2", the result is false if either p1 or p2
        /// does not exist.
        /// </summary>
        private bool IsEnableButton( Button bt, DataRow dr )
        {
            if ( dr == null ) return false;
            char[] sp = { delimiter };
            string[] items = dr["enable"].ToString().Split( sp );
            if ( items.Length < 2 ) return true;
            bool ret = true;
            int id = Tool.atoi( items[0] );
            if ( id == 1 )
            {
                for ( int i = 1; i < items.Length; i++ )
                {
                    // Each listed path goes through Tool.PathReplace before its existence check.
                    string path = Tool.PathReplace( items[i], "" );
                    if ( !File.Exists( path ) )
                    {
                        ret = false;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Fills a button from its database row. Load calls this only for buttons that got no text
        /// from the INI file. With bNoFile set, the button keeps empty text, and button3_Click then
        /// returns without launching.
        /// </summary>
        private void SetButton( Button bt, DataRow dr, bool bNoFile )
        {
            if ( bNoFile ) return;
            bt.Text = dr["TEXT"].ToString();
            if ( dr["enable"].ToString() != string.Empty )
            {
                bt.Enabled = IsEnableButton( bt, dr );
                // A disabled button gets no tooltip and no popup menu.
                if ( !bt.Enabled ) return;
            }
            if ( dr["TOOLTIP"].ToString() != string.Empty )
            {
                this.toolTip1.SetToolTip( bt, dr["TOOLTIP"].ToString() );
            }
            // 'menutitle' turns the button into a popup menu with one item per caret-separated
            // caption. Each item's tag later picks the matching entry of the per-item arrays in
            // tsmiAppUser_Click.
            if ( dr["menutitle"].ToString() != string.Empty )
            {
                // Removes the handler that SetButtonEvent attached earlier, so a left click only
                // opens the popup menu.
                bt.Click -= button3_Click;
                char[] sp = { delimiter };
                string[] titles = dr["menutitle"].ToString().Split( sp );

                ContextMenuStrip MilalioReportContextMenuStrip = null;
                MilalioReportContextMenuStrip = new ContextMenuStrip();
                // Named after the row's SID so each button's menu has its own name.
                MilalioReportContextMenuStrip.Name = "MilalioReportMenuStrip" + dr["sid"].ToString();
                MilalioReportContextMenuStrip.AutoSize = true;

                for ( int i = 0; i < titles.Length; ++i )
                {
                    ToolStripMenuItem tsmi = new ToolStripMenuItem( titles[i] );
                    tsmi.Name = titles[i];
                    // The tag is "sid^itemIndex"; for SID 12, the third item gets "12^2".
                    tsmi.Tag = dr["sid"].ToString() + delimiter + i;
                    tsmi.Visible = true;
                    //ユーザーがメニューアイテムをクリックしたときに
                    //tsmiAppUser_Clickメソッドが呼び出されるようにする
                    tsmi.Click += new EventHandler( tsmiAppUser_Click );
                    MilalioReportContextMenuStrip.Items.Add( tsmi );
                }
                // Left clicks show the menu through button_MouseDown; right clicks show it through
                // the ContextMenuStrip property set on the next line.
                bt.MouseDown += new MouseEventHandler( button_MouseDown );
                bt.ContextMenuStrip = MilalioReportContextMenuStrip;

            }
        }

        /// <summary>
        /// Loads the assembly named by strPrg, creates the type strClass[nIndex] with its public
        /// parameterless constructor, and calls the method strMethod[nIndex] with a single
        /// MenuParam. A non-null result is cast to TabPage and added to the owner's tab control,
        /// with nTabDup &gt; 0 passed as the duplicate flag. Returns false after showing a message
        /// when the assembly, the type or the method cannot be found.
        /// </summary>
        bool MethodInvoke( LParam lp, int nIndex )
        {
            // The rewritten path is stored back into lp before LoadFromDll uses it.
            lp.strPrg = Tool.PathReplace( lp.strPrg, "" );
            Assembly loadAssembly = LoadFromDll( lp.strPrg );
            if ( loadAssembly == null )
            {
                errinfo.MsgShow( this.Owner, "アプリケーションファイルが見つかりません。" );
                return false;
            }
            Type t = loadAssembly.GetType( lp.strClass[nIndex] );
            if ( t == null )
            {
                errinfo.MsgShow( this.Owner, "Classの読み込みに失敗しました。" );
                return false;
            }

            ConstructorInfo ci = t.GetConstructor(
                BindingFlags.Public |
                    BindingFlags.Instance,
                null,
                Type.EmptyTypes,
                null );

            object instance = ci.Invoke( new object[] { } );
            MethodInfo method = t.GetMethod( lp.strMethod[nIndex] );

            if ( method == null )
            {
                errinfo.MsgShow( this.Owner, "メソッドの読み込みに失敗しました。" );
                return false;
            }
            //-- パラメータの取得
            SysKobo.Controls.DataGridMenu.MenuParam param = new SysKobo.Controls.DataGridMenu.MenuParam( this.thisOwnerForms, tabCon, null,
                lp.strTitle, lp.strParam, lp.strOptions, this.toolLabel, 0, false );
            param.bHideOwner = lp.bHideMain;
            param.nImageNo = lp.nImageNo;
            // The invoked method must take exactly one MenuParam argument; its return value is
            // treated as a page.
            object page = method.Invoke( instance, new object[] { param } );
            if ( page != null )
            {
                // A result that is not a TabPage makes this cast throw, and the callers' catch
                // blocks show the error.
                UseDBAccess.Sta.MainFormTabAdd( ( TabPage )page, this.tabCon, lp.nTabDup > 0 );
            }
            return true;
        }
        /// <summary>
        /// Windowsアプリケーションを調べ、またはWebブラウザを開く
        /// </summary>
        private bool ShowInForm( Process p, LParam lp, Button bt, string strWTitle )
        {
            // Two modes. With no window title, the method waits for the started process to become
            // idle. With a title, it waits for that process to exit and then searches for the
            // process that owns a window with the title. In both modes the owner form's public
            // ShowInForm(title, tooltip, process) is called by reflection, and the negated result
            // is returned. Both callers here discard the return value.
            bool bRet = false;

            try
            {
                // No title: wait up to lp.nInForm ms for input idle, then embed the started
                // process.
                if ( strWTitle == string.Empty )
                {
                    // 検索文字が無い場合
                    p.WaitForInputIdle( lp.nInForm );
                    MethodInfo method = this.thisOwnerForms.GetType().GetMethod( "ShowInForm" );
                    if ( method != null )
                    {
                        if ( bt == null )
                        {
                            // No button (the popup menu path): the title and tooltip come from lp.
                            bRet = !( bool )method.Invoke( this.thisOwnerForms, new object[] { lp.strTitle, lp.strtooltip, p } );
                        }
                        else
                        {
                            // From a button: its text and its tooltip label the embedded window.
                            bRet = !( bool )method.Invoke( this.thisOwnerForms, new object[] { bt.Text, this.toolTip1.GetToolTip( bt ), p } );
                        }
                    }
                }
                else
                {
                    // With a title, the started process only needs to finish or time out; bRet
                    // true sends control to the title search below.
                    p.WaitForExit( lp.nInForm );
                    bRet = true;
                }
            }
            catch
            {
                // プロセスウィンドウハンドルがＯＳ不明等の場合
                bRet = true;
            }

            // Also reached when the first block threw, because the catch sets bRet to true.
            if ( bRet && strWTitle != string.Empty )
            {
                //-- 新規の Process を
                int id = UsePublic.GetProcessId( this, strWTitle, lp.nInForm, lp.nInLoop, null );
                // GetProcessId receives nInForm and nInLoop as its wait settings; a negative
                // result means no match, and the method returns bRet unchanged.
                if ( 0 <= id )
                {
                    // Replaces the started process with the process found by window title.
                    p = Process.GetProcessById( id );
                    if ( p != null && p.HasExited == false )
                    {
                        p.WaitForInputIdle( lp.nInForm );
                        MethodInfo method = this.thisOwnerForms.GetType().GetMethod( "ShowInForm" );
                        if ( method != null )
                        {
                            if ( bt == null )
                            {
                                bRet = !( bool )method.Invoke( this.thisOwnerForms, new object[] { lp.strTitle, lp.strtooltip, p } );
                            }
                            else
                            {
                                bRet = !( bool )method.Invoke( this.thisOwnerForms, new object[] { bt.Text, this.toolTip1.GetToolTip( bt ), p } );
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// 現在のユーザーが Administrator ロールに属しているかを判断
        /// </summary>
        bool IsAdministrator()
        {
            // 現在の Windows ユーザー情報を取得
            WindowsIdentity currentWindowsIdentity = WindowsIdentity.GetCurrent();
            // Windows ユーザー情報から WindowsPrincipal を作る
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal( currentWindowsIdentity );
            // Administratorロールかどうかを判断し、真偽値で戻す
            return windowsPrincipal.IsInRole( WindowsBuiltInRole.Administrator );
        }

        /// <summary>
        /// ボタンクリック処理
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        public void tsmiAppUser_Click( object sender, EventArgs e )
        {
            //-- 処理する間、マウスカーソルを「処理中」にする
            try
            {
                // The cursor object is disposed when the using block ends, including on an early
                // return.
                using ( CCursor cur = new CCursor( this.Owner ) )
                {
                    ToolStripMenuItem tsmi = ( ToolStripMenuItem )sender;
                    char[] sp = { delimiter };
                    // menuTag[0] is the button SID and menuTag[1] is the popup item index, as
                    // written in SetButton.
                    string[] menuTag = tsmi.Tag.ToString().Split( sp );

                    LParam lp = new LParam();
                    // Button index equals SID, so the INI values are read for the button that owns
                    // this popup.
                    lp.GetIniString( bt[Tool.atoi( menuTag[0] )], strAppName, iniFile.iniFileName );
                    // When duplicates are not allowed, an owner tab titled strTitle ends the
                    // click. This check uses the title read before the per-item title is chosen
                    // below.
                    if ( lp.nTabDup < 1 )
                    {
                        // メインフォームの起動済みタブより、起動済みであるか？？
                        TabPage pg = Sta.MainFormTabFind( lp.strTitle, tabCon );
                        if ( pg != null ) return;
                    }

                    // Without an INI program, the parameters come from the database row with this
                    // SID.
                    if ( string.IsNullOrEmpty( lp.strPrg ) )
                    {
                        // マスターの検索処理
                        DataTable dTbl = gdSet.Tables[0];
                        dTbl.PrimaryKey = new DataColumn[] { dTbl.Columns["SID"] };
                        DataRow dRow = dTbl.Rows.Find( menuTag[0] );
                        lp.GetMasterParam( dRow );
                    }
                    //-- 選択された Index により チェンジ
                    int nMenu = Tool.atoi( menuTag[1] );
                    lp.strTitle = lp.strMTitle.Length > nMenu ? lp.strMTitle[nMenu] : string.Empty;
                    lp.strPrg = lp.strMPrg.Length > nMenu ? lp.strMPrg[nMenu] : string.Empty;
                    lp.strParam = lp.strMParam.Length > nMenu ? lp.strMParam[nMenu] : string.Empty;
                    string strWTitle = lp.strWTitle.Length > nMenu ? lp.strWTitle[nMenu] : string.Empty;
                    string strMethod = lp.strMethod.Length > nMenu ? lp.strMethod[nMenu] : string.Empty;
                    string strClass = lp.strClass.Length > nMenu ? lp.strClass[nMenu] : string.Empty;
                    if ( string.IsNullOrEmpty( lp.strPrg ) ) return;
                    // Any program text containing "http", in any letter case, opens as a browser
                    // tab.
                    if ( lp.strPrg.ToLower().IndexOf( "http" ) >= 0 )
                    {
                        ShowWebBrowser( lp );
                    }
                    else if ( !( string.IsNullOrEmpty( strMethod ) || string.IsNullOrEmpty( strClass ) ) )
                    {
                        if ( MethodInvoke( lp, nMenu ) == false ) return;
                    }
                    else
                    {
                        // RunAs is requested when OtherUser is set or the current user is in the
                        // Administrators role.
                        ProcessStartInfo psInfo = new ProcessStartInfo();
                        if ( lp.OtherUser > 0 || IsAdministrator() )
                        {
                            psInfo.Verb = "RunAs";
                        }
                        // Rewrites strPrg and strParam, sets WorkingDirectory, and stops here if a
                        // program path with a directory part does not exist.
                        if ( IsProgramFiles( lp ) == false ) return;
                        psInfo.FileName = lp.strPrg;
                        psInfo.Arguments = lp.strParam;         // 起動パラメータ
                        // Launch error dialogs are parented to the owner window.
                        psInfo.ErrorDialogParentHandle = this.Owner.Handle;
                        psInfo.WorkingDirectory = lp.WorkingDirectory;
                        Process p = Process.Start( psInfo );
                        errinfo.WarningLog( this.Owner, psInfo.FileName + " " + psInfo.Arguments, System.Reflection.MethodBase.GetCurrentMethod().Name );
                        // A positive nInForm embeds the new process, using the window title picked
                        // for this item.
                        if ( lp.nInForm > 0 )
                        {
                            IntPtr hWnd = p.Handle;
                            ShowInForm( p, lp, null, strWTitle );
                        }
                        // A positive npExit closes the owner form after the launch.
                        if ( lp.npExit > 0 )
                        {
                            if ( thisOwnerForms != null )
                            {
                                this.thisOwnerForms.Close();
                            }
                        }
                    }
                    //---- クリップボードへコピー
                    if ( string.IsNullOrEmpty( lp.strClip ) ) return;
                    Clipboard.SetText( lp.strClip );
                }
            }
            catch ( Exception ex )
            {
                // Any exception from the whole flow is shown to the user instead of escaping the
                // menu click.
                errinfo.MsgShow( this.Owner, ex );
            }
        }
        //-- ボタン左クリック時
        private void button_MouseDown( object sender, MouseEventArgs e )
        {
            // Attached only in SetButton after a popup menu is assigned, so ContextMenuStrip is
            // set here.
            Button bt = sender as Button;
            if ( e.Button == System.Windows.Forms.MouseButtons.Left )
            {
                // The cursor position is converted to this control's client coordinates so the
                // menu opens under the pointer.
                bt.ContextMenuStrip.Show( this, base.PointToClient( Cursor.Position ) );
            }
        }

        //---------------------------
        // ロード
        //---------------------------
        private void UserControl5_Load( object sender, EventArgs e )
        {
            // The order of steps matters: connect, query, read the page size, query again if
            // needed, build the controls, navigate, fill the buttons, remove empty pages, then
            // restore the selected page.
            if ( DesignMode ) return;
            this.wSrv = dbsvex.SetDataServer( this.Owner, "orcl_okitlhr", "" );
            // On a service error no pages are built, and bt and tp stay null.
            if ( dbsvex.IsServiceError( this.wSrv ) )
            {
                return;
            }
            this.gdSet = this.GetLauncherData( this.wSrv );
            if ( this.gdSet == null )
            {
                return;
            }
            // Remembers the size used by the first query, so Load can tell whether it returned too
            // few SIDs.
            int nQueryItem = this.nPageItem;
            int ret = UseDBAccess.Sta.dbb_param( this.gdSet.Tables[1] );
            // A negative result from dbb_param keeps the default size.
            this.nPageItem = ret < 0 ? this.nPageItem : ret;
            // Only a larger size needs a new query, because the SID filter depends on nPageItem.
            // Going from 20 to 30 changes the filter from SID < 140 to SID < 210. With a smaller
            // size, the extra rows stay in the table but are never looked up.
            if ( this.nPageItem > nQueryItem )
            {
                // 既定より多いボタン数：その数でランチャーの情報を読み直す
                this.gdSet = this.GetLauncherData( this.wSrv );
                if ( this.gdSet == null )
                {
                    return;
                }
            }
            //-- ランチャーの情報取得
            this.UserControl5_Init();
            // The start URL is the INI value "URL", falling back to the app setting and then to
            // Sta.PortalURL.
            UserBrowserNavigate( iniFile.GetIniString( strAppName, "URL", Tool.IsString( constURL, UseDBAccess.Sta.PortalURL ) ) );
            DataTable dTbl = gdSet.Tables[0];
            // Rows.Find below needs this primary key.
            dTbl.PrimaryKey = new DataColumn[] { dTbl.Columns["sid"] };
            // Marks pages that get at least one button filled from the database; the other pages
            // are removed afterwards.
            bool[] bTabEnable = new bool[this.tp.Length];
            int n = 0;
            bool bNoFile;

            for ( int i = 0; i < this.bt.Length; i++ )
            {
                // Every button gets its tag, INI text and handlers, even when no database row
                // exists for it.
                SetButtonEvent( bt[i], i );
                DataRow dRow = dTbl.Rows.Find( i.ToString() );
                // Buttons without a row keep only their INI settings and do not mark their page.
                if ( dRow == null ) continue;
                bNoFile = false;
                string path = Tool.PathReplace( dRow["prg"].ToString(), "" );
                // URLs are not checked. Entries without a directory part, such as a bare
                // "app.exe", are skipped. Any listed file that is missing blanks the button
                // through SetButton.
                if ( Tool.IsNoEmpty( path ) )
                {
                    if ( !Tool.IsUrl( path ) )
                    {
                        string[] sp = path.Split( delimiter );
                        foreach ( var item in sp )
                        {
                            string strDir = Path.GetDirectoryName( item );
                            if ( strDir == string.Empty ) continue;
                            if ( !File.Exists( item ) )
                            {
                                bNoFile = true;
                            }
                        }
                    }
                }
                // INI text takes precedence. Only buttons filled from their database row mark
                // their page, so a button whose text came from the INI file does not keep its
                // page.
                if ( this.bt[i].Text == string.Empty )
                {
                    SetButton( bt[i], dRow, bNoFile );
                    // Page number of this button, using the same i / nPageItem mapping as in
                    // UserControl5_Init.
                    n = i / this.nPageItem;
                    bTabEnable[n] = true;
                }
                else
                {
                    Console.WriteLine( "★ {0} {1} {2} {3}", UseDBAccess.Sta.strIniUser, strAppName, bt[i].Tag, bt[i].Text );
                    bNoFile = true;
                }
            }
            for ( int i = 0; i < bTabEnable.Length; i++ )
            {
                if ( bTabEnable[i] == false )
                {
                    // The page stays in tp after removal, so tp indexes keep matching the INI
                    // keys.
                    tabControl1.TabPages.Remove( tp[i] );
                    this.tp[i].Dispose();
                }
            }
            // Restores the index saved by tabControl1_SelectedIndexChanged; this index counts only
            // the pages left after removal.
            tabControl1.SelectedIndex = Tool.atoi( iniFile.GetIniString( this.strAppName, "Tab", "0" ) );
        }

        /// <summary>
        /// ブラウザのナビゲート
        /// </summary>
        /// <param name="strURL"></param>
        void UserBrowserNavigate( string strURL )
        {
            // PortalView below 2 embeds a browser control in Panel2: the WebView2 control if
            // IsWebView2 returns a positive value, otherwise UserBrowser. Each control is created
            // once and reused. Any other value uses an external browser window that is moved into
            // Panel2.
            if ( UseDBAccess.Sta.PortalView < 2 )
            {
                int ret = UserWebView2.IsWebView2();
                if ( ret > 0 )
                {
                    if ( this.userControl002 == null )
                    {
                        this.userControl002 = new UserWebView2();
                        this.userControl002.SetOwner( this.thisOwnerForms, this.tabCon, false );
                        this.splitContainer1.Panel2.Controls.Add( this.userControl002 );
                        this.userControl002.Dock = System.Windows.Forms.DockStyle.Fill;
                        this.userControl002.Location = new System.Drawing.Point( 0, 0 );
                        this.userControl002.Name = "userControl001";
                        this.userControl002.Size = new System.Drawing.Size( 589, 668 );
                        this.userControl002.TabIndex = 0;
                    }
                    this.userControl002.Navigate( strURL, true );
                }
                else
                {
                    if ( this.userControl001 == null )
                    {
                        this.userControl001 = new UserBrowser();
                        this.userControl001.SetOwner( this.thisOwnerForms, this.tabCon, false );
                        this.splitContainer1.Panel2.Controls.Add( this.userControl001 );
                        this.userControl001.Dock = System.Windows.Forms.DockStyle.Fill;
                        this.userControl001.Location = new System.Drawing.Point( 0, 0 );
                        this.userControl001.Name = "userControl001";
                        this.userControl001.Size = new System.Drawing.Size( 589, 668 );
                        this.userControl001.TabIndex = 0;
                    }
                    this.userControl001.Navigate( strURL, true );
                }
            }
            else
            {
                // An existing browser process whose window title contains PortalName is reused as
                // it is, and the URL is passed only when a new process is started.
                Process p = GetBrowserProcess();
                if ( p == null )
                {
                    string strPath = Tool.GetAppSettings( "browser", "", false );
                    // A missing browser executable ends the call silently.
                    if ( !File.Exists( strPath ) ) return;
                    p = Process.Start( strPath, strURL );
                    // Waiting for input idle gives the process a main window before ShowInForm
                    // looks for it.
                    p.WaitForInputIdle();
                }
                //-- 表示処理
                ShowInForm();
            }
        }
        /// <summary>
        /// GetBrowserProcess
        /// </summary>
        Process GetBrowserProcess()
        {
            // The process name is the file name, without extension, from the "browser" app
            // setting. The first process whose main window title contains PortalName is returned,
            // or null when none matches.
            string strProcess = Path.GetFileNameWithoutExtension( Tool.GetAppSettings( "browser", "", false ) );
            // ブラウザは複数でも有るので、すべて取得
            Process[] arry = Process.GetProcessesByName( strProcess );
            if ( arry.Length < 1 ) return null;    //not found
            Process foundProcess = null;
            foreach ( Process p in arry )
            {
                Console.WriteLine( "{0}/{1}/{2}", p.ProcessName, p.Id, p.MainWindowTitle );
                if ( p.MainWindowTitle.Contains( UseDBAccess.Sta.PortalName ) )
                {
                    foundProcess = p;
                    break;
                }
            }
            return foundProcess;
        }
        /// <summary>
        /// ブラウザを調べ、実行中は移動、または非起動時は起動する
        /// </summary>
        private bool ShowInForm()
        {
            // Moves the external browser window into Panel2. It sets the window's parent and
            // style, sizes it to the panel, and keeps it sized through panel events. Returns false
            // when no browser process is found or any step throws.
            try
            {
                Process p = GetBrowserProcess();    // 起動中のプロセス取得
                if ( p == null ) return false;
                p.EnableRaisingEvents = true;
                // Process_Exited logs the exit; EnableRaisingEvents must be true for Exited to be
                // raised.
                p.Exited += new System.EventHandler( Process_Exited );
                //-- プロセスの登録
                Win32Api.SetParent( p.MainWindowHandle, splitContainer1.Panel2.Handle );
                // Replaces the window style with the fixed value shown.
                Win32Api.SetWindowLong( p.MainWindowHandle, Win32Api.GWL_STYLE, 0x10010000u );
                Win32Api.MoveWindow( p.MainWindowHandle, 0, 0, this.splitContainer1.Panel2.Size.Width, this.splitContainer1.Panel2.Size.Height, 1 );
                // A set Tag means the handlers were added by an earlier call. They are removed
                // first so the same handler is not subscribed twice; a new delegate to the same
                // method and target compares equal for removal.
                if ( Tool.IsNoEmpty( splitContainer1.Panel2.Tag ) )
                {
                    this.splitContainer1.Panel2.SizeChanged -= new System.EventHandler( this.splitContainer1Panel2_MouseHover );
                    this.splitContainer1.Panel2.MouseHover -= new System.EventHandler( this.splitContainer1Panel2_MouseHover );
                }
                // The handle is stored as a decimal string, which splitContainer1Panel2_MouseHover
                // parses back.
                this.splitContainer1.Panel2.Tag = p.MainWindowHandle.ToString(); //登録
                this.splitContainer1.Panel2.SizeChanged += new System.EventHandler( this.splitContainer1Panel2_MouseHover );
                this.splitContainer1.Panel2.MouseHover += new System.EventHandler( this.splitContainer1Panel2_MouseHover );
                return true;
            }
            catch
            {
            }
            return false;
        }
        //-- Window の移動
        ///<summary>
        ///リサイズ 
        /// </summary>
        private void splitContainer1Panel2_MouseHover( object sender, EventArgs e )
        {
            // Used for both SizeChanged and MouseHover on Panel2. The handle saved in Tag is
            // resized to fill the sender, but only while it is still a window.
            Control tp = sender as Control;
            if ( tp.Tag == null ) return;
            // Tag holds no comma, so str[0] is the whole handle string.
            string[] str = tp.Tag.ToString().Split( ',' );
            if ( Win32Api.IsWindow( ( IntPtr )int.Parse( str[0] ) ) )
            {
                Win32Api.MoveWindow(
                    ( IntPtr )int.Parse( str[0] ),
                    0, 0,
                    tp.Size.Width,
                    tp.Size.Height,
                    1 );
            }
        }

        /// <summary>
        /// The tag index is used as the SID for Rows.Find and as the INI key suffix. The button
        /// text comes from the INI key "Text" plus that index, empty by default. Load calls this
        /// once for each button.
        /// </summary>
        private void SetButtonEvent( Button bt, int nTagIndex )
        {
            bt.Tag = nTagIndex.ToString();
            bt.Text = iniFile.GetIniString( strAppName, "Text" + nTagIndex, string.Empty );
            bt.Click += new System.EventHandler( button3_Click );
            bt.DragDrop += new System.Windows.Forms.DragEventHandler( button3_DragDrop );
            bt.DragEnter += new System.Windows.Forms.DragEventHandler( button3_DragEnter );
            // Drop handlers work only with AllowDrop turned on.
            bt.AllowDrop = true;
        }

        /// <summary>
        /// Expands user placeholders in the URL and parameters, then splits strOptions on the
        /// caret. Five or more parts give the suppress flag, proxy, bypass list, user and password.
        /// Otherwise strParam is passed as the suppress flag and the first option as the proxy.
        /// With "true^host:port^local^u^p", scripting errors are suppressed and the proxy is set
        /// before navigating.
        /// </summary>
        private void ShowWebBrowser( LParam lp )
        {
            lp.strPrg = Tool.UserReplace( lp.strPrg );
            lp.strParam = Tool.UserReplace( lp.strParam );
            char[] tilde = { '^' };
            string[] OutOptions = lp.strOptions.Split( tilde );
            if ( OutOptions.Length > 4 )
            {
                ShowWebBrowser( this.tabCon, lp, OutOptions[0], OutOptions[1], OutOptions[2], OutOptions[3], OutOptions[4] );
            }
            else if ( OutOptions.Length > 0 )
            {
                ShowWebBrowser( this.tabCon, lp, lp.strParam, OutOptions[0], "", "", "" );
            }
            else
            {
                ShowWebBrowser( this.tabCon, lp, lp.strParam, string.Empty, "", "", "" );
            }
            //---- クリップボードへコピー
            if ( !string.IsNullOrEmpty( lp.strClip ) ) Clipboard.SetText( lp.strClip );
            // The opened URL is written to the warning log.
            errinfo.WarningLog( this.Owner, lp.strPrg, System.Reflection.MethodBase.GetCurrentMethod().Name );

        }
        public void ShowWebBrowser( TabControl tabCon, LParam lp, string ErrorsSuppressed,
            string proxy = "", string Bypass = "", string user = "", string pass = "" )
        {
            // Opens a new tab page hosting either the WebView2 control or UserBrowser, navigates
            // it to strPrg, and adds it to the owner's tab control with duplicates allowed.
            TabPage tp = new TabPage();
            int ret = UserWebView2.IsWebView2();
            if ( ret > 0 )
            {
                UserWebView2 userControl = new UserWebView2();
                userControl.SetOwner( this.thisOwnerForms, this.tabCon, true );

                userControl.Dock = System.Windows.Forms.DockStyle.Fill;
                userControl.Location = new System.Drawing.Point( 3, 3 );
                userControl.MinimumSize = new System.Drawing.Size( 20, 20 );
                userControl.Name = "webBrowser1";
                userControl.Size = new System.Drawing.Size( 673, 435 );
                userControl.TabIndex = 0;
                // 末尾のページコントロールの開始位置へ移動
                userControl.BringToFront();
                // The proxy is applied before navigating so the first request already uses it.
                if ( proxy != string.Empty )
                {
                    InternetOptionProxy( proxy, Bypass, user, pass );
                }
                if ( lp.strParam != string.Empty )
                {
                    // With parameters, Navigate receives them as a separate argument.
                    userControl.Navigate( lp.strPrg, lp.strParam, true );
                }
                else
                {
                    userControl.Navigate( lp.strPrg, true );
                }
                tp.Controls.Add( userControl );
            }
            else
            {
                UserBrowser userControl = new UserBrowser();
                userControl.SetOwner( this.thisOwnerForms, this.tabCon, true );

                userControl.Dock = System.Windows.Forms.DockStyle.Fill;
                userControl.Location = new System.Drawing.Point( 3, 3 );
                userControl.MinimumSize = new System.Drawing.Size( 20, 20 );
                userControl.Name = "webBrowser1";
                userControl.Size = new System.Drawing.Size( 673, 435 );
                userControl.TabIndex = 0;
                // 末尾のページコントロールの開始位置へ移動
                userControl.BringToFront();
                if ( proxy != string.Empty )
                {
                    InternetOptionProxy( proxy, Bypass, user, pass );
                }
                // Only UserBrowser takes the suppress flag. A value that Convert.ToBoolean cannot
                // parse is ignored by the empty catch.
                if ( Tool.IsNoEmpty( ErrorsSuppressed ) )
                {
                    try
                    {
                        userControl.ScriptErrorsSuppressed( Convert.ToBoolean( ErrorsSuppressed ) );
                    }
                    catch
                    {
                    }
                }
                if ( lp.strParam != string.Empty )
                {
                    userControl.Navigate( lp.strPrg, lp.strParam, true );
                }
                else
                {
                    userControl.Navigate( lp.strPrg, true );
                }
                tp.Controls.Add( userControl );
            }

            tp.Name = "tabPage2";
            tp.TabIndex = 0;
            // The tab's icon and caption come from lp.
            tp.ImageIndex = lp.nImageNo;
            tp.Text = lp.strTitle;
            UseDBAccess.Sta.MainFormTabAdd( tp, this.tabCon, true );
        }

        /// <summary>NT以降で、IEのプロキシを変更する </summary>
        /// <param name="proxy"><b>.</b></param>
        public void InternetOptionProxy( string proxy, string Bypass = "", string username = "", string password = "" )
        {
            // Calls UrlMkSetSessionOption, which changes the proxy for the current process rather
            // than system-wide. Credentials are set only when a user name is given, and the
            // password goes with it.
            if ( username != string.Empty )
            {
                Win32Api.UrlMkSetSessionOption( Win32Api.INTERNET_OPTION_PROXY_USERNAME, username, username.Length, 0 );
                Win32Api.UrlMkSetSessionOption( Win32Api.INTERNET_OPTION_PROXY_PASSWORD, password, password.Length, 0 );
            }
            Win32Api.INTERNET_PROXY_INFO proxyinfo;
            proxyinfo = default( Win32Api.INTERNET_PROXY_INFO );
            // Access type PROXY makes the session use lpszProxy, except for hosts in
            // lpszProxyBypass.
            proxyinfo.dwAccessType = Win32Api.InternetOpenType.PROXY;
            // プロキシサーバ名
            proxyinfo.lpszProxy = proxy;
            proxyinfo.lpszProxyBypass = Bypass;
            Win32Api.UrlMkSetSessionOption( Win32Api.INTERNET_OPTION_PROXY, ref proxyinfo, System.Runtime.InteropServices.Marshal.SizeOf( proxyinfo ), 0 );
        }
        /// <summary>
        /// DLLを読み込みます。
        /// </summary>
        /// <param name="strDllName"></param>
        /// <returns></returns>
        private Assembly LoadFromDll( string strDllName )
        {
            // Prefers a file with the same name in the application directory over the configured
            // path. With "X:\lib\Menu.dll" and a Menu.dll next to the executable, the local copy
            // is loaded. Returns null for an empty name or when neither file exists.
            if ( strDllName == string.Empty ) return null;
            Assembly ret = null;
            string strPath = Tool.GetAppPath() + "\\" + Path.GetFileName( strDllName );
            if ( File.Exists( strPath ) )
            {
                strDllName = strPath;
            }
            else
            {
                strDllName = Tool.PathReplace( strDllName, "" );
            }
            if ( File.Exists( strDllName ) )
            {
                ret = Assembly.LoadFrom( strDllName );
            }
            return ret;
        }

        /// <summary>
        /// メニューのボタンを実行
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void button3_Click( object sender, EventArgs e )
        {
            // Shift+Ctrl, as tested by Tool.KeyIsShiftCtrl(true), with Scroll Lock on opens Form02
            // to edit this button's INI entry instead of launching. Otherwise INI parameters come
            // first and the database row is the fallback.
            errinfo.Clear();
            Button bt = sender as Button;
            if ( Tool.KeyIsShiftCtrl( true ) )
            {
                if ( Control.IsKeyLocked( Keys.Scroll ) )
                {
                    using ( var frmMenuButton = new Form02() )
                    {
                        //-- フォーム初期化
                        frmMenuButton.form_Init( iniFile.iniFileName, true );
                        frmMenuButton.strAppName = this.strAppName;
                        frmMenuButton.inino = bt.Tag.ToString();
                        // Only OK copies the dialog's text onto the button; Cancel leaves the
                        // button unchanged.
                        if ( frmMenuButton.ShowDialog( this ) == DialogResult.OK )
                        {
                            // テキストボックスの文字列を、親フォームのラベルにセットする
                            bt.Text = frmMenuButton.Text;
                        }
                    }
                    return;
                }
            }
            LParam lp = new LParam();
            lp.GetIniString( bt, this.strAppName, iniFile.iniFileName );
            // Buttons left blank, either because no settings exist or because a file is missing,
            // do nothing on click.
            if ( string.IsNullOrEmpty( bt.Text ) ) return;
            if ( string.IsNullOrEmpty( lp.strPrg ) )
            {
                // マスターのSELECT
                DataTable dTbl = gdSet.Tables[0];
                dTbl.PrimaryKey = new DataColumn[] { dTbl.Columns["SID"] };
                DataRow dRow = dTbl.Rows.Find( bt.Tag.ToString() );
                // Also returns when no row exists, because IsEnableButton gives false for a null
                // row.
                if ( IsEnableButton( bt, dRow ) == false ) return;
                lp.GetMasterParam( dRow );
            }
            if ( string.IsNullOrEmpty( lp.strPrg ) ) return;
            /// -------------------------
            /// 証明書の確認
            /// -------------------------
            if ( lp.nCert > 0 )
            {
                // With nCert set, a failed certificate check is sent to syslog and shown, and
                // nothing is launched.
                if ( !Tool.IsCert( string.Empty, string.Empty, string.Empty ) )
                {
                    var strErr = "証明書がインストールされていません";
                    errinfo.SendSyslog( this, string.Empty, strErr );
                    MessageBox.Show( this, strErr, Tool.AppName );
                    return;
                }
            }
            ///-------------
            /// 重複チェック
            ///-------------
            if ( lp.nTabDup < 1 )
            {
                // メインフォームの起動済みタブより、起動済みであるか？？
                TabPage pg = Sta.MainFormTabFind( lp.strTitle, tabCon );
                // When duplicates are not allowed, an existing owner tab with the same title ends
                // the click.
                if ( pg != null ) return;
            }
            try
            {
                // A URL with nInForm set opens as a browser tab titled with the button text. A URL
                // without it falls through to Process.Start and skips the IsProgramFiles check.
                if ( Tool.IsUrl( lp.strPrg ) && lp.nInForm > 0 )
                {
                    lp.strTitle = bt.Text;
                    ShowWebBrowser( lp );
                }
                else if ( string.IsNullOrEmpty( lp.strMethod[0] ) || string.IsNullOrEmpty( lp.strClass[0] ) )
                {
                    // Even when duplicates are allowed, a tab already titled with the button text
                    // ends the click.
                    if ( lp.nTabDup > 0 && Sta.MainFormTabFind( bt.Text, tabCon ) != null )
                    {
                        return; // nTabDup:TAB重複起動 0:不可
                    }
                    ProcessStartInfo psInfo = new ProcessStartInfo();
                    // wState 1 minimizes the owner window when it is a MainForm.
                    if ( lp.wState == 1 )
                    {
                        MainForm frm = this.thisOwnerForms as MainForm;
                        if ( frm != null )
                        {
                            frm.WindowState = FormWindowState.Minimized;
                        }
                    }
                    if ( lp.OtherUser > 0 || IsAdministrator() )
                    {
                        psInfo.Verb = "RunAs";
                    }
                    if ( Tool.IsUrl( lp.strPrg ) == false )
                    {
                        if ( IsProgramFiles( lp ) == false ) return;  // ネットワークが切れた時の対策
                    }
                    // Before starting, the loop kills every process that GetProcessId finds for
                    // each registered window title. It repeats until no more matches are found,
                    // then the process is started once.
                    if ( lp.nInForm > 0 && lp.strWTitle != null )
                    {
                        // 登録されている場合
                        foreach ( string strWT in lp.strWTitle )
                        {
                            int id = -1;
                            while ( true )
                            {
                                id = UsePublic.GetProcessId( this, strWT, 2, 2, null );
                                if ( id < 1 ) break;
                                Process pp = Process.GetProcessById( id );
                                if ( pp != null ) pp.Kill();
                            }
                        }
                    }
                    psInfo.FileName = lp.strPrg;
                    psInfo.Arguments = lp.strParam;         // 起動パラメータ
                    // Only the first window title is used for embedding.
                    string strWTitle = lp.strWTitle[0];
                    psInfo.ErrorDialogParentHandle = this.Owner.Handle;
                    psInfo.WorkingDirectory = lp.WorkingDirectory;
                    Process p = Process.Start( psInfo );
                    errinfo.WarningLog( this.Owner, psInfo.FileName + " " + psInfo.Arguments, System.Reflection.MethodBase.GetCurrentMethod().Name );
                    if ( lp.nInForm > 0 )
                    {
                        IntPtr hWnd = p.Handle;
                        ShowInForm( p, lp, bt, strWTitle );
                    }
                    if ( lp.npExit > 0 )
                    {
                        if ( thisOwnerForms != null )
                        {
                            this.thisOwnerForms.Close();
                        }
                    }
                }
                else
                {
                    // The reflection path uses the first class and method entries.
                    if ( MethodInvoke( lp, 0 ) == false ) return;
                }
                //-- いずれにせよ、Exception が発生しても Clipboad へのコピーは実施する
            }
            catch ( Exception ex )
            {
                errinfo.MsgShow( this.Owner, ex );
            }
            //---- クリップボードへコピー
            if ( string.IsNullOrEmpty( lp.strClip ) ) return;
            try
            {
                Clipboard.SetText( lp.strClip );
            }
            catch
            {
                //System.Runtime.InteropServices.COMException を判定可能なクラスが無い
            }
        }

        /// <summary>
        /// Rewrites strPrg and strParam, and sets WorkingDirectory to the directory part of the
        /// program. The existence check runs only when that directory part is non-empty, so a bare
        /// file name is not checked. Placeholders are expanded after the check. Returns false,
        /// after a message, only for a missing file.
        /// </summary>
        private bool IsProgramFiles( LParam lp )
        {
            lp.strPrg = Tool.PathReplace( lp.strPrg, "" );
            lp.strParam = Tool.PathReplace( lp.strParam, "" );
            lp.WorkingDirectory = Path.GetDirectoryName( lp.strPrg );
            // ディレクトリ部だけの場合 = 組 込の場合
            if ( Tool.IsNoEmpty( lp.WorkingDirectory ) )
            {
                if ( !File.Exists( lp.strPrg ) )
                {
                    errinfo.MsgShow( this.Owner, lp.strPrg + strNoExeFileMsg );
                    return false;
                }
            }
            lp.strPrg = Tool.UserReplace( lp.strPrg );
            lp.strParam = Tool.UserReplace( lp.strParam );
            return true;
        }

        private void tabPage_MouseHover( object sender, EventArgs e )
        {
            // If the handle in the page's Tag is still a window, it is resized to the page. If
            // not, the page is removed from the owner's tab control. A page with no Tag is left as
            // is.
            TabPage tp = sender as TabPage;
            if ( tp.Tag == null ) return;
            string[] str = tp.Tag.ToString().Split( ',' );
            if ( Win32Api.IsWindow( ( IntPtr )int.Parse( str[0] ) ) )
            {
                Win32Api.MoveWindow(
                    ( IntPtr )int.Parse( str[0] ),
                    0, 0,
                    tp.Size.Width,
                    tp.Size.Height,
                    1 );
                return;
            }
            this.tabCon.TabPages.Remove( tp );
        }
        /// <summary>
        /// プロセスが終了した際に発生するイベントハンドラです。
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        void Process_Exited( object sender, EventArgs e )
        {
            try
            {
                // Logs the process id, exit code and exit time; a failure while reading them goes
                // to the warning log.
                Process proc = sender as Process;
                Console.WriteLine( "Process_Exited : {0} {1} {2}", proc.Id, proc.ExitCode, proc.ExitTime );
            }
            catch ( Exception e1 )
            {
                errinfo.WarningLog( this, e1, System.Reflection.MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// ボタンへのドロップ時
        /// </summary>
        private void button3_DragDrop( object sender, DragEventArgs e )
        {
            // Only the first dropped path is used. The click handler is removed and added again so
            // exactly one subscription remains, and this also restores clicks on buttons whose
            // handler SetButton had removed.
            Button bt = sender as Button;
            bt.Click -= button3_Click;
            string[] fileName = ( string[] )e.Data.GetData( DataFormats.FileDrop );
            string strPath = Path.GetFileNameWithoutExtension( fileName[0] );
            // Dropping "report.xlsx" labels the button "report".
            bt.Text = Path.GetFileNameWithoutExtension( fileName[0] );
            bt.Click += new System.EventHandler( this.button3_Click );
            // Both values are saved under the button's tag using the first two LParam.KeyName1
            // names, so later clicks read them through GetIniString.
            iniFile.WriteIniString( strAppName, LParam.KeyName1[0] + bt.Tag, bt.Text );
            iniFile.WriteIniString( strAppName, LParam.KeyName1[1] + bt.Tag, fileName[0] );
            Console.WriteLine( "☆ {0} {1} {2} {3}", UseDBAccess.Sta.strIniUser, strAppName, bt.Tag, bt.Text );
        }

        /// <summary>
        /// ボタンへのドラッグ時
        /// </summary>
        private void button3_DragEnter( object sender, DragEventArgs e )
        {
            // The Link effect is allowed only when every dropped path is an existing file.
            // Otherwise the effect stays unset and the drop is refused.
            if ( e.Data.GetDataPresent( DataFormats.FileDrop ) )
            {
                //drag source のファイル
                string[] fileName = ( string[] )e.Data.GetData( DataFormats.FileDrop );

                //ファイルの存在を確認する
                foreach ( string f in fileName )
                {
                    if ( !File.Exists( f ) )
                    {
                        return;
                    }
                }

                e.Effect = DragDropEffects.Link;
            }
        }

        //-- メニュー
        private void contextMenuStrip1_Opening( object sender, CancelEventArgs e )
        {
            // Syncs the check mark with the owner's TopMost each time the menu opens.
            this.常に手前に表示するToolStripMenuItem.Checked = this.Owner.TopMost;
        }

        private void 常に手前に表示するToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // The item does not check itself on click, so Checked still holds the state set at
            // opening, and its opposite becomes the new TopMost.
            this.Owner.TopMost = !this.常に手前に表示するToolStripMenuItem.Checked;
        }

        private void 初期表示画面の変更ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // The default starts as the app setting or Sta.PortalURL, then the INI value "URL"
            // overrides it.
            string title = Tool.IsString( constURL, UseDBAccess.Sta.PortalURL );
            title = iniFile.GetIniString( strAppName, "URL", title );
            bool b = this.Owner.TopMost;
            // TopMost is cleared while the input box is shown and restored afterwards.
            this.Owner.TopMost = false;
            string s = Interaction.InputBox( "初期表示を行うURLを入力してください。", this.thisOwnerForms.Text, title );
            this.Owner.TopMost = b;
            // An empty answer, which is what a canceled InputBox returns, changes nothing.
            if ( s == string.Empty ) return;
            if ( title != s )
            {
                // The value is saved only when it differs from the current one.
                iniFile.WriteIniString( strAppName, "URL", s );
            }
            UserBrowserNavigate( Tool.IsString( s, constURL, UseDBAccess.Sta.PortalURL ) );
        }

        private void tabControl1_SelectedIndexChanged( object sender, EventArgs e )
        {
            var clickedTabControl = (TabControl)sender;
            // Saves the index among the pages still shown, which Load restores from the "Tab" key.
            iniFile.WriteIniString( strAppName, "Tab", clickedTabControl.SelectedIndex.ToString() );
        }

        private void タブの名前変更ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Uses the original page index so the key matches UserControl5_Init. If pages 1 and 2
            // were removed, the second visible page is tp[3] and its key is TABPAGE3.
            int nTab = Array.IndexOf( tp, tabControl1.SelectedTab );   // 空のタブを除く前の番号（読み込みと同じ）
            string title = iniFile.GetIniString( strAppName, "TABPAGE" + nTab, tabControl1.SelectedTab.Text );
            string s = Interaction.InputBox( "タブ名称を入力してください。", this.thisOwnerForms.Text, title );
            if ( s == string.Empty ) return;
            if ( title != s )
            {
                iniFile.WriteIniString( strAppName, "TABPAGE" + nTab, s );
                // The caption changes only together with the saved value.
                tabControl1.SelectedTab.Text = s;
            }
        }

        private void tOPを表示ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Goes back to the configured start URL, the same one Load uses.
            string title = iniFile.GetIniString( strAppName, "URL", Tool.IsString( constURL, UseDBAccess.Sta.PortalURL ) );
            UserBrowserNavigate( title );
        }

        private void tabControl1_DrawItem( object sender, DrawItemEventArgs e )
        {
            // The selected tab is drawn white on navy and the others black on the control color,
            // with the text centered and moved 6 px down.
            SolidBrush backBrush, textBrush;
            if ( tabControl1.SelectedIndex == e.Index )
            {
                // 選択されているタブ                    
                backBrush = new SolidBrush( Color.Navy );
                textBrush = new SolidBrush( Color.White );
            }
            else
            {
                backBrush = new SolidBrush( SystemColors.Control );
                textBrush = new SolidBrush( Color.Black );
            }
            e.Graphics.FillRectangle( backBrush, e.Bounds );

            StringFormat sf = new StringFormat();
            RectangleF rect = new RectangleF( e.Bounds.X, e.Bounds.Y + 6, e.Bounds.Width, e.Bounds.Height );
            sf.Alignment = StringAlignment.Center;
            e.Graphics.DrawString( tabControl1.TabPages[e.Index].Text, tabControl1.Font, textBrush, rect, sf );
            // The brushes and the string format are created on each call, so they are disposed
            // here.
            sf.Dispose();
            textBrush.Dispose();
            backBrush.Dispose();
        }

        private void タブメニューの非表示ToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Toggles the collapse state of the tab panel and mirrors it in the item's check mark.
            if ( タブメニューの非表示ToolStripMenuItem.Checked == true )
            {
                splitContainer1.Panel1Collapsed = false;
                タブメニューの非表示ToolStripMenuItem.Checked = false;
            }
            else
            {
                splitContainer1.Panel1Collapsed = true;
                タブメニューの非表示ToolStripMenuItem.Checked = true;
            }

        }

        private void UserControl05_FormClosed( object sender, FormClosedEventArgs e )
        {
            // Close and Dispose release this Process object's resources; they do not end the
            // browser process itself.
            Process p = GetBrowserProcess();    // 起動中のプロセス取得
            if ( p == null ) return;
            p.Close();
            p.Dispose();
        }

        private void splitContainer1_Panel2_Click( object sender, EventArgs e )
        {
            // A click on the right panel goes back to the configured start URL.
            UserBrowserNavigate( iniFile.GetIniString( strAppName, "URL", Tool.IsString( constURL, UseDBAccess.Sta.PortalURL ) ) );
        }
    }
}
