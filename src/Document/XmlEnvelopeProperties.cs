/*
 * Holds envelope orientation and perforation as XML attributes. New objects, and parsed XML that
 * lacks these attributes, get Landscape and Left.
 */
using System.IO.Packaging;
using System.Xml;
using System.Xml.Serialization;


namespace Galsavo.Packaging.Mmk.Document
{
    public class XmlEnvelopeProperties
    {
        [XmlAttribute("Orientation")]
        public EnvOrientationType Orientation { get; set; }

        [XmlAttribute("Perforation")]
        public PerforationType Perforation { get; set; }

        public XmlEnvelopeProperties()
        {
            this.Orientation = Document.EnvOrientationType.Landscape;
            this.Perforation = Document.PerforationType.Left;
        }
    }
}
