namespace VBoard.Local
{
    using System;
    using System.IO;
    using CalviVel.Data;

    public partial class LocalDataProvider
    {
        private static readonly LocalDataProvider instance = new LocalDataProvider();

        /// <summary>The one provider; the caller's name is only for the log.</summary>
        public static LocalDataProvider CreateInstance(string caller)
        {
            CalviVel.Utility.LogFactory.Log.Debug("LocalDataProvider: " + caller);
            return instance;
        }

        public static LocalDataProvider CreateInstance()
        {
            return instance;
        }

        /// <summary>
        /// The page of a document kind. The cloud meeting's page is a local HTML file (its stand-in),
        /// written to the temp folder and opened with the data as its fragment (#VIP, #Free).
        /// </summary>
        public string UrlByDocumentType(DocumentType type, string[] data, bool isMapRead)
        {
            string file = Path.Combine(Path.GetTempPath(), "CalviVel." + type + ".html");
            File.WriteAllText(file, "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + type + "</title></head>"
                + "<body><script>document.write(location.hash.substring(1));</script></body></html>");
            return new Uri(file).AbsoluteUri + "#" + string.Join(",", data) + (isMapRead ? ",MapRead" : "");
        }

        /// <summary>The meeting this client is in (ID null when it is in none).</summary>
        public LocalMeetingInfo GetMeetingInfo()
        {
            return new LocalMeetingInfo { ID = CalviVel.Toolbar.FunctionControler.Current?.MeetingID };
        }
    }

    public class LocalMeetingInfo
    {
        public string ID { get; set; }
    }

    /// <summary>A plug-in of the document host: its view (whose DataContext is its model).</summary>
    public class AddOnBrowser
    {
        public AddOnBrowser(System.Windows.FrameworkElement view)
        {
            this.View = view;
        }

        public System.Windows.FrameworkElement View { get; private set; }
    }

    /// <summary>The plug-ins' names.</summary>
    public static class Constants
    {
        public const string CNT_NAME_QRCODE = "QRCode";
    }
}
