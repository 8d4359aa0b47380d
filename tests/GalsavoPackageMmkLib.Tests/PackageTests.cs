/*
 * Xunit tests that drive GalsavoPackage through its public calls: create a document, save it into
 * a per-test temp folder, reload it in a new package, and check what came back. Other tests check
 * the exceptions raised when a save or load cannot proceed, and what state the package keeps
 * afterwards. The last test checks that GalsavoAppDomainManager fills in an AppDomainSetup. File
 * paths come from the TestFiles helper, whose folder is deleted in Dispose.
 */
using System;
using System.IO;
using Galsavo.Packaging.Mmk;
using Galsavo.Packaging.Mmk.Document;
using Xunit;

namespace GalsavoPackageMmkLib.Tests
{
    public class PackageTests : IDisposable
    {
        /// <summary>
        /// Xunit builds a new class instance for every test, so each test gets its own folder,
        /// which Dispose deletes afterwards.
        /// </summary>
        private readonly TestFiles m_files = new TestFiles();

        public void Dispose()
        {
            m_files.Dispose();
        }

        [Fact]
        public void CreateDocumentOpensAModifiedPackageStampedWithTheSpecVersion()
        {
            using (GalsavoPackage package = new GalsavoPackage())
            {
                IDocument document = package.CreateDocument(AppType.MailMakingApp);

                Assert.True(package.IsPackageOpened);
                Assert.True(package.IsModified);
                Assert.Equal(AppType.MailMakingApp, document.TargetApp);
                // Both the package and the new document report spec version "1.0".
                Assert.Equal("1.0", package.SuportFileSpecVer);
                Assert.Equal("1.0", document.FileSpecVer);
                Assert.Same(document, package.GetDocument());
            }
        }

        [Fact]
        public void SaveAndLoadBringTheDocumentBack()
        {
            // This package is not in a using block because SaveAndReload disposes it.
            GalsavoPackage package = new GalsavoPackage();
            package.CreateDocument(AppType.MailMakingApp).GetCoreProperties().Title = "Autumn mailing";
            string path = m_files.PathOf("saved.mmk");

            package.Save(path);
            Assert.Equal(path, package.PackagePath);
            // A successful Save records the target as PackagePath and clears IsModified.
            Assert.False(package.IsModified);

            using (GalsavoPackage reloaded = m_files.SaveAndReload(package))
            {
                Assert.Equal(path, reloaded.PackagePath);
                Assert.False(reloaded.IsModified);
                IDocument document = reloaded.GetDocument();
                Assert.Equal("Autumn mailing", document.GetCoreProperties().Title);
                Assert.Equal("1.0", document.FileSpecVer);
                Assert.Equal(AppType.MailMakingApp, document.TargetApp);
            }
        }

        [Fact]
        public void SaveAndLoadRejectWhatTheyCannotUse()
        {
            using (GalsavoPackage package = new GalsavoPackage())
            {
                // Save throws before any document exists, and Load of an absent file throws;
                // neither opens the package.
                Assert.Throws<RPNotOpenedException>(() => package.Save(m_files.PathOf("never.mmk")));
                Assert.Throws<RPFileNotFoundException>(() => package.Load(m_files.PathOf("missing.mmk")));

                package.CreateDocument(AppType.MailMakingApp).GetCoreProperties().Title = "kept";
                Assert.Throws<RPDirectoryNotFoundException>(() => package.Save(Path.Combine(m_files.Dir, "no-such-folder", "a.mmk")));

                string notAPackage = m_files.Write("text.mmk", "this is no zip package");
                // A failed Load leaves the document that was already open in place, as the two
                // checks below show.
                Assert.Throws<FileFormatException>(() => package.Load(notAPackage));
                Assert.True(package.IsPackageOpened);
                Assert.Equal("kept", package.GetDocument().GetCoreProperties().Title);
            }
        }

        [Fact]
        public void SaveThatCannotWriteSaysSoAndFallsBackToTheOpenFileWhole()
        {
            string path = m_files.PathOf("saved.mmk");
            using (GalsavoPackage package = new GalsavoPackage())
            {
                IDocument document = package.CreateDocument(AppType.MailMakingApp);
                // Saving to a folder path throws while the package has never been saved, and the
                // package stays modified.
                Assert.Throws<UnauthorizedAccessException>(() => package.Save(m_files.Dir));
                Assert.True(package.IsModified);

                document.GetCoreProperties().Title = "bell\u0007";
                // Xunit's Throws matches the exact type, so a title holding a control character
                // must fail with a plain Exception, not a subclass.
                Assert.Throws<Exception>(() => package.Save(path));
                Assert.True(package.IsModified);

                document.GetCoreProperties().Title = "kept";
                // The PDF is 50000 bytes from a generator seeded with 1, so every run writes the
                // same content.
                byte[] pdf = new byte[50000];
                new Random(1).NextBytes(pdf);
                document.CreatePdfInfo().CreatePdf("letter", m_files.Write("letter.pdf", pdf), null);
                package.Save(path);
                // Calling CreatePdfInfo again after the save leaves no PDFs, which the reload
                // checks as PdfCount 0.
                document.CreatePdfInfo();
                // A target that cannot be opened sends the save to the package's own file.
                package.Save(m_files.Dir);
                // Once the package has a file, the folder target no longer throws and PackagePath
                // stays the earlier path.
                Assert.Equal(path, package.PackagePath);
            }
            using (GalsavoPackage reloaded = new GalsavoPackage())
            {
                reloaded.Load(path);
                Assert.Equal("kept", reloaded.GetDocument().GetCoreProperties().Title);
                Assert.Equal(0, reloaded.GetDocument().GetPdfInfo().PdfCount);
            }
        }

        [Fact]
        public void PackageThumbnailSurvivesSaveAndReload()
        {
            GalsavoPackage package = new GalsavoPackage();
            package.CreateDocument(AppType.MailMakingApp);
            // Asking for a thumbnail before one is set throws ApplicationException.
            Assert.Throws<ApplicationException>(() => package.GetThumbnail(m_files.PathOf("none.png")));

            // The thumbnail is set twice from the same file, and the reload must still return
            // exactly these bytes.
            byte[] image = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            package.SetThumbnail(m_files.Write("thumb.png", image));
            package.SetThumbnail(m_files.Write("thumb.png", image));

            using (GalsavoPackage reloaded = m_files.SaveAndReload(package))
            {
                reloaded.GetThumbnail(m_files.PathOf("out.png"));
                Assert.Equal(image, File.ReadAllBytes(m_files.PathOf("out.png")));
            }
        }

        [Fact]
        public void AppDomainManagerPointsTheNewDomainAtTheLibraryFolder()
        {
            AppDomainSetup setup = new AppDomainSetup();
            GalsavoAppDomainManager manager = new GalsavoAppDomainManager();

            // InitializeNewDomain fills the setup: the application name, RegisterWithHost in the
            // flags, and the library assembly's folder as both PrivateBinPath and ApplicationBase.
            manager.InitializeNewDomain(setup);

            string libraryFolder = Path.GetDirectoryName(typeof(GalsavoAppDomainManager).Assembly.Location);
            Assert.Equal(AppDomainManagerInitializationOptions.RegisterWithHost, manager.InitializationFlags);
            Assert.Equal("GalsavoPackageLib", setup.ApplicationName);
            Assert.Equal(libraryFolder, setup.PrivateBinPath);
            Assert.Equal(libraryFolder, setup.ApplicationBase);
        }
    }
}
