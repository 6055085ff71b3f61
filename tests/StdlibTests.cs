using System.IO;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Stdlib;
using Xunit;

namespace Tests
{
    public class StdlibTests
    {
        [Fact]
        public void IniFile_WriteThenRead()
        {
            string path = Path.Combine(Path.GetTempPath(), "stdlib_test.ini");
            // File.Delete does not throw on a missing file. Starting from no file keeps values
            // from earlier runs out.
            File.Delete(path);
            using (var ini = new IniFileHandler(path))
            {
                ini.WriteIniString("UserControl11", "Width", "120");
                ini.WriteIniString("bbsql", "url", "http://127.0.0.1/");
                // Writing the same key again replaces it: 120 becomes 150.
                ini.WriteIniString("UserControl11", "Width", "150");
                Assert.Equal(150, ini.GetIniInt("UserControl11", "Width", 0));
                Assert.Equal("http://127.0.0.1/", ini.GetIniString("bbsql", "url"));
                Assert.Equal("def", ini.GetIniString("bbsql", "none", "def"));
                Assert.True(ini.GetIniBool("bbsql", "url", true));
            }
        }

        [Fact]
        public void PathAndUserReplace()
        {
            Assert.Equal(Tool.GetAppPath() + @"\Contents\image", Tool.PathReplace(@"@ExecutablePath@\Contents\image"));
            Assert.Equal("", Tool.PathReplace(null, ""));
            Public.ps_user_id = "000001";
            Public.ps_user_pass = "pass01";
            Assert.Equal("where ID='000001' and PW='pass01'", Tool.UserReplace("where ID='@@ID@@' and PW='@@PASS@@'"));
        }

        [Fact]
        public void StringRules()
        {
            // The first argument that is neither null nor empty wins: "99" comes before "1".
            Assert.Equal("99", Tool.IsString(null, "", "99", "1"));
            Assert.Equal("", Tool.IsString("", null));
            // Leading blanks are skipped and digits are read up to the first non-digit: " 12ab"
            // gives 12.
            Assert.Equal(12, Tool.atoi(" 12ab"));
            Assert.Equal(0, Tool.atoi(null));
            Assert.Equal(-3, Tool.atoi("-3"));
            Assert.False(Tool.IsNoEmpty(System.DBNull.Value));
            Assert.Equal("select 1", Tool.ToEDString(Tool.ToBase64String("select 1")));
        }

        [Fact]
        public void SetError_MarksEmptyField()
        {
            using (var ep = new ErrorProvider())
            using (var id = new TextBox())
            using (var pass = new TextBox { Text = "x" })
            {
                errinfo.SetError(ep, id);
                errinfo.SetError(ep, pass);
                Assert.True(errinfo.GetError(ep));
                Assert.Equal("", ep.GetError(pass));
                id.Text = "000001";
                // Cleared before the second round, so only the current texts decide the result.
                ep.Clear();
                errinfo.SetError(ep, id);
                errinfo.SetError(ep, pass);
                Assert.False(errinfo.GetError(ep));
            }
        }
    }
}
