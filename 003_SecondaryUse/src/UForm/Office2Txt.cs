using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace SecondaryUse.UForm
{
    /// <summary>
    /// Officeファイル等のテキスト抽出（xdoc2txt.exe）と、フォルダのファイルの全文検索
    /// </summary>
    internal class Office2Txt : formBase
    {
        private const string gExeName = "xdoc2txt.exe";
        /// <summary>検索結果（名称, フォルダ, 拡張子, 更新日時, テキスト）</summary>
        public DataTable dTable;
        /// <summary>検索文字</summary>
        public string dFindTxt = string.Empty;
        private TextBox txtFolder;
        private TextBox txtFind;

        public Office2Txt()
        {
            txtFolder = new TextBox { Location = new Point(100, 12), Size = new Size(330, 19) };
            txtFind = new TextBox { Location = new Point(100, 40), Size = new Size(330, 19) };
            var btnFolder = new Button { Text = "参照", Location = new Point(436, 10), Size = new Size(60, 23) };
            btnFolder.Click += btnFolder_Click;
            var btnOK = new Button { Text = "検索", Location = new Point(340, 72), Size = new Size(75, 23) };
            btnOK.Click += btnOK_Click;
            var btnCancel = new Button { Text = "キャンセル", DialogResult = DialogResult.Cancel, Location = new Point(421, 72), Size = new Size(75, 23) };
            Controls.AddRange(new Control[] {
                new Label { Text = "フォルダ", Location = new Point(12, 15), AutoSize = true }, txtFolder, btnFolder,
                new Label { Text = "検索文字", Location = new Point(12, 43), AutoSize = true }, txtFind, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(508, 107);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "Office2Txt";
            Text = "ファイルの全文検索";
            Load += (s, e) => txtFolder.Text = iniFile.GetIniString(Name, "Folder", Tool.GetPersonalPath());
        }

        private static string Getxdoc2txtFile()
        {
            return Path.Combine(Tool.GetAppPath(), gExeName);
        }

        /// <summary>
        /// xdoc2txt.exe があるか
        /// </summary>
        public bool Isxdoc2txtfile()
        {
            return File.Exists(Getxdoc2txtFile());
        }

        /// <summary>
        /// ファイルのテキスト（xdoc2txt.exe の出力、UTF-8）
        /// </summary>
        /// <param name="strFile">ファイル</param>
        /// <param name="bxdoc2txt">xdoc2txt.exe を使う（false：テキストなし）</param>
        /// <param name="strOption">xdoc2txt.exe の追加のオプション</param>
        /// <param name="bTrim">空白・改行を一つの空白に詰める</param>
        public string xdoc2txt2exe(string strFile, bool bxdoc2txt, string strOption, bool bTrim)
        {
            if (!bxdoc2txt) return string.Empty;
            try
            {
                var psInfo = new ProcessStartInfo(Getxdoc2txtFile(), string.Format("-8 {0} \"{1}\"", strOption, strFile));
                psInfo.UseShellExecute = false;
                psInfo.CreateNoWindow = true;
                psInfo.RedirectStandardOutput = true;
                psInfo.StandardOutputEncoding = Encoding.UTF8;
                using (Process p = Process.Start(psInfo))
                {
                    string stxt = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    return bTrim ? Regex.Replace(stxt, @"\s+", " ").Trim() : stxt;
                }
            }
            catch (Exception ex)
            {
                errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
                return string.Empty;
            }
        }

        private void btnFolder_Click(object sender, EventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = txtFolder.Text;
                if (fbd.ShowDialog(this) != DialogResult.OK) return;
                txtFolder.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// フォルダ（サブフォルダを含む）のファイルから、検索文字を含むファイルの一覧
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            if (!Isxdoc2txtfile())
            {
                errinfo.MsgShow(this, Getxdoc2txtFile() + " ファイルがありません。");
                return;
            }
            if (!Directory.Exists(txtFolder.Text))
            {
                errinfo.MsgShow(this, "フォルダがありません。");
                return;
            }
            iniFile.WriteIniString(Name, "Folder", txtFolder.Text);
            dFindTxt = txtFind.Text;
            dTable = new DataTable("Office2Txt");
            dTable.Columns.Add("名称");
            dTable.Columns.Add("フォルダ");
            dTable.Columns.Add("拡張子");
            dTable.Columns.Add("更新日時");
            dTable.Columns.Add("テキスト");
            using (new CCursor(this))
            {
                foreach (string sfile in Directory.GetFiles(txtFolder.Text, "*", SearchOption.AllDirectories))
                {
                    string stxt = xdoc2txt2exe(sfile, true, string.Empty, true);
                    int n = stxt.IndexOf(dFindTxt, StringComparison.OrdinalIgnoreCase);
                    if (stxt == string.Empty || n < 0) continue;
                    dTable.Rows.Add(Path.GetFileNameWithoutExtension(sfile), Path.GetDirectoryName(sfile), Path.GetExtension(sfile),
                        File.GetLastWriteTime(sfile).ToString("yyyy/MM/dd HH:mm:ss"), stxt.Substring(Math.Max(0, n - 20), Math.Min(stxt.Length - Math.Max(0, n - 20), 200)));
                }
            }
            if (dTable.Rows.Count <= 0)
            {
                errinfo.MsgShow(this, "該当データなし");
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
