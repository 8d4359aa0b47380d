using System.IO.Packaging;

namespace Galsavo.Packaging.Mmk.Csv
{
	/// <summary>
	/// ICsv参照用クラス
	/// </summary>
	/// <typeparam name="TRoot">ルート</typeparam>
	internal class ImpICsvRef<TRoot> : XmlElementInterfaceBase<XmlCsvRef, TRoot>, ICsvRef
	{
		public XmlCsvRef CsvRef
		{
			get { return this.m_element; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="packEntry">GalsavoPackageの親</param>
		/// <param name="packagePart">パッケージパート</param>
		/// <param name="root">ドキュメント実体</param>
		/// <param name="csv">CSV参照エレメント実体</param>
		public ImpICsvRef(GalsavoPackage packEntry, PackagePart packagePart, TRoot root, XmlCsvRef csv)
			: base(packEntry, packagePart, root, csv)
		{
		}

		/// <summary>
		/// 参照先CSVを取得設定
		/// </summary>
		public ICsv Ref
		{
			get
			{
				if (m_element != null)
				{
					ICsvInfo csvInfo = m_packEntry.GetDocument().GetCsvInfo();
					if (csvInfo != null)
					{
						// CsvInfo holds one CSV, so the first one is returned.
						return csvInfo.GetFirstCsv();
					}
				}
				return null;
			}
			set
			{
				if (m_element != null)
				{
					// Only the name is stored, and null clears it; ICsvInfo.GetCsv resolves a name
					// and throws if none matches.
					m_element.Ref = value != null ? value.Name : null;
					Modified();
				}
			}
		}
	}
}
