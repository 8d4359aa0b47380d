/*
 * Checks the form layout API: drawings on the front and back graphics hosts, brushes, images and
 * the address CSV reference. Each test sets them on a new MailMakingApp document and compares them
 * after Reload. Reload saves m_package, replaces it with the reloaded package and returns that
 * package's form layout, so later calls in a test go to the reloaded document, and Dispose frees
 * whichever package is current. Kinds lists a host's drawing types in index order, and the tests
 * use it to check order after moves, copies and deletions.
 */
using System;
using System.Globalization;
using System.Linq;
using Galsavo.Packaging.Mmk;
using Galsavo.Packaging.Mmk.Csv;
using Galsavo.Packaging.Mmk.Document;
using Galsavo.Packaging.Mmk.FormLayout;
using Galsavo.Packaging.Mmk.Graphics;
using Galsavo.Packaging.Mmk.Pdf;
using Xunit;

namespace GalsavoPackageMmkLib.Tests
{
    public class FormLayoutTests : IDisposable
    {
        private readonly TestFiles m_files = new TestFiles();
        /// <summary>
        /// Not readonly, because Reload swaps in the reloaded package.
        /// </summary>
        private GalsavoPackage m_package = new GalsavoPackage();
        private readonly IDocument m_document;
        private readonly IFormLayout m_form;

        public FormLayoutTests()
        {
            m_document = m_package.CreateDocument(AppType.MailMakingApp);
            m_form = m_document.CreateFormLayout();
        }

        public void Dispose()
        {
            m_package.Dispose();
            m_files.Dispose();
        }

        private static readonly Color Red = new Color(0xFF, 0xFF, 0, 0, false);
        private static readonly Color Blue = new Color(0x80, 0, 0, 0xFF, false);

        /// <summary>
        /// Each call creates a new solid brush from the host. Tests that need a brush no drawing
        /// owns yet call it again rather than reuse one.
        /// </summary>
        private static IBrushBase Brush(IGraphicsHost host, Color color)
        {
            IBrushBase brush = host.CreateBrush(BrushType.SolidBrush);
            ((ISolidBrush)brush).Color = color;
            return brush;
        }

        /// <summary>
        /// Any reference to the old package's form or drawings is out of date after this call, so
        /// tests reread everything from the returned layout.
        /// </summary>
        private IFormLayout Reload()
        {
            m_package = m_files.SaveAndReload(m_package);
            return m_package.GetDocument().GetFormLayout();
        }

        private static GraphicsType[] Kinds(IGraphicsHost host)
        {
            return Enumerable.Range(0, host.GraphicsObjCount).Select(i => host.GetGraphicsObjFromIndex(i).DrawingType).ToArray();
        }

