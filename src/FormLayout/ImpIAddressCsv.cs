/*
 * Wraps one address CSV XML element for the IAddressCsv interface, reading its Id and handing out
 * a CSV reference built from the same package, package part and root element this wrapper was
 * created with. Beyond what the base class stores, the wrapper keeps no state of its own.
 */
using System.IO.Packaging;

using Galsavo.Packaging.Mmk.Csv;

namespace Galsavo.Packaging.Mmk.FormLayout
{
    /// <summary>
    /// アドレスCSV要素とCSV参照共通インターフェースの仲介を行います。
    /// </summary>
    internal class ImpIAddressCsv : XmlElementInterfaceBase<XmlAddressCsv, XmlFormLayout>, IAddressCsv
    {
        /// <summary>
        /// XML文書のルート要素のミラーインスタンスおよびXML要素のミラーインスタンスを指定してアドレスCSV要素インスタンスを初期化します。
        /// </summary>
        /// <param name="packEntry">アドレスCSV要素が属する管理対象パッケージのミラーインスタンス</param>
        /// <param name="packagePart">アドレスCSV要素が存在するパッケージパートのミラーインスタンス</param>
        /// <param name="formLayout">XML文書のルート要素のミラーインスタンス</param>
        /// <param name="addressCsv">XML要素のミラーインスタンス</param>
        public ImpIAddressCsv(GalsavoPackage packEntry, PackagePart packagePart, XmlFormLayout formLayout, XmlAddressCsv addressCsv)
            : base(packEntry, packagePart, formLayout, addressCsv)
        {
        }

        // Propertyメンバ
        /// <summary>
        /// アドレスCSV要素の識別子を取得します。
        /// </summary>
        public uint Identifier
        {
            get
            {
                return m_element.Id;
            }
        }

        // メソッド
        #region IAddressCsvメンバ
        /// <summary>
        /// CSV参照インスタンスを取得します。
        /// </summary>
        /// <returns>CSV参照インスタンス</returns>
        public ICsvRef GetCsvReference()
        {
            // A new ImpICsvRef is created on every call around the element's CsvRef child, so two
            // calls give two wrappers over the same XML object; with no element the call throws
            // InvalidOperationException instead.
            if (m_element != null)
            {
                return new ImpICsvRef<XmlFormLayout>(m_packEntry, m_packagePart, m_rootElement, m_element.CsvRef);
            }

            throw new System.InvalidOperationException();
        }
        #endregion
    }
}
