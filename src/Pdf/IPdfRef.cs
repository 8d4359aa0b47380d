/*
 * Dual COM interface pointing at one IPdf, with a ushort page number, a double angle and a scaling
 * choice.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Pdf
{
    [Guid("00E964F3-085A-454A-8AC7-C91B1A71AB34")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPdfRef
    {
        IPdf Ref { get; set; }
        ushort PageNum { get; set; }
        double PageAngle { get; set; }
        ScalingType EnlargeScaling { get; set; }
        /// <summary>
        /// Unlike the strings in IPdf, this one has no MarshalAs, so it keeps default string
        /// marshaling.
        /// </summary>
        string RefName { get; }
    }
}
