/*
 * Serves as the XML root of the document part. It carries the target application, the file
 * specification version and the three property groups that the wrapper classes edit.
 */
using System.IO.Packaging;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Document
{
    [XmlRoot(Namespace = "http://schemas.galsavo.co.jp/common/2011/04/document", ElementName = "Document")]
    public class XmlDocument : IXmlRoot
    {
        [XmlAttribute("TargetApp")]
        public AppType TargetApp { get; set; }

        [XmlAttribute("FileSpecVer")]
        public string FileSpecVer
        {
            // The MarshalAs attributes make this string cross COM as a wide-character pointer.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }

        [XmlElement("CoreProperties")]
        public XmlCoreProperties CoreProperties { get; set; }

        [XmlElement("DocProperties")]
        public XmlDocProperties DocProperties { get; set; }

        [XmlElement("EnvelopeProperties")]
        public XmlEnvelopeProperties EnvelopeProperties { get; set; }

        /// <summary>
        /// A new document has all three groups non-null; ImpIDocument's Get methods still check for
        /// null before wrapping them.
        /// </summary>
        public XmlDocument()
        {
            this.CoreProperties = new XmlCoreProperties();
            this.DocProperties = new XmlDocProperties();
            this.EnvelopeProperties = new XmlEnvelopeProperties();
        }
    }
}
