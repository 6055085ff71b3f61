// DBBrowser (メーカーの別製品、データベースのブラウザー) の代わり。
// SecondaryUse.exe は "DBBROWSER" を含む引数で起動すると、その MDI 親ウィンドウを実行する
// (Program.Main: Application.Run(new MDIParent1()))。clsCommon.cs と MainTabApp.cs は
// 名前空間 DBBrowser を書くだけ。これはそのウィンドウで、中は空: ブラウザー本体はこの製品に含まれない。
using System.Drawing;
using System.Windows.Forms;

namespace DBBrowser.UForm
{
    public class MDIParent1 : Form
    {
        public MDIParent1()
        {
            IsMdiContainer = true;
            Name = "MDIParent1";
            Text = "DBBrowser";
            ClientSize = new Size(800, 600);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
