/*
 * Holds the document's core metadata as XML attributes for XmlSerializer. The dates live in string
 * fields that the serializer writes. The DateTime properties, which the serializer ignores,
 * convert to and from those strings in the invariant culture.
 */
using System;
using System.Globalization;
using System.IO.Packaging;
using System.Xml;
using System.Xml.Serialization;


namespace Galsavo.Packaging.Mmk.Document
{
    public class XmlCoreProperties
    {
        [XmlAttribute("Title")]
        public string Title { get; set; }

        [XmlAttribute("Subject")]
        public string Subject { get; set; }

        [XmlAttribute("Creator")]
        public string Creator { get; set; }

        [XmlAttribute("Created")]
        public string _Created = null;

        [XmlIgnore]
        public DateTime Created
        {
            get
            {
                // Throws ArgumentNullException if _Created is null and FormatException if the text
                // is not a date. Invariant formatting writes month/day/year hour:minute:second,
                // with no fraction of a second.
                return DateTime.Parse(_Created, CultureInfo.InvariantCulture);
            }
            set
            {
                _Created = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [XmlAttribute("Modified")]
        public string _Modified = null;

        [XmlIgnore]
        public DateTime Modified
        {
            get
            {
                return DateTime.Parse(_Modified, CultureInfo.InvariantCulture);
            }
            set
            {
                _Modified = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [XmlAttribute("LastModifiedBy")]
        public string LastModifiedBy { get; set; }

        [XmlAttribute("Language")]
        public string Language { get; set; }

        [XmlAttribute("Version")]
        public string Version { get; set; }

        /// <summary>
        /// Both dates start at the current local time. XmlSerializer runs this constructor first
        /// and overwrites them only with attributes that are present in the XML.
        /// </summary>
        public XmlCoreProperties()
        {
            this.Created = DateTime.Now;
            this.Modified = DateTime.Now;
        }
    }
}
