using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Mmk.Csv
{
	/// <summary>
	/// ICsvInfo インターフェースの実装用クラス
	/// </summary>
	internal class ImpICsvInfo : XmlPartsInterfaceBase<XmlCsvInfo>, ICsvInfo
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="packEntry"></param>
		/// <param name="packagePart"></param>
		internal ImpICsvInfo(GalsavoPackage packEntry, PackagePart packagePart)
			: base(packEntry, packagePart)
		{
		}

		/// <summary>
		/// 指定した参照名からインターフェースを取得
		/// </summary>
		/// <param name="refName">参照名</param>
		/// <returns></returns>
		public ICsv GetCsv(string refName)
		{
			ValidateInstanse();

			if (refName == null) { throw new ArgumentException("CSV参照名はnullや空文字以外を指定する必要があります。", "refName"); }

			// CsvInfo holds a single Csv element, so only that one is compared.
			if (m_xmlInstanse.Csv.Name.Equals(refName))
			{
				return new ImpICsv(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.Csv);
			}

			throw new ArgumentException("指定した参照名を持つCSVは存在しません。\nName : " + refName, "refName");
		}

		/// <summary>
		/// 最初のCSVインターフェースを取得
		/// </summary>
		/// <returns></returns>
		public ICsv GetFirstCsv()
		{
			ValidateInstanse();

			return new ImpICsv(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.Csv);
		}

		/// <summary>
		/// CSVを新規作成
		/// </summary>
		/// <param name="refName">参照名</param>
		/// <param name="csvPath">CSVデータ パス</param>
		/// <returns></returns>
		public ICsv CreateCsv(string refName, string csvPath)
		{
			ValidateInstanse();

			if (refName == null || (refName != null && refName.Length == 0)) { throw new ArgumentException("CSV参照名はnullや空文字以外を指定する必要があります。", "refName"); }

			XmlCsv csv = new XmlCsv();
			csv.Name = refName;

			ImpICsv ip = new ImpICsv(m_packEntry, m_packagePart, m_xmlInstanse, csv);
			// SetCsvData writes the relationship Id into csv.Source. csv is then held by CsvInfo,
			// so the XML sees it.
			ip.SetCsvData(csvPath);
			// The old CSV's part and relationship are removed while its element still names them.
			if (this.m_xmlInstanse.Csv != null) { new ImpICsv(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.Csv).DeleteAllBinData(); }
			// This replaces the single Csv element held by CsvInfo.
			this.m_xmlInstanse.Csv = csv;
			Modified();
			return ip;
		}

		/// <summary>
		/// CSVの削除
		/// </summary>
		/// <param name="refName"></param>
		public void DeleteCsv(string refName)
		{
			ValidateInstanse();

			if (refName == null || (refName != null && refName.Length == 0)) { throw new ArgumentException("CSV参照名はnullや空文字以外を指定する必要があります。", "refName"); }

			if (m_xmlInstanse.Csv.Name.Equals(refName))
			{
				// Only the part and relationship are removed; the Csv element and its Name stay in
				// CsvInfo.
				new ImpICsv(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.Csv).DeleteAllBinData();
				Modified();
				return;
			}

			throw new ArgumentException("指定した参照名を持つCSVは存在しません。\nName : " + refName, "refName");
		}
	}
}
