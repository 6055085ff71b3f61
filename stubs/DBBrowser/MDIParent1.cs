// Stand-in for DBBrowser, another product of the maker (a database browser).
// SecondaryUse.exe started with an argument containing "DBBROWSER" runs its MDI parent window
// (Program.Main: Application.Run(new MDIParent1())); clsCommon.cs and MainTabApp.cs only name the
// namespace DBBrowser. This is that window, empty: the browser itself is not part of this product.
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
