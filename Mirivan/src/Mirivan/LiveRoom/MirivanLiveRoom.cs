/*
 * Exposes a native audio and video room library to C#: most methods convert their arguments and
 * pass them to a NativeMethods entry point, returning the native result. Strings become native
 * char pointers through NativeMethods.cstr_from_csstr, and managed enums are cast to their MIRIVAN
 * counterparts. Static members set process-wide options such as log directory, user, environment
 * and audio device mode. Instance members cover room login, devices, playing, publishing,
 * join-live requests and messaging. Each instance owns one native callback block, m_pCallback,
 * built in the constructor. Set...Callback methods store listeners in its fields, and request
 * methods register their delegate under the sequence number the native call returns, so a later
 * reply can be matched to it.
 */
using System;
using System.Runtime.InteropServices;

namespace Mirivan.LiveRoom
{
    public partial class MirivanLiveRoom : IDisposable
    {
        /// <summary>
        /// Pointer to the native callback block used by every callback and request method below. It
        /// starts as a null pointer and is replaced in the constructor. Listener setters pass
        /// addresses of its fields, and request methods pass the pointer itself with a sequence
        /// number. It must therefore stay valid for as long as the instance can receive calls.
        /// </summary>
        unsafe private MirivanLiveRoomCallback* m_pCallback = (MirivanLiveRoomCallback*)0;

        /// <summary>
        /// Lock objects for the callback block. The constructor pairs several of them with callback
        /// fields of m_pCallback through NativeMethods.SetLock. Field initializers run before the
        /// constructor body, so these objects are already non-null when they are handed over.
        /// </summary>
        private Object m_pLoginMutex = new Object();
        private Object m_pCustomCommandMutex = new Object();
        private Object m_pSnapShotMutex = new Object();
        private Object m_pInviteJoinLiveMutex = new Object();
        private Object m_pSnapShotPreviewMutex = new Object();
        private Object m_pRoomMessageMutex = new Object();
        private Object m_pCreateConversationMutex = new Object();
        private Object m_pConversationInfoMutex = new Object();
        private Object m_pConversationMessageMutex = new Object();
        private Object m_pRelayMutex = new Object();
        private Object m_pReliableMutex = new Object();

        /// <summary>
        /// Static, so it needs no instance or callback block. The native version pointer goes
        /// through NativeMethods.amb to produce the returned string.
        /// </summary>
        unsafe public static string Version()
        {
            return NativeMethods.amb(NativeMethods.GetVersion());
        }

        /// <summary>
        /// Same path as Version, but reads from NativeMethods.GetVersion2.
        /// </summary>
        unsafe public static string Version2()
        {
            return NativeMethods.amb(NativeMethods.GetVersion2());
        }

        /// <summary>
        /// The MarshalAs attributes on these managed methods only describe a one-byte bool for
        /// marshaling. A C# caller receives the native result as an ordinary bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public static bool SetLogDir(String logDir)
        {
            // The directory is converted to a native char pointer before the call. The result is
            // the native function's own success flag.
            return NativeMethods.SetLogDir(NativeMethods.cstr_from_csstr(logDir));
        }

        [return: MarshalAs(UnmanagedType.I1)]
        unsafe public static bool SetLogDirAndSize(String logDir, ulong logFileSize)
        {
            // logFileSize is passed through unchanged as a 64-bit unsigned value, with no range
            // check here.
            return NativeMethods.SetLogDirAndSize(NativeMethods.cstr_from_csstr(logDir), logFileSize);
        }

        public static void UploadLog()
        {
            NativeMethods.UploadLog();
        }

        public static void SetVerbose([MarshalAs(UnmanagedType.I1)] bool verbose)
        {
            NativeMethods.SetVerbose(verbose);
        }

        public static void SetUseTestEnv([MarshalAs(UnmanagedType.I1)]bool testEnv)
        {
            NativeMethods.SetUseTestEnv((bool)testEnv);
        }

