/*
 * Copies every downloaded file from a staging folder into the program folder, keeping subfolders,
 * overwriting existing files and skipping the listed file names.
 */
using System;
using System.IO;
using System.Linq;

namespace Updater
{
    /// <summary>把临时目录中下载的文件复制到程序目录</summary>
    public class Installer
    {
        /// <summary>复制 source 下的所有文件到 target（保持相对路径，覆盖），跳过 skipNames 中的文件名（不区分大小写）</summary>
        public void Install(string source, string target, string[] skipNames)
        {
            // Full path with exactly one trailing separator, so Substring(root.Length) leaves the
            // relative part: root C:\tmp\ and file C:\tmp\bin\a.dll give bin\a.dll.
            string root = Path.GetFullPath(source).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                // Only the file name is compared, so a listed name is skipped in every subfolder.
                if (skipNames.Any(n => string.Equals(n, Path.GetFileName(file), StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                string destination = Path.Combine(target, file.Substring(root.Length));
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                if (File.Exists(destination))
                {
                    // Clears read-only, because File.Copy with overwrite fails on a read-only
                    // destination.
                    File.SetAttributes(destination, FileAttributes.Normal);
                }
                File.Copy(file, destination, true);
            }
        }
    }
}
