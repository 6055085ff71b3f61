using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

using SysKobo.DBService;
using SysKobo.Stdlib;
using UseDBAccess;

namespace SecondaryUse {
    public partial class FeliCa : Login {
        public FeliCa() {
            InitializeComponent();
            if( DesignMode ) return;
            statusStrip1.BackColor = BackColor;
        }
        int nFelicaLogin;
        string[] strLoginText;

        private void FeliCa_Load( object sender, EventArgs e ) {
            if( DesignMode ) return;
            // Reads the card login mode and sets up the labels before deciding whether to poll.
            GetFeliCaToUID( false );
            if( nFelicaLogin > 0 ) {
                backgroundWorker1.RunWorkerAsync();
            }
        }

        public bool GetFeliCaToUID( bool bLogin ) {
            var stSql = new string[2];

            errinfo.Clear();
            try {
                websqlcmd sv = dbsvex.SetDataServer( this, "NoCustom" );
                if ( dbsvex.IsServiceError( sv ) ) {
                    return false;
                }
                if ( bLogin ) {
                    stSql[0] = string.Format( " select * from DBB_PARAM{0} where PKEY = 'account3' ", dbsvex.GetDBKbn() );
                    DataSet dsfill = sv.fill( stSql );
                    if ( dbsvex.IsServiceError( sv ) ) {
                        return false;
                    }
                    if( dsfill.Tables[0].Rows.Count < 1 ) {
                        return false;
                    }
                    // VALUE2 holds a query template; the card ID and key replace its @@ID@@ and
                    // @@PASS@@ markers. Quotes are doubled so each value stays inside its SQL
                    // string literal, and null is sent as empty.
                    stSql[0] = dsfill.Tables[0].Rows[0]["VALUE2"].ToString();
                    stSql[0] = stSql[0].Replace( "@@ID@@", ( Sta.strFeliCaID ?? string.Empty ).Replace( "'", "''" ) );
                    stSql[0] = stSql[0].Replace( "@@PASS@@", ( Sta.strFeliCaKey ?? string.Empty ).Replace( "'", "''" ) );
                    dsfill = sv.fill( stSql );
                    if ( dbsvex.IsServiceError( sv ) ) {
                        return false;
                    }
                    if ( dsfill.Tables[0].Rows.Count < 1 ) {
                        return false;
                    }
                    DataRow mdr = dsfill.Tables[0].Rows[0];
                    if( nFelicaLogin == 1 ) {
                        Public.ps_user_id = mdr["STAFFCODE"].ToString();
                        Public.ps_user_pass = mdr["PASSWORD"].ToString();
                    } else {
                        // This only marks a cancel as pending. DoWork returns before checking it
                        // again, so the worker still completes as not cancelled.
                        backgroundWorker1.CancelAsync();
                    }
                } else {
                    stSql[0] = string.Format( " select * from DBB_PARAM{0} where PKEY = 'Felica' ", dbsvex.GetDBKbn() );
                    DataSet dsfill = sv.fill( stSql );
                    if ( dbsvex.IsServiceError( sv ) ) {
                        return false;
                    }
                    if ( dsfill.Tables[0].Rows.Count < 1 ) {
                        return false;
                    }
                    DataRow ddr = dsfill.Tables[0].Rows[0];
                    // VALUE1 is the card login mode. 0 keeps the manual login and starts no
                    // polling, 1 logs in with the card's staff code, 2 reads a card and then falls
                    // back to manual entry, and 3 or more polls without ending.
                    nFelicaLogin = Tool.atoi( ddr["VALUE1"].ToString() );
                    if (0 < nFelicaLogin && nFelicaLogin < 3) {
                        textBox1.Visible = false;
                        textBox2.Visible = false;
                        btnDataPunch.Visible = false;
                        btnExit.Visible = false;
                        // VALUE2 must hold at least two '^'-separated texts. With fewer, the index
                        // throws after the controls are hidden, and the catch returns false.
                        var strPunch = ddr["VALUE2"].ToString().Split( '^' );
                        // The original label texts are kept so RunWorkerCompleted can put them
                        // back in mode 2.
                        strLoginText = new string[2];
                        strLoginText[0] = label2.Text;
                        strLoginText[1] = label3.Text;
                        label2.Text = strPunch[0];
                        label3.Text = strPunch[1];
                    }
                }
            }
            catch  {
                return false;
            }
            return true;
        }

