/*
 * A singleton that serializes and deserializes the package's five XML root types (document, PDF
 * info, CSV info, mails, form layout) using one prebuilt XmlSerializer per type. GetInstanse
 * returns the instance created by the static field initializer; its constructor builds every
 * serializer and the shared XmlWriterSettings. Deserialize and Serialize pick a serializer by
 * comparing the root type with the five known types. Serialize also registers that type's string
 * from Namespaces as the unprefixed default namespace. Once the argument checks pass, any failure
 * inside either method is rethrown as a plain Exception that wraps the cause.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace Galsavo.Packaging.Mmk
{
	/// <summary>
	/// MMKパッケージライブラリで扱う
	/// 各XMLのシリアライズ／デシリアライズ処理を管理するシングルトンクラスです。
	/// </summary>
	internal class PackageXmlSerializer
	{
		/// <summary>
		/// Each serializer is built once and reused on every call, since creating an XmlSerializer
		/// for a type is costly.
		/// </summary>
		private XmlSerializer _DocumentSerializer;
		private XmlSerializer _PdfInfoSerializer;
        private XmlSerializer _CsvInfoSerializer;
        private XmlSerializer _MailsSerializer;
        private XmlSerializer _FormLayoutSerializer;
        private XmlWriterSettings _writerSettings;

		/// <summary>
		/// シングルトンのインスタンスを取得します。
		/// </summary>
		/// <returns></returns>
		public static PackageXmlSerializer GetInstanse()
		{
			return PackageXmlSerializer._singleton;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private PackageXmlSerializer()
		{
			// シリアライザの初期化
			try
			{
				this._DocumentSerializer = new XmlSerializer(typeof(Document.XmlDocument));
				this._PdfInfoSerializer = new XmlSerializer(typeof(Pdf.XmlPdfInfo));
                this._CsvInfoSerializer = new XmlSerializer(typeof(Csv.XmlCsvInfo));
                this._MailsSerializer = new XmlSerializer(typeof(Mails.XmlMails));
                this._FormLayoutSerializer = new XmlSerializer(typeof(FormLayout.XmlFormLayout));
            }
            catch (Exception e)
			{
				// The constructor runs from the static initializer. So if any serializer cannot be
				// built, the first use of the class throws a TypeInitializationException that
				// wraps this exception.
				throw new Exception("XMLシリアライザーの初期化に失敗。", e);
			}

			// XMLライターの設定を初期化
			this._writerSettings = new XmlWriterSettings();
			this._writerSettings.CheckCharacters = true;
			// CloseOutput false leaves the caller's stream open after the XmlWriter is disposed,
			// so the caller can still seek in it or read it back.
			this._writerSettings.CloseOutput = false;
			this._writerSettings.ConformanceLevel = ConformanceLevel.Document;
			this._writerSettings.Encoding = Encoding.UTF8;
			this._writerSettings.Indent = true;
			this._writerSettings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
			this._writerSettings.NewLineHandling = NewLineHandling.None;
			// With Indent set, NewLineOnAttributes puts each attribute on its own line. The output
			// is UTF-8 and includes an XML declaration.
			this._writerSettings.NewLineOnAttributes = true;
			this._writerSettings.OmitXmlDeclaration = false;
		}

		/// <summary>
		/// xmlStreamからルートノードに対応したXMLデータを読み込みます。
		/// </summary>
		/// <typeparam name="RootType"></typeparam>
		/// <param name="xmlStream"></param>
		/// <returns></returns>
		public void Deserialize<RootType>(Stream xmlStream, out RootType deserializeObj) where RootType : class, IXmlRoot, new()
		{
			// 引数チェック
			if (xmlStream == null)
			{
				throw new ArgumentNullException("xmlStream");
			}

			if (xmlStream.CanRead == false)
			{
				throw new ArgumentException("xmlStream");
			}

			// 出力対象のデシリアライザの初期化
			XmlSerializer serializer = null;
			Type type = typeof(RootType);

			// XmlDocumentのロード
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			// Keeping whitespace lets text content pass through unchanged. A null XmlResolver
			// means external resources such as DTDs are not resolved while loading.
			xmlDoc.PreserveWhitespace = true;
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.Load(xmlStream);

				// The reader starts at DocumentElement, so the serializer sees the root element
				// directly.
				XmlNodeReader reader = new XmlNodeReader(xmlDoc.DocumentElement);

				// ルートノードの型を特定してデシリアライザ、デシリアライズ対象を初期化する
				if (type.Equals(typeof(Document.XmlDocument)))
				{
					serializer = this._DocumentSerializer;
				}
				else if (type.Equals(typeof(Pdf.XmlPdfInfo)))
				{
					serializer = this._PdfInfoSerializer;
				}
	            else if (type.Equals(typeof(Csv.XmlCsvInfo)))
	            {
	                serializer = this._CsvInfoSerializer;
	            }
	            else if (type.Equals(typeof(Mails.XmlMails)))
	            {
	                serializer = this._MailsSerializer;
	            }
	            else if (type.Equals(typeof(FormLayout.XmlFormLayout)))
	            {
	                serializer = this._FormLayoutSerializer;
	            }

	            // デシリアライズ
	            deserializeObj = serializer.Deserialize(reader) as RootType;
			}
			catch (Exception e)
			{
				throw new Exception("デシリアライズ失敗！", e);
			}
		}

		/// <summary>
		/// serializeObjをXMLファイルに書き出す。
		/// </summary>
		/// <typeparam name="RootType"></typeparam>
		/// <param name="xmlStream"></param>
		/// <param name="serializeObj"></param>
		public void Serialize<RootType>(Stream xmlStream, ref RootType serializeObj) where RootType : class, IXmlRoot, new()
		{
			// 引数チェック
			if( serializeObj == null)
            {
				throw new ArgumentNullException("serializeObj");
			}

			// 出力対象のシリアライザ、ネームスペースを初期化
			XmlSerializer serializer = null;
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// Matching uses the object's exact runtime type. An instance of any other type,
			// including a derived one, finds no serializer and fails inside the try below.
			Type type = serializeObj.GetType();
			if (type.Equals(typeof(Document.XmlDocument)))
			{
                // ドキュメント
				serializer = this._DocumentSerializer;
				// The empty prefix makes this the default namespace, so elements are written
				// without a prefix.
				ns.Add("", Namespaces.Document);
			}
			else if (type.Equals(typeof(Pdf.XmlPdfInfo)))
			{
                // PDFインフォ
				serializer = this._PdfInfoSerializer;
				ns.Add("", Namespaces.PdfInfo);
			}
            else if (type.Equals(typeof(Csv.XmlCsvInfo)))
            {
                // CSVインフォ
                serializer = this._CsvInfoSerializer;
                ns.Add("", Namespaces.CsvInfo);
            }
            else if (type.Equals(typeof(Mails.XmlMails)))
            {
                // メール一覧
                serializer = this._MailsSerializer;
                ns.Add("", Namespaces.Mails);
            }
            else if (type.Equals(typeof(FormLayout.XmlFormLayout)))
            {
                // フォーム配置
                serializer = this._FormLayoutSerializer;
                ns.Add("", Namespaces.FormLayout);
            }

            // XMLライターの生成
            try
			{
				// Disposing the writer at the end of the using block flushes the XML into
				// xmlStream.
				using (XmlWriter xTw = XmlWriter.Create(xmlStream, this._writerSettings))
				{
					serializer.Serialize(xTw, serializeObj, ns);
				}// using xTw
			}
			catch (Exception e)
			{
    // The message joins the type name and the inner message, and the inner exception stays
    // attached.
    throw new Exception(type.ToString() + "のシリアライズ失敗！\n" + e.Message, e);
			}
		}

		/// <summary>
		/// Static field initializers run before the class is first used, so GetInstanse never
		/// returns null.
		/// </summary>
		private static PackageXmlSerializer _singleton = new PackageXmlSerializer();
		
	}
}
