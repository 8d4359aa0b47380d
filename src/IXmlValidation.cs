namespace Galsavo.Packaging.Mmk
{
    /// <summary>
    /// Marks an XML root that can hold drawings (the root type of the graphics wrappers).
    /// </summary>
    public interface IXmlValidation
    {
    }
}
