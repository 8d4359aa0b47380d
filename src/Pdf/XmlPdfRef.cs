/*
 * Serializable PDF reference that names a stored PDF and gives its page, rotation and scaling as
 * XML attributes. Cloning copies each of these onto the target object.
 */
using System;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Pdf
{
    /// <summary>
    /// PDF参照情報を格納するXmlクラス
    /// </summary>
    public class XmlPdfRef : CloneableBase
    {
        /// <summary>
        /// PDFの参照名
        /// </summary>
        [XmlAttribute("Ref")]
        public string Ref { get; set; }

        /// <summary>
        /// ページNo
        /// </summary>
        [XmlAttribute("Page")]
        public UInt16 Page { get; set; }

        /// <summary>
        /// PDFのビューの回転角度
        /// </summary>
        [XmlAttribute("Rotation")]
        public double Rotation { get; set; }

        /// <summary>
        /// 拡大縮小設定
        /// </summary>
        [XmlAttribute("EnlargeScaling")]
        public ScalingType EnlargeScaling { get; set; }

        /// <summary>
        /// クローンメソッド
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected override object OnClone(object obj)
        {
            (obj as XmlPdfRef).Ref = this.Ref;
            (obj as XmlPdfRef).Page = this.Page;
            (obj as XmlPdfRef).Rotation = this.Rotation;
            (obj as XmlPdfRef).EnlargeScaling = this.EnlargeScaling;

            // obj is the target supplied by the cloning chain. All four properties are copied onto
            // it, and no base OnClone is called here.
            return (obj as XmlPdfRef);
        }
    }
}
