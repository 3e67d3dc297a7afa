/*
 * Binds the menu view model and sets the initial checked state of the settings toggle. The toggle
 * starts checked only when MenuService has no current meeting process.
 */
using System.Windows;
using System.Windows.Controls;
using VBoard.DataBase.Sqlite;
using VBoard.Model;
using CalviVel.ViewModels.Menu;
using System.Windows.Controls.Primitives;
using VBoard.Utils.ViewTools;
namespace CalviVel.Views.Menu {
    /// <summary>
    /// MenuView.xaml 的交互逻辑
    /// </summary>
    public partial class MenuView : UserControl {


        public MenuView(MenuViewModel model) {
            InitializeComponent();

            this.DataContext = model;

            //离开/结束会议
            if(MenuService.CurMeetingProcess == null) {
                this.btnSetting.IsChecked = true;
            } else {
                this.btnSetting.IsChecked = false;
            }
        }


    }
}
