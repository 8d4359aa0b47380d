/*
 * Checks the document side of GalsavoPackage with xUnit: each test builds parts on a new
 * MailMakingApp document, usually saves and reloads through TestFiles.SaveAndReload, and compares
 * what comes back. The covered parts are properties, PDFs, CSVs, mails, pages, tray settings and
 * PDF page references. xUnit creates one class instance per test, so the constructor gives each
 * test its own package and document, and Dispose frees them afterwards. Other tests cover
 * rejection: empty, duplicate or unknown names, parts not created yet, files that cannot be read,
 * disposed packages, and parts created again over ones that were loaded.
 */
using System;
using System.IO;
using System.Linq;
using Galsavo.Packaging.Mmk;
using Galsavo.Packaging.Mmk.Csv;
using Galsavo.Packaging.Mmk.Document;
using Galsavo.Packaging.Mmk.Mails;
using Galsavo.Packaging.Mmk.Pdf;
using Xunit;

namespace GalsavoPackageMmkLib.Tests
{
    public class DocumentTests : IDisposable
    {
        /// <summary>
        /// Supplies file paths and written files through Write, PathOf, SaveAndReload and
        /// PartNames.
        /// </summary>
        private readonly TestFiles m_files = new TestFiles();
        private readonly GalsavoPackage m_package = new GalsavoPackage();
        /// <summary>
        /// Created once in the constructor, so each test starts with a document that has no PdfInfo
        /// or CsvInfo yet.
        /// </summary>
        private readonly IDocument m_document;

        public DocumentTests()
        {
            // The Get methods for parts throw until the matching Create method runs, and
            // PdfAndCsvRejectBadNamesAndMissingParts checks exactly that.
            m_document = m_package.CreateDocument(AppType.MailMakingApp);
        }

        /// <summary>
        /// The package is disposed before m_files, the helper whose paths it was saved to.
        /// </summary>
        public void Dispose()
        {
            m_package.Dispose();
            m_files.Dispose();
        }

        /// <summary>
        /// Each array has distinct contents, so data read back can be matched to the file it came
        /// from. Both PDFs use Thumb as their thumbnail.
        /// </summary>
        private static readonly byte[] LetterPdf = { 0x25, 0x50, 0x44, 0x46, 1, 2, 3 };
        private static readonly byte[] FlyerPdf = { 0x25, 0x50, 0x44, 0x46, 9, 8 };
        private static readonly byte[] Thumb = { 0x89, 0x50, 0x4E, 0x47, 4, 5 };

        /// <summary>
        /// Adds "letter" and then "flyer", so index 0 is letter and index 1 is flyer. Write returns
        /// the path it wrote, which is passed on as the data and thumbnail paths.
        /// </summary>
        private IPdfInfo CreatePdfs()
        {
            IPdfInfo pdfInfo = m_document.CreatePdfInfo();
            pdfInfo.CreatePdf("letter", m_files.Write("letter.pdf", LetterPdf), m_files.Write("letter.png", Thumb));
            pdfInfo.CreatePdf("flyer", m_files.Write("flyer.pdf", FlyerPdf), m_files.Write("flyer.png", Thumb));
            return pdfInfo;
        }

