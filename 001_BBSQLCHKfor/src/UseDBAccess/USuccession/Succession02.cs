/*
 * Adds an SQL picker and a favorite toggle to the toolbar of the Succession03 view.
 * ShowFavoriteMenu gets rows with SQL_NO, SQL_TITLE, SQL_TEXT and SQL_HIDE from the overridable
 * GetSQLList and makes one menu item per row, with the row kept in the item's Tag. Choosing an
 * item stores its number, sets SQL and HideColumes, updates the favorite check and runs the query.
 * Favorites are stored in the user's ini file as a comma-separated list of numbers.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SysKobo.Stdlib;

namespace UseDBAccess.USuccession
{
    /// <summary>
    /// SQLグループのデータビュー：DBB_SQL の SQL をメニューから選んで実行する
    /// </summary>
    public class Succession02 : Succession03
    {
        /// <summary>SQLグループ（DBB_SQL.SQL_GROUP）</summary>
        public string sqlGroup = string.Empty;

        protected ToolStripDropDownButton toolStripDropDownSQL;
        protected ToolStripButton toolStripButtonFavorite;
        private int nSqlNo;

        public Succession02()
        {
            this.toolStripDropDownSQL = new ToolStripDropDownButton { Name = "toolStripDropDownSQL", Text = "SQL選択" };
            this.toolStripButtonFavorite = new ToolStripButton { Name = "toolStripButtonFavorite", Text = "お気に入り", CheckOnClick = true, Enabled = false };
            this.toolStripButtonFavorite.Click += new EventHandler(this.toolStripButtonFavorite_Click);
            // Inserting at positions 0 and 1 puts both ahead of the toolbar items already there.
            this.toolStrip1.Items.Insert(0, this.toolStripDropDownSQL);
            this.toolStrip1.Items.Insert(1, this.toolStripButtonFavorite);
        }

        /// <summary>
        /// メニューの SQL（SQL_NO, SQL_TITLE, SQL_TEXT, SQL_HIDE）、エラーは null
        /// </summary>
        protected virtual DataTable GetSQLList()
        {
            // The group is turned into a number by Tool.atoi before it goes into the where clause.
            return FillSQL(" where SQL_GROUP = " + Tool.atoi(sqlGroup).ToString());
        }

        protected DataTable FillSQL(string strWhere)
        {
            // strWhere must start with " where" because " and SQL_DEL = 0" is appended after it; a
            // null from FillMain is passed on as the error result.
            return FillMain(" select SQL_NO, SQL_TITLE, SQL_TEXT, SQL_HIDE from DBB_SQL" + strWhere + " and SQL_DEL = 0 order by SQL_NO ");
        }

        /// <summary>
        /// SQL のメニューを作る（選ぶと実行して表示）
        /// </summary>
        public void ShowFavoriteMenu()
        {
            // Old items are cleared first, so a rebuild never duplicates entries, and an error or
            // an empty list leaves the menu empty.
            toolStripDropDownSQL.DropDownItems.Clear();
            var dt = GetSQLList();
            if (dt == null) return;
            if (dt.Rows.Count < 1)
            {
                MessageInfo("SQLはありません。");
                return;
            }
            foreach (DataRow dr in dt.Rows)
            {
                var item = new ToolStripMenuItem(dr["SQL_TITLE"].ToString()) { Tag = dr };
                item.Click += new EventHandler(this.SQLMenuItem_Click);
                toolStripDropDownSQL.DropDownItems.Add(item);
            }
        }

        private void SQLMenuItem_Click(object sender, EventArgs e)
        {
            var dr = (DataRow)((ToolStripItem)sender).Tag;
            nSqlNo = Tool.atoi(dr["SQL_NO"].ToString());
            SQL = dr["SQL_TEXT"].ToString();
            HideColumes = dr["SQL_HIDE"].ToString();
            toolStripDropDownSQL.Text = dr["SQL_TITLE"].ToString();
            // Only positive numbers can be favorites, so file entries with 0 leave the button
            // disabled.
            toolStripButtonFavorite.Enabled = nSqlNo > 0;
            // The check shows whether this number is already stored; for example, stored "3,7"
            // with number 7 checks it.
            toolStripButtonFavorite.Checked = Favorites().Contains(nSqlNo.ToString());
            RunSQL(toolStripDropDownSQL.Text);
        }

        /// <summary>
        /// お気に入りの SQL_NO（利用者の ini [Favorite] SQL_NO、, 区切り）
        /// </summary>
        protected string[] Favorites()
        {
            return iniFile.GetIniString("Favorite", "SQL_NO", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private void toolStripButtonFavorite_Click(object sender, EventArgs e)
        {
            // Removing the current number first prevents duplicates, and a checked button adds it
            // back at the end, so "3,7" with 3 checked becomes "7,3" and with 3 unchecked becomes
            // "7".
            var list = Favorites().Where(s => s != nSqlNo.ToString()).ToList();
            if (toolStripButtonFavorite.Checked)
                list.Add(nSqlNo.ToString());
            iniFile.WriteIniString("Favorite", "SQL_NO", string.Join(",", list));
        }
    }
}
