/*
 * Holds a release manifest and converts it to and from XML with XmlSerializer; SaveManifest writes
 * a file, and Load reads any stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Updater
{
    /// <summary>发布清单（Update.manifest），XML 格式</summary>
    public class Manifest
    {
        public string ProductName { get; set; }

        public string Company { get; set; }

        /// <summary>主程序文件名，例如 CalviVel.exe</summary>
        public string EntryPoint { get; set; }

        /// <summary>
        /// Monitor parses this with System.Version, so it must look like 1.2 or 1.2.3.
        /// </summary>
        public string ReleaseVersion { get; set; }

        /// <summary>低于此版本时强制更新</summary>
        public string MinVersion { get; set; }

        /// <summary>更新日志</summary>
        public string Logs { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add files without creating the list first.
        /// </summary>
        public List<ReleaseFile> Files { get; set; } = new List<ReleaseFile>();

        public void SaveManifest(string path)
        {
            // File.Create truncates any existing manifest at path.
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(Manifest)).Serialize(stream, this);
            }
        }

        internal static Manifest Load(Stream stream)
        {
            return (Manifest)new XmlSerializer(typeof(Manifest)).Deserialize(stream);
        }
    }

    /// <summary>清单中的一个文件；FileName 为相对路径，用 / 分隔</summary>
    public class ReleaseFile
    {
        public string FileName { get; set; }

        public long FileSize { get; set; }

        public string MD5 { get; set; }
    }
}
