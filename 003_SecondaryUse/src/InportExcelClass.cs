/*
 * Reads every sheet of an xlsx or xls workbook through NPOI into a DataSet, with one DataTable per
 * sheet, named after the sheet and holding the workbook path in Namespace. When no book is given,
 * the user picks one starting in folder. Cancelling, or any error, returns null with a message set
 * or shown. Cells become their displayed text with formulas evaluated, so every column is a
 * string.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using SysKobo.Stdlib;

namespace SecondaryUse
{
    /// <summary>
    /// エクセルインポート：ブック（xlsx / xls）のシート毎に DataTable（1 行目が列名）
    /// </summary>
    public class InportExcelClass : IDisposable
    {
        /// <summary>
        /// Dispose does nothing; it lets callers put the class in a using block.
        /// </summary>
        public void Dispose()
        { }

        /// <summary>
        /// ブック（空なら folder から選ぶ）を DataSet に読む。Tables[i].Namespace はファイル名
        /// </summary>
        public DataSet InportExcel(Form owner, string book, string folder)
        {
            try
            {
                if (string.IsNullOrEmpty(book))
                {
                    using (var wopen = new OpenFileDialog())
                    {
                        wopen.InitialDirectory = folder;
                        wopen.Filter = "Excelファイル(*.XLSX;*.XLS)|*.XLSX;*.XLS";
                        if (wopen.ShowDialog(owner) != DialogResult.OK)
                        {
                            errinfo.MsgSet("キャンセル");
                            return null;
                        }
                        book = wopen.FileName;
                    }
                }
                var ds = new DataSet();
                // FileShare.ReadWrite lets the book be read while another program has it open.
                using (var fs = new FileStream(book, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // WorkbookFactory picks the xlsx or xls format from the stream's content.
                    IWorkbook wb = WorkbookFactory.Create(fs);
                    var fmt = new DataFormatter();
                    var eval = wb.GetCreationHelper().CreateFormulaEvaluator();
                    for (int s = 0; s < wb.NumberOfSheets; s++)
                    {
                        ISheet sheet = wb.GetSheetAt(s);
                        var dt = new DataTable(sheet.SheetName);
                        dt.Namespace = book;
                        // Rows missing from the sheet are skipped, so the first row present
                        // supplies the column names.
                        for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                        {
                            IRow row = sheet.GetRow(r);
                            if (row == null) continue;
                            // LastCellNum is one past the last cell, or -1 for an empty row, hence
                            // the Math.Max with 0; missing cells inside the range become empty
                            // strings.
                            string[] fields = Enumerable.Range(0, Math.Max((int)row.LastCellNum, 0)).Select(c => fmt.FormatCellValue(row.GetCell(c), eval)).ToArray();
                            // Header cells that are empty or repeated are named by position, so
                            // ID, blank, ID gives ID, F2, F3.
                            if (dt.Columns.Count == 0)
                            {
                                // 列名が空か重複なら F1, F2 …
                                for (int c = 0; c < fields.Length; c++)
                                    dt.Columns.Add(fields[c].Length == 0 || dt.Columns.Contains(fields[c]) ? "F" + (c + 1) : fields[c]);
                                continue;
                            }
                            // A data row longer than the header adds columns named by position (a
                            // fourth cell on three columns adds F4), and a shorter row leaves its
                            // remaining fields empty.
                            while (dt.Columns.Count < fields.Length)
                                dt.Columns.Add("F" + (dt.Columns.Count + 1));
                            dt.Rows.Add(fields);
                        }
                        // A sheet with no rows still gives a table, one with no columns.
                        ds.Tables.Add(dt);
                    }
                }
                return ds;
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(owner, ex);
                return null;
            }
        }
    }
}
