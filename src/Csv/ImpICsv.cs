/*
 * Wraps one CSV element of a CSV info document and moves its data between a file on disk and a
 * package part. The element's Source holds the Id of a relationship from the info part. GetCsvData
 * and DeleteCsv scan the CSV-type relationships for that Id, then read or delete the part it
 * targets. SetCsvData writes a new part, links it with a new relationship and stores the new Id in
 * Source. Setters and deletions call Modified after changing the element or the package.
 */
using System;
using System.IO;
using System.IO.Packaging;

namespace Galsavo.Packaging.Mmk.Csv
{
	/// <summary>
	/// ICsv 実装用クラス
	/// </summary>
	internal class ImpICsv : XmlElementInterfaceBase<XmlCsv, XmlCsvInfo>, ICsv
	{
		/// <summary>
		/// Directory prefix for new CSV part URIs; SetCsvData appends a new GUID and the input
		/// file's extension.
		/// </summary>
		private string m_csvDir = PackageHelper.GetPartDir(RelationshipType.Csv);

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="packEntry">GalsavoPackageの親</param>
		/// <param name="packagePart">パッケージパート</param>
		/// <param name="csvInfo">ドキュメント実体</param>
		/// <param name="csv">CSVエレメント実体</param>
		public ImpICsv(GalsavoPackage packEntry, PackagePart packagePart, XmlCsvInfo csvInfo, XmlCsv csv)
			: base(packEntry, packagePart, csvInfo, csv)
		{
		}

		/// <summary>
		/// CSVデータを取得
		/// </summary>
		/// <param name="outputPath">出力先パス</param>
		public void GetCsvData(string outputPath)
		{
			// With no part or element, nothing happens and no output file is created.
			if (m_packagePart != null && m_element != null)
			{
				PackageRelationshipCollection packRelCollection = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Csv));
				PackageRelationship packRel = null;

				// A null Source, or one that matches no relationship Id, leaves packRel null, so
				// nothing is written.
				if (m_element.Source != null)
				{
					foreach (PackageRelationship r in packRelCollection)
					{
						if (r.Id.Equals(m_element.Source))
						{
							packRel = r;
							break;
						}
					}

					if (packRel != null && m_packagePart.Package.PartExists(packRel.TargetUri))
					{
						PackagePart csvPart = m_packagePart.Package.GetPart(packRel.TargetUri);
						// FileMode.Create truncates any existing file at outputPath before the
						// copy.
						using (FileStream outputStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
						{
							using (Stream inputStream = csvPart.GetStream(FileMode.Open, FileAccess.Read))
							{
								inputStream.CopyTo(outputStream);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// CSVデータを設定
		/// </summary>
		/// <param name="inputPath">入力元データパス</param>
		public void SetCsvData(string inputPath)
		{
			if (m_packagePart != null && m_element != null)
			{
				// The input is opened first, so a missing file keeps the old CSV; the previous CSV
				// part and its relationship are then removed, so this element keeps one CSV.
				FileStream inputStream = new FileStream(inputPath, FileMode.Open, FileAccess.Read);
				DeleteCsv();

				string fileExtension = System.IO.Path.GetExtension(inputPath);
				// Example: an input of list.csv gives the CSV directory, a new GUID, then ".csv";
				// the fresh GUID gives each new part its own URI.
				Uri csvUri = new Uri(m_csvDir + Guid.NewGuid().ToString() + fileExtension, UriKind.Relative);
				PackagePart csvPart = m_packagePart.Package.CreatePart(csvUri, PackageHelper.GetContentTypeString(ContentType.Csv));

				using (inputStream)
				{
					using (Stream outputStream = csvPart.GetStream(FileMode.Create, FileAccess.Write))
					{
						inputStream.CopyTo(outputStream);
					}
				}

				// The relationship is created only after the data is written, and its Id goes into
				// Source so GetCsvData and DeleteCsv can find this part.
				PackageRelationship csvRelationship = m_packagePart.CreateRelationship(csvUri, TargetMode.Internal, PackageHelper.GetRelationshipTypeString(RelationshipType.Csv));
				m_element.Source = csvRelationship.Id;
				Modified();
			}
		}

		/// <summary>
		/// ファイル名を取得
		/// </summary>
		public string Name
		{
			get
			{
				if (m_element != null)
				{
					return m_element.Name;
				}
				return null;
			}
		}

		/// <summary>
		/// タイトルを取得設定
		/// </summary>
		public string Title
		{
			get
			{
				if (m_element != null)
				{
					return m_element.Title;
				}
				return null;
			}
			set
			{
				if (m_element != null)
				{
					m_element.Title = value;
					Modified();
				}
			}
		}

		/// <summary>
		/// CSV文字エンコードを取得設定
		/// </summary>
		public EncodeType Encode
		{
			get
			{
				if (m_element != null)
				{
					return m_element.Encode;
				}
				// Unlike Name and Title, which return null when there is no element, reading the
				// encoding throws.
				throw new InvalidOperationException();
			}
			set
			{
				if (m_element != null)
				{
					m_element.Encode = value;
					Modified();
				}
			}
		}

		/// <summary>
		/// データを削除
		/// </summary>
		public void DeleteAllBinData()
		{
			DeleteCsv();
		}

		/// <summary>
		/// CSVを削除
		/// </summary>
		private void DeleteCsv()
		{
			PackageRelationshipCollection packRelCollection = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Csv));
			PackageRelationship packRel = null;

			if (m_element.Source != null)
			{
				foreach (PackageRelationship r in packRelCollection)
				{
					if (r.Id.Equals(m_element.Source))
					{
						packRel = r;
						break;
					}
				}

				// The target part is deleted only if it still exists, but the relationship is
				// deleted either way.
				if (packRel != null)
				{
					if (m_packagePart.Package.PartExists(packRel.TargetUri))
					{
						m_packagePart.Package.DeletePart(packRel.TargetUri);
					}
					m_packagePart.DeleteRelationship(packRel.Id);
					Modified();
				}
			}
		}
	}
}
