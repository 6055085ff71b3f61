// Microsoft Word (Section / Range / Find / Replacement) の代わり: セクションの本文の検索と置換。
// 置換は段落の文字列 (w:t) を書き換え、見つけた文字列の最初の部分の書式で置き換える。
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Search and replace work on each paragraph's joined w:t text, so a match may span runs.
    /// Execute uses only FindText, MatchCase, ReplaceWith and Replace; it ignores MatchWholeWord,
    /// MatchWildcards, Wrap, Format and the other options that Word applies. ClearFormatting does
    /// nothing.
    /// </summary>
    public class SectionClass : Section, Range
    {
        private readonly DocumentClass doc;
        private readonly List<OpenXmlElement> elements;

        internal SectionClass(DocumentClass doc, List<OpenXmlElement> elements)
        {
            this.doc = doc;
            this.elements = elements;
        }

        public Range Range => this;

        public Find Find => new FindClass(this);

        internal IEnumerable<W.Paragraph> Paragraphs => elements.SelectMany(e => e is W.Paragraph p ? new[] { p } : e.Descendants<W.Paragraph>());

        internal void Changed() => doc.Changed();
    }

    public class FindClass : Find, Replacement
    {
        private readonly SectionClass range;
        private string strReplacement = string.Empty;

        internal FindClass(SectionClass range)
        {
            this.range = range;
        }

        public string Text { get; set; } = string.Empty;

        public Replacement Replacement => this;

        string Replacement.Text { get => strReplacement; set => strReplacement = value ?? string.Empty; }

        // 書式は扱わない
        public void ClearFormatting()
        {
        }

        /// <summary>
        /// 検索 (Replace: wdReplaceOne / wdReplaceAll で置換)。見つかれば true
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl)
        {
            string strWhat = FindText is string s ? s : Text;
            string strNew = ReplaceWith is string r ? r : strReplacement;
            WdReplace replace = Replace is WdReplace w ? w : (Replace is int n ? (WdReplace)n : WdReplace.wdReplaceNone);
            StringComparison cmp = true.Equals(MatchCase) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            if (string.IsNullOrEmpty(strWhat))
            {
                return false;
            }
            bool bFound = false;
            foreach (W.Paragraph para in range.Paragraphs)
            {
                List<W.Text> texts = para.Descendants<W.Text>().ToList();
                string strAll = string.Concat(texts.Select(t => t.Text));
                for (int idx = strAll.IndexOf(strWhat, cmp); idx >= 0; idx = strAll.IndexOf(strWhat, idx + strNew.Length, cmp))
                {
                    bFound = true;
                    // Word would also move the searched range onto the match. Here the range stays
                    // the whole section.
                    if (replace == WdReplace.wdReplaceNone)
                    {
                        return true;
                    }
                    ReplaceAt(texts, idx, strWhat.Length, strNew);
                    strAll = string.Concat(texts.Select(t => t.Text));
                    if (replace == WdReplace.wdReplaceOne)
                    {
                        range.Changed();
                        return true;
                    }
                }
            }
            if (bFound)
            {
                range.Changed();
            }
            return bFound;
        }

        /// <summary>
        /// 段落の文字列の idx から nLength 文字を置き換える (複数の w:t にまたがってよい)
        /// </summary>
        private static void ReplaceAt(List<W.Text> texts, int idx, int nLength, string strNew)
        {
            int nPos = 0;
            foreach (W.Text t in texts)
            {
                int nLen = t.Text.Length;
                if (nLength > 0 && nPos + nLen > idx)
                {
                    int nStart = Math.Max(idx - nPos, 0);
                    int nTake = Math.Min(nLen - nStart, nLength);
                    t.Text = t.Text.Substring(0, nStart) + strNew + t.Text.Substring(nStart + nTake);
                    t.Space = SpaceProcessingModeValues.Preserve;
                    strNew = string.Empty;
                    nLength -= nTake;
                }
                nPos += nLen;
            }
        }
    }
}
