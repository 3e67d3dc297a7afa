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

        /// <summary>
        /// The name is used as the display text wherever the item is shown without a template.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