        /// <summary>
        /// Gives a writer such as GetPdfData, GetThumbnail or GetCsvData a new path and returns the
        /// bytes it wrote. If the writer created no file, it returns null. For example, after the
        /// only CSV is deleted, GetCsvData writes nothing and Read returns null.
        /// </summary>
        private byte[] Read(Action<string> writeTo)
        {
            // A new Guid in "N" format for each call keeps two reads in one test from sharing a
            // file.
            string path = m_files.PathOf("read-" + Guid.NewGuid().ToString("N"));
            writeTo(path);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        /// <summary>
        /// Each setter runs just after a Save that must clear IsModified, so each property is shown
        /// to set the flag by itself. One reload at the end then checks every value together.
        /// </summary>
        [Fact]
        public void PropertiesMarkThePackageModifiedAndSurviveReload()
        {
            ICoreProperties core = m_document.GetCoreProperties();
            IDocProperties doc = m_document.GetDocProperties();
            IEnvelopeProperties envelope = m_document.GetEnvelopeProperties();
            PaperSize a4 = new PaperSize { Size = PaperType.A4, PaperWidth = 793.7, PaperHeight = 1122.5 };
            PaperSize b5 = new PaperSize { Size = PaperType.B5, PaperWidth = 688.8, PaperHeight = 971.3 };
            // Assert.Equal on DateTime compares ticks, so these values must come back exactly to
            // the second.
            DateTime created = new DateTime(2026, 4, 1, 9, 30, 0);
            DateTime modified = new DateTime(2026, 5, 2, 18, 5, 7);
            Action[] setters =
            {
                () => core.Title = "Spring sale", () => core.Subject = "Coupons", () => core.Creator = "Hanako",
                () => core.Created = created, () => core.Modified = modified, () => core.LastModifiedBy = "Taro",
                () => core.Language = "ja-JP", () => core.Version = "3",
                () => doc.EnvelopeSize = a4, () => doc.EnclosureSize = b5, () => doc.EnvelopeTray = InputTrayType.Tray2,
                () => doc.EnclosureTray = InputTrayType.HighCapacityFeeder, () => doc.EnclosureMedia = MediaType.MattCoated,
                () => doc.EnclosureDuplex = DuplexType.ShortEdge, () => doc.DocPattern = DocPatternType.Dm_Created_form,
                () => doc.VariablePattern = VariablePatternType.AddFirst2AndEnd2Page,
                () => envelope.Orientation = EnvOrientationType.Portrait, () => envelope.Perforation = PerforationType.Down,
            };
            // Saving to the same path on every pass resets IsModified to false before the next
            // setter.
            foreach (Action set in setters)
            {
                m_package.Save(m_files.PathOf("saved.mmk"));
                Assert.False(m_package.IsModified);
                set();
                Assert.True(m_package.IsModified);
            }

            // SaveAndReload returns a second package that this using block disposes, while
            // m_package is left for Dispose.
            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                core = reloaded.GetDocument().GetCoreProperties();
                doc = reloaded.GetDocument().GetDocProperties();
                envelope = reloaded.GetDocument().GetEnvelopeProperties();
                // The six strings are compared as one array, so a failure shows them all at once.
                Assert.Equal(new[] { "Spring sale", "Coupons", "Hanako", "Taro", "ja-JP", "3" },
                    new[] { core.Title, core.Subject, core.Creator, core.LastModifiedBy, core.Language, core.Version });
                Assert.Equal(created, core.Created);
                Assert.Equal(modified, core.Modified);
                Assert.Equal(a4, doc.EnvelopeSize);
                Assert.Equal(b5, doc.EnclosureSize);
                Assert.Equal(InputTrayType.Tray2, doc.EnvelopeTray);
                Assert.Equal(InputTrayType.HighCapacityFeeder, doc.EnclosureTray);
                Assert.Equal(MediaType.MattCoated, doc.EnclosureMedia);
                Assert.Equal(DuplexType.ShortEdge, doc.EnclosureDuplex);
                Assert.Equal(DocPatternType.Dm_Created_form, doc.DocPattern);
                Assert.Equal(VariablePatternType.AddFirst2AndEnd2Page, doc.VariablePattern);
                Assert.Equal(EnvOrientationType.Portrait, envelope.Orientation);
                Assert.Equal(PerforationType.Down, envelope.Perforation);
            }
        }

