/*
 * Runs a timed watch on a database for SQL that has been running longer than a set number of
 * seconds, and lists what it finds in a ListView. On Load the form restores its settings.
 * MonitorStart checks the inputs, locks the settings controls, packs them into
 * BackgroundWorkerArgs and starts bgWorker. Each DoWork tick reconnects through ConnectionCheck if
 * needed, then runs CheckSQL on the thread pool through a delegate; Callback_CheckSQL turns its
 * rows into BackgroundWorkerResult reports that ProgressChanged adds on the UI thread. MonitorStop
 * cancels the worker and waits for it, and RunWorkerCompleted unlocks the controls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace BBSQL_CHK_for.NET2
{
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Cast to int and passed as the imgKey argument of clsCommon.AddList, so the member order
		/// fixes the numbers used.
		/// </summary>
		public enum IMGKEY
		{
			ARROW,
			NOTICE,
			NG,
			DB
		}
		/// <summary>
		/// ON = 0 and OFF = 1 match the order of the two items added to cbListOut, so they can be
		/// compared with its SelectedIndex.
		/// </summary>
		public enum LISTOUT
		{
			ON,
			OFF
		}
		/// <summary>
		/// SQLONLY = 0 and ALL = 1 match the item order of cbListAdd; ProgressChanged compares them
		/// with its SelectedIndex.
		/// </summary>
		public enum LISTADD
		{
			SQLONLY,
			ALL
		}
		/// <summary>
		/// Read on Load, where it is handed to clsCommon.BindConnectionList to fill cbConnection,
		/// so the caller sets it before showing the form.
		/// </summary>
		public Form formOwner;

		string strCheckSQL = string.Empty;

		/// <summary>
		/// Matches CheckSQL so it can run on a pool thread through BeginInvoke; the object it
		/// returns is a CheckSQLResult.
		/// </summary>
		private delegate object CheckSQLAsyncDelegate(object sender, string strSQL, string strKey);

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripComboBox cbConnection;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripTextBox txtElapsedTime;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripTextBox txtIntervalTime;
		private System.Windows.Forms.ToolStripLabel toolStripLabel3;
		private System.Windows.Forms.ToolStripLabel toolStripLabel4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripComboBox cbListOut;

		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripButton btnStart;
		private System.Windows.Forms.ToolStripButton btnStop;
		private System.Windows.Forms.ToolStripButton btnClear;
		private System.Windows.Forms.ToolStripButton btnCopy;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;

		private System.Windows.Forms.ListView lstResults;

		private System.Windows.Forms.ColumnHeader colImg;
		private System.Windows.Forms.ColumnHeader colDateTime;
		private System.Windows.Forms.ColumnHeader colTarget;
		private System.Windows.Forms.ColumnHeader colElapsedTime;
		private System.Windows.Forms.ColumnHeader colProcess;
		private System.Windows.Forms.ColumnHeader colSQL;
		
		private System.ComponentModel.BackgroundWorker bgWorker;
		private System.Windows.Forms.ColumnHeader colSysDate;
		private System.Windows.Forms.ToolStripLabel lbInfo;
		private System.Windows.Forms.ToolStripComboBox cbListAdd;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		/// <summary>
		/// Static, so every CheckSQL call in the process takes this one lock and at most one
		/// monitoring query runs at a time, even when a new tick starts before the last query ends.
		/// </summary>
		private static readonly object objSync = new object();

		public frmMain()
		{
			InitializeComponent();

			if (this.DesignMode)
			{
				return;
			}
		}

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
			this.cbConnection = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.txtElapsedTime = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.txtIntervalTime = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.cbListOut = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.cbListAdd = new System.Windows.Forms.ToolStripComboBox();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.btnCopy = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.btnClear = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.btnStop = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.btnStart = new System.Windows.Forms.ToolStripButton();
			this.lbInfo = new System.Windows.Forms.ToolStripLabel();
			this.lstResults = new System.Windows.Forms.ListView();
			this.colImg = new System.Windows.Forms.ColumnHeader();
			this.colDateTime = new System.Windows.Forms.ColumnHeader();
			this.colSysDate = new System.Windows.Forms.ColumnHeader();
			this.colTarget = new System.Windows.Forms.ColumnHeader();
			this.colElapsedTime = new System.Windows.Forms.ColumnHeader();
			this.colProcess = new System.Windows.Forms.ColumnHeader();
			this.colSQL = new System.Windows.Forms.ColumnHeader();
			this.bgWorker = new System.ComponentModel.BackgroundWorker();
			this.toolStrip1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel4,
            this.cbConnection,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.txtElapsedTime,
            this.toolStripLabel2,
            this.txtIntervalTime,
            this.toolStripLabel3,
            this.toolStripSeparator7,
            this.cbListOut,
            this.toolStripSeparator1,
            this.cbListAdd});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(1000, 25);
			this.toolStrip1.TabIndex = 4;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripLabel4
			// 
			this.toolStripLabel4.Name = "toolStripLabel4";
			this.toolStripLabel4.Size = new System.Drawing.Size(55, 22);
			this.toolStripLabel4.Text = "接続先：";
			// 
			// cbConnection
			// 
			this.cbConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbConnection.DropDownWidth = 180;
			this.cbConnection.Name = "cbConnection";
			this.cbConnection.Size = new System.Drawing.Size(180, 25);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.AutoSize = false;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(20, 25);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(67, 22);
			this.toolStripLabel1.Text = "監視条件：";
			// 
			// txtElapsedTime
			// 
			this.txtElapsedTime.Name = "txtElapsedTime";
			this.txtElapsedTime.Size = new System.Drawing.Size(50, 25);
			this.txtElapsedTime.Text = "5";
			this.txtElapsedTime.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new System.Drawing.Size(70, 22);
			this.toolStripLabel2.Text = "秒 以上経過";
			// 
			// txtIntervalTime
			// 
			this.txtIntervalTime.Name = "txtIntervalTime";
			this.txtIntervalTime.Size = new System.Drawing.Size(50, 25);
			this.txtIntervalTime.Text = "10";
			this.txtIntervalTime.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// toolStripLabel3
			// 
			this.toolStripLabel3.Name = "toolStripLabel3";
			this.toolStripLabel3.Size = new System.Drawing.Size(74, 22);
			this.toolStripLabel3.Text = "秒 おきに監視";
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.AutoSize = false;
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(20, 25);
			// 
			// cbListOut
			// 
			this.cbListOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbListOut.Items.AddRange(new object[] {
            "リスト出力する",
            "リスト出力しない"});
			this.cbListOut.Name = "cbListOut";
			this.cbListOut.Size = new System.Drawing.Size(100, 25);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.AutoSize = false;
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(20, 25);
			// 
			// cbListAdd
			// 
			this.cbListAdd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbListAdd.Items.AddRange(new object[] {
            "SQL取得時のみ出力",
            "全て出力"});
			this.cbListAdd.Name = "cbListAdd";
			this.cbListAdd.Size = new System.Drawing.Size(125, 25);
			// 
			// toolStrip2
			// 
			this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy,
            this.toolStripSeparator5,
            this.btnClear,
            this.toolStripSeparator6,
            this.btnStop,
            this.toolStripSeparator3,
            this.btnStart,
            this.lbInfo});
			this.toolStrip2.Location = new System.Drawing.Point(0, 410);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(1000, 25);
			this.toolStrip2.TabIndex = 5;
			this.toolStrip2.Text = "toolStrip2";
			// 
			// btnCopy
			// 
			this.btnCopy.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnCopy.Image")));
			this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btnCopy.Size = new System.Drawing.Size(52, 22);
			this.btnCopy.Text = "コピー";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator5.AutoSize = false;
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(20, 25);
			// 
			// btnClear
			// 
			this.btnClear.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnClear.Image = ((System.Drawing.Image)(resources.GetObject("btnClear.Image")));
			this.btnClear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnClear.Name = "btnClear";
			this.btnClear.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btnClear.Size = new System.Drawing.Size(78, 22);
			this.btnClear.Text = "リストクリア";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator6.AutoSize = false;
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(20, 25);
			// 
			// btnStop
			// 
			this.btnStop.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
			this.btnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnStop.Name = "btnStop";
			this.btnStop.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btnStop.Size = new System.Drawing.Size(75, 22);
			this.btnStop.Text = "監視停止";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator3.AutoSize = false;
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(20, 25);
			// 
			// btnStart
			// 
			this.btnStart.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnStart.Image = ((System.Drawing.Image)(resources.GetObject("btnStart.Image")));
			this.btnStart.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnStart.Name = "btnStart";
			this.btnStart.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btnStart.Size = new System.Drawing.Size(75, 22);
			this.btnStart.Text = "監視開始";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// lbInfo
			// 
			this.lbInfo.Name = "lbInfo";
			this.lbInfo.Size = new System.Drawing.Size(41, 22);
			this.lbInfo.Text = "Redy...";
			// 
			// lstResults
			// 
			this.lstResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colImg,
            this.colDateTime,
            this.colSysDate,
            this.colTarget,
            this.colElapsedTime,
            this.colProcess,
            this.colSQL});
			this.lstResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstResults.FullRowSelect = true;
			this.lstResults.Location = new System.Drawing.Point(0, 25);
			this.lstResults.MultiSelect = false;
			this.lstResults.Name = "lstResults";
			this.lstResults.Size = new System.Drawing.Size(1000, 385);
			this.lstResults.TabIndex = 6;
			this.lstResults.UseCompatibleStateImageBehavior = false;
			this.lstResults.View = System.Windows.Forms.View.Details;
			// 
			// colImg
			// 
			this.colImg.Text = "";
			this.colImg.Width = 32;
			// 
			// colDateTime
			// 
			this.colDateTime.Text = "CheckPoint [ThreadPool]";
			this.colDateTime.Width = 170;
			// 
			// colSysDate
			// 
			this.colSysDate.Text = "SysDate";
			this.colSysDate.Width = 120;
			// 
			// colTarget
			// 
			this.colTarget.Text = "Machine";
			this.colTarget.Width = 90;
			// 
			// colElapsedTime
			// 
			this.colElapsedTime.Text = "ElapsedTime";
			this.colElapsedTime.Width = 90;
			// 
			// colProcess
			// 
			this.colProcess.Text = "Program";
			this.colProcess.Width = 90;
			// 
			// colSQL
			// 
			this.colSQL.Text = "SQL";
			this.colSQL.Width = 650;
			// 
			// bgWorker
			// 
			this.bgWorker.WorkerReportsProgress = true;
			this.bgWorker.WorkerSupportsCancellation = true;
			this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
			this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
			this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1000, 435);
			this.Controls.Add(this.lstResults);
			this.Controls.Add(this.toolStrip2);
			this.Controls.Add(this.toolStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Oracleパフォーマンス監視ツール";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Event handlers
		/// <summary>
		/// int.Parse and a SelectedIndex outside the item range both throw, and the catch then
		/// falls back to fixed values. The fallback for cbListAdd is ALL, while a missing setting
		/// gives "0", which is SQLONLY.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			this.lstResults.Items.Clear();

			clsCommon.BindConnectionList(this.formOwner, this.cbConnection);

			try
			{
				this.cbListOut.SelectedIndex = int.Parse(SysKobo.Stdlib.Tool.GetAppSettings("ListOut", "1", false));
				this.cbListAdd.SelectedIndex = int.Parse(SysKobo.Stdlib.Tool.GetAppSettings("ListOutOption", "0", false));
				this.txtElapsedTime.Text = SysKobo.Stdlib.Tool.GetAppSettings("ElapsedTime", "5", false);
				this.txtIntervalTime.Text = SysKobo.Stdlib.Tool.GetAppSettings("IntervalTime", "10", false);
			}
			catch(Exception err)
			{
				MessageBox.Show(this, err.Message, err.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.cbListOut.SelectedIndex = (int)LISTOUT.OFF;
				this.cbListAdd.SelectedIndex = (int)LISTADD.ALL;
				this.txtElapsedTime.Text = "5";
				this.txtIntervalTime.Text = "10";
			}
		}
		/// <summary>
		/// MonitorStop does not return until the worker has finished, so closing waits for
		/// monitoring to end.
		/// </summary>
		private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			MonitorStop();
		}
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			MonitorStop();
		}
		private void btnStart_Click(object sender, System.EventArgs e)
		{
			MonitorStart();
		}
		private void btnStop_Click(object sender, System.EventArgs e)
		{
			MonitorStop();
		}
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			this.lstResults.Items.Clear();
		}
		/// <summary>
		/// Copies the selected row as one line of text. The loop starts at column 1 to skip the
		/// image column, and it skips empty cells. For example, cells "A", "", "B" give "A B " plus
		/// a newline. Subitems are indexed by column, so each row must hold one subitem per column.
		/// </summary>
		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			if (this.lstResults.SelectedItems.Count == 0)
			{
				return;
			}

			ListViewItem lvItem = this.lstResults.SelectedItems[0];

			string strCopy = string.Empty;

			for (int intColCnt = 1; intColCnt < this.lstResults.Columns.Count; intColCnt++)
			{
				if (lvItem.SubItems[intColCnt].Text.Length > 0)
				{
					strCopy += lvItem.SubItems[intColCnt].Text;
					strCopy += " ";
				}
			}

			strCopy += Environment.NewLine;

			Clipboard.SetText(strCopy);
		}
		#endregion
	
		#region MonitorStart
		/// <summary>
		/// The IsBusy guard matters because calling RunWorkerAsync on a running BackgroundWorker
		/// throws InvalidOperationException.
		/// </summary>
		private void MonitorStart()
		{
			if (this.bgWorker.IsBusy)
			{
				return;
			}

			if (!clsCommon.IsNumeric(this.txtElapsedTime.Text))
			{
				MessageBox.Show(this, "半角数値を入力してください。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.txtElapsedTime.Focus();
				this.txtElapsedTime.SelectAll();
				return;
			}
			if (int.Parse(this.txtElapsedTime.Text) <= 0)
			{
				MessageBox.Show(this, "「1」以上の数値を入力してください。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.txtElapsedTime.Focus();
				this.txtElapsedTime.SelectAll();
				return;
			}

			if (!clsCommon.IsNumeric(this.txtIntervalTime.Text))
			{
				MessageBox.Show(this, "半角数値を入力してください。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.txtIntervalTime.Focus();
				this.txtIntervalTime.SelectAll();
				return;
			}
			if (int.Parse(this.txtIntervalTime.Text) <= 0)
			{
				MessageBox.Show(this, "「1」以上の数値を入力してください。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.txtIntervalTime.Focus();
				this.txtIntervalTime.SelectAll();
				return;
			}

			// Locks the settings that are copied into bgwArgs. cbListAdd stays enabled because
			// ProgressChanged reads it on every report.
			this.cbConnection.Enabled = false;
			this.txtElapsedTime.Enabled = false;
			this.txtIntervalTime.Enabled = false;
			this.cbListOut.Enabled = false;

			this.btnStart.Enabled = false;
			this.btnStop.Enabled = true;

			BackgroundWorkerArgs bgwArgs = new BackgroundWorkerArgs();

			bgwArgs.intElapsedTime = int.Parse(this.txtElapsedTime.Text);
			bgwArgs.intInterval = int.Parse(this.txtIntervalTime.Text);

			// Needs a selected connection: an index of -1 would throw ArgumentOutOfRangeException.
			CElement cElement = (CElement)this.cbConnection.Items[this.cbConnection.SelectedIndex];
			bgwArgs.strConnection = cElement.strConnection;

			// intDBType starts at 0, so any type other than "ODBC" leaves it at 0, not just "ODP".
			if (cElement.strType == "ODP")
			{
				bgwArgs.intDBType = 0;
			}
			else if (cElement.strType == "ODBC")
			{
				bgwArgs.intDBType = 2;
			}

			// With elapsed 5 and interval 10 the label reads the key, then
			// "5秒以上経過しているSQLを10秒間隔で監視".
			lbInfo.Text = cElement.strKey + " : " + this.txtElapsedTime.Text + "秒以上経過しているSQLを" + this.txtIntervalTime.Text + "秒間隔で監視";
			this.toolStrip2.Update();

			clsCommon.AddList(this.lstResults, clsCommon.GetPoolThreadCount(), "********************", string.Empty, string.Empty, string.Empty, ">>RunWorkerStart : " + lbInfo.Text, (int)frmMain.IMGKEY.DB, this.cbListOut.SelectedIndex);

			this.bgWorker.RunWorkerAsync(bgwArgs);
		}
		#endregion

		#region MonitorStop
		/// <summary>
		/// CancelAsync only sets CancellationPending. DoWork sees it within about 100 ms and
		/// returns. BackgroundWorker clears IsBusy in a completion callback posted to the UI
		/// thread, so the loop must pump messages with DoEvents or IsBusy would never turn false.
		/// </summary>
		private void MonitorStop()
		{
			if (!this.bgWorker.IsBusy)
			{
				return;
			}
			lbInfo.Text = "監視停止中...";
			this.toolStrip2.Update();

			this.bgWorker.CancelAsync();

			clsCommon.AddList(this.lstResults, clsCommon.GetPoolThreadCount(), "....................", string.Empty, string.Empty, string.Empty, ">>RunWorkerEnding...", (int)frmMain.IMGKEY.DB, this.cbListOut.SelectedIndex);

			while (this.bgWorker.IsBusy)
			{
				Thread.Sleep(1000);
				Application.DoEvents();
			}
			lbInfo.Text = "Redy...";
			this.toolStrip2.Update();
		}
		#endregion

		#region Background worker
		/// <summary>
		/// Runs on the worker thread and uses only bgwArgs, not the controls. The SQL text is built
		/// once from the elapsed threshold. If the first OpenDB fails, ConnectionCheck retries on
		/// the next tick. The loop ends only through cancellation.
		/// </summary>
		private void bgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			BackgroundWorker	bgw			= (BackgroundWorker)sender;
			BackgroundWorkerArgs bgwArgs	= (BackgroundWorkerArgs)e.Argument;

			string strSQL = clsCommon.GetSQL(bgwArgs.intElapsedTime);

			bool blnChkOpen = DB.OpenDB(bgwArgs.strConnection, bgwArgs.intDBType);

			while(true)
			{
				// The interval is split into 100 ms sleeps so that a cancel is noticed quickly.
				// For example, 10 s gives 10000 ms, which is 100 slices of 100 ms.
				int intIntervalTime = bgwArgs.intInterval * 1000;
				int intSleepTime = intIntervalTime / 100;

				for (int intTmp = 0; intTmp < intSleepTime; intTmp++)
				{
					if (bgw.CancellationPending)
					{
						if (DB.IsOpen())
						{
							DB.CloseDB();
						}
						e.Cancel = true;
						return;
					}
					System.Threading.Thread.Sleep(100);
				}

				string strKey = clsCommon.GetPoolThreadCount();

				// A marker row for each tick. Its strDateTime carries the key, so in SQLONLY mode
				// ProgressChanged drops it unless the key is empty.
				BackgroundWorkerResult bgwResult	= new BackgroundWorkerResult();
				bgwResult.strDateTime				= strKey;
				bgwResult.strSysDate				= "--------------------";
				bgwResult.strMachine				= string.Empty;
				bgwResult.strElapsedTime			= string.Empty;
				bgwResult.strProcess				= string.Empty;
				bgwResult.strSQL					= string.Empty;
				bgwResult.imgKey					= (int)frmMain.IMGKEY.ARROW;
				bgw.ReportProgress(0, bgwResult);

				blnChkOpen = ConnectionCheck(strKey, bgwArgs.strConnection, bgwArgs.intDBType);
				if (blnChkOpen)
				{
					Application.DoEvents();
					CheckSQLAsyncDelegate chkDelegate = new CheckSQLAsyncDelegate(CheckSQL);
					AsyncCallback callback = new AsyncCallback(Callback_CheckSQL);
					// Starts CheckSQL without waiting, so the next tick begins at once. Passing
					// the delegate as the state lets Callback_CheckSQL call EndInvoke on it.
					chkDelegate.BeginInvoke(sender, strSQL, strKey, callback, chkDelegate);
				}
			}
		}
		/// <summary>
		/// Does nothing and returns true while DB reports open. Otherwise it reports a reconnect
		/// row, tries OpenDB, and reports either a success row (ARROW) or a failure row (NG)
		/// holding the DB exception texts. It returns the result of OpenDB.
		/// </summary>
		private bool ConnectionCheck(string strKey, string strConn, int intDBtype)
		{
			bool blnChkOpen = true;
			BackgroundWorkerResult bgwResult	= new BackgroundWorkerResult();

			if (!DB.IsOpen())
			{
				bgwResult.strDateTime		= "--------------------";
				bgwResult.strDateTime		= string.Empty;
				bgwResult.strMachine		= string.Empty;
				bgwResult.strElapsedTime	= string.Empty;
				bgwResult.strProcess		= string.Empty;
				bgwResult.strSQL			= string.Empty;
				bgwResult.strDateTime		= strKey;
				bgwResult.strSysDate		= "Connection Closed";
				bgwResult.strSQL			= "▼DB Reconnection...";
				bgwResult.imgKey			= (int)frmMain.IMGKEY.DB;
				this.bgWorker.ReportProgress(0, bgwResult);

				blnChkOpen = DB.OpenDB(strConn, intDBtype);
				if (!blnChkOpen)
				{
					bgwResult.strDateTime	= strKey;
					bgwResult.strSysDate	= "Connection Failure";
					bgwResult.strProcess	= DB.GetException2();
					bgwResult.strSQL		= DB.GetException();
					bgwResult.imgKey		= (int)frmMain.IMGKEY.NG;
					this.bgWorker.ReportProgress(0, bgwResult);
				}
				else
				{
					bgwResult.strDateTime	= strKey;
					bgwResult.strSysDate	= "Connection Success";
					bgwResult.strSQL		= "▲DB Connection Success -> continue...▽";
					bgwResult.imgKey		= (int)frmMain.IMGKEY.ARROW;
					this.bgWorker.ReportProgress(0, bgwResult);
				}
			}

			return blnChkOpen;
		}
		/// <summary>
		/// Runs on a pool thread when CheckSQL ends. Being static, it reaches the worker through
		/// result.bgWorker. It skips reporting once the worker is stopped or a cancel is pending,
		/// since ReportProgress through a finished worker throws. When alSQL is set it takes
		/// precedence; a result with neither alSQL nor ex reports nothing.
		/// </summary>
		private static void Callback_CheckSQL(IAsyncResult ar)
		{
			CheckSQLAsyncDelegate chkDelegate = (CheckSQLAsyncDelegate)ar.AsyncState;
			CheckSQLResult result = (CheckSQLResult)chkDelegate.EndInvoke(ar);
			BackgroundWorker bw	= (BackgroundWorker)result.bgWorker;

			if ((!bw.IsBusy) || (bw.CancellationPending))
			{
				return;
			}

			try
			{
 				if (result.alSQL != null)
				{
					for(int intCnt = 0; intCnt < result.alSQL.Count; intCnt++)
					{
						string[] strCopyBufferList = (string[])result.alSQL[intCnt];

						BackgroundWorkerResult bgwResult = new BackgroundWorkerResult();
						bgwResult.strDateTime		= strCopyBufferList[0];
						bgwResult.strSysDate		= strCopyBufferList[1];
						bgwResult.strMachine		= strCopyBufferList[2];
						bgwResult.strElapsedTime	= strCopyBufferList[3];
						bgwResult.strProcess		= strCopyBufferList[4];
						bgwResult.strSQL			= strCopyBufferList[5];
						// Each grouped statement becomes one NOTICE row. Its strDateTime is empty,
						// which is what lets it pass the SQLONLY filter.
						bgwResult.imgKey			= (int)frmMain.IMGKEY.NOTICE;
						bw.ReportProgress(0, bgwResult);
					}	
				}
				else if (result.ex != null)
				{
					BackgroundWorkerResult bgwResult2 = new BackgroundWorkerResult();
					bgwResult2.strDateTime		= clsCommon.GetPoolThreadCount();
					bgwResult2.strMachine		= string.Empty;
					bgwResult2.strElapsedTime	= string.Empty;

					bgwResult2.strProcess		= result.ex.Source;
					bgwResult2.strSQL			= result.ex.Message;
					bgwResult2.imgKey			= (int)frmMain.IMGKEY.NG;
					bw.ReportProgress(0, bgwResult2);
				}
			}
			catch (Exception Err)
			{
				MessageBox.Show(Err.Message, Err.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region CheckSQL
		/// <summary>
		/// Runs on a pool thread under objSync. A query failure closes the connection, so the next
		/// tick's ConnectionCheck reconnects, and the exception is returned in result.ex. The
		/// elapsed milliseconds go to the console.
		/// </summary>
		private static object CheckSQL(object sender, string strSQL, string strKey)
		{
			CheckSQLResult result = new CheckSQLResult();
			result.ex			= null;
			result.bgWorker		= sender;
			result.strKey		= strKey;

			lock(objSync)
			{
				int intStart = Environment.TickCount;
				try
				{
					ArrayList alTmp	= new ArrayList();
					alTmp.Clear();

					DataSet	rstTmp = null;
					try
					{
						rstTmp = DB.GetDataSet(strSQL);

						Console.WriteLine("◇CheckSQL:" + strKey + "  " + Convert.ToString(Environment.TickCount - intStart));
					}
					catch (Exception Err)
					{
						DB.CloseDB();
						result.ex		= Err;
						rstTmp			= null;
					}

					// Merges consecutive rows that share the value of column 5 into one string[6].
					// Columns 0 to 3 fill entries 1 to 4, and the column 4 texts are joined into
					// entry 5. For example, rows (…,"SELECT a",7), (…," FROM t",7), (…,"x",9) give
					// two entries, "SELECT a FROM t" and "x". Rows of one group must be adjacent,
					// or the group splits.
					if (rstTmp != null && rstTmp.Tables[0].Rows.Count > 0)
					{
						string[] strCopyBufferList		= null;
						string strCopyBufferID			= string.Empty;

						for (int intRow = 0; intRow < rstTmp.Tables[0].Rows.Count; intRow++)
						{
							DataRow drTmp = rstTmp.Tables[0].Rows[intRow];

							if (strCopyBufferID != drTmp[5].ToString())
							{
								if (strCopyBufferList != null)
								{
									alTmp.Add(strCopyBufferList);
									strCopyBufferList = null;
								}
								strCopyBufferList	= new string[6];
								strCopyBufferID		= drTmp[5].ToString();

								strCopyBufferList[0] = string.Empty;
								strCopyBufferList[1] = drTmp[0].ToString();
								strCopyBufferList[2] = drTmp[1].ToString();
								strCopyBufferList[3] = drTmp[2].ToString();
								strCopyBufferList[4] = drTmp[3].ToString();
							}
							// Entry 5 starts as null, and concatenating null with a string treats
							// it as empty, so the first piece needs no special case.
							strCopyBufferList[5] += drTmp[4].ToString();
						}

						if (strCopyBufferList != null)
						{
							alTmp.Add(strCopyBufferList);
						}
					}

					// An empty list is returned as null, so the callback's null test covers both
					// "no rows" and "failed".
					if (alTmp.Count > 0)
					{
						result.alSQL = alTmp;
					}
					else
					{
						result.alSQL = null;
					}
				}
				catch (Exception Err)
				{
					result.alSQL	= null;
					result.ex		= Err;
				}
			}

			return result;
		}
		#endregion

		#region bgWorker_ProgressChanged
		/// <summary>
		/// Runs on the UI thread. In SQLONLY mode only rows with an empty strDateTime are added,
		/// and CheckSQL's grouped rows are the ones built that way. The current cbListOut index
		/// goes to AddList with each row.
		/// </summary>
		private void bgWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			BackgroundWorkerResult bgwResult	= (BackgroundWorkerResult)e.UserState;

			if (this.cbListAdd.SelectedIndex == (int)LISTADD.SQLONLY)
			{
				if(bgwResult.strDateTime.Length == 0)
				{
					clsCommon.AddList
						(
							this.lstResults
							, bgwResult.strDateTime
							, bgwResult.strSysDate
							, bgwResult.strMachine
							, bgwResult.strElapsedTime
							, bgwResult.strProcess
							, bgwResult.strSQL
							, bgwResult.imgKey
							, this.cbListOut.SelectedIndex
						);
				}
			}
			else
			{
				clsCommon.AddList
				(
					this.lstResults
					, bgwResult.strDateTime
					, bgwResult.strSysDate
					, bgwResult.strMachine
					, bgwResult.strElapsedTime
					, bgwResult.strProcess
					, bgwResult.strSQL
					, bgwResult.imgKey
					, this.cbListOut.SelectedIndex
				);
			}
		}
		#endregion

		#region bgWorker_RunWorkerCompleted
		/// <summary>
		/// Raised after a cancel as well. It undoes the control locking done in MonitorStart and
		/// adds a closing marker row.
		/// </summary>
		private void bgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			clsCommon.AddList(this.lstResults, clsCommon.GetPoolThreadCount(), "********************", string.Empty, string.Empty, string.Empty, ">>RunWorkerCompleted", (int)frmMain.IMGKEY.DB, this.cbListOut.SelectedIndex);

			this.cbConnection.Enabled = true;
			this.txtElapsedTime.Enabled = true;
			this.txtIntervalTime.Enabled = true;
			this.cbListOut.Enabled = true;

			this.btnStart.Enabled = true;
			this.btnStop.Enabled = false;
		}
		#endregion
	}

	#region class BackgroundWorkerArgs
	/// <summary>
	/// A copy of the settings handed to the worker so that DoWork never reads controls from another
	/// thread. The times are in seconds, and intDBType is 0 or 2, as set in MonitorStart.
	/// </summary>
	public class BackgroundWorkerArgs
	{
		public int intElapsedTime;
		public int intInterval;
		public string strConnection;
		public int intDBType;
	}
	#endregion

	#region class CheckSQLResult
	/// <summary>
	/// Result of one CheckSQL run. The worker is kept as an object because the callback is static.
	/// alSQL holds string[6] rows and is null when there are none, and ex is set on failure.
	/// </summary>
	public class CheckSQLResult
	{
		public object bgWorker;

		public ArrayList alSQL;
		public Exception ex;
		public string strKey;
	}
	#endregion

	#region BackgroundWorkerResult
	/// <summary>
	/// One ListView row. Its fields feed the AddList arguments in the same order, and imgKey holds
	/// an IMGKEY value.
	/// </summary>
	public class BackgroundWorkerResult
	{
		public object bgWorker;
		public string strDateTime;
		public string strSysDate;
		public string strMachine;
		public string strElapsedTime;
		public string strProcess;
		public string strSQL;
		public int imgKey;
	}
	#endregion

	#region class CElement
	/// <summary>
	/// One entry of cbConnection. ToString returns strKey so the combo box shows the key, and
	/// strType "ODP" or "ODBC" sets intDBType in MonitorStart.
	/// </summary>
	public class CElement
	{
		public string strKey;
		public string strType;
		public string strConnection;
		public override string ToString()
		{
			return strKey;
		}
	}
	#endregion
}
