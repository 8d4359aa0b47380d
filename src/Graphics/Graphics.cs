/*
 * Declares the COM-visible graphics contract: an enum of drawable kinds, dash and brush enums, the
 * shared IDrawingBase interface, separate bounds, brush, text and address-block interfaces, and
 * IGraphicsHost, which holds an ordered list of drawing objects. The host creates objects from a
 * GraphicsType, copies existing ones, and finds them either by UInt32 identifier or by Int32 list
 * position. IndexOfGraphicsObj turns an identifier into a position for the index-based members.
 * Brushes are created and copied through the host too.
 */
using System;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Graphics
{
    #region enum GraphicsType
    [Guid("6D34B44E-4429-4DFC-BCD4-20439FCE7337"),
    ComVisibleAttribute(true)]
    public enum GraphicsType
    {
        /// <summary>
        /// Implicit values 0 to 9, so AddressBlock is 9 and inserting a member renumbers every
        /// later one.
        /// </summary>
        Line,
        Ellipse,
        Rectangle,
        ImageBlock,
        TextBlock,
        PageNumberBlock,
        SerialNumberBlock,
        DateBlock,
        WaterMarkBlock,
        AddressBlock
    };
    #endregion

    #region enum LineDashType
    [Guid("D5E64658-9528-4E9C-8C27-C177B73CEA1F"),
    ComVisibleAttribute(true)]
    public enum LineDashType
    {
        /// <summary>
        /// Continuous is 0, the default for an unset LineDash.
        /// </summary>
        Continuous,
        Dash1,
        Dash2,
        Dot1,
        Dot2,
        Chain1,
        Chain2,
        Chain3
    };
    #endregion

    #region interface IDrawingBase
    [Guid("815D5899-A839-4ED4-AB29-D32EB3BCCC5B"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IDrawingBase
    {
        /// <summary>
        /// DrawingType and Identifier are read-only; every other member here can be set.
        /// </summary>
        GraphicsType DrawingType { get; }
        System.UInt32 Identifier { get; }
        System.Int32 AddressColumn { get; set; }
        RegionType TargetRegion { get; set; }
        Matrix RenderTransform { get; set; }
        System.Double Stroke { get; set; }
        /// <summary>
        /// Typed as IBrushBase, so any brush returned by IGraphicsHost.CreateBrush or CopyBrush can
        /// be assigned.
        /// </summary>
        IBrushBase StrokeColor { get; set; }
        LineDashType LineDash { get; set; }
    }
    #endregion

    #region enum BrushType
    [Guid("E2C6B4D4-BF8C-4993-AE50-A73C34D2DF8E"),
    ComVisibleAttribute(true)]
    public enum BrushType
    {
        /// <summary>
        /// The only member, with value 0.
        /// </summary>
        SolidBrush
    };
    #endregion

    #region interface IBrushBase
    [Guid("378092A9-CC28-4A6E-8848-67AECB3AEB8A"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IBrushBase
    {
        BrushType BrushType { get; }
    }
    #endregion

    #region interface IBoundsBase
    /// <summary>
    /// IBoundsBase, ISolidBrush and ITextBlock declare no base interface, so their members cannot
    /// be reached through an IDrawingBase reference without a cast or QueryInterface.
    /// </summary>
    [Guid("3449A38D-44E0-4313-A2BE-0F67CA0CD597"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IBoundsBase
    {
        Rect BoundsRect { get; set; }
        IBrushBase Fill { get; set; }
    }
    #endregion

    #region interface ISolidBrush
    [Guid("0016C09E-CDDD-4EA6-A6A9-38A500202C12"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface ISolidBrush
    {
        Color Color { get; set; }
    }
    #endregion

    #region interface ITextBlock
    [Guid("47722D94-BAF8-44A8-9F1E-FF1B3D311F98"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface ITextBlock
    {
        VAlignType VerticalTextAlign { get; set; }
        HAlignType HorizontalTextAlign { get; set; }
        OrientationType TextOrientation { get; set; }
        /// <summary>
        /// Text, PrefixText and SuffixText all marshal as LPWStr in both directions.
        /// </summary>
        string Text { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
        FontStyle FontStyle { get; set; }
        string PrefixText { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
        string SuffixText { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
    }
    #endregion

    #region interface IAddressBlock
    /// <summary>
    /// A text block that the mail's address fills; it adds no members of its own.
    /// </summary>
    [Guid("B94BC229-FE31-4D8A-8585-5B7E1DC57005"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IAddressBlock
    {
    }
    #endregion

    #region interface IGraphicsHost
    [Guid("E8FF70EC-3B1C-4095-985D-3D77F97BD4D5"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IGraphicsHost
    {
        IDrawingBase GetGraphicsObj(System.UInt32 id);
        /// <summary>
        /// Takes an Int32 list position, while GetGraphicsObj takes the UInt32 identifier.
        /// </summary>
        IDrawingBase GetGraphicsObjFromIndex(System.Int32 index);
        IDrawingBase DrawGraphicsObj(GraphicsType type);
        IDrawingBase DrawCopyGraphicsObj(IDrawingBase obj);
        System.Int32 IndexOfGraphicsObj(UInt32 id);
        /// <summary>
        /// Both arguments are list positions, not identifiers.
        /// </summary>
        void MoveGraphics(System.Int32 from, System.Int32 to);
        /// <summary>
        /// Deletion, unlike moving, takes the UInt32 identifier.
        /// </summary>
        void DeleteGraphics(UInt32 id);
        void DeleteAllGraphics();
        IBrushBase CreateBrush(BrushType type);
        IBrushBase CopyBrush(IBrushBase brush);
        System.Int32 GraphicsObjCount { get; }
    }
    #endregion
}
