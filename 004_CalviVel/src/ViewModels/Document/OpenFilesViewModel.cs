using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls;
using CalviVel.Views.Document;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Document
{
    /// <summary>
    /// 打开文件View Model
    /// </summary>
    public class OpenFilesViewModel : NotificationObject, IElementWithRegionManager
    {
        #region Fields and Properties

        /// <summary>
        /// Holds the view object directly, assigned from outside; the model does not create it.
        /// </summary>
        private OpenFilesView _View;

        /// <summary>
        /// 打开文件页
        /// </summary>
        public OpenFilesView View
        {
            get { return _View; }
            set { _View = value; }
        }

        /// <summary>
        /// 当视图加载后，提供视图逻辑加载。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region initialize

        /// <summary>
        /// 初始化 ViewModel
        /// </summary>
        public OpenFilesViewModel()
        {
            // The command properties have private setters, so only InitCommands can fill them;
            // until it does, RecentCommand, BaiduCommand and LocalCommand stay null.
            this.InitCommands();
        }

        /// <summary>
        /// 初始化所有命令
        /// </summary>
        private void InitCommands()
        {
        }

        /// <summary>
        /// Recent, Baidu cloud and local files each get their own command, one per source tab of
        /// the open panel.
        /// </summary>
        public ICommand RecentCommand { get; private set; }

        public ICommand BaiduCommand { get; private set; }

        public ICommand LocalCommand { get; private set; }

        /// <summary>
        /// Public so the region host can inject the manager after construction; it is null until
        /// then.
        /// </summary>
        public IRegionManager RegionManager { get; set; }

        #endregion

        #region other

        /// <summary>
        /// 保存最近文件
        /// </summary>
        /// <param name="fileName"></param>
        private void SaveRecentFile(string fileName)
        {
        }

        #endregion
    }
}
