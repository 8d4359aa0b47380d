/*
 * Holds a 2-D affine transform as six doubles in the order A, B, C, D, E, F, with E and F as the
 * translation. It converts the transform to and from comma-separated text. Both directions use the
 * invariant culture, so '.' is the decimal point and commas only separate values.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk
{
    /// <summary>
    /// 行列変換の定義を表します。
    /// </summary>
    [Guid("D0CFF23F-283A-43DF-93B7-125E469F60F4"), ComVisible(true)]
    public struct Matrix
    {
        /// <summary>
        /// アフィン座標平面での構造を表す行列の値を表します。
        /// </summary>
        public Double A;

        /// <summary>
        /// アフィン座標平面での構造を表す行列の値を表します。
        /// </summary>
        public Double B;
        
        /// <summary>
        /// アフィン座標平面での構造を表す行列の値を表します。
        /// </summary>
        public Double C;

        /// <summary>
        /// アフィン座標平面での構造を表す行列の値を表します。
        /// </summary>
        public Double D;

        /// <summary>
        /// アフィン座標平面を平行移動する移動量を表すx座標の値を表します。
        /// </summary>
        public Double E;

        /// <summary>
        /// アフィン座標平面を平行移動する移動量を表すy座標の値を表します。
        /// </summary>
        public Double F;

        /// <summary>
        /// 行列変換の定義を初期化する。
        /// </summary>
        /// <param name="_a"></param>
        /// <param name="_b"></param>
        /// <param name="_c"></param>
        /// <param name="_d"></param>
        /// <param name="_e"></param>
        /// <param name="_f"></param>
        public Matrix(Double _a, Double _b, Double _c, Double _d, Double _e, Double _f)
        {
            A = _a;
            B = _b;
            C = _c;
            D = _d;
            E = _e;
            F = _f;
        }

        /// <summary>
        /// 行列変換の定義の値を返す。
        /// </summary>
        /// <returns></returns>
        [ComVisible(false)]
        public override string ToString()
        {
            // Values are separated by ", ". For example, the identity shifted by (10, 20) gives
            // "1, 0, 0, 1, 10, 20".
            return String.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}, {4}, {5}",
                this.A, this.B, this.C, this.D, this.E, this.F);
        }

        /// <summary>
        /// 文字列からMatrix構造体を返す
        /// </summary>
        /// <param name="transString"></param>
        /// <returns></returns>
        [ComVisible(false)]
        public static Matrix FromString(string transString)
        {
            // Splitting on ',' leaves the space that ToString puts before each value.
            // Double.Parse's default number style skips leading and trailing white space, so
            // ToString output parses back.
            string[] items = transString.Split(',');

            // Fewer than six items throws an ArgumentException with no message. Items past the
            // sixth are ignored, so "1,0,0,1,0,0,9" parses to the identity.
            if (items.Length < 6)
            {
                throw new ArgumentException();
            }

            Matrix r = new Matrix();
            // An empty or non-numeric item makes Double.Parse throw FormatException, for example
            // the second item of "1,,0,1,0,0".
            r.A = Double.Parse(items[0], CultureInfo.InvariantCulture);
            r.B = Double.Parse(items[1], CultureInfo.InvariantCulture);
            r.C = Double.Parse(items[2], CultureInfo.InvariantCulture);
            r.D = Double.Parse(items[3], CultureInfo.InvariantCulture);
            r.E = Double.Parse(items[4], CultureInfo.InvariantCulture);
            r.F = Double.Parse(items[5], CultureInfo.InvariantCulture);

            return r;
        }
    }
}
