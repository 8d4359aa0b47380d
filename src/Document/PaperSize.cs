/*
 * Describes a paper size as a type plus a width and height. It is serialized as three XML
 * attributes and made visible to COM under a fixed GUID.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Document
{
    [Guid("D9E32262-82FE-4731-8B96-79B67E66C5C9")]
    [ComVisible(true)]
    public struct PaperSize
    {
        [XmlAttribute("Size")]
        public PaperType Size;

        [XmlAttribute("PaperWidth")]
        public double PaperWidth;

        [XmlAttribute("PaperHeight")]
        public double PaperHeight;

        /// <summary>
        /// Builds a new struct on each read with the FormA type and fixed dimensions, so every
        /// caller gets its own copy.
        /// </summary>
        public static PaperSize Default
        {
            get
            {
                PaperSize size = new PaperSize()
                {
                    Size = Document.PaperType.FormA, PaperHeight = 1118.740157480315, PaperWidth = 880.6299212598425
                };
                return size;
            }
        }
    }
}
