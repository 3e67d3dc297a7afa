using ZenveDex.Components;
using Mirivan.LiveRoom;

namespace CalviVel.Audio
{
    /// <summary>
    /// Receives audio and video device events raised by the Mirivan SDK.
    /// </summary>
    public class DeviceStateCallback : IMirivanDeviceStateCallback
    {
        public void OnAudioDeviceStateChanged(AudioDeviceType deviceType, DeviceInfo deviceInfo, DeviceState state)
        {
        }

        public void OnAudioVolumeChanged(AudioDeviceType deviceType, string deviceId, VolumeType volumeType, uint volume, bool muted)
        {
        }

        /// <summary>
        /// Explicit interface implementation: calls made through IMirivanDeviceStateCallback reach
        /// this method, not the public one with the same signature.
        /// </summary>
        void IMirivanDeviceStateCallback.OnAudioVolumeChanged(AudioDeviceType deviceType, string deviceId, VolumeType volumeType, uint volume, bool muted)
        {
            
        }


        public void OnDeviceError(string deviceName, int errorCode)
        {
        }

        /// <summary>
        /// Same as above: the SDK calls this version through the interface.
        /// </summary>
        void IMirivanDeviceStateCallback.OnDeviceError(string deviceName, int errorCode)
        {
        }


        /// <summary>
        /// Reports a camera being added, removed or changing state.
        /// </summary>
        public void OnVideoDeviceStateChanged(DeviceInfo deviceInfo, DeviceState state)
        {
        }
    }
}
