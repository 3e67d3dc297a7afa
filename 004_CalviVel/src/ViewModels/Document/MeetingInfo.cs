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

    /// <summary>The password change screen (no content of its own).</summary>
    public class BletDocumentsView : TextScreen
    {
        public BletDocumentsView(BletDocumentsViewModel viewModel)
            : base("修改密码")
        {
            this.DataContext = viewModel;
        }
    }
}
