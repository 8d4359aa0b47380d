/*
 * Holds a 2-D point as two doubles and converts it to and from "X, Y" text using the invariant
 * culture.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk
{
    /// <summary>
    /// 2次元座標点を表します。
    /// </summary>
    [Guid("8BE0C803-A966-4D0B-89C8-49EF5B89B133"), ComVisible(true)]
    public struct Point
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
        /// X座標、Y座標が指定された点位置を表すPointを初期化します。。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public Point(Double x, Double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// 2次元座標点を表す文字列を返す。
        /// </summary>
        /// <returns></returns>
        [ComVisible(false)]
        public override string ToString()
        {
            // For example, (1.5, -2) gives "1.5, -2".
            return String.Format(CultureInfo.InvariantCulture, "{0}, {1}",
                this.X, this.Y);
        }

        /// <summary>
        /// 文字列からPoint構造体を返す
        /// </summary>
        /// <param name="rectString"></param>
        /// <returns></returns>
        [ComVisible(false)]
        public static Point FromString(string rectString)
        {
            // The space after the comma is skipped by Double.Parse. Fewer than two items throws
            // ArgumentException, items past the second are ignored, and a non-numeric item throws
            // FormatException.
            string[] items = rectString.Split(',');

            if (items.Length < 2)
            {
                throw new ArgumentException();
            }

            Point r = new Point();
            r.X = Double.Parse(items[0], CultureInfo.InvariantCulture);
            r.Y = Double.Parse(items[1], CultureInfo.InvariantCulture);

            return r;
        }
    }
}
