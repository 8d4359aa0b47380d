/*
 * Dual COM interface whose one method returns this page's IReference from the Pdf namespace.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Mails
{
    [Guid("9D911C93-DCBB-4E51-BDBC-352BBF714F16")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPage
    {
        Galsavo.Packaging.Mmk.Pdf.IReference GetReference();
    }
}
