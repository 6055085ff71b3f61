using System.Data;
using System.IO;
using System.Linq;
using SysKobo.DBService;
using Xunit;

namespace Tests
{
    // The web service test needs stubs/WebSqlService/start.sh to have run.
    public class DBServiceTests
    {
        private const string WebUrl = "http://127.0.0.1:18080";

        private static websqlcmd MainDB()
        {
            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd cmd = dbsvex.SetDataServer(null, "orcl_okitlhr", "");
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            return cmd;
        }

        private static void CreateFileData(websqlcmd cmd)
        {
            cmd.ExecuteNonQuery(new[] { "create table if not exists T_FILEDATA (SID varchar(20), TITLE varchar(200), TXT text, DATABUF " + (cmd.DBType == DBparam.DBT.SQLite ? "blob" : "bytea") + ")",
                                        "delete from T_FILEDATA where SID = '990001'" });
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
        }

        [Fact]
        public void FillGivesOneTablePerStatementInOrder()
        {
            websqlcmd cmd = MainDB();
            DataSet ds = cmd.fill(new[] { "select " + cmd.decode("1", "1", "'Hide'", "''") + " d", null, "select " + cmd.sysdate1() + " t", null });

            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            Assert.Equal("Hide", ds.Tables[0].Rows[0]["d"]);
            Assert.Empty(ds.Tables[1].Rows);
            Assert.NotEqual("", ds.Tables[2].Rows[0]["t"].ToString());
            Assert.Equal(DBparam.DBT.SQLite, cmd.DBType);
        }

        [Fact]
        public void BadStatementIsKeptOnTheCommand()
        {
            websqlcmd cmd = MainDB();
            cmd.fill(new[] { "select * from NO_SUCH_TABLE" });

            Assert.True(dbsvex.IsServiceError(cmd));
            Assert.Contains("NO_SUCH_TABLE", cmd.ws_errorMsg);

            // 配列は 1 トランザクション：途中で失敗すれば前の文も戻る
            cmd.ExecuteNonQuery(new[] { "create table if not exists T_DBTEST (N int)", "delete from T_DBTEST" });
            cmd.ExecuteNonQuery(new[] { "insert into T_DBTEST values (1)", "insert into NO_SUCH_TABLE values (1)" });
            Assert.True(dbsvex.IsServiceError(cmd));
            Assert.Equal("0", cmd.ExecuteScalar("select count(*) from T_DBTEST"));
            Assert.False(dbsvex.IsServiceError(cmd));
        }

        [Fact]
        public void BlobIsStoredAndReadBack()
        {
            websqlcmd cmd = MainDB();
            CreateFileData(cmd);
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
            string other = Path.Combine(Path.GetDirectoryName(cmd.GetDatabase()), "Other.sqlite");
            File.Delete(other);
            File.WriteAllBytes(other, new byte[0]);
            cmd.ExecuteNonQuery(new[] { "create table if not exists DBB_DBMS (DB_NO int, DB_TYPE int, DB_APP varchar(50), DB_CONNECT int, DB_NAME varchar(200), DB_UID varchar(50), DB_PWD varchar(50), DB_DRIVER varchar(100), DB_URL varchar(200))",
                                        "delete from DBB_DBMS where DB_APP = 'testother'",
                                        "insert into DBB_DBMS (DB_NO, DB_TYPE, DB_APP, DB_NAME) values (99, 1, 'testother', '" + other + "')" });
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);

            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd wOther = dbsvex.SetDataServer(null, "testother");
            wOther.ExecuteNonQuery(new[] { "create table ONLY_OTHER (N int)" });

            Assert.False(dbsvex.IsServiceError(wOther), wOther.ws_errorMsg);
            Assert.Equal(other, wOther.GetDatabase());
            cmd.fill1("select * from ONLY_OTHER");
            Assert.True(dbsvex.IsServiceError(cmd));
        }

        [Fact]
        public void WebServiceAnswersOnPostgreSQL()
        {
            DBparam par = new DBparam((int)DBparam.DBT.ORACLE, "", "", "", "orcl", webservice.SetDefaultUrlFile(WebUrl, 1));
            websqlcmd cmd = new websqlcmd(null, par, null);
            CreateFileData(cmd);
            byte[] buf = { 0, 13, 10, 255 };

            cmd.CRLFExecuteNonQuery(new[] { "insert into T_FILEDATA (SID, TXT, DATABUF) values ('990001', 'a\r\nb', :blobdata)" }, buf);
            DataSet ds = cmd.fill(new[] { "select TXT, DATABUF from T_FILEDATA where SID = '990001'", null, "select 1 + 1 n" });

            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            Assert.Equal("a\r\nb", ds.Tables[0].Rows[0]["TXT"]);
            Assert.Equal(buf, (byte[])ds.Tables[0].Rows[0]["DATABUF"]);
            Assert.Equal("2", ds.Tables[2].Rows[0]["n"].ToString());
            Assert.Contains("PostgreSQL", cmd.ServiceVersion());
        }
    }
}
