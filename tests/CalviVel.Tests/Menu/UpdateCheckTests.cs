/*
 * Drives ServerInterface.CheckVersion with a Monitor built from an installed manifest and an
 * update site URL, and covers its three result codes. Site serves the scratch "site" folder, and
 * Site.Release puts a release of the given version into a folder. A newer site release than the
 * install gives cUpdateFound with FinalVersion set, equal versions give cUpToDate, and a URL that
 * nothing serves gives cUpdateFailed.
 */
using global::CalviVel.Tests.Updater;
using global::CalviVel.Utility;
using global::Updater;
using System.IO;
using Xunit;

namespace CalviVel.Tests.Menu
{
    // About's update check: ServerInterface over the updater's Monitor and the update site.
    public class UpdateCheckTests
    {
        [Fact]
        public void TheCheckTellsUpToDateUpdateFoundOrFailed()
        {
            using (Scratch scratch = new Scratch())
            using (Site server = new Site(scratch.Folder("site")))
            {
                string install = scratch.Folder("install");
                string manifest = Path.Combine(install, "Update.manifest");
                Site.Release(install, "1.0.0.0", "1.0");
                Site.Release(scratch.Folder("site"), "1.1.0.0", "1.0", "a.txt", "a");

                Monitor found = new Monitor(manifest, server.Url);
                ServerInterface.getInstance().CheckVersion(found);
                Assert.Equal(ServerInterface.cUpdateFound, found.Code);
                Assert.Equal("1.1.0.0", found.FinalVersion);

                Site.Release(install, "1.1.0.0", "1.0");
                Monitor current = new Monitor(manifest, server.Url);
                ServerInterface.getInstance().CheckVersion(current);
                Assert.Equal(ServerInterface.cUpToDate, current.Code);
            }

            // This runs after the site is disposed, with a relative manifest path and a loopback
            // URL that this test never serves.
            Monitor offline = new Monitor("none/Update.manifest", "http://127.0.0.1:9/");
            ServerInterface.getInstance().CheckVersion(offline);
            Assert.Equal(ServerInterface.cUpdateFailed, offline.Code);
        }
    }
}
