// The conference list of the meeting "more" menu (gaps/004-docs.md G9: MeetingInfo, BletDocuments),
// written from FileAccessViewModel's calls.
namespace CalviVel.ViewModels.Document
{
    using System.Collections.Generic;
    using CalviVel.ViewModels.Video;
    using Microsoft.Practices.Prism.ViewModel;

    /// <summary>The conferences the conference-control service lists.</summary>
    public class MeetingInfo
    {
        public List<MeetingInfoViewModel> MeetingList { get; } = new List<MeetingInfoViewModel>();
    }

    /// <summary>The password change screen's model.</summary>
    public class BletDocumentsViewModel : NotificationObject
    {
    }
}

namespace CalviVel.Views.Document
{
    using CalviVel.ViewModels.Document;
    using CalviVel.Views.Defined;

    /// <summary>The password change screen (its content is not in the first commit).</summary>
    public class BletDocumentsView : TextScreen
    {
        public BletDocumentsView(BletDocumentsViewModel viewModel)
            : base("修改密码")
        {
            this.DataContext = viewModel;
        }
    }
}
