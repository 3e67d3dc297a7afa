/*
 * Reads four named settings from appSettings; a missing key yields an empty string instead of
 * null.
 */
namespace VBoard.Config
{
    using System.Configuration;

    public static class ClientSetting
    {
        public static string BaiduAppKey => Get("BaiduAppKey");

        public static string BaiduAppSecret => Get("BaiduAppSecret");

        public static string BaiduTokenApi => Get("BaiduTokenApi");

        public static string BaiduRedirectUri => Get("BaiduRedirectUri");

        private static string Get(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }
    }
}