        [Fact]
        public void DrawingsOfEveryKindKeepTheirPropertiesThroughReload()
        {
            IGraphicsHost front = m_form.GetFrontFormGraphics();
            IDrawingBase rectangle = front.DrawGraphicsObj(GraphicsType.Rectangle);
            rectangle.TargetRegion = RegionType.FullForm;
            rectangle.AddressColumn = 2;
            // The fractional and negative entries check that the matrix comes back through its
            // text form without loss.
            rectangle.RenderTransform = new Matrix(0, 1, -1, 0, 12.5, 30);
            rectangle.Stroke = 1.5;
            rectangle.StrokeColor = Brush(front, Red);
            rectangle.LineDash = LineDashType.Chain2;
            ((IBoundsBase)rectangle).BoundsRect = new Rect(10, 20, 300, 120.5);
            ((IBoundsBase)rectangle).Fill = Brush(front, Blue);
            ITextBlock text = (ITextBlock)front.DrawGraphicsObj(GraphicsType.TextBlock);
            text.VerticalTextAlign = VAlignType.Bottom;
            text.HorizontalTextAlign = HAlignType.Center;
            text.TextOrientation = OrientationType.Horizontal;
            text.Text = "御中";
            text.FontStyle = new FontStyle { FontFamily = "IPAGothic", FontSize = 10.5, FontColor = Blue, IsBold = true, IsUnderLine = true };
            text.PrefixText = "〒";
            text.SuffixText = "様";
            ((IDrawingBase)text).TargetRegion = RegionType.FrontForm;
            // A text block's bounds are the zero rectangle until set, and they stay zero after
            // reload.
            Assert.Equal(new Rect(0, 0, 0, 0), ((IBoundsBase)text).BoundsRect);
            // The address block is left untouched, so after reload it shows the starting values:
            // TargetRegion Unknown and a null StrokeColor.
            front.DrawGraphicsObj(GraphicsType.AddressBlock);
            m_form.GetBackFormGraphics().DrawGraphicsObj(GraphicsType.TextBlock);

            IFormLayout form = Reload();

            front = form.GetFrontFormGraphics();
            // Drawings come back in the order they were drawn, and each host keeps only its own.
            Assert.Equal(new[] { GraphicsType.Rectangle, GraphicsType.TextBlock, GraphicsType.AddressBlock }, Kinds(front));
            Assert.Equal(new[] { GraphicsType.TextBlock }, Kinds(form.GetBackFormGraphics()));
            rectangle = front.GetGraphicsObjFromIndex(0);
            Assert.Equal(RegionType.FullForm, rectangle.TargetRegion);
            Assert.Equal(2, rectangle.AddressColumn);
            Assert.Equal(new Matrix(0, 1, -1, 0, 12.5, 30), rectangle.RenderTransform);
            Assert.Equal(1.5, rectangle.Stroke);
            Assert.Equal(Red, ((ISolidBrush)rectangle.StrokeColor).Color);
            Assert.Equal(LineDashType.Chain2, rectangle.LineDash);
            Assert.Equal(new Rect(10, 20, 300, 120.5), ((IBoundsBase)rectangle).BoundsRect);
            Assert.Equal(Blue, ((ISolidBrush)((IBoundsBase)rectangle).Fill).Color);
            text = (ITextBlock)front.GetGraphicsObjFromIndex(1);
            Assert.Equal(VAlignType.Bottom, text.VerticalTextAlign);
            Assert.Equal(HAlignType.Center, text.HorizontalTextAlign);
            Assert.Equal(OrientationType.Horizontal, text.TextOrientation);
            Assert.Equal(new[] { "〒", "御中", "様" }, new[] { text.PrefixText, text.Text, text.SuffixText });
            Assert.Equal(new FontStyle { FontFamily = "IPAGothic", FontSize = 10.5, FontColor = Blue, IsBold = true, IsUnderLine = true }, text.FontStyle);
            Assert.Equal(RegionType.FrontForm, ((IDrawingBase)text).TargetRegion);
            Assert.Equal(new Rect(0, 0, 0, 0), ((IBoundsBase)text).BoundsRect);
            Assert.Equal(RegionType.Unknown, front.GetGraphicsObjFromIndex(2).TargetRegion);
            Assert.Null(front.GetGraphicsObjFromIndex(2).StrokeColor);
        }

        /// <summary>
        /// Starting from rectangle, text, address: MoveGraphics(2, 0) gives address, rectangle,
        /// text. MoveGraphics(0, 3) moves address to the end, with 3 equal to the count. Deleting
        /// the rectangle leaves text, address.
        /// </summary>
        [Fact]
        public void GraphicsHostFindsMovesAndDeletesDrawings()
        {
            IGraphicsHost front = m_form.GetFrontFormGraphics();
            IDrawingBase rectangle = front.DrawGraphicsObj(GraphicsType.Rectangle);
            IDrawingBase text = front.DrawGraphicsObj(GraphicsType.TextBlock);
            IDrawingBase address = front.DrawGraphicsObj(GraphicsType.AddressBlock);
            Assert.Equal(GraphicsType.TextBlock, front.GetGraphicsObj(text.Identifier).DrawingType);
            Assert.Equal(2, front.IndexOfGraphicsObj(address.Identifier));

            front.MoveGraphics(2, 0);
            Assert.Equal(0, front.IndexOfGraphicsObj(address.Identifier));
            front.MoveGraphics(0, 3);
            front.DeleteGraphics(rectangle.Identifier);
            Assert.Equal(new[] { GraphicsType.TextBlock, GraphicsType.AddressBlock }, Kinds(front));
            m_form.GetBackFormGraphics().DrawGraphicsObj(GraphicsType.Rectangle);

            IFormLayout form = Reload();

            Assert.Equal(new[] { GraphicsType.TextBlock, GraphicsType.AddressBlock }, Kinds(form.GetFrontFormGraphics()));
            Assert.False(form.IsFrontFormGraphicsEmpty);
            Assert.False(form.IsBackFormGraphicsEmpty);
            // Clearing the front leaves the back as it was, so the two empty flags are
            // independent.
            form.ClearFrontFormGraphicsData();
            Assert.True(form.IsFrontFormGraphicsEmpty);
            Assert.False(form.IsBackFormGraphicsEmpty);
            form.ClearBackFormGraphicsData();
            Assert.True(form.IsBackFormGraphicsEmpty);
            form.GetFrontFormGraphics().DrawGraphicsObj(GraphicsType.Rectangle);
            form.GetBackFormGraphics().DrawGraphicsObj(GraphicsType.Rectangle);
            // ClearAllGraphicsData empties both sides at once.
            form.ClearAllGraphicsData();
            Assert.True(form.IsFrontFormGraphicsEmpty && form.IsBackFormGraphicsEmpty);
            IGraphicsHost back = form.GetBackFormGraphics();
            back.DrawGraphicsObj(GraphicsType.TextBlock);
            back.DeleteAllGraphics();
            Assert.Equal(0, back.GraphicsObjCount);
        }

