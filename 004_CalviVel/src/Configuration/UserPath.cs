// The user's folders that the toolbar's screen capture names (gaps/004-menu.md 3.3).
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
