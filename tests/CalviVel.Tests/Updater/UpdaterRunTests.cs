/*
 * Runs the built updater.exe as a separate process from a throwaway install folder, under xvfb-run
 * and Mono, pointed at a local site that holds a newer release. Start copies the updater and its
 * System.*.dll files into the install folder, rewrites the UpdateUrl in its config to the site and
 * points TMPDIR at a scratch folder. The first test checks which files are fetched, what the
 * install folder holds afterwards and the saved manifest. The second blocks a copy and checks that
 * the failure reaches updater.log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace CalviVel.Tests.Updater
{
    /// <summary>Runs updater.exe as a user starts it, under xvfb-run and Mono, against a site on 127.0.0.1.</summary>
    public class UpdaterRunTests
    {
        [Fact]
        public void BelowMinVersionUpdatesTheInstallFolderWithoutAsking()
        {
            using (Scratch scratch = new Scratch())
            {
                string install = scratch.Folder("install"), site = scratch.Folder("site"), temp = scratch.Folder("temp");
                Site.Release(install, "1.0", "1.0", "App.exe", "old app", "Same.txt", "same", "Old/Gone.dat", "dropped");
                Site.Release(site, "2.0", "1.5", "App.exe", "new app", "Same.txt", "same", "sub/New.dat", "new", "updater.exe", "not the updater");
                using (Site server = new Site(site))
                {
                    using (Process process = Start(install, server, temp))
                    {
                        // Standard error is read to its end before waiting, so a full pipe cannot
                        // stall the updater, and its text becomes the assert message.
                        string error = process.StandardError.ReadToEnd();
                        process.WaitForExit();
                        Assert.True(process.ExitCode == 0, error);
                    }
                    // Only the files that are missing or whose MD5 differs are fetched.
                    Assert.Equal(new[] { "Update.manifest", "App.exe", "sub/New.dat", "updater.exe" }, server.Requests);
                }
                Assert.Equal("new app", File.ReadAllText(Path.Combine(install, "App.exe")));
                Assert.Equal("same", File.ReadAllText(Path.Combine(install, "Same.txt")));
                Assert.Equal("new", File.ReadAllText(Path.Combine(install, "sub", "New.dat")));
                Assert.False(Directory.Exists(Path.Combine(install, "Old")));
                // The installed updater.exe still equals the test build's copy, even though the
                // site served different bytes under that name.
                Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updater.exe")), File.ReadAllBytes(Path.Combine(install, "updater.exe")));
                // UpdaterTest under the TMPDIR folder must be gone once the run ends.
                Assert.False(Directory.Exists(Path.Combine(temp, "UpdaterTest")));
                XDocument saved = XDocument.Load(Path.Combine(install, "Update.manifest"));
                Assert.Equal("2.0", saved.Root.Element("ReleaseVersion").Value);
                Assert.Equal(new[] { "App.exe", "Same.txt", "sub/New.dat", "updater.exe" }, saved.Descendants("FileName").Select(e => e.Value));
            }
        }

        [Fact]
        public void AnInstallStepThatThrowsIsReported()
        {
            using (Scratch scratch = new Scratch())
            {
                string install = scratch.Folder("install"), site = scratch.Folder("site"), temp = scratch.Folder("temp");
                Site.Release(install, "1.0", "1.0", "App.exe", "old app");
                Site.Release(site, "2.0", "1.5", "App.exe", "new app", "sub/New.dat", "new");
                // A file where the new folder goes makes the copy fail, as a locked file does.
                File.WriteAllText(Path.Combine(install, "sub"), "in the way");
                string log = Path.Combine(install, "updater.log");
                using (Site server = new Site(site))
                using (Process process = Start(install, server, temp))
                {
                    // The report waits on its message box, so the updater is stopped once it is logged.
                    for (int i = 0; i < 600 && !process.HasExited && !File.Exists(log); i++)
                    {
                        // Polls every 100 ms for up to 600 rounds, that is 60 seconds, the same
                        // limit timeout puts on the mono run.
                        System.Threading.Thread.Sleep(100);
                    }
                    // pkill -f matches the full command line starting with mono and this install's
                    // updater.exe, so only this test's updater is killed.
                    Process.Start("pkill", "-f \"^mono " + Path.Combine(install, "updater.exe") + "\"").WaitForExit();
                    process.WaitForExit();
                }
                Assert.True(File.Exists(log), "the failure was not reported");
                // The log must name the Installing step as the one that failed.
                Assert.Contains("更新失败 (Installing)", File.ReadAllText(log));
            }
        }

        /// <summary>Starts updater.exe -nolaunch in the install folder against the site, with its temp folder.</summary>
        private static Process Start(string install, Site server, string temp)
        {
            // The test folder (xunit may load a shadow copy) holds updater.exe with its config and dlls.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The updater runs from the install folder, so it needs its own copies of these files
            // there.
            foreach (string file in Directory.GetFiles(bin, "System.*.dll").Concat(new[] { Path.Combine(bin, "updater.exe") }))
            {
                File.Copy(file, Path.Combine(install, Path.GetFileName(file)));
            }
            XDocument config = XDocument.Load(Path.Combine(bin, "updater.exe.config"));
            // Single throws unless the config holds exactly one UpdateUrl entry.
            config.Descendants("add").Single(e => (string)e.Attribute("key") == "UpdateUrl").SetAttributeValue("value", server.Url);
            config.Save(Path.Combine(install, "updater.exe.config"));
            // -a lets xvfb-run pick a free display, and timeout stops mono after 60 seconds;
            // -nolaunch is passed through to the updater.
            ProcessStartInfo start = new ProcessStartInfo("xvfb-run", "-a timeout 60 mono " + Path.Combine(install, "updater.exe") + " -nolaunch")
            {
                WorkingDirectory = install,
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            // Mono takes its temp path from TMPDIR, which lets the first test check the scratch
            // temp folder afterwards.
            start.EnvironmentVariables["TMPDIR"] = temp;
            return Process.Start(start);
        }
    }
}
