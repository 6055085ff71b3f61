/*
 * Hosts a WebView2 control that fills the user control and offers the same SetOwner and Navigate
 * calls as UserBrowser, so a caller can use either one. IsWebView2 reports as an int whether a
 * WebView2 runtime can be found. Navigation sets Source, and the overload with parameters reuses
 * UserBrowser.GetURL, so query strings are built exactly as in the WebBrowser version.
 */
using System;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace SecondaryUse
{
    /// <summary>
    /// ブラウザ（WebView2）：WebView2ランタイムがある時、UserBrowser の代わりに使う
    /// </summary>
    public class UserWebView2 : UserControl
    {
        private WebView2 webView21;

        public UserWebView2()
        {
            webView21 = new WebView2();
            webView21.Dock = DockStyle.Fill;
            webView21.Name = "webView21";
            Controls.Add(webView21);
        }

        /// <summary>
        /// WebView2ランタイムがあるか（1:ある 0:ない）
        /// </summary>
        public static int IsWebView2()
        {
            try
            {
                // A runtime that reports a null or empty version string counts as absent, the same
                // as one that throws.
                return string.IsNullOrEmpty(CoreWebView2Environment.GetAvailableBrowserVersionString()) ? 0 : 1;
            }
            catch (Exception ex)
            {
                // ランタイムが無い（WebView2RuntimeNotFoundException）、WebView2Loader.dll が無い
                Console.WriteLine("IsWebView2 : " + ex.GetType().Name);
                // Any failure returns 0 instead of passing the exception to the caller, so a check
                // at startup cannot end the program.
                return 0;
            }
        }

        /// <summary>
        /// オーナーとタブコントロール（b：呼び出し側の区分、使わない）
        /// </summary>
        public void SetOwner(Form owner, TabControl tabCon, bool b)
        {
        }

        public void Navigate(string strURL, bool b)
        {
            // new Uri accepts only an absolute address and throws UriFormatException for a
            // relative or malformed string, before anything loads.
            webView21.Source = new Uri(strURL);
        }

        /// <summary>
        /// パラメータ付き（URLのクエリ文字列にする）
        /// </summary>
        public void Navigate(string strURL, string strParam, bool b)
        {
            webView21.Source = new Uri(UserBrowser.GetURL(strURL, strParam));
        }
    }
}
