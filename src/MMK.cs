/*
 * Declares the package-level COM contract and the enums shared by the other namespaces. IPackage
 * saves, loads, creates and hands out the root IDocument. IProgressEvent is a dispatch-only
 * callback interface for open and save progress, and ProgressEventDelegate has the same signature
 * as its two methods. RelationshipType and ContentType are internal and not COM-visible, so they
 * stay out of the exported type library, while the public enums carry Guids and are exported.
 */
using System;
using System.IO.Packaging;
using System.Net.Mime;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk
{
    #region RelationshipType
    /// <summary>
    /// Implicit values 0 to 8 in declaration order, so inserting a member shifts every later value.
    /// </summary>
    internal enum RelationshipType
    {
        Document,
        PackThumbnail,
        PdfInfo,
        CsvInfo,
        Pdf,
        Pdfthumb,
        Mails,
        FormLayout,
        Csv
    }
    #endregion

    #region ContentType
    /// <summary>
    /// Implicit values 0 to 12; Csv is 12.
    /// </summary>
    internal enum ContentType
    {
        Document,
        Mails,
        FormLayout,
        PdfInfo,
        CsvInfo,
        Bmp,
        Jpg,
        Jpeg,
        Png,
        Gif,
        Tiff,
        Pdf,
        Csv
    }
    #endregion

    #region Package
    #region enum AppType
    [Guid("983C0E85-970F-4985-BA1F-9327B52DD540"),
    ComVisibleAttribute(true)]
    public enum AppType
    {
        MailMakingApp
    };
    #endregion

    [Guid("4AEF5080-C0F0-45E4-9924-6393529D2230"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IPackage
    {
        void Save
            (
                [MarshalAs(UnmanagedType.LPWStr)]string filePath
            );

        void Load
            (
                [MarshalAs(UnmanagedType.LPWStr)]string filePath
            );

        Document.IDocument GetDocument();

        Document.IDocument CreateDocument(AppType apptype);

        void GetThumbnail
            (
                [MarshalAs(UnmanagedType.LPWStr)]string outputPath
            );

        void SetThumbnail
            (
                [MarshalAs(UnmanagedType.LPWStr)]string inputPath
            );

        string PackagePath { [return: MarshalAs(UnmanagedType.LPWStr)] get; }

        bool IsPackageOpened { get; }
        bool IsModified { get; }

        string SuportFileSpecVer { [return: MarshalAs(UnmanagedType.LPWStr)] get; }
    }
    /// <summary>
    /// IDispatch-only, so callers reach these methods by DispId rather than by vtable slot, and the
    /// values 1 and 2 must stay fixed for existing sinks.
    /// </summary>
    [Guid("8E312E1D-59CD-4CD5-9CE5-6DAAEB429372"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch),
    ComVisible(true)]
    public interface IProgressEvent
    {
        [DispId(1)]
        System.UInt64 OpenProgress(double persentage);
        [DispId(2)]
        System.UInt64 SaveProgress(double persentage);
    }

    /// <summary>
    /// Matches OpenProgress and SaveProgress: a double percentage in, a UInt64 out.
    /// </summary>
    public delegate System.UInt64 ProgressEventDelegate(double persentage);
    #endregion

    #region enum InputTrayType
    [Guid("371BADB4-6421-4D6D-B98C-B0C476B50A7C"),
    ComVisibleAttribute(true)]
    public enum InputTrayType
    {
        /// <summary>
        /// Values are explicit; HighCapacityFeeder jumps to 7, leaving 5 and 6 without a name, and
        /// Auto, being 0, is the default.
        /// </summary>
        Auto = 0,
        Tray1 = 1,
        Tray2 = 2,
        Tray3 = 3,
        Feeder = 4,
        HighCapacityFeeder = 7
    };
    #endregion

    #region enum RegionType
    [Guid("04407955-0F35-416B-8CB1-4315207909B3"),
    ComVisibleAttribute(true)]
    public enum RegionType
    {
        /// <summary>
        /// Starts at 2, so BackForm is 3, FullForm 4 and Unknown 5, and a default RegionType of 0
        /// matches no member.
        /// </summary>
        FrontForm = 2,
        BackForm,
        FullForm,
        Unknown
    };
    #endregion

    #region enum HAlignType
    [Guid("0DEE85FF-F586-4325-9099-6D1A7C6F1A76"),
    ComVisibleAttribute(true)]
    public enum HAlignType
    {
        /// <summary>
        /// Left is 0 and therefore the default; VAlignType follows the same pattern with Top.
        /// </summary>
        Left,
        Center,
        Right
    };
    #endregion

    #region enum VAlignType
    [Guid("7D471ABA-4164-4073-BD47-0939886E1DCB"),
    ComVisibleAttribute(true)]
    public enum VAlignType
    {
        Top,
        Center,
        Bottom
    };
    #endregion
}
