// Microsoft Excel (Microsoft.Office.Interop.Excel) の代わり。
// interop ファイル (002 Excel.cs, 004 Excel.cs) が参照して宣言していない型。
// new Application() は [CoClass] でメモリ上の ApplicationClass になる。
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, Guid("000208D5-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application, AppEvents_Event
    {
    }

    public interface Workbook : _Workbook
    {
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0,
        xlTypeXPS = 1,
    }
}
