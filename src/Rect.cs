/*
 * Holds a rectangle as X, Y, Width and Height doubles and converts it to and from "X, Y, Width,
 * Height" text. The invariant culture makes '.' the decimal point whatever the machine's locale
 * is. Neither the constructor nor FromString checks the sign of Width or Height.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk
{
    /// <summary>
    /// 2次元座標の矩形領域を表します。
    /// </summary>
    [Guid("16E32E4D-2DB0-4511-882A-A0963D8BC71B"), ComVisible(true)]
    public struct Rect
    {
        /// <summary>
        /// X座標を表します。
        /// </summary>
        public Double X;

        /// <summary>
        /// Y座標を表します。
        /// </summary>
        public Double Y;

        /// <summary>
        /// 幅を表します。
        /// </summary>
        public Double Width;

        /// <summary>
        /// 高さを表します。
        /// </summary>
        public Double Height;

        /// <summary>
        /// 2次元座標の矩形領域を初期化します。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public Rect(Double x, Double y, Double width, Double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// 2次元座標の矩形領域を表す文字列を返す。
        /// </summary>
        /// <returns></returns>
        [ComVisible(false)]
        public override string ToString()
        {
            // For example, new Rect(0, 10, 200.5, 40) gives "0, 10, 200.5, 40".
            return String.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}",
                this.X, this.Y, this.Width, this.Height);
        }

        /// <summary>
        /// 文字列からRect構造体を返す
        /// </summary>
        /// <param name="rectString"></param>
        /// <returns></returns>
        [ComVisible(false)]
        public static Rect FromString(string rectString)
        {
            string[] items = rectString.Split(',');

            // At least four items are needed, so "0,10,200" throws ArgumentException. A fifth item
            // and any after it are ignored.
            if (items.Length < 4)
            {
                throw new ArgumentException();
            }

            Rect r = new Rect();
            // Each item keeps the space that ToString wrote after the comma, and Double.Parse
            // accepts it. A value written with a comma decimal, such as "1,5", would be split into
            // two numbers instead.
            r.X = Double.Parse(items[0], CultureInfo.InvariantCulture);
            r.Y = Double.Parse(items[1], CultureInfo.InvariantCulture);
            r.Width = Double.Parse(items[2], CultureInfo.InvariantCulture);
            r.Height = Double.Parse(items[3], CultureInfo.InvariantCulture);

            return r;
        }
    }
}
