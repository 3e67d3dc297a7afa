/*
 * Holds the two texts shown by the free-meeting tip windows. Each setter stores the value and
 * raises a change notice under the property's name, so bound controls refresh.
 */
using System.Windows;
using CalviVel.Utility;

namespace CalviVel.Views.Meeting
{
    public class FreeMeetingTipsViewModel:NotifyBase
    {
        private string leftTimerTips;
        private string contentTips;

        public string LeftTimerTips
        {
            get
            {
                return leftTimerTips;
            }

            set
            {
                leftTimerTips = value;
                // The name passed must match the property name exactly, or bindings to it do not
                // update.
                OnPropertyChanged("LeftTimerTips");
            }
        }

        public string ContentTips
        {
            get
            {
                return contentTips;
            }

            set
            {
                contentTips = value;
                OnPropertyChanged("ContentTips");
            }
        }
    }
}
