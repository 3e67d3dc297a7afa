namespace VBoard.Services
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using CalviVel.Toolbar;
    using CalviVel.Utility;
    using CommonServiceLocator;
    using Microsoft.Practices.Prism.Events;

    public static class ServiceInjector
    {
        public static T Resolve<T>()
        {
            return ServiceLocator.Current.GetInstance<T>();
        }

        /// <summary>The program's one event aggregator.</summary>
        public static IEventAggregator EventAggregator
        {
            get { return ServiceLocator.Current.GetInstance<IEventAggregator>(); }
        }
    }

    /// <summary>The user the free meeting acts for: the meeting service's user (login name and enterprise id).</summary>
    public static class SettingManager
    {
        public static SettingData Setting { get; } = new SettingData();

        public class SettingData
        {
            public UserStatusData UserStatus { get; } = new UserStatusData();
        }

        public class UserStatusData
        {
            public string LoginName
            {
                get { return FunctionControler.UserID; }
            }

            public string EID
            {
                get { return FunctionControler.UserID; }
            }
        }
    }

    public static class Utils
    {
        /// <summary>The text's MD5 (UTF-8) as 32 lower-case hex digits.</summary>
        public static string Md5Hash(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>The body of a GET; null when the request fails.</summary>
        public static string HttpGetResponse(string url)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    return client.DownloadString(url);
                }
            }
            catch (WebException ex)
            {
                LogFactory.Log.Error("HttpGetResponse " + url + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>The text between the first start marker and the end marker after it; "" when absent.</summary>
        public static string GetDesignatedValue(string text, string start, string end)
        {
            int from = text == null ? -1 : text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0)
            {
                return "";
            }
            from += start.Length;
            int to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from, to - from);
        }
    }
}
