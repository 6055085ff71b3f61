using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SysKobo.DBService;
using SysKobo.Stdlib;
using UseDBAccess;
using UseDBAccess.USuccession;
using Xunit;

namespace Tests
{
    // The data views of MainTabApp, opened from MainForm's menu as user 000001 (MaintTests). Forms need a display: run with xvfb-run.
    public class ViewsTests
    {
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "SysKoboViewsTests");
        /// <summary>
        /// Reads the private text of the WinForms message box form. If that nested type or field is
        /// absent, the type initializer throws and every test here fails.
        /// </summary>
        static readonly FieldInfo MsgText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        // 利用者のグループ 1：SQL 9611（@@ID@@ と隠す列）、9612（キー {0}）、9613（削除済み）。グループ 97：9614
        static ViewsTests()
        {
            websqlcmd cmd = MaintTests.MainDB();
            // The whole 9611–9619 range is deleted first, so the plain inserts can run again.
            // Values are positional: number, group, title, SQL, hidden columns, deleted flag.
            cmd.ExecuteNonQuery(new[] {
                "insert or replace into DBB_GROUP (SQL_GROUP, SQL_GROUP_NAME) values (97, 'ビュー試験')",
                "insert or replace into T_STAFF (STAFFCODE, PASSWORD, KANJINAME, DEPARTMENT) values ('V001', 'p1', '山田 太郎', '総務課'), ('V002', 'p2', '鈴木 花子', '医事課')",
                "delete from DBB_SQL where SQL_NO between 9611 and 9619",
                "insert into DBB_SQL values (9611, 1, '職員一覧', 'select STAFFCODE 職員, KANJINAME 氏名, PASSWORD from T_STAFF where STAFFCODE = ''@@ID@@''', 'PASSWORD', 0)",
                "insert into DBB_SQL values (9612, 1, '職員照会', 'select KANJINAME 氏名, DEPARTMENT 所属 from T_STAFF where STAFFCODE = ''{0}''', '所属', 0)",
                "insert into DBB_SQL values (9613, 1, '削除済み', 'select 1', '', 1)",
                "insert into DBB_SQL values (9614, 97, '医事課の職員', 'select KANJINAME 氏名 from T_STAFF where DEPARTMENT = ''医事課'' and STAFFCODE like ''V%''', '', 0)" });
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            // Emptied on each run so folders and books from earlier runs do not show up.
            if (Directory.Exists(Dir))
                Directory.Delete(Dir, true);
            Directory.CreateDirectory(Dir);
        }

        // モーダルはメッセージなら本文、ほかは題名を残す。act が扱わなければ閉じる
        private static Timer OnDialog(List<string> messages, Func<Form, bool> act = null)
        {
            // Only messages is kept; the list handed to MaintTests.OnDialog is discarded.
            return MaintTests.OnDialog(new List<string>(), dlg =>
            {
                bool msg = dlg.GetType().DeclaringType == typeof(MessageBox);
                messages.Add(msg ? (string)MsgText.GetValue(dlg) : dlg.Text);
                // Message boxes never reach act, so they are always closed once their text is
                // recorded.
                return !msg && act != null && act(dlg);
            });
        }

