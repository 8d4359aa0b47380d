/*
 * Serves as the XML root of the form-layout part, holding the address CSV settings, a list of
 * images and the front and back forms. The constructor creates all of these non-null.
 */
using System.Collections.Generic;
using System.IO.Packaging;
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.FormLayout
{
    [XmlRoot(Namespace = "http://schemas.galsavo.co.jp/common/2015/12/formlayout", ElementName = "FormLayout")]
    public class XmlFormLayout : IXmlRoot, IXmlValidation
    {
        [XmlElement("AddressCsv")]
        public XmlAddressCsv AddressCsv { get; set; }

        [XmlArrayItem("Image", typeof(XmlImage))]
        public List<XmlImage> Images { get; set; }

        /// <summary>
        /// The uint indexer searches by Id and returns the first match, or null if none matches.
        /// The int indexer is positional and throws when out of range. For example, layout[3u]
        /// finds Id 3, while layout[3] takes the fourth image.
        /// </summary>
        public XmlImage this[uint id]
        {
            get { return this.Images.Find(image => image.Id == id); }
        }

        public XmlImage this[int index]
        {
            get { return this.Images[index]; }
        }

        [XmlElement("FrontForm")]
        public XmlForm FrontForm { get; set; }

        [XmlElement("BackForm")]
        public XmlForm BackForm { get; set; }

        public XmlFormLayout()
        {
            this.AddressCsv = new XmlAddressCsv();
            this.Images = new List<XmlImage>();
            this.FrontForm = new XmlForm();
            this.BackForm = new XmlForm();
        }
    }
}
