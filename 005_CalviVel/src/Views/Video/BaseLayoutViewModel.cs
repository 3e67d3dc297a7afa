/*
 * Maps the members of a meeting onto a layout's video cells and refreshes them as the assigned
 * members change. PageSize creates the cells, currentPage selects the page of members, and
 * AssignedSessions returns that page. Each assigned-session event frees the cells whose member has
 * left and places the newcomers. UpdateStream then tells the view to redraw. Event subscriptions
 * last from OnNavigatedTo until OnNavigatedFrom, and the page number arrives through a UI event.
 */
namespace CalviVel.Views.Video
{
    using System.Windows;
    using Microsoft.Practices.Prism.ViewModel;
    using System.Linq;
    using System;
    using CalviVel.ViewModels.Video;
    using Microsoft.Practices.Prism.Regions;
    using Unity;
    using VBoard.LiveService;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using CalviVel.Audio;
    using CalviVel.Data;
    using System.Windows.Media.Effects;
    using VBoard.Events;
    using log4net;
    using CalviVel.Utility;
    using System.Windows.Controls.Primitives;

    public class BaseLayoutViewModel : NotificationObject, INavigationAware
    {
        List<VideoCellViewModel> _VideoCellViewModels;

        public List<VideoCellViewModel> VideoCellViewModels
        {
            get
            {
                // Created on first read, so the list is never null and callers can index it.
                if (_VideoCellViewModels == null)
                    _VideoCellViewModels = new List<VideoCellViewModel>();
                return _VideoCellViewModels;
            }
        }

        /// <summary>
        /// Held as object, so the view model loads without the view's (WPF) type.
        /// </summary>
        private object _View;
        public BaseLayoutView View
        {
            get
            {
                return (BaseLayoutView)_View;
            }
            set
            {
                _View = value;

            }
        }

        private MeetingSessionManager meeting;

        /// <summary>
        /// The meeting whose members the layout shows: the program's current meeting unless set.
        /// </summary>
        public MeetingSessionManager Meeting
        {
            // A null assignment, or none at all, falls back to MeetingSessionManager.Current.
            get { return this.meeting ?? MeetingSessionManager.Current; }
            set { this.meeting = value; }
        }

        private int pageSize;

        /// <summary>
        /// How many members the layout shows at once (its view's PageSize). The layout gets a free
        /// cell for each, and two at least, as one member is shown in two cells.
        /// </summary>
        public int PageSize
        {
            get { return this.pageSize; }
            set
            {
                this.pageSize = value;
                // The list only grows. Setting 4 makes four cells, setting 1 still makes two, and
                // zero or less adds none. A later smaller value leaves the extra cells in place.
                while (value > 0 && this.VideoCellViewModels.Count < Math.Max(value, 2))
                    this.VideoCellViewModels.Add(new VideoCellViewModel());
            }
        }

        /// <summary>
        /// The sessions assigned to the layout: the members on the current page, PageSize to a
        /// page, in the meeting's order.
        /// </summary>
        public virtual List<MeetingSession> AssignedSessions
        {
            // currentPage counts from 1. With currentPage 2 and PageSize 4, members 5 to 8 are
            // returned, or fewer on a short last page.
            get { return this.Meeting.SessionsSnap.Skip((this.currentPage - 1) * this.PageSize).Take(this.PageSize).ToList(); }
        }

        protected virtual void OnViewLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Set only by a FirstPageSessionChanged event. A new page takes effect at the next
        /// assigned-session change.
        /// </summary>
        int currentPage = 1;

        /// <summary>
        /// Toggled by each RefreshOnFullScreen event, so only every other one refreshes.
        /// </summary>
        bool refresh;

