using System.Data;
using System.IO;
using System.Linq;
using SysKobo.DBService;
using Xunit;

namespace Tests
{
    public class DBServiceTests
    {
        /// <summary>
        /// Connects to "orcl_okitlhr" and stops the test at once on a service error, so later
        /// asserts never run on a dead command.
        /// </summary>
        private static websqlcmd MainDB()
        {
            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd cmd = dbsvex.SetDataServer(null, "orcl_okitlhr", "");
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            return cmd;
        }

        [Fact]
        public void FillGivesOneTablePerStatementInOrder()
        {
            websqlcmd cmd = MainDB();
            // A null entry still yields a table, so statement i always maps to Tables[i]. Of the
            // four tables, Tables[1] is empty.
            DataSet ds = cmd.fill(new[] { "select " + cmd.decode("1", "1", "'Hide'", "''") + " d", null, "select " + cmd.sysdate1() + " t", null });

            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            Assert.Equal("Hide", ds.Tables[0].Rows[0]["d"]);
            Assert.Empty(ds.Tables[1].Rows);
            Assert.NotEqual("", ds.Tables[2].Rows[0]["t"].ToString());
            // The main database is reached as SQLite, which decode and sysdate1 must produce SQL
            // for.
            Assert.Equal(DBparam.DBT.SQLite, cmd.DBType);
        }

        [Fact]
        public void BadStatementIsKeptOnTheCommand()
        {
            websqlcmd cmd = MainDB();
            // A failing statement does not throw; the error stays on the command in ws_errorMsg.
            cmd.fill(new[] { "select * from NO_SUCH_TABLE" });

            Assert.True(dbsvex.IsServiceError(cmd));
            Assert.Contains("NO_SUCH_TABLE", cmd.ws_errorMsg);

            // 配列は 1 トランザクション：途中で失敗すれば前の文も戻る
            cmd.ExecuteNonQuery(new[] { "create table if not exists T_DBTEST (N int)", "delete from T_DBTEST" });
            cmd.ExecuteNonQuery(new[] { "insert into T_DBTEST values (1)", "insert into NO_SUCH_TABLE values (1)" });
            Assert.True(dbsvex.IsServiceError(cmd));
            // The insert of 1 was rolled back with the failing statement, so the count stays 0. A
            // successful call clears the previous error.
            Assert.Equal("0", cmd.ExecuteScalar("select count(*) from T_DBTEST"));
            Assert.False(dbsvex.IsServiceError(cmd));
        }

        [Fact]
        public void BlobIsStoredAndReadBack()
        {
            websqlcmd cmd = MainDB();
            // The old row is deleted first so reruns do not collide on SID 990001.
            cmd.ExecuteNonQuery(new[] { "delete from T_FILEDATA where SID = '990001'" });
            // All 256 byte values, 0 to 255, so any byte lost or changed as text shows up in the
            // compare.
            byte[] buf = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();

            cmd.CRLFExecuteNonQuery(new[] { "insert into T_FILEDATA (SID, TITLE, DATABUF) values ('990001', 'b', :blobdata)" }, buf);
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);

            DataSet ds = cmd.fill(new[] { "select DATABUF from T_FILEDATA where SID = '990001'" });
            Assert.Equal(buf, (byte[])ds.Tables[0].Rows[0]["DATABUF"]);
        }

        [Fact]
        public void DBB_DBMSRowNamesAnotherConnection()
        {
            websqlcmd cmd = MainDB();
            // Other.sqlite sits beside the main database file and is recreated empty on each run.
            string other = Path.Combine(Path.GetDirectoryName(cmd.GetDatabase()), "Other.sqlite");
            File.Delete(other);
            File.WriteAllBytes(other, new byte[0]);
            // Row 99 under DB_APP "testother" names the other file as its database; the earlier
            // row is deleted first for reruns.
            cmd.ExecuteNonQuery(new[] { "create table if not exists DBB_DBMS (DB_NO int, DB_TYPE int, DB_APP varchar(50), DB_CONNECT int, DB_NAME varchar(200), DB_UID varchar(50), DB_PWD varchar(50), DB_DRIVER varchar(100), DB_URL varchar(200))",
                                        "delete from DBB_DBMS where DB_APP = 'testother'",
                                        "insert into DBB_DBMS (DB_NO, DB_TYPE, DB_APP, DB_NAME) values (99, 1, 'testother', '" + other + "')" });
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);

            // Initialized again after the row is added, before "testother" is looked up.
            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd wOther = dbsvex.SetDataServer(null, "testother");
            wOther.ExecuteNonQuery(new[] { "create table ONLY_OTHER (N int)" });

            Assert.False(dbsvex.IsServiceError(wOther), wOther.ws_errorMsg);
            Assert.Equal(other, wOther.GetDatabase());
            // The table made through wOther must be missing from the main database, which shows
            // the two commands use different files.
            cmd.fill1("select * from ONLY_OTHER");
            Assert.True(dbsvex.IsServiceError(cmd));
        }
    }
}
