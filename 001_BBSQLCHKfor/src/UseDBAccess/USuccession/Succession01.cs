/*
 * A view that builds its SQL menu from the *.sql files in SqlDirectory instead of the database.
 * Each file's name without extension is the title and its text is the SQL. Each entry has SQL_NO
 * "0", so the base class keeps the favorite button, which is hidden here, disabled. The menu is
 * built once the form has loaded.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using SysKobo.Stdlib;

namespace UseDBAccess.USuccession
{
    /// <summary>
    /// ローカルファイルのデータビュー：SqlDirectory の SQL ファイル（*.sql）をメニューから選んで実行する
    /// </summary>
    public class Succession01 : Succession02
    {
        /// <summary>SQL ファイルのフォルダ</summary>
        public string SqlDirectory = string.Empty;

        public Succession01()
        {
            toolStripButtonFavorite.Visible = false;
        }

        // ファイル名（拡張子なし）がタイトル、内容が SQL
        protected override DataTable GetSQLList()
        {
            var dt = new DataTable();
            foreach (string col in new[] { "SQL_NO", "SQL_TITLE", "SQL_TEXT", "SQL_HIDE" })
                dt.Columns.Add(col);
            string strPath = Tool.PathReplace(SqlDirectory);
            if (!Directory.Exists(strPath))
            {
                errinfo.MsgShow(this, "SQLフォルダがありません。" + Environment.NewLine + strPath);
                // Returning null tells ShowFavoriteMenu to leave the menu empty.
                return null;
            }
            foreach (string file in Directory.GetFiles(strPath, "*.sql").OrderBy(f => f))
                dt.Rows.Add("0", Path.GetFileNameWithoutExtension(file), File.ReadAllText(file), string.Empty);
            return dt;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
                ShowFavoriteMenu();
        }
    }
}
