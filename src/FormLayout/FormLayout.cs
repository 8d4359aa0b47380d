/*
 * Declares the COM-visible form-layout contract. IFormLayout gives front and back graphics hosts,
 * PDF references for the front, back and full form, CSV references and a list of images. Images
 * are read either by Int32 position or by RegionType, and they are deleted the same two ways or
 * all at once. Each IImage carries a read-only UInt32 Identifier, a target region, cut and paste
 * rectangles, an offset, a pasting mode and its own PDF reference.
 */
using System;
using System.IO.Packaging;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.FormLayout
{
    #region enum Pasting type
    [Guid("EB836563-CEEA-4014-9D8B-ACE4EE51D2F0"),
    ComVisibleAttribute(true)]
    public enum PastingType
    {
        /// <summary>
        /// Unknown is 0, so a PastingType that was never set reads as Unknown.
        /// </summary>
        Unknown,
        SameSize,
        Fit
    };
    #endregion

    #region interface IAddressCsv
    [Guid("D291DE95-29EA-4294-9BF6-29451C8977E4"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IAddressCsv
    {
        System.UInt32 Identifier { get; }

        /// <summary>
        /// Returns a reference holder rather than an ICsv directly, so the referenced CSV is read
        /// or swapped through ICsvRef.Ref.
        /// </summary>
        Galsavo.Packaging.Mmk.Csv.ICsvRef GetCsvReference();
    }
    #endregion

    #region interface IImage
    [Guid("F2659073-F8D9-434C-B350-9222E8E3A151"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IImage
    {
        /// <summary>
        /// Identifier has no setter, so callers cannot reassign it through this interface.
        /// </summary>
        System.UInt32 Identifier { get; }
        RegionType TargetRegion { get; set; }
        Rect CutRect { get; set; }
        PastingType PastingType { get; set; }
        Point Offset { get; set; }
        Rect PasteRect { get; set; }

        Galsavo.Packaging.Mmk.Pdf.IReference GetReference();
    }
    #endregion

    #region interface IFormLayout
    [Guid("EC8044F8-1DA6-42DE-A2CC-87BD903E7D62"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IFormLayout
    {
        Galsavo.Packaging.Mmk.Graphics.IGraphicsHost GetFrontFormGraphics();
        Galsavo.Packaging.Mmk.Graphics.IGraphicsHost GetBackFormGraphics();
        Galsavo.Packaging.Mmk.Pdf.IReference GetFrontFormReference();
        Galsavo.Packaging.Mmk.Pdf.IReference GetBackFormReference();
        Galsavo.Packaging.Mmk.Pdf.IReference GetFullFormReference();
        Galsavo.Packaging.Mmk.Csv.ICsvRef GetCsvReference();
        IAddressCsv GetAddressCsv();

        void ClearFrontFormGraphicsData();
        void ClearBackFormGraphicsData();
        void ClearAllGraphicsData();

        bool IsFrontFormGraphicsEmpty { get; }
        bool IsBackFormGraphicsEmpty { get; }

        /// <summary>
        /// COM has no overloading, so type-library export gives the RegionType overload a decorated
        /// name that late-bound callers must use.
        /// </summary>
        IImage GetImage(System.Int32 index);
        IImage GetImage(RegionType region);
        IImage AddImage();
        /// <summary>
        /// The same export renaming applies to this overload pair.
        /// </summary>
        void DeleteImage(System.Int32 index);
        void DeleteImage(RegionType region);
        void DeleteAllImage();
        System.Int32 ImageCount { get; }
    }
    #endregion
}
