// Microsoft Excel (Range) の代わり: シート上のセル範囲 (アドレス)。
// 値・数式・検索・置換はシートのセルを読み書きし、位置と大きさは列幅と行の高さから求める。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    public class RangeClass : Range
    {
        private readonly WorksheetClass sheet;
        private readonly int nRow1, nCol1, nRow2, nCol2;

        internal RangeClass(WorksheetClass sheet, string address)
        {
            this.sheet = sheet;
            ParseAddress(address, out nRow1, out nCol1, out nRow2, out nCol2);
            this.Address = address;
        }

        public string Address { get; }

        /// <summary>
        /// 範囲を選択する
        /// </summary>
        public object Select()
        {
            sheet.Selection = Address;
            return true;
        }

        public Worksheet Worksheet => sheet;

        public int Row => nRow1;

        public int Column => nCol1;

        #region 値
        // 値・数式の取得は左上のセル
        public dynamic get_Value(object RangeValueDataType) => sheet.GetValue(sheet.GetCell(nRow1, nCol1, false));

        /// <summary>
        /// The read gives only the top-left cell for any range, while Excel returns a
        /// two-dimensional array of values for a range of more than one cell.
        /// </summary>
        public dynamic Value
        {
            get => get_Value(Type.Missing);
            set => SetAll(value);
        }

        public dynamic Formula
        {
            get => sheet.GetFormula(sheet.GetCell(nRow1, nCol1, false));
            set => SetAll(value);
        }

        private void SetAll(object value)
        {
            for (int r = nRow1; r <= nRow2; r++)
            {
                for (int c = nCol1; c <= nCol2; c++)
                {
                    sheet.SetCell(r, c, value);
                }
            }
            sheet.Changed(this);
        }

        // 名前の付いていない範囲の Name は Excel と同じく失敗する (この代わりは名前を持たない)
        public dynamic Name => throw new COMException("名前が定義されていません。", WorkbooksClass.XL_E_FAIL);
        #endregion

        #region 検索・置換 (数式の文字列で探す)
        private static bool IsMatch(string strText, string strWhat, object LookAt, object MatchCase)
        {
            StringComparison cmp = true.Equals(MatchCase) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            if (XlLookAt.xlWhole.Equals(LookAt))
            {
                return string.Equals(strText, strWhat, cmp);
            }
            return strText.IndexOf(strWhat, cmp) >= 0;
        }

        /// <summary>
        /// 検索 (見つからなければ null。xlPrevious は後ろから)
        /// </summary>
        public Range Find(object What, object After, object LookIn, object LookAt, object SearchOrder, XlSearchDirection SearchDirection, object MatchCase, object MatchByte, object SearchFormat)
        {
            // After, LookIn, SearchOrder, MatchByte and SearchFormat are not used, so the search
            // never starts after the After cell as Excel's does. A missing LookAt or MatchCase
            // means a part match that ignores case, while Excel keeps the settings from its last
            // search.
            string strWhat = What.ToString();
            List<X.Cell> found = sheet.CellsIn(nRow1, nCol1, nRow2, nCol2)
                .Where(cell => IsMatch(sheet.GetFormula(cell), strWhat, LookAt, MatchCase))
                .ToList();
            if (found.Count == 0)
            {
                return null;
            }
            X.Cell hit = SearchDirection == XlSearchDirection.xlPrevious ? found.Last() : found.First();
            return new RangeClass(sheet, hit.CellReference);
        }

        /// <summary>
        /// 範囲内の文字列を置き換える
        /// </summary>
        public bool Replace(object What, object Replacement, object LookAt, object SearchOrder, object MatchCase, object MatchByte, object SearchFormat, object ReplaceFormat)
        {
            string strWhat = What.ToString();
            string strNew = Convert.ToString(Replacement);
            foreach (X.Cell cell in sheet.CellsIn(nRow1, nCol1, nRow2, nCol2).ToList())
            {
                string strText = sheet.GetFormula(cell);
                if (IsMatch(strText, strWhat, LookAt, MatchCase))
                {
                    string strResult = XlLookAt.xlWhole.Equals(LookAt) ? strNew
                        : Regex.Replace(strText, Regex.Escape(strWhat), strNew.Replace("$", "$$"), true.Equals(MatchCase) ? RegexOptions.None : RegexOptions.IgnoreCase);
                    ParseCell(cell.CellReference, out int r, out int c);
                    sheet.Cells(r, c).Formula = strResult;
                }
            }
            return true;
        }
        #endregion

        #region 位置・結合
        public dynamic Top => sheet.RowTop(nRow1);

        public dynamic Left => sheet.ColumnLeft(nCol1);

        public dynamic Width => sheet.ColumnLeft(nCol2 + 1) - sheet.ColumnLeft(nCol1);

        public dynamic Height => sheet.RowTop(nRow2 + 1) - sheet.RowTop(nRow1);

        public dynamic MergeCells => sheet.MergeAreaOf(nRow1, nCol1) != null;

        public Range MergeArea => new RangeClass(sheet, sheet.MergeAreaOf(nRow1, nCol1) ?? Address);
        #endregion

        // 範囲のセル (行ごと、左から)
        public IEnumerator GetEnumerator()
        {
            for (int r = nRow1; r <= nRow2; r++)
            {
                for (int c = nCol1; c <= nCol2; c++)
                {
                    yield return sheet.Cells(r, c);
                }
            }
        }

        public override string ToString() => Address;

        #region アドレス
        /// <summary>
        /// "A1" / "$A$1" → 行, 列 (1 から)
        /// </summary>
        internal static void ParseCell(string strCell, out int nRow, out int nCol)
        {
            Match m = Regex.Match(strCell.Replace("$", ""), "^([A-Za-z]+)([0-9]+)$");
            if (!m.Success)
            {
                throw new COMException(string.Format("'{0}' はセルのアドレスではありません。", strCell), WorkbooksClass.XL_E_FAIL);
            }
            nCol = m.Groups[1].Value.ToUpper().Aggregate(0, (n, ch) => n * 26 + (ch - 'A' + 1));
            nRow = int.Parse(m.Groups[2].Value);
        }

        /// <summary>
        /// "A1:D10" / "A1" → 左上と右下
        /// </summary>
        internal static void ParseAddress(string strAddress, out int nRow1, out int nCol1, out int nRow2, out int nCol2)
        {
            // Only A1 or A1:D10 forms parse. Whole columns or rows such as A:A, names and
            // comma-separated areas, which Excel accepts, throw a COMException in ParseCell.
            string[] cells = strAddress.Split(':');
            ParseCell(cells[0], out nRow1, out nCol1);
            ParseCell(cells[cells.Length - 1], out nRow2, out nCol2);
        }

        internal static string ColumnName(int nCol)
        {
            string strName = string.Empty;
            for (; nCol > 0; nCol = (nCol - 1) / 26)
            {
                strName = (char)('A' + (nCol - 1) % 26) + strName;
            }
            return strName;
        }
        #endregion
    }
}
