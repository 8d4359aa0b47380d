// Stand-in for WPF's System.IO.Packaging.PackageStore (PresentationCore), which Mono does not have.
using System;
using System.Collections.Generic;

namespace System.IO.Packaging
{
  /// <summary>
  /// Process-wide table of open packages, each registered under its own URI.
  /// </summary>
  public static class PackageStore
  {
    private static readonly Dictionary<Uri, Package> m_packages = new Dictionary<Uri, Package>();

    /// <summary>
    /// Registers a package; a URI that is already registered throws InvalidOperationException.
    /// </summary>
    public static void AddPackage(Uri uri, Package package)
    {
      lock (m_packages)
      {
        if (m_packages.ContainsKey(uri))
        {
          throw new InvalidOperationException("A package is already registered under " + uri);
        }
        m_packages.Add(uri, package);
      }
    }

    /// <summary>
    /// Removes the package registered under the URI; an unknown URI is ignored.
    /// </summary>
    public static void RemovePackage(Uri uri)
    {
      lock (m_packages)
      {
        m_packages.Remove(uri);
      }
    }
  }
}
