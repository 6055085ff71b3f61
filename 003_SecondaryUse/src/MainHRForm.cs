/*
 * Runs one configured launch action in a form that starts invisible, and shows itself only to
 * report a problem. On load it runs an optional start batch, then VersionCheck reads user,
 * terminal and parameter rows from the database into the shared static Sta settings and decides
 * whether launching may go ahead. If it may, timer1 fires once and GoTo_Method looks up
 * Sta.g_ACTION in dbb_jump, then opens a URL, starts an executable or calls a class method by
 * reflection before closing the form. Otherwise the form shows the error and enables OK, which
 * restarts the timer.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Media;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using SysKobo.Controls.DataGridMenu;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;
using UseDBAccess;

namespace SecondaryUse
{
	public class MainHRForm : formViewBase
	{
		/// <summary>
		/// Loaded in VersionCheck from the MainFormHide app setting, with "True" as the default;
		/// HideEx hides the form only while this is set.
		/// </summary>
		private bool bMainFormHide;
		/// <summary>
		/// Starts true, so a missing version row counts as a match.
		/// </summary>
		private bool bVerOK = true;
		/// <summary>
		/// Whether Sta.g_ACTION passes the command-list row; starts true, so a missing row allows
		/// the command.
		/// </summary>
		private bool bCmd = true;
		/// <summary>
		/// Whether the version check is enforced; when false, VersionCheck passes whatever the
		/// version or command.
		/// </summary>
		private bool bIsChk = true;
		private SoundPlayer Player;
		private IContainer components;
		private Label label1;
		private Button button1;
		private Label label2;
		/// <summary>
		/// No Interval is set, so the WinForms default of 100 ms applies; the tick makes dispatch
		/// run after Load has returned.
		/// </summary>
		private Timer timer1;
		public MainHRForm()
		{
			InitializeComponent();
			// At runtime label2 starts blank.
			if (!base.DesignMode)
			{
				label2.Text = string.Empty;
			}
		}
		/// <summary>
		/// Doubles single quotes so the value cannot end the quoted SQL literal it is placed in;
		/// O'Neil becomes O''Neil, and null becomes an empty string.
		/// </summary>
		private static string SqlEscape(string value)
		{
			return value == null ? string.Empty : value.Replace("'", "''");
		}
		/// <summary>
		/// The order matters: form_Init uses the INI for Sta.strIniUser, and the start batch
		/// finishes before the database is read.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			if (base.DesignMode)
			{
				return;
			}
			base.form_Init(Tool.GetIniFile(Sta.strIniUser), true);
			Sta.strWinTitle = Tool.ProductName;
			AppBat("AppStertBat");
			if (VersionCheck(Sta.g_ACTION))
			{
				timer1.Start();
				return;
			}
			timer1.Enabled = false;
			// On failure the form becomes visible and topmost with the error text, and the timer
			// stays off until OK is pressed.
			HideEx(bHide: false, errinfo.Get());
		}
		/// <summary>
		/// label1 is reset to the wait text first. A non-empty message replaces it only when
		/// showing; when hiding, the form stays as it is unless bMainFormHide is set.
		/// </summary>
		private void HideEx(bool bHide = true, string strMsg = "")
		{
			label1.Text = "しばらくお待ち下さい。　<(_ _)>　";
			if (!bHide)
			{
				if (strMsg != string.Empty)
				{
					label1.Text = strMsg;
				}
				base.TopMost = true;
				base.Opacity = 100.0;
				Show();
			}
			else if (bMainFormHide)
			{
				base.TopMost = false;
				base.Opacity = 0.0;
				Hide();
			}
		}
		/// <summary>
		/// Returns true when the check is off, the version matches, or the command is allowed. It
		/// returns false on a database error, on an exception, or on a version mismatch for a
		/// command that is not allowed; in that last case button1 is enabled. It also fills the Sta
		/// settings as a side effect.
		/// </summary>
		public bool VersionCheck(string strCMD)
		{
			errinfo.Clear();
			try
			{
				bMainFormHide = bool.Parse(Tool.GetAppSettings("MainFormHide", "True"));
				using (websqlcmd hdlORCL = dbsvex.SetDataServer(this, "NoCustom"))
				{
					if (IsDBError(this, hdlORCL))
					{
						return false;
					}
					// Tables[n] below is read as the result for SqlStr[n], so each key's position
					// in DBB_PARAM fixes which table index holds it. Slots 0 and 1 are filled
					// below, and slot 10 stays unset.
					string[] SqlStr = new string[15];
					string[] DBB_PARAM = new string[13]
					{
				string.Empty,
				string.Empty,
				"version",
				"version_command",
				"account1",
				"account2",
				"closetimer",
				"lmenu",
				"limage",
				"portalurl",
				string.Empty,
				"UninstApp",
				"DockPanel"
					};
					// The parameter table name takes the suffix from GetDBKbn.
					for (int intTab = 0; intTab < DBB_PARAM.Length; intTab++)
					{
						if (!string.IsNullOrEmpty(DBB_PARAM[intTab]))
						{
							SqlStr[intTab] = $" select * from DBB_PARAM{dbsvex.GetDBKbn()} where PKEY = '{DBB_PARAM[intTab]}' ";
						}
					}
					// Slot 0 finds the user by USER_ID and slot 1 finds the terminal by host name,
					// each joined to its group.
					SqlStr[0] = "select c.SQL_GROUP_NAME, c.FOLDER, a.* from DBB_USER a ";
					SqlStr[0] += " left join DBB_GROUP c on a.SQL_GROUP = c.SQL_GROUP ";
					SqlStr[0] = SqlStr[0] + " where a.USER_ID = '" + SqlEscape(Public.ps_user_id) + "'";
					SqlStr[1] = "select c.SQL_GROUP_NAME, c.FOLDER, a.* from DBB_TERM a ";
					SqlStr[1] += "left join DBB_GROUP c on a.SQL_GROUP = c.SQL_GROUP ";
					SqlStr[1] = SqlStr[1] + "where a.TERM_NAME = '" + SqlEscape(Dns.GetHostName()) + "'";
					DataSet dSet = hdlORCL.fill(SqlStr);
					Sta.closetimer = Sta.dbb_param(dSet.Tables[6]);
					// If VALUE1 is below 1, VALUE2 lists blocked commands; otherwise it lists
					// allowed ones. For example, VALUE1 = 0, VALUE2 = "A,B" and strCMD = "A" give
					// bCmd = false. The test is a substring match.
					if (dSet.Tables[3].Rows.Count > 0)
					{
						DataRow dr3 = dSet.Tables[3].Rows[0];
						if (Tool.atoi(dr3["VALUE1"].ToString()) < 1)
						{
							bCmd = !dr3["VALUE2"].ToString().Contains(strCMD);
						}
						else
						{
							bCmd = dr3["VALUE2"].ToString().Contains(strCMD);
						}
					}
					// The portal is taken only when its enable flag VALUE1 is above 0.
					if (dSet.Tables[9].Rows.Count > 0 && Tool.atoi(dSet.Tables[9].Rows[0]["VALUE1"].ToString()) > 0)
					{
						Sta.PortalURL = dSet.Tables[9].Rows[0]["VALUE2"].ToString();
						Sta.PortalName = dSet.Tables[9].Rows[0]["INFO"].ToString();
					}
					Sta.LManu = Sta.dbb_param(dSet.Tables[7], bFirst: true, bTrim: false);
					Sta.LImage = Sta.dbb_param(dSet.Tables[8], bFirst: true, bTrim: false);
					Sta.g_DBNo = Sta.dbb_param(dSet.Tables[11]);
					Sta.strUninstAppName = Sta.dbb_param(dSet.Tables[11], bFirst: true, bTrim: false);
					Sta.bDockPanel = Sta.dbb_param(dSet.Tables[12]);
					// The user row takes precedence, and the terminal row is used only when no
					// user row exists.
					if (dSet.Tables[0].Rows.Count > 0)
					{
						Sta.SetRunningStatus(dSet.Tables[0].Rows[0]);
						Tool.atoi(dSet.Tables[0].Rows[0]["TPRIORITY"].ToString());
					}
					else if (dSet.Tables[1].Rows.Count > 0)
					{
						Sta.SetRunningStatus(dSet.Tables[1].Rows[0]);
					}
					// AccessSQL is recreated on every call; an entry stays null when its account
					// row is missing.
					Sta.AccessSQL = new string[2];
					if (dSet.Tables[4].Rows.Count > 0)
					{
						Sta.AccessSQL[0] = Tool.ToEDString(dSet.Tables[4].Rows[0]["VALUE2"].ToString());
					}
					if (dSet.Tables[5].Rows.Count > 0)
					{
						Sta.AccessSQL[1] = Tool.ToEDString(dSet.Tables[5].Rows[0]["VALUE2"].ToString());
					}
					if (dSet.Tables[2].Rows.Count > 0)
					{
						DataRow drVer = dSet.Tables[2].Rows[0];
						Sta.strVersion = drVer["VALUE2"].ToString();
						Sta.strErrMessage = drVer["ERRMSG"].ToString();
						bIsChk = Tool.atoi(drVer["VALUE1"].ToString()) >= 1;
						bVerOK = drVer["VALUE2"].ToString() == GetFileVersion();
						if (!bVerOK)
						{
							errinfo.MsgSet(Sta.strErrMessage);
						}
					}
					if (!bIsChk)
					{
						return true;
					}
					if (bVerOK || bCmd)
					{
						return true;
					}
					// This is reached only when the check is on, the version differs and the
					// command is not allowed. OK lets the user launch anyway.
					button1.Enabled = true;
					IsDBError(this, hdlORCL);
				}
			}
			catch (Exception ex)
			{
				// The message recorded in errinfo is what MainForm_Load shows after the false
				// return.
				errinfo.MsgSet(ex);
				errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
			}
			return false;
		}
		private void Other_Load(string strMsg)
		{
			MessageInfo(strMsg);
		}
		/// <summary>
		/// Starts the deferred dispatch on demand, then disables the button so it cannot start
		/// twice.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			timer1.Start();
			button1.Enabled = false;
		}
		/// <summary>
		/// A new PrinterSettings reports the system default printer. The row whose name cell equals
		/// it gets "○", and every other row is cleared.
		/// </summary>
		public void PrinterInfoRefresh(object sender, DataGridView dgv)
		{
			PrinterSettings ps = new PrinterSettings();
			for (int intI = 0; intI < dgv.RowCount; intI++)
			{
				if (dgv.Rows[intI].Cells["プリンタ名称"].Value.ToString() == ps.PrinterName)
				{
					dgv.Rows[intI].Cells["通常使うプリンタ"].Value = "○";
				}
				else
				{
					dgv.Rows[intI].Cells["通常使うプリンタ"].Value = string.Empty;
				}
			}
		}
		/// <summary>
		/// Returns MODULE, CLASS, METHOD, PPARAM and INFO for the first active row (AKBN = 1) whose
		/// MLEVEL is within Sta.MenuLevel. On a database error or no row, all slots are null. On an
		/// exception only slot 4 is set, to the exception text, which lets GoTo_Method tell a
		/// failure from an unknown command.
		/// </summary>
		private string[] GetMethod(string strAction)
		{
			string[] METHOD = new string[5];
			try
			{
				using (websqlcmd hdlORCL = dbsvex.SetDataServer(this, "orcl_rentanex"))
				{
					if (IsDBError(this, hdlORCL))
					{
						return METHOD;
					}
					string[] SqlStr = new string[2]
					{
				" select * from dbb_jump where ACTION = '" + SqlEscape(strAction) + "'",
				null
					};
					SqlStr[0] += " and AKBN = 1 ";
					SqlStr[0] = SqlStr[0] + " and MLEVEL <= " + Sta.MenuLevel;
					DataSet dSet = hdlORCL.fill(SqlStr);
					if (IsDBError(this, hdlORCL))
					{
						return METHOD;
					}
					if (dSet.Tables[0].Rows.Count < 1)
					{
						return METHOD;
					}
					DataRow dr = dSet.Tables[0].Rows[0];
					METHOD[0] = dr["MODULE"].ToString();
					METHOD[1] = dr["CLASS"].ToString();
					METHOD[2] = dr["METHOD"].ToString();
					METHOD[3] = dr["PPARAM"].ToString();
					METHOD[4] = dr["INFO"].ToString();
				}
			}
			catch (Exception ex)
			{
				METHOD[4] = ex.ToString();
			}
			return METHOD;
		}
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the tick fire only once; otherwise GoTo_Method would repeat
			// every interval.
			timer1.Stop();
			GoTo_Method();
		}
		/// <summary>
		/// strUrl is a format template with {0} user id, {1} password, {2} patient number, {3}
		/// profession code and {4} department. A template ending "id={0}" becomes "id=123" for user
		/// 123.
		/// </summary>
		private void GoTo_Http(string strUrl, string strTitle)
		{
			string strArgument = string.Empty;
			Process myProcess = null;
			try
			{
				DllMethod.WaitFormShow(t: true, this, strTitle);
				strArgument = string.Format(strUrl, Public.ps_user_id, Public.ps_user_pass, Public.ps_patientno, Public.ps_professioncode, Public.ps_department);
				myProcess = Process.Start(strArgument);
				myProcess?.WaitForInputIdle();   // 開いているブラウザに渡したときはプロセスなし
			}
			catch (Exception ex)
			{
				if (myProcess == null)
				{
					Other_Load($"システム異常 ([{Sta.g_ACTION}] {System.Reflection.MethodBase.GetCurrentMethod().Name} {ex.ToString()})");
				}
			}
			finally
			{
				DllMethod.WaitFormShow(t: false);
				// This form closes whether or not the start succeeded.
				Close();
			}
		}
		/// <summary>
		/// Both the path and the argument template are formatted with the same five values as
		/// GoTo_Http.
		/// </summary>
		private void GoTo_Exe(string strExe, string strArguments, string strTitle)
		{
			string strApp = string.Empty;
			string strArg = string.Empty;
			Process myProcess = null;
			try
			{
				DllMethod.WaitFormShow(t: true, this, strTitle);
				strApp = string.Format(strExe, Public.ps_user_id, Public.ps_user_pass, Public.ps_patientno, Public.ps_professioncode, Public.ps_department);
				strArg = string.Format(strArguments, Public.ps_user_id, Public.ps_user_pass, Public.ps_patientno, Public.ps_professioncode, Public.ps_department);
				myProcess = Process.Start(strApp, strArg);
				myProcess.WaitForInputIdle();
			}
			catch (Exception ex)
			{
				if (myProcess == null)
				{
					Other_Load($"システム異常 ([{Sta.g_ACTION}] {System.Reflection.MethodBase.GetCurrentMethod().Name} {ex.ToString()})");
				}
			}
			finally
			{
				DllMethod.WaitFormShow(t: false);
				Close();
			}
		}
		private void GoTo_Method()
		{
			try
			{
				// For this fixed id, the operator code from the INI file named by PCO97INI
				// replaces the user id, if that setting is non-empty.
				if (Public.ps_user_id == "000000")
				{
					string v_initfile = Tool.GetAppSettings("PCO97INI", "");
					if (Tool.IsNoEmpty(v_initfile))
					{
						using (IniFileHandler iniFileHandler = new IniFileHandler())
						{
							iniFileHandler.SetIniFile(v_initfile);
							Public.ps_user_id = iniFileHandler.GetIniString("AppConstants", "OperatorCode");
						}
					}
				}
				errinfo.SendSyslog(this, string.Empty, Sta.ToString2());
				string[] METHOD = GetMethod(Sta.g_ACTION);
				// Sta.strIniUser is set only after the possible replacement above, so it differs
				// from the value MainForm_Load used.
				Sta.strIniUser = Public.ps_user_id;
				if (METHOD[0] != null)
				{
					// A module containing "http" or ".exe" is opened directly only when CLASS or
					// METHOD is empty; with both set it falls through to reflection.
					if (METHOD[0].Contains("http"))
					{
						if (string.IsNullOrEmpty(METHOD[1]) || string.IsNullOrEmpty(METHOD[2]))
						{
							GoTo_Http(METHOD[0], METHOD[4]);
							return;
						}
					}
					if (METHOD[0].Contains(".exe"))
					{
						if (string.IsNullOrEmpty(METHOD[1]) || string.IsNullOrEmpty(METHOD[2]))
						{
							GoTo_Exe(METHOD[0], METHOD[3], METHOD[4]);
							return;
						}
					}
					Type dynamicType = Tool.LoadClass(this, METHOD[0], METHOD[1]);
					// Returning here skips the Close at the end of this method, so the form stays
					// open.
					if (dynamicType == null)
					{
						return;
					}
					// The class needs a public parameterless constructor; without one, Invoke on
					// null throws and the catch below reports it.
					ConstructorInfo dynamicConstructor = dynamicType.GetConstructor(Type.EmptyTypes);
					object dynamicClass = dynamicConstructor.Invoke(new object[0]);
					MethodInfo dynamicMethod = dynamicType.GetMethod(METHOD[2]);
					if (dynamicMethod != null)
					{
						MenuParam param = new MenuParam(this, null, null, Tool.IsString(new string[2]
						{
					METHOD[4],
					METHOD[3]
						}), Sta.g_CmdParam, Public.ps_patientno);
						dynamicMethod.Invoke(dynamicClass, new object[1]
						{
					param
						});
					}
					else
					{
						Other_Load($"パラメータ不正 ([{Sta.g_ACTION}] {System.Reflection.MethodBase.GetCurrentMethod().Name})");
					}
				}
				else if (METHOD[4] != null)
				{
					Other_Load($"システム異常 ([{Sta.g_ACTION}] {System.Reflection.MethodBase.GetCurrentMethod().Name} {METHOD[4]})");
				}
				else
				{
					Other_Load($"無効なコマンドです ([{Sta.g_ACTION}] {System.Reflection.MethodBase.GetCurrentMethod().Name})");
				}
			}
			catch (Exception ex)
			{
				Other_Load($"システム異常 ([{Sta.g_ACTION}] {System.Reflection.MethodBase.GetCurrentMethod().Name} {ex.ToString()})");
			}
			Close();
		}
		/// <summary>
		/// Reads a batch path from the named app setting and expands it with Tool.PathReplace. It
		/// runs the batch hidden, with the user id and password as arguments. With bWait it logs
		/// the exit code, otherwise the process id. A missing file is logged, an empty setting does
		/// nothing, and exceptions are only logged.
		/// </summary>
		public void AppBat(string AppSettings, bool bWait = true)
		{
			try
			{
				string appbat = Tool.GetAppSettings(AppSettings, "");
				if (!string.IsNullOrEmpty(appbat))
				{
					appbat = Tool.PathReplace(appbat);
					if (System.IO.File.Exists(appbat))
					{
						System.Diagnostics.ProcessStartInfo ps = new System.Diagnostics.ProcessStartInfo();
						ps.FileName = appbat;
						ps.Arguments = $"{Public.ps_user_id} {Public.ps_user_pass}";
						ps.ErrorDialog = true;
						ps.ErrorDialogParentHandle = Handle;
						ps.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
						System.Diagnostics.Process p = System.Diagnostics.Process.Start(ps);
						if (bWait)
						{
							p.WaitForExit();
							errinfo.WarningLog(this, $"{AppSettings} {p.ExitCode}", MethodBase.GetCurrentMethod().Name);
						}
						else
						{
							errinfo.WarningLog(this, $"{AppSettings} {p.Id}", MethodBase.GetCurrentMethod().Name);
						}
					}
					else
					{
						errinfo.WarningLog(this, "No File" + appbat, MethodBase.GetCurrentMethod().Name);
					}
				}
			}
			catch (Exception ex)
			{
				errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// A missing file leaves any current sound playing. Otherwise the old player is disposed
		/// and the new file plays asynchronously.
		/// </summary>
		public void PlaySound(string waveFile)
		{
			if (System.IO.File.Exists(waveFile))
			{
				if (Player != null)
				{
					StopSound();
				}
				Player = new SoundPlayer(waveFile);
				Player.Play();
			}
		}
		/// <summary>
		/// Safe to call repeatedly; Player is null afterwards.
		/// </summary>
		public void StopSound()
		{
			if (Player != null)
			{
				Player.Stop();
				Player.Dispose();
				Player = null;
			}
		}
		private void label2_Click(object sender, EventArgs e)
		{
			Clipboard.SetText(this.label2.Text);
		}

		/// <summary>
		/// The end batch is not waited on, so closing is not held up by it.
		/// </summary>
		private void MainHRForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			AppBat("GlobalAppEndBat", false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Opacity 0 and no taskbar entry keep the form unseen until HideEx shows it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainHRForm));
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(22, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(215, 15);
			this.label1.TabIndex = 0;
			this.label1.Tag = "BIG";
			this.label1.Text = "しばらくお待ち下さい。　<(_ _)>　";
			// 
			// button1
			// 
			this.button1.Enabled = false;
			this.button1.Location = new System.Drawing.Point(507, 78);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(104, 29);
			this.button1.TabIndex = 1;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(22, 86);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(35, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "label2";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// MainHRForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(644, 125);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainHRForm";
			this.Opacity = 0D;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SecondaryUse";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainHRForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
