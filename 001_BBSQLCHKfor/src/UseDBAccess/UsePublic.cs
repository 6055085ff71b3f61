using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace UseDBAccess
{
    /// <summary>
    /// 配置・プロセスの共通処理
    /// </summary>
    public static class UsePublic
    {
        /// <summary>
        /// 個人ファイルへコピー：インストール先の Contents\Personal を個人用フォルダへ
        /// </summary>
        /// <param name="bSubDir">サブフォルダも</param>
        /// <param name="bNewer">無いか古いファイルだけ</param>
        public static void PersonalCopy(bool bSubDir, bool bNewer)
        {
            string strSrc = Path.Combine(Tool.GetAppPath(), "Contents", "Personal");
            if (!Directory.Exists(strSrc))
                return;
            // One failing file stops the rest of the copy. The error is logged as a warning and
            // not rethrown.
            try
            {
                foreach (string file in Directory.GetFiles(strSrc, "*", bSubDir ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                {
                    // The +1 skips the separator after the source root, so "src\sub\a.sql" becomes
                    // "sub\a.sql" under the personal folder.
                    string strDst = Path.Combine(Tool.GetPersonalPath(), file.Substring(strSrc.Length + 1));
                    // A copy is skipped only when the destination exists and is not older. Equal
                    // timestamps are skipped too.
                    if (bNewer && File.Exists(strDst) && File.GetLastWriteTime(file) <= File.GetLastWriteTime(strDst))
                        continue;
                    // This is needed for files in subfolders. It does nothing if the folder
                    // already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(strDst));
                    File.Copy(file, strDst, true);
                }
            }
            catch (Exception ex)
            {
                errinfo.WarningLog(null, ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 使わないアプリを消去：プロセスを終了し、個人用フォルダのアプリのフォルダを消す
        /// </summary>
        public static void UnInstrApp(string[] appNames)
        {
            foreach (string name in appNames)
            {
                // Each name has its own try, so one failure does not stop the remaining apps.
                try
                {
                    foreach (Process p in Process.GetProcessesByName(name))
                    {
                        p.Kill();
                        // The process must be gone before its folder can be deleted.
                        p.WaitForExit();    // 終わってからフォルダを消す
                    }
                    string dir = Path.Combine(Tool.GetPersonalPath(), name);
                    if (Directory.Exists(dir))
                        Directory.Delete(dir, true);
                }
                catch (Exception ex)
                {
                    errinfo.WarningLog(null, ex, MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// コマンド引数「アクション 利用者ID [パスワード [パラメータ]]」のアクションが DBB_JUMP にあれば、
        /// Sta と利用者を設定してその行数を返す（なければ 0：ログイン画面）
        /// </summary>
        public static int IsCommandLineArgs(string[] cmd)
        {
            // At least the action (index 1) and the user ID (index 2) are required. Index 0 is not
            // read.
            if (cmd.Length < 3)
                return 0;
            int nCount;
            using (websqlcmd wSrv = dbsvex.SetDataServer(null, "orcl_rentanex"))
            {
                nCount = Tool.atoi(wSrv.ExecuteScalar(" select count(*) from dbb_jump where ACTION = '" + cmd[1].Replace("'", "''") + "'"));
                // A service error returns 0 even if a count came back.
                if (dbsvex.IsServiceError(wSrv))
                {
                    errinfo.WarningLog(null, wSrv, MethodBase.GetCurrentMethod().Name);
                    return 0;
                }
            }
            if (nCount < 1)
                return 0;
            // The globals are set only when the action exists. The password and parameter default
            // to empty.
            Sta.g_ACTION = cmd[1];
            Public.ps_user_id = cmd[2];
            Public.ps_user_pass = cmd.Length > 3 ? cmd[3] : string.Empty;
            Sta.g_CmdParam = cmd.Length > 4 ? cmd[4] : string.Empty;
            Sta.strIniUser = Public.ps_user_id;
            return nCount;
        }

        /// <summary>
        /// ユーザーのiniにローカルファイルSQLのフォルダ（[PublicSQL] Path、既定 LocalSQL）を設定し、フォルダを作る
        /// </summary>
        public static void CreateLocalSQLIni()
        {
            if (string.IsNullOrEmpty(Sta.strIniUser))
                return;
            using (var iniFile = new IniFileHandler(Tool.GetIniFile(Sta.strIniUser)))
            {
                string strPath = iniFile.GetIniString("PublicSQL", "Path");
                // An empty key gets the default written back, so later reads find a value.
                if (strPath.Length == 0)
                {
                    strPath = "LocalSQL";
                    iniFile.WriteIniString("PublicSQL", "Path", strPath);
                }
                Directory.CreateDirectory(Path.Combine(Tool.GetPersonalPath(), strPath));
            }
        }

        /// <summary>
        /// プログラムのアンインストール（コントロールパネルのアンインストール文字列を実行）
        /// </summary>
        /// <param name="bForce">起動中の他のこのプログラムを終了してから</param>
        public static bool UnInstall(Form owner, bool bForce)
        {
            try
            {
                var fb = owner as formBase;
                // An owner that is not a formBase yields an empty string, shows the message and
                // returns false.
                string strUninst = fb == null ? string.Empty : fb.GetUnInstallString(Sta.strUninstAppName).Trim();
                if (strUninst.Length == 0)
                {
                    errinfo.MsgShow(owner, Sta.strUninstAppName + " のアンインストール情報がありません。");
                    return false;
                }
                if (bForce)
                {
                    Process me = Process.GetCurrentProcess();
                    // This kills every other process with this name, but never this one.
                    foreach (Process p in Process.GetProcessesByName(me.ProcessName))
                        if (p.Id != me.Id)
                            p.Kill();
                }
                // 実行ファイルと引数（"…" で囲まれていることがある）
                int n = strUninst.StartsWith("\"") ? strUninst.IndexOf('"', 1) + 1 : strUninst.IndexOf(' ');
                // With no space, or with no closing quote (IndexOf gives -1), the whole string is
                // the executable and no arguments are passed. Trim('"') drops a stray leading
                // quote.
                if (n <= 0)
                    n = strUninst.Length;
                Process.Start(strUninst.Substring(0, n).Trim('"'), strUninst.Substring(n).Trim());
                return true;
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(owner, ex);
                return false;
            }
        }

        /// <summary>
        /// ウインドウのタイトルに文字を含むプロセス（parent を先に調べる）。nWait ミリ秒おきに nLoop 回まで再試行。なければ -1
        /// </summary>
        public static int GetProcessId(Form owner, string strWTitle, int nWait, int nLoop, Process parent)
        {
            if (string.IsNullOrEmpty(strWTitle))
                return -1;
            int me = Process.GetCurrentProcess().Id;
            // There are nLoop + 1 passes, so nLoop = 0 means a single scan.
            for (int i = 0; i <= nLoop; i++)
            {
                Process[] ps = Process.GetProcesses();
                if (parent != null)
                    ps = new[] { parent }.Concat(ps).ToArray();
                foreach (Process p in ps)
                {
                    try
                    {
                        // Without Refresh, MainWindowTitle may hold a stale cached title.
                        p.Refresh();
                        if (p.Id != me && !p.HasExited && p.MainWindowTitle.Contains(strWTitle))
                            return p.Id;
                    }
                    catch (Exception)
                    {
                        // 終了した、または調べられないプロセス
                    }
                    finally
                    {
                        // The caller's parent process is left undisposed. Every other process is
                        // disposed, including a match, because only its Id is returned.
                        if (p != parent)
                            p.Dispose();
                    }
                }
                // This sleep also runs after the last pass, before -1 is returned.
                Thread.Sleep(nWait);
            }
            return -1;
        }
    }
}
