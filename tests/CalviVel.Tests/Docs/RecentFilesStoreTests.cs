/*
 * Exercises the Constant store through a temp XML file whose name is unique to each test instance,
 * and Dispose deletes that file. The first test writes two files and one folder, then reopens the
 * store on the same path. It expects the later file first and the folder only in the folders list.
 * The second test expects a file that is not XML to read as null, not as an empty list.
 */
using System;
using System.IO;
using System.Linq;
using global::CalviVel.ViewModels.Document;
using Xunit;

namespace CalviVel.Tests.Docs
{
    // The recent-files store the recent lists and the save and open panels read and write.
    public class RecentFilesStoreTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "CalviVel.Tests.Recent." + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            File.Delete(this.file);
        }

        [Fact]
        public void FilesAndFoldersAreKeptApartNewestFirst()
        {
            var store = new Constant(this.file);
            // A file that does not exist yet reads as an empty list.
            Assert.Empty(store.ReadRecentFiles());
            store.UPDateRecentFiles(new RecentFile { Name = "/boards/a.vpd", Time = "2020-01-01" });
            store.UPDateRecentFiles(new RecentFile { Name = "/boards/b.vpd", Time = "2020-01-02" });
            store.UPDateRecentDirectors(new RecentFile { Name = "/boards", Time = "2020-01-03" });

            var again = new Constant(this.file);
            Assert.Equal(new[] { "/boards/b.vpd", "/boards/a.vpd" }, again.ReadRecentFiles().Select(f => f.Name));
            Assert.Equal("2020-01-02", again.ReadRecentFiles()[0].Time);
            Assert.Equal(new[] { "/boards" }, again.ReadRecentDirectors().Select(f => f.Name));
        }

        [Fact]
        public void AnUnreadableStoreReadsAsNull()
        {
            File.WriteAllText(this.file, "not xml");
            Assert.Null(new Constant(this.file).ReadRecentFiles());
        }
    }
}
