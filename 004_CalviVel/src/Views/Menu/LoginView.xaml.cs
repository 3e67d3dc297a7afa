/*
 * Runs a login window whose three panels share one view model, with an embedded Windows Forms
 * browser for the web login page. The constructor wires the data contexts and records the window
 * in the static Current. Typing in the password box reaches the view model's Pwd through a
 * property-change hook attached on load. Focus and key events of image text boxes go straight to
 * view model handlers. Setting ifocx or calling Navigate drives the browser, and each finished
 * document is handed back to the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels.Menu;
using CalviVel.Controls;
using System.Windows.Forms.Integration;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Interop;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : Window
    {
        LoginViewModel viewmodel;

        /// <summary>
        /// The login window that is open, if any.
        /// </summary>
        public static LoginView Current { get; private set; }

        /// <summary>
        /// A login window with its title (e.g. the WeChat login).
        /// </summary>
        public LoginView(LoginViewModel model, string title)
            : this(model)
        {
            this.Title = title;
        }

        public LoginView(LoginViewModel model)
        {
            // InitializeComponent must run first, because the named panels and the browser host
            // used below exist only after it.
            InitializeComponent();

            this.viewmodel = model;

            // The window (its error text) and all three panels share one view model.
            // btnRegUser_Click later replaces the DataContext of spRegister.
            this.DataContext = viewmodel;
            this.usergrid.DataContext = viewmodel;
            this.weixingrid.DataContext = viewmodel;

            this.spRegister.DataContext = this.viewmodel;

            // Sets the Win32 owner of the application's main window to the handle of FormsHost.
            var helper = new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow);
            helper.Owner = this.FormsHost.Handle;

            // Current records whichever login window was constructed last and is cleared when a
            // window closes.
            Current = this;
            this.Closed += (s, e) => Current = null;
        }

        private string _ifocx;

        /// <summary>
        /// The page the browser shows (the WeChat QR code); setting it navigates there.
        /// </summary>
        public string ifocx
        {
            get { return _ifocx; }
            set { _ifocx = value; Navigate(value); }
        }

        /// <summary>
        /// Watches the Text property of the first ImageTextBox found in usergrid. Removing the
        /// handler before adding it keeps a second Loaded event from subscribing twice, so each
        /// change reaches Pwd once.
        /// </summary>
        private void LoginView_Loaded(object sender, RoutedEventArgs e)
        {
            ImageTextBox itx = usergrid.FindChild<ImageTextBox>();
            if (itx != null)
            {
                PropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(TextBox.TextProperty, typeof(TextBox));
                if (descriptor != null)
                {
                    descriptor.RemoveValueChanged(itx, OnPasswordValueChanged);
                    descriptor.AddValueChanged(itx, OnPasswordValueChanged);
                }
                itx.Focus();
            }

        }


        private void Webrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            viewmodel.App_DocumentCompleted(sender, e);
        }

        private void Webrowser_Navigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
        }
        /// <summary>
        /// The value-change callback supplies plain EventArgs, so the cast may give null.
        /// OnPasswordChanged reads only the sender, so that does not matter.
        /// </summary>
        private void OnPasswordValueChanged(object sender, EventArgs e)
        {
            OnPasswordChanged(sender, e as RoutedEventArgs);
        }
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ImageTextBox img = sender as ImageTextBox;
            if (img != null)
            {
                viewmodel.Pwd = img.Text;
            }
        }
        private static void SetPasswordBoxSelection(PasswordBox passwordBox, int start, int length)
        {
            passwordBox.GetType().InvokeMember("Select", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance, null, passwordBox, new object[] { start, length });
        }
        private void btnFindPwd_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Gives the register panel its own data context from RegNewUser, then switches the view
        /// model's state to the browser.
        /// </summary>
        private void btnRegUser_Click(object sender, RoutedEventArgs e)
        {
            this.spRegister.DataContext = viewmodel.RegNewUser();
            viewmodel.UCState = UC_State.Webrowser;
        }
        /// <summary>
        /// Unsubscribing before subscribing keeps repeated Loaded events from attaching the focus
        /// and key handlers more than once.
        /// </summary>
        private void ImageTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            ImageTextBox imgTxb = sender as ImageTextBox;
           
            imgTxb.FoucsChange -= viewmodel.LoginImageInputControl_ImputBoxFoucsChanged;
            imgTxb.FoucsChange += viewmodel.LoginImageInputControl_ImputBoxFoucsChanged;
           
            imgTxb.KeyDownEvent -= viewmodel.LoginImageInputControl_KeyDownEvent;
            imgTxb.KeyDownEvent += viewmodel.LoginImageInputControl_KeyDownEvent;
        }
        public void Navigate(string url)
        {
            this.webrowser.Navigate(url);
        }

        /// <summary>
        /// Only input that is exactly a hyphen is marked handled, which keeps that character out of
        /// the text box.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Equals("-") == true)
            {
                e.Handled = true;
            }
        }

    }
}
