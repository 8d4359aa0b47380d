/*
 * Gives interface access to the mail document held in an XmlMails root: the list of mails, the
 * pages in each mail, and the per-page paper tray change settings. ImpIMails works on the whole
 * part and hands out ImpIMail and ImpIChangeSetting wrappers over elements of the same root.
 * ImpIMail hands out ImpIPage wrappers, and ImpIPage exposes its PDF references through
 * ImpIReference. The wrappers edit the shared XML objects in place and call Modified when they
 * change something. Pages are addressed either by list index (int) or by Id (uint), and overload
 * resolution picks between the two.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Xml.Serialization;
using Galsavo.Packaging.Mmk;
using Galsavo.Packaging.Mmk.Pdf;
using Galsavo.Packaging.Mmk.Graphics;

namespace Galsavo.Packaging.Mmk.Mails
{
    #region XPDD

    /// <summary>
    /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
    /// </summary>
    internal class ImpIChangeSetting : XmlElementInterfaceBase<XmlChangeSetting, XmlMails>, IChangeSetting
    {
        #region コンストラクタ

        /// <summary>
        /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        public ImpIChangeSetting(GalsavoPackage packEntry, PackagePart packagePart, XmlMails mails, XmlChangeSetting changeSetting)
            : base(packEntry, packagePart, mails, changeSetting)
        { }

        #endregion

        #region IChangeSetting メンバ

        /// <summary>
        /// 切り替え対象となるページ番号を設定/取得する
        /// </summary>
        public int PageNo
        {
            // With no element, reads give 0 and writes are dropped silently, whereas InputTrayType
            // below throws InvalidOperationException in the same case.
            get
            {
                if (m_element != null)
                    return m_element.PageNo;

                return 0;
            }

            set
            {
                if (m_element != null)
                {
                    m_element.PageNo = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// 給紙指定を設定/取得する
        /// </summary>
        public InputTrayType InputTrayType
        {
            get
            {
                if (m_element != null)
                    return m_element.InputTrayType;
                else
                    throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.InputTrayType = value;
                    Modified();
                }
                else
                    throw new InvalidOperationException();
            }
        }

        #endregion
    }

    /// <summary>
    /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
    /// </summary>
    internal class ImpIMails : XmlPartsInterfaceBase<XmlMails>, IMails
    {
        #region コンストラクタ

        /// <summary>
        /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        internal ImpIMails(GalsavoPackage packEntry, PackagePart packagePart)
            : base(packEntry, packagePart)
        { }

        #endregion

        #region IMails メンバ

        /// <summary>
        /// 指定されたIndexのMailインスタンスを取得する
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IMail GetMail(int index)
        {
            // index is a position in PageSequence, so an out-of-range value throws
            // ArgumentOutOfRangeException from List<T>. Each call returns a new wrapper over the
            // same XmlMail.
            ValidateInstanse();
            return new ImpIMail(m_packEntry, m_packagePart, m_xmlInstanse,
                    m_xmlInstanse.PageSequence[index]);
        }

        /// <summary>
        /// 末尾にMailインスタンス作成
        /// </summary>
        public IMail AddMail()
        {
            ValidateInstanse();

            // The new mail starts with an empty Pages list from the XmlMail constructor, so pages
            // are added afterwards through the returned wrapper.
            XmlMail mail = new XmlMail();
            m_xmlInstanse.PageSequence.Add(mail);

            Modified();
            return new ImpIMail(m_packEntry, m_packagePart, m_xmlInstanse,
                    mail);
        }

        /// <summary>
        /// 指定されたIndexのMailインスタンスを削除する
        /// </summary>
        /// <param name="index"></param>
        public void DeleteMail(Int32 index)
        {
            ValidateInstanse();

            // Removal shifts later mails down by one, so indexes that callers hold for those mails
            // no longer point at the same mail.
            m_xmlInstanse.PageSequence.RemoveAt(index);
            Modified();
        }

        /// <summary>
        /// 全てのMailインスタンスを削除する
        /// </summary>
        public void DeleteAllMail()
        {
            ValidateInstanse();

            // Removes count - 1 mails from the front, which leaves only the last one, and that
            // survivor is then replaced by a fresh empty XmlMail. For 3 mails, two RemoveAt(0)
            // calls leave the third, which is then swapped out. Wrappers over the old mails keep
            // pointing at objects that are no longer in the list.
            int count = m_xmlInstanse.PageSequence.Count;
            for (int i = 0; i < count - 1; i++)
            {
                m_xmlInstanse.PageSequence.RemoveAt(0);
            }

            // Mailが１ページも無いパッケージは存在できないため
            m_xmlInstanse.PageSequence[0] = new XmlMail();
            Modified();
        }

        /// <summary>
        /// Mailの順番を移動する
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        public void MoveMail(Int32 fromIndex, Int32 toIndex)
        {
            ValidateInstanse();

            XmlMail item = m_xmlInstanse.PageSequence[fromIndex];

            // The item is inserted while its old slot still exists. That old slot sits one further
            // along when the insert lands before it. With [A,B,C,D], moving 3 to 1 gives
            // [A,D,B,C,D], and removing index 4 leaves [A,D,B,C]. Moving 0 to 2 gives [A,B,A,C,D],
            // and removing index 0 leaves [B,A,C,D]. In both cases the item ends just before the
            // mail that was at toIndex, and equal indexes leave the order unchanged.
            m_xmlInstanse.PageSequence.Insert(toIndex, item);

            //挿入前と挿入後でIndexが後ろにずれるため
            if (fromIndex < toIndex)
                m_xmlInstanse.PageSequence.RemoveAt(fromIndex);
            else
                m_xmlInstanse.PageSequence.RemoveAt(fromIndex + 1);

            Modified();
        }

        /// <summary>
        /// 指定したMailINSTANSEのIndexを取得する
        /// </summary>
        public int IndexOfMail(IMail mail)
        {
            ValidateInstanse();
            // Casts to ImpIMail to reach the underlying XmlMail, so any other IMail implementation
            // throws InvalidCastException. The search is by reference and gives -1 for a mail no
            // longer in the list, such as after DeleteAllMail.
            return m_xmlInstanse.PageSequence.IndexOf(((ImpIMail)mail).Mail);
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// ドキュメントが持つMailインスタンスの数
        /// </summary>
        public Int32 MailCount
        {
            get
            {
                ValidateInstanse();
                return m_xmlInstanse.PageSequence.Count;
            }
        }

        /// <summary>
        /// 出力物となる部数を取得する
        /// </summary>
        /// <param name="isDuel">デュエル設定かどうか</param>
        /// <returns>出力物の部数</returns>
        public int GetOutputPageCount(bool isDuel)
        {
            ValidateInstanse();
            int pageCount = 0;

            // Without duel mode every page entry counts whatever its type: mails with 2 and 3
            // pages give 5.
            if(!isDuel)
            {
                foreach (XmlMail mail in m_xmlInstanse.PageSequence)
                {
                    pageCount += mail.Pages.Count;
                }
                return pageCount;
            }
            else
            {
                // In duel mode only XmlPage entries count, and frontCount is summed over all mails
                // together. The odd-count padding is therefore applied once to the total, not per
                // mail: mails with 2 and 3 pages give 5 fronts, then one back is added for 6.
                int frontCount = 0;
                foreach (XmlMail mail in m_xmlInstanse.PageSequence)
                {
                    foreach (var page in mail.Pages)
                    {
                        if (page is XmlPage)
                        {
                            frontCount += 1;
                            pageCount += 1;
                        }
                    }
                }

                // 表のページ数が奇数場合、裏ページを加算する
                if (frontCount % 2 != 0)
                    pageCount += 1;

                return pageCount;
            }
        }
        #endregion

        /// <summary>
        /// 指定されたページの給紙・排紙設定を取得する。
        /// XmlにInstanceが生成されていない場合は、ダミーの設定を返す。
        /// </summary>
        /// <param name="pageNo"></param>
        /// <returns></returns>
        public IChangeSetting GetSetting(Int32 pageNo)
        {
            ValidateInstanse();

            // Returns a wrapper over the first stored setting whose PageNo matches, found by a
            // linear scan.
            foreach (XmlChangeSetting element in m_xmlInstanse.ChangeSettings)
            {
                if (element.PageNo == pageNo)
                {
                    return new ImpIChangeSetting(m_packEntry, m_packagePart, m_xmlInstanse, element);
                }
            }

            // The fallback has PageNo 0 and Auto tray and is not added to ChangeSettings. Edits
            // through the returned wrapper therefore change only this detached object; AddSetting
            // is what stores a setting.
            var settingItem = new XmlChangeSetting()
            {
                PageNo = 0,
                InputTrayType = InputTrayType.Auto
            };

            return new ImpIChangeSetting(m_packEntry, m_packagePart, m_xmlInstanse, settingItem);
        }

        /// <summary>
        /// 指定されたページに給紙・排紙設定を追加する。
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="inputTrayType"></param>
        /// <returns></returns>
        public IChangeSetting AddSetting(Int32 pageNo, InputTrayType inputTrayType)
        {
            ValidateInstanse();

            int index = -1;
            // Every entry with the given PageNo gets the new tray, and index ends at the last such
            // entry, whose wrapper is returned.
            for (int i = 0; i < m_xmlInstanse.ChangeSettings.Count; i++)
            {
                if (m_xmlInstanse.ChangeSettings[i].PageNo == pageNo)
                {
                    m_xmlInstanse.ChangeSettings[i].InputTrayType = inputTrayType;
                    index = i;
                }
            }

            // Modified runs both when an existing entry was only updated and, before the append
            // below, when a new entry is created.
            Modified();

            if (index < 0)
            {
                var element = new XmlChangeSetting
                {
                    PageNo = pageNo,
                    InputTrayType = inputTrayType
                };

                // New entries are appended at the end, so ChangeSettings is not kept sorted by
                // page number.
                m_xmlInstanse.ChangeSettings.Add(element);
                return new ImpIChangeSetting(m_packEntry, m_packagePart, m_xmlInstanse, element);
            }
            else
            {
                return new ImpIChangeSetting(m_packEntry, m_packagePart, m_xmlInstanse,
                                            m_xmlInstanse.ChangeSettings[index]);
            }
        }

        /// <summary>
        /// 指定されたページの給紙・排紙設定を削除する。
        /// </summary>
        /// <param name="pageNo"></param>
        public void DeleteSetting(int pageNo)
        {
            ValidateInstanse();

            int index = -1;
            // The scan runs to the end, so only the last entry with this PageNo is removed and
            // earlier entries with the same PageNo stay. With no match nothing changes and
            // Modified is not called.
            for (int i = 0; i < m_xmlInstanse.ChangeSettings.Count; i++)
            {
                if (m_xmlInstanse.ChangeSettings[i].PageNo == pageNo)
                {
                    index = i;
                }
            }

            if (index >= 0)
            {
                m_xmlInstanse.ChangeSettings.RemoveAt(index);
                Modified();
            }
        }

        /// <summary>
        /// 指定されたページ以降の給紙・排紙設定を削除する。
        /// </summary>
        /// <param name="maxPageNo"></param>
        public void DeleteSettingMoreThanMaxPage(int maxPageNo)
        {
            this.ValidateInstanse();

            // RemoveAll drops every entry above maxPageNo and keeps maxPageNo itself: with
            // settings for pages 1, 4 and 7 and maxPageNo 4, only the page 7 entry goes. Modified
            // runs even when nothing was removed.
            if (this.m_xmlInstanse.ChangeSettings.Count > 0)
                this.m_xmlInstanse.ChangeSettings.RemoveAll(o => o.PageNo > maxPageNo);

            this.Modified();
        }

        /// <summary>
        /// 全ての給紙・排紙設定を削除する。
        /// </summary>
        public void DeleteAllSetting()
        {
            ValidateInstanse();

            int count = m_xmlInstanse.ChangeSettings.Count;
            // Removing index 0 count times empties the list, the same result as Clear. Unlike
            // DeleteAllMail, no entry is kept.
            for (int i = 0; i < count; i++)
            {
                m_xmlInstanse.ChangeSettings.RemoveAt(0);
            }

            Modified();
        }

        /// <summary>
        /// ドキュメントが持つChangeSettingインスタンスの数
        /// </summary>
        public Int32 ChangeSettingCount
        {
            get
            {
                ValidateInstanse();
                return m_xmlInstanse.ChangeSettings.Count;
            }
        }
    }

    #endregion

    #region Page

    /// <summary>
    /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
    /// </summary>
    internal class ImpIPage : ImpIPageBase, IPage
    {
        #region コンストラクタ

        /// <summary>
        /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        /// <param name="mails"></param>
        /// <param name="page"></param>
        public ImpIPage(GalsavoPackage packEntry, PackagePart packagePart, XmlMails mails, XmlPage page)
            : base(packEntry, packagePart, mails, page)
        { }

        #endregion

        /// <summary>
        /// このページ情報の複製を作成する
        /// </summary>
        /// <returns></returns>
        public override ImpIPageBase Clone()
        {
            // The copy wraps a clone of the XmlPage, whose OnClone also clones its Reference, so
            // the copy's PDF references are separate objects. The clone is not placed in any mail;
            // CopyPage does that.
            if (m_element != null)
                return new ImpIPage(m_packEntry, m_packagePart, m_rootElement, (XmlPage)m_element.Clone());

            throw new InvalidOperationException();
        }

        #region IPage メンバ

        /// <summary>
        /// グラフィック参照（Reference）を取得する
        /// </summary>
        /// <returns></returns>
        public Galsavo.Packaging.Mmk.Pdf.IReference GetReference()
        {
            // The returned wrapper edits this page's own XmlReference in place, with XmlMails as
            // its root type, so PDF reference changes land in the mail XML.
            if (m_element != null)
                return new Galsavo.Packaging.Mmk.Pdf.ImpIReference<XmlMails>(
                    m_packEntry, m_packagePart, m_rootElement, ((XmlPage)m_element).Reference);

            throw new InvalidOperationException();
        }
        #endregion
    }

    /// <summary>
    /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
    /// </summary>
    internal abstract class ImpIPageBase : XmlElementInterfaceBase<XmlPageBase, XmlMails>, IPageBase
    {
        /// <summary>
        /// このページ情報の複製を作成する
        /// </summary>
        /// <returns></returns>
        public abstract ImpIPageBase Clone();

        #region コンストラクタ

        /// <summary>
        /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        /// <param name="rootElement"></param>
        /// <param name="page"></param>
        public ImpIPageBase(GalsavoPackage packEntry, PackagePart packagePart, XmlMails rootElement, XmlPageBase page)
            : base(packEntry, packagePart, rootElement, page)
        { }

        #endregion

        #region IPageベース メンバ

        /// <summary>
        /// Pageの種類を設定/取得する
        /// </summary>
        public PageType PageType
        {
            get
            {
                if (m_element != null)
                    return m_element.PageType;
                else
                    throw new InvalidOperationException();
            }

            set
            {
                if (m_element != null)
                {
                    m_element.PageType = value;
                    Modified();
                }
                else
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// ページの識別子
        /// </summary>
        public uint Identifier
        {
            // Id is inherited by XmlPageBase. GetPage(uint), CopyPage, CopyPageFromOutsideOfMail
            // and IndexOfPage find pages by this value through XmlMail's uint indexer.
            get { return m_element.Id; }
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
    /// </summary>
    internal class ImpIMail : XmlElementInterfaceBase<XmlMail, XmlMails>, IMail
    {
        #region コンストラクタ

        /// <summary>
        /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        /// <param name="mails"></param>
        /// <param name="mail"></param>
        public ImpIMail(GalsavoPackage packEntry, PackagePart packagePart, XmlMails mails, XmlMail mail)
            : base(packEntry, packagePart, mails, mail)
        { }

        #endregion

        /// <summary>
        /// Exposes the underlying XmlMail itself. ImpIMails.IndexOfMail and
        /// CopyPageFromOutsideOfMail use it to reach the raw element.
        /// </summary>
        public XmlMail Mail
        {
            get { return m_element; }
        }

        #region IPage メンバ

        /// <summary>
        /// 指定されたIdのPageBaseインスタンスを取得する
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IPageBase GetPage(uint id)
        {
            IPageBase page = null;

            if (m_element != null)
            {
                // The uint argument selects XmlMail's Id indexer, which returns the first page
                // carrying that Id, or null when none does.
                XmlPageBase inst = m_element[id];
                ValidateNull(inst, "PageBase");

                // Only XmlPage entries get a wrapper; any other XmlPageBase subtype leaves page
                // null, and null is returned.
                if (inst is XmlPage)
                    page = new ImpIPage(m_packEntry, m_packagePart, m_rootElement, (XmlPage)inst);
            }
            else
                throw new InvalidOperationException();

            return page;
        }

        /// <summary>
        /// 指定されたIndexのPageインスタンスを取得する
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IPageBase GetPageFromIndex(int index)
        {
            IPageBase page = null;

            if (m_element != null)
            {
                // The int argument selects XmlMail's positional indexer, so an out-of-range index
                // throws ArgumentOutOfRangeException from List<T> rather than giving null.
                XmlPageBase inst = m_element[index];
                ValidateNull(inst, "PageBase");

                if (inst is XmlPage)
                    page = new ImpIPage(m_packEntry, m_packagePart, m_rootElement, (XmlPage)inst);
            }
            else
                throw new InvalidOperationException();

            return page;
        }

        /// <summary>
        /// 末尾にPageインスタンス作成
        /// </summary>
        /// <param name="type"></param>
        public IPageBase AddPage(PageType type)
        {
            if (m_element != null)
            {
                // Modified runs before the type is checked, so the default branch returns null
                // after the part is already marked modified.
                Modified();

                XmlPageBase xmlPage = null;
                ImpIPageBase iPage = null;

                // The three cases differ only in the PageType stored. Each appends a new XmlPage,
                // whose constructor gives it an empty Reference.
                switch (type)
                {
                    #region Unknown

                    case PageType.Unknown:
                        xmlPage = new XmlPage();
                        xmlPage.PageType = PageType.Unknown;

                        m_element.Pages.Add(xmlPage);
                        iPage = new ImpIPage(m_packEntry, m_packagePart,
                                                    m_rootElement, (XmlPage)xmlPage);
                        break;
                    #endregion

                    #region Envelope

                    case PageType.Envelope:
                        xmlPage = new XmlPage();
                        xmlPage.PageType = PageType.Envelope;

                        m_element.Pages.Add(xmlPage);
                        iPage = new ImpIPage(m_packEntry, m_packagePart,
                                                m_rootElement, (XmlPage)xmlPage);

                        break;
                    #endregion

                    #region Enclosure

                    case PageType.Enclosure:
                        xmlPage = new XmlPage();
                        xmlPage.PageType = PageType.Enclosure;

                        m_element.Pages.Add(xmlPage);
                        iPage = new ImpIPage(m_packEntry, m_packagePart,
                                                m_rootElement, (XmlPage)xmlPage);
                        break;
                    #endregion

                    default:
                        return null;
                }

                return iPage;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// 指定したIndexにPageインスタンスを作成
        /// </summary>
        /// <returns></returns>
        public IPageBase InsertPage(int index, PageType type)
        {
            if (m_element != null)
            {
                // index follows List<T>.Insert rules: any value from 0 to Pages.Count, where
                // Pages.Count appends. As in AddPage, Modified runs before the type is checked.
                Modified();

                XmlPageBase xmlPage = null;
                ImpIPageBase iPage = null;

                switch (type)
                {
                    #region Unknown

                    case PageType.Unknown:
                        xmlPage = new XmlPage();
                        xmlPage.PageType = PageType.Unknown;

                        m_element.Pages.Insert(index, xmlPage);
                        iPage = new ImpIPage(m_packEntry, m_packagePart,
                                                    m_rootElement, (XmlPage)xmlPage);
                        break;
                    #endregion

                    #region Envelope

                    case PageType.Envelope:
                        xmlPage = new XmlPage();
                        xmlPage.PageType = PageType.Envelope;

                        m_element.Pages.Insert(index, xmlPage);
                        iPage = new ImpIPage(m_packEntry, m_packagePart,
                                                m_rootElement, (XmlPage)xmlPage);

                        break;
                    #endregion

                    #region Enclosure

                    case PageType.Enclosure:
                        xmlPage = new XmlPage();
                        xmlPage.PageType = PageType.Enclosure;

                        m_element.Pages.Insert(index, xmlPage);
                        iPage = new ImpIPage(m_packEntry, m_packagePart,
                                                m_rootElement, (XmlPage)xmlPage);
                        break;
                    #endregion

                    default:
                        return null;
                }

                return iPage;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// 末尾にPageインスタンスを複製する
        /// </summary>
        /// <param name="page"></param>
        public IPageBase CopyPage(IPageBase page)
        {
            IPageBase item = null;

            if (m_element != null)
            {
                // The source page is looked up by Id in this mail only; a page from another mail
                // goes through CopyPageFromOutsideOfMail. The clone is appended at the end, and
                // XmlPage.OnClone copies PageType and clones the Reference with its PdfRefs.
                XmlPageBase xmlpage = (XmlPageBase)m_element[page.Identifier].Clone();
                ValidateNull(xmlpage, "PageBase");

                m_element.Pages.Add(xmlpage);

                if (xmlpage is XmlPage)
                    item = new ImpIPage(m_packEntry, m_packagePart, m_rootElement, (XmlPage)xmlpage);

                Modified();
            }
            else
                throw new InvalidOperationException();

            return item;
        }

        /// <summary>
        /// 末尾にIPageInstanceを複製する
        /// ※Mail外からページの複製を追加する場合に利用する
        /// </summary>
        /// <param name="mail"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public IPageBase CopyPageFromOutsideOfMail(IMail mail, IPageBase page)
        {
            IPageBase item = null;

            if (m_element != null)
            {
                // An argument that is not ImpIMail throws InvalidOperationException before
                // anything is copied. The page is looked up in the argument mail, and only its
                // clone enters this mail, so the source mail stays unchanged.
                ImpIMail impIMail = mail as ImpIMail;
                if (!(mail is ImpIMail))
                    throw new InvalidOperationException();

                XmlPageBase xmlpage = (XmlPageBase)impIMail.Mail[page.Identifier].Clone();
                ValidateNull(xmlpage, "PageBase");

                m_element.Pages.Add(xmlpage);

                if (xmlpage is XmlPage)
                    item = new ImpIPage(m_packEntry, m_packagePart, m_rootElement, (XmlPage)xmlpage);

                Modified();
            }
            else
                throw new InvalidOperationException();

            return item;
        }

        /// <summary>
        /// Pageの順序を移動する
        /// </summary>
        /// <param name="fromIndex">Page番号</param>
        /// <param name="toIndex">Page番号</param>
        public void MovePage(int fromIndex, int toIndex)
        {
            if (m_element != null)
            {
                // Uses the same insert-then-remove steps as ImpIMails.MoveMail, on this mail's
                // Pages. The page ends just before the page that was at toIndex.
                XmlPageBase item = m_element[fromIndex];
                ValidateNull(item, "PageBase");

                m_element.Pages.Insert(toIndex, item);

                //挿入前と挿入後でIndexが後ろにずれるため
                if (fromIndex < toIndex)
                    m_element.Pages.RemoveAt(fromIndex);
                else
                    m_element.Pages.RemoveAt(fromIndex + 1);

                Modified();
            }
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// 指定したIdのPageBaseインスタンスを削除する
        /// </summary>
        /// <param name="id"></param>
        public void DeletePage(uint id)
        {
            if (m_element != null)
            {
                // The page is found by Id and then removed from Pages by reference.
                XmlPageBase inst = m_element[id];
                ValidateNull(inst, "PageBase");

                m_element.Pages.Remove(inst);
                Modified();
            }
            else
                throw new InvalidOperationException();

        }

        /// <summary>
        /// 指定したIndexのPageBaseインスタンスを削除する
        /// </summary>
        /// <param name="pageNo">Page番号</param>
        public void DeletePage(int pageNo)
        {
            if (m_element != null)
            {
                // pageNo is 1-based here, so pageNo 1 removes Pages[0]. This overload takes int
                // and the Id overload takes uint, so a plain int argument selects this one.
                XmlPageBase item = m_element[pageNo - 1];
                ValidateNull(item, "PageBase");

                m_element.Pages.Remove(item);
                Modified();
            }
            else
                throw new InvalidOperationException();

        }

        /// <summary>
        /// 指定したIdのPageBaseINSTANSEのIndexを取得する
        /// </summary>
        public int IndexOfPage(uint id)
        {
            if (m_element != null)
            {
                XmlPageBase item = m_element[id];
                ValidateNull(item, "PageBase");

                // Returns a zero-based list position, one less than the page number that
                // DeletePage(int) expects.
                return m_element.Pages.IndexOf(m_element[id]);
            }
            else
                throw new InvalidOperationException();
        }

        #region プロパティ

        /// <summary>
        /// Mailが持つPageインスタンスの数
        /// </summary>
        public Int32 PageCount
        {
            get
            {
                if (m_element != null)
                    return m_element.Pages.Count;
                else
                    throw new InvalidOperationException();
            }
        }

        #endregion

        #endregion

        #region IMail メンバ

        /// <summary>
        /// Enclosureをコレクションから削除する
        /// </summary>
        public void DeleteAllEnclosure()
        {
            if (m_element != null)
            {
                // pageCount is fixed before the loop, and minus counts removals so that i - minus
                // stays on the next unexamined page. With [Envelope, Enclosure, Enclosure,
                // Envelope], the loop checks index 0, then index 1 (removed, minus 1), then index
                // 1 again (removed, minus 2), then index 1, ending with [Envelope, Envelope].
                int pageCount = m_element.Pages.Count;
                int minus = 0;  // for文でループしている間に減っていくカウントを補完する

                for (int i = 0; i < pageCount; i++)
                {
                    if (m_element[i - minus].PageType == PageType.Enclosure)
                    {
                        // The matched page is fetched again through its Id and removed by
                        // reference, so the entry removed is the first page carrying that Id.
                        XmlPageBase item = m_element[m_element[i - minus].Id];
                        ValidateNull(item, "PageBase");

                        m_element.Pages.Remove(item);
                        minus++;
                    }
                }

                // Modified runs even when no Enclosure page was found.
                Modified();
            }
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Envelopeをコレクションから削除する
        /// </summary>
        public void DeleteAllEnvelope()
        {
            if (m_element != null)
            {
                // Same compensated scan as DeleteAllEnclosure, matching Envelope pages instead,
                // and again Modified runs even when nothing was removed.
                int pageCount = m_element.Pages.Count;
                int minus = 0;  // for文でループしている間に減っていくカウントを補完する

                for (int i = 0; i < pageCount; i++)
                {
                    if (m_element[i - minus].PageType == PageType.Envelope)
                    {
                        XmlPageBase item = m_element[m_element[i - minus].Id];
                        ValidateNull(item, "PageBase");

                        m_element.Pages.Remove(item);
                        minus++;
                    }
                }

                Modified();
            }
            else
                throw new InvalidOperationException();
        }

        #endregion
    }
}
