/*
 * Dialog that lists SQL groups with their terminal, user and undeleted SQL counts, and lets the
 * user pick one. On load it queries the groups the current user may see, fills the grid and moves
 * the cursor to the group named in Sta.sqlGroupName. Choosing a row, by button or double-click,
 * writes its number and name back into Sta and closes with OK. The close button returns Cancel.
 * Column widths are saved on every close.
 */
using SysKobo;
using SysKobo.Controls;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysKobo.Stdlib;
using UseDBAccess;

namespace SecondaryUse.UForm
{
    internal class Form15 : formViewBase
    {
        private IContainer components = null;
        private DataGridView dataGridView1;
        private StatusStrip statusStrip1;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;

        public Form15()
        {
            InitializeComponent();
        }

        private void TERM_SET_Load()
        {
            // Clears earlier errors so the IsDBError checks below only see errors from this load.
            errinfo.Clear();
            string[] SQLcmd = new string[2];
            SQLcmd[0] = "select g.SQL_GROUP_NAME \"グループ名称\", g.sql_group \"グループNO\", ";
            SQLcmd[0] += "t.cc \"端末数\", u.cc \"User数\", c.cc \"SQL数\", g.SQL_GROUP_INFO 備考 from DBB_GROUP g ";
            SQLcmd[0] += "left join ( ";
            // Each derived table counts rows per group; only SQL rows with sql_del = 0 are
            // counted, so deleted SQL does not add to the count.
            SQLcmd[0] += "select sql_group, count(sql_group) cc from dbb_sql where sql_del = 0 group by sql_group ";
            SQLcmd[0] += ") c on c.sql_group = g.sql_group ";
            SQLcmd[0] += "left join ( ";
            SQLcmd[0] += "select sql_group, count(sql_group) cc from dbb_term group by sql_group ";
            SQLcmd[0] += ") t on t.sql_group = g.sql_group ";
            SQLcmd[0] += "left join ( ";
            SQLcmd[0] += "select sql_group, count(sql_group) cc from dbb_user group by sql_group ";
            SQLcmd[0] += ") u on u.sql_group = g.sql_group ";
            // A group is listed when its admin level is at or below the user's, or when it is the
            // user's own group; for example nAdmin 2 and m_ugroup 5 give "admin <= 2 OR
            // g.sql_group = 5".
            SQLcmd[0] += " where ( admin <= " + Sta.nAdmin.ToString() + " OR g.sql_group = " + Sta.m_ugroup.ToString() + " ) ";
            // Groups with no undeleted SQL get a null count from the left join, and this test
            // drops them as well.
            SQLcmd[0] += " and c.cc > 0 ";
            SQLcmd[0] += " order by g.sql_group ";
            websqlcmd websql = dbsvex.SetDataServer(this, "orcl_okitlhr", "");
            // A connection failure leaves the grid empty and the form open.
            if (IsDBError(this, websql, ""))
                return;
            try
            {
                System.Data.DataSet ds = websql.fill(SQLcmd);
                if (IsDBError(this, websql, ""))
                    return;
                // The quoted aliases become the column names, which the code below reads back as
                // グループ名称 and グループNO.
                ViewHelper.SetDataGridView(this.dataGridView1, ds.Tables[0], this.Name, true);
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
        }

        private void Form15_Load(object sender, EventArgs e)
        {
            if (this.DesignMode) return;
            this.ViewHelper = new DataGridViewHelper(this, null, this.GetImageList());
            ViewHelper.dataGridView_SetContextMenuStrip(dataGridView1);
            ViewHelper.dataGridView_RowPost(dataGridView1);
            TERM_SET_Load();
            DataGridViewRow row = null;
            try
            {
                // First throws when no row matches, and Value.Equals throws on an empty cell; both
                // cases are caught below, so the grid keeps its default selection.
                row = dataGridView1.Rows.Cast<DataGridViewRow>().First( x => x.Cells["グループ名称"].Value.Equals(Sta.sqlGroupName));
                if (row == null)
                    return;
                dataGridView1.CurrentCell = row.Cells["グループ名称"];
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        private void dataGridView1_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row acts exactly like the select button.
            toolStripButton1.PerformClick();
        }

        private void Form15_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including Cancel and the window's close box.
            ViewHelper.dataGridView_ColumnsWidth_Save(dataGridView1, this.Name);
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            string strGroupNo = ViewHelper.dataGridToColumnData(dataGridView1, "グループNO");
            string strGroupName = ViewHelper.dataGridToColumnData(dataGridView1, "グループ名称");
            // With no current row both values are empty, and the dialog stays open.
            if (strGroupNo == string.Empty && strGroupName == string.Empty)
                return;
            // The number cell is converted with Tool.atoi before it goes into Sta.utgroup.
            Sta.utgroup = Tool.atoi(strGroupNo);
            Sta.sqlGroupName = strGroupName;
            this.DialogResult = DialogResult.OK;
            this.Close();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form15));
            this.dataGridView1 = new DataGridView();
            this.statusStrip1 = new StatusStrip();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripButton2 = new ToolStripButton();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(0, 31);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(371, 362);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.DoubleClick += new EventHandler(this.dataGridView1_DoubleClick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new Point(0, 393);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(371, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton1,
                this.toolStripButton2});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(371, 31);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.BackgroundImageLayout = ImageLayout.None;
            this.toolStripButton1.Image = global::SecondaryUse.Properties.Resources.Loading;
            this.toolStripButton1.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new Size(59, 28);
            this.toolStripButton1.Text = "選択";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton2.Image = global::SecondaryUse.Properties.Resources.Exit;
            this.toolStripButton2.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButton2.ImageTransparentColor = Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new Size(65, 28);
            this.toolStripButton2.Text = "閉じる";
            this.toolStripButton2.Click += new EventHandler(this.toolStripButton2_Click);
            // 
            // Form15
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(371, 415);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form15";
            this.Text = "参照グループ選択";
            this.FormClosing += new FormClosingEventHandler(this.Form15_FormClosing);
            this.Load += new EventHandler(this.Form15_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
