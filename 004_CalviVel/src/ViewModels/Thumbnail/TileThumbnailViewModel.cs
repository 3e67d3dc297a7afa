/*
 * Drives the grid of page tiles. StartTileMonitor builds an observable collection from
 * ThumbnailViewModel._ThumbnailItems and initializes each item. It shares that one collection with
 * the drag handler, and after any reorder every tile's index is reset through CollectionChanged.
 * Scroll offsets arriving through ScrollChangedCommand are turned into a row number, and the tile
 * with content at that row gets emitToScroll. A constructor-time subscription to
 * EventDispatch.UIEvent redraws tiles when UpdateTileImageEnd arrives. CloseTileMonitor asks the
 * board again for pages flagged in lostClips and then clears the flags.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using CalviVel.ViewModels.Menu;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Thumbnail
{
    /// <summary>
    /// 切换到排列缩略图界面
    /// </summary>
    public class TileThumbnailViewModel : NotifyBase
    {

        #region 变量
        /// <summary>
        /// Filled in StartTileMonitor from ThumbnailViewModel._ThumbnailItems. The same instance is
        /// then assigned to TileThumbnails and to TileDragViewModel.Items, so a reorder made by the
        /// drag handler is seen through all three.
        /// </summary>
        private ObservableCollection<ThumbnailDataModel> _SourceMoveViewModel;//用于移动缩略图
        private ObservableCollection<ThumbnailDataModel> _TileThumbnails;//排列缩略图集合
        /// <summary>
        /// Created in RegisterEvent, so it exists before StartTileMonitor sets its Items.
        /// </summary>
        private TileThumbnailViewModelDrag _TileDragViewModel;
        /// <summary>
        /// StartTileMonitor raises ScrollChangedEvent on this control whenever there is at least
        /// one tile, so it must be set before that call.
        /// </summary>
        private Control _View;
        private Control _CaptureView;
        private ItemsControl _ListView;
        private Control _ScrollView;
        private Visibility _TileThumbnailVisible;//排列缩略图显示状态
        /// <summary>
        /// The tile height and width pairs are read by the scroll handler, which takes a height
        /// plus 1 as the pitch of one row.
        /// </summary>
        private double tileItemHeight;
        private double tileItemWidth;
        private double tileMergeItemHeight;
        private double tileMergeItemWidth;
        private Visibility _RightFunctionVisible;//右侧功能按钮是否显示
        private Visibility _TileListVisible;//列表显示按钮是否显示
        private Visibility _TileMergeVisible;//多画幅合成按钮是否显示
        private ICommand _CloseTileThumbnailCommand;//关闭
        private bool _IsSelectMode;//是否是多选模式
        private ICommand _ShowSelectCommand;//展示选择
        private ICommand _TileDelectCommand;//删除
        private ICommand _MergeCommand;//合成
        private ICommand _BackCommand;//返回
        private ICommand _ImportCommand;//导出
        private ICommand _ScrollChangedCommand;//滚动事件
        private bool isHelp; //滚动帮助按钮
        /// <summary>
        /// Starts at 4; the setter only stores a changed value.
        /// </summary>
        private int _MergeRow = 4;//合成行数
        private string _ImageTempPath;
        private int _SelectMergeCount;
        /// <summary>
        /// Row index last handled by the scroll handler. StartTileMonitor sets it to -1, so the
        /// first scroll event is not dropped as unchanged, even at row 0.
        /// </summary>
        private int lastscrollnum = 0; // 存储之前的滚动偏移量
        /// <summary>
        /// Holds the snapped offset computed by the scroll handler; StartTileMonitor resets it to
        /// 0.
        /// </summary>
        private double scrolloffset = 0; // 存储当前的滚动偏移量

        /// <summary>
        /// 临时存储缩略图，用字典为了查询方便，比list查询快
        /// </summary>
        public Dictionary<int, ThumbnailDataModel> TileList;
        private System.Threading.Timer tileTimer;//监听定时器
        private int TileTimerTicks = 50;//定时器间隔ms
        private readonly object _lock = new object();
        private object lockobj = new object();//锁定
        private bool isAllowChange = true;//是否允许改变排序
        /// <summary>
        /// 宕机数组：1 marks a page (by its number) whose picture the board device lost.
        /// </summary>
        private int[] lostClips = new int[Global.ClipCountLimit + 1];
        #endregion

        #region 属性
        /// <summary>
        /// 用于移动的集合数据
        /// </summary>
        public ObservableCollection<ThumbnailDataModel> SourceMoveViewModel
        {
            get
            {
                return this._SourceMoveViewModel;
            }
            set
            {
                this._SourceMoveViewModel = value;
            }
        }
        /// <summary>
        /// 排列视图数据源
        /// </summary>
        public ObservableCollection<ThumbnailDataModel> TileThumbnails
        {
            get { return this._TileThumbnails; }
            set { this._TileThumbnails = value; }
        }

        public TileThumbnailViewModelDrag TileDragViewModel
        {
            get { return this._TileDragViewModel; }
            set { this._TileDragViewModel = value; }
        }
        /// <summary>
        /// 窗口对象
        /// </summary>
        public Control View
        {
            get { return this._View; }
            set { this._View = value; }
        }

        /// <summary>
        /// 用于截取缩略图的view对象
        /// </summary>
        public Control CaptureView
        {
            get { return this._CaptureView; }
            set { this._CaptureView = value; }
        }

        public ItemsControl ListView
        {
            get { return this._ListView; }
            set { this._ListView = value; }
        }
        /// <summary>
        /// 排列缩略图视图对象
        /// </summary>
        public Control ScrollView
        {
            get { return this._ScrollView; }
            set { this._ScrollView = value; }
        }
        /// <summary>
        /// 排列缩略图画幅显示状态
        /// </summary>
        public Visibility TileThumbnailVisible
        {
            get { return this._TileThumbnailVisible; }
            set
            {
                if (this._TileThumbnailVisible != value)
                {
                    this._TileThumbnailVisible = value;
                }
            }
        }

        public double TileItemHeight
        {
            get { return this.tileItemHeight; }
            set { this.tileItemHeight = value; }
        }

        public double TileItemWidth
        {
            get { return this.tileItemWidth; }
            set { this.tileItemWidth = value; }
        }
        public double TileMergeItemHeight
        {
            get { return this.tileMergeItemHeight; }
            set { this.tileMergeItemHeight = value; }
        }

        public double TileMergeItemWidth
        {
            get { return this.tileMergeItemWidth; }
            set { this.tileMergeItemWidth = value; }
        }

        /// <summary>
        /// 右侧功能按钮是否显示
        /// </summary>
        public Visibility RightFunctionVisible
        {
            get { return _RightFunctionVisible; }
            set { _RightFunctionVisible = value; }
        }

        /// <summary>
        /// 列表按钮显示/隐藏
        /// </summary>
        public Visibility TileListVisible
        {
            get { return _TileListVisible; }
            set { _TileListVisible = value; }
        }

        /// <summary>
        /// 合成按钮显示/隐藏
        /// </summary>
        public Visibility TileMergeVisible
        {
            get { return _TileMergeVisible; }
            set { _TileMergeVisible = value; }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public ICommand CloseTileThumbnailCommand
        {
            get
            {
                return _CloseTileThumbnailCommand;
            }
            set
            {
                if (value != _CloseTileThumbnailCommand)
                {
                    _CloseTileThumbnailCommand = value;
                }
            }
        }
        /// <summary>
        /// 是否是多选模式
        /// </summary>
        public bool IsSelectMode
        {
            get { return _IsSelectMode; }
            set
            {
                if (value != _IsSelectMode)
                {
                    _IsSelectMode = value;
                }
            }
        }

        /// <summary>
        /// 展示选择
        /// </summary>
        public ICommand ShowSelectCommand
        {
            get { return _ShowSelectCommand; }
            set
            {
                if (_ShowSelectCommand != value)
                {
                    _ShowSelectCommand = value;
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand TileDelectCommand
        {
            get { return _TileDelectCommand; }
            set
            {
                if (_TileDelectCommand != value)
                {
                    _TileDelectCommand = value;
                }
            }
        }

        /// <summary>
        /// 合成画幅
        /// </summary>
        public ICommand MergeCommand
        {
            get { return _MergeCommand; }
            set
            {
                if (_MergeCommand != value)
                {
                    _MergeCommand = value;
                }
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        public ICommand BackCommand
        {
            get { return _BackCommand; }
            set
            {
                if (_BackCommand != value)
                {
                    _BackCommand = value;
                }
            }
        }
        /// <summary>
        /// 导出
        /// </summary>
        public ICommand ImportCommand
        {
            get { return _ImportCommand; }
            set
            {
                if (_ImportCommand != value)
                {
                    _ImportCommand = value;
                }
            }
        }
        /// <summary>
        /// 滚动事件
        /// </summary>
        public ICommand ScrollChangedCommand
        {
            get { return _ScrollChangedCommand; }
            set
            {
                if (_ScrollChangedCommand != value)
                {
                    _ScrollChangedCommand = value;
                }
            }
        }

        /// <summary>
        /// 滚动帮助按钮
        /// </summary>
        public bool IsHelp
        {
            get { return isHelp; }
            set { isHelp = value; }
        }
        /// <summary>
        /// 合成行数
        /// </summary>
        public int MergeRow
        {
            get { return _MergeRow; }
            set
            {
                if (_MergeRow != value)
                {
                    _MergeRow = value;
                }
            }
        }
        public string ImageTempPath
        {
            get { return _ImageTempPath; }
            set { _ImageTempPath = value; }
        }
        public int SelectMergeCount
        {
            get { return _SelectMergeCount; }
            set { _SelectMergeCount = value; }
        }

        #endregion

        #region 构造
        /// <summary>
        /// 构造函数
        /// </summary>
        public TileThumbnailViewModel()
        {
            RegisterEvent();
        }
        #endregion

        #region 命令执行方法
        /// <summary>
        /// 滚动事件执行
        /// </summary>
        /// <param name="offset"></param>
        private void OnScrollChangedCommandExecute(double offset)
        {
            // A row's pitch is the tile height plus 1. The merge tile height is used while the
            // merge button is visible, and the list tile height otherwise; StartTileMonitor hides
            // the merge button, so the list height applies after it.
            double rowOffset = TileMergeVisible == Visibility.Visible
                                 ? TileMergeItemHeight + 1
                                 : TileItemHeight + 1;

            // 微调Top为负数时的场景
            offset = Math.Abs(offset - 2);

            // With rowOffset 100, an incoming 252 was turned into |252 - 2| = 250 above, and 250 /
            // 100 truncates to row 2. Incoming offsets from 0 to 101 all give row 0, and 102 gives
            // row 1.
            var newScrollRows = (int)(offset / rowOffset);

            // Nothing happens while the row is unchanged. Otherwise the new row is recorded, and
            // the first tile with content whose Index equals that row gets emitToScroll. If no
            // tile matches, nothing is emitted, but the row and the snapped offset are still
            // stored.
            if (newScrollRows == lastscrollnum) return;

            // 获取新的偏移值并用来更新滚动信息
            var newOffset = CalcOffset();

            // 记录位移程度（第几排），以便触发前/后一个非空图块转场
            lastscrollnum = newScrollRows;

            // 计算新的偏移值实现的方法
            double CalcOffset()
            {
                // Snaps to the nearest row boundary, using the adjusted offset captured from the
                // enclosing method. With rowOffset 100: 230 leaves 30, which is below 50, so it
                // goes down to 200 and returns 202. 250 leaves exactly 50, which is not below
                // half, so it goes up to 300 and returns 302.
                var overOffset = offset % rowOffset;

                // 如果偏移量在1/2以下向上吸附，如果偏移量在1/2以上向下吸附
                var _offset = overOffset < rowOffset / 2 ? offset - overOffset : offset + rowOffset - overOffset;

                // 将偏移量还原并返回
                return Math.Abs(_offset + 2);
            }

            //寻找将要转场的图块
            var p = TileThumbnails.FirstOrDefault(_ => _.HasContent && _.Index == lastscrollnum);

            // 找到则执行
            p?.emitToScroll();

            // 更新偏移量
            scrolloffset = newOffset;
        }

        /// <summary>
        /// 刷新缩略图
        /// </summary>
        /// <param name="index"></param>
        private void ResfreshTitleImage(int index)
        {
            // The page number is narrowed to short for both requests. When UIConstants.VP is set,
            // RefreshImageStart is sent; otherwise GetFileStart is sent.
            if (UIConstants.VP)
                TCPSendCmdData.RefreshImageStart((short)index);
            else
                TCPSendCmdData.GetFileStart((short)index);
        }
        /// <summary>
        /// 切换到排列缩略图
        /// </summary>
        public void StartTileMonitor()
        {
            // Resets the grid state on each entry: side buttons hidden, multi-select off, list
            // button shown and merge button hidden.
            RightFunctionVisible = Visibility.Hidden;
            IsSelectMode = false;
            scrolloffset = 1;
            TileListVisible = Visibility.Visible;
            TileMergeVisible = Visibility.Hidden;
            // A new collection is built on every call, so a reorder in the grid acts on this
            // collection rather than on the _ThumbnailItems source.
            SourceMoveViewModel = ThumbnailViewModel._ThumbnailItems.ToObservable();

            foreach (var item in SourceMoveViewModel)
            {
                // Each item is initialized before the grid and the drag handler receive the
                // collection.
                item.Initialize();
            }

            TileThumbnails = SourceMoveViewModel;
            // The grid and the drag handler hold the same instance, so a Drop's Items.Move raises
            // the CollectionChanged handled here.
            TileDragViewModel.Items = TileThumbnails;

            TileThumbnailVisible = Visibility.Visible;
            // The handler is attached to the collection just built; the next call builds another
            // collection and attaches to that one.
            TileThumbnails.CollectionChanged += TempTileThumbnails_CollectionChanged;//监听排列视图缩略图

            //准备新的数据
            lastscrollnum = -1;
            // Together with lastscrollnum = -1 above, this makes the next scroll event always
            // count as a row change.
            scrolloffset = 0;

            //数据不为空情况下进行自动滚动
            if (TileThumbnails.Any())
            {
                // Skipped for an empty grid. Otherwise the scroll-changed routed event is raised
                // on View with an empty object as its data.
                View.RaiseEvent(
                    new RoutedEventArgs(VBExternalDragScrollControl.ScrollChangedEvent, new object()));
            }
        }
        /// <summary>
        /// 关闭监听
        /// </summary>
        private void CloseTileMonitor()
        {
            //只重新获取当前取到的画幅
            var fileStartList = TileThumbnails.Where(_ => lostClips[_.Index] == 1).Select(_ => (short)_.Index).ToList();
            // Only pages that are both in the grid and flagged in lostClips are requested again,
            // in a single RefreshImageStartList call. Nothing is sent when no tile is flagged; the
            // completion is logged either way.
            if (fileStartList != null && fileStartList.Any())
            {
                TCPSendCmdData.RefreshImageStartList(fileStartList);
            }
            LoggerHelper.Info("宕机检查完成。");
            // Every flag is cleared, including those of pages not in the grid, so the next check
            // starts from zero.
            for (int i = 0; i < lostClips.Length; i++)
            {
                lostClips[i] = 0; //宕机数组清零
            }
        }

        /// <summary>
        /// The picture of page obj (its number; null: every page) is ready: its tile draws it.
        /// </summary>
        private void UpdateTileImage(object obj)
        {
            // TileThumbnails stays null until StartTileMonitor has run, so an early
            // UpdateTileImageEnd is ignored.
            if (TileThumbnails == null)
                return;
            // A null obj redraws every tile. Otherwise each tile compares its Index with
            // Convert.ToInt32(obj), so an obj of 5 redraws only the tile with Index 5.
            foreach (var item in TileThumbnails.Where(t => obj == null || t.Index == Convert.ToInt32(obj)))
                item.ResetTileImage();
        }

        /// <summary>
        /// 展示选择
        /// </summary>
        private void ShowSelectMethod()
        {
            // Flips the flag; the setter only stores the value.
            IsSelectMode = !IsSelectMode;
        }
        #endregion

        #region 注册事件
        /// <summary>
        /// 绑定事件
        /// </summary>
        private void RegisterEvent()
        {
            #region 命令绑定
            // The commands are built once, when the view model is constructed.
            _ShowSelectCommand = new DelegateCommand(ShowSelectMethod);
            _TileDragViewModel = new TileThumbnailViewModelDrag();
            // The command's parameter is a nullable double, and a call without a value does
            // nothing.
            _ScrollChangedCommand = new DelegateCommand<double?>(offset =>
            {
                if (offset.HasValue)
                    OnScrollChangedCommandExecute(offset.Value);
            });
            #endregion

            // Tile images are refreshed from this event; ProcessUIEvent acts only on
            // UpdateTileImageEnd.
            EventDispatch.UIEvent += ProcessUIEvent;
        }

        private void CalcuteWindowSize()
        {
        }
        /// <summary>
        /// 计算要加载的图片位置
        /// </summary>
        private void LoadTileImage()
        {
        }

        /// <summary>
        /// 公共事件处理
        /// </summary>
        /// <param name="e"></param>
        private void ProcessUIEvent(UIEventArgs e)
        {
            // Any other event type passes through without effect.
            switch (e.EventType)
            {
                case UIEventType.UpdateTileImageEnd:
                    UpdateTileImage(e.Param);
                    break;
            }
        }

        /// <summary>
        /// 排列缩略图状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TempTileThumbnails_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A tile moved: each tile shows its page's number in the board again.
            foreach (var item in TileThumbnails)
                item.ResetIndex();
        }
        #endregion


        #region 截取全屏图片
        /// <summary>
        /// 截取全屏图片
        /// </summary>
        public string SaveImage()
        {

            return null;
        }

        /// <summary>
        /// 写数据库执行返回的结果
        /// </summary>
        private void OnWriteDatabaseResult()
        {
            // StopMergeClicked is raised every time this runs.
            EventDispatch.OnUIEvent(new UIEventArgs(UIEventType.StopMergeClicked));
        }
        /// <summary>
        /// 发送命令回来的执行结果
        /// </summary>
        private void OnSendCommandResult()
        {
            // StopMergeClicked is raised only when GoodsProperties.RecoverFileCount reads 0; any
            // other count raises nothing.
            if (GoodsProperties.RecoverFileCount == 0)
            {
                EventDispatch.OnUIEvent(new UIEventArgs(UIEventType.StopMergeClicked));
            }
        }
        /// <summary>
        /// 从数据库恢复返回的结果
        /// </summary>
        private void OnRecoverFromDatabaseResult()
        {
        }
        #endregion
        #region 合成成功  操作数据库
        /// <summary>
        /// 合成成功  操作数据库
        /// </summary>
        private bool OnMergeSucceeded()
        {
            return true;
        }
        #endregion
        #region 合成失败 操作数据库
        /// <summary>
        /// 合成失败  操作数据库
        /// </summary>
        private void OnMergeFailed()
        {
        }
        #endregion
        #region 从数据库恢复返回的结果
        /// <summary>
        /// 从数据库恢复返回的结果
        /// </summary>
        private void OnDatabaseRestored()
        {

        }
        #endregion
        #region 将设备数据恢复到之前
        /// <summary>
        /// 将设备数据恢复到之前
        /// </summary>
        private void RestoreDeviceData()
        {

        }
        #endregion

        #region 将设备数据恢复到之前
        /// <summary>
        /// 将设备数据恢复到之前
        /// </summary>
        private void RevertDeviceData()
        {

        }
        #endregion
    }
}
