/*
 * Adds a folder-selection button to the inherited toolStrip1 and fills the inherited grid from the
 * chosen folder. On click, a folder dialog opens, DTable gets the result of GetViewVersionAll or
 * GetViewVersion depending on bAll, and SetDataGridView redraws the grid. A wait form is shown
 * around the whole step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SecondaryUse.UForm
{
    public partial class VersionList : UseDBAccess.USuccession.Succession03
    {
        private ToolStripButton toolStripButtonO1;
        private ToolStripSeparator toolStripSeparatorO1;

        /// <summary>
        /// Picks which query the button runs, so set it before the click; the default false uses
        /// GetViewVersion.
        /// </summary>
        public bool bAll = false;

        public VersionList()
        {
            InitializeComponent();
            // At design time the constructor returns here, so the button and separator are never
            // added.
            if (this.DesignMode) return;
            this.toolStripButtonO1 = new ToolStripButton();
            this.toolStripSeparatorO1 = new ToolStripSeparator();
            //
            // toolStripButtonO1
            // 
            this.toolStripButtonO1.Alignment = ToolStripItemAlignment.Left;
            this.toolStripButtonO1.Image = global::SysKobo.Properties.Resources.Search;
            this.toolStripButtonO1.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonO1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonO1.Name = "toolStripButtonO1";
            this.toolStripButtonO1.Size = new System.Drawing.Size(72, 36);
            this.toolStripButtonO1.Text = "フォルダ選択";
            this.toolStripButtonO1.Click += new System.EventHandler(this.toolStripButton01_Click);
            // 
            // toolStripSeparatorO1
            // 
            this.toolStripSeparatorO1.Alignment = ToolStripItemAlignment.Left;
            this.toolStripSeparatorO1.Name = "toolStripSeparatorO1";
            // Runs after InitializeComponent so toolStrip1 from the base form already exists.
            toolStrip1.Items.AddRange(new ToolStripItem[] {
                    this.toolStripSeparatorO1 , this.toolStripButtonO1  });
        }

        /// <summary>
        /// Starts empty and changes only on OK, so the dialog reopens at the last accepted folder.
        /// </summary>
        private string SelectedPath = string.Empty;
        /// <summary>
        /// 検索メニュークリック
        /// </summary>
		public void toolStripButton01_Click(object sender, EventArgs e)
        {
            try
            {
                UseDBAccess.DllMethod.WaitFormShow(true, this, "");

                using (var frm = new FolderBrowserDialog())
                {
                    frm.Description = "フォルダを指定してください。";
                    frm.SelectedPath = this.SelectedPath;
                    frm.ShowNewFolderButton = false;
                    // On cancel, DTable and SelectedPath stay unchanged, and the finally block
                    // still hides the wait form.
                    if (frm.ShowDialog(this) != DialogResult.OK) return;
                    this.SelectedPath = frm.SelectedPath;

                    if (this.bAll)
                    {
                        this.DTable = UseDBAccess.FileVersionInfo.GetViewVersionAll(this, frm.SelectedPath);
                    }
                    else
                    {
                        this.DTable = UseDBAccess.FileVersionInfo.GetViewVersion(this, frm.SelectedPath);
                    }
                    // Runs only after DTable has been replaced, so the grid shows the new rows.
                    base.SetDataGridView("");
                }
            }
            finally
            {
                UseDBAccess.DllMethod.WaitFormShow(false, null, "");
            }
        }

    }

}
