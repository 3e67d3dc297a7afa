namespace CalviVel.Configuration
{
    using System.IO;

    public static class UserPath
    {
        /// <summary>The program's temporary folder (screen captures are saved there).</summary>
        public static string TempPath
        {
            get { return Path.Combine(Path.GetTempPath(), "CalviVel"); }
        }
    }
}
