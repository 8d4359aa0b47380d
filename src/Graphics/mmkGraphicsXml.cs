/*
 * Defines the XML-serializable model of form drawings. XmlGraphicsHost is a list of XmlDrawingBase
 * that can be searched by Id and deep-copied. The drawing classes form a chain (XmlDrawingBase,
 * XmlBoundsBase, XmlRectangle, XmlTextBlock) whose OnClone overrides each copy their own fields
 * and then pass the object to the base. Brushes sit inside an XmlBrushHost wrapper, so the
 * serializer writes them as a typed child element. XmlIgnore properties expose the unwrapped brush
 * or the typed color, while a string or wrapper property carries the serialized form.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Galsavo.Packaging.Mmk.Graphics {

    #region XmlGraphicsHost
    /// <summary>
    /// Inherits List&lt;T&gt;'s int indexer. The uint indexer below searches by Id instead, so the
    /// argument's type decides which lookup runs.
    /// </summary>
    public class XmlGraphicsHost : List<XmlDrawingBase>, System.ICloneable {

        /// <summary>
        /// Every drawing is cloned, so the new list shares no drawing objects with this one.
        /// </summary>
        public object Clone() {
            XmlGraphicsHost gHost = new XmlGraphicsHost();
            foreach (XmlDrawingBase xdBase in this) {
                gHost.Add((XmlDrawingBase)xdBase.Clone());
            }
            return gHost;
        }

        public XmlDrawingBase this[uint id] {
            get {
                // Returns null when no drawing has the Id, and the first match when several do.
                return this.Find((XmlDrawingBase drawing) => { return drawing.Id == id; });
            }
        }
    }
    #endregion

    #region XmlDrawingBase
    public abstract class XmlDrawingBase : CloneableBase {

        [XmlAttribute("TargetRegion")]
        public RegionType TargetRegion { get; set; }

        [XmlAttribute("AddressColumn")]
        public int AddressColumn { get; set; }

        [XmlAttribute("RenderTransform")]
        public string RenderTransform { get; set; }

        [XmlAttribute("Stroke")]
        public double Stroke { get; set; }

        [XmlAttribute("LineDash")]
        public LineDashType LineDash { get; set; }

        [XmlIgnore]
        public XmlBrushBase StrokeColor {
            // Reads and writes through _StrokeColor, which the constructor always creates; the
            // brush inside it may still be null.
            get { return _StrokeColor.Brush; }
            set { _StrokeColor.Brush = value; }
        }

        /// <summary>
        /// Serialized as a StrokeColor element holding a SolidBrush child, whose name comes from
        /// XmlBrushHost.Brush.
        /// </summary>
        [XmlElement("StrokeColor", typeof(XmlBrushHost))]
        public XmlBrushHost _StrokeColor { get; set; }

        /// <summary>
        /// Last step of the drawing clone chain; subclasses fill their own fields and then call
        /// this. The stroke brush is cloned rather than shared, and a null brush stays null.
        /// </summary>
        protected override object OnClone(object obj) {
            (obj as XmlDrawingBase).TargetRegion = TargetRegion;
            (obj as XmlDrawingBase).AddressColumn = AddressColumn;
            (obj as XmlDrawingBase).RenderTransform = RenderTransform;
            (obj as XmlDrawingBase).Stroke = Stroke;
            (obj as XmlDrawingBase).LineDash = LineDash;
            (obj as XmlDrawingBase).StrokeColor = StrokeColor == null ? null : (XmlBrushBase)StrokeColor.Clone();
            return obj as XmlDrawingBase;
        }

        public XmlDrawingBase() {
            TargetRegion = RegionType.Unknown;
            _StrokeColor = new XmlBrushHost();
            // Components A and D are 1 and the rest 0, the identity transform, stored as its
            // string form.
            Matrix matrix = new Matrix() { A=1, B=0, C=0, D=1, E=0, F=0 };
            RenderTransform = matrix.ToString();
        }
    }
    #endregion

    #region XmlBrushBase
    public abstract partial class XmlBrushBase : CloneableBase {

        /// <summary>
        /// End of the brush clone chain; XmlSolidBrush copies its color before calling this.
        /// </summary>
        protected override object OnClone(object obj) {
            return obj;
        }

        public XmlBrushBase() {
            IsParent = false;
        }
    }

    public class XmlBrushHost {

        [XmlElement("SolidBrush", typeof(XmlSolidBrush))]
        public XmlBrushBase Brush { get; set; }
    }

    #endregion

    #region XmlBoundsBase
    public class XmlBoundsBase : XmlDrawingBase {

        [XmlAttribute("BoundsRect")]
        public string BoundsRect { get; set; }

        [XmlIgnore]
        public XmlBrushBase Fill {
            get { return _Fill.Brush; }
            set { _Fill.Brush = value; }
        }

        [XmlElement("Fill", typeof(XmlBrushHost))]
        public XmlBrushHost _Fill { get; set; }

        protected override object OnClone(object obj) {
            XmlBoundsBase xbBase = obj as XmlBoundsBase;
            xbBase.BoundsRect = BoundsRect;
            // A drawing without a fill brush gives a copy without one.
            xbBase.Fill = Fill == null ? null : (XmlBrushBase)Fill.Clone();
            return base.OnClone(xbBase);
        }

        public XmlBoundsBase() {
            _Fill = new XmlBrushHost();
            // Zero rectangle, so a new drawing's bounds read as 0, 0, 0, 0 until they are set.
            BoundsRect = new Rect(0, 0, 0, 0).ToString();
        }
    }
    #endregion

    #region XmlSolidBrush
    [XmlType("SolidBrush")]
    public class XmlSolidBrush : XmlBrushBase {

        [XmlAttribute("Color")]
        public string _Color {
            // The attribute holds the string from Color.ConvertToString; reading the XML sets
            // Color through ConvertFromString.
            get { return Color.ConvertToString(this.Color); }
            set { this.Color = Color.ConvertFromString(value); }
        }

        [XmlIgnore]
        public Color Color { get; set; }

        protected override object OnClone(object obj) {
            XmlSolidBrush xsBrush = obj as XmlSolidBrush;
            xsBrush.Color = this.Color;
            return base.OnClone(xsBrush);
        }
    }
    #endregion

    #region XmlRectangle
    public class XmlRectangle : XmlBoundsBase {
    }
    #endregion

    #region XmlTextBlock
    /// <summary>
    /// Derives from XmlRectangle, so a text block also has BoundsRect and Fill and is copied
    /// through both OnClone levels.
    /// </summary>
    public class XmlTextBlock : XmlRectangle {

        [XmlAttribute("VerticalTextAlign")]
        public VAlignType VerticalTextAlign { get; set; }

        [XmlAttribute("HorizontalTextAlign")]
        public HAlignType HorizontalTextAlign {
            get;
            set;
        }

        [XmlAttribute("TextOrientation")]
        public OrientationType TextOrientation {
            get;
            set;
        }

        [XmlAttribute("Text")]
        public string Text {
            get;
            set;
        }

        /// <summary>
        /// Unlike the other text settings, FontStyle is written as a child element, not an
        /// attribute.
        /// </summary>
        [XmlElement("FontStyle")]
        public FontStyle FontStyle {
            get;
            set;
        }

        [XmlAttribute("PrefixText")]
        public string PrefixText {
            get;
            set;
        }

        [XmlAttribute("SuffixText")]
        public string SuffixText {
            get;
            set;
        }

        protected override object OnClone(object obj) {
            // Copies the text fields first; base.OnClone then copies the bounds, the fill and the
            // common drawing fields.
            XmlTextBlock xtBlock = obj as XmlTextBlock;
            xtBlock.VerticalTextAlign = VerticalTextAlign;
            xtBlock.HorizontalTextAlign = HorizontalTextAlign;
            xtBlock.TextOrientation = TextOrientation;
            xtBlock.Text = Text;
            xtBlock.FontStyle = this.FontStyle;
            xtBlock.PrefixText = PrefixText;
            xtBlock.SuffixText = SuffixText;
            return base.OnClone(xtBlock);
        }
    }
    #endregion
}
