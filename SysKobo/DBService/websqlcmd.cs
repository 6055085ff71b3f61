using System;
using System.Data;

namespace SysKobo.DBService
{
    // skeleton: replaced by the database layer
    public class websqlcmd : IDisposable
    {
        public string ws_errorMsg = string.Empty;
        public string IPAddress = string.Empty;
        public DBparam.DBT DBType { get; private set; }
        public websqlcmd(object owner, DBparam db, DBparam errlog) { DBType = DBparam.DBT.SQLite; }
        public DataSet fill(string[] sql) { return new DataSet(); }
        public DataSet fill1(string sql) { return fill(new[] { sql }); }
        public void ExecuteNonQuery(string[] sql) { }
        public void ExecuteNonQuery1(string sql) { }
        public void CRLFExecuteNonQuery(string[] sql) { }
        public void CRLFExecuteNonQuery(string[] sql, byte[] blob) { }
        public string ExecuteScalar(string sql) { return string.Empty; }
        public string sysdate1() { return "datetime('now','localtime')"; }
        public string decode(string col, string val, string then, string other) { return string.Format("case when {0} = {1} then {2} else {3} end", col, val, then, other); }
        public string ServiceVersion() { return string.Empty; }
        public string GetDatabase() { return string.Empty; }
        public void Dispose() { }
    }
}
