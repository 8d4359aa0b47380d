/*
 * Serves as the shared base for drawing elements, mapping the IDrawingBase properties onto an
 * XmlDrawingBase mirror for any root document type TRoot. Each IDrawingBase property checks that
 * the mirror exists, throws InvalidOperationException when it does not, and calls Modified() after
 * a successful write. Brushes do not simply forward: GetBrush wraps a stored XML brush on read,
 * and TakeBrush uses IsParent flags so a brush wrapper already claimed by an element cannot be
 * assigned again. Subclasses supply DrawingType and Clone.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Mmk.Graphics
{
    internal abstract class ImpIDrawingBase <TRoot> : XmlElementInterfaceBase<XmlDrawingBase, TRoot>, IDrawingBase where TRoot: class, IXmlValidation
    {
        /// <summary>
        /// Each concrete drawing class reports its own kind through this property.
        /// </summary>
        public abstract GraphicsType DrawingType
        {
            get;
        }

        /// <summary>
        /// 作画要素インスタンスを複製します。
        /// </summary>
        /// <returns>作画要素インスタンスの複製</returns>
        public abstract ImpIDrawingBase<TRoot> Clone();

        /// <summary>
        /// XML要素のミラーインスタンスを取得します。
        /// </summary>
        public XmlDrawingBase XmlDrawingBase
        {
            get
            {
                // Returns the mirror as is, without the null check the interface properties use,
                // so it can yield null.
                return m_element;
            }
        }

        /// <summary>
        /// XML文書のルート要素のミラーインスタンスおよびXML要素のミラーインスタンスを指定して作画要素インスタンスを初期化します。
        /// </summary>
        /// <param name="packEntry">作画要素が属する管理対象パッケージのミラーインスタンス</param>
        /// <param name="packagePart">作画要素が存在するパッケージパートのミラーインスタンス</param>
        /// <param name="rootElement">XML文書のルート要素のミラーインスタンス</param>
        /// <param name="element">XML要素のミラーインスタンス</param>
        public ImpIDrawingBase(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlDrawingBase element)
            : base(packEntry, packagePart, rootElement, element)
        {
        }

        #region IDrawingBaseメンバ
        /// <summary>
        /// 作画要素の識別子を取得します。
        /// </summary>
        public uint Identifier
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Id;
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素の描画先アドレス列を取得または設定します。
        /// 0は片面、1は表面、2は裏面を表します。
        /// </summary>
        public int AddressColumn
        {
            // The value is stored without checking it against the three values listed in the
            // summary.
            get
            {
                if (m_element != null)
                {
                    return m_element.AddressColumn;
                }

                throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.AddressColumn = value;
                    Modified();
                    return;
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素の描画先の編集エリアまたはセットアップエリアを取得または設定します。
        /// </summary>
        public RegionType TargetRegion
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.TargetRegion;
                }

                throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.TargetRegion = value;
                    Modified();
                    return;
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素の描画の変形行列を取得または設定します。
        /// </summary>
        public Matrix RenderTransform
        {
            get
            {
                if (m_element != null)
                {
                    // The matrix is kept in the XML as text: the getter parses it with
                    // Matrix.FromString on each read and the setter stores value.ToString(), so a
                    // change to the returned Matrix does not reach the XML until it is assigned
                    // back.
                    return Matrix.FromString(m_element.RenderTransform);
                }

                throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.RenderTransform = value.ToString();
                    Modified();
                    return;
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素が使用する線の太さを通常の線の太さを1.0とした浮動小数点数で取得または設定します。
        /// </summary>
        public double Stroke
        {
            get
            {
                if (m_element != null)
                {
                    // No range check is made, so zero or negative widths are stored and returned
                    // as given.
                    return m_element.Stroke;
                }

                throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.Stroke = value;
                    Modified();
                    return;
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素が使用する線のブラシを取得または設定します。
        /// </summary>
        public IBrushBase StrokeColor
        {
            get
            {
                if (m_element != null)
                {
                    // Returns null when the stored brush is not an XmlSolidBrush, including when
                    // no brush is stored, because GetBrush recognises only that type.
                    return GetBrush(m_element.StrokeColor);
                }

                throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    // TakeBrush returns null when value is null, and then the current brush stays
                    // and Modified() is not called; a brush already claimed makes TakeBrush throw
                    // before anything changes.
                    XmlBrushBase brush = TakeBrush(value, m_element.StrokeColor);
                    if (brush != null)
                    {
                        m_element.StrokeColor = brush;
                        Modified();
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 要素の線の種類を取得または設定します。
        /// </summary>
        public LineDashType LineDash
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.LineDash;
                }

                throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.LineDash = value;
                    Modified();
                    return;
                }

                throw new InvalidOperationException();
            }
        }
        #endregion

        /// <summary>
        /// 指定されたXMLブラシのミラーインスタンスを生成してブラシインスタンスを取得します。
        /// </summary>
        /// <param name="brush">XMLブラシのミラーインスタンス</param>
        protected ImpIBrushBase<TRoot> GetBrush(XmlBrushBase brush)
        {
            ImpIBrushBase<TRoot> impBrush = null;
            // Only solid brushes are recognised; any other XmlBrushBase subtype, or null, yields
            // null. Each call makes a new wrapper over the same XML brush.
            if (brush is XmlSolidBrush)
            {
                impBrush = new ImpISolidBrush<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlSolidBrush)brush);
            }

            return impBrush;
        }

        /// <summary>
        /// 要素が使用するブラシを指定されたブラシに替え、要素に格納するXMLブラシを取得します。
        /// </summary>
        /// <param name="value">新しいブラシ。nullのときは何も替えません。</param>
        /// <param name="current">要素が現在使用しているXMLブラシ</param>
        /// <returns>要素に格納するXMLブラシ。valueがnullのときはnull。</returns>
        protected XmlBrushBase TakeBrush(IBrushBase value, XmlBrushBase current)
        {
            // value must be an ImpIBrushBase<TRoot>, otherwise the cast throws
            // InvalidCastException; an unclaimed brush is taken here, a claimed one falls to the
            // throw below.
            if (value != null && !((ImpIBrushBase<TRoot>)value).IsParent)
            {
                // 使用していたブラシがある場合には解放する。
                if (current != null)
                {
                    // Clearing the flag on the XML brush being replaced releases it from this
                    // element before the new brush takes its place.
                    current.IsParent = false;
                }

                // 親要素の使用を明示する。
                ((ImpIBrushBase<TRoot>)value).IsParent = true;
                // The element stores the XML brush behind the wrapper, not the wrapper itself, so
                // later reads through GetBrush return a new wrapper.
                return ((ImpIBrushBase<TRoot>)value).BrushBase;
            }
            else if(value != null)
            {
                // Example: assigning one brush to element A and then to element B throws here for
                // B, because A's assignment set IsParent to true; assigning it to A a second time
                // throws as well, while assigning null never does.
                throw new ArgumentException("指定されたBrushはすでに他の要素で使用されています。", "value");
            }

            return null;
        }
    }
}
