using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysKobo.Controls;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace UseDBAccess.UForm
{
    /// <summary>
    /// イベントログの表示（ログを選んで、新しい順にエントリを一覧する）
    /// </summary>
    public class EventLogForm : formViewBase
    {
        private IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripButton toolStripButton2;
        private DataGridView dataGridView1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        public EventLogForm()
        {
            InitializeComponent();
        }
        private void EventLogForm_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            ViewHelper = new DataGridViewHelper(this, null, GetImageList());
            try
            {
                // Logs listed before an exception stay in the combo box.
                foreach (EventLog log in EventLog.GetEventLogs())
                    toolStripComboBox1.Items.Add(log.Log);
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
            // With no logs nothing is selected, so GetEntries never runs.
            if (toolStripComboBox1.Items.Count < 1)
            {
                SetStatus("イベントログがありません。");
                return;
            }
            // Opens the Application log when it exists, otherwise the first log.
            int idx = toolStripComboBox1.Items.IndexOf("Application");
            // Moving the selection off -1 raises SelectedIndexChanged, which loads the entries.
            toolStripComboBox1.SelectedIndex = idx < 0 ? 0 : idx;
        }
        private void SetStatus(string strMsg)
        {
            toolStripStatusLabel1.Text = strMsg;
            if (BaseTSSL != null) BaseTSSL.Text = strMsg;
        }
        /// <summary>
        /// 選択したログのエントリ（新しい順）
        /// </summary>
        private void GetEntries()
        {
            errinfo.Clear();
            var dt = new DataTable(Name);
            dt.Columns.Add("種類");
            // Typed as DateTime so the grid sorts by time rather than as text.
            dt.Columns.Add("日付と時刻", typeof(DateTime));
            dt.Columns.Add("ソース");
            // InstanceId is a long, so the column is too.
            dt.Columns.Add("イベントID", typeof(long));
            dt.Columns.Add("メッセージ");
            try
            {
                using (new CCursor(this))
                using (var log = new EventLog(toolStripComboBox1.Text))
                {
                    // Sorting newest first reads every entry of the log before anything is shown.
                    foreach (EventLogEntry en in log.Entries.Cast<EventLogEntry>().OrderByDescending(x => x.TimeGenerated))
                        dt.Rows.Add(en.EntryType.ToString(), en.TimeGenerated, en.Source, en.InstanceId, en.Message);
                }
                // Binding happens only on success; after an exception the grid keeps the previous
                // log's rows.
                ViewHelper.SetDataGridView(dataGridView1, dt, Name, true);
                SetStatus(string.Format("{0}  {1} 件", toolStripComboBox1.Text, dt.Rows.Count));
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
            }
        }
        private void toolStripComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetEntries();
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
            this.toolStripComboBox1 = new ToolStripComboBox();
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
                this.toolStripComboBox1,
                this.toolStripButton2});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(640, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new Size(160, 25);
            this.toolStripComboBox1.SelectedIndexChanged += new EventHandler(this.toolStripComboBox1_SelectedIndexChanged);
            // 
            // toolStripButton2
            // 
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
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // EventLogForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(640, 440);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "EventLogForm";
            this.Text = "イベントログ";
            this.Load += new EventHandler(this.EventLogForm_Load);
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
