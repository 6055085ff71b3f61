// Microsoft Excel (Range) の代わり: シート上のセル範囲のアドレス。
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public class RangeClass : Range
    {
        private readonly WorksheetClass sheet;

        internal RangeClass(WorksheetClass sheet, string address)
        {
            this.sheet = sheet;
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

        // OfficeWorker (002) 用 (未実装)
        public IEnumerator GetEnumerator() => throw new NotImplementedException();
    }
}
