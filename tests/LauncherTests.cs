using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Windows.Forms;
using RemoteTranceObject;
using SecondaryUse.UControl;
using SysKobo.DBService;
using Xunit;

namespace Tests
{
    // Forms need a display: run with xvfb-run. The document screen starts UseLib32.exe.
    [Collection("UseLib32")]
    public class LauncherTests
    {
        /// <summary>
        /// Reaches private fields and handlers of UserControl11, and the protected
        /// Control.OnDragDrop.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        private static websqlcmd MainDB()
        {
            dbsvex.InitMainDBMS(null, true, "", "");
            websqlcmd cmd = dbsvex.SetDataServer(null, "orcl_okitlhr", "");
            Assert.False(dbsvex.IsServiceError(cmd), cmd.ws_errorMsg);
            return cmd;
        }

        // モーダルのダイアログ：InputBox には answers を順に入れて OK、ほか（メッセージ）は題名を messages に残して閉じる
        private static Timer AnswerDialogs(Queue<string> answers, List<string> messages)
        {
            // A Windows Forms timer ticks through the message loop. A modal dialog runs its own
            // loop, so ticks keep coming while ShowDialog blocks the test.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // With no modal form, dlg is null and the tick does nothing.
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                TextBox text = dlg?.Controls.OfType<TextBox>().FirstOrDefault();
                // A dialog with a TextBox counts as an input box only while answers remain. After
                // that it is closed and recorded like a message.
                if (text != null && answers.Count > 0)
                {
                    text.Text = answers.Dequeue();
                    // The input box must have an AcceptButton, else this throws inside the tick.
                    dlg.AcceptButton.PerformClick();
                }
                else if (dlg != null)
                {
                    // The title is kept so a test can assert that no unexpected message appeared.
                    messages.Add(dlg.Text);
                    dlg.Close();
                }
            };
            timer.Start();
            // The caller disposes the timer with using, which stops the answers when the block
            // ends.
            return timer;
        }

        [Fact]
        public void LauncherButtonRunsTheMethodOfItsRow()
        {
            // The "+" in Tests.StartTests+Handler is the name of a nested type. Row 5 points at
            // this test assembly, and Open gets p5 and o5.
            websqlcmd cmd = MaintTests.MainDB();
            // タブ毎のボタン数 25：最後のタブのボタン（SID 160）も読む
            cmd.ExecuteNonQuery(new[] { "delete from DBB_LAUNCHER where SID in (5, 160)", "update DBB_PARAM set VALUE1 = 25 where PKEY = 'lmenu_cnt'",
                "insert into DBB_LAUNCHER (SID, TEXT, PRG, CLASS, METHOD, PARAM, OPTIONS) values (5, '試験の画面', '" +
                    typeof(LauncherTests).Assembly.Location + "', 'Tests.StartTests+Handler', 'Open', 'p5', 'o5'), (160, '最後のタブ', '', '', '', '', '')" });
            var messages = new List<string>();
            using (var main = MaintTests.LogIn())
            using (AnswerDialogs(new Queue<string>(), messages))
            try
            {
                Control launcher = MaintTests.Choose(main, "ツールランチャー");
                // button160 exists only if the launcher builds buttons on every tab for 25 per
                // tab.
                Assert.Equal("最後のタブ", launcher.Controls.Find("button160", true).Single().Text);
                launcher.Controls.Find("button5", true).Cast<Button>().Single(b => b.Text == "試験の画面").PerformClick();

                TabControl tab = main.Controls.OfType<TabControl>().Single();
                Assert.Equal("試験の画面", tab.SelectedTab.Text);
                Assert.Equal("p5", StartTests.Handler.Last.strParam);
                Assert.Equal("o5", StartTests.Handler.Last.strOptions);
            }
            finally
            {
                // Restores 20 buttons per tab even when an assert fails, so other tests see the
                // usual launcher.
                cmd.ExecuteNonQuery(new[] { "update DBB_PARAM set VALUE1 = 20 where PKEY = 'lmenu_cnt'" });
            }
            // Checked after the timer is disposed, so no tick can add to the list any more.
            Assert.Empty(messages);
        }

