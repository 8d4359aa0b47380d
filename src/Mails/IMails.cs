/*
 * Declares a COM-visible dual interface that holds an indexed list of mails, plus a separate set
 * of change settings keyed by page number.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Mails
{
    [Guid("C9EEC0DB-2F84-4DFD-96A8-62CFA9AFBE3D")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMails
    {
        IMail GetMail(int index);
        IMail AddMail();
        void DeleteMail(int index);
        void DeleteAllMail();
        void MoveMail(int fromIndex, int toIndex);
        int IndexOfMail(IMail mail);
        int GetOutputPageCount(bool isDuel);
        int MailCount { get; }

        IChangeSetting GetSetting(int pageNo);
        /// <summary>
        /// Returns the new setting as an IChangeSetting, so its page number and tray can still be
        /// changed afterwards.
        /// </summary>
        IChangeSetting AddSetting(int pageNo, InputTrayType inputTrayType);
        void DeleteSetting(int pageNo);
        /// <summary>
        /// Takes a page-number bound rather than a single page, unlike DeleteSetting above.
        /// </summary>
        void DeleteSettingMoreThanMaxPage(int maxPageNo);
        void DeleteAllSetting();
        int ChangeSettingCount { get; }
    }
}
