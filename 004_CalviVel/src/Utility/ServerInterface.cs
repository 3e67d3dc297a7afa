namespace CalviVel.Utility
{
    using System;
    using Updater;

    /// <summary>The update's progress in percent.</summary>
    public class UpdateProgressEventArgs : EventArgs
    {
        public UpdateProgressEventArgs(double progress)
        {
            this.Progress = progress;
        }

        public double Progress { get; private set; }
    }

    /// <summary>
    /// The update site as the About screen uses it, over the updater's Monitor (001): the check
    /// compares the installed Update.manifest with the site's (the UpdateUrl setting), and the
    /// update starts updater.exe.
    /// </summary>
    public class ServerInterface
    {
        public const int cUpToDate = 1;
        public const int cUpdateFound = 2;
        public const int cUpdateFailed = 3;

        private static readonly ServerInterface instance = new ServerInterface();

        public static ServerInterface getInstance()
        {
            return instance;
        }

        /// <summary>Raised as the update goes on, on the thread that started it.</summary>
        public event EventHandler<UpdateProgressEventArgs> UpdateProgress;

        /// <summary>The version of this program.</summary>
        public string CurrentVersion { get; set; }

        /// <summary>Sets monitor.Code: up to date, update found, or failed (no site, no manifest).</summary>
        public void CheckVersion(Monitor monitor)
        {
            try
            {
                monitor.Code = monitor.HasNewVersion ? cUpdateFound : cUpToDate;
            }
            catch (Exception e)
            {
                LogFactory.Log.Error("ServerInterface.CheckVersion: " + e.Message);
                monitor.Code = cUpdateFailed;
            }
        }

        /// <summary>Starts the update; each step is reported as UpdateProgress.</summary>
        public void Update(Monitor monitor)
        {
            monitor.Progress += (s, e) => this.UpdateProgress?.Invoke(this, new UpdateProgressEventArgs(100.0 * monitor.CurrentStep / monitor.Steps.Length));
            monitor.Start();
        }
    }
}
