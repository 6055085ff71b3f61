// Microsoft Office 共通 (office.dll, Microsoft.Office.Core) の代わり。
// interop ファイルと ExcelControl が参照して宣言していない型。
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public interface CommandBars
    {
        bool GetPressedMso(string idMso);

        void ExecuteMso(string idMso);
    }

    public interface TextRange2
    {
        string Text { get; set; }
    }

    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
    }

    public enum MsoShapeType
    {
        msoAutoShape = 1,
        msoGroup = 6,
        msoPicture = 13,
        msoTextBox = 17,
    }

    /// <summary>
    /// リボンのトグルボタンの状態 (押されているボタンの idMso)
    /// </summary>
    public class CommandBarsClass : CommandBars
    {
        private readonly HashSet<string> pressed = new HashSet<string>();

        public bool GetPressedMso(string idMso) => pressed.Contains(idMso);

        public void ExecuteMso(string idMso)
        {
            // ExecuteMso only toggles the pressed flag here, while Office runs the named ribbon
            // command.
            if (!pressed.Remove(idMso))
            {
                pressed.Add(idMso);
            }
        }
    }
}
