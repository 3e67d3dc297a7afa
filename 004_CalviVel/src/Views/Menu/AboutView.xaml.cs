using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels;
using CalviVel.ViewModels.Menu;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// AboutView.xaml 的交互逻辑
    /// </summary>
    public partial class AboutView : UserControl
    {
        public AboutView(AboutViewModel model)
        {
            // The DataContext is set before InitializeComponent, so bindings find the model as
            // elements are created.
            this.DataContext = model;
            InitializeComponent();
        }

        /// <summary>
        /// The update link (shown after the update was put off): the update dialog, which starts
        /// the update.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var model = new UpdateViewModel(new Updater.Monitor());
            var dialog = new UpdateView(model) { Owner = Window.GetWindow(this) };
            dialog.ShowDialog();
        }
    }
}
