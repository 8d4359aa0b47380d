using System;
using System.IO.Packaging;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.FormLayout
{
    /// <summary>
    /// An image placed on a form layout; each geometry is kept both as a value and as its
    /// serialized string so the two never drift apart.
    /// </summary>
    public class XmlImage : CloneableBase
    {
        [XmlAttribute("TargetRegion")]
        public RegionType TargetRegion { get; set; }

        /// <summary>
        /// Backing value and string start in step, so an untouched image serializes a zero CutRect.
        /// </summary>
        Rect cutRect = new Rect(0, 0, 0, 0);
        string cutRectString = new Rect(0, 0, 0, 0).ToString();

        [XmlIgnore]
        public Rect CutRect
        {
            get { return cutRect; }
            set 
            { 
                cutRect = value;
                // Rect.ToString writes invariant-culture numbers separated by commas, which the
                // string setter below reads back.
                cutRectString = cutRect.ToString();
            }
        }

        [XmlAttribute("CutRect")]
        public string CutRect_
        {
            get { return cutRectString; }
            // Expects four comma-separated numbers, X,Y,Width,Height, for example "10,20,100,50";
            // Rect.FromString reads them in the invariant culture that Rect.ToString writes; fewer
            // parts throw ArgumentException and non-numbers throw FormatException.
            set 
            { 
                cutRectString = value;
                cutRect = Rect.FromString(cutRectString);
            }
        }

        [XmlAttribute("PastingType")]
        public PastingType PastingType { get; set; }

        /// <summary>
        /// Offset serializes as "X, Y", for example "5, 7"; an untouched offset writes "0, 0".
        /// </summary>
        Point offset = new Point(0, 0);
        string offsetString = new Point(0, 0).ToString();

        [XmlIgnore]
        public Point Offset
        {
            get { return offset; }
            set 
            { 
                offset = value;
                offsetString = offset.ToString();
            }
        }
        [XmlAttribute("Offset")]
        public string Offset_
        {
            get { return offsetString; }
            set 
            { 
                // Needs at least two comma-separated parts; parts after the second are ignored.
                offsetString = value;
                offset = Point.FromString(offsetString);
            }
        }

        Rect pasteRect = new Rect(0, 0, 0, 0);
        string pasteRectString = new Rect(0, 0, 0, 0).ToString();

        [XmlIgnore]
        public Rect PasteRect
        {
            get { return pasteRect; }
            set 
            {
                pasteRect = value;
                pasteRectString = pasteRect.ToString();
            }
        }

        [XmlAttribute("PasteRect")]
        public string PasteRect_
        {
            get { return pasteRectString; }
            // Same four-part format as CutRect_; the string is stored before parsing, so a parse
            // failure leaves it out of step with PasteRect.
            set 
            {
                pasteRectString = value;
                pasteRect = Rect.FromString(pasteRectString);
            }
        }

        [XmlElement("Reference")]
        public Galsavo.Packaging.Mmk.Pdf.XmlReference Reference { get; set; }

        public XmlImage()
        {
            // Reference is created here so OnClone can clone it without a null check.
            this.TargetRegion = RegionType.Unknown;
            this.Reference = new Galsavo.Packaging.Mmk.Pdf.XmlReference();
        }

        /// <summary>
        /// Deep-copies Reference so the clone and the source do not share one reference object.
        /// </summary>
        protected override object OnClone(object obj)
        {
            (obj as XmlImage).Reference = (Mmk.Pdf.XmlReference)this.Reference.Clone();

            return (obj as XmlImage);
        }
    }
}
