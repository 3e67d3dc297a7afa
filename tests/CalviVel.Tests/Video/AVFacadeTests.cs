using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using Mirivan.LiveRoom;
using VBoard.LiveService;
using VBoard.Properties;
using Xunit;

namespace CalviVel.Tests.Video
{
    // The SDK stand-in keeps one session per application domain: the tests that use it run alone.
    [CollectionDefinition("Mirivan SDK", DisableParallelization = true)]
    public class MirivanSdkCollection
    {
    }

    // The AV facade of the video settings and layouts over 006's room and the SDK stand-in.
    [Collection("Mirivan SDK")]
    public class AVFacadeTests
    {
        // As in the Mirivan tests: load the SDK library from the build output first.
        [DllImport("libdl.so.2")] static extern IntPtr dlopen(string file, int mode);
        /// <summary>
        /// Loads libMirivanSDK.so from the folder of the assembly that holds MirivanLiveRoom.
        /// </summary>
        static AVFacadeTests() =>
            dlopen(Path.Combine(Path.GetDirectoryName(new Uri(typeof(MirivanLiveRoom).Assembly.CodeBase).LocalPath), "libMirivanSDK.so"), 0x102);

        static MirivanAVApi Api => MirivanAVApi.Instance;

        [Fact]
        public void DeviceLists_AndTheCaptureVolume_GoToTheChosenMicrophone()
        {
            // A folder of its own per test, removed in finally.
            string root = Path.Combine(Path.GetTempPath(), "video-devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "proc/asound"));
            // The card numbers become device IDs: "00-00" gives hw:0,0 and "02-00" gives hw:2,0.
            // Only the first line has playback, so it alone is an output.
            File.WriteAllText(Path.Combine(root, "proc/asound/pcm"),
                "00-00: ALC892 Analog : ALC892 Analog : playback 1 : capture 1\n02-00: USB Mic : USB Mic : capture 1\n");
            Environment.SetEnvironmentVariable("MIRIVAN_SDK_DEVICE_ROOT", root);
            try
            {
                var devices = AVEngineDevice.Instance;
                Assert.Equal(new[] { "hw:0,0", "hw:2,0" }, Array.ConvertAll(devices.GetInputEndpointDevices(), d => d.deviceID));
                Assert.Equal(new[] { "ALC892 Analog" }, Array.ConvertAll(devices.GetOutputEndpointDevices(), d => d.deviceName));

                Assert.Equal(MirivanReturn.MIRIVAN_OK, devices.SetInputDeviceByID("hw:2,0"));
                // The volume goes only to the chosen microphone, hw:2,0; the other keeps 100.
                Assert.Equal(MirivanReturn.MIRIVAN_OK, Api.SetCaptureVolume(Constants.ZEGOAV_PUBLISHSTREAMID, 35));
                Assert.Equal(35, Api.Room.GetMicDeviceVolume("hw:2,0"));
                Assert.Equal(100, Api.Room.GetMicDeviceVolume("hw:0,0"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MIRIVAN_SDK_DEVICE_ROOT", null);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void AStreamPlaysInItsWindow_UntilItIsStoppedOrReplaced()
        {
            // The handlers turn state callbacks into lines such as "play 0 s1" and are removed in
            // finally, since the Api instance is shared.
            var events = new BlockingCollection<string>();
            Action<int, string> played = (state, id) => events.Add("play " + state + " " + id);
            Action<int, string> published = (state, id) => events.Add("publish " + state + " " + id);
            Api.PlayStateUpdated += played;
            Api.PublishStateUpdated += published;
            try
            {
                // The login callback reports error 0 and the room ID.
                Assert.True(Api.LoginRoom("room-v", "u9", "Vic", (error, id, streams) => events.Add("login " + error + " " + id)));
                Expect(events, "login 0 room-v");
                Assert.Equal("room-v", Api.GetLoggedInSessionID());
                Api.Room.StartPublishing("title", "s1", MirivanPublishFlag.JoinPublish, "");
                Expect(events, "publish 0 s1");

                var wrapper = new LiveService().MirivanLiveWrapper;
                // Window 1 plays s1, and the play callback reports state 0.
                Assert.True(wrapper.mirivanPlayStream(1, 0, "s1"));
                Expect(events, "play 0 s1");
                Assert.True(wrapper.mirivanPlayStream(1, 0, "gone"));   // the window's s1 stops first
                // A stream nobody publishes reports state 1.
                Expect(events, "play 1 gone");
                // s1 was already stopped when the window switched streams.
                Assert.False(Api.Room.StopPlayingStream("s1"));
                Assert.True(wrapper.mirivanStopPlayStream(1));
                // The window is empty after the first stop, so a second stop fails.
                Assert.False(wrapper.mirivanStopPlayStream(1));
            }
            finally
            {
                Api.PlayStateUpdated -= played;
                Api.PublishStateUpdated -= published;
                Api.LogoutRoom();
            }
            // Logging out clears the session.
            Assert.Null(Api.GetLoggedInSessionID());
        }

        [Fact]
        public void DeviceHotPlug_ReachesTheSettingsThroughTheFacade()
        {
            string root = Path.Combine(Path.GetTempPath(), "video-devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "proc/asound"));
            Directory.CreateDirectory(Path.Combine(root, "sys/class/video4linux/video7"));
            File.WriteAllText(Path.Combine(root, "proc/asound/pcm"), "07-00: ALC892 Analog : ALC892 Analog : playback 1 : capture 1\n");
            File.WriteAllText(Path.Combine(root, "sys/class/video4linux/video7/name"), "Board Camera\n");
            var seen = new BlockingCollection<string>();
            Action<AudioDeviceType, DeviceInfo, DeviceState> audio = (type, info, state) => seen.Add(type + " " + info.deviceID + " " + state);
            Action<DeviceInfo, DeviceState> video = (info, state) => seen.Add("camera " + info.deviceID + " " + info.deviceName + " " + state);
            Api.AudioDeviceStateChanged += audio;
            Api.VideoDeviceStateChanged += video;
            try
            {
                Assert.True(Api.Room.InitSDK(1, new byte[] { 1 }));   // the SDK reports device changes once started
                // Setting the root after the SDK started makes the camera show up as a device
                // change.
                Environment.SetEnvironmentVariable("MIRIVAN_SDK_DEVICE_ROOT", root);
                Expect(seen, "camera /dev/video7 Board Camera Device_Added");

                // A new capture line, card 08, is reported as input hw:8,0, and removing video7's
                // folder reports the camera as deleted.
                File.AppendAllText(Path.Combine(root, "proc/asound/pcm"), "08-00: USB Mic : USB Mic : capture 1\n");
                Directory.Delete(Path.Combine(root, "sys/class/video4linux/video7"), true);
                Expect(seen, "AudioDevice_Input hw:8,0 Device_Added");
                Expect(seen, "camera /dev/video7 Board Camera Device_Deleted");
            }
            finally
            {
                Api.AudioDeviceStateChanged -= audio;
                Api.VideoDeviceStateChanged -= video;
                Environment.SetEnvironmentVariable("MIRIVAN_SDK_DEVICE_ROOT", null);
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Waits up to 5,000 ms for each line and skips lines that do not match. It fails when a
        /// wait runs out before the expected line arrives.
        /// </summary>
        static void Expect(BlockingCollection<string> events, string line)
        {
            string next;
            while (events.TryTake(out next, 5000))
                if (next == line) return;
            Assert.Fail("no callback: " + line);
        }
    }
}
