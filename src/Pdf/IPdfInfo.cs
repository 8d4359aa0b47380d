/*
 * Declares a COM-visible dual interface for a collection of PDFs, reached either by reference name
 * or by index.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Pdf
{
    [Guid("182FD507-A32C-471C-A9E5-5962E0D0AA09")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPdfInfo
    {
        IPdf GetPdf([MarshalAs(UnmanagedType.LPWStr)]string refName);
        IPdf GetPdfFromIndex(int index);
        /// <summary>
        /// Takes a reference name and two source paths, all passed as LPWStr, and returns the new
        /// IPdf.
        /// </summary>
        IPdf CreatePdf([MarshalAs(UnmanagedType.LPWStr)]string refName, 
            [MarshalAs(UnmanagedType.LPWStr)]string pdfPath, 
            [MarshalAs(UnmanagedType.LPWStr)]string thumbPath);
        void DeletePdf([MarshalAs(UnmanagedType.LPWStr)]string refName);
        int PdfCount { get; }
    }
}
