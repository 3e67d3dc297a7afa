/*
 * Shows a profile detail panel bound to a ProfileDetailViewModel and keeps its middle column width
 * in step with the model's UI state. The constructor subscribes to UIStateChanged and applies the
 * None state once, so the width is set before any event arrives. Copy and cut are blocked in its
 * text boxes. The user name box forwards its focus and key events to the model.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels.Menu;
using CalviVel.Controls;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// ProfileDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileDetailView : UserControl
    {
        ProfileDetailViewModel model;
        public ProfileDetailView(ProfileDetailViewModel model)
        {
            this.model = model;
            this.DataContext = model;
           
            // colMiddle exists only after InitializeComponent, so the initial width call must
            // follow it.
            InitializeComponent();

            this.model.UIStateChanged -= model_UIStateChanged;
            this.model.UIStateChanged += model_UIStateChanged;
           
            model_UIStateChanged(LoginUIState.None);
        }
        /// <summary>
        /// Each of the three listed states sets the same width, UIWidth.UserInfoMiddleWidth. A
        /// state not listed leaves the column as it is.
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
        /// Marking Copy and Cut handled in the preview stage stops them before the text box can run
        /// them.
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
