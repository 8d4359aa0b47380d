/*
 * COM-visible enum of scaling choices, where AutoScale takes the implicit value 0 and Center takes
 * 1.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Pdf
{
    [Guid("79E7A97C-7878-4453-ABAA-35A51B5D29BD")]
    [ComVisible(true)]
    public enum ScalingType
    {
        AutoScale,
        Center
    }
}
