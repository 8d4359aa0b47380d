using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk.Csv
{
	/// <summary>
	/// CSV参照エレメント
	/// </summary>
	public class XmlCsvRef : CloneableBase
	{
		#region プロパティ

		/// <summary>
		/// 参照名を取得設定
		/// </summary>
		[XmlAttribute("Ref")]
		public string Ref { get; set; }

		#endregion

		#region オーバーロード

		/// <summary>
		/// クローン処理
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		protected override object OnClone(object obj)
		{
			(obj as XmlCsvRef).Ref = this.Ref;
			// Ref is the only state copied; obj must be an XmlCsvRef, or the assignment above
			// throws.
			return obj as XmlCsvRef;
		}

		#endregion
	}
}
