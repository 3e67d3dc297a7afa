using Microsoft.Practices.Prism.ViewModel;
using CalviVel.ViewModels.Toolbar;
using CalviVel.Controls.Commands;
using System.Windows.Media;

namespace CalviVel.ViewModels.Document
{
    /// <summary>
    /// An entry in the file browser; Parent links to the containing folder entry and is null at the
    /// top level.
    /// </summary>
    public class FileModel : NotificationObject
    {
        public string Id
        {
            get;
            set;
        }

        public ImageSource ImageSource
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Directory
        {
            get;
            set;
        }


        public string Date
        {
            get;
            set;
        }

        public bool IsDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// Size is a long, so files over 2 GB fit.
        /// </summary>
        public long Size
        {
            get;
            set;
        }


        public DefaultCommand<FileModel> Command
        {
            set;
            get;
        }
        public DefaultCommand<FileModel> SelectCommand
        {
            set;
            get;
        }

        public FileModel Parent
        {
            get;set;
        }

        #region The members the recent lists and the Netdisk panels use

        /// <summary>What choosing the entry does (the recent lists), and whether it may.</summary>
        public System.Action Execute { get; set; }

        public System.Func<bool> CanExecute { get; set; }

        /// <summary>The document kind, known once the entry was chosen.</summary>
        public CalviVel.Views.Document.FileType Type { get; set; }

        /// <summary>The Netdisk entry: shown name, full path, change time, size, and whether it is a folder.</summary>
        public string Display { get; set; }

        public string Path { get; set; }

        public long LastModified { get; set; }

        public long Length { get; set; }

        public bool IsPath { get; set; }

        #endregion

        /// <summary>
        /// The name is used as the display text wherever the item is shown without a template.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}

namespace CalviVel.ViewModels.Document
{
    /// <summary>The Netdisk panels' select command: runs the action with the chosen entry.</summary>
    public class DelegateSelectCommand : DefaultCommand<FileModel>
    {
        public DelegateSelectCommand(System.Action<FileModel> select)
            : base(select)
        {
        }
    }
}
