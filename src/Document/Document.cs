/*
 * Declares the COM-visible document model: printing and layout enums, three property-group
 * interfaces, and IDocument, which hands out those groups along with the PDF, CSV, mail and
 * form-layout parts. Each part accessor comes as a Get method and a Create method returning the
 * same interface type. TargetApp and FileSpecVer are read-only. Every interface is dual, so its
 * Guid and member order define the COM identity and the vtable slots that compiled clients bind
 * to, and adding members only at the end keeps earlier slots in place.
 */
using System;
using System.IO.Packaging;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk.Document
{
    #region class Document
    #region enum DocPatternType
    [Guid("B20CAE71-6853-4B6B-AB1B-EA7883E5C715"),
    ComVisibleAttribute(true)]
    public enum DocPatternType
    {
        /// <summary>
        /// Implicit values: VariableMail is 0, Dm_Created_form 1 and Dm_UnCreated_form 2, so
        /// inserting a member shifts numbers that COM clients already store or pass.
        /// </summary>
        VariableMail,
        Dm_Created_form,
        Dm_UnCreated_form
    };
    #endregion

    #region enum VariablePatternType
    [Guid("C1FE1D7D-E7C9-4D38-9994-7CA03CEFD354"),
    ComVisibleAttribute(true)]
    public enum VariablePatternType
    {
        /// <summary>
        /// Implicit values 0 to 8 in declaration order; for example AddFirst2AndEnd2Page is 8 and
        /// None, being 0, is the default of an unset field.
        /// </summary>
        None,
        AddFirstPage,
        AddEndPage,
        AddFirstAndEndPage,
        AddFirst2Page,
        AddEnd2Page,
        AddFirst2AndEndPage,
        AddFirstAndEnd2Page,
        AddFirst2AndEnd2Page
    };
    #endregion

    #region enum PaperType
    [Guid("A849155B-AE5A-4282-88F6-4F41857C7BAC"),
    ComVisibleAttribute(true)]
    public enum PaperType
    {
        /// <summary>
        /// Values are explicit and not consecutive; the form entries sit above 256, so FormA is 256
        /// + 5 = 261, FormB 262 and FormC 263.
        /// </summary>
        Letter = 1,
        Legal = 5,
        A4 = 9,
        B5 = 13,
        FormA = 256 + 5,
        FormB = 256 + 6,
        FormC = 256 + 7
    }
    #endregion

    #region enum MediaType
    [Guid("E18AD6C5-A4BF-42B2-B7A5-BE2BE9B4E25A"),
    ComVisibleAttribute(true)]
    public enum MediaType
    {
        /// <summary>
        /// Any is 0, so a MediaType that was never set reads as Any.
        /// </summary>
        Any,
        Plain,
        IJPaper,
        MattCoated,
        HighQuality,
        LwPaper
    };
    #endregion

    #region enum DuplexType
    [Guid("FDA9685B-AA9D-4C68-BBC0-8CA00088515D"),
    ComVisibleAttribute(true)]
    public enum DuplexType
    {
        /// <summary>
        /// Simplex is 0 and therefore the default value.
        /// </summary>
        Simplex,
        LongEdge,
        ShortEdge
    }
    #endregion

    #region enum MarginType
    [Guid("D2F09667-7106-41F1-8EED-F19AED5482BF"),
    ComVisibleAttribute(true)]
    public enum MarginType
    {
        /// <summary>
        /// AutoScale is 0 and therefore the default value.
        /// </summary>
        AutoScale,
        Inner,
        Outer
    }
    #endregion

    #region interface ICoreProperties
    [Guid("25614010-561A-46D6-95E7-2DF303694A55"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface ICoreProperties
    {
        /// <summary>
        /// The string setters also take LPWStr, so a COM caller passes a null-terminated UTF-16
        /// pointer in both directions.
        /// </summary>
        string Title { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
        string Subject { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
        string Creator { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
        /// <summary>
        /// DateTime crosses COM as an OLE Automation DATE, which carries no DateTimeKind, so local
        /// or UTC intent is not preserved.
        /// </summary>
        DateTime Created { get; set; }
        DateTime Modified { get; set; }
        string LastModifiedBy { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
        string Language { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
        string Version { [return: MarshalAs(UnmanagedType.LPWStr)] get; [param: MarshalAs(UnmanagedType.LPWStr)] set; }
    }
    #endregion

    #region enum EnvOrientationType
    [Guid("400FF646-E0DD-4EE7-8922-19F2E3609FE1"),
    ComVisibleAttribute(true)]
    public enum EnvOrientationType
    {
        /// <summary>
        /// Landscape is 0 and therefore the default value.
        /// </summary>
        Landscape,
        Portrait
    }
    #endregion

    #region enum PerforationType
    [Guid("36A92A53-8801-4788-8F28-3B0757148548"),
    ComVisibleAttribute(true)]
    public enum PerforationType
    {
        Left,
        Up,
        Down
    }
    #endregion

    #region interface IDocProperties
    [Guid("4F7B1464-4A91-493D-88F4-88A096D3BFB4"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IDocProperties
    {
        /// <summary>
        /// Envelope and enclosure each get their own size and tray, while media and duplex are
        /// given only for the enclosure.
        /// </summary>
        PaperSize EnvelopeSize { get; set; }
        PaperSize EnclosureSize { get; set; }
        InputTrayType EnvelopeTray { get; set; }
        InputTrayType EnclosureTray { get; set; }
        MediaType EnclosureMedia { get; set; }
        DuplexType EnclosureDuplex { get; set; }
        DocPatternType DocPattern { get; set; }
        VariablePatternType VariablePattern { get; set; }
    }
    #endregion

    #region interface IEnvelopeProperties
    [Guid("3B1AA56A-F18D-463B-BBD9-C21F76D6ECBE"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IEnvelopeProperties
    {
        EnvOrientationType Orientation { get; set; }
        PerforationType Perforation { get; set; }
    }
    #endregion

    #region interface IDocument
    [Guid("F7282E73-74EA-4DBB-BC96-95759E01BFB3"),
    InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual),
    ComVisible(true)]
    public interface IDocument
    {
        ICoreProperties GetCoreProperties();
        IDocProperties GetDocProperties();
        IEnvelopeProperties GetEnvelopeProperties();
        Galsavo.Packaging.Mmk.Pdf.IPdfInfo GetPdfInfo();
        Galsavo.Packaging.Mmk.Csv.ICsvInfo GetCsvInfo();
        Galsavo.Packaging.Mmk.Mails.IMails GetMails();
        Galsavo.Packaging.Mmk.FormLayout.IFormLayout GetFormLayout();
        /// <summary>
        /// The Create methods mirror the four part getters above, one for one and in the same
        /// order.
        /// </summary>
        Galsavo.Packaging.Mmk.Pdf.IPdfInfo CreatePdfInfo();
        Galsavo.Packaging.Mmk.Csv.ICsvInfo CreateCsvInfo();
        Galsavo.Packaging.Mmk.Mails.IMails CreateMails();
        Galsavo.Packaging.Mmk.FormLayout.IFormLayout CreateFormLayout();

        AppType TargetApp { get; }

        /// <summary>
        /// Only a getter is exported, so COM clients cannot change the version string.
        /// </summary>
        string FileSpecVer { [return: MarshalAs(UnmanagedType.LPWStr)] get; }
    }
    #endregion
    #endregion
}
