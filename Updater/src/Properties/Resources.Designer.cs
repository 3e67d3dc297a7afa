using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Updater.Properties
{
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Updater.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap update
        {
            get { return (Bitmap)ResourceManager.GetObject("update", Culture); }
        }
    }
}
