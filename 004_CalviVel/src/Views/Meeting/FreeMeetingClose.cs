/*
 * Confirmation window for closing a free meeting. Confirm calls
 * VPChannelViewModel.CloseFreeMeeting, and touching a button styled like the confirm button paints
 * it with the pressed brush.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using CalviVel.Resource;
using CalviVel.Utility;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// Interaction logic for FreeMeetingClose.xaml
    /// </summary>
    public partial class FreeMeetingClose : Window
    {
        public FreeMeetingClose()
        {
            try
            {
                // A markup load failure is only logged, so the window object is still constructed.
                InitializeComponent();
            }catch(Exception ex)
            {
                Logger.Log("FreeMeetingClose.cs combin_error:" + ex.ToString() , EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            VPChannelViewModel.CloseFreeMeeting();
        }

        private void Button_TouchDown(object sender, TouchEventArgs e)
        {
            Button btn = sender as Button;

            if (btn != null)
            {
                // Because the comparison is by style, any button sharing btConfirm's style turns
                // to the pressed colour, not only btConfirm itself.
                if (btn.Style == this.btConfirm.Style)
                {
                    btn.Background = UIColor.BootConfirmBTPress;
                }
             
            }
        }
    }
}
