using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.FormLayout {

    public class XmlForm {

        #region プロパティ
        /// <summary>
        /// Each drawing is written and read as its own type: Rectangle, TextBlock or AddressBlock.
        /// </summary>
        [XmlArrayItem("Rectangle", typeof(Graphics.XmlRectangle))]
        [XmlArrayItem("TextBlock", typeof(Graphics.XmlTextBlock))]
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
