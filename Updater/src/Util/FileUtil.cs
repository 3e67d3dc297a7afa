/*
 * Deletes files and directory trees, clearing read-only and other attributes first so the deletes
 * are not refused.
 */
using System;
using System.IO;

namespace Updater.Util
{
    public static class FileUtil
    {
        /// <summary>删除文件（如存在），先去掉只读属性</summary>
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }

        /// <summary>删除目录及其全部内容；throwOnError 为 false 时忽略错误</summary>
        public static void DeleteDirectory(DirectoryInfo directory, bool throwOnError)
        {
            try
            {
                // A missing directory counts as done.
                if (!directory.Exists)
                {
                    return;
                }
                // Every file in every subfolder is reset first, because Delete(true) stops at a
                // read-only file.
                foreach (FileInfo file in directory.GetFiles("*", SearchOption.AllDirectories))
                {
                    file.Attributes = FileAttributes.Normal;
                }
                directory.Delete(true);
            }
            catch (Exception)
            {
                // With throwOnError false, a failure part way through leaves whatever was not yet
                // deleted.
                if (throwOnError)
                {
                    throw;
                }
            }
        }

        public static void DeleteDirectory(string path, bool throwOnError)
        {
            DeleteDirectory(new DirectoryInfo(path), throwOnError);
        }
    }
}
