/*
 * Hosts two Form08 instances, each inside one tab page of a maintenance view. The user tab's form
 * gets false and the terminal tab's form gets true, and both are created when the view loads. The
 * close button removes this view's tab page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SysKobo.Forms;
using SecondaryUse.UForm;

namespace SecondaryUse.UControl
{
    /// <summary>
    /// マスタ保守（利用者・利用端末の一覧を Form08 で、登録・変更を Form09 で行う）
    /// </summary>
    public class UserControl01 : formViewBase
    {
        private IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;

        public UserControl01()
        {
            InitializeComponent();
        }
        private void UserControl01_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            // The forms are created after the designer check, so none is built in the designer.
            AddForm08(tabPage1, false);
            AddForm08(tabPage2, true);
        }
        /// <summary>
        /// タブページに Form08（false: 利用者、true: 利用端末）を入れる
        /// </summary>
        private void AddForm08(TabPage page, bool bTerm)
        {
            var f = new Form08(bTerm);
            f.form_Init(iniFile.iniFileName);
            f.SetOwner(thisOwnerForms, tabCon);
            f.FormBorderStyle = FormBorderStyle.None;
            // A Form can be added to another control's Controls only when TopLevel is false;
            // borderless and docked, it fills the page.
            f.TopLevel = false;
            f.Dock = DockStyle.Fill;
            f.HideStatusBar(false, true, f.CloseButtonText);
            page.Controls.Add(f);
            f.Show();
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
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
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.toolStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton1});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(861, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStripButton1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Text = CloseButtonText;
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 25);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(861, 475);
            this.tabControl1.TabIndex = 1;
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "利用者";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "利用端末";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // UserControl01
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(861, 500);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "UserControl01";
            this.Text = "マスタ保守";
            this.Load += new EventHandler(this.UserControl01_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
