using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace CalviVel.Views.Ink
{
    /// <summary>
    /// NagativeInkView.xaml 的交互逻辑
    /// </summary>
    public partial class NagativeInkView : System.Windows.Controls.UserControl
    {

        public NagativeInkView(ViewModels.Ink.NagativeInkViewModel viewModel)
        {
            // The DataContext is set before InitializeComponent, so the bindings resolve on first
            // load.
            this.DataContext = viewModel;
            
            InitializeComponent();
            // The view model shows its pad on the canvas and the mask on the mask canvas.
            viewModel.Canvas = nagativeCanvas;
            viewModel.MaskCanvas = MaskCanvas;
            viewModel.View = this;
        }

        /// <summary>
        /// MaskCanvas has a Transparent background, which is hit-testable, and sits above
        /// nagativeCanvas. Mouse presses over the area therefore land here.
        /// </summary>
        private void MaskCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press hides the mask: without a background the canvas lets presses through to the
            // pad.
            MaskCanvas.Background = null;
            e.Handled = true;
        }
    }
}