        [Fact]
        public void GraphicsHostRejectsUnknownKindsIdsAndOwnedBrushes()
        {
            IGraphicsHost front = m_form.GetFrontFormGraphics();
            // Line is a GraphicsType this host does not draw, and it throws ArgumentException.
            Assert.Throws<ArgumentException>(() => front.DrawGraphicsObj(GraphicsType.Line));
            // uint.MaxValue matches no drawing here, and get, index and delete all throw
            // ArgumentException for it.
            Assert.Throws<ArgumentException>(() => front.GetGraphicsObj(uint.MaxValue));
            Assert.Throws<ArgumentException>(() => front.IndexOfGraphicsObj(uint.MaxValue));
            Assert.Throws<ArgumentException>(() => front.DeleteGraphics(uint.MaxValue));

            IDrawingBase first = front.DrawGraphicsObj(GraphicsType.Rectangle);
            IDrawingBase second = front.DrawGraphicsObj(GraphicsType.TextBlock);
            IBrushBase stroke = Brush(front, Red);
            IBrushBase fill = Brush(front, Blue);
            first.StrokeColor = stroke;
            ((IBoundsBase)first).Fill = fill;
            // A brush in use by one drawing, as its stroke or its fill, cannot be given to another
            // drawing in either role.
            Assert.Throws<ArgumentException>(() => second.StrokeColor = stroke);
            Assert.Throws<ArgumentException>(() => ((IBoundsBase)second).Fill = fill);
            Assert.Throws<ArgumentException>(() => second.StrokeColor = fill);

            // Once first takes a new stroke brush, the red one is free, and second may take it.
            first.StrokeColor = Brush(front, Blue);
            second.StrokeColor = stroke;
            Assert.Equal(Red, ((ISolidBrush)second.StrokeColor).Color);
        }

        [Fact]
        public void CopiedDrawingsAndBrushesAreDrawingsAndBrushesOfTheirOwn()
        {
            IGraphicsHost front = m_form.GetFrontFormGraphics();
            ITextBlock text = (ITextBlock)front.DrawGraphicsObj(GraphicsType.TextBlock);
            text.Text = "Dear member";
            ((IBoundsBase)text).Fill = Brush(front, Red);
            IDrawingBase plain = front.DrawGraphicsObj(GraphicsType.Rectangle);
            plain.Stroke = 2.0;

            // DrawCopyGraphicsObj appends the copies, giving text, plain, text copy, plain copy.
            // Deleting the original text leaves Rectangle, TextBlock, Rectangle.
            IDrawingBase textCopy = front.DrawCopyGraphicsObj((IDrawingBase)text);
            IDrawingBase plainCopy = front.DrawCopyGraphicsObj(plain);
            // CopyBrush returns a brush no drawing owns, so it can go to plainCopy, and turning it
            // blue leaves the text copy's fill red.
            ISolidBrush brushCopy = (ISolidBrush)front.CopyBrush(((IBoundsBase)text).Fill);
            brushCopy.Color = Blue;
            ((IBoundsBase)plainCopy).Fill = (IBrushBase)brushCopy;
            front.DeleteGraphics(((IDrawingBase)text).Identifier);

            Assert.NotEqual(plain.Identifier, plainCopy.Identifier);
            Assert.Equal(new[] { GraphicsType.Rectangle, GraphicsType.TextBlock, GraphicsType.Rectangle }, Kinds(front));
            IGraphicsHost reloaded = Reload().GetFrontFormGraphics();
            Assert.Equal("Dear member", ((ITextBlock)reloaded.GetGraphicsObjFromIndex(1)).Text);
            Assert.Equal(Red, ((ISolidBrush)((IBoundsBase)reloaded.GetGraphicsObjFromIndex(1)).Fill).Color);
            Assert.Equal(2.0, reloaded.GetGraphicsObjFromIndex(2).Stroke);
            // The original rectangle had no stroke colour, so its copy has none either.
            Assert.Null(reloaded.GetGraphicsObjFromIndex(2).StrokeColor);
            Assert.Equal(Blue, ((ISolidBrush)((IBoundsBase)reloaded.GetGraphicsObjFromIndex(2)).Fill).Color);
        }

