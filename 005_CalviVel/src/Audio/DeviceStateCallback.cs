using ZenveDex.Components;
using Mirivan.LiveRoom;
using CalviVel.Utility;

namespace CalviVel.Audio
{
    /// <summary>
    /// Receives audio and video device events raised by the Mirivan SDK.
    /// </summary>
    public class DeviceStateCallback : IMirivanDeviceStateCallback
    {
        public void OnAudioDeviceStateChanged(AudioDeviceType deviceType, DeviceInfo deviceInfo, DeviceState state)
        {
            MirivanAVApi.Instance.RaiseAudioDeviceStateChanged(deviceType, deviceInfo, state);
        }

        public void OnAudioVolumeChanged(AudioDeviceType deviceType, string deviceId, VolumeType volumeType, uint volume, bool muted)
        {
            Logger.Info(string.Format("音量变化：{0} {1} {2} {3} {4}", deviceType, deviceId, volumeType, volume, muted));
        }

        /// <summary>
        /// Explicit interface implementation: calls made through IMirivanDeviceStateCallback reach
        /// this method, not the public one with the same signature.
        /// </summary>
        void IMirivanDeviceStateCallback.OnAudioVolumeChanged(AudioDeviceType deviceType, string deviceId, VolumeType volumeType, uint volume, bool muted)
        {
            this.OnAudioVolumeChanged(deviceType, deviceId, volumeType, volume, muted);
        }


        public void OnDeviceError(string deviceName, int errorCode)
        {
            GlobalLogger.LogMessagePivot(string.Format("设备错误：{0} {1}", deviceName, errorCode));
        }

        /// <summary>
        /// Same as above: the SDK calls this version through the interface.
        /// </summary>
        void IMirivanDeviceStateCallback.OnDeviceError(string deviceName, int errorCode)
        {
            this.OnDeviceError(deviceName, errorCode);
        }


        /// <summary>
        /// Reports a camera being added, removed or changing state.
        /// </summary>
        public void OnVideoDeviceStateChanged(DeviceInfo deviceInfo, DeviceState state)
        {
            MirivanAVApi.Instance.RaiseVideoDeviceStateChanged(deviceInfo, state);
        }
    }
}
