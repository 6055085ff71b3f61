/*
 * A view whose SQL menu lists only the user's favorite DBB_SQL numbers, reusing the menu and
 * favorite handling of Succession02.
 */
using System.Data;
using System.Linq;
using SysKobo.Stdlib;

namespace UseDBAccess.USuccession
{
    /// <summary>
    /// お気に入りのデータビュー：利用者がお気に入りにした DBB_SQL の SQL
    /// </summary>
    public class Succession04 : Succession02
    {
        protected override DataTable GetSQLList()
        {
            var list = Favorites().Select(s => Tool.atoi(s).ToString());
            // Each stored entry goes through Tool.atoi, and with no favorites the list is "0",
            // which keeps the in clause well formed.
            return FillSQL(" where SQL_NO in (" + string.Join(",", list.DefaultIfEmpty("0")) + ")");
        }

        /// <summary>
        /// お気に入りの有無（0：エラー、1：お気に入りなし、2：あり）
        /// </summary>
        public int IsFavorite()
        {
            // A null list means an error (0), no rows means no favorites (1), and otherwise
            // favorites exist (2).
            var dt = GetSQLList();
            if (dt == null) return 0;
            if (dt.Rows.Count < 1)
            {
                MessageInfo("お気に入りはありません。");
                return 1;
            }
            return 2;
        }
    }
}
