/*
 * Builds the main menu from the action data set in Sta. On a click, the action row and a copy of
 * the current tab's grid data go to DllMethod.CallMethod, and the returned TabPage is added to the
 * tab control. ShowInForm also embeds an external process's main window in a new tab and closes
 * that tab when the process exits. Load sets SqlDirectory, the title, the status text and the
 * menu.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using SysKobo;
using SysKobo.Controls.DataGridMenu;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;
using UseDBAccess;

namespace SecondaryUse
{
    /// <summary>
    /// メイン画面：DBB_ACTION のメニュー（Sta.ActionSet）から MainTabApp 等のメソッドを呼び、返ったタブページを表示する
    /// </summary>
    public class MainForm : formBase
    {
        /// <summary>ローカルファイルSQLのフォルダ</summary>
        public string SqlDirectory = string.Empty;

        private MenuStrip menuStrip1;
        private TabControl tabControl1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;
            // form_Init gets the user ini file before iniFile is read on the next line;
            // SqlDirectory is the personal folder joined with PublicSQL/Path, or with LocalSQL
            // when that key is absent.
            form_Init(Tool.GetIniFile(Sta.strIniUser));
            SqlDirectory = Path.Combine(Tool.GetPersonalPath(), iniFile.GetIniString("PublicSQL", "Path", "LocalSQL"));
            Text = Tool.IsString(Sta.strWinTitle, Tool.AppName);
            toolStripStatusLabel1.Text = string.Format("{0} {1}  {2}", Public.ps_user_id, Public.ps_user_name, Sta.m_GroupName);
            tabControl1.ImageList = GetImageList();
            SetMenu();
        }

        /// <summary>
        /// メニュー：グループ（mindex, gtitle）毎に、利用者の許可フラグで許されたアクション（vidx順）
        /// </summary>
        private void SetMenu()
        {
            // Groups come from table 1 and actions from table 0, matched on mindex as text. An
            // action is shown only when Sta.IsActionEnable accepts it, and items keep table row
            // order. A group with no permitted action is not added. With fewer than two tables the
            // menu stays empty.
            menuStrip1.Items.Clear();
            if (Sta.ActionSet == null || Sta.ActionSet.Tables.Count < 2)
                return;
            foreach (DataRow drg in Sta.ActionSet.Tables[1].Rows)
            {
                var group = new ToolStripMenuItem(drg["gtitle"].ToString());
                foreach (DataRow dr in Sta.ActionSet.Tables[0].Rows)
                {
                    if (dr["mindex"].ToString() != drg["mindex"].ToString() || !Sta.IsActionEnable(dr))
                        continue;
                    var item = new ToolStripMenuItem(dr["title"].ToString()) { Tag = dr };
                    item.Click += MenuItem_Click;
                    group.DropDownItems.Add(item);
                }
                if (group.DropDownItems.Count > 0)
                    menuStrip1.Items.Add(group);
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            var dr = (DataRow)((ToolStripItem)sender).Tag;
            using (new CCursor(this))
            {
                var mp = new MenuParam(this, tabControl1, null, dr["title"].ToString(), dr["pparam"].ToString(), dr["options"].ToString(),
                                       toolStripStatusLabel1, Tool.atoi(dr["inform"].ToString()), false);
                mp.nImageNo = Tool.atoi(dr["imageno"].ToString());
                mp.MenuLevel = Sta.MenuLevel;
                // 選択中のタブの一覧（DataGridMenu のデータ）
                mp.dgv = GridOf(tabControl1.SelectedTab);
                // DefaultView.ToTable copies the rows as the view shows them, with its sort and
                // filter, so the called method gets a snapshot separate from the grid's table.
                var dt = mp.dgv == null ? null : mp.dgv.DataSource as DataTable;
                if (dt != null)
                {
                    mp.dSet = new DataSet();
                    mp.dSet.Tables.Add(dt.DefaultView.ToTable());
                }
                // The as cast yields null when the method returns anything but a TabPage.
                Sta.MainFormTabAdd(DllMethod.CallMethod(this, dr, mp) as TabPage, tabControl1);
            }
        }

        private static DataGridView GridOf(Control c)
        {
            // Depth-first search in Controls order; the result is the first DataGridView found, or
            // null for a null control or when there is none.
            if (c == null || c is DataGridView)
                return c as DataGridView;
            foreach (Control child in c.Controls)
            {
                var dgv = GridOf(child);
                if (dgv != null)
                    return dgv;
            }
            return null;
        }

        /// <summary>
        /// 外部プロセスのウインドウをタブページに入れる（ウインドウがなければ false）
        /// </summary>
        public bool ShowInForm(string title, string tooltip, Process p)
        {
            // Refresh drops the cached process data so MainWindowHandle is read again; a process
            // with no main window yet gives false.
            p.Refresh();
            IntPtr hWnd = p.MainWindowHandle;
            if (hWnd == IntPtr.Zero || !Win32Api.IsWindow(hWnd))
                return false;
            var page = new TabPage(title) { ToolTipText = tooltip };
            var panel = new Panel { Dock = DockStyle.Fill };
            page.Controls.Add(panel);
            Sta.MainFormTabAdd(page, tabControl1);
            Win32Api.SetParent(hWnd, panel.Handle);
            Win32Api.SetWindowLong(hWnd, Win32Api.GWL_STYLE, 0x10010000u);
            Win32Api.MoveWindow(hWnd, 0, 0, panel.Width, panel.Height, 1);
            panel.Resize += (s, e) => Win32Api.MoveWindow(hWnd, 0, 0, panel.Width, panel.Height, 1);
            // プロセスが終わればタブを閉じる
            p.EnableRaisingEvents = true;
            // Exited is raised on a thread-pool thread, so the dispose is posted to the UI thread;
            // disposing the page removes it from the tab control.
            p.Exited += (s, e) => BeginInvoke((Action)page.Dispose);
            return true;
        }

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(784, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 24);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.ShowToolTips = true;
            this.tabControl1.Size = new System.Drawing.Size(784, 515);
            this.tabControl1.TabIndex = 1;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 539);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(784, 22);
            this.statusStrip1.TabIndex = 2;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SecondaryUse";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
