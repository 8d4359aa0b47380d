/*
 * Exposes the envelope orientation and perforation settings of the document XML through
 * IEnvelopeProperties, reading and writing the XmlEnvelopeProperties held in m_element. Setters
 * store the value and then call Modified. With no bound element, both getters and setters throw
 * InvalidOperationException.
 */
using System;
using System.IO.Packaging;


namespace Galsavo.Packaging.Mmk.Document
{
    internal class ImpIEnvelopeProperties : XmlElementInterfaceBase<XmlEnvelopeProperties, XmlDocument>, IEnvelopeProperties
    {
        /// <summary>
        /// Wraps the root's EnvelopeProperties, which is the same object that ImpIDocument's
        /// XmlDocument holds.
        /// </summary>
        public ImpIEnvelopeProperties(GalsavoPackage packEntry, PackagePart packagePart, XmlDocument rootElement)
            : base(packEntry, packagePart, rootElement, rootElement.EnvelopeProperties)
        {

        }

        public EnvOrientationType Orientation
        {
            get
            {
                if (m_element != null) return m_element.Orientation;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.Orientation = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }
        public PerforationType Perforation
        {
            get
            {
                if (m_element != null) return m_element.Perforation;

                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.Perforation = value; Modified(); return; }

                throw new InvalidOperationException();
            }
        }
    }
}
