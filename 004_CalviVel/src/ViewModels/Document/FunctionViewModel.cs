/*
 * A view model that holds the document function menu's command slots and its state and permission
 * flags. Each property simply stores its value, and none of the setters raises a change
 * notification. The commands are settable from outside and stay null until something assigns them.
 * Only ShowAllFunction computes its result, by combining its own flag with the application's debug
 * setting.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using VBoard.Models;

using CalviVel.Views.Document;
using CalviVel.Controls;
using System.Windows.Media.Animation;
using CalviVel.Views;
using System.Windows.Interop;
using CalviVel.Utility;
using Microsoft.Practices.Prism;
using VBoard.Model;

namespace CalviVel.ViewModels.Document
{
    /// <summary>
    /// 功能Model
    /// </summary>
    public class FunctionViewModel : NotificationObject
    {
        /// <summary>
        /// All command properties have public setters; nothing in this class creates them, so a
        /// binding sees null until the owner assigns one.
        /// </summary>
        public ICommand OpenFile
        {
            get;
            set;
        }

        public ICommand SaveFile
        {
            get;
            set;
        }

        public ICommand QR
        {
            get;
            set;
        }

        public ICommand CloudCommand
        {
            get;
            set;
        }

        public ICommand CreateMeeting
        {
            get;
            set;
        }

        public ICommand JoinMeeting
        {
            get;
            set;
        }

        public ICommand ScreenSnap
        {
            get;
            set;
        }

        public ICommand UpdateBackground
        {
            get;
            set;
        }

        public ICommand MeetingInfoCommand
        {
            get;
            set;
        }
        public ICommand LockCommand
        {
            get;
            set;
        }


        public ICommand BackCommand
        {
            get;
            set;
        }

        public ICommand LockMeetingCommand
        {
            get;
            set;
        }
        public ICommand LockCanvasCommand
        {
            get;
            set;
        }


        private bool _ShowAllFunction;
        public bool ShowAllFunction
        {
            get 
            { 
                // This is true when either the stored flag or the global IsDebugApp setting is on.
                // For example, with _ShowAllFunction false and IsDebugApp true the getter returns
                // true, so setting false has no visible effect in a debug app.
                return _ShowAllFunction ||
                    CalviVel.Data.AppData.Setting.AppSetting.IsDebugApp; }
            set { _ShowAllFunction = value; }
        }


        private bool _IsLockMeeting;
        /// <summary>
        /// 是否对会议元素有修改权限
        /// </summary>
        public bool IsLockMeeting
        {
            get { return _IsLockMeeting; }
            set { _IsLockMeeting = value; }
        }

        private bool _IsLockCanvas;
        /// <summary>
        /// 是否对画布中的文字&形状&线段有修改权限
        /// </summary>
        public bool IsLockCanvas
        {
            get { return _IsLockCanvas; }
            set { _IsLockCanvas = value; }
        }

        private bool _IsLock;
        /// <summary>
        /// 是否有修改权限
        /// </summary>
        public bool IsLock
        {
            get { return _IsLock; }
            set { _IsLock = value; }
        }



        #region The flags the meeting "more" menu sets

        /// <summary>
        /// These four flags are plain auto-properties that start as false until the menu sets them.
        /// </summary>
        public bool IsShareDisable { get; set; }

        public bool IsLogin { get; set; }

        public bool IsCreateMeetingDisable { get; set; }

        public bool IsJoinMeetingDisable { get; set; }

        #endregion

        private string _CreateMeetingPermissionCode;
        /// <summary>
        /// 创建会议的权限码
        /// </summary>
        public string CreateMeetingPermissionCode
        {
            get { return _CreateMeetingPermissionCode; }
            set { _CreateMeetingPermissionCode = value; }
        }

        /// <summary>
        /// The menu starts in FunctionState.Main until State is assigned.
        /// </summary>
        private FunctionState _State = FunctionState.Main;
        /// <summary>
        /// 功能状态
        /// </summary>
        public FunctionState State
        {
            get { return _State; }
            set { _State = value; }
        }

        /// <summary>
        /// The lock state starts as UnLock.
        /// </summary>
        private LockState _lockState = LockState.UnLock;
        /// <summary>
        /// 锁屏状态
        /// </summary>
        public LockState LockState
        {
            get { return _lockState; }
            set { _lockState = value; }

        }

    }
}
