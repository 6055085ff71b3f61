using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using SysKobo.DBService;
using SysKobo.Stdlib;

namespace SysKobo.Forms
{
    /// <summary>
    /// フォームの基底クラス
    /// </summary>
    public class formBase : Form
    {
        /// <summary>ユーザーのiniファイル（form_Initで設定）</summary>
        public IniFileHandler iniFile;
        /// <summary>オーナー（メインフォーム）</summary>
        public Form thisOwnerForms;
        /// <summary>メインのタブコントロール</summary>
        public TabControl tabCon;
        /// <summary>iniファイルのセクション名</summary>
        public string strAppName = string.Empty;
        /// <summary>メインのステータスバー（HideStatusBarの後の表示先）</summary>
        public ToolStripStatusLabel BaseTSSL;
        /// <summary>閉じるボタンの文字</summary>
        public string CloseButtonText = "閉じる";
        /// <summary>初期処理（Load）の途中で閉じた</summary>
        public bool bUseExit { get; private set; }
        /// <summary>Visual Studio（デバッガ）の外で実行中</summary>
        public bool bNodevenv { get { return !Debugger.IsAttached; } }
        /// <summary>
        /// Guards OnLoad so the Load event runs only once per form.
        /// </summary>
        private bool bLoading;
        private bool bLoaded;

