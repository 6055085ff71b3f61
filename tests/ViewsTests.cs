using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SecondaryUse;
using SysKobo.DBService;
using SysKobo.Forms;
using UseDBAccess;
using UseDBAccess.USuccession;
using Xunit;

namespace Tests
{
    // The data views of MainTabApp, joined as its handlers join them. Forms need a display: run with xvfb-run.
    public class ViewsTests
    {
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "SysKoboViewsTests");

        // SQLグループ 96：SQL 9601（@@ID@@ と隠す列）、9602（キー {0}）、9603（削除済み）
        static ViewsTests()
        {
            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd cmd = dbsvex.SetDataServer(null, "orcl_okitlhr");
            cmd.ExecuteNonQuery(new[] {
                "insert or replace into DBB_GROUP (SQL_GROUP, SQL_GROUP_NAME) values (96, 'ビュー試験')",
                "insert or replace into T_STAFF (STAFFCODE, PASSWORD, KANJINAME, DEPARTMENT) values ('V001', 'p1', '山田 太郎', '総務課'), ('V002', 'p2', '鈴木 花子', '医事課')",
                "insert or replace into DBB_SQL values (9601, 96, '職員一覧', 'select STAFFCODE 職員, KANJINAME 氏名, PASSWORD from T_STAFF where STAFFCODE like ''V%'' and STAFFCODE <> ''@@ID@@'' order by STAFFCODE', 'PASSWORD', 0)",
                "insert or replace into DBB_SQL values (9602, 96, '職員照会', 'select KANJINAME 氏名, DEPARTMENT 所属 from T_STAFF where STAFFCODE = ''{0}''', '所属', 0)",
                "insert or replace into DBB_SQL values (9603, 96, '削除済み', 'select 1', '', 1)" });
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            if (Directory.Exists(Dir))
                Directory.Delete(Dir, true);
            Directory.CreateDirectory(Dir);
        }

        // MainTabApp と同じ組み立て（ini は試験毎）
        private static T View<T>(string ini) where T : Succession03, new()
        {
            var f = new T { ShowInTaskbar = false };
            f.form_Init(Path.Combine(Dir, ini));
            f.SetDBMS(dbsvex.SetDBParam(f, "orcl_okitlhr"), dbsvex.SetDBParam(f, "errorlog"));
            f.SetReplaceParams("V002", "", "", "", "");
            f.BaseGridView = f.dataGridView1;
            return f;
        }

