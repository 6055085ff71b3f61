// Microsoft.VisualBasic.Strings (Microsoft.VisualBasic.dll、Debian の Mono にない) の代わり。
// OfficeWorker の DocRepList が呼ぶ StrConv の VbStrConv.Wide と VbStrConv.Hiragana だけ
// (半角カナ→全角ひらがな)。変換は Windows の LCMapString と同じ。
using System;
using System.Text;

namespace Microsoft.VisualBasic
{
    [Flags]
    public enum VbStrConv
    {
        /// <summary>
        /// Only Wide and Hiragana are declared here, with the same values as in Visual Basic, whose
        /// enum also has members such as Narrow and Katakana.
        /// </summary>
        Wide = 4,
        Hiragana = 32,
    }

    public sealed class Strings
    {
        // U+FF61～U+FF9F（半角カナ）の全角
        private const string WideKana = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";

        private Strings()
        { }

        /// <summary>
        /// 文字列の変換（Wide: 半角→全角、Hiragana: カタカナ→ひらがな）
        /// </summary>
        public static string StrConv(string str, VbStrConv Conversion, int LocaleID = 0)
        {
            // LocaleID is never read here, while Visual Basic's StrConv uses it to choose the
            // locale for the conversion.
            if (string.IsNullOrEmpty(str)) return str;
            var sb = new StringBuilder(str.Length);
            foreach (char c in str)
            {
                char ch = c;
                if ((Conversion & VbStrConv.Wide) != 0)
                {
                    if (ch == ' ') ch = '\u3000';
                    else if (ch >= '!' && ch <= '~') ch = (char)(ch - '!' + '\uFF01');
                    else if (ch >= '\uFF61' && ch <= '\uFF9F')
                    {
                        ch = WideKana[ch - '\uFF61'];
                        // 濁点・半濁点は前の文字と合成できれば一文字にする
                        if ((ch == '゛' || ch == '゜') && sb.Length > 0)
                        {
                            string s = (sb[sb.Length - 1].ToString() + (ch == '゛' ? '\u3099' : '\u309A')).Normalize(NormalizationForm.FormC);
                            if (s.Length == 1)
                            {
                                sb[sb.Length - 1] = s[0];
                                continue;
                            }
                        }
                    }
                }
                if ((Conversion & VbStrConv.Hiragana) != 0 && ch >= 'ァ' && ch <= 'ヶ')
                {
                    ch = (char)(ch - 0x60);
                }
                sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}
