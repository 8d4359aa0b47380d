/*
 * Exposes one form-layout package part through its deserialized XmlFormLayout. Each member first
 * calls ValidateInstanse, then reads m_xmlInstanse or wraps part of it (front or back graphics, an
 * image, a PDF reference, the address CSV) in a new interface object. That object carries the same
 * package, part and root, so edits made through it change this part's XML directly. Lookups by
 * region scan Images in order and return the first match or null. Mutating methods call Modified
 * after they change the lists.
 */
namespace Galsavo.Packaging.Mmk.FormLayout {

    internal class ImpIFormLayout : XmlPartsInterfaceBase<XmlFormLayout>, IFormLayout {

        #region Constructor
        internal ImpIFormLayout(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart) : base(packEntry, packagePart) { }
        #endregion

        #region メソッド
        /// <summary>
        /// A new wrapper is built on every call, so two calls give distinct objects over the same
        /// FrontForm.Graphics list.
        /// </summary>
        public Graphics.IGraphicsHost GetFrontFormGraphics() {
            ValidateInstanse();
            return new Graphics.ImpIGraphicsHost<FormLayout.XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.FrontForm.Graphics);
        }

        public Graphics.IGraphicsHost GetBackFormGraphics() {
            ValidateInstanse();
            return new Graphics.ImpIGraphicsHost<FormLayout.XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.BackForm.Graphics);
        }

        public Pdf.IReference GetFrontFormReference() {
            ValidateInstanse();
            // Only the first image whose TargetRegion is FrontForm counts. Later images with that
            // region are ignored, and no match gives null rather than an exception.
            foreach (XmlImage img in m_xmlInstanse.Images) {
                if (img.TargetRegion == RegionType.FrontForm) {
                    return new Pdf.ImpIReference<FormLayout.XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, img.Reference);
                }
            }
            return null;
        }

        public Pdf.IReference GetBackFormReference() {
            ValidateInstanse();
            foreach (XmlImage img in m_xmlInstanse.Images) {
                if (img.TargetRegion == RegionType.BackForm) {
                    return new Pdf.ImpIReference<FormLayout.XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, img.Reference);
                }
            }
            return null;
        }

        public Pdf.IReference GetFullFormReference() {
            ValidateInstanse();
            foreach (XmlImage img in m_xmlInstanse.Images) {
                if (img.TargetRegion == RegionType.FullForm) {
                    return new Pdf.ImpIReference<FormLayout.XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, img.Reference);
                }
            }
            return null;
        }

        public Csv.ICsvRef GetCsvReference() {
            ValidateInstanse();
            // The wrapper reads AddressCsv.CsvRef, the same AddressCsv object that GetAddressCsv
            // wraps.
            return new Csv.ImpICsvRef<FormLayout.XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.AddressCsv.CsvRef);
        }

        public IAddressCsv GetAddressCsv() {
            ValidateInstanse();
            return new ImpIAddressCsv(m_packEntry, m_packagePart,  m_xmlInstanse, m_xmlInstanse.AddressCsv);
        }

        public void ClearFrontFormGraphicsData() {
            ValidateInstanse();
            // DeleteAllGraphics already calls Modified through the host wrapper; the call below
            // marks the part again once the list is empty.
            Graphics.IGraphicsHost iGraphicsHost = new Graphics.ImpIGraphicsHost<XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.FrontForm.Graphics);
            iGraphicsHost.DeleteAllGraphics();
            Modified();
        }

        public void ClearBackFormGraphicsData() {
            ValidateInstanse();
            Graphics.IGraphicsHost iGraphicsHost = new Graphics.ImpIGraphicsHost<XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.BackForm.Graphics);
            iGraphicsHost.DeleteAllGraphics();
            Modified();
        }

        public void ClearAllGraphicsData() {
            ValidateInstanse();
            // The front is cleared before the back, each through its own wrapper. If the front
            // clear throws, the back list and Modified are never reached.
            Graphics.IGraphicsHost iGraphicsHost = new Graphics.ImpIGraphicsHost<XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.FrontForm.Graphics);
            iGraphicsHost.DeleteAllGraphics();
            iGraphicsHost = new Graphics.ImpIGraphicsHost<XmlFormLayout>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.BackForm.Graphics);
            iGraphicsHost.DeleteAllGraphics();
            Modified();
        }

        public bool IsFrontFormGraphicsEmpty {
            get {
                ValidateInstanse();
                if (m_xmlInstanse.FrontForm.Graphics.Count == 0) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }

        public bool IsBackFormGraphicsEmpty {
            get {
                ValidateInstanse();
                if (m_xmlInstanse.BackForm.Graphics.Count == 0) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }

        public IImage GetImage(int index) {
            ValidateInstanse();
            // No range check is made here; the index goes straight to Images.
            return new ImpIImage(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.Images[index]);
        }

        public IImage GetImage(RegionType region) {
            ValidateInstanse();
            int imgCount = m_xmlInstanse.Images.Count;
           
            for (int i = 0; i < imgCount; i++) {
                if (region == m_xmlInstanse.Images[i].TargetRegion) {
                    return new ImpIImage(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.Images[i]);
                }
            }
            return null;
        }

        public IImage AddImage() {
            ValidateInstanse();
            // The new image keeps its constructor defaults, including TargetRegion. The returned
            // wrapper points at the same object that was added, so edits through it reach the
            // list.
            XmlImage img = new XmlImage();
            m_xmlInstanse.Images.Add(img);
            Modified();
            return new ImpIImage(m_packEntry, m_packagePart, m_xmlInstanse, img);
        }

        public void DeleteImage(int index) {
            ValidateInstanse();
            m_xmlInstanse.Images.RemoveAt(index);
            Modified();
        }

        public void DeleteImage(RegionType region) {
            ValidateInstanse();
            int imgCount = m_xmlInstanse.Images.Count;
            for (int i = 0; i < imgCount; i++) {
                if (region == m_xmlInstanse.Images[i].TargetRegion) {
                    // Decrementing both the count and i keeps the element that slides into slot i
                    // from being skipped. Example: regions [Front, Front, Back] with Front removes
                    // at 0, giving i -1 then 0. It removes at 0 again, leaving [Back], which does
                    // not match, and the loop ends. Modified runs once per removal and not at all
                    // without a match.
                    m_xmlInstanse.Images.RemoveAt(i);
                    imgCount--;
                    i--;
                    Modified();
                }
            }
        }

        /// <summary>
        /// Removes all but one image from the front, then replaces the last with a fresh default,
        /// so at least one image always remains; an empty list gets the default added.
        /// </summary>
        public void DeleteAllImage() {
            ValidateInstanse();
            int imgCount = m_xmlInstanse.Images.Count;
            XmlImage defaultImg = new XmlImage();
            // With three images this loop removes index 0 twice, and the one left at index 0 is
            // then overwritten.
            for (int i = 0; i < imgCount - 1; i++) {
                m_xmlInstanse.Images.RemoveAt(0);
            }
            if (imgCount == 0) {
                m_xmlInstanse.Images.Add(defaultImg);
            }
            else {
                m_xmlInstanse.Images[0] = defaultImg;
            }
            Modified();
        }

        public int ImageCount {
            get {
                ValidateInstanse();
                return m_xmlInstanse.Images.Count;
            }
        }
        #endregion
    }
}
