/*
 * COM-visible enum of two orientations, where Vertical takes the implicit value 0 and Horizontal
 * takes 1.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Graphics
{
    [Guid("2CC86875-55C3-4F1E-B82E-11763CEB45B0")]
    [ComVisible(true)]
    public enum OrientationType
    {
        Vertical,
        Horizontal
    }
}
