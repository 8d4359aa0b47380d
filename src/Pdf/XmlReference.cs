/*
 * Holds the list of PDF references for one graphic reference, and clones that list entry by entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Pdf
{
    /// <summary>
    /// グラフィック参照情報を格納するXmlクラス
    /// </summary>
    public class XmlReference : ICloneable
    {
        /// <summary>
        /// PDF参照情報のリスト
        /// </summary>
        [XmlElement("PdfRef")]
        public List<XmlPdfRef> PdfRefs { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlReference()
        {
            // Starts empty; deserialization fills it from repeated PdfRef elements.
            PdfRefs = new List<XmlPdfRef>();
        }

        /// <summary>
        /// クローンメソッド
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Builds a fresh list and adds each PdfRef's own Clone result, so the source and the
            // copy never share a list.
            XmlReference obj = new XmlReference();
            foreach (XmlPdfRef pdfref in this.PdfRefs)
                obj.PdfRefs.Add((XmlPdfRef)pdfref.Clone());
            return obj;
        }
    }
}
