/*
 * Exercises the Mirivan wrapper classes end to end. Each test instance sets a user, registers one
 * Events object for every callback kind, initialises the SDK and waits for its init callback;
 * Dispose logs out, uninitialises and disposes the room. Callbacks arrive on other threads and are
 * turned into text lines, so tests assert by waiting with Expect for an exact line. The second
 * client in the two-client test is another instance of this class, created in a separate AppDomain
 * through the private constructor and reached by remoting. That is why the class derives from
 * MarshalByRefObject and exposes small public helpers such as Login, Publish and Expect.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Mirivan.AudioAux;
using Mirivan.License;
using Mirivan.LiveRoom;
using Mirivan.MixStream;
using Mirivan.VideoRender;
using Xunit;

namespace CalviVel.Tests.Mirivan
{
    // The wrapper over the SDK stand-in (stubs/mirivan-native). The SDK keeps one session per
    // application domain, so these tests run one after another, with the AV facade's; another
    // client of a room is this class made in a domain of its own. Answers come later, from other
    // threads: each test waits for them.
    [Collection("Mirivan SDK")]
    public class MirivanLiveRoomTests : MarshalByRefObject, IDisposable
    {
        // Every callback writes one line here.
        class Events : IMirivanRoomCallback, IMirivanLivePublisherCallback, IMirivanLivePlayerCallback, IMirivanMixStreamCallback,
            IMirivanIMCallback, IMirivanRenderCallback, IMirivanAuxCallback
        {
            /// <summary>
            /// Expect consumes from this collection, so each line can be waited for only once. All
            /// keeps every line for checks that something never arrived.
            /// </summary>
            readonly BlockingCollection<string> lines = new BlockingCollection<string>();
            public readonly ConcurrentQueue<string> All = new ConcurrentQueue<string>();

            /// <summary>
            /// Both collections are thread-safe, so callbacks on SDK threads may call Add while a
            /// test thread waits.
            /// </summary>
            public void Add(string line) { All.Enqueue(line); lines.Add(line); }

            // Skips other lines until the expected one; fails after 5 s.
            public void Expect(string line)
            {
                string next;
                // Each TryTake waits up to 5000 ms for the next line, so the limit restarts with
                // every unrelated line. A line skipped here cannot be found by a later Expect, so
                // expectations must follow the order of arrival.
                while (lines.TryTake(out next, 5000))
                    if (next == line) return;
                // Assert.Fail throws, which ends the test and names the missing line.
                Assert.Fail("no callback: " + line);
            }

            public void OnInitSDK(int error) => Add("init " + error);
            public void OnLogoutRoom(int errorCode, string roomID) { }
            public void OnKickOut(int reason, string roomID) { }
            public void OnDisconnect(int errorCode, string roomID) { }
            public void OnReconnect(int errorCode, string roomID) { }
            public void OnTempBroken(int errorCode, string roomID) { }
            /// <summary>
            /// The line reads, for example, "MIRIVAN_STREAM_ADDED u1/s1 in room-a": the enum name,
            /// then the user/stream pairs separated by spaces.
            /// </summary>
            public void OnStreamUpdated(MirivanStreamUpdateType type, MirivanStreamInfo[] streamList, string roomID) =>
                Add($"{type} {Streams(streamList)} in {roomID}");
            public void OnStreamExtraInfoUpdated(MirivanStreamInfo[] streamList, string roomID) { }
            public void OnRecvCustomCommand(string userID, string userName, string content, string roomID) =>
                Add($"command from {userID} {userName} in {roomID}: {content}");
            /// <summary>
            /// Only the total count of RTMP, FLV and HLS URLs is logged; the tests expect 0.
            /// </summary>
            public void OnPublishStateUpdate(int stateCode, string streamID, MirivanPublishingStreamInfo info) =>
                Add($"publish {stateCode} {streamID} urls {info.rtmpUrlList.Length + info.flvUrlList.Length + info.hlsUrlList.Length}");
            public void OnJoinLiveRequest(int seq, string fromUserID, string fromUserName, string roomID) { }
            public void OnPublishQualityUpdate(string streamID, int quality, double videoFPS, double videoKBS) { }
            public void OnCaptureVideoSizeChanged(PublishChannelIndex index, int width, int height) { }
            public void OnCaptureVideoFirstFrame(PublishChannelIndex index) { }
            public void OnPlayStateUpdate(int stateCode, string streamID) => Add($"play {stateCode} {streamID}");
            public void OnPlayQualityUpdate(string streamID, int quality, double videoFPS, double videoKBS) { }
            public void OnRecvEndJoinLiveCommand(string fromUserID, string fromUserName, string roomID) { }
            public void OnInviteJoinLiveRequest(int seq, string fromUserID, string fromUserName, string roomID) { }
            public void OnVideoSizeChanged(string streamID, int width, int height) { }
            /// <summary>
            /// Logs the error code, the output stream, the request seq echoed back, and how many
            /// streams were reported missing.
            /// </summary>
            public void OnMixStreamConfigUpdated(int errorCode, string mixStreamID, MirivanMixStreamInfo info) =>
                Add($"mix {errorCode} {mixStreamID} seq {info.requestSeq} missing {info.noExistStreamIDList.Length}");
            /// <summary>
            /// Prints the update type, then a user ID and flag for each user, for example
            /// "MIRIVAN_UPDATE_INCREASE u2 MIRIVAN_USER_ADDED".
            /// </summary>
            public void OnUserUpdate(MirivanUserInfo[] userList, MirivanUserUpdateType type) =>
                Add($"{type} {string.Join(" ", Array.ConvertAll(userList, u => u.userID + " " + u.updateFlag))}");
            public void OnUpdateOnlineCount(int onlineCount, string roomID) { }
            public void OnRecvRoomMessage(string roomID, MirivanRoomMessage[] messageList) { }
            public void OnRecvBigRoomMessage(string roomID, MirivanBigRoomMessage[] messageList) { }

            // A frame is copied into a buffer whose first pixel is not black before.
            IntPtr buffer;
            string frame;
            /// <summary>
            /// The renderer calls this to get a buffer for a frame. It records the size and first
            /// stride for the log line, allocates unmanaged memory of the first plane's length, and
            /// writes -1 into its first four bytes. It returns 3 as the buffer index that
            /// QueueInputBuffer later receives.
            /// </summary>
            public unsafe int DequeueInputBuffer(int width, int height, int* strides, int* byteBufferLens)
            {
                frame = $"{width}x{height} stride {strides[0]}";
                buffer = Marshal.AllocHGlobal(byteBufferLens[0]);
                Marshal.WriteInt32(buffer, -1);
                return 3;
            }
            /// <summary>
            /// Only one buffer exists at a time, so the index is not looked at.
            /// </summary>
            public IntPtr[] GetInputBuffer(int bufferIndex) => new[] { buffer };
            public void QueueInputBuffer(int bufferIndex, string streamID, MirivanVideoPixelFormat format)
            {
                // The pixel is read before the buffer is freed. A value of 0 shows the frame
                // overwrote the -1 written in DequeueInputBuffer.
                Add($"frame {bufferIndex} {streamID} {frame} {format} first pixel {Marshal.ReadInt32(buffer)}");
                Marshal.FreeHGlobal(buffer);
            }
            public void OnAuxCallback(ref AuxDataEx data) => Add("aux");
        }

        /// <summary>
        /// An empty array gives an empty string, which matches Login's default for a room without
        /// streams.
        /// </summary>
        static string Streams(MirivanStreamInfo[] streams) => string.Join(" ", Array.ConvertAll(streams, s => s.userID + "/" + s.streamID));

        // xunit runs shadow copies, and Mono looks for the SDK library beside the copy of
        // Mirivan.dll only: load it from the build output first, where its soname finds it.
        [DllImport("libdl.so.2")] static extern IntPtr dlopen(string file, int mode);
        /// <summary>
        /// CodeBase gives the assembly's location as a URI, and LocalPath turns it into a file path
        /// whose folder holds libMirivanSDK.so.
        /// </summary>
        static MirivanLiveRoomTests() =>
            dlopen(Path.Combine(Path.GetDirectoryName(new Uri(typeof(MirivanLiveRoom).Assembly.CodeBase).LocalPath), "libMirivanSDK.so"), 0x102);

        readonly Events events = new Events();
        readonly MirivanLiveRoom room = new MirivanLiveRoom();

        /// <summary>
        /// xunit uses this public parameterless constructor, so the test's own client is always u1
        /// Ann.
        /// </summary>
        public MirivanLiveRoomTests() : this("u1", "Ann")
        {
        }

        /// <summary>
        /// xunit does not use this private constructor; the two-client test reaches it by
        /// reflection with u2 Bob. The callbacks are registered before InitSDK so that the awaited
        /// "init 0" line reaches events.
        /// </summary>
        MirivanLiveRoomTests(string userID, string userName)
        {
            Assert.True(MirivanLiveRoom.SetUser(userID, userName));
            room.SetRoomCallback(events);
            room.SetIMCallback(events);
            room.SetLivePublisherCallback(events);
            room.SetLivePlayerCallback(events);
            Assert.True(room.InitSDK(7, new byte[] { 1, 2, 3 }));
            events.Expect("init 0");
        }

        public void Dispose()
        {
            // LogoutRoom also runs when a test never logged in or has already logged out; its
            // result is ignored here.
            room.LogoutRoom();
            room.UnInitSDK();
            room.Dispose();
        }

        // Logs in and expects the room's streams (user/stream).
        public void Login(string roomID, string streams = "")
        {
            // The login callback lists the streams already in the room. A client joining a room
            // where someone publishes therefore passes pairs such as "u2/s2".
            Assert.True(room.LoginRoom(roomID, MirivanRoomRole.Anchor, (error, id, list) => events.Add($"login {error} {id} streams {Streams(list)}")));
            events.Expect($"login 0 {roomID} streams {streams}");
        }

        public void Publish(string streamID)
        {
            // The expected state line has 0 URLs.
            room.StartPublishing("title", streamID, MirivanPublishFlag.JoinPublish, "");
            events.Expect($"publish 0 {streamID} urls 0");
        }

        public void Expect(string line) => events.Expect(line);
        public void StopPublishing() => room.StopPublishing();
        public bool Logout() => room.LogoutRoom();

        [Fact]
        public void LoginRoom_GivesTheResultWithTheRoomsStreams_AndLogoutDropsAPendingOne()
        {
            Login("room-a");

            // room-b's login is left pending and then cancelled by LogoutRoom. Its callback must
            // never arrive, while room-c's does.
            Assert.True(room.LoginRoom("room-b", MirivanRoomRole.Audience, (error, id, streams) => events.Add("late login " + id)));
            Assert.True(room.LogoutRoom());
            Assert.True(room.LoginRoom("room-c", MirivanRoomRole.Audience, (error, id, streams) => events.Add("login " + id)));
            events.Expect("login room-c");
            Assert.DoesNotContain("late login room-b", events.All); // answers keep their order: room-b's came first
        }

        [Fact]
        public void TwoClientsOfARoom_HearEachOthersJoinStreamsAndLeave()
        {
            // The SDK keeps one session per domain, so a second AppDomain can act as another user.
            // It reuses this domain's setup so it loads the same assemblies.
            AppDomain domain = AppDomain.CreateDomain("second client", null, AppDomain.CurrentDomain.SetupInformation);
            // CreateInstanceAndUnwrap returns a remoting proxy. The NonPublic binding selects the
            // private (userID, userName) constructor, which sets up the SDK in that domain as u2
            // Bob.
            var bob = (MirivanLiveRoomTests)domain.CreateInstanceAndUnwrap(GetType().Assembly.FullName, GetType().FullName, false,
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "u2", "Bob" }, null, null);
            try
            {
                Login("room-a");
                bob.Login("room-a");
                // Bob joins second and gets a TOTAL update listing u1, while Ann gets an INCREASE
                // for u2.
                bob.Expect("MIRIVAN_UPDATE_TOTAL u1 MIRIVAN_USER_ADDED");
                events.Expect("MIRIVAN_UPDATE_INCREASE u2 MIRIVAN_USER_ADDED");
                Assert.True(room.SendCustomCommand(new[] { new MirivanUser { userID = "u2", userName = "Bob" } }, "hi", (error, id) => { }));
                bob.Expect("command from u1 Ann in room-a: hi");

                Publish("s1");
                bob.Expect("MIRIVAN_STREAM_ADDED u1/s1 in room-a");
                bob.Publish("s2");
                events.Expect("MIRIVAN_STREAM_ADDED u2/s2 in room-a");

                // Ann's logout removes her stream and then herself from Bob's view. Expect
                // enforces that order, since a line skipped first would fail the next wait.
                Assert.True(room.LogoutRoom());
                bob.Expect("MIRIVAN_STREAM_DELETED u1/s1 in room-a");
                bob.Expect("MIRIVAN_UPDATE_INCREASE u1 MIRIVAN_USER_DELETED");
                // When Ann logs back in, the login result carries Bob's still-published s2.
                Login("room-a", "u2/s2");
                bob.Expect("MIRIVAN_UPDATE_INCREASE u1 MIRIVAN_USER_ADDED");

                bob.StopPublishing();
                events.Expect("MIRIVAN_STREAM_DELETED u2/s2 in room-a");
                Assert.True(bob.Logout());
                events.Expect("MIRIVAN_UPDATE_INCREASE u2 MIRIVAN_USER_DELETED");
            }
            finally
            {
                // The call goes through the proxy, so logout and uninit happen in Bob's domain.
                bob.Dispose();   // the domain is not unloaded: Mono can block when the SDK's thread attaches meanwhile
            }
        }

        [Fact]
        public void PublishAndPlay_GiveTheirStateEvents()
        {
            Login("room-a");
            room.StartPublishing("title", "s1", MirivanPublishFlag.JoinPublish, "");
            events.Expect("publish 0 s1 urls 0");

            Assert.True(room.StartPlayingStream("s1", IntPtr.Zero));
            events.Expect("play 0 s1");
            // Playing a stream nobody publishes is still accepted by the call; the failure arrives
            // as state 1 in the callback.
            Assert.True(room.StartPlayingStream("nobody", IntPtr.Zero));
            events.Expect("play 1 nobody");
            Assert.True(room.StopPlayingStream("s1"));
        }

        [Fact]
        public void WhileAStreamIsOn_ItsFramesGoToTheRenderer_AndAuxAudioIsPulled()
        {
            Login("room-a");
            // The encode resolution is set before publishing. The expected frame line shows it as
            // 320x180 with a stride of 1280, which is 320 pixels at 4 bytes each for BGRA32.
            Assert.True(room.SetVideoEncodeResolution(320, 180));
            Publish("s1");
            using (var render = new MirivanExternalVideoRender())
            using (var aux = new MirivanAudioAux())
            {
                // The renderer is hooked up before playing so the first frame passes through
                // Events' buffer methods.
                render.SetExternalVideoRenderCallback(events);
                Assert.True(render.EnableExternalRender(true, MirivanVideoRenderType.MIRIVAN_DECODE_RGB_SERIES));
                Assert.True(room.StartPlayingStream("s1", IntPtr.Zero));
                // Buffer index 3 is the one DequeueInputBuffer returned.
                events.Expect("frame 3 s1 320x180 stride 1280 MIRIVAN_PIXEL_FORMAT_BGRA32 first pixel 0");

                aux.SetAuxCallback(events);
                Assert.True(aux.EnableAux(true));
                // A single aux callback is enough to pass.
                events.Expect("aux");
            }
        }

        [Fact]
        public void CustomCommandAndRoomMessages_GetTheirOwnResults()
        {
            Login("room-a");
            var me = new[] { new MirivanUser { userID = "u1", userName = "Ann" } };
            // Sending to yourself gives both the send result, which carries the room ID, and the
            // received command.
            Assert.True(room.SendCustomCommand(me, "hello", (error, id) => events.Add($"command {error} {id}")));
            events.Expect("command 0 room-a");
            events.Expect("command from u1 Ann in room-a: hello");
            // A user with an empty ID is refused through the return value.
            Assert.False(room.SendCustomCommand(new[] { new MirivanUser { userID = "", userName = "x" } }, "hello", (error, id) => { }));

            // The local function makes a separate result callback for each message, tagged with
            // its name. The two results are expected in send order.
            OnRoomMessageDelegate result(string name) => (error, id, seq, messageID) => events.Add($"{name} {error} {id}");
            Assert.True(room.SendRoomMessage("one", MirivanMessageType.MIRIVAN_MESSAGE_TYPE_TEXT, MirivanMessageCategory.MIRIVAN_MESSAGE_CATEGORY_CHAT, MirivanMessagePriority.MIRIVAN_MESSAGE_PRIORITY_DEFAULT, result("first")));
            Assert.True(room.SendRoomMessage("two", MirivanMessageType.MIRIVAN_MESSAGE_TYPE_TEXT, MirivanMessageCategory.MIRIVAN_MESSAGE_CATEGORY_CHAT, MirivanMessagePriority.MIRIVAN_MESSAGE_PRIORITY_DEFAULT, result("second")));
            events.Expect("first 0 room-a");
            events.Expect("second 0 room-a");
        }

        [Fact]
        public void DeviceLists_ComeBack_AndOnlyListedDevicesCanBeChosen()
        {
            // MIRIVAN_SDK_DEVICE_ROOT points device discovery at a temporary folder laid out like
            // proc and sys.
            string root = Path.Combine(Path.GetTempPath(), "mirivan-devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "proc/asound"));
            Directory.CreateDirectory(Path.Combine(root, "sys/class/video4linux/video0"));
            // Entry 00-00 has playback and capture, and 01-03 has playback only. So the asserts
            // expect only hw:0,0 as a microphone and both hw:0,0 and hw:1,3 as speakers, with the
            // "NN-MM" prefix becoming hw:N,M.
            File.WriteAllText(Path.Combine(root, "proc/asound/pcm"),
                "00-00: ALC892 Analog : ALC892 Analog : playback 1 : capture 1\n01-03: HDMI 0 : HDMI 0 : playback 1\n");
            File.WriteAllText(Path.Combine(root, "sys/class/video4linux/video0/name"), "Board Camera\n");
            Environment.SetEnvironmentVariable("MIRIVAN_SDK_DEVICE_ROOT", root);
            try
            {
                var mics = room.GetAudioDeviceList(AudioDeviceType.AudioDevice_Input);
                var speakers = room.GetAudioDeviceList(AudioDeviceType.AudioDevice_Output);
                var cameras = room.GetVideoDeviceList();
                Assert.Equal(new[] { "hw:0,0 ALC892 Analog" }, Array.ConvertAll(mics, d => d.deviceID + " " + d.deviceName));
                Assert.Equal(new[] { "hw:0,0", "hw:1,3" }, Array.ConvertAll(speakers, d => d.deviceID));
                Assert.Equal(new[] { "/dev/video0 Board Camera" }, Array.ConvertAll(cameras, d => d.deviceID + " " + d.deviceName));

                Assert.True(room.SetAudioDevice(AudioDeviceType.AudioDevice_Input, "hw:0,0"));
                // hw:1,3 is not in the input list, so choosing it as a microphone fails.
                Assert.False(room.SetAudioDevice(AudioDeviceType.AudioDevice_Input, "hw:1,3"));
                Assert.True(room.SetVideoDevice("/dev/video0"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MIRIVAN_SDK_DEVICE_ROOT", null);
                Directory.Delete(root, true);
            }
            // The lists are read again on each call: once the variable is cleared, the camera is
            // gone.
            Assert.Empty(room.GetVideoDeviceList());
        }

        [Fact]
        public void MixStream_AnswersWithItsSeq_AndAnErrorForAStreamNotInTheRoom()
        {
            Login("room-a");
            // s1 is published in the room so it can serve as a mix input.
            room.StartPublishing("title", "s1", MirivanPublishFlag.MixStream, "");
            events.Expect("publish 0 s1 urls 0");
            using (var mix = new MirivanMixStream())
            {
                mix.SetMixStreamCallback(events);
                // Builds a config whose output is "mixed" and whose inputs carry only their stream
                // IDs.
                MirivanCompleteMixStreamConfig config(params string[] inputs) => new MirivanCompleteMixStreamConfig
                {
                    outputStream = "mixed",
                    inputStreamList = Array.ConvertAll(inputs, id => new MirivanMixStreamConfig { streamID = id })
                };
                // The seq passed in, 41, comes back in the callback, which lets a result be
                // matched to its request.
                Assert.True(mix.MixStream(config("s1"), 41));
                events.Expect("mix 0 mixed seq 41 missing 0");
                Assert.True(mix.MixStream(config("s1", "s9"), 42));
                // Adding s9, which nobody publishes, gives error 1, yet noExistStreamIDList stays
                // empty.
                events.Expect("mix 1 mixed seq 42 missing 0");
            }
        }

        [Fact]
        public void License_IsRefused()
        {
            using (var license = new MirivanLicense())
            {
                // RequestLicense returns false at once, and no callback is waited for.
                Assert.False(license.RequestLicense("room-a", "u1", "token", (error, id) => { }));
            }
        }
    }
}
