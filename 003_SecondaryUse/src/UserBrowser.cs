/*
 * Puts a WinForms WebBrowser over the whole user control and passes navigation on to it. The
 * three-argument Navigate builds its address with GetURL, which UserWebView2 also calls, so both
 * browser controls form query strings the same way. SetOwner and the bool arguments keep the same
 * call shape as UserWebView2, and they have no effect here.
 */
using System.Windows.Forms;

namespace SecondaryUse
{
    /// <summary>
    /// ブラウザ（WebBrowser）：ランチャーのポータル、Webのタブ
    /// </summary>
    public class UserBrowser : UserControl
    {
        private WebBrowser webBrowser1;

        public UserBrowser()
        {
            webBrowser1 = new WebBrowser();
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser1.Name = "webBrowser1";
            Controls.Add(webBrowser1);
        }

        /// <summary>
        /// オーナーとタブコントロール（b：呼び出し側の区分、使わない）
        /// </summary>
        public void SetOwner(Form owner, TabControl tabCon, bool b)
        {
        }

        public void Navigate(string strURL, bool b)
        {
            webBrowser1.Navigate(strURL);
        }

        /// <summary>
        /// パラメータ付き（URLのクエリ文字列にする）
        /// </summary>
        public void Navigate(string strURL, string strParam, bool b)
        {
            webBrowser1.Navigate(GetURL(strURL, strParam));
        }

        public void ScriptErrorsSuppressed(bool bSuppressed)
        {
            // True stops the WebBrowser from showing its script error dialogs; false lets them
            // appear.
            webBrowser1.ScriptErrorsSuppressed = bSuppressed;
        }

        /// <summary>
        /// URL＋パラメータ（?、既にあれば &）
        /// </summary>
        internal static string GetURL(string strURL, string strParam)
        {
            // Adds strParam as it is, with no escaping: "page" with "a=1" gives "page?a=1", and
            // "page?x=2" gives "page?x=2&a=1"; a null strURL throws.
            return strURL + (strURL.Contains("?") ? "&" : "?") + strParam;
        }
    }
}
