// Microsoft Word (Document) の代わり: 開いた文書。
// ファイルをメモリ上に読み (DocumentFormat.OpenXml)、検索と置換は本文の文字列を書き換え、保存でファイルに書く。
// 文書ごとのウィンドウに本文を表示する。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Loads each document from a copy of the file's bytes and shows its paragraphs as plain text
    /// in a read-only text box in its own window. The document itself serves Sections and
    /// ActiveWindow. Closing the window closes the document without saving.
    /// </summary>
    public class DocumentClass : Document, Sections, Window
    {
        internal const int WD_E_FAIL = unchecked((int)0x800A1066);

        private readonly ApplicationClass app;
        private readonly WordprocessingDocument doc;
        private readonly TextBox view = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
        private readonly OfficeWindow window;

        /// <param name="strFile">開くファイル (新しい文書はテンプレート)</param>
        /// <param name="strNewName">新しい文書の名前 (開いた文書は null)</param>
        internal DocumentClass(ApplicationClass app, string strFile, string strNewName, bool bVisible)
        {
            this.app = app;
            FullName = strNewName == null ? strFile : null;
            Name = strNewName ?? Path.GetFileName(strFile);
            if (!File.Exists(strFile))
            {
                throw new COMException(string.Format("'{0}' が見つかりません。", strFile), WD_E_FAIL);
            }
            try
            {
                doc = WordprocessingDocument.Open(new MemoryStream(File.ReadAllBytes(strFile)), true);
                if (strNewName != null && doc.DocumentType == WordprocessingDocumentType.Template)
                {
                    doc.ChangeDocumentType(WordprocessingDocumentType.Document);
                }
            }
            catch (Exception ex) when (!(ex is IOException))
            {
                throw new COMException(string.Format("'{0}' のファイル形式が正しくありません。{1}", Name, ex.Message), WD_E_FAIL);
            }
            window = new OfficeWindow(Name + " - Word", view);
            window.AddMenu("上書き保存(&S)", Keys.Control | Keys.S, Save);
            window.AddMenu("閉じる(&C)", Keys.Control | Keys.W, () => window.Close());
            // ウィンドウを閉じる: 文書を閉じる
            window.FormClosing += (s, e) =>
            {
                object save = WdSaveOptions.wdDoNotSaveChanges;
                e.Cancel = !bClosed && !Close(ref save);
            };
            ShowText();
            Show(bVisible);
        }

        public string FullName { get; }

        public string Name { get; }

        public Application Application => app;

        // 開いた直後は保存済み
        public bool Saved { get; set; } = true;

        public Sections Sections => this;

        public Window ActiveWindow => this;

        public override string ToString() => Name;

        #region ウィンドウ
        public bool DisplayRulers { get; set; } = true;

        public int Hwnd => window.Hwnd;

        internal void Show(bool bVisible)
        {
            if (!window.IsDisposed)
            {
                window.Visible = bVisible;
            }
        }

        internal void ShowText()
        {
            view.Text = string.Join(Environment.NewLine, doc.MainDocumentPart.Document.Body.Descendants<W.Paragraph>().Select(p => p.InnerText));
        }
        #endregion

        #region セクション
        /// <summary>
        /// 本文をセクションに分ける (段落の sectPr がセクションの終わり)
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            List<Section> sections = new List<Section>();
            List<OpenXmlElement> elements = new List<OpenXmlElement>();
            foreach (OpenXmlElement element in doc.MainDocumentPart.Document.Body.ChildElements.Where(e => !(e is W.SectionProperties)))
            {
                elements.Add(element);
                if ((element as W.Paragraph)?.ParagraphProperties?.SectionProperties != null)
                {
                    sections.Add(new SectionClass(this, elements));
                    elements = new List<OpenXmlElement>();
                }
            }
            sections.Add(new SectionClass(this, elements));
            return sections.GetEnumerator();
        }

        // 文書が変わった
        internal void Changed()
        {
            Saved = false;
            ShowText();
        }
        #endregion

        private bool bClosed;

        /// <summary>
        /// 閉じる (SaveChanges が wdSaveChanges なら保存する)。閉じるのを止められたら false
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            // OriginalFormat and RouteDocument are ignored, and only wdSaveChanges or true saves.
            // An omitted SaveChanges or wdPromptToSaveChanges closes without saving, whereas Word
            // prompts to save unsaved changes in those cases.
            Close(ref SaveChanges);
        }

        internal bool Close(ref object SaveChanges)
        {
            if (bClosed)
            {
                throw new COMException("この文書は閉じられています。", WD_E_FAIL);
            }
            if (!app.OnBeforeClose(this))
            {
                return false;
            }
            if (WdSaveOptions.wdSaveChanges.Equals(SaveChanges) || true.Equals(SaveChanges))
            {
                Save();
            }
            bClosed = true;
            ((DocumentsClass)app.Documents).Items.Remove(this);
            doc.Dispose();
            window.Dispose();
            app.OnChange();
            return true;
        }

        /// <summary>
        /// 上書き保存 (新しい文書は名前が無いので保存できない)
        /// </summary>
        public void Save()
        {
            // A new document has no FullName, so Save throws here, whereas Word shows its Save As
            // dialog for an unnamed document.
            if (FullName == null)
            {
                throw new COMException(string.Format("'{0}' には保存先がありません。", Name), WD_E_FAIL);
            }
            if (!app.OnBeforeSave(this))
            {
                return;
            }
            using (doc.Clone(FullName))
            {
            }
            Saved = true;
        }

        // WordOut2 (DocRepList) だけが呼ぶ。Mono では Word を CLSID で起動できず、ここには来ない
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, ref object FixedFormatExtClassPtr) => throw new NotImplementedException();
    }
}
