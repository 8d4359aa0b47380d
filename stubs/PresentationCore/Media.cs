// Stand-in for WPF's System.Windows.Media Color, Colors and ColorConverter (PresentationCore),
// which Mono does not have: only the members that GalsavoPackageMmkLib uses.
using System;
using System.Globalization;

namespace System.Windows.Media
{
  /// <summary>
  /// An ARGB colour.
  /// </summary>
  public struct Color
  {
    public byte A { get; set; }
    public byte R { get; set; }
    public byte G { get; set; }
    public byte B { get; set; }

    public static Color FromArgb(byte a, byte r, byte g, byte b)
    {
      return new Color { A = a, R = r, G = g, B = b };
    }
  }

  /// <summary>
  /// Named colours.
  /// </summary>
  public static class Colors
  {
    public static Color White { get { return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF); } }
  }

  /// <summary>
  /// Converts a colour to and from its "#AARRGGBB" text.
  /// </summary>
  public class ColorConverter
  {
    public string ConvertToString(object value)
    {
      Color color = (Color)value;
      return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
    }

    /// <summary>
    /// Reads "#AARRGGBB" or "#RRGGBB" (opaque); anything else throws FormatException.
    /// </summary>
    public static object ConvertFromString(string value)
    {
      string text = value == null ? "" : value.Trim();
      uint argb;
      if (!text.StartsWith("#") || (text.Length != 9 && text.Length != 7) ||
          !uint.TryParse(text.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out argb))
      {
        throw new FormatException("Token is not valid: " + value);
      }
      if (text.Length == 7)
      {
        argb |= 0xFF000000;
      }
      return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }
  }
}
