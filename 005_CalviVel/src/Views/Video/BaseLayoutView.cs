namespace CalviVel.Views.Video
{
    using System.Windows.Controls;
    using Microsoft.Practices.Prism.Regions;
    using CalviVel.ViewModels.Video;
    using log4net;

    /// <summary>
    /// 基础布局视图，负责提供所有布局子类的公共实现。
    /// </summary>
    public abstract class BaseLayoutView : UserControl
        , IRegionMemberLifetime
    {
        /// <summary>
        /// Returning false lets Prism remove the view from its region when it is deactivated, so
        /// every layout view is discarded rather than reused.
        /// </summary>
        public bool KeepAlive
        {
            get { return false; }
        }

        #region Public Interface

        /// <summary>
        /// 提供布局的视频单元布局，用于在WPF中绑定到P/Invoke.Net的本地Windows窗口。
        /// </summary>
        public abstract VideoCellView[] GetVideoCells();

        #endregion
    }
}
