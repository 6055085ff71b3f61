using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SysKobo.Controls;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace SecondaryUse.UForm
{
    /// <summary>
    /// ビューフォーム（別ウインドウ、またはタブページ）
    /// iniファイル（form_Init）の [ViewForm] SQL の結果を orcl_okitlhr から表示する
    /// </summary>
    internal class ViewForm : formViewBase
    {
        private IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton2;
        private DataGridView dataGridView1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        public ViewForm()
        {
            InitializeComponent();
        }
        private void ViewForm_Load(object sender, EventArgs e)
        {
            // The designer also raises Load, so without this check opening the form in the
            // designer would try to reach the database.
            if (DesignMode) return;
            ViewHelper = new DataGridViewHelper(this, null, GetImageList());
            GetDataGridView();
        }
        private void SetStatus(string strMsg)
        {
            toolStripStatusLabel1.Text = strMsg;
            // The main window's status label also gets the message when one is set.
            if (BaseTSSL != null) BaseTSSL.Text = strMsg;
        }
        private void GetDataGridView()
        {
            errinfo.Clear();
            // The SQL comes from the ini section named after this form's Name. It is wrapped in a
            // one-element array because fill takes an array of statements.
            string[] wsql = { Tool.UserReplace(iniFile.GetIniString(Name, "SQL", string.Empty)) };
            // A missing key reads back as empty. Only a status message is shown and the database
            // is never opened.
            if (wsql[0] == string.Empty)
            {
                SetStatus(iniFile.iniFileName + " の [" + Name + "] SQL がありません。");
                return;
            }
            using (new CCursor(this))
            using (var wSrv = dbsvex.SetDataServer(this, "orcl_okitlhr"))
            {
                // The error check runs both after connecting and after fill. On failure the grid
                // keeps its previous contents.
                if (IsDBError(this, wSrv)) return;
                var ds = wSrv.fill(wsql);
                if (IsDBError(this, wSrv)) return;
                // Only the first result table is shown.
                ViewHelper.SetDataGridView(dataGridView1, ds.Tables[0], Name, true);
                SetStatus(string.Format("{0}  {1} 件", Text, ds.Tables[0].Rows.Count));
            }
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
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
            this.toolStripButton2 = new ToolStripButton();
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
                this.toolStripButton2});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(640, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStripButton2.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Text = CloseButtonText;
            this.toolStripButton2.Click += new EventHandler(this.toolStripButton2_Click);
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
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // ViewForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(640, 440);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ViewForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.ViewForm_Load);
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
