/*
 * Declares the managed entry points into the native MirivanSDK library: publishing and preview,
 * stream playback, audio and video device settings, room messaging and callback registration. None
 * of these methods has a managed body, so each call goes straight to the native export with the
 * same name. Arguments cross in fixed forms. Text goes as a pointer to zero-terminated bytes, bool
 * as one byte, and enums as their integer values. Callback objects, views and buffers go as raw
 * pointers. Playback with extra options follows one handle order:
 * mirivan_stream_extra_info_create, then the add and set calls, then StartPlayingStream, and
 * mirivan_stream_extra_info_destroy last.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using MIRIVAN.AV;

unsafe partial class NativeMethods
{
    /// <summary>
    /// The default marshaling for a C# bool is a four-byte Win32 BOOL. U1 on both the parameter and
    /// the return makes each a single byte, so removing it would change how many bytes are written
    /// and read. The same pairing recurs on every bool in this class.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool asi([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Takes one int by value and returns nothing, so success cannot be seen from the result.
    /// Because SetLastError is true, Marshal.GetLastWin32Error read straight after the call holds
    /// the error code this call left, before any later call overwrites it.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void asj(int value);

    /// <summary>
    /// Only the address of the callback structure crosses. Nothing here keeps that structure alive
    /// or fixed in memory, so the caller must keep it valid and unmoved while the native side may
    /// use it.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ask(MIRIVAN.AUDIOAUX.IMirivanAuxCallback* callback);

    /// <summary>
    /// Same one-byte bool in and out as asi. Unlike aso, which takes the same argument, it reports
    /// a result.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool asl([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Takes a callback pointer but returns void. Unlike the bool-returning setters such as ask,
    /// this call gives no result to show whether the pointer was accepted.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void asn(MIRIVAN.AUDIO_ENCRYPT_DECRYPT.IMirivanAudioEncryptDecryptCallback* callback);

    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aso([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Returns a raw pointer to an AVE.IAudioDataInOutput. No method in this class frees or
    /// releases it, so the pointer only needs a null check before it is dereferenced.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern AVE.IAudioDataInOutput* asp();

    /// <summary>
    /// The one-byte bool comes before the int. Arguments are matched by position, so swapping the
    /// two types in this signature would hand each value to the wrong native parameter.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool asr([MarshalAsAttribute(UnmanagedType.U1)] bool enable, int value);

    /// <summary>
    /// The reverb mode crosses as its underlying integer. The managed enum's numbers must therefore
    /// match the native numbering, or the native side sees a different mode.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ass([MarshalAsAttribute(UnmanagedType.U1)] bool enable, MIRIVAN.AUDIOPROCESSING.MirivanAVAPIAudioReverbMode mode);

    /// <summary>
    /// Takes the handle returned by mirivan_stream_extra_info_create. The url is a pointer to bytes
    /// ending in a zero byte, so a managed string must first be converted to a terminated byte
    /// buffer.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void mirivan_stream_extra_info_add_rtmp_url(MirivanStreamExtraPlayInfo* extraInfo, sbyte* url);

    /// <summary>
    /// Works on the same handle from mirivan_stream_extra_info_create. The parameters buffer must end
    /// in a zero byte, because only a pointer is passed and no length.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void mirivan_stream_extra_info_set_params(MirivanStreamExtraPlayInfo* extraInfo, sbyte* parameters);

    /// <summary>
    /// Pass only a handle obtained from mirivan_stream_extra_info_create. Do not use the handle after
    /// this call, or hand it to StartPlayingStream, add or set afterwards.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void mirivan_stream_extra_info_destroy(MirivanStreamExtraPlayInfo* extraInfo);

    /// <summary>
    /// Bound from MirivanSDK rather than the C runtime. Under the standard strncpy rule, when the
    /// source has count or more bytes before its zero, the destination is not zero-terminated. The
    /// caller must then write the terminator before passing the buffer on. count is unsigned, so a
    /// negative int cast to it becomes very large.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern sbyte* strncpy(sbyte* destination, sbyte* source, uint count);

    /// <summary>
    /// Returns the handle that the mirivan_stream_extra_info functions and StartPlayingStream take. Each handle
    /// obtained here is meant to be passed to mirivan_stream_extra_info_destroy once it is no longer
    /// needed.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern MirivanStreamExtraPlayInfo* mirivan_stream_extra_info_create();

    /// <summary>
    /// The text must be encoded to bytes and followed by a zero byte. For example, three ASCII
    /// characters need a four-byte buffer whose last byte is 0, pinned with fixed for the duration
    /// of the call.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetPlatformInfo(sbyte* text);

    /// <summary>
    /// Same zero-terminated byte form as SetPlatformInfo. There is no length argument, so a missing
    /// terminator makes the native side read past the buffer.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetCustomToken(sbyte* text);

    /// <summary>
    /// Takes no arguments and returns nothing. Its only effect lies on the native side.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void asw();

    /// <summary>
    /// Unlike SetPlatformInfo, this returns a one-byte bool, so a failure to accept the directory
    /// shows in the result.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetLogDir(sbyte* text);

    /// <summary>
    /// Returns a DeviceInfo pointer and writes through deviceCount. The caller must pass the
    /// address of a live int, such as a local taken with the address operator.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern DeviceInfo* asy(int* deviceCount);

    /// <summary>
    /// The size is a 64-bit unsigned value on every platform. A negative long cast to it wraps: -1
    /// arrives as 18446744073709551615.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetLogDirAndSize(sbyte* text, ulong value);

    /// <summary>
    /// Three zero-terminated byte strings, an int and a channel, all matched by position. first,
    /// second and third are easy to swap, since all three share the type sbyte*.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool StartPublishing(sbyte* first, sbyte* second, int flag, sbyte* third, PublishChannelIndex channel);

    /// <summary>
    /// The channel selects which publishing channel the text applies to. The same
    /// PublishChannelIndex appears on most publish and preview calls here.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetPublishStreamExtraInfo(sbyte* text, PublishChannelIndex channel);

    /// <summary>
    /// Passes the scale mode as its integer value and returns nothing, so no result is available to
    /// check.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetCapturePipelineScaleMode(MirivanCapturePipelineScaleMode mode);

    /// <summary>
    /// The device text comes first and the int second. SetPlayVolume takes the same two kinds of
    /// argument in the opposite order.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetMicDeviceVolume(sbyte* text, int value);

    /// <summary>
    /// Only a zero-terminated pointer crosses, with no length.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetConfig(sbyte* text);

    /// <summary>
    /// value is unsigned. An int such as -1 cast to it arrives as 4294967295.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableSelectedAudioRecord(uint value, int first, int second);

    /// <summary>
    /// Same argument order as SetMicDeviceVolume: text first, then int.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetSpeakerDeviceVolume(sbyte* text, int value);

    /// <summary>
    /// Passes the device mode as its integer value and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetAudioDeviceMode(MirivanAVAPIAudioDeviceMode mode);

    /// <summary>
    /// Here the int comes before the text, the reverse of SetMicDeviceVolume and
    /// SetSpeakerDeviceVolume. Both orders compile when pointer and int values are at hand, so the
    /// order must be checked at each call site.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetPlayVolume(int value, sbyte* text);

    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableAEC([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Takes a single zero-terminated byte string and returns a one-byte bool.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool StopPlayingStream(sbyte* text);

    /// <summary>
    /// The cycle is unsigned, so a negative int cast to it becomes a very large value.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetPlayQualityMonitorCycle(uint value);

    /// <summary>
    /// Takes one zero-terminated byte pointer and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void atm(sbyte* text);

    /// <summary>
    /// Bitrate and channel are matched by position. The int is passed unchanged, with no range
    /// check on this side.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetVideoBitrate(int value, PublishChannelIndex channel);

    /// <summary>
    /// Takes no arguments. The one-byte bool result is the only sign of success.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool LogoutRoom();

    /// <summary>
    /// The bool comes before the channel, so the flag applies to one publishing channel at a time.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableCamera([MarshalAsAttribute(UnmanagedType.U1)] bool enable, PublishChannelIndex channel);

    /// <summary>
    /// Unlike GetMicDeviceMute, this returns nothing. Reading the state back takes a separate
    /// GetMicDeviceMute call with the same text.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetMicDeviceMute(sbyte* text, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// The mode and channel both cross as integers. The managed enum numbers must match the native
    /// ones.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetVideoMirrorMode(MirivanVideoMirrorMode mode, PublishChannelIndex channel);

    /// <summary>
    /// Two zero-terminated byte strings of the same type, matched only by position.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetUser(sbyte* first, sbyte* second);

    /// <summary>
    /// length is passed by pointer, so the native side can read and write it. The caller must
    /// supply a valid uint location together with the deviceId buffer.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void att(AudioDeviceType deviceType, sbyte* deviceId, uint* length);

    /// <summary>
    /// Same one-byte bool in and out as EnableAEC.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableAGC([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// view is an untyped pointer passed through unchanged. extraInfo is a handle from
    /// mirivan_stream_extra_info_create and must not be destroyed before this call returns.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool StartPlayingStream(sbyte* streamId, void* view, MirivanStreamExtraPlayInfo* extraInfo);

    /// <summary>
    /// The int comes before the bool. The call returns nothing, so its effect cannot be confirmed
    /// from the result.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void EnableTrafficControl(int value, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// The device type crosses as an integer and the id as a zero-terminated byte string.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetAudioDevice(AudioDeviceType deviceType, sbyte* deviceId);

    /// <summary>
    /// Takes one byte-sized bool and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void EnableCheckPoc([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Returns void, unlike the bool-returning EnableAEC and EnableAGC.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void EnableDTX([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// The target text and channel are positional. Nothing is returned.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetCustomPublishTarget(sbyte* text, PublishChannelIndex channel);

    /// <summary>
    /// The int flag is passed unchanged and a one-byte bool comes back.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetBusinessType(int flag);

    /// <summary>
    /// Takes a DeviceInfo pointer, the same pointer type that asy and avr return. Nothing is
    /// returned.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void auc(DeviceInfo* deviceList);

    /// <summary>
    /// Returns the volume as an int directly, rather than through a pointer argument.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int GetMicDeviceVolume(sbyte* text);

    /// <summary>
    /// data is paired with an explicit dataLength, so the bytes need no zero terminator. dataLength
    /// must not exceed the pinned buffer's size, because only the pointer and the count cross.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aue(uint value, byte* data, int dataLength);

    /// <summary>
    /// 可靠通道通知回调设置
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auf(MIRIVAN.LIVEROOM.IReliableMessageCallback* reliableMessageCallback);

    /// <summary>
    /// StopPreview takes the same channel argument.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool StartPreview(PublishChannelIndex channel);

    /// <summary>
    /// The frame-rate int and channel are positional. No range is checked on this side.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetVideoFPS(int value, PublishChannelIndex channel);

    /// <summary>
    /// An int followed by an enum mode. The mode crosses as its integer value.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetMinVideoBitrateForTrafficControl(int property, MirivanTrafficControlMinVideoBitrateMode mode);

    /// <summary>
    /// Takes an int by value and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetLoopbackVolume(int value);

    /// <summary>
    /// The view pointer comes first and the text second, the reverse of StartPlayingStream, which
    /// takes the stream id before the view.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool UpdatePlayView(void* handle, sbyte* text);

    /// <summary>
    /// Returns an int rather than a bool. The meaning of its values is defined on the native side.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int ActivateAudioPlayStream(sbyte* text, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Both enums cross as integers, in type then category order, followed by the zero-terminated
    /// content. The int result is returned unchanged.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int SendBigRoomMessage(MIRIVAN.ROOM.MirivanMessageType type, MIRIVAN.ROOM.MirivanMessageCategory category, sbyte* messageContent);

    /// <summary>
    /// Only the callback's address crosses. The caller keeps ownership and must keep the structure
    /// valid while it is registered.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool aun(MIRIVAN.LIVEROOM.IAVEngineCallback* callback);

    /// <summary>
    /// IMirivanAudioRecordCallback is named without a namespace, unlike most callback types here,
    /// which are fully qualified.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool auo(IMirivanAudioRecordCallback* callback);

    /// <summary>
    /// Passes the latency mode as an integer and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetLatencyMode(MirivanAVAPILatencyMode mode);

    /// <summary>
    /// Returns void. EnableMixEnginePlayout, which takes the same argument, returns an int.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void EnableMixSystemPlayout([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Reads the mute state for the given text, pairing with SetMicDeviceMute.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool GetMicDeviceMute(sbyte* text);

    /// <summary>
    /// The codec enum and channel cross as integers. The managed enum numbers must match the native
    /// ones.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetVideoCodecId(MirivanVideoCodecAvc codec, PublishChannelIndex channel);

    /// <summary>
    /// Takes one byte-sized bool and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void EnableVAD([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Reads a one-byte bool for the given text, alongside SetSpeakerDeviceMute.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool GetSpeakerDeviceMute(sbyte* text);

    /// <summary>
    /// Four ints and a channel, matched by position. Swapping any two of the ints still compiles,
    /// so their order must follow the native signature.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetPublishWaterMarkRect(int value1, int value2, int value3, int value4, PublishChannelIndex channel);

    /// <summary>
    /// StopAudioVolumeNotify takes the same device type and id pair.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetAudioVolumeNotify(AudioDeviceType deviceType, sbyte* deviceId);

    /// <summary>
    /// Takes no arguments and reports the outcome as a one-byte bool.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool UnInitSDK();

    /// <summary>
    /// Same one-byte bool in and out as the other Enable calls.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableLoopback([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Takes one byte-sized bool and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetVerbose([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Returns the volume as an int, as GetMicDeviceVolume does for the mic.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int GetSpeakerDeviceVolume(sbyte* text);

    /// <summary>
    /// The stream id, flag and layer are positional. The layer enum crosses as its integer value
    /// and the int result is returned unchanged.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int ActivateVideoPlayStream(sbyte* streamId, [MarshalAsAttribute(UnmanagedType.U1)] bool enable, VideoStreamLayer layer);

    /// <summary>
    /// The bool is one byte and nothing is returned. GetSpeakerDeviceMute reads the state back.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetSpeakerDeviceMute(sbyte* streamID, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Returns a raw native string pointer. No call in this class frees it.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern sbyte* GetVersion();

    /// <summary>
    /// Registers a player callback by address. The caller must keep the structure valid while it is
    /// registered.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool ave(MIRIVAN.LIVEROOM.ILivePlayerCallback* playerCallback);

    /// <summary>
    /// Takes the channel count as a plain int. No range is checked on this side.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetAudioChannelCount(int value);

    /// <summary>
    /// Same one-byte marshaling as EnableSpeaker and EnableNoiseSuppress.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableMic([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableNoiseSuppress([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// The result is one byte. A bool declared without U1 would read four bytes.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableSpeaker([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Takes no arguments and returns an int unchanged.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int GetJoinLiveUserID();

    /// <summary>
    /// Same as GetVersion. The result is a raw native string pointer and must be copied out before use.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern sbyte* GetVersion2();

    /// <summary>
    /// Returns void, so registration of the callback cannot be confirmed from the result.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void avl(IMirivanLiveEventCallback* callback);

    /// <summary>
    /// Same text-then-bool form as SetSpeakerDeviceMute. GetSpeakerSimpleMute reads the state back.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetSpeakerSimpleMute(sbyte* text, [MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Same one-byte bool in and out as EnableSpeaker.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetBuiltInSpeakerOn([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Like SendBigRoomMessage, with an extra priority argument. The arguments are positional, so the three enums
    /// must stay in type, category, priority order.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int SendRoomMessage(MIRIVAN.ROOM.MirivanMessageType type, MIRIVAN.ROOM.MirivanMessageCategory category, MIRIVAN.ROOM.MirivanMessagePriority priority, sbyte* messageContent);

    /// <summary>
    /// Returns an int for the given text, pairing with SetSpeakerSimpleVolume.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int GetSpeakerSimpleVolume(sbyte* text);

    /// <summary>
    /// 中继推流状态设置
    ///
    /// 用户可设置中继推流状态变化回调
    /// </summary>
    /// <param name="callback">IRelayCallback 对象</param>
    /// <returns>true 成功 false失败</returns>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool avq(MIRIVAN.LIVEROOM.IRelayCallback* callback);

    /// <summary>
    /// Returns a DeviceInfo pointer and writes through index. The caller must pass the address of a
    /// live int.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern DeviceInfo* avr(AudioDeviceType type, int* index);

    /// <summary>
    /// The path is a zero-terminated byte string and applies to one channel. Nothing is returned.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetWaterMarkImagePath(sbyte* text, PublishChannelIndex channel);

    /// <summary>
    /// Reads a one-byte bool for the given text, pairing with SetSpeakerSimpleMute.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool GetSpeakerSimpleMute(sbyte* text);

    /// <summary>
    /// Takes no arguments and returns an int unchanged.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int GetMaxPlayChannelCount();

    /// <summary>
    /// The relay type crosses as an integer and data as a zero-terminated byte string. Unlike aue,
    /// there is no length argument, so data must not contain zero bytes before its end.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int SendRelayData(MIRIVAN.ROOM.MirivanRelayType relayType, sbyte* data);

    /// <summary>
    /// The device text and channel are positional, and a one-byte bool comes back.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetVideoDevice(sbyte* text, PublishChannelIndex channel);

    /// <summary>
    /// Two ints matched by position.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool RespondInviteJoinLiveRequest(int first, int second);

    /// <summary>
    /// user points to a MirivanUser structure whose layout must match the native one field for field.
    /// maxMemberCount is unsigned, so a negative value cast from int arrives as a very large
    /// number.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int SendCustomCommand(MIRIVAN.ROOM.MirivanUser* user, uint maxMemberCount, sbyte* roomID);

    /// <summary>
    /// Pairs with StartPreview and uses the same channel value.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool StopPreview(PublishChannelIndex channel);

    /// <summary>
    /// Two zero-terminated byte strings and an unsigned value. An int of -1 cast to value arrives
    /// as 4294967295.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int SendReliableMessage(sbyte* first, sbyte* second, uint value);

    /// <summary>
    /// Takes the same device type and id pair as SetAudioVolumeNotify.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool StopAudioVolumeNotify(AudioDeviceType deviceType, sbyte* deviceId);

    /// <summary>
    /// Only the callback's address crosses. The caller keeps ownership of the structure.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awc(MIRIVAN.LIVEROOM.IIMCallback* callback);

    /// <summary>
    /// Takes one byte-sized bool and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetUseTestEnv([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// Takes no arguments and returns nothing, so the outcome is not visible from this call.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void UploadLog();

    /// <summary>
    /// view is an untyped pointer passed through unchanged, as in StartPlayingStream and
    /// UpdatePlayView.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetPreviewView(void* view, PublishChannelIndex channel);

    /// <summary>
    /// The strategy enum, an int and the channel are positional. Nothing is returned.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetVideoEncoderRateControlConfig(MirivanVideoEncoderRateControlStrategy strategy, int priorityType, PublishChannelIndex channel);

    /// <summary>
    /// The float result comes back in a floating-point register rather than the integer register.
    /// The declared return type must therefore stay float; declaring it as int would read a
    /// different register.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern float GetSoundLevel(sbyte* text);

    /// <summary>
    /// The view mode enum and channel cross as integers.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetPreviewViewMode(MIRIVAN.LIVEROOM.MirivanVideoViewMode mode, PublishChannelIndex channel);

    /// <summary>
    /// Two one-byte bools of the same type, matched only by position.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetRoomConfig([MarshalAsAttribute(UnmanagedType.U1)] bool first, [MarshalAsAttribute(UnmanagedType.U1)] bool second);

    /// <summary>
    /// Takes one zero-terminated byte string and returns an int unchanged.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int InviteJoinLive(sbyte* text);

    /// <summary>
    /// Takes one zero-terminated byte pointer and returns a one-byte bool.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awl(sbyte* text);

    /// <summary>
    /// Registers a publisher callback by address. The caller must keep the structure valid while it
    /// is registered.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awm(MIRIVAN.LIVEROOM.ILivePublisherCallback* publisherCallback);

    /// <summary>
    /// The parameter named type is a PublishChannelIndex, crossing as its integer value.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool TakeSnapshotPreview(PublishChannelIndex type);

    /// <summary>
    /// The mode comes first and the stream id second, unlike StartPlayingStream, which starts with
    /// the stream id.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetViewMode(MIRIVAN.LIVEROOM.MirivanVideoViewMode mode, sbyte* streamId);

    /// <summary>
    /// Takes an int rather than a bool, so the value is passed as a full four-byte integer.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableAudioCaptureStereo(int value);

    /// <summary>
    /// 设置房间状态、流、质量等回调
    /// </summary>
    /// <param name="roomCallback">响应回调的观察者</param>
    /// <returns>true 成功 false失败</returns>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awq(MIRIVAN.LIVEROOM.IRoomCallback* roomCallback);

    /// <summary>
    /// A byte string, an int and another byte string. The two strings share a type and are matched
    /// only by position.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool awr(sbyte* first, int value, sbyte* second);

    /// <summary>
    /// Takes one zero-terminated byte pointer and returns nothing.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void aws(sbyte* text);

    /// <summary>
    /// Two ints and a channel. Swapping first and second compiles, so the order must follow the
    /// native signature.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetVideoEncodeResolution(int first, int second, PublishChannelIndex channel);

    /// <summary>
    /// The int comes first, then the text, then the channel, which differs from the order
    /// StartPublishing uses.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool StopPublishing(int value, sbyte* text, PublishChannelIndex channel);

    /// <summary>
    /// Same four-int-and-channel shape as SetPublishWaterMarkRect, with the same risk of swapped
    /// positions.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetPreviewWaterMarkRect(int value1, int value2, int value3, int value4, PublishChannelIndex channel);

    /// <summary>
    /// The one-byte bool comes first and the channel second.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnablePreviewMirror([MarshalAsAttribute(UnmanagedType.U1)] bool enable, PublishChannelIndex channel);

    /// <summary>
    /// Same text-then-int order as SetSpeakerDeviceVolume.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetSpeakerSimpleVolume(sbyte* text, int value);

    /// <summary>
    /// Takes one zero-terminated byte string and returns an int unchanged.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int EndJoinLive(sbyte* text);

    /// <summary>
    /// Same two-int-and-channel shape as SetVideoEncodeResolution.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetVideoCaptureResolution(int first, int second, PublishChannelIndex channel);

    /// <summary>
    /// Returns a float, so the same register rule as GetSoundLevel applies.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern float GetCaptureSoundLevel();

    /// <summary>
    /// Two ints matched by position, the same shape as RespondInviteJoinLiveRequest.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetRespondJoinLiveReq(int first, int second);

    /// <summary>
    /// Returns void, so registration of the callback cannot be confirmed from the result.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axc(IMirivanDeviceStateCallback* callback);

    /// <summary>
    /// The bitrate int is passed unchanged, and a one-byte bool comes back.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool SetAudioBitrate(int value);

    /// <summary>
    /// Uses the same handle from mirivan_stream_extra_info_create, with the same zero-terminated
    /// url rules as the rtmp variant.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void mirivan_stream_extra_info_add_flv_url(MirivanStreamExtraPlayInfo* extraInfo, sbyte* url);

    /// <summary>
    /// Returns void. Only the callback's address crosses.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axe(MIRIVAN.MEDIASIDEINFO.IMirivanMediaSideCallback* callback);

    /// <summary>
    /// Each flag is a one-byte bool, followed by two ints and a channel, all matched by position.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void SetMediaSideFlags([MarshalAsAttribute(UnmanagedType.U1)] bool enableVideoSEI, [MarshalAsAttribute(UnmanagedType.U1)] bool enableAudioSEI, int duration, int elementType, PublishChannelIndex channel);

    /// <summary>
    /// dataLength gives the buffer size explicitly, so data need not be zero-terminated. It must
    /// not exceed the pinned buffer.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axg(byte* data, int dataLength, [MarshalAsAttribute(UnmanagedType.U1)] bool enableAudioData, PublishChannelIndex channel);

    /// <summary>
    /// Returns an int, whereas EnableMixSystemPlayout with the same argument returns void.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int EnableMixEnginePlayout([MarshalAsAttribute(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// config points to a MirivanCompleteMixStreamConfig whose layout must match the native structure
    /// exactly. seq is passed by value and is not changed.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axi(MirivanCompleteMixStreamConfig* config, int seq);

    /// <summary>
    /// Registers a mix-stream callback by address. The result is a one-byte bool.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axj(MIRIVAN.MIXSTREAM.IMirivanMixStreamCallback* callback);

    /// <summary>
    /// 支持多实例，指定推流端设置视频Capture回调。
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axk(AVE.VideoCaptureFactory* factory, PublishChannelIndex type);

    /// <summary>
    /// Takes a factory pointer and a channel, the same form as axk, so each channel can be given
    /// its own factory.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axl(AVE.VideoFilterFactory* factory, PublishChannelIndex type);

    /// <summary>
    /// Only the callback's address crosses. The caller keeps the structure valid and owns it.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool axm(MIRIVAN.EXTERNAL_RENDER.IMirivanExternalRenderCallback2* callback);

    /// <summary>
    /// The one-byte bool comes first, then the render type enum as an integer.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] [return: MarshalAsAttribute(UnmanagedType.U1)] internal static extern bool EnableExternalRender([MarshalAsAttribute(UnmanagedType.U1)] bool enable, VideoExternalRenderType renderType);

    /// <summary>
    /// Three zero-terminated byte strings of one type, matched only by position. The int result is
    /// returned unchanged.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern int RequestLicense(sbyte* first, sbyte* second, sbyte* third);

    /// <summary>
    /// Returns void, so registration of the callback cannot be confirmed from the result.
    /// </summary>
    [DllImport("MirivanSDK", SetLastError = true, CallingConvention = CallingConvention.Cdecl)][SuppressUnmanagedCodeSecurity][MethodImpl(MethodImplOptions.Unmanaged)] internal static extern void axp(MIRIVAN.LICENSE.IMirivanLicenseCallback* callback);
}
