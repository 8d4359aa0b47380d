/*
 * Dual COM interface that pairs a page number with an input tray type, both readable and writable
 * by clients.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Mails
{
    [Guid("3C2E7280-5DEA-4B95-8076-231A32A10633")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IChangeSetting
    {
        int PageNo { get; set; }
        InputTrayType InputTrayType { get; set; }
    }
}
