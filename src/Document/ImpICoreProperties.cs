/*
 * Exposes the core-properties element of a package's document XML as read/write properties. Each
 * accessor reads or writes the XmlCoreProperties object that the base holds in m_element. Every
 * successful setter then calls the base Modified method so the change is recorded. When no element
 * is bound, both getters and setters throw InvalidOperationException rather than returning
 * defaults.
 */
using System;
using System.IO.Packaging;


namespace Galsavo.Packaging.Mmk.Document
{
    internal class ImpICoreProperties : XmlElementInterfaceBase<XmlCoreProperties, XmlDocument>, ICoreProperties
    {
        /// <summary>
        /// The constructor hands the root's CoreProperties to the base as the element to wrap.
        /// ImpIDocument passes its own XmlDocument here, so edits made through this wrapper land in
        /// that shared document.
        /// </summary>
        public ImpICoreProperties(GalsavoPackage packEntry, PackagePart packagePart, XmlDocument rootElement)
            : base(packEntry, packagePart, rootElement, rootElement.CoreProperties)
        {
        }

        public string Title
        {
            get
            {
                if (m_element != null) return m_element.Title;

                throw new InvalidOperationException();
            }
            set
            {
                // The value is stored before the change is reported, so Modified only runs once
                // the assignment has happened.
                if (m_element != null) { m_element.Title = value; base.Modified(); return; }

                throw new InvalidOperationException();
            }
        }

        public string Subject
        {
            get
            {
                if (m_element != null) return m_element.Subject;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.Subject = value; base.Modified(); return; }

                throw new InvalidOperationException();
            }
        }

        public string Creator
        {
            get
            {
                if (m_element != null) return m_element.Creator;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.Creator = value; base.Modified(); return; }

                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Created and Modified go through XmlCoreProperties, which keeps them as invariant-culture
        /// strings, so a value written and read back loses its fractional seconds.
        /// </summary>
        public DateTime Created
        {
            get
            {
                if (m_element != null) return m_element.Created;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.Created = value; base.Modified(); return; }

                throw new InvalidOperationException();
            }
        }

        public DateTime Modified
        {
            get
            {
                if (m_element != null) return m_element.Modified;

                throw new InvalidOperationException();
            }
            set
            {
                // Inside this class the name Modified means the DateTime property, which hides the
                // inherited method. base.Modified() is therefore needed to reach the change
                // notification; a bare Modified() would not compile.
                if (m_element != null) { m_element.Modified = value; base.Modified(); return; }

                throw new InvalidOperationException();
            }
        }

        public string LastModifiedBy
        {
            get
            {
                if (m_element != null) return m_element.LastModifiedBy;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.LastModifiedBy = value; base.Modified(); return; }

                throw new InvalidOperationException();
            }
        }

        public string Language
        {
            get
            {
                if (m_element != null) return m_element.Language;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.Language = value; base.Modified(); return; }

                throw new InvalidOperationException();
            }
        }


        public string Version
        {
            get
            {
                if (m_element != null) return m_element.Version;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.Version = value; base.Modified(); return; }

                throw new InvalidOperationException();
            }
        }

    }
}
