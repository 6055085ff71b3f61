// Microsoft Word (Microsoft.Office.Interop.Word) の代わり。
// 002 の Word.cs が参照して宣言していない型。
namespace Microsoft.Office.Interop.Word
{
    public interface Document
    {
    }

    public interface Shape
    {
    }

    public interface Replacement
    {
    }

    public interface Range
    {
    }
}
