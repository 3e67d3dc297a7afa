/*
 * Keeps the recent save directories list, built from Constant.ReadRecentDirectors in the settings
 * XML at GlobalValues.ConstantXmlPath. It mirrors the recently opened files list in how it loads,
 * selects and publishes visibility. A directory model's Execute opens that folder on the current
 * tab's board view and then calls SaveRecentDirectory. That method adds the folder only if no
 * stored name matches, then reloads the list through Reset, either at once or by way of
 * RecentFileChanged.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalviVel.Controls;
using CalviVel.Controls.Commands;
using CalviVel.Views.Document;
using VBoard.Events.Document;
using System.Collections.Specialized;
using CalviVel.Data;
using VBoard.Utils;
using System.Windows;

namespace CalviVel.ViewModels.Document
{
    public class RecentSaveFilesViewModel : NotificationObject
    {
        #region 私有字段

        /// <summary>
        /// Reset refills this same collection, so the CollectionChanged handler attached in the
        /// constructor stays in place.
        /// </summary>
        private ObservableCollection<FileModel> files;
        private RecentSaveFilesView _View;        
        #endregion

        #region 公开属性

        public ObservableCollection<FileModel> Files
        {
            get { return files; }
            set { files = value; }
        }

        /// <summary>
        /// 选择某个目录命令动作
        /// </summary>
        public DefaultCommand<FileModel> SelectCommand { get; }
        #endregion

        #region 直接操作UI本身的函数实现

        /// <summary>
        /// Adds dir only when no stored entry has that exact Name. The reload runs after the
        /// write, through the same HasData split as the recent-files list.
        /// </summary>
        private void SaveRecentDirectory(string dir)
        {
            Action reset = Reset;
            string databasefile = GlobalValues.ConstantXmlPath;
            if (databasefile == null) PopupMessage.Popup("", "无效的文件目录: " + dir);
            else
            {
                Constant c = new Constant(databasefile);
                var recentDirectors = c.ReadRecentDirectors();
                // A null stored list means no write and no reload here, not a new list with one
                // entry.
                if (recentDirectors != null && recentDirectors.Find(f => f.Name == dir) == null)
                {
                    c.UPDateRecentDirectors(new RecentFile()
                    {
                        Name = dir,
                        Time = DateTime.Now.ToString("yyyy-MM-dd")
                    });
                    if (HasData) reset();
                    else EventAggregatorWrap.GetEvent<RecentFileChanged>().Publish(reset);
                }
            }
        }

        /// <summary>
        /// True with at least one item; chooses between reloading at once and publishing the reload
        /// delegate.
        /// </summary>
        public bool HasData { get { return Files.Count > 0; } }

        public RecentSaveFilesView View
        {
            get { return _View; }
            internal set { _View = value; }
        }

        #endregion

        #region 构造器和私有方法
        public RecentSaveFilesViewModel()
        {
            string databasefile = GlobalValues.ConstantXmlPath;
            FileModel[] filesArray;

            if (databasefile == null)
            {
                Debug.Error(this, "IO", "无法确定 databasefile 的有效文件路径: " + databasefile);
                filesArray = new FileModel[0];
            }
            else
            {
                List<RecentFile> dirs = new Constant(databasefile).ReadRecentDirectors();
                // A null list gives an empty collection here without logging, while Reset logs the
                // same case.
                if (dirs == null) filesArray = new FileModel[0];
                else filesArray = dirs.ToArray(f => CreateFileModel(f.Name, f.Time));
            }

            Files = new ObservableCollection<FileModel>(filesArray);
            // Attached after the initial fill, so only later Clear and Add calls publish
            // visibility; a Reset with two folders publishes Collapsed once, then Visible twice.
            Files.CollectionChanged += RecentFiles_CollectionChanged;
            // Publishes the same RequestRecentFile event as the recently opened list; the model's
            // Execute is not called here.
            SelectCommand = new DefaultCommand<FileModel>((file) =>
            {
                if ((file.CanExecute == null || file.CanExecute()) && file.Execute != null)
                {
                    EventAggregatorWrap.GetEvent<RequestRecentFile>().Publish(file);
                }
            });
        }

        private void RecentFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            EventAggregatorWrap.GetEvent<SetRecentFileVisibility>()
                .Publish(Files.Count == 0 ? Visibility.Collapsed : Visibility.Visible);
        }

        /// <summary>
        /// Re-reads the directories from the store; a missing path or a null list empties Files.
        /// </summary>
        private void Reset()
        {
            List<RecentFile> dirs;
            FileModel[] dirsArray;
            string databasefile = GlobalValues.ConstantXmlPath;
            if (databasefile == null)
            {
                Debug.Error(this, "IO", "无法确定 databasefile 的有效文件路径: " + databasefile);
                dirsArray = new FileModel[0];
            }
            else
            {
                dirs = new Constant(databasefile).ReadRecentDirectors();
                if (dirs == null)
                {
                    Debug.Error(this, "IO", "最近打开文件列表返回空，路径: " + databasefile);
                    dirsArray = new FileModel[0];
                }
                else dirsArray = dirs.ToArray(f => CreateFileModel(f.Name, f.Time));
            }
            Files.Clear();
            foreach (FileModel model in dirsArray) Files.Add(model);
        }

        /// <summary>
        /// Execute opens the folder before recording it, so if OpenBoardDir throws, the folder is
        /// not added.
        /// </summary>
        private FileModel CreateFileModel(string fileName, string date)
        {
            FileModel model = new FileModel() { Name = fileName, Date = date };
            model.Execute = () =>
            {
                GlobalValues.CurrentTab.BoardView.OpenBoardDir(fileName);
                SaveRecentDirectory(fileName);
            };
            return model;
        }
        #endregion
    }
}
