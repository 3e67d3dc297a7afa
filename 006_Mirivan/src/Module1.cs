using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using MIRIVAN.AV;

unsafe partial class Module1
{
    /// <summary>
    /// Each bool here and below is marshalled as UnmanagedType.U1, a single byte matching a native
    /// one-byte bool. Without it the marshaller uses a four-byte Win32 BOOL, so the callee would
    /// read three bytes of stack garbage and the return value could come back true when the native
    /// side returned false.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool asi([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// All entry points use Cdecl, where the caller pops the arguments. On x86, declaring a
    /// different convention than the native export corrupts the stack pointer after every call.
    /// SetLastError makes the runtime save the thread's last error right after the call, so read it
    /// with Marshal.GetLastWin32Error rather than a later native call.
    /// SuppressUnmanagedCodeSecurity skips the permission stack walk on each call, so these members
    /// must stay internal and be reached only through the wrapper.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void asj(int value);

    /// <summary>
    /// The callback is passed as a raw pointer, which the garbage collector neither tracks nor
    /// pins. The memory it points to must not move or be freed while the native side may still use
    /// it.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ask(MIRIVAN.AUDIOAUX.IMirivanAuxCallback* callback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool asl([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// The callback is handed over as a raw pointer. Keep the object it points to alive and at a
    /// fixed address for as long as it is registered.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void asn(MIRIVAN.AUDIO_ENCRYPT_DECRYPT.IMirivanAudioEncryptDecryptCallback* callback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aso([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Returns a raw native pointer with no managed wrapper. Check it for null before calling
    /// through it.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern AVE.IAudioDataInOutput* asp();

    /// <summary>
    /// The bool and int are separate arguments, so their order must match the native signature
    /// exactly. Swapping them still compiles because bool is marshalled as one byte and int as
    /// four, but the values arrive in the wrong parameters.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool asr([MarshalAsAttribute(UnmanagedType.U1)] bool enable, int value);

    /// <summary>
    /// The enum is passed by value as its underlying integer. Its numeric members must match the
    /// native definition one for one.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ass([MarshalAsAttribute(UnmanagedType.U1)] bool enable, MIRIVAN.AUDIOPROCESSING.MirivanAVAPIAudioReverbMode mode);

    /// <summary>
    /// Takes the handle returned by mirivan_stream_extra_info_create. The url is a pointer to bytes
    /// ending in a zero byte, so a managed string must first be converted to a terminated byte
    /// buffer.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void mirivan_stream_extra_info_add_rtmp_url(MirivanStreamExtraPlayInfo* extraInfo, sbyte* url);

    /// <summary>
    /// Works on the same handle from mirivan_stream_extra_info_create. The parameters buffer must end
    /// in a zero byte, because only a pointer is passed and no length.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void mirivan_stream_extra_info_set_params(MirivanStreamExtraPlayInfo* extraInfo, sbyte* parameters);

    /// <summary>
    /// Pass only a handle obtained from mirivan_stream_extra_info_create. Do not use the handle after
    /// this call, or hand it to atv, add or set afterwards.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void mirivan_stream_extra_info_destroy(MirivanStreamExtraPlayInfo* extraInfo);

    /// <summary>
    /// This is the C strncpy. It copies at most count bytes and writes no terminating zero when the
    /// source is count bytes long or longer. For example, copying "abcdef" with count 4 leaves
    /// "abcd" with no terminator. Callers must reserve one extra byte and set it to zero
    /// themselves. When the source is shorter than count, the rest of destination is filled with
    /// zero bytes.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern sbyte* strncpy(sbyte* destination, sbyte* source, uint count);

    /// <summary>
    /// Returns the handle that the mirivan_stream_extra_info functions and atv take. Each handle
    /// obtained here is meant to be passed to mirivan_stream_extra_info_destroy once it is no longer
    /// needed.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern MirivanStreamExtraPlayInfo* mirivan_stream_extra_info_create();

    /// <summary>
    /// Text arguments are sbyte pointers, not managed strings, so no marshalling or encoding
    /// happens automatically. The buffer must end in a zero byte and stay fixed, for example inside
    /// a fixed block, until the call returns.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void asu(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void asv(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void asw();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool asx(sbyte* text);

    /// <summary>
    /// The entry count is written through deviceCount. Read no more than that many DeviceInfo
    /// entries from the returned pointer, and treat a null return or a count of zero as an empty
    /// list.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern DeviceInfo* asy(int* deviceCount);

    /// <summary>
    /// The value is a 64-bit ulong on both 32-bit and 64-bit processes. The native parameter must
    /// also be an unsigned 64-bit integer, or the arguments after it shift.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool asz(sbyte* text, ulong value);