        /// <summary>
        /// The Title and PageCount set on letter, and the bytes of both PDFs and a thumbnail, must
        /// survive the reload. Deleting a PDF then shifts the rest down.
        /// </summary>
        [Fact]
        public void PdfsKeepTheirDataThumbnailAndDetails()
        {
            IPdfInfo pdfInfo = CreatePdfs();
            IPdf letter = pdfInfo.GetPdf("letter");
            letter.Title = "Letter to members";
            letter.PageCount = 3;

            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                pdfInfo = reloaded.GetDocument().GetPdfInfo();
                Assert.Equal(2, pdfInfo.PdfCount);
                letter = pdfInfo.GetPdf("letter");
                Assert.Equal("Letter to members", letter.Title);
                Assert.Equal(3, letter.PageCount);
                // The method group GetPdfData is passed as the Action<string> that Read calls with
                // its path.
                Assert.Equal(LetterPdf, Read(letter.GetPdfData));
                Assert.Equal(Thumb, Read(letter.GetThumbnail));
                // Index 1 is flyer because indexes follow creation order.
                Assert.Equal(FlyerPdf, Read(pdfInfo.GetPdfFromIndex(1).GetPdfData));

                // With letter gone, flyer moves down to index 0, as the next two asserts show.
                pdfInfo.DeletePdf("letter");
                Assert.Equal(1, pdfInfo.PdfCount);
                Assert.Equal("flyer", pdfInfo.GetPdfFromIndex(0).Name);
            }
        }

