using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using OfficeWorker;
using SysKobo.Forms;
using SysKobo.Stdlib;
using Xunit;
using excel = Microsoft.Office.Interop.Excel;
using word = Microsoft.Office.Interop.Word;
using S = DocumentFormat.OpenXml.Spreadsheet;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Tests
{
    // OfficeWorker (002) のライブラリ: PDF (iTextSharp)、帳票の差し込み (Office の代わり)
    // Office の代わりのウィンドウを作る: UseLib32 の試験と同時には走らせない
    [Collection("UseLib32")]
    public class OfficeTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test writes into its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "OfficeTests", Guid.NewGuid().ToString("N"));

        public OfficeTests()
        {
            Directory.CreateDirectory(dir);
        }

        // owner: 変更を禁じるパスワード（開くのには要らない）
        private string MakePdf(string name, int nPages, string owner = null)
        {
            string path = Path.Combine(dir, name);
            iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4);
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs);
                if (owner != null)
                    writer.SetEncryption(null, System.Text.Encoding.ASCII.GetBytes(owner), iTextSharp.text.pdf.PdfWriter.AllowPrinting, iTextSharp.text.pdf.PdfWriter.STANDARD_ENCRYPTION_128);
                doc.Open();
                for (int i = 1; i <= nPages; i++)
                {
                    // NewPage on a still-empty document adds no blank page, so the page count
                    // equals nPages: 2 + 3 gives 5 when bonded.
                    doc.NewPage();
                    doc.Add(new iTextSharp.text.Paragraph(name + " page " + i));
                }
                doc.Close();
            }
            return path;
        }

        private static int Pages(string path, out int nRotation)
        {
            iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(path);
            // Only the first page's rotation is reported.
            nRotation = reader.GetPageRotation(1);
            int n = reader.NumberOfPages;
            // Closing releases the file so later calls can replace it.
            reader.Close();
            return n;
        }

        [Fact]
        public void PdfBondSplitRotation()
        {
            formBase form = new formBase();
            PrintInfo pi = new PrintInfo(form);
            CommonControl cc = new WordControl(ref pi);
            string two = MakePdf("two.pdf", 2);
            string three = MakePdf("three.pdf", 3);

            string bond = cc.PdfBond(form, new List<string> { two, three }, "bond.pdf", "B");
            Assert.Equal(5, Pages(bond, out _));

            // A fresh tag keeps output names apart from earlier runs.
            string tag = Guid.NewGuid().ToString("N");
            Assert.True(cc.PdfSplit(form, new List<string> { three }, tag));
            for (int i = 1; i <= 3; i++)
            {
                // Split pages are named <name>_<tag>_<page as 4 digits>.pdf under OutPdf, for
                // example three_<tag>_0002.pdf for page 2.
                string page = Path.Combine(Tool.GetPersonalPath(), "OutPdf", string.Format("three_{0}_{1:D4}.pdf", tag, i));
                Assert.Equal(1, Pages(page, out _));
            }

            string rotated = cc.PdfRotation(form, new List<string> { two }, tag, 90);
            Assert.Equal(2, Pages(rotated, out int nRotation));
            Assert.Equal(90, nRotation);
        }

        // 同じ名前の古い、より大きなファイルは残さずに置き換える
        [Fact]
        public void PdfSplitAndRotationReplaceALargerOldFile()
        {
            formBase form = new formBase();
            PrintInfo pi = new PrintInfo(form);
            CommonControl cc = new WordControl(ref pi);
            string two = MakePdf("old.pdf", 2);
            string tag = Guid.NewGuid().ToString("N");
            string page = Path.Combine(Tool.GetPersonalPath(), "OutPdf", "old_" + tag + "_0001.pdf");
            string rotated = Path.Combine(Tool.GetPersonalPath(), "OutPdf", "old_" + tag + ".pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(page));
            // 100000 zero bytes make the old file larger than the real output. If the new PDF were
            // written over it without truncating, the file would not end in %%EOF.
            File.WriteAllBytes(page, new byte[100000]);
            File.WriteAllBytes(rotated, new byte[100000]);

            Assert.True(cc.PdfSplit(form, new List<string> { two }, tag));
            // TrimEnd lets a trailing newline after %%EOF pass.
            Assert.EndsWith("%%EOF", File.ReadAllText(page).TrimEnd());
            Assert.Equal(rotated, cc.PdfRotation(form, new List<string> { two }, tag, 90));
            Assert.EndsWith("%%EOF", File.ReadAllText(rotated).TrimEnd());
        }

        // 変更を禁じた PDF は回転できない：後にファイルが続いても結果は空
        [Fact]
        public void PdfRotationGivesNoFileAfterAFailure()
        {
            formBase form = new formBase();
            PrintInfo pi = new PrintInfo(form);
            CommonControl cc = new WordControl(ref pi);
            List<string> list = new List<string> { MakePdf("locked.pdf", 1, "owner"), MakePdf("next.pdf", 1) };
            var titles = new List<string>();
            using (MaintTests.OnDialog(titles))
                Assert.Equal(string.Empty, cc.PdfRotation(form, list, Guid.NewGuid().ToString("N"), 90));
            // The refused file gives a single message.
            Assert.Single(titles);
        }

        private static S.Cell Cell(string reference, string text) =>
            new S.Cell { CellReference = reference, DataType = S.CellValues.InlineString, InlineString = new S.InlineString(new S.Text(text)) };

        // 行 rows のシート一枚のブック
        private string Book(string name, params S.Row[] rows)
        {
            string path = Path.Combine(dir, name);
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart wbp = doc.AddWorkbookPart();
                wbp.Workbook = new S.Workbook();
                WorksheetPart wsp = wbp.AddNewPart<WorksheetPart>();
                wsp.Worksheet = new S.Worksheet(new S.SheetData(rows));
                wbp.Workbook.AppendChild(new S.Sheets(new S.Sheet { Id = wbp.GetIdOfPart(wsp), SheetId = 1, Name = "Sheet1" }));
            }
            return path;
        }

        // SetRowData の読む列の患者一人
        private static DataRow Patient(string birthday)
        {
            DataTable table = new DataTable();
            // These column names are the ones SetRowData reads. A renamed column would leave its
            // tag unfilled.
            foreach (string col in new[] { "kanjyaid", "name", "kana", "sex", "birthday", "tel", "keitai", "profession", "yubin", "adddate1", "adddate2", "info" })
            {
                table.Columns.Add(col);
            }
            table.Rows.Add("1001", "山田太郎", "ﾔﾏﾀﾞ ﾀﾛｳ", "男", birthday, "", "", "", "", "", "", "");
            return table.Rows[0];
        }

        [Fact]
        public void RangeReplaceFillsCells()
        {
            string path = Book("form.xlsx",
                new S.Row(Cell("A1", "<<患者氏名>>"), Cell("B1", "<<患者かな>>")) { RowIndex = 1 },
                new S.Row(Cell("A2", "No.<<患者番号>>"), Cell("B2", "<<和暦生年月日>>")) { RowIndex = 2 });

            DocRepList drl = new DocRepList(new formBase());
            drl.SetRowData(Patient("1980/01/15"));

            excel.Application app = new excel.Application();
            excel.Workbook wb = app.Workbooks.Open(path);
            excel._Worksheet ws = (excel._Worksheet)wb.ActiveSheet;
            // A1:D10 covers every cell the book fills.
            excel.Range range = ws["A1", "D10"];
            drl.RangeReplace(ref range, false);

            Assert.Equal("山田太郎", ws["A1"].Value);
            // Half-width katakana becomes hiragana, and the space becomes a full-width space.
            Assert.Equal("やまだ　たろう", ws["B1"].Value);
            Assert.Equal("No.1001", ws["A2"].Value);
            // 1980 is Shōwa 55 (1980 - 1925 = 55). The month and day keep two digits.
            Assert.Equal("昭和55年01月15日", ws["B2"].Value);
            app.Quit();
        }

        // 生年月日が空：和暦の生年月日も空（今日の日付にしない）
        [Fact]
        public void RangeReplaceLeavesAnEmptyBirthdayBlank()
        {
            string path = Book("blank.xlsx", new S.Row(Cell("A1", "<<和暦生年月日>>"), Cell("B1", "<<記号生年月日>>")) { RowIndex = 1 });
            DocRepList drl = new DocRepList(new formBase());
            drl.SetRowData(Patient(""));

            excel.Application app = new excel.Application();
            excel._Worksheet ws = (excel._Worksheet)app.Workbooks.Open(path).ActiveSheet;
            excel.Range range = ws["A1", "D10"];
            drl.RangeReplace(ref range, false);

            Assert.Null(ws["A1"].Value);
            Assert.Null(ws["B1"].Value);
            app.Quit();
        }

        // 開くアプリがファイルを起動中のアプリに渡してすぐ終わる（Mono では実行できるファイルがそのアプリ）：OfficeWorker は待たずに終わる
        [Theory]
        [InlineData("slide.pptx")]
        [InlineData("memo.foo")]
        public void OfficeWorkerEndsWhenTheOpenerHandsTheFileOn(string name)
        {
            string file = Path.Combine(dir, name);
            // The file is a shell script that exits 0. Once it is executable, Mono opens it by
            // running it, whatever its extension.
            File.WriteAllText(file, "#!/bin/sh\nexit 0\n");
            Process.Start("chmod", "+x " + file).WaitForExit();

            // The arguments are the calling process name, then the file to open.
            ProcessStartInfo psi = new ProcessStartInfo("mono", string.Format("OfficeWorker.exe {0} {1}", Process.GetCurrentProcess().ProcessName, file));
            psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // MONO_IOMAP=all makes Mono match file paths without regard to case.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.UseShellExecute = false;
            using (Process p = Process.Start(psi))
            {
                // After 60 s the process is killed. ExitCode is then not 0, so a hang fails the
                // test.
                if (!p.WaitForExit(60000))
                    p.Kill();
                Assert.Equal(0, p.ExitCode);
            }
        }

        [Fact]
        public void SearchReplacePastesTheCodeImageAtTheCell()
        {
            string path = Book("label.xlsx", new S.Row(Cell("B2", "<<QR_CODE>>")) { RowIndex = 2 });
            string jpg = Path.Combine(Tool.GetPersonalPath(), "QRCode", "QR_CODE.jpg");
            // The image is deleted first so File.Exists proves this call wrote it.
            File.Delete(jpg);

            PrintInfo pi = new PrintInfo(new formBase());
            ExcelControl ec = new ExcelControl(ref pi);
            excel.Application app = new excel.Application();
            excel._Worksheet ws = (excel._Worksheet)app.Workbooks.Open(path).ActiveSheet;
            excel.Range range = ws["A1", "D10"];
            var titles = new List<string>();
            using (MaintTests.OnDialog(titles))
                Assert.True(ec.SearchReplace(ref range, "QR_CODE", "https://example.jp/1001"));
            Assert.Empty(titles);

            // 画像はセルの内側（上・左 +2）に置かれ、セルの文字は消える
            excel.Shape shape = ws.Shapes.Cast<excel.Shape>().Single();
            // Top and Left are point values as doubles. They are rounded before comparing.
            Assert.Equal(Math.Round(ws["B2"].Top) + 2, Math.Round(shape.Top));
            Assert.Equal(Math.Round(ws["B2"].Left) + 2, Math.Round(shape.Left));
            Assert.Null(ws["B2"].Value);
            Assert.True(File.Exists(jpg));
            app.Quit();
        }

        [Fact]
        public void SearchReplaceFillsWordDocument()
        {
            string path = Path.Combine(dir, "letter.docx");
            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = doc.AddMainDocumentPart();
                // 差し込み名が二つの文字列 (w:t) にまたがる
                main.Document = new W.Document(new W.Body(
                    new W.Paragraph(new W.Run(new W.Text("##患者")), new W.Run(new W.Text("氏名## 様"))),
                    new W.Paragraph(new W.Run(new W.Text("番号 ##患者番号##")))));
            }

            DocRepList drl = new DocRepList(new formBase());
            drl.AddList("患者氏名", "山田太郎");
            // With 0 as the third argument, the value is wrapped in the brackets given to
            // SearchReplace ("[1001]"). 患者氏名 is added without it and gets no brackets.
            drl.AddList("患者番号", "1001", 0);

            word.Application app = new word.Application();
            object file = path;
            word._Document d = app.Documents.Open(ref file);
            drl.SearchReplace(ref d, false, "[", "]");
            object save = word.WdSaveOptions.wdSaveChanges;
            // The document is saved so the Open XML reader sees the replaced text.
            d.Close(ref save);

            using (WordprocessingDocument doc = WordprocessingDocument.Open(path, false))
            {
                string[] paras = doc.MainDocumentPart.Document.Body.Elements<W.Paragraph>().Select(p => p.InnerText).ToArray();
                Assert.Equal(new[] { "山田太郎 様", "番号 [1001]" }, paras);
            }
        }

        [Theory]
        [InlineData("19800115", false, "S55年01月15日")]
        [InlineData("1989/01/08", true, "H01/01/08")]
        [InlineData("2019/05/01", false, "R01年05月01日")]
        public void GetBirthdayGivesWareki(string date, bool kani, string expected)
        {
            Assert.Equal(expected, DocRepList.GetBirthday(date, kani));
        }

        [Fact]
        public void SetGlobalParamReadsRow()
        {
            DataTable table = new DataTable();
            foreach (string col in new[] { "TOPDF", "LISTROW", "SLIST", "GLIST", "SHEET", "PRINT", "oreplace", "PREVIEW", "VSHEET", "MATOME", "PROTECT", "BUSU", "TOPADRS", "OPTIONS", "psize", "topmost", "PNAME" })
            {
                table.Columns.Add(col);
            }
            // SHEET "0" and BUSU "" read as 1. VSHEET "2" reads as 2. PNAME is the strPrinterRep2
            // marker.
            table.Rows.Add("1", "2,3", "0", "0", "0", "1", "0", "0", "2", "0", "1", "", "A5", "a,b", "xlPaperA4", "1", MenuToOffice.strPrinterRep2);

            MenuToOffice mto = new MenuToOffice(new formBase());
            // This is called before SetGlobalParam. The marker then resolves to the second name,
            // ラベルプリンタ.
            mto.PrinterRep("両面プリンタ", "ラベルプリンタ");
            mto.SetGlobalParam(table.Rows[0]);

            PrintInfo pi = mto._printInfo;
            Assert.Equal(1, pi.nPdf);
            Assert.Equal(new[] { "2", "3" }, pi.ListRowSplit());
            Assert.Equal(1, pi.nSheet);      // 0 は 1 枚
            Assert.Equal(1, pi.nBusu);       // 空は 1 部
            Assert.Equal(2, pi.vSheet);
            Assert.Equal("A5", pi.strTopAdrs);
            Assert.Equal("xlPaperA4", pi.strPaperSize);
            Assert.True(pi.bTopMost);
            Assert.Equal("ラベルプリンタ", pi.strPName);
        }
    }
}
