/*
 * Holds an ARGB color and a "no color" flag as a COM-visible struct, and converts it to and from a
 * text form made of a hex color, a comma and the flag. To write the text, it builds a
 * System.Windows.Media.Color from the four bytes, formats it with the WPF ColorConverter, and
 * appends IsNoColor using the invariant culture. To read the text, it splits on commas: the first
 * part gives the color and the second part gives the flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Globalization;



namespace Galsavo.Packaging.Mmk
{
    /// <summary>
    ///  ARGBを表します。
    /// </summary>
    [Guid("93B2339F-9E74-41F2-9249-D83CF299F11D"), ComVisible(true)]
    public struct Color
    {
        /// <summary> ARGBのA </summary>
        public byte A;

        /// <summary> ARGBのR </summary>
        public byte R;

        /// <summary> ARGBのG </summary>
        public byte G;

        /// <summary> ARGBのB </summary>
        public byte B;

        /// <summary>
        /// VariantBool makes COM callers see this flag as a VARIANT_BOOL instead of a 4-byte Win32
        /// BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsNoColor;

		// 文字列から値(#FF112233,True)への変換用ツール
		static ColorConverter _colorConverter = new ColorConverter();

        /// <summary>
        /// ARGBの初期化
        /// </summary>
        /// <param name="a"></param>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="isNoColor"></param>
        public Color(Byte a, Byte r, Byte g, Byte b, bool isNoColor)
        {
            this.A = a;
            this.R = r;
            this.G = g;
            this.B = b;
            this.IsNoColor = isNoColor;
        }

        /// <summary>
        /// ARGB値を16進数の文字列にして返す。
        /// </summary>
        /// <returns></returns>
        [ComVisible(false)]
        public override String ToString()
        {
			// For example, A=128, R=255, G=0, B=0 with IsNoColor false gives "#80FF0000,False".
			System.Windows.Media.Color col = System.Windows.Media.Color.FromArgb(A, R, G, B);
			return String.Format(CultureInfo.InvariantCulture, "{0},{1}", _colorConverter.ConvertToString(col), IsNoColor);
        }

		/// <summary>
		/// ARGB値を16進数の文字列にして返す。
		/// </summary>
		/// <returns></returns>
        public static String ConvertToString(Color color)
        {
			// Produces the same text as ToString. FontStyle's XML accessor calls this static form.
			System.Windows.Media.Color col = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
			return String.Format(CultureInfo.InvariantCulture, "{0},{1}", _colorConverter.ConvertToString(col), color.IsNoColor);
        }

		/// <summary>
		/// RGBの16進数の文字列からColorを返す。
		/// </summary>
		/// <returns></returns>
		public static Color ConvertFromString(String colorString)
		{
			System.Windows.Media.Color color = Colors.White;
			bool noColor = false;
			// A null colorString throws at Split. Any part after the second is ignored.
			var parts = colorString.Split(',');

            if (parts.Length >= 1)
            {
                // The static ColorConverter.ConvertFromString accepts hex forms such as #AARRGGBB
                // and named colors, and throws on text it cannot read. The cast unboxes the
                // returned object.
                color = (System.Windows.Media.Color)ColorConverter.ConvertFromString(parts[0]);
            }
            // A missing or unreadable second part leaves IsNoColor false. TryParse ignores case,
            // so "#FF000000,true" sets the flag.
            if (parts.Length >= 2 && bool.TryParse(parts[1], out noColor) == false)
            {
                noColor = false;
            }

            // The default constructor starts every field at zero. The bytes are then copied one by
            // one from the parsed WPF color.
            Color ret = new Color();
            ret.A = color.A;
            ret.B = color.B;
            ret.G = color.G;
            ret.R = color.R;
            ret.IsNoColor = noColor;

			return ret;
		}
    }
}
