using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SecondaryUse;
using SysKobo.Controls.DataGridMenu;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;
using UseDBAccess;
using Xunit;

namespace Tests
{
    // Forms need a display: run with xvfb-run. The handlers are chosen from MainForm's menu (DBB_ACTION rows of MainDB.sql).
    public class MaintTests
    {
        internal static websqlcmd MainDB()
        {
            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd cmd = dbsvex.SetDataServer(null, "orcl_okitlhr", "");
            // Insert or replace lets every test call MainDB again in any order. All 100 positions
            // of ACTION1 and ACTION2 are '1' for user 000001, whose staff row LogIn signs in with.
            cmd.ExecuteNonQuery(new[] { "insert or replace into DBB_GROUP (SQL_GROUP, SQL_GROUP_NAME) values (1, '管理者')",
                                        "insert or replace into DBB_MLEVEL (SID, TXT) values (0, '基本'), (9, 'すべて')",
                                        "insert or replace into T_STAFF (STAFFCODE, PASSWORD, KANJINAME) values ('000001', 'pass01', '管理 太郎')",
                                        "insert or replace into DBB_USER (USER_ID, SQL_GROUP, ACTION1, ACTION2) values ('000001', 1, '" + new string('1', 100) + "', '" + new string('1', 100) + "')" });
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            return cmd;
        }

        private static DataRow Row(websqlcmd cmd, string sql)
        {
            DataTable dt = cmd.fill(new[] { sql }).Tables[0];
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            // SingleOrDefault gives null when no row matches and throws when more than one does.
            // Callers rely on null to check that a row is absent.
            return dt.Rows.Cast<DataRow>().SingleOrDefault();
        }

        // README の利用者 000001 でログインしたメイン画面
        internal static MainForm LogIn()
        {
            Public.ps_user_id = "000001";
            Public.ps_user_pass = "pass01";
            Public.ps_user_name = string.Empty;
            using (var login = new Login())
            {
                login.GetUserTermParam(login, false);
                Assert.True(login.IsComStaff(login, 1));
            }
            var main = new MainForm { ShowInTaskbar = false };
            main.Show();
            return main;
        }

        // メニューの項目（DBB_ACTION の題名）を選ぶ
        internal static Control Choose(MainForm main, string title)
        {
            // Only second-level menu items are searched. Single fails if the title is missing or
            // appears twice.
            main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(g => g.DropDownItems.Cast<ToolStripItem>())
                .Single(i => i.Text == title).PerformClick();
            TabControl tab = main.Controls.OfType<TabControl>().Single();
            // This is null when the selected tab holds no control, as with handlers that open a
            // modal form instead of a tab.
            return tab.SelectedTab?.Controls.Cast<Control>().SingleOrDefault();
        }

        // モーダルの画面（メッセージ・ダイアログ）が開いたら act（既定：題名を残して閉じる）
        internal static Timer OnDialog(List<string> titles, Func<Form, bool> act = null)
        {
            // A Windows Forms Timer ticks on the UI thread and keeps ticking inside a modal
            // message loop. That is how it reaches dialogs opened by ShowDialog or a message box
            // while the test is blocked on PerformClick.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The last open modal form is the topmost dialog, so a dialog opened from inside
                // another dialog is handled before the one beneath it.
                Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                // A non-null Tag marks a dialog as already recorded. Without it, every 200 ms tick
                // would add the same title again and queue another close. Any form that already
                // has its own Tag set is also skipped.
                if (dlg == null || dlg.Tag != null) return;
                dlg.Tag = "seen";
                titles.Add(dlg.Text);
                // タイマーから戻ってから（act がまたモーダルを開いても次を拾える）
                dlg.BeginInvoke((Action)(() =>
                {
                    // If act returns true, it has handled the dialog itself, for example by
                    // setting DialogResult. If act is null or returns false, the dialog is closed.
                    if (act == null || !act(dlg))
                        dlg.Close();
                }));
            };
            timer.Start();
            return timer;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search is recursive. Single requires the name to be unique across the whole
            // control tree.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Click(Control parent, string button)
        {
            parent.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == button).PerformClick();
        }

