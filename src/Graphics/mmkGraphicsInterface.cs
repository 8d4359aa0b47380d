/*
 * Implements the drawing API over an XmlGraphicsHost list. ImpIGraphicsHost finds drawings by Id
 * or index, creates, copies, reorders and deletes them. It hands each drawing out in a typed
 * wrapper (rectangle, text block, address block) built over the same XML element, with the
 * package, part and root attached so a change can call Modified on the owning part. Brushes follow
 * the same pattern: ImpISolidBrush wraps an XmlSolidBrush. Cloning a drawing or a brush clones its
 * XML element and wraps the copy. Most members throw InvalidOperationException when the wrapped
 * element is null.
 */
namespace Galsavo.Packaging.Mmk.Graphics {

    internal class ImpIGraphicsHost<TRoot> : XmlElementInterfaceBase<XmlGraphicsHost, TRoot>, IGraphicsHost where TRoot : class, IXmlValidation {

        public ImpIGraphicsHost(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, TRoot rootElement, XmlGraphicsHost element) : base(packEntry, packagePart, rootElement, element) {
        }

        /// <summary>
        /// Deep-copies every drawing into a new XmlGraphicsHost. That list is not attached to any
        /// form, though the returned wrapper still carries this part and root.
        /// </summary>
        public ImpIGraphicsHost<TRoot> Clone() {
            if (m_element != null) {
                XmlGraphicsHost xmlGraphicsHost = new XmlGraphicsHost();
                foreach (XmlDrawingBase drawing in m_element) {
                    xmlGraphicsHost.Add((XmlDrawingBase)drawing.Clone());
                }
                return new ImpIGraphicsHost<TRoot>(m_packEntry, m_packagePart, m_rootElement, xmlGraphicsHost);
            }
            throw new System.InvalidOperationException();
        }

        public IDrawingBase GetGraphicsObj(uint id) {
            if (m_element != null) {
                // Find returns the first drawing with that Id, or null when none has it. With
                // duplicate Ids, only the first is reachable.
                XmlDrawingBase drawingBase = m_element.Find((XmlDrawingBase drawing) => { return drawing.Id == id; });
                if (drawingBase != null) {
                    // The private overload yields null for an XmlDrawingBase subclass it does not
                    // know, and that null is returned as is.
                    return GetGraphicsObj(drawingBase);
                }
                else {
                    throw new System.ArgumentException("指定したIDは存在しません。", "id");
                }
            }
            throw new System.InvalidOperationException();
        }

        public IDrawingBase GetGraphicsObjFromIndex(int index) {
            if (m_element != null) {
                // This is List<T>'s int indexer, not the uint Id lookup. An index outside the list
                // throws ArgumentOutOfRangeException before the null check, which only catches a
                // null entry.
                XmlDrawingBase drawingBase = m_element[index];
                if (drawingBase != null) {
                    return GetGraphicsObj(drawingBase);
                }
                else {
                    throw new System.ArgumentException("指定したindexは存在しません。", "index");
                }
            }
            throw new System.InvalidOperationException();
        }

