/*
 * Exposes the VIP meeting ids kept in the program data as a plain list, and looks up localized
 * strings from the program's resources.
 */
namespace VBoard.Properties
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using CalviVel.Data;

    public class AppSettings
    {
        public static AppSettings Instance { get; } = new AppSettings();

        /// <summary>The VIP meeting ids joined, newest first; setting them saves the program data.</summary>
        public List<string> VipMeetingId
        {
            // ToList returns a new list each time, so changing it stores nothing; the property
            // must be assigned to save.
            get { return AppData.Current.Constants.MeetingIds.ToList(); }
            set
            {
                // Every assignment replaces the collection and writes the program data. A null
                // value throws.
                AppData.Current.Constants.MeetingIds = new ObservableCollection<string>(value);
                AppData.Current.Save();
            }
        }
    }

    public static class ResourceUtil2
    {
        public static string loadString(string key)
        {
            // A missing key gives null.
            return CalviVel.Properties.Resources.ResourceManager.GetString(key, CalviVel.Properties.Resources.Culture);
        }
    }
}
