/*
 * Holds the XML-serialized address CSV element, whose single CsvRef child is written as a CsvRef
 * element and is replaced by CsvRef.Clone() when the object is cloned through CloneableBase.
 */
using System.Xml.Serialization;

using Galsavo.Packaging.Mmk.Csv;

namespace Galsavo.Packaging.Mmk.FormLayout
{
    /// <summary>
    /// アドレスCSV要素のXML構造を格納します。
    /// </summary>
    public class XmlAddressCsv: CloneableBase
    {
        /// <summary>
        /// CSV参照要素のXML構造の取得または設定
        /// </summary>
        [XmlElement("CsvRef")]
        public XmlCsvRef CsvRef
        {
            get;
            set;
        }

        /// <summary>
        /// XML要素の新しいインスタンスを初期化します。
        /// </summary>
        public XmlAddressCsv()
        {
            // The child is created here so a freshly constructed element, including one made by
            // the XML serializer before reading, already has a CsvRef; OnClone calls
            // CsvRef.Clone() and needs it to be non-null.
            CsvRef = new XmlCsvRef();
        }

        /// <summary>
        /// 現在のオブジェクトを複製した新しいオブジェクトを生成します
        /// </summary>
        /// <param name="obj">REvise-M XMLパッケージの新しいオブジェクト</param>
        /// <returns>複製された新しいオブジェクト</returns>
        protected override object OnClone(object obj)
        {
            (obj as XmlAddressCsv).CsvRef = (XmlCsvRef)CsvRef.Clone();

            return obj as XmlAddressCsv;
        }
    }
}