    /// <summary>
    /// Three text pointers and an int are passed in a fixed positional order ahead of the channel.
    /// Each text buffer must end in a zero byte.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ata(sbyte* first, sbyte* second, int flag, sbyte* third, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atb(sbyte* text, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void atc(MirivanCapturePipelineScaleMode mode);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void atd(sbyte* text, int value);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void ate(sbyte* text);

    /// <summary>
    /// The uint and two ints are positional. A negative managed int reaches the native side
    /// unchanged as a signed value.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atf(uint value, int first, int second);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void atg(sbyte* text, int value);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void ath(MirivanAVAPIAudioDeviceMode mode);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ati(int value, sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atj([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atk(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atl(uint value);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void atm(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atn(int value, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ato();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atp([MarshalAsAttribute(UnmanagedType.U1)] bool enable, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void atq(sbyte* text, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atr(MirivanVideoMirrorMode mode, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ats(sbyte* first, sbyte* second);

    /// <summary>
    /// deviceId and length are both pointers into caller memory. length must point to a writable
    /// uint, and its value after the call may differ from the value passed in.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void att(AudioDeviceType deviceType, sbyte* deviceId, uint* length);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atu([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// view is an untyped pointer passed through unchanged. extraInfo is a handle from
    /// mirivan_stream_extra_info_create and must not be destroyed before this call returns.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atv(sbyte* streamId, void* view, MirivanStreamExtraPlayInfo* extraInfo);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void atw(int value, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool atx(AudioDeviceType deviceType, sbyte* deviceId);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aty([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void atz([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aua(sbyte* text, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aub(int flag);

    /// <summary>
    /// Takes a DeviceInfo list pointer of the kind returned by asy and avr. Do not read from that
    /// pointer after this call.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void auc(DeviceInfo* deviceList);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int aud(sbyte* text);

    /// <summary>
    /// dataLength must not exceed the number of bytes readable at data. Only a pointer is passed,
    /// so the native side relies on this length to know where the buffer ends.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aue(uint value, byte* data, int dataLength);

    /// <summary>
    /// 可靠通道通知回调设置
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auf(MIRIVAN.LIVEROOM.IReliableMessageCallback* reliableMessageCallback);

    /// <summary>
    /// PublishChannelIndex selects which publishing channel the call applies to. Its values must
    /// match the native channel numbering.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aug(PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auh(int value, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aui(int property, MirivanTrafficControlMinVideoBitrateMode mode);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void auj(int value);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auk(void* handle, sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int aul(sbyte* text, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Returns an int instead of a bool, so success is not a simple true or false. The message
    /// content must end in a zero byte.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int aum(MIRIVAN.ROOM.MirivanMessageType type, MIRIVAN.ROOM.MirivanMessageCategory category, sbyte* messageContent);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aun(MIRIVAN.LIVEROOM.IAVEngineCallback* callback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auo(IMirivanAudioRecordCallback* callback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aup(MirivanAVAPILatencyMode mode);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void auq([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aur(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aus(MirivanVideoCodecAvc codec, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aut([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auu(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void auv(int value1, int value2, int value3, int value4, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auw(AudioDeviceType deviceType, sbyte* deviceId);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aux();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auy([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void auz([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int ava(sbyte* text);

    /// <summary>
    /// Returns an int. The layer enum is passed by value and must match the native enum numbering.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int avb(sbyte* streamId, [MarshalAsAttribute(UnmanagedType.U1)] bool enable, VideoStreamLayer layer);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void avc(sbyte* streamID, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Returns a pointer to a native byte string, not a managed string. Convert it with
    /// Marshal.PtrToStringAnsi or similar, check it for null first, and do not free it from managed
    /// code.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern sbyte* avd();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ave(MIRIVAN.LIVEROOM.ILivePlayerCallback* playerCallback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void avf(int value);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avg([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avh([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avi([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int avj();

    /// <summary>
    /// Same as avd. The result is a raw native string pointer and must be copied out before use.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern sbyte* avk();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void avl(IMirivanLiveEventCallback* callback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void avm(sbyte* text, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avn([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Like aum, with an extra priority argument. The arguments are positional, so the three enums
    /// must stay in type, category, priority order.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int avo(MIRIVAN.ROOM.MirivanMessageType type, MIRIVAN.ROOM.MirivanMessageCategory category, MIRIVAN.ROOM.MirivanMessagePriority priority, sbyte* messageContent);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int avp(sbyte* text);

    /// <summary>
    /// 中继推流状态设置
    ///
    /// 用户可设置中继推流状态变化回调
    /// </summary>
    /// <param name="callback">IRelayCallback 对象</param>
    /// <returns>true 成功 false失败</returns>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avq(MIRIVAN.LIVEROOM.IRelayCallback* callback);

