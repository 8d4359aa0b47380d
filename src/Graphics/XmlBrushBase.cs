using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Graphics
{
    /// <summary>
    /// Brush情報を格納するXmlクラスのBase
    /// </summary>
    [XmlRoot(ElementName = "BrushBase", Namespace = "http://schemas.package.example/common/2010/08/mmk_package")]
    public abstract partial class XmlBrushBase
    {
        /// <summary>
        /// 親指定するか
        /// </summary>
        [XmlIgnore]
        public bool IsParent { get; set; }
    }
}
