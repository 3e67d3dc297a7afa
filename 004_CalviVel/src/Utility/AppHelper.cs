namespace CalviVel.Utility
{
    /// <summary>Facts about the installed program.</summary>
    public static class AppHelper
    {
        /// <summary>The program's version (the same as the About screen shows).</summary>
        public static void GetLocalVersion(ref string version)
        {
            version = ZenveDex.App.GetAppVersionInfo().AssemblyVersion;
        }
    }
}
