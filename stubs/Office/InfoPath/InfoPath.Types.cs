// Microsoft InfoPath (Microsoft.Office.Interop.InfoPath) の代わり。
// 002 の XDocuments2.cs が参照して宣言していない型と、OfficeWorker.InfoPathWorker が呼ぶメンバー。
// new Application() は [CoClass] でメモリ上の ApplicationClass になる。
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.InfoPath
{
    [ComImport, Guid("096CD6A2-0786-11D1-95FA-0080C78EE3BB"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        XDocuments XDocuments { get; }
    }

    public interface XDocuments : IEnumerable
    {
    }

    public interface XDocument
    {
    }
}
