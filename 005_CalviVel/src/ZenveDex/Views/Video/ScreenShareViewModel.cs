/*
 * View model behind the screen-share overlay window. Its constructor registers for VIDEO UI
 * events, and a StopScreenShare event closes the attached window through its dispatcher. Assigning
 * View moves the Loaded handler from the old window to the new one. On load, the owner window is
 * rendered to a bitmap and set, blurred and half transparent, as the background of the window's
 * _ShareMask border. EndShare closes the window directly.
 */
namespace ZenveDex.Views.Video
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;

    using Microsoft.Practices.Prism.ViewModel;
    using ScreenShare = ZenveDex.Views.Video.ScreenShareWindow;
    using CalviVel.Utility;
    using ZenveDex.Views.Video;

    public class ScreenShareViewModel : NotificationObject
    {
        private string _Text;

        public ScreenShareViewModel()
        {
            this.RegisterEvent();
        }

        /// <summary>
        /// 文字
        /// </summary>
        public string Text
        {
            get { return this._Text; }
            set
            {
                this._Text = value;
                this.RaisePropertyChanged(() => this.Text);
            }
        }
        
        private ICommand _EndShare;

        /// <summary>
        /// 结束共享
        /// </summary>
        public ICommand EndShare
        {
            get
            {
                if (this._EndShare == null)
                {
                    // The command reads _View when it runs, not when it is built, so it closes
                    // whichever window is attached at that time and throws if none is.
                    this._EndShare = new SimpleCommand(delegate
                    {
                        ///用户请求停止共享命令
                        this._View.Close();
                    });
                }
                return this._EndShare;
            }
        }

        private ScreenShareWindow _View;

        /// <summary>
        /// 获取或设置视图。
        /// </summary>
        public ScreenShareWindow View
        {
            get { return this._View; }
            set
            {
                // Unhooking first keeps a replaced window from still setting this model's mask
                // when it loads.
                if (this._View != null)
                {
                    this._View.Loaded -= OnViewLoaded;
                }
                this._View = value;
                if (this._View != null)
                {
                    this._View.Loaded += OnViewLoaded;
                }
            }
        }

        /// <summary>
        /// 处理视图加载完成事件，用于更新背景蒙版。
        /// </summary>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // The bitmap is the primary screen size in device-independent units at 96 DPI. Owner
            // must be set, or the render fails.
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)SystemParameters.PrimaryScreenWidth, (int)SystemParameters.PrimaryScreenHeight, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(this._View.Owner);

            ImageBrush brush = new ImageBrush(bmp) { Stretch = Stretch.None };
            // Freezing makes the brush read-only, so WPF can use it without tracking changes.
            brush.Freeze();
            // FindName returns null when the markup has no element of that name, which makes the
            // next line throw.
            var shareMask = this._View.FindName("_ShareMask") as Border;
            shareMask.Background = brush;
            // A radius of 75 spreads each pixel widely, so the owner's content shows only as a
            // soft backdrop at opacity 0.5.
            shareMask.Effect = new BlurEffect { KernelType = KernelType.Gaussian, Radius = 75 };
            shareMask.Opacity = 0.5;
        }   

        /// <summary>
        /// 注册视图事件
        /// </summary>
        private void RegisterEvent()
        {
            /// 传递给MainWindow
            UniqueEvent.AddUIEventHandler(PublicEvents.VIDEO, this.ProcessUIEvent);
        }


        /// <summary>
        /// 处理界面消息
        /// </summary>
        /// <param name="e">UI消息参数。</param>
        private void ProcessUIEvent(UIEventArgs e)
        {
            // Sharing stopped: the overlay closes.
            if (e.Type == UIEventType.StopScreenShare && this._View != null)
            {
                // Close is marshalled to the window's dispatcher thread, because a WPF window may
                // only be closed from the thread that owns it.
                this._View.Dispatcher.BeginInvoke(new System.Action(this._View.Close));
            }
        }
    }
}
