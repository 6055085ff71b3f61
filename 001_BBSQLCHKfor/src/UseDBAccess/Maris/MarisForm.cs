using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SysKobo.Controls;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace UseDBAccess.Maris
{
    /// <summary>
    /// 処理状況フォーム
    /// SqlDirectory の SQLファイルを順に実行し、ファイル毎の処理状況（状態・件数・時刻・メッセージ）を表示する
    /// </summary>
    public class MarisForm : formViewBase
    {
        /// <summary>SQLファイルのフォルダ</summary>
        public string SqlDirectory = string.Empty;
        private DBparam dbMain;
        private DBparam dbLog;
        private DataTable dTable;

        private IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton3;
        private DataGridView dataGridView1;
        public StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        public MarisForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 実行するデータベースとエラーログのデータベース
        /// </summary>
        public void SetDBMS(DBparam main, DBparam log)
        {
            dbMain = main;
            dbLog = log;
        }
        private void MarisForm_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            ViewHelper = new DataGridViewHelper(this, null, GetImageList());
            GetSqlFiles();
        }
        private void SetStatus(string strMsg)
        {
            toolStripStatusLabel1.Text = strMsg;
            if (BaseTSSL != null) BaseTSSL.Text = strMsg;
        }
        /// <summary>
        /// SQLファイルの一覧（状態は未処理）
        /// </summary>
        private void GetSqlFiles()
        {
            errinfo.Clear();
            dTable = new DataTable(Name);
            foreach (string col in new[] { "ファイル名", "状態", "件数", "開始", "終了", "メッセージ" })
                dTable.Columns.Add(col);
            // A missing folder still binds the empty table so the grid shows its columns and a
            // later run loops over zero rows.
            if (!Directory.Exists(SqlDirectory))
            {
                ViewHelper.SetDataGridView(dataGridView1, dTable, Name, true);
                SetStatus(SqlDirectory + " フォルダがありません。");
                return;
            }
            // Files run in the order of this sort, which uses the default string comparer on paths
            // in one folder, so file names set the execution order.
            foreach (string f in Directory.GetFiles(SqlDirectory, "*.sql").OrderBy(s => s))
                dTable.Rows.Add(Path.GetFileName(f), "未処理");
            ViewHelper.SetDataGridView(dataGridView1, dTable, Name, true);
            SetStatus(string.Format("{0}  {1} 件", SqlDirectory, dTable.Rows.Count));
        }
        /// <summary>
        /// 一覧のSQLファイルを順に実行する
        /// select は件数、それ以外は実行のみ。エラーは状態とメッセージに出して次のファイルへ
        /// </summary>
        private void RunSqlFiles()
        {
            errinfo.Clear();
            int nErr = 0;
            using (new CCursor(this))
            using (var wSrv = new websqlcmd(this, dbMain, dbLog))
            {
                foreach (DataRow row in dTable.Rows)
                {
                    row["状態"] = "処理中";
                    // Clears the previous run's results so a rerun never shows a stale count or
                    // message on this row.
                    row["件数"] = row["終了"] = row["メッセージ"] = string.Empty;
                    row["開始"] = DateTime.Now.ToString("HH:mm:ss");
                    // Repaints now so 処理中 is visible while the blocking database call runs on the
                    // UI thread.
                    dataGridView1.Refresh();
                    // The whole file goes as one statement, after Tool.UserReplace, through the
                    // single connection opened above.
                    string[] sql = { Tool.UserReplace(File.ReadAllText(Path.Combine(SqlDirectory, row["ファイル名"].ToString()))) };
                    // Only the first word decides: a file starting with a comment or anything
                    // other than select takes the non-query path.
                    if (sql[0].TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
                    {
                        var ds = wSrv.fill(sql);
                        // Tables[0] is read only when the call reported no service error.
                        if (!dbsvex.IsServiceError(wSrv)) row["件数"] = ds.Tables[0].Rows.Count;
                    }
                    else
                    {
                        wSrv.CRLFExecuteNonQuery(sql);
                    }
                    row["終了"] = DateTime.Now.ToString("HH:mm:ss");
                    // A failed file is marked and counted, and the loop goes on to the next file.
                    if (dbsvex.IsServiceError(wSrv))
                    {
                        errinfo.WarningLog(this, wSrv, MethodBase.GetCurrentMethod().Name);
                        row["状態"] = "エラー";
                        row["メッセージ"] = wSrv.ws_errorMsg;
                        nErr++;
                    }
                    else
                    {
                        row["状態"] = "完了";
                    }
                }
            }
            // The total counts every row, including rows that ended in error.
            SetStatus(string.Format("{0} 件処理しました。（エラー {1} 件）", dTable.Rows.Count, nErr));
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // An exception leaves the loop, so the current row stays 処理中 and later rows keep
                // their earlier state.
                RunSqlFiles();
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
        }
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            CloseTabPage(this);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripButton3 = new ToolStripButton();
            this.dataGridView1 = new DataGridView();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton1,
                this.toolStripButton3});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(640, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Text = "実行";
            this.toolStripButton1.ToolTipText = "一覧のSQLファイルを順に実行";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Text = CloseButtonText;
            this.toolStripButton3.Click += new EventHandler(this.toolStripButton3_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(0, 25);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(640, 393);
            this.dataGridView1.TabIndex = 1;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripStatusLabel1});
            this.statusStrip1.Location = new Point(0, 418);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(640, 22);
            this.statusStrip1.TabIndex = 2;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // MarisForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(640, 440);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MarisForm";
            this.Text = "処理状況";
            this.Load += new EventHandler(this.MarisForm_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
