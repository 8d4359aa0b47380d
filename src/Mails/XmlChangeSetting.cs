using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Mails
{
    /// <summary>
    /// 用紙切り替え設定を格納するXmlクラス
    /// </summary>
    public class XmlChangeSetting
    {
        /// <summary>
        /// 切り替え対象となるページ番号。
        /// </summary>
        [XmlAttribute]
        public int PageNo { get; set; }

        /// <summary>
        /// 給紙指定
        /// </summary>
        [XmlAttribute("InputTray")]
        public InputTrayType InputTrayType { get; set; }
    }
}
