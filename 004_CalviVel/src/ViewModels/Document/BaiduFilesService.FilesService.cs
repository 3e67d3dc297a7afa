/*
 * Keeps the Netdisk's files in a local folder (Root) and answers listing, create, rewrite and
 * download requests from it, but only when the token is non-empty. LocalPath maps Netdisk paths
 * such as "/docs/a.bd" to files under Root, and List turns local entries back into such paths.
 * CreateFile and RewriteFile both act on NewFile, which must be set first; RewriteFile clears it.
 * SignInPageUrl writes a local sign-in page whose button produces a new token each time.
 */
namespace CalviVel.ViewModels.Document
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;

    public partial class BaiduFilesService
    {
        public class FilesService
        {
            /// <summary>
            /// With a null or empty token, List returns null, which the listing methods report as
            /// error -7, and CreateFile skips creating the file.
            /// </summary>
            private readonly string token;

            public FilesService(string appKey, string token)
            {
                this.token = token;
            }

            /// <summary>The local folder that holds the Netdisk's files.</summary>
            public static string Root
            {
                get
                {
                    // The NetdiskFolder app setting wins. Without it, the folder is Netdisk under
                    // the application's base directory.
                    var root = ConfigurationManager.AppSettings["NetdiskFolder"]
                        ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Netdisk");
                    // Runs on every read and does nothing when the folder exists, so callers can
                    // rely on the folder being there.
                    Directory.CreateDirectory(root);
                    return root;
                }
            }

            /// <summary>The sign-in page; signing in goes on to login_success.html#access_token=….</summary>
            public static string SignInPageUrl
            {
                get
                {
                    // Both pages are rewritten into this temp subfolder on every read of the
                    // property.
                    var folder = Path.Combine(Path.GetTempPath(), "CalviVel.Netdisk");
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folder, "login_success.html"), "<!DOCTYPE html><html><body><script>function ECrun(){}</script></body></html>");
                    var page = Path.Combine(folder, "authorize.html");
                    // JavaScript joins the strings left to right, so the token is the current time
                    // in milliseconds followed by the digits of a random integer below 1e9.
                    File.WriteAllText(page, "<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body>"
                        + "<button onclick=\"location.href='login_success.html#access_token='+new Date().getTime()+Math.floor(Math.random()*1e9)+'&amp;expires_in=2592000'\">登录网盘</button>"
                        + "<script>function ECrun(){}</script></body></html>");
                    // Returned as a file URI that a browser control can navigate to.
                    return new Uri(page).AbsoluteUri;
                }
            }

            /// <summary>The Netdisk path of the file Save is about to write (set by the save panel).</summary>
            public string NewFile { get; set; }

            /// <summary>
            /// One page of a folder's entries (path starts with "/"), or of the files whose name holds
            /// the text (any other path); without a token the page carries "no right".
            /// </summary>
            public IEnumerable<FilesPage> GetFilesList(string category, string path, string order, string desc, int page, int start, int limit, object state)
            {
                var all = this.List(path);
                if (all == null)
                {
                    // -7 is the same code that done receives in GetFilesListAll.
                    return new[] { new FilesPage { errMsg = "no right", errCode = -7 } };
                }
                // Paging uses start and limit: for 25 entries with start 20 and limit 10, 5 are
                // shown and TotalCount is 25. A start past the end gives an empty list, not an
                // error.
                var shown = all.Skip(start).Take(limit).ToList();
                return new[] { new FilesPage { errCode = 0, ShowTotalCount = shown.Count, TotalCount = all.Count, list = shown } };
            }

            /// <summary>Lists every entry, telling (total, listed so far) as it goes; done hears the error code.</summary>
            public void GetFilesListAll(string category, string path, string order, string desc, Action<double, double> progress, Action<int> done)
            {
                var all = this.List(path);
                if (all == null)
                {
                    done(-7);
                    return;
                }
                // Reports (total, i) once per entry, with i counting from 1. An empty result
                // reports nothing and goes straight to done(0).
                for (int i = 1; i <= all.Count; i++)
                {
                    progress(all.Count, i);
                }
                done(0);
            }

            /// <summary>Creates NewFile (empty when new) and answers with its MD5; without NewFile the MD5 is null.</summary>
            public void CreateFile(Action<CreateResponse, object> callback)
            {
                string md5 = null;
                // Both NewFile and the token are needed. Otherwise the callback gets a null md5,
                // still with NewFile as its state.
                if (!string.IsNullOrEmpty(this.NewFile) && !string.IsNullOrEmpty(this.token))
                {
                    var local = LocalPath(this.NewFile);
                    Directory.CreateDirectory(Path.GetDirectoryName(local));
                    // An existing file is left as it is, so the MD5 reflects its current content.
                    if (!File.Exists(local))
                    {
                        File.WriteAllBytes(local, new byte[0]);
                    }
                    md5 = Md5(local);
                }
                callback(new CreateResponse { md5 = md5 }, this.NewFile);
            }

            /// <summary>Hands the local file behind NewFile to be written over, then forgets NewFile.</summary>
            public void RewriteFile(Action<string> write)
            {
                // NewFile must be set before this call; its path is resolved under Root.
                var file = LocalPath(this.NewFile);
                // Cleared before write runs, so NewFile stays null even if write throws.
                this.NewFile = null;
                write(file);
            }

            /// <summary>Copies the Netdisk file to the local file.</summary>
            public void Download(string path, string localFile)
            {
                // Overwrites localFile if it exists. A missing Netdisk file makes File.Copy throw.
                File.Copy(LocalPath(path), localFile, true);
            }

            private List<FileInfo.BaiduFile> List(string path)
            {
                if (string.IsNullOrEmpty(this.token))
                {
                    return null;
                }
                var root = Root;
                IEnumerable<string> entries;
                // A path starting with "/" lists that folder's direct children only. A missing
                // folder gives an empty list.
                if (path.StartsWith("/"))
                {
                    var folder = LocalPath(path);
                    entries = Directory.Exists(folder) ? Directory.EnumerateFileSystemEntries(folder) : Enumerable.Empty<string>();
                }
                else
                {
                    // Any other path is search text, matched case-insensitively against the names
                    // of files and folders in all subfolders: "rep" finds "/a/Report.pdf".
                    entries = Directory.EnumerateFileSystemEntries(root, "*", SearchOption.AllDirectories)
                        .Where(e => Path.GetFileName(e).IndexOf(path, StringComparison.OrdinalIgnoreCase) >= 0);
                }
                return entries.Select(e =>
                {
                    // Folders get size 0 and no MD5. Every file is hashed, so a listing reads each
                    // file in full.
                    bool isDir = Directory.Exists(e);
                    // Built from the part after Root, so Root\docs\a.bd gives "/docs/a.bd".
                    // TrimStart drops the separator whether or not Root ends with one.
                    var remote = "/" + e.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
                    return new FileInfo.BaiduFile
                    {
                        fs_id = remote,
                        path = remote,
                        server_filename = Path.GetFileName(e),
                        server_mtime = new DateTimeOffset(File.GetLastWriteTimeUtc(e)).ToUnixTimeSeconds(),
                        isdir = isDir ? 1 : 0,
                        size = isDir ? 0 : new System.IO.FileInfo(e).Length,
                        md5 = isDir ? null : Md5(e),
                    };
                }).ToList();
            }

            private static string LocalPath(string path)
            {
                // Leading slashes are removed so that Path.Combine does not treat the path as
                // rooted and drop Root: "/docs/a.bd" becomes Root\docs\a.bd.
                return Path.Combine(Root, path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            }

            private static string Md5(string file)
            {
                using (var md5 = MD5.Create())
                using (var stream = File.OpenRead(file))
                {
                    // Removing the dashes and lower-casing gives the same 32-digit format as
                    // StringHelper.md5.
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }

        /// <summary>A page of a listing: the entries, or an error.</summary>
        public class FilesPage
        {
            public string errMsg { get; set; }

            public int errCode { get; set; }

            /// <summary>
            /// Null on error pages. On success it holds the number of entries in this page.
            /// </summary>
            public int? ShowTotalCount { get; set; }

            public int TotalCount { get; set; }

            public List<FileInfo.BaiduFile> list { get; set; }
        }

        /// <summary>The answer of CreateFile: the file's MD5.</summary>
        public class CreateResponse
        {
            public string md5 { get; set; }
        }
    }
}
