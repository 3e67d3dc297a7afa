/*
 * Notice window whose confirm action hides it rather than closing it, so the same instance can be
 * shown again. Touching a button whose style is the "hide" resource paints it with the pressed
 * brush.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalviVel.Resource;
using CalviVel.Utility;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// Interaction logic for FreeMeetingNoOther.xaml
    /// </summary>
    public partial class FreeMeetingNoOther : Window
    {
        public FreeMeetingNoOther()
        {
            try
            {
                // A markup load failure is only logged, so the window object is still constructed.
                InitializeComponent();
            }
            catch(Exception ex)
            {
                Logger.Log("FreeMeetingNoOther.cs combin_error:" + ex.ToString(), EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// 确认按钮，隐藏提示框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        private void Button_TouchDown(object sender, TouchEventArgs e)
        {
            Button btn = sender as Button;

            if (btn != null)
            {
                // FindResource throws if no "hide" resource can be found in scope.
                if (btn.Style == this.FindResource("hide"))
                {
                    btn.Background = UIColor.BootConfirmBTPress;
                }
            }
        }
    }
}