        [Fact]
        public void ImagesKeepTheirPlacementAndPdfReferences()
        {
            IPdf letter = m_document.CreatePdfInfo().CreatePdf("letter", m_files.Write("letter.pdf", "%PDF"), m_files.Write("letter.png", "png"));
            IImage front = m_form.AddImage();
            front.TargetRegion = RegionType.FrontForm;
            front.CutRect = new Rect(1, 2, 30, 40);
            front.Offset = new Point(5.5, -7);
            front.PasteRect = new Rect(0, 0, 60, 80);
            front.PastingType = PastingType.Fit;
            front.GetReference().AddPdfRef(letter, 1, 0.0);
            m_form.AddImage().TargetRegion = RegionType.BackForm;
            m_form.GetImage(1).GetReference().AddPdfRef(letter, 2, 0.0);
            IImage full = m_form.AddImage();
            full.TargetRegion = RegionType.FullForm;
            full.GetReference().AddPdfRef(letter, 3, 0.0);
            m_form.AddImage();
            // The fourth image is removed by index, so 3 images are saved.
            m_form.DeleteImage(3);

            // Saved and read back where the decimal separator is a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            IFormLayout form;
            // finally puts the thread's culture back even if Reload throws.
            try { form = Reload(); } finally { CultureInfo.CurrentCulture = culture; }

            Assert.Equal(3, form.ImageCount);
            // GetImage with a RegionType finds the image placed in that region.
            front = form.GetImage(RegionType.FrontForm);
            Assert.Equal(new Rect(1, 2, 30, 40), front.CutRect);
            Assert.Equal(new Point(5.5, -7), front.Offset);
            Assert.Equal(new Rect(0, 0, 60, 80), front.PasteRect);
            Assert.Equal(PastingType.Fit, front.PastingType);
            Assert.Equal(1, front.GetReference().GetPdfRef(0).PageNum);
            // The front, back and full form references are the references of the images in those
            // regions.
            Assert.Equal(1, form.GetFrontFormReference().GetPdfRef(0).PageNum);
            Assert.Equal(2, form.GetBackFormReference().GetPdfRef(0).PageNum);
            Assert.Equal("letter", form.GetFullFormReference().GetPdfRef(0).Ref.Name);
            Assert.Equal(RegionType.BackForm, form.GetImage(1).TargetRegion);

            // After the back image is removed, the full form image moves down to index 1.
            form.DeleteImage(RegionType.BackForm);
            Assert.Null(form.GetImage(RegionType.BackForm));
            Assert.Equal(RegionType.FullForm, form.GetImage(1).TargetRegion);
            // DeleteAllImage leaves one image, and does so again after that image is deleted by
            // index.
            form.DeleteAllImage();
            Assert.Equal(1, form.ImageCount);
            form.DeleteImage(0);
            form.DeleteAllImage();
            Assert.Equal(1, form.ImageCount);

            form = Reload();
            Assert.Equal(1, form.ImageCount);
            // The image that is left has no settings: region Unknown, zero CutRect and no front
            // form reference.
            Assert.Equal(RegionType.Unknown, form.GetImage(0).TargetRegion);
            Assert.Equal(new Rect(0, 0, 0, 0), form.GetImage(0).CutRect);
            Assert.Null(form.GetFrontFormReference());
        }

        /// <summary>
        /// The CSV is set through the address CSV's reference. After reload, both that reference
        /// and the form layout's own CSV reference resolve to it by name.
        /// </summary>
        [Fact]
        public void AddressCsvReferencesTheDocumentsCsv()
        {
            ICsv csv = m_document.CreateCsvInfo().CreateCsv("addresses", m_files.Write("addresses.csv", "name\nTaro\n"));
            csv.Encode = EncodeType.UTF8;
            m_form.GetAddressCsv().GetCsvReference().Ref = csv;

            IFormLayout form = Reload();

            Assert.Equal("addresses", form.GetAddressCsv().GetCsvReference().Ref.Name);
            Assert.Equal("addresses", form.GetCsvReference().Ref.Name);
        }
    }
}