        public IDrawingBase DrawGraphicsObj(GraphicsType type) {
            if (m_element != null) {
                // CreateGraphicsObj returns null for any GraphicsType other than its three cases,
                // and that null leads to the ArgumentException below. CreateGraphicsObj calls
                // Modified even in that case.
                ImpIDrawingBase<TRoot> ifdBase = CreateGraphicsObj(type);
                if (ifdBase != null) {
                    m_element.Add(ifdBase.XmlDrawingBase);
                    Modified();
                    return ifdBase;
                }
                else {
                    throw new System.ArgumentException("指定したtypeは存在しません。", "type");
                }
            }
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Only accepts objects built by this library with the same TRoot; any other IDrawingBase
        /// implementation fails the cast and is rejected. The copy gets an Id of its own, so it is
        /// found and deleted apart from its source.
        /// </summary>
        public IDrawingBase DrawCopyGraphicsObj(IDrawingBase obj) {
            if (m_element != null) {
                // The as cast yields null for another implementation or a wrapper with a different
                // TRoot, which falls into the ArgumentException branch.
                ImpIDrawingBase<TRoot> ifdBase = obj as ImpIDrawingBase<TRoot>;
                if (ifdBase != null) {
                    // The XML element is cloned directly, not through the wrapper's Clone.
                    // GetGraphicsObj then wraps the copy so the returned object matches the copy's
                    // concrete type.
                    XmlDrawingBase copyObj = (XmlDrawingBase)ifdBase.XmlDrawingBase.Clone();
                    m_element.Add(copyObj);
                    Modified();
                    return GetGraphicsObj(copyObj);
                }
                else {
                    throw new System.ArgumentException("指定したオブジェクトは存在しません。", "obj");
                }
            }
            throw new System.InvalidOperationException();
        }

        public int IndexOfGraphicsObj(uint id) {
            if (m_element != null) {
                // The uint argument selects XmlGraphicsHost's Id lookup, not the list index.
                // IndexOf then finds the drawing's position by reference.
                XmlDrawingBase drawingBase = m_element[id];
                if (drawingBase != null) {
                    return m_element.IndexOf(drawingBase);
                }
                else {
                    throw new System.ArgumentException("指定したIDは存在しません。", "id");
                }
            }
            throw new System.InvalidOperationException();
        }

        public void MoveGraphics(int from, int to) {
            if (m_element != null) {
                // Inserting before removing means the item is never missing from the list. Example
                // with [A,B,C,D]: from 3 to 1 inserts D at 1, giving [A,D,B,C,D]. The original D
                // moved to index 4, hence RemoveAt(from + 1), leaving [A,D,B,C]. From 0 to 2
                // inserts at 2, giving [A,B,A,C,D]; the original stays at 0, and RemoveAt(from)
                // leaves [B,A,C,D]. When from equals to, the list ends unchanged.
                XmlDrawingBase drawingBase = m_element[from];
                m_element.Insert(to, drawingBase);
                if (from < to) {
                    m_element.RemoveAt(from);
                }
                else {
                    m_element.RemoveAt(from + 1);
                }
                Modified();
            }
            else {
                throw new System.InvalidOperationException();
            }
        }

        public void DeleteGraphics(uint id) {
            if (m_element != null) {
                // Removes by reference the first drawing with that Id. An unknown Id throws
                // ArgumentException and leaves the list and the modified state untouched.
                XmlDrawingBase drawingBase = m_element[id];
                if (drawingBase != null) {
                    m_element.Remove(drawingBase);
                    Modified();
                }
                else {
                    throw new System.ArgumentException("指定したIDは存在しません。", "id");
                }
            }
            else {
                throw new System.InvalidOperationException();
            }
        }

        public void DeleteAllGraphics() {
            if (m_element != null) {
                // An already empty list is still marked modified.
                m_element.Clear();
                Modified();
            }
            else {
                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Only SolidBrush is handled; any other BrushType returns null. The brush wraps a new
        /// XmlSolidBrush, is attached to no drawing here, and nothing is marked modified.
        /// </summary>
        public IBrushBase CreateBrush(BrushType type) {
            ImpIBrushBase<TRoot> ifBrush = null;
            switch (type) {
                case BrushType.SolidBrush:
                    ifBrush = new ImpISolidBrush<TRoot>(m_packEntry, m_packagePart, m_rootElement, new XmlSolidBrush());
                    break;
            }
            return ifBrush;
        }

        public IBrushBase CopyBrush(IBrushBase brush) {
            if (brush != null) {
                // The cast throws InvalidCastException for brushes not created by this library.
                return ((ImpIBrushBase<TRoot>)brush).Clone();
            }
            else {
                throw new System.ArgumentNullException("brush");
            }
        }

        public int GraphicsObjCount {
            get {
                if (m_element != null) {
                    return m_element.Count;
                }
                else {
                    throw new System.InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Modified runs whether or not gType matched, and before the caller adds the element to
        /// the list.
        /// </summary>
        private ImpIDrawingBase<TRoot> CreateGraphicsObj(GraphicsType gType) {
            ImpIDrawingBase<TRoot> ifDrawingBase = null;
            switch (gType) {
                case GraphicsType.Rectangle: ifDrawingBase = new ImpIRectangle<TRoot>(m_packEntry, m_packagePart, m_rootElement, new XmlRectangle()); break;
                case GraphicsType.TextBlock: ifDrawingBase = new ImpITextBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, new XmlTextBlock()); break;
                case GraphicsType.AddressBlock: ifDrawingBase = new ImpIAddressBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, new XmlAddressBlock()); break;
            }
            Modified();
            return ifDrawingBase;
        }

        private ImpIDrawingBase<TRoot> GetGraphicsObj(XmlDrawingBase drawingBase) {
            ImpIDrawingBase<TRoot> ifDrawingBase = null;
            // Compares exact types instead of using is, because XmlTextBlock derives from
            // XmlRectangle. An is XmlRectangle test would wrap a text block as a plain rectangle.
            // Any other subclass gives null.
            System.Type type = drawingBase.GetType();
            if (type.Equals(typeof(XmlRectangle))) {
                ifDrawingBase = new ImpIRectangle<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlRectangle)drawingBase);
            }
            else if (type.Equals(typeof(XmlTextBlock))) {
                ifDrawingBase = new ImpITextBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlTextBlock)drawingBase);
            }
            else if (type.Equals(typeof(XmlAddressBlock))) {
                ifDrawingBase = new ImpIAddressBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlAddressBlock)drawingBase);
            }
            return ifDrawingBase;
        }
    }

    /// <summary>
    /// Adds nothing to ImpIBoundsBase but its type tag and a Clone that copies the XML element.
    /// </summary>
    internal class ImpIRectangle<TRoot> : ImpIBoundsBase<TRoot> where TRoot : class, IXmlValidation {

        public ImpIRectangle(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, TRoot rootElement, XmlRectangle element) : base(packEntry, packagePart, rootElement, element) {
        }

        public override GraphicsType DrawingType {
            get { return GraphicsType.Rectangle; }
        }

        public override ImpIDrawingBase<TRoot> Clone() {
            if (m_element != null) {
                // The cloned element is wrapped but not added to any graphics list.
                return new ImpIRectangle<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlRectangle)m_element.Clone());
            }
            else {
                throw new System.InvalidOperationException();
            }
        }
    }

    internal class ImpISolidBrush<TRoot> : ImpIBrushBase<TRoot>, ISolidBrush {

        public ImpISolidBrush(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, TRoot rootElement, XmlSolidBrush element) : base(packEntry, packagePart, rootElement, element) {
        }

        public override BrushType BrushType {
            get { return BrushType.SolidBrush; }
        }

        /// <summary>
        /// Like drawing clones, this clones the XML element, so the copy is a brush of its own.
        /// </summary>
        public override ImpIBrushBase<TRoot> Clone() {
            if (m_element != null) {
                return new ImpISolidBrush<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlSolidBrush)m_element.Clone());
            }
            else {
                throw new System.InvalidOperationException();
            }
        }

        public Color Color {
            get {
                if (m_element != null) {
                    return ((XmlSolidBrush)m_element).Color;
                }
                else {
                    throw new System.InvalidOperationException();
                }
            }
            set {
                if (m_element != null) {
                    ((XmlSolidBrush)m_element).Color = value;
                    // The color is always written to the element, but Modified runs only while
                    // IsParent is true.
                    if (IsParent) {
                        Modified();
                    }
                }
                else {
                    throw new System.InvalidOperationException();
                }
            }
        }
    }

    /// <summary>
    /// Each setter writes one XmlTextBlock field and then calls Modified unconditionally, unlike
    /// the brush's Color setter.
    /// </summary>
    internal class ImpITextBlock<TRoot> : ImpIBoundsBase<TRoot>, ITextBlock where TRoot : class, IXmlValidation {

        public ImpITextBlock(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, TRoot rootElement, XmlTextBlock element) : base(packEntry, packagePart, rootElement, element) {
        }

        public override GraphicsType DrawingType {
            get { return GraphicsType.TextBlock; }
        }

        public override ImpIDrawingBase<TRoot> Clone() {
            if (m_element != null) {
                return new ImpITextBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlTextBlock)m_element.Clone());
            }
            else {
                // Returns null rather than throwing when no element is wrapped, unlike
                // ImpIRectangle.Clone.
                return null;
            }
        }

        public VAlignType VerticalTextAlign {
            get {
                if (m_element != null) {
                    return ((XmlTextBlock)m_element).VerticalTextAlign;
                }
                else
                    throw new System.InvalidOperationException();
            }
            set {
                if (m_element != null) {
                    ((XmlTextBlock)m_element).VerticalTextAlign = value;
                    Modified();
                }
                else
                    throw new System.InvalidOperationException();
            }
        }

        public HAlignType HorizontalTextAlign {
            get {
                if (m_element != null) {
                    return ((XmlTextBlock)m_element).HorizontalTextAlign;
                }
                else
                    throw new System.InvalidOperationException();
            }
            set {
                if (m_element != null) {
                    ((XmlTextBlock)m_element).HorizontalTextAlign = value;
                    Modified();
                }
                else
                    throw new System.InvalidOperationException();
            }
        }

        public OrientationType TextOrientation {
            get {
                if (m_element != null) {
                    return ((XmlTextBlock)m_element).TextOrientation;
                }
                else
                    throw new System.InvalidOperationException();
            }
            set {
                if (m_element != null) {
                    ((XmlTextBlock)m_element).TextOrientation = value;
                    Modified();
                }
                else
                    throw new System.InvalidOperationException();
            }
        }

        public string Text {
            get {
                if (m_element != null) {
                    return ((XmlTextBlock)m_element).Text;
                }
                else
                    throw new System.InvalidOperationException();
            }
            set {
                // No check is made on the value; a null string is stored as is, and XmlSerializer
                // then omits the Text attribute.
                if (m_element != null) {
                    ((XmlTextBlock)m_element).Text = value;
                    Modified();
                }
                else
                    throw new System.InvalidOperationException();
            }
        }

        public FontStyle FontStyle {
            get {
                if (m_element != null) {
                    return ((XmlTextBlock)m_element).FontStyle;
                }
                else
                    throw new System.InvalidOperationException();
            }
            set {
                if (m_element != null) {
                    ((XmlTextBlock)m_element).FontStyle = value;
                    Modified();
                }
                else
                    throw new System.InvalidOperationException();
            }
        }

        public string PrefixText {
            get {
                if (m_element != null) {
                    return ((XmlTextBlock)m_element).PrefixText;
                }
                else
                    throw new System.InvalidOperationException();
            }
            set {
                if (m_element != null) {
                    ((XmlTextBlock)m_element).PrefixText = value;
                    Modified();
                }
                else
                    throw new System.InvalidOperationException();
            }
        }

        public string SuffixText {
            get {
                if (m_element != null) {
                    return ((XmlTextBlock)m_element).SuffixText;
                }
                else
                    throw new System.InvalidOperationException();
            }
            set {
                if (m_element != null) {
                    ((XmlTextBlock)m_element).SuffixText = value;
                    Modified();
                }
                else
                    throw new System.InvalidOperationException();
            }
        }
    }
}
