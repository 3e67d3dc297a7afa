/*
 * Lists video capture devices as AudioDevice entries and, when one is selected, points the engine
 * at that camera and starts a preview into the window Handle. The constructor builds the list and
 * subscribes to video device events, and each event rebuilds the list on the UI dispatcher.
 * SetCamera reads Handle, so the handle must be set before a camera is selected.
 */
using System;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;
using Mirivan.LiveRoom;
using System.Collections.ObjectModel;
using VBoard.Properties;
using System.Diagnostics;

namespace CalviVel.ViewModel.Video
{
    public class VideoSettingViewModel : NotificationObject
    {
        private IntPtr handle;
        private ObservableCollection<AudioDevice> _Cameras = new ObservableCollection<AudioDevice>();
        private AudioDevice _SelectedCamera;

        /// <summary>
        /// Setting the handle raises no notification and does not restart the preview; a new handle
        /// takes effect at the next camera selection.
        /// </summary>
        public IntPtr Handle
        {
            get { return handle; }
            set
            {
                handle = value;
                Debug.WriteLine("视频窗口句柄：handle=" + handle);
            }
        }

        public ObservableCollection<AudioDevice> Cameras
        {
            get { return this._Cameras; }
        }

        public AudioDevice SelectedCamera
        {
            get { return _SelectedCamera; }
            set
            {
                if (this._SelectedCamera != value)
                {
                    this._SelectedCamera = value;
                    // The engine is reconfigured before PropertyChanged is raised.
                    SetCamera(this._SelectedCamera);
                    this.RaisePropertyChanged("SelectedCamera");
                }
            }
        }

        public VideoSettingViewModel()
        {
            MirivanAVApi.Instance.VideoDeviceStateChanged += Instance_VideoDeviceStateChanged;
            InitializeInputDevices();
        }

        void Instance_VideoDeviceStateChanged(DeviceInfo deviceInfo, DeviceState state)
        {
            // The camera list is bound to the view, so it is rebuilt on the UI dispatcher.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(InitializeInputDevices));
        }

        private void InitializeInputDevices()
        {
            var devs = AVEngineDevice.Instance.GetVideoCaptureDevices();
            if (devs != null)
            {
                // A null result keeps the old list, and SelectedCamera is not cleared when the
                // list is rebuilt.
                this._Cameras.Clear();
                foreach (DeviceInfo info in devs)
                {
                    this._Cameras.Add(new AudioDevice() { Number = this._Cameras.Count, Id = info.deviceID, Name = info.deviceName });
                }
            }
        }

        private void SetCamera(AudioDevice selectedCamera)
        {
            if (selectedCamera != null)
            {
                // Each result is only written to debug output, and later steps run even when an
                // earlier one fails.
                MirivanReturn res1 = AVEngineDevice.Instance.SetVideoCaptureDeviceByID(selectedCamera.Id);
                MirivanReturn res2 = AVEngineDevice.Instance.SetVideoCaptureFullScreen(true);
                MirivanReturn res4 = MirivanAVApi.Instance.EnableBeautifying(Constants.BeautifyFeature);
                MirivanReturn res5 = MirivanAVApi.Instance.EnableCustomVideoCapture(false);
                // The preview window is set before StartPreview, so the preview renders into
                // Handle.
                MirivanAVApi.Instance.SetLocalView(this.Handle);
                MirivanReturn res6 = MirivanAVApi.Instance.StartPreview();
                Debug.WriteLine(res1 + "|" + res2 + "|" + res4 + "|" + res5 + "|" + res6);
            }
        }
    }
}
