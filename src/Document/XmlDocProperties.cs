/*
 * Holds document-level print settings for XmlSerializer. The envelope and enclosure sizes are
 * child elements, and the tray, media, duplex and pattern choices are attributes.
 */
using System.IO.Packaging;
using System.Xml;
using System.Xml.Serialization;


namespace Galsavo.Packaging.Mmk.Document
{
    public class XmlDocProperties
    {
        [XmlElement("EnvelopeSize")]
        public PaperSize EnvelopeSize { get; set; }

        [XmlElement("EnclosureSize")]
        public PaperSize EnclosureSize { get; set; }

        [XmlAttribute("EnvelopeTray")]
        public InputTrayType EnvelopeTray { get; set; }

        [XmlAttribute("EnclosureTray")]
        public InputTrayType EnclosureTray { get; set; }

        /// <summary>
        /// MediaType is a public field rather than a property, and EnclosureDuplex is written under
        /// the attribute name DuplexType; XmlSerializer handles both.
        /// </summary>
        [XmlAttribute("MediaType")]
        public MediaType MediaType;

        [XmlAttribute("DuplexType")]
        public DuplexType EnclosureDuplex { get; set; }

        [XmlAttribute("DocPattern")]
        public DocPatternType DocPattern { get; set; }

        [XmlAttribute("VariablePattern")]
        public VariablePatternType VariablePattern { get; set; }

        /// <summary>
        /// These defaults apply to new objects. Because XmlSerializer runs this constructor before
        /// reading, they also stay in place for any attribute or element missing from parsed XML.
        /// </summary>
        public XmlDocProperties()
        {
            this.EnvelopeSize = PaperSize.Default;
            this.EnclosureSize = PaperSize.Default;
            this.EnvelopeTray = InputTrayType.Auto;
            this.EnclosureTray = InputTrayType.Auto;
            this.MediaType = Document.MediaType.Any;
            this.EnclosureDuplex = Document.DuplexType.Simplex;
            this.DocPattern = Document.DocPatternType.VariableMail;
            this.VariablePattern = Document.VariablePatternType.None;
        }
    }
}