        protected override void OnLoad(EventArgs e)
        {
            // Mono は Load 中のハンドルの作り直し（ShowInTaskbar 等）で Load をもう一度起こす：.NET と同じく一度だけ
            if (bLoaded)
                return;
            bLoaded = true;
            // True only while the Load handlers run, so a Close from inside them is recorded as
            // bUseExit.
            bLoading = true;
            base.OnLoad(e);
            bLoading = false;
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // bUseExit is never reset once it is set.
            if (bLoading)
                bUseExit = true;
            base.OnFormClosing(e);
        }
        /// <summary>
        /// フォームの初期化（bThread: スレッドでデータ提供する呼び出し側の印）
        /// </summary>
        public void form_Init(string iniFileName, bool bThread = false)
        {
            // A new handler replaces any earlier one. GetSQL_Where needs this to have run first.
            iniFile = new IniFileHandler(iniFileName);
        }
        /// <summary>
        /// オーナーとタブコントロールの設定（タブページに埋め込む時）。Owner もオーナーにする
        /// </summary>
        public void SetOwner(Form owner, TabControl tab)
        {
            thisOwnerForms = owner;
            // Setting Owner keeps this form above the main form and minimizes it with it.
            Owner = owner;
            tabCon = tab;
        }
        public void MessageInfo(string strMsg)
        {
            // TopLevelControl makes a form embedded in a tab page show the box over the main form.
            MessageBox.Show(TopLevelControl, strMsg, Tool.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public DialogResult MessageYesNo(string strMsg)
        {
            return MessageBox.Show(TopLevelControl, strMsg, Tool.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
        /// <summary>
        /// DBエラーならログとメッセージを出してtrue
        /// </summary>
        public bool IsDBError(object sender, websqlcmd wSrv, string strMethod = "")
        {
            // A null websqlcmd also counts as an error.
            if (!dbsvex.IsServiceError(wSrv))
                return false;
            errinfo.WarningLog(sender, wSrv, strMethod);
            errinfo.MsgShow(TopLevelControl as Form, wSrv == null ? "websqlcmd is null" : wSrv.ws_errorMsg);
            return true;
        }
        /// <summary>
        /// バージョン（空: このプログラムのアセンブリ）
        /// </summary>
        public string GetFileVersion(string strFile = "")
        {
            if (string.IsNullOrEmpty(strFile))
                return GetType().Assembly.GetName().Version.ToString();
            return FileVersionInfo.GetVersionInfo(strFile).FileVersion;
        }
        /// <summary>
        /// コントロールパネルのアンインストール文字列（表示名で探す）
        /// </summary>
        public string GetUnInstallString(string appName)
        {
            // Only per-user entries under HKCU are searched. The DisplayName must match exactly,
            // and the first match wins.
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall"))
            {
                if (key == null)
                    return string.Empty;
                foreach (string name in key.GetSubKeyNames())
                {
                    using (var app = key.OpenSubKey(name))
                    {
                        if (app != null && app.GetValue("DisplayName") as string == appName)
                            return app.GetValue("UninstallString") as string ?? string.Empty;
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// テキストボックスフォーカスをマウスカーソルのあるテキストボックスにする。（フォーカス中は背景色）
        /// </summary>
        public void Control_Event_Init(Control con)
        {
            // Focus follows the mouse, so just moving over the control moves the focus.
            con.MouseEnter += (s, e) => con.Focus();
            con.Enter += (s, e) => con.BackColor = ColorInfo.colTextFocus;
            // Leave restores SystemColors.Window, not the color the control had before.
            con.Leave += (s, e) => con.BackColor = SystemColors.Window;
        }
        /// <summary>
        /// マウスカーソルでフォーカス、Enterキーで次のコントロールへ
        /// </summary>
        public void Control_Event_Init_tab(Control con)
        {
            con.MouseEnter += (s, e) => con.Focus();
            con.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    SelectNextControl(con, true, true, true, true);
            };
        }
        /// <summary>
        /// 標準のイメージリスト（サイズ指定）
        /// </summary>
        public ImageList ImageListToSize(int nSize)
        {
            var list = new ImageList();
            // A 32-bit depth keeps the icons' alpha. Callers index the images in this fixed order,
            // 0 for Application through 6 for WinLogo.
            list.ColorDepth = ColorDepth.Depth32Bit;
            list.ImageSize = new Size(nSize, nSize);
            foreach (Icon ico in new[] { SystemIcons.Application, SystemIcons.Information, SystemIcons.Warning,
                                         SystemIcons.Error, SystemIcons.Question, SystemIcons.Shield, SystemIcons.WinLogo })
                list.Images.Add(ico);
            return list;
        }
        public ImageList GetImageList()
        {
            return ImageListToSize(16);
        }
        /// <summary>
        /// 追加のWHERE条件（iniのstrAppNameセクション、キー Where_DB種別、@@ID@@等を置換）
        /// </summary>
        public string GetSQL_Where(websqlcmd wSrv)
        {
            // The key comes from the enum name; for example, SQLite reads Where_SQLite.
            return Tool.UserReplace(iniFile.GetIniString(strAppName, "Where_" + wSrv.DBType, string.Empty));
        }
        /// <summary>
        /// タブページに埋め込む時、ステータスバーを隠す（表示はBaseTSSLへ）。閉じるボタン（strCloseの文字）も隠せる。
        /// </summary>
        public void HideStatusBar(bool bHide = true, bool bHideClose = false, string strClose = "")
        {
            // An empty strClose falls back to CloseButtonText.
            string strText = Tool.IsString(strClose, CloseButtonText);
            // Only strips placed directly on the form are touched. StatusStrip derives from
            // ToolStrip, so it is tested first.
            foreach (ToolStrip bar in Controls.OfType<ToolStrip>())
            {
                if (bar is StatusStrip)
                    bar.Visible = !bHide;
                else
                    foreach (ToolStripItem item in bar.Items)
                        if (item.Text == strText)
                            item.Visible = !bHideClose;
            }
        }
        //CSVインポート
        public DataSet InportCsv(formBase owner, string file, string strTableName, string folder)
        {
            return InportCsvFile(owner, file, strTableName, folder, true);
        }
        //CSVインポート　ヘッダーなし（列名 F1, F2 …）
        public DataSet InportCsvNoHead(formBase owner, string file, string strTableName, string folder)
        {
            return InportCsvFile(owner, file, strTableName, folder, false);
        }
        /// <summary>
        /// CSVファイル（空ならfolderから選ぶ）をDataSetに読む。Tables[0].Namespace はファイル名
        /// </summary>
        private DataSet InportCsvFile(formBase owner, string file, string strTableName, string folder, bool bHead)
        {
            try
            {
                if (string.IsNullOrEmpty(file))
                {
                    using (var wopen = new OpenFileDialog())
                    {
                        wopen.InitialDirectory = folder;
                        wopen.Filter = "CSVファイル(*.CSV)|*.CSV|TXTファイル(*.TXT)|*.TXT";
                        if (wopen.ShowDialog(owner) != DialogResult.OK)
                        {
                            errinfo.MsgSet("キャンセル");
                            return null;
                        }
                        file = wopen.FileName;
                    }
                }
                // An empty strTableName falls back to the file name without its extension.
                // Namespace keeps the full path for the caller.
                var dt = new DataTable(Tool.IsString(strTableName, Path.GetFileNameWithoutExtension(file)));
                dt.Namespace = file;
                foreach (string[] fields in CsvRecords(ReadText(file)))
                {
                    // The first record supplies the column names. A duplicate name makes
                    // Columns.Add throw, which ends in the catch and returns null.
                    if (bHead && dt.Columns.Count == 0)
                    {
                        foreach (string name in fields)
                            dt.Columns.Add(name);
                        continue;
                    }
                    // Longer rows get extra columns named from their position; for example, a
                    // 3-column header and a 5-field row add F4 and F5. Shorter rows leave the rest
                    // DBNull.
                    while (dt.Columns.Count < fields.Length)
                        dt.Columns.Add("F" + (dt.Columns.Count + 1));
                    dt.Rows.Add(fields);
                }
                var ds = new DataSet();
                ds.Tables.Add(dt);
                return ds;
            }
            catch (Exception ex)
            {
                // A failure returns null, the same as a cancel. Only a cancel sets the MsgSet
                // text.
                errinfo.MsgShow(owner, ex);
                return null;
            }
        }
        // UTF-8でなければShift_JIS
        private static string ReadText(string file)
        {
            byte[] buf = File.ReadAllBytes(file);
            try
            {
                // throwOnInvalidBytes makes non-UTF-8 input throw and fall back. A BOM is removed
                // from the text.
                return new UTF8Encoding(false, true).GetString(buf).TrimStart('\uFEFF');
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(932).GetString(buf);
            }
        }
        // CSVのレコード（"…"の中のカンマ・改行と "" に対応、空行は飛ばす）
        private static IEnumerable<string[]> CsvRecords(string text)
        {
            var fields = new List<string>();
            var sb = new StringBuilder();
            bool bQuote = false;
            // Runs one step past the end with a synthetic newline, so a last record with no line
            // break is still returned.
            for (int i = 0; i <= text.Length; i++)
            {
                char c = i < text.Length ? text[i] : '\n';
                if (bQuote)
                {
                    if (c != '"')
                        sb.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        sb.Append(text[++i]);
                    else
                        bQuote = false;
                }
                else if (c == '"')
                    bQuote = true;
                else if (c == ',' || c == '\n')
                {
                    fields.Add(sb.ToString());
                    sb.Clear();
                    if (c == ',')
                        continue;
                    // A blank line gives one empty field and is skipped. A line of just "," gives
                    // two empty fields and is kept.
                    if (fields.Count > 1 || fields[0] != string.Empty)
                        yield return fields.ToArray();
                    fields.Clear();
                }
                else if (c != '\r')
                    sb.Append(c);
            }
        }
    }
}
