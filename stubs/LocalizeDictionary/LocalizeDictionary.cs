// Stands in for WPFLocalizeExtension's LocalizeDictionary: switches the program's culture.
namespace WPFLocalizeExtension.Engine
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Input;

    public class LocalizeDictionary
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        private LocalizeDictionary()
        {
            this.SetCultureCommand = new CultureCommand(this);
        }

        /// <summary>The culture of the program's localized texts.</summary>
        public CultureInfo Culture { get; private set; } = CultureInfo.CurrentUICulture;

        /// <summary>Whether a culture change also sets the current thread's cultures.</summary>
        public bool SetCurrentThreadCulture { get; set; }

        /// <summary>Takes a CultureInfo (or a culture name).</summary>
        public ICommand SetCultureCommand { get; private set; }

        /// <summary>Raised after the culture changed.</summary>
        public event EventHandler CultureChanged;

        /// <summary>
        /// Culture changes here only through SetCultureCommand, because its setter is private. The
        /// library's LocalizeDictionary.Culture has a public setter.
        /// </summary>
        private void SetCulture(CultureInfo culture)
        {
            this.Culture = culture;
            if (this.SetCurrentThreadCulture)
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            this.CultureChanged?.Invoke(this, EventArgs.Empty);
        }

        private class CultureCommand : ICommand
        {
            private readonly LocalizeDictionary owner;

            public CultureCommand(LocalizeDictionary owner)
            {
                this.owner = owner;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter)
            {
                return parameter is CultureInfo || parameter is string;
            }

            public void Execute(object parameter)
            {
                this.owner.SetCulture(parameter as CultureInfo ?? new CultureInfo((string)parameter));
            }
        }
    }
}
