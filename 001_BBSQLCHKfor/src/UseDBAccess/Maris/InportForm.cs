/*
 * A dialog that loads a CSV template, given as a file path or a URL, into the database table named
 * by dTable.TableName. The caller sets dTable, for example from CreateInportDataTable, and the
 * Init fields before showing the dialog, and the load event copies them into the controls. On
 * import a URL is downloaded first and the CSV is read. The table is then created if missing,
 * emptied and refilled with one insert per row. dTable is replaced by the read data and the dialog
 * closes with OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace UseDBAccess.Maris
{
    /// <summary>
    /// テンプレート（CSV、1行目が列名）をデータベースのテーブルに読み込むフォーム
    /// テンプレートはURL（InitFolderD にダウンロード）かファイル
    /// </summary>
    public class InportForm : formBase
    {
        /// <summary>読み込み先のテーブル（TableName）とテンプレート（Namespace）</summary>
        public DataTable dTable;
        /// <summary>テンプレートのURLまたはファイル</summary>
        public string InitURL = string.Empty;
        /// <summary>ダウンロード先フォルダ（空: 一時フォルダ）</summary>
        public string InitFolderD = string.Empty;
        /// <summary>参照の初期フォルダ（空: 個人フォルダ）</summary>
        public string InitFolderH = string.Empty;
        /// <summary>表示するメッセージ</summary>
        public string strMsg = string.Empty;

        private IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox textBox1;
        private Button button1;
        private Button button2;
        private Button button3;

        public InportForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// オプション「テーブル名^テンプレートのURLまたはファイル」から読み込み先を作る
        /// </summary>
        public DataTable CreateInportDataTable(string options)
        {
            // The option splits on '^', so "T1^c:\tmp\a.csv" gives table T1 with Namespace
            // c:\tmp\a.csv. Without '^' the Namespace is empty, and a null option gives a table
            // with an empty name.
            string[] opt = (options ?? string.Empty).Split('^');
            var dt = new DataTable(opt[0]);
            dt.Namespace = opt.Length > 1 ? opt[1] : string.Empty;
            return dt;
        }
        /// <summary>
        /// テンプレートのURLまたはファイル
        /// </summary>
        public string GetInitUrl(DataTable dt)
        {
            return Tool.PathReplace(dt.Namespace);
        }
        private void InportForm_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            // dTable must be set before the form loads, because its TableName is read here.
            label1.Text = strMsg + "テーブル: " + dTable.TableName;
            textBox1.Text = InitURL;
        }
        /// <summary>
        /// テンプレートのファイル（URLはダウンロードする）
        /// </summary>
        private string GetTemplateFile()
        {
            string strFile = textBox1.Text.Trim();
            if (!Tool.IsUrl(strFile))
                return strFile;
            // The download keeps the URL's file name, so .../x/t.csv is saved as t.csv in
            // InitFolderD, or in the temp folder when InitFolderD is empty.
            string strPath = Path.Combine(Tool.IsString(InitFolderD, Path.GetTempPath()), Path.GetFileName(new Uri(strFile).LocalPath));
            using (var wc = new WebClient())
            {
                wc.DownloadFile(strFile, strPath);
            }
            return strPath;
        }
        /// <summary>
        /// テンプレートの行でテーブルを置き換える（テーブルが無ければ列名で作る）
        /// </summary>
        private int Inport(string strFile)
        {
            // The CSV is read with the template's own folder, and a null result ends the import
            // with -1.
            var ds = InportCsv(this, strFile, dTable.TableName, Path.GetDirectoryName(strFile));
            if (ds == null) return -1;
            var dt = ds.Tables[0];
            // Column names are wrapped in double quotes, so columns A and B give "A","B".
            string strCols = string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => "\"" + c.ColumnName + "\""));
            var sql = new string[dt.Rows.Count + 2];
            // Every column is declared TEXT. Replacing each quote-comma pair adds the type after
            // all but the last column, which gets TEXT appended, so "A","B" becomes "A" TEXT,"B"
            // TEXT.
            sql[0] = "create table if not exists " + dTable.TableName + " ( " + strCols.Replace("\",", "\" TEXT,") + " TEXT )";
            // The delete runs after the create, so the table's existing rows are replaced rather
            // than added to.
            sql[1] = "delete from " + dTable.TableName;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each value is written as a quoted string with single quotes doubled, which
                // matches the TEXT columns.
                sql[i + 2] = "insert into " + dTable.TableName + " ( " + strCols + " ) values ( "
                           + string.Join(",", dt.Rows[i].ItemArray.Select(v => "'" + v.ToString().Replace("'", "''") + "'")) + " )";
            }
            // All statements go in one ExecuteNonQuery call in array order: create, delete, then
            // the inserts.
            using (var wSrv = dbsvex.SetDataServer(this, "orcl_okitlhr"))
            {
                // Errors are checked after connecting and again after executing, and either
                // failure returns -1.
                if (IsDBError(this, wSrv)) return -1;
                wSrv.ExecuteNonQuery(sql);
                if (IsDBError(this, wSrv)) return -1;
            }
            // dTable now holds the imported rows, so after OK the caller can read what was loaded.
            dTable = dt;
            return dt.Rows.Count;
        }
        // 参照
        private void button1_Click(object sender, EventArgs e)
        {
            using (var wopen = new OpenFileDialog())
            {
                wopen.InitialDirectory = Tool.IsString(InitFolderH, Tool.GetPersonalPath());
                wopen.Filter = "CSVファイル(*.CSV)|*.CSV|TXTファイル(*.TXT)|*.TXT";
                if (wopen.ShowDialog(this) == DialogResult.OK)
                    textBox1.Text = wopen.FileName;
            }
        }
        // インポート
        private void button2_Click(object sender, EventArgs e)
        {
            errinfo.Clear();
            try
            {
                using (new CCursor(this))
                {
                    string strFile = GetTemplateFile();
                    // For a URL this checks the downloaded copy, not the address.
                    if (!File.Exists(strFile))
                    {
                        errinfo.MsgShow(this, strFile + " ファイルがありません。");
                        return;
                    }
                    int n = Inport(strFile);
                    // A negative count leaves the dialog open without the success message.
                    if (n < 0) return;
                    MessageInfo(string.Format("{0} に {1} 件インポートしました。", dTable.TableName, n));
                }
                // This is reached only after a successful import; the OK result tells the caller
                // that dTable holds the new data.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions from the download, the read or the database are shown, and the dialog
                // stays open.
                errinfo.MsgShow(this, ex);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(20, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(480, 40);
            this.label1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(20, 68);
            this.label2.Name = "label2";
            this.label2.TabIndex = 1;
            this.label2.Text = "テンプレート（URL・ファイル）";
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = BorderStyle.FixedSingle;
            this.textBox1.ImeMode = ImeMode.Off;
            this.textBox1.Location = new Point(20, 86);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(400, 19);
            this.textBox1.TabIndex = 2;
            // 
            // button1
            // 
            this.button1.Location = new Point(426, 84);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "参照";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new Point(284, 125);
            this.button2.Name = "button2";
            this.button2.Size = new Size(105, 30);
            this.button2.TabIndex = 4;
            this.button2.Text = "インポート";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.DialogResult = DialogResult.Cancel;
            this.button3.Location = new Point(396, 125);
            this.button3.Name = "button3";
            this.button3.Size = new Size(105, 30);
            this.button3.TabIndex = 5;
            this.button3.Text = CloseButtonText;
            this.button3.UseVisualStyleBackColor = true;
            // 
            // InportForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button3;
            this.ClientSize = new Size(520, 170);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.InportForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
