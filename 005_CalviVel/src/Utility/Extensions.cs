/*
 * Extension helpers for a WPF client: they read strings from the application's resources, walk the
 * visual tree, host a UserControl in a PopupWindow (modal or modeless), dim the main window with a
 * mask, check URLs over HTTP and download files in the background. The popup helpers show the mask
 * before they open the window. ShowMask and HideMask reach it either through IApplicationCommands,
 * resolved from Global.UnityContainer, or through the first MainWindow found below a Window. The
 * two ShowDialog overloads without a showMask flag hide the mask after the dialog returns.
 * ShowWindow and the ShowDialog overload with a showMask flag leave hiding it to another call.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalviVel.Controls.Loading;
using CalviVel.Controls.PopupWindow;
using System.Collections.Generic;
using VBoard.Events;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using Microsoft.Practices.Unity;

namespace CalviVel.Utility
{
    static class Extensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToGlobal(this string key)
        {
            // The resource dictionary gives null for a missing key, so the ToString call then
            // throws. Callers must pass keys that exist.
            return Application.Current.Resources[key].ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToGlobal(this string key, params object[] args)
        {
            // The resource text is the format string. For example, a resource "Saved {0} files"
            // with args 3 gives "Saved 3 files".
            return string.Format(Application.Current.Resources[key].ToString(), args);
        }

        /// <summary>
        /// Returns the nearest ancestor of type T, or null once the root is passed. With
        /// includeSelf false, the search starts at the parent.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject element, bool includeSelf = false)
          where T : class
        {
            var t = element as T;
            if (includeSelf && t != null)
            {
                return t;
            }

            var parent = VisualTreeHelper.GetParent(element);
            if (parent == null)
            {
                return null;
            }
            else
            {
                // Passing true makes each ancestor test itself, so the walk stops at the first
                // match going upward.
                return parent.FindVisualParent<T>(true);
            }
        }

        /// <summary>
        /// Depth-first and pre-order: each matching child comes before the matching items beneath
        /// it. The starting object is never included, and an object with no children gives an empty
        /// list.
        /// </summary>
        public static List<T> FindVisualChild<T>(this DependencyObject obj) where T : DependencyObject
        {
            var res = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var item = VisualTreeHelper.GetChild(obj, i);
                if (item is T) res.Add(item as T);
                // The search goes on into a child even when that child matched, so nested matches
                // are collected too.
                res.AddRange(VisualTreeHelper.GetChild(obj, i).FindVisualChild<T>());
            }
            return res;
        }

        public static void Dispose(this ContentControl ctrl)
        {

        }

        /// <summary>
        /// The Window passed as owner gets the mask, otherwise the main window does. The mask is
        /// not hidden here after the dialog closes. Commands are assigned only when there is at
        /// least one, so an empty sequence keeps PopupWindow's own BottomCommands.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? ShowDialog(this UserControl userControl, string title, bool showMask, Window owner = null, IEnumerable<CommandDataModel> commands = null, bool hideCloseButton = false,
            bool hideBackButton = true, object obj = null)
        {
            var popupWindow = new PopupWindow(hideCloseButton, hideBackButton);
            popupWindow.ContentControl.Content = userControl;

            if (showMask)
            {
                if (owner != null)
                    owner.ShowMask();
                else
                    Application.Current.MainWindow.ShowMask();
            }

            if (commands != null && commands.Any())
            {
                popupWindow.BottomCommands = commands;
            }

            // Sets Title, whereas the other popup helpers set TitleName.
            popupWindow.Title = title;
            // With no owner given, the popup is owned by the application's main window.
            popupWindow.Owner = owner == null ? Application.Current.MainWindow : owner;
            // Blocks until the popup closes and returns its DialogResult.
            return popupWindow.ShowDialog();
        }

        /// <summary>
        /// The same setup as the ShowDialog overload with a showMask flag, but Show returns at
        /// once. Any mask shown here stays until a HideMask or CloseDialog call removes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowWindow(this UserControl userControl, string title, bool showMask, Window owner = null, IEnumerable<CommandDataModel> commands = null, bool hideCloseButton = false,
            bool hideBackButton = true, object obj = null)
        {
            var popupWindow = new PopupWindow(hideCloseButton, hideBackButton);
            popupWindow.ContentControl.Content = userControl;

            if (showMask)
            {
                if (owner != null)
                    owner.ShowMask();
                else
                    Application.Current.MainWindow.ShowMask();
            }

            if (commands != null && commands.Any())
            {
                popupWindow.BottomCommands = commands;
            }

            popupWindow.TitleName = title;
            popupWindow.Owner = owner == null ? Application.Current.MainWindow : owner;
            popupWindow.Show();
        }

        /// <summary>
        /// A non-Window element is only a route: the mask goes through the IApplicationCommands
        /// from the container. For a Window, the first MainWindow in its visual tree gets the mask,
        /// and First throws when the tree holds none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowMask(this UIElement element, bool clickDismiss = false, Action dismissCallBack = null)
        {
            var window = element as Window;
            if (window == null)
                Global.UnityContainer.Resolve<IApplicationCommands>().ShowWindowMask(clickDismiss, dismissCallBack);
            else
                element.FindVisualChild<MainWindow>().First().ShowWindowMask(clickDismiss, dismissCallBack);
        }

        /// <summary>
        /// Takes the same route as ShowMask, so it should be called on the same kind of element
        /// that ShowMask was called on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HideMask(this UIElement element)
        {
            var window = element as Window;
            if (window == null)
                Global.UnityContainer.Resolve<IApplicationCommands>().HideWindowMask();
            else
                element.FindVisualChild<MainWindow>().First().HideWindowMask();
       }

        /// <summary>
        /// The mask goes on before the popup opens and comes off after ShowDialog returns, so it
        /// covers exactly the modal's lifetime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? ShowDialog(this UserControl userControl, Window owner = null, string title = "")
        {
            var mainView = Global.UnityContainer.Resolve<IApplicationCommands>();
            mainView.ShowWindowMask();

            var popupWindow = new PopupWindow();
            popupWindow.ContentControl.Content = userControl;
            // A blank or whitespace title keeps PopupWindow's default TitleName.
            if (!string.IsNullOrWhiteSpace(title))
            {
                popupWindow.TitleName = title;
            }
            if (owner == null)
            {
                // The owner is the application's main window when it is a MainWindow, otherwise
                // the one held in Caches.
                var v = Application.Current.MainWindow as MainWindow;
                if (v == null)
                    popupWindow.Owner = Caches.MainWindow;
                else
                    popupWindow.Owner = v;
            }
            else
            {
                popupWindow.Owner = owner;
            }

            var b = popupWindow.ShowDialog();
            mainView.HideWindowMask();
            return b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? ShowDialog(this UserControl userControl)
        {
            var mainView = Global.UnityContainer.Resolve<IApplicationCommands>();
            mainView.ShowWindowMask();

            var popupWindow = new PopupWindow();
            popupWindow.ContentControl.Content = userControl;

            // The owner is set only while the new popup has none, with the same main-window
            // fallback as the overload above.
            if (popupWindow.Owner == null)
            {
                var v = Application.Current.MainWindow as MainWindow;
                if (v == null)
                    popupWindow.Owner = Caches.MainWindow;
                else
                    popupWindow.Owner = v;
            }

            var b = popupWindow.ShowDialog();
            mainView.HideWindowMask();
            return b;
        }

        /// <summary>
        /// The userControl argument is not used. The mask is hidden and the dialog closed on the
        /// main window, found with the same fallback as ShowDialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseDialog(this UserControl userControl)
        {
            var window = Application.Current.MainWindow as MainWindow;
            if (window == null)
                window = Caches.MainWindow;

            window.HideWindowMask();
            window.CloseDialog();
        }

        class ShowLoadingContext
        {
            public FrameworkElement Target { get; set; }
            public double LoadingSize { get; set; }
            public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Center;
            public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;
            public Thickness? Margin { get; set; }
            public Size? Size { get; set; }
        }

        /// <summary>
        /// fileName is added to the query string as given, so it must already be URL-safe. Any
        /// status other than 200 makes GetResponse throw a WebException, which is reported and
        /// gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Using(this string fileName)
        {
            try
            {
                var request = HttpWebRequest.Create(@"http://" + CBoardServer.ServerIP + "/api/Apps/Download?filePath=" + fileName);
                using (var webResponse = (HttpWebResponse)request.GetResponse())
                {
                    var status = webResponse.StatusCode;
                    return status == HttpStatusCode.OK;
                }
            }
            catch (Exception e)
            {
                Global.ReportException(e);
                return false;
            }
        }
        
        /// <summary>
        /// A HEAD request, so no body is downloaded. Every exception, including non-200 answers,
        /// becomes false without being reported.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HEAD(this string url)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Method = "HEAD";
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                {
                    return resp.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only errors raised while starting the download reach the catch. Errors and cancellation
        /// during the transfer come to callback in e.Error and e.Cancelled, with state as
        /// e.UserState.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DownloadAsync(this string url, string localFile, Action<AsyncCompletedEventArgs> callback, object state)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The handler is declared as null first so the lambda can refer to itself and
                    // unsubscribe before it runs callback.
                    AsyncCompletedEventHandler handler = null;
                    handler = (sender, e) =>
                    {
                        var webClient = sender as WebClient;
                        if (webClient != null) webClient.DownloadFileCompleted -= handler;
                        if (callback != null) callback(e);
                    };
                    client.DownloadFileCompleted += handler;
                    client.DownloadFileAsync(new Uri(url), localFile, state);
                }
            }
            catch (Exception e)
            {
                Global.ReportException(e);
            }
        }
    }
}
