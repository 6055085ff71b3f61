// Microsoft Excel (PageSetup) の代わり: シートの用紙サイズとヘッダー・フッター (.xlsx の pageSetup と headerFooter)。
using System.Collections.Generic;
using System.Text;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    public class PageSetupClass : PageSetup
    {
        private readonly X.Worksheet ws;

        internal PageSetupClass(X.Worksheet ws)
        {
            this.ws = ws;
        }

        // 既定は A4
        public XlPaperSize PaperSize
        {
            // With no pageSetup element this gives A4, where Excel takes the size from the
            // printer.
            get => (XlPaperSize)(ws.GetFirstChild<X.PageSetup>()?.PaperSize?.Value ?? (uint)XlPaperSize.xlPaperA4);
            set
            {
                X.PageSetup ps = ws.GetFirstChild<X.PageSetup>();
                if (ps == null)
                {
                    ps = new X.PageSetup();
                    ws.AddChild(ps);
                }
                ps.PaperSize = (uint)value;
            }
        }

        public string LeftHeader { get => GetSection(true, 'L'); set => SetSection(true, 'L', value); }

        public string CenterHeader { get => GetSection(true, 'C'); set => SetSection(true, 'C', value); }

        public string RightHeader { get => GetSection(true, 'R'); set => SetSection(true, 'R', value); }

        public string LeftFooter { get => GetSection(false, 'L'); set => SetSection(false, 'L', value); }

        public string CenterFooter { get => GetSection(false, 'C'); set => SetSection(false, 'C', value); }

        public string RightFooter { get => GetSection(false, 'R'); set => SetSection(false, 'R', value); }

        /// <summary>
        /// "&amp;L左&amp;C中央&amp;R右" を左・中央・右に分ける
        /// </summary>
        private Dictionary<char, string> Sections(bool bHeader)
        {
            X.HeaderFooter hf = ws.GetFirstChild<X.HeaderFooter>();
            string strText = (bHeader ? hf?.OddHeader?.Text : hf?.OddFooter?.Text) ?? string.Empty;
            Dictionary<char, StringBuilder> sections = new Dictionary<char, StringBuilder> { { 'L', new StringBuilder() }, { 'C', new StringBuilder() }, { 'R', new StringBuilder() } };
            char chSection = 'C';
            for (int i = 0; i < strText.Length; i++)
            {
                if (strText[i] == '&' && i + 1 < strText.Length && sections.ContainsKey(strText[i + 1]))
                {
                    chSection = strText[++i];
                    continue;
                }
                if (strText[i] == '&' && i + 1 < strText.Length)
                {
                    sections[chSection].Append(strText[i++]);
                }
                sections[chSection].Append(strText[i]);
            }
            Dictionary<char, string> ret = new Dictionary<char, string>();
            foreach (KeyValuePair<char, StringBuilder> kv in sections)
            {
                ret[kv.Key] = kv.Value.ToString();
            }
            return ret;
        }

        private string GetSection(bool bHeader, char chSection) => Sections(bHeader)[chSection];

        private void SetSection(bool bHeader, char chSection, string strValue)
        {
            Dictionary<char, string> sections = Sections(bHeader);
            if (sections[chSection] == (strValue ?? string.Empty))
            {
                return;
            }
            sections[chSection] = strValue ?? string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<char, string> kv in sections)
            {
                if (kv.Value.Length > 0)
                {
                    sb.Append('&').Append(kv.Key).Append(kv.Value);
                }
            }
            X.HeaderFooter hf = ws.GetFirstChild<X.HeaderFooter>();
            if (hf == null)
            {
                hf = new X.HeaderFooter();
                ws.AddChild(hf);
            }
            if (bHeader)
            {
                hf.OddHeader = new X.OddHeader(sb.ToString());
            }
            else
            {
                hf.OddFooter = new X.OddFooter(sb.ToString());
            }
        }
    }
}
