using System.Windows;
using CalviVel.ViewModels;

namespace CalviVel.Views
{
    /// <summary>
    /// The update dialog: shown with ShowDialog; its view model sets DialogResult and closes it.
    /// </summary>
    public partial class UpdateView : Window
    {
        public UpdateView(UpdateViewModel model)
        {
            this.DataContext = model;
            model.View = this;
            InitializeComponent();
        }
    }
}
