/*
 * Runs the sign-in step that decides whether the rest of the program starts, and leaves the
 * outcome in `Sta.RunGo` plus user and terminal details in the shared `Public` and `Sta` statics.
 * On load it reads titles and images from the Config INI or app settings, checks that a
 * certificate is installed, and gathers credentials from the query string, the command line, the
 * INI file or the two text boxes. `GetUserTermParam` loads actions, DBB_PARAM entries and the
 * DBB_TERM/DBB_USER rows. It must run before `IsComStaff`, because it fills `Sta.AccessSQL`, whose
 * SQL template `IsComStaff` runs to check the user. Along the way, per-terminal and per-user run
 * counters are written to DBB_TERM, T_TERMINFO, DBB_USER and l_loginlog.
 */
using System;
using SysKobo;
using SysKobo.Forms;
using SysKobo.Stdlib;
using System.Net;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Win32;
using UseDBAccess;
using SysKobo.DBService;



namespace SecondaryUse
{
    public partial class Login : SysKobo.Forms.formBase
    {
        protected ErrorProvider errorProvider1;
        protected ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// User ID entry; `btnDataPunch_Click` copies it into `Public.ps_user_id`, and
        /// `Login_Shown` fills it back from there.
        /// </summary>
        protected TextBox textBox1;
        /// <summary>
        /// Password entry; copied into `Public.ps_user_pass` on login.
        /// </summary>
        protected TextBox textBox2;
        protected Button btnExit;
        protected Label label2;
        /// <summary>
        /// The login button; it is hidden, along with the inputs, when credentials arrived on the
        /// query string.
        /// </summary>
        protected Button btnDataPunch;
        protected Label label3;
        protected Label label1;
        /// <summary>
        /// Subtitle label, whose text `ConfigINIFile` can replace from the "SubTitle" setting.
        /// </summary>
        public Label label4;
        /// <summary>
        /// Hidden by `contextMenuStrip1_Opening` whenever another process with the same name is
        /// running.
        /// </summary>
        ToolStripMenuItem プログラムのアンインストールToolStripMenuItem;
        /// <summary>
        /// Shown only while Shift+Ctrl is held as the context menu opens.
        /// </summary>
        ToolStripMenuItem 研修会等受付管理ToolStripMenuItem;
        private ToolStripStatusLabel toolStripStatusLabel1;
        protected StatusStrip statusStrip1;
        private ToolStripMenuItem 証明書のインポートToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;