        unsafe public static void SetPlatformInfo(String info)
        {
            // The info string is converted and forwarded. Nothing is returned, so a native failure
            // is not visible to the caller.
            NativeMethods.SetPlatformInfo(NativeMethods.cstr_from_csstr(info));
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetBusinessType(int type)
        {
            return NativeMethods.SetBusinessType(type);
        }

        /// <summary>
        /// Both strings are converted before the single native call, so the ID and the name are
        /// always set together in one step.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetUser(String userID, String userName)
        {
            unsafe
            {
                sbyte* _userid = NativeMethods.cstr_from_csstr(userID);
                sbyte* _username = NativeMethods.cstr_from_csstr(userName);

                return NativeMethods.SetUser(_userid, _username);
            }
        }

        // for room
        [return: MarshalAs(UnmanagedType.I1)]
        public bool UnInitSDK()
        {
            // An instance method, but it forwards to a global native call that takes no reference
            // to this object or its callback block.
            return NativeMethods.UnInitSDK();
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetRoomCallback(IMirivanRoomCallback callback)
        {
            unsafe
            {
                // Stores the listener in the roomCallback field of the native block. The method
                // then reports true without checking anything, so its return value carries no
                // error information. The other listener setters below follow the same pattern.
                NativeMethods.SetRoomCallback(&m_pCallback->roomCallback, callback);
            }
            return true;
        }

        public void SetRoomConfig([MarshalAs(UnmanagedType.I1)] bool audienceCreateRoom, [MarshalAs(UnmanagedType.I1)] bool userStateUpdate)
        {
            // Both flags are forwarded unchanged. The call returns nothing, so it cannot report
            // failure.
            NativeMethods.SetRoomConfig(audienceCreateRoom, userStateUpdate);
        }

        unsafe public void SetCustomToken(String thirdPartyToken)
        {
            // The token is converted and forwarded. Nothing here checks it for null or empty.
            NativeMethods.SetCustomToken(NativeMethods.cstr_from_csstr(thirdPartyToken));
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool LoginRoom(String roomID, MirivanRoomRole role, OnLoginRoomDelegate _delegate)
        {
            // Passes an empty string as the extra third argument to the four-parameter LoginRoom
            // overload. The delegate is handed on unchanged.
            return LoginRoom(roomID, role, "", _delegate);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool LogoutRoom()
        {
            unsafe
            {
                // The login callback slot is cleared before the native logout runs. The clear
                // takes effect even when LogoutRoom then returns false.
                NativeMethods.ClearLoginCallback(m_pCallback);
            }

            return NativeMethods.LogoutRoom();
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SendCustomCommand(MirivanUser[] memberList, String content, OnCustomCommandDelegate _delegate)
        {
            // A null member list returns false without any native call. An empty list also falls
            // through to the final return false, after only the content string has been converted.
            if (memberList != null)
            {
                unsafe
                {
                    sbyte* _content_ptr = NativeMethods.cstr_from_csstr(content);
                    
                    // -1 is the failure marker. It stays -1 unless the native send runs, and it is
                    // set back to -1 explicitly when validation stops the loop.
                    int ret = -1;
                    if (memberList.Length > 0)
                    {
                        // The buffer holds one native MirivanUser per member. The native heap
                        // allocates it, and it is released by the Free call below on every path,
                        // including after a validation failure.
                        sbyte* _member_list_content = (sbyte*)NativeMethods.zenvetix_FallocatorPtrWrapper((uint)(memberList.Length * sizeof(MIRIVAN.ROOM.MirivanUser)));
                        MIRIVAN.ROOM.MirivanUser* _member_list_ptr = (MIRIVAN.ROOM.MirivanUser*)_member_list_content;

                        bool bBreak = false;
                        for (var i = 0; i < memberList.Length; ++i)
                        {
                            // Each user is validated and copied into its native entry in turn.
                            // userID and userName must each be 1 to 63 characters. Example: with
                            // two users where the second name has 64 characters, the loop copies
                            // the first user and the second ID, then sets bBreak and stops.
                            MirivanUser user = (MirivanUser)memberList.GetValue(i);
                            if (user.userID.Length >= 64 || user.userID.Length <= 0)
                            {
                                bBreak = true;
                                break;
                            }
                            // Copies at most 64 bytes of the converted ID to the start of the
                            // current entry.
                            NativeMethods.strncpy((sbyte*)_member_list_ptr, NativeMethods.cstr_from_csstr(user.userID), 64);
                            if (user.userName.Length >= 64 || user.userName.Length <= 0)
                            {
                                bBreak = true;
                                break;
                            }

                            // The name is written from byte 64 of the entry with a limit of 256
                            // bytes. An entry is therefore an ID block followed by a name block.
                            NativeMethods.strncpy((sbyte*)_member_list_ptr + 64, NativeMethods.cstr_from_csstr(user.userName), 256);

                            // The pointer advances by sizeof(MirivanUser) per member. Entry i
                            // therefore starts at i times that size from the base of the buffer,
                            // which is the layout the native call reads.
                            _member_list_ptr += 1;
                        }
                        
                        // The native send runs only when every member passed validation. A single
                        // bad entry means nothing is sent to anyone.
                        if (!bBreak)
                        {
                            // The saved buffer base is passed, not the advanced pointer, so the
                            // native call reads from the first member onward. The count is the
                            // managed array length.
                            ret = NativeMethods.SendCustomCommand((MIRIVAN.ROOM.MirivanUser*)_member_list_content, (uint)memberList.Length, _content_ptr);
                        }
                        else
                        {
                            ret = -1;
                        }

                        // The buffer is freed right after the send and before the delegate is
                        // registered, so nothing in this method uses it afterwards.
                        NativeMethods.Free(_member_list_content);
                        // Any result other than -1 is treated as a sequence number and becomes the
                        // key for the delegate in the custom command table of the callback block.
                        // EndJoinLive registers into the same table.
                        if (ret != -1)
                        {
                            NativeMethods.SetCustomCommandCallback(m_pCallback, ret, _delegate);
                            
                            return true;
                        }

                        return false;
                    }
                }
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetLiveEventCallback(IMirivanLiveEventCallback callback)
        {
            unsafe
            {
                // Stores the listener in liveEventCallback and reports true unconditionally, like
                // SetRoomCallback.
                NativeMethods.SetLiveEventCallback(&m_pCallback->liveEventCallback, callback);
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetDeviceEventCallback(IMirivanDeviceStateCallback callback)
        {
            unsafe
            {
                // Goes through NativeMethods.SetDeviceStateCallback into the avDeviceEventCallback
                // field. Returns true unconditionally.
                NativeMethods.SetDeviceStateCallback(&m_pCallback->avDeviceEventCallback, callback);
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetAVEngineCallback(IMirivanEngineCallback callback)
        {
            unsafe
            {
                // Stores the engine listener in avEngineCallback. Returns true unconditionally.
                NativeMethods.SetEngineCallback(&m_pCallback->avEngineCallback, callback);
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetAudioDevice(AudioDeviceType deviceType, String deviceId)
        {
            unsafe
            {
                // The managed AudioDeviceType is cast to MIRIVAN.AV.AudioDeviceType by numeric
                // value, so a value keeps its meaning only if both enums number their members
                // alike. The other enum casts in this class work the same way.
                return NativeMethods.SetAudioDevice((MIRIVAN.AV.AudioDeviceType)deviceType, NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoDevice(String deviceId, PublishChannelIndex index)
        {
            unsafe
            {
                // The channel index is cast to the native enum. The overload below fixes it to
                // Main.
                return NativeMethods.SetVideoDevice(NativeMethods.cstr_from_csstr(deviceId), (MIRIVAN.AV.PublishChannelIndex)index);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoDevice(String deviceId)
        {
            unsafe
            {
                // The overloads without a PublishChannelIndex parameter pick
                // PublishChannelIndex.Main.
                return NativeMethods.SetVideoDevice(NativeMethods.cstr_from_csstr(deviceId), MIRIVAN.AV.PublishChannelIndex.Main);
            }
        }

        public void EnableMixSystemPlayout([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            // The flag is forwarded unchanged, and the call returns nothing.
            NativeMethods.EnableMixSystemPlayout(enable);
        }

        public int GetMicDeviceVolume(String deviceId)
        {
            unsafe
            {
                // The device getters and setters below convert the device ID on every call. Volume
                // and mute values pass through without clamping or validation.
                return NativeMethods.GetMicDeviceVolume(NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        public void SetMicDeviceVolume(String deviceId, int volume)
        {
            unsafe
            {
                NativeMethods.SetMicDeviceVolume(NativeMethods.cstr_from_csstr(deviceId), volume);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetMicDeviceMute(String deviceId)
        {
            unsafe
            {
                return NativeMethods.GetMicDeviceMute(NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        public void SetMicDeviceMute(String deviceId, [MarshalAs(UnmanagedType.I1)] bool mute)
        {
            unsafe
            {
                NativeMethods.SetMicDeviceMute(NativeMethods.cstr_from_csstr(deviceId), mute);
            }
        }

        public int GetSpeakerDeviceVolume(String deviceId)
        {
            unsafe
            {
                return NativeMethods.GetSpeakerDeviceVolume(NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        public void SetSpeakerDeviceVolume(String deviceId, int volume)
        {
            unsafe
            {
                NativeMethods.SetSpeakerDeviceVolume(NativeMethods.cstr_from_csstr(deviceId), volume);
            }
        }

        public int GetSpeakerSimpleVolume(String deviceId)
        {
            unsafe
            {
                // The Simple variants call separate native entry points from the Device variants
                // above. This wrapper adds only string conversion.
                return NativeMethods.GetSpeakerSimpleVolume(NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        public void SetSpeakerSimpleVolume(String deviceId, int volume)
        {
            unsafe
            {
                NativeMethods.SetSpeakerSimpleVolume(NativeMethods.cstr_from_csstr(deviceId), volume);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetSpeakerDeviceMute(String deviceId)
        {
            unsafe
            {
                return NativeMethods.GetSpeakerDeviceMute(NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        public void SetSpeakerDeviceMute(String deviceId, [MarshalAs(UnmanagedType.I1)] bool mute)
        {
            unsafe
            {
                NativeMethods.SetSpeakerDeviceMute(NativeMethods.cstr_from_csstr(deviceId), mute);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetSpeakerSimpleMute(String deviceId)
        {
            unsafe
            {
                return NativeMethods.GetSpeakerSimpleMute(NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        public void SetSpeakerSimpleMute(String deviceId, [MarshalAs(UnmanagedType.I1)] bool mute)
        {
            unsafe
            {
                NativeMethods.SetSpeakerSimpleMute(NativeMethods.cstr_from_csstr(deviceId), mute);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetAudioVolumeNotify(AudioDeviceType deviceType, String deviceId)
        {
            unsafe
            {
                // The device type and ID are converted the same way as for StopAudioVolumeNotify
                // below, which takes the same pair of arguments.
                return NativeMethods.SetAudioVolumeNotify((MIRIVAN.AV.AudioDeviceType)deviceType, NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool StopAudioVolumeNotify(AudioDeviceType deviceType, String deviceId)
        {
            unsafe
            {
                return NativeMethods.StopAudioVolumeNotify((MIRIVAN.AV.AudioDeviceType)deviceType, NativeMethods.cstr_from_csstr(deviceId));
            }
        }

        public void SetConfig(String config)
        {
            unsafe
            {
                // The whole configuration goes to native code as one converted string. Nothing is
                // parsed here.
                NativeMethods.SetConfig(NativeMethods.cstr_from_csstr(config));
            }
        }
        
        public static int GetMaxPlayChannelCount()
        {
            // Static, unlike the playback methods around it, so it can be queried before an
            // instance exists.
            return NativeMethods.GetMaxPlayChannelCount();
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetLivePlayerCallback(IMirivanLivePlayerCallback callback)
        {
            unsafe
            {
                // Stores the listener in livePlayerCallback. Returns true unconditionally.
                NativeMethods.SetPlayerCallback(&this.m_pCallback->livePlayerCallback, callback);
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool StartPlayingStream(String streamID, IntPtr view, MirivanPlayStreamExtraInfo info)
        {
            unsafe
            {
                // The native extra-info object is created even when info is null. In that case it
                // is passed on with nothing added.
                MirivanStreamExtraPlayInfo* _info = NativeMethods.mirivan_stream_extra_info_create();
                if (info != null)
                {
                    // An empty params string is skipped. A null params, rtmpUrls or flvUrls would
                    // throw on Length, so these must be set whenever info is given.
                    if (info.@params.Length != 0)
                    {
                        NativeMethods.mirivan_stream_extra_info_set_params(_info, NativeMethods.cstr_from_csstr(info.@params));
                    }

                    // The RTMP URLs are added first in array order, then the FLV URLs in their
                    // order.
                    for (var i = 0; i < info.rtmpUrls.Length; ++i)
                    {
                        NativeMethods.mirivan_stream_extra_info_add_rtmp_url(_info, NativeMethods.cstr_from_csstr(info.rtmpUrls[i]));
                    }

                    for (var j = 0; j < info.flvUrls.Length; ++j)
                    {
                        NativeMethods.mirivan_stream_extra_info_add_flv_url(_info, NativeMethods.cstr_from_csstr(info.flvUrls[j]));
                    }
                }
                // The view handle is passed as a raw pointer, so IntPtr.Zero becomes a null
                // pointer.
                bool bReturn = NativeMethods.StartPlayingStream(NativeMethods.cstr_from_csstr(streamID), view.ToPointer(), _info);
                // Destroyed right after the start call whatever its result. Nothing in this class
                // keeps _info beyond this method.
                NativeMethods.mirivan_stream_extra_info_destroy(_info);

                return bReturn;
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool StartPlayingStream(String streamID, IntPtr view)
        {
            // Passes null info. The overload above still creates an empty native extra-info object
            // for it.
            return this.StartPlayingStream(streamID, view, (MirivanPlayStreamExtraInfo)null);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool UpdatePlayView(IntPtr view, String streamID)
        {
            unsafe
            {
                // This method takes the view first and the stream ID second, the reverse of
                // StartPlayingStream.
                return NativeMethods.UpdatePlayView(view.ToPointer(), NativeMethods.cstr_from_csstr(streamID));
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool StopPlayingStream(String streamID)
        {
            unsafe
            {
                return NativeMethods.StopPlayingStream(NativeMethods.cstr_from_csstr(streamID));
            }
        }
        
        [return: MarshalAs(UnmanagedType.I1)]
        public bool RequestJoinLive(OnJoinLiveResultDelegate _delegate)
        {
            unsafe
            {
                // A null delegate fails before any native call, so no join-live request is
                // started.
                if (_delegate == null)
                {
                    return false;
                }
                // The returned value is used as a sequence number. Only positive values count as
                // success.
                int seq = NativeMethods.GetJoinLiveUserID();
                if (seq > 0)
                {
                    // The callback block has a single SeqOfJoinLive field, so this write replaces
                    // the sequence of any earlier request.
                    m_pCallback->SeqOfJoinLive = seq;
                    NativeMethods.SetJoinLiveResultDelegate(&m_pCallback->joinLiveCallback, _delegate);

                    return true;
                }
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool RespondInviteJoinLiveRequest(int seq, int rspResult)
        {
            return NativeMethods.SetRespondJoinLiveReq(seq, rspResult);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableSpeaker([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            return NativeMethods.EnableSpeaker(enable);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetBuiltInSpeakerOn([MarshalAs(UnmanagedType.I1)] bool on)
        {
            return NativeMethods.SetBuiltInSpeakerOn(on);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPlayVolume(int volume, String streamID)
        {
            unsafe
            {
                return NativeMethods.SetPlayVolume(volume, NativeMethods.cstr_from_csstr(streamID));
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPlayVolume(int volume)
        {
            unsafe
            {
                // Passes a null stream ID pointer instead of a converted string. This is the only
                // difference from SetPlayVolume(volume, streamID).
                return NativeMethods.SetPlayVolume(volume, (sbyte*)IntPtr.Zero);
            }
        }

        public float GetSoundLevel(String streamID)
        {
            unsafe
            {
                // The sound level is returned as the native float, with no scaling here.
                return NativeMethods.GetSoundLevel(NativeMethods.cstr_from_csstr(streamID));
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetViewMode(MirivanVideoViewMode mode, String streamID)
        {
            unsafe
            {
                return NativeMethods.SetViewMode((MIRIVAN.LIVEROOM.MirivanVideoViewMode)mode, NativeMethods.cstr_from_csstr(streamID));
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool ActivateAudioPlayStream(String streamID, [MarshalAs(UnmanagedType.I1)] bool active)
        {
            unsafe
            {
                // The native call returns an int, and only exactly 1 maps to true. Zero, negative
                // values and any other value give false.
                return (NativeMethods.ActivateAudioPlayStream(NativeMethods.cstr_from_csstr(streamID), active) == 1) ? true : false;
            }
        }
 
        [return: MarshalAs(UnmanagedType.I1)]
        public bool ActivateVideoPlayStream(String streamID, [MarshalAs(UnmanagedType.I1)] bool active, MirivanVideoStreamLayer videoLayer)
        {
            unsafe
            {
                return (NativeMethods.ActivateVideoPlayStream(NativeMethods.cstr_from_csstr(streamID), active, (MIRIVAN.AV.VideoStreamLayer)videoLayer) == 1) ? true : false;
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool ActivateVideoPlayStream(String streamID, [MarshalAs(UnmanagedType.I1)] bool active)
        {
            unsafe
            {
                // With no layer given, VideoStreamLayer.Auto is used. The result is mapped the
                // same way as in the overload above.
                return (NativeMethods.ActivateVideoPlayStream(NativeMethods.cstr_from_csstr(streamID), active, MIRIVAN.AV.VideoStreamLayer.Auto) == 1) ? true : false;
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPlayQualityMonitorCycle(UInt32 timeInMS)
        {
            // timeInMS is forwarded unchanged. No minimum or maximum is enforced here.
            return NativeMethods.SetPlayQualityMonitorCycle(timeInMS);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableSelectedAudioRecord(MirivanAudioRecordConfig config)
        {
            // A null config returns false without calling native code.
            if (config == null)
            {
                return false;
            }

            // mask is cast to UInt32 before the call. sampleRate and channels go through as given.
            return NativeMethods.EnableSelectedAudioRecord((UInt32)config.mask, config.sampleRate, config.channels);
        }
        
        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetLivePublisherCallback(IMirivanLivePublisherCallback callback)
        {
            unsafe
            {
                // Stores the listener in livePublisherCallback. Returns true unconditionally.
                NativeMethods.SetPublisherCallback(&m_pCallback->livePublisherCallback, callback);
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPreviewView(IntPtr view, PublishChannelIndex index)
        {
            unsafe
            {
                // The preview view handle goes through ToPointer like the play views, so
                // IntPtr.Zero becomes a null pointer.
                return NativeMethods.SetPreviewView(view.ToPointer(), (MIRIVAN.AV.PublishChannelIndex)index);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPreviewView(IntPtr view)
        {
            unsafe
            {
                return NativeMethods.SetPreviewView(view.ToPointer(), MIRIVAN.AV.PublishChannelIndex.Main);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool StartPreview(PublishChannelIndex index)
        {
            // The channel index is cast to the native enum. The parameterless overload below uses
            // Main.
            return NativeMethods.StartPreview((MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool StartPreview()
        {
            return NativeMethods.StartPreview(MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool StopPreview(PublishChannelIndex index)
        {
            return NativeMethods.StopPreview((MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool StopPreview()
        {
            return NativeMethods.StopPreview(MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPublishStreamExtraInfo(String streamExtraInfo, PublishChannelIndex index)
        {
            unsafe
            {
                // The extra info is converted to a native string for the chosen channel. The
                // result is the native success flag.
                return NativeMethods.SetPublishStreamExtraInfo(NativeMethods.cstr_from_csstr(streamExtraInfo), (MIRIVAN.AV.PublishChannelIndex)index);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPublishStreamExtraInfo(String streamExtraInfo)
        {
            unsafe
            {
                return NativeMethods.SetPublishStreamExtraInfo(NativeMethods.cstr_from_csstr(streamExtraInfo), MIRIVAN.AV.PublishChannelIndex.Main);
            }
        }

        public void SetCustomPublishTarget(String customPublishTarget, PublishChannelIndex index)
        {
            unsafe
            {
                NativeMethods.SetCustomPublishTarget(NativeMethods.cstr_from_csstr(customPublishTarget), (MIRIVAN.AV.PublishChannelIndex)index);
            }
        }

        public void SetCustomPublishTarget(String customPublishTarget)
        {
            unsafe
            {
                NativeMethods.SetCustomPublishTarget(NativeMethods.cstr_from_csstr(customPublishTarget), MIRIVAN.AV.PublishChannelIndex.Main);
            }
        }

        public void StartPublishing(String title, String streamID, MirivanPublishFlag flag, String _params, PublishChannelIndex index)
        {
            unsafe
            {
                // All three strings are converted before the call, and flag is passed as its int
                // value. Nothing is returned, so a failure to start is not visible here.
                NativeMethods.StartPublishing(NativeMethods.cstr_from_csstr(title), NativeMethods.cstr_from_csstr(streamID), (int)flag, NativeMethods.cstr_from_csstr(_params), (MIRIVAN.AV.PublishChannelIndex)index);
            }
        }

        public void StartPublishing(String title, String streamID, MirivanPublishFlag flag, String _params)
        {
            unsafe
            {
                NativeMethods.StartPublishing(NativeMethods.cstr_from_csstr(title), NativeMethods.cstr_from_csstr(streamID), (int)flag, NativeMethods.cstr_from_csstr(_params), MIRIVAN.AV.PublishChannelIndex.Main);
            }
        }

        public void StopPublishing(PublishChannelIndex index)
        {
            unsafe
            {
                // The first two native arguments are fixed at 0 and null. Only the channel index
                // varies between the two overloads.
                NativeMethods.StopPublishing(0, null, (MIRIVAN.AV.PublishChannelIndex)index);
            }
        }

        public void StopPublishing()
        {
            unsafe
            {
                NativeMethods.StopPublishing(0, null, MIRIVAN.AV.PublishChannelIndex.Main);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool RespondJoinLiveRequest(int seq, int result)
        {
            return NativeMethods.RespondInviteJoinLiveRequest(seq, result);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool InviteJoinLive(String userID, OnInviteJoinLiveDelegate _delegate)
        {
            // Unlike EndJoinLive, a null delegate is rejected before the invitation is sent.
            if (_delegate == null)
            {
                return false;
            }

            unsafe
            {
                // A positive value is a sequence number that keys the delegate in the
                // invite-join-live table. Zero or a negative value means failure, and nothing is
                // registered.
                int seq = NativeMethods.InviteJoinLive(NativeMethods.cstr_from_csstr(userID));

                if (seq > 0)
                {
                    NativeMethods.SetInviteJoinLiveCallback(m_pCallback, seq, _delegate);

                    return true;
                }
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EndJoinLive(String userID, OnCustomCommandDelegate _delegate)
        {
            unsafe
            {
                // Success depends only on a positive sequence number. The delegate is optional
                // here.
                int seq = NativeMethods.EndJoinLive(NativeMethods.cstr_from_csstr(userID));

                if (seq > 0)
                {
                    if (_delegate != null)
                    {
                        // Registered in the same custom command table that SendCustomCommand uses,
                        // keyed by this sequence.
                        NativeMethods.SetCustomCommandCallback(m_pCallback, seq, _delegate);
                    }

                    return true;
                }
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoBitrate(int bitrate, PublishChannelIndex index)
        {
            // The encoder settings below forward their numbers per channel with no validation or
            // clamping.
            return NativeMethods.SetVideoBitrate(bitrate, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoBitrate(int bitrate)
        {
            return NativeMethods.SetVideoBitrate(bitrate, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoFPS(int fps, PublishChannelIndex index)
        {
            return NativeMethods.SetVideoFPS(fps, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoFPS(int fps)
        {
            return NativeMethods.SetVideoFPS(fps, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoEncodeResolution(int width, int height, PublishChannelIndex index)
        {
            // Width and height are passed as given. There is no check that they are positive.
            return NativeMethods.SetVideoEncodeResolution(width, height, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoEncodeResolution(int width, int height)
        {
            return NativeMethods.SetVideoEncodeResolution(width, height, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoCaptureResolution(int width, int height, PublishChannelIndex index)
        {
            return NativeMethods.SetVideoCaptureResolution(width, height, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoCaptureResolution(int width, int height)
        {
            return NativeMethods.SetVideoCaptureResolution(width, height, MIRIVAN.AV.PublishChannelIndex.Main);
        }
       
        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPreviewViewMode(MirivanVideoViewMode mode, PublishChannelIndex index)
        {
            return NativeMethods.SetPreviewViewMode((MIRIVAN.LIVEROOM.MirivanVideoViewMode)mode, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetPreviewViewMode(MirivanVideoViewMode mode)
        {
            return NativeMethods.SetPreviewViewMode((MIRIVAN.LIVEROOM.MirivanVideoViewMode)mode, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableMic([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            return NativeMethods.EnableMic(enable);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetAudioBitrate(int bitrate)
        {
            return NativeMethods.SetAudioBitrate(bitrate);
        }

        public static void SetAudioDeviceMode(MirivanAudioDeviceMode mode)
        {
            // Static, like the process setup calls, and cast to
            // MIRIVAN.AV.MirivanAVAPIAudioDeviceMode.
            NativeMethods.SetAudioDeviceMode((MIRIVAN.AV.MirivanAVAPIAudioDeviceMode)mode);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableAGC([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            return NativeMethods.EnableAGC(enable);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableAEC([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            return NativeMethods.EnableAEC(enable);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableCamera([MarshalAs(UnmanagedType.I1)] bool enable, PublishChannelIndex index)
        {
            return NativeMethods.EnableCamera(enable, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableCamera([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            return NativeMethods.EnableCamera(enable, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool TakeSnapshotPreview(PublishChannelIndex index, OnPreviewSnapshotDeleage _delegate)
        {
            // The native snapshot is requested first, and the delegate is registered only if that
            // call returned true.
            bool bRet = NativeMethods.TakeSnapshotPreview((MIRIVAN.AV.PublishChannelIndex)index);
            unsafe
            {
                if (bRet)
                {
                    // The channel index cast to int is the key in the preview snapshot table, so
                    // two requests on the same channel use the same key.
                    NativeMethods.SetTakePreviewSnapshotCallback(m_pCallback, (int)index, _delegate);
                }
            }

            return bRet;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool TakeSnapshotPreview(OnPreviewSnapshotDeleage _delegate)
        {
            bool bRet = NativeMethods.TakeSnapshotPreview(MIRIVAN.AV.PublishChannelIndex.Main);
            unsafe
            {
                if (bRet)
                {
                    // Same as the indexed overload, keyed by the integer value of the Main
                    // channel.
                    NativeMethods.SetTakePreviewSnapshotCallback(m_pCallback, (Int32)MIRIVAN.AV.PublishChannelIndex.Main, _delegate);
                }
            }

            return bRet;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableLoopback([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            return NativeMethods.EnableLoopback(enable);
        }

        public void SetLoopbackVolume(int volume)
        {
            NativeMethods.SetLoopbackVolume(volume);
        }

        public float GetCaptureSoundLevel()
        {
            // Returns the native capture level as a float, with no stream ID needed.
            return NativeMethods.GetCaptureSoundLevel();
        }
        
        public void SetWaterMarkImagePath(String filePath, PublishChannelIndex index)
        {
            unsafe
            {
                NativeMethods.SetWaterMarkImagePath(NativeMethods.cstr_from_csstr(filePath), (MIRIVAN.AV.PublishChannelIndex)index);
            }
        }

        public void SetWaterMarkImagePath(String filePath)
        {
            unsafe
            {
                NativeMethods.SetWaterMarkImagePath(NativeMethods.cstr_from_csstr(filePath), MIRIVAN.AV.PublishChannelIndex.Main);
            }
        }

        /// <summary>
        /// The rectangle is given as left, top, right and bottom edges and passed without
        /// validation. The preview variant below takes the same form.
        /// </summary>
        public void SetPublishWaterMarkRect(int left, int top, int right, int bottom, PublishChannelIndex index)
        {
            NativeMethods.SetPublishWaterMarkRect(left, top, right, bottom, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        public void SetPublishWaterMarkRect(int left, int top, int right, int bottom)
        {
            NativeMethods.SetPublishWaterMarkRect(left, top, right, bottom, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        public void SetPreviewWaterMarkRect(int left, int top, int right, int bottom, PublishChannelIndex index)
        {
            NativeMethods.SetPreviewWaterMarkRect(left, top, right, bottom, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        public void SetPreviewWaterMarkRect(int left, int top, int right, int bottom)
        {
            NativeMethods.SetPreviewWaterMarkRect(left, top, right, bottom, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoCodecId(MirivanVideoCodecAvc codecId, PublishChannelIndex index)
        {
            return NativeMethods.SetVideoCodecId((MIRIVAN.AV.MirivanVideoCodecAvc)codecId, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoCodecId(MirivanVideoCodecAvc codecId)
        {
            return NativeMethods.SetVideoCodecId((MIRIVAN.AV.MirivanVideoCodecAvc)codecId, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        public void SetVideoEncoderRateControlConfig(MirivanVideoEncoderRateControlStrategy strategy, int encoderCRF, PublishChannelIndex index)
        {
            // encoderCRF is forwarded as given. The strategy is cast to the native enum.
            NativeMethods.SetVideoEncoderRateControlConfig((MIRIVAN.AV.MirivanVideoEncoderRateControlStrategy)strategy, encoderCRF, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        public void SetVideoEncoderRateControlConfig(MirivanVideoEncoderRateControlStrategy strategy, int encoderCRF)
        {
            NativeMethods.SetVideoEncoderRateControlConfig((MIRIVAN.AV.MirivanVideoEncoderRateControlStrategy)strategy, encoderCRF, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        public void EnableCheckPoc([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            NativeMethods.EnableCheckPoc(enable);
        }

        public void SetCapturePipelineScaleMode(MirivanCapturePipelineScaleMode mode)
        {
            NativeMethods.SetCapturePipelineScaleMode((MIRIVAN.AV.MirivanCapturePipelineScaleMode)mode);
        }

        public void SetLatencyMode(MirivanLatencyMode mode)
        {
            NativeMethods.SetLatencyMode((MIRIVAN.AV.MirivanAVAPILatencyMode)mode);
        }

        public void SetAudioChannelCount(int count)
        {
            NativeMethods.SetAudioChannelCount(count);
        }

        public void EnableDTX([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            NativeMethods.EnableDTX(enable);
        }

        public void EnableVAD([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            NativeMethods.EnableVAD(enable);
        }

        public void EnableTrafficControl(int properties, [MarshalAs(UnmanagedType.I1)] bool enable)
        {
            // properties and enable are both passed straight through, with no check on the
            // properties value.
            NativeMethods.EnableTrafficControl(properties, enable);
        }

        public void SetMinVideoBitrateForTrafficControl(int bitrate, MirivanTrafficControlMinVideoBitrateMode mode)
        {
            NativeMethods.SetMinVideoBitrateForTrafficControl(bitrate, (MIRIVAN.AV.MirivanTrafficControlMinVideoBitrateMode)mode);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableNoiseSuppress([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            return NativeMethods.EnableNoiseSuppress(enable);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnableAudioCaptureStereo(int captureType)
        {
            // captureType is an int forwarded unchanged. No range is checked here.
            return NativeMethods.EnableAudioCaptureStereo(captureType);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnablePreviewMirror([MarshalAs(UnmanagedType.I1)] bool enable, PublishChannelIndex index)
        {
            return NativeMethods.EnablePreviewMirror(enable, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool EnablePreviewMirror([MarshalAs(UnmanagedType.I1)] bool enable)
        {
            return NativeMethods.EnablePreviewMirror(enable, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoMirrorMode(MirivanVideoMirrorMode mode, PublishChannelIndex index)
        {
            return NativeMethods.SetVideoMirrorMode((MIRIVAN.AV.MirivanVideoMirrorMode)mode, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetVideoMirrorMode(MirivanVideoMirrorMode mode)
        {
            return NativeMethods.SetVideoMirrorMode((MIRIVAN.AV.MirivanVideoMirrorMode)mode, MIRIVAN.AV.PublishChannelIndex.Main);
        }

        // for message
        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetIMCallback(IMirivanIMCallback callback)
        {
            unsafe
            {
                // Stores the listener in iMCallback. Returns true unconditionally.
                NativeMethods.SetIMCallback(&m_pCallback->iMCallback, callback);
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SendRoomMessage(String content, MirivanMessageType type, MirivanMessageCategory category, MirivanMessagePriority priority, OnRoomMessageDelegate _delegate)
        {
            unsafe
            {
                // type, category and priority are cast to the MIRIVAN.ROOM enums, and content is
                // converted for the last native argument.
                int ret = NativeMethods.SendRoomMessage((MIRIVAN.ROOM.MirivanMessageType)type, (MIRIVAN.ROOM.MirivanMessageCategory)category, (MIRIVAN.ROOM.MirivanMessagePriority)priority, NativeMethods.cstr_from_csstr(content));
                // A positive result is the sequence that keys the delegate in the room message
                // table. Zero or below returns false, and the delegate is not stored.
                if (ret > 0)
                {
                    NativeMethods.setRoomMessageCallback(m_pCallback, ret, _delegate);

                    return true;
                }
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SendBigRoomMessage(String content, MirivanMessageType type, MirivanMessageCategory category, OnBigRoomMessageDelegate _delegate)
        {
            unsafe
            {
                // Same flow as SendRoomMessage without a priority. The delegate is registered in
                // the big room message table.
                int ret = NativeMethods.SendBigRoomMessage((MIRIVAN.ROOM.MirivanMessageType)type, (MIRIVAN.ROOM.MirivanMessageCategory)category, NativeMethods.cstr_from_csstr(content));
                if (ret > 0)
                {
                    NativeMethods.SetBigRoomMessageCallback(m_pCallback, ret, _delegate);

                    return true;
                }
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SendRelayData(String data, MirivanRelayType type, OnRelayDelegate _delegate)
        {
            unsafe
            {
                // Same sequence-keyed registration as the message methods, into the relay table.
                int ret = NativeMethods.SendRelayData((MIRIVAN.ROOM.MirivanRelayType)type, NativeMethods.cstr_from_csstr(data));
                if (ret > 0)
                {
                    NativeMethods.SetRelayCallback(m_pCallback, ret, _delegate);

                    return true;
                }
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SendReliableMessage(String content, String type, UInt32 lastMsgSeq, OnReliableMessageDelegate _delegate)
        {
            unsafe
            {
                // lastMsgSeq is passed unchanged. A positive return keys the delegate in the
                // reliable message table.
                int ret = NativeMethods.SendReliableMessage(NativeMethods.cstr_from_csstr(content), NativeMethods.cstr_from_csstr(type), lastMsgSeq);
                if (ret > 0)
                {
                    NativeMethods.SetReliableMessageCallback(m_pCallback, ret, _delegate);

                    return true;
                }
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetReliableMessageCallback(IMirivanReliableMessageCallback callback)
        {
            unsafe
            {
                // Takes a listener rather than a per-request delegate and stores it in
                // reliableMessageCallback. Returns true unconditionally.
                NativeMethods.SetReliableMessageCallback(&m_pCallback->reliableMessageCallback, callback);
            }
            return true;
        }

        public MirivanLiveRoom()
        {
            unsafe
            {
                // The native memory for the callback block is allocated first and then constructed
                // in place. The size given here must stay equal to the size passed to
                // delete in the finally block.
                MirivanLiveRoomCallback* pMemory = (MirivanLiveRoomCallback*)(NativeMethods.@new(0xBC));
                // Stays false if zenvetix_Nnew throws, which makes the finally block release the
                // raw memory. Once it is set, the constructed block is kept.
                bool bConstructed = false;
                try
                {
                    // When @new returns null, m_pCallback is set to a null pointer instead of
                    // calling zenvetix_Nnew.
                    m_pCallback = pMemory != null ? NativeMethods.zenvetix_Nnew(pMemory) : (MirivanLiveRoomCallback*)0;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        NativeMethods.delete(pMemory, 0xBC);
                    }
                }

                // The locks are bound only after construction completes. Each SetLock call gets
                // the address of one callback field and the managed object paired with it.
                NativeMethods.SetLock(&m_pCallback->loginCallback, m_pLoginMutex);
                NativeMethods.SetLock(&m_pCallback->commandCallback, m_pCustomCommandMutex);
                NativeMethods.SetLock(&m_pCallback->snapShotCallback, m_pSnapShotMutex);
                NativeMethods.SetLock(&m_pCallback->inviteJoinLiveCallback, m_pInviteJoinLiveMutex);
                NativeMethods.SetLock(&m_pCallback->previewSnapShotCallback, m_pSnapShotPreviewMutex);
                NativeMethods.SetLock(&m_pCallback->roomMessageCallback, m_pRoomMessageMutex);
                NativeMethods.SetLock(&m_pCallback->relayCallback, m_pRelayMutex);
                NativeMethods.SetLock(&m_pCallback->reliableCallback, m_pReliableMutex);
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            // Only the disposing path tears down native state through DestroyInstance. A call with
            // false does nothing.
            if (disposing)
            {
                DestroyInstance();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the runtime from calling a finalizer for this object after explicit disposal.
            GC.SuppressFinalize(this);
        }
    }
}