        void OnAssignedSessionChanged(object sender, EventArgs<MeetingSession> e)
        {

            // A working copy. On a null event value only this copy is emptied, while the cells to
            // free are still found from AssignedSessions below.
            var assignedSessions = this.AssignedSessions.Where(s => true).ToList();
            if (e.Value == null)
                assignedSessions = new List<MeetingSession>();

            var videoCellViewModels = this.VideoCellViewModels.Where(p => this.AssignedSessions.Contains(p.Session)).ToList();
            var sessions = videoCellViewModels.Select(p => p.Session).ToList();

            // The cells whose session is no longer assigned are freed.
            var sessionsToRemove = this.VideoCellViewModels.Select(p => p.Session).Where(f => f != null && !sessions.Contains(f)).ToList();
            // Stream and session are both cleared, which marks the cell free for the fill pass
            // below.
            var videoCellViewModelsToRemove = this.VideoCellViewModels.Where(p => sessionsToRemove.Contains(p.Session)).ToList();
            foreach (var vcv in videoCellViewModelsToRemove)
            {
                vcv.StreamID = null;
                vcv.Session = null;
            }

            // Only the assigned sessions not shown yet are placed.
            var actived = videoCellViewModels.Select(p => p.Session).ToList();
            var candidatedToAdd = assignedSessions.Except(actived).ToList();
            // Nothing entered and nothing left, so the cells and the view stay as they are.
            if (candidatedToAdd.Count <= 0 && videoCellViewModelsToRemove.Count <= 0)
                return;

            // One member still needs two cells, as PageSize keeps at least two. The count is never
            // larger than the cells PageSize made, so the loops below stay in range.
            var requiredVideoCellViewModelsCount = this.AssignedSessions.Count < this.PageSize ? this.AssignedSessions.Count : this.PageSize;
            if (requiredVideoCellViewModelsCount == 1)
                requiredVideoCellViewModelsCount = 2;

            List<int> oldIndexForNeedRmove = new List<int>(9);
            List<int> oldIndexForNeedFill = new List<int>(9);

            // Free cells within the needed range are filled after the cells beyond it.
            for (int i = 0; i < requiredVideoCellViewModelsCount; i++)
            {
                if (this.VideoCellViewModels[i].StreamID == null)
                {
                    oldIndexForNeedFill.Add(i);
                }
            }

            // Cells past the needed range that still carry a stream are reused first for
            // newcomers.
            for (int i = requiredVideoCellViewModelsCount; i < this.VideoCellViewModels.Count; i++)
            {
                if (this.VideoCellViewModels[i].StreamID != null)
                {
                    oldIndexForNeedRmove.Add(i);
                }
            }

            var candidatedToAddSeed = candidatedToAdd;
            // Reuses at most as many cells as there are newcomers.
            int nmbInOld = oldIndexForNeedRmove.Count > candidatedToAdd.Count ? candidatedToAdd.Count : oldIndexForNeedRmove.Count;
            for (int i = 0, j = 0; i < nmbInOld; i++, j++)
            {
                int oldIndex = oldIndexForNeedRmove[j];
                this.VideoCellViewModels[oldIndex].Session = candidatedToAddSeed[i];
                this.VideoCellViewModels[oldIndex].StreamID = candidatedToAddSeed[i].SessionId;
                // PHONE members get the Phone type, and every other member is shown as Student.
                this.VideoCellViewModels[oldIndex].SessionType = candidatedToAddSeed[i].Definition == MeetingDefinition.PHONE ? SessionType.Phone : SessionType.Student;
            }

            // These newcomers found no reused cell and go to free cells.
            candidatedToAddSeed = candidatedToAddSeed.Skip(nmbInOld).ToList();
            if (candidatedToAddSeed.Count == 0)
            {
                this.UpdateStream();
                return;
            }

            // More newcomers than free cells. For example, with two free cells and three
            // newcomers, two cells are filled and one is appended.
            if (oldIndexForNeedFill.Count < candidatedToAddSeed.Count)
            {
                /*
                 * step1:fill free cell
                 * step2:fill customized cell
                 */
                int extraLengthNeedAlloc = candidatedToAddSeed.Count - oldIndexForNeedFill.Count;
                // In this branch this always equals the number of free cells.
                int nmbInOldNeedFill = oldIndexForNeedFill.Count > candidatedToAddSeed.Count ? candidatedToAddSeed.Count : oldIndexForNeedFill.Count;
                for (int i = 0, j = 0; i < nmbInOldNeedFill; i++, j++)
                {
                    int oldIndex = oldIndexForNeedFill[j];
                    this.VideoCellViewModels[oldIndex].Session = candidatedToAddSeed[i];
                    this.VideoCellViewModels[oldIndex].StreamID = candidatedToAddSeed[i].SessionId;
                    this.VideoCellViewModels[oldIndex].SessionType = candidatedToAddSeed[i].Definition == MeetingDefinition.PHONE ? SessionType.Phone : SessionType.Student;
                }
                candidatedToAddSeed = candidatedToAddSeed.Skip(nmbInOldNeedFill).ToList();

                for (int i = 0; i < extraLengthNeedAlloc; i++)
                {
                    var model = new VideoCellViewModel() { Session = candidatedToAddSeed[i], StreamID = candidatedToAddSeed[i].SessionId, SessionType = candidatedToAddSeed[i].Definition == MeetingDefinition.PHONE ? SessionType.Phone : SessionType.Student };
                    this.VideoCellViewModels.Add(model);
                }
            }
            else
            {
                // Enough free cells. Example: cells [A, B, free, free] with A, B and C assigned
                // gives C cell 2, the lowest free index.
                for (int i = 0; i < candidatedToAddSeed.Count; i++)
                {
                    int oldIndex = oldIndexForNeedFill[i];
                    this.VideoCellViewModels[oldIndex].Session = candidatedToAddSeed[i];
                    this.VideoCellViewModels[oldIndex].StreamID = candidatedToAddSeed[i].SessionId;
                    this.VideoCellViewModels[oldIndex].SessionType = candidatedToAddSeed[i].Definition == MeetingDefinition.PHONE ? SessionType.Phone : SessionType.Student;
                }
            }

            this.UpdateStream();

        }

