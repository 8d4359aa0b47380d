/*
 * Dual COM interface that holds an indexed list of IPdfRef entries.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Pdf
{
    [Guid("C5F09A74-A550-4203-96CF-21DE69AC311F")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IReference
    {
        IPdfRef GetPdfRef(int index);
        /// <summary>
        /// Builds an entry from a PDF, a ushort page and a double rotation, the same types that
        /// IPdfRef exposes.
        /// </summary>
        IPdfRef AddPdfRef(IPdf pdf, ushort page, double rotation);
        void DeletePdfRef(int index);
        void DeleteAllPdfRef();
        int IndexOfPdfRef(IPdfRef pdfRef);
        int PdfRefCount { get; }
    }
}
