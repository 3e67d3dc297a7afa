/*
 * Binds a profile detail panel to a ProfileDetailViewModel and sizes its middle column from the
 * model's UI state. It subscribes to UIStateChanged after loading the XAML and applies the None
 * state at once. It stops copy and cut commands in its text boxes. It routes the user name box's
 * focus and key events to model handlers.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels.Menu;
using CalviVel.Controls;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// ProfileDetailView2.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileDetailView2 : UserControl
    {
        ProfileDetailViewModel model;
        public ProfileDetailView2(ProfileDetailViewModel model)
        {
            this.model = model;
            this.DataContext = model;
            // The colMiddle column is created by InitializeComponent, so the width update below
            // must come after this call.
            InitializeComponent();

            this.model.UIStateChanged -= model_UIStateChanged;
            this.model.UIStateChanged += model_UIStateChanged;

            model_UIStateChanged(LoginUIState.None);
        }

        /// <summary>
        /// InfoEdit, None and ChangePwd all give UIWidth.UserInfoMiddleWidth; any unlisted state
        /// keeps the current width.
        /// </summary>
        private void model_UIStateChanged(LoginUIState state)
        {
            switch (state)
            {
                case LoginUIState.InfoEdit:
                    this.colMiddle.Width = new GridLength(UIWidth.UserInfoMiddleWidth);
                    break;
                case LoginUIState.None:
                    this.colMiddle.Width = new GridLength(UIWidth.UserInfoMiddleWidth);
                    break;
                case LoginUIState.ChangePwd:
                    this.colMiddle.Width = new GridLength(UIWidth.UserInfoMiddleWidth);
                    break;
            }
        }


        /// <summary>
        /// Handling Copy and Cut in the preview stage keeps the selected text from reaching the
        /// clipboard through these commands.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            if (e.Command == System.Windows.Input.ApplicationCommands.Copy ||
                e.Command == System.Windows.Input.ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void txtUserName_Loaded(object sender, RoutedEventArgs e)
        {
            ImageTextBox temp = sender as ImageTextBox;
            if (temp != null)
            {
                temp.FoucsChange -= model.LoginImageInputControl_ImputBoxFoucsChanged;
                temp.KeyDownEvent -= model.LoginImageInputControl_KeyDownEvent;
                temp.FoucsChange += model.LoginImageInputControl_ImputBoxFoucsChanged;
                temp.KeyDownEvent += model.LoginImageInputControl_KeyDownEvent;
            }
        }
    }
}
