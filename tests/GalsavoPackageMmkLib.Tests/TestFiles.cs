using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using Galsavo.Packaging.Mmk;
using Xunit;

// GalsavoPackage keeps its temp folder in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalsavoPackageMmkLib.Tests
{
    /// <summary>
    /// A temp folder for one test's input and package files, made at run time and removed after.
    /// </summary>
    public sealed class TestFiles : IDisposable
    {
        public string Dir { get; } = Path.Combine(Path.GetTempPath(), "mmk-tests-" + Guid.NewGuid().ToString("N"));

        public TestFiles()
        {
            Directory.CreateDirectory(Dir);
        }

        public string PathOf(string name)
        {
            return Path.Combine(Dir, name);
        }

        public string Write(string name, byte[] content)
        {
            File.WriteAllBytes(PathOf(name), content);
            return PathOf(name);
        }

        public string Write(string name, string content)
        {
            return Write(name, System.Text.Encoding.UTF8.GetBytes(content));
        }

        /// <summary>
        /// Saves the package, disposes it and loads the saved file in a new GalsavoPackage.
        /// </summary>
        public GalsavoPackage SaveAndReload(GalsavoPackage package, string name = "saved.mmk")
        {
            package.Save(PathOf(name));
            package.Dispose();
            GalsavoPackage reloaded = new GalsavoPackage();
            reloaded.Load(PathOf(name));
            return reloaded;
        }

        /// <summary>
        /// The part names of a saved package file.
        /// </summary>
        public string[] PartNames(string name = "saved.mmk")
        {
            using (Package package = Package.Open(PathOf(name), FileMode.Open, FileAccess.Read))
            {
                return package.GetParts().Select(part => part.Uri.ToString()).ToArray();
            }
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }
}
