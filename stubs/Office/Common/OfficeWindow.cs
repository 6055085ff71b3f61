// Microsoft Office の代わり: Visible にした Excel / Word が出すウィンドウ。
// 文書の内容 (view) と、ファイル メニュー (保存・閉じる・終了) を持つ。
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Office.Interop
{
    internal class OfficeWindow : Form
    {
        private readonly ToolStripMenuItem fileMenu = new ToolStripMenuItem("ファイル(&F)");

        internal OfficeWindow(string text, Control view)
        {
            Text = text;
            Size = new Size(640, 480);
            view.Dock = DockStyle.Fill;
            MenuStrip menu = new MenuStrip();
            menu.Items.Add(fileMenu);
            Controls.Add(view);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        internal void AddMenu(string text, Keys keys, Action action)
        {
            fileMenu.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) => action(), keys));
        }

        /// <summary>
        /// ウィンドウ ハンドル (閉じた後は 0)
        /// </summary>
        internal int Hwnd => IsDisposed ? 0 : Handle.ToInt32();

        /// <summary>
        /// イベントの受け手 (COM のシンク) の例外は Office に返らない
        /// </summary>
        internal static void Sink(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// プリンタ名の確認 (ActivePrinter): 無いプリンタは Office と同じく失敗する
        /// </summary>
        internal static string CheckPrinter(string strName)
        {
            foreach (string strPrinter in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (strName == strPrinter || strName.StartsWith(strPrinter + " on "))
                {
                    return strName;
                }
            }
            throw new COMException(string.Format("プリンタ '{0}' がありません。", strName), unchecked((int)0x800A1066));
        }
    }
}
