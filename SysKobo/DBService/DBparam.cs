namespace SysKobo.DBService
{
    // skeleton: replaced by the database layer
    public class DBparam
    {
        public enum DBT { SQLite = 1, ORACLE = 2, Oracle = 2, ODBC = 3 }
        public int DBtype;
        public int TimeOut;
        public string Connection, Uid, Pwd, Database, Url;
        public DBparam(int dbtype, string connection, string uid, string pwd, string database, string url)
        {
            DBtype = dbtype; Connection = connection; Uid = uid; Pwd = pwd; Database = database; Url = url;
        }
    }
}