        private static ToolStripItem Item(Control f, string text)
        {
            var items = f.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).ToList();
            // Looks at top items and one level of drop-down items. First throws when no item has
            // the text.
            return items.Concat(items.OfType<ToolStripDropDownItem>().SelectMany(d => d.DropDownItems.Cast<ToolStripItem>())).First(i => i.Text == text);
        }

        private static IEnumerable<string> MenuTitles(Control f)
        {
            // Exactly one drop-down button is expected; its items are the listed SQL titles.
            return f.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripDropDownButton>()).Single().DropDownItems.Cast<ToolStripItem>().Select(i => i.Text);
        }

        private static string[] Column(DataGridView dgv, string col)
        {
            return dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[col].Value.ToString()).ToArray();
        }

        private static string[] VisibleColumns(DataGridView dgv)
        {
            // Ordered by DisplayIndex, so this is the order on screen, not the order in the table.
            return dgv.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToArray();
        }

        [Fact]
        public void DataViewRunsTheGroupsSqlAndFavoriteShowsTheMarkedOnes()
        {
            var messages = new List<string>();
            using (var main = MaintTests.LogIn())
            using (OnDialog(messages))
            {
                // Emptied so Choose finds no favorite, shows one message and returns null.
                main.iniFile.WriteIniString("Favorite", "SQL_NO", string.Empty);
                Assert.Null(MaintTests.Choose(main, "お気に入り"));
                Assert.Equal(new[] { "お気に入りはありません。" }, messages);

                var f = (Succession02)MaintTests.Choose(main, "データビュー");
                // 9613 is marked deleted and 9614 belongs to group 97, so group 1 lists only two.
                Assert.Equal(new[] { "職員一覧", "職員照会" }, MenuTitles(f));   // 削除済みは出さない
                Item(f, "職員一覧").PerformClick();
                // @@ID@@ は利用者、SQL_HIDE の列は隠す
                Assert.Equal(new[] { "000001" }, Column(f.dataGridView1, "職員"));
                Assert.Equal(new[] { "職員", "氏名" }, VisibleColumns(f.dataGridView1));
                // コピー：表示の列だけ（隠した PASSWORD は入れない）
                f.dataGridView1.SelectAll();
                f.dataGridView1.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "コピー").PerformClick();
                Assert.Equal("000001\t管理 太郎", Clipboard.GetText());

                Item(f, "職員照会").PerformClick();
                // Nothing comes back for 9612 here. This is the second and last message counted
                // below.
                Assert.Equal("職員照会  データはありません。", messages.Last());
                Item(f, "お気に入り").PerformClick();
                Assert.Equal("9612", main.iniFile.GetIniString("Favorite", "SQL_NO", string.Empty));

                Assert.Equal(new[] { "職員照会" }, MenuTitles(MaintTests.Choose(main, "お気に入り")));
            }
            // One message for the empty favorites and one for the empty 9612 result.
            Assert.Equal(2, messages.Count);
        }

        [Fact]
        public void SelectGroupsDataViewShowsTheSqlOfTheChosenGroup()
        {
            var messages = new List<string>();
            string count = null;
            using (var main = MaintTests.LogIn())
            using (OnDialog(messages, dlg =>
                {
                    var dgv = dlg.Controls.OfType<DataGridView>().Single();
                    dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["グループNO"].Value.ToString() == "97").Cells[0];
                    // Read before 選択 closes the dialog. Group 97 holds only 9614, so 1 is
                    // expected.
                    count = dgv.CurrentRow.Cells["SQL数"].Value.ToString();
                    Item(dlg, "選択").PerformClick();
                    return true;
                }))
            {
                var f = (Succession02)MaintTests.Choose(main, "グループを選んでデータビュー");
                Assert.Equal("ビュー試験", f.Parent.Text);
                Assert.Equal(97, Sta.utgroup);
                Assert.Equal(new[] { "医事課の職員" }, MenuTitles(f));
                Item(f, "医事課の職員").PerformClick();
                Assert.Equal(new[] { "鈴木 花子" }, Column(f.dataGridView1, "氏名"));
            }
            Assert.Equal("1", count);
            // The only dialog is the group chooser; no message box appears.
            Assert.Single(messages);   // Form15
        }

        [Fact]
        public void LocalDataViewListsTheSqlFilesOfTheFolder()
        {
            string sql = Path.Combine(Dir, "LocalSQL");
            Directory.CreateDirectory(sql);
            File.WriteAllText(Path.Combine(sql, "医事課.sql"), "select KANJINAME 氏名 from T_STAFF where DEPARTMENT = '医事課' and STAFFCODE like 'V%'");
            // メイン画面の ini（LogIn は Sta.strIniUser を変えない）：フォルダはメイン画面の Load で読む
            new IniFileHandler(Tool.GetIniFile(Sta.strIniUser)).WriteIniString("PublicSQL", "Path", sql);
            var messages = new List<string>();
            using (var main = MaintTests.LogIn())
            using (OnDialog(messages))
            {
                var f = (Succession01)MaintTests.Choose(main, "ローカルファイルSQL");
                // The menu item is the file name without .sql.
                Item(f, "医事課").PerformClick();
                Assert.Equal(new[] { "鈴木 花子" }, Column(f.dataGridView1, "氏名"));
                Assert.Empty(messages);

                Directory.Delete(sql, true);
                // Choosing again after the folder is gone gives the single expected message, with
                // the path on a second line.
                MaintTests.Choose(main, "ローカルファイルSQL");
            }
            Assert.Equal(new[] { "SQLフォルダがありません。" + Environment.NewLine + sql }, messages);
        }

        [Fact]
        public void OpenExcelFileShowsTheSheetInTheDataView()
        {
            string book = Path.Combine(Dir, "sales.xlsx");
            var wb = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sh = wb.CreateSheet("売上");
            string[][] cells = { new[] { "月", "金額" }, new[] { "1月", "1000" }, new[] { "2月", "2500" } };
            for (int r = 0; r < cells.Length; r++)
            {
                var row = sh.CreateRow(r);
                row.CreateCell(0).SetCellValue(cells[r][0]);
                // The header stays text, and the amounts are numbers so the SUM below can add
                // them.
                if (r == 0) row.CreateCell(1).SetCellValue(cells[r][1]);
                else row.CreateCell(1).SetCellValue(double.Parse(cells[r][1]));
            }
            // Row 4 has only a formula in column B: 1000 + 2500 = 3500, which the grid shows as a
            // third value.
            sh.CreateRow(3).CreateCell(1).SetCellFormula("SUM(B2:B3)");
            using (var fs = File.Create(book))
                wb.Write(fs);

            // DBB_ACTION の OPTIONS のブックを開く（ファイルダイアログなし）
            websqlcmd cmd = MaintTests.MainDB();
            const string action = "from DBB_ACTION where METHOD = 'OpenExcelFile' and TITLE = '売上の表'";
            // Deleted before the insert and again in finally, so only this one row exists during
            // the test.
            cmd.ExecuteNonQuery(new[] { "delete " + action,
                "insert into DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, INFORM) values " +
                "(1, 8, '売上の表', 2, 'ファイル', 20, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'OpenExcelFile', '', '" + book + "', 1)" });
            var messages = new List<string>();
            try
            {
                using (var main = MaintTests.LogIn())
                using (OnDialog(messages))
                {
                    var f = (Succession03)MaintTests.Choose(main, "売上の表");
                    // The tab shows the file name without its extension, and the table takes the
                    // sheet name.
                    Assert.Equal("sales", f.Parent.Text);
                    Assert.Equal("売上", f.DTable.TableName);
                    // DisplayIndex（ShowformViewXML4 の mp.strParam）の列が先頭、抽出は CTRL+F のボタン
                    f.DisplayIndex("金額");
                    Assert.Equal(new[] { "金額", "月" }, VisibleColumns(f.dataGridView1));
                    Assert.Equal(new[] { "1000", "2500", "3500" }, Column(f.dataGridView1, "金額"));
                    f.Controls.OfType<SplitContainer>().Single().Panel1.Controls["bc1"].Text = "月";
                    Item(f, "抽出").PerformClick();
                    // After the filter the formula row, which has no 月 value, is gone.
                    Assert.Equal(new[] { "1月", "2月" }, Column(f.dataGridView1, "月"));

                    // データテーブルを表示：選んだタブの表（抽出後）を新しいタブに
                    var table = (Succession03)MaintTests.Choose(main, "データテーブルを表示");
                    Assert.NotSame(f, table);
                    // The new tab holds the filtered table, so the 3500 row is not there.
                    Assert.Equal(new[] { "1000", "2500" }, Column(table.dataGridView1, "金額"));
                }
            }
            finally
            {
                cmd.ExecuteNonQuery(new[] { "delete " + action });
            }
            Assert.Empty(messages);
        }

        [Fact]
        public void DataInquiryRunsTheSqlNumberWithTheKeys()
        {
            // DBB_ACTION の OPTIONS：接続^SQL番号^題名^キー…
            websqlcmd cmd = MaintTests.MainDB();
            const string row = "from DBB_ACTION where METHOD = 'DataInquiry' and TITLE = '職員照会'";
            cmd.ExecuteNonQuery(new[] { "delete " + row,
                "insert into DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, INFORM) values " +
                "(1, 6, '職員照会', 1, 'データ', 15, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'DataInquiry', '', 'orcl_okitlhr^9612^^V001', 1)" });
            var messages = new List<string>();
            try
            {
                using (var main = MaintTests.LogIn())
                using (OnDialog(messages))
                {
                    var f = (Succession03)MaintTests.Choose(main, "職員照会");
                    Assert.Equal("職員照会 - V001", f.Text);
                    Assert.Equal(new[] { "山田 太郎" }, Column(f.dataGridView1, "氏名"));
                    // 所属 is in the hidden columns of 9612, so only 氏名 is shown.
                    Assert.Equal(new[] { "氏名" }, VisibleColumns(f.dataGridView1));
                }
            }
            finally
            {
                cmd.ExecuteNonQuery(new[] { "delete " + row });
            }
            Assert.Empty(messages);

            // キーの引用符は SQL の文字、削除済み・無い SQL番号はエラー
            var dbaccess = new DBAccess(null, cmd, cmd);
            // The quote in the key is doubled: V0'1 becomes 'V0''1'.
            Assert.Equal("select KANJINAME 氏名, DEPARTMENT 所属 from T_STAFF where STAFFCODE = 'V0''1'", dbaccess.wBrowserSQLData2(null, 9612, new[] { "V0'1" }));
            // 9613 is marked deleted and 9699 was never inserted; both give the same error.
            foreach (int sqlNo in new[] { 9613, 9699 })
            {
                dbaccess.GetTargetDataParam2(null, sqlNo, new[] { "V001" });
                Assert.True(dbaccess.pDBAError);
                Assert.Equal("SQL番号 " + sqlNo + " のSQLがありません。", dbaccess.pDBErrorMsg);
            }
        }

        [Fact]
        public void GetUninstallAppListsTheUninstallKeys()
        {
            const string key = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\SysKoboViewsTest";
            using (var k = Registry.CurrentUser.CreateSubKey(key))
            {
                k.SetValue("DisplayName", "ビュー試験アプリ");
                k.SetValue("DisplayVersion", "1.2.3");
            }
            try
            {
                using (var main = MaintTests.LogIn())
                {
                    var grid = ((Succession03)MaintTests.Choose(main, "アンインストールアプリ一覧")).dataGridView1;
                    Assert.Equal("1.2.3", grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["表示名"].Value.ToString() == "ビュー試験アプリ").Cells["バージョン"].Value);
                }
            }
            finally
            {
                // Removed even when the test fails, so the key does not stay under the current
                // user.
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }

        [Fact]
        public void VersionListShowsTheFolderOrAllBelowIt()
        {
            // PPARAM @ExecutablePath@：試験の bin（x64 の下に libSkiaSharp.dll）
            using (var main = MaintTests.LogIn())
            {
                var top = ((Succession03)MaintTests.Choose(main, "バージョン一覧")).dataGridView1;
                var dll = top.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["ファイル名"].Value.ToString() == "UseDBAccess.dll");
                // Holds only while the file version of UseDBAccess.dll equals its assembly
                // version.
                Assert.Equal(typeof(DBAccess).Assembly.GetName().Version.ToString(), dll.Cells["ファイルバージョン"].Value);
                // The plain list covers only the folder itself; libSkiaSharp.dll sits below it in
                // x64.
                Assert.DoesNotContain("libSkiaSharp.dll", Column(top, "ファイル名"));

                var all = ((Succession03)MaintTests.Choose(main, "バージョン一覧（全て）")).dataGridView1;
                // GetFileName on the folder gives its last part, x64.
                Assert.Contains("x64", all.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["ファイル名"].Value.ToString() == "libSkiaSharp.dll").Select(r => Path.GetFileName(r.Cells["フォルダ"].Value.ToString())));
            }

            string none = Path.Combine(Dir, "nofolder");
            var messages = new List<string>();
            DataTable dt;
            using (OnDialog(messages))
                dt = FileVersionInfo.GetViewVersion(null, none);
            Assert.Equal(new[] { "フォルダがありません。" + Environment.NewLine + none }, messages);
            Assert.Equal(0, dt.Rows.Count);
        }

        [Fact]
        public void ActionRunsOnlyWhenItsRowIsPermitted()
        {
            var dt = new DataTable();
            foreach (string col in new[] { "AKBN", "IDX", "TITLE", "METHOD", "OPTIONS", "IMAGENO" })
                dt.Columns.Add(col);
            dt.Rows.Add("1", "1", "データビュー", "MainDataView", "", "3");
            dt.Rows.Add("2", "1", "別グループ", "MainDataView", "7", "4");
            Sta.ActionSet = new DataSet();
            Sta.ActionSet.Tables.Add(dt);
            // AKBN picks the string (1 for strAction1, 2 for strAction2) and IDX the 0-based
            // position. Row one reads "01"[1] = '1' and is allowed; row two reads "00"[1] = '0'
            // and is not.
            Sta.strAction1 = "01";
            Sta.strAction2 = "00";

            // The second argument has to match OPTIONS: "" finds row one and "7" finds row two.
            // The first two results are TITLE and IMAGENO.
            string[] a1 = Sta.ActionMethod("MainDataView", "");
            Assert.Equal(new[] { "データビュー", "3" }, a1.Take(2));
            Assert.False(Sta.IsNoActionExit(null, a1));
            string[] a2 = Sta.ActionMethod("MainDataView", "7");
            Assert.Equal("別グループ", a2[0]);
            Assert.True(Sta.IsNoActionExit(null, a2));
            // A method with no row counts as not allowed.
            Assert.True(Sta.IsNoActionExit(null, Sta.ActionMethod("NoSuchMethod", "")));
        }
    }
}
