/*
 * Drives the About page: it shows the running assembly version, and it runs a version check and an
 * optional update through the ServerInterface singleton. The constructor wires the update command
 * and the singleton's progress event, and it stores the app's version on the singleton. The View
 * setter hooks Loaded so the version is read back once the page exists. The command resets the
 * page, runs CheckVersion on a BackgroundWorker, and maps the monitor's result code to a status
 * text, a confirm dialog or an error text, sending every page change through a dispatcher. View
 * must be assigned before the command runs or progress arrives.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Views.Menu;
using CalviVel.Utility;
using CalviVel.Views.Compoents;
using System.Windows.Input;
using System.Windows;
using System.ComponentModel;
using Updater;
using ZenveDex;

namespace CalviVel.ViewModels.Menu
{
    public class AboutViewModel : NotificationObject
    {
        #region Model
        private string _Version;
        public string Version {
            get { return this._Version; }
            set { this._Version = value; }
        }
        private AboutView _View;
        public AboutView View {
            get { return this._View; }
            // Subscribing here ties the version display to the page's load. Each assignment adds a
            // handler to the view being assigned.
            set { this._View = value; value.Loaded += this.OnViewLoaded; }
        }
        private ICommand _UpdateCommand;
        public ICommand UpdateCommand {
            get { return this._UpdateCommand; }
            set { this._UpdateCommand = value; }
        }
        #endregion

        #region Life cycle
        public AboutViewModel()
        {
            this.UpdateCommand = new DelegateCommand(this.OnActionRequest);

            ServerInterface serverInterface = ServerInterface.getInstance();
            // Progress reported by the singleton is written straight into the page's progress bar,
            // with e.Progress assigned as-is to its Value.
            serverInterface.UpdateProgress += (sender, e) => { View.Progress.Value = e.Progress; };
            // The version is kept on the singleton so that OnViewLoaded can read it back from
            // there.
            serverInterface.CurrentVersion = App.GetAppVersionInfo().AssemblyVersion;

            // A null or empty version is reported with a tooltip that has only a Cancel button.
            if (string.IsNullOrEmpty(serverInterface.CurrentVersion))
            {
                PageToolTip tooltip = new PageToolTip(string.Empty, "錯誤", UI.Tools.WhiteToolTipStyle());
                tooltip.AddCancel("Cancel", null);
                tooltip.Show();
                return;
            }
        }

        /// <summary>
        /// 界面加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            this.Version = ServerInterface.getInstance().CurrentVersion;
            // The Version setter raises no change notification, so the change is raised here by
            // name for the binding to pick up the new value.
            this.RaisePropertyChanged("Version");
        }
        #endregion

        #region CheckUpdate
        private void OnActionRequest()
        {
            // Each run starts from the same state: the progress bar and update link are hidden,
            // and only the status text shows a checking message, worded by whether the LOCALE
            // environment variable equals zh-cn.
            this.View.Progress.Visibility = System.Windows.Visibility.Hidden;
            this.View.UpdateLink.Visibility = System.Windows.Visibility.Hidden;
            this.View.UpdateTip.Visibility = System.Windows.Visibility.Visible;
            this.View.UpdateTip.Text = System.Environment.GetEnvironmentVariable("LOCALE") == "zh-cn" ? "更新检查中" : "更新檢查中";

            // One monitor is shared by the check and any later Update, and its Code picks the
            // branch below.
            var monitor = new Updater.Monitor();
            var worker = new BackgroundWorker();
            worker.DoWork += (_ws, _we) =>
            {
                // This blocks the worker until it returns, and only then is monitor.Code read.
                ServerInterface.getInstance().CheckVersion(monitor);

                if (monitor.Code == ServerInterface.cUpToDate)
                {
                    string text = System.Environment.GetEnvironmentVariable("LOCALE") == "zh-cn" ? "最新" : "最新";
                    // Controls belong to the UI thread, so the text change is sent through the
                    // control's dispatcher instead of being set from DoWork.
                    this.View.UpdateTip.Dispatcher.Invoke(new Action(()=>this.View.UpdateTip.Text = text));
                }
                else if (monitor.Code == ServerInterface.cUpdateFound)
                {
                    // The tooltip is a WPF window, so it is built and shown on the view's
                    // dispatcher thread, not in DoWork.
                    this.View.Dispatcher.Invoke(new Action(() =>
                    {
                    // 选择是否更新对话框
                    PageToolTip tooltip = new PageToolTip(string.Empty, StaticResource.FindString("ChooseUpdateInfo"), UI.Tools.WhiteToolTipStyle());

                    // On OK, the tip is collapsed and the progress bar is shown before Update
                    // starts, so the constructor's UpdateProgress handler fills a visible bar.
                    // This handler runs on the UI thread, so the Invoke executes at once.
                    tooltip.AddOK(StaticResource.FindString("OK"), (_o, _e) =>
                    {
                        this.View.UpdateTip.Dispatcher.Invoke(new Action(() => 
                        { this.View.UpdateTip.Visibility = System.Windows.Visibility.Collapsed; 
                            this.View.Progress.Visibility = System.Windows.Visibility.Visible; 
                        }));
                        ServerInterface.getInstance().Update(monitor);
                    });
                    // Cancel swaps the status text for the update link.
                    tooltip.AddCancel(StaticResource.FindString("Cancel"), (_o, _e) => 
                    {
                        this.View.UpdateLink.Dispatcher.Invoke(new Action(() => { this.View.UpdateTip.Visibility = System.Windows.Visibility.Collapsed; this.View.UpdateLink.Visibility = System.Windows.Visibility.Visible; }));
                    });

                    tooltip.Show();
                    }));
                }
                else if (monitor.Code == ServerInterface.cUpdateFailed)
                {
                    // A failed check only replaces the status text, and the progress bar and link
                    // stay hidden. Any other code matches no branch and leaves the checking text
                    // in place.
                    this.View.UpdateTip.Dispatcher.Invoke(new Action(() => this.View.UpdateTip.Text = StaticResource.FindString("CheckUpdateFailedInfo")));
                }
            };
            // This returns at once, and every result reaches the page later through the dispatcher
            // calls above.
            worker.RunWorkerAsync();
        }
        #endregion
    }
}
