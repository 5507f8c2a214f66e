// Part of the stand-in CAD host: stands in for the host's plug-in entry interfaces and its licence checks.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>A plug-in: the host creates it and calls Initialize with itself.</summary>
    public interface IPlugIn : IDisposable
    {
        void Initialize(IPlugInHost plugInHost);
        string Name { get; }
        string Author { get; }
        string Description { get; }
        string Version { get; }
    }

    /// <summary>What the host offers a plug-in while it initializes.</summary>
    public interface IPlugInHost
    {
        void CategoryAddTools(CategoryToolsData categoryToolsData, ApplicationRibbonTabs ribbonTab, string tabText);
    }

    /// <summary>A plug-in that answers licence questions; the host loads it only when licensed or still in trial.</summary>
    public interface ILicenseComponent
    {
        int ReadLicenseFile(string path);
        string ApplicationID { get; }
        bool IsLicensed { get; }
        bool TrialExpired { get; }
        int TrialDaysLeft { get; }
    }

    /// <summary>Stands in for the licence server. There is none, so it refuses everything.</summary>
    public static class LicenseHelper
    {
        public static bool AddLicense(string licenseFile, string applicationId) => false;

        public static bool HasExpired(Guid trialKey) => true;

        public static int TrialDaysLeft(Guid trialKey) => 0;
    }

    /// <summary>Thrown by a plug-in that was loaded into a host it was not built for.</summary>
    [Serializable]
    public class InvalidHostAppException : Exception
    {
        public InvalidHostAppException() : base("The plug-in does not belong to this host application.") { }

        protected InvalidHostAppException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
