/*
 * Checks Monitor's version check against a Site whose manifest lists one file, while a local
 * manifest holds the installed version.
 */
using System.IO;
using global::Updater;
using Xunit;

namespace CalviVel.Tests.Updater
{
    public class MonitorTests
    {
        [Theory]
        [InlineData("1.9.0.0", "1.10.0.0", true)]   // compared as versions, not as text
        [InlineData("1.10.0.0", "1.10.0.0", false)]
        public void VersionCheckComparesTheLocalManifestWithTheSite(string local, string remote, bool hasNewVersion)
        {
            using (Scratch scratch = new Scratch())
            using (Site server = new Site(scratch.Folder("site")))
            {
                string install = scratch.Folder("install");
                Site.Release(install, local, "1.0");
                Site.Release(scratch.Folder("site"), remote, "1.0", "a.txt", "a");
                // The trailing slash is trimmed here, and the assertion below expects VersionRoot
                // to have it again.
                Monitor monitor = new Monitor(Path.Combine(install, "Update.manifest"), server.Url.TrimEnd('/'));
                Assert.Equal(hasNewVersion, monitor.HasNewVersion);
                Assert.Equal(server.Url, monitor.VersionRoot);
                Assert.Equal(remote, monitor.RemoteManifest.ReleaseVersion);
                // The remote manifest was read with its single file entry.
                Assert.Equal("a.txt", Assert.Single(monitor.RemoteManifest.Files).FileName);
            }
        }
    }
}
