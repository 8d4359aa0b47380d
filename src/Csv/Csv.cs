/*
 * Declares the COM-visible contract for CSV parts: an encoding enum, a per-CSV interface, a
 * collection interface keyed by reference name, and a holder interface whose Ref property points
 * at one CSV. A client reaches an ICsv through ICsvInfo, by name or as the first entry, or makes
 * one from a reference name and a file path, and can keep it in an ICsvRef. Every interface is
 * dual, so its Guid and member order fix its COM identity and vtable layout.
 */
using System;
using System.IO.Packaging;
using Galsavo.Packaging.Mmk.Mails;
using Galsavo.Packaging.Mmk;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Csv
{
    #region enum EncodeType
    [Guid("7563AD40-895A-4732-B585-6150F6E62898"),
    ComVisibleAttribute(true)]
    public enum EncodeType
    {
        /// <summary>
        /// Values are explicit and run from 352 to 355, so reordering the members leaves them
        /// unchanged, while changing a number breaks clients that already pass it.
        /// </summary>
        ANSI = 352,
        Unicode = 353,
        UnicodeBigEndian = 354,
        UTF8 = 355
    };
    #endregion

    #region interface ICsv
    [Guid("A6F08F8A-1C52-46AA-BB43-FDC67E32433D"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface ICsv
    {
        /// <summary>
        /// LPWStr marshals the path as a pointer to a null-terminated UTF-16 string.
        /// </summary>
        void GetCsvData
            (
                [MarshalAs(UnmanagedType.LPWStr)]string outputPath
            );

        void SetCsvData
            (
                [MarshalAs(UnmanagedType.LPWStr)]string inputPath
            );

        /// <summary>
        /// Only a getter is exported, unlike Title, so COM clients cannot rename a CSV here.
        /// </summary>
        string Name { [return: MarshalAs(UnmanagedType.LPWStr)] get; }
        string Title { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
        EncodeType Encode { get; set; }
    }
    #endregion

    #region interface ICsvInfo
    [Guid("42EAE470-C46B-422F-8D66-1BDD6C88DC0F"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface ICsvInfo
    {
        ICsv GetCsv
            (
                [MarshalAs(UnmanagedType.LPWStr)]
                string refName
            );

        ICsv GetFirstCsv();

        ICsv CreateCsv
            (
                [MarshalAs(UnmanagedType.LPWStr)]
                string refName,
                [MarshalAs(UnmanagedType.LPWStr)]
                string csvPath
            );

        void DeleteCsv
            (
                [MarshalAs(UnmanagedType.LPWStr)]
                string refName
            );
    }
    #endregion

    #region interface ICsvRef
    [Guid("74C35C50-1162-4800-961E-E7988676E94D"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface ICsvRef
    {
        ICsv Ref { get; set; }
    }
    #endregion
}