        // モーダルのメッセージを閉じて本文を集める
        private static List<string> Messages(Action action)
        {
            var list = new List<string>();
            FieldInfo text = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox)).ToList())
                    {
                        list.Add((string)text.GetValue(f));
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return list;
        }

        private static ToolStripItem Item(Form f, string text)
        {
            var items = f.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).ToList();
            return items.Concat(items.OfType<ToolStripDropDownItem>().SelectMany(d => d.DropDownItems.Cast<ToolStripItem>())).First(i => i.Text == text);
        }

        private static IEnumerable<string> MenuTitles(Form f)
        {
            return f.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripDropDownButton>()).Single().DropDownItems.Cast<ToolStripItem>().Select(i => i.Text);
        }

        private static string[] Column(DataGridView dgv, string col)
        {
            return dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[col].Value.ToString()).ToArray();
        }

        private static string[] VisibleColumns(DataGridView dgv)
        {
            return dgv.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToArray();
        }

        [Fact]
        public void MainDataViewRunsTheChosenSqlOfTheGroup()
        {
            using (var f = View<Succession02>("main.ini"))
            {
                f.sqlGroup = "96";
                f.Show();
                f.ShowFavoriteMenu();
                Assert.Equal(new[] { "職員一覧", "職員照会" }, MenuTitles(f));

                Item(f, "職員一覧").PerformClick();
                // @@ID@@ は利用者（V002）、SQL_HIDE の列は隠す
                Assert.Equal(new[] { "V001" }, Column(f.dataGridView1, "職員"));
                Assert.Equal(new[] { "職員", "氏名" }, VisibleColumns(f.dataGridView1));
                // コピー：表示の列だけ（隠した PASSWORD は入れない）
                f.dataGridView1.SelectAll();
                f.dataGridView1.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "コピー").PerformClick();
                Assert.Equal("V001\t山田 太郎", Clipboard.GetText());

                Assert.Equal(new[] { "職員照会  データはありません。" }, Messages(() => Item(f, "職員照会").PerformClick()));
            }
        }

        [Fact]
        public void FavoriteDataViewShowsTheFavoritesMarkedInTheGroupView()
        {
            using (var f4 = View<Succession04>("favorite.ini"))
            {
                int n = 0;
                Assert.Equal(new[] { "お気に入りはありません。" }, Messages(() => n = f4.IsFavorite()));
                Assert.Equal(1, n);
            }
            using (var f = View<Succession02>("favorite.ini"))
            {
                f.sqlGroup = "96";
                f.Show();
                f.ShowFavoriteMenu();
                Messages(() => Item(f, "職員照会").PerformClick());
                Item(f, "お気に入り").PerformClick();
            }
            using (var f4 = View<Succession04>("favorite.ini"))
            {
                Assert.Equal(2, f4.IsFavorite());
                f4.Show();
                f4.ShowFavoriteMenu();
                Assert.Equal(new[] { "職員照会" }, MenuTitles(f4));
            }
        }

        [Fact]
        public void SelectGroupsDataViewChoosesAGroupWithSql()
        {
            Sta.nAdmin = 0;
            Sta.m_ugroup = 1;
            Type t = typeof(MainForm).Assembly.GetType("SecondaryUse.UForm.Form15");
            using (var f = (formViewBase)Activator.CreateInstance(t))
            {
                f.form_Init(Path.Combine(Dir, "group.ini"));
                f.Show();
                var dgv = f.Controls.OfType<DataGridView>().Single();
                dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["グループNO"].Value.ToString() == "96").Cells[0];
                Assert.Equal("2", dgv.CurrentRow.Cells["SQL数"].Value.ToString());

                Item(f, "選択").PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
                Assert.Equal(96, Sta.utgroup);
                Assert.Equal("ビュー試験", Sta.sqlGroupName);
            }
        }

        [Fact]
        public void LocalDataViewListsTheSqlFilesOfTheFolder()
        {
            string sql = Path.Combine(Dir, "LocalSQL");
            Directory.CreateDirectory(sql);
            File.WriteAllText(Path.Combine(sql, "医事課.sql"), "select KANJINAME 氏名 from T_STAFF where DEPARTMENT = '医事課' and STAFFCODE like 'V%'");
            using (var f = View<Succession01>("local.ini"))
            {
                f.SqlDirectory = sql;
                f.Show();
                Item(f, "医事課").PerformClick();
                Assert.Equal(new[] { "鈴木 花子" }, Column(f.dataGridView1, "氏名"));
            }
            using (var f = View<Succession01>("local.ini"))
            {
                f.SqlDirectory = Path.Combine(Dir, "NoSQL");
                Assert.Equal(new[] { "SQLフォルダがありません。" + Environment.NewLine + f.SqlDirectory }, Messages(() => f.Show()));
            }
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
                if (r == 0) row.CreateCell(1).SetCellValue(cells[r][1]);
                else row.CreateCell(1).SetCellValue(double.Parse(cells[r][1]));
            }
            sh.CreateRow(3).CreateCell(1).SetCellFormula("SUM(B2:B3)");
            using (var fs = File.Create(book))
                wb.Write(fs);

            DataSet ds;
            using (var wf = new InportExcelClass())
                ds = wf.InportExcel(null, book, Dir);
            Assert.Equal(book, ds.Tables[0].Namespace);
            Assert.Equal("売上", ds.Tables[0].TableName);

            // ShowformViewXML4：DisplayIndex（mp.strParam）の列が先頭、抽出は CTRL+F のボタン
            using (var f = View<Succession03>("excel.ini"))
            {
                f.DTable = ds.Tables[0];
                f.strInportTableName = book;
                f.Show();
                f.DisplayIndex("金額");
                Assert.Equal(new[] { "金額", "月" }, VisibleColumns(f.dataGridView1));
                Assert.Equal(new[] { "1000", "2500", "3500" }, Column(f.dataGridView1, "金額"));

                f.Controls.OfType<SplitContainer>().Single().Panel1.Controls["bc1"].Text = "月";
                Item(f, "抽出").PerformClick();
                Assert.Equal(new[] { "1月", "2月" }, Column(f.dataGridView1, "月"));
            }
        }

        [Fact]
        public void DataInquiryRunsTheSqlNumberWithTheKeys()
        {
            var wBrowser = dbsvex.SetDataServer(null, "orcl_okitlhr", "");
            var wTarget = dbsvex.SetDataServer(null, "orcl_okitlhr", "");
            var dbaccess = new DBAccess(null, wBrowser, wTarget);
            DataSet ds = dbaccess.GetTargetDataParam2(null, 9602, new[] { "V001" });
            Assert.False(dbaccess.pDBAError, dbaccess.pDBErrorMsg);
            Assert.Equal("山田 太郎", ds.Tables[0].Rows[0]["氏名"]);
            Assert.Equal("select KANJINAME 氏名, DEPARTMENT 所属 from T_STAFF where STAFFCODE = 'V0''1'", dbaccess.wBrowserSQLData2(null, 9602, new[] { "V0'1" }));

            using (var f = View<Succession03>("inquiry.ini"))
            {
                f.DTable = ds.Tables[0];
                f.HideColumes = dbaccess.hidecolumes;
                f.Show();
                Assert.Equal(new[] { "氏名" }, VisibleColumns(f.dataGridView1));
            }

            foreach (int sqlNo in new[] { 9603, 9699 })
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
                DataTable dt = Sta.GetUninstallApp(null, "ビュー試験");
                Assert.Equal("1.2.3", dt.Rows.Cast<DataRow>().Single()["バージョン"]);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }

        [Fact]
        public void VersionListShowsTheFolderOrAllBelowIt()
        {
            string ver = Path.Combine(Dir, "ver");
            Directory.CreateDirectory(Path.Combine(ver, "sub"));
            File.Copy(typeof(DBAccess).Assembly.Location, Path.Combine(ver, "sub", "UseDBAccess.dll"), true);
            File.WriteAllText(Path.Combine(ver, "readme.txt"), "text");

            Assert.Equal(new[] { "readme.txt" }, Column(FileVersionInfo.GetViewVersion(null, ver), "ファイル名"));
            DataTable all = FileVersionInfo.GetViewVersionAll(null, ver);
            Assert.Equal(new[] { "readme.txt", "UseDBAccess.dll" }, Column(all, "ファイル名"));
            Assert.Equal(typeof(DBAccess).Assembly.GetName().Version.ToString(), all.Rows[1]["ファイルバージョン"]);

            string none = Path.Combine(Dir, "nofolder");
            DataTable dt = null;
            Assert.Equal(new[] { "フォルダがありません。" + Environment.NewLine + none }, Messages(() => dt = FileVersionInfo.GetViewVersion(null, none)));
            Assert.Equal(0, dt.Rows.Count);
        }

        private static string[] Column(DataTable dt, string col)
        {
            return dt.Rows.Cast<DataRow>().Select(r => r[col].ToString()).ToArray();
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
            Sta.strAction1 = "01";
            Sta.strAction2 = "00";

            string[] a1 = Sta.ActionMethod("MainDataView", "");
            Assert.Equal(new[] { "データビュー", "3" }, a1.Take(2));
            Assert.False(Sta.IsNoActionExit(null, a1));
            string[] a2 = Sta.ActionMethod("MainDataView", "7");
            Assert.Equal("別グループ", a2[0]);
            Assert.True(Sta.IsNoActionExit(null, a2));
            Assert.True(Sta.IsNoActionExit(null, Sta.ActionMethod("NoSuchMethod", "")));
        }
    }
}
