using System;

[assembly: Galsavo.Packaging.Mmk.FileSpecVersion("1.0")]

namespace Galsavo.Packaging.Mmk
{
    /// <summary>
    /// The package file specification version that this assembly writes and supports.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class FileSpecVersionAttribute : Attribute
    {
        public FileSpecVersionAttribute(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }
    }
}
