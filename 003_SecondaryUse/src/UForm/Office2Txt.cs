/*
 * A modal dialog that searches every file under a folder, subfolders included, for a text. Each
 * file is turned into text by running xdoc2txt.exe from the application folder. Files whose text
 * contains the search text go into dTable with a snippet around the first match. On success
 * DialogResult becomes OK, and dTable and dFindTxt are left for the caller. The folder is kept in
 * the ini file under the form's Name.
 */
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

        public Office2Txt()
        {
            InitializeComponent();
        }

        private void Office2Txt_Load(object sender, EventArgs e)
        {
            textBox1.Text = iniFile.GetIniString(Name, "Folder", Tool.GetPersonalPath());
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
            // With bxdoc2txt false no process starts and the result is empty.
            if (!bxdoc2txt) return string.Empty;
            try
            {
                // The file path is quoted so a path with spaces stays one argument; strOption goes
                // in unquoted after -8.
                var psInfo = new ProcessStartInfo(Getxdoc2txtFile(), string.Format("-8 {0} \"{1}\"", strOption, strFile));
                psInfo.UseShellExecute = false;
                psInfo.CreateNoWindow = true;
                psInfo.RedirectStandardOutput = true;
                psInfo.StandardOutputEncoding = Encoding.UTF8;
                using (Process p = Process.Start(psInfo))
                {
                    // Output is read to the end before WaitForExit, since waiting first could
                    // block both processes once the output pipe fills.
                    string stxt = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    // With bTrim every run of whitespace, newlines included, becomes one space:
                    // "a\r\n  b" gives "a b".
                    return bTrim ? Regex.Replace(stxt, @"\s+", " ").Trim() : stxt;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged as a warning and the file counts as having no text.
                errinfo.WarningLog(this, ex, MethodBase.GetCurrentMethod().Name);
                return string.Empty;
            }
        }

        private void btnFolder_Click(object sender, EventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = textBox1.Text;
                if (fbd.ShowDialog(this) != DialogResult.OK) return;
                textBox1.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// フォルダ（サブフォルダを含む）のファイル：一覧できないフォルダは飛ばす
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> GetFiles(string strFolder)
        {
            string[] sFiles, sFolders;
            // Only UnauthorizedAccessException is caught, so an unreadable folder yields nothing
            // while other exceptions reach the caller. A folder's own files come before its
            // subfolders' files, and enumeration is lazy, so the search starts before the tree is
            // fully listed.
            try
            {
                sFiles = Directory.GetFiles(strFolder);
                sFolders = Directory.GetDirectories(strFolder);
            }
            catch (UnauthorizedAccessException)
            {
                yield break;
            }
            foreach (string sfile in sFiles)
                yield return sfile;
            foreach (string sfolder in sFolders)
                foreach (string sfile in GetFiles(sfolder))
                    yield return sfile;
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
            if (!Directory.Exists(textBox1.Text))
            {
                errinfo.MsgShow(this, "フォルダがありません。");
                return;
            }
            // The folder is saved before searching, so it is kept even when nothing matches.
            iniFile.WriteIniString(Name, "Folder", textBox1.Text);
            dFindTxt = textBox2.Text;
            dTable = new DataTable("Office2Txt");
            dTable.Columns.Add("名称");
            dTable.Columns.Add("フォルダ");
            dTable.Columns.Add("拡張子");
            dTable.Columns.Add("更新日時");
            dTable.Columns.Add("テキスト");
            using (new CCursor(this))
            {
                foreach (string sfile in GetFiles(textBox1.Text))
                {
                    string stxt = xdoc2txt2exe(sfile, true, string.Empty, true);
                    // The match ignores case. An empty search text gives 0 for any text, so every
                    // file with text is listed. Files with no text are skipped.
                    int n = stxt.IndexOf(dFindTxt, StringComparison.OrdinalIgnoreCase);
                    if (stxt == string.Empty || n < 0) continue;
                    // The snippet starts 20 characters before the match and runs up to 200
                    // characters. A match at 50 in 1000 characters gives characters 30 to 229, a
                    // match at 5 starts at 0, and a match at 90 of 100 gives the last 30
                    // characters.
                    dTable.Rows.Add(Path.GetFileNameWithoutExtension(sfile), Path.GetDirectoryName(sfile), Path.GetExtension(sfile),
                        File.GetLastWriteTime(sfile).ToString("yyyy/MM/dd HH:mm:ss"), stxt.Substring(Math.Max(0, n - 20), Math.Min(stxt.Length - Math.Max(0, n - 20), 200)));
                }
            }
            if (dTable.Rows.Count <= 0)
            {
                errinfo.MsgShow(this, "該当データなし");
                return;
            }
            // Setting DialogResult closes the dialog; with no rows it stays open after the
            // message.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "フォルダ";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(100, 12);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(330, 19);
            this.textBox1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(436, 10);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(60, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "参照";
            this.button1.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "検索文字";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(100, 40);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(330, 19);
            this.textBox2.TabIndex = 4;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(340, 72);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "検索";
            this.button2.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // button3
            // 
            this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button3.Location = new System.Drawing.Point(421, 72);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 6;
            this.button3.Text = "キャンセル";
            // 
            // Office2Txt
            // 
            this.AcceptButton = this.button2;
            this.CancelButton = this.button3;
            this.ClientSize = new System.Drawing.Size(508, 107);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Office2Txt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ファイルの全文検索";
            this.Load += new System.EventHandler(this.Office2Txt_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
    }
}
