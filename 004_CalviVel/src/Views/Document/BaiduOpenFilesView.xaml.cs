/*
 * Shows the Netdisk sign-in page in a WinForms web browser once the control loads, and checks
 * every navigation for an access_token in the URL fragment. When a token appears, the sign-in
 * panel is swapped for the file list and the token goes to the view model's InitLogin. The view
 * model is also the XAML data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VBoard.Events;
using VBoard.Services;
using System.Runtime.CompilerServices;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// Interaction logic for BaiduOpenFilesView.xaml
    /// </summary>
    public partial class BaiduOpenFilesView : UserControl
    {
        private ViewModels.Document.BaiduOpenFilesViewModel viewModel;
        private string redirect_uri = string.Empty;
        public BaiduOpenFilesView(ViewModels.Document.BaiduOpenFilesViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.InitializeComponent();
            this.DataContext = viewModel;
            // The Netdisk's sign-in page; it comes back with the token (WebView_Navigated).
            this.Loaded += (s, e) => webView.Navigate(string.Format(ViewModels.Document.BaiduFilesService.Url, VBoard.Config.ClientSetting.BaiduAppKey));
        }

        /// <summary>
        /// Runs after every page load, not only the first: it turns off script error dialogs, then
        /// calls the page's script function named ECrun.
        /// </summary>
        private void WebView_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            webView.SuppressScriptErrors(true);
            webView.Document.InvokeScript("ECrun");
        }


        /// <summary>
        /// Reads the fragment after '#', not the query string. Pairs split on '&amp;', and each
        /// splits only at its first '=', so a value may hold '='. For
        /// '#access_token=a%2Bb&amp;expires_in=60' and key access_token this returns 'a+b'. A
        /// missing key gives null, and a URL that Uri cannot parse is logged at Info level and also
        /// gives null.
        /// </summary>
        private string GetUrlParameter(string url, string key)
        {
            try
            {
                var fragment = new Uri(url).Fragment.TrimStart('#');
                foreach (var pair in fragment.Split('&'))
                {
                    var parts = pair.Split(new[] { '=' }, 2);
                    if (parts.Length == 2 && parts[0] == key)
                        return Uri.UnescapeDataString(parts[1]);
                }
                return null;
            }
            catch(Exception e)
            {
                LoggerService.Instance.WriteLine(e.Message,LogType.Info);
                return null;
            }
        }

        /// <summary>
        /// Any page carrying a non-empty token repeats the panel swap and calls InitLogin again.
        /// </summary>
        private void WebView_Navigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
            if (e.Url.AbsolutePath != "")
            {
                string access_token = GetUrlParameter(e.Url.AbsoluteUri, "access_token");
                if(!string.IsNullOrEmpty(access_token))
                {
                    qrLogin.Visibility = Visibility.Collapsed;
                    files.Visibility = Visibility.Visible;
                    viewModel.InitLogin(access_token);
                }
            }
        }
    }
}
