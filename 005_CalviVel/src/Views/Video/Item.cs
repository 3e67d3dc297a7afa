/*
 * A plain data holder for one member entry in a bound list; its auto-properties raise no change
 * notices, so later assignments don't reach bindings on their own.
 */
namespace CalviVel.Views.Video
{
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    using InkPad.Protocol;

    public class Item
    {
        public ICommand Command { get; set; }

        public string SessionId { get; set; }

        public string DisplayName { get; set; }

        public MeetingRole Role { get; set; }

        public DeviceType DeviceType { get; set; }

        public bool IsChecked { get; set; }

        public BitmapSource CheckedImage { get; private set; }

        public Item()
        {
        }
    }
}
