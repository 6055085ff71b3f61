// Microsoft Excel (Worksheet) の代わり: ブックのシート。
// セル・結合・列幅と行の高さ・ヘッダーとフッター・保護は .xlsx のシートの内容をメモリ上で読み書きする。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Reads and writes cells, merges, column widths, row heights and protection in the OpenXML
    /// worksheet part held in memory. Positions in points come from adding up the widths and
    /// heights that lie before a cell.
    /// </summary>
    public class WorksheetClass : Worksheet
    {
        private readonly WorksheetPart part;
        private readonly ShapesClass shapes;

        internal WorksheetClass(WorkbookClass book, string name, WorksheetPart part)
        {
            this.Book = book;
            this.Name = name;
            this.part = part;
            PageSetup = new PageSetupClass(part.Worksheet);
            shapes = new ShapesClass(this, part.DrawingsPart);
        }

        internal WorkbookClass Book { get; }

        public string Name { get; }

        /// <summary>
        /// シートが保護されているか
        /// </summary>
        public bool ProtectContents { get; private set; }

        /// <summary>
        /// 選択範囲のアドレス
        /// </summary>
        public string Selection { get; internal set; } = "A1";

        public PageSetup PageSetup { get; }

        public Shapes Shapes => shapes;

        public Range this[object Cell1, object Cell2]
        {
            get
            {
                string strAddress = (Cell2 == null || Cell2 == Missing.Value) ? Cell1.ToString() : Cell1 + ":" + Cell2;
                return new RangeClass(this, strAddress);
            }
        }

        internal RangeClass Cells(int nRow, int nCol) => new RangeClass(this, RangeClass.ColumnName(nCol) + nRow);

        /// <summary>
        /// Password, UserInterfaceOnly and all the Allow arguments are ignored here, whereas Excel
        /// stores the password and applies those permissions. Only Contents, DrawingObjects and
        /// Scenarios are written to the sheetProtection element, and each counts as true unless it
        /// is false.
        /// </summary>
        public void Protect(object Password, object DrawingObjects, object Contents, object Scenarios, object UserInterfaceOnly, object AllowFormattingCells, object AllowFormattingColumns, object AllowFormattingRows, object AllowInsertingColumns, object AllowInsertingRows, object AllowInsertingHyperlinks, object AllowDeletingColumns, object AllowDeletingRows, object AllowSorting, object AllowFiltering, object AllowUsingPivotTables)
        {
            // Contents 省略時は保護する
            ProtectContents = !false.Equals(Contents);
            part.Worksheet.RemoveAllChildren<X.SheetProtection>();
            part.Worksheet.AddChild(new X.SheetProtection
            {
                Sheet = ProtectContents,
                Objects = !false.Equals(DrawingObjects),
                Scenarios = !false.Equals(Scenarios),
            });
        }

        public void Activate()
        {
            Book.ActiveWorksheet = this;
            Book.Activate();
        }

        /// <summary>
        /// Replace is ignored and the call only activates this sheet. In Excel, Replace set to
        /// false adds the sheet to the current selection of sheets.
        /// </summary>
        public void Select(object Replace) => Activate();

        /// <summary>
        /// クリップボードの画像を選択範囲 (Destination) の位置に貼り付ける
        /// </summary>
        public void Paste(object Destination, object Link)
        {
            // Only an image can be pasted here, placed as a picture at the top-left of the
            // destination or of the current selection. Excel pastes whatever the clipboard holds,
            // such as cells or text.
            System.Drawing.Image image = Clipboard.GetImage();
            // Excel と同じく "PNG" 形式も読む（Mono のクリップボードは Bitmap を運ばない）
            if (image == null && Clipboard.GetData("PNG") is byte[] png)
            {
                image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(png));
            }
            if (image == null)
            {
                throw new COMException("Worksheet クラスの Paste メソッドが失敗しました。", WorkbooksClass.XL_E_FAIL);
            }
            RangeClass range = Destination as RangeClass ?? new RangeClass(this, Selection);
            shapes.AddPicture(image, (float)range.Top, (float)range.Left);
        }

        /// <summary>
        /// Always throws, whereas Excel removes the sheet protection.
        /// </summary>
        public void Unprotect(object Password) => throw new NotImplementedException();

        /// <summary>
        /// Always throws, whereas Excel prints the sheet.
        /// </summary>
        public void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter, object PrintToFile, object Collate, object PrToFileName) => throw new NotImplementedException();

        /// <summary>
        /// Always throws, whereas Excel exports the sheet as PDF or XPS.
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties, object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr) => throw new NotImplementedException();

        public override string ToString() => Name;

        #region セル
        private X.SheetData Data => part.Worksheet.GetFirstChild<X.SheetData>();

        /// <summary>
        /// 範囲内にあるセル (行ごと、左から)
        /// </summary>
        internal IEnumerable<X.Cell> CellsIn(int nRow1, int nCol1, int nRow2, int nCol2)
        {
            foreach (X.Row row in Data.Elements<X.Row>())
            {
                foreach (X.Cell cell in row.Elements<X.Cell>())
                {
                    RangeClass.ParseCell(cell.CellReference, out int r, out int c);
                    if (nRow1 <= r && r <= nRow2 && nCol1 <= c && c <= nCol2)
                    {
                        yield return cell;
                    }
                }
            }
        }

        internal X.Cell GetCell(int nRow, int nCol, bool bCreate)
        {
            string strRef = RangeClass.ColumnName(nCol) + nRow;
            X.Row row = Data.Elements<X.Row>().FirstOrDefault(x => x.RowIndex.Value >= nRow);
            if (row == null || row.RowIndex.Value != nRow)
            {
                if (!bCreate)
                {
                    return null;
                }
                X.Row newRow = new X.Row { RowIndex = (uint)nRow };
                Data.InsertBefore(newRow, row);
                row = newRow;
            }
            X.Cell cell = row.Elements<X.Cell>().FirstOrDefault(x => { RangeClass.ParseCell(x.CellReference, out int r, out int c); return c >= nCol; });
            if (cell == null || cell.CellReference.Value != strRef)
            {
                if (!bCreate)
                {
                    return null;
                }
                X.Cell newCell = new X.Cell { CellReference = strRef };
                row.InsertBefore(newCell, cell);
                cell = newCell;
            }
            return cell;
        }

        /// <summary>
        /// セルの値 (文字列、数値、真偽値。空は null)
        /// </summary>
        internal object GetValue(X.Cell cell)
        {
            if (cell == null)
            {
                return null;
            }
            if (cell.DataType?.Value == X.CellValues.InlineString)
            {
                return cell.InlineString?.InnerText;
            }
            string strValue = cell.CellValue?.Text;
            if (strValue == null)
            {
                return null;
            }
            if (cell.DataType?.Value == X.CellValues.SharedString)
            {
                return Book.SharedStrings.Elements<X.SharedStringItem>().ElementAt(int.Parse(strValue)).InnerText;
            }
            if (cell.DataType?.Value == X.CellValues.Boolean)
            {
                return strValue == "1";
            }
            if (cell.DataType?.Value == X.CellValues.String || cell.DataType?.Value == X.CellValues.Error)
            {
                return strValue;
            }
            return double.Parse(strValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// セルの数式 (定数のセルはその値の文字列)
        /// </summary>
        internal string GetFormula(X.Cell cell)
        {
            if (cell?.CellFormula != null)
            {
                return "=" + cell.CellFormula.Text;
            }
            return Convert.ToString(GetValue(cell), CultureInfo.InvariantCulture) ?? string.Empty;
        }

        internal string GetText(int nRow, int nCol) => GetFormula(GetCell(nRow, nCol, false));

        /// <summary>
        /// セルに値または数式 ("=" で始まる文字列) を入れる
        /// </summary>
        internal void SetCell(int nRow, int nCol, object value)
        {
            X.Cell cell = GetCell(nRow, nCol, true);
            cell.CellFormula = null;
            cell.CellValue = null;
            cell.InlineString = null;
            cell.DataType = null;
            string strValue = value as string;
            if (value == null || strValue == string.Empty)
            {
                return;
            }
            if (strValue != null && strValue.StartsWith("="))
            {
                cell.CellFormula = new X.CellFormula(strValue.Substring(1));
            }
            else if (strValue != null)
            {
                cell.DataType = X.CellValues.InlineString;
                cell.InlineString = new X.InlineString(new X.Text(strValue) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve });
            }
            else if (value is bool b)
            {
                cell.DataType = X.CellValues.Boolean;
                cell.CellValue = new X.CellValue(b ? "1" : "0");
            }
            else
            {
                cell.CellValue = new X.CellValue(Convert.ToDouble(value is DateTime dt ? dt.ToOADate() : value).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// セルが変わった (ブックは未保存、SheetChange イベント)
        /// </summary>
        internal void Changed(RangeClass target)
        {
            Book.Saved = false;
            Book.App.OnSheetChange(this, target);
        }

        /// <summary>
        /// 値のある範囲の大きさ (A1 から)
        /// </summary>
        internal void UsedSize(out int nRows, out int nCols)
        {
            nRows = nCols = 0;
            foreach (X.Cell cell in CellsIn(1, 1, int.MaxValue, int.MaxValue))
            {
                RangeClass.ParseCell(cell.CellReference, out int r, out int c);
                nRows = Math.Max(nRows, r);
                nCols = Math.Max(nCols, c);
            }
        }

        /// <summary>
        /// セルを含む結合範囲 (無ければ null)
        /// </summary>
        internal string MergeAreaOf(int nRow, int nCol)
        {
            foreach (X.MergeCell merge in part.Worksheet.Descendants<X.MergeCell>())
            {
                RangeClass.ParseAddress(merge.Reference, out int r1, out int c1, out int r2, out int c2);
                if (r1 <= nRow && nRow <= r2 && c1 <= nCol && nCol <= c2)
                {
                    return merge.Reference;
                }
            }
            return null;
        }
        #endregion

        #region 位置 (ポイント)
        /// <summary>
        /// 列の左端 (1 から)
        /// </summary>
        internal double ColumnLeft(int nCol)
        {
            double dLeft = 0;
            for (int c = 1; c < nCol; c++)
            {
                dLeft += ColumnWidth(c);
            }
            return dLeft;
        }

        /// <summary>
        /// 列の幅: 文字数の幅を 7 ピクセルの文字でピクセルにし、ポイントにする
        /// </summary>
        internal double ColumnWidth(int nCol)
        {
            X.Column col = part.Worksheet.GetFirstChild<X.Columns>()?.Elements<X.Column>()
                .FirstOrDefault(x => x.Min.Value <= nCol && nCol <= x.Max.Value);
            double dWidth = col?.Width?.Value ?? part.Worksheet.GetFirstChild<X.SheetFormatProperties>()?.DefaultColumnWidth?.Value ?? 8.43;
            return Math.Truncate(dWidth * 7 + 5) * 0.75;
        }

        internal double RowTop(int nRow)
        {
            double dTop = 0;
            for (int r = 1; r < nRow; r++)
            {
                dTop += RowHeight(r);
            }
            return dTop;
        }

        internal double RowHeight(int nRow)
        {
            X.Row row = Data.Elements<X.Row>().FirstOrDefault(x => x.RowIndex.Value == nRow);
            return row?.Height?.Value ?? part.Worksheet.GetFirstChild<X.SheetFormatProperties>()?.DefaultRowHeight?.Value ?? 15;
        }
        #endregion
    }
}
