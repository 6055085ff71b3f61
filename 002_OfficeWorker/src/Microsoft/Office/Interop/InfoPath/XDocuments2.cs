/*
 * Declares the InfoPath document collection extension, which creates a new form from XML data and
 * a solution URI, both passed as VARIANTs, and dwBehavior becomes 1 when a caller omits it.
 */
namespace Microsoft.Office.Interop.InfoPath
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [DefaultMember("Item"), Guid("096CD647-0786-11D1-95FA-0080C78EE3BB"), ComImport, TypeIdentifier]
    public interface XDocuments2 : XDocuments, IEnumerable
    {
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XDocument NewFromSolutionWithData([MarshalAs(UnmanagedType.Struct), In] object varXMLData, [MarshalAs(UnmanagedType.Struct), In] object varSolutionURI, [In] int dwBehavior = 1);
    }
}
