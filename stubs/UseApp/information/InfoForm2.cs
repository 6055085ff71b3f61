// 同じメーカーの別製品 UseApp の「出勤状態」フォーム (UseApp.information.InfoForm2) の代わり。
// 呼び出し側が使うメンバ（form_Init, SetOwner, Text, sid）だけを持ち、
// 渡された出勤状態の略号とログイン中の職員を表示する。
using System.Drawing;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Forms;

namespace UseApp.information
{
    public class InfoForm2 : formBase
    {
        /// <summary>出勤状態の略号</summary>
        public string sid = string.Empty;

        private readonly Label label1 = new Label();
        private readonly Button button1 = new Button();

        public InfoForm2()
        {
            label1.Location = new Point(20, 20);
            label1.Size = new Size(360, 60);
            button1.Text = "閉じる";
            button1.DialogResult = DialogResult.OK;
            button1.Location = new Point(290, 95);
            Controls.Add(label1);
            Controls.Add(button1);
            AcceptButton = button1;
            ClientSize = new Size(400, 135);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Load += (s, e) => label1.Text = string.Format("出勤状態: {0}\r\n職員: {1} {2}", sid, Public.ps_user_id, Public.ps_user_name);
        }
    }
}
