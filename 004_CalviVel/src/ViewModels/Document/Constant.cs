/*
 * Keeps two recent lists, one of files and one of directories, in a single XML file. The root
 * holds a RecentFiles and a RecentDirectories element, and each holds RecentFile children with
 * Name and Time attributes. Reads go through Read and writes through Update, both keyed by the
 * element name. Every call reopens the file, so nothing is held between calls except the path, and
 * the first Update creates the file with a Constant root.
 */
namespace CalviVel.ViewModels.Document
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using CalviVel.Utility;

    /// <summary>One recent file or folder: its path and the day it was used (yyyy-MM-dd).</summary>
    public class RecentFile
    {
        public string Name { get; set; }

        public string Time { get; set; }
    }

    /// <summary>The recent lists of one XML file (created on the first write).</summary>
    public class Constant
    {
        private const string FilesElement = "RecentFiles";
        private const string DirectoriesElement = "RecentDirectories";
        private readonly string path;

        public Constant(string path)
        {
            this.path = path;
        }

        public List<RecentFile> ReadRecentFiles()
        {
            return Read(FilesElement);
        }

        public List<RecentFile> ReadRecentDirectors()
        {
            return Read(DirectoriesElement);
        }

        /// <summary>Puts the file first in the recent files.</summary>
        public void UPDateRecentFiles(RecentFile file)
        {
            Update(FilesElement, file);
        }

        public void UPDateRecentDirectors(RecentFile directory)
        {
            Update(DirectoriesElement, directory);
        }

        /// <summary>The list, empty when there is no file yet; null when the file cannot be read.</summary>
        private List<RecentFile> Read(string list)
        {
            // When there is no file yet, nothing has been recorded, so callers get an empty list
            // instead of null.
            if (!File.Exists(this.path))
            {
                return new List<RecentFile>();
            }
            try
            {
                // The root's own name is never checked; only the named child element is looked
                // for.
                var element = XDocument.Load(this.path).Root.Element(list);
                if (element == null)
                {
                    return new List<RecentFile>();
                }
                // A missing Name or Time attribute comes back as null through the string cast.
                return element.Elements("RecentFile")
                    .Select(e => new RecentFile { Name = (string)e.Attribute("Name"), Time = (string)e.Attribute("Time") })
                    .ToList();
            }
            catch (Exception ex)
            {
                LogFactory.Log.Error("Constant.Read " + this.path + ": " + ex.Message);
                return null;
            }
        }

        private void Update(string list, RecentFile file)
        {
            // The whole document is loaded and written back on every update.
            var document = File.Exists(this.path) ? XDocument.Load(this.path) : new XDocument(new XElement("Constant"));
            var element = document.Root.Element(list);
            if (element == null)
            {
                element = new XElement(list);
                document.Root.Add(element);
            }
            // New entries go first. An existing entry with the same Name is not removed, so it
            // then appears twice. Null values are stored as empty strings because XAttribute
            // rejects null.
            element.AddFirst(new XElement("RecentFile", new XAttribute("Name", file.Name ?? ""), new XAttribute("Time", file.Time ?? "")));
            document.Save(this.path);
        }
    }

    /// <summary>The save panel's message texts.</summary>
    public static class Resource
    {
        public const string SAVE_IMAGE_NOT_ALLOWED = "图片和视频文件不能保存为白板，请换一个文件名。";
    }
}
