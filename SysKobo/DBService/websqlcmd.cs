using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Mono.Data.Sqlite;
using SysKobo.Stdlib;

namespace SysKobo.DBService
{
    /// <summary>
    /// SQL の実行：SQLite・ODBC は ADO.NET、Url があれば Web SQL サービスへ送る。
    /// エラーは ws_errorMsg に残して errinfo へ記録し、呼び出し元へは投げない。
    /// </summary>
    public class websqlcmd : IDisposable
    {
        /// <summary>
        /// The errlog argument is not stored. All logging goes through errinfo with this owner.
        /// </summary>
        private readonly object owner;
        private readonly DBparam dbPar;

        /// <summary>最後のエラー（なければ空）</summary>
        public string ws_errorMsg = string.Empty;

        /// <param name="errlog">エラーログの接続（記録は errinfo が行う）</param>
        public websqlcmd(object owner, DBparam db, DBparam errlog)
        {
            this.owner = owner;
            this.dbPar = db;
        }

        public DBparam.DBT DBType
        {
            get { return (DBparam.DBT)dbPar.DBtype; }
        }

        private bool IsWeb
        {
            // A non-empty Url sends every call to the service, whatever DBtype says.
            get { return Tool.IsNoEmpty(dbPar.Url); }
        }

        /// <summary>
        /// 端末の IP アドレス
        /// </summary>
        public string IPAddress
        {
            get
            {
                try
                {
                    // The first IPv4 non-loopback address in DNS order is returned. When there is
                    // none, or the lookup fails, the result is 127.0.0.1.
                    foreach (System.Net.IPAddress addr in Dns.GetHostAddresses(Dns.GetHostName()))
                    {
                        if (addr.AddressFamily == AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(addr))
                            return addr.ToString();
                    }
                }
                catch (SocketException)
                {
                }
                return "127.0.0.1";
            }
        }

        public string GetDatabase()
        {
            return Tool.IsNoEmpty(dbPar.Database) ? dbPar.Database : dbPar.Connection;
        }

