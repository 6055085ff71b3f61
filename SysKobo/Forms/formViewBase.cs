using System.Windows.Forms;
using SysKobo.Controls;

namespace SysKobo.Forms
{
    /// <summary>
    /// グリッドを表示するフォームの基底クラス
    /// </summary>
    public class formViewBase : formBase
    {
        public DataGridViewHelper ViewHelper;

        /// <summary>
        /// フォームを閉じて、フォームを入れたタブページも閉じる
        /// </summary>
        public void CloseTabPage(Form frm)
        {
            // Taken before Close, because closing a form removes it from its parent.
            var page = frm.Parent as TabPage;
            frm.Close();
            // If a FormClosing handler cancels, the form stays undisposed and the page is left in
            // place.
            if (page == null || !frm.IsDisposed)
                return;
            page.Parent.Controls.Remove(page);
            page.Dispose();
        }
    }
}
