/*
 * Static helpers wrapping System.IO with two error styles: the "WithError" methods let exceptions
 * propagate, while DeleteDirectory and DeleteFile catch IOException and
 * UnauthorizedAccessException and return false instead. CreateDirectory is reused by CreateFile,
 * MoveDirectory and CopyDirectory so missing target folders exist before anything is written. The
 * two MoveDirectory overloads differ: the one with a pattern list moves files one by one and
 * leaves the source folders behind, while the other copies the whole tree with overwrite and then
 * deletes the source. MD5 hex hashing, a file-lock test and a dialog filter built from Global's
 * extension lists complete the set.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace CalviVel.Utility
{
    /// <summary>
    /// 文件帮助类
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// 创建文件夹
        /// 如果文件夹存在,直接返回
        /// </summary>
        /// <param name="path">文件夹路径</param>
        /// <returns>文件夹</returns>
        public static DirectoryInfo CreateDirectory(string path)
        {
            // If the path names an existing file, Exists is false and Directory.CreateDirectory
            // then throws IOException.
            if (Directory.Exists(path))
            {
                return new DirectoryInfo(path);
            }
            return Directory.CreateDirectory(path);
        }

        /// <summary>
        /// 创建文件夹
        /// 如果文件夹已存在,抛出异常
        /// </summary>
        /// <param name="path">文件夹路径</param>
        /// <returns>文件夹</returns>
        public static DirectoryInfo CreateDirectoryWithError(string path)
        {
            if (Directory.Exists(path))
            {
                // The check is needed because Directory.CreateDirectory alone silently returns an
                // existing folder.
                throw new IOException("The folder already exists: " + path);
            }
            return Directory.CreateDirectory(path);
        }

        /// <summary>
        /// 删除文件夹
        /// 带错误异常
        /// </summary>
        /// <param name="dirName">文件夹路径</param>
        public static void DeleteDirectoryWithError(string dirName, bool deleteSelf = true)
        {
            // True removes dirName itself along with everything inside; false empties it but keeps
            // the folder.
            if (deleteSelf)
            {
                Directory.Delete(dirName, true);
            }
            else
            {
                DeleteFiles(dirName);
            }
        }

        /// <summary>
        /// 删除文件
        /// 带错误异常
        /// </summary>
        /// <param name="fileName">文件完整路径</param>
        public static void DeleteFileWithError(string fileName)
        {
            File.Delete(fileName);
        }

        /// <summary>
        /// 重命名文件
        /// 带错误异常
        /// </summary>
        /// <param name="filename">文件完整路径</param>
        public static void RenameFileWithError(string filename, string newName)
        {
            // The new name is joined to the source's own folder, so "C:\a\b.txt" with "c.txt"
            // becomes "C:\a\c.txt".
            File.Move(filename, Path.Combine(Path.GetDirectoryName(filename), newName));
        }

        /// <summary>
        /// 重命名文件夹
        /// 带错误异常
        /// </summary>
        /// <param name="filename">文件夹完整路径</param>
        public static void RenameDirectoryWithError(string filename, string newName)
        {
            // Trailing separators are trimmed first: GetDirectoryName("C:\a\b\") gives "C:\a\b",
            // which would move the folder into itself, while "C:\a\b" gives "C:\a".
            Directory.Move(filename, Path.Combine(Path.GetDirectoryName(filename.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)), newName));
        }

        /// <summary>
        /// 深度删除文件夹及内容
        /// 不抛出异常
        /// <param name="deleteSelf">是否删除dirName</param>
        /// </summary>
        /// <param name="dirName">文件夹完整路径</param>
        public static bool DeleteDirectory(string dirName, bool deleteSelf = true)
        {
            try
            {
                // A folder that does not exist counts as success and returns true.
                if (Directory.Exists(dirName))
                {
                    DeleteDirectoryWithError(dirName, deleteSelf);
                }
                return true;
            }
            catch (IOException)
            {
                // Only these two exception types are caught; others, such as ArgumentException for
                // a malformed path, still propagate.
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        public static void CreateFile(string fileName)
        {
            // GetFullPath gives a bare name like "x.txt" a real parent folder, since
            // GetDirectoryName("x.txt") is empty and creating "" would throw.
            CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            // File.Create truncates any existing file to zero length, and disposing the returned
            // stream releases the handle so the file is not left locked.
            File.Create(fileName).Dispose();
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        public static bool DeleteFile(string fileName)
        {
            try
            {
                // File.Delete does not throw for a missing file, so that case also returns true.
                File.Delete(fileName);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// 清空文件夹
        /// </summary>
        /// <param name="directory">文件夹路径</param>
        private static void DeleteFiles(string directory)
        {
            // Files go first, then each subfolder recursively; a read-only file makes File.Delete
            // throw UnauthorizedAccessException, which stops the emptying partway.
            foreach (var file in Directory.GetFiles(directory))
            {
                File.Delete(file);
            }
            foreach (var dir in Directory.GetDirectories(directory))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// 移动文件
        /// </summary>
        /// <param name="sourceFile">原文件</param>
        /// <param name="destFile">现文件</param>
        public static void MoveFile(string sourceFile, string destFile)
        {
            // The existing target is removed first because File.Move throws when the destination
            // already exists.
            if (File.Exists(destFile))
            {
                File.Delete(destFile);
            }
            File.Move(sourceFile, destFile);
        }

        /// <summary>
        /// 移动文件夹
        /// </summary>
        /// <param name="sourceDir">原文件夹</param>
        /// <param name="destDir">目标文件夹</param>
        /// <param name="exceptList">不移动的文件匹配</param>
        public static void MoveDirectory(string sourceDir, string destDir, List<string> exceptList)
        {
            CreateDirectory(destDir);
            foreach (var file in Directory.GetFiles(sourceDir))
            {
                var name = Path.GetFileName(file);
                // A null list moves every file; patterns are tested against file names only, so
                // folders are always descended into.
                if (exceptList != null && exceptList.Exists(pattern => MatchesPattern(name, pattern)))
                {
                    continue;
                }
                MoveFile(file, Path.Combine(destDir, name));
            }
            foreach (var dir in Directory.GetDirectories(sourceDir))
            {
                // The same pattern list is passed down, so exclusions apply at every depth; source
                // folders and excluded files remain in place.
                MoveDirectory(dir, Path.Combine(destDir, Path.GetFileName(dir)), exceptList);
            }
        }

        /// <summary>
        /// A name matches a pattern with * and ? wildcards, ignoring case.
        /// </summary>
        private static bool MatchesPattern(string name, string pattern)
        {
            // Escape turns * into \* and ? into \?, which become .* and .; for example "*.log"
            // becomes "^.*\.log$", which with IgnoreCase matches "A.LOG".
            var regex = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(name, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 移动文件夹
        /// </summary>
        /// <param name="sourceDir">原文件夹</param>
        /// <param name="destDir">目标文件夹</param>
        public static void MoveDirectory(string sourceDir, string destDir)
        {
            // The copy finishes before the delete, so a failure while copying leaves the source
            // intact.
            CopyDirectory(new DirectoryInfo(sourceDir), CreateDirectory(destDir));
            Directory.Delete(sourceDir, true);
        }

        /// <summary>
        /// 复制文件夹
        /// </summary>
        /// <param name="sourceDir">原文件夹</param>
        /// <param name="destDir">目标文件夹</param>
        private static void CopyDirectory(DirectoryInfo sourceDir, DirectoryInfo destDir)
        {
            foreach (var file in sourceDir.GetFiles())
            {
                // Overwrite is true, so files already present in the target are replaced.
                file.CopyTo(Path.Combine(destDir.FullName, file.Name), true);
            }
            foreach (var dir in sourceDir.GetDirectories())
            {
                // Each subfolder is created in the target before its contents are copied into it.
                CopyDirectory(dir, CreateDirectory(Path.Combine(destDir.FullName, dir.Name)));
            }
        }

        /// <summary>
        /// 文件是否占用
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>文件是否占用</returns>
        public static bool IsUsing(string fileName)
        {
            try
            {
                // An exclusive open fails with IOException while another handle is open;
                // FileNotFoundException derives from IOException, so a missing file also reports
                // true, while UnauthorizedAccessException propagates.
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    // Leaving the using block closes the stream, so the test itself does not keep
                    // the file locked.
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// 创建文件的 MD5 码
        /// </summary>
        /// <param name="stream">文件流</param>
        /// <returns>文件的 MD5 码</returns>
        public static string CreateMD5(Stream stream)
        {
            using (var md5 = MD5.Create())
            {
                // ComputeHash reads from the stream's current position to its end; the 16-byte
                // digest becomes 32 hex characters.
                return ByteArrayToHexString(md5.ComputeHash(stream));
            }
        }

        /// <summary>
        /// 形成二进制表示的字符串
        /// </summary>
        /// <returns>二进制表示的字符串</returns>
        private static string ByteArrayToHexString(byte[] values)
        {
            var text = new System.Text.StringBuilder(values.Length * 2);
            foreach (var b in values)
            {
                // "x2" writes two lowercase digits per byte, so 0x0A becomes "0a".
                text.Append(b.ToString("x2"));
            }
            return text.ToString();
        }

        /// <summary>
        /// 构建文件格式过滤器
        /// </summary>
        /// <returns>文件格式</returns>
        public static string BuilderFileFilter()
        {
            // Each extension gets a "*" prefix and they are joined with ";", so ".png" and ".jpg"
            // give "*.png;*.jpg".
            var images = string.Join(";", Global.ImageExtensions.ConvertAll(e => "*" + e));
            var documents = string.Join(";", Global.NormalExtensions.ConvertAll(e => "*" + e));
            // The filter alternates description and pattern separated by "|", ending with an
            // all-files pair.
            return "图片|" + images + "|文档|" + documents + "|所有文件|*.*";
        }
    }
}
