using System;
using System.Data;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Stdlib;

namespace UseDBAccess
{
    /// <summary>
    /// 実行中の状態（DBB_PARAM、DBB_USER・DBB_TERM から設定）と共通処理
    /// </summary>
    public static partial class Sta
    {
        public static string strIniUser = string.Empty;         // ユーザーのiniファイル名
        public static string g_ACTION = string.Empty;           // コマンド引数のアクション
        public static string g_CmdParam = string.Empty;         // コマンド引数のパラメータ
        public static bool RunGo;                               // ログインできた → メイン画面
        public static string strFeliCaID, strFeliCaKey;         // FeliCa カードのID、種別
        public static string strWinTitle = string.Empty;
        public static string strAppTitle = string.Empty;
        public static string strUninstAppName = string.Empty;   // アンインストールのアプリ名
        public static int closetimer, authentication, g_DBNo, bDockPanel;
        public static int PortalView;                           // 2 未満：内蔵ブラウザ
        public static string PortalURL = string.Empty;
        public static string PortalName = string.Empty;
        public static string LManu = string.Empty;              // ランチャーのタブ名（^区切り）
        public static string LImage = string.Empty;             // ランチャーのタブ画像（^区切り）
        public static string strVersion = string.Empty;
        public static string strErrMessage = string.Empty;
        public static string strInfoMessage = string.Empty;
        public static string[] AccessSQL = new string[2];       // ログインSQL（0:IDのみ 1:IDとパスワード）
        public static int MenuLevel;
        public static int m_ugroup;
        public static string m_GroupName = string.Empty;
        public static int utgroup;
        public static string sqlGroupName = string.Empty;
        public static int nAdmin;
        public static string strRootFolder = string.Empty;      // エクスプローラーのルートフォルダ
        public static string strAction1 = string.Empty;         // 許可フラグ（DBB_ACTION akbn 1 の idx 桁目が '1'）
        public static string strAction2 = string.Empty;         // 許可フラグ（akbn 2）
        public static string g_WARDNAME = string.Empty;
        public static string geneno = string.Empty;
        public static int lincnt;
        public static bool no_dbb_user, no_dbb_term;
        public static int dbbrowser;
        public static DataSet ActionSet;                        // [0] DBB_ACTION（vidx順）[1] メニューグループ

        /// <summary>
        /// DBB_PARAM の VALUE1（行がなければ -1）
        /// </summary>
        public static int dbb_param(DataTable t)
        {
            // -1 means no DBB_PARAM row, as distinct from whatever VALUE1 holds.
            if (t == null || t.Rows.Count < 1)
                return -1;
            return Tool.atoi(t.Rows[0]["VALUE1"].ToString());
        }

        /// <summary>
        /// DBB_PARAM の VALUE2（bFirst）または ERRMSG（行がなければ空）
        /// </summary>
        public static string dbb_param(DataTable t, bool bFirst, bool bTrim)
        {
            if (t == null || t.Rows.Count < 1)
                return string.Empty;
            // bFirst picks VALUE2; otherwise ERRMSG is returned.
            string str = t.Rows[0][bFirst ? "VALUE2" : "ERRMSG"].ToString();
            return bTrim ? str.Trim() : str;
        }

        /// <summary>
        /// DBB_USER または DBB_TERM の行（DBB_GROUP を結合）を実行中の状態にする
        /// </summary>
        public static void SetRunningStatus(DataRow dr)
        {
            m_ugroup = Tool.atoi(dbsvex.Col(dr, "SQL_GROUP"));
            m_GroupName = dbsvex.Col(dr, "SQL_GROUP_NAME");
            // The working group starts as the user's or terminal's own group.
            utgroup = m_ugroup;
            sqlGroupName = m_GroupName;
            strRootFolder = Tool.PathReplace(dbsvex.Col(dr, "FOLDER"));
            MenuLevel = Tool.atoi(dbsvex.Col(dr, "MLEVEL"));
            nAdmin = Tool.atoi(dbsvex.Col(dr, "ADMIN"));
            strAction1 = dbsvex.Col(dr, "ACTION1");
            strAction2 = dbsvex.Col(dr, "ACTION2");
            // Stored one higher than the column, so LINCNT 0 gives lincnt 1.
            lincnt = Tool.atoi(dbsvex.Col(dr, "LINCNT")) + 1;
        }

