namespace CalviVel.Views.Video
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CalviVel.Data;

    /// <summary>
    /// Members.xaml 的交互逻辑
    /// </summary>
    public partial class Members : UserControl
    {
        string _TargetSessionId;
        /// <summary>
        /// Reads as the string "null" while unset, so an id "null" then counts as the target.
        /// </summary>
        public string TargetSessionId
        {
            get
            {
                if (_TargetSessionId == null)
                    return "null";

                return _TargetSessionId;
            }
            set
            {
                _TargetSessionId = value;
            }
        }

        /// <summary>
        /// Each read builds a new Command bound to SelectMember.
        /// </summary>
        public ICommand Command
        {
            get
            {
                return new Command(SelectMember);
            }
        }
        ObservableCollection<Item> _Items;

        public Members()
        {
            this.InitializeComponent();

            this.Loaded += this.Members_Loaded;
        }

        /// <summary>The list opens as the members view is shown.</summary>
        void Members_Loaded(object sender, RoutedEventArgs e)
        {
            this.MeetingSessionListTextBox.IsDropDownOpen = true;
        }
        /// <summary>
        /// A copy of MeetingSession.Items is taken on first read; later changes to the source are
        /// not reflected.
        /// </summary>
        public ObservableCollection<Item> Items
        {
            get
            {
                if (_Items == null)
                    _Items = new ObservableCollection<Item>(MeetingSession.Items);

                return _Items;
            }
        }

        #region Method
       
        /// <summary>
        /// The text becomes the invited label for the target id, otherwise the matching item's
        /// DisplayName, or empty when nothing matches. ":" and the id are always appended, so an
        /// unknown "42" yields ":42".
        /// </summary>
        private void SelectMember(string id)
        {
            this.MeetingSessionListTextBox.IsDropDownOpen = false;

            MeetingSessionListTextBox.Text =
                id == TargetSessionId
                ? "已邀请"
                : (this.Items.FirstOrDefault(p => p.SessionId == id) == null
                    ? null
                    : this.Items.First(p => p.SessionId == id).DisplayName);

            MeetingSessionListTextBox.Text =
                MeetingSessionListTextBox.Text + ":" + id;
        }
        #endregion Method
    }
}
