/*
 * Root object of the PDF info XML, listing the stored PDFs as repeated Pdf elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Pdf
{
    /// <summary>
    /// PDF情報ファイルに記述されるXMLルート要素
    /// </summary>
    [XmlRoot(ElementName = "PdfInfo", Namespace = "http://schemas.package.example/common/2011/04/pdfinfo")]
    public class XmlPdfInfo : IXmlRoot
    {
        /// <summary>
        /// 各PDFが格納されているリスト
        /// </summary>
        [XmlElement("Pdf")]
        public List<XmlPdf> PdfList { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlPdfInfo()
        {
            // Starts empty so CreatePdf can add to the list on a fresh root.
            PdfList = new List<XmlPdf>();
        }
    }
}
