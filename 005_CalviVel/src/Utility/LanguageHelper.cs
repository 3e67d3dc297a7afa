using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows;

namespace CalviVel.Utility
{
    public class LanguageHelper
    {
        private static bool first = true;

        /// <summary>
        /// The culture Apply set last; null until then.
        /// </summary>
        public static string CultureName { get; private set; }

        /// <summary>
        /// Switches the UI culture of this thread and of the program's strings.
        /// </summary>
        public static void Apply(string cultureName)
        {
            var culture = new CultureInfo(cultureName);
            Thread.CurrentThread.CurrentUICulture = culture;
            CalviVel.Properties.Resources.Culture = culture;
            CultureName = cultureName;
        }

        /// <summary>
        /// The program's string for the key in the applied culture, or null for an unknown key.
        /// </summary>
        public static string Get(string key)
        {
            ResourceManager manager = CalviVel.Properties.Resources.ResourceManager;
            return manager.GetString(key, CultureName == null ? null : new CultureInfo(CultureName));
        }
    }
}
