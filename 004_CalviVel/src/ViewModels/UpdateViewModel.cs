/*
 * Drives the update dialog from an updater Monitor: the constructor subscribes to its events, the
 * update-now command starts the monitor and accepts the dialog, and cancel rejects it. Progress
 * events re-raise the Log property so the view shows the latest step text, and the Finish event
 * closes the View, so View must be assigned before the monitor finishes.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;
using CalviVel.Views;
using Updater;

namespace CalviVel.ViewModels
{
    public class UpdateViewModel : NotificationObject
    {
        ICommand m_UpdateNowCommand;
        ICommand m_CancelCommand;
        UpdateView m_View;
        Monitor m_Monitor;

        /// <summary>
        /// Both handlers capture this view model, so it stays reachable for as long as the monitor
        /// holds them.
        /// </summary>
        public UpdateViewModel(Monitor monitor)
        {
            this.Monitor = monitor;
            // The lambda reads View when the event fires rather than now, so a View assigned after
            // construction is still the one that gets closed.
            this.Monitor.Finish   += (s, e) => this.View.Close();
            this.Monitor.Progress += (s, e) => this.OnPropertyChanged("Log");

            CheckUpdater();
        }

        private void OnUpdateNowCommandExecute()
        {
            this.Monitor.Start();
            this.View.DialogResult = true;
        }

        public ICommand UpdateNowCommand
        {
            get
            {
                if (m_UpdateNowCommand == null)
                    m_UpdateNowCommand = new DelegateCommand(this.OnUpdateNowCommandExecute);
                return m_UpdateNowCommand;
            }
            set
            {
                m_UpdateNowCommand = value;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (m_CancelCommand == null)
                    m_CancelCommand = new DelegateCommand(this.OnCancelCommandExecute);
                return m_CancelCommand;
            }
            set
            {
                m_CancelCommand = value;
            }
        }

        public string NewVersion
        {
            get
            {
                return "发现新版本: V" + this.Monitor.FinalVersion;
            }
        }

        public string Log
        {
            get
            {
                // CurrentStep counts from one: when it is 1 this returns Steps[0], the first
                // step's text.
                return this.Monitor.Steps[this.Monitor.CurrentStep - 1];
            }
        }

        public UpdateView View
        {
            get { return m_View; }
            set { m_View = value; }
        }

        public Monitor Monitor
        {
            get { return m_Monitor; }
            private set { m_Monitor = value; }
        }

        private bool CheckUpdater()
        {
            return true;
        }

        private void OnCancelCommandExecute()
        {
            this.View.DialogResult = false;
        }
    }
}
