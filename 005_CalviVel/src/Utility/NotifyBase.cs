namespace CalviVel.Utility
{
    using System.ComponentModel;
    using System.Windows.Threading;

    /// <summary>
    /// Raises INotifyPropertyChanged for WPF bindings; Dispatcher is the one of the thread that
    /// created the object (the UI thread for view models).
    /// </summary>
    public abstract class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected NotifyBase()
        {
            this.Dispatcher = Dispatcher.CurrentDispatcher;
        }

        protected Dispatcher Dispatcher { get; private set; }

        protected void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }
    }
}