        bool FeliCaPolling1(int nIndex) {
            var api = new string[] { @"\Contents\FeliCa\suica.exe", @"\Contents\FeliCa\edy.exe", @"\Contents\FeliCa\nanaco.exe" };
            var felica = new string[] { @"suica", @"edy", @"nanaco" };
            string strExe = Tool.GetAppPath() + api[nIndex];
            if( !File.Exists( strExe ) ) {
                return false;
            }

            string strApp = FeliCaPolling( strExe );
            if( strApp != string.Empty ) {
                System.Console.WriteLine( strApp );
                // Only the first output line counts. With three or more space-separated fields the
                // third is the ID, with two the second; one field counts as no card.
                strApp = strApp.Split( '\r', '\n' )[0];
                var fields = strApp.Split( ' ' );
                if( 2 < fields.Length ) {
                    Sta.strFeliCaKey = felica[nIndex];
                    Sta.strFeliCaID = fields[2];
                    return true;
                } else if( 1 < fields.Length ) {
                    Sta.strFeliCaKey = felica[nIndex];
                    Sta.strFeliCaID = fields[1];
                    return true;
                } else {
                    Application.DoEvents();
                }
            }
            return false;
        }

        bool FeliCaPolling2(int nIndex) {
            var api = new string[] { @"\Contents\FeliCa\SFCPeep.exe" };
            string strExe = Tool.GetAppPath() + api[0];
            if( !File.Exists( strExe ) ) {
                return false;
            }

            string strApp = FeliCaPolling( strExe, "-i" );
            if( strApp != string.Empty ) {
                strApp = strApp.Split( '\r', '\n' )[0];
                // The first line is read as "status:value". An ERR status means no card, and the
                // value serves as both key and ID.
                var fields = strApp.Split( ':' );
                if( 1 < fields.Length ) {
                    if( fields[0] == "ERR" ) {
                        return false;
                    }
                    System.Console.WriteLine( strApp );
                    Sta.strFeliCaKey = fields[1];
                    Sta.strFeliCaID = fields[1];
                    return true;
                } else {
                    Application.DoEvents();
                }
            }
            return false;
        }

        string FeliCaPolling( string AppFileName, string AppArguments = "" ) {
            errinfo.Clear();
            string sout = string.Empty;
            try {
                ////外部プロセスのStartInfoオブジェクトを作成する
            System.Diagnostics.ProcessStartInfo psi =
                new System.Diagnostics.ProcessStartInfo();
            //起動するファイルのパスを指定する
            psi.FileName = AppFileName;
            //コマンドライン引数を指定する
            psi.Arguments = AppArguments;
            //ウィンドウを表示しないようにする
            psi.CreateNoWindow = true;
            //シェル機能を使用しないようにする
            psi.UseShellExecute = false;
            psi.ErrorDialog = true;
            psi.WorkingDirectory = Path.Combine( Tool.GetPersonalPath(), "filedata" );
            if( !Directory.Exists( psi.WorkingDirectory ) ) {
                Directory.CreateDirectory( psi.WorkingDirectory );
            }
            //出力を読み取れるようにする
            psi.RedirectStandardOutput = true;

            //起動する
            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(psi)) {

            //出力を読み取る
            sout = p.StandardOutput.ReadToEnd();
            // Reading all of stdout before waiting keeps the child from blocking on a full pipe.
            p.WaitForExit();
            }
            } catch( Exception err ) {
                Console.WriteLine( err.Message );
                errinfo.MsgShow( this, err );
            }
            // Returns empty when the start or read fails, which both polling callers treat as no
            // card.
            return sout;
        }

        private void btnExit_Click( object sender, EventArgs e ) {
            backgroundWorker1.CancelAsync();
            Close();
        }

