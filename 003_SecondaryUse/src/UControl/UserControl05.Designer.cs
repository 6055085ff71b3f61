namespace SecondaryUse.UControl
{
    partial class UserControl05
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 常に手前に表示するToolStripMenuItem;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.ToolStripMenuItem 初期表示画面の変更ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem タブの名前変更ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tOPを表示ToolStripMenuItem;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem タブメニューの非表示ToolStripMenuItem;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.tOPを表示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.常に手前に表示するToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.初期表示画面の変更ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.タブの名前変更ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.タブメニューの非表示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add( this.tabControl1 );
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Click += new System.EventHandler( this.splitContainer1_Panel2_Click );
            this.splitContainer1.Size = new System.Drawing.Size( 883, 668 );
            this.splitContainer1.SplitterDistance = 290;
            this.splitContainer1.TabIndex = 113;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControl1.Controls.Add( this.tabPage1 );
            this.tabControl1.Controls.Add( this.tabPage2 );
            this.tabControl1.Controls.Add( this.tabPage3 );
            this.tabControl1.Controls.Add( this.tabPage4 );
            this.tabControl1.Controls.Add( this.tabPage5 );
            this.tabControl1.Controls.Add( this.tabPage6 );
            this.tabControl1.Controls.Add( this.tabPage7 );
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Font = new System.Drawing.Font( "MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)) );
            this.tabControl1.HotTrack = true;
            this.tabControl1.ItemSize = new System.Drawing.Size( 50, 42 );
            this.tabControl1.Location = new System.Drawing.Point( 0, 0 );
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size( 290, 668 );
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler( this.tabControl1_SelectedIndexChanged );
            // 
            // tabPage1
            // 
            this.tabPage1.AutoScroll = true;
            this.tabPage1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage1.Location = new System.Drawing.Point( 46, 4 );
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage1.Size = new System.Drawing.Size( 240, 660 );
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Menu1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.AutoScroll = true;
            this.tabPage2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage2.Location = new System.Drawing.Point( 46, 4 );
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage2.Size = new System.Drawing.Size( 240, 660 );
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Menu2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.AutoScroll = true;
            this.tabPage3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage3.Location = new System.Drawing.Point( 46, 4 );
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage3.Size = new System.Drawing.Size( 240, 660 );
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Menu3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.AutoScroll = true;
            this.tabPage4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage4.Location = new System.Drawing.Point( 46, 4 );
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage4.Size = new System.Drawing.Size( 240, 660 );
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Menu4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // tabPage5
            // 
            this.tabPage5.AutoScroll = true;
            this.tabPage5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage5.Location = new System.Drawing.Point( 46, 4 );
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage5.Size = new System.Drawing.Size( 240, 660 );
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Menu5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // tabPage6
            // 
            this.tabPage6.AutoScroll = true;
            this.tabPage6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage6.Location = new System.Drawing.Point( 46, 4 );
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage6.Size = new System.Drawing.Size( 240, 660 );
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Menu6";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // tabPage7
            // 
            this.tabPage7.AutoScroll = true;
            this.tabPage7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage7.Location = new System.Drawing.Point( 46, 4 );
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage7.Size = new System.Drawing.Size( 240, 660 );
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "Menu7";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.tOPを表示ToolStripMenuItem,
            this.常に手前に表示するToolStripMenuItem,
            this.初期表示画面の変更ToolStripMenuItem,
            this.タブの名前変更ToolStripMenuItem,
            this.toolStripSeparator1,
            this.タブメニューの非表示ToolStripMenuItem} );
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size( 181, 120 );
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler( this.contextMenuStrip1_Opening );
            // 
            // tOPを表示ToolStripMenuItem
            // 
            this.tOPを表示ToolStripMenuItem.Name = "tOPを表示ToolStripMenuItem";
            this.tOPを表示ToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
            this.tOPを表示ToolStripMenuItem.Text = "TOPを表示";
            this.tOPを表示ToolStripMenuItem.Click += new System.EventHandler( this.tOPを表示ToolStripMenuItem_Click );
            // 
            // 常に手前に表示するToolStripMenuItem
            // 
            this.常に手前に表示するToolStripMenuItem.Name = "常に手前に表示するToolStripMenuItem";
            this.常に手前に表示するToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
            this.常に手前に表示するToolStripMenuItem.Text = "常に手前に表示する";
            this.常に手前に表示するToolStripMenuItem.Click += new System.EventHandler( this.常に手前に表示するToolStripMenuItem_Click );
            // 
            // 初期表示画面の変更ToolStripMenuItem
            // 
            this.初期表示画面の変更ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Picture;
            this.初期表示画面の変更ToolStripMenuItem.Name = "初期表示画面の変更ToolStripMenuItem";
            this.初期表示画面の変更ToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
            this.初期表示画面の変更ToolStripMenuItem.Text = "初期表示画面の変更";
            this.初期表示画面の変更ToolStripMenuItem.Click += new System.EventHandler( this.初期表示画面の変更ToolStripMenuItem_Click );
            // 
            // タブの名前変更ToolStripMenuItem
            // 
            this.タブの名前変更ToolStripMenuItem.Name = "タブの名前変更ToolStripMenuItem";
            this.タブの名前変更ToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
            this.タブの名前変更ToolStripMenuItem.Text = "タブの名前変更";
            this.タブの名前変更ToolStripMenuItem.Click += new System.EventHandler( this.タブの名前変更ToolStripMenuItem_Click );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 177, 6 );
            // 
            // タブメニューの非表示ToolStripMenuItem
            // 
            this.タブメニューの非表示ToolStripMenuItem.Name = "タブメニューの非表示ToolStripMenuItem";
            this.タブメニューの非表示ToolStripMenuItem.Size = new System.Drawing.Size( 180, 22 );
            this.タブメニューの非表示ToolStripMenuItem.Text = "タブメニューの非表示";
            this.タブメニューの非表示ToolStripMenuItem.Click += new System.EventHandler( this.タブメニューの非表示ToolStripMenuItem_Click );
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ShowAlways = true;
            // 
            // UserControl05
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 883, 668 );
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add( this.splitContainer1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UserControl05";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.UserControl05_FormClosed );
            this.Load += new System.EventHandler( this.UserControl5_Load );
            this.splitContainer1.Panel1.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout( false );
            this.tabControl1.ResumeLayout( false );
            this.contextMenuStrip1.ResumeLayout( false );
            this.ResumeLayout( false );
        }
    }
}
