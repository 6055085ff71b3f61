/*
 * Provides PDF helpers for a Windows Forms caller, all built on iTextSharp: naming output files,
 * deleting temporary files, merging, splitting into single pages and rotating pages. Each
 * operation takes the sender, cast to a Form for message box captions, and a list of input paths,
 * and does its work inside a CCursor using block that is disposed when the work ends. Outputs go
 * under an OutPdf folder in the path from Tool.GetPersonalPath. Only GetPDFFileName creates that
 * folder, and PdfBond names its output through it. Errors caught while merging, splitting or
 * rotating are shown in a message box and reported to the caller as an empty string or false
 * instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using SysKobo.Stdlib;

using System.IO;

using iTextSharp.text.pdf;




using drawing = System.Drawing;

namespace OfficeWorker
{
    public class CommonControl
    {
        /// <summary>
        /// Holds the path built by the latest GetPDFFileName call; each call resets it to empty
        /// first, so it stays empty when no name is built.
        /// </summary>
        public string strTargetFile = "";

        /// <summary>
        /// Supplies strPName for output file names; GetPDFFileName dereferences it, so it must be
        /// set before that method or PdfBond runs.
        /// </summary>
        protected PrintInfo _printInfo;

        // ファイル名生成
        public string GetPDFFileName(object FileName, string strParam)
        {
            strTargetFile = string.Empty;

            // When FileName fails Tool.IsNoEmpty, no name is built and the empty string is
            // returned.
            if (Tool.IsNoEmpty(FileName))
            {
                // The name is the base name without extension plus _strParam_strPName_stamp.pdf,
                // because the placeholders are ordered {0},{2},{1}; e.g. report.pdf with strParam
                // A and strPName P gives report_A_P_ followed by a 19-digit yyyyMMddHHmmssfffff
                // stamp and .pdf.
                string strFileName = FileName.ToString();

                // Creating the folder here lets PdfBond open its output FileStream without a
                // missing-directory error.
                String dir = Path.Combine(Tool.GetPersonalPath(), "OutPdf");

                // 指定したパスが存在するかどうか
                if ( !Directory.Exists(dir))
                {
                    // 存在しない場合
                    Directory.CreateDirectory(dir);
                }

                // PDFのフォーマット
                var strFormat = string.Format("_{0}_{2}_{1}.pdf", strParam, System.DateTime.Now.ToString("yyyyMMddHHmmssfffff"), _printInfo.strPName);

                // 拡張子を除いた名前に付ける
                var _name = Path.GetFileNameWithoutExtension(strFileName) + strFormat;

                // 結果ファイル名
                strTargetFile = Path.Combine(dir, _name);
            }

            // Writes the resulting path to the console, or an empty line when no name was built.
            System.Console.WriteLine(strTargetFile);

            // 戻り値
            return strTargetFile;
        }


        // PDFテンポラリファイルを削除する
        public void PdfTempFileDelete(object sender, List<string> list)
        {
            System.Windows.Forms.Form form = sender as System.Windows.Forms.Form;

            // An empty list returns before any CCursor is created.
            if (list.Count < 1) { return; }
            using (var crsr = new CCursor(form))
            {
                // 読み込んだファイルに対して処理する
                foreach (string filename in list)
                {
                    // Each delete is tried on its own, so a file that cannot be deleted is logged
                    // and the rest of the list is still processed; File.Delete does not throw for
                    // a path that does not exist.
                    try
                    {
                        // 読み込んだファイルに対して処理する
                        File.Delete(filename);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.ToString());
                    }

            }
            }
        }


        // PDFファイル結合
        public string PdfBond(object sender, List<string> list, string strPDFName, string strFileParam)
        {
            // form supplies the caption for the error message box and is also passed to
            // errinfo.Clear and CCursor.
            System.Windows.Forms.Form form = sender as System.Windows.Forms.Form;

            // An empty list returns an empty string before any output file is named or created.
            if (list.Count < 1) { return string.Empty; }

            errinfo.Clear(form);

            using (var crsr = new CCursor(form))
            {
                // Both objects are created only when the first input has opened, so the output
                // file and its page size come from that input.
                iTextSharp.text.Document document = null;
                iTextSharp.text.pdf.PdfCopy writer = null;

                string strDestinationPdffile = string.Empty;

                // Tracks the file currently being read so that the error message can name the
                // input that failed.
                string   strInPdfFile = string.Empty;

                // Only the first input names the output and sets the page size; later inputs just
                // append their pages.
                bool firstPage = true;
                try
                { 
                    // 読み込んだファイルに対して処理する
                    foreach (string pdffile in list)
                    {
                        strInPdfFile = pdffile;

                        using (var reader = new iTextSharp.text.pdf.PdfReader(pdffile, new byte[0]))
                        {
                            if (firstPage)
                            {
                                // The output is named from strPDFName, not from the input file,
                                // and is placed in OutPdf by GetPDFFileName.
                                strDestinationPdffile = GetPDFFileName(strPDFName, strFileParam);

                                // The document's page size is page 1 of the first input with that
                                // page's rotation applied.
                                document = new iTextSharp.text.Document(reader.GetPageSizeWithRotation(1));
                                writer = new iTextSharp.text.pdf.PdfCopy(document, new FileStream(strDestinationPdffile, FileMode.Create));
                                document.Open();

                                firstPage = false;

                                // Metadata is set after Open, and these values are fixed strings
                                // that do not come from the inputs.
                                document.AddKeywords("PDFを結合してみた、キーワード");
                                document.AddAuthor("作者");
                                document.AddTitle("PDFファイル結合");
                                document.AddCreator("PDFファイル結合くん");
                                document.AddSubject("結合してみた");
                            }

                            // すべてのページを取得する
                            for (var i = 1; i <= reader.NumberOfPages; i++)
                            {
                                // iTextSharp numbers pages from 1, so the loop runs from 1 to
                                // NumberOfPages; e.g. inputs of 3 and 2 pages give a 5-page
                                // output, with pages in list order.
                                var page = writer.GetImportedPage(reader, i);
                                writer.AddPage(page);
                            }
                        }
                    }

                    // The output is finished only after every input has been read; any exception
                    // jumps to the catch, which returns an empty string instead of the path.
                    if (null != writer)
                    {
                        writer.Close();
                    }

                    if (null != document && document.IsOpen())
                    {
                        document.Close();
                    }
                }
                catch (Exception e)
                {
                    // メッセージの作成
                    string msg = string.Format("{0}{1}{1}{2}", e.Message, Environment.NewLine, strInPdfFile);

                    // メッセージ表示
                    System.Windows.Forms.MessageBox.Show(msg, form.Text);

                    // エラー復帰
                    return string.Empty;
                }

                // 戻り値
                return strDestinationPdffile;
            }



        }

        // PDFファイル分割
        public bool PdfSplit(object sender, List<string> list, string strFileParam)
        {
            // Starts as true and becomes false at the first page that fails to write; the caller
            // receives it as the result.
            bool bSuccessFlag = true;

            System.Windows.Forms.Form form = sender as System.Windows.Forms.Form;

            using (var crsr = new CCursor(form))
            {
                string strInPdfFile = string.Empty;

                // 読み込んだファイルに対して処理する
                foreach (string pdffile in list)
                {
                    strInPdfFile = pdffile;

                    // The reader is opened outside the try, so an input that cannot be read throws
                    // out of this method instead of showing a message box.
                    using (var reader = new iTextSharp.text.pdf.PdfReader(pdffile))
                    {
                        // 出力ファイル名
                        string strFileInNamenonext = Path.GetFileNameWithoutExtension(pdffile);

                        // PDFファイルの総ページ数でループ    
                        for (int i = 1; i <= reader.NumberOfPages; i++)
                        {
                            // 初期化
                            iTextSharp.text.Document document = null;
                            iTextSharp.text.pdf.PdfWriter pdfWriter = null;
                            iTextSharp.text.pdf.PdfContentByte cb = null;
                            iTextSharp.text.pdf.PdfImportedPage newPage = null;

                            // Each page is written to OutPdf/<input name>_<strFileParam>_<page as
                            // 4 digits>.pdf; e.g. page 3 of doc.pdf with parameter S gives
                            // doc_S_0003.pdf. OutPdf is not created here, so if it is missing the
                            // FileStream throws and the catch stops the split.
                            try
                            {
                                // 取り出すページごとのファイル名(1ページ目ならno=0001)
                                string strFileOutName = Path.Combine(
                                    Tool.GetPersonalPath(),
                                    "OutPdf",
                                    string.Format("{0}_{1}_{2:D4}.pdf", strFileInNamenonext, strFileParam, i));

                                //pdfでのページ単位の読み書き準備

                                //1ページのサイズを決定
                                document = new iTextSharp.text.Document(reader.GetPageSize(i));

                                //データ専用のPDFWriterを用意
                                pdfWriter = iTextSharp.text.pdf.PdfWriter.GetInstance(document, new FileStream(strFileOutName, FileMode.Create));
                                pdfWriter.Open();

                                //document読み込み准備
                                document.Open();
                                // DirectContent lets the imported page be drawn as a template at
                                // the origin with no transform, on a page sized by the unrotated
                                // GetPageSize(i).
                                cb = pdfWriter.DirectContent;

                                //空白ページの追加
                                document.NewPage();

                                //全体のPDF(reader)から分割して取り出したいページを選選別
                                newPage = pdfWriter.GetImportedPage(reader, i);

                                // 位置を（0.0）に置く
                                cb.AddTemplate(newPage, 0, 0);

                                // The metadata is added before Close, so it is written into each
                                // single-page file.
                                document.AddKeywords("PDF分割してみた、キーワード");
                                document.AddAuthor("作者");
                                document.AddTitle("PDFファイル分割");
                                document.AddCreator("PDFファイル分割くん");
                                document.AddSubject("分割してみた");

                                // Logs each page file path as it is written.
                                System.Console.WriteLine(strFileOutName);

                                // 閉じる
                                if (null != document) { document.Close(); }
                                if (null != pdfWriter) { pdfWriter.Close(); }
                            }
                            catch (Exception e)
                            {
                                // メッセージの作成
                                string msg = string.Format("{0}{1}{1}{2}", e.Message, Environment.NewLine, strInPdfFile);

                                // メッセージ表示
                                System.Windows.Forms.MessageBox.Show(msg, form.Text);

                                // エラー復帰
                                bSuccessFlag = false;
                            }

                            // 失敗ならば脱出
                            if (!bSuccessFlag) { break; }

                        }
                    }
                }
            }
            // True only when every attempted page was written.
            return bSuccessFlag;
        }


        // PDFファイルページ回転
        public string PdfRotation(object sender, List<string> list, string strFileParam, int nRotation = 90)
        {
            // 成功設定
            bool bSuccessFlag = true;

            System.Windows.Forms.Form form = sender as System.Windows.Forms.Form;
            
            // Overwritten for each input, so with several inputs only the last output path is
            // returned.
            string strDestinationPdffile = string.Empty;

            using (var crsr = new CCursor(form))
            {
                string strInPdfFile = string.Empty;

                // 読み込んだファイルに対して処理する
                foreach (string pdffile in list)
                {
                    // Output is OutPdf/<input name>_<strFileParam>.pdf with no timestamp, so
                    // running again with the same parameter overwrites the earlier file.
                    strInPdfFile = pdffile;

                    // This reader is not in a using block; it is closed after the stamper writes,
                    // or when processing stops on a failure.
                    PdfReader reader = new PdfReader(pdffile);


                    // 出力ファイル名
                    string strFileInNamenonext = Path.GetFileNameWithoutExtension(pdffile);


                    // Logs the page count, and the rotation and sizes of page 1 only, as
                    // diagnostics for the input.
                    Console.WriteLine(string.Format("Page count: {0}", reader.NumberOfPages));
                    Console.WriteLine(string.Format("Page rotation: {0}", reader.GetPageRotation(1)));
                    Console.WriteLine(string.Format("Page size: {0}", reader.GetPageSize(1)));
                    Console.WriteLine(string.Format("Page size with rotation: {0}", reader.GetPageSizeWithRotation(1)));


                    // 作ったPDFのファイル名
                    strDestinationPdffile = Path.Combine(Tool.GetPersonalPath(),
                                                         "OutPdf",
                                                         string.Format("{0}_{1}.pdf", strFileInNamenonext, strFileParam));

                    // PDFファイルの総ページ数でループ    
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                    {
                        try
                        { 
                            // Only the /Rotate entry of the in-memory page dictionary changes;
                            // nothing is written until the stamper runs.
                            PdfDictionary page = reader.GetPageN(i);
                            var rotate = page.GetAsNumber(PdfName.Rotate);
                            // The new angle is the existing /Rotate plus nRotation, modulo 360;
                            // e.g. an existing 270 plus the default 90 gives 0, and a page with no
                            // /Rotate gets nRotation unchanged.
                            var nValue = rotate == null ? nRotation : (rotate.IntValue + nRotation) % 360;

                            PdfNumber rotateNUmber = new PdfNumber(nValue);
                            page.Put(PdfName.Rotate, rotateNUmber);
                        }
                        catch (Exception e)
                        {
                            strDestinationPdffile = string.Empty;

                            // メッセージ表示
                            System.Windows.Forms.MessageBox.Show(e.Message, form.Text);

                            // エラー復帰
                            bSuccessFlag = false;
                        }

                        // 失敗ならば脱出
                        if (!bSuccessFlag) { break; }

                    }

                    //　回転成功ならばPDFを作成する
                    if(bSuccessFlag)
                    { 
                        try
                        {


                            // Closing the PdfStamper writes the reader's pages, including the
                            // changed /Rotate values, to the new file.
                            using (FileStream fs = new FileStream(strDestinationPdffile, FileMode.Create))
                            {
                                iTextSharp.text.pdf.PdfStamper stamper = new iTextSharp.text.pdf.PdfStamper(reader, fs);
                                stamper.Close();
                            }

                            // Closing the reader after the stamper has written releases the input
                            // file.
                            reader.Close();
                        }
                        catch (Exception e)
                        {
                            strDestinationPdffile = string.Empty;

                            // メッセージの作成
                            string msg = string.Format("{0}{1}{1}{2}", e.Message, Environment.NewLine, strInPdfFile);

                            // メッセージ表示
                            System.Windows.Forms.MessageBox.Show(msg, form.Text);

                            // エラー復帰
                            bSuccessFlag = false;
                        }
                    }

                    // 失敗ならば読み込みを閉じて脱出
                    if (!bSuccessFlag) { reader.Close(); break; }
                }
            }

            // An empty string means a rotation or write failed, and the loop stopped at that
            // input.
            return strDestinationPdffile;
        }

    }
}