        private void btnDataPunch_Click( object sender, EventArgs e ) {
            // サーバー名、IPコードの取得ができない端末対策、LOGに表示する
            try {
                // This host lookup only writes a log line, and any failure is swallowed so the
                // login below still runs.
                var serverName = "vps.example";
                string hostname2 = string.Empty;  // IPホスト名

                // IPホスト名の取得、DNSが正しく設定されていないと見つからない。
                IPAddress addr;
                if (!IPAddress.TryParse(serverName, out addr)) {
                    IPHostEntry hostEntry = Dns.GetHostEntry(serverName);
                    hostname2 = hostEntry.HostName;
                }
                errinfo.WarningLog( this, serverName + " " + hostname2, MethodBase.GetCurrentMethod().Name );
            } catch {
            }

            errinfo.Clear();
            errorProvider1.Clear();
            errinfo.SetError( errorProvider1, textBox1 );
            errinfo.SetError( errorProvider1, textBox2 );
            if( errinfo.GetError( errorProvider1 ) ) {
                textBox1.Focus();
                return;
            }
            try {
                Public.ps_user_id = textBox1.Text;
                Public.ps_user_pass = textBox2.Text;
                Public.ps_user_name = string.Empty;   // 入力した利用者で照合し直す
                // The ini switch defaults to true when absent.
                if( iniFile.GetIniBool( Name, "strIniUser", true ) ) {
                    Sta.strIniUser = Public.ps_user_id;
                }

                using ( Login dlg = new Login() ) {
                    dlg.GetUserTermParam( this, Tool.KeyIsShiftCtrl( true ) );
                    if( !dlg.IsComStaff( this, 1 ) ) {
                        errinfo.MsgShow( this, "ログインに失敗しました。" );
                        textBox1.Focus();
                        return;
                    }
                }
                Sta.RunGo = true;
                backgroundWorker1.CancelAsync();
                Close();
            }
            catch ( Exception err ) {
                errinfo.MsgShow( this, err );
            }
        }

        private void backgroundWorker1_DoWork( object sender, DoWorkEventArgs e ) {
            bool bLoop = true;
            int ind = 0;

            BackgroundWorker worker = sender as BackgroundWorker;
            while (bLoop) {
                // The ticket-reader number cycles 0, 1, 2 between polls, and the loop keeps
                // polling until a cancel is seen at its top or a login is reached.
                if (worker.CancellationPending) {
                    e.Cancel = true;
                    return;
                }
                if (FeliCaPolling2( ind ) && GetFeliCaToUID( true )) {
                    if( iniFile.GetIniBool( Name, "strIniUser", true ) ) {
                        Sta.strIniUser = Public.ps_user_id;
                    }
                    // With a mode of 3 or more a matched card never ends the loop, so polling goes
                    // on until the form cancels the worker.
                    if( nFelicaLogin < 3 ) {
                        if( Public.ps_user_id != string.Empty ) {
                            using ( Login dlg = new Login() ) {
                                dlg.GetUserTermParam( this, false );
                                if( !dlg.IsComStaff( this, 1 ) ) {
                                    // Leaving here ends DoWork normally, so RunWorkerCompleted
                                    // sees Cancelled false: mode 1 closes the form without RunGo
                                    // set, and mode 2 shows the manual entry controls again.
                                    break;
                                }
                            }
                            Sta.RunGo = true;
                        }
                        bLoop = false;
                        return;
                    }
                }
                ind += 1;
                if( 2 < ind ) {
                    ind = 0;
                }
            }
        }

        private void backgroundWorker1_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e ) {
            // Cancelled is true only when the loop saw a pending cancel and set e.Cancel. A
            // CancelAsync made after the last check, as in GetFeliCaToUID, still arrives here as
            // not cancelled.
            if( e.Cancelled ) return;
            if (nFelicaLogin != 2) {
                Close();
                return;
            }
            textBox1.Visible = true;
            textBox2.Visible = true;
            btnDataPunch.Visible = true;
            btnExit.Visible = true;
            // strLoginText is filled only for modes 1 and 2, and only mode 2 gets this far.
            label2.Text = strLoginText[0];
            label3.Text = strLoginText[1];
            textBox1.Focus();
        }

        private void FeliCa_FormClosing( object sender, FormClosingEventArgs e ) {
            backgroundWorker1.CancelAsync();
            // An exit through bUseExit clears RunGo, even if a login set it.
            if( bUseExit ) {
                Sta.RunGo = false;
            }
        }
    }
}
