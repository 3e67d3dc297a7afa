using System.Resources;
using System.Windows;

namespace CalviVel.Utility
{
    public class LanguageHelper
    {
        private static bool first = true;

        /// <summary>
        /// There is no setter or initializer, so this keeps the default null.
        /// </summary>
        public static string CultureName { get; }

        public static void Apply(string cultureName)
        {
        }

        public static string Get(string key)
        {
            return default(string);
        }
    }
}
