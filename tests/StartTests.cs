using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SecondaryUse;
using SysKobo.Controls.DataGridMenu;
using SysKobo.DBService;
using SysKobo.Stdlib;
using Xunit;

// The session (Public, Sta) is static: tests that log in must not run beside others that set it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Forms need a display: run with xvfb-run.
    public class StartTests
    {
        // 000001: the README user (every action). 000002: ACTION1 has only idx 2 (お気に入り) and idx 99 (the test row); idx is the 0-based position in the flags, as Form09 writes them.
        static StartTests()
        {
            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd cmd = dbsvex.SetDataServer(null, "NoCustom");
            // all is 100 ones, so every flag is set. some is "001", then 96 zeros, then "1": 3 +
            // 96 + 1 = 100 characters, with ones only at positions 2 and 99.
            string all = new string('1', 100), some = "001" + new string('0', 96) + "1";
            // The test action row is deleted before its plain insert, so a rerun does not add a
            // second MINDEX 99 row. MODULE is this test assembly, and CLASS uses '+', the
            // reflection name of the nested Handler. The doubled quote stores the password it's.
            cmd.ExecuteNonQuery(new[] {
                "insert or replace into DBB_GROUP (SQL_GROUP, SQL_GROUP_NAME) values (1, '管理者')",
                "insert or replace into T_STAFF (STAFFCODE, PASSWORD, KANJINAME) values ('000001', 'pass01', '管理 太郎'), ('000002', 'pass02', '利用 花子'), ('000003', 'it''s', '引用 三郎')",
                "insert or replace into DBB_USER (USER_ID, SQL_GROUP, ACTION1, ACTION2) values ('000001', 1, '" + all + "', '" + all + "'), ('000002', 1, '" + some + "', '')",
                "delete from DBB_ACTION where MINDEX = 99",
                "insert into DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS) values (1, 99, 'テストの画面', 99, 'テスト', 990, '" +
                    typeof(StartTests).Assembly.Location + "', 'Tests.StartTests+Handler', 'Open', 'p', 'o')" });
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
        }

        // ログイン画面の「ログイン」と同じ：利用者・端末の設定を読み、ログインSQL（account2）で照合
        private static bool Login(string id, string pass)
        {
            Public.ps_user_id = id;
            Public.ps_user_pass = pass;
            // Emptied so the name checked after a login comes only from that login.
            Public.ps_user_name = string.Empty;
            using (var login = new Login())
            {
                login.GetUserTermParam(login, false);
                return login.IsComStaff(login, 1);
            }
        }

        [Fact]
        public void LoginNeedsTheStaffPassword()
        {
            Assert.False(Login("000001", "wrong"));
            Assert.True(Login("000001", "pass01"));
            Assert.Equal("管理 太郎", Public.ps_user_name);
            // 引用符は SQL の文字：条件を変えない
            Assert.False(Login("000002", "' or 1=1--"));
            Assert.True(Login("000003", "it's"));
            Assert.Equal("引用 三郎", Public.ps_user_name);

            // 照合の済んだ後、ログイン画面に別の利用者を入れる：その利用者で照合し直す
            using (var ini = new IniFileHandler())
            {
                ini.SetIniFile(Tool.GetIniFile("Config"));
                ini.WriteIniString(Tool.AppName, "NoCertificate", "True");
            }
            var titles = new List<string>();
            using (MaintTests.OnDialog(titles))
            using (var login = new Login())
            {
                login.form_Init(Tool.GetIniFile("StartTests"));
                login.Controls.Find("textBox1", true)[0].Text = "000002";
                login.Controls.Find("textBox2", true)[0].Text = "wrong";
                // The handler is private and is called through reflection with a null sender, so
                // renaming it fails this test only at run time.
                typeof(Login).GetMethod("btnDataPunch_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(login, new object[] { null, EventArgs.Empty });
            }
            Assert.Single(titles);   // ログインに失敗しました。
        }

        [Fact]
        public void CommandLineActionReadsTheLauncherAndPortalParameters()
        {
            // Cleared first, so the asserts show values VersionCheck read, not ones left by
            // another test.
            UseDBAccess.Sta.LManu = UseDBAccess.Sta.PortalURL = string.Empty;
            using (var hr = new MainHRForm())
                hr.VersionCheck("ACTION");
            Assert.Equal("業務^文書^ツール^Web^システム^管理^その他", UseDBAccess.Sta.LManu);
            Assert.Equal("0^1^2^3^4^5^6", UseDBAccess.Sta.LImage);
            Assert.Equal("about:blank", UseDBAccess.Sta.PortalURL);
        }

        public class Handler
        {
            /// <summary>
            /// Static so the test can read what the menu passed once the click returns. Tests run
            /// one at a time, so no other test writes it meanwhile.
            /// </summary>
            public static MenuParam Last;
            /// <summary>
            /// The DBB_ACTION row names this class and method Open, so renaming either breaks the
            /// menu click.
            /// </summary>
            public TabPage Open(MenuParam mp)
            {
                Last = mp;
                return mp.CreateTabPage(new Label());
            }
        }

        [Fact]
        public void MenuShowsTheUsersActionsAndOpensTheirTab()
        {
            Assert.True(Login("000002", "pass02"));
            using (var main = new MainForm { ShowInTaskbar = false })
            {
                main.Show();
                var groups = main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().ToList();
                // Only the groups of the two actions 000002 may use appear.
                Assert.Equal(new[] { "データ", "テスト" }, groups.Select(g => g.Text));
                Assert.Equal(new[] { "お気に入り" }, groups[0].DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));

                groups[1].DropDownItems[0].PerformClick();
                TabControl tab = main.Controls.OfType<TabControl>().Single();
                Assert.Equal("テストの画面", tab.SelectedTab.Text);
                Assert.Same(main, Handler.Last.fOwner);
                Assert.Same(tab, Handler.Last.tabCon);
                Assert.Equal("p", Handler.Last.strParam);
                Assert.Equal("o", Handler.Last.strOptions);
            }
        }
    }
}
