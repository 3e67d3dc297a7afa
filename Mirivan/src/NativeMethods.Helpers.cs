/*
 * Holds the plumbing between the managed wrappers and the native SDK: allocation, string
 * conversion, building and tearing down each wrapper's native callback block, and the result maps
 * that route one-shot results to delegates. A block stores GCHandles as four-byte integers. A
 * slot's Target is a callback object, and a map's Target is a Dictionary<object, Delegate>. A
 * request puts a delegate into a map under its key while holding that map's lock. The matching
 * forwarder later takes it out under the same lock and calls it once. Blocks must be built with
 * zenvetix_Nnew or a Construct method first, because converting an unset zero handle throws
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Mirivan.LiveRoom;

/// <summary>
/// The helpers the wrappers call besides the SDK entry points: C runtime calls, strings, the
/// callback blocks' construction and release, and the result maps with their forwarders.
/// </summary>
internal partial class NativeMethods
{
    // The SDK serves the whole process: it stops calling into this domain before it unloads.
    static NativeMethods()
    {
        // The handler is attached once, the first time NativeMethods is touched, and forwards the
        // unload to the native entry point declared below.
        AppDomain.CurrentDomain.DomainUnload += (sender, e) => DomainUnload();
    }

    [DllImport("MirivanSDK", EntryPoint = "mirivan_domain_unload", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    private static extern void DomainUnload();

    /// <summary>
    /// Memory from here is given back through delete, as MixStream does with its input list, user
    /// data and background image.
    /// </summary>
    [DllImport("MirivanSDK", EntryPoint = "mirivan_new", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint size);

    [DllImport("MirivanSDK", EntryPoint = "mirivan_memmove", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* destination, void* source, uint count);

    /// <summary>
    /// Bound to the C runtime's abort, so a call ends the process instead of throwing a managed
    /// exception.
    /// </summary>
    [DllImport("MirivanSDK", EntryPoint = "abort", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    /// <summary>
    /// Reads a zero-terminated UTF-8 string; a null pointer gives null.
    /// </summary>
    internal static unsafe string amb(sbyte* text)
    {
        if (text == null)
        {
            return null;
        }
        // The count is in bytes, not characters: "é" followed by a zero gives 2, which UTF-8
        // decoding turns into one char.
        int length = 0;
        while (text[length] != 0)
        {
            length++;
        }
        return new string(text, 0, length, Encoding.UTF8);
    }

    /// <summary>
    /// The same for a string pointer kept in four bytes of a 32-bit layout.
    /// </summary>
    internal static unsafe string amb(int text)
    {
        // Going through uint zero-extends the four bytes in a 64-bit process, so an address such
        // as 0x80000000 is not sign-extended into a different pointer.
        return amb((sbyte*)(uint)text);
    }

    /// <summary>
    /// Copies a string into a new zero-terminated UTF-8 buffer on the native heap; null stays
    /// null. The buffer is not freed: callers hand it straight to the SDK.
    /// </summary>
    internal static unsafe sbyte* cstr_from_csstr(string text)
    {
        if (text == null)
        {
            return null;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        // One byte more than the UTF-8 length holds the terminator: "hé" is 3 bytes, so 4 are
        // allocated.
        byte* buffer = (byte*)Marshal.AllocHGlobal(bytes.Length + 1);
        Marshal.Copy(bytes, 0, (IntPtr)buffer, bytes.Length);
        buffer[bytes.Length] = 0;
        return (sbyte*)buffer;
    }

    internal static unsafe void* zenvetix_FallocatorPtrWrapper(uint size)
    {
        // Gives allocator-style callers the same native heap that @new uses.
        return @new(size);
    }

    internal static unsafe void Free(sbyte* memory)
    {
        delete(memory);
    }

    /// <summary>
    /// std::string tidy: back to the empty inline buffer of 15 bytes.
    /// </summary>
    internal static unsafe void TidyString(std.ay* r, [MarshalAs(UnmanagedType.U1)] bool built, uint newSize)
    {
        // The int at word 5 (byte 20) is the capacity and word 0 is the heap pointer. Only a built
        // string with capacity 16 or more owns a heap buffer, so capacity 31 frees 32 bytes,
        // including the terminator. Afterwards, capacity 15 marks the inline buffer, word 4 (byte
        // 16) takes newSize, and the byte at newSize is zeroed, so newSize has to be at most 15.
        if (built && 16U <= (uint)*((int*)r + 5))
        {
            Deallocate((void*)*(int*)r, (uint)*((int*)r + 5) + 1U, 1U);
        }
        *((int*)r + 5) = 15;
        *((int*)r + 4) = (int)newSize;
        *((sbyte*)r + newSize) = 0;
    }

    // A slot holds a GCHandle in four bytes; a new slot's handle has no target.
    internal static unsafe void* SlotInit(void* r)
    {
        *(int*)r = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        // The handle is a Normal one, and only its identity is stored. AssignMixStreamCallback and
        // AssignRenderCallback later change its Target without touching this integer.
        return r;
    }

    /// <summary>
    /// Also releases result maps, whose first four bytes hold the dictionary handle. The word is
    /// zeroed after Free, so a second SlotFree on the same slot converts zero and throws
    /// InvalidOperationException.
    /// </summary>
    internal static unsafe void SlotFree(void* r)
    {
        ((GCHandle)new IntPtr(*(int*)r)).Free();
        *(int*)r = 0;
    }

    // A result map takes eight bytes: a GCHandle to a dictionary of delegates by request key.
    internal static unsafe void MapInit(void* map)
    {
        *(int*)map = (int)((IntPtr)GCHandle.Alloc(new Dictionary<object, Delegate>())).ToPointer();
        *((int*)map + 1) = 0;
    }

    /// <summary>
    /// A map that has been through SlotFree holds zero here and can no longer be read.
    /// </summary>
    internal static unsafe Dictionary<object, Delegate> MapOf(void* map)
    {
        return (Dictionary<object, Delegate>)((GCHandle)new IntPtr(*(int*)map)).Target;
    }

    internal static unsafe void MapPut(void* map, LockRoot* mutex, object key, Delegate value)
    {
        // The lock belongs to a kind of result, not to one map: the room and big-room message maps
        // share roomMessageCallback.
        using (new Mirivan.LiveRoom.Lock(GetLock(mutex)))
        {
            // An existing entry is replaced, so a second request with the same room ID or seq
            // before the first result drops the first delegate.
            MapOf(map)[key] = value;
        }
    }

    /// <summary>
    /// Removes and returns the delegate stored under the key, or null.
    /// </summary>
    internal static unsafe Delegate MapTake(void* map, LockRoot* mutex, object key)
    {
        using (new Mirivan.LiveRoom.Lock(GetLock(mutex)))
        {
            Delegate value;
            // TryGetValue leaves value null for an absent key, so an unknown or already-taken key
            // yields null and the forwarder does nothing. Boxed ints compare by value, so seq 7
            // stored as int is found with seq 7.
            if (MapOf(map).TryGetValue(key, out value))
            {
                MapOf(map).Remove(key);
            }
            return value;
        }
    }

    /// <summary>
    /// These clear without taking a lock; ClearLoginCallback holds the login lock around its call.
    /// </summary>
    internal static unsafe void MapClear(std.LoginRoomDelegateMap* r) { MapOf(r).Clear(); }
    internal static unsafe void MapClear(std.CustomCommandDelegateMap* r) { MapOf(r).Clear(); }
    internal static unsafe void MapClear(std.SnapshotDelegateMap* r) { MapOf(r).Clear(); }
    internal static unsafe void MapClear(std.InviteJoinLiveDelegateMap* r) { MapOf(r).Clear(); }
    internal static unsafe void MapClear(std.PreviewSnapshotDelegateMap* r) { MapOf(r).Clear(); }
    internal static unsafe void MapClear(std.RoomMessageDelegateMap* r) { MapOf(r).Clear(); }
    internal static unsafe void MapClear(std.BigRoomMessageDelegateMap* r) { MapOf(r).Clear(); }
    internal static unsafe void MapClear(std.RelayDelegateMap* r) { MapOf(r).Clear(); }
    internal static unsafe void MapClear(std.ReliableMessageDelegateMap* r) { MapOf(r).Clear(); }

    /// <summary>
    /// Builds a room's callback block in place: every slot gets an empty handle, every result
    /// map its dictionary.
    /// </summary>
    internal static unsafe MirivanLiveRoomCallback* zenvetix_Nnew(MirivanLiveRoomCallback* r)
    {
        *r = default(MirivanLiveRoomCallback);
        // The block was just zeroed, so the ten interface sub-objects in bytes 0-39 and every
        // field not set below start as zero.
        SlotInit(&r->roomCallback);
        SlotInit(&r->liveEventCallback);
        SlotInit(&r->avDeviceEventCallback);
        SlotInit(&r->avEngineCallback);
        SlotInit(&r->livePlayerCallback);
        // joinLiveCallback and audioRecordCallback go through their own init routines instead of
        // SlotInit.
        InitJoinLiveResultDelegate(&r->joinLiveCallback);
        SlotInit(&r->livePublisherCallback);
        InitAudioRecordCallback(&r->audioRecordCallback);
        SlotInit(&r->iMCallback);
        SlotInit(&r->reliableMessageCallback);
        InitLock(&r->loginCallback);
        InitLock(&r->commandCallback);
        InitLock(&r->snapShotCallback);
        InitLock(&r->previewSnapShotCallback);
        InitLock(&r->inviteJoinLiveCallback);
        InitLock(&r->roomMessageCallback);
        InitLock(&r->relayCallback);
        InitLock(&r->reliableCallback);
        // Build a block only once: a second run overwrites the handle integers, and the earlier
        // handles can then no longer be reached by SlotFree.
        MapInit(&r->loginMap);
        MapInit(&r->commandMap);
        MapInit(&r->snapShotMap);
        MapInit(&r->previewSnapShotMap);
        MapInit(&r->inviteJoinLiveMap);
        MapInit(&r->roomMessageMap);
        MapInit(&r->bigRoomMessageMap);
        MapInit(&r->relayMap);
        MapInit(&r->reliableMessageMap);
        return r;
    }

    /// <summary>
    /// Undoes zenvetix_Nnew; the memory itself is freed by the caller.
    /// </summary>
    internal static unsafe void DestructLiveRoomCallback(MirivanLiveRoomCallback* r)
    {
        // Runs first, while every handle and lock is still valid.
        ClearLiveRoomCallbacks(r);
        FreeRoomCallback(&r->roomCallback);
        FreeLiveEventCallback(&r->liveEventCallback);
        FreeDeviceStateCallback(&r->avDeviceEventCallback);
        FreeEngineCallback(&r->avEngineCallback);
        FreePlayerCallback(&r->livePlayerCallback);
        FreeJoinLiveResultDelegate(&r->joinLiveCallback);
        FreePublisherCallback(&r->livePublisherCallback);
        FreeAudioRecordCallback(&r->audioRecordCallback);
        FreeIMCallback(&r->iMCallback);
        FreeReliableMessageCallback(&r->reliableMessageCallback);
        FreeLock(&r->loginCallback);
        FreeLock(&r->commandCallback);
        FreeLock(&r->snapShotCallback);
        FreeLock(&r->previewSnapShotCallback);
        FreeLock(&r->inviteJoinLiveCallback);
        FreeLock(&r->roomMessageCallback);
        FreeLock(&r->relayCallback);
        FreeLock(&r->reliableCallback);
        // Maps are released with SlotFree because their first four bytes hold the dictionary
        // handle; the zeroed second word needs no release.
        SlotFree(&r->loginMap);
        SlotFree(&r->commandMap);
        SlotFree(&r->snapShotMap);
        SlotFree(&r->previewSnapShotMap);
        SlotFree(&r->inviteJoinLiveMap);
        SlotFree(&r->roomMessageMap);
        SlotFree(&r->bigRoomMessageMap);
        SlotFree(&r->relayMap);
        SlotFree(&r->reliableMessageMap);
    }

    internal static unsafe void SetLoginCallback(MirivanLiveRoomCallback* r, string roomID, OnLoginRoomDelegate d)
    {
        // Keyed by the room ID string; LiveRoomOnLoginRoom takes it back with the room ID the SDK
        // reports.
        MapPut(&r->loginMap, &r->loginCallback, roomID, d);
    }

    internal static unsafe void ClearLoginCallback(MirivanLiveRoomCallback* r)
    {
        // Clears under the same lock that MapPut and MapTake use on this map.
        using (new Mirivan.LiveRoom.Lock(GetLock(&r->loginCallback)))
        {
            MapClear(&r->loginMap);
        }
    }

    internal static unsafe void SetCustomCommandCallback(MirivanLiveRoomCallback* r, int seq, OnCustomCommandDelegate d)
    {
        MapPut(&r->commandMap, &r->commandCallback, seq, d);
    }

    internal static unsafe void setRoomMessageCallback(MirivanLiveRoomCallback* r, int seq, OnRoomMessageDelegate d)
    {
        MapPut(&r->roomMessageMap, &r->roomMessageCallback, seq, d);
    }

    internal static unsafe void SetBigRoomMessageCallback(MirivanLiveRoomCallback* r, int seq, OnBigRoomMessageDelegate d)
    {
        // Uses the roomMessageCallback lock shared with room messages; the block has no separate
        // lock for bigRoomMessageMap.
        MapPut(&r->bigRoomMessageMap, &r->roomMessageCallback, seq, d);
    }

    internal static unsafe void SetRelayCallback(MirivanLiveRoomCallback* r, int seq, OnRelayDelegate d)
    {
        MapPut(&r->relayMap, &r->relayCallback, seq, d);
    }

    internal static unsafe void SetReliableMessageCallback(MirivanLiveRoomCallback* r, int seq, OnReliableMessageDelegate d)
    {
        MapPut(&r->reliableMessageMap, &r->reliableCallback, seq, d);
    }

    internal static unsafe void SetInviteJoinLiveCallback(MirivanLiveRoomCallback* r, int seq, OnInviteJoinLiveDelegate d)
    {
        MapPut(&r->inviteJoinLiveMap, &r->inviteJoinLiveCallback, seq, d);
    }

    internal static unsafe void SetTakePreviewSnapshotCallback(MirivanLiveRoomCallback* r, int index, OnPreviewSnapshotDeleage d)
    {
        // The channel index is stored as an int, matching the (int)index cast in
        // ForwardPreviewSnapshot; a second request on the same channel before the snapshot arrives
        // replaces the first.
        MapPut(&r->previewSnapShotMap, &r->previewSnapShotCallback, index, d);
    }

    // The result forwarders: the SDK calls each with the interface sub-object it was given (see
    // MirivanLiveRoomCallback), so the block starts that many bytes before r.

    internal static unsafe void LiveRoomOnLoginRoom(MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID, MIRIVAN.COMMON.MirivanStreamInfo* pStreamInfo, uint streamCount)
    {
        // No offset is subtracted because the room sub-object sits at byte 0 of the block. The
        // room ID is decoded first since it is the key, and without a waiting delegate the stream
        // list is never converted.
        string roomID = amb(pszRoomID);
        OnLoginRoomDelegate d = (OnLoginRoomDelegate)MapTake(&r->loginMap, &r->loginCallback, roomID);
        if (d != null)
        {
            // Native entries are 1856 bytes apart, so a streamCount of 3 reads at offsets 0, 1856
            // and 3712.
            Mirivan.LiveRoom.MirivanStreamInfo[] streams = new Mirivan.LiveRoom.MirivanStreamInfo[(int)streamCount];
            for (int i = 0; i < streams.Length; i++)
            {
                streams[i] = ConvertStreamInfo((MIRIVAN.COMMON.MirivanStreamInfo*)((byte*)pStreamInfo + i * 1856));
            }
            d(errorCode, roomID, streams);
        }
    }

    internal static unsafe void LiveRoomOnSendCustomCommand(MirivanLiveRoomCallback* r, int errorCode, int seq, sbyte* pszRoomID)
    {
        // Also at offset 0 from the room sub-object; pszRoomID is decoded only when a delegate was
        // waiting.
        OnCustomCommandDelegate d = (OnCustomCommandDelegate)MapTake(&r->commandMap, &r->commandCallback, seq);
        if (d != null)
        {
            d(errorCode, amb(pszRoomID));
        }
    }

    internal static unsafe void ForwardSendRoomMessage(MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, ulong messageId)
    {
        // r is the IM sub-object at byte 28, so stepping back 28 bytes gives the block.
        MirivanLiveRoomCallback* b = (MirivanLiveRoomCallback*)((byte*)r - 28);
        OnRoomMessageDelegate d = (OnRoomMessageDelegate)MapTake(&b->roomMessageMap, &b->roomMessageCallback, sendSeq);
        if (d != null)
        {
            d(errorCode, amb(pszRoomID), sendSeq, messageId);
        }
    }

    internal static unsafe void ForwardSendBigRoomMessage(MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, sbyte* pszMessageID)
    {
        MirivanLiveRoomCallback* b = (MirivanLiveRoomCallback*)((byte*)r - 28);
        // Shares the lock with ForwardSendRoomMessage but uses a separate map, so equal seq
        // numbers for room and big-room messages do not collide.
        OnBigRoomMessageDelegate d = (OnBigRoomMessageDelegate)MapTake(&b->bigRoomMessageMap, &b->roomMessageCallback, sendSeq);
        if (d != null)
        {
            d(errorCode, amb(pszRoomID), sendSeq, amb(pszMessageID));
        }
    }

    internal static unsafe void ForwardRelay(MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, MIRIVAN.ROOM.MirivanRelayType type, sbyte* pszRelayResult)
    {
        // The relay sub-object is at byte 32.
        MirivanLiveRoomCallback* b = (MirivanLiveRoomCallback*)((byte*)r - 32);
        OnRelayDelegate d = (OnRelayDelegate)MapTake(&b->relayMap, &b->relayCallback, sendSeq);
        if (d != null)
        {
            d(errorCode, amb(pszRoomID), sendSeq, (Mirivan.LiveRoom.MirivanRelayType)type, amb(pszRelayResult));
        }
    }

    internal static unsafe void ForwardSendReliableMessage(MirivanLiveRoomCallback* r, int errorCode, sbyte* pszRoomID, int sendSeq, sbyte* pszMsgType, uint latestSeq)
    {
        // The reliable message sub-object is at byte 36.
        MirivanLiveRoomCallback* b = (MirivanLiveRoomCallback*)((byte*)r - 36);
        OnReliableMessageDelegate d = (OnReliableMessageDelegate)MapTake(&b->reliableMessageMap, &b->reliableCallback, sendSeq);
        if (d != null)
        {
            d(errorCode, amb(pszRoomID), sendSeq, amb(pszMsgType), latestSeq);
        }
    }

    internal static unsafe void ForwardInviteJoinLiveResponse(MirivanLiveRoomCallback* r, int result, sbyte* pszFromUserId, sbyte* pszFromUserName, int seq)
    {
        // Invite-join-live results come through the publisher sub-object at byte 20.
        MirivanLiveRoomCallback* b = (MirivanLiveRoomCallback*)((byte*)r - 20);
        OnInviteJoinLiveDelegate d = (OnInviteJoinLiveDelegate)MapTake(&b->inviteJoinLiveMap, &b->inviteJoinLiveCallback, seq);
        if (d != null)
        {
            // seq serves only as the key and is not passed to the delegate.
            d(result, amb(pszFromUserId), amb(pszFromUserName));
        }
    }

    internal static unsafe void ForwardPreviewSnapshot(MirivanLiveRoomCallback* r, MIRIVAN.AV.PublishChannelIndex index, void* pImage)
    {
        // Also comes through the publisher sub-object at byte 20; only the image pointer is
        // wrapped, so the delegate sees the SDK's memory.
        MirivanLiveRoomCallback* b = (MirivanLiveRoomCallback*)((byte*)r - 20);
        OnPreviewSnapshotDeleage d = (OnPreviewSnapshotDeleage)MapTake(&b->previewSnapShotMap, &b->previewSnapShotCallback, (int)index);
        if (d != null)
        {
            d((Mirivan.LiveRoom.PublishChannelIndex)index, new IntPtr(pImage));
        }
    }

    /// <summary>
    /// Turns the SDK's device list (1024-byte entries: id, then name at 512) into managed
    /// entries and frees it.
    /// </summary>
    internal static unsafe Mirivan.LiveRoom.DeviceInfo[] ConvertDeviceList(MIRIVAN.AV.DeviceInfo* list, int count)
    {
        // A null list gives an empty array whatever count says; with a non-null list, a negative
        // count makes the array constructor throw OverflowException.
        Mirivan.LiveRoom.DeviceInfo[] devices = new Mirivan.LiveRoom.DeviceInfo[list == null ? 0 : count];
        for (int i = 0; i < devices.Length; i++)
        {
            byte* entry = (byte*)list + i * 1024;
            devices[i] = new Mirivan.LiveRoom.DeviceInfo();
            devices[i].deviceID = amb((sbyte*)entry);
            devices[i].deviceName = amb((sbyte*)(entry + 512));
        }
        if (list != null)
        {
            // The list is freed only after every entry has been decoded into managed strings.
            auc(list);
        }
        return devices;
    }

    // The smaller wrappers' blocks: each is registered with the SDK while it lives.

    internal static unsafe Mirivan.AudioAux.MirivanAudioAuxCallback* ConstructAudioAuxCallback(Mirivan.AudioAux.MirivanAudioAuxCallback* r)
    {
        *(int*)r = 0;
        // The first word, zeroed above, is the interface sub-object handed to the SDK. The
        // callback handle sits behind it at byte 4, where ForwardExternalRenderFrame reads it for
        // the render block.
        SlotInit((byte*)r + 4);
        // Registration comes last, so the SDK receives the block only after its slot holds a
        // handle.
        ask((MIRIVAN.AUDIOAUX.IMirivanAuxCallback*)r);
        return r;
    }

    internal static unsafe Mirivan.AudioCrypt.MirivanAudioCryptCallback* ConstructAudioCryptCallback(Mirivan.AudioCrypt.MirivanAudioCryptCallback* r)
    {
        *(int*)r = 0;
        SlotInit((byte*)r + 4);
        asn((MIRIVAN.AUDIO_ENCRYPT_DECRYPT.IMirivanAudioEncryptDecryptCallback*)r);
        return r;
    }

    internal static unsafe Mirivan.MediaSide.MirivanMediaSideCallback* ConstructMediaSideCallback(Mirivan.MediaSide.MirivanMediaSideCallback* r)
    {
        *(int*)r = 0;
        SlotInit((byte*)r + 4);
        // MirivanMediaSide.ReleaseCallback undoes this by passing null to axe before freeing the
        // block.
        axe((MIRIVAN.MEDIASIDEINFO.IMirivanMediaSideCallback*)r);
        return r;
    }

    internal static unsafe Mirivan.VideoRender.MirivanVideoRenderCallback* ConstructVideoRenderCallback(Mirivan.VideoRender.MirivanVideoRenderCallback* r)
    {
        *(int*)r = 0;
        SlotInit((byte*)r + 4);
        // MirivanExternalVideoRender.ReleaseCallback passes null to axm and frees the slot at byte
        // 4.
        axm((MIRIVAN.EXTERNAL_RENDER.IMirivanExternalRenderCallback2*)r);
        return r;
    }

    internal static unsafe Mirivan.MixStream.MirivanMixStreamCallback* ConstructMixStreamCallback(Mirivan.MixStream.MirivanMixStreamCallback* r)
    {
        *(int*)r = 0;
        *((int*)r + 1) = 0;
        // This block has two zeroed words before its slots. MirivanMixStream.ReleaseCallback frees
        // the slot at byte 8 with SlotFree and the one at 12 through FreeSoundLevelCallback.
        SlotInit((byte*)r + 8);
        SlotInit((byte*)r + 12);
        axj((MIRIVAN.MIXSTREAM.IMirivanMixStreamCallback*)r);
        return r;
    }

    internal static unsafe Mirivan.License.MirivanLicenseCallback* ConstructLicenseCallback(Mirivan.License.MirivanLicenseCallback* r)
    {
        *(int*)r = 0;
        // The license block holds a result map at byte 4, eight bytes long, and its lock at byte
        // 12, in place of a single slot.
        MapInit((byte*)r + 4);
        InitLock((LockRoot*)((byte*)r + 12));
        axp((MIRIVAN.LICENSE.IMirivanLicenseCallback*)r);
        return r;
    }

    internal static unsafe void DestructLicenseCallback(Mirivan.License.MirivanLicenseCallback* r)
    {
        // Unregisters first, so no result is delivered while the map and lock are being freed.
        axp(null);
        SlotFree((byte*)r + 4);
        FreeLock((LockRoot*)((byte*)r + 12));
    }

    internal static unsafe void AddLicenseRequest(Mirivan.License.MirivanLicenseCallback* r, int requestID, Mirivan.License.OnRequestLicenseDelegate d)
    {
        // Keyed by requestID under the lock at byte 12; a repeated requestID replaces the pending
        // delegate.
        MapPut((byte*)r + 4, (LockRoot*)((byte*)r + 12), requestID, d);
    }

    [SecuritySafeCritical]
    internal static unsafe Mirivan.MixStream.IMirivanMixStreamCallback GetMixStreamCallback(MixStreamCallbackRoot* r)
    {
        // Target is null until AssignMixStreamCallback sets it; PeekMixStreamCallback below reads
        // the same handle the same way.
        return (Mirivan.MixStream.IMirivanMixStreamCallback)((GCHandle)new IntPtr(*(int*)r)).Target;
    }

    [SecuritySafeCritical]
    internal static unsafe Mirivan.MixStream.IMirivanMixStreamCallback PeekMixStreamCallback(MixStreamCallbackRoot* r)
    {
        return (Mirivan.MixStream.IMirivanMixStreamCallback)((GCHandle)new IntPtr(*(int*)r)).Target;
    }

    [SecurityCritical]
    internal static unsafe MixStreamCallbackRoot* AssignMixStreamCallback(MixStreamCallbackRoot* r, Mirivan.MixStream.IMirivanMixStreamCallback t)
    {
        // The handle must already exist from SlotInit, because converting a zero word throws
        // InvalidOperationException. Only Target changes, and the stored integer stays as it is.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)r);
        handle.Target = t;
        return r;
    }

    [SecurityCritical]
    internal static unsafe RenderCallbackRoot* AssignRenderCallback(RenderCallbackRoot* r, Mirivan.VideoRender.IMirivanRenderCallback t)
    {
        // Same as AssignMixStreamCallback, for the render slot.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)r);
        handle.Target = t;
        return r;
    }

    /// <summary>
    /// A played stream's frame for the external renderer: the render callback hands out a buffer
    /// for the frame's planes (up to four), each plane is copied in, and the buffer is queued.
    /// </summary>
    internal static unsafe void ForwardExternalRenderFrame(Mirivan.VideoRender.MirivanVideoRenderCallback* r, byte** planes, int* strides, int* lengths, int width, int height, sbyte* pszStreamID, Mirivan.VideoRender.MirivanVideoPixelFormat format)
    {
        // The render slot is at byte 4 of the block.
        Mirivan.VideoRender.IMirivanRenderCallback callback = (Mirivan.VideoRender.IMirivanRenderCallback)((GCHandle)new IntPtr(*(int*)((byte*)r + 4))).Target;
        // A missing callback is treated like a refused buffer: -1 drops the frame with no further
        // calls.
        int index = callback == null ? -1 : callback.DequeueInputBuffer(width, height, strides, lengths);
        if (index < 0)
        {
            return;
        }
        IntPtr[] buffers = callback.GetInputBuffer(index);
        // At most four planes are copied, and never more than the buffer array holds: with 3
        // buffers, only planes 0 to 2 are copied.
        for (int i = 0; buffers != null && i < buffers.Length && i < 4; i++)
        {
            // A null plane or null buffer skips that plane. Each copy moves lengths[i] bytes and
            // passes the same value as the destination size, so the buffer from DequeueInputBuffer
            // has to hold that many bytes.
            if (planes[i] != null && buffers[i] != IntPtr.Zero)
            {
                Buffer.MemoryCopy(planes[i], (void*)buffers[i], lengths[i], lengths[i]);
            }
        }
        // Queued even when some planes were skipped, with the index from DequeueInputBuffer handed
        // back unchanged.
        callback.QueueInputBuffer(index, amb(pszStreamID), format);
    }
}
