using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SysKobo.Controls;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace UseDBAccess.USuccession
{
    /// <summary>
    /// データビュー（継承用）：DTable をグリッドに表示し、左の抽出条件（bc）で絞り込む
    /// </summary>
    public class Succession03 : formViewBase
    {
        /// <summary>表示するテーブル</summary>
        public DataTable DTable;
        /// <summary>インポートしたファイル（テーブル）名</summary>
        public string strInportTableName = string.Empty;
        /// <summary>DTable の SQL（RunSQL で実行）</summary>
        public string SQL = string.Empty;
        /// <summary>隠す列（, 区切り）</summary>
        public string HideColumes = string.Empty;
        public int MenuLevel;
        /// <summary>抽出・表示の対象グリッド</summary>
        public DataGridView BaseGridView;
        public DataGridView dataGridView1;

        protected ToolStrip toolStrip1;
        protected ToolStripButton toolStripButton3;
        protected ToolStripButton toolStripButtonClose;
        protected SplitContainer splitContainer1;
        protected StatusStrip statusStrip1;
        protected ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>抽出条件（DTable の列順）</summary>
        protected Control[] bc = new Control[60];
        private Label[] bcLabel = new Label[60];

        private DBparam dbMain;
        private DBparam dbLog;
        private string[] strReplace = new string[0];
        private string strViewKey = string.Empty;
        private string strDisplayIndex = string.Empty;

        public Succession03()
        {
            InitializeComponent();
            BaseGridView = dataGridView1;
            // Created in the constructor because a caller may call SetDataGridView before the form
            // loads.
            ViewHelper = new DataGridViewHelper(this, null, GetImageList());
            ViewHelper.dataGridView_SetContextMenuStrip(dataGridView1);
            ViewHelper.dataGridView_RowPost(dataGridView1);
        }

        /// <summary>
        /// 接続先（SQL の実行先とエラーログ）
        /// </summary>
        public void SetDBMS(DBparam main, DBparam log)
        {
            dbMain = main;
            dbLog = log;
        }

        /// <summary>
        /// SQL の置換文字（@@ID@@ @@PASS@@ @@DEPARTMENT@@ @@PROFESSION@@ @@NO@@）の値
        /// </summary>
        public void SetReplaceParams(string userId, string userPass, string department, string professionCode, string patientNo)
        {
            // The order must match the keys in ReplaceParams.
            strReplace = new[] { userId, userPass, department, professionCode, patientNo };
        }

        private string ReplaceParams(string sql)
        {
            string[] keys = { "@@ID@@", "@@PASS@@", "@@DEPARTMENT@@", "@@PROFESSION@@", "@@NO@@" };
            // Replaces only as many keys as values were given, so before SetReplaceParams the SQL
            // is unchanged; quotes are doubled (O'Neil gives O''Neil) and null counts as empty.
            for (int i = 0; i < strReplace.Length; i++)
                sql = sql.Replace(keys[i], (strReplace[i] ?? string.Empty).Replace("'", "''"));
            return sql;
        }

        /// <summary>
        /// SQL を接続先（SetDBMS）で実行する（エラーは null）
        /// </summary>
        protected DataTable FillMain(string sql)
        {
            errinfo.Clear();
            using (new CCursor(this))
            using (var wSrv = new websqlcmd(this, dbMain, dbLog))
            {
                var ds = wSrv.fill(new[] { sql });
                // Returns null on error, so RunSQL keeps the previous DTable.
                if (IsDBError(this, wSrv)) return null;
                return ds.Tables[0];
            }
        }

        /// <summary>
        /// SQL を実行して表示する（データが無ければメッセージ）
        /// </summary>
        protected void RunSQL(string strTitle)
        {
            var dt = FillMain(ReplaceParams(SQL));
            if (dt == null) return;
            DTable = dt;
            SetDataGridView();
            if (DTable.Rows.Count < 1)
                MessageInfo(strTitle + "  データはありません。");
        }

        /// <summary>
        /// DTable を表示する（strKey：列幅を保存する ini のセクション、空ならフォーム名）
        /// </summary>
        public void SetDataGridView(string strKey = "")
        {
            strViewKey = Tool.IsString(strKey, Name);
            // DisplayIndex の列を先頭へ（表の列順を変える）
            int n = 0;
            // Listed columns move to the front in the given order, and unknown or empty names are
            // skipped; for example "C,A" on A,B,C gives C,A,B.
            foreach (string name in strDisplayIndex.Split(',').Select(s => s.Trim()))
            {
                if (DTable != null && DTable.Columns.Contains(name))
                    DTable.Columns[name].SetOrdinal(n++);
            }
            // Unbinding first makes the grid rebuild its columns in the new order.
            BaseGridView.DataSource = null;
            ViewHelper.SetDataGridView(BaseGridView, DTable, strViewKey, true);
            var hide = (HideColumes ?? string.Empty).Split(',').Select(s => s.Trim());
            foreach (DataGridViewColumn col in BaseGridView.Columns)
            {
                if (hide.Contains(col.Name))
                    ViewHelper.ColumnsHide(col);
            }
            // 抽出条件は列毎（クリア）
            if (DTable != null)
                DTable.DefaultView.RowFilter = string.Empty;
            for (int i = 0; i < bc.Length; i++)
            {
                // Box i belongs to table column i and is shown only when that grid column is
                // visible, so hidden columns get no condition.
                bool bShow = DTable != null && i < DTable.Columns.Count && BaseGridView.Columns[DTable.Columns[i].ColumnName].Visible;
                bc[i].Text = string.Empty;
                bc[i].Visible = bcLabel[i].Visible = bShow;
                bcLabel[i].Text = bShow ? DTable.Columns[i].ColumnName : string.Empty;
            }
            ShowCount();
        }

        /// <summary>
        /// 列の表示順（strParam：列名の , 区切り、その順に先頭へ）
        /// </summary>
        public void DisplayIndex(string strParam)
        {
            strDisplayIndex = strParam ?? string.Empty;
            // Reorders at once only if a table is already bound; otherwise the next
            // SetDataGridView applies it.
            if (BaseGridView.DataSource != null)
                SetDataGridView(strViewKey);
        }

        // 件数をステータスバー（埋め込み時はメインのステータスバー）へ
        private void ShowCount()
        {
            if (DTable == null) return;
            string strMsg = string.Format("{0}  {1}件", System.IO.Path.GetFileName(strInportTableName), DTable.DefaultView.Count);
            // When a filter is active, shows visible and total counts, for example "a.csv  5件 /
            // 20件".
            if (DTable.DefaultView.Count != DTable.Rows.Count)
                strMsg += string.Format(" / {0}件", DTable.Rows.Count);
            toolStripStatusLabel1.Text = strMsg.Trim();
            if (BaseTSSL != null)
                BaseTSSL.Text = toolStripStatusLabel1.Text;
        }

        protected override void OnLoad(EventArgs e)
        {
            // A DTable set before the form is shown is bound here.
            if (!DesignMode && DTable != null)
                SetDataGridView();
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Column widths are saved only with an ini file and a bound grid.
            if (iniFile != null && BaseGridView.Columns.Count > 0)
                ViewHelper.dataGridView_ColumnsWidth_Save(BaseGridView, strViewKey);
            base.OnFormClosing(e);
        }

        // CTRL+F：抽出
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.F))
            {
                toolStripButton3.PerformClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 抽出：条件のある列を「含む」で絞り込む
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            if (DTable == null) return;
            var where = new List<string>();
            // Bounded by both the box count and the column count.
            for (int i = 0; i < bc.Length && i < DTable.Columns.Count; i++)
            {
                string strText = bc[i].Text.Trim();
                if (strText.Length == 0) continue;
                // LIKE の特殊文字は [ ] で囲む
                strText = Regex.Replace(strText.Replace("'", "''"), @"[\[\]\*%]", "[$0]");
                where.Add(string.Format("Convert([{0}], 'System.String') LIKE '%{1}%'", DTable.Columns[i].ColumnName.Replace("]", "\\]"), strText));
            }
            try
            {
                // With no conditions the filter is empty and all rows show; an invalid filter
                // keeps the previous one and shows the error.
                DTable.DefaultView.RowFilter = string.Join(" AND ", where);
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
            ShowCount();
        }

        private void toolStripButtonClose_Click(object sender, EventArgs e)
        {
            CloseTabPage(this);
        }

        private void InitializeComponent()
        {
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton3 = new ToolStripButton();
            this.toolStripButtonClose = new ToolStripButton();
            this.splitContainer1 = new SplitContainer();
            this.dataGridView1 = new DataGridView();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton3,
                this.toolStripButtonClose});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Image = global::SysKobo.Properties.Resources.Search;
            this.toolStripButton3.ImageTransparentColor = Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Text = "抽出";
            this.toolStripButton3.ToolTipText = "抽出（CTRL+F）";
            this.toolStripButton3.Click += new EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButtonClose
            // 
            this.toolStripButtonClose.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButtonClose.Name = "toolStripButtonClose";
            this.toolStripButtonClose.Text = CloseButtonText;
            this.toolStripButtonClose.Click += new EventHandler(this.toolStripButtonClose_Click);
            // 
            // splitContainer1（左：抽出条件、右：グリッド）
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer1.Size = new Size(800, 400);
            this.splitContainer1.SplitterDistance = 160;
            for (int i = 0; i < bc.Length; i++)
            {
                this.bcLabel[i] = new Label { AutoSize = true, Location = new Point(4, 4 + i * 42), Visible = false };
                this.bc[i] = new TextBox { Location = new Point(4, 20 + i * 42), Width = 130, Visible = false, Name = "bc" + i };
                this.splitContainer1.Panel1.Controls.Add(this.bcLabel[i]);
                this.splitContainer1.Panel1.Controls.Add(this.bc[i]);
            }
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 21;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripStatusLabel1});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // Succession03
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "Succession03";
            this.Text = "データビュー";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
