using System.Drawing;
using System.Windows.Forms;

namespace SysKobo.Stdlib
{
    /// <summary>
    /// 画面の色
    /// </summary>
    public static class ColorInfo
    {
        /// <summary>フォーカスのあるテキストボックスの背景色</summary>
        public static Color colTextFocus = Color.LightYellow;

        /// <summary>
        /// INI の [Color] から画面の背景色・文字色を設定する
        /// </summary>
        public static void SetFormColor(Form form, IniFileHandler iniFile, bool bChild)
        {
            // A null INI leaves the form's colors unchanged.
            if (iniFile == null)
                return;
            string back = iniFile.GetIniString("Color", "BackColor", string.Empty);
            string fore = iniFile.GetIniString("Color", "ForeColor", string.Empty);
            // FromHtml accepts "#RRGGBB" or a color name. An invalid value throws to the caller.
            if (back.Length > 0)
                form.BackColor = ColorTranslator.FromHtml(back);
            if (fore.Length > 0)
                form.ForeColor = ColorTranslator.FromHtml(fore);
        }
    }
}
