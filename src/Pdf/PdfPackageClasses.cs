/*
 * Gives interface access to PDF data. ImpIPdfInfo manages the stored PDFs in an XmlPdfInfo part,
 * ImpIReference manages the PdfRef entries of one reference element, and ImpIPdfRef edits a single
 * PdfRef. A PdfRef points to a stored PDF only by name: ImpIPdfRef.Ref resolves that name through
 * the document's PDF info at read time, and writes store IPdf.Name. The reference wrappers are
 * generic over the root type, so the same code serves any root that holds references, such as
 * XmlMails pages. Changes call Modified, and with no element most reference accessors return
 * defaults or null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using Galsavo.Packaging.Mmk;
using Galsavo.Packaging.Mmk.Pdf;
using Galsavo.Packaging.Mmk.Graphics;

namespace Galsavo.Packaging.Mmk.Pdf
{
    #region その他

    /// <summary>
    /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
    /// </summary>
    /// <typeparam name="TRoot"></typeparam>
    internal class ImpIPdfRef<TRoot> : XmlElementInterfaceBase<XmlPdfRef, TRoot>, IPdfRef
    {
        #region プロパティ

        /// <summary>
        /// PDFRefインスタンス格納用プロパティ
        /// </summary>
        public XmlPdfRef PdfRef
        {
            // Returns the wrapped element itself; ImpIReference.IndexOfPdfRef uses it to find the
            // entry in PdfRefs by reference.
            get { return m_element; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        /// <param name="root"></param>
        /// <param name="pdf"></param>
        public ImpIPdfRef(GalsavoPackage packEntry, PackagePart packagePart, TRoot root, XmlPdfRef pdf)
            : base(packEntry, packagePart, root, pdf)
        { }

        #endregion

        #region IPdfRef メンバ

        /// <summary>
        /// PDF参照のプロパティを設定/取得する
        /// </summary>
        /// <returns></returns>
        public IPdf Ref
        {
            get
            {
                if (m_element != null)
                {
                    // The stored name is resolved on each read, so the result follows later
                    // changes to the PDF list. null comes back when there is no element or the
                    // document has no PDF info; otherwise the PDF info lookup decides what happens
                    // for an unknown name.
                    IPdfInfo pdfInfo = m_packEntry.GetDocument().GetPdfInfo();

                    if (pdfInfo != null)
                        return pdfInfo.GetPdf(m_element.Ref);
                }

                return null;
            }

            set
            {
                if (m_element != null)
                {
                    // Only the PDF's name is stored, not the object, so the link is kept by that
                    // name alone.
                    m_element.Ref = value.Name;
                    Modified();
                }
            }
        }

        /// <summary>
        /// PDF参照のプロパティを設定/取得する
        /// </summary>
        /// <returns></returns>
        public UInt16 PageNum
        {
            get
            {
                // Page is a UInt16, so values range from 0 to 65535. With no element, reads give 0
                // and writes are ignored.
                if (m_element != null)
                    return m_element.Page;

                return 0;
            }

            set
            {
                if (m_element != null)
                {
                    m_element.Page = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// PDF参照のプロパティを設定/取得する
        /// </summary>
        /// <returns></returns>
        public double PageAngle
        {
            get
            {
                if (m_element != null)
                    return m_element.Rotation;

                return 0.0;
            }

            set
            {
                if (m_element != null)
                {
                    m_element.Rotation = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// 拡大縮小設定を設定/取得する
        /// </summary>
        public ScalingType EnlargeScaling
        {
            get
            {
                if (m_element != null)
                    return m_element.EnlargeScaling;

                // AutoScale is only the fallback when there is no element. An element made by
                // AddPdfRef keeps whatever EnlargeScaling value it had on construction.
                return ScalingType.AutoScale;
            }

            set
            {
                if (m_element != null)
                {
                    m_element.EnlargeScaling = value;
                    Modified();
                }
            }
        }

        /// <summary>
        /// PDF参照名を取得する
        /// </summary>
        public string RefName
        {
            // Gives the raw stored name, whereas Ref resolves that name to the PDF itself.
            get { return m_element.Ref; }
        }

        #endregion
    }

    /// <summary>
    /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
    /// </summary>
    /// <typeparam name="TRoot"></typeparam>
    internal class ImpIReference<TRoot> : XmlElementInterfaceBase<XmlReference, TRoot>, IReference
    {
        #region コンストラクタ

        /// <summary>
        /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        /// <param name="rootElement"></param>
        /// <param name="element"></param>
        public ImpIReference(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlReference element)
            : base(packEntry, packagePart, rootElement, element)
        { }

        #endregion

        #region IReference メンバ

        /// <summary>
        /// 指定されたIndexのPdfRefインスタンスを取得する
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IPdfRef GetPdfRef(Int32 index)
        {
            // Each call wraps the list entry itself, so edits through the result change this
            // reference. Out-of-range indexes throw from List<T>.
            if (m_element != null)
                return new ImpIPdfRef<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                                                    m_element.PdfRefs[index]);

            return null;
        }

        /// <summary>
        /// 末尾にPdfRefインスタンス作成
        /// </summary>
        /// <param name="pdf"></param>
        public IPdfRef AddPdfRef(IPdf pdf, UInt16 page, double rotation)
        {
            if (m_element != null)
            {
                // EnlargeScaling is not set here and keeps the new object's default. The PDF is
                // linked only through pdf.Name, which is not checked against the PDF list.
                XmlPdfRef pdfref = new XmlPdfRef();
                pdfref.Ref = pdf.Name;
                pdfref.Page = page;
                pdfref.Rotation = rotation;

                m_element.PdfRefs.Add(pdfref);
                Modified();
                return new ImpIPdfRef<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                                                    pdfref);
            }

            return null;
        }

        /// <summary>
        /// 指定されたIndexのPdfRefインスタンスを削除する
        /// </summary>
        /// <param name="index"></param>
        public void DeletePdfRef(Int32 index)
        {
            if (m_element != null)
            {
                m_element.PdfRefs.RemoveAt(index);
                Modified();
            }
        }

        /// <summary>
        /// 全てのPdfRefインスタンスを削除する
        /// </summary>
        public void DeleteAllPdfRef()
        {
            if (m_element != null)
            {
                // Clear removes only the PdfRef entries; the PDFs they name stay in the PDF list.
                m_element.PdfRefs.Clear();
                Modified();
            }
        }

        /// <summary>
        /// 指定したPdfRefINSTANSEのIndexを取得する
        /// </summary>
        public int IndexOfPdfRef(IPdfRef pdfRef)
        {
            // The cast needs the same TRoot as this wrapper, so another IPdfRef implementation or
            // root type throws InvalidCastException. Matching is by reference, so -1 comes back
            // for an entry no longer in PdfRefs.
            if (m_element != null)
                return m_element.PdfRefs.IndexOf(((ImpIPdfRef<TRoot>)pdfRef).PdfRef);

            return -1;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 参照インスタンスが持つPDF参照インスタンスの数
        /// </summary>
        public Int32 PdfRefCount
        {
            get
            {
                if (m_element != null)
                    return m_element.PdfRefs.Count;

                return 0;
            }
        }

        #endregion
    }

    /// <summary>
    /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
    /// </summary>
    internal class ImpIPdfInfo : XmlPartsInterfaceBase<XmlPdfInfo>, IPdfInfo
    {
        #region コンストラクタ

        /// <summary>
        /// XPSgPackagePartにアクセスするInterfaceが持つ処理の中で、PackagePartに対する具体的な操作を受け持つ
        /// </summary>
        /// <param name="packEntry"></param>
        /// <param name="packagePart"></param>
        internal ImpIPdfInfo(GalsavoPackage packEntry, PackagePart packagePart)
            : base(packEntry, packagePart)
        { }

        #endregion

        #region IPdfInfo メンバ

        /// <summary>
        /// PDF参照名が一致するXmlPdfを探しその元に実体をラップしたImpIPdfを返す
        /// </summary>
        /// <param name="refName"></param>
        /// <returns></returns>
        public IPdf GetPdf(string refName)
        {
            ValidateInstanse();
            // Only null is rejected here. An empty name goes on to the search and, without a
            // match, ends in the not-found ArgumentException below. Names are compared with
            // string.Equals, which is ordinal and case-sensitive.
            if ((refName == null))
                throw new ArgumentException("PDF参照名はnullや空文字以外を指定する必要があります。", "refName");

            //指定した参照名を持つPDF情報を探す
            foreach (XmlPdf pdf in m_xmlInstanse.PdfList)
            {
                if (pdf.Name.Equals(refName))
                    return new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, pdf);
            }

            //見つからなかった場合はエラー
            throw new ArgumentException("指定した参照名を持つPDFは存在しません。\nName : " + refName, "refName");
        }

        /// <summary>
        /// 指定されたIndexのXmlPdfの実体をラップしたImpIPdfを返す
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IPdf GetPdfFromIndex(int index)
        {
            ValidateInstanse();
            // index is a position in PdfList, which keeps the order in which CreatePdf appended
            // entries.
            return new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.PdfList[index]);
        }

        /// <summary>
        /// PdfList内に新規XmlPdfを追加し、実体をラップしたImpIPdfを返す
        /// </summary>
        /// <param name="refName">PDF参照名</param>
        /// <returns></returns>
        public IPdf CreatePdf(string refName, string pdfPath, string thumbPath)
        {
            // Names must be unique across PdfList, because GetPdf and DeletePdf act on the first
            // match and PdfRef entries link to a PDF by name alone.
            ValidateInstanse();

            //PDF参照名がnullか空ではないか
            if ((refName == null) || (refName != null && refName.Length == 0))
                throw new ArgumentException("PDF参照名はnullや空文字以外を指定する必要があります。", "refName");

            //PDF参照名が既にあるかチェックする
            foreach (XmlPdf pdf in m_xmlInstanse.PdfList)
            {
                if (pdf.Name.Equals(refName))
                    throw new ArgumentException("指定された参照名はすでに使用されています。\nName : " + refName, "refName");
            }


            //新規PDF情報を作成する
            XmlPdf xmlPdf = new XmlPdf();
            // The entry is added after its data is stored, so if SetPdfData or SetThumbnail
            // throws, no entry with this name stays in the list.
            xmlPdf.Name = refName;

            ImpIPdf ipdf = new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, xmlPdf);
            ipdf.SetPdfData(pdfPath);
            ipdf.SetThumbnail(thumbPath);

            //PDF参照名を加えたPDF情報XmlをPDF情報リストへ加える
            m_xmlInstanse.PdfList.Add(xmlPdf);
            Modified();

            // The returned wrapper works on the same XmlPdf object that was just added to the
            // list.
            return ipdf;
        }

        /// <summary>
        /// PDF参照名が一致するするXmlPdfを削除する
        /// </summary>
        /// <param name="refName"></param>
        public void DeletePdf(string refName)
        {
            ValidateInstanse();
            //PDF参照名がnullか空ではないか
            if ((refName == null) || (refName != null && refName.Length == 0))
                throw new ArgumentException("PDF参照名はnullや空文字以外を指定する必要があります。", "refName");

            foreach (XmlPdf pdf in m_xmlInstanse.PdfList)
            {
                //指定した参照名ならば，該当するパートとサムネイルパートを削除する
                if (pdf.Name.Equals(refName))
                {
                    // The PDF's stored binary data is deleted first, and only then is the entry
                    // taken out of the list.
                    ImpIPdf iPdf = new ImpIPdf(m_packEntry, m_packagePart, m_xmlInstanse, pdf);
                    iPdf.DeleteAllBinData();

                    m_xmlInstanse.PdfList.Remove(pdf);
                    Modified();

                    // Returning right after Remove keeps the foreach from advancing over a changed
                    // list, which List<T> would report with InvalidOperationException.
                    return;
                }
            }

            throw new ArgumentException("指定した参照名を持つPDFは存在しません。\nName : " + refName, "refName");
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// PdfInfo内に保存されているPdfの数
        /// </summary>
        public int PdfCount
        {
            get
            {
                ValidateInstanse();
                return m_xmlInstanse.PdfList.Count;
            }
        }

        #endregion
    }

    #endregion
}
