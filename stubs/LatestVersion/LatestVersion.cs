// Stand-in for the app-store version check (Plugin.LatestVersion). The store lists the installed
// version as the newest; only a test's own call of StoreVersion lists a newer one.
using System;
using System.Threading.Tasks;

namespace Plugin.LatestVersion
{
    public class LatestVersionImplementation
    {
        public string InstalledVersionNumber => "1.0";

        /// <summary>For tests only: the version the store lists.</summary>
        public string StoreVersion { get; set; } = "1.0";

        public Task<bool> IsUsingLatestVersion()
        {
            return Task.FromResult(Version.Parse(InstalledVersionNumber) >= Version.Parse(StoreVersion));
        }
    }

    public static class CrossLatestVersion
    {
        public static LatestVersionImplementation Current { get; } = new LatestVersionImplementation();
    }
}
