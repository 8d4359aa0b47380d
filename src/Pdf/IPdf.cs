/*
 * Declares a COM-visible dual interface for one PDF entry, whose thumbnail and PDF data pass
 * through file paths given by the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Pdf
{
    [Guid("4CC68FE5-1EA1-4E5E-81E3-F0E5B05209F4")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPdf
    {
        /// <summary>
        /// Every string parameter and property here is marshaled as a null-terminated UTF-16
        /// pointer (LPWStr) instead of the default BSTR.
        /// </summary>
        void GetThumbnail([MarshalAs(UnmanagedType.LPWStr)]string outputPath);
        void SetThumbnail([MarshalAs(UnmanagedType.LPWStr)]string inputPath);
        void GetPdfData([MarshalAs(UnmanagedType.LPWStr)]string outputPath);
        void SetPdfData([MarshalAs(UnmanagedType.LPWStr)]string inputPath);

        string Name { [return: MarshalAs(UnmanagedType.LPWStr)] get; }
        string Title { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param:MarshalAs(UnmanagedType.LPWStr)] set; }
        int PageCount { get; set; }
    }
}
