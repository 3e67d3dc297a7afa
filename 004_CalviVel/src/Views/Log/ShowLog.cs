/*
 * Shows log lines in a rich text box. The constructor subscribes to the "LogPrint" UI event, and
 * each event's value is appended as a new paragraph and scrolled into view.
 */
using System;
using System.Windows.Controls;
using CalviVel.Utility;

namespace CalviVel.Views.Log
{
    /// <summary>
    /// ShowLog.xaml 的交互逻辑
    /// </summary>
    public partial class ShowLog : UserControl
    {
        public ShowLog()
        {
            UIEventAggregator.GetUIEventAggregator().Resiger<UIEventArgs>("LogPrint", ProcessUIEvent);
            InitializeComponent();
        }

        private void ProcessUIEvent(UIEventArgs e)
        {
            try
            {
                var paragraph = new System.Windows.Documents.Paragraph();

                // A null ObjValue throws here, and the catch logs it instead of adding a
                // paragraph.
                paragraph.Inlines.Add(e.ObjValue.ToString());

                rtb.Document.Blocks.Add(paragraph);
                rtb.ScrollToEnd();

            }
            catch (Exception ex)
            {
                Logger.Log("combin_error:" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }
    }
}
