// Microsoft Word (Word.Application) の代わり: メモリ上の Word。
// 開いた文書を Documents に持ち、文書ごとのウィンドウに本文を表示する (Visible のとき)。
// 文書を開く・閉じる・保存すると、Word と同じイベントを起こす。
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Holds the open documents and raises Word's events through OfficeWindow.Sink. Quit takes no
    /// options and closes the documents without saving or asking, whereas Word's Quit prompts to
    /// save changes unless told otherwise.
    /// </summary>
    public class ApplicationClass : Application
    {
        private readonly DocumentsClass documents;
        private bool bVisible;
        private string activePrinter = string.Empty;

        public ApplicationClass()
        {
            documents = new DocumentsClass(this);
        }

        public Documents Documents => documents;

        // オートメーションで起動した Word は非表示
        public bool Visible
        {
            get => bVisible;
            set
            {
                bVisible = value;
                documents.Items.ForEach(d => d.Show(value));
            }
        }

        public string ActivePrinter { get => activePrinter; set => activePrinter = OfficeWindow.CheckPrinter(value); }

        /// <summary>
        /// 終了: 文書をすべて閉じる (保存しない)
        /// </summary>
        public void Quit()
        {
            object save = WdSaveOptions.wdDoNotSaveChanges;
            foreach (DocumentClass doc in documents.Items.ToArray())
            {
                doc.Close(ref save);
            }
        }

        #region イベント
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

        internal void OnOpen(DocumentClass doc)
        {
            OfficeWindow.Sink(() => DocumentOpen?.Invoke(doc));
            OnChange();
        }

        internal void OnChange()
        {
            OfficeWindow.Sink(() => DocumentChange?.Invoke());
        }

        internal bool OnBeforeClose(DocumentClass doc)
        {
            bool bCancel = false;
            OfficeWindow.Sink(() => DocumentBeforeClose?.Invoke(doc, ref bCancel));
            return !bCancel;
        }

        internal bool OnBeforeSave(DocumentClass doc)
        {
            bool bSaveAsUI = false;
            bool bCancel = false;
            OfficeWindow.Sink(() => DocumentBeforeSave?.Invoke(doc, ref bSaveAsUI, ref bCancel));
            return !bCancel;
        }
        #endregion
    }
}
