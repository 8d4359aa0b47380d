/*
 * Wraps serialized address-block and brush XML objects so callers can read and change them through
 * interfaces. Each wrapper holds the package, the package part, the root XML object and the one
 * element it edits, and its accessors act on that shared element directly. A null element makes
 * Clone and IsParent throw InvalidOperationException rather than return a default.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Mmk.Graphics
{
    /// <summary>
    /// アドレスブロックに対する具体的な操作を受け持つ
    /// </summary>
    /// <typeparam name="TRoot"></typeparam>
    internal class ImpIAddressBlock<TRoot> : ImpITextBlock<TRoot>, IAddressBlock where TRoot : class, IXmlValidation
    {
        #region コンストラクタ

        /// <summary>
        /// アドレスブロックに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        /// <param name="rootElement"></param>
        /// <param name="element"></param>
        public ImpIAddressBlock(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlAddressBlock element)
            : base(packEntry, packagePart, rootElement, element)
        { }

        #endregion

        /// <summary>
        /// 図形の種類を取得する
        /// </summary>
        public override GraphicsType DrawingType
        {
            // Constant for this class, overriding the value inherited through ImpITextBlock.
            get { return GraphicsType.AddressBlock; }
        }

        /// <summary>
        /// このアドレスブロックの複製を作成する
        /// </summary>
        /// <returns></returns>
        public override ImpIDrawingBase<TRoot> Clone()
        {
            // The copy shares the package, part and root with this wrapper but wraps a clone of
            // the element, not the element itself.
            if (m_element != null)
                return new ImpIAddressBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlAddressBlock)m_element.Clone());

            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Brush情報に対する具体的な操作を受け持つ
    /// </summary>
    /// <typeparam name="TRoot"></typeparam>
    internal abstract class ImpIBrushBase<TRoot> : XmlElementInterfaceBase<XmlBrushBase, TRoot>, IBrushBase
    {
        /// <summary>
        /// Brushの種類を取得する
        /// </summary>
        public abstract BrushType BrushType { get; }

        /// <summary>
        /// このBrush情報の複製を作成する
        /// </summary>
        /// <returns></returns>
        public abstract ImpIBrushBase<TRoot> Clone();

        /// <summary>
        /// BrushBaseインスタンス格納用プロパティ
        /// </summary>
        public XmlBrushBase BrushBase
        {
            // Returns the wrapped element itself, not a copy, so changes made directly on it do
            // not go through Modified.
            get { return m_element; }
        }

        /// <summary>
        /// 親指定するかを設定/取得する
        /// </summary>
        public bool IsParent
        {
            get
            {
                // IsParent is marked XmlIgnore on XmlBrushBase, so the value read or set here
                // lives only in memory and is not written into the serialized XML.
                if (m_element != null)
                    return m_element.IsParent;
                else
                    throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.IsParent = value;
                    // Modified is reached only after the element is updated, so a missing element
                    // throws before anything is marked modified.
                    Modified();
                }
                else
                    throw new InvalidOperationException();
            }
        }

        #region コンストラクタ

        /// <summary>
        /// Brush情報に対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        /// <param name="rootElement"></param>
        /// <param name="element"></param>
        public ImpIBrushBase(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlBrushBase element)
            : base(packEntry, packagePart, rootElement, element)
        { }

        #endregion
    }
}
