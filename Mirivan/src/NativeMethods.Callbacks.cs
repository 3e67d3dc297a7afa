/*
 * Bridges callbacks from the native MirivanSDK library into managed interfaces. Native callback
 * objects hold 32-bit GCHandle values at fixed byte offsets. The Root helpers read, retarget and
 * free those handles. Each forwarding method with a body first checks that the handle's target is
 * non-null, then turns native strings, arrays and structures into managed values and calls the
 * interface method. Many entry points have empty bodies, so those notifications go no further.
 * Allocate and Deallocate share an alignment scheme for large blocks, and ClearLiveRoomCallbacks
 * empties the per-request delegate maps under their locks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class NativeMethods
{

	/// <summary>
	/// Sized native delete export. Deallocate below uses the unsized overload instead.
	/// </summary>
	[DllImport("MirivanSDK", EntryPoint = "mirivan_delete_sized", CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0, uint p1);


	[DllImport("MirivanSDK", EntryPoint = "mirivan_delete", CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0);

	/// <summary>
	/// Only handles the case where a managed IMirivanAuxCallback is attached; otherwise every
	/// output pointer is left exactly as the native caller set it. The handle slot sits 4 bytes
	/// into the native callback object.
	/// </summary>
	internal static unsafe void AuxCallbackOnAuxCallback(Mirivan.AudioAux.MirivanAudioAuxCallback* r, byte* pData, int* pDataLen, int* pSampleRate, int* pNumChannels, byte* pSideInfo, int* pSideInfoLen, bool* bPacket)
	{
		Mirivan.AudioAux.AuxDataEx auxDataEx = null;
		if (!object.ReferenceEquals(AuxCallbackRootGet((AuxCallbackRoot*) ((byte*) r + 4)), null))
		{
			// A fresh AuxDataEx is built for each call, carrying only the raw input buffer
			// addresses. The managed callback fills the remaining fields, and they are copied back
			// below.
			auxDataEx = new Mirivan.AudioAux.AuxDataEx();
			auxDataEx.auxDataBuffer = new IntPtr((void*) pData);
			auxDataEx.mediaSideInfoBuffer = new IntPtr((void*) pSideInfo);
			// Passed by ref, so the callback may swap in a different AuxDataEx instance. The reads
			// that follow use whatever object comes back.
			AuxCallbackRootDeref((AuxCallbackRoot*) ((byte*) r + 4)).OnAuxCallback(ref auxDataEx);
			int auxDataBuferLength = auxDataEx.auxDataBuferLength;
			// The length is written back only when it is 3840 or less. For example, if the
			// callback reports 4000, *pDataLen keeps its previous value, while sample rate and
			// channel count are still written.
			if (auxDataBuferLength <= 3840 && pDataLen != null)
			{
				*pDataLen = auxDataBuferLength;
			}

			if (pSampleRate != null)
			{
				*pSampleRate = auxDataEx.sampleRate;
			}

			if (pNumChannels != null)
			{
				*pNumChannels = auxDataEx.channelCount;
			}

			int mediaSideInfoLength = auxDataEx.mediaSideInfoLength;
			// The side-info length and the packet flag are both gated on the side-info length
			// being 1000 or less. A larger value leaves both outputs untouched, even though
			// bPacket does not depend on the length itself.
			if (mediaSideInfoLength <= 1000)
			{
				if (pSideInfoLen != null)
				{
					*pSideInfoLen = mediaSideInfoLength;
				}

				if (bPacket != null)
				{
					*bPacket = auxDataEx.packet;
				}
			}
		}
	}

	[SecuritySafeCritical]
	internal static unsafe Mirivan.AudioAux.IMirivanAuxCallback AuxCallbackRootDeref(AuxCallbackRoot* r)
	{
		// The slot stores the GCHandle as an int and rebuilds it through IntPtr. Reading Target
		// from a slot zeroed by AuxCallbackRootFree would fail, because a zero IntPtr is not an
		// allocated handle.
		return (Mirivan.AudioAux.IMirivanAuxCallback) ((GCHandle) new IntPtr(*(int*) r)).Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Mirivan.AudioAux.IMirivanAuxCallback AuxCallbackRootGet(AuxCallbackRoot* r)
	{
		// Reads the handle the same way as AuxCallbackRootDeref. AuxCallbackOnAuxCallback uses
		// this form only for its null test before dereferencing.
		return (Mirivan.AudioAux.IMirivanAuxCallback) ((GCHandle) new IntPtr(*(int*) r)).Target;
	}

	[DebuggerStepThrough, SecurityCritical]
	internal unsafe static AuxCallbackRoot* AuxCallbackRootAssign(AuxCallbackRoot* r, Mirivan.AudioAux.IMirivanAuxCallback t)
	{
		// Retargets the handle already stored in the slot rather than allocating a new one. The
		// slot must therefore already hold an allocated handle.
		GCHandle handle = (GCHandle) new IntPtr(*(int*) r);
		handle.Target = t;
		return r;
	}

	/// <summary>
	/// Frees the handle, then zeroes the slot. Any later Get, Deref or Assign on the same slot
	/// would then operate on a zero handle.
	/// </summary>
	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe void AuxCallbackRootFree(AuxCallbackRoot* r)
	{
		((GCHandle) new IntPtr(*(int*) r)).Free();
		*(int*) r = 0;
	}

	[SecuritySafeCritical]
	internal static unsafe Mirivan.AudioCrypt.IMirivanAudioCryptCallback CryptCallbackRootDeref(CryptCallbackRoot* r)
	{
		return (Mirivan.AudioCrypt.IMirivanAudioCryptCallback) ((GCHandle) new IntPtr(*(int*) r)).Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Mirivan.AudioCrypt.IMirivanAudioCryptCallback CryptCallbackRootGet(CryptCallbackRoot* r)
	{
		return (Mirivan.AudioCrypt.IMirivanAudioCryptCallback) ((GCHandle) new IntPtr(*(int*) r)).Target;
	}

	/// <summary>
	/// Same retarget-in-place contract as AuxCallbackRootAssign, but for the crypt callback slot.
	/// </summary>
	[DebuggerStepThrough, SecurityCritical]
	internal unsafe static CryptCallbackRoot* CryptCallbackRootAssign(CryptCallbackRoot* r, Mirivan.AudioCrypt.IMirivanAudioCryptCallback t)
	{
		GCHandle handle = (GCHandle) new IntPtr(*(int*) r);
		handle.Target = t;
		return r;
	}

	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe void CryptCallbackRootFree(CryptCallbackRoot* r)
	{
		((GCHandle) new IntPtr(*(int*) r)).Free();
		*(int*) r = 0;
	}

	/// <summary>
	/// Zeroes a native frame field by field at byte offsets 0 to 16, 24 (a double), and 32 to 40.
	/// Bytes 20 to 23 are not written. It returns the same pointer so it can be used inline.
	/// </summary>
	internal static unsafe AVE.AudioFrame* AudioFrameInit(AVE.AudioFrame* r)
	{
		*(int*) r = 0;
		*(int*) ((byte*) r + 4) = 0;
		*(int*) ((byte*) r + 8) = 0;
		*(int*) ((byte*) r + 12) = 0;
		*(int*) ((byte*) r + 16) = 0;
		*(double*) ((byte*) r + 24) = 0.0;
		*(int*) ((byte*) r + 32) = 0;
		*(int*) ((byte*) r + 36) = 0;
		*(int*) ((byte*) r + 40) = 0;
		return r;
	}

	[SecuritySafeCritical]
	internal static unsafe Mirivan.AudioDevice.MirivanAudioDataImpletion AudioDataRootDeref(AudioDataRoot* r)
	{
		return (Mirivan.AudioDevice.MirivanAudioDataImpletion) ((GCHandle) new IntPtr(*(int*) r)).Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle. The previous target becomes collectable once
	/// nothing else references it.
	/// </summary>
	[DebuggerStepThrough, SecurityCritical]
	internal unsafe static AudioDataRoot* AudioDataRootAssign(AudioDataRoot* r, Mirivan.AudioDevice.MirivanAudioDataImpletion t)
	{
		GCHandle handle = (GCHandle) new IntPtr(*(int*) r);
		handle.Target = t;
		return r;
	}

	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe void AudioDataRootFree(AudioDataRoot* r)
	{
		((GCHandle) new IntPtr(*(int*) r)).Free();
		*(int*) r = 0;
	}

	[SecuritySafeCritical]
	internal static unsafe Mirivan.AudioPrep.IMirivanAudioPrepCallback PrepCallbackRootDeref(PrepCallbackRoot* r)
	{
		return (Mirivan.AudioPrep.IMirivanAudioPrepCallback) ((GCHandle) new IntPtr(*(int*) r)).Target;
	}

	[DebuggerStepThrough, SecurityCritical]
	internal unsafe static PrepCallbackRoot* PrepCallbackRootAssign(PrepCallbackRoot* r, Mirivan.AudioPrep.IMirivanAudioPrepCallback t)
	{
		GCHandle handle = (GCHandle) new IntPtr(*(int*) r);
		handle.Target = t;
		return r;
	}

	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe void PrepCallbackRootFree(PrepCallbackRoot* r)
	{
		((GCHandle) new IntPtr(*(int*) r)).Free();
		*(int*) r = 0;
	}

	/// <summary>
	/// Allocates a GCHandle with a null target and stores its value as an int. This is the step
	/// that makes a later PrepCallbackRootAssign valid on the same slot.
	/// </summary>
	[DebuggerStepThrough, SecuritySafeCritical]
	internal static unsafe PrepCallbackRoot* PrepCallbackRootCreate(PrepCallbackRoot* r)
	{
		*(int*) r = ((IntPtr) GCHandle.Alloc(null)).ToInt32();
		return r;
	}

	/// <summary>
	/// From here through the reliable-message handlers, the bodies are empty. Native notifications
	/// routed to these entry points are accepted and return without reaching any managed callback.
	/// </summary>
	internal static unsafe void AudioRecordOnRecordAudioData(MIRIVAN.AV.IMirivanAudioRecordCallback* r, byte* pData, int data_len, int sample_rate, int num_channels, int bit_depth, uint type)
	{
	}

	internal static unsafe void AudioRecordOnRecordAudioData(MIRIVAN.AV.IMirivanAudioRecordCallback* r, byte* pData, int data_len, int sample_rate, int num_channels, int bit_depth)
	{
	}

	internal static unsafe void DeviceStateOnVideoDeviceStateChanged(MIRIVAN.AV.IMirivanDeviceStateCallback* r, MIRIVAN.AV.DeviceInfo* deviceInfo, MIRIVAN.AV.DeviceState state)
	{
	}

	internal static unsafe void DeviceStateOnAudioVolumeChanged(MIRIVAN.AV.IMirivanDeviceStateCallback* r, MIRIVAN.AV.AudioDeviceType deviceType, sbyte* deviceId, MIRIVAN.AV.VolumeType volumeType, uint volume, [MarshalAs(UnmanagedType.U1)] bool bMuted)
	{
	}

	internal static unsafe void DeviceStateOnDeviceError(MIRIVAN.AV.IMirivanDeviceStateCallback* r, sbyte* deviceName, int errorCode)
	{
	}

	internal static unsafe void RoomOnInitSDK(MIRIVAN.LIVEROOM.IRoomCallback* r, int nError)
	{
	}

	internal static unsafe void RoomOnDisconnect(MIRIVAN.LIVEROOM.IRoomCallback* r, int errorCode, sbyte* pszRoomID)
	{
	}

	internal static unsafe void RoomOnReconnect(MIRIVAN.LIVEROOM.IRoomCallback* r, int errorCode, sbyte* pszRoomID)
	{
	}

	internal static unsafe void RoomOnTempBroken(MIRIVAN.LIVEROOM.IRoomCallback* r, int errorCode, sbyte* pszRoomID)
	{
	}

	internal static unsafe void PlayerOnPlayQualityUpdate(MIRIVAN.LIVEROOM.ILivePlayerCallback* r, sbyte* pszStreamID, int quality, double videoFPS, double videoKBS)
	{
	}

	internal static unsafe void PlayerOnPlayQualityUpdate(MIRIVAN.LIVEROOM.ILivePlayerCallback* r, sbyte* pszStreamID, MIRIVAN.LIVEROOM.MirivanPlayQuality playQuality)
	{
	}

	internal static unsafe void PlayerOnJoinLiveResponse(MIRIVAN.LIVEROOM.ILivePlayerCallback* r, int result, sbyte* pszFromUserId, sbyte* pszFromUserName, int seq)
	{
	}

	internal static unsafe void PlayerOnEndJoinLive(MIRIVAN.LIVEROOM.ILivePlayerCallback* r, sbyte* pszFromUserId, sbyte* pszFromUserName, sbyte* pszRoomID)
	{
	}

	internal static unsafe void PlayerOnInviteJoinLiveRequest(MIRIVAN.LIVEROOM.ILivePlayerCallback* r, int seq, sbyte* pszFromUserId, sbyte* pszFromUserName, sbyte* pszRoomID)
	{
	}

	internal static unsafe void PlayerOnVideoSizeChanged(MIRIVAN.LIVEROOM.ILivePlayerCallback* r, sbyte* pStreamID, int nWidth, int nHeight)
	{
	}

	internal static unsafe void PlayerOnSnapshot(MIRIVAN.LIVEROOM.ILivePlayerCallback* r, void* pImage, sbyte* pszStreamID)
	{
	}

	internal static unsafe void PublisherOnJoinLiveRequest(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, int seq, sbyte* pszFromUserId, sbyte* pszFromUserName, sbyte* pszRoomID)
	{
	}

	internal static unsafe void PublisherOnInviteJoinLiveResponse(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, int result, sbyte* pszFromUserId, sbyte* pszFromUserName, int seq)
	{
	}

	internal static unsafe void PublisherOnEndJoinLive(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, int result, int seq, sbyte* pszRoomID)
	{
	}

	internal static unsafe void PublisherOnPublishQualityUpdate(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, sbyte* pszStreamID, int quality, double videoFPS, double videoKBS)
	{
	}

	internal static unsafe void PublisherOnPublishQualityInfoUpdate(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, sbyte* pszStreamID, MIRIVAN.LIVEROOM.MirivanPublishQuality publishQuality)
	{
	}

	internal static unsafe void PublisherOnCaptureVideoSizeChanged(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, int nWidth, int nHeight)
	{
	}

	internal static unsafe void PublisherOnCaptureVideoSizeChanged(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, MIRIVAN.AV.PublishChannelIndex index, int nWidth, int nHegith)
	{
	}

	internal static unsafe void PublisherOnPreviewSnapshot(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, void* pImage)
	{
	}

	internal static unsafe void PublisherOnPreviewSnapshot(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, MIRIVAN.AV.PublishChannelIndex index, void* pImage)
	{
	}

	internal static unsafe void PublisherOnAuxCallback(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, byte* pData, int* pDataLen, int* pSampleRate, int* pNumChannels)
	{
	}

	internal static unsafe void PublisherOnMixStream(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, MIRIVAN.AV.MirivanMixStreamResult* result, sbyte* pszMixStreamID, int seq)
	{
	}

	internal static unsafe void PublisherOnRelayCDNStateUpdate(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, sbyte* streamID, MIRIVAN.AV.MirivanStreamRelayCDNInfo* statesInfo, uint statesInfoCount)
	{
	}

	internal static unsafe void PublisherOnUpdateMixStreamConfig(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, int errorCode, sbyte* streamID, int seq)
	{
	}

	internal static unsafe void PublisherOnCaptureVideoFirstFrame(MIRIVAN.LIVEROOM.ILivePublisherCallback* r)
	{
	}

	internal static unsafe void PublisherOnCaptureVideoFirstFrame(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, MIRIVAN.AV.PublishChannelIndex idx)
	{
	}

	internal static unsafe void PublisherOnMixStreamEx(MIRIVAN.LIVEROOM.ILivePublisherCallback* r, uint uiErrorCode, sbyte* pszMixStreamID, MIRIVAN.COMMON.MirivanPublishingStreamInfo* oStreamInfo)
	{
	}

	internal static unsafe void IMOnUpdateOnlineCount(MIRIVAN.LIVEROOM.IIMCallback* r, int onlineCount, sbyte* pszRoomID)
	{
	}

	internal static unsafe void IMOnSendRoomMessage(MIRIVAN.LIVEROOM.IIMCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, ulong messageId)
	{
	}

	internal static unsafe void IMOnCreateConversation(MIRIVAN.LIVEROOM.IIMCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, sbyte* pszConversationID)
	{
	}

	internal static unsafe void IMOnGetConversationInfo(MIRIVAN.LIVEROOM.IIMCallback* r, int errorCode, sbyte* pszRoomID, sbyte* pszConverID, MIRIVAN.ROOM.MirivanConverInfo* pConverInfo, MIRIVAN.ROOM.MirivanUser* pMemberList, uint memberCount)
	{
	}

	internal static unsafe void IMOnSendConversationMessage(MIRIVAN.LIVEROOM.IIMCallback* r, int errorCode, sbyte* pszRoomID, sbyte* pszConverID, int sendSeq, ulong messageId)
	{
	}

	internal static unsafe void IMOnRecvRoomMessage(MIRIVAN.LIVEROOM.IIMCallback* r, MIRIVAN.ROOM.MirivanRoomMessage* pMessageInfo, uint messageCount, sbyte* pszRoomID)
	{
	}

	internal static unsafe void IMOnGetRoomMessage(MIRIVAN.LIVEROOM.IIMCallback* r, int erroCode, MIRIVAN.ROOM.MirivanRoomMessage* pMessageInfo, uint messageCount, sbyte* pszRoomID, [MarshalAs(UnmanagedType.U1)] bool haveMore)
	{
	}

	internal static unsafe void IMOnRecvConversationMessage(MIRIVAN.LIVEROOM.IIMCallback* r, MIRIVAN.ROOM.MirivanConversationMessage* pMessageInfo, sbyte* pszConversationID, sbyte* pszRoomID)
	{
	}

	internal static unsafe void IMOnSendBigRoomMessage(MIRIVAN.LIVEROOM.IIMCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, sbyte* pszmessageID)
	{
	}

	internal static unsafe void IMOnRecvBigRoomMessage(MIRIVAN.LIVEROOM.IIMCallback* r, MIRIVAN.ROOM.MirivanBigRoomMessage* pMessageInfo, uint messageCount, sbyte* pszRoomID)
	{
	}

	internal static unsafe void RelayOnRelay(MIRIVAN.LIVEROOM.IRelayCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, MIRIVAN.ROOM.MirivanRelayType type, sbyte* pszRelayResult)
	{
	}

	internal static unsafe void ReliableMessageOnSendReliableMessage(MIRIVAN.LIVEROOM.IReliableMessageCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, sbyte* pszMsgType, uint latestSeq)
	{
	}

	internal static unsafe void ReliableMessageOnRecvReliableMessage(MIRIVAN.LIVEROOM.IReliableMessageCallback* r, sbyte* pszRoomID, MIRIVAN.ROOM.MirivanReliableMessage* message)
	{
	}

	internal static unsafe void ReliableMessageOnGetReliableMessage(MIRIVAN.LIVEROOM.IReliableMessageCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, MIRIVAN.ROOM.MirivanReliableMessage* messageList, uint messageCount)
	{
	}

	internal static unsafe void ReliableMessageOnUpdateReliableMessageInfo(MIRIVAN.LIVEROOM.IReliableMessageCallback* r, sbyte* pszRoomID, MIRIVAN.ROOM.MirivanReliableMessageInfo* messageInfoList, uint messageInfoCount)
	{
	}

	/// <summary>
	/// Two-pointer delete overload with an empty body.
	/// </summary>
	internal unsafe static void delete(void* A_0, void* A_1)
	{
	}

	/// <summary>
	/// Returns null for a zero count. Otherwise it allocates count times size bytes. Requests of
	/// 4096 bytes or more with alignment requested get a 32-byte-aligned block whose raw address is
	/// stored just before it, for Deallocate to recover.
	/// </summary>
	internal unsafe static void* Allocate(uint _Count, uint _Sz, [MarshalAs(UnmanagedType.U1)] bool _Try_aligned_allocation)
	{
		if (_Count == 0U)
		{
			return (void*)0;
		}
		// Checks, by division, whether count times size would exceed uint range before the
		// multiplication below.
		if (uint.MaxValue / _Sz < _Count)
		{
			NativeMethods.asw();
		}
		void* result;
		uint num = _Count * _Sz;
		if (_Try_aligned_allocation && 4096U <= num)
		{
			// The 35 spare bytes cover up to 31 bytes of alignment shift plus the 4-byte slot for
			// the raw pointer. The comparison after it catches wraparound of the addition.
			uint num2 = num + 35U;
			if (num2 <= num)
			{
				NativeMethods.asw();
			}
			void* num3 = NativeMethods.@new(num2);
			if (num3 == null)
			{
				NativeMethods._invalid_parameter_noinfo_noreturn();
			}
			// Rounds up to a multiple of 32 with the mask, leaving at least 4 bytes below the
			// result. For example, a raw block at 0x1004 gives 0x1027 masked to 0x1020, and 0x1004
			// is stored at 0x101C.
			result = (void*)((uint)num3 + 35U & 4294967264U);
			*(int*)((byte*)result - 4) = (int)num3;
		}
		else
		{
			result = NativeMethods.@new(num);
			if (result == null)
			{
				NativeMethods._invalid_parameter_noinfo_noreturn();
			}
		}
		return result;
	}

	/// <summary>
	/// Undoes Allocate. Count and size must match the values used when allocating, because the same
	/// 4096-byte threshold decides whether a raw pointer is stored before the block.
	/// </summary>
	internal unsafe static void Deallocate(void* _Ptr, uint _Count, uint _Sz)
	{
		// The same overflow test as Allocate, applied before count times size is computed below.
		if (_Count > uint.MaxValue / _Sz)
		{
			NativeMethods._invalid_parameter_noinfo_noreturn();
		}
		if (4096U <= _Count * _Sz)
		{
			// A large block coming from Allocate's aligned path must sit on a 32-byte boundary, so
			// a non-multiple of 32 is rejected.
			if (((uint)_Ptr & 31) != 0)
			{
				NativeMethods._invalid_parameter_noinfo_noreturn();
			}
			// Recovers the raw address stored 4 bytes before the aligned block. For the 0x1020
			// example it reads 0x1004.
			uint num = (uint)(*(int*)((byte*)_Ptr - 4));
			if (num >= (uint)_Ptr)
			{
				NativeMethods._invalid_parameter_noinfo_noreturn();
			}
			// The gap between aligned and raw address must lie between 4 and 35, the range
			// Allocate can produce. In the example, 0x1020 minus 0x1004 is 28.
			uint num2 = (uint)_Ptr - num;
			if (4U > num2)
			{
				NativeMethods._invalid_parameter_noinfo_noreturn();
			}
			if (num2 > 35U)
			{
				NativeMethods._invalid_parameter_noinfo_noreturn();
			}
			// The raw address, not the aligned one, is what gets passed to delete.
			_Ptr = (void*)num;
		}
		NativeMethods.delete(_Ptr);
	}

	/// <summary>
	/// Empties each delegate map while holding the lock at its paired offset. Each using block
	/// releases its lock before the next map is touched. The room-message and big-room-message maps
	/// share the lock at offset 156.
	/// </summary>
	internal static unsafe void ClearLiveRoomCallbacks(Mirivan.LiveRoom.MirivanLiveRoomCallback* r)
	{
		using (Mirivan.LiveRoom.Lock @lock = new Mirivan.LiveRoom.Lock(GetLock((LockRoot*)((byte*)r + 52))))
		{
			MapClear((std.LoginRoomDelegateMap*)((byte*)r + 44));
		}
		using (Mirivan.LiveRoom.Lock @lock = new Mirivan.LiveRoom.Lock(GetLock((LockRoot*)((byte*)r + 64))))
		{
			MapClear((std.CustomCommandDelegateMap*)((byte*)r + 56));
		}
		using (Mirivan.LiveRoom.Lock @lock = new Mirivan.LiveRoom.Lock(GetLock((LockRoot*)((byte*)r + 100))))
		{
			MapClear((std.SnapshotDelegateMap*)((byte*)r + 92));
		}
		using (Mirivan.LiveRoom.Lock @lock = new Mirivan.LiveRoom.Lock(GetLock((LockRoot*)((byte*)r + 132))))
		{
			MapClear((std.InviteJoinLiveDelegateMap*)((byte*)r + 124));
		}
		*(int*)((byte*)r + 84) = 0;
		SetJoinLiveResultDelegate((JoinLiveResultDelegateRoot*)((byte*)r + 88), null);
		using (Mirivan.LiveRoom.Lock @lock = new Mirivan.LiveRoom.Lock(GetLock((LockRoot*)((byte*)r + 120))))
		{
			MapClear((std.PreviewSnapshotDelegateMap*)((byte*)r + 112));
		}
		using (Mirivan.LiveRoom.Lock @lock = new Mirivan.LiveRoom.Lock(GetLock((LockRoot*)((byte*)r + 156))))
		{
			MapClear((std.RoomMessageDelegateMap*)((byte*)r + 140));
			MapClear((std.BigRoomMessageDelegateMap*)((byte*)r + 148));
		}
		using (Mirivan.LiveRoom.Lock @lock = new Mirivan.LiveRoom.Lock(GetLock((LockRoot*)((byte*)r + 168))))
		{
			MapClear((std.RelayDelegateMap*)((byte*)r + 160));
		}
		using (Mirivan.LiveRoom.Lock @lock = new Mirivan.LiveRoom.Lock(GetLock((LockRoot*)((byte*)r + 184))))
		{
			MapClear((std.ReliableMessageDelegateMap*)((byte*)r + 176));
		}
	}

	/// <summary>
	/// The room callback handle lives 40 bytes into the native object. Every room-level forwarder
	/// below peeks it for null before calling through it.
	/// </summary>
	internal static unsafe void LiveRoomOnInitSDK(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int nError)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 40);
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)ptr), null))
		{
			GetRoomCallback((RoomCallbackRoot*)ptr).OnInitSDK(nError);
		}
	}

	internal static unsafe void LiveRoomOnLogoutRoom(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 40);
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)ptr), null))
		{
			// Converts the native room ID with amb before forwarding. The same conversion is
			// applied to every sbyte* string passed to managed callbacks in this file.
			GetRoomCallback((RoomCallbackRoot*)ptr).OnLogoutRoom(errorCode, amb(pszRoomID));
		}
	}

	internal static unsafe void LiveRoomOnKickOut(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int reason, sbyte* pszRoomID)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 40);
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)ptr), null))
		{
			GetRoomCallback((RoomCallbackRoot*)ptr).OnKickOut(reason, amb(pszRoomID));
		}
	}

	internal static unsafe void LiveRoomOnDisconnect(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 40);
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)ptr), null))
		{
			GetRoomCallback((RoomCallbackRoot*)ptr).OnDisconnect(errorCode, amb(pszRoomID));
		}
	}

	internal static unsafe void LiveRoomOnReconnect(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 40);
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)ptr), null))
		{
			GetRoomCallback((RoomCallbackRoot*)ptr).OnReconnect(errorCode, amb(pszRoomID));
		}
	}

	internal static unsafe void LiveRoomOnTempBroken(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 40);
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)ptr), null))
		{
			GetRoomCallback((RoomCallbackRoot*)ptr).OnTempBroken(errorCode, amb(pszRoomID));
		}
	}

	/// <summary>
	/// Converts native stream records into a managed array of exactly streamCount elements. A count
	/// of zero still delivers an empty array to OnStreamUpdated.
	/// </summary>
	internal unsafe static void LiveRoomOnStreamUpdated(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.COMMON.MirivanStreamUpdateType type, MIRIVAN.COMMON.MirivanStreamInfo* pStreamInfo, uint streamCount, sbyte* pszRoomID)
	{
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)((byte*)r + 40)), null))
		{
			string roomID = amb(pszRoomID);
			// The array is sized from the uint count cast to int, so its length matches the loop
			// bound below.
			Mirivan.LiveRoom.MirivanStreamInfo[] array = new Mirivan.LiveRoom.MirivanStreamInfo[(int)streamCount];
			int num = 0;
			if (0U < streamCount)
			{
				MIRIVAN.COMMON.MirivanStreamInfo* ptr = pStreamInfo;
				for (;;)
				{
					array[num] = ConvertStreamInfo(ptr);
					num++;
					// 1856 is the native size of one MirivanStreamInfo, and the stride must match the
					// native layout exactly.
					ptr = (MIRIVAN.COMMON.MirivanStreamInfo*)((byte*)ptr + 1856);
					if ((uint)num >= streamCount)
					{
						break;
					}
				}
			}
			// The native update type is cast straight to the managed enum, so both enums must keep
			// the same numeric values.
			GetRoomCallback((RoomCallbackRoot*)((byte*)r + 40)).OnStreamUpdated((Mirivan.LiveRoom.MirivanStreamUpdateType)type, array, roomID);
		}
	}

	/// <summary>
	/// Walks the native records in the same way as LiveRoomOnStreamUpdated, stepping by the same
	/// native record size, and forwards the array without an update type.
	/// </summary>
	internal static unsafe void LiveRoomOnStreamExtraInfoUpdated(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.COMMON.MirivanStreamInfo* pStreamInfo, uint streamCount, sbyte* pszRoomID)
	{
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)((byte*)r + 40)), null))
		{
			string roomID = amb(pszRoomID);
			Mirivan.LiveRoom.MirivanStreamInfo[] array = new Mirivan.LiveRoom.MirivanStreamInfo[(int)streamCount];
			int num = 0;
			if (0U < streamCount)
			{
				MIRIVAN.COMMON.MirivanStreamInfo* ptr = pStreamInfo;
				for (;;)
				{
					array[num] = ConvertStreamInfo(ptr);
					num++;
					ptr = (MIRIVAN.COMMON.MirivanStreamInfo*)((byte*)ptr + 1856);
					if ((uint)num >= streamCount)
					{
						break;
					}
				}
			}
			GetRoomCallback((RoomCallbackRoot*)((byte*)r + 40)).OnStreamExtraInfoUpdated(array, roomID);
		}
	}

	internal static unsafe void LiveRoomOnRecvCustomCommand(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, sbyte* pszUserId, sbyte* pszUserName, sbyte* pszContent, sbyte* pszRoomID)
	{
		if (!object.ReferenceEquals(PeekRoomCallback((RoomCallbackRoot*)((byte*)r + 40)), null))
		{
			GetRoomCallback((RoomCallbackRoot*)((byte*)r + 40)).OnRecvCustomCommand(amb(pszUserId), amb(pszUserName), amb(pszContent), amb(pszRoomID));
		}
	}

	/// <summary>
	/// The engine, device-state and live-event handles are all read from offset 64 of the native
	/// object, unlike the room callback at 40.
	/// </summary>
	internal static unsafe void LiveRoomOnEngineStart(Mirivan.LiveRoom.MirivanLiveRoomCallback* r)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
		if (!object.ReferenceEquals(PeekEngineCallback((EngineCallbackRoot*)ptr), null))
		{
			GetEngineCallback((EngineCallbackRoot*)ptr).OnEngineStart();
		}
	}

	internal static unsafe void LiveRoomOnEngineStop(Mirivan.LiveRoom.MirivanLiveRoomCallback* r)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
		if (!object.ReferenceEquals(PeekEngineCallback((EngineCallbackRoot*)ptr), null))
		{
			GetEngineCallback((EngineCallbackRoot*)ptr).OnEngineStop();
		}
	}

	internal static unsafe void LiveRoomOnAudioDeviceStateChanged(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.AV.AudioDeviceType deviceType, MIRIVAN.AV.DeviceInfo* deviceInfo, MIRIVAN.AV.DeviceState state)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
		if (!object.ReferenceEquals(PeekDeviceStateCallback((DeviceStateCallbackRoot*)ptr), null))
		{
			// The native DeviceInfo holds the device ID as a string at offset 0 and the name at
			// offset 512. Both are read in place, without a length.
			Mirivan.LiveRoom.DeviceInfo deviceInfo2 = new Mirivan.LiveRoom.DeviceInfo();
			deviceInfo2.deviceID = amb((sbyte*)deviceInfo);
			deviceInfo2.deviceName = amb((sbyte*)((byte*)deviceInfo + 512));
			GetDeviceStateCallback((DeviceStateCallbackRoot*)ptr).OnAudioDeviceStateChanged((Mirivan.LiveRoom.AudioDeviceType)deviceType, deviceInfo2, (Mirivan.LiveRoom.DeviceState)state);
		}
	}

	internal static unsafe void LiveRoomOnVideoDeviceStateChanged(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.AV.DeviceInfo* deviceInfo, MIRIVAN.AV.DeviceState state)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
		Mirivan.LiveRoom.DeviceInfo deviceInfo2;
		if (!object.ReferenceEquals(PeekDeviceStateCallback((DeviceStateCallbackRoot*)ptr), null))
		{
			deviceInfo2 = new Mirivan.LiveRoom.DeviceInfo();
			deviceInfo2.deviceID = amb((sbyte*)deviceInfo);
			deviceInfo2.deviceName = amb((sbyte*)((byte*)deviceInfo + 512));
			// The video variant builds DeviceInfo in the same way but has no device type to pass.
			GetDeviceStateCallback((DeviceStateCallbackRoot*)ptr).OnVideoDeviceStateChanged(deviceInfo2, (Mirivan.LiveRoom.DeviceState)state);
		}
	}

	internal static unsafe void LiveRoomOnAudioVolumeChanged(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.AV.AudioDeviceType deviceType, sbyte* deviceId, MIRIVAN.AV.VolumeType volumeType, uint volume, [MarshalAs(UnmanagedType.U1)] bool muted)
	{
		if (!object.ReferenceEquals(PeekDeviceStateCallback((DeviceStateCallbackRoot*)((byte*)r + 64)), null))
		{
			// The volume and the muted flag are forwarded unchanged, while the native enums are
			// cast to their managed counterparts.
			GetDeviceStateCallback((DeviceStateCallbackRoot*)((byte*)r + 64)).OnAudioVolumeChanged((Mirivan.LiveRoom.AudioDeviceType)deviceType, amb(deviceId), (Mirivan.LiveRoom.VolumeType)volumeType, volume, muted);
		}
	}

	internal static unsafe void LiveRoomOnDeviceError(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, sbyte* deviceName, int errorCode)
	{
		Mirivan.LiveRoom.MirivanLiveRoomCallback* ptr = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
		if (!object.ReferenceEquals(PeekDeviceStateCallback((DeviceStateCallbackRoot*)ptr), null))
		{
			GetDeviceStateCallback((DeviceStateCallbackRoot*)ptr).OnDeviceError(amb(deviceName), errorCode);
		}
	}

	/// <summary>
	/// Turns a native key/value table into a dictionary. A null pInfo still delivers an empty
	/// dictionary to OnLiveEvent.
	/// </summary>
	internal static unsafe void LiveRoomOnLiveEvent(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int @event, MIRIVAN.AV.EventInfo* pInfo)
	{
		if (!object.ReferenceEquals(PeekLiveEventCallback((LiveEventCallbackRoot*)((byte*)r + 64)), null))
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			if (pInfo != null)
			{
				int num = 0;
				// The first int of EventInfo is the entry count. Key pointers start at byte 4 and
				// value pointers at byte 44, each 4 bytes wide.
				if (0U < (uint)(*(int*)pInfo))
				{
					MIRIVAN.AV.EventInfo* ptr = (MIRIVAN.AV.EventInfo*)((byte*)pInfo + 44);
					for (;;)
					{
						// The key is read 40 bytes behind the value cursor. For entry 1 the cursor
						// is at byte 48, so the key comes from byte 8 and the value from byte 48.
						string key = amb((sbyte*)(*(int*)((byte*)ptr - 40)));
						string value = amb((sbyte*)(*(int*)ptr));
						// The indexer overwrites on a duplicate key, so when keys repeat the last
						// entry's value wins.
						dictionary[key] = value;
						num++;
						ptr = (MIRIVAN.AV.EventInfo*)((byte*)ptr + 4);
						if ((uint)num >= (uint)(*(int*)pInfo))
						{
							break;
						}
					}
				}
			}
			// The event code is passed through as a plain int, with no conversion to an enum.
			GetLiveEventCallback((LiveEventCallbackRoot*)((byte*)r + 64)).OnLiveEvent(@event, dictionary);
		}
	}
}
