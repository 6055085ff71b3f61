using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace SysKobo.Controls
{
    /// <summary>
    /// DataGridViewの共通処理（列幅はオーナーのiniファイルに保存）
    /// </summary>
    public class DataGridViewHelper
    {
        private readonly Form fOwner;
        private readonly ImageList imageList;

        public DataGridViewHelper(Form owner, object param, ImageList images)
        {
            fOwner = owner;
            imageList = images;
        }
        /// <summary>
        /// Casts on every access, so a non-formBase owner throws InvalidCastException only when a
        /// width is saved or loaded.
        /// </summary>
        private IniFileHandler iniFile
        {
            get { return ((formBase)fOwner).iniFile; }
        }
        /// <summary>
        /// コンテキストメニューに「コピー」を付ける（メニューが無ければ作る）
        /// </summary>
        public void dataGridView_SetContextMenuStrip(DataGridView dgv)
        {
            // A new menu gets Copy as its first item; an existing menu gets a separator before
            // Copy.
            if (dgv.ContextMenuStrip == null)
                dgv.ContextMenuStrip = new ContextMenuStrip { ImageList = imageList };
            else
                dgv.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            dgv.ContextMenuStrip.Items.Add("コピー", null, (s, e) =>
            {
                // 表示の列の選択セルを表示順に（Mono の GetClipboardContent は非表示の列も入れる）
                var rows = dgv.SelectedCells.Cast<DataGridViewCell>().Where(c => c.OwningColumn.Visible).GroupBy(c => c.RowIndex).OrderBy(g => g.Key);
                // Rows are sorted by index, cells in each row by DisplayIndex, then joined with
                // tabs and CRLF: cells A and B of row 2 and cell A of row 0 give "A0" then
                // "A2<tab>B2", so the cells of a ragged selection do not line up in columns.
                string text = string.Join("\r\n", rows.Select(r => string.Join("\t", r.OrderBy(c => c.OwningColumn.DisplayIndex).Select(c => c.FormattedValue))));
                // An empty selection makes an empty string, which Clipboard.SetText rejects, so
                // nothing is copied.
                if (text.Length > 0)
                    Clipboard.SetText(text);
            });
        }
        /// <summary>
        /// 行ヘッダーに行番号を表示する
        /// </summary>
        public void dataGridView_RowPost(DataGridView dgv)
        {
            // Every call adds one more handler, so the number would be drawn again for each extra
            // call on the same grid.
            dgv.RowPostPaint += (s, e) =>
            {
                // The 4 pixels leave a right margin, and RowIndex starts at zero, so the first row
                // shows "1".
                var rect = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth - 4, e.RowBounds.Height);
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), dgv.RowHeadersDefaultCellStyle.Font,
                                      rect, dgv.RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
            };
        }
        /// <summary>
        /// 列幅の保存（セクション key、キー 列名_Width）
        /// </summary>
        public void dataGridView_ColumnsWidth_Save(DataGridView dgv, string key)
        {
            // A column named Code with width 120 becomes Code_Width=120 under section [key]; each
            // write reads and rewrites the whole file once per column.
            foreach (DataGridViewColumn col in dgv.Columns)
                iniFile.WriteIniString(key, col.Name + "_Width", col.Width.ToString());
        }
        /// <summary>
        /// 列幅の読込（保存が無い列は bAutoSize なら内容に合わせる）
        /// </summary>
        public void dataGridView_ColumnsWidth_Load(DataGridView dgv, string key, bool bAutoSize)
        {
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                // A missing or non-numeric entry falls back to 0 and is then handled as having no
                // saved width.
                int nWidth = iniFile.GetIniInt(key, col.Name + "_Width", 0);
                if (nWidth > 0)
                {
                    // Fill or auto-size modes would override the width set here, so sizing is
                    // switched off first.
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    col.Width = nWidth;
                }
                else if (bAutoSize)
                    dgv.AutoResizeColumn(col.Index, DataGridViewAutoSizeColumnMode.DisplayedCells);
            }
        }
        /// <summary>
        /// テーブルを表示して列幅を読み込む
        /// </summary>
        public void SetDataGridView(DataGridView dgv, System.Data.DataTable dt, string key, bool bAutoSize)
        {
            dgv.DataSource = dt;
            dataGridView_ColumnsWidth_Load(dgv, key, bAutoSize);
        }
        public void ColumnsHide(DataGridViewColumn col)
        {
            col.Visible = false;
        }
        /// <summary>
        /// 列を右寄せにする
        /// </summary>
        public void dataGridMiddleRight(DataGridView dgv, string colName, DataGridViewAutoSizeColumnMode mode)
        {
            // An unknown colName gives a null column and throws NullReferenceException on the next
            // line.
            var col = dgv.Columns[colName];
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col.AutoSizeMode = mode;
        }
        /// <summary>
        /// 現在行の列の値（現在行が無ければ空文字）
        /// </summary>
        public string dataGridToColumnData(DataGridView dgv, string colName)
        {
            if (dgv.CurrentRow == null)
                return string.Empty;
            // Convert.ToString turns a null or DBNull value into an empty string; an unknown
            // colName throws.
            return Convert.ToString(dgv.CurrentRow.Cells[colName].Value);
        }
        /// <summary>
        /// 現在行の列に値を書く
        /// </summary>
        public void dataGridToSetValue(DataGridView dgv, string colName, string value)
        {
            // With no current row, the value is dropped without an error.
            if (dgv.CurrentRow != null)
                dgv.CurrentRow.Cells[colName].Value = value;
        }
    }
}
