namespace ZenveDex
{
    using CalviVel.ViewModels.Document;

    public partial class App
    {
        private static OpenFilesViewModel openViewModel;

        /// <summary>The open panel's model; its window (Wnd) shows the Netdisk panels.</summary>
        public static OpenFilesViewModel OpenViewModel
        {
            get { return openViewModel ?? (openViewModel = new OpenFilesViewModel()); }
        }

        /// <summary>The application resource of that key, or null.</summary>
        public static object GetResourceObject(string key)
        {
            return Current == null ? null : Current.TryFindResource(key);
        }
    }
}
