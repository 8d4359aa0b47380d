/*
 * Acts as the entry point to a package's document part. It validates the parsed XmlDocument and
 * hands out wrappers for its core, document and envelope properties. It also reaches the PDF, CSV,
 * mail and form-layout parts through package relationships, parsing each on first request and
 * caching it in a field. The Create methods replace a part by deleting the old part and its
 * relationship, disposing the cached wrapper and building an empty one. Flushing, delete cascading
 * and disposal in this class act only on parts already held in those caches.
 */
using System.IO.Packaging;
using Galsavo.Packaging.Mmk.Pdf;
using Galsavo.Packaging.Mmk.Csv;
using Galsavo.Packaging.Mmk.Mails;
using Galsavo.Packaging.Mmk.FormLayout;


namespace Galsavo.Packaging.Mmk.Document
{
    internal class ImpIDocument : XmlPartsInterfaceBase<XmlDocument>, IDocument
    {
        /// <summary>
        /// These fields cache the wrappers for the related parts; null means the part has not yet
        /// been read or created through this instance. A non-null cache is returned without
        /// checking the package again.
        /// </summary>
        ImpIPdfInfo m_cashPdfInfo = null;
        ImpICsvInfo m_cashCsvInfo = null;
        ImpIMails m_cashMails = null;
        ImpIFormLayout m_cashFormLayout = null;


        /// <summary>
        /// Each accessor calls ValidateInstanse before touching m_xmlInstanse.
        /// </summary>
        internal ImpIDocument(GalsavoPackage packEntry, PackagePart packagePart) : base(packEntry, packagePart) { }


        /// <summary>
        /// A new wrapper is built on every call, unlike the related parts. All of them wrap the
        /// same m_xmlInstanse, so changes made through any of them land in one document.
        /// ValidateNull stops a null CoreProperties element from reaching the wrapper, whose
        /// accessors would otherwise throw InvalidOperationException.
        /// </summary>
        public ICoreProperties GetCoreProperties()
        {
            ValidateInstanse();
            ValidateNull(m_xmlInstanse.CoreProperties, "CoreProperties");
            return (new ImpICoreProperties(m_packEntry, m_packagePart, m_xmlInstanse));
        }

        public IDocProperties GetDocProperties()
        {
            ValidateInstanse();
            ValidateNull(m_xmlInstanse.DocProperties, "DocProperties");
            return (new ImpIDocProperties(m_packEntry, m_packagePart, m_xmlInstanse));
        }

        public IEnvelopeProperties GetEnvelopeProperties()
        {
            ValidateInstanse();
            ValidateNull(m_xmlInstanse.EnvelopeProperties, "EnvelopeProperties");
            return (new ImpIEnvelopeProperties(m_packEntry, m_packagePart, m_xmlInstanse));
        }

        /// <summary>
        /// Only the first relationship of the PdfInfo type is followed. On the first call, if its
        /// target part exists, the part is wrapped, parsed with ParseXML and cached; later calls
        /// return the cache directly. If the target part is absent, RPNullObjectException is thrown
        /// and nothing is cached, so the next call checks the package again.
        /// </summary>
        public IPdfInfo GetPdfInfo()
        {
            PackageRelationship[] rel = null;
            ValidateInstanse();
            // CheckRelationshipPart fills rel with the matching relationships. ValidateNull runs
            // on its result before rel[0] is read, so rel is only indexed after that check passes.
            ValidateNull(CheckRelationshipPart(RelationshipType.PdfInfo, out rel), "PdfInfo");
            {
                if (m_cashPdfInfo == null)
                {
                    if (m_packagePart.Package.PartExists(rel[0].TargetUri))
                    {
                        m_cashPdfInfo = new ImpIPdfInfo(m_packEntry, m_packagePart.Package.GetPart(rel[0].TargetUri));
                        m_cashPdfInfo.ParseXML();
                        return (m_cashPdfInfo);
                    }
                }
                else
                {
                    return (m_cashPdfInfo);
                }
            }
            throw new RPNullObjectException("PdfInfo");
        }

        public ICsvInfo GetCsvInfo()
        {
            PackageRelationship[] rel = null;
            ValidateInstanse();
            ValidateNull(CheckRelationshipPart(RelationshipType.CsvInfo, out rel), "CsvInfo");
            {
                if (m_cashCsvInfo == null)
                {
                    if (m_packagePart.Package.PartExists(rel[0].TargetUri))
                    {
                        m_cashCsvInfo = new ImpICsvInfo(m_packEntry, m_packagePart.Package.GetPart(rel[0].TargetUri));
                        m_cashCsvInfo.ParseXML();
                        return m_cashCsvInfo;
                    }
                }
                else
                {
                    return m_cashCsvInfo;
                }
            }
            throw new RPNullObjectException("CsvInfo");
        }

