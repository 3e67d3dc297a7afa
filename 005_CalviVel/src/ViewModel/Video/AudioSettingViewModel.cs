/*
 * Lists audio input and output endpoints reported by AVEngineDevice and forwards output selection,
 * volume changes and the mix switch to the Mirivan engine. The constructor subscribes to
 * device-state events, fills both lists, and creates a WaveIn whose DataAvailable handler turns
 * 16-bit samples into the Volume1 level and running min/max values. When an output device changes
 * state, the output list is rebuilt on the UI dispatcher; input events are ignored. Property
 * setters call the engine before raising PropertyChanged, so listeners see settings that have
 * already been applied. The Test command plays an audio file on a thread-pool thread.
 */
using System;
using System.Linq;
using Mirivan.LiveRoom;
using System.Collections.ObjectModel;
using VBoard.Properties;
using CalviVel.Views.Meeting;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;
using NAudio.Wave;
using VPCommonTool.LogHelper;
using System.Diagnostics;
using VBoard.Model;

namespace CalviVel.ViewModel.Video
{
    public class AudioSettingViewModel : NotificationObject
    {
        /// <summary>
        /// Both lists are bound to the view and are refilled in place with Clear and Add, so the
        /// bound collection instance stays the same.
        /// </summary>
        private ObservableCollection<AudioDevice> inputs = new ObservableCollection<AudioDevice>();
        private ObservableCollection<AudioDevice> _Outputs = new ObservableCollection<AudioDevice>();
        /// <summary>
        /// Set directly to the first input during initialisation, which skips the setter's change
        /// notification; the setter itself only stores the value and notifies, and does not switch
        /// the engine's input.
        /// </summary>
        private AudioDevice _SelectedInput;
        private AudioDevice _SelectedOutput;
        /// <summary>
        /// Level in the 0 to 100 range taken from microphone samples; the setter raises no
        /// PropertyChanged.
        /// </summary>
        private double _Volume1;
        private double _MicVolume;
        private double _SpeakerVolume;

        //语音检测波声录制头
        private WaveIn waveIn = null;

        //音频输出波声播放头
        private WaveOut waveOut = null;

        //音频输出流
        private AudioFileReader audioFileReader = null;

        private Random random = null;
        /// <summary>
        /// Running extremes of normalised samples, in the range -1 to 1, starting at 0.
        /// </summary>
        private float maxValue;
        private float minValue;

        public ObservableCollection<AudioDevice> Inputs
        {
            get { return this.inputs; }
        }

        public ObservableCollection<AudioDevice> Outputs
        {
            get { return this._Outputs; }
        }

        public AudioDevice SelectedInput
        {
            get { return _SelectedInput; }
            set
            {
                if (this._SelectedInput != value)
                {
                    this._SelectedInput = value;
                    this.RaisePropertyChanged("SelectedInput");
                }
            }
        }

        public AudioDevice SelectedOutput
        {
            get { return _SelectedOutput; }
            set
            {
                if (this._SelectedOutput != value)
                {
                    this._SelectedOutput = value;
                    // The engine switches device before the notification is raised; a null
                    // selection is ignored by SetOutputDeviceWaveOut.
                    SetOutputDeviceWaveOut(this._SelectedOutput);
                    this.RaisePropertyChanged("SelectedOutput");
                }
            }
        }

        public double Volume1
        {
            get { return _Volume1; }
            set
            {
                if (this._Volume1 != value)
                {
                    this._Volume1 = value;
                }
            }
        }


        public double MicVolume
        {
            get { return _MicVolume; }
            set
            {
                if (this._MicVolume != value)
                {
                    this._MicVolume = value;
                    // The cast truncates toward zero, so a slider value of 37.9 is sent as 37.
                    SetMicVolume((int)this._MicVolume);
                    this.RaisePropertyChanged("MicVolume");
                }
            }
        }


        public double SpeakerVolume
        {
            get { return _SpeakerVolume; }
            set
            {
                if (this._SpeakerVolume != value)
                {
                    this._SpeakerVolume = value;
                    // Truncated the same way as MicVolume and passed on as the play volume.
                    SetSpeakerVolume((int)this._SpeakerVolume);
                    this.RaisePropertyChanged("SpeakerVolume");
                }
            }
        }


        /// <summary>
        /// Each Get returns a new command. Running it plays on a pool thread, which waits until
        /// playback ends, checking every 100 ms.
        /// </summary>
        public ICommand Test
        {
            get
            {
                return new DelegateCommand(() => System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    // Off the UI thread no dispatcher handler logs a failure, so it is logged here.
                    try
                    {
                        audioFileReader = new AudioFileReader(@"D:\Project\HBoard-Document\Music\春天在哪里.mp3");
                        using (var wo = new WaveOut())
                        {
                            // Plays on WaveOut device 1, whichever output is selected.
                            wo.DeviceNumber = 1;
                            wo.DesiredLatency = 100;
                            wo.Init(audioFileReader);
                            wo.Play();
                            // Keeps the pool thread blocked until playback leaves Playing, after
                            // which the using block disposes the player.
                            while (wo.PlaybackState == PlaybackState.Playing)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        LogHelper.Error("试听失败", exc);
                    }
                }));
            }
        }

