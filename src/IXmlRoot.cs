namespace Galsavo.Packaging.Mmk
{
    /// <summary>
    /// Marks the root class of an XML part, the type that PackageXmlSerializer reads and writes.
    /// </summary>
    public interface IXmlRoot
    {
    }
}
