/*
 * Shows the "more" panel bound to an injected view model, and turns an Escape key press into an
 * application-wide ESC message.
 */
using System.Windows.Controls;
using System.Windows.Input;
using CalviVel.Messages;
using CalviVel.ViewModels.Toolbar;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// MoreView.xaml 的交互逻辑
    /// </summary>
    public partial class MoreView : UserControl
    {
        public MoreView(MoreViewModel model)
        {
            InitializeComponent();
            DataContext = model;
            // KeyDown fires only while this view or a child has keyboard focus, and any key other
            // than Escape is ignored.
            this.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Escape)
                    EventAggregator.Default.Publish<ESCEvent>();
            };
        }
    }
}
