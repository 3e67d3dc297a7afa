/*
 * Backs a cloud meeting choice screen with two commands that differ only in the single argument
 * they pass, "VIP" or "Free". Each command builds a CloudMeeting document URL through
 * LocalDataProvider from that argument and the current tab's IsMapRead flag. It starts the current
 * tab's view container navigating to that URL, then asks the tab's region manager to show the
 * common board settings view in the tab content region. Both commands read GlobalValues.CurrentTab
 * when they run, so a current tab whose TabViewModel is a DefaultTabViewModel must exist by then.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Data;
using VBoard.Events;
using VBoard.Events.Document;
using CalviVel.ViewModels.Document;
using VPCommonTool;
using CalviVel.Controls;
using CalviVel.Controls.Commands;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Net.Sockets;
using CalviVel.Views;
using VBoard.Local;
using CalviVel.Views.Document;
using VBoard.Utils;


namespace CalviVel.ViewModels.Document
{
    public class CloudMeetingViewModel2 : NotificationObject, IElementWithRegionManager
    {
        #region 私有字段
        private bool _IsOpenMic;
        private bool _IsOpenCamera;
        private bool _IsVip;
        private bool _IsFree;
        #endregion

        #region 属性

        /// <summary>
        /// The four flag properties only store their value and raise no PropertyChanged, so a bound
        /// view reads them once and does not see later changes.
        /// </summary>
        public bool IsOpenMic
        {
            get
            {
                return _IsOpenMic;
            }
            set
            {
                _IsOpenMic = value;
            }
        }

        public bool IsOpenCamera
        {
            get
            {
                return _IsOpenCamera;
            }
            set
            {
                _IsOpenCamera = value;
            }
        }

        public bool IsVip
        {
            get
            {
                return _IsVip;
            }
            set
            {
                _IsVip = value;
            }
        }

        public bool IsFree
        {
            get
            {
                return _IsFree;
            }
            set
            {
                _IsFree = value;
            }
        }


        /// <summary>
        /// Assigned once in the constructor; being getter-only, neither command can be replaced
        /// afterwards.
        /// </summary>
        public ICommand VipCommand { get; }

        public ICommand FreeCommand { get; }
        /// <summary>
        /// Set from outside; the commands below do not use it and navigate through the current
        /// tab's own region manager instead.
        /// </summary>
        public IRegionManager RegionManager
        {
            get;
            set;
        }

        private UserControl _View;

        public UserControl View
        {
            get { return _View; }
            set { _View = value; }
        }

        #endregion

        #region 视图加载
        //视图加载
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // Stretches the current tab's content area to the tab's height once the view has
            // loaded.
            GlobalValues.CurrentTab.ViewContainer.ChangeContentHeightToTabHeight();
        }

        #endregion

        #region 命令动作
        /// <summary>
        /// Both commands ignore their parameter and read the current tab only at the moment they
        /// run.
        /// </summary>
        public CloudMeetingViewModel2()
        {
            //VIP云会议
            VipCommand = new DefaultCommand(o =>
            {
                List<string> data = new List<string>();
                data.Add("VIP");
                LocalDataProvider current = LocalDataProvider.CreateInstance("DoActions@VipCommand");
                // The document navigation is started before the region switch, so the tab content
                // moves to the board settings view after the meeting URL has begun loading.
                GlobalValues.CurrentTab.ViewContainer.BeginNavigate(current.UrlByDocumentType(DocumentType.CloudMeeting,
                      data.ToArray(),GlobalValues.CurrentTab.IsMapRead));
                ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).TabViewView.RegionManager.RequestNavigate(RegionNames.TabContentRegion,
                                                                                                        NavigateURI.COMMON_BOARD_SETTINGS);
            });

            FreeCommand = new DefaultCommand(o =>
            {
                List<string> data = new List<string>();
                data.Add("Free");
                LocalDataProvider current = LocalDataProvider.CreateInstance("DoActions@VipCommand");
                GlobalValues.CurrentTab.ViewContainer.BeginNavigate(current.UrlByDocumentType(DocumentType.CloudMeeting,
                      data.ToArray(), GlobalValues.CurrentTab.IsMapRead));
                ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).TabViewView.RegionManager.RequestNavigate(RegionNames.TabContentRegion,
                                                                                                        NavigateURI.COMMON_BOARD_SETTINGS);
            });
        }

        #endregion
    }

}