        /// <summary>
        /// Starts true, but the engine is not told at construction; because the setter acts only on
        /// a change, the first effective change is to false.
        /// </summary>
        private bool isMixed = true;
        public bool IsMixed
        {
            get
            {
                return isMixed; }
            set
            {
                if (this.isMixed != value)
                {
                    this.isMixed = value;
                    this.RaisePropertyChanged("IsMixed");
                    // PropertyChanged is raised before the engine calls, so the property keeps its
                    // new value even if a call below throws and is logged.
                    try
                    {
                        // True sets both play and capture volume to 100 and false sets both to 0.
                        // These calls overwrite the values set through MicVolume and SpeakerVolume
                        // without updating those properties.
                        MirivanAVApi.Instance.SetPlayVolume(Constants.ZEGOAV_PLAYSTREAMID, this.isMixed ? 100 : 0);
                        MirivanAVApi.Instance.SetCaptureVolume(Constants.ZEGOAV_PUBLISHSTREAMID, this.isMixed ? 100 : 0);
                        Debug.WriteLine("sessionID=" + MirivanAVApi.Instance.GetLoggedInSessionID());

                        MirivanAVRoomApi.Instance.EnableMicrophone(Constants.ZEGOAV_PUBLISHSTREAMID, this.isMixed);
                        MirivanAVRoomApi.Instance.EnableSpeaker(Constants.ZEGOAV_PUBLISHSTREAMID, this.isMixed);

                        IsolationManager.Instance.EnableIsolationForTeacher(this.isMixed);
                        LogHelper.Info(string.Format("设置混音：IsEnable={0}", this.isMixed));
                    }
                    catch (Exception exc)
                    {
                        LogHelper.Error("在chkMix_CheckedChanged中修改混音状态失败", exc);
                    }
                }
            }
        }

        public AudioSettingViewModel()
        {
            // Device events can arrive off the UI thread, so the handler marshals its work to the
            // dispatcher.
            MirivanAVApi.Instance.AudioDeviceStateChanged += Instance_AudioDeviceStateChanged;
            InitializeInputDevices();
            InitializeOutputDevices();

            // Uses the default recording device; samples reach the handler only while recording is
            // running.
            waveIn = new WaveIn();
            waveIn.DataAvailable += waveIn_DataAvailable;
        }

        void Instance_AudioDeviceStateChanged(AudioDeviceType deviceType, DeviceInfo deviceInfo, DeviceState state)
        {
            // The output list is bound, so it is rebuilt on the UI thread. Only output-device
            // events trigger a rebuild.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (deviceType == AudioDeviceType.AudioDevice_Output)
                {
                    InitializeOutputDevices();
                }
            }));
        }

        private void InitializeOutputDevices()
        {
            var devs = AVEngineDevice.Instance.GetOutputEndpointDevices();
            if (devs != null)
            {
                // A null result leaves the previous list in place. SelectedOutput is not reset and
                // may still refer to an entry from the old list.
                this._Outputs.Clear();
                foreach (DeviceInfo info in devs)
                {
                    // Number is the count before the add, so entries are numbered 0, 1, 2 in list
                    // order.
                    this._Outputs.Add(new AudioDevice() { Number = this._Outputs.Count, Id = info.deviceID, Name = info.deviceName });
                }
            }
        }

        private void InitializeInputDevices()
        {
            var devs = AVEngineDevice.Instance.GetInputEndpointDevices();
            if (devs != null)
            {
                this.inputs.Clear();
                foreach (DeviceInfo info in devs)
                {
                    var d = new AudioDevice() { Number = this.Inputs.Count, Id = info.deviceID, Name = info.deviceName };
                    this.inputs.Add(d);
                    // The first device listed becomes the selection only when nothing has been
                    // chosen yet.
                    if (this._SelectedInput == null)
                        this._SelectedInput = d;
                }
            }
        }

        void waveIn_DataAvailable(object sender, WaveInEventArgs e)
        {
            // Buffer.Length can be larger than BytesRecorded, which is the number of bytes
            // actually filled.
            LogHelper.Info("收到Wave数据  " + e.Buffer.Length);
            // Reads 16-bit little-endian PCM two bytes at a time, so an odd final byte is left
            // unread.
            for (int index = 0; index < e.BytesRecorded; index += 2)
            {
                // Low byte first: bytes 0x00,0x80 give -32768, which becomes -1.0, and bytes
                // 0xFF,0x7F give 32767, which becomes about 0.99997.
                short sample = (short)((e.Buffer[index + 1] << 8) | e.Buffer[index + 0]);
                float sample32 = sample / 32768f;
                // Volume1 ends as the last positive sample in the buffer times 100, not the peak.
                // For example, 0.25 gives 25.
                if (sample32 > 0)
                    this.Volume1 = sample32 * 100;
                if (sample32 < this.minValue)
                    this.minValue = sample32;
                if (sample32 > this.maxValue)
                    this.maxValue = sample32;
            }
        }

        private void SetSpeakerVolume(int volume)
        {
            MirivanAVApi.Instance.SetPlayVolume(Constants.ZEGOAV_PLAYSTREAMID, volume);
        }

        private void SetMicVolume(int volume)
        {
            MirivanAVApi.Instance.SetCaptureVolume(Constants.ZEGOAV_PUBLISHSTREAMID, volume);
        }

        private void SetOutputDeviceWaveOut(AudioDevice device)
        {
            if (device != null)
            {
                // A null device is ignored, and the engine is addressed by device ID, not by list
                // Number.
                AVEngineDevice.Instance.SetOutputDeviceByID(device.Id);
            }
        }

        private void SetInputDeviceWaveIn(AudioDevice device)
        {
            if (device != null)
            {
                AVEngineDevice.Instance.SetInputDeviceByID(device.Id);
            }
        }
    }
}