        /// <summary>
        /// Title, Encode and the raw data of a CSV must survive the reload.
        /// </summary>
        [Fact]
        public void CsvKeepsItsDataAndDetails()
        {
            ICsv csv = m_document.CreateCsvInfo().CreateCsv("addresses", m_files.Write("addresses.csv", "name,zip\nTaro,100-0001\n"));
            csv.Title = "Members";
            csv.Encode = EncodeType.UnicodeBigEndian;

            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                ICsvInfo csvInfo = reloaded.GetDocument().GetCsvInfo();
                csv = csvInfo.GetCsv("addresses");
                Assert.Equal("Members", csv.Title);
                Assert.Equal(EncodeType.UnicodeBigEndian, csv.Encode);
                // The data comes back exactly as written even though Encode was set to
                // UnicodeBigEndian, so Encode is kept as a setting beside the data and does not
                // recode it.
                Assert.Equal("name,zip\nTaro,100-0001\n", System.Text.Encoding.UTF8.GetString(Read(csv.GetCsvData)));
                Assert.Equal("addresses", csvInfo.GetFirstCsv().Name);

                csvInfo.DeleteCsv("addresses");
                // After the only CSV is deleted, GetFirstCsv still returns an object, but its
                // GetCsvData writes no file, so Read gives null.
                Assert.Null(Read(csvInfo.GetFirstCsv().GetCsvData));
            }
        }

        [Fact]
        public void PdfAndCsvRejectBadNamesAndMissingParts()
        {
            // Before CreatePdfInfo or CreateCsvInfo runs, the Get methods throw
            // RPNullObjectException rather than return null.
            Assert.Throws<RPNullObjectException>(() => m_document.GetPdfInfo());
            Assert.Throws<RPNullObjectException>(() => m_document.GetCsvInfo());

            IPdfInfo pdfInfo = CreatePdfs();
            // An empty name and a name already in use both throw ArgumentException. The paths are
            // the files CreatePdfs already wrote, so only the name is at fault.
            Assert.Throws<ArgumentException>(() => pdfInfo.CreatePdf("", m_files.PathOf("letter.pdf"), m_files.PathOf("letter.png")));
            Assert.Throws<ArgumentException>(() => pdfInfo.CreatePdf("letter", m_files.PathOf("letter.pdf"), m_files.PathOf("letter.png")));
            // An unknown name throws on lookup as well as on delete.
            Assert.Throws<ArgumentException>(() => pdfInfo.GetPdf("poster"));
            Assert.Throws<ArgumentException>(() => pdfInfo.DeletePdf("poster"));
            // None of the rejected calls added or removed a PDF.
            Assert.Equal(2, pdfInfo.PdfCount);

            ICsvInfo csvInfo = m_document.CreateCsvInfo();
            // The file is written inside the call that fails. The next line reuses that file under
            // a valid name, so the empty name was the only cause of the failure.
            Assert.Throws<ArgumentException>(() => csvInfo.CreateCsv("", m_files.Write("a.csv", "x")));
            csvInfo.CreateCsv("addresses", m_files.PathOf("a.csv"));
            // Looking up or deleting an unknown name in CsvInfo throws, just as it does in
            // PdfInfo.
            Assert.Throws<ArgumentException>(() => csvInfo.GetCsv("customers"));
            Assert.Throws<ArgumentException>(() => csvInfo.DeleteCsv("customers"));
        }

        [Fact]
        public void DataThatCannotBeReadLeavesThePdfsAndCsvAsTheyWere()
        {
            // Each failed read must leave the data and count unchanged, and a CSV created under a
            // new name must leave just one CSV part in the saved file.
            IPdfInfo pdfInfo = CreatePdfs();
            string missing = m_files.PathOf("missing.pdf");
            // A missing path throws FileNotFoundException, and the PDF's data must still be the
            // old bytes afterwards.
            Assert.Throws<FileNotFoundException>(() => pdfInfo.GetPdf("letter").SetPdfData(missing));
            Assert.Equal(LetterPdf, Read(pdfInfo.GetPdf("letter").GetPdfData));
            // The thumbnail path is null here, and the same call with null succeeds two lines
            // below, so the exception comes from the missing PDF path alone.
            Assert.Throws<FileNotFoundException>(() => pdfInfo.CreatePdf("poster", missing, null));
            // A failed CreatePdf adds no entry.
            Assert.Equal(2, pdfInfo.PdfCount);
            pdfInfo.CreatePdf("poster", m_files.PathOf("flyer.pdf"), null);

            ICsvInfo csvInfo = m_document.CreateCsvInfo();
            csvInfo.CreateCsv("old", m_files.Write("old.csv", "old"));
            // SetCsvData and CreateCsv with a missing file both throw, and the read that follows
            // shows the old CSV's data is unchanged.
            Assert.Throws<FileNotFoundException>(() => csvInfo.GetFirstCsv().SetCsvData(missing));
            Assert.Throws<FileNotFoundException>(() => csvInfo.CreateCsv("new", missing));
            Assert.Equal("old", System.Text.Encoding.UTF8.GetString(Read(csvInfo.GetCsv("old").GetCsvData)));

            // A CSV created over another takes the old one's part with it.
            csvInfo.CreateCsv("new", m_files.Write("new.csv", "new"));
            m_package.Save(m_files.PathOf("saved.mmk"));
            // The package is disposed before the saved file's part names are read.
            m_package.Dispose();
            // Single with a predicate requires exactly one part name ending in ".csv".
            Assert.Single(m_files.PartNames(), name => name.EndsWith(".csv"));
        }

        /// <summary>
        /// Checks that parts of a package stop working once the package is disposed.
        /// </summary>
        [Fact]
        public void PartsOfEveryDisposedPackageRefuseToWork()
        {
            // Repeats with a second package, created after the first is disposed, so the rule is
            // shown for more than one instance.
            for (int i = 0; i < 2; i++)
            {
                GalsavoPackage package = new GalsavoPackage();
                IPdfInfo pdfInfo = package.CreateDocument(AppType.MailMakingApp).CreatePdfInfo();
                package.Dispose();
                // PdfCount on a part whose package is disposed throws RPInvalidInstanseException.
                Assert.Throws<RPInvalidInstanseException>(() => pdfInfo.PdfCount);
            }
        }

        /// <summary>
        /// The first mail has 3 pages, the second 2 and the third none. MoveMail(0, 2) gives
        /// second, first, third, so the moved mail lands before the mail that held index 2.
        /// DeleteMail(2) then removes the empty third mail. GetOutputPageCount(false) is 3 + 2 = 5,
        /// and passing true gives 6 for the same mails.
        /// </summary>
        [Fact]
        public void MailsCanBeAddedMovedCountedAndDeleted()
        {
            IMails mails = m_document.CreateMails();
            IMail first = mails.AddMail();
            first.AddPage(PageType.Envelope);
            first.AddPage(PageType.Enclosure);
            first.AddPage(PageType.Enclosure);
            IMail second = mails.AddMail();
            second.AddPage(PageType.Envelope);
            second.AddPage(PageType.Enclosure);
            mails.AddMail();

            Assert.Equal(1, mails.IndexOfMail(second));
            mails.MoveMail(0, 2);
            Assert.Equal(0, mails.IndexOfMail(second));
            Assert.Equal(1, mails.IndexOfMail(first));
            mails.DeleteMail(2);
            Assert.Equal(5, mails.GetOutputPageCount(false));
            Assert.Equal(6, mails.GetOutputPageCount(true));

            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                mails = reloaded.GetDocument().GetMails();
                Assert.Equal(2, mails.MailCount);
                Assert.Equal(2, mails.GetMail(0).PageCount);
                Assert.Equal(3, mails.GetMail(1).PageCount);

                // DeleteAllMail leaves one mail with no pages, not zero mails.
                mails.DeleteAllMail();
                Assert.Equal(1, mails.MailCount);
                Assert.Equal(0, mails.GetMail(0).PageCount);
            }
        }

        /// <summary>
        /// Settings are keyed by page number. A second AddSetting for page 3 replaces the first, so
        /// there are 3 settings, not 4.
        /// </summary>
        [Fact]
        public void TrayChangeSettingsAreKeptByPageNumber()
        {
            IMails mails = m_document.CreateMails();
            mails.AddSetting(1, InputTrayType.Tray1);
            mails.AddSetting(3, InputTrayType.Tray2);
            mails.AddSetting(5, InputTrayType.Feeder);
            mails.AddSetting(3, InputTrayType.HighCapacityFeeder);

            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                mails = reloaded.GetDocument().GetMails();
                Assert.Equal(3, mails.ChangeSettingCount);
                Assert.Equal(InputTrayType.HighCapacityFeeder, mails.GetSetting(3).InputTrayType);
                Assert.Equal(5, mails.GetSetting(5).PageNo);

                mails.DeleteSetting(1);
                // Getting a deleted page number returns a setting whose PageNo is 0 rather than
                // throwing.
                Assert.Equal(0, mails.GetSetting(1).PageNo);
                // Only page numbers above 3 are removed: page 5 goes and page 3 stays, leaving one
                // setting.
                mails.DeleteSettingMoreThanMaxPage(3);
                Assert.Equal(1, mails.ChangeSettingCount);
                Assert.Equal(InputTrayType.HighCapacityFeeder, mails.GetSetting(3).InputTrayType);
                mails.DeleteAllSetting();
                Assert.Equal(0, mails.ChangeSettingCount);
            }
        }

        /// <summary>
        /// InsertPage(0) puts the new page first, giving inserted, envelope, enclosure. CopyPage
        /// appends the copy at index 3. MovePage(3, 0) then gives copy, inserted, envelope,
        /// enclosure, which the asserts check. After the two deletions, envelope and enclosure
        /// remain, and the reload confirms that order.
        /// </summary>
        [Fact]
        public void PagesCanBeAddedCopiedMovedFoundAndDeleted()
        {
            IMails mails = m_document.CreateMails();
            IMail mail = mails.AddMail();
            IPageBase envelope = mail.AddPage(PageType.Envelope);
            IPageBase enclosure = mail.AddPage(PageType.Enclosure);
            IPageBase inserted = mail.InsertPage(0, PageType.Unknown);
            inserted.PageType = PageType.Enclosure;
            IPageBase copy = mail.CopyPage(envelope);
            IMail other = mails.AddMail();
            // Copies a page from another mail; the new page's type is the source page's type.
            IPageBase outside = other.CopyPageFromOutsideOfMail(mail, enclosure);

            Assert.NotEqual(envelope.Identifier, copy.Identifier);
            Assert.Equal(PageType.Envelope, copy.PageType);
            Assert.Equal(PageType.Enclosure, outside.PageType);
            Assert.Equal(1, other.PageCount);
            mail.MovePage(3, 0);
            Assert.Equal(0, mail.IndexOfPage(copy.Identifier));
            Assert.Equal(2, mail.IndexOfPage(envelope.Identifier));
            Assert.Equal(PageType.Enclosure, mail.GetPage(enclosure.Identifier).PageType);
            Assert.Equal(inserted.Identifier, mail.GetPageFromIndex(1).Identifier);
            mail.DeletePage(inserted.Identifier);
            mail.DeletePage(1);
            Assert.Equal(envelope.Identifier, mail.GetPageFromIndex(0).Identifier);
            // Looking up a deleted page's Identifier throws RPNullObjectException.
            Assert.Throws<RPNullObjectException>(() => mail.GetPage(inserted.Identifier));

            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                mail = reloaded.GetDocument().GetMails().GetMail(0);
                Assert.Equal(new[] { PageType.Envelope, PageType.Enclosure },
                    Enumerable.Range(0, mail.PageCount).Select(i => mail.GetPageFromIndex(i).PageType).ToArray());

                mail.AddPage(PageType.Enclosure);
                // DeleteAllEnclosure removes only enclosure pages, so the envelope is left.
                mail.DeleteAllEnclosure();
                Assert.Equal(1, mail.PageCount);
                Assert.Equal(PageType.Envelope, mail.GetPageFromIndex(0).PageType);
                mail.DeleteAllEnvelope();
                Assert.Equal(0, mail.PageCount);
            }
        }

        /// <summary>
        /// Three references are added. The second is re-pointed to flyer page 3 with angle 180 and
        /// Center scaling. DeletePdfRef(2) removes the third, so two remain after reload.
        /// </summary>
        [Fact]
        public void PdfPageReferencesResolveToTheDocumentsPdfs()
        {
            IPdfInfo pdfInfo = CreatePdfs();
            IReference reference = ((IPage)m_document.CreateMails().AddMail().AddPage(PageType.Envelope)).GetReference();
            reference.AddPdfRef(pdfInfo.GetPdf("letter"), 1, 90.0);
            IPdfRef second = reference.AddPdfRef(pdfInfo.GetPdf("letter"), 2, 0.0);
            second.Ref = pdfInfo.GetPdf("flyer");
            second.PageNum = 3;
            second.PageAngle = 180.0;
            second.EnlargeScaling = ScalingType.Center;
            reference.AddPdfRef(pdfInfo.GetPdf("flyer"), 4, 0.0);
            Assert.Equal(1, reference.IndexOfPdfRef(second));
            reference.DeletePdfRef(2);

            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                reference = ((IPage)reloaded.GetDocument().GetMails().GetMail(0).GetPageFromIndex(0)).GetReference();
                Assert.Equal(2, reference.PdfRefCount);
                IPdfRef first = reference.GetPdfRef(0);
                Assert.Equal("letter", first.RefName);
                Assert.Equal(1, first.PageNum);
                Assert.Equal(90.0, first.PageAngle);
                // EnlargeScaling was never set on the first reference, so AutoScale is the value
                // it starts with.
                Assert.Equal(ScalingType.AutoScale, first.EnlargeScaling);
                second = reference.GetPdfRef(1);
                Assert.Equal("flyer", second.Ref.Name);
                // The reloaded reference resolves to the reloaded document's flyer PDF, whose data
                // can still be read.
                Assert.Equal(FlyerPdf, Read(second.Ref.GetPdfData));
                Assert.Equal(3, second.PageNum);
                Assert.Equal(180.0, second.PageAngle);
                Assert.Equal(ScalingType.Center, second.EnlargeScaling);

                reference.DeleteAllPdfRef();
                Assert.Equal(0, reference.PdfRefCount);
            }
        }

        /// <summary>
        /// The copies are made before the original's PageNum changes to 5, and they still show 2.
        /// So a copied page's references are separate from the source page's references.
        /// </summary>
        [Fact]
        public void CopiedPagesKeepTheirPdfReferences()
        {
            IPdfInfo pdfInfo = CreatePdfs();
            IMails mails = m_document.CreateMails();
            IMail mail = mails.AddMail();
            IPage page = (IPage)mail.AddPage(PageType.Envelope);
            page.GetReference().AddPdfRef(pdfInfo.GetPdf("flyer"), 2, 270.0).EnlargeScaling = ScalingType.Center;

            IPage[] copies = { (IPage)mail.CopyPage((IPageBase)page), (IPage)mails.AddMail().CopyPageFromOutsideOfMail(mail, (IPageBase)page) };

            page.GetReference().GetPdfRef(0).PageNum = 5;
            foreach (IPage copy in copies)
            {
                IPdfRef pdfRef = copy.GetReference().GetPdfRef(0);
                Assert.Equal("flyer", pdfRef.RefName);
                Assert.Equal(2, pdfRef.PageNum);
                Assert.Equal(270.0, pdfRef.PageAngle);
                Assert.Equal(ScalingType.Center, pdfRef.EnlargeScaling);
            }
        }

        /// <summary>
        /// On a loaded document, each Create method replaces the existing part with an empty one
        /// instead of returning the loaded part.
        /// </summary>
        [Fact]
        public void CreatingAPartAgainReplacesTheOneInALoadedDocument()
        {
            CreatePdfs();
            m_document.CreateCsvInfo().CreateCsv("addresses", m_files.Write("a.csv", "x"));
            m_document.CreateMails().AddMail();
            m_document.CreateFormLayout().AddImage();

            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                IDocument document = reloaded.GetDocument();
                Assert.Equal(0, document.CreatePdfInfo().PdfCount);
                // An empty CsvInfo still returns an object from GetFirstCsv, and its Name is null.
                Assert.Null(document.CreateCsvInfo().GetFirstCsv().Name);
                Assert.Equal(0, document.CreateMails().MailCount);
                Assert.Equal(0, document.CreateFormLayout().ImageCount);
                reloaded.Save(m_files.PathOf("replaced.mmk"));
            }

            // After the save, no part name under "/resources/" is left from the replaced PDFs and
            // CSV.
            Assert.DoesNotContain(m_files.PartNames("replaced.mmk"), name => name.StartsWith("/resources/"));
            using (GalsavoPackage replaced = new GalsavoPackage())
            {
                replaced.Load(m_files.PathOf("replaced.mmk"));
                Assert.Equal(0, replaced.GetDocument().GetPdfInfo().PdfCount);
                Assert.Equal(0, replaced.GetDocument().GetMails().MailCount);
            }
        }

        /// <summary>
        /// Runs once without reading the loaded parts and once after GetPdfInfo and GetCsvInfo have
        /// loaded them, so replacement must work in both cases.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReplacedPdfInfoAndCsvInfoInALoadedDocumentTakeNewData(bool readFirst)
        {
            CreatePdfs();
            m_document.CreateCsvInfo().CreateCsv("addresses", m_files.Write("a.csv", "old"));

            using (GalsavoPackage reloaded = m_files.SaveAndReload(m_package))
            {
                IDocument document = reloaded.GetDocument();
                if (readFirst)
                {
                    document.GetPdfInfo();
                    document.GetCsvInfo();
                }
                document.CreatePdfInfo().CreatePdf("poster", m_files.Write("poster.pdf", FlyerPdf), m_files.Write("poster.png", Thumb));
                document.CreateCsvInfo().CreateCsv("customers", m_files.Write("c.csv", "new"));
                reloaded.Save(m_files.PathOf("replaced.mmk"));
            }

            // The earlier save held two .pdf parts from CreatePdfs, and none of their names may
            // remain in replaced.mmk.
            string[] oldPdfs = m_files.PartNames().Where(name => name.EndsWith(".pdf")).ToArray();
            Assert.Equal(2, oldPdfs.Length);
            Assert.Empty(m_files.PartNames("replaced.mmk").Intersect(oldPdfs));
            using (GalsavoPackage replaced = new GalsavoPackage())
            {
                replaced.Load(m_files.PathOf("replaced.mmk"));
                IPdfInfo pdfInfo = replaced.GetDocument().GetPdfInfo();
                Assert.Equal(1, pdfInfo.PdfCount);
                Assert.Equal("poster", pdfInfo.GetPdfFromIndex(0).Name);
                Assert.Equal(FlyerPdf, Read(pdfInfo.GetPdf("poster").GetPdfData));
                Assert.Equal("new", System.Text.Encoding.UTF8.GetString(Read(replaced.GetDocument().GetCsvInfo().GetCsv("customers").GetCsvData)));
            }
        }
    }
}
