/*
 * Tells the host that a free-meeting room was created and counts down until the window closes. The
 * constructor keeps the minute text and a label. On load, it fills the view model's content and
 * countdown text and starts a background task that rewrites the countdown on the UI thread once a
 * second. When the count reaches zero or the button is pressed, the shared CancellationTokenSource
 * is cancelled and the window closes. The task's continuation then disposes that source and sets
 * the field to null.
 */
using System;
using And.Common;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CalviVel.Resource;
using CalviVel.Utility;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// Interaction logic for FreeMeetingCreateTips.xaml
    /// 自由会议房间创建成功提示窗口
    /// </summary>
    public partial class FreeMeetingCreateTips : Window
    {
        /// <summary>
        /// Minutes as text, parsed with Convert.ToInt32 on load, so a non-numeric value throws
        /// inside the Loaded handler.
        /// </summary>
        private string minites;
        private string spec;
        /// <summary>
        /// Created on load and shared by the countdown loop, the button handler and the
        /// continuation, which disposes it and clears this field.
        /// </summary>
        private System.Threading.CancellationTokenSource cts;

        private FreeMeetingTipsViewModel freeMeetingViewModel;
        public FreeMeetingCreateTips(string minites,string spec)
        {
            this.minites = minites;
            this.spec = spec;

            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Logger.Log("FreeMeetingCreateTips.cs combin_error:" + ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void FreeMeetingCreateTips_Loaded(object sender, RoutedEventArgs e)
        {
            const string leftTimerTemplate = "[spec]剩余时间：[minitues]分[seconds]秒";

            freeMeetingViewModel = new FreeMeetingTipsViewModel();

            freeMeetingViewModel.ContentTips = "主持人已创建房间，<span class='highlight'>{0}分钟</span>内没有开始会议，房间将自动关闭，请及时邀请成员到房间会议。";
            // The minute text replaces {0}; the span markup stays in the string for whatever
            // displays ContentTips.
            freeMeetingViewModel.ContentTips = string.Format(freeMeetingViewModel.ContentTips, minites);

            // For example, "15" gives 900 seconds, which FormatHelper splits into a minutes part
            // and a seconds part.
            int leftTimer = Convert.ToInt32(minites) * 60;
            // The placeholders are replaced one after another, so the first countdown text is
            // shown before the task starts.
            freeMeetingViewModel.LeftTimerTips = leftTimerTemplate.Replace("[spec]", spec);
            freeMeetingViewModel.LeftTimerTips = freeMeetingViewModel.LeftTimerTips.Replace("[minitues]", FormatHelper.TimerFormat_Minitues(leftTimer));
            freeMeetingViewModel.LeftTimerTips = freeMeetingViewModel.LeftTimerTips.Replace("[seconds]", FormatHelper.TimerFormat_Second(leftTimer));

            this.DataContext = freeMeetingViewModel;

            cts = new System.Threading.CancellationTokenSource();

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Each pass shows the value, decrements it, sleeps a second and then tests it.
                // From 900, the last value shown is 1 and the window closes about 900 seconds
                // later. A minute count of 0 shows 0 and closes after one pass.
                while (!cts.IsCancellationRequested)
                {
                    And.Common.Common.InvokeOnDispatcher(this.Dispatcher, () => {
                        freeMeetingViewModel.LeftTimerTips = leftTimerTemplate.Replace("[spec]", spec);
                        freeMeetingViewModel.LeftTimerTips = freeMeetingViewModel.LeftTimerTips.Replace("[minitues]", FormatHelper.TimerFormat_Minitues(leftTimer));
                        freeMeetingViewModel.LeftTimerTips = freeMeetingViewModel.LeftTimerTips.Replace("[seconds]", FormatHelper.TimerFormat_Second(leftTimer));
                    });
                    leftTimer--;

                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));


                    if (leftTimer <= 0)
                    {
                        // Cancelling ends the loop after this pass, and Close is marshalled to the
                        // window's thread through Dispatcher.Invoke.
                        cts.Cancel();
                        //倒计时完之后关闭窗口

                        And.Common.Common.Execute(() =>
                        {
                           this.Dispatcher.Invoke(new Action(() => this.Close()));
                        }, BackgroundExceptionAction.Continue, (ex) =>
                        {
                        });
                    }
                }

            }, cts.Token).ContinueWith((f) => {
                //资源回收
                And.Common.Common.Execute(() =>
                {
                    // This runs in the continuation, after the loop has stopped either from the
                    // countdown or from the button's cancel.
                    cts.Dispose();
                    cts = null;
                }, BackgroundExceptionAction.Continue, (ex) =>
                {
                });
            });
        }
        /// <summary>
        /// 立即开启
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The field is null once the continuation has run, hence the check; cancelling stops
            // the loop at its next test, while Close takes effect at once.
            if(cts!=null)
            cts.Cancel();

            this.Close();
        }
        private void Button_TouchDown(object sender, TouchEventArgs e)
        {
            Button btn = sender as Button;

            if (btn != null)
            {
                // Any button using btconfirm's style gets the pressed brush on touch.
                if (btn.Style == this.btconfirm.Style)
                {
                    btn.Background = UIColor.BootConfirmBTPress;
                }
            }
        }
    }
}
