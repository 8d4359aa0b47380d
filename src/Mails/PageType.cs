using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Mails
{
    [Guid("C644E7A3-60FD-472A-AACD-AEA21A555D8A")]
    [ComVisible(true)]
    public enum PageType
    {
        /// <summary>
        /// Unknown is value 0, so a default-initialized PageType is neither envelope nor enclosure.
        /// </summary>
        Unknown,
        /// <summary>
        /// Envelope 片を意味します。
        /// </summary>
        Envelope,
        /// <summary>
        /// Enclosure 片を意味します。
        /// </summary>
        Enclosure,
    }
}
