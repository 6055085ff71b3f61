// Microsoft.VisualBasic.Interaction (Microsoft.VisualBasic.dll、Debian の Mono にない) の代わり。
// SecondaryUse (UserControl05, UserControl11) が呼ぶ InputBox だけ: 同じモーダルのダイアログ
// (プロンプト、テキストボックス、OK / キャンセル) で、入力文字列を返す (キャンセルなら "")。
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic
{
    public sealed class Interaction
    {
        private Interaction()
        { }

        /// <summary>
        /// 入力ダイアログ（OK: 入力文字列、キャンセル: 空文字列）。XPos/YPos が -1 なら画面の中央
        /// </summary>
        public static string InputBox(string Prompt, string Title = "", string DefaultResponse = "", int XPos = -1, int YPos = -1)
        {
            using (var form = new Form())
            {
                var label = new Label { Text = Prompt, Location = new Point(12, 12), Size = new Size(260, 60) };
                var text = new TextBox { Text = DefaultResponse, Location = new Point(12, 80), Size = new Size(350, 19) };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(285, 10), Size = new Size(75, 23) };
                var cancel = new Button { Text = "キャンセル", DialogResult = DialogResult.Cancel, Location = new Point(285, 39), Size = new Size(75, 23) };
                form.Controls.AddRange(new Control[] { label, text, ok, cancel });
                form.Text = string.IsNullOrEmpty(Title) ? Application.ProductName : Title;
                form.ClientSize = new Size(374, 111);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (XPos == -1 && YPos == -1)
                {
                    // When both positions are -1 the dialog is centered on the screen here, while
                    // Visual Basic's InputBox puts it about one third of the way down the screen.
                    form.StartPosition = FormStartPosition.CenterScreen;
                }
                else
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = new Point(XPos, YPos);
                }
                text.SelectAll();
                return form.ShowDialog(Form.ActiveForm) == DialogResult.OK ? text.Text : string.Empty;
            }
        }
    }
}
