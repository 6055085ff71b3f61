// Microsoft Office 共通 (office.dll, Microsoft.Office.Core) の代わり。
// interop ファイルが参照して宣言していない型。
namespace Microsoft.Office.Core
{
    public interface CommandBars
    {
    }
}
