/*
 * Holds the display state of one participant row: identity, device type, host, audio and video
 * flags, visibility switches and four command slots for the view to bind. Only DeviceT,
 * IsAudioOn2, IsVideoOn2 and IsHost go through a private field and RaisePropertyChanged. All the
 * other settable properties are auto-properties, so changing them raises no notification and a
 * bound view will not refresh. ClickActive measures the time since clickTime.
 */
using InkPad.Protocol;
using System;
using System.Windows;
using System.Windows.Input;
using CalviVel.Data;
using VBoard.Services;
using CalviVel.Utility;
using Common = VPCommonTools;

namespace CalviVel.ViewModels.Video
{
    /// <summary>
    /// One participant row in the member list. Setters that compare first leave the field untouched
    /// when the value is unchanged, and tell the view only of a change.
    /// </summary>
    public class MeetingMemberDataModel : NotifyBase
    {
        public String SessionID
        {
            get;
            set;
        }
        public String DisplayName
        {
            get;
            set;
        }
        /// <summary>
        /// HasPublishStream, ShowKick and ShowHost start as true. Every other flag starts as false.
        /// </summary>
        public Boolean HasPublishStream { get; set; } = true;
        public float VideoVolumn { get; set; }
        public Boolean ShowKick
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Get-only with no initializer, so it can be set only in a constructor and otherwise reads
        /// false.
        /// </summary>
        public Boolean IsSelf
        {
            get;
        }
        /// <summary>
        /// A repeated assignment of the same DeviceType is ignored, so no redundant change event
        /// reaches the view.
        /// </summary>
        public DeviceType DeviceT
        {
            get => _deviceT;
            set
            {
                if (_deviceT != value)
                {
                    _deviceT = value;
                    RaisePropertyChanged("DeviceT");
                }
            }
        }
        public Boolean HasPermisson
        {
            get;
            set;
        }
        public Boolean IsAudioOn2
        {
            get => _IsAudioOn2;
            set
            {
                if (_IsAudioOn2 != value)
                {
                    _IsAudioOn2 = value;
                    RaisePropertyChanged("IsAudioOn2");
                }
            }
        }
        public Boolean IsVideoOn2
        {
            get => _IsVideoOn2;
            set
            {
                if (_IsVideoOn2 != value)
                {
                    _IsVideoOn2 = value;
                    RaisePropertyChanged("IsVideoOn2");
                }
            }
        }
        public Boolean IsHost
        {
            get => isHost;
            set
            {
                if (isHost != value)
                {
                    isHost = value;
                    RaisePropertyChanged("IsHost");
                }
            }
        }
        public Boolean CanSwitch
        {
            get;
            set;
        }
        public Boolean ShowHost
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Every command starts as null. A button bound to one stays without an action until a real
        /// ICommand is assigned.
        /// </summary>
        public ICommand SwitchHostCommand { get; set; } = null;
        public ICommand KickCommand { get; set; } = null;
        public ICommand ChangeMicStateCommand { get; set; } = null;
        public ICommand ChangeCameraStateCommand { get; set; } = null;
        #region Field
        String m_SessionID;
        String m_DisplayName;
        Boolean m_HasPublishStream = true;
        Single _VideoVolumn;
        Boolean m_ShowKick = true;
        DeviceType _deviceT;
        Boolean m_HasPermisson = false;
        Boolean _IsAudioOn2;
        Boolean _IsVideoOn2;
        Boolean isHost = false;
        Boolean m_CanSwitch = false;
        Boolean m_ShowHost = true;
        ICommand switchHostCommand = null;
        ICommand kickCommand = null;
        ICommand changeMicStateCommand = null;
        ICommand changeCameraStateCommand = null;
        DateTime clickTime;
        #endregion
        #region Property
        /// <summary>
        /// True once more than 3 seconds have passed since clickTime. For example, a click 2.5 s
        /// ago gives false and one 3.1 s ago gives true. While clickTime holds its default DateTime
        /// value the difference is huge, so this reads true.
        /// </summary>
        private Boolean ClickActive
        {
            get => (DateTime.Now - clickTime).TotalSeconds > 3;
        }
        #endregion
        #region Method
        private void SwitchHost()
        {

        }
        private void Kick()
        {

        }
        private void ChangeMicState()
        {

        }
        private void ChangeCameraState()
        {

        }
        #endregion
    }
}
