// Microsoft Word (Documents コレクション) の代わり: 開いている文書の一覧。
// Open は .docx / .docm を、Add はテンプレート (.docx / .dotx) をメモリに読む。
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Add and Open use only the file name and Visible. ReadOnly, PasswordDocument, NewTemplate and
    /// the other arguments are ignored, unlike in Word, which applies them.
    /// </summary>
    public class DocumentsClass : Documents
    {
        private readonly ApplicationClass app;
        private int nNew;

        internal DocumentsClass(ApplicationClass app)
        {
            this.app = app;
        }

        internal List<DocumentClass> Items { get; } = new List<DocumentClass>();

        /// <summary>
        /// テンプレートから新しい文書を作る
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            DocumentClass doc = new DocumentClass(app, Path.GetFullPath(Template.ToString()), string.Format("文書{0}", ++nNew), !false.Equals(Visible) && app.Visible);
            Items.Add(doc);
            app.OnChange();
            return doc;
        }

        /// <summary>
        /// 文書を開く
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string strFullName = Path.GetFullPath(FileName.ToString());
            DocumentClass doc = new DocumentClass(app, strFullName, null, !false.Equals(Visible) && app.Visible);
            Items.Add(doc);
            app.OnOpen(doc);
            return doc;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
