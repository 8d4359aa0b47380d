using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Pdf
{
    /// <summary>
    /// PDF情報を格納するXmlクラス
    /// </summary>
    public class XmlPdf
    {
        /// <summary>
        /// PDF情報の参照名
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// PDF情報のタイトル
        /// </summary>
        [XmlAttribute]
        public string Title { get; set; }

        /// <summary>
        /// PDFの総ページ数
        /// </summary>
        [XmlAttribute]
        public int PageCount { get; set; }

        /// <summary>
        /// PDFデータの保存先
        /// </summary>
        [XmlAttribute]
        public string Source { get; set; }

        /// <summary>
        /// PDFのサムネイルの保存先
        /// </summary>
        [XmlAttribute]
        public string ThumbnailSource { get; set; }
    }
}
