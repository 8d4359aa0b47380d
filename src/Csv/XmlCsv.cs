using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Csv
{
	/// <summary>
	/// InfomationエレメントのCSVエレメント
	/// </summary>
	public class XmlCsv
	{
		/// <summary>
		/// 参照名を取得設定
		/// </summary>
		[XmlAttribute]
		public string Name { get; set; }

		/// <summary>
		/// タイトルを取得設定
		/// </summary>
		[XmlAttribute]
		public string Title { get; set; }

		/// <summary>
		/// 参照ID
		/// </summary>
		[XmlAttribute]
		public string Source { get; set; }

		/// <summary>
		/// CSVの文字エンコード種類
		/// Starts at ANSI, since 0 is no EncodeType value and cannot be serialized.
		/// </summary>
		[XmlAttribute]
		public EncodeType Encode { get; set; } = EncodeType.ANSI;
	}
}
