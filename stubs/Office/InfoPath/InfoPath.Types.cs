// Microsoft InfoPath (Microsoft.Office.Interop.InfoPath) の代わり。
// 002 の XDocuments2.cs が参照して宣言していない型。
namespace Microsoft.Office.Interop.InfoPath
{
    public interface XDocuments
    {
    }

    public interface XDocument
    {
    }
}
