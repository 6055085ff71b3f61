using System;
using System.Collections;
using System.Data.Odbc;
using System.Linq;
using System.Reflection;
using BBSQL_CHK_for.NET2;
using SysKobo.Stdlib;
using Xunit;

namespace Tests
{
    // The DB tests need stubs/WebSqlService/start.sh to have run (database orcl, web service at 18080).
    public class BBSQLTests
    {
        /// <summary>
        /// The test database on port 5433. Callers put "Driver=" in front of it, and one test swaps
        /// the database name to get a server without v$session.
        /// </summary>
        private const string OdbcDriver = "{PostgreSQL Unicode};Server=127.0.0.1;Port=5433;Database=orcl;Uid=postgres";
        /// <summary>
        /// This is 158 characters, so PutSessions stores it as pieces of 64, 64 and 30. It must
        /// contain no single quote, because each piece is pasted into a SQL literal unescaped.
        /// </summary>
        private const string Sql = "select e.empno, e.ename, d.dname, sum(s.amount) from emp e, dept d, sales s where e.deptno = d.deptno and s.empno = e.empno group by e.empno, e.ename, d.dname";

        // clsCommon is internal and frmMain.CheckSQL private
        private static object Call(Type type, string name, params object[] args)
        {
            // Static lookup of any visibility. A wrong name gives a null method and a
            // NullReferenceException here. An overloaded name throws AmbiguousMatchException.
            return type.GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
        }

        /// <summary>
        /// Looked up by name from DB's assembly; if the class is renamed this is null and every
        /// Call on it fails.
        /// </summary>
        private static readonly Type clsCommon = typeof(DB).Assembly.GetType("BBSQL_CHK_for.NET2.clsCommon");

        // 監視対象のセッション：9001 は 3 片の SQL で 30 秒、9002 は 2 秒（閾値未満）
        private static void PutSessions()
        {
            using (OdbcConnection con = new OdbcConnection("Driver=" + OdbcDriver))
            {
                con.Open();
                // Ceiling division: (158 + 63) / 64 = 3 pieces. Math.Min trims the last piece to
                // 30 so Substring stays in range.
                string[] pieces = Enumerable.Range(0, (Sql.Length + 63) / 64).Select(i => Sql.Substring(i * 64, Math.Min(64, Sql.Length - i * 64))).ToArray();
                // Only rows with a TEST address or sid above 9000 are removed first, so the test
                // can be rerun without touching other sessions.
                string strSQL = "delete from v$sqltext where address like 'TEST%'; delete from v$session where sid > 9000;"
                    + "insert into v$session (sid, schemaname, status, terminal, program, last_call_et, sql_address, sql_hash_value) values"
                    + " (9001, 'SCOTT', 'ACTIVE', 'TEST-9001', 'test.exe', 30, 'TEST9001', 1), (9002, 'SCOTT', 'ACTIVE', 'TEST-9002', 'test.exe', 2, 'TEST9002', 2);"
                    + "insert into v$sqltext values ('TEST9002', 2, 0, 'select 1');";
                // Pieces go in last to first, so the joined text comes out right only if they are
                // ordered by their piece number, not by insertion order.
                for (int i = pieces.Length - 1; i >= 0; i--)
                    strSQL += string.Format("insert into v$sqltext values ('TEST9001', 1, {0}, '{1}');", i, pieces[i]);
                new OdbcCommand(strSQL, con).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The same check runs through the provider for type 0 and through ODBC for type 2.
        /// GetException2 names the provider that was used.
        /// </summary>
        [Theory]
        [InlineData(0, "User Id=scott; Password=tiger; Data Source=bbsql;", "Oracle Data Provider for .NET")]
        [InlineData(2, "Driver=" + OdbcDriver + "; Uid=postgres; Pwd=; DBQ=bbsql;", "ODBC")]
        public void MonitorSqlRunsThroughEitherProviderAndJoinsThePieces(int nDBType, string strConn, string strProvider)
        {
            PutSessions();
            // The bbsql "cyberen" entry of the user ini is pointed at the local web service before
            // the database is opened.
            new IniFileHandler(Tool.GetIniFile(UseDBAccess.Sta.strIniUser)).WriteIniString("bbsql", "cyberen", "http://127.0.0.1:18080");

            Assert.True(DB.OpenDB(strConn, nDBType), DB.GetException());
            Assert.Equal(strProvider, DB.GetException2());
            // CheckSQL gets a null first argument. GetSQL(5) supplies the monitoring query.
            CheckSQLResult result = (CheckSQLResult)Call(typeof(frmMain), "CheckSQL", null, (string)Call(clsCommon, "GetSQL", 5), "key");
            DB.CloseDB();

            Assert.False(DB.IsOpen());
            Assert.Null(result.ex);
            // Only test sessions are kept, since the server may list others. 9002 is dropped for
            // its 2 seconds, so exactly one line remains. From index 2 the fields are terminal,
            // seconds, program and the joined SQL.
            string[][] lines = result.alSQL.Cast<string[]>().Where(s => s[2].StartsWith("TEST-")).ToArray();
            Assert.Single(lines);
            Assert.Equal(new[] { "TEST-9001", "30", "test.exe", Sql }, lines[0].Skip(2));
        }

        [Fact]
        public void OdbcConnectionFailureIsReported()
        {
            // Nothing listens on port 1, so opening fails and the error text must name the port.
            Assert.False(DB.OpenDB("Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=1;Database=orcl;Uid=postgres", 2));
            Assert.False(DB.IsOpen());
            Assert.Contains("port 1", DB.GetException());
        }

        [Fact]
        public void MonitorSqlErrorIsReported()
        {
            // v$session のないデータベース：監視SQLが失敗する
            Assert.True(DB.OpenDB("Driver=" + OdbcDriver.Replace("Database=orcl", "Database=postgres"), 2), DB.GetException());
            // This database has no v$sqltext, so the monitoring query fails inside CheckSQL.
            CheckSQLResult result = (CheckSQLResult)Call(typeof(frmMain), "CheckSQL", null, (string)Call(clsCommon, "GetSQL", 5), "key");

            // A failed check leaves the connection closed, with no SQL list and the exception kept
            // on the result.
            Assert.False(DB.IsOpen());
            Assert.Null(result.alSQL);
            Assert.Contains("v$sqltext", result.ex.Message);
        }

        [Fact]
        public void OdbcCommandsRunInTheOpenTransaction()
        {
            ODBCEx odbc = new ODBCEx();
            Assert.True(odbc.OpenDB("Driver=" + OdbcDriver), odbc.m_strException);
            // Both the scalar and the data set must run inside the open transaction; Rollback only
            // succeeds if it is still active.
            Assert.True(odbc.BeginTransaction());
            Assert.Equal("1", Convert.ToString(odbc.sqlExecuteScalar("select 1")));
            Assert.Equal(1, odbc.GetDataSet("select 1").Tables[0].Rows.Count);
            Assert.True(odbc.Rollback());
            odbc.CloseDB();
        }

        [Theory]
        [InlineData("5", true)]
        [InlineData("0", true)]
        [InlineData("abc", false)]
        [InlineData("", false)]
        [InlineData("５", false)]
        public void TimeBoxesAcceptHalfWidthNumbersOnly(string strText, bool bNumeric)
        {
            // The full-width digit must be rejected, although char.IsDigit accepts it. The empty
            // string is not numeric either.
            Assert.Equal(bNumeric, (bool)Call(clsCommon, "IsNumeric", strText));
        }
    }
}
