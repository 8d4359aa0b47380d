/*
 * Exposes one image element of a form layout through the IImage interface by forwarding each
 * property to the wrapped XmlImage mirror. Apart from Identifier, each getter and setter first
 * checks that the mirror exists and throws InvalidOperationException when it is null. Setters
 * write the value and then call Modified(), so reads never reach that call. GetReference builds a
 * PDF reference wrapper that shares the package, package part and root element passed to the
 * constructor.
 */
using System.IO.Packaging;

namespace Galsavo.Packaging.Mmk.FormLayout
{
    internal class ImpIImage : XmlElementInterfaceBase<XmlImage, XmlFormLayout>, IImage
    {
        /// <summary>
        /// XML文書のルート要素のミラーインスタンスおよびXML要素のミラーインスタンスを指定してイメージ要素インスタンスを初期化します。
        /// </summary>
        /// <param name="packEntry">イメージ要素が属する管理対象パッケージのミラーインスタンス</param>
        /// <param name="packagePart">イメージ要素が存在するパッケージパートのミラーインスタンス</param>
        /// <param name="formLayout">XML文書のルート要素のミラーインスタンス</param>
        /// <param name="image">XML要素のミラーインスタンス</param>
        public ImpIImage(GalsavoPackage packEntry, PackagePart packagePart, XmlFormLayout formLayout, XmlImage image)
            : base(packEntry, packagePart, formLayout, image)
        {
        }

        #region IImageメンバ
        /// <summary>
        /// イメージ要素の識別子を取得します。
        /// </summary>
        public uint Identifier
        {
            get
            {
                return m_element.Id;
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

                throw new System.InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.TargetRegion = value;
                    // Modified() is reached only after the mirror was found and the value written;
                    // the throw path below skips it.
                    Modified();
                    return;
                }

                // Reached only when there is no mirror element, and the assigned value is
                // discarded.
                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// 画像内の切り抜き領域を取得または設定します。
        /// </summary>
        public Rect CutRect
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.CutRect;
                }

                throw new System.InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    // The rectangle is stored as given, with no check of its size or position
                    // against the image.
                    m_element.CutRect = value;
                    Modified();
                    return;
                }

                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素の貼り付け方法を取得または設定します。
        /// </summary>
        public PastingType PastingType
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.PastingType;
                }

                throw new System.InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    // The pasting type is stored on its own; Offset and PasteRect are not adjusted
                    // when it changes.
                    m_element.PastingType = value;
                    Modified();
                    return;
                }

                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素の貼り付け原点からのオフセットを取得または設定します。
        /// </summary>
        public Point Offset
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Offset;
                }

                throw new System.InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    // Offset and PastingType are separate fields, and this setter does not look at
                    // PastingType when storing the offset.
                    m_element.Offset = value;
                    Modified();
                    return;
                }

                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// 要素の貼り付け先となる矩形領域を取得または設定します。
        /// 矩形領域が原点のとき、要素の貼り付け先領域の左上の頂点は貼り付け原点に一致します。
        /// </summary>
        public Rect PasteRect
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.PasteRect;
                }

                throw new System.InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    // The value is stored without comparing it to the old one, so assigning an
                    // equal rectangle still calls Modified().
                    m_element.PasteRect = value;
                    Modified();
                    return;
                }

                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// 画像参照インスタンスを取得します。
        /// </summary>
        /// <returns>画像参照インスタンス</returns>
        public Pdf.IReference GetReference()
        {
            // On the branch where the element exists, returnValue is assigned either by the try or
            // by the catch before it is returned.
            Pdf.IReference returnValue;
            if (m_element != null)
            {
                try
                {
                    // If building the wrapper around the element's Reference throws, the catch
                    // drops that exception and falls back to a wrapper over null, so callers get
                    // an object instead of the exception.
                    returnValue = new Pdf.ImpIReference<XmlFormLayout>(m_packEntry, m_packagePart, m_rootElement, m_element.Reference);
                }
                catch
                {
                    returnValue = new Pdf.ImpIReference<XmlFormLayout>(m_packEntry, m_packagePart, m_rootElement, null);
                }
            }
            else
            {
                // Unlike the properties, a missing element does not throw here; the same
                // null-reference wrapper as the catch path is returned.
                return new Pdf.ImpIReference<XmlFormLayout>(m_packEntry, m_packagePart, m_rootElement, null);
            }

            return returnValue;
        }
        #endregion
    }
}
