// xdoc2txt.exe (文書のテキストを標準出力に書く Windows のプログラム) の代わり。
// SecondaryUse の UForm.Office2Txt が `xdoc2txt -8 <file>` で実行する: -8 は UTF-8 で書く (ないと Shift_JIS)。
// UserControl11 が保存する種類のファイルのテキスト: Excel .xls/.xlsx/.xlsm (ExcelDataReader)、
// Word .docx/.docm と PowerPoint .pptx (その XML パーツ)、.pdf (PdfPig)、.htm/.html (タグを除く)、
// .txt/.ini。画像とバイナリの .doc/.ppt はテキストなし (読めるパッケージが提供されていない)。
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ExcelDataReader;
using UglyToad.PdfPig;

namespace xdoc2txt
{
    /// <summary>
    /// Main writes GetText's result for each argument not starting with '-' to standard output. It
    /// uses UTF-8 without a BOM when -8 is given, and code page 932 otherwise. The first file that
    /// throws prints its message to standard error and ends the run with exit code 1. Any extension
    /// not listed in GetText yields an empty line.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Encoding enc = args.Contains("-8") ? new UTF8Encoding(false) : Encoding.GetEncoding(932);
            using (var writer = new StreamWriter(Console.OpenStandardOutput(), enc))
            {
                foreach (string file in args.Where(a => !a.StartsWith("-")))
                {
                    try
                    {
                        writer.WriteLine(GetText(file));
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(file + " : " + ex.Message);
                        return 1;
                    }
                }
            }
            return 0;
        }

        private static string GetText(string file)
        {
            switch (Path.GetExtension(file).ToLower())
            {
                case ".xls":
                case ".xlsx":
                case ".xlsm":
                    return ExcelText(file);
                case ".docx":
                case ".docm":
                    return XmlText(file, "word/document.xml", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                case ".pptx":
                    return XmlText(file, "ppt/slides/slide", "http://schemas.openxmlformats.org/drawingml/2006/main");
                case ".pdf":
                    using (var pdf = PdfDocument.Open(file))
                    {
                        return string.Join(Environment.NewLine, pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
                    }
                case ".htm":
                case ".html":
                    string html = Regex.Replace(ReadText(file), @"<(script|style)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " "));
                case ".txt":
                case ".ini":
                    return ReadText(file);
            }
            return string.Empty;
        }

        // シート毎、行毎にタブ区切り
        private static string ExcelText(string file)
        {
            var sb = new StringBuilder();
            using (var stream = File.OpenRead(file))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    while (reader.Read())
                    {
                        var cells = Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)));
                        if (cells.Any(c => c != string.Empty)) sb.AppendLine(string.Join("\t", cells).TrimEnd('\t'));
                    }
                } while (reader.NextResult());
            }
            return sb.ToString();
        }

        // Office Open XML：パーツ（名前の先頭が part、番号順）の段落（p）毎に文字（t）とタブ（tab）
        private static string XmlText(string file, string part, string ns)
        {
            XNamespace x = ns;
            var sb = new StringBuilder();
            using (var zip = ZipFile.OpenRead(file))
            {
                var entries = zip.Entries.Where(e => e.FullName.StartsWith(part) && e.FullName.EndsWith(".xml"))
                    .OrderBy(e => int.TryParse(Regex.Match(e.FullName, @"\d+").Value, out int n) ? n : 0);
                foreach (var entry in entries)
                {
                    using (var s = entry.Open())
                    {
                        foreach (XElement p in XDocument.Load(s).Descendants(x + "p"))
                        {
                            sb.AppendLine(string.Concat(p.Descendants().Where(e => e.Name == x + "t" || e.Name == x + "tab")
                                .Select(e => e.Name == x + "tab" ? "\t" : e.Value)));
                        }
                    }
                }
            }
            return sb.ToString();
        }

        // UTF-8でなければShift_JIS
        private static string ReadText(string file)
        {
            byte[] buf = File.ReadAllBytes(file);
            try
            {
                return new UTF8Encoding(false, true).GetString(buf).TrimStart('\uFEFF');
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(932).GetString(buf);
            }
        }
    }
}
