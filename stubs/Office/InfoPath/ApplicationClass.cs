// Microsoft InfoPath (InfoPath.Application) の代わり: メモリ上の InfoPath。
// フォーム テンプレート (.xsn) とデータ (XML の文字列またはファイル) からフォームを作り、XDocuments に持つ。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace Microsoft.Office.Interop.InfoPath
{
    public class ApplicationClass : Application, XDocuments2
    {
        private readonly List<XDocumentClass> documents = new List<XDocumentClass>();

        public XDocuments XDocuments => this;

        /// <summary>
        /// テンプレートとデータからフォームを作る
        /// </summary>
        public XDocument NewFromSolutionWithData(object varXMLData, object varSolutionURI, int dwBehavior = 1)
        {
            // Unlike InfoPath, the template is only checked to exist, never opened; dwBehavior is
            // ignored.
            string strSolution = varSolutionURI.ToString();
            if (!File.Exists(strSolution))
            {
                throw new COMException(string.Format("'{0}' が見つかりません。", strSolution), unchecked((int)0x80004005));
            }
            XmlDocument dom = new XmlDocument();
            string strData = Convert.ToString(varXMLData);
            if (strData.TrimStart().StartsWith("<"))
            {
                dom.LoadXml(strData);
            }
            else
            {
                dom.Load(strData);
            }
            XDocumentClass xdoc = new XDocumentClass(strSolution, dom);
            documents.Add(xdoc);
            return xdoc;
        }

        public IEnumerator GetEnumerator() => documents.GetEnumerator();
    }

    public class XDocumentClass : XDocument
    {
        internal XDocumentClass(string strSolution, XmlDocument dom)
        {
            Solution = strSolution;
            DOM = dom;
        }

        public string Solution { get; }

        public XmlDocument DOM { get; }
    }
}
