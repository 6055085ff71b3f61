/*
 * Holds the settings that open one database connection: the DBT kind, the ODBC string, the user,
 * password, database name or SQLite file, and an optional web SQL service address. The constructor
 * fills every field except TimeOut, which stays 0 until a caller sets it.
 */
namespace SysKobo.DBService
{
    /// <summary>
    /// 接続パラメータ
    /// </summary>
    public class DBparam
    {
        /// <summary>
        /// データベース区分（DBB_ACTION.dbtype のフラグ位置、DBB_DBMS.DB_TYPE の値）
        /// </summary>
        public enum DBT
        {
            SQLite = 1,
            ORACLE = 2,
            /// <summary>
            /// An alias with the same value 2, so either name parses to ORACLE.
            /// </summary>
            Oracle = ORACLE,
            ODBC = 3,
        }

        /// <summary>
        /// Kept as an int, so compare it with DBT values through a cast.
        /// </summary>
        public int DBtype;
        public int TimeOut;
        /// <summary>ODBC 接続文字列</summary>
        public string Connection;
        public string Uid;
        public string Pwd;
        /// <summary>データベース名（SQLite はファイル）</summary>
        public string Database;
        /// <summary>Web SQL サービスの URL（あればサービス経由）</summary>
        public string Url;

        public DBparam(int dbtype, string connection, string uid, string pwd, string database, string url)
        {
            DBtype = dbtype;
            Connection = connection;
            Uid = uid;
            Pwd = pwd;
            Database = database;
            Url = url;
        }
    }
}
