using System;
using System.Data;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;
using SysKobo.Stdlib;

namespace UseDBAccess
{
    /// <summary>
    /// メニューのアクション・システム一覧
    /// </summary>
    public static partial class Sta
    {
        #region アクション
        /// <summary>
        /// メソッドの DBB_ACTION 行（METHOD が一致、OPTIONS も一致する行を優先）
        /// [0] タイトル [1] イメージ番号 [2] akbn [3] idx（行が無ければ [0] メソッド名、[2] 空）
        /// </summary>
        public static string[] ActionMethod(string methodName, string options)
        {
            DataRow dr = null;
            if (ActionSet != null && ActionSet.Tables.Count > 0)
            {
                var rows = ActionSet.Tables[0].Rows.Cast<DataRow>()
                    .Where(r => string.Equals(r["METHOD"].ToString(), methodName, StringComparison.OrdinalIgnoreCase)).ToList();
                // Among rows whose METHOD matches, ignoring case, an exact OPTIONS match wins
                // (null counts as empty); otherwise the first match in table order is used.
                dr = rows.FirstOrDefault(r => r["OPTIONS"].ToString() == (options ?? string.Empty)) ?? rows.FirstOrDefault();
            }
            // With no row, for example ActionMethod("Foo", null), the result is {"Foo", "0", "",
            // ""}, and the empty akbn makes IsNoActionExit return true.
            if (dr == null)
                return new[] { methodName, "0", string.Empty, string.Empty };
            return new[] { dr["TITLE"].ToString(), dr["IMAGENO"].ToString(), dr["AKBN"].ToString(), dr["IDX"].ToString() };
        }

        /// <summary>
        /// 実行しない（DBB_ACTION に無いか、利用者の許可フラグが無い）なら true
        /// </summary>
        public static bool IsNoActionExit(Form owner, string[] actionMethod)
        {
            // akbn と idx の行
            var dr = actionMethod[2].Length == 0 ? null : ActionSet.Tables[0].Rows.Cast<DataRow>()
                .FirstOrDefault(r => r["AKBN"].ToString() == actionMethod[2] && r["IDX"].ToString() == actionMethod[3]);
            // Both the akbn and idx strings must match, and the user's flag for that row must be
            // '1'; otherwise the message is set and true is returned.
            if (dr != null && IsActionEnable(dr))
                return false;
            errinfo.MsgSet(actionMethod[0] + " は実行できません。");
            return true;
        }
        #endregion

        #region システム一覧
        /// <summary>
        /// コントロールパネルのアンインストールアプリ（strName：表示名に含む文字、空は全部）
        /// </summary>
        public static DataTable GetUninstallApp(Form owner, string strName)
        {
            var dt = new DataTable("UninstallApp");
            foreach (string col in new[] { "表示名", "バージョン", "発行元", "インストール日", "アンインストール" })
                dt.Columns.Add(col);
            const string strKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
            // Three places are read: the machine-wide key, the 32-bit view on 64-bit Windows and
            // the current user; a key that is absent opens as null and is skipped.
            foreach (var root in new[] { Registry.LocalMachine.OpenSubKey(strKey), Registry.LocalMachine.OpenSubKey(@"Software\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"), Registry.CurrentUser.OpenSubKey(strKey) })
            {
                if (root == null) continue;
                using (root)
                {
                    foreach (string name in root.GetSubKeyNames())
                    {
                        // A subkey removed after listing opens as null and is skipped by the
                        // DisplayName test.
                        using (var app = root.OpenSubKey(name))
                        {
                            string strDisplay = app == null ? null : app.GetValue("DisplayName") as string;
                            // Entries without a DisplayName are skipped, and the name filter is a
                            // case-sensitive substring test.
                            if (string.IsNullOrEmpty(strDisplay) || (Tool.IsNoEmpty(strName) && !strDisplay.Contains(strName)))
                                continue;
                            dt.Rows.Add(strDisplay, app.GetValue("DisplayVersion"), app.GetValue("Publisher"), app.GetValue("InstallDate"), app.GetValue("UninstallString"));
                        }
                    }
                }
            }
            // Returns a sorted copy; an application listed in more than one place appears once per
            // place.
            dt.DefaultView.Sort = "表示名";
            return dt.DefaultView.ToTable();
        }

        /// <summary>
        /// HotFix ID（Windows の更新プログラム）の一覧（WMI Win32_QuickFixEngineering）
        /// </summary>
        public static DataTable GetHotFixIDApp(Form owner)
        {
            var dt = new DataTable("HotFixID");
            foreach (string col in new[] { "HotFixID", "説明", "インストール日", "インストール者" })
                dt.Columns.Add(col);
            using (var searcher = new ManagementObjectSearcher("select HotFixID, Description, InstalledOn, InstalledBy from Win32_QuickFixEngineering"))
            using (ManagementObjectCollection moc = searcher.Get())
            {
                // Each WMI object is disposed as soon as its row is copied.
                foreach (ManagementBaseObject mo in moc)
                    using (mo)
                        dt.Rows.Add(mo["HotFixID"], mo["Description"], mo["InstalledOn"], mo["InstalledBy"]);
            }
            return dt;
        }
        #endregion
    }
}
