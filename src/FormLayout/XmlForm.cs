using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.FormLayout {

    public class XmlForm {

        #region プロパティ
        /// <summary>
        /// Elements named AddressBlock are read as XmlAddressBlock into the drawing list.
        /// </summary>
        [XmlArrayItem("AddressBlock", typeof(Graphics.XmlAddressBlock))]
        public Graphics.XmlGraphicsHost Graphics { get; set; }
        #endregion

        #region コンストラクタ
        public XmlForm() {
            Graphics = new Graphics.XmlGraphicsHost();
        }
        #endregion
    }
}
