// 同じメーカーの別製品 UseApp の「予約ノート」フォーム (UseApp.Yoyaku.YForm1) の代わり。
// 呼び出し側が使うメンバ（form_Init）だけを持ち、ログイン中の職員を表示する。
using System.Drawing;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Forms;

namespace UseApp.Yoyaku
{
    public class YForm1 : formBase
    {
        private readonly Label label1 = new Label();
        private readonly Button button1 = new Button();

        public YForm1()
        {
            Text = "予約ノート";
            label1.Location = new Point(20, 20);
            label1.Size = new Size(300, 20);
            button1.Text = "閉じる";
            button1.DialogResult = DialogResult.OK;
            button1.Location = new Point(250, 55);
            Controls.Add(label1);
            Controls.Add(button1);
            AcceptButton = button1;
            ClientSize = new Size(350, 95);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Load += (s, e) => label1.Text = string.Format("職員: {0} {1}", Public.ps_user_id, Public.ps_user_name);
        }
    }
}
