using System.IO;
using System.Text;
using System.Windows.Forms;
using SysKobo.Controls;
using SysKobo.Forms;
using Xunit;

namespace Tests
{
    // Forms need a display: run with xvfb-run.
    public class FormsTests
    {
        /// <summary>
        /// Fixed temp folder. A file from an earlier run is deleted so each test starts without it.
        /// </summary>
        private static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "SysKoboFormsTests");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.Delete(path);
            return path;
        }

        // グリッドを表示したフォーム（列 名称, sid）
        private static formViewBase GridForm(string ini, DataGridView dgv, params string[][] rows)
        {
            // The name "Form15" is the ini key under which the grid settings are saved and read
            // back.
            var f = new formViewBase { Name = "Form15", ShowInTaskbar = false };
            f.form_Init(ini);
            f.Controls.Add(dgv);
            var dt = new System.Data.DataTable();
            dt.Columns.Add("名称");
            dt.Columns.Add("sid");
            foreach (string[] r in rows)
                dt.Rows.Add(r);
            f.Show();
            f.ViewHelper = new DataGridViewHelper(f, null, f.GetImageList());
            f.ViewHelper.SetDataGridView(dgv, dt, f.Name, true);
            return f;
        }

        [Fact]
        public void InportCsvReadsRowsAndQuotedFields()
        {
            string csv = TempFile("import.csv");
            // Written in code page 932 with a header, a quoted comma, a blank line and a doubled
            // quote. The blank line must be skipped, leaving 2 rows.
            File.WriteAllText(csv, "名前,値\r\n\"山田,太郎\",1\r\n\r\n\"a\"\"b\",2\r\n", Encoding.GetEncoding(932));
            using (var f = new formBase())
            {
                var ds = f.InportCsv(f, csv, string.Empty, Path.GetDirectoryName(csv));

                var dt = ds.Tables[0];
                // The table's Namespace carries the path of the imported file.
                Assert.Equal(csv, dt.Namespace);
                Assert.Equal(new[] { "名前", "値" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName });
                Assert.Equal(2, dt.Rows.Count);
                Assert.Equal("山田,太郎", dt.Rows[0]["名前"]);
                Assert.Equal("a\"b", dt.Rows[1]["名前"]);
            }
        }

        [Fact]
        public void ColumnDataOfCurrentRowOrEmpty()
        {
            var dgv = new DataGridView();
            using (var f = GridForm(TempFile("grid.ini"), dgv, new[] { "議事録", "7" }, new[] { "報告書", "8" }))
            {
                // Row 1 is the second row, so its sid is "8".
                dgv.CurrentCell = dgv.Rows[1].Cells[0];
                Assert.Equal("8", f.ViewHelper.dataGridToColumnData(dgv, "sid"));

                // With no current cell the helper gives an empty string rather than null or an
                // exception.
                dgv.CurrentCell = null;
                Assert.Equal(string.Empty, f.ViewHelper.dataGridToColumnData(dgv, "sid"));
            }
        }

        [Fact]
        public void ColumnWidthsSavedAndLoadedThroughIni()
        {
            string ini = TempFile("width.ini");
            var dgv = new DataGridView();
            using (var f = GridForm(ini, dgv, new[] { "議事録", "7" }))
            {
                dgv.Columns["名称"].Width = 123;
                // The first form is disposed before the second opens. The second uses the same ini
                // and form name, so its width comes from the saved 123.
                f.ViewHelper.dataGridView_ColumnsWidth_Save(dgv, f.Name);
            }
            var dgv2 = new DataGridView();
            using (var f = GridForm(ini, dgv2, new[] { "議事録", "7" }))
                Assert.Equal(123, dgv2.Columns["名称"].Width);
        }
    }
}
