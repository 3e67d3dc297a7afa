/*
 * Writes and removes .url shortcut files on the desktop and under the Start menu's Programs
 * folder. Each file points at target as an absolute URI.
 */
using System;
using System.IO;

namespace Updater
{
    /// <summary>桌面和开始菜单快捷方式：纯文本 .url 文件（[InternetShortcut]），不用 COM</summary>
    public static class ShortcutCreator
    {
        public static void CreateOnDesktop(string target, string name, string arguments)
        {
            // WriteAllText replaces any existing shortcut of the same name.
            Write(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), name + ".url"), target);
        }

        /// <summary>relName 形如 Company\ProductName</summary>
        public static void CreateOnStartMenu(string target, string relName, string arguments)
        {
            string path = StartMenuPath(relName);
            if (path != null)
            {
                Write(path, target);
            }
        }

        /// <summary>
        /// name must match the one given to CreateOnDesktop, since both build the same path.
        /// </summary>
        public static void DeleteOnDesktop(string name)
        {
            Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), name + ".url"));
        }

        public static void DeleteOnStartMenu(string relName)
        {
            string path = StartMenuPath(relName);
            if (path != null)
            {
                Delete(path);
            }
        }

        // Mono 在 Linux 上没有开始菜单目录：返回 null，跳过
        private static string StartMenuPath(string relName)
        {
            string programs = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            if (string.IsNullOrEmpty(programs))
            {
                return null;
            }
            // relName is split on backslashes and rejoined with the platform separator, so
            // Company\ProductName gives Company/ProductName.url under Programs on either OS.
            return Path.Combine(programs, Path.Combine(relName.Split('\\'))) + ".url";
        }

        private static void Write(string path, string target)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "[InternetShortcut]\r\nURL=" + new Uri(target).AbsoluteUri + "\r\n");
        }

        private static void Delete(string path)
        {
            // A missing shortcut is not an error.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
