/*
 * Dual COM interface for data shared by pages: a settable page type and a read-only uint
 * identifier.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Mails
{
    [Guid("94B51AAB-3842-4465-8C79-ED9FF27D876D")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPageBase
    {
        PageType PageType { get; set; }
        uint Identifier { get;  }
    }
}