        public IMails GetMails()
        {
            PackageRelationship[] rel = null;
            ValidateInstanse();
            ValidateNull(CheckRelationshipPart(RelationshipType.Mails, out rel), "Mails");
            {
                if (m_cashMails == null)
                {
                    if (m_packagePart.Package.PartExists(rel[0].TargetUri))
                    {
                        m_cashMails = new ImpIMails(m_packEntry, m_packagePart.Package.GetPart(rel[0].TargetUri));
                        m_cashMails.ParseXML();
                        return (m_cashMails);
                    }
                }
                else
                {
                    return m_cashMails;
                }
            }
            throw new RPNullObjectException("Mails");
        }

        public IFormLayout GetFormLayout()
        {
            PackageRelationship[] rel = null;
            ValidateInstanse();
            ValidateNull(CheckRelationshipPart(RelationshipType.FormLayout, out rel), "FormLayout");
            {
                if (m_cashFormLayout == null)
                {
                    if (m_packagePart.Package.PartExists(rel[0].TargetUri))
                    {
                        m_cashFormLayout = new ImpIFormLayout(m_packEntry, m_packagePart.Package.GetPart(rel[0].TargetUri));
                        m_cashFormLayout.ParseXML();
                        return (m_cashFormLayout);
                    }
                }
                else
                {
                    return m_cashFormLayout;
                }
            }
            throw new RPNullObjectException("FormLayout");
        }

        /// <summary>
        /// Replaces any existing PDF info with an empty one. The old wrapper is disposed after its
        /// part is deleted, so the cache never points at a removed part. The new wrapper is set up
        /// with InitializeXmlInstanse rather than ParseXML because the fresh part has nothing to
        /// read. Modified marks this part changed, since it now carries a new relationship.
        /// </summary>
        public IPdfInfo CreatePdfInfo()
        {
            ValidateInstanse();
            RelationshipType relType = RelationshipType.PdfInfo;
            // The old part and its own related parts are deleted whether or not it was read.
            DeletePartAndRelationship(relType);
            if (m_cashPdfInfo != null)
            {
                m_cashPdfInfo.Dispose();
                m_cashPdfInfo = null;
            }
            {
                // The target URI comes from PackageHelper and the fixed name pdfinfo.pi. Deleting
                // first matters when this URI equals the old one, because Package.CreatePart
                // throws InvalidOperationException if a part with that URI already exists.
                PackageRelationship rel = m_packagePart.CreateRelationship(PackageHelper.GetPartUri(relType, "pdfinfo.pi"), TargetMode.Internal, PackageHelper.GetRelationshipTypeString(relType));
                PackagePart part = m_packagePart.Package.CreatePart(rel.TargetUri, PackageHelper.GetContentTypeString(ContentType.PdfInfo));
                m_cashPdfInfo = new ImpIPdfInfo(m_packEntry, part);
                m_cashPdfInfo.InitializeXmlInstanse();
                Modified();
                return (m_cashPdfInfo);
            }
        }


        /// <summary>
        /// Uses the same replacement sequence as CreatePdfInfo, with the CsvInfo relationship, its
        /// content type and the name csvinfo.ci.
        /// </summary>
        public ICsvInfo CreateCsvInfo()
        {
            ValidateInstanse();
            RelationshipType relType = RelationshipType.CsvInfo;
            DeletePartAndRelationship(relType);
            if (m_cashCsvInfo != null)
            {
                m_cashCsvInfo.Dispose();
                m_cashCsvInfo = null;
            }
            {
                PackageRelationship rel = m_packagePart.CreateRelationship(PackageHelper.GetPartUri(relType, "csvinfo.ci"), TargetMode.Internal, PackageHelper.GetRelationshipTypeString(relType));
                PackagePart part = m_packagePart.Package.CreatePart(rel.TargetUri, PackageHelper.GetContentTypeString(ContentType.CsvInfo));
                m_cashCsvInfo = new ImpICsvInfo(m_packEntry, part);
                m_cashCsvInfo.InitializeXmlInstanse();
                Modified();
                return (m_cashCsvInfo);
            }
        }

