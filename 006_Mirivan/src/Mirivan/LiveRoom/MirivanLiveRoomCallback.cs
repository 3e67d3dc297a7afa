using System.Runtime.InteropServices;

namespace Mirivan.LiveRoom
{
    /// <summary>
    /// The native callback block of one MirivanLiveRoom (188 bytes, 32-bit layout). Bytes 0-39
    /// are the ten interface sub-objects the SDK is given (0 room, 4 live event, 8 device state,
    /// 12 engine, 16 player, 20 publisher, 24 audio record, 28 IM, 32 relay, 36 reliable
    /// message); each forwarder in Module1 gets its sub-object and adds its own offset. The
    /// rest are GCHandle slots and result maps (a GCHandle to a dictionary in 8 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 188)]
    internal struct MirivanLiveRoomCallback
    {
        [FieldOffset(40)] public cl roomCallback;
        [FieldOffset(44)] public std.cj loginMap;
        [FieldOffset(52)] public ci loginCallback;
        [FieldOffset(56)] public std.cg commandMap;
        [FieldOffset(64)] public ci commandCallback;
        [FieldOffset(68)] public cd liveEventCallback;
        [FieldOffset(72)] public ce avDeviceEventCallback;
        [FieldOffset(76)] public cf avEngineCallback;
        [FieldOffset(80)] public cc livePlayerCallback;
        [FieldOffset(84)] public int SeqOfJoinLive;
        [FieldOffset(88)] public cb joinLiveCallback;
        [FieldOffset(92)] public std.bz snapShotMap;
        [FieldOffset(100)] public ci snapShotCallback;
        [FieldOffset(104)] public bw livePublisherCallback;
        [FieldOffset(108)] public bx audioRecordCallback;
        [FieldOffset(112)] public std.bu previewSnapShotMap;
        [FieldOffset(120)] public ci previewSnapShotCallback;
        [FieldOffset(124)] public std.bs inviteJoinLiveMap;
        [FieldOffset(132)] public ci inviteJoinLiveCallback;
        [FieldOffset(136)] public br iMCallback;
        [FieldOffset(140)] public std.bp roomMessageMap;
        [FieldOffset(148)] public std.bn bigRoomMessageMap;
        [FieldOffset(156)] public ci roomMessageCallback;
        [FieldOffset(160)] public std.bl relayMap;
        [FieldOffset(168)] public ci relayCallback;
        [FieldOffset(172)] public bk reliableMessageCallback;
        [FieldOffset(176)] public std.bi reliableMessageMap;
        [FieldOffset(184)] public ci reliableCallback;
    }
}
