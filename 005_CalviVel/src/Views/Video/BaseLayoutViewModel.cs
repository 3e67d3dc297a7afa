namespace CalviVel.Views.Video
{
    using System.Windows;
    using Microsoft.Practices.Prism.ViewModel;
    using Microsoft.Practices.Prism.Commands;
    using System.Linq;
    using System;
    using CalviVel.ViewModels.Video;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Unity;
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

    /// <summary>
    /// Base for the layout view models. Navigating to it subscribes to assigned-session and UI
    /// events and navigating away unsubscribes, so cells are only refilled while the layout is
    /// active.
    /// </summary>
    public class BaseLayoutViewModel : NotificationObject, INavigationAware
    {
        List<VideoCellViewModel> _VideoCellViewModels;

        /// <summary>
        /// Created on first read, so it is never null.
        /// </summary>
        public List<VideoCellViewModel> VideoCellViewModels
        {
            get
            {
                if (_VideoCellViewModels == null)
                    _VideoCellViewModels = new List<VideoCellViewModel>();
                return _VideoCellViewModels;
            }
        }

        private BaseLayoutView _View;
        public BaseLayoutView View
        {
            get
            {
                return _View;
            }
            set
            {
                _View = value;

            }
        }

        protected virtual void OnViewLoaded(object sender, RoutedEventArgs e)
        {
        }

        int currentPage = 1;

        bool refresh;

        /// <summary>
        /// Redistributes streams when the assigned sessions change. Cells that keep their session
        /// are left alone. Candidates first go into occupied cells past the needed count, then into
        /// empty cells within it, and any left over get new cells.
        /// </summary>
        void OnAssignedSessionChanged(object sender, EventArgs<MeetingSession> e)
        {

            var assignedSessions = View.ViewModel.AssignedSessions.Where(s => true).ToList();
            // A null payload empties the candidate list, so only clearing happens.
            if (e.Content == null)
                assignedSessions = new List<MeetingSession>();

            var videoCellViewModels = View.ViewModel.VideoCellViewModels.Where(p => View.ViewModel.AssignedSessions.Contains(p.Session)).ToList();
            var sessions = videoCellViewModels.Select(p => p.Session).ToList();

            var sessionsToRemove = View.ViewModel.AssignedSessions.Where(f => !sessions.Contains(f)).ToList();
            var videoCellViewModelsToRemove = View.ViewModel.VideoCellViewModels.Where(p => sessionsToRemove.Contains(p.Session)).ToList();
            foreach (var vcv in videoCellViewModelsToRemove)
            {
                // A cleared StreamID marks the cell as free for the filling below.
                vcv.StreamID = null;
            }

            var actived = videoCellViewModelsToRemove.Select(p => p.Session).ToList();
            var candidatedToAdd = assignedSessions.Except(actived).ToList();
            // With nothing to add and nothing cleared, the cells stay as they are.
            if (candidatedToAdd.Count <= 0 && videoCellViewModelsToRemove.Count <= 0)
                return;

            // The needed count is the assigned count capped at PageSize, and a single session is
            // raised to two. For example, 5 sessions with PageSize 4 gives 4, and 1 session gives
            // 2.
            var requiredVideoCellViewModelsCount = View.ViewModel.AssignedSessions.Count < View.PageSize ? View.ViewModel.AssignedSessions.Count : View.PageSize;
            if (requiredVideoCellViewModelsCount == 1)
                requiredVideoCellViewModelsCount = 2;

            List<int> oldIndexForNeedRmove = new List<int>(9);
            List<int> oldIndexForNeedFill = new List<int>(9);

            // Assumes the list holds at least the needed count of cells; indexing past its end
            // throws.
            for (int i = 0; i < requiredVideoCellViewModelsCount; i++)
            {
                if (View.ViewModel.VideoCellViewModels[i].StreamID == null)
                {
                    oldIndexForNeedFill.Add(i);
                }
            }

            // Occupied cells beyond the needed count are reused before empty ones.
            for (int i = requiredVideoCellViewModelsCount; i < View.ViewModel.VideoCellViewModels.Count; i++)
            {
                if (View.ViewModel.VideoCellViewModels[i].StreamID != null)
                {
                    oldIndexForNeedRmove.Add(i);
                }
            }

            var candidatedToAddSeed = candidatedToAdd;
            // Reuses as many of those cells as there are candidates, whichever count is smaller.
            int nmbInOld = oldIndexForNeedRmove.Count > candidatedToAdd.Count ? candidatedToAdd.Count : oldIndexForNeedRmove.Count;
            for (int i = 0, j = 0; i < nmbInOld; i++, j++)
            {
                int oldIndex = oldIndexForNeedRmove[j];
                View.ViewModel.VideoCellViewModels[oldIndex].StreamID = candidatedToAddSeed[i].SessionId;
                View.ViewModel.VideoCellViewModels[oldIndex].SessionType = candidatedToAddSeed[i].Definition == MeetingDefinition.PHONE ? SessionType.Phone : SessionType.Student;
            }

            // Drops the candidates already placed and stops once all are placed.
            candidatedToAddSeed = candidatedToAddSeed.Skip(nmbInOld).ToList();
            if (candidatedToAddSeed.Count == 0)
                return;

            // With more candidates than empty cells, all empty cells are filled and one cell is
            // appended per remaining candidate. For example, 2 empty cells and 5 candidates gives
            // 2 filled and 3 appended.
            if (oldIndexForNeedFill.Count < candidatedToAddSeed.Count)
            {
                /*
                 * step1:fill free cell
                 * step2:fill customized cell
                 */
                int extraLengthNeedAlloc = candidatedToAddSeed.Count - oldIndexForNeedFill.Count;
                int nmbInOldNeedFill = oldIndexForNeedFill.Count > candidatedToAddSeed.Count ? candidatedToAddSeed.Count : oldIndexForNeedFill.Count;
                for (int i = 0, j = 0; i < nmbInOldNeedFill; i++, j++)
                {
                    int oldIndex = oldIndexForNeedFill[j];
                    View.ViewModel.VideoCellViewModels[oldIndex].StreamID = candidatedToAddSeed[i].SessionId;
                    View.ViewModel.VideoCellViewModels[oldIndex].SessionType = candidatedToAddSeed[i].Definition == MeetingDefinition.PHONE ? SessionType.Phone : SessionType.Student;
                }
                candidatedToAddSeed = candidatedToAddSeed.Skip(nmbInOldNeedFill).ToList();

                for (int i = 0; i < extraLengthNeedAlloc; i++)
                {
                    var model = new VideoCellViewModel() { Session = candidatedToAddSeed[i], StreamID = candidatedToAddSeed[i].SessionId, SessionType = candidatedToAddSeed[i].Definition == MeetingDefinition.PHONE ? SessionType.Phone : SessionType.Student };
                    View.ViewModel.VideoCellViewModels.Add(model);
                }
            }
            else
            {
                // Here every candidate fits an empty cell, taken in index order.
                for (int i = 0; i < candidatedToAddSeed.Count; i++)
                {
                    int oldIndex = oldIndexForNeedFill[i];
                    View.ViewModel.VideoCellViewModels[oldIndex].StreamID = candidatedToAddSeed[i].SessionId;
                    View.ViewModel.VideoCellViewModels[oldIndex].SessionType = candidatedToAddSeed[i].Definition == MeetingDefinition.PHONE ? SessionType.Phone : SessionType.Student;
                }
            }

        }

        public virtual void UpdateStream()
        {
            return;
        }

        void RegisterEvent()
        {
            Center.Container.Resolve<IEventAggregator>().GetEvent<AssignedSessionChangedEventArgs>().Subscribe(this.OnAssignedSessionChanged);
            Center.Container.Resolve<IEventAggregator>().GetEvent<UIEventArgs>().Subscribe(ProcessUIEvent);
        }

        void UnregisterEvent()
        {
            Center.Container.Resolve<IEventAggregator>().GetEvent<AssignedSessionChangedEventArgs>().Unsubscribe(this.OnAssignedSessionChanged);
            Center.Container.Resolve<IEventAggregator>().GetEvent<UIEventArgs>().Unsubscribe(ProcessUIEvent);
        }

        void ProcessUIEvent(UIEventArgs e)
        {
            // The refresh flag alternates, so only every other "RefreshOnFullScreen" event calls
            // UpdateStream.
            if (e.Identity == "RefreshOnFullScreen")
            {
                if (this.refresh)
                {
                    this.refresh = false;
                    return;
                }
                this.refresh = true;
                UpdateStream();
                return;
            }

            if (e.Identity != CalviVel.Utility.Events.FirstPageSessionChanged)
                return;

            ResolvePageIndex(e);
        }

        void ResolvePageIndex(UIEventArgs e)
        {
            // The unboxing cast throws unless ValueGus holds a boxed int.
            this.currentPage = (int)e.ValueGus;
        }

        #region INavigationAware 成员

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Unsubscribes before the subclass hook; the hooks always receive a null context.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            UnregisterEvent();
            this.InternalOnNavigateFrom(null);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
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
