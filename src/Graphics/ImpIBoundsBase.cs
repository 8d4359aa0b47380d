using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Mmk.Graphics
{
    /// <summary>
    /// Base for drawing elements that wrap an XmlBoundsBase: the bounds rectangle and the fill
    /// brush. Every member throws InvalidOperationException when the wrapped element is null.
    /// </summary>
    internal abstract class ImpIBoundsBase<TRoot> : ImpIDrawingBase<TRoot>, IBoundsBase where TRoot : class, IXmlValidation
    {
        /// <summary>
        /// XML文書のルート要素のミラーインスタンスおよびXML要素のミラーインスタンスを指定して作画要素インスタンスを初期化します。
        /// </summary>
        /// <param name="packEntry">作画要素が属する管理対象パッケージのミラーインスタンス</param>
        /// <param name="packagePart">作画要素が存在するパッケージパートのミラーインスタンス</param>
        /// <param name="rootElement">XML文書のルート要素のミラーインスタンス</param>
        /// <param name="element">XML要素のミラーインスタンス</param>
        public ImpIBoundsBase(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlBoundsBase element)
            : base(packEntry, packagePart, rootElement, element)
        {
        }

        #region IBoundsBaseメンバ
        /// <summary>
        /// 要素の外接矩形を取得または設定します。
        /// </summary>
        public Rect BoundsRect
        {
            get
            {
                if (m_element != null)
                {
                    // Kept as text in the XML, as RenderTransform is.
                    return Rect.FromString(((XmlBoundsBase)m_element).BoundsRect);
                }

                throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    ((XmlBoundsBase)m_element).BoundsRect = value.ToString();
                    Modified();
                    return;
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素の塗りつぶしのブラシを取得または設定します。
        /// </summary>
        public IBrushBase Fill
        {
            get
            {
                if (m_element != null)
                {
                    return GetBrush(((XmlBoundsBase)m_element).Fill);
                }

                throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    // The same one-owner rule as StrokeColor.
                    XmlBrushBase brush = TakeBrush(value, ((XmlBoundsBase)m_element).Fill);
                    if (brush != null)
                    {
                        ((XmlBoundsBase)m_element).Fill = brush;
                        Modified();
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
        #endregion
    }
}