        /// <summary>
        /// Tells the view the cells changed: its tiles take their cells again and play their
        /// streams.
        /// </summary>
        public virtual void UpdateStream()
        {
            // Raised even though the list instance itself is the same, so bindings read the cells
            // again.
            this.RaisePropertyChanged("VideoCellViewModels");
        }

        /// <summary>
        /// Called on each navigation to the layout, so each call adds one subscription, removed
        /// again in UnregisterEvent.
        /// </summary>
        void RegisterEvent()
        {
            Global.UnityContainer.Resolve<IEventAggregator>().GetEvent<AssignedSessionChangedEventArgs>().Subscribe(this.OnAssignedSessionChanged);
            Global.UnityContainer.Resolve<IEventAggregator>().GetEvent<UIEventArgs>().Subscribe(ProcessUIEvent);
        }

        void UnregisterEvent()
        {
            Global.UnityContainer.Resolve<IEventAggregator>().GetEvent<AssignedSessionChangedEventArgs>().Unsubscribe(this.OnAssignedSessionChanged);
            Global.UnityContainer.Resolve<IEventAggregator>().GetEvent<UIEventArgs>().Unsubscribe(ProcessUIEvent);
        }

        void ProcessUIEvent(UIEventArgs e)
        {
            if (e.Identity == "RefreshOnFullScreen")
            {
                // With the first event the flag is set and the cells refresh; with the second it
                // is only cleared.
                if (this.refresh)
                {
                    this.refresh = false;
                    return;
                }
                this.refresh = true;
                UpdateStream();
                return;
            }

            // All other UI events are ignored.
            if (e.Identity != CalviVel.Utility.Events.FirstPageSessionChanged)
                return;

            ResolvePageIndex(e);
        }

        void ResolvePageIndex(UIEventArgs e)
        {
            // ValueGus is cast to int and is used as a 1-based page in AssignedSessions.
            this.currentPage = (int)e.ValueGus;
        }

        #region INavigationAware 成员

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            UnregisterEvent();
            // Unsubscribing first stops events reaching the layout while it is being torn down.
            // The hooks receive a null context.
            this.InternalOnNavigateFrom(null);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Subscribed before the hook runs, so a subclass already gets events from inside
            // InternalOnNavigateTo.
            RegisterEvent();
            this.InternalOnNavigateTo(null);
        }

        protected virtual void InternalOnNavigateTo(NavigationContext context)
        {
        }

        protected virtual void InternalOnNavigateFrom(NavigationContext context)
        {

        }

        #endregion
    }
}
