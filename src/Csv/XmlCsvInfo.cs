/*
 * Root element of the CSV info XML, serialized under its namespace and holding one Csv child
 * element.
 */
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Csv
{
	/// <summary>
	/// CsvInfo Xml Rootクラス
	/// </summary>
	[XmlRoot(Namespace = "http://schemas.galsavo.co.jp/common/2015/12/csvinfo", ElementName = "CsvInfo")]
	public class XmlCsvInfo : IXmlRoot
	{
		[XmlElement("Csv")]
		public XmlCsv Csv { get; set; }
	}
}
