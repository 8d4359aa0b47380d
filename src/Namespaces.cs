/*
 * Supplies one fixed XML namespace string for each package XML kind: document, PDF info, CSV info,
 * mails and form layout. PackageXmlSerializer.Serialize registers the matching string as the
 * default namespace when it writes each root type.
 */
namespace Galsavo.Packaging.Mmk
{
	/// <summary>
	/// 各種XMLリレーションのネームスペースを管理します。
	/// </summary>
	internal class Namespaces
	{
		/// <summary> documentXMLのネームスペース </summary>
		public static string Document
		{
			get { return "http://schemas.galsavo.co.jp/common/2011/04/document"; }
		}

		/// <summary> pdfinfoXMLのネームスペース </summary>
		public static string PdfInfo
		{
			get { return "http://schemas.galsavo.co.jp/common/2011/04/pdfinfo"; }
		}

        /// <summary> csvinfoXMLのネームスペース </summary>
        public static string CsvInfo
        {
            get { return "http://schemas.galsavo.co.jp/common/2015/12/csvinfo"; }
        }

        /// <summary> mailsXMLのネームスペース </summary>
        public static string Mails
        {
            get { return "http://schemas.galsavo.co.jp/common/2015/12/mails"; }
        }

        /// <summary> formLayoutXMLのネームスペース </summary>
        public static string FormLayout
        {
            get { return "http://schemas.galsavo.co.jp/common/2015/12/formlayout"; }
        }
    }
}
