namespace VBoard.View.Meeting
{
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Practices.Prism.Modularity;

    /// <summary>A meeting tip shown in the meeting board's extend region.</summary>
    public class MeetingTips : UserControl
    {
        public void Close()
        {
            this.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>The join dialog of the meeting board.</summary>
    public class MeetingTalkView : Window
    {
    }

    /// <summary>The meeting board view navigated to in the meeting board region.</summary>
    public class MeetingBoardView : UserControl
    {
    }

    public static class MeetingTipUtil
    {
        /// <summary>Closes the floating meeting tip; this program shows none besides the region's MeetingTips.</summary>
        public static void CloseMeetingTip()
        {
        }
    }

    public static class ServiceLocator
    {
        /// <summary>The module manager the container holds (the name is not used).</summary>
        public static IModuleManager MUR(string name)
        {
            return CommonServiceLocator.ServiceLocator.Current.GetInstance<IModuleManager>();
        }
    }
}
