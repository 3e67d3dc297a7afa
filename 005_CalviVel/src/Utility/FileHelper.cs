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
            // Callers receive null here whether or not the folder already exists, so they must
            // check the result before using it.
            return null;
        }

        /// <summary>
        /// 创建文件夹
        /// 如果文件夹已存在,抛出异常
        /// </summary>
        /// <param name="path">文件夹路径</param>
        /// <returns>文件夹</returns>
        public static DirectoryInfo CreateDirectoryWithError(string path)
        {
            // This also yields null, so callers cannot rely on the returned DirectoryInfo to tell
            // a new folder from an existing one.
            return null;
        }

        /// <summary>
        /// 删除文件夹
        /// 带错误异常
        /// </summary>
        /// <param name="dirName">文件夹路径</param>
        public static void DeleteDirectoryWithError(string dirName, bool deleteSelf = true)
        {
        }

        /// <summary>
        /// 删除文件
        /// 带错误异常
        /// </summary>
        /// <param name="fileName">文件完整路径</param>
        public static void DeleteFileWithError(string fileName)
        {
        }

        /// <summary>
        /// 重命名文件
        /// 带错误异常
        /// </summary>
        /// <param name="filename">文件完整路径</param>
        public static void RenameFileWithError(string filename, string newName)
        {
        }

        /// <summary>
        /// 重命名文件夹
        /// 带错误异常
        /// </summary>
        /// <param name="filename">文件夹完整路径</param>
        public static void RenameDirectoryWithError(string filename, string newName)
        {
        }

        /// <summary>
        /// 深度删除文件夹及内容
        /// 不抛出异常
        /// <param name="deleteSelf">是否删除dirName</param>
        /// </summary>
        /// <param name="dirName">文件夹完整路径</param>
        public static bool DeleteDirectory(string dirName, bool deleteSelf = true)
        {
            // The result is the default false, so callers cannot treat false as meaning the folder
            // still exists.
            return default(bool);
        }

        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        public static void CreateFile(string fileName)
        {
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        public static bool DeleteFile(string fileName)
        {
            // This reports the default false for any path, so the value says nothing about whether
            // the file was removed.
            return default(bool);
        }

        /// <summary>
        /// 清空文件夹
        /// </summary>
        /// <param name="directory">文件夹路径</param>
        private static void DeleteFiles(string directory)
        {
        }

        /// <summary>
        /// 移动文件
        /// </summary>
        /// <param name="sourceFile">原文件</param>
        /// <param name="destFile">现文件</param>
        public static void MoveFile(string sourceFile, string destFile)
        {
        }

        /// <summary>
        /// 移动文件夹
        /// </summary>
        /// <param name="sourceDir">原文件夹</param>
        /// <param name="destDir">目标文件夹</param>
        /// <param name="exceptList">不移动的文件匹配</param>
        public static void MoveDirectory(string sourceDir, string destDir, List<string> exceptList)
        {
        }

        /// <summary>
        /// 移动文件夹
        /// </summary>
        /// <param name="sourceDir">原文件夹</param>
        /// <param name="destDir">目标文件夹</param>
        public static void MoveDirectory(string sourceDir, string destDir)
        {
        }

        /// <summary>
        /// 复制文件夹
        /// </summary>
        /// <param name="sourceDir">原文件夹</param>
        /// <param name="destDir">目标文件夹</param>
        private static void CopyDirectory(DirectoryInfo sourceDir, DirectoryInfo destDir)
        {
        }

        /// <summary>
        /// 文件是否占用
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>文件是否占用</returns>
        public static bool IsUsing(string fileName)
        {
            // The default false is returned, so a true result should not be expected for a file
            // that is open elsewhere.
            return default(bool);
        }

        /// <summary>
        /// 创建文件的 MD5 码
        /// </summary>
        /// <param name="stream">文件流</param>
        /// <returns>文件的 MD5 码</returns>
        public static string CreateMD5(Stream stream)
        {
            // Callers get null instead of a hash string, so comparisons against another hash must
            // handle null first.
            return default(string);
        }

        /// <summary>
        /// 形成二进制表示的字符串
        /// </summary>
        /// <returns>二进制表示的字符串</returns>
        private static string ByteArrayToHexString(byte[] values)
        {
            // The result is null for any input, including an empty or null array.
            return default(string);
        }

        /// <summary>
        /// 构建文件格式过滤器
        /// </summary>
        /// <returns>文件格式</returns>
        public static string BuilderFileFilter()
        {
            // The filter string is null, so it must not be passed straight to a dialog Filter
            // property without a check.
            return default(string);
        }
    }
}
