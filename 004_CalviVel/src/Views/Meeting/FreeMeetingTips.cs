/*
 * Waiting notice for a free meeting whose host has not arrived. On load, it reads ClassMaxTime
 * from the config store and picks its wording by whether the meeting manager is in main-user
 * state. It then fills the view model and starts a countdown on a background task, updating the UI
 * thread once a second. When the count runs out, a main user leaves through the chairman leave
 * call and anyone else through the normal leave call. The button only hides the window, so the
 * countdown and the leave call still happen.
 */
using System;
using And.Common;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalviVel.Resource;
using CalviVel.Utility;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// Interaction logic for FreeMeetingTips.xaml
    /// 自由会议开始离会提示窗口
    /// </summary>
    public partial class FreeMeetingTips : Window
    {
        private FreeMeetingTipsViewModel freeMeetingViewModel;
        private System.Threading.CancellationTokenSource cts;
        public FreeMeetingTips()
        {
            try
            {
                InitializeComponent();
            }catch(Exception ex)
            {
                Logger.Log("FreeMeetingTips.cs combin_error:" + ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void FreeMeetingTips_Loaded(object sender, RoutedEventArgs e)
        {
            const string leftTimerTemplate = "[spec]剩余时间：[minitues]分[seconds]秒";

            freeMeetingViewModel = new FreeMeetingTipsViewModel();

            // ClassMaxTime is in minutes; for example, 10 gives 600 seconds. A non-numeric value
            // throws inside the Loaded handler.
            int leftTimer = Convert.ToInt32(ConfigStoreUtility.GetConfigStore().ClassMaxTime) * 60;
            string spec = "";
            // The label is chosen once here, but IsMainUserState is read again for the content
            // text and at the end of the countdown, so those reads may see a later state.
            if (MeetingManager.GetMeetingManager().IsMainUserState)
            {
                spec = "到教室";
            }
            else
            {
                spec = "会议";
            }

            freeMeetingViewModel.LeftTimerTips = leftTimerTemplate.Replace("[spec]", spec);
            freeMeetingViewModel.LeftTimerTips = freeMeetingViewModel.LeftTimerTips.Replace("[minitues]", FormatHelper.TimerFormat_Minitues(leftTimer));
            freeMeetingViewModel.LeftTimerTips = freeMeetingViewModel.LeftTimerTips.Replace("[seconds]", FormatHelper.TimerFormat_Second(leftTimer));


            freeMeetingViewModel.ContentTips = "主持人尚未到{0}，请稍等。如果没有主持人，<span class='highlight'>{1}分钟</span>之内主持人未进入{2}，{2}将自动关闭。";
            // {0} is the label chosen above and {1} is the raw ClassMaxTime text. {2} appears
            // twice and is chosen from a fresh read of IsMainUserState.
            freeMeetingViewModel.ContentTips = string.Format(freeMeetingViewModel.ContentTips,spec, ConfigStoreUtility.GetConfigStore().ClassMaxTime, MeetingManager.GetMeetingManager().IsMainUserState==true? "教室":"会议");

            this.DataContext = freeMeetingViewModel;

            cts = new System.Threading.CancellationTokenSource();

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                while (!cts.IsCancellationRequested)
                {
                    And.Common.Common.Execute(() =>
                    {
                        // Unlike the creation tip, the decrement happens inside the UI callback,
                        // so the value tested after the sleep only changes once that callback has
                        // run.
                        And.Common.Common.Invoke(this.Dispatcher, () =>
                        {
                            freeMeetingViewModel.LeftTimerTips = leftTimerTemplate.Replace("[spec]", spec);
                            freeMeetingViewModel.LeftTimerTips = freeMeetingViewModel.LeftTimerTips.Replace("[minitues]", FormatHelper.TimerFormat_Minitues(leftTimer));
                            freeMeetingViewModel.LeftTimerTips = freeMeetingViewModel.LeftTimerTips.Replace("[seconds]", FormatHelper.TimerFormat_Second(leftTimer));

                            leftTimer--;
                        });
                   
                    }, BackgroundExceptionAction.Continue, (ex) =>
                    {
                    });
           

                    // With a 600-second start, the leave call happens after roughly 600 passes of
                    // about one second each.
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));


                    // At zero the loop stops; the main user leaves through the chairman path, any
                    // other user as a normal member.
                    if (leftTimer <= 0)
                    {
                        if (MeetingManager.GetMeetingManager().IsMainUserState)
                        {
                         // Cancelling before the leave call means the loop exits after this pass
                         // even if the leave call throws, and the continuation still runs.
                         cts.Cancel();
                         //主用户则离开教室
                         VPChannelViewModel.Meeting_ChairManLeaveRoom();
                            
                        }
                        else
                        {
                            cts.Cancel();
                            //普通用户自己离开会议
                            VPChannelViewModel.MeetingNormalLeaveRoom();
                        }
                
                    }
                }

            }, cts.Token).ContinueWith((f) => {

                // The continuation runs however the task ends, then disposes the source and clears
                // the field.
                cts.Dispose();

                cts = null;
            });
        }
        /// <summary>
        /// 请稍等提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Hiding leaves the background countdown running, so the leave call still happens when
            // it reaches zero.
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
