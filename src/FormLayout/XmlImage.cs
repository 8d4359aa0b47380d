using System;
using System.IO.Packaging;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.FormLayout
{
    /// <summary>
    /// An image placed on a form layout; each geometry is kept both as a WPF value and as its
    /// serialized string so the two never drift apart.
    /// </summary>
    public class XmlImage : CloneableBase
    {
        [XmlAttribute("TargetRegion")]
        public RegionType TargetRegion { get; set; }

        /// <summary>
        /// Backing value and string start in step, so an untouched image serializes a zero CutRect.
        /// </summary>
        Rect tempCutRect = new Rect(0, 0, 0, 0);
        string strCutRect = new Rect(0, 0, 0, 0).ToString();

        [XmlIgnore]
        public Rect CutRect
        {
            get { return tempCutRect; }
            set 
            { 
                tempCutRect = value;
                // Rect.ToString writes invariant-culture numbers separated by commas, which the
                // string setter below reads back.
                strCutRect = tempCutRect.ToString();
            }
        }

        [XmlAttribute("CutRect")]
        public string CutRect_
        {
            get { return strCutRect; }
            // Expects four comma-separated numbers, X,Y,Width,Height, for example "10,20,100,50";
            // Rect.FromString reads them in the invariant culture that Rect.ToString writes; fewer
            // parts throw ArgumentException and non-numbers throw FormatException.
            set 
            { 
                strCutRect = value;
                tempCutRect = Rect.FromString(strCutRect);
            }
        }

        [XmlAttribute("PastingType")]
        public PastingType PastingType { get; set; }

        /// <summary>
        /// Offset serializes as "X, Y", for example "5, 7"; an untouched offset writes "0, 0".
        /// </summary>
        Point tempPoint = new Point(0, 0);
        string strPoint = new Point(0, 0).ToString();

        [XmlIgnore]
        public Point Offset
        {
            get { return tempPoint; }
            set 
            { 
                tempPoint = value;
                strPoint = tempPoint.ToString();
            }
        }
        [XmlAttribute("Offset")]
        public string Offset_
        {
            get { return strPoint; }
            set 
            { 
                // Needs at least two comma-separated parts; parts after the second are ignored.
                strPoint = value;
                tempPoint = Point.FromString(strPoint);
            }
        }

        Rect tempPasteRect = new Rect(0, 0, 0, 0);
        string strPasteRect = new Rect(0, 0, 0, 0).ToString();

        [XmlIgnore]
        public Rect PasteRect
        {
            get { return tempPasteRect; }
            set 
            {
                tempPasteRect = value;
                strPasteRect = tempPasteRect.ToString();
            }
        }

        [XmlAttribute("PasteRect")]
        public string PasteRect_
        {
            get { return strPasteRect; }
            // Same four-part format as CutRect_; the string is stored before parsing, so a parse
            // failure leaves it out of step with PasteRect.
            set 
            {
                strPasteRect = value;
                tempPasteRect = Rect.FromString(strPasteRect);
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
