/*
 * Root object of the mails XML, serialized as the Mails element in its own namespace. It holds the
 * ordered mails and the per-page paper change settings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Mails
{
    /// <summary>
    /// Mail情報ファイルに記述されるXmlルート要素
    /// </summary>
    [XmlRoot(ElementName = "Mails", Namespace = "http://schemas.package.example/common/2015/12/mails")]
    public class XmlMails : IXmlRoot
    {
        /// <summary>
        /// Mailリスト
        /// </summary>
        [XmlArrayItem("Mail", Type = typeof(XmlMail))]
        public List<XmlMail> PageSequence { get; set; }

        /// <summary>
        /// 用紙切り替え情報リスト
        /// </summary>
        [XmlArrayItem("ChangeSetting", Type = typeof(XmlChangeSetting))]
        public List<XmlChangeSetting> ChangeSettings { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlMails()
        {
            // Both lists are created here so code can add to them on a fresh root without null
            // checks; deserialization fills them from the XML.
            PageSequence = new List<XmlMail>();
            ChangeSettings = new List<XmlChangeSetting>();
        }
    }
}
