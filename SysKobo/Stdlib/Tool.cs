using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using SysKobo.DBService;

namespace SysKobo.Stdlib
{
    /// <summary>
    /// 共通ツール
    /// </summary>
    public static class Tool
    {
        /// <summary>製品名（OfficeWorker はコマンド引数から設定）</summary>
        public static string ProductName = AppName;

        /// <summary>アプリケーション名（画面タイトル、INIのセクション名）</summary>
        public static string AppName
        {
            get
            {
                Assembly asm = Assembly.GetEntryAssembly();
                // The entry assembly is null when the code is hosted from unmanaged code, so the
                // name falls back to "SysKobo".
                return asm == null ? "SysKobo" : asm.GetName().Name;
            }
        }

        /// <summary>
        /// ライブラリの初期化
        /// </summary>
        public static void InitializeSysKobo()
        {
            Directory.CreateDirectory(GetPersonalPath());
        }

        /// <summary>
        /// 構成ファイル（.config）の有無
        /// </summary>
        public static bool IsConfig()
        {
            string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            if (File.Exists(file))
                return true;
            // The caller receives false after the message, and decides whether to stop.
            MessageBox.Show(file + "\r\n構成ファイルがありません。", AppName);
            return false;
        }

        #region アプリケーション設定
        public static string GetAppSettings(string key)
        {
            return GetAppSettings(key, string.Empty, false);
        }
        public static string GetAppSettings(string key, string def)
        {
            return GetAppSettings(key, def, false);
        }
        /// <summary>
        /// App.config の appSettings を読む（無いときは def）
        /// </summary>
        public static string GetAppSettings(string key, string def, bool bEmpty)
        {
            string val = ConfigurationManager.AppSettings[key];
            // With bEmpty false, a key set to "" is treated as missing and gives def. With bEmpty
            // true, "" is returned as set.
            if (val == null || (!bEmpty && val.Length == 0))
                return def;
            return val;
        }
        #endregion

