/*
 * A custom AppDomainManager that points new application domains at the folder holding this
 * assembly and supplies a host security manager. InitializeNewDomain sets the domain's name,
 * application base and probing path, and asks to register with the host. The HostSecurityManager
 * property returns the single GalsavoHostSecurityManager built in the constructor. That manager's
 * ProvideAppDomainEvidence adds Url evidence for the same folder and MyComputer zone evidence.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Policy;
using System.Reflection;
using Galsavo.Packaging;
using Galsavo.Packaging.Mmk;
using System.Security.Permissions;

namespace Galsavo.Packaging.Mmk
{
    [Guid("63854838-3BE6-4E5E-8163-FEE1F65E9F69"), ComVisible(false)]
    [SecurityCritical]
    [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
    [SecurityPermission(SecurityAction.InheritanceDemand, Infrastructure = true)]
    public class GalsavoAppDomainManager : AppDomainManager
    {
        // Member Variables
        private HostSecurityManager mySecurityManager;

        public GalsavoAppDomainManager()
            : base()
        {
            mySecurityManager = new GalsavoHostSecurityManager();
        }

        [SecurityCritical]
        public override void InitializeNewDomain(AppDomainSetup appDomainInfo)
        {
            // Derived from the CodeBase of this assembly, a file URI turned into a local path, so
            // the new domain loads assemblies from the library's own folder.
            string modPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

            // Asks the runtime to register this manager with the unmanaged host.
            InitializationFlags = AppDomainManagerInitializationOptions.RegisterWithHost;

            appDomainInfo.ApplicationName = "GalsavoPackageLib";
            appDomainInfo.ApplicationBase = modPath;
            appDomainInfo.PrivateBinPath = modPath; // assembly resolution probing path
        }

        public override HostSecurityManager HostSecurityManager
        {
            [SecurityCritical]
            get
            {
                // Returns the instance built in the constructor, so every query receives the same
                // manager object.
                return mySecurityManager;
            }
        }
    }

    [SecurityCritical]
    class GalsavoHostSecurityManager : HostSecurityManager
    {
        [SecurityCritical]
        public override Evidence ProvideAppDomainEvidence(Evidence inputEvidence)
        {
            // Starts from a new Evidence built from the input evidence, then adds host evidence to
            // that new object before returning it.
            Evidence e = new Evidence(inputEvidence);

            // The folder is derived from CodeBase exactly as modPath is in InitializeNewDomain, so
            // the Url evidence names the same directory the domain loads from.
            Url u = new Url(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath));
            e.AddHostEvidence<Url>(u);

            // Gives the domain MyComputer zone evidence.
            Zone z = new Zone(System.Security.SecurityZone.MyComputer);
            e.AddHostEvidence<Zone>(z);

            return e;
        }
    }
}