        /// <summary>
        /// DBB_ACTION の行が利用者の許可フラグで許されているか
        /// </summary>
        public static bool IsActionEnable(DataRow dr)
        {
            // AKBN 2 uses strAction2; every other value falls back to strAction1.
            string strFlag = Tool.atoi(dbsvex.Col(dr, "AKBN")) == 2 ? strAction2 : strAction1;
            int idx = Tool.atoi(dbsvex.Col(dr, "IDX"));
            // idx is a zero-based character position, so with "0110" idx 1 gives true, and idx 4
            // or a negative idx gives false.
            return 0 <= idx && idx < strFlag.Length && strFlag[idx] == '1';
        }

        /// <summary>
        /// メインフォームの起動済みタブ（なければ null）
        /// </summary>
        public static TabPage MainFormTabFind(string strTitle, TabControl tabCon)
        {
            if (tabCon == null)
                return null;
            // The first tab whose Text equals strTitle exactly.
            return tabCon.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Text == strTitle);
        }

        /// <summary>
        /// メインフォームにタブを追加して選ぶ（bTabDup:TAB重複起動 false:起動済みのタブを選ぶ）
        /// </summary>
        public static void MainFormTabAdd(TabPage p, TabControl tabCon, bool bTabDup = true)
        {
            if (p == null || tabCon == null)
                return;
            // A page already in this control is only selected again.
            if (p.Parent != tabCon)
            {
                // With bTabDup true the search is skipped and a new tab is always added.
                TabPage pg = bTabDup ? null : MainFormTabFind(p.Text, tabCon);
                if (pg == null)
                {
                    // Mono はページを表示（Load）してから表示領域に合わせる：.NET と同じく先に合わせる
                    p.Bounds = tabCon.DisplayRectangle;
                    tabCon.TabPages.Add(p);
                }
                else
                {
                    // The new page is disposed and the existing tab is selected instead, so the
                    // caller's page object must not be used afterwards.
                    p.Dispose();
                    p = pg;
                }
            }
            tabCon.SelectedTab = p;
        }

        /// <summary>
        /// 通常使うプリンタにする（空なら何もしない）
        /// </summary>
        public static void SetDefaultPrinter(string strPrinter)
        {
            if (string.IsNullOrEmpty(strPrinter))
                return;
            try
            {
                // Escapes backslashes and single quotes for the WQL string literal, so \\srv\P1
                // becomes \\\\srv\\P1.
                string strWhere = strPrinter.Replace("\\", "\\\\").Replace("'", "\\'");
                using (var mos = new ManagementObjectSearcher("select * from Win32_Printer where Name = '" + strWhere + "'"))
                {
                    // Every printer that matches is set; when none matches, nothing happens.
                    foreach (ManagementObject mo in mos.Get())
                        mo.InvokeMethod("SetDefaultPrinter", null);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller is not told.
                errinfo.WarningLog(null, ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// One-line summary of the login state for logs.
        /// </summary>
        public static string ToString2()
        {
            return string.Format("ACTION:{0} USER:{1} INI:{2} GROUP:{3}({4}) MLEVEL:{5} ADMIN:{6} LINCNT:{7}",
                g_ACTION, Public.ps_user_id, strIniUser, m_ugroup, m_GroupName, MenuLevel, nAdmin, lincnt);
        }

        public static string ToStringParam2()
        {
            return string.Format("{0} NAME:{1} WARD:{2}({3}) PROFESSION:{4} BRANCH:{5} DEPARTMENT:{6} GENENO:{7}",
                ToString2(), Public.ps_user_name, Public.ps_wardcode, g_WARDNAME,
                Public.ps_professioncode, Public.ps_mainbranch, Public.ps_department, geneno);
        }
    }
}