        /// <summary>
        /// Web SQL サービスの版（サービスを使わないときは空）
        /// </summary>
        public string ServiceVersion()
        {
            if (!IsWeb) return string.Empty;
            // Run returns null on failure, so this gives an empty string and ws_errorMsg holds the
            // error.
            return Run(nameof(ServiceVersion), null, () =>
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = System.Text.Encoding.UTF8;
                    return wc.DownloadString(dbPar.Url);
                }
            }) ?? string.Empty;
        }

        /// <summary>
        /// 現在時刻の SQL 式（データベースサーバ時刻）
        /// </summary>
        public string sysdate1()
        {
            switch (DBType)
            {
                // 'localtime' converts SQLite's UTC 'now' to the local time of the process that
                // opens the file.
                case DBparam.DBT.SQLite: return "datetime('now','localtime')";
                case DBparam.DBT.ORACLE: return "sysdate";
                default: return "CURRENT_TIMESTAMP";
            }
        }

        /// <summary>
        /// decode を DB 区分に合わせて書く（Oracle 以外は case...when）
        /// </summary>
        public string decode(string col, string val, string then, string els)
        {
            // The arguments are inserted as raw SQL, so literals must arrive quoted. For example,
            // decode("KBN","'1'","'A'","'B'") gives " case KBN when '1' then 'A' else 'B' end ".
            if (DBType == DBparam.DBT.ORACLE)
                return " decode(" + col + "," + val + "," + then + "," + els + ") ";
            return " case " + col + " when " + val + " then " + then + " else " + els + " end ";
        }

        /// <summary>
        /// SELECT を実行する。テーブル i が sql[i] の結果（null は空のテーブル）
        /// </summary>
        public DataSet fill(string[] sql)
        {
            // Created before Run, so on failure the caller gets an empty or partial DataSet, never
            // null. The web path replaces it with the service's reply.
            DataSet ds = new DataSet();
            Run(nameof(fill), sql, () =>
            {
                if (IsWeb)
                {
                    ds = Post("fill", sql, null);
                    return 0;
                }
                using (DbConnection con = Open())
                {
                    for (int i = 0; i < sql.Length; i++)
                    {
                        // The table is added before the null check, so Tables[i] always lines up
                        // with sql[i].
                        DataTable tb = ds.Tables.Add("Table" + i);
                        if (sql[i] == null) continue;
                        using (DbDataAdapter da = Factory.CreateDataAdapter())
                        {
                            da.SelectCommand = Command(con, sql[i], null);
                            da.Fill(tb);
                        }
                    }
                }
                return 0;
            });
            return ds;
        }

        public DataSet fill1(string sql)
        {
            return fill(new string[] { sql });
        }

        /// <summary>
        /// 先頭行の先頭列（なければ空）
        /// </summary>
        public string ExecuteScalar(string sql)
        {
            DataSet ds = fill1(sql);
            // An empty result, or a DBNull in the first cell, both give an empty string.
            if (ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1 || ds.Tables[0].Columns.Count < 1)
                return string.Empty;
            return ds.Tables[0].Rows[0][0].ToString();
        }

        public void ExecuteNonQuery(string[] sql)
        {
            Execute(nameof(ExecuteNonQuery), sql, null);
        }

        public void ExecuteNonQuery1(string sql)
        {
            ExecuteNonQuery(new string[] { sql });
        }

        /// <summary>
        /// 改行を含む SQL を実行する（改行はそのまま渡る）
        /// </summary>
        public void CRLFExecuteNonQuery(string[] sql)
        {
            Execute(nameof(CRLFExecuteNonQuery), sql, null);
        }

        /// <summary>
        /// :blobdata にバイナリを割り当てて実行する
        /// </summary>
        public void CRLFExecuteNonQuery(string[] sql, byte[] blob)
        {
            Execute(nameof(CRLFExecuteNonQuery), sql, blob);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// 接続できるか確かめる（dbsvex.SetDataServer）
        /// </summary>
        internal void Connect()
        {
            Run(nameof(Connect), null, () =>
            {
                // With the service, nothing is contacted here, so a bad Url only shows up on the
                // first real call.
                if (!IsWeb)
                    Open().Dispose();
                return 0;
            });
        }

        // 配列の SQL を 1 トランザクションで実行する
        private void Execute(string method, string[] sql, byte[] blob)
        {
            Run(method, sql, () =>
            {
                if (IsWeb)
                {
                    Post("execute", sql, blob);
                    return 0;
                }
                using (DbConnection con = Open())
                using (DbTransaction tr = con.BeginTransaction())
                {
                    foreach (string s in sql)
                    {
                        if (s == null) continue;
                        // The same blob is bound to every statement that mentions :blobdata.
                        using (DbCommand cmd = Command(con, s, blob))
                        {
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tr.Commit();
                }
                return 0;
            });
        }

        // エラーを ws_errorMsg に残し、ログに書く
        private T Run<T>(string method, string[] sql, Func<T> func)
        {
            // Reset on every call, so ws_errorMsg only describes the latest call and must be
            // checked after each one.
            ws_errorMsg = string.Empty;
            try
            {
                return func();
            }
            catch (Exception ex)
            {
                ws_errorMsg = ex.Message;
                string msg = ex.Message;
                if (sql != null)
                    msg += Environment.NewLine + string.Join(Environment.NewLine, sql);
                errinfo.WarningLog(owner, msg, method);
                return default(T);
            }
        }

        private DbProviderFactory Factory
        {
            // Every type other than SQLite, Oracle included, goes through ODBC when there is no
            // Url.
            get { return DBType == DBparam.DBT.SQLite ? SqliteFactory.Instance : OdbcFactory.Instance; }
        }

        private DbConnection Open()
        {
            DbConnection con = Factory.CreateConnection();
            // FailIfMissing makes a missing file an error instead of silently creating an empty
            // database.
            if (DBType == DBparam.DBT.SQLite)
                con.ConnectionString = "Data Source=" + dbPar.Database + ";FailIfMissing=True";
            else
                con.ConnectionString = dbPar.Connection + (Tool.IsNoEmpty(dbPar.Uid) ? ";Uid=" + dbPar.Uid + ";Pwd=" + dbPar.Pwd : string.Empty);
            try
            {
                con.Open();
            }
            catch
            {
                // Disposed on failure so a half-open connection is not leaked; throw keeps the
                // original stack.
                con.Dispose();
                throw;
            }
            return con;
        }

        private DbCommand Command(DbConnection con, string sql, byte[] blob)
        {
            DbCommand cmd = con.CreateCommand();
            cmd.CommandText = sql;
            // TimeOut is in seconds, as for CommandTimeout. Zero or less keeps the provider
            // default.
            if (dbPar.TimeOut > 0)
                cmd.CommandTimeout = dbPar.TimeOut;
            // The match is plain text, so :blobdata inside a literal also counts. Only one
            // parameter is added, so with ODBC the statement should use :blobdata once.
            if (blob != null && sql.Contains(":blobdata"))
            {
                DbParameter par = cmd.CreateParameter();
                par.DbType = DbType.Binary;
                par.Value = blob;
                if (DBType == DBparam.DBT.SQLite)
                {
                    par.ParameterName = ":blobdata";
                }
                else
                {
                    // ODBC は位置パラメータ
                    cmd.CommandText = sql.Replace(":blobdata", "?");
                }
                cmd.Parameters.Add(par);
            }
            return cmd;
        }

        // Web SQL サービスへ送る：要求も応答も DataSet の XML（改行は文字参照で保つ）
        private DataSet Post(string method, string[] sql, byte[] blob)
        {
            DataSet req = new DataSet("websql");
            DataTable tb = req.Tables.Add("request");
            tb.Columns.Add("method", typeof(string));
            tb.Columns.Add("blob", typeof(byte[]));
            // A null blob is stored as DBNull, so the request row always exists.
            tb.Rows.Add(method, blob);
            tb = req.Tables.Add("sql");
            tb.Columns.Add("text", typeof(string));
            // Null entries are sent as DBNull rows, keeping positions aligned with the Tables of
            // the reply.
            foreach (string s in sql)
                tb.Rows.Add(s);

            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(dbPar.Url);
            wr.Method = "POST";
            wr.ContentType = "text/xml; charset=utf-8";
            if (dbPar.TimeOut > 0)
                wr.Timeout = dbPar.TimeOut * 1000;
            using (Stream st = wr.GetRequestStream())
            using (XmlWriter xw = XmlWriter.Create(st, new XmlWriterSettings { NewLineHandling = NewLineHandling.Entitize }))
            {
                // The schema is included so the service reads typed columns, with the blob as
                // base64 bytes.
                req.WriteXml(xw, XmlWriteMode.WriteSchema);
            }
            try
            {
                using (WebResponse res = wr.GetResponse())
                using (Stream st = res.GetResponseStream())
                {
                    DataSet ds = new DataSet();
                    ds.ReadXml(st, XmlReadMode.ReadSchema);
                    return ds;
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // サービスのエラー文
                using (StreamReader sr = new StreamReader(ex.Response.GetResponseStream()))
                    throw new Exception(sr.ReadToEnd());
            }
        }
    }
}
