// Microsoft Excel (Workbooks コレクション) の代わり: 開いているブックの一覧。
// Open は .xlsx / .xlsm をメモリに読み、WorkbookOpen などのイベントを起こす。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Keeps the open workbooks in opening order. Open uses only Filename and ReadOnly; it ignores
    /// Password, UpdateLinks and the other arguments, which Excel applies.
    /// </summary>
    public class WorkbooksClass : Workbooks
    {
        internal const int DISP_E_BADINDEX = unchecked((int)0x8002000B);
        internal const int XL_E_FAIL = unchecked((int)0x800A03EC);

        private readonly ApplicationClass app;
        private readonly List<WorkbookClass> books = new List<WorkbookClass>();

        internal WorkbooksClass(ApplicationClass app)
        {
            this.app = app;
        }

        public int Count => books.Count;

        /// <summary>
        /// ブック (1 から始まる番号、またはブック名)
        /// </summary>
        public Workbook this[object Index]
        {
            get
            {
                WorkbookClass wb = null;
                if (Index is string strName)
                {
                    wb = books.Find(b => string.Equals(b.Name, strName, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    int nIndex = Convert.ToInt32(Index);
                    if (0 < nIndex && nIndex <= books.Count)
                    {
                        wb = books[nIndex - 1];
                    }
                }
                if (wb == null)
                {
                    throw new COMException("インデックスが有効範囲にありません。", DISP_E_BADINDEX);
                }
                return wb;
            }
        }

        /// <summary>
        /// ブックを開く (既に開いているブックはそのブックを返す)
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            string strFullName = Path.GetFullPath(Filename);
            if (!File.Exists(strFullName))
            {
                throw new COMException(string.Format("'{0}' が見つかりません。", Filename), XL_E_FAIL);
            }
            WorkbookClass wb = books.Find(b => b.FullName == strFullName);
            if (wb == null)
            {
                wb = new WorkbookClass(app, strFullName, true.Equals(ReadOnly));
                books.Add(wb);
                app.OnOpen(wb);
            }
            else
            {
                app.OnActivate(wb);
            }
            return wb;
        }

        /// <summary>
        /// すべてのブックを閉じる (保存はしない。閉じるのを止められたブックは残る)
        /// </summary>
        public void Close()
        {
            foreach (WorkbookClass wb in books.ToArray())
            {
                wb.Close(false, Type.Missing, Type.Missing);
            }
        }

        internal void Remove(WorkbookClass wb)
        {
            books.Remove(wb);
        }

        public IEnumerator GetEnumerator() => books.GetEnumerator();
    }
}
