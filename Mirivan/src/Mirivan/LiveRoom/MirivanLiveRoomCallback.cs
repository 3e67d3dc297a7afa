using System.Runtime.InteropServices;

namespace Mirivan.LiveRoom
{
    /// <summary>
    /// The native callback block of one MirivanLiveRoom (188 bytes, 32-bit layout). Bytes 0-39
    /// are the ten interface sub-objects the SDK is given (0 room, 4 live event, 8 device state,
    /// 12 engine, 16 player, 20 publisher, 24 audio record, 28 IM, 32 relay, 36 reliable
    /// message); each forwarder in NativeMethods gets its sub-object and adds its own offset. The
    /// rest are GCHandle slots and result maps (a GCHandle to a dictionary in 8 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 188)]
    internal struct MirivanLiveRoomCallback
    {
        [FieldOffset(40)] public RoomCallbackRoot roomCallback;
        [FieldOffset(44)] public std.LoginRoomDelegateMap loginMap;
        [FieldOffset(52)] public LockRoot loginCallback;
        [FieldOffset(56)] public std.CustomCommandDelegateMap commandMap;
        [FieldOffset(64)] public LockRoot commandCallback;
        [FieldOffset(68)] public LiveEventCallbackRoot liveEventCallback;
        [FieldOffset(72)] public DeviceStateCallbackRoot avDeviceEventCallback;
        [FieldOffset(76)] public EngineCallbackRoot avEngineCallback;
        [FieldOffset(80)] public PlayerCallbackRoot livePlayerCallback;
        [FieldOffset(84)] public int SeqOfJoinLive;
        [FieldOffset(88)] public JoinLiveResultDelegateRoot joinLiveCallback;
        [FieldOffset(92)] public std.SnapshotDelegateMap snapShotMap;
        [FieldOffset(100)] public LockRoot snapShotCallback;
        [FieldOffset(104)] public PublisherCallbackRoot livePublisherCallback;
        [FieldOffset(108)] public AudioRecordCallbackRoot audioRecordCallback;
        [FieldOffset(112)] public std.PreviewSnapshotDelegateMap previewSnapShotMap;
        [FieldOffset(120)] public LockRoot previewSnapShotCallback;
        [FieldOffset(124)] public std.InviteJoinLiveDelegateMap inviteJoinLiveMap;
        [FieldOffset(132)] public LockRoot inviteJoinLiveCallback;
        [FieldOffset(136)] public IMCallbackRoot iMCallback;
        [FieldOffset(140)] public std.RoomMessageDelegateMap roomMessageMap;
        [FieldOffset(148)] public std.BigRoomMessageDelegateMap bigRoomMessageMap;
        [FieldOffset(156)] public LockRoot roomMessageCallback;
        [FieldOffset(160)] public std.RelayDelegateMap relayMap;
        [FieldOffset(168)] public LockRoot relayCallback;
        [FieldOffset(172)] public ReliableMessageCallbackRoot reliableMessageCallback;
        [FieldOffset(176)] public std.ReliableMessageDelegateMap reliableMessageMap;
        [FieldOffset(184)] public LockRoot reliableCallback;
    }
}
