/*
 * Declares a COM-visible dual interface for one mail's ordered list of pages, where a page is
 * reached either by its uint identifier or by its int position.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Mails
{
    [Guid("0F85D5FD-F953-477D-8E78-1D74E60E01FF")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMail
    {
        IPageBase GetPage(uint id);
        IPageBase GetPageFromIndex(int index);
        IPageBase AddPage(PageType type);
        IPageBase InsertPage(int index, PageType type);
        IPageBase CopyPage(IPageBase page);
        IPageBase CopyPageFromOutsideOfMail(IMail mail, IPageBase page);
        void MovePage(int fromIndex, int toIndex);
        void DeletePage(uint id);
        /// <summary>
        /// A uint argument selects the identifier overload above and an int selects this
        /// page-number one, so callers must pass the matching numeric type.
        /// </summary>
        void DeletePage(int pageNo);
        int IndexOfPage(uint id);
        int PageCount { get; }

        void DeleteAllEnclosure();
        void DeleteAllEnvelope();
    }
}
