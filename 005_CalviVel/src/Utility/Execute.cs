namespace CalviVel.Utility
{
    using System;
    using System.Windows;

    public static class Execute
    {
        /// <summary>Runs the action on the UI thread later; the caller does not wait.</summary>
        public static void OnUIThreadAsync(Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }

    /// <summary>The names (UIEventArgs.Identity) of the video layouts' UI events.</summary>
    public static class Events
    {
        /// <summary>The page of members the layouts show changed; ValueGus is the page (from 1).</summary>
        public const string FirstPageSessionChanged = "FirstPageSessionChanged";
    }
}
