/*
 * Wraps the DocProperties element of the document XML so that paper sizes, input trays, media,
 * duplex and pattern settings can be read and changed through IDocProperties. Each getter returns
 * the value from m_element. Each setter stores the value and then calls Modified to report the
 * change. With no bound element, both directions throw InvalidOperationException.
 */
using System;
using System.IO.Packaging;


namespace Galsavo.Packaging.Mmk.Document
{
    internal class ImpIDocProperties : XmlElementInterfaceBase<XmlDocProperties, XmlDocument>, IDocProperties
    {
        /// <summary>
        /// Passes the root XmlDocument's DocProperties as the element. A new wrapper built on each
        /// request therefore still edits the same shared data.
        /// </summary>
        public ImpIDocProperties(GalsavoPackage packEntry, PackagePart packagePart, XmlDocument rootElement)
            : base(packEntry, packagePart, rootElement, rootElement.DocProperties)
        {
        }


        /// <summary>
        /// PaperSize is a struct, so the getter hands back a copy. Changing a field of the returned
        /// value does nothing until the whole struct is assigned back through the setter, and only
        /// that setter calls Modified.
        /// </summary>
        public PaperSize EnvelopeSize
        {
            get
            {
                if (m_element != null) return m_element.EnvelopeSize;

                throw new InvalidOperationException();
            }
            set
            {
                // Unlike ImpICoreProperties, no member here is named Modified, so the plain call
                // reaches the inherited method.
                if (m_element != null) { m_element.EnvelopeSize = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }


        public PaperSize EnclosureSize
        {
            get
            {
                if (m_element != null) return m_element.EnclosureSize;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.EnclosureSize = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }


        public InputTrayType EnvelopeTray
        {
            get
            {
                if (m_element != null) return m_element.EnvelopeTray;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.EnvelopeTray = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }


        public InputTrayType EnclosureTray
        {
            get
            {
                if (m_element != null) return m_element.EnclosureTray;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.EnclosureTray = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }


        /// <summary>
        /// EnclosureMedia maps to the element's MediaType field, which XmlDocProperties serializes
        /// as the MediaType attribute; the interface name and the XML name differ.
        /// </summary>
        public MediaType EnclosureMedia
        {
            get
            {
                if (m_element != null) return m_element.MediaType;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.MediaType = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }


        /// <summary>
        /// EnclosureDuplex is written to the XML as the DuplexType attribute.
        /// </summary>
        public DuplexType EnclosureDuplex
        {
            get
            {
                if (m_element != null) return m_element.EnclosureDuplex;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.EnclosureDuplex = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }


        /// <summary>
        /// DocPattern and VariablePattern are independent settings here; no setter checks one
        /// against the other.
        /// </summary>
        public DocPatternType DocPattern
        {
            get
            {
                if (m_element != null) return m_element.DocPattern;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.DocPattern = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }


        public VariablePatternType VariablePattern
        {
            get
            {
                if (m_element != null) return m_element.VariablePattern;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.VariablePattern = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }
    }
}
