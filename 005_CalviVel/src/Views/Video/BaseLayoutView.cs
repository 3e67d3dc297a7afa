namespace CalviVel.Views.Video
{
    using System.Linq;
    using System.Windows;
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

        private int pageSize;

        /// <summary>
        /// Each layout gets a view model on construction; a layout that sets its own (DataContext)
        /// replaces it, and the view model then knows the view and its page size.
        /// </summary>
        protected BaseLayoutView()
        {
            this.DataContextChanged += (s, e) =>
            {
                var vm = e.NewValue as BaseLayoutViewModel;
                if (vm != null)
                {
                    vm.View = this;
                    vm.PageSize = this.pageSize;
                    vm.PropertyChanged += this.OnViewModelPropertyChanged;
                }
            };
            this.DataContext = new BaseLayoutViewModel();
        }

        /// <summary>
        /// When the view model's cells change, each tile is given its cell again (on the UI
        /// thread), so it shows the cell's session and plays its stream.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var vm = sender as BaseLayoutViewModel;
            if (e.PropertyName != "VideoCellViewModels" || vm != this.ViewModel)
                return;
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                var cells = this.GetVideoCells();
                for (int i = 0; i < cells.Length && i < vm.VideoCellViewModels.Count; i++)
                {
                    cells[i].DataContext = null;
                    cells[i].DataContext = vm.VideoCellViewModels[i];
                }
            }));
        }

        /// <summary>The view model (DataContext).</summary>
        public BaseLayoutViewModel ViewModel
        {
            get { return this.DataContext as BaseLayoutViewModel; }
        }

        /// <summary>How many members the layout shows at once; set by each layout.</summary>
        public int PageSize
        {
            get { return this.pageSize; }
            set
            {
                this.pageSize = value;
                if (this.ViewModel != null)
                    this.ViewModel.PageSize = value;
            }
        }

        /// <summary>True while the layout is shown (in its region, on screen).</summary>
        public bool is_full
        {
            get { return this.IsVisible; }
        }

        #region Public Interface

        /// <summary>The layout's video tiles, in their order in the view.</summary>
        public VideoCellView[] GetVideoCellViews()
        {
            return Descendants(this).OfType<VideoCellView>().ToArray();
        }

        private static System.Collections.Generic.IEnumerable<DependencyObject> Descendants(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                yield return child;
                foreach (var inner in Descendants(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// 提供布局的视频单元布局，用于在WPF中绑定到P/Invoke.Net的本地Windows窗口。
        /// </summary>
        public abstract VideoCellView[] GetVideoCells();

        #endregion
    }
}