        public Login()
        {
            InitializeComponent();
            // Gives the status strip the form's own back colour so it does not stand out as a
            // separate band.
            statusStrip1.BackColor = BackColor;
        }
        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, and turns
        /// null into an empty string; for example, O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
        /// <summary>
        /// 夜間、休日処理の実行
        /// </summary>
        /// <returns></returns>
        public bool IsAutoRan()
        {
            // Looks up this host's DBB_TERM row. If it exists, the run counters are bumped through
            // `TermRunDate_Update`; otherwise the terminal is registered through
            // `TermRunDate_Insert`. The method returns false on every path, including success, so
            // its result carries no outcome.
            string[] stSql = new string[1];
            SysKobo.Stdlib.errinfo.Clear();

            DataSet ds;
            DataRow dr;
            try
            {
                using (new CCursor(this))
                {
                    using (websqlcmd wSrv2 = dbsvex.SetDataServer(this, "orcl_okitlhr"))
                    {
                        if (IsDBError(this, wSrv2))
                            return false;
                        stSql[0] = "select autorun, LINCNT ";
                        stSql[0] += " from DBB_TERM a ";
                        stSql[0] += " where a.TERM_NAME = '" + Dns.GetHostName() + "'";
                        if (wSrv2 == null)
                            return false;
                        ds = wSrv2.fill(stSql);
                        if (IsDBError(this, wSrv2))
                            return false;
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            dr = ds.Tables[0].Rows[0];
                            // LINCNT is passed as text, and `TermRunDate_Update` parses it and
                            // adds one.
                            TermRunDate_Update(wSrv2, dr["LINCNT"].ToString());
                        }
                        else
                        {
                            // No row for this host name yet, so insert first-run rows with both
                            // counters at 1.
                            TermRunDate_Insert(wSrv2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
            return false;
        }
        public bool IsComStaff(object sender, int nPassUse)
        {
            // A non-empty user name counts as already verified and skips the query.
            // `btnDataPunch_Click` clears the name before calling, so typed credentials are always
            // rechecked.
            if (Tool.IsNoEmpty(Public.ps_user_name))
                return true;

            string[] stSql = new string[1];
            SysKobo.Stdlib.errinfo.Clear();

            bool bResult = false;
            Form frm = sender as Form;
            try
            {
                using (new CCursor(frm))
                {
                    using (websqlcmd wSrv2 = dbsvex.SetDataServer(frm, "orcl_okitlhr"))
                    {
                        using (websqlcmd wSrv = dbsvex.SetDataServer(frm, "orcl_login"))
                        {
                            if (IsDBError(this, wSrv2)) return false;
                            if (IsDBError(this, wSrv)) return false;

                            // `nPassUse` selects template 0 (from "account1") or 1 (from
                            // "account2"). Both are filled by `GetUserTermParam`, which therefore
                            // has to run first.
                            stSql[0] = Sta.AccessSQL[nPassUse];
                            // When "ToPW" is True, @@PASS@@ is filled with the Base64 form of the
                            // password here. The next line then finds no @@PASS@@ left, so the
                            // plain password is never used. `bool.Parse` throws on anything other
                            // than True or False.
                            if (bool.Parse(Tool.GetAppSettings("ToPW", "False")) == true)
                            {
                                stSql[0] = stSql[0].Replace("@@PASS@@", Tool.ToBase64String(Public.ps_user_pass));
                            }
                            // The ID and password are quote-escaped before substitution; for
                            // example, the ID ab'c is inserted as ab''c.
                            stSql[0] = stSql[0].Replace("@@ID@@", SqlEscape(Public.ps_user_id)).Replace("@@PASS@@", SqlEscape(Public.ps_user_pass));
                            stSql[0] = Tool.UserReplace(stSql[0]);
                            DataSet ds = wSrv.fill(stSql);
                            if (IsDBError(this, wSrv)) return false;

                            // Any returned row means the credentials matched. Only the first row
                            // is used, to fill the shared user profile.
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                DataRow dr = ds.Tables[0].Rows[0];
                                // STAFFCODE is optional; when that column exists, it replaces the
                                // ID the user typed.
                                if (dr.Table.Columns.Contains("STAFFCODE") == true)
                                    Public.ps_user_id = dr["STAFFCODE"].ToString();
                                Public.ps_user_name = dr["KANJINAME"].ToString();
                                Public.ps_wardcode = dr["wardcode"].ToString();   // 病棟(フォームで詳しく見るか？)

                                Sta.g_WARDNAME = dr["WARDNAME"].ToString();
                                // Each `Tool.IsString` call receives the column value, then the
                                // current value, then a fixed default, for the profession, branch,
                                // department and geneno fields.
                                Public.ps_professioncode = Tool.IsString(dr["professioncode"].ToString(), Public.ps_professioncode, "99");   // Public.ps_professioncode = "01" or "02"... 職種
                                Public.ps_mainbranch = Tool.IsString(dr["mainbranch"].ToString(), Public.ps_mainbranch, "01");              // Public.ps_mainbranch = "01" or "02"... 診療科
                                Public.ps_department = Tool.IsString(dr["department"].ToString(), Public.ps_department, "00");              // Public.ps_department = "00" or "01"... 所属
                                Sta.geneno = Tool.IsString(dr["geneno"].ToString(), Sta.geneno, "0");

                                // Writes a parameter dump to the warning log on each successful
                                // match.
                                errinfo.WarningLog(frm, Sta.ToStringParam2(), MethodBase.GetCurrentMethod().Name);
                                bResult = true;
                            }
                            else
                            {
                                bResult = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception `bResult` stays false, so the caller treats it as a failed
                // login.
                errinfo.MsgShow(frm, ex);
            }

            return bResult;
        }
        /// <summary>
        /// Returns the column's text when the row's table has that column, or `strDEF` otherwise;
        /// for example, a missing "X" column with the default argument yields "".
        /// </summary>
        private string ColumnsContains(DataRow dr, string ColumnName, string strDEF = "")
        {
            if (dr.Table.Columns.Contains(ColumnName) == true)
                return dr[ColumnName].ToString();

            return strDEF;
        }
        /// <summary>
        /// Returns true when the "NoCertificate" setting disables the check, or when `Tool.IsCert`
        /// reports a certificate. Otherwise it logs, shows a message and returns false. Callers
        /// stop their action on false.
        /// </summary>
        protected bool IsCert()
        {
            using (var iniFile = new IniFileHandler())
            {
                iniFile.SetIniFile(Tool.GetIniFile("Config"));
                // The INI entry is passed before the app setting, with "False" as the last
                // default. `bool.Parse` throws if the chosen text is not True or False.
                bool bWck = bool.Parse(Tool.IsString(iniFile.GetIniString(Tool.AppName, "NoCertificate"),
                                                     Tool.GetAppSettings("NoCertificate", "False")));
                if (bWck)
                    return true;// 証明むしだには(インストール)しない
            }
            if (Tool.IsCert())
            {
                KeyPreview = !KeyPreview;
                return true;
            }
            // No certificate: record the message to syslog as well as showing it, so the failure
            // is visible centrally.
            string str = "証明書がインストールされていません";
            SysKobo.Stdlib.errinfo.SendSyslog(this, string.Empty, str);
            MessageBox.Show(this, str, Tool.AppName);
            return false;
        }
        /// <summary>
        /// Configファイルから、メッセージ
        /// </summary>
        protected void ConfigINIFile(bool bImage, System.Drawing.Image bgImage = null)
        {
            // Reads display settings from the Config INI under the application's section, with app
            // settings as the next candidate. With `bImage` set it also picks the background image
            // and form size; it always sets the window titles, the subtitle and the portal URL and
            // name.
            using (var iniFile = new IniFileHandler())
            {
                iniFile.SetIniFile(Tool.GetIniFile("Config"));
                if (bImage)
                {
                    // The default image name carries the DB kind, so each database can have its
                    // own login picture.
                    string fname = string.Format(@"@ExecutablePath@\Contents\image\LoginImage{0}.png", dbsvex.GetDBKbn());
                    string wfname = Tool.IsString(Tool.PathReplace(iniFile.GetIniString(Tool.AppName, "LoginImage")),
                                                  Tool.PathReplace(Tool.GetAppSettings("LoginImage", fname)));
                    // If no file exists at the chosen path, the caller's fallback image is used;
                    // `Login_Load` passes an embedded resource.
                    if (string.IsNullOrEmpty(wfname) || !System.IO.File.Exists(wfname))
                    {
                        BackgroundImage = bgImage;
                    }
                    else
                    {
                        BackgroundImage = System.Drawing.Image.FromFile(wfname);
                        string wfs = Tool.IsString(iniFile.GetIniString(Tool.AppName, "FormSize"),
                                                   Tool.GetAppSettings("FormSize", ""));
                        // FormSize is read as "width,height"; for example, "800,600" gives an
                        // 800×600 form. An empty setting splits into one part, so the size is left
                        // unchanged.
                        string[] szs = wfs.Split(new char[] { ',' });
                        if (2 <= szs.Length)
                        {
                            base.Size = new Size(Tool.atoi(szs[0]), Tool.atoi(szs[1]));
                        }
                    }
                }
                // `strAppTitle` takes TitleName ahead of the app setting and the label's designer
                // text. `strWinTitle` below prefers TitleName2, so the window can show a different
                // title.
                Sta.strAppTitle = Tool.IsString(iniFile.GetIniString(Tool.AppName, "TitleName"),
                                                Tool.GetAppSettings("TitleName", Sta.strUninstAppName),
                                                this.label1.Text);
                Sta.strWinTitle = Tool.IsString(iniFile.GetIniString(Tool.AppName, "TitleName2"),
                                                iniFile.GetIniString(Tool.AppName, "TitleName"),
                                                Tool.GetAppSettings("TitleName", Sta.strUninstAppName),
                                                this.label1.Text);
                label4.Text = Tool.IsString(iniFile.GetIniString(Tool.AppName, "SubTitle"),
                                            Tool.GetAppSettings("SubTitle", label4.Text),
                                            label4.Text);
                // Portal URL and name from the INI. `GetUserTermParam` later passes these values
                // ahead of DBB_PARAM's, when the portal is enabled there.
                Sta.PortalURL = Tool.IsString(iniFile.GetIniString(Tool.AppName, "portalurl"));
                Sta.PortalName = Tool.IsString(iniFile.GetIniString(Tool.AppName, "portalname"));
            }
        }
        protected void StartRunAs()
        {
            // The certificate installer is expected beside the executable in the application base
            // directory.
            string wexeCert = AppDomain.CurrentDomain.BaseDirectory + @"\CertInst.exe";
            if (System.IO.File.Exists(wexeCert))
            {
                // Drops TopMost first; otherwise the topmost login form would stay above the
                // installer's window.
                this.TopMost = false;
                Tool.StartRunAs(this, wexeCert, true);
            }
            else
                MessageInfo("CertInst.exe がありません");
        }

        private void Login_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            // The embedded image is only the fallback when no login image file is found.
            ConfigINIFile(true, global::SecondaryUse.Properties.Resources.syskobo);

            // Strips up to three extensions from the executable name; for example, Foo.a.b.exe
            // becomes Foo.a.b, then Foo.a, then Foo. The result is later used to look up the
            // uninstall string.
            Sta.strUninstAppName = System.IO.Path.GetFileNameWithoutExtension(
                                       System.IO.Path.GetFileNameWithoutExtension(
                                           System.IO.Path.GetFileNameWithoutExtension(
                                               Process.GetCurrentProcess().MainModule.FileName)));// uninstの格納Dir
            // ユーザ設定
            iniFile = new IniFileHandler();
            // The form is kept above other windows while signing in; `StartRunAs` turns this off.
            this.TopMost = true;
            Text = Sta.strWinTitle;
            label1.Text = Sta.strWinTitle;
            toolStripStatusLabel1.Text = string.Empty;
            try
            {
                // Without a certificate the form is left on manual entry and the installer is
                // launched, and the rest of loading is skipped.
                if (!IsCert())
                {
                    SetLogin();
                    StartRunAs();
                    return;
                }
                InternetExplorerVersion();
                // True only when the query string supplied both ID and password. Command-line
                // credentials are stored but return false, so they are handled in `Login_Shown`.
                bool bRwu = GetStaffCode();
                using (websqlcmd wSrv2 = dbsvex.SetDataServer(this, "orcl_login"))
                {
                    if (IsDBError(this, wSrv2)) return;
                    // The status bar shows the assembly version plus the service version. If the
                    // service reports none, it shows the DB type and database name instead.
                    string asm_ver = GetFileVersion("");
                    string dbm_ver = wSrv2.ServiceVersion();
                    if (string.IsNullOrEmpty(dbm_ver))
                        toolStripStatusLabel1.Text = string.Format("AssemblyVerion: {0}   {1} ({2})", asm_ver, wSrv2.DBType.ToString(), wSrv2.GetDatabase());
                    else
                        toolStripStatusLabel1.Text = string.Format("AssemblyVerion: {0}   {1}", asm_ver, dbm_ver);
                }
                string path = Application.ExecutablePath;
                // Stores the executable's path in the registry under the window title.
                iniFile.WriteRegString(Sta.strWinTitle, "ExecutablePath", path);

                // Terminal run bookkeeping happens only when `bNodevenv` is set.
                if (bNodevenv)
                    IsAutoRan();

                // Credentials from the query string, with Shift+Ctrl not held: the form becomes a
                // rounded splash, with every input and button hidden and no `Shown` handler
                // attached.
                if (bRwu && !Tool.KeyIsShiftCtrl(true))
                {
                    if (iniFile.GetIniBool(this.Name, "strIniUser", true))
                        Sta.strIniUser = SysKobo.DBService.Public.ps_user_id;
                    Rounding();
                    textBox1.Visible = false;
                    textBox2.Visible = false;

                    btnDataPunch.Visible = false;
                    btnExit.Visible = false;
                    label2.Visible = false;
                    label3.Visible = false;
                }
                else
                {
                    // The auto or manual login is deferred to `Shown`, so it runs after the form
                    // is visible.
                    this.Shown += this.Login_Shown;
                }
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
        }
        /// <summary>
        /// Clips the borderless form to a rounded rectangle with 30-pixel corners. Each corner is a
        /// quarter arc in a 60×60 box: top-left from 180° and top-right from 270°, then
        /// bottom-right from 0° and bottom-left from 90°, each sweeping 90°. Straight lines join
        /// the arcs.
        /// </summary>
        public void Rounding()
        {
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            System.Drawing.Drawing2D.GraphicsPath gp =
                new System.Drawing.Drawing2D.GraphicsPath();
            // Uses the current Width and Height, so a size change after this call is not reflected
            // in the region.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, Width, Height);
            int deg = 30;
            gp.AddArc(rect.Left, rect.Top, deg * 2, deg * 2, 180, 90);
            gp.AddLine(rect.Left + deg, rect.Top, rect.Right - deg, rect.Top);
            gp.AddArc(rect.Right - deg * 2, rect.Top, deg * 2, deg * 2, 270, 90);
            gp.AddLine(rect.Right, rect.Top + deg, rect.Right, rect.Bottom - deg);
            gp.AddArc(rect.Right - deg * 2, rect.Bottom - deg * 2, deg * 2, deg * 2, 0, 90);
            gp.AddLine(rect.Right - deg, rect.Bottom, rect.Left + deg, rect.Bottom);
            gp.AddArc(rect.Left, rect.Bottom - deg * 2, deg * 2, deg * 2, 90, 90);
            gp.AddLine(rect.Left, rect.Bottom - deg, rect.Left, rect.Top + deg);
            Region = new System.Drawing.Region(gp);
        }
        public void InternetExplorerVersion()
        {
            // Skipped entirely when the "Launcher" setting is False; `bool.Parse` throws on any
            // other non-boolean text.
            if(bool.Parse(Tool.GetAppSettings("Launcher", "True")) == false)
                    return;

            try
            {
                // The current user's browser-emulation feature-control key. If it does not exist
                // it is not created, and nothing is written.
                RegistryKey registory = Registry.CurrentUser.OpenSubKey(
                                                "SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION",
                                                RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (registory == null)
                    return;

                // Target emulation value, defaulting to 11001 unless "IEVersion" overrides it.
                long ieSTD = Tool.atol(Tool.GetAppSettings("IEVersion", "11001"));
                string exeName = System.IO.Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
                bool wSET = true;
                foreach (string key in registory.GetValueNames())
                {
                    if (key == exeName)
                    {
                        string val = registory.GetValue(exeName).ToString();
                        // A lower stored value is replaced; for example, 10000 < 11001 leaves
                        // `wSET` true. An equal or higher value is kept.
                        if (ieSTD > Tool.atol(val))
                            break;
                        wSET = false;
                        break;
                    }
                }
                // Also written when this executable has no entry at all, because `wSET` starts
                // true.
                if (wSET)
                {
                    registory.SetValue(exeName, ieSTD, RegistryValueKind.DWord); //作成
                }
                registory.Close();
            }
            catch (Exception ex)
            {
                // Registry failures are only written to the console, so loading continues.
                Console.WriteLine(ex.Message);
            }
        }

        private void btnDataPunch_Click(object sender, EventArgs e)
        {
            // Login from the button also requires a certificate.
            if (!IsCert())
                return;
            try
            {
                string host = "vps.example";

                string strHostName = "";
                IPAddress wIP;
                // A host name that is not an IP literal is resolved, and the host and canonical
                // name are logged. Any failure here only reaches the console, so the login itself
                // still proceeds.
                if (!IPAddress.TryParse(host, out wIP))
                {
                    IPHostEntry wHEntry = Dns.GetHostEntry(host);
                    strHostName = wHEntry.HostName;
                }

                errinfo.WarningLog(this, host + " " + strHostName, MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            SysKobo.Stdlib.errinfo.Clear();
            errorProvider1.Clear();
            // Validation results for both boxes are collected on `errorProvider1`; any error
            // returns focus to the ID box and stops.
            errinfo.SetError(errorProvider1, textBox1);//errorProvider1に表示
            errinfo.SetError(errorProvider1, textBox2);//errorProvider1に表示
            if (errinfo.GetError(errorProvider1))
            {
                textBox1.Focus();
                return;
            }

            try
            {
                Public.ps_user_id = textBox1.Text;
                Public.ps_user_pass = textBox2.Text;
                // Clearing the name forces `IsComStaff` to query the database instead of
                // short-circuiting on an earlier user.
                Public.ps_user_name = string.Empty;   // 入力した利用者で照合し直す
                if (iniFile.GetIniBool(this.Name, "strIniUser", true))
                    Sta.strIniUser = SysKobo.DBService.Public.ps_user_id;

                // With Shift+Ctrl held, `bNoUser` is true, so the DBB_USER row is ignored and the
                // terminal row decides the settings. This call also fills `Sta.AccessSQL` for the
                // check below.
                GetUserTermParam(this, Tool.KeyIsShiftCtrl(true));
                // Template 1 is the "account2" SQL.
                if (!IsComStaff(this, 1))
                {
                    SysKobo.Stdlib.errinfo.MsgShow(this, "ログインに失敗しました。");
                    textBox1.Focus();
                    return;
                }
                // `RunGo` true tells whatever waits on this form to continue into the program.
                Sta.RunGo = true;
                errinfo.SendSyslog(this, "", string.Format("{0} {1}", Public.ps_user_id, Public.ps_user_name));
                this.Close();
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Closing through Exit leaves `RunGo` false, so the program does not proceed.
            Sta.RunGo = false;
            this.Close();
        }
        /// <summary>
        /// Supplies credentials without typing. The query string needs at least two values and
        /// returns true. The command line needs more than two entries, since entry 0 is the
        /// executable; it fills ID and password but returns false.
        /// </summary>
        public bool GetStaffCode()
        {
            // (1)クエリストリング
            string[] param = Tool.GetQueryStringParameters(true);
            if (1 < param.Length)
            {
                Public.ps_user_id = param[0];
                Public.ps_user_pass = param[1];
                errinfo.WarningLog(this, "i:" + param[0], MethodBase.GetCurrentMethod().Name);
                return true;
            }
            // (2)コマンド引数
            string[] args = Environment.GetCommandLineArgs();
            if (2 < args.Length)
            {
                Public.ps_user_id = args[1];
                Public.ps_user_pass = args[2];
                errinfo.WarningLog(this, "i:" + args[1], MethodBase.GetCurrentMethod().Name);
            }
            return false;
        }
        /// <summary>
        /// Registers this terminal with LINCNT and RUNINFO both '1' and a RUNDATE taken from the
        /// server clock, in DBB_TERM over `wSrv2` and then in T_TERMINFO over a second
        /// "orcl_okitlhr" connection. A failure on the first insert is only logged, so the second
        /// still runs.
        /// </summary>
        private void TermRunDate_Insert(websqlcmd wSrv2)
        {
            string[] stSql = new string[1];
            string ver = GetFileVersion("");
            string[] uninst = GetUnInstallString(Sta.strUninstAppName).Split(new char[] { ',' });
            string tkn = string.Empty;
            // The fourth comma-separated field of the uninstall string is read as key=value, and
            // TOKEN takes the text after '='. With no '=', IndexOf gives -1 and the whole field is
            // kept.
            if (uninst.Length > 3)
            {
                int c = uninst[3].IndexOf("=");
                tkn = uninst[3].Substring(c + 1);
            }

            stSql[0] = "insert INTO DBB_TERM (TERM_IP,TERM_NAME,SQL_GROUP,version,LINCNT,RUNINFO,RUNDATE,TOKEN) VALUES (";
            stSql[0] += "'" + wSrv2.IPAddress + "',";
            stSql[0] += "'" + Dns.GetHostName() + "',";
            stSql[0] += "'0000',";
            stSql[0] += "'" + ver + "',";
            stSql[0] += "'1',";
            stSql[0] += "'1',";
            // `sysdate1()` is concatenated unquoted, as an SQL expression, so the time comes from
            // the database server.
            stSql[0] += wSrv2.sysdate1() + ",";
            stSql[0] += "'" + tkn + "')";
            wSrv2.ExecuteNonQuery(stSql);
            if (dbsvex.IsServiceError(wSrv2))
                errinfo.WarningLog(this, wSrv2, MethodBase.GetCurrentMethod().Name);

            using websqlcmd wSrv = dbsvex.SetDataServer(this, "orcl_okitlhr");
            // The using declaration disposes `wSrv` when the method returns.
            if (dbsvex.IsServiceError(wSrv))
                errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);

            stSql[0] = "insert INTO T_TERMINFO (TERM_IP,TERM_NAME,SQL_GROUP,version,LINCNT,RUNINFO,RUNDATE,TOKEN) VALUES (";
            stSql[0] += "'" + wSrv.IPAddress + "',";
            stSql[0] += "'" + Dns.GetHostName() + "',";
            stSql[0] += "'0000',";
            stSql[0] += "'" + ver + "',";
            stSql[0] += "'1',";
            stSql[0] += "'1',";
            stSql[0] += wSrv.sysdate1() + ",";
            stSql[0] += "'" + tkn + "')";
            wSrv.ExecuteNonQuery(stSql);
            if (dbsvex.IsServiceError(wSrv))
                errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Updates both terminal tables for this host and sets `Sta.lincnt` to the stored count
        /// plus one. An empty `lincnt` makes it do nothing. DBB_TERM is matched by host name, while
        /// T_TERMINFO is matched by the connection's IP address.
        /// </summary>
        private void TermRunDate_Update(websqlcmd wSrv2, string lincnt)
        {
            string[] stSql = new string[1];
            try
            {
                if (lincnt != string.Empty)
                {
                    string ver = GetFileVersion("");
                    string[] uninst = GetUnInstallString(Sta.strUninstAppName).Split(new char[] { ',' });
                    string tkn = string.Empty;
                    if (uninst.Length > 3)
                    {
                        int c = uninst[3].IndexOf("=");
                        tkn = uninst[3].Substring(c + 1);
                    }

                    // For example, a stored LINCNT of "4" gives 5. The same value is written to
                    // both tables and later to l_loginlog by `UserRunDate_Update`.
                    Sta.lincnt = Tool.atoi(lincnt) + 1;
                    // okitlhr データベース のDBB_TERM テーブルとT_TERMINFO テーブルを更新
                    stSql[0] = "update DBB_TERM set ";
                    stSql[0] += " TERM_IP = '" + wSrv2.IPAddress + "',";
                    stSql[0] += " TERM_NAME = '" + Dns.GetHostName() + "',";
                    stSql[0] += " version = '" + ver + "',";
                    stSql[0] += " LINCNT = '" + Sta.lincnt.ToString() + "',";
                    // RUNINFO is incremented by a subquery on the same row, so no
                    // read-modify-write is needed on the client.
                    stSql[0] += " RUNINFO = (select RUNINFO + 1 from DBB_TERM where TERM_NAME = '" + Dns.GetHostName() + "'), ";
                    stSql[0] += " RUNDATE = " + wSrv2.sysdate1() + ",";
                    stSql[0] += " TOKEN   = '" + tkn + "'";
                    stSql[0] += " where TERM_NAME = '" + Dns.GetHostName() + "'";
                    wSrv2.ExecuteNonQuery(stSql);
                    if (dbsvex.IsServiceError(wSrv2))
                        errinfo.WarningLog(this, wSrv2, MethodBase.GetCurrentMethod().Name);

                    using websqlcmd wSrv = dbsvex.SetDataServer(this, "orcl_okitlhr");
                    // Connection errors here are only logged; the T_TERMINFO update is still
                    // attempted.
                    if (dbsvex.IsServiceError(wSrv))
                        errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);

                    stSql[0] = "update T_TERMINFO set ";
                    // データベースサーバ時刻で更新
                    stSql[0] += " TERM_IP = '" + wSrv.IPAddress + "',";
                    stSql[0] += " TERM_NAME = '" + Dns.GetHostName() + "',";
                    stSql[0] += " version = '" + ver + "',";
                    stSql[0] += " LINCNT = '" + Sta.lincnt.ToString() + "',";
                    stSql[0] += " RUNINFO = (select RUNINFO + 1 from T_TERMINFO where TERM_IP = '" + wSrv.IPAddress + "'), ";
                    stSql[0] += " RUNDATE = " + wSrv.sysdate1() + ",";
                    stSql[0] += " TOKEN   = '" + tkn + "'";
                    stSql[0] += " where TERM_IP = '" + wSrv.IPAddress + "'";
                    wSrv.ExecuteNonQuery(stSql);
                    if (dbsvex.IsServiceError(wSrv))
                        errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
        }
        /// <summary>
        /// Bumps the user's RUNINFO and LINCNT in DBB_USER, then appends an l_loginlog row on the
        /// "errorlog" server. It returns early with no user ID, or if either connection or the
        /// DBB_USER update fails.
        /// </summary>
        public void UserRunDate_Update()
        {
            string[] stSql = new string[1];
            string[] wSql = new string[1];
            if (string.IsNullOrEmpty(Public.ps_user_id))
                return;

            using (websqlcmd wSrv = dbsvex.SetDataServer(this, "orcl_okitlhr"))
            {
                if (dbsvex.IsServiceError(wSrv))
                {
                    errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);
                    return;
                }
                wSql[0] = "update DBB_USER set ";
                // The user ID is quote-escaped in every place it appears, including the
                // subqueries.
                wSql[0] += " RUNINFO =  (select RUNINFO + 1 from DBB_USER where USER_ID = '" + SqlEscape(Public.ps_user_id) + "'), ";
                wSql[0] += " LINCNT = (select LINCNT + 1 from DBB_USER where USER_ID = '" + SqlEscape(Public.ps_user_id) + "'), ";
                wSql[0] += " TERM_NAME = '" + Dns.GetHostName() + "', ";
                wSql[0] += " RUNDATE = " + wSrv.sysdate1();
                wSql[0] += " where USER_ID = '" + SqlEscape(Public.ps_user_id) + "'";
                wSrv.ExecuteNonQuery(wSql);
                if (dbsvex.IsServiceError(wSrv))
                {
                    errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);
                    return;
                }

                using (websqlcmd wSrv2 = dbsvex.SetDataServer(this, "errorlog"))
                {
                    if (dbsvex.IsServiceError(wSrv2))
                    {
                        errinfo.WarningLog(this, wSrv2, MethodBase.GetCurrentMethod().Name);
                        return;
                    }
                    string ver = GetFileVersion("");
                    Process process = System.Diagnostics.Process.GetCurrentProcess();
                    stSql[0] = "insert INTO l_loginlog (USER_ID,pid,TERM_IP,TERM_NAME,SQL_GROUP,MLEVEL,AUTORUN,version,DMODE,LINCNT ) VALUES (";
                    stSql[0] += "'" + SqlEscape(Public.ps_user_id) + "',";
                    stSql[0] += "'" + process.Id.ToString() + "',";
                    // TERM_IP comes from the "orcl_okitlhr" connection `wSrv`, not from the log
                    // connection.
                    stSql[0] += "'" + wSrv.IPAddress + "',";
                    stSql[0] += "'" + Dns.GetHostName() + "',";
                    stSql[0] += "'" + Sta.m_ugroup.ToString() + "',";
                    stSql[0] += "'" + Sta.MenuLevel.ToString() + "',";
                    stSql[0] += "'0',";
                    stSql[0] += "'" + ver + "',";
                    // DMODE records whether the DBB_USER row was bypassed: 1 when
                    // `Sta.no_dbb_user` is set.
                    stSql[0] += "'" + (Sta.no_dbb_user ? "1" : "0") + "',";
                    // `Sta.lincnt` as left by `TermRunDate_Update`; it is unchanged by this
                    // method.
                    stSql[0] += "'" + Sta.lincnt.ToString() + "')";
                    wSrv2.ExecuteNonQuery(stSql);
                    if (dbsvex.IsServiceError(wSrv2))
                        errinfo.WarningLog(this, wSrv2, MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Applies the chosen DBB_TERM or DBB_USER row to `Sta`, then records the user's run and
        /// login log.
        /// </summary>
        private void SetRunningStatus(DataRow dr)
        {
            Sta.SetRunningStatus(dr);
            UserRunDate_Update();
        }

        /// <summary>
        /// Loads every setting the login needs from the "NoCustom" server in two batches. The first
        /// batch holds the action list and menu groups. The second holds the term row, the user row
        /// and the DBB_PARAM keys, and the code reads table i as the result of statement i. Finally
        /// one row is chosen for `SetRunningStatus`.
        /// </summary>
        public void GetUserTermParam(object sender, bool bNoUser)
        {
            string[] stSql = new string[15];
            SysKobo.Stdlib.errinfo.Clear();

            Form frm = sender as Form;
            try
            {
                using (new CCursor(frm))
                {
                    using (websqlcmd wSrv = dbsvex.SetDataServer(this, "NoCustom"))
                    {
                    if (IsDBError(this, wSrv)) 
                        return;

                    #region -- DBB_ACTION テーブル --
                    // (0)アクション
                    string sqlA = " select * from dbb_action where umuflg > 0 ";
                    sqlA += " and ";
                    // `dbtype` is treated as a string with one flag character per DB type; the
                    // character at position (int)DBType must be '1'. For example, DBType 2 checks
                    // the second character.
                    sqlA += " substr( dbtype, " + ((int)wSrv.DBType).ToString() + ",1) = '1'";
                    sqlA += " order by vidx";
                    stSql[0] = sqlA;

                    // (1)めにゅ
                    stSql[1] = " select mindex, gtitle from dbb_action where umuflg > 0 group by mindex , gtitle order by mindex";

                    // `Sta.ActionSet` keeps this first result: the actions in vidx order and the
                    // menu groups in mindex order.
                    Sta.ActionSet = wSrv.fill(stSql);
                    if (IsDBError(this, wSrv))
                        return;
                    #endregion
                    #region -- authentication version closetimer DBB_PARAM テーブル --
                    // (2)authentication
                    // (3)version
                    // (4)info
                    // (5)closetimer
                    // (6)portalurl
                    // (7)account1
                    // (8)account2
                    // (9)lmenu
                    // (10)limage
                    // (11)UninstApp
                    // (12)DockPanel
                    string[] strPKey = new string[] { "", "", "authentication", "version", "info", "closetimer", "portalurl", "account1", "account2", "lmenu", "limage", "UninstApp", "DockPanel" };
                    // Entries 0 and 1 are blank, so they are skipped and slots 2 to 12 get
                    // DBB_PARAM queries. Slots 0 and 1 are reused below for the term and user
                    // rows.
                    for (int i = 0; i < strPKey.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(strPKey[i]))
                            stSql[i] = string.Format(" select * from DBB_PARAM{0} where PKEY = '{1}' ", dbsvex.GetDBKbn(), strPKey[i]);
                    }
                    #endregion
                    #region -- DBB_TERM DBB_USER テーブル --
                    // (0)DBB_TERM
                    stSql[0] = " select c.SQL_GROUP_NAME, c.FOLDER, a.* ";
                    stSql[0] += " from DBB_TERM a ";
                    stSql[0] += " left join DBB_GROUP c on a.SQL_GROUP = c.SQL_GROUP ";
                    stSql[0] += " where a.TERM_NAME = '" + Dns.GetHostName() + "'";

                    // (1)DBB_USER
                    stSql[1] = " select c.SQL_GROUP_NAME, c.FOLDER, a.* ";
                    stSql[1] += " from DBB_USER a ";
                    stSql[1] += " left join DBB_GROUP c on a.SQL_GROUP = c.SQL_GROUP ";
                    stSql[1] += " where a.USER_ID = '" + SqlEscape(Public.ps_user_id) + "'";

                    DataSet ds = wSrv.fill(stSql);
                    if (IsDBError(this, wSrv))
                        return;
                    #endregion

                    #region -- テーブル情報格納 --
                    // infomation
                    Sta.strInfoMessage = Sta.dbb_param(ds.Tables[4], false, false);
                    Sta.authentication = Sta.dbb_param(ds.Tables[2]);
                    Sta.strVersion = Sta.dbb_param(ds.Tables[3], true, false);
                    Sta.strErrMessage = Sta.dbb_param(ds.Tables[3], false, true);

                    Sta.closetimer = Sta.dbb_param(ds.Tables[5]);

                    Sta.LManu = Sta.dbb_param(ds.Tables[9], true, false);
                    Sta.LImage = Sta.dbb_param(ds.Tables[10], true, false);

                    // Table 11 ("UninstApp") sets both `g_DBNo` and the name later used to look up
                    // the uninstall string.
                    Sta.g_DBNo = Sta.dbb_param(ds.Tables[11]);
                    Sta.strUninstAppName = Sta.dbb_param(ds.Tables[11], true, false);
                    Sta.bDockPanel = Sta.dbb_param(ds.Tables[12]);

                    // The portal is enabled only when the row's VALUE1 is above zero; otherwise
                    // the portal settings are left as they were.
                    if (0 < ds.Tables[6].Rows.Count)
                    {
                        if (0 < Tool.atoi(ds.Tables[6].Rows[0]["VALUE1"].ToString()))
                        {
                            Sta.PortalView = Sta.dbb_param(ds.Tables[6]);
                            Sta.PortalURL = Tool.IsString(Sta.PortalURL, ds.Tables[6].Rows[0]["VALUE2"].ToString());
                            Sta.PortalURL = Tool.UserReplace(Sta.PortalURL);
                            Sta.PortalName = Tool.IsString(Sta.PortalName, ds.Tables[6].Rows[0]["INFO"].ToString());
                        }
                    }
                    // Recreated on each call, so a missing account1 or account2 row leaves that
                    // slot null, and `IsComStaff` then has no template for it.
                    Sta.AccessSQL = new string[2];
                    if (0 < ds.Tables[7].Rows.Count)
                        Sta.AccessSQL[0] = Tool.ToEDString(ds.Tables[7].Rows[0]["VALUE2"].ToString());
                    if (0 < ds.Tables[8].Rows.Count)
                        Sta.AccessSQL[1] = Tool.ToEDString(ds.Tables[8].Rows[0]["VALUE2"].ToString());
                    #endregion
                    #region -- 優先順位 --
                    // With a user row and `bNoUser` false, the terminal row wins only when it
                    // exists and the user's TPRIORITY is above zero. For example, TPRIORITY 0
                    // picks the user row.
                    if (0 < ds.Tables[1].Rows.Count
                       && bNoUser == false)
                    {
                        int tpr = Tool.atoi(ds.Tables[1].Rows[0]["TPRIORITY"].ToString());
                        if (0 < ds.Tables[0].Rows.Count
                           && 0 < tpr)
                            SetRunningStatus(ds.Tables[0].Rows[0]);
                        else
                            SetRunningStatus(ds.Tables[1].Rows[0]);
                    }
                    else
                    {
                        // With neither row usable the method returns early, without calling
                        // `SetRunningStatus`, so no user run is recorded.
                        Sta.no_dbb_user = true;
                        if (ds.Tables[0].Rows.Count < 1)
                        {
                            Sta.no_dbb_term = true;
                            Sta.dbbrowser = 0;
                            return;
                        }
                        SetRunningStatus(ds.Tables[0].Rows[0]);
                    }
                    #endregion
                }
                }
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
        }

        private void Login_Shown(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            // Guards against firing before `Login_Load` has created the settings handler.
            if (iniFile == null)
                return;

            if (bUseExit) // 初期処理が終わっていない画面表示を回避
                return;

            // Printer reset happens before any login path is taken.
            Sta.SetDefaultPrinter("");
            // Holding Shift+Ctrl forces manual entry, even when stored credentials exist.
            if (Tool.KeyIsShiftCtrl(true))
            {
                SetLogin();
                return;
            }

            // INI credentials are used only when neither the ID nor the password is already known,
            // from the query string or the command line.
            if (string.IsNullOrEmpty(Public.ps_user_id) && string.IsNullOrEmpty(Public.ps_user_pass))
                GetAccount();
            textBox1.Text = Public.ps_user_id;
            textBox2.Text = Public.ps_user_pass;
            // Lets the text boxes paint before the blocking database calls.
            Application.DoEvents();

            // ユーザ設定
            if (iniFile.GetIniBool(this.Name, "strIniUser", true))
                Sta.strIniUser = SysKobo.DBService.Public.ps_user_id;
            if (string.IsNullOrEmpty(Public.ps_user_id))
            {
                SetLogin();
            }
            else
            {
                // Settings must load first, because they supply the "account2" SQL template used
                // by `IsComStaff(this, 1)`.
                GetUserTermParam(this, false);
                if (IsComStaff(this, 1))
                {
                    errinfo.SendSyslog(this, "", string.Format("{0} {1}",  Public.ps_user_id, Public.ps_user_name));
                    // With "AutoLogin" False, a successful check leaves the form open with the
                    // fields filled, waiting for the button.
                    if (bool.Parse(Tool.GetAppSettings("AutoLogin", "True")) == true)
                    {
                        Sta.RunGo = true;
                        this.Close();
                        return;
                    }
                }
                else
                {
                    errinfo.MsgShow(this, "ログインに失敗しました。");
                    // A failed stored login clears both boxes and reloads the settings for manual
                    // entry.
                    SetLogin();
                }
            }
        }
        /// <summary>
        /// Reads LoginID and LoginPS from the Config INI section named after this form. Both must
        /// be non-empty, or neither is used.
        /// </summary>
        protected void GetAccount()
        {
            using (var iniFile = new IniFileHandler())
            {
                iniFile.SetIniFile(Tool.GetIniFile("Config"));
                string wid = iniFile.GetIniString(this.Name, "LoginID");
                string wps = iniFile.GetIniString(this.Name, "LoginPS");
                if (wid != string.Empty && wps != string.Empty)
                {
                    Public.ps_user_id = wid;
                    Public.ps_user_pass = wps;
                }
            }
        }
        /// <summary>
        /// Resets the form for manual entry: empty boxes, re-initialised control events, focus
        /// colour on the ID box, and a fresh settings load so `Sta.AccessSQL` is ready for the
        /// button.
        /// </summary>
        protected void SetLogin()
        {
            textBox1.Text = string.Empty;
            textBox2.Text = string.Empty;
            Control_Event_Init(this.textBox1);
            Control_Event_Init(this.textBox2);
            textBox1.Focus();
            textBox1.BackColor = ColorInfo.colTextFocus;

            GetUserTermParam(this, false);
        }
        private void プログラムのアンインストールToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shift+Ctrl skips the confirmation and passes true to `UsePublic.UnInstall`.
            if (Tool.KeyIsShiftCtrl(true))
            {
                if (UsePublic.UnInstall(this, true))
                {
                    UnInstall_Term();
                    this.Close();
                }
            }
            else if (MessageBox.Show(this, "プログラムのアンインストールを行います。本当によろしいいですか？",
                                     "プログラムのアンインストール",
                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (UsePublic.UnInstall(this, false))
                {
                    UnInstall_Term();
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Removes this host's terminal records after uninstalling. It deletes from DBB_TERM where
        /// SQL_GROUP is 0, then runs the same statement with the table renamed on T_TERMINFO.
        /// Either connection failing returns early.
        /// </summary>
        public void UnInstall_Term()
        {
            string[] stSql = new string[1];
            string[] stCSC = new string[1];
            using (websqlcmd wSrv2 = dbsvex.SetDataServer(this, "orcl_okitlhr"))
            {
                if (dbsvex.IsServiceError(wSrv2))
                {
                    errinfo.WarningLog(this, wSrv2, MethodBase.GetCurrentMethod().Name);
                    return;
                }
                stSql[0] = "delete from DBB_TERM ";
                stSql[0] += " where TERM_NAME = '" + Dns.GetHostName() + "'";
                stSql[0] += " and   SQL_GROUP = 0 ";
                wSrv2.ExecuteNonQuery(stSql);
                if (dbsvex.IsServiceError(wSrv2))
                    errinfo.WarningLog(this, wSrv2, MethodBase.GetCurrentMethod().Name);
            }

            using (websqlcmd wSrv = dbsvex.SetDataServer(this, "orcl_okitlhr"))
            {
                if (dbsvex.IsServiceError(wSrv))
                {
                    errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);
                    return;
                }
                // Reuses the DBB_TERM statement text, so both tables are matched by host name and
                // group 0.
                stCSC[0] = stSql[0].Replace("DBB_TERM", "T_TERMINFO");
                wSrv.ExecuteNonQuery(stCSC);
                if (dbsvex.IsServiceError(wSrv))
                    errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Uninstalling is offered only when this is the sole process with this name.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                プログラムのアンインストールToolStripMenuItem.Visible = false;
            else
                プログラムのアンインストールToolStripMenuItem.Visible = true;

            // Shift+Ctrl held while the menu opens reveals the separator and the extra menu item.
            bool blShowCom = Tool.KeyIsShiftCtrl(true);
            toolStripSeparator1.Visible = blShowCom;
            研修会等受付管理ToolStripMenuItem.Visible = blShowCom;
        }

        private void 研修会等受付管理ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The external function runs only with a certificate present.
            if (!IsCert())
                return;

            DllMethod.CallDllMethod(this, "UketukeKanri", "");
        }

        private void Login_FormClosing(object sender, FormClosingEventArgs e)
        {
            // `bUseExit` forces a not-run outcome, whatever path closed the form.
            if (bUseExit == true)
            {
                Sta.RunGo = false;
            }
        }
        /// <summary>
        /// Marks with ○ the grid row whose printer name matches the default printer, and clears the
        /// mark on every other row. A new `PrinterSettings` refers to the default printer.
        /// </summary>
        public void PrinterInfoRefresh(SysKobo.Controls.DataGridMenu.MenuParam mp)
        {
            System.Drawing.Printing.PrinterSettings printer = new System.Drawing.Printing.PrinterSettings();
            for (int ix = 0; ix < mp.dgv.RowCount; ix++)
            {
                if (mp.dgv.Rows[ix].Cells["プリンタ名称"].Value.ToString() == printer.PrinterName)
                    mp.dgv.Rows[ix].Cells["通常使うプリンタ"].Value = "○";
                else
                    mp.dgv.Rows[ix].Cells["通常使うプリンタ"].Value = string.Empty;
            }
        }

        private void 証明書のインポートToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Relaunches the certificate installer on request, using the same path check as at
            // load.
            StartRunAs();
        }
    }
}
