/*
 * Maps package part kinds to the strings a package needs: the folder a part lives in, its relative
 * part URI, its relationship type name, its MIME content type and its file extension, plus a
 * reverse lookup from extension to content type. RelationshipType drives the folder, URI and
 * relationship name. ContentType drives the MIME type and extension. The two ContentType tables
 * line up, so passing GetContentTypeExtension's result to GetContentTypeStringFromExt returns what
 * GetContentTypeString returns for every listed ContentType, and for unlisted ones too ("" falls
 * through to octet-stream).
 */
using System;

namespace Galsavo.Packaging.Mmk
{
	/// <summary>
	/// パッケージ用のヘルパークラス。
	/// partUri、コンテンツタイプなど
	/// </summary>
	internal class PackageHelper
	{
		/// <summary>
		/// リレーションタイプからパートのディレクトリ文字列を取得
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static string GetPartDir(RelationshipType type)
		{
			string partDir = "";
			// Binary parts (PackThumbnail, Pdf, Pdfthumb, Csv) share "/resources/", and each XML
			// info kind gets its own folder. Document and any unlisted type sit at the root "/".
			switch (type)
			{
				case RelationshipType.Document:
					partDir = "/";
					break;
				case RelationshipType.PackThumbnail:
					partDir = "/resources/";
					break;
				case RelationshipType.PdfInfo:
					partDir = "/pdf/";
					break;
                case RelationshipType.CsvInfo:
                    partDir = "/csv/";
                    break;
                case RelationshipType.Pdf:
					partDir = "/resources/";
					break;
				case RelationshipType.Pdfthumb:
					partDir = "/resources/";
					break;
                case RelationshipType.Mails:
                    partDir = "/mails/";
                    break;
                case RelationshipType.FormLayout:
                    partDir = "/formlayout/";
                    break;
                case RelationshipType.Csv:
                    partDir = "/resources/";
                    break;
                default:
					partDir = "/";
					break;
			}

			return partDir;
		}

		/// <summary>
		/// リレーションタイプからパートURI文字列を取得
		/// </summary>
		/// <param name="type"></param>
		/// <param name="partName"></param>
		/// <returns></returns>
		public static Uri GetPartUri(RelationshipType type, string partName)
		{
			string uriString = "";
			// Uses the same folder as GetPartDir followed by partName unchanged. For example,
			// (PdfInfo, "info.pi") gives "/pdf/info.pi". A partName that starts with '/' produces
			// a double slash, and a null partName yields just the folder.
			switch (type)
			{
				case RelationshipType.Document:
					uriString = "/" + partName;
					break;
				case RelationshipType.PackThumbnail:
					uriString = "/resources/" + partName;
					break;
				case RelationshipType.PdfInfo:
					uriString = "/pdf/" + partName;
					break;
                case RelationshipType.CsvInfo:
                    uriString = "/csv/" + partName;
                    break;
                case RelationshipType.Pdf:
					uriString = "/resources/" + partName;
					break;
				case RelationshipType.Pdfthumb:
					uriString = "/resources/" + partName;
					break;
                case RelationshipType.Mails:
                    uriString = "/mails/" + partName;
                    break;
                case RelationshipType.FormLayout:
                    uriString = "/formlayout/" + partName;
                    break;
                case RelationshipType.Csv:
                    uriString = "/resources/" + partName;
                    break;
                default:
					uriString = "/" + partName;
					break;
			}

			// Every case starts with '/', so the result is a root-relative URI rather than an
			// absolute one.
			return new Uri(uriString, UriKind.Relative);
		}

		/// <summary>
		/// リレーションの種類からリレーションタイプ文字列を返す。
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static string GetRelationshipTypeString(RelationshipType type)
		{
			string result = "";
			// The "xml-" prefix marks XML parts and "bin-" marks binary ones. There is no default
			// branch, so an unlisted type returns the empty string.
			switch (type)
			{
				case RelationshipType.Document:
					result = "xml-document";
					break;
				case RelationshipType.PackThumbnail:
					result = "bin-packthumb";
					break;
				case RelationshipType.PdfInfo:
					result = "xml-pdfinfo";
					break;
                case RelationshipType.CsvInfo:
                    result = "xml-csvinfo";
                    break;
                case RelationshipType.Pdf:
					result = "bin-pdf";
					break;
				case RelationshipType.Pdfthumb:
					result = "bin-pdfthumb";
					break;
                case RelationshipType.Mails:
                    result = "xml-mails";
                    break;
                case RelationshipType.FormLayout:
                    result = "xml-formlayout";
                    break;
                case RelationshipType.Csv:
                    result = "bin-csv";
                    break;
            }

			return result;
		}

