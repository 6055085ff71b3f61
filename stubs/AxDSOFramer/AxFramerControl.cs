// DSOFramer ActiveX コントロール (dsoframer.ocx を AxImp で包んだ AxDSOFramer.AxFramerControl) の代わり。
// Office 文書を枠の中に表示する代わりに、開いている文書のファイル名と
// 読み取り専用・ツールバーの状態を描き、状態が変わるたびに標準出力へ 1 行書く。
// AxHost は Mono では表示した時にフォームが止まるため、普通の Control にしている。
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxDSOFramer
{
    public class AxFramerControl : Control, ISupportInitialize
    {
        private const int nToolbarHeight = 24;

        private string strDocument = string.Empty;
        private bool bReadOnly = false;
        private bool bToolbars = true;

        public AxFramerControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = SystemColors.AppWorkspace;
        }

        /// <summary>
        /// ActiveX の保存状態 (使わない)
        /// </summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// ツールバーの表示
        /// </summary>
        public bool Toolbars
        {
            get { return bToolbars; }
            set
            {
                bToolbars = value;
                Changed("Toolbars");
            }
        }

        /// <summary>
        /// 文書を開く
        /// </summary>
        /// <param name="document">ファイル名</param>
        /// <param name="readOnly">読み取り専用</param>
        public void Open(object document, object readOnly)
        {
            string strFile = Path.GetFullPath(document.ToString());
            if (!File.Exists(strFile))
            {
                throw new FileNotFoundException("ファイルがありません。", strFile);
            }
            strDocument = strFile;
            bReadOnly = Convert.ToBoolean(readOnly);
            Changed("Open");
        }

        /// <summary>
        /// 文書を閉じる
        /// </summary>
        public void Close()
        {
            if (strDocument.Length == 0)
            {
                return;
            }
            strDocument = string.Empty;
            bReadOnly = false;
            Changed("Close");
        }

        /// <summary>
        /// Empty here; AxHost uses this pair to defer creating the control until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// 状態の変更を書き出し、画面スレッドで描き直す
        /// </summary>
        private void Changed(string strAction)
        {
            Console.WriteLine("AxFramerControl {0}: {1} ReadOnly={2} Toolbars={3}", strAction, strDocument, bReadOnly, bToolbars);
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Invalidate));
            }
            else
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (strDocument.Length == 0)
            {
                return;
            }
            Rectangle rc = ClientRectangle;
            if (bToolbars)
            {
                Rectangle rcBar = new Rectangle(rc.Left, rc.Top, rc.Width, nToolbarHeight);
                e.Graphics.FillRectangle(SystemBrushes.Control, rcBar);
                TextRenderer.DrawText(e.Graphics, "ツールバー", Font, rcBar, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                rc = new Rectangle(rc.Left, rc.Top + nToolbarHeight, rc.Width, rc.Height - nToolbarHeight);
            }
            rc.Inflate(-8, -8);
            e.Graphics.FillRectangle(Brushes.White, rc);
            string strText = string.Format("{0}\n\n{1}{2}", Path.GetFileName(strDocument), strDocument, bReadOnly ? "\n\n読み取り専用" : string.Empty);
            TextRenderer.DrawText(e.Graphics, strText, Font, rc, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