        private static string[] Column(DataGridView grid, string name)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[name].Value)).ToArray();
        }

        // 利用者登録画面（Form09 は internal：Form08 と同じく sid を設定して開く）
        private static formBase Form09(bool bTerm, string sid)
        {
            Type t = typeof(Login).Assembly.GetType("SecondaryUse.UForm.Form09");
            var f = (formBase)Activator.CreateInstance(t, new object[] { bTerm });
            f.form_Init(Tool.GetIniFile("MaintTests"), true);
            // sid is set before Show. With "990001" the form shows the stored user (see the
            // asserts after it). With an empty string it starts blank and adds a new user.
            t.GetField("sid").SetValue(f, sid);
            f.ShowInTaskbar = false;
            f.Show();
            return f;
        }

        // グループなし：登録・変更できない（メッセージ）、画面は閉じない。グループを戻すと保存して閉じる
        private static void SavedOnlyWithAGroup(Form f, List<string> titles)
        {
            int group = Find<ComboBox>(f, "comboBox1").SelectedIndex;
            // SelectedIndex -1 leaves no group chosen. The index saved above is put back
            // afterwards so the second save goes through.
            Find<ComboBox>(f, "comboBox1").SelectedIndex = -1;
            Find<Button>(f, "button40").PerformClick();
            Assert.Equal(DialogResult.None, f.DialogResult);
            // The only dialog expected is the no-group message, so titles must be empty when this
            // is called.
            Assert.Single(titles);
            titles.Clear();
            Find<ComboBox>(f, "comboBox1").SelectedIndex = group;
            Find<Button>(f, "button40").PerformClick();
            Assert.Equal(DialogResult.OK, f.DialogResult);
        }

        [Fact]
        public void Form09AddsAUserAndChangesIt()
        {
            websqlcmd cmd = MainDB();
            // The user is removed first so the add path always starts from no row, and reruns
            // pass.
            cmd.ExecuteNonQuery(new[] { "delete from DBB_USER where USER_ID = '990001'" });

            var titles = new List<string>();
            using (OnDialog(titles))
            using (var f = Form09(false, string.Empty))
            {
                Find<TextBox>(f, "textBox1").Text = "990001";
                Find<TextBox>(f, "textBox3").Text = "情報室";
                Find<Button>(f, "button40").PerformClick();
                // 利用者名が空：登録しない
                Assert.Equal(DialogResult.None, f.DialogResult);
                Assert.Null(Row(cmd, "select * from DBB_USER where USER_ID = '990001'"));

                Find<TextBox>(f, "textBox2").Text = "保守 一郎";
                Find<ListBox>(f, "listBox1").SetSelected(0, true);
                SavedOnlyWithAGroup(f, titles);
            }
            DataRow dr = Row(cmd, "select * from DBB_USER where USER_ID = '990001'");
            Assert.Equal("保守 一郎", dr["USER_NAME"]);
            Assert.Equal("情報室", dr["DEPARTMENT"]);
            Assert.Equal('1', dr["ACTION1"].ToString()[1]);   // 先頭の基本機能（DBB_ACTION idx 1）

            using (OnDialog(titles))
            using (var f = Form09(false, "990001"))
            {
                Assert.Equal("保守 一郎", Find<TextBox>(f, "textBox2").Text);
                Assert.True(Find<ListBox>(f, "listBox1").GetSelected(0));
                Find<TextBox>(f, "textBox3").Text = "経営企画";
                // "9" matches the DBB_MLEVEL row seeded in MainDB. The saved MLEVEL must read back
                // as "9".
                Find<ComboBox>(f, "comboBox3").SelectedValue = "9";
                SavedOnlyWithAGroup(f, titles);
            }
            dr = Row(cmd, "select * from DBB_USER where USER_ID = '990001'");
            Assert.Equal("経営企画", dr["DEPARTMENT"]);
            Assert.Equal("9", dr["MLEVEL"].ToString());
            Assert.Equal('1', dr["ACTION1"].ToString()[1]);
            // titles was cleared inside SavedOnlyWithAGroup, so this checks that no message
            // followed the successful save.
            Assert.Empty(titles);
        }

        [Fact]
        public void MasterMaintenanceListsUsersAndForm08DeletesOne()
        {
            websqlcmd cmd = MainDB();
            cmd.ExecuteNonQuery(new[] { "insert or replace into DBB_USER (USER_ID, USER_NAME, SQL_GROUP) values ('990002', '削除 三郎', 1)" });
            var titles = new List<string>();
            using (var main = LogIn())
            using (OnDialog(titles, dlg => { dlg.DialogResult = DialogResult.Yes; return true; }))
            {
                var users = (UseDBAccess.USuccession.Succession03)Find<TabControl>(Choose(main, "マスタ保守"), "tabControl1").TabPages[0].Controls[0];
                DataGridView grid = users.dataGridView1;
                Assert.Contains("990002", Column(grid, "利用者ID"));

                // The delete item acts on the current row, so the current cell is moved onto
                // 990002 first.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["利用者ID"].Value.ToString() == "990002").Cells["利用者名"];
                grid.ContextMenuStrip.Items["削除ToolStripMenuItem"].PerformClick();

                Assert.DoesNotContain("990002", Column(grid, "利用者ID"));
            }
            Assert.Single(titles);   // 削除します。よろしいですか？
            Assert.Null(Row(cmd, "select * from DBB_USER where USER_ID = '990002'"));
        }

        [Fact]
        public void MarisLoadRunsTheSqlFilesOfTheFolder()
        {
            MainDB();
            string dir = Path.Combine(Tool.GetPersonalPath(), "MaintTestsSQL");
            Directory.CreateDirectory(dir);
            // The folder is emptied so that the grid lists exactly 1.sql and 2.sql in that order.
            foreach (string f in Directory.GetFiles(dir)) File.Delete(f);
            // @@ID@@ becomes the signed-in user's ID (000001). That is why the row count is 1.
            File.WriteAllText(Path.Combine(dir, "1.sql"), "select USER_ID from DBB_USER where USER_ID = '@@ID@@'");
            // This statement fails on purpose. The run still goes on, and the error is recorded
            // for this file alone.
            File.WriteAllText(Path.Combine(dir, "2.sql"), "update NO_SUCH_TABLE set A = 1");
            using (var main = LogIn())
            {
                // The folder name is relative to the personal path, which is where dir was
                // created. It is written before the screen is chosen.
                main.iniFile.WriteIniString("PublicSQL", "Path", "MaintTestsSQL");
                Control maris = Choose(main, "処理状況");
                Click(maris, "toolStripButton1");

                DataGridView grid = Find<DataGridView>(maris, "dataGridView1");
                Assert.Equal(new[] { "1.sql", "2.sql" }, Column(grid, "ファイル名"));
                Assert.Equal(new[] { "完了", "エラー" }, Column(grid, "状態"));
                Assert.Equal("1", Column(grid, "件数")[0]);
                Assert.Contains("NO_SUCH_TABLE", Column(grid, "メッセージ")[1]);
            }
        }

        [Fact]
        public void EventLogFormListsTheEntries()
        {
            MainDB();
            // Mono keeps a file-based event log in this folder. The variable must be set before
            // the first EventLog call.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "MaintTestsEventLog"));
            if (!EventLog.SourceExists("MaintTests"))
                EventLog.CreateEventSource("MaintTests", "Application");
            // The Guid makes the message unique, so entries left from earlier runs cannot satisfy
            // the Contains check.
            string strMsg = "保守のテスト " + Guid.NewGuid();
            EventLog.WriteEntry("MaintTests", strMsg, EventLogEntryType.Warning, 8);
            using (var main = LogIn())
            {
                DataGridView grid = Find<DataGridView>(Choose(main, "イベントログ"), "dataGridView1");
                Assert.Contains(strMsg, Column(grid, "メッセージ"));
            }
        }

        [Fact]
        public void APPSQLMaintenanceSavesAndRunsASql()
        {
            websqlcmd cmd = MainDB();
            cmd.ExecuteNonQuery(new[] { "delete from DBB_SQL where SQL_TITLE = '保守テスト'" });
            using (var main = LogIn())
            {
                Control edit = Choose(main, "アプリケーションSQLメンテナンス");
                Click(edit, "toolStripButton1");   // 新規
                // The new SQL_NO is read after 新規 and before saving, and used to find the saved
                // row.
                string strNo = Find<TextBox>(edit, "textBox1").Text;
                Find<TextBox>(edit, "textBox3").Text = "保守テスト";
                Find<TextBox>(edit, "textBox5").Text = "select USER_ID from DBB_USER\r\nwhere USER_ID = '@@ID@@'";
                Click(edit, "toolStripButton2");   // 保存
                Click(edit, "toolStripButton4");   // 実行

                Assert.Equal("000001", Find<DataGridView>(edit, "dataGridView2").Rows[0].Cells[0].Value);
                DataRow dr = Row(cmd, "select * from DBB_SQL where SQL_NO = " + strNo);
                Assert.Equal("保守テスト", dr["SQL_TITLE"]);
                // Only "\nwhere" is checked, so the text passes whether it is stored with \r\n or
                // \n.
                Assert.Contains("\nwhere", dr["SQL_TEXT"].ToString());
                Assert.Equal("0", dr["SQL_DEL"].ToString());
            }
        }

        [Fact]
        public void ViewFormShowsTheSqlOfTheActionIni()
        {
            MainDB();
            using (var main = LogIn())
            {
                // The ini is named from the user and the action. It is written after LogIn and
                // before the screen is chosen, so the grid runs this SQL.
                new IniFileHandler(Tool.GetIniFile(Sta.strIniUser + "_" + Sta.g_ACTION.ToUpper()))
                    .WriteIniString("ViewForm", "SQL", "select PKEY from DBB_PARAM where PKEY like 'account%' order by PKEY");
                DataGridView grid = Find<DataGridView>(Choose(main, "ビューフォーム"), "dataGridView1");
                Assert.Equal(new[] { "account1", "account2", "account3" }, Column(grid, "PKEY"));
            }
        }

        [Fact]
        public void EkiDataInportReplacesTheTableWithTheTemplate()
        {
            websqlcmd cmd = MainDB();
            string csv = Path.Combine(Path.GetTempPath(), "MaintTestsStation.csv");
            File.WriteAllText(csv, "station_cd,station_name\r\n1110101,函館\r\n1110102,五稜郭\r\n");
            var titles = new List<string>();
            using (var main = LogIn())
            using (OnDialog(titles, dlg =>
                {
                    // Only the import form is filled in. Returning false lets the timer close the
                    // completion message.
                    if (dlg.Name != "InportForm") return false;
                    Find<TextBox>(dlg, "textBox1").Text = csv;
                    Find<Button>(dlg, "button2").PerformClick();
                    return true;
                }))
            {
                Choose(main, "駅データの取り込み");
                Choose(main, "駅データの取り込み");   // 2 回目も同じ行（置き換え）
            }
            Assert.Equal("2", cmd.ExecuteScalar("select count(*) from M_EKI"));
            Assert.Equal("五稜郭", Row(cmd, "select station_name from M_EKI where station_cd = '1110102'")[0]);
            Assert.Equal(4, titles.Count);   // フォームと「M_EKI に 2 件インポートしました。」が 2 回
        }

        [Fact]
        public void ExplorerListsTheFoldersAndFilesOfTheGroupFolder()
        {
            websqlcmd cmd = MainDB();
            string dir = Path.Combine(Path.GetTempPath(), "MaintTestsExplorer") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(dir, "報告書", "下書き"));
            File.WriteAllText(Path.Combine(dir, "メモ.txt"), "memo");
            // The time is read after writing. The list shows it as the short date plus the short
            // time.
            DateTime time = File.GetLastWriteTime(Path.Combine(dir, "メモ.txt"));
            cmd.ExecuteNonQuery(new[] { "update DBB_GROUP set FOLDER = '" + dir + "' where SQL_GROUP = 1" });
            var titles = new List<string>();
            using (var main = LogIn())
            using (OnDialog(titles, dlg => { dlg.DialogResult = DialogResult.Yes; return true; }))
            {
                var list = (ListView)Choose(main, "エクスプローラー");
                Assert.Equal(new[] { "報告書", "メモ.txt" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(time.ToShortDateString() + " " + time.ToShortTimeString(), list.Items[1].SubItems[3].Text);
                Assert.Empty(titles);

                // 同じ名前のファイルのドロップ：コピーしないでメッセージ
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { Path.Combine(dir, "メモ.txt") }), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
                // OnDragDrop is protected and is called through reflection, so no real drag is
                // needed.
                typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { drop });
                Assert.Equal(2, list.Items.Count);
                Assert.Single(titles);

                // フォルダの削除（確認に「はい」）
                list.Items[0].Selected = true;
                list.ContextMenuStrip.Items["削除"].PerformClick();
                Assert.Equal(new[] { "メモ.txt" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            }
            Assert.Equal("ファイルの削除の確認", titles.Last());
            Assert.False(Directory.Exists(Path.Combine(dir, "報告書")));
        }

        [Fact]
        public void InformationNeedsTheStatusOption()
        {
            MainDB();
            var titles = new List<string>();
            using (var main = LogIn())
            using (OnDialog(titles))
            {
                // The last two option strings are empty. That is the case which gives the
                // parameter error.
                var mp = new MenuParam(main, null, null, "出勤状態", string.Empty, string.Empty);
                object app = Activator.CreateInstance(typeof(Login).Assembly.GetType("SecondaryUse.MainTabApp"));
                app.GetType().GetMethod("information_kanjyaid_Load").Invoke(app, new object[] { mp });
            }
            Assert.Equal(new[] { Tool.AppName }, titles);   // MessageInfo「パラメータエラー」、出勤状態の画面は開かない
        }
    }
}
