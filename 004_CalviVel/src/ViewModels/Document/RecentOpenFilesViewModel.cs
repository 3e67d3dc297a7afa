/*
 * Keeps the recently opened files list, read through Constant.ReadRecentFiles from the settings
 * XML at GlobalValues.ConstantXmlPath, with one FileModel per stored entry. Selecting a file
 * publishes RequestRecentFile with its model when CanExecute allows it and Execute is set. A
 * model's Execute works out its FileType from the name's extension, then calls SaveRecentFile,
 * which writes a new entry only when no stored name matches and then reloads the list through
 * Reset. Every change to Files publishes SetRecentFileVisibility, so the list area hides when it
 * becomes empty.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalviVel.Controls;
using CalviVel.Controls.Commands;
using CalviVel.Views.Document;
using VBoard.Events.Document;
using VBoard.Utils;

namespace CalviVel.ViewModels.Document
{
    public class RecentOpenFilesViewModel : NotificationObject
    {
        #region 私有字段

        /// <summary>
        /// Reset clears and refills this same collection rather than replacing it, which keeps the
        /// CollectionChanged handler attached in the constructor.
        /// </summary>
        private ObservableCollection<FileModel> files;
        private RecentOpenFilesView _View;        
        #endregion

        #region 公开属性

        public ObservableCollection<FileModel> Files
        {
            get { return files; }
            set { files = value; }
        }

        /// <summary>
        /// 选择某个文件
        /// </summary>
        public DefaultCommand<FileModel> SelectCommand { get; }

        #endregion

        #region 直接操作UI本身的函数实现

        private void SaveRecentFile(string fileName)
        {
            // Reset is wrapped in a delegate so it can either run here or be handed to
            // RecentFileChanged subscribers.
            Action reset = Reset;
            string recentFile = GlobalValues.ConstantXmlPath;
            if (recentFile == null) PopupMessage.Popup("", "无效的文件路径: " + fileName);
            else
            {
                Constant c = new Constant(recentFile);
                // Duplicates are judged by exact Name equality, so a name already stored causes no
                // write and no reload.
                if (c.ReadRecentFiles().Find(f => f.Name == fileName) == null)
                {
                    c.UPDateRecentFiles(new RecentFile()
                    {
                        Name = fileName,
                        Time = DateTime.Now.ToString("yyyy-MM-dd")
                    });
                    // With items already shown, the list reloads right away. When it is empty, the
                    // reload is handed to RecentFileChanged subscribers instead. Both run after
                    // UPDateRecentFiles, so the new entry shows.
                    if (HasData) reset();
                    else EventAggregatorWrap.GetEvent<RecentFileChanged>().Publish(reset);
                }
            }
        }

        /// <summary>
        /// True with at least one item; SaveRecentFile uses it to choose between reloading now and
        /// publishing the reload.
        /// </summary>
        public bool HasData { get { return Files.Count > 0; } }

        public RecentOpenFilesView View
        {
            get { return _View; }
            internal set { _View = value; }
        }
        #endregion

        #region 构造器和私有方法
        public RecentOpenFilesViewModel()
        {
            // Starts empty so a missing path or a null list still leaves Files as an empty
            // collection, never null.
            FileModel[] filesArray = new FileModel[0];
            string recentFile = GlobalValues.ConstantXmlPath;
            if (recentFile == null) Debug.Error(this, "IO", "无法确定 recentFile 的有效文件路径: " + recentFile);
            else
            {
                List<RecentFile> recentList = new Constant(recentFile).ReadRecentFiles();
                if (recentList == null) Debug.Error(this, "IO", "最近打开文件列表返回空，路径: " + recentFile);
                else filesArray = recentList.ToArray(f => CreateFileModel(f.Name, f.Time));
            }
            Files = new ObservableCollection<FileModel>(filesArray);
            // Attached after the initial items are in place, so construction publishes no
            // visibility event; only later changes do.
            Files.CollectionChanged += RecentFiles_CollectionChanged;
            SelectCommand = new DefaultCommand<FileModel>((file) =>
            {
                if ((file.CanExecute == null || file.CanExecute()) && file.Execute != null)
                {
                    EventAggregatorWrap.GetEvent<RequestRecentFile>().Publish(file);
                }
            });
        }

        /// <summary>
        /// Runs once per collection change, so a Reset that loads three files publishes Collapsed
        /// for the Clear and then Visible three times; the last message matches the final count.
        /// </summary>
        private void RecentFiles_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            EventAggregatorWrap.GetEvent<SetRecentFileVisibility>()
                .Publish(Files.Count == 0 ? Visibility.Collapsed : Visibility.Visible);
        }

        private void Reset()
        {
            List<RecentFile> files;
            string recentFile = GlobalValues.ConstantXmlPath;
            FileModel[] filesArray;
            if (recentFile == null)
            {
                Debug.Error(this, "IO", "无法确定 recentFile 的有效文件路径: " + recentFile);
                filesArray = new FileModel[0];
            }
            else
            {
                files = new Constant(recentFile).ReadRecentFiles();
                if (files == null)
                {
                    Debug.Error(this, "IO", "最近打开文件列表返回空，路径: " + recentFile);
                    filesArray = new FileModel[0];
                }
                else filesArray = files.ToArray(f => CreateFileModel(f.Name, f.Time));
            }
            Files.Clear();
            foreach (FileModel model in filesArray) Files.Add(model);
        }

        private FileModel CreateFileModel(string fileName, string date)
        {
            FileModel model = new FileModel() { Name = fileName, Date = date };

            model.Execute = () =>
            {
                string extension;
                // With a dot, the extension is the text from the last dot on, so "plan.v1.brd"
                // gives ".brd". Without one, it is the text starting two characters after the last
                // '@'; with no '@' either, LastIndexOf returns -1 and the result starts at index
                // 1, so "abc" gives "bc".
                if (model.Name.Contains("."))
                    extension = model.Name.Substring(model.Name.LastIndexOf("."));
                else
                    extension = model.Name.Substring(model.Name.LastIndexOf("@") + 2);

                switch (extension)
                {
                    case FileFilters.BOARD_FILTER:
                        model.Type = FileType.Board;
                        break;
                    case FileFilters.COMMUNICATION_FILTER:
                        model.Type = FileType.Communication;
                        break;
                    case FileFilters.FLOW_CHART_FILTER:
                        model.Type = FileType.FlowChart;
                        break;
                    case FileFilters.MIND_MAP_FILTER:
                        model.Type = FileType.MindMap;
                        break;
                    case FileFilters.IMAGE_FILTER:
                        model.Type = FileType.Image;
                        break;
                    // Any other extension throws NotSupportedException out of Execute before
                    // SaveRecentFile runs, so the entry is not recorded again.
                    default: throw new NotSupportedException();
                }
                // Uses the name captured when the model was built, not model.Name.
                SaveRecentFile(fileName);
            };
            return model;
        }
        #endregion
    }
}