        #region パス
        /// <summary>
        /// インストールフォルダ（末尾の区切りなし）
        /// </summary>
        public static string GetAppPath()
        {
            // The trailing separator is trimmed so that "@ExecutablePath@\x" expands with a single
            // separator.
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>
        /// 個人用データフォルダ
        /// </summary>
        public static string GetPersonalPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SysKobo");
            // CreateDirectory does nothing if the folder exists, so every caller can rely on the
            // folder.
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// 名前に対応する INI ファイルのパス
        /// </summary>
        public static string GetIniFile(string name)
        {
            return Path.Combine(GetPersonalPath(), name + ".ini");
        }

        public static string PathReplace(string path)
        {
            return PathReplace(path, string.Empty);
        }
        /// <summary>
        /// パスのマクロ（@ExecutablePath@ 等）を展開する
        /// </summary>
        public static string PathReplace(string path, string def)
        {
            if (string.IsNullOrEmpty(path))
                return def;
            // Environment variables are expanded first, so a variable whose value holds
            // @ExecutablePath@ is also replaced.
            return Environment.ExpandEnvironmentVariables(path)
                .Replace("@ExecutablePath@", GetAppPath())
                .Replace("@PersonalPath@", GetPersonalPath());
        }

        /// <summary>
        /// 利用者のプレースホルダ（@@ID@@ 等）を置き換える
        /// </summary>
        public static string UserReplace(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;
            // String.Replace with a null value removes the placeholder.
            return str.Replace("@@ID@@", Public.ps_user_id)
                      .Replace("@@PASS@@", Public.ps_user_pass)
                      .Replace("@@NO@@", Public.ps_patientno);
        }

        /// <summary>
        /// URL かどうか
        /// </summary>
        public static bool IsUrl(string str)
        {
            Uri uri;
            // Only absolute http or https URIs count; file or ftp URIs are rejected.
            return Uri.TryCreate(str, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
        #endregion

        #region 文字列・数値
        /// <summary>
        /// 空でないか
        /// </summary>
        public static bool IsNoEmpty(object obj)
        {
            // DBNull counts as empty. Whitespace does not.
            return obj != null && obj != DBNull.Value && obj.ToString().Length > 0;
        }

        /// <summary>
        /// 最初の空でない文字列
        /// </summary>
        public static string IsString(params string[] strs)
        {
            foreach (string s in strs)
                if (!string.IsNullOrEmpty(s))
                    return s;
            return string.Empty;
        }

        /// <summary>
        /// 先頭の数字を整数にする（数字が無ければ 0）
        /// </summary>
        public static int atoi(string str)
        {
            // Clamped to the int range; for example, "99999999999" gives 2147483647.
            return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, atol(str)));
        }

        public static long atol(string str)
        {
            if (str == null)
                return 0;
            str = str.Trim();
            // An optional sign, then leading digits; for example, " 12ab" gives 12, and "abc" or
            // "-" give 0.
            int n = (str.StartsWith("-") || str.StartsWith("+")) ? 1 : 0;
            while (n < str.Length && char.IsDigit(str[n]) && n < 19)
                n++;
            long ret;
            // When parsing fails, TryParse leaves ret at 0.
            long.TryParse(str.Substring(0, n), out ret);
            return ret;
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static string ToBase64String(string str)
        {
            // A null string encodes as an empty string.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str ?? string.Empty));
        }

        /// <summary>
        /// 格納形式（Base64）の文字列を平文にする
        /// </summary>
        public static string ToEDString(string str)
        {
            try
            {
                // Input that is not Base64 comes back unchanged. Invalid UTF-8 bytes become
                // replacement characters rather than throwing.
                return Encoding.UTF8.GetString(Convert.FromBase64String(str));
            }
            catch (FormatException)
            {
                return str;
            }
        }
        #endregion

        /// <summary>
        /// Shift+Ctrl が押されているか（bBoth: 両方）
        /// </summary>
        public static bool KeyIsShiftCtrl(bool bBoth)
        {
            Keys keys = Control.ModifierKeys & (Keys.Shift | Keys.Control);
            // With bBoth false, either key alone is enough.
            return bBoth ? keys == (Keys.Shift | Keys.Control) : keys != Keys.None;
        }

        /// <summary>
        /// クラスの読み込み
        /// </summary>
        public static Type LoadClass(Form owner, string dll, string className)
        {
            try
            {
                string path = PathReplace(dll);
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(GetAppPath(), path);
                // When the file is missing, the class is looked up in the entry assembly instead.
                // With throwOnError, a missing class is logged and gives null.
                Assembly asm = File.Exists(path) ? Assembly.LoadFrom(path) : Assembly.GetEntryAssembly();
                return asm.GetType(className, true);
            }
            catch (Exception ex)
            {
                errinfo.WarningLog(owner, ex, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        public static bool IsCert()
        {
            return IsCert(string.Empty, string.Empty, string.Empty);
        }
        /// <summary>
        /// 証明書が（個人ストアに）インストールされているか
        /// </summary>
        public static bool IsCert(string subject, string issuer, string thumbprint)
        {
            try
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                try
                {
                    // An empty filter matches anything, so IsCert() is true when any certificate
                    // is in the CurrentUser My store. Subject and issuer matching is
                    // case-sensitive; the thumbprint is not.
                    return store.Certificates.Cast<X509Certificate2>().Any(c =>
                        (subject.Length == 0 || c.Subject.Contains(subject)) &&
                        (issuer.Length == 0 || c.Issuer.Contains(issuer)) &&
                        (thumbprint.Length == 0 || string.Equals(c.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase)));
                }
                finally
                {
                    // The store is closed in finally so it is closed even when the search throws.
                    store.Close();
                }
            }
            catch (Exception ex)
            {
                errinfo.WarningLog(null, ex, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 管理者として実行する
        /// </summary>
        public static void StartRunAs(Form owner, string exe, bool bWait)
        {
            try
            {
                // The runas verb with UseShellExecute asks UAC for elevation. A refusal throws and
                // is shown to the user.
                ProcessStartInfo psi = new ProcessStartInfo(exe) { Verb = "runas", UseShellExecute = true };
                using (Process p = Process.Start(psi))
                {
                    // Process.Start can return null, so waiting is skipped in that case.
                    if (bWait && p != null)
                        p.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(owner, ex);
            }
        }

        /// <summary>
        /// 起動URLのクエリストリング（値の並び）
        /// </summary>
        public static string[] GetQueryStringParameters(bool bDecode)
        {
            var act = AppDomain.CurrentDomain.SetupInformation.ActivationArguments;
            if (act == null || act.ActivationData == null || act.ActivationData.Length == 0)
                return new string[0];
            // Only the first activation entry is read. It holds the launch URL.
            string url = act.ActivationData[0];
            int n = url.IndexOf('?');
            if (n < 0)
                return new string[0];
            return url.Substring(n + 1).Split('&').Select(s =>
            {
                // Only the values are kept, in order. A pair with no '=' is returned whole. For
                // example, "?a=1&b=x%20y" decoded gives ["1", "x y"].
                string v = s.Substring(s.IndexOf('=') + 1);
                return bDecode ? Uri.UnescapeDataString(v) : v;
            }).ToArray();
        }
    }
}
