/*
 * Describes a font (family, size, color and bold, italic and underline flags) as a COM-visible
 * struct that XmlSerializer writes as attributes. Color cannot be written as an attribute. So
 * FontColor is hidden from XML and stored through the string property _FontColor, which converts
 * it to and from Color's text form.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk
{
	/// <summary>
	/// フォントのスタイルを表現します。
	/// </summary>
	[Guid("4D1C1642-3786-41BB-9392-6DC82E842515"), ComVisible(true)]
	public struct FontStyle
	{
		/// <summary>
		/// フォントファミリー名を取得または設定します。
		/// </summary>
		[MarshalAs(UnmanagedType.LPWStr)]
		[XmlAttribute]
		public string FontFamily;

		/// <summary>
		/// フォントサイズを取得または設定します。
		/// </summary>
		[XmlAttribute]
		public Double FontSize;

		/// <summary>
		/// フォントの色を取得または設定します。
		/// </summary>
		[XmlIgnore]
		public Color FontColor;

		/// <summary>
		/// 太字を指定または判定します。
		/// </summary>
		[MarshalAs(UnmanagedType.VariantBool)]
		[XmlAttribute]
		public bool IsBold;

		/// <summary>
		/// 斜めを指定または判定します。
		/// </summary>
		[MarshalAs(UnmanagedType.VariantBool)]
		[XmlAttribute]
		public bool IsItalic;

		/// <summary>
		/// 下線を指定または判定します。
		/// </summary>
		[MarshalAs(UnmanagedType.VariantBool)]
		[XmlAttribute]
		public bool IsUnderLine;

		#region XMLシリアライザ用アクセッサ

		/// <summary>
		/// This property is written under the attribute name "FontColor", for example
		/// "#FF000000,False". Its setter parses through Color.ConvertFromString, so a malformed
		/// attribute throws during deserialization. It is hidden from COM, where FontColor itself
		/// is exposed.
		/// </summary>
		[XmlAttribute("FontColor"), ComVisible(false)]
		public string _FontColor
		{
			get { return Color.ConvertToString(this.FontColor); }
			set { this.FontColor = Color.ConvertFromString(value); }
		}

		#endregion
	}
}
