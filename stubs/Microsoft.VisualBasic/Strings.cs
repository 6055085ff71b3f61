// Microsoft.VisualBasic.dll (Debian の Mono に無い) の代わり。
// DocRepList.ToHiragan が呼ぶ Strings.StrConv の Wide (半角→全角) と Hiragana (カタカナ→ひらがな) だけ。
using System.Text;

namespace Microsoft.VisualBasic
{
    public enum VbStrConv
    {
        None = 0,
        Wide = 4,
        Hiragana = 32,
    }

    public static class Strings
    {
        private const string strHalfKana = "｡｢｣､･ｦｧｨｩｪｫｬｭｮｯｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝﾞﾟ";
        private const string strWideKana = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";

        public static string StrConv(string str, VbStrConv Conversion, int LocaleID = 0)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            StringBuilder sb = new StringBuilder(str.Length);
            foreach (char ch in str)
            {
                char c = ch;
                if ((Conversion & VbStrConv.Wide) != 0)
                {
                    int nKana = strHalfKana.IndexOf(c);
                    if (c == ' ')
                    {
                        c = '\u3000';
                    }
                    else if ('!' <= c && c <= '~')
                    {
                        c = (char)(c + 0xFEE0);
                    }
                    else if (nKana >= 0)
                    {
                        c = strWideKana[nKana];
                        // 濁点・半濁点は前の文字と合わせる (ｶﾞ → ガ)
                        char chMark = c == '゛' ? '\u3099' : c == '゜' ? '\u309A' : '\0';
                        string strComposed = sb.Length > 0 && chMark != '\0' ? (sb[sb.Length - 1].ToString() + chMark).Normalize(NormalizationForm.FormC) : null;
                        if (strComposed != null && strComposed.Length == 1)
                        {
                            sb[sb.Length - 1] = strComposed[0];
                            continue;
                        }
                    }
                }
                if ((Conversion & VbStrConv.Hiragana) != 0 && 'ァ' <= c && c <= 'ヶ')
                {
                    c = (char)(c - 0x60);
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
