/*
 * Bridges native live-room callbacks into managed interfaces and delegates. Each Forward method
 * receives a pointer to a native callback object. That object stores 32-bit GCHandle values at
 * fixed byte offsets, each naming a registered managed callback. A forwarder peeks the handle
 * target and returns quietly if none is set. Otherwise it converts native strings and fixed-size
 * record arrays into managed objects before calling the matching interface method. The Init, Set,
 * Get, Peek and Free helpers manage these handle slots: Init allocates a handle with a null
 * target, Set swaps the target in place, Get and Peek read it, and Free releases it and zeroes the
 * slot.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Security;

internal partial class NativeMethods
{
    /// <summary>
    /// Relays a play-state change to the player callback whose handle is stored 64 bytes into the
    /// native object; nothing happens when that handle's target is null.
    /// </summary>
    internal unsafe static void ForwardPlayStateUpdate(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int stateCode, sbyte* pszStreamID)
    {
        // Offset 64 holds the player callback handle, and every player-side forwarder in this file
        // reads that same slot.
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
        // Peek and Get read the same handle the same way. Peek runs first so that a slot whose
        // target is null drops the event instead of calling through a null reference. A target is
        // null after Init or after Set with null.
        bool flag = !object.ReferenceEquals(PeekPlayerCallback((PlayerCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            GetPlayerCallback((PlayerCallbackRoot*)mirivanLiveRoomCallback).OnPlayStateUpdate(stateCode, amb(pszStreamID));
        }
    }

    /// <summary>
    /// Forwards per-stream playback quality: the quality code, frame rate and bit rate pass through
    /// unchanged, and only the stream ID is converted from a native string.
    /// </summary>
    internal unsafe static void ForwardPlayQualityUpdate(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, sbyte* pszStreamID, int quality, double videoFPS, double videoKBS)
    {
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
        bool flag = !object.ReferenceEquals(PeekPlayerCallback((PlayerCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            GetPlayerCallback((PlayerCallbackRoot*)mirivanLiveRoomCallback).OnPlayQualityUpdate(amb(pszStreamID), quality, videoFPS, videoKBS);
        }
    }

    /// <summary>
    /// Completes a pending join-live request. Offset 68 holds the sequence number of the request
    /// being waited for, and offset 72 holds the handle of its result delegate.
    /// </summary>
    internal unsafe static void ForwardJoinLiveResponse(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int result, sbyte* pszFromUserId, sbyte* pszFromUserName, int seq)
    {
        // Responses whose seq differs from the stored one are ignored. Example: with 5 stored, a
        // response with seq 5 invokes the delegate, while one with seq 6 does nothing.
        bool flag = *(int*)((byte*)r + 68) == seq;
        if (flag)
        {
            Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 72);
            GetJoinLiveResultDelegate((JoinLiveResultDelegateRoot*)mirivanLiveRoomCallback).Invoke(result, amb(pszFromUserId), amb(pszFromUserName));
            *(int*)((byte*)r + 68) = 0;
            // After the delegate returns, the stored seq is reset to 0 and the delegate target is
            // set to null, so a repeated response with seq 5 no longer matches. The handle itself
            // is kept, not freed, so a later Set can reuse the slot.
            SetJoinLiveResultDelegate((JoinLiveResultDelegateRoot*)mirivanLiveRoomCallback, null);
        }
    }

    /// <summary>
    /// Tells the player callback that a joint live session was ended; the sender ID, sender name
    /// and room ID are each converted from native strings.
    /// </summary>
    internal unsafe static void ForwardEndJoinLiveCommand(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, sbyte* pszFromUserId, sbyte* pszFromUserName, sbyte* pszRoomID)
    {
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
        bool flag = !object.ReferenceEquals(PeekPlayerCallback((PlayerCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            GetPlayerCallback((PlayerCallbackRoot*)mirivanLiveRoomCallback).OnRecvEndJoinLiveCommand(amb(pszFromUserId), amb(pszFromUserName), amb(pszRoomID));
        }
    }

    /// <summary>
    /// An invitation to join live goes to the player callback, not the publisher one, and seq is
    /// passed on untouched.
    /// </summary>
    internal unsafe static void ForwardInviteJoinLiveRequest(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int seq, sbyte* pszFromUserId, sbyte* pszFromUserName, sbyte* pszRoomID)
    {
        bool flag = !object.ReferenceEquals(PeekPlayerCallback((PlayerCallbackRoot*)((byte*)r + 64)), null);
        if (flag)
        {
            GetPlayerCallback((PlayerCallbackRoot*)((byte*)r + 64)).OnInviteJoinLiveRequest(seq, amb(pszFromUserId), amb(pszFromUserName), amb(pszRoomID));
        }
    }

    /// <summary>
    /// Reports a new video size for one stream to the player callback, passing width and height as
    /// given.
    /// </summary>
    internal unsafe static void ForwardVideoSizeChanged(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, sbyte* pszStreamID, int width, int height)
    {
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 64);
        bool flag = !object.ReferenceEquals(PeekPlayerCallback((PlayerCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            GetPlayerCallback((PlayerCallbackRoot*)mirivanLiveRoomCallback).OnVideoSizeChanged(amb(pszStreamID), width, height);
        }
    }

    /// <summary>
    /// Hands a captured audio buffer to the audio record callback, whose handle is read 84 bytes
    /// into the native object. The event is dropped when no callback is set or when pData is null.
    /// </summary>
    internal unsafe static void ForwardAudioRecord(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, byte* pData, int dataLen, int sampleRate, int channels, int bitDepth, uint type)
    {
        bool flag = !object.ReferenceEquals(PeekAudioRecordCallback((AudioRecordCallbackRoot*)((byte*)r + 84)), null) && pData != null;
        if (flag)
        {
            // A fresh config object is built per call. The native type value becomes the mask by
            // casting through int, and bitDepth is passed as a separate argument rather than as a
            // config field.
            Mirivan.LiveRoom.MirivanAudioRecordConfig mirivanAudioRecordConfig = new Mirivan.LiveRoom.MirivanAudioRecordConfig();
            mirivanAudioRecordConfig.mask = (Mirivan.LiveRoom.MirivanAudioRecordMask)((int)type);
            mirivanAudioRecordConfig.sampleRate = sampleRate;
            mirivanAudioRecordConfig.channels = channels;
            // The IntPtr wraps the native buffer address directly: no bytes are copied before the
            // callback runs, and dataLen tells it how many bytes there are.
            IntPtr intPtr = new IntPtr((void*)pData);
            GetAudioRecordCallback((AudioRecordCallbackRoot*)((byte*)r + 84)).OnAudioRecordCallback(intPtr, dataLen, mirivanAudioRecordConfig, bitDepth);
        }
    }

    /// <summary>
    /// Converts a native publishing stream info block into managed URL lists and forwards it, with
    /// the state code and stream ID, to the publisher callback at offset 84. The block holds three
    /// groups of 4-byte string pointers, each followed by its count: RTMP pointers from offset 0
    /// with the count at 40, FLV from 44 with the count at 84, and HLS from 88 with the count at
    /// 128.
    /// </summary>
    internal unsafe static void ForwardPublishStateUpdate(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int stateCode, sbyte* pszStreamID, MIRIVAN.COMMON.MirivanPublishingStreamInfo* streamInfo)
    {
        bool flag = !object.ReferenceEquals(PeekPublisherCallback((PublisherCallbackRoot*)((byte*)r + 84)), null);
        if (flag)
        {
            Mirivan.LiveRoom.MirivanPublishingStreamInfo mirivanPublishingStreamInfo = new Mirivan.LiveRoom.MirivanPublishingStreamInfo();
            // Each list array is sized from its count. A count of 0 gives an empty array, and the
            // guard below skips the copy loop. A negative count makes the allocation throw
            // OverflowException.
            mirivanPublishingStreamInfo.rtmpUrlList = new string[*(int*)((byte*)streamInfo + 40)];
            int num = 0;
            if (0u < (uint)(*(int*)((byte*)streamInfo + 40)))
            {
                do
                {
                    // The RTMP loop indexes from the block start: entry num sits at num * 4, so
                    // with a count of 3 the pointers are read at offsets 0, 4 and 8.
                    mirivanPublishingStreamInfo.rtmpUrlList[num] = amb((sbyte*)(*(int*)((byte*)streamInfo + num * 4)));
                    num++;
                }
                while ((uint)num < (uint)(*(int*)((byte*)streamInfo + 40)));
            }
            mirivanPublishingStreamInfo.flvUrlList = new string[*(int*)((byte*)streamInfo + 84)];
            int num2 = 0;
            if (0u < (uint)(*(int*)((byte*)streamInfo + 84)))
            {
                // The FLV and HLS loops walk a pointer in 4-byte steps from their group start
                // instead of indexing; for FLV with a count of 2 they read offsets 44 and 48.
                byte* ptr2 = (byte*)streamInfo + 44;
                do
                {
                    mirivanPublishingStreamInfo.flvUrlList[num2] = amb((sbyte*)(*(int*)ptr2));
                    num2++;
                    ptr2 += 4;
                }
                while ((uint)num2 < (uint)(*(int*)((byte*)streamInfo + 84)));
            }
            // The HLS group repeats the FLV pattern, with its pointers starting at 88 and its
            // count at 128.
            mirivanPublishingStreamInfo.hlsUrlList = new string[*(int*)((byte*)streamInfo + 128)];
            int num3 = 0;
            if (0u < (uint)(*(int*)((byte*)streamInfo + 128)))
            {
                byte* ptr3 = (byte*)streamInfo + 88;
                do
                {
                    mirivanPublishingStreamInfo.hlsUrlList[num3] = amb((sbyte*)(*(int*)ptr3));
                    num3++;
                    ptr3 += 4;
                }
                while ((uint)num3 < (uint)(*(int*)((byte*)streamInfo + 128)));
            }
            GetPublisherCallback((PublisherCallbackRoot*)((byte*)r + 84)).OnPublishStateUpdate(stateCode, amb(pszStreamID), mirivanPublishingStreamInfo);
        }
    }

    /// <summary>
    /// A request to join live goes to the publisher callback at offset 84, with seq and the three
    /// strings passed as in the invite case.
    /// </summary>
    internal unsafe static void ForwardJoinLiveRequest(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int seq, sbyte* pszFromUserId, sbyte* pszFromUserName, sbyte* pszRoomID)
    {
        bool flag = !object.ReferenceEquals(PeekPublisherCallback((PublisherCallbackRoot*)((byte*)r + 84)), null);
        if (flag)
        {
            GetPublisherCallback((PublisherCallbackRoot*)((byte*)r + 84)).OnJoinLiveRequest(seq, amb(pszFromUserId), amb(pszFromUserName), amb(pszRoomID));
        }
    }

    /// <summary>
    /// Publisher-side counterpart of the play quality forwarder, reading the publisher slot at
    /// offset 84 instead of the player slot.
    /// </summary>
    internal unsafe static void ForwardPublishQualityUpdate(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, sbyte* pszStreamID, int quality, double videoFPS, double videoKBS)
    {
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 84);
        bool flag = !object.ReferenceEquals(PeekPublisherCallback((PublisherCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            GetPublisherCallback((PublisherCallbackRoot*)mirivanLiveRoomCallback).OnPublishQualityUpdate(amb(pszStreamID), quality, videoFPS, videoKBS);
        }
    }

    /// <summary>
    /// The native channel index is cast by value to the managed PublishChannelIndex, so both enums
    /// must keep the same numeric members.
    /// </summary>
    internal unsafe static void ForwardCaptureVideoSizeChanged(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.AV.PublishChannelIndex index, int nWidth, int nHeight)
    {
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 84);
        bool flag = !object.ReferenceEquals(PeekPublisherCallback((PublisherCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            GetPublisherCallback((PublisherCallbackRoot*)mirivanLiveRoomCallback).OnCaptureVideoSizeChanged((Mirivan.LiveRoom.PublishChannelIndex)index, nWidth, nHeight);
        }
    }

    /// <summary>
    /// Signals that the first captured frame arrived on a channel; the index is converted by the
    /// same cast as in the size-change forwarder.
    /// </summary>
    internal unsafe static void ForwardCaptureVideoFirstFrame(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.AV.PublishChannelIndex idx)
    {
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 84);
        bool flag = !object.ReferenceEquals(PeekPublisherCallback((PublisherCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            GetPublisherCallback((PublisherCallbackRoot*)mirivanLiveRoomCallback).OnCaptureVideoFirstFrame((Mirivan.LiveRoom.PublishChannelIndex)idx);
        }
    }

    /// <summary>
    /// Converts a native array of user records into managed user info and forwards it to the IM
    /// callback at offset 108. Nothing is sent when the array pointer is null, the count is 0, or
    /// no IM callback is set.
    /// </summary>
    internal unsafe static void ForwardUserUpdate(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.COMMON.MirivanUserInfo* pUserInfo, uint userCount, MIRIVAN.COMMON.MirivanUserUpdateType type)
    {
        bool flag = pUserInfo != null && userCount != 0u && !object.ReferenceEquals(PeekIMCallback((IMCallbackRoot*)((byte*)r + 108)), null);
        if (flag)
        {
            Mirivan.LiveRoom.MirivanUserInfo[] array = new Mirivan.LiveRoom.MirivanUserInfo[(int)userCount];
            int num = 0;
            if (0u < userCount)
            {
                // Records are 328 bytes each. ptr starts at the flag field, 320 bytes into the
                // first record, so the user ID is at ptr - 320, the name at ptr - 256, the flag at
                // ptr and the role at ptr + 4. For the second record ptr is base + 648, and its
                // user ID is read at base + 328.
                byte* ptr = (byte*)pUserInfo + 320;
                do
                {
                    array[num] = new Mirivan.LiveRoom.MirivanUserInfo();
                    array[num].userID = amb((sbyte*)(ptr - 320));
                    array[num].userName = amb((sbyte*)(ptr - 256));
                    array[num].updateFlag = (Mirivan.LiveRoom.MirivanUserUpdateFlag)(*(int*)ptr);
                    array[num].role = (Mirivan.LiveRoom.MirivanRoomRole)(*(int*)(ptr + 4));
                    num++;
                    ptr += 328;
                }
                while ((uint)num < userCount);
            }
            // The update type is cast by value from the native enum to the managed one.
            GetIMCallback((IMCallbackRoot*)((byte*)r + 108)).OnUserUpdate(array, (Mirivan.LiveRoom.MirivanUserUpdateType)type);
        }
    }

    /// <summary>
    /// Passes the room's online count and room ID to the IM callback at offset 108.
    /// </summary>
    internal unsafe static void ForwardUpdateOnlineCount(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, int onlineCount, sbyte* pszRoomID)
    {
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 108);
        bool flag = !object.ReferenceEquals(PeekIMCallback((IMCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            GetIMCallback((IMCallbackRoot*)mirivanLiveRoomCallback).OnUpdateOnlineCount(onlineCount, amb(pszRoomID));
        }
    }

    /// <summary>
    /// Converts native room messages and sends them, with the room ID, to the IM callback. Unlike
    /// the user and big room forwarders, a count of 0 is not filtered out, so the callback then
    /// receives an empty array. A null message pointer or a missing callback still drops the event.
    /// </summary>
    internal unsafe static void ForwardRecvRoomMessage(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.ROOM.MirivanRoomMessage* pMessageInfo, uint messageCount, sbyte* pszRoomID)
    {
        bool flag = pMessageInfo != null && !object.ReferenceEquals(PeekIMCallback((IMCallbackRoot*)((byte*)r + 108)), null);
        if (flag)
        {
            Mirivan.LiveRoom.MirivanRoomMessage[] array = new Mirivan.LiveRoom.MirivanRoomMessage[(int)messageCount];
            int num = 0;
            if (0u < messageCount)
            {
                // Each record is 872 bytes, and ptr starts at the 8-byte message ID, 840 bytes in.
                // Relative to the record start: sender ID at 0, sender name at 64, content at 324,
                // message ID at 840, then type, priority and category as ints at 848, 852 and 856.
                byte* ptr = (byte*)pMessageInfo + 840;
                do
                {
                    array[num] = new Mirivan.LiveRoom.MirivanRoomMessage();
                    array[num].fromUserID = amb((sbyte*)(ptr - 840));
                    array[num].fromUserName = amb((sbyte*)(ptr - 776));
                    // The message ID is read as a signed 64-bit value and reinterpreted as ulong,
                    // so its bit pattern is kept.
                    array[num].messageID = (ulong)(*(long*)ptr);
                    array[num].content = amb((sbyte*)(ptr - 516));
                    array[num].type = (Mirivan.LiveRoom.MirivanMessageType)(*(int*)(ptr + 8));
                    array[num].priority = (Mirivan.LiveRoom.MirivanMessagePriority)(*(int*)(ptr + 12));
                    array[num].category = (Mirivan.LiveRoom.MirivanMessageCategory)(*(int*)(ptr + 16));
                    num++;
                    ptr += 872;
                }
                while ((uint)num < messageCount);
            }
            GetIMCallback((IMCallbackRoot*)((byte*)r + 108)).OnRecvRoomMessage(amb(pszRoomID), array);
        }
    }

    /// <summary>
    /// Converts native big room messages for the IM callback; a null pointer, a zero count or a
    /// missing callback skips the event.
    /// </summary>
    internal unsafe static void ForwardRecvBigRoomMessage(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, MIRIVAN.ROOM.MirivanBigRoomMessage* pMessageInfo, uint messageCount, sbyte* pszRoomID)
    {
        bool flag = pMessageInfo != null && messageCount != 0u && !object.ReferenceEquals(PeekIMCallback((IMCallbackRoot*)((byte*)r + 108)), null);
        if (flag)
        {
            Mirivan.LiveRoom.MirivanBigRoomMessage[] array = new Mirivan.LiveRoom.MirivanBigRoomMessage[(int)messageCount];
            int num = 0;
            if (0u < messageCount)
            {
                // Records are 920 bytes, and ptr starts at the message ID string, 836 bytes in.
                // Relative to the record start: sender ID at 0, sender name at 64, content at 324,
                // message ID at 836, type at 900 and category at 904. Here the message ID is a
                // string, not a number, and there is no priority field.
                byte* ptr = (byte*)pMessageInfo + 836;
                do
                {
                    array[num] = new Mirivan.LiveRoom.MirivanBigRoomMessage();
                    array[num].fromUserID = amb((sbyte*)(ptr - 836));
                    array[num].fromUserName = amb((sbyte*)(ptr - 772));
                    array[num].messageID = amb((sbyte*)ptr);
                    array[num].content = amb((sbyte*)(ptr - 512));
                    array[num].type = (Mirivan.LiveRoom.MirivanMessageType)(*(int*)(ptr + 64));
                    array[num].category = (Mirivan.LiveRoom.MirivanMessageCategory)(*(int*)(ptr + 68));
                    num++;
                    ptr += 920;
                }
                while ((uint)num < messageCount);
            }
            GetIMCallback((IMCallbackRoot*)((byte*)r + 108)).OnRecvBigRoomMessage(amb(pszRoomID), array);
        }
    }

    /// <summary>
    /// Copies one reliable message into a managed object for the callback whose handle is stored
    /// 136 bytes into the native object.
    /// </summary>
    internal unsafe static void ForwardRecvReliableMessage(Mirivan.LiveRoom.MirivanLiveRoomCallback* r, sbyte* pszRoomID, MIRIVAN.ROOM.MirivanReliableMessage* message)
    {
        Mirivan.LiveRoom.MirivanLiveRoomCallback* mirivanLiveRoomCallback = (Mirivan.LiveRoom.MirivanLiveRoomCallback*)((byte*)r + 136);
        bool flag = !object.ReferenceEquals(PeekReliableMessageCallback((ReliableMessageCallbackRoot*)mirivanLiveRoomCallback), null);
        if (flag)
        {
            Mirivan.LiveRoom.MirivanReliableMessage mirivanReliableMessage = new Mirivan.LiveRoom.MirivanReliableMessage();
            // The native message holds pointers rather than inline text. Type is at offset 0, seq
            // at 4, content at 8, sender ID at 12 and sender name at 16, each a 4-byte value, with
            // the 8-byte send time at 24.
            mirivanReliableMessage.fromUserID = amb((sbyte*)(*(int*)((byte*)message + 12)));
            mirivanReliableMessage.fromUserName = amb((sbyte*)(*(int*)((byte*)message + 16)));
            mirivanReliableMessage.content = amb((sbyte*)(*(int*)((byte*)message + 8)));
            mirivanReliableMessage.type = amb((sbyte*)(*(int*)message));
            mirivanReliableMessage.seq = (uint)(*(int*)((byte*)message + 4));
            // seq and sendTime are reinterpreted as unsigned without range checks, keeping their
            // bit patterns.
            mirivanReliableMessage.sendTime = (ulong)(*(long*)((byte*)message + 24));
            GetReliableMessageCallback((ReliableMessageCallbackRoot*)mirivanLiveRoomCallback).OnRecvReliableMessage(amb(pszRoomID), mirivanReliableMessage);
        }
    }

    /// <summary>
    /// Builds a managed stream info from inline native strings at fixed offsets: user ID at 0, user
    /// name at 64, stream ID at 320 and extra info at 832.
    /// </summary>
    internal unsafe static Mirivan.LiveRoom.MirivanStreamInfo ConvertStreamInfo(MIRIVAN.COMMON.MirivanStreamInfo* info)
    {
        return new Mirivan.LiveRoom.MirivanStreamInfo
        {
            userID = amb((sbyte*)info),
            userName = amb((sbyte*)((byte*)info + 64)),
            streamID = amb((sbyte*)((byte*)info + 320)),
            extraInfo = amb((sbyte*)((byte*)info + 832))
        };
    }

    /// <summary>
    /// Copies the 32-bit handle value from a delegate map into the target holder and returns the
    /// target. Both then name the same GCHandle, so it may be freed through only one of them; the
    /// other is left holding a released value.
    /// </summary>
    internal unsafe static std.z* CopyNativeHandle(std.ReliableMessageDelegateMap* r, std.z* t)
    {
        *(int*)t = *(int*)r;
        return t;
    }

    /// <summary>
    /// Each handle slot is a 32-bit int holding a GCHandle's IntPtr value. This method widens it
    /// back to IntPtr, converts it to the handle and casts the target to the delegate type. A slot
    /// holding 0 makes the GCHandle conversion throw InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.OnReliableMessageDelegate GetReliableMessageDelegate(ReliableMessageDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.OnReliableMessageDelegate)gCHandle.Target;
    }

    /// <summary>
    /// Frees the handle and then zeroes the slot, so later reads see 0 rather than a released
    /// handle value.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeReliableMessageDelegate(ReliableMessageDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanReliableMessageCallback GetReliableMessageCallback(ReliableMessageCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanReliableMessageCallback)gCHandle.Target;
    }

    /// <summary>
    /// The body matches GetReliableMessageCallback; the forwarder calls this one first and compares
    /// the result with null before calling Get.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanReliableMessageCallback PeekReliableMessageCallback(ReliableMessageCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanReliableMessageCallback)gCHandle.Target;
    }

    /// <summary>
    /// Replaces the target of the existing handle in place. The slot value is unchanged, so any
    /// copies of it see the new target. The slot must already hold an allocated handle.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static ReliableMessageCallbackRoot* SetReliableMessageCallback(ReliableMessageCallbackRoot* r, Mirivan.LiveRoom.IMirivanReliableMessageCallback t)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Target = t;
        return r;
    }

    /// <summary>
    /// Releases the reliable message callback handle and clears its slot.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeReliableMessageCallback(ReliableMessageCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Same handle-sharing copy as the other CopyNativeHandle overloads, here for the relay
    /// delegate map.
    /// </summary>
    internal unsafe static std.ab* CopyNativeHandle(std.RelayDelegateMap* r, std.ab* t)
    {
        *(int*)t = *(int*)r;
        return t;
    }

    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.OnRelayDelegate GetRelayDelegate(RelayDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.OnRelayDelegate)gCHandle.Target;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeRelayDelegate(RelayDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Shares the big room message delegate handle with the target holder.
    /// </summary>
    internal unsafe static std.ad* CopyNativeHandle(std.BigRoomMessageDelegateMap* r, std.ad* t)
    {
        *(int*)t = *(int*)r;
        return t;
    }

    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.OnBigRoomMessageDelegate GetBigRoomMessageDelegate(BigRoomMessageDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.OnBigRoomMessageDelegate)gCHandle.Target;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeBigRoomMessageDelegate(BigRoomMessageDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Shares the room message delegate handle with the target holder.
    /// </summary>
    internal unsafe static std.af* CopyNativeHandle(std.RoomMessageDelegateMap* r, std.af* t)
    {
        *(int*)t = *(int*)r;
        return t;
    }

    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.OnRoomMessageDelegate GetRoomMessageDelegate(RoomMessageDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.OnRoomMessageDelegate)gCHandle.Target;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeRoomMessageDelegate(RoomMessageDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Returns the IM callback used by the user, online-count and both room message forwarders,
    /// which pass in the slot at offset 108 of the native callback object.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanIMCallback GetIMCallback(IMCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanIMCallback)gCHandle.Target;
    }

    /// <summary>
    /// Used as the null test before GetIMCallback.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanIMCallback PeekIMCallback(IMCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanIMCallback)gCHandle.Target;
    }

    /// <summary>
    /// Setting null here disables IM event forwarding without releasing the handle.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static IMCallbackRoot* SetIMCallback(IMCallbackRoot* r, Mirivan.LiveRoom.IMirivanIMCallback t)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Target = t;
        return r;
    }

    /// <summary>
    /// After this the slot is 0, so it needs a newly allocated handle before any later Get, Peek or
    /// Set, since a 0 value cannot be converted.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeIMCallback(IMCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Shares the invite-join delegate handle with the target holder.
    /// </summary>
    internal unsafe static std.ah* CopyNativeHandle(std.InviteJoinLiveDelegateMap* r, std.ah* t)
    {
        *(int*)t = *(int*)r;
        return t;
    }

    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.OnInviteJoinLiveDelegate GetInviteJoinLiveDelegate(InviteJoinLiveDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.OnInviteJoinLiveDelegate)gCHandle.Target;
    }

    /// <summary>
    /// Swaps the invite-join delegate target in place, keeping the handle value stored in the slot.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static InviteJoinLiveDelegateRoot* SetInviteJoinLiveDelegate(InviteJoinLiveDelegateRoot* r, Mirivan.LiveRoom.OnInviteJoinLiveDelegate t)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Target = t;
        return r;
    }

    /// <summary>
    /// Shares the preview snapshot delegate handle with the target holder.
    /// </summary>
    internal unsafe static std.aj* CopyNativeHandle(std.PreviewSnapshotDelegateMap* r, std.aj* t)
    {
        *(int*)t = *(int*)r;
        return t;
    }

    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.OnPreviewSnapshotDeleage GetPreviewSnapshotDelegate(PreviewSnapshotDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.OnPreviewSnapshotDeleage)gCHandle.Target;
    }

    /// <summary>
    /// Frees the preview snapshot delegate handle and zeroes the slot.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreePreviewSnapshotDelegate(PreviewSnapshotDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Reads the publisher callback at offset 84; the publish-state, join-live, quality and capture
    /// forwarders call it only after a Peek null check.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanLivePublisherCallback GetPublisherCallback(PublisherCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanLivePublisherCallback)gCHandle.Target;
    }

    /// <summary>
    /// Used as the null test before GetPublisherCallback.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanLivePublisherCallback PeekPublisherCallback(PublisherCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanLivePublisherCallback)gCHandle.Target;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static PublisherCallbackRoot* SetPublisherCallback(PublisherCallbackRoot* r, Mirivan.LiveRoom.IMirivanLivePublisherCallback t)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Target = t;
        return r;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreePublisherCallback(PublisherCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Reads the audio record callback; ForwardAudioRecord calls it only after Peek shows a
    /// non-null target and pData is non-null.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanAudioRecordCallback GetAudioRecordCallback(AudioRecordCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanAudioRecordCallback)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanAudioRecordCallback PeekAudioRecordCallback(AudioRecordCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanAudioRecordCallback)gCHandle.Target;
    }

    /// <summary>
    /// Sets the audio record target on the handle already in the slot, as allocated by
    /// InitAudioRecordCallback.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static AudioRecordCallbackRoot* SetAudioRecordCallback(AudioRecordCallbackRoot* r, Mirivan.LiveRoom.IMirivanAudioRecordCallback t)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Target = t;
        return r;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeAudioRecordCallback(AudioRecordCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its value. Until
    /// SetAudioRecordCallback runs, Peek returns null, so audio events are dropped rather than
    /// failing.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal unsafe static AudioRecordCallbackRoot* InitAudioRecordCallback(AudioRecordCallbackRoot* r)
    {
        // The pointer is stored as a 32-bit int, matching the 4-byte slots read everywhere in this
        // file.
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)r = (int)value.ToPointer();
        return r;
    }

    /// <summary>
    /// Shares the snapshot delegate handle with the target holder.
    /// </summary>
    internal unsafe static std.al* CopyNativeHandle(std.SnapshotDelegateMap* r, std.al* t)
    {
        *(int*)t = *(int*)r;
        return t;
    }

    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.OnSnapShotDeleage GetSnapshotDelegate(SnapshotDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.OnSnapShotDeleage)gCHandle.Target;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeSnapshotDelegate(SnapshotDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Reads the join-live result delegate stored at offset 72, which ForwardJoinLiveResponse
    /// invokes when the seq matches.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.OnJoinLiveResultDelegate GetJoinLiveResultDelegate(JoinLiveResultDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.OnJoinLiveResultDelegate)gCHandle.Target;
    }

    /// <summary>
    /// ForwardJoinLiveResponse calls this with null after delivering a result, keeping the handle
    /// for the next request.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static JoinLiveResultDelegateRoot* SetJoinLiveResultDelegate(JoinLiveResultDelegateRoot* r, Mirivan.LiveRoom.OnJoinLiveResultDelegate t)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Target = t;
        return r;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeJoinLiveResultDelegate(JoinLiveResultDelegateRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Allocates the join-live result slot with a null target, in the same way as
    /// InitAudioRecordCallback.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal unsafe static JoinLiveResultDelegateRoot* InitJoinLiveResultDelegate(JoinLiveResultDelegateRoot* r)
    {
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)r = (int)value.ToPointer();
        return r;
    }

    /// <summary>
    /// Reads the player callback stored at offset 64 of the native callback object.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanLivePlayerCallback GetPlayerCallback(PlayerCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanLivePlayerCallback)gCHandle.Target;
    }

    /// <summary>
    /// Every player forwarder uses this as its null test before calling GetPlayerCallback.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanLivePlayerCallback PeekPlayerCallback(PlayerCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanLivePlayerCallback)gCHandle.Target;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static PlayerCallbackRoot* SetPlayerCallback(PlayerCallbackRoot* r, Mirivan.LiveRoom.IMirivanLivePlayerCallback t)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Target = t;
        return r;
    }

    /// <summary>
    /// Frees the player callback handle; the slot then holds 0.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreePlayerCallback(PlayerCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        gCHandle.Free();
        *(int*)r = 0;
    }

    /// <summary>
    /// Reads the live event callback handle in the same way as the other Get helpers.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanLiveEventCallback GetLiveEventCallback(LiveEventCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanLiveEventCallback)gCHandle.Target;
    }

    /// <summary>
    /// Same conversion as GetLiveEventCallback, serving as the Peek half of the pair for null
    /// tests.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Mirivan.LiveRoom.IMirivanLiveEventCallback PeekLiveEventCallback(LiveEventCallbackRoot* r)
    {
        IntPtr target = new IntPtr(*(int*)r);
        GCHandle gCHandle = (GCHandle)target;
        return (Mirivan.LiveRoom.IMirivanLiveEventCallback)gCHandle.Target;
    }
}
