namespace VPCommonTool.Utility
{
    /// <summary>助手管理：one instance holding the program's helpers.</summary>
    public class HelperManager
    {
        private static readonly HelperManager instance = new HelperManager();

        public static HelperManager Instance()
        {
            return instance;
        }

        public LobbySDKHelper LobbySDKHelper { get; } = new LobbySDKHelper();
    }

    /// <summary>The hosts the lobby (web API and document conversion) is reached at.</summary>
    public class LobbySDKHelper
    {
        public string Api_host { get; set; } = "";

        public string DocTransformApiHost { get; set; }
    }

    /// <summary>Values of the program's configuration file (appSettings).</summary>
    public static class BpmConfig
    {
        public static string GetIPMConfigValue(string key)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }
    }
}