		/// <summary>
		/// コンテテイプの種類からコンテンツタイプ文字列を取得。
		/// </summary>
		/// <param name="contentType"></param>
		/// <returns></returns>
		public static string GetContentTypeString(ContentType contentType)
		{
			string result = null;
			// Unlisted values fall through to "application/octet-stream", so the null starting
			// value is never returned. Jpg and Jpeg map to different strings, "image/jpg" and
			// "image/jpeg".
			switch (contentType)
			{
				case ContentType.Document:
					result = @"application/galsavo.commonformats-package.document+xml";
					break;
				case ContentType.PdfInfo:
					result = @"application/galsavo.commonformats-package.pdfinfo+xml";
					break;
                case ContentType.CsvInfo:
                    result = @"application/galsavo.commonformats-package.csvinfo+xml";
                    break;
                case ContentType.Pdf:
					result = @"application/pdf";
					break;
				case ContentType.Bmp:
					result = @"image/bmp";
					break;
				case ContentType.Jpg:
					result = @"image/jpg";
					break;
				case ContentType.Jpeg:
					result = @"image/jpeg";
					break;
				case ContentType.Png:
					result = @"image/png";
					break;
				case ContentType.Gif:
					result = @"image/gif";
					break;
				case ContentType.Tiff:
					result = @"image/tiff";
					break;
                case ContentType.Mails:
                    result = @"application/galsavo.commonformats-package.mails+xml";
                    break;
                case ContentType.FormLayout:
                    result = @"application/galsavo.commonformats-package.formlayout+xml";
                    break;
                case ContentType.Csv:
                    result = @"application/csv";
                    break;
                default:
					result = @"application/octet-stream";
					break;
			}

			return result;
		}

		/// <summary>
		/// 拡張子からコンテンツタイプ文字列を取得。
		/// </summary>
		/// <param name="ext"></param>
		/// <returns></returns>
		public static string GetContentTypeStringFromExt(string ext)
		{
			// Null input returns null. Any unknown extension instead returns octet-stream.
			if (ext == null)
			{
				return null;
			}
			
			// Matching ignores case, so ".PNG" gives "image/png". The leading dot is required, so
			// "png" alone falls through to the default.
			string lowerExt = ext.ToLower();
			if (lowerExt.Equals(@".rd"))
			{
				return @"application/galsavo.commonformats-package.document+xml";
			}
			else if (lowerExt.Equals(@".pi"))
			{
				return @"application/galsavo.commonformats-package.pdfinfo+xml";
			}
            else if (lowerExt.Equals(@".ci"))
            {
                return @"application/galsavo.commonformats-package.csvinfo+xml";
            }
            else if (lowerExt.Equals(@".pdf"))
			{
				return @"application/pdf";
			}
			else if (lowerExt.Equals(@".bmp"))
			{
				return @"image/bmp";
			}
			else if (lowerExt.Equals(@".jpg"))
			{
				return @"image/jpg";
			}
			else if (lowerExt.Equals(@".jpeg"))
			{
				return @"image/jpeg";
			}
			else if (lowerExt.Equals(@".png"))
			{
				return @"image/png";
			}
			else if (lowerExt.Equals(@".gif"))
			{
				return @"image/gif";
			}
			else if (lowerExt.Equals(@".tiff"))
			{
				return @"image/tiff";
			}
            else if(lowerExt.Equals(@".rm"))
            {
                return @"application/galsavo.commonformats-package.mails+xml";
            }
            else if(lowerExt.Equals(@".fl"))
            {
                return @"application/galsavo.commonformats-package.formlayout+xml";
            }
            else if (lowerExt.Equals(@".csv"))
            {
                return @"application/csv";
            }

            return @"application/octet-stream";
		}

		/// <summary>
		/// コンテンツタイプごとの拡張子を取得
		/// </summary>
		/// <param name="contentType"></param>
		/// <returns></returns>
		public static string GetContentTypeExtension(ContentType contentType)
		{
			string ext = null;
			// Unlisted content types get the empty string, which GetContentTypeStringFromExt maps
			// to octet-stream.
			switch (contentType)
			{
				case ContentType.Document:
					ext = ".rd";
					break;
				case ContentType.PdfInfo:
					ext = ".pi";
					break;
                case ContentType.CsvInfo:
                    ext = ".ci";
                    break;
                case ContentType.Pdf:
					ext = ".pdf";
					break;
				case ContentType.Bmp:
					ext = ".bmp";
					break;
				case ContentType.Jpg:
					ext = ".jpg";
					break;
				case ContentType.Jpeg:
					ext = ".jpeg";
					break;
				case ContentType.Png:
					ext = ".png";
					break;
				case ContentType.Gif:
					ext = ".gif";
					break;
				case ContentType.Tiff:
					ext = ".tiff";
					break;
                case ContentType.Mails:
                    ext = ".rm";
                    break;
                case ContentType.FormLayout:
                    ext = ".fl";
                    break;
                case ContentType.Csv:
                    ext = ".csv";
                    break;
                default:
					ext = "";
					break;
			}

			return ext;
		}
	}
}
