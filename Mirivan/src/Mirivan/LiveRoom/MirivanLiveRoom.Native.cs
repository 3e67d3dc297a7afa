/*
 * Gives the native side of MirivanLiveRoom. InitSDK registers the callback block m_pCallback with
 * the SDK before starting it. LoginRoom stores a delegate for each room in the block and takes it
 * back out if the login call fails. The device lists come back through a count out-parameter and
 * are then converted. DestroyInstance unregisters the block before it destructs and frees it.
 * RegisterCallbacks serves both start and teardown, passing the block's sub-objects or nulls.
 */
using System;
using System.Runtime.InteropServices;

namespace Mirivan.LiveRoom
{
    public partial class MirivanLiveRoom
    {
        /// <summary>
        /// Registers this room's callback block with the SDK and starts it with the app's ID and
        /// sign. The result arrives at IMirivanRoomCallback.OnInitSDK.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public bool InitSDK(UInt32 appID, byte[] appSign)
        {
            unsafe
            {
                // The block is registered before aue runs, so callbacks raised while the SDK
                // starts already find it in place.
                RegisterCallbacks((byte*)m_pCallback);
                // Fixing a null array gives a null pointer, and a length of 0 is passed with it.
                fixed (byte* sign = appSign)
                {
                    return NativeMethods.aue(appID, sign, appSign == null ? 0 : appSign.Length);
                }
            }
        }

        /// <summary>
        /// The delegate is kept under the room ID until the login result for that room arrives.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public bool LoginRoom(String roomID, MirivanRoomRole role, String roomName, OnLoginRoomDelegate _delegate)
        {
            unsafe
            {
                // The delegate is stored before awr runs, so a result raised during the call can
                // already find it under roomID.
                NativeMethods.SetLoginCallback(m_pCallback, roomID, _delegate);
                if (NativeMethods.awr(NativeMethods.cstr_from_csstr(roomID), (int)role, NativeMethods.cstr_from_csstr(roomName)))
                {
                    return true;
                }
                // When awr returns false, the delegate stored for roomID is taken back out of
                // loginMap so it does not stay in the map.
                NativeMethods.MapTake(&m_pCallback->loginMap, &m_pCallback->loginCallback, roomID);
                return false;
            }
        }

        public DeviceInfo[] GetAudioDeviceList(AudioDeviceType deviceType)
        {
            unsafe
            {
                int count = 0;
                // avr writes the number of entries into count through its pointer, and
                // ConvertDeviceList reads that many from list.
                MIRIVAN.AV.DeviceInfo* list = NativeMethods.avr((MIRIVAN.AV.AudioDeviceType)deviceType, &count);
                return NativeMethods.ConvertDeviceList(list, count);
            }
        }

        public DeviceInfo[] GetVideoDeviceList()
        {
            unsafe
            {
                int count = 0;
                MIRIVAN.AV.DeviceInfo* list = NativeMethods.asy(&count);
                return NativeMethods.ConvertDeviceList(list, count);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public bool SetAudioRecordCallback(IMirivanAudioRecordCallback callback)
        {
            unsafe
            {
                // The callback is assigned to the block's audioRecordCallback slot; the method
                // returns true unless this throws.
                NativeMethods.SetAudioRecordCallback(&m_pCallback->audioRecordCallback, callback);
            }
            return true;
        }

        /// <summary>
        /// Hands the SDK each interface sub-object of the block (see MirivanLiveRoomCallback), or
        /// null for each when block is null.
        /// </summary>
        private static unsafe void RegisterCallbacks(byte* block)
        {
            // The offsets step by four bytes, one interface pointer per sub-object, giving ten
            // interfaces at offsets 0 through 36.
            NativeMethods.awq((MIRIVAN.LIVEROOM.IRoomCallback*)block);
            NativeMethods.avl((MIRIVAN.AV.IMirivanLiveEventCallback*)SubObject(block, 4));
            NativeMethods.axc((MIRIVAN.AV.IMirivanDeviceStateCallback*)SubObject(block, 8));
            NativeMethods.aun((MIRIVAN.LIVEROOM.IAVEngineCallback*)SubObject(block, 12));
            NativeMethods.ave((MIRIVAN.LIVEROOM.ILivePlayerCallback*)SubObject(block, 16));
            NativeMethods.awm((MIRIVAN.LIVEROOM.ILivePublisherCallback*)SubObject(block, 20));
            NativeMethods.auo((MIRIVAN.AV.IMirivanAudioRecordCallback*)SubObject(block, 24));
            NativeMethods.awc((MIRIVAN.LIVEROOM.IIMCallback*)SubObject(block, 28));
            NativeMethods.avq((MIRIVAN.LIVEROOM.IRelayCallback*)SubObject(block, 32));
            NativeMethods.auf((MIRIVAN.LIVEROOM.IReliableMessageCallback*)SubObject(block, 36));
        }

        private static unsafe byte* SubObject(byte* block, int offset)
        {
            // A null block stays null instead of becoming a small address such as 0x4, which is
            // what lets RegisterCallbacks(null) unregister every interface.
            return block == null ? null : block + offset;
        }

        /// <summary>
        /// Unregisters the block from the SDK, then releases its handles and memory.
        /// </summary>
        private void DestroyInstance()
        {
            unsafe
            {
                if (m_pCallback != null)
                {
                    // The SDK is unregistered first, so it keeps no pointer into the block once
                    // the block is destructed and freed.
                    RegisterCallbacks(null);
                    NativeMethods.DestructLiveRoomCallback(m_pCallback);
                    // 0xBC, which is 188, is passed as the block's size in bytes.
                    NativeMethods.delete(m_pCallback, 0xBC);
                    m_pCallback = null;
                }
            }
        }
    }
}
