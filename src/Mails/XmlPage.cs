using System.Collections.Generic;
using System.Xml.Serialization;
using Galsavo.Packaging.Mmk.Pdf;

namespace Galsavo.Packaging.Mmk.Mails
{
    #region XmlPage

    /// <summary>
    /// ページ情報を格納するXmlクラス
    /// </summary>
    public class XmlPage : XmlPageBase
    {
        /// <summary>
        /// 参照情報
        /// </summary>
        [XmlElement("Reference")]
        public XmlReference Reference { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlPage()
        {
            Reference = new XmlReference();
        }

        /// <summary>
        /// クローンメソッド
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected override object OnClone(object obj)
        {
            XmlPage page = obj as XmlPage;
            // Reference is cloned deeply so the copied page's PdfRefs are independent; PageType is
            // then copied by the base class.
            page.Reference = (XmlReference)Reference.Clone();

            return base.OnClone(page);
        }
    }

    #endregion

    #region XmlPageBase

    /// <summary>
    /// ページ情報のベースとなるXmlクラス
    /// </summary>
    public abstract class XmlPageBase : CloneableBase
    {
        /// <summary>
        /// 各ページの種別
        /// </summary>
        [XmlAttribute("PageType")]
        public PageType PageType { get; set; }

        /// <summary>
        /// クローンメソッド
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected override object OnClone(object obj)
        {
            ((XmlPageBase)obj).PageType = this.PageType;
            // Only PageType is copied here; any other base state comes from the instance that
            // CloneableBase creates.
            return obj;
        }
    }

    #endregion

    #region XmlMail

    /// <summary>
    /// Mailを格納するXmlクラス
    /// </summary>
    public class XmlMail
    {
        /// <summary>
        /// ページ情報が格納されているリスト
        /// </summary>
        [XmlElement("Page", typeof(XmlPage))]
        public List<XmlPageBase> Pages { get; set; }

        /// <summary>
        /// Id指定でPageBaseにアクセスするインデクサ
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public XmlPageBase this[uint id]
        {
            // Find returns null when no page has this Id, which callers check with ValidateNull.
            get { return Pages.Find(delegate(XmlPageBase page) { return page.Id == id; }); }
        }

        /// <summary>
        /// コレクションのインデックスにアクセスするインデクサ
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public XmlPageBase this[int index]
        {
            get { return Pages[index]; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlMail()
        {
            Pages = new List<XmlPageBase>();
        }
    }

    #endregion
}
