using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using SysKobo.Stdlib;

namespace SysKobo.DBService
{
    /// <summary>
    /// 接続名から websqlcmd を作る。
    /// 接続名は DBB_DBMS の DB_APP にあればその接続、なければメインデータベース。
    /// </summary>
    public static class dbsvex
    {
        // DB_ARRAY：DBB_DBMS の行
        private static DataTable DB_ARRAY = null;
        /// <summary>
        /// Read by MainDBParam on every call, so it must be set by InitMainDBMS before the first
        /// connection is resolved.
        /// </summary>
        private static bool bMainSQLite = true;

        public static websqlcmd SetDataServer(object sender, string connName)
        {
            return SetDataServer(sender, connName, string.Empty);
        }

        public static websqlcmd SetDataServer(object sender, string connName, string reserve)
        {
            websqlcmd cmd = new websqlcmd(sender, SetDBParam(sender, connName), null);
            cmd.Connect();
            return cmd;
        }

        public static bool IsServiceError(websqlcmd cmd)
        {
            return cmd == null || Tool.IsNoEmpty(cmd.ws_errorMsg);
        }

        /// <summary>
        /// テーブル名の区分
        /// </summary>
        public static string GetDBKbn()
        {
            return string.Empty;
        }

        /// <summary>
        /// 接続名の接続パラメータ
        /// </summary>
        public static DBparam SetDBParam(object sender, string connName)
        {
            // DB_ARRAY is loaded once and cached. A failed load caches an empty table, so every
            // name then falls back to the main database until InitMainDBMS reloads it.
            if (DB_ARRAY == null)
                DB_ARRAY = LoadDBArray(sender);

            DataRow dr = null;
            foreach (DataRow row in DB_ARRAY.Rows)
            {
                // The first matching row wins, with an ordinal, case-sensitive comparison. An
                // unknown name, including an empty one, falls through to MainDBParam.
                if (Col(row, "DB_APP") == connName)
                {
                    dr = row;
                    break;
                }
            }
            if (dr == null)
                return MainDBParam();

            // DB_TYPE goes through atoi, so an empty or non-numeric value becomes 0.
            DBparam par = new DBparam(Tool.atoi(Col(dr, "DB_TYPE")), string.Empty,
                Col(dr, "DB_UID"), Col(dr, "DB_PWD"), Col(dr, "DB_NAME"), string.Empty);
            // Oracle with DB_CONNECT of 1 or more is not sent to the service and falls into the
            // ODBC branch below. An empty DB_CONNECT reads as 0, so it goes to the service.
            if (par.DBtype == (int)DBparam.DBT.SQLite)
            {
                par.Database = SqlitePath(par.Database);
            }
            else if (par.DBtype == (int)DBparam.DBT.ORACLE && Tool.atoi(Col(dr, "DB_CONNECT")) < 1)
            {
                // ODP：Web SQL サービス経由
                par.Url = webservice.SetDefaultUrlFile(Col(dr, "DB_URL"), 1);
            }
            else
            {
                // ODBC：ドライバがなければ DB_NAME はデータソース名
                par.Connection = Tool.IsNoEmpty(Col(dr, "DB_DRIVER"))
                    ? string.Format("Driver={0};DBQ={1}", Col(dr, "DB_DRIVER"), par.Database)
                    : "DSN=" + par.Database;
            }
            return par;
        }

        /// <summary>
        /// DB_ARRAYプロパティのロードとMain_DATABASEへの接続の初期化。
        /// メインデータベースのファイルがなければ MainDB.sql から作る。
        /// </summary>
        public static void InitMainDBMS(object sender, bool isSQLite, string reserve1, string reserve2)
        {
            bMainSQLite = isSQLite;
            // Cleared first so that an exception before the reload leaves SetDBParam to load again
            // rather than keep rows from the old main database.
            DB_ARRAY = null;
            DBparam par = MainDBParam();
            if (isSQLite && !File.Exists(par.Database))
            {
                // GetFullPath gives a bare file name a directory, so GetDirectoryName does not
                // return an empty string.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(par.Database)));
                // The file must exist before the schema runs, because websqlcmd opens SQLite with
                // FailIfMissing=True.
                SqliteConnection.CreateFile(par.Database);
                string strSchema = Path.Combine(Tool.GetAppPath(), "MainDB.sql");
                if (File.Exists(strSchema))
                {
                    websqlcmd cmd = new websqlcmd(sender, par, null);
                    cmd.ExecuteNonQuery(ReadSchema(strSchema));
                    // The schema runs in one transaction, so a failure leaves no tables. Deleting
                    // the file makes the next start build it again instead of opening an empty
                    // database.
                    if (IsServiceError(cmd))
                        File.Delete(par.Database);
                }
                else
                {
                    errinfo.WarningLog(sender, strSchema + " がありません", nameof(InitMainDBMS));
                }
            }
            DB_ARRAY = LoadDBArray(sender);
        }

        // メインデータベース：設定 MainDB（SQLite のファイル、SQLite でなければ ODBC 接続文字列）
        private static DBparam MainDBParam()
        {
            string strMain = Tool.GetAppSettings("MainDB", @"@ExecutablePath@\MainDB.sqlite", false);
            if (bMainSQLite)
                return new DBparam((int)DBparam.DBT.SQLite, string.Empty, string.Empty, string.Empty, SqlitePath(strMain), string.Empty);
            return new DBparam((int)DBparam.DBT.ODBC, strMain, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        // SQLite はパスを直接開くので区切り文字をこの OS のものにする
        private static string SqlitePath(string path)
        {
            return Tool.PathReplace(path).Replace('\\', Path.DirectorySeparatorChar);
        }

        private static DataTable LoadDBArray(object sender)
        {
            websqlcmd cmd = new websqlcmd(sender, MainDBParam(), null);
            // GetDBKbn returns an empty string, so this reads DBB_DBMS itself.
            DataSet ds = cmd.fill1(string.Format(" select * from DBB_DBMS{0} ", GetDBKbn()));
            // An error gives an empty table, never null, so the loop in SetDBParam still runs and
            // falls back to the main database.
            return IsServiceError(cmd) ? new DataTable() : ds.Tables[0];
        }

        /// <summary>
        /// 行の列の文字（列が無ければ空）
        /// </summary>
        public static string Col(DataRow dr, string name)
        {
            // A DBNull value gives an empty string through ToString.
            return dr.Table.Columns.Contains(name) ? dr[name].ToString() : string.Empty;
        }

        // 行末の ; で文を区切る。-- の行は読み飛ばす
        private static string[] ReadSchema(string path)
        {
            List<string> list = new List<string>();
            string strSql = string.Empty;
            foreach (string line in File.ReadAllLines(path))
            {
                // Only whole-line comments are skipped. A -- after SQL on the same line stays in
                // the statement.
                if (line.TrimStart().StartsWith("--")) continue;
                strSql += line + "\n";
                // A statement ends at any line whose last non-blank character is ;, even inside a
                // string literal.
                if (line.TrimEnd().EndsWith(";"))
                {
                    list.Add(strSql);
                    strSql = string.Empty;
                }
            }
            // Trailing text with no closing ; is still run as the last statement.
            if (strSql.Trim().Length > 0)
                list.Add(strSql);
            return list.ToArray();
        }
    }
}
