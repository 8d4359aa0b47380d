/*
 * Manages one editable package file through a private work copy. Load copies the chosen file into
 * a new temporary file and opens that copy as a ZipPackage; CreateDocument starts an empty package
 * in a new temporary file; Save flushes the package and copies the temporary file over the target.
 * Between calls the package file stays open exclusively in m_packFileStream. The package, its
 * temporary stream and the cached document are released together by OnDispose, and the package is
 * registered in PackageStore under a per-instance URI while open. Progress goes to two native
 * functions, and failures surface as the RP exception types declared at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Cryptography;
using Galsavo.Packaging;
using Galsavo.Packaging.Mmk.Document;

namespace Galsavo.Packaging.Mmk
{
  /// <summary>
  /// パッケージ基底クラス
  /// </summary>
  [ComVisible(true)]
  [Guid("22FE5761-1131-49B3-B1E5-39A0001C4197")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("GalsavoPackageMmkLib.GalsavoPackage")]
  [ComSourceInterfaces(typeof(IProgressEvent))]
  public class GalsavoPackage : IPackage, System.IDisposable
  {
    /// <summary>
    /// パッケージのバージョン
    /// </summary>
    static private string m_specVersion;
    /// <summary>
    /// Name of the subfolder under the system temp path that holds every work file; ClearTempFile
    /// deletes this whole folder.
    /// </summary>
    static private string m_tempDirName;

    /// <summary>
    /// パッケージ
    /// </summary>
    private ZipPackage m_zipPackage;

    /// <summary>
    /// パッケージストア
    /// </summary>
    private Uri m_packStoreUri = new Uri("http://packages.example/common/2010/12/mem-package" + "+" + Guid.NewGuid().ToString(), UriKind.Absolute);
    
    /// <summary>
    /// Xmlシリアライザー
    /// </summary>
    private PackageXmlSerializer m_serializer = PackageXmlSerializer.GetInstanse();

    /// <summary>
    /// 作業一時ファイルのパス
    /// </summary>
    private string m_tempPackagePath = null;
    /// <summary>
    /// パッケージファイルのパス
    /// </summary>
    private string m_packagePath;
    /// <summary>
    /// パッケージファイルのストリーム
    /// </summary>
    private System.IO.FileStream m_packFileStream;
    /// <summary>
    /// 作業一時ファイルのストリーム
    /// </summary>
    private System.IO.Stream m_tempPackStream;

    /// <summary>
    /// ドキュメントURI
    /// </summary>
    private Uri m_documentUri = PackageHelper.GetPartUri(RelationshipType.Document, "document.rd");
    /// <summary>
    /// サムネイルURI
    /// </summary>
    private Uri m_thumbnailUri = PackageHelper.GetPartUri(RelationshipType.PackThumbnail, "packthumb.png");

    /// <summary>
    /// ドキュメントデータのキャッシュ
    /// </summary>
    private ImpIDocument m_cashDocument = null;
    /// <summary>
    /// 破棄チェック
    /// </summary>
    private bool m_blDisp = false;

    // プログレス
    /// <summary>
    /// ファイルオープン時のプログレスイベント
    /// </summary>
    /// <param name="parsentage"> 進捗状態</param>
    /// <returns></returns>
    [DllImport("belritoGalsavoPackageHelper.dll", EntryPoint = "_OpenProgress")]
    internal extern static UInt64 _OpenProgress(double parsentage);
    /// <summary>
    /// ファイルセーブ時のプログレスイベント
    /// </summary>
    /// <param name="parsentage"> 進捗状態</param>
    /// <returns></returns>
    [DllImport("belritoGalsavoPackageHelper.dll", EntryPoint = "_SaveProgress")]
    internal extern static UInt64 _SaveProgress(double parsentage);
    // End プログレス

    /// <summary>
    /// 静的コンストラクタ
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
    static GalsavoPackage()
    {
      // アセンブリのFileSpecVersion属性取得
      m_specVersion = "";
      // Set here rather than at the declaration so that it has a value before ClearTempFile below
      // builds the folder path from it.
      m_tempDirName = "PackageTempByMailMaiking";

      // Only the first FileSpecVersion attribute is used; without one the version stays an empty
      // string, and CreateDocument and Save stamp that empty value into documents.
      Object[] Attrs = Assembly.GetAssembly(typeof(GalsavoPackage)).GetCustomAttributes(typeof(FileSpecVersionAttribute), false);
      if (Attrs != null && Attrs.Length > 0)
      {
        m_specVersion = ((FileSpecVersionAttribute)Attrs[0]).Version;
      }
      // Removes work files left in the shared temp folder before any instance of this class
      // creates a new one.
      ClearTempFile();
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
    }

    /// <summary>
    /// Handler registered for the whole application domain; its body is empty.
    /// </summary>
    static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
    }

    #region 構築/破棄
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GalsavoPackage()
    {
    }

    /// <summary>
    /// ファイナライザ
    /// </summary>
    ~GalsavoPackage()
    {
      // Runs only if Dispose was never called, because Dispose suppresses finalization.
      if (!m_blDisp)
      {
        Dispose(false);
      }
    }

    [ComVisibleAttribute(false)]
    public void Dispose()
    {
      // Both paths lead to the same cleanup; the disposing flag is passed through to OnDispose,
      // which does not branch on it.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    [ComVisibleAttribute(false)]
    protected virtual void Dispose(bool disposing)
    {
      // The flag makes a second call a no-op, so an explicit Dispose followed by finalization
      // releases nothing twice.
      if (!m_blDisp)
      {
        // The package file stream is closed here and not in OnDispose, because Load and
        // CreateDocument call OnDispose while they still need to decide what to do with this
        // stream.
        if (m_packFileStream != null)
        {
          m_packFileStream.Close();
          m_packFileStream.Dispose();
          m_packFileStream = null;
        }

        // Releases the work copy and the cached document after the package file handle is gone.
        OnDispose(disposing);
      }
      m_blDisp = true;
    }

    /// <summary>
    /// Releases the document, package, temporary stream and work file, in that order, and leaves
    /// m_packFileStream untouched. The cached document goes first, before the package whose part it
    /// reads.
    /// </summary>
    private void OnDispose(bool disposing)
    {
      if (m_cashDocument != null)
      {
        m_cashDocument.Dispose();
        m_cashDocument = null;
      }

      if (m_zipPackage != null)
      {
        // Removing the store entry frees m_packStoreUri, so a later Load or CreateDocument can
        // register a new package under the same URI.
        PackageStore.RemovePackage(m_packStoreUri);
        m_zipPackage = null;
      }
      if (m_tempPackStream != null)
      {
        // The temporary stream is disposed only after the package that was opened on it is
        // dropped.
        m_tempPackStream.Dispose();
        m_tempPackStream = null;
      }

      // Each instance keeps its own work file path, so only this instance's work file is deleted
      // here.
      if (File.Exists(m_tempPackagePath))
      {
        // A failed delete is ignored and the path is cleared anyway.
        try
        {
          File.Delete(m_tempPackagePath);
        }
        catch (Exception)
        {
        }
        m_tempPackagePath = null;
      }
      // Clearing the path means a later Save has no fallback file until Load or Save records a new
      // one.
      m_packagePath = null;
      // Afterwards the whole shared work folder is removed as well; any failure there is ignored.
      ClearTempFile();
    }
    #endregion

    /// <summary>
    /// 読込済かチェック
    /// </summary>
    /// <param name="package">パッケージ</param>
    /// <returns>true: 読込済 flase: 失敗 </returns>
    public bool CheckFormat(System.IO.Packaging.ZipPackage package)
    {
      // A null package counts as unrecognized and returns false.
      if (package != null)
      {
        // The first Document relationship whose target part exists is accepted, and its URI
        // replaces m_documentUri even when the package being checked is not yet this instance's
        // own.
        PackageRelationshipCollection relationsType = package.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Document));
        foreach (PackageRelationship relationship in relationsType)
        {
          Uri uri = relationship.TargetUri;
          if (package.PartExists(uri))
          {
            m_documentUri = uri;
            return true;
          }
        }
      }
      return false;
    }

    #region コンテナ操作

    /// <summary>
    /// 開かれているパッケージのファイルパス
    /// </summary>
    public string PackagePath
    {
      get
      {
        return m_packagePath;
      }
    }

    /// <summary>
    /// パッケージが開かれているかどうか
    /// </summary>
    public bool IsPackageOpened
    {
      get
      {
        // The package counts as open exactly while a temporary work stream exists; OnDispose
        // clears that stream.
        return m_tempPackStream != null;
      }
    }

    /// <summary>
    /// 更新チェック
    /// </summary>
    public bool IsModified { get; internal set; }

    /// <summary>
    /// パッケージがサポートするバージョン
    /// </summary>
    public string SuportFileSpecVer { get { return GalsavoPackage.m_specVersion; } }

    /// <summary>
    /// パッケージ操作前 Open不安状態チェック
    /// </summary>
    private void ValidateOpened()
    {
      // Guards every operation that needs the work copy; it throws RPNotOpenedException before
      // Load or CreateDocument succeeds, and again after disposal.
      if (!IsPackageOpened)
        throw new RPNotOpenedException();
    }

    /// <summary>
    /// 一時ファイルの保存先を作成する。
    /// </summary>
    /// <returns></returns>
    private static string GetPackageTempFileName()
    {
      // Path.GetTempPath ends with a separator, so plain concatenation yields the folder path; the
      // folder is recreated if ClearTempFile removed it.
      if (!Directory.Exists(System.IO.Path.GetTempPath() + GalsavoPackage.m_tempDirName))
      {
        Directory.CreateDirectory(System.IO.Path.GetTempPath() + GalsavoPackage.m_tempDirName);
      }
      // Each call returns a new GUID-named path, for example
      // "<temp>PackageTempByMailMaiking\<guid>.temp", so two instances never share a work file.
      return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                        "{0}{1}\\{2}.temp",
                                          System.IO.Path.GetTempPath(),
                                          GalsavoPackage.m_tempDirName,
                                          System.Guid.NewGuid().ToString());
    }

    /// <summary>
    /// テンポラリ作業ファイルを消す。
    /// </summary>
    private static void ClearTempFile()
    {
      // Deletes the folder recursively, so the work files of every instance in it are targeted,
      // not only this one's.
      try
      {
        if (Directory.Exists(System.IO.Path.GetTempPath() + GalsavoPackage.m_tempDirName))
        {
          Directory.Delete(System.IO.Path.GetTempPath() + GalsavoPackage.m_tempDirName, true);
        }
      }
      catch (Exception)
      {
        // 失敗しても無視。
      }
    }
    #endregion

    #region 保存読込
    /// <summary>
    /// 開封したパッケージを保存
    /// </summary>
    /// <param name="filePath">保存先ファイル名</param>
    [System.Security.SecurityCritical]
    public void Save(string filePath)
    {
      // Save needs an open work copy, from Load or CreateDocument.
      ValidateOpened();

      // A bare file name has an empty directory part, which Directory.Exists rejects, so Save
      // expects a path that includes a folder.
      if (!Directory.Exists(Path.GetDirectoryName(filePath)))
      {
        throw new RPDirectoryNotFoundException(Path.GetDirectoryName(filePath));
      }
      // ファイルストリームを作り直す。
      if (m_packFileStream != null)
      {
        // The old handle is closed before the target is opened, so saving over the file that is
        // currently open does not collide with its own exclusive lock.
        m_packFileStream.Close();
        m_packFileStream.Dispose();
      }
      try
      {
        // FileMode.Create truncates an existing target, so its old content is lost before the copy
        // starts.
        m_packFileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        // The recorded path always names the file that m_packFileStream holds.
        m_packagePath = filePath;
      }
      catch (Exception)
      {
        // 子台と同じファイルにしてしまった際保存継続に失敗
        if (m_packagePath != null)
        {
          // If the target cannot be opened, saving falls back to the current package file, which
          // is truncated like a new target; when there is no current path, the error is rethrown.
          m_packFileStream = new System.IO.FileStream(m_packagePath, System.IO.FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        }
        else
        {
          // With no current path, as after CreateDocument, the open error reaches the caller
          // unchanged.
          throw;
        }
      }

      // The whole save reports progress on one 0–100 scale.
      OnSaveProgress(0.0);
      // ドキュメントをコミットする。
      m_cashDocument.FileSpecVer = SuportFileSpecVer;
      // The document XML is written into its package part before the package is flushed; otherwise
      // the flush would not include the latest edits.
      m_cashDocument.Commit();
      // Commit takes the range 0–10 and the flush takes 10–20.
      OnSaveProgress(10.0);

      // パッケージをフラッシュしてファイルに吐き出す
      m_zipPackage.Flush();
      // After the flush the temporary file holds the complete package.
      OnSaveProgress(20.0);

      // 吐かれたファイルの内容をコピーする。
      long oldPosition = m_tempPackStream.Position;
      // Both streams are rewound so the target receives the package from its first byte.
      m_tempPackStream.Seek(0, SeekOrigin.Begin);
      m_packFileStream.Seek(0, SeekOrigin.Begin);
      // The copy takes the remaining 80 points of the scale; for example, halfway through the copy
      // reports 20 + 50 × 0.8 = 60.
      m_tempPackStream.ProgressCopyStream(m_packFileStream, progress =>
      {
        return OnSaveProgress(20.0 + progress * 0.8);
      });
      // The old position is restored because the open ZipPackage keeps working on this same
      // stream.
      m_tempPackStream.Seek(oldPosition, SeekOrigin.Begin);

      // ファイルのクローズはDispose。
      // コミットしたのでfalseに
      IsModified = false;

      // An error above reaches the caller, so a failed save is reported and IsModified stays true
      // unless the failure came after it was cleared.
      OnSaveProgress(100.0);
    }

    /// <summary>
    /// パッケージを開く。
    /// </summary>
    /// <param name="filePath">開くパッケージのファイルパス</param>
    [System.Security.SecurityCritical]
    public void Load(string filePath)
    {
      // プログレス初期化
      OnOpenProgress(0.0);

      // A missing file is reported before any state changes, so the current package stays open.
      if (!File.Exists(filePath))
      {
        throw new RPFileNotFoundException(filePath);
      }

      // Holds the new file handle until the old package is released; the catch blocks below close
      // it if any step fails.
      System.IO.FileStream packNewFileStream = null;
      ZipPackage newPackage = null;

      // 最初に一時ファイルじゃなかった時のみ
      // Xmlドキュメントのチェック読込
      bool isCurrentFile = filePath.Equals(m_packagePath);
      // Loading a different file first checks its format through a throw-away package, so a bad
      // file fails before the current package is released. Reloading the current path skips this
      // check and reuses the handle that is already open.
      if (!isCurrentFile)
      {
        try
        {
          // Exclusive sharing keeps other processes out for as long as this instance keeps the
          // file as its package file.
          packNewFileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, FileAccess.ReadWrite, FileShare.None);
          using (newPackage = (ZipPackage)Package.Open(packNewFileStream, FileMode.Open, FileAccess.ReadWrite))
          {
            if (!CheckFormat(newPackage))
            {
              throw new FileFormatException();
            }
          }
          // The check moved the stream position, and the copy below must start at the first byte.
          packNewFileStream.Seek(0, System.IO.SeekOrigin.Begin);
        }
        catch (Exception)
        {
          if (packNewFileStream != null)
          {
            packNewFileStream.Close();
            packNewFileStream.Dispose();
            packNewFileStream = null;
          }
          throw;
        }
      }
      else
      {
        // m_packFileStream stays open through OnDispose, so the current file can be read again
        // without reopening it.
        m_packFileStream.Seek(0, System.IO.SeekOrigin.Begin);
        packNewFileStream = m_packFileStream;
      }
      // ここまで到達するという事はxpsファイルは満たしている。

      try
      {
        // OnDispose clears m_packagePath, which is why isCurrentFile was taken beforehand.
        OnDispose(true);
        // 子台が一時ファイル以外をOpenしていて、かつ
        // 一時ファイルとして新たなパッケージを作る際にはパッケージを解放する。
        if (m_packFileStream != null && !isCurrentFile)
        {
          // The old file handle is closed only when a different file replaces it; when the same
          // file is reloaded, this handle is the new one.
          m_packFileStream.Close();
          m_packFileStream.Dispose();
          m_packFileStream = null;
        }

        // 保存ファイルストリーム
        m_packFileStream = packNewFileStream;
        // 保存ファイルパス
        m_packagePath = filePath;

        // 一時ファイル名取得
        m_tempPackagePath = GetPackageTempFileName();

        // 一時ファイルストリーム作成 
        m_tempPackStream = new System.IO.FileStream(m_tempPackagePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, FileShare.None);

        // 元ファイルの中身を吐き出す。
        packNewFileStream.ProgressCopyStream(m_tempPackStream, progress =>
        {
          // The copy fills 0–90 of the load progress, so a copy at 50% reports 45; the rest is
          // parsing and the final 100.
          return OnOpenProgress(progress * 0.9);
        });

        // Zipパッケージを作成
        m_zipPackage = (ZipPackage)Package.Open(m_tempPackStream, FileMode.Open, FileAccess.ReadWrite);

        // パッケージストアに追加
        PackageStore.AddPackage(m_packStoreUri, m_zipPackage);

        // ドキュメントXmlを探す。
        if (CheckFormat(m_zipPackage))
        {
          // Parses the document once and caches it, so later GetDocument calls return the same
          // object.
          GetDocument();
        }
        else
        {
          throw new FileFormatException();
        }
        // A freshly loaded package has no unsaved changes.
        IsModified = false;
        OnOpenProgress(100.0);
      }
      catch (Exception)
      {
        // パッケージストアから削除
        PackageStore.RemovePackage(m_packStoreUri);
        // On failure the state is reset to not opened, and the file handle is released too.
        OnDispose(true);
        // Unlike a failed format check, any failure here also drops the package file handle,
        // leaving no file open.
        if (m_packFileStream != null)
        {
          m_packFileStream.Dispose();
          m_packFileStream = null;
        }
        throw;
      }
    }
    #endregion // 保存読込

    #region ドキュメント

    /// <summary>
    /// ドキュメントを開く
    /// </summary>
    /// <returns>成功場合はドキュメント→ファイルが無い場合 NULL 失敗場合は上がない。</returns>
    public Document.IDocument GetDocument()
    {
      // Throws when nothing is open.
      ValidateOpened();
      if ((m_zipPackage != null))
      {
        // Unlike CheckFormat this loop does not stop early: the last Document relationship with an
        // existing part decides m_documentUri.
        PackageRelationshipCollection relationsType = m_zipPackage.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Document));
        foreach (PackageRelationship relationship in relationsType)
        {
          Uri uri = relationship.TargetUri;
          if (m_zipPackage.PartExists(uri))
          {
            m_documentUri = uri;
          }
        }
      }
      // The cache wins: once a document is created it is returned as it is. If the document part
      // is missing and nothing is cached, the result is null.
      if ((m_cashDocument == null) && (m_zipPackage.PartExists(m_documentUri)))
      {
        m_cashDocument = new ImpIDocument(this, m_zipPackage.GetPart(m_documentUri));
        m_cashDocument.ParseXML();
      }
      return m_cashDocument;
    }
    
    /// <summary>
    /// ドキュメントを作成
    /// </summary>
    /// <returns></returns>
    public Document.IDocument CreateDocument(AppType appType)
    {
      // パッケージ解放
      OnDispose(true);

      try
      {
        // A new document has no package file yet, and OnDispose has already cleared m_packagePath,
        // so the first Save must name a target and has no fallback path.
        if (m_packFileStream != null)
        {
          m_packFileStream.Dispose();
          m_packFileStream = null;
        }
        // 作業一時ファイル名取得
        m_tempPackagePath = GetPackageTempFileName();
        // 作業一時ファイルオープン
        m_tempPackStream = new System.IO.FileStream(m_tempPackagePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, FileShare.None);
        // Zipパッケージ作成
        m_zipPackage = (ZipPackage)Package.Open(m_tempPackStream, FileMode.Create, FileAccess.ReadWrite);
        // パッケージストアに追加
        PackageStore.AddPackage(m_packStoreUri, m_zipPackage);

        // ドキュメントファイルの親子関係作成、ドキュメントパッケージの作成
        m_zipPackage.CreateRelationship(m_documentUri, TargetMode.Internal, PackageHelper.GetRelationshipTypeString(RelationshipType.Document));
        // The document part is created at m_documentUri, which may still hold a URI taken from an
        // earlier loaded package rather than the default document.rd.
        PackagePart partDocument = m_zipPackage.CreatePart(m_documentUri, PackageHelper.GetContentTypeString(ContentType.Document));

        // ドキュメント作成
        m_cashDocument = new ImpIDocument(this, partDocument);
        // A new XML instance is set up instead of parsing, since the part is empty.
        m_cashDocument.InitializeXmlInstanse();
        m_cashDocument.TargetApp = appType;
        m_cashDocument.FileSpecVer = SuportFileSpecVer;
        // Marked modified at once, because the new package exists only in the work file until
        // Save.
        IsModified = true;
      }
      catch (Exception)
      {
        // A failed creation leaves the instance not opened.
        OnDispose(true);
        throw;
      }
      return m_cashDocument;
    }

    #endregion

    #region パッケージ操作
    /// <summary>
    /// サムネイルの呼び出し
    /// </summary>
    /// <param name="outputPath">出力先パス</param>
    /// <returns></returns>
    public void GetThumbnail(string outputPath)
    {
      // Throws RPNotOpenedException when nothing is open.
      ValidateOpened();
      if (!Directory.Exists(Path.GetDirectoryName(outputPath)))
      {
        throw new RPDirectoryNotFoundException(Path.GetDirectoryName(outputPath));
      }

      Uri thumbnailUri = null;

      // Thumbnailのリレーションを取得。
      foreach (PackageRelationship rel in m_zipPackage.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.PackThumbnail)))
      {
        // Only the first PackThumbnail relationship is used.
        thumbnailUri = rel.TargetUri;
        break;
      }

      // Thumbnail実体を取得
      PackagePart part = null;
      // No relationship, or no part returned for its target, ends in an ApplicationException
      // without creating the output file.
      if (thumbnailUri == null || (part = m_zipPackage.GetPart(thumbnailUri)) == null)
      {
        throw new System.ApplicationException();
      }

      // FileMode.Create overwrites an existing output file.
      using (FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
      {
        using (System.IO.Stream stream = part.GetStream())
        {
          stream.CopyTo(fs);
        }
      }
    }
    /// <summary>
    /// サムネイルの設定
    /// </summary>
    /// <param name="inputPath">入力元パス</param>
    /// <returns></returns>
    public void SetThumbnail(string inputPath)
    {
      ValidateOpened();
      if (!File.Exists(inputPath))
      {
        // A missing input is reported before the old thumbnail is touched.
        throw new RPFileNotFoundException(inputPath);
      }
      PackageRelationshipCollection relations = m_zipPackage.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.PackThumbnail));
      List<string> ids = new List<string>();

      // サムネール実書が載っているパスを削除
      foreach (PackageRelationship rel in relations)
      {
        // Every existing thumbnail part is removed, so at most one remains after the call.
        m_zipPackage.DeletePart(rel.TargetUri);
        // Relationship ids are collected and deleted in a second loop, because deleting them while
        // enumerating the collection would change it during enumeration.
        ids.Add(rel.Id);
      }

      // リレーションを解除
      foreach (string id in ids)
      {
        m_zipPackage.DeleteRelationship(id);
      }
      
      // 格納先作成
      string ext = Path.GetExtension(inputPath);
      // A GUID name keeps the input extension, for example "pic.png" becomes "<guid>.png", and the
      // extension also selects the content type.
      string thumbName = Guid.NewGuid().ToString() + ext;
      Uri uri = PackageHelper.GetPartUri(RelationshipType.PackThumbnail, thumbName);
      
      // 子台作成
      m_zipPackage.CreateRelationship(
        uri,
        TargetMode.Internal,
        PackageHelper.GetRelationshipTypeString(RelationshipType.PackThumbnail)
        );

      // パッケージ作成
      PackagePart part = m_zipPackage.CreatePart(uri, PackageHelper.GetContentTypeStringFromExt(ext));

      // ファイルコピー
      using (FileStream fs_read = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
      {
        // The new part is empty, so the input fills it from the start.
        using (Stream stream_Write = part.GetStream(FileMode.Open, FileAccess.Write))
        {
          fs_read.CopyTo(stream_Write);
        }
      }
      // Only the work copy changed; Save writes it to the package file.
      IsModified = true;
      return;
    }


    #endregion

    /// <summary>
    /// ファイルオープン時のプログレス通知
    /// </summary>
    /// <param name="parsentage"> 進捗状態</param>
    /// <returns></returns>
    [System.Security.SecurityCritical]
    internal UInt64 OnOpenProgress(double parsentage)
    {
      // The value returned by the native progress function is passed back to the caller unchanged.
      return _OpenProgress(parsentage);
    }

    /// <summary>
    /// ファイルセーブ時のプログレス通知
    /// </summary>
    /// <param name="parsentage"> 進捗状態</param>
    /// <returns></returns>
    [System.Security.SecurityCritical]
    internal UInt64 OnSaveProgress(double parsentage)
    {
      // Same forwarding as OnOpenProgress, for save progress.
      return _SaveProgress(parsentage);
    }
  }

  /// <summary>
  /// パッケージ内に存在しないディレクトリ例外
  /// </summary>
  public class RPDirectoryNotFoundException : DirectoryNotFoundException
  {
    /// <summary>
    /// The message embeds the directory that was checked.
    /// </summary>
    public RPDirectoryNotFoundException(string dirName)
      : base(string.Format(errFormat, dirName))
    {

    }
    /// <summary>
    /// Shared format with one slot, for the directory name.
    /// </summary>
    static private string errFormat = "指定したディレクトリは存在しません。\nDir : {0}";
  }

  /// <summary>
  /// パッケージ内に存在しないファイル例外
  /// </summary>
  public class RPFileNotFoundException : FileNotFoundException
  {
    /// <summary>
    /// The file name also fills the FileName property of the base exception.
    /// </summary>
    public RPFileNotFoundException(string fileName) 
      :base(string.Format(errFormat, fileName), fileName)
    {
    }
    /// <summary>
    /// Shared format with one slot, for the file name.
    /// </summary>
    static private string errFormat = "指定したファイルは存在しません。\nFile : {0}";
  }

  /// <summary>
  /// パッケージ内に存在しないオブジェクトの例外
  /// </summary>
  public class RPNullObjectException : ApplicationException
  {
    /// <summary>
    /// The message embeds the name of the object that was not found.
    /// </summary>
    public RPNullObjectException(string objName)
      : base(string.Format(errFormat, objName))
    {
    }
    /// <summary>
    /// Shared format with one slot, for the object name.
    /// </summary>
    static private string errFormat = "操作対象のオブジェクトがパッケージ内に存在しません。\n Object : {0}";
  }

  /// <summary>
  /// パッケージ外で無効になったインスタンスの例外
  /// </summary>
  public class RPInvalidInstanseException : ApplicationException
  {
    /// <summary>
    /// The message embeds both the interface name and the object name.
    /// </summary>
    public RPInvalidInstanseException(string IFName, string objName) 
      : base(string.Format(errFormat, IFName, objName))
    {
    }
    /// <summary>
    /// Shared format with two slots: interface name first, object name second.
    /// </summary>
    static private string errFormat = "オブジェクトはパッケージ内から既に破棄されています。 \nI/F : {0}   Object : {1}";
  }
  /// <summary>
  /// パッケージ操作前 Open不安状態例外
  /// </summary>
  public class RPNotOpenedException : ApplicationException
  {
    /// <summary>
    /// Thrown by ValidateOpened when no work copy is open.
    /// </summary>
    public RPNotOpenedException()
      : base("パッケージが開かれていません。")
    {
    }
  }
}