        [Fact]
        public void DocumentsAreListedByFolderAddedAndFoundByTheirText()
        {
            string dir = Path.Combine(Path.GetTempPath(), "LauncherTests");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "打合せ.txt");
            // The line break must come back as one space in the stored text.
            File.WriteAllText(file, "出席者\r\n山田太郎");
            // Every earlier document of user 000001 and the three test SIDs is removed, so exactly
            // these three exist.
            websqlcmd cmd = MaintTests.MainDB();
            // 利用者 000001 の文書：フォルダ「会議」に二件、「テスト」に一件（フォルダの一覧は件数の多い順）
            cmd.ExecuteNonQuery(new[] { "delete from t_filedata where user_id = '000001' or sid in (990101, 990102, 990103)",
                "insert into t_filedata (sid, title, ext, user_id, folder, txt, databuf) values (990101, '報告 12/11', '.txt', '000001', 'テスト', '既存の文書', X'3132'), " +
                "(990102, '議事録1', '.txt', '000001', '会議', '', null), (990103, '議事録2', '.txt', '000001', '会議', '', null)" });

            var messages = new List<string>();
            using (var main = MaintTests.LogIn())
            using (AnswerDialogs(new Queue<string>(new[] { "山田" }), messages))
            {
                // Folders are listed by count, so 会議 (2 documents) is index 0 and テスト (1 document)
                // is index 1. Index 1 selects テスト, whose only row is 990101.
                main.iniFile.WriteIniString("UserControl11", "SelectedIndex", "1");
                var doc = (UserControl11)MaintTests.Choose(main, "文書");
                try
                {
                    var folders = ((ToolStripComboBox)typeof(UserControl11).GetField("toolStripComboBox1", Private).GetValue(doc)).ComboBox;
                    Assert.Equal(new[] { "会議", "テスト" }, folders.Items.Cast<DataRowView>().Select(r => r["folder"]));
                    Assert.Equal("テスト", folders.Text);
                    var grid = (DataGridView)typeof(UserControl11).GetField("dataGridView1", Private).GetValue(doc);
                    Assert.Single(grid.Rows.Cast<DataGridViewRow>());
                    // 開く：名称の「/」はファイル名の文字（データのフォルダに書く）
                    grid.CurrentCell = grid.Rows[0].Cells["名称"];
                    // The handler is invoked directly with a null sender. The title contains "/",
                    // so opening must treat it as part of a file name.
                    typeof(UserControl11).GetMethod("dataGridView1_DoubleClick", Private).Invoke(doc, new object[] { null, EventArgs.Empty });
                    Assert.Empty(messages);

                    // ファイルのドロップ → 登録（テキストは xdoc2txt）
                    var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
                    // OnDragDrop is protected, so reflection raises the DragDrop handlers. The
                    // dropped file joins the current folder as a second row.
                    typeof(Control).GetMethod("OnDragDrop", Private).Invoke(doc, new object[] { drop });
                    Assert.Equal(2, grid.Rows.Count);
                    // The stored title is the file name without its extension.
                    Assert.Equal("出席者 山田太郎", cmd.ExecuteScalar("select txt from t_filedata where title = '打合せ' and user_id = '000001'"));

                    // 検索（InputBox の文字で名称とテキストを検索）
                    typeof(UserControl11).GetMethod("検索ToolStripMenuItem_Click", Private).Invoke(doc, new object[] { null, EventArgs.Empty });
                    // The queued answer matches only the dropped document's text, so one row
                    // remains.
                    Assert.Single(grid.Rows.Cast<DataGridViewRow>());
                    Assert.Equal("打合せ", grid.Rows[0].Cells["名称"].Value);
                    Assert.Empty(messages);
                }
                finally
                {
                    // ビューア（UseLib32）が受け付けてから閉じる：閉じる時の TERM で終わる
                    var viewer = (ClassFileInfo)Activator.GetObject(typeof(ClassFileInfo), ClassFileInfo.ipcUrlName);
                    for (int i = 0; i < 100; i++)
                    {
                        try
                        {
                            viewer.DataTrance(2, string.Empty, string.Empty);
                            break;
                        }
                        catch (RemotingException)
                        {
                            System.Threading.Thread.Sleep(200);
                        }
                    }
                    doc.Close();
                }
            }
        }
    }
}
