/*
 * A maintenance view for the DBB_SQL table in wBrowser. The upper grid lists every row, and the
 * selected row is loaded into the edit fields. Toolbar buttons create a new number, save by update
 * or insert, mark a row deleted, or run the edited SQL against wTarget and show the result in the
 * lower-right grid. Both websqlcmd fields must be set before the view loads, because Load queries
 * wBrowser at once. Every database call is followed by IsDBError, and the handler returns when it
 * reports an error.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SysKobo.Controls;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace SecondaryUse.UForm
{
    /// <summary>
    /// アプリケーションSQLメンテナンス
    /// wBrowser の DBB_SQL（SQL番号・グループ・タイトル・SQL・非表示列・削除）を編集し、SQLを wTarget で試す
    /// </summary>
    internal class SQLEdit : formViewBase
    {
        /// <summary>DBB_SQL のデータベース</summary>
        public websqlcmd wBrowser;
        /// <summary>SQLを実行するデータベース</summary>
        public websqlcmd wTarget;

        private IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton6;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private DataGridView dataGridView1;
        private DataGridView dataGridView2;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox textBox1;
        private TextBox textBox2;
        private TextBox textBox3;
        private TextBox textBox4;
        private TextBox textBox5;
        private CheckBox checkBox1;
        private ErrorProvider errorProvider1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        public SQLEdit()
        {
            InitializeComponent();
        }
        private void SQLEdit_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            // ViewHelper must exist before GetSQLList, which binds the grid through it and reads
            // the selected SQL_NO with it.
            ViewHelper = new DataGridViewHelper(this, null, GetImageList());
            Control_Event_Init(textBox1);
            Control_Event_Init(textBox2);
            Control_Event_Init(textBox3);
            Control_Event_Init(textBox4);
            GetSQLList(string.Empty);
        }
        private void SetStatus(string strMsg)
        {
            toolStripStatusLabel1.Text = strMsg;
            // The message also goes to BaseTSSL when one is set.
            if (BaseTSSL != null) BaseTSSL.Text = strMsg;
        }
        private static string SqlText(string s)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal: it's
            // becomes it''s.
            return s.Replace("'", "''");
        }
        /// <summary>
        /// SQLの一覧（strSqlNo の行を選ぶ）
        /// </summary>
        private void GetSQLList(string strSqlNo)
        {
            errinfo.Clear();
            string[] wsql = { " select SQL_NO, SQL_GROUP, SQL_TITLE, SQL_DEL from DBB_SQL order by SQL_NO " };
            using (new CCursor(this))
            {
                var ds = wBrowser.fill(wsql);
                if (IsDBError(this, wBrowser)) return;
                // The handler is detached while the grid is rebound so that rebinding does not run
                // a row query for each selection it passes through.
                dataGridView1.SelectionChanged -= dataGridView1_SelectionChanged;
                ViewHelper.SetDataGridView(dataGridView1, ds.Tables[0], Name, true);
                dataGridView1.SelectionChanged += dataGridView1_SelectionChanged;
                // A row whose SQL_NO text equals strSqlNo becomes current; with an empty strSqlNo
                // nothing matches and the selection stays where binding left it.
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (row.Cells["SQL_NO"].Value.ToString() == strSqlNo)
                        dataGridView1.CurrentCell = row.Cells["SQL_TITLE"];
                }
                SetStatus(string.Format("DBB_SQL  {0} 件", ds.Tables[0].Rows.Count));
            }
            // Called directly so the edit fields follow the current row after each reload, also
            // when no row matched.
            dataGridView1_SelectionChanged(dataGridView1, EventArgs.Empty);
        }
        /// <summary>
        /// 選択行のSQLを表示する
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            errorProvider1.Clear();
            string strSqlNo = ViewHelper.dataGridToColumnData(dataGridView1, "SQL_NO");
            // With no current row the edit fields keep what they showed.
            if (strSqlNo == string.Empty) return;
            // The list query leaves out SQL_HIDE and SQL_TEXT, so the full row is fetched again by
            // number; the number goes through Tool.atoi before it enters the SQL.
            var ds = wBrowser.fill(new[] { " select * from DBB_SQL where SQL_NO = " + Tool.atoi(strSqlNo).ToString() });
            if (IsDBError(this, wBrowser) || ds.Tables[0].Rows.Count < 1) return;
            DataRow row = ds.Tables[0].Rows[0];
            textBox1.Text = row["SQL_NO"].ToString();
            textBox2.Text = row["SQL_GROUP"].ToString();
            textBox3.Text = row["SQL_TITLE"].ToString();
            textBox4.Text = row["SQL_HIDE"].ToString();
            textBox5.Text = row["SQL_TEXT"].ToString();
            checkBox1.Checked = Tool.atoi(row["SQL_DEL"].ToString()) > 0;
        }
        // 新規（次のSQL番号）
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            errorProvider1.Clear();
            // coalesce makes the first number 1 on an empty table, and a largest SQL_NO of 12
            // gives 13. Nothing is written until Save.
            string strNo = wBrowser.ExecuteScalar(" select coalesce(max(SQL_NO), 0) + 1 from DBB_SQL ");
            if (IsDBError(this, wBrowser)) return;
            textBox1.Text = strNo;
            textBox2.Text = "0";
            textBox3.Text = textBox4.Text = textBox5.Text = string.Empty;
            checkBox1.Checked = false;
            textBox3.Focus();
        }
        // 保存（SQL番号が有れば更新、無ければ追加）
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            errorProvider1.Clear();
            // Number, title and SQL are required; GetError stops the save when any of them was
            // flagged.
            errinfo.SetError(errorProvider1, textBox1);
            errinfo.SetError(errorProvider1, textBox3);
            errinfo.SetError(errorProvider1, textBox5);
            if (errinfo.GetError(errorProvider1)) return;

            string strNo = Tool.atoi(textBox1.Text).ToString();
            // This count picks the statement: an existing number is updated in place, and any
            // other number is inserted.
            string strCount = wBrowser.ExecuteScalar(" select count(*) from DBB_SQL where SQL_NO = " + strNo);
            if (IsDBError(this, wBrowser)) return;
            string[] wsql = new string[1];
            if (Tool.atoi(strCount) > 0)
            {
                wsql[0] = "update DBB_SQL set ";
                wsql[0] += " SQL_GROUP = " + Tool.atoi(textBox2.Text).ToString() + ",";
                wsql[0] += " SQL_TITLE = '" + SqlText(textBox3.Text) + "',";
                wsql[0] += " SQL_HIDE = '" + SqlText(textBox4.Text) + "',";
                wsql[0] += " SQL_TEXT = '" + SqlText(textBox5.Text) + "',";
                wsql[0] += " SQL_DEL = " + (checkBox1.Checked ? 1 : 0);
                wsql[0] += " where SQL_NO = " + strNo;
            }
            else
            {
                wsql[0] = "insert into DBB_SQL ( SQL_NO, SQL_GROUP, SQL_TITLE, SQL_HIDE, SQL_TEXT, SQL_DEL ) values ( ";
                wsql[0] += strNo + ",";
                wsql[0] += Tool.atoi(textBox2.Text).ToString() + ",";
                wsql[0] += "'" + SqlText(textBox3.Text) + "',";
                wsql[0] += "'" + SqlText(textBox4.Text) + "',";
                wsql[0] += "'" + SqlText(textBox5.Text) + "',";
                wsql[0] += (checkBox1.Checked ? 1 : 0) + " )";
            }
            wBrowser.CRLFExecuteNonQuery(wsql);
            if (IsDBError(this, wBrowser)) return;
            // Reloading with strNo selects the saved row again.
            GetSQLList(strNo);
        }
        // 削除（SQL_DEL = 1）
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            string strSqlNo = ViewHelper.dataGridToColumnData(dataGridView1, "SQL_NO");
            if (strSqlNo == string.Empty) return;
            if (MessageYesNo("削除します。よろしいですか？") != DialogResult.Yes) return;
            // Rows are only flagged. The list query does not filter on SQL_DEL, so the row stays
            // listed and selected after the reload.
            wBrowser.ExecuteNonQuery(new[] { " update DBB_SQL set SQL_DEL = 1 where SQL_NO = " + Tool.atoi(strSqlNo).ToString() });
            if (IsDBError(this, wBrowser)) return;
            GetSQLList(strSqlNo);
        }
        // 実行（wTarget で結果を表示）
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            if (textBox5.Text.Trim() == string.Empty) return;
            using (new CCursor(this))
            {
                // The SQL runs against wTarget, not wBrowser, after Tool.UserReplace on the text;
                // a blank SQL box does nothing.
                var ds = wTarget.fill(new[] { Tool.UserReplace(textBox5.Text) });
                if (IsDBError(this, wTarget)) return;
                dataGridView2.DataSource = ds.Tables[0];
                // The status shows the title field and the result's row count, here and on the
                // host's label through SetStatus.
                SetStatus(string.Format("{0}  {1} 件", textBox3.Text, ds.Tables[0].Rows.Count));
            }
        }
        private void toolStripButton6_Click(object sender, EventArgs e)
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
            this.components = new Container();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripButton3 = new ToolStripButton();
            this.toolStripButton4 = new ToolStripButton();
            this.toolStripButton6 = new ToolStripButton();
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.dataGridView1 = new DataGridView();
            this.dataGridView2 = new DataGridView();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.textBox3 = new TextBox();
            this.textBox4 = new TextBox();
            this.textBox5 = new TextBox();
            this.checkBox1 = new CheckBox();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.dataGridView2)).BeginInit();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton1,
                this.toolStripButton2,
                this.toolStripButton3,
                this.toolStripButton4,
                this.toolStripButton6});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(800, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Text = "新規";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Text = "保存";
            this.toolStripButton2.Click += new EventHandler(this.toolStripButton2_Click);
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Text = "削除";
            this.toolStripButton3.Click += new EventHandler(this.toolStripButton3_Click);
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Text = "実行";
            this.toolStripButton4.ToolTipText = "SQLを実行して結果を表示";
            this.toolStripButton4.Click += new EventHandler(this.toolStripButton4_Click);
            this.toolStripButton6.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Text = CloseButtonText;
            this.toolStripButton6.Click += new EventHandler(this.toolStripButton6_Click);
            // 
            // splitContainer1（上: 一覧、下: 編集と実行結果）
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new Size(800, 513);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 1;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.TabIndex = 0;
            // 
            // splitContainer2（左: 編集、右: 実行結果）
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.textBox5);
            this.splitContainer2.Panel1.Controls.Add(this.checkBox1);
            this.splitContainer2.Panel1.Controls.Add(this.textBox4);
            this.splitContainer2.Panel1.Controls.Add(this.label4);
            this.splitContainer2.Panel1.Controls.Add(this.textBox3);
            this.splitContainer2.Panel1.Controls.Add(this.label3);
            this.splitContainer2.Panel1.Controls.Add(this.textBox2);
            this.splitContainer2.Panel1.Controls.Add(this.label2);
            this.splitContainer2.Panel1.Controls.Add(this.textBox1);
            this.splitContainer2.Panel1.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.dataGridView2);
            this.splitContainer2.Size = new Size(800, 309);
            this.splitContainer2.SplitterDistance = 460;
            this.splitContainer2.TabIndex = 0;
            // 
            // label1..label4, textBox1..textBox4
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 10);
            this.label1.Name = "label1";
            this.label1.Text = "SQL番号";
            this.textBox1.BorderStyle = BorderStyle.FixedSingle;
            this.textBox1.ImeMode = ImeMode.Off;
            this.textBox1.Location = new Point(70, 7);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(60, 19);
            this.textBox1.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(145, 10);
            this.label2.Name = "label2";
            this.label2.Text = "グループ";
            this.textBox2.BorderStyle = BorderStyle.FixedSingle;
            this.textBox2.ImeMode = ImeMode.Off;
            this.textBox2.Location = new Point(200, 7);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(60, 19);
            this.textBox2.TabIndex = 2;
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(280, 9);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "削除";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 35);
            this.label3.Name = "label3";
            this.label3.Text = "タイトル";
            this.textBox3.BorderStyle = BorderStyle.FixedSingle;
            this.textBox3.ImeMode = ImeMode.On;
            this.textBox3.Location = new Point(70, 32);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new Size(380, 19);
            this.textBox3.TabIndex = 4;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(8, 60);
            this.label4.Name = "label4";
            this.label4.Text = "非表示列";
            this.textBox4.BorderStyle = BorderStyle.FixedSingle;
            this.textBox4.ImeMode = ImeMode.Off;
            this.textBox4.Location = new Point(70, 57);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new Size(380, 19);
            this.textBox4.TabIndex = 5;
            // 
            // textBox5（SQL）
            // 
            this.textBox5.AcceptsReturn = true;
            this.textBox5.AcceptsTab = true;
            this.textBox5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox5.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.textBox5.ImeMode = ImeMode.Off;
            this.textBox5.Location = new Point(8, 84);
            this.textBox5.Multiline = true;
            this.textBox5.Name = "textBox5";
            this.textBox5.ScrollBars = ScrollBars.Both;
            this.textBox5.Size = new Size(444, 218);
            this.textBox5.TabIndex = 6;
            this.textBox5.WordWrap = false;
            // 
            // dataGridView2（実行結果）
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Dock = DockStyle.Fill;
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.RowTemplate.Height = 21;
            this.dataGridView2.TabIndex = 0;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripStatusLabel1});
            this.statusStrip1.Location = new Point(0, 538);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(800, 22);
            this.statusStrip1.TabIndex = 2;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // SQLEdit
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 560);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SQLEdit";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "アプリケーションSQLメンテナンス";
            this.Load += new EventHandler(this.SQLEdit_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.dataGridView2)).EndInit();
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
