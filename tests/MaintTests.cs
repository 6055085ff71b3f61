using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SecondaryUse;
using SysKobo.DBService;
using SysKobo.Forms;
using Xunit;

namespace Tests
{
    // Forms need a display: run with xvfb-run.
    public class MaintTests
    {
        private static websqlcmd MainDB()
        {
            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd cmd = dbsvex.SetDataServer(null, "orcl_okitlhr", "");
            cmd.ExecuteNonQuery(new[] { "insert or replace into DBB_GROUP (SQL_GROUP, SQL_GROUP_NAME) values (1, '管理者')",
                                        "insert or replace into DBB_MLEVEL (SID, TXT) values (0, '基本'), (9, 'すべて')" });
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            return cmd;
        }

        private static DataRow Row(websqlcmd cmd, string sql)
        {
            DataTable dt = cmd.fill(new[] { sql }).Tables[0];
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            return dt.Rows.Cast<DataRow>().SingleOrDefault();
        }

        // モーダルの画面（メッセージ・ダイアログ）が開いたら act（既定：題名を残して閉じる）
        private static Timer OnDialog(List<string> titles, Action<Form> act = null)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dlg == null) return;
                titles.Add(dlg.Text);
                if (act == null)
                    dlg.Close();
                else
                    act(dlg);
            };
            timer.Start();
            return timer;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        // 利用者登録画面（Form09 は internal：Form08 と同じく sid を設定して開く）
        private static formBase Form09(bool bTerm, string sid)
        {
            Type t = typeof(Login).Assembly.GetType("SecondaryUse.UForm.Form09");
            var f = (formBase)Activator.CreateInstance(t, new object[] { bTerm });
            f.form_Init(SysKobo.Stdlib.Tool.GetIniFile("MaintTests"), true);
            t.GetField("sid").SetValue(f, sid);
            f.ShowInTaskbar = false;
            f.Show();
            return f;
        }

        [Fact]
        public void Form09AddsAUserAndChangesIt()
        {
            websqlcmd cmd = MainDB();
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
                Find<Button>(f, "button40").PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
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
                Find<ComboBox>(f, "comboBox3").SelectedValue = "9";
                Find<Button>(f, "button40").PerformClick();
            }
            dr = Row(cmd, "select * from DBB_USER where USER_ID = '990001'");
            Assert.Equal("経営企画", dr["DEPARTMENT"]);
            Assert.Equal("9", dr["MLEVEL"].ToString());
            Assert.Equal('1', dr["ACTION1"].ToString()[1]);
            Assert.Empty(titles);
        }
    }
}
