using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels.Menu;
using CalviVel;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// MenuView.xaml 的交互逻辑
    /// </summary>
    public partial class MenuView : UserControl
    {
        /// <summary>
        /// Whether the main window is maximised (set by the menu's window commands).
        /// </summary>
        public static bool IsMaxState { get; set; }

        public MenuView(MenuViewModel model)
        {
            this.DataContext = model;

            InitializeComponent();

            // uc is given the same model directly, not through DataContext inheritance.
            this.uc.DataContext = model;
            model.View = this;
            this.btnSetting.Focus();
        }
    }
}
