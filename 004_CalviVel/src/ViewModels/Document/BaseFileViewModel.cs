/*
 * Holds the listing state shared by the Netdisk panels and drives each subclass's GetFiles through
 * navigation. Files and Directories are observable collections the views bind to. Navigate records
 * the chosen entry in Current and clears Files; it then either passes a Netdisk file to OpenFile
 * or pushes the folder onto difDir and calls GetFiles. SearchCommand runs GetFiles with the typed
 * text, and clearing that text navigates back to the first Directories entry. Subclasses set fs
 * and IsBaidu and report progress through SetProgressInfo.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls;
using CalviVel.Controls.Commands;
using CalviVel.Properties;
using VBoard.Models;

namespace CalviVel.ViewModels.Document
{
    /// <summary>
    /// Derives from Prism's NotificationObject, so the setters here raise change notifications by
    /// property-name string.
    /// </summary>
    public abstract class BaseFileViewModel : NotificationObject
    {
        private ObservableCollection<FileModel> _FileModels;
        private ObservableCollection<FileModel> _DirectoryModels;
        private bool _IsThumbMode = true;
        private string _SearchText;
        private FileModel _Current;

        /// <summary>
        /// Files is the current listing. Its CollectionChanged handler turns each add or clear into
        /// a change of the Files property.
        /// </summary>
        public ObservableCollection<FileModel> Files
        {
            get { return _FileModels; }
        }

        /// <summary>
        /// Nothing in this class clears Directories; its first entry is where clearing the search
        /// returns.
        /// </summary>
        public ObservableCollection<FileModel> Directories
        {
            get { return _DirectoryModels; }
        }

        public bool IsThumbMode
        {
            get
            {
                return _IsThumbMode;
            }
            set
            {
                _IsThumbMode = value;
                RaisePropertyChanged("IsThumbMode");
            }
        }

        public string SearchText
        {
            get
            {
                return _SearchText;
            }
            set
            {
                _SearchText = value;
                RaisePropertyChanged("SearchText");

                // Clearing the text returns to the first Directories entry unless Current is the
                // root. With Current at /docs, Files is cleared and Directories.FirstOrDefault()
                // is navigated to; with Current at the root, nothing happens. An empty Directories
                // gives Navigate null, which only empties Files.
                if (string.IsNullOrEmpty(_SearchText))
                {
                    if (IsDirectoryExtendsTextBox())
                    {
                        Files.Clear();
                        Navigate(Directories.FirstOrDefault());
                    }
                }
            }
        }
        /// <summary>
        /// True when nothing is selected or the selection's Display differs from the localized root
        /// name; any entry whose Display equals that name counts as root.
        /// </summary>
        private bool IsDirectoryExtendsTextBox()
        {
            return (Current == null || Current.Display != Resources.root);
        }

        public FileModel Current
        {
            get
            {
                return _Current;
            }
        }
        private DefaultCommand<FileModel> Command { get; }

        public abstract DefaultCommand<FileModel> SelectCommand { get; }
        /// <summary>
        /// Passes SearchText as it is, null included, so a search made before any typing behaves
        /// like plain navigation for the empty-result warning.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new DelegateCommand(() => GetFiles(SearchText));
            }
        }

        public BaseFileViewModel()
        {
            _FileModels = new ObservableCollection<FileModel>();
            Files.CollectionChanged += FileDataModels_CollectionChanged;
            _DirectoryModels = new ObservableCollection<FileModel>();


        }
        /// <summary>
        /// Public entry point; it passes no search text.
        /// </summary>
        public void Navigate(FileModel dir)
        {
            Navigate(dir, null);
        }
        /// <summary>
        /// Current is set before the null check, so navigating to null leaves no selection and an
        /// empty list, and nothing is fetched. A Netdisk file is opened (OpenFile) rather than
        /// listed; a folder's path is pushed onto difDir, whose last entry GetFiles lists.
        /// </summary>
        private void Navigate(FileModel dir, string searchText)
        {
            _Current = dir;

            Files.Clear();

            if (dir == null)
            {
                return;
            }
            if (IsBaidu && !dir.IsPath && dir.Path != "/")
            {
                OpenFile(dir);
                return;
            }
            difDir.Add(dir.Path);
            GetFiles(searchText);
        }

        #region What the Netdisk panels share

        /// <summary>The Netdisk service (a BaiduFilesService.FilesService) once signed in.</summary>
        protected object fs;

        /// <summary>
        /// When true, Navigate treats a non-folder entry, other than one whose path is "/", as a
        /// file to open.
        /// </summary>
        protected bool IsBaidu;

        /// <summary>The folders navigated into, by full path; the last is the one shown.</summary>
        protected List<string> difDir = new List<string>();

        private double _ProgressTotal;
        private double _ProgressCurrent;

        public double ProgressTotal
        {
            get { return _ProgressTotal; }
        }

        public double ProgressCurrent
        {
            get { return _ProgressCurrent; }
        }

        /// <summary>A long listing's progress; (0, 0) when it is over.</summary>
        protected void SetProgressInfo(double total, double current)
        {
            _ProgressTotal = total;
            _ProgressCurrent = current;
            RaisePropertyChanged("ProgressTotal");
            RaisePropertyChanged("ProgressCurrent");
        }

        protected void ShowMessage(string message)
        {
            Application.Current.Dispatcher.Invoke(new System.Action(() => PopupMessage.Popup(message)));
        }

        /// <summary>Opens a chosen Netdisk file; the panels that open files override it.</summary>
        protected virtual void OpenFile(FileModel file)
        {
        }

        /// <summary>
        /// A folder named like report.v2 has the extension .v2, so IsNotPathType is false for it,
        /// and it is kept only if IsSupportExtension accepts its path.
        /// </summary>
        protected static class file_type
        {
            /// <summary>True for a path without a file suffix (a folder).</summary>
            public static bool IsNotPathType(string path)
            {
                return string.IsNullOrEmpty(System.IO.Path.GetExtension(path));
            }
        }

        #endregion

        protected abstract void GetFiles(string searchText);

        private void FileDataModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("Files");
        }
    }
}
