/*
 * Builds a package with one mail from three input files, saves it, then opens the saved file in a
 * second GalsavoPackage and prints what it reads back, so the second block sees only what Save
 * wrote. The first block creates the document, sets two core properties, adds a PDF with its
 * thumbnail and a CSV, adds an envelope page whose reference points at page 1 of that PDF, and
 * draws an address block on the front form. The second block reads each of these back by name or
 * by index 0.
 */
using System;
using Galsavo.Packaging.Mmk;
using Galsavo.Packaging.Mmk.Document;
using Galsavo.Packaging.Mmk.Graphics;
using Galsavo.Packaging.Mmk.Mails;

/// <summary>
/// Plays the COM caller: writes a package from the given files, saves it, reloads it in a new
/// GalsavoPackage and prints what it read back.
/// Usage: Example.exe OUTPUT.mmk INPUT.pdf INPUT.csv IMAGE.png
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        // Any argument count other than four prints the usage line and returns 2 before any file
        // is touched.
        if (args.Length != 4)
        {
            Console.Error.WriteLine("usage: Example.exe OUTPUT.mmk INPUT.pdf INPUT.csv IMAGE.png");
            return 2;
        }
        string output = args[0], pdfPath = args[1], csvPath = args[2], imagePath = args[3];

        // The using block disposes this package after Save, so the reload below works on a
        // separate instance that has only the saved file.
        using (GalsavoPackage package = new GalsavoPackage())
        {
            IDocument document = package.CreateDocument(AppType.MailMakingApp);
            ICoreProperties core = document.GetCoreProperties();
            core.Title = "Example mailing";
            core.Creator = "Example";

            // The PDF is registered as "letter" with the image as its thumbnail, and the
            // envelope's reference looks it up by that name below.
            document.CreatePdfInfo().CreatePdf("letter", pdfPath, imagePath);
            document.CreateCsvInfo().CreateCsv("addresses", csvPath).Encode = Galsavo.Packaging.Mmk.Csv.EncodeType.UTF8;

            // AddPage returns IPageBase, and the cast to IPage is what exposes GetReference.
            IPage envelope = (IPage)document.CreateMails().AddMail().AddPage(PageType.Envelope);
            // The arguments are the PDF, page number 1 and angle 0.0, which the reload prints back
            // as RefName and PageNum.
            envelope.GetReference().AddPdfRef(document.GetPdfInfo().GetPdf("letter"), 1, 0.0);

            // The address block also implements IBoundsBase and ITextBlock, and the casts that set
            // its bounds and text rely on this.
            IDrawingBase block = document.CreateFormLayout().GetFrontFormGraphics().DrawGraphicsObj(GraphicsType.AddressBlock);
            block.TargetRegion = RegionType.FrontForm;
            ((IBoundsBase)block).BoundsRect = new Rect(10, 20, 300, 120);
            ((ITextBlock)block).Text = "Address";

            package.Save(System.IO.Path.GetFullPath(output));
        }

        // A fresh package that only loads the file, so every value printed below comes from the
        // saved XML.
        using (GalsavoPackage package = new GalsavoPackage())
        {
            package.Load(System.IO.Path.GetFullPath(output));
            IDocument document = package.GetDocument();
            Console.WriteLine("Package:   {0} (FileSpecVer {1}, {2})", package.PackagePath, document.FileSpecVer, document.TargetApp);
            Console.WriteLine("Title:     {0} by {1}", document.GetCoreProperties().Title, document.GetCoreProperties().Creator);
            // Index 0 is the only PDF the first block created.
            Galsavo.Packaging.Mmk.Pdf.IPdf pdf = document.GetPdfInfo().GetPdfFromIndex(0);
            Console.WriteLine("PDF:       {0} ({1} PDFs)", pdf.Name, document.GetPdfInfo().PdfCount);
            Console.WriteLine("CSV:       {0}", document.GetCsvInfo().GetFirstCsv().Name);
            // Mail 0, page 0 and PdfRef 0 are the single mail, envelope and reference added above.
            IMail mail = document.GetMails().GetMail(0);
            IPageBase page = mail.GetPageFromIndex(0);
            Galsavo.Packaging.Mmk.Pdf.IPdfRef pdfRef = ((IPage)page).GetReference().GetPdfRef(0);
            Console.WriteLine("Mails:     {0}, first has {1} page(s): {2} -> {3} page {4}",
                document.GetMails().MailCount, mail.PageCount, page.PageType, pdfRef.RefName, pdfRef.PageNum);
            // Index 0 on the front form is the address block, the only drawing added.
            IDrawingBase block = document.GetFormLayout().GetFrontFormGraphics().GetGraphicsObjFromIndex(0);
            Console.WriteLine("Front form: {0} \"{1}\" at {2} in {3}",
                block.DrawingType, ((ITextBlock)block).Text, ((IBoundsBase)block).BoundsRect, block.TargetRegion);
        }
        // Reaching here means the save and the reload both completed without throwing.
        return 0;
    }
}
