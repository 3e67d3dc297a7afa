/*
 * Declares the managed callback contracts of the live room wrapper. The interfaces receive ongoing
 * room, engine, device, player, publisher, audio-record, IM and reliable-message events. The
 * delegates carry one-shot results. Result delegates stored through the NativeMethods Set methods
 * are kept in result maps, keyed by room ID, sequence number or channel index. Each is taken out
 * of its map before it is called, so it fires at most once per request.
 */
using System;
using System.Collections.Generic;

namespace Mirivan.LiveRoom
{
    // The shapes follow the forwarders in NativeMethods that call them.

    public interface IMirivanRoomCallback
    {
        void OnInitSDK(int error);
        void OnLogoutRoom(int errorCode, string roomID);
        void OnKickOut(int reason, string roomID);
        void OnDisconnect(int errorCode, string roomID);
        void OnReconnect(int errorCode, string roomID);
        void OnTempBroken(int errorCode, string roomID);
        /// <summary>
        /// type is MIRIVAN_STREAM_ADDED (2001) or MIRIVAN_STREAM_DELETED (2002).
        /// </summary>
        void OnStreamUpdated(MirivanStreamUpdateType type, MirivanStreamInfo[] streamList, string roomID);
        void OnStreamExtraInfoUpdated(MirivanStreamInfo[] streamList, string roomID);
        void OnRecvCustomCommand(string userID, string userName, string content, string roomID);
    }

    public interface IMirivanEngineCallback
    {
        void OnEngineStart();
        void OnEngineStop();
    }

    public interface IMirivanDeviceStateCallback
    {
        void OnAudioDeviceStateChanged(AudioDeviceType deviceType, DeviceInfo deviceInfo, DeviceState state);
        void OnVideoDeviceStateChanged(DeviceInfo deviceInfo, DeviceState state);
        void OnAudioVolumeChanged(AudioDeviceType deviceType, string deviceId, VolumeType volumeType, uint volume, bool muted);
        void OnDeviceError(string deviceName, int errorCode);
    }

    public interface IMirivanLiveEventCallback
    {
        void OnLiveEvent(int liveEvent, Dictionary<string, string> info);
    }

    public interface IMirivanLivePlayerCallback
    {
        void OnPlayStateUpdate(int stateCode, string streamID);
        void OnPlayQualityUpdate(string streamID, int quality, double videoFPS, double videoKBS);
        void OnRecvEndJoinLiveCommand(string fromUserID, string fromUserName, string roomID);
        void OnInviteJoinLiveRequest(int seq, string fromUserID, string fromUserName, string roomID);
        void OnVideoSizeChanged(string streamID, int width, int height);
    }

    public interface IMirivanLivePublisherCallback
    {
        void OnPublishStateUpdate(int stateCode, string streamID, MirivanPublishingStreamInfo streamInfo);
        void OnJoinLiveRequest(int seq, string fromUserID, string fromUserName, string roomID);
        void OnPublishQualityUpdate(string streamID, int quality, double videoFPS, double videoKBS);
        void OnCaptureVideoSizeChanged(PublishChannelIndex index, int width, int height);
        void OnCaptureVideoFirstFrame(PublishChannelIndex index);
    }

    public interface IMirivanAudioRecordCallback
    {
        void OnAudioRecordCallback(IntPtr data, int dataLength, MirivanAudioRecordConfig config, int bitDepth);
    }

    public interface IMirivanIMCallback
    {
        void OnUserUpdate(MirivanUserInfo[] userList, MirivanUserUpdateType type);
        void OnUpdateOnlineCount(int onlineCount, string roomID);
        void OnRecvRoomMessage(string roomID, MirivanRoomMessage[] messageList);
        void OnRecvBigRoomMessage(string roomID, MirivanBigRoomMessage[] messageList);
    }

    public interface IMirivanReliableMessageCallback
    {
        void OnRecvReliableMessage(string roomID, MirivanReliableMessage message);
    }

    /// <summary>
    /// SetLoginCallback stores this under the room ID, and LiveRoomOnLoginRoom calls it with the
    /// converted stream list; a second login for the same room before the result replaces the first
    /// delegate.
    /// </summary>
    public delegate void OnLoginRoomDelegate(int errorCode, string roomID, MirivanStreamInfo[] streamList);
    /// <summary>
    /// Keyed by seq in SetCustomCommandCallback; LiveRoomOnSendCustomCommand passes the error code
    /// and the decoded room ID.
    /// </summary>
    public delegate void OnCustomCommandDelegate(int errorCode, string roomID);
    public delegate void OnJoinLiveResultDelegate(int result, string fromUserID, string fromUserName);
    /// <summary>
    /// Keyed by seq; ForwardInviteJoinLiveResponse looks it up with the seq the SDK reports but
    /// does not pass that seq on.
    /// </summary>
    public delegate void OnInviteJoinLiveDelegate(int result, string fromUserID, string fromUserName);
    /// <summary>
    /// sendSeq is both the map key and an argument; messageID is numeric here, unlike the string ID
    /// of the big-room variant.
    /// </summary>
    public delegate void OnRoomMessageDelegate(int errorCode, string roomID, int sendSeq, ulong messageID);
    public delegate void OnBigRoomMessageDelegate(int errorCode, string roomID, int sendSeq, string messageID);
    /// <summary>
    /// type arrives as the native relay type, cast straight to MirivanRelayType.
    /// </summary>
    public delegate void OnRelayDelegate(int errorCode, string roomID, int sendSeq, MirivanRelayType type, string relayResult);
    public delegate void OnReliableMessageDelegate(int errorCode, string roomID, int sendSeq, string type, uint latestSeq);
    /// <summary>
    /// Keyed by channel index, so there is one pending preview snapshot per channel; image is the
    /// SDK's pointer, wrapped in an IntPtr.
    /// </summary>
    public delegate void OnPreviewSnapshotDeleage(PublishChannelIndex index, IntPtr image);
    public delegate void OnSnapShotDeleage(IntPtr image, string streamID);
}