        public IMails CreateMails()
        {
            ValidateInstanse();
            RelationshipType relType = RelationshipType.Mails;
            DeletePartAndRelationship(relType);
            if (m_cashMails != null)
            {
                m_cashMails.Dispose();
                m_cashMails = null;
            }
            {
                PackageRelationship rel = m_packagePart.CreateRelationship(PackageHelper.GetPartUri(relType, "mails.rm"), TargetMode.Internal, PackageHelper.GetRelationshipTypeString(relType));
                PackagePart part = m_packagePart.Package.CreatePart(rel.TargetUri, PackageHelper.GetContentTypeString(ContentType.Mails));
                m_cashMails = new ImpIMails(m_packEntry, part);
                m_cashMails.InitializeXmlInstanse();
                Modified();
                return (m_cashMails);
            }
        }

        public IFormLayout CreateFormLayout()
        {
            ValidateInstanse();
            RelationshipType relType = RelationshipType.FormLayout;
            DeletePartAndRelationship(relType);
            if (m_cashFormLayout != null)
            {
                m_cashFormLayout.Dispose();
                m_cashFormLayout = null;
            }
            {
                PackageRelationship rel = m_packagePart.CreateRelationship(PackageHelper.GetPartUri(relType, "formlayout.fl"), TargetMode.Internal, PackageHelper.GetRelationshipTypeString(relType));
                PackagePart part = m_packagePart.Package.CreatePart(rel.TargetUri, PackageHelper.GetContentTypeString(ContentType.FormLayout));
                m_cashFormLayout = new ImpIFormLayout(m_packEntry, part);
                m_cashFormLayout.InitializeXmlInstanse();
                Modified();
                return (m_cashFormLayout);
            }
        }

        /// <summary>
        /// The internal setters of TargetApp and FileSpecVer write straight to the XML object and
        /// do not call Modified.
        /// </summary>
        public AppType TargetApp
        {
            get
            {
                ValidateInstanse();
                return m_xmlInstanse.TargetApp;
            }
            internal set
            {
                ValidateInstanse();
                m_xmlInstanse.TargetApp = value;
            }
        }

        public string FileSpecVer
        {
            get
            {
                ValidateInstanse();
                return m_xmlInstanse.FileSpecVer;
            }
            internal set
            {
                ValidateInstanse();
                m_xmlInstanse.FileSpecVer = value;
            }
        }

        /// <summary>
        /// m_blDisp stops the cached wrappers from being disposed twice. They are disposed and
        /// cleared before base.Dispose, which runs on every call.
        /// </summary>
        protected override void Dispose(bool blDisp)
        {
            if (m_blDisp == false)
            {
                if (m_cashPdfInfo != null)
                {
                    m_cashPdfInfo.Dispose();
                    m_cashPdfInfo = null;
                }
                if (m_cashCsvInfo != null)
                {
                    m_cashCsvInfo.Dispose();
                    m_cashCsvInfo = null;
                }
                if (m_cashMails != null)
                {
                    m_cashMails.Dispose();
                    m_cashMails = null;
                }
                if (m_cashFormLayout != null)
                {
                    m_cashFormLayout.Dispose();
                    m_cashFormLayout = null;
                }
            }
            base.Dispose(blDisp);
        }

        /// <summary>
        /// Cascades into each cached related part before calling the base implementation. Related
        /// parts that were never loaded or created are not visited by this override.
        /// </summary>
        public override void DeleteAllRelationalPart()
        {
            if (m_cashPdfInfo != null) m_cashPdfInfo.DeleteAllRelationalPart();
            if (m_cashCsvInfo != null) m_cashCsvInfo.DeleteAllRelationalPart();
            if (m_cashMails != null) m_cashMails.DeleteAllRelationalPart();
            if (m_cashFormLayout != null) m_cashFormLayout.DeleteAllRelationalPart();

            base.DeleteAllRelationalPart();
        }

        /// <summary>
        /// Before the base flush, the document is stamped with the package's SuportFileSpecVer when
        /// IsInstanseActivated is true, replacing any version read from the file. Each cached
        /// related part is then committed; parts never loaded or created are not committed by this
        /// override.
        /// </summary>
        protected override void OnFlushXML()
        {
            if (IsInstanseActivated)
            {
                this.FileSpecVer = m_packEntry.SuportFileSpecVer;
            }
            
            if (m_cashPdfInfo != null) m_cashPdfInfo.Commit();
            if (m_cashCsvInfo != null) m_cashCsvInfo.Commit();
            if (m_cashMails != null) m_cashMails.Commit();
            if (m_cashFormLayout != null) m_cashFormLayout.Commit();

            base.OnFlushXML();
        }
    }
}