    /// <summary>
    /// The native side writes an int through index. The returned pointer may be null and must be
    /// checked before it is read.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern DeviceInfo* avr(AudioDeviceType type, int* index);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void avs(sbyte* text, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avt(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int avu();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int avv(MIRIVAN.ROOM.MirivanRelayType relayType, sbyte* data);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avw(sbyte* text, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avx(int first, int second);

    /// <summary>
    /// user points to a MirivanUser structure whose layout must match the native one field for field.
    /// maxMemberCount is unsigned, so a negative value cast from int arrives as a very large
    /// number.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int avy(MIRIVAN.ROOM.MirivanUser* user, uint maxMemberCount, sbyte* roomID);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avz(PublishChannelIndex channel);

    /// <summary>
    /// The uint third argument is unsigned 32-bit on both sides.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int awa(sbyte* first, sbyte* second, uint value);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awb(AudioDeviceType deviceType, sbyte* deviceId);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awc(MIRIVAN.LIVEROOM.IIMCallback* callback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void awd([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void awe();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awf(void* view, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void awg(MirivanVideoEncoderRateControlStrategy strategy, int priorityType, PublishChannelIndex channel);

    /// <summary>
    /// Returns a float, which comes back in a floating-point register under Cdecl. Declaring it as
    /// int or double here would read the wrong register.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern float awh(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awi(MIRIVAN.LIVEROOM.MirivanVideoViewMode mode, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void awj([MarshalAsAttribute(UnmanagedType.U1)] bool first, [MarshalAsAttribute(UnmanagedType.U1)] bool second);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int awk(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awl(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awm(MIRIVAN.LIVEROOM.ILivePublisherCallback* publisherCallback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awn(PublishChannelIndex type);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awo(MIRIVAN.LIVEROOM.MirivanVideoViewMode mode, sbyte* streamId);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awp(int value);

    /// <summary>
    /// 设置房间状态、流、质量等回调
    /// </summary>
    /// <param name="roomCallback">响应回调的观察者</param>
    /// <returns>true 成功 false失败</returns>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awq(MIRIVAN.LIVEROOM.IRoomCallback* roomCallback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awr(sbyte* first, int value, sbyte* second);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aws(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awt(int first, int second, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awu(int value, sbyte* text, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void awv(int value1, int value2, int value3, int value4, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aww([MarshalAsAttribute(UnmanagedType.U1)] bool enable, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void awx(sbyte* text, int value);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int awy(sbyte* text);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awz(int first, int second, PublishChannelIndex channel);

    /// <summary>
    /// Returns a float, so the same register rule as awh applies.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern float axa();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axb(int first, int second);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axc(IMirivanDeviceStateCallback* callback);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axd(int value);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void mirivan_stream_extra_info_add_flv_url(MirivanStreamExtraPlayInfo* extraInfo, sbyte* url);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axe(MIRIVAN.MEDIASIDEINFO.IMirivanMediaSideCallback* callback);

    /// <summary>
    /// The two bools are each one byte wide. The duration and elementType ints follow them in
    /// positional order before the channel.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axf([MarshalAsAttribute(UnmanagedType.U1)] bool enableVideoSEI, [MarshalAsAttribute(UnmanagedType.U1)] bool enableAudioSEI, int duration, int elementType, PublishChannelIndex channel);

    /// <summary>
    /// dataLength must not exceed the bytes readable at data, and data must stay fixed until the
    /// call returns.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axg(byte* data, int dataLength, [MarshalAsAttribute(UnmanagedType.U1)] bool enableAudioData, PublishChannelIndex channel);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int axh([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// config points to a MirivanCompleteMixStreamConfig whose layout must match the native structure
    /// exactly. seq is passed by value and is not changed.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axi(MirivanCompleteMixStreamConfig* config, int seq);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axj(MIRIVAN.MIXSTREAM.IMirivanMixStreamCallback* callback);

    /// <summary>
    /// 支持多实例，指定推流端设置视频Capture回调。
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axk(AVE.VideoCaptureFactory* factory, PublishChannelIndex type);

    /// <summary>
    /// Same per-channel rule as axk, for the filter factory.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axl(AVE.VideoFilterFactory* factory, PublishChannelIndex type);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axm(MIRIVAN.EXTERNAL_RENDER.IMirivanExternalRenderCallback2* callback);

    /// <summary>
    /// The renderType enum is passed by value next to a one-byte bool.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axn([MarshalAsAttribute(UnmanagedType.U1)] bool enable, VideoExternalRenderType renderType);

    /// <summary>
    /// Returns an int, and all three text pointers must end in a zero byte.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int axo(sbyte* first, sbyte* second, sbyte* third);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axp(MIRIVAN.LICENSE.IMirivanLicenseCallback* callback);
}
