using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace UseDBAccess
{
    public static partial class UsePublic
    {
        /// <summary>
        /// メインウインドウのタイトルに strWTitle を含むプロセスのID（無い時 -1）。
        /// 見つかるまで nWait(ms) 毎に nLoop 回まで探す。parent（起動したプロセス）は除く。
        /// </summary>
        public static int GetProcessId(Form owner, string strWTitle, int nWait, int nLoop, Process parent)
        {
            if (string.IsNullOrEmpty(strWTitle)) return -1;
            for (int i = 0; i <= nLoop; i++)
            {
                foreach (Process p in Process.GetProcesses())
                {
                    if (parent != null && p.Id == parent.Id) continue;
                    string strTitle = p.MainWindowTitle;
                    if (!string.IsNullOrEmpty(strTitle) && strTitle.Contains(strWTitle)) return p.Id;
                }
                if (i < nLoop) Thread.Sleep(nWait);
            }
            return -1;
        }
    }
}
