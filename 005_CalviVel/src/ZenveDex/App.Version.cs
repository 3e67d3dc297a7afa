/*
 * Reports the program's version for display, read from the assembly that declares App.
 */
namespace ZenveDex
{
    using System.Reflection;

    public partial class App
    {
        /// <summary>The program's version (the About screen).</summary>
        public static AppVersionInfo GetAppVersionInfo()
        {
            return new AppVersionInfo { AssemblyVersion = typeof(App).Assembly.GetName().Version.ToString() };
        }

        public class AppVersionInfo
        {
            public string AssemblyVersion { get; set; }
        }
    }
}
