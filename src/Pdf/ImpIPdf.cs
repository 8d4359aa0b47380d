/*
 * Exposes one PDF entry of the document through COM. Its fields live in an XML element
 * (m_element), while the PDF bytes and the thumbnail image are stored as separate package parts
 * linked from m_packagePart by relationships. The element keeps only the relationship ids, in
 * Source and ThumbnailSource. The getters resolve that id to a part and copy it to a file. The
 * setters open the input, delete the old part and relationship, write a new GUID-named part, then
 * link it and store the new id. Every change calls Modified.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Permissions;
using System.Security.Cryptography;
using Galsavo.Packaging.Mmk;

namespace Galsavo.Packaging.Mmk.Pdf
{
  /// <summary>
  /// [COM]PDFの実装
  /// </summary>
  class ImpIPdf : XmlElementInterfaceBase<XmlPdf, XmlPdfInfo>, IPdf
  {
    /// <summary>
    /// パッケージのフォルダ情報を取得するための一時的な格納先
    /// </summary>
    string m_thumbnailDir = PackageHelper.GetPartDir(RelationshipType.Pdfthumb);
    /// <summary>
    /// Folder prefix for new PDF part URIs; the thumbnail folder above plays the same role for
    /// images.
    /// </summary>
    string m_pdfDir       = PackageHelper.GetPartDir(RelationshipType.Pdf);

    /// <summary>
    /// PDFコンストラクタ
    /// </summary>
    /// <param name="packEntry">パッケージへのポインタ</param>
    /// <param name="packagePart">パッケージへのパート</param>
    /// <param name="pdfInfo">PDFの情報を格納したXmlへのポインタ</param>
    /// <param name="pdf">PDFの実データが格納されているXmlへのポインタ</param>
    public ImpIPdf(GalsavoPackage packEntry, PackagePart packagePart, XmlPdfInfo pdfInfo, XmlPdf pdf)
      : base(packEntry, packagePart, pdfInfo, pdf)
    {
    }

    /// <summary>
    /// サムネイルの取得
    /// </summary>
    /// <param name="outputPath">出力先パス</param>
    public void GetThumbnail(string outputPath)
    {
      // Without a part or element the call does nothing.
      if ((m_packagePart != null) && (m_element != null))
      {
        PackageRelationshipCollection relations = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Pdfthumb));
        PackageRelationship target = null;

        if (m_element.ThumbnailSource != null)
        {
          foreach (PackageRelationship rel in relations)
          {
            // The relationship is matched by the id stored in the element, not by position, so
            // other Pdfthumb relationships on the same part are ignored.
            if (rel.Id.Equals(m_element.ThumbnailSource))
            {
              target = rel;
              break;
            }
          }
          // A stale id or a missing part writes nothing and leaves no output file.
          if ((target != null) && (m_packagePart.Package.PartExists(target.TargetUri)))
          {
            PackagePart part = m_packagePart.Package.GetPart(target.TargetUri);
            using (FileStream outStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
            {
              using (Stream readStream = part.GetStream(FileMode.Open, FileAccess.Read))
              {
                readStream.CopyTo(outStream);
              }
            }
          }
        }
        else
        {
          // Only a missing thumbnail id is reported as an error; the other missing cases stay
          // silent.
          throw new System.InvalidOperationException();
        }
      }
    }

    /// <summary>
    /// サムネイルの設定
    /// </summary>
    /// <param name="inputPath">設定指定先パス</param>
    public void SetThumbnail(string inputPath)
    {
      // If the input file is missing, the call does nothing and the existing thumbnail is kept;
      // otherwise the input is opened first, and the old thumbnail is removed before the new one
      // is added.
      if ((m_packagePart != null) && (m_element != null) && (inputPath != null) && File.Exists(inputPath))
      {
        // Opening the input before DeleteThumbnail means a file that cannot be opened throws while
        // the old thumbnail still exists.
        FileStream fs_read = new FileStream(inputPath, FileMode.Open, FileAccess.Read);
        DeleteThumbnail();
        // 格納先作成
        string ext = Path.GetExtension(inputPath);
        // A relative URI of the form folder + GUID + extension, so repeated calls never reuse a
        // part name.
        Uri thumbnailUri = new Uri(m_thumbnailDir + System.Guid.NewGuid().ToString() + ext, UriKind.Relative);

        // 子台作成 パッケージ作成
        PackagePart part = m_packagePart.Package.CreatePart(thumbnailUri, PackageHelper.GetContentTypeStringFromExt(ext));

        // ファイルコピー
        using (fs_read)
        {
          // Writes the whole input into the new part.
          using (Stream stream_Write = part.GetStream(FileMode.Create, FileAccess.Write))
          {
            fs_read.CopyTo(stream_Write);
          }
        }
        // The relationship is created only after the data is written, and its generated id is what
        // the element stores.
        PackageRelationship rel =  m_packagePart.CreateRelationship(
                                      thumbnailUri,
                                      TargetMode.Internal,
                                      PackageHelper.GetRelationshipTypeString(RelationshipType.Pdfthumb)
                                      );
        m_element.ThumbnailSource = rel.Id;
        Modified();
      }
    }

    /// <summary>
    /// PDFの実データ取得
    /// </summary>
    /// <param name="outputPath"></param>
    public void GetPdfData(string outputPath)
    {
      // Without a part or element, or with no Source id, the call does nothing.
      if ((m_packagePart != null) && (m_element != null))
      {
        PackageRelationshipCollection relations = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Pdf));
        PackageRelationship target = null;

        if (m_element.Source != null)
        {
          foreach (PackageRelationship rel in relations)
          {
            if (rel.Id.Equals(m_element.Source))
            {
              target = rel;
              break;
            }
          }
          // A stale id or a missing part leaves no output file.
          if ((target != null) && (m_packagePart.Package.PartExists(target.TargetUri)))
          {
            PackagePart part = m_packagePart.Package.GetPart(target.TargetUri);
            using (FileStream outStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
            {
              using (Stream readStream = part.GetStream(FileMode.Open, FileAccess.Read))
              {
                readStream.CopyTo(outStream);
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// PDF実データ設定
    /// </summary>
    /// <param name="inputPath"></param>
    public void SetPdfData(string inputPath)
    {
      if ((m_packagePart != null) && (m_element != null))
      {
        // inputPath is opened before the old PDF is deleted, so a missing input file throws and
        // leaves the old data in place.
        FileStream fs_read = new FileStream(inputPath, FileMode.Open, FileAccess.Read);
        this.DeletePdf();
        // 格納先作成
        string ext = Path.GetExtension(inputPath);
        // The extension only shapes the part name; the content type below is always the PDF type.
        Uri pdfUri = new Uri(m_pdfDir + System.Guid.NewGuid().ToString() + ext, UriKind.Relative);

        // 子台作成 パッケージ作成
        PackagePart part = m_packagePart.Package.CreatePart(pdfUri, PackageHelper.GetContentTypeString(ContentType.Pdf));

        // ファイルコピー
        using (fs_read)
        {
          // The new part receives the whole input.
          using (Stream stream_Write = part.GetStream(FileMode.Create, FileAccess.Write))
          {
            fs_read.CopyTo(stream_Write);
          }
        }

        // The new relationship id replaces the old one in Source.
        PackageRelationship rel = m_packagePart.CreateRelationship(
                                      pdfUri,
                                      TargetMode.Internal,
                                      PackageHelper.GetRelationshipTypeString(RelationshipType.Pdf)
                                      );
        m_element.Source = rel.Id;
        Modified();
      }
    }

    /// <summary>
    /// PDFの名前(wptファイルに記載されている名前)
    /// </summary>
    public string Name
    {
      get
      {
        if (m_element != null)
        {
          // Read-only here; it is not changed through this interface.
          return m_element.Name;
        }
        return null;
      }
    }

    public string Title
    {
      get
      {
        if (m_element != null)
        {
          return m_element.Title;
        }
        return null;
      }
      set
      {
        if (m_element != null)
        {
          // Setting a value marks the entry as modified.
          m_element.Title = value;
          Modified();
        }
      }
    }

    public int PageCount
    {
      get
      {
        if (m_element != null)
        {
          return m_element.PageCount;
        }
        else
        {
          // With no element the count reads as 0.
          return 0;
        }
      }
      set
      {
        if (m_element != null)
        {
          // Any value is accepted as given.
          m_element.PageCount = value;
          Modified();
        }
      }
    }

    public void DeleteAllBinData()
    {
      // Removes the thumbnail first, then the PDF.
      this.DeleteThumbnail();
      this.DeletePdf();
    }

    /// <summary>
    /// サムネイルの削除
    /// </summary>
    private void DeleteThumbnail()
    {
      // Expects m_packagePart and m_element to be set; the public setters check both before
      // calling.
      PackageRelationshipCollection relations = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Pdfthumb));
      PackageRelationship target = null;

      if (m_element.ThumbnailSource != null)
      {
        foreach (PackageRelationship rel in relations)
        {
          if (rel.Id.Equals(m_element.ThumbnailSource))
          {
            target = rel;
            break;
          }
        }
        if (target != null)
        {
          if (m_packagePart.Package.PartExists(target.TargetUri))
          {
            // The part is deleted only if it exists, but the relationship is removed either way.
            m_packagePart.Package.DeletePart(target.TargetUri);
          }
          // ThumbnailSource keeps the old id; SetThumbnail overwrites it right after, and
          // otherwise GetThumbnail finds no match and writes nothing.
          m_packagePart.DeleteRelationship(target.Id);
          Modified();
        }
      }
    }

    /// <summary>
    /// PDFの実データ削除
    /// </summary>
    private void DeletePdf()
    {
      // Mirrors DeleteThumbnail for the PDF relationship and Source id.
      PackageRelationshipCollection relations = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Pdf));
      PackageRelationship target = null;

      if (m_element.Source != null)
      {
        foreach (PackageRelationship rel in relations)
        {
          if (rel.Id.Equals(m_element.Source))
          {
            target = rel;
            break;
          }
        }
        if (target != null)
        {
          if (m_packagePart.Package.PartExists(target.TargetUri))
          {
            m_packagePart.Package.DeletePart(target.TargetUri);
          }
          // Source keeps the old id until SetPdfData stores the new one.
          m_packagePart.DeleteRelationship(target.Id);
          Modified();
        }
      }
    }
  }
}
