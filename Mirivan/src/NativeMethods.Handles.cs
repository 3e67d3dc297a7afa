/*
 * Keeps managed callback objects and delegates reachable from native structures through GCHandles,
 * and tears down the native trees that hold such handles. Each "root" struct keeps a handle value
 * as a 32-bit int in its first word. An Init method allocates a handle with a null target and
 * writes it there, Set changes the target in place, Get and Peek read it back with a cast, and
 * Free releases the handle and zeroes the word. The erase and node helpers release the delegate
 * handle in each 24-byte map node before freeing the node memory. The remaining helpers compare
 * byte strings, move a string struct, initialize a mix-stream config, and turn native mix-stream
 * results into managed objects for the registered callback.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using MIRIVAN.AV;
using Mirivan.MediaSide;
using Mirivan.MixStream;
using Mirivan.LiveRoom;
using IMirivanLiveEventCallback = Mirivan.LiveRoom.IMirivanLiveEventCallback;
using IMirivanDeviceStateCallback = Mirivan.LiveRoom.IMirivanDeviceStateCallback;
using MirivanCompleteMixStreamConfig = MIRIVAN.AV.MirivanCompleteMixStreamConfig;

internal partial class NativeMethods
{
  /// <summary>
  /// Reuses the handle already stored in the root instead of allocating one, so the root must have
  /// been initialized first. Replacing the callback leaves the handle count unchanged, and passing
  /// null clears the target while the handle stays allocated.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe LiveEventCallbackRoot* SetLiveEventCallback(LiveEventCallbackRoot* r, IMirivanLiveEventCallback t)
  {
    // The first word of the root holds the handle value written by the matching Init method.
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Target = (object) t;
    return r;
  }

  /// <summary>
  /// Releases the handle and then zeroes the root's word, so a later Get or Set converts a zero
  /// value, which GCHandle rejects with an exception instead of reaching a freed handle.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeLiveEventCallback(LiveEventCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  /// <summary>
  /// Returns null when the target was never set or was set to null, and the cast throws
  /// InvalidCastException if the target is some other type.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IMirivanDeviceStateCallback GetDeviceStateCallback(DeviceStateCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanDeviceStateCallback) gcHandle.Target;
  }

  /// <summary>
  /// Reads exactly like GetDeviceStateCallback; the forwarders further down call their Peek method
  /// to test for null before calling Get.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IMirivanDeviceStateCallback PeekDeviceStateCallback(DeviceStateCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanDeviceStateCallback) gcHandle.Target;
  }

  /// <summary>
  /// Same in-place retargeting as SetLiveEventCallback, applied to a device-state root.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe DeviceStateCallbackRoot* SetDeviceStateCallback(DeviceStateCallbackRoot* r, IMirivanDeviceStateCallback t)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Target = (object) t;
    return r;
  }

  /// <summary>
  /// After this the root's word is 0 and the root needs a fresh Init before Get or Set can work
  /// again.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeDeviceStateCallback(DeviceStateCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  /// <summary>
  /// Casts the handle target to IMirivanEngineCallback; a null target gives null.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IMirivanEngineCallback GetEngineCallback(EngineCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanEngineCallback) gcHandle.Target;
  }

  [SecuritySafeCritical]
  internal static unsafe IMirivanEngineCallback PeekEngineCallback(EngineCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanEngineCallback) gcHandle.Target;
  }

  /// <summary>
  /// Changes only the target of the existing engine-callback handle, so the handle value seen by
  /// native code stays the same.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe EngineCallbackRoot* SetEngineCallback(EngineCallbackRoot* r, IMirivanEngineCallback t)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Target = (object) t;
    return r;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeEngineCallback(EngineCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  /// <summary>
  /// Copies only the first 32-bit word of r into t, so both refer to the same value and no new
  /// GCHandle is allocated.
  /// </summary>
  internal static unsafe std.an* CopyNativeHandle(std.CustomCommandDelegateMap* r, std.an* t)
  {
    *(int*) t = *(int*) r;
    return t;
  }

  /// <summary>
  /// Reads the delegate through the root's handle; it is null until a delegate has been set.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe OnCustomCommandDelegate GetCustomCommandDelegate(CustomCommandDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (OnCustomCommandDelegate) gcHandle.Target;
  }

  [SecuritySafeCritical]
  internal static unsafe OnCustomCommandDelegate PeekCustomCommandDelegate(CustomCommandDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (OnCustomCommandDelegate) gcHandle.Target;
  }

  /// <summary>
  /// Frees the delegate handle and zeroes the root so it cannot be freed a second time through the
  /// same word.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeCustomCommandDelegate(CustomCommandDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  /// <summary>
  /// Allocates a second, independent handle to the same target and writes it into t, so t and r
  /// must each be freed on their own. Any value already in t's word is overwritten.
  /// </summary>
  [SpecialName]
  internal static unsafe CustomCommandDelegateRoot* CopyCustomCommandDelegate(CustomCommandDelegateRoot* t, CustomCommandDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    IntPtr intPtr;
    GCHandle gcHandle = (GCHandle) ptr;
    // The copied root shares the delegate object but not the handle; freeing r afterwards leaves t
    // valid.
    intPtr = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(int*) t = (int) intPtr.ToPointer();
    return t;
  }

  /// <summary>
  /// Returns the object held by the lock root's handle, null until SetLock stores one.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe object GetLock(LockRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return gcHandle.Target;
  }

  /// <summary>
  /// Stores t as the target of the handle created by InitLock, so InitLock must run first.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe LockRoot* SetLock(LockRoot* r, object t)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Target = t;
    return r;
  }

  /// <summary>
  /// Releases the lock handle and clears the root's word.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeLock(LockRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  /// <summary>
  /// Creates a handle with a null target so SetLock and GetLock have a valid handle to work with
  /// before any object is stored.
  /// </summary>
  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe LockRoot* InitLock(LockRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  /// <summary>
  /// Bitwise copy of the first word, like the CustomCommand overload; no handle is duplicated.
  /// </summary>
  internal static unsafe std.ap* CopyNativeHandle(std.LoginRoomDelegateMap* r, std.ap* t)
  {
    *(int*) t = *(int*) r;
    return t;
  }

  /// <summary>
  /// Casts the handle target to OnLoginRoomDelegate; null if nothing was stored.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe OnLoginRoomDelegate GetLoginRoomDelegate(LoginRoomDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (OnLoginRoomDelegate) gcHandle.Target;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeLoginRoomDelegate(LoginRoomDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  /// <summary>
  /// Gives t its own handle to the delegate held by r, so the two roots have separate lifetimes.
  /// </summary>
  [SpecialName]
  internal static unsafe LoginRoomDelegateRoot* CopyLoginRoomDelegate(LoginRoomDelegateRoot* t, LoginRoomDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    IntPtr intPtr;
    GCHandle gcHandle = (GCHandle) ptr;
    intPtr = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(int*) t = (int) intPtr.ToPointer();
    return t;
  }

  /// <summary>
  /// Casts the handle target to IMirivanRoomCallback, returning null when no callback is set.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IMirivanRoomCallback GetRoomCallback(RoomCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanRoomCallback) gcHandle.Target;
  }

  [SecuritySafeCritical]
  internal static unsafe IMirivanRoomCallback PeekRoomCallback(RoomCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanRoomCallback) gcHandle.Target;
  }

  /// <summary>
  /// Retargets the existing room-callback handle; the root must already have been initialized.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe RoomCallbackRoot* SetRoomCallback(RoomCallbackRoot* r, IMirivanRoomCallback t)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Target = (object) t;
    return r;
  }

  /// <summary>
  /// Frees the room-callback handle and zeroes the root's word.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeRoomCallback(RoomCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  internal static unsafe void acp(std.cm* r)
  {
  }

  /// <summary>
  /// Frees the block whose address is the first word of r, using the same 1 x 24 arguments that
  /// DeallocateNode uses for this type.
  /// </summary>
  internal static unsafe void acq(std.dh* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 24U);
  }

  /// <summary>
  /// Erases a subtree of 24-byte nodes. The byte at offset 13 is nonzero on the sentinel node, so
  /// an empty subtree returns at once. The loop recurses into the child pointer at offset 8 and
  /// then continues with the child at offset 0, so recursion goes down only one side and the other
  /// side is iterated.
  /// </summary>
  internal static unsafe void EraseSubtree(std.ReliableMessageDelegateMap* r, std.cp* _Rootnode)
  {
    std.cp* cpPtr1 = _Rootnode;
    if ((int) *((sbyte*) _Rootnode + 13) != 0)
      return;
    do
    {
      NativeMethods.EraseSubtree(r, *((std.cp**) cpPtr1 + 2));
      // The next node is read before the current one is freed, because reading it after Deallocate
      // would touch released memory.
      std.cp* cpPtr2 = *(std.cp**) cpPtr1;
      // The node's value begins at byte 16 and its delegate handle sits 4 bytes further, at byte
      // 20. For a node at address A, the freed handle is the word at A+20.
      std.dg* dgPtr = (std.dg*) ((byte*) _Rootnode + 16);
      NativeMethods.FreeReliableMessageDelegate((ReliableMessageDelegateRoot*) ((byte*) dgPtr + 4));
      // The handle is released before the node memory so it is not lost when the node is freed.
      NativeMethods.Deallocate((void*) _Rootnode, 1U, 24U);
      _Rootnode = cpPtr2;
      cpPtr1 = cpPtr2;
    }
    while ((int) *((sbyte*) cpPtr1 + 13) == 0);
  }

  /// <summary>
  /// Frees the block at the first word of r with the 24-byte node size.
  /// </summary>
  internal static unsafe void act(std.dk* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 24U);
  }

  /// <summary>
  /// Same erase walk as above: sentinel flag at byte 13, recursion through offset 8, iteration
  /// through offset 0, and the relay delegate handle freed from byte 20 of each node.
  /// </summary>
  internal static unsafe void EraseSubtree(std.RelayDelegateMap* r, std.cr* _Rootnode)
  {
    std.cr* crPtr1 = _Rootnode;
    if ((int) *((sbyte*) _Rootnode + 13) != 0)
      return;
    do
    {
      NativeMethods.EraseSubtree(r, *((std.cr**) crPtr1 + 2));
      std.cr* crPtr2 = *(std.cr**) crPtr1;
      std.dj* djPtr = (std.dj*) ((byte*) _Rootnode + 16);
      NativeMethods.FreeRelayDelegate((RelayDelegateRoot*) ((byte*) djPtr + 4));
      NativeMethods.Deallocate((void*) _Rootnode, 1U, 24U);
      _Rootnode = crPtr2;
      crPtr1 = crPtr2;
    }
    while ((int) *((sbyte*) crPtr1 + 13) == 0);
  }

  /// <summary>
  /// Frees the block at the first word of r using the 24-byte node size.
  /// </summary>
  internal static unsafe void acw(std.dn* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 24U);
  }

  /// <summary>
  /// Same erase walk, freeing the big-room-message delegate handle at byte 20 before each node is
  /// released.
  /// </summary>
  internal static unsafe void EraseSubtree(std.BigRoomMessageDelegateMap* r, std.ct* _Rootnode)
  {
    std.ct* ctPtr1 = _Rootnode;
    if ((int) *((sbyte*) _Rootnode + 13) != 0)
      return;
    do
    {
      NativeMethods.EraseSubtree(r, *((std.ct**) ctPtr1 + 2));
      std.ct* ctPtr2 = *(std.ct**) ctPtr1;
      std.dm* dmPtr = (std.dm*) ((byte*) _Rootnode + 16);
      NativeMethods.FreeBigRoomMessageDelegate((BigRoomMessageDelegateRoot*) ((byte*) dmPtr + 4));
      NativeMethods.Deallocate((void*) _Rootnode, 1U, 24U);
      _Rootnode = ctPtr2;
      ctPtr1 = ctPtr2;
    }
    while ((int) *((sbyte*) ctPtr1 + 13) == 0);
  }

  /// <summary>
  /// Frees the block at the first word of r with size 24.
  /// </summary>
  internal static unsafe void acz(std.dr* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 24U);
  }

  /// <summary>
  /// Same erase walk for room-message nodes, with the handle at byte 20 freed before each node.
  /// </summary>
  internal static unsafe void EraseSubtree(std.RoomMessageDelegateMap* r, std.cv* _Rootnode)
  {
    std.cv* cvPtr1 = _Rootnode;
    if ((int) *((sbyte*) _Rootnode + 13) != 0)
      return;
    do
    {
      NativeMethods.EraseSubtree(r, *((std.cv**) cvPtr1 + 2));
      std.cv* cvPtr2 = *(std.cv**) cvPtr1;
      std.dq* dqPtr = (std.dq*) ((byte*) _Rootnode + 16);
      NativeMethods.FreeRoomMessageDelegate((RoomMessageDelegateRoot*) ((byte*) dqPtr + 4));
      NativeMethods.Deallocate((void*) _Rootnode, 1U, 24U);
      _Rootnode = cvPtr2;
      cvPtr1 = cvPtr2;
    }
    while ((int) *((sbyte*) cvPtr1 + 13) == 0);
  }

  /// <summary>
  /// Frees the block at the first word of r with size 24.
  /// </summary>
  internal static unsafe void adc(std.du* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 24U);
  }

  /// <summary>
  /// Same erase walk for invite-join-live nodes, releasing each node's delegate handle before its
  /// memory.
  /// </summary>
  internal static unsafe void EraseSubtree(std.InviteJoinLiveDelegateMap* r, std.cz* _Rootnode)
  {
    std.cz* czPtr1 = _Rootnode;
    if ((int) *((sbyte*) _Rootnode + 13) != 0)
      return;
    do
    {
      NativeMethods.EraseSubtree(r, *((std.cz**) czPtr1 + 2));
      std.cz* czPtr2 = *(std.cz**) czPtr1;
      std.dt* dtPtr = (std.dt*) ((byte*) _Rootnode + 16);
      NativeMethods.FreeInviteJoinLiveDelegate((InviteJoinLiveDelegateRoot*) ((byte*) dtPtr + 4));
      NativeMethods.Deallocate((void*) _Rootnode, 1U, 24U);
      _Rootnode = czPtr2;
      czPtr1 = czPtr2;
    }
    while ((int) *((sbyte*) czPtr1 + 13) == 0);
  }

  /// <summary>
  /// Frees the block at the first word of r with size 24.
  /// </summary>
  internal static unsafe void adg(std.dx* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 24U);
  }

  /// <summary>
  /// Same erase walk for preview-snapshot nodes.
  /// </summary>
  internal static unsafe void EraseSubtree(std.PreviewSnapshotDelegateMap* r, std.cx* _Rootnode)
  {
    std.cx* cxPtr1 = _Rootnode;
    if ((int) *((sbyte*) _Rootnode + 13) != 0)
      return;
    do
    {
      NativeMethods.EraseSubtree(r, *((std.cx**) cxPtr1 + 2));
      std.cx* cxPtr2 = *(std.cx**) cxPtr1;
      std.dw* dwPtr = (std.dw*) ((byte*) _Rootnode + 16);
      NativeMethods.FreePreviewSnapshotDelegate((PreviewSnapshotDelegateRoot*) ((byte*) dwPtr + 4));
      NativeMethods.Deallocate((void*) _Rootnode, 1U, 24U);
      _Rootnode = cxPtr2;
      cxPtr1 = cxPtr2;
    }
    while ((int) *((sbyte*) cxPtr1 + 13) == 0);
  }

  /// <summary>
  /// Uses a 44-byte size, matching the DeallocateNode overloads for std.ea and std.eg, not the 24
  /// bytes used elsewhere.
  /// </summary>
  internal static unsafe void adj(std.ea* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 44U);
  }

  /// <summary>
  /// Frees the block at the first word of r with size 24.
  /// </summary>
  internal static unsafe void adm(std.ed* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 24U);
  }

  /// <summary>
  /// Same erase walk for custom-command nodes, using FreeCustomCommandDelegate on the handle at
  /// byte 20.
  /// </summary>
  internal static unsafe void EraseSubtree(std.CustomCommandDelegateMap* r, std.dd* _Rootnode)
  {
    std.dd* ddPtr1 = _Rootnode;
    if ((int) *((sbyte*) _Rootnode + 13) != 0)
      return;
    do
    {
      NativeMethods.EraseSubtree(r, *((std.dd**) ddPtr1 + 2));
      std.dd* ddPtr2 = *(std.dd**) ddPtr1;
      std.ec* ecPtr = (std.ec*) ((byte*) _Rootnode + 16);
      NativeMethods.FreeCustomCommandDelegate((CustomCommandDelegateRoot*) ((byte*) ecPtr + 4));
      NativeMethods.Deallocate((void*) _Rootnode, 1U, 24U);
      _Rootnode = ddPtr2;
      ddPtr1 = ddPtr2;
    }
    while ((int) *((sbyte*) ddPtr1 + 13) == 0);
  }

  /// <summary>
  /// Frees the block at the first word of r with the 44-byte size.
  /// </summary>
  internal static unsafe void adp(std.eg* r)
  {
    NativeMethods.Deallocate((void*) *(int*) r, 1U, 44U);
  }

  /// <summary>
  /// Reads the same handle as GetLoginRoomDelegate; callers can use it as a null check.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe OnLoginRoomDelegate PeekLoginRoomDelegate(LoginRoomDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (OnLoginRoomDelegate) gcHandle.Target;
  }

  internal static unsafe void adt(std.cn._Bxty* r)
  {
  }

  /// <summary>
  /// Frees only the node memory; unlike FreeNode, it releases no handle held inside the node.
  /// </summary>
  internal static unsafe void DeallocateNode(std.dh* r, std.cp* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 24U);
  }

  internal static unsafe void DeallocateNode(std.dk* r, std.cr* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 24U);
  }

  internal static unsafe void DeallocateNode(std.dn* r, std.ct* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 24U);
  }

  internal static unsafe void DeallocateNode(std.dr* r, std.cv* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 24U);
  }

  internal static unsafe void DeallocateNode(std.du* r, std.cz* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 24U);
  }

  internal static unsafe void DeallocateNode(std.dx* r, std.cx* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 24U);
  }

  /// <summary>
  /// This node type is freed with a size of 44 bytes, not 24.
  /// </summary>
  internal static unsafe void DeallocateNode(std.ea* r, std.db* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 44U);
  }

  internal static unsafe void DeallocateNode(std.ed* r, std.dd* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 24U);
  }

  internal static unsafe void DeallocateNode(std.eg* r, std.df* _Pnode)
  {
    NativeMethods.Deallocate((void*) _Pnode, 1U, 44U);
  }

  /// <summary>
  /// Compares unsigned bytes up to the shorter length, and a shorter string that is a prefix counts
  /// as smaller. For example, "abc" against "abd" stops at c &lt; d and returns -1, while "ab"
  /// against "abc" matches over 2 bytes and returns -1 from the length test. Two empty strings give
  /// 0.
  /// </summary>
  internal static unsafe int CompareByteStrings(sbyte* _Left, uint _Left_size, sbyte* _Right, uint _Right_size)
  {
    uint num1;
    if (_Left_size >= _Right_size)
      num1 = _Right_size;
    else
      num1 = _Left_size;
    // num2 is the common length; when it is 0 no bytes are read and only the sizes decide the
    // result.
    uint num2 = num1;
    if (num2 != 0U)
    {
      int num3 = 0;
      byte* ptr = (byte*) _Right;
      uint num4 = num2;
      // Masking with 0xFF makes the comparison unsigned, so a byte of 0x80 ranks above 0x7F even
      // though sbyte would treat it as negative.
      int v1 = (int) *(byte*) _Left & (int) byte.MaxValue;
      int v2 = (int) *(byte*) _Right & (int) byte.MaxValue;
      // The fixed distance between the two buffers lets a single advancing pointer read both
      // sides.
      long num5 = (byte*) _Left - ptr;
      // Stops at the first mismatch, or once num4 reaches 1 and the last byte of the common prefix
      // has been compared.
      while (v1 == v2 && num4 != 1U)
      {
        --num4;
        ++ptr;
        v1 = (int) *(ptr + num5) & (int) byte.MaxValue;
        v2 = (int) *ptr & (int) byte.MaxValue;
      }
      if (v1 > v2)
        num3 = 1;
      else if (v1 < v2)
        num3 = -1;
      if (num3 != 0)
        return num3;
    }
    // Reached when the common prefix is equal or empty, so the sizes break the tie.
    if (_Left_size < _Right_size)
      return -1;
    return _Left_size > _Right_size ? 1 : 0;
  }

  /// <summary>
  /// Writes the address t as a 32-bit value into the first word of r and returns r.
  /// </summary>
  internal static unsafe std.fa* ahq(std.fa* r, int* t)
  {
    *(int*) r = (int) t;
    return r;
  }

  internal static unsafe std.fb* ahr(std.fb* r, int* t)
  {
    *(int*) r = (int) t;
    return r;
  }

  internal static unsafe std.fc* ahs(std.fc* r, std.ay* t)
  {
    *(int*) r = (int) t;
    return r;
  }

  internal static unsafe std.fd* aht(std.fd* r, std.ay* t)
  {
    *(int*) r = (int) t;
    return r;
  }

  /// <summary>
  /// Frees the invite-join-live handle and zeroes the root; both the erase walk and FreeNode call
  /// it.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeInviteJoinLiveDelegate(InviteJoinLiveDelegateRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  /// <summary>
  /// Does the per-node step of EraseSubtree for a single node: it frees the delegate handle at byte
  /// 20, then the 24-byte node.
  /// </summary>
  internal static unsafe void FreeNode(std.ReliableMessageDelegateMap* r, std.cp* _Newnode)
  {
    std.dg* dgPtr = (std.dg*) ((byte*) _Newnode + 16);
    NativeMethods.FreeReliableMessageDelegate((ReliableMessageDelegateRoot*) ((byte*) dgPtr + 4));
    NativeMethods.Deallocate((void*) _Newnode, 1U, 24U);
  }

  internal static unsafe void FreeNode(std.RelayDelegateMap* r, std.cr* _Newnode)
  {
    std.dj* djPtr = (std.dj*) ((byte*) _Newnode + 16);
    NativeMethods.FreeRelayDelegate((RelayDelegateRoot*) ((byte*) djPtr + 4));
    NativeMethods.Deallocate((void*) _Newnode, 1U, 24U);
  }

  internal static unsafe void FreeNode(std.BigRoomMessageDelegateMap* r, std.ct* _Newnode)
  {
    std.dm* dmPtr = (std.dm*) ((byte*) _Newnode + 16);
    NativeMethods.FreeBigRoomMessageDelegate((BigRoomMessageDelegateRoot*) ((byte*) dmPtr + 4));
    NativeMethods.Deallocate((void*) _Newnode, 1U, 24U);
  }

  internal static unsafe void FreeNode(std.RoomMessageDelegateMap* r, std.cv* _Newnode)
  {
    std.dq* dqPtr = (std.dq*) ((byte*) _Newnode + 16);
    NativeMethods.FreeRoomMessageDelegate((RoomMessageDelegateRoot*) ((byte*) dqPtr + 4));
    NativeMethods.Deallocate((void*) _Newnode, 1U, 24U);
  }

  internal static unsafe void FreeNode(std.InviteJoinLiveDelegateMap* r, std.cz* _Newnode)
  {
    std.dt* dtPtr = (std.dt*) ((byte*) _Newnode + 16);
    NativeMethods.FreeInviteJoinLiveDelegate((InviteJoinLiveDelegateRoot*) ((byte*) dtPtr + 4));
    NativeMethods.Deallocate((void*) _Newnode, 1U, 24U);
  }

  internal static unsafe void FreeNode(std.PreviewSnapshotDelegateMap* r, std.cx* _Newnode)
  {
    std.dw* dwPtr = (std.dw*) ((byte*) _Newnode + 16);
    NativeMethods.FreePreviewSnapshotDelegate((PreviewSnapshotDelegateRoot*) ((byte*) dwPtr + 4));
    NativeMethods.Deallocate((void*) _Newnode, 1U, 24U);
  }

  internal static unsafe void FreeNode(std.CustomCommandDelegateMap* r, std.dd* _Newnode)
  {
    std.ec* ecPtr = (std.ec*) ((byte*) _Newnode + 16);
    NativeMethods.FreeCustomCommandDelegate((CustomCommandDelegateRoot*) ((byte*) ecPtr + 4));
    NativeMethods.Deallocate((void*) _Newnode, 1U, 24U);
  }

  /// <summary>
  /// Allocates a handle with a null target and stores it in the root. It must be paired with the
  /// matching Free, because the handle stays allocated until freed.
  /// </summary>
  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe ReliableMessageDelegateRoot* InitReliableMessageDelegate(ReliableMessageDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe RelayDelegateRoot* InitRelayDelegate(RelayDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe BigRoomMessageDelegateRoot* InitBigRoomMessageDelegate(BigRoomMessageDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe RoomMessageDelegateRoot* InitRoomMessageDelegate(RoomMessageDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe InviteJoinLiveDelegateRoot* InitInviteJoinLiveDelegate(InviteJoinLiveDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe PreviewSnapshotDelegateRoot* InitPreviewSnapshotDelegate(PreviewSnapshotDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  /// <summary>
  /// Same null-target handle allocation for a snapshot delegate root.
  /// </summary>
  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe SnapshotDelegateRoot* InitSnapshotDelegate(SnapshotDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe CustomCommandDelegateRoot* InitCustomCommandDelegate(CustomCommandDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe LoginRoomDelegateRoot* InitLoginRoomDelegate(LoginRoomDelegateRoot* r)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) r = (int) ptr.ToPointer();
    return r;
  }

  /// <summary>
  /// Moves the string state from _Right into r. Word 4 (byte 16) holds the size and word 5 (byte
  /// 20) the capacity. Below 16 the characters sit inside the struct and are copied, terminator
  /// included; otherwise only the buffer pointer in word 0 is taken over.
  /// </summary>
  internal static unsafe void MoveString(std.ay* r, std.ay* _Right)
  {
    if ((uint) *((int*) _Right + 5) < 16U)
    {
      // Copies size plus one byte so the terminator comes along. For size 5 that is 6 bytes. The
      // zero check skips the copy only when the +1 wraps around.
      uint num = (uint) *((int*) _Right + 4) + 1U;
      if (num != 0U)
        NativeMethods.memmove((void*) r, (void*) _Right, num);
    }
    else
    {
      // Clearing the source's pointer word means the buffer is referenced from r alone after the
      // move.
      if (r != null)
        *(int*) r = *(int*) _Right;
      *(int*) _Right = 0;
    }
    *((int*) r + 4) = *((int*) _Right + 4);
    *((int*) r + 5) = *((int*) _Right + 5);
    // Runs after the size and capacity are copied and the source pointer is cleared, so resetting
    // _Right cannot reach the buffer r now refers to.
    NativeMethods.TidyString(_Right, false, 0U);
  }

  [SecuritySafeCritical]
  internal static unsafe IMirivanMediaSideCallback GetMediaSideCallback(MediaSideCallbackRoot* r)
  {
    // Casts the media-side handle target, returning null if none is set.
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanMediaSideCallback) gcHandle.Target;
  }

  [SecuritySafeCritical]
  internal static unsafe IMirivanMediaSideCallback PeekMediaSideCallback(MediaSideCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanMediaSideCallback) gcHandle.Target;
  }

  /// <summary>
  /// Retargets the existing media-side handle in place; the root must already be initialized.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe MediaSideCallbackRoot* SetMediaSideCallback(MediaSideCallbackRoot* r, IMirivanMediaSideCallback t)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Target = (object) t;
    return r;
  }

  /// <summary>
  /// Releases the media-side handle and zeroes the root's word.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeMediaSideCallback(MediaSideCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }

  /// <summary>
  /// Zeroes byte 0, the byte flags at 512 and 568, and the ints from 516 to 572, except the int at
  /// 556, which is set to 1. Bytes 1 to 511 are left as they were. The result is returned for
  /// chaining.
  /// </summary>
  internal static unsafe MirivanCompleteMixStreamConfig* MixStreamConfigInit(MirivanCompleteMixStreamConfig* r)
  {
    *((sbyte*) r + 512) = (sbyte) 0;
    *(int*) ((byte*) r + 516) = 0;
    *(int*) ((byte*) r + 520) = 0;
    *(int*) ((byte*) r + 524) = 0;
    *(int*) ((byte*) r + 528) = 0;
    *(int*) ((byte*) r + 532) = 0;
    *(int*) ((byte*) r + 536) = 0;
    *(int*) ((byte*) r + 540) = 0;
    *(int*) ((byte*) r + 544) = 0;
    *(int*) ((byte*) r + 548) = 0;
    *(int*) ((byte*) r + 552) = 0;
    *(int*) ((byte*) r + 556) = 1;
    *(int*) ((byte*) r + 560) = 0;
    *(int*) ((byte*) r + 564) = 0;
    *((sbyte*) r + 568) = (sbyte) 0;
    *(int*) ((byte*) r + 572) = 0;
    *(sbyte*) r = (sbyte) 0;
    return r;
  }

  /// <summary>
  /// Returns without doing anything unless a callback is registered in the root at r+8. Otherwise
  /// it builds a MirivanMixStreamInfo from the native result and calls OnMixStreamConfigUpdated.
  /// </summary>
  internal static unsafe void ForwardMixStreamConfigUpdated(MirivanMixStreamCallback* r, MirivanMixStreamResult* result, sbyte* pszMixStreamID, int seq)
  {
    MixStreamCallbackRoot* fwPtr1 = (MixStreamCallbackRoot*) ((byte*) r + 8);
    if (null != (object) NativeMethods.PeekMixStreamCallback(fwPtr1))
    {
      MirivanMixStreamInfo mirivanMixStreamInfo = new MirivanMixStreamInfo();
      // RTMP URL pointers run from byte 1080 with their count at byte 1120. A count of 2 reads the
      // pointers at 1080 and 1084.
      mirivanMixStreamInfo.rtmpUrlList = new string[*(int*) ((byte*) result + 1120)];
      int index1 = 0;
      // The guard is needed because the do-while body would otherwise read one entry even when the
      // count is 0.
      if (0U < *(uint*) ((byte*) result + 1120))
      {
        MirivanMixStreamResult* mirivanMixStreamResultPtr = (MirivanMixStreamResult*) ((byte*) result + 1080);
        do
        {
          mirivanMixStreamInfo.rtmpUrlList[index1] = NativeMethods.amb(*(int*) mirivanMixStreamResultPtr);
          ++index1;
          mirivanMixStreamResultPtr = (MirivanMixStreamResult*) ((byte*) mirivanMixStreamResultPtr + 4);
        }
        while ((uint) index1 < *(uint*) ((byte*) result + 1120));
      }
      // FLV URL pointers start at byte 1124 with their count at byte 1164, and are read the same
      // way in 4-byte steps.
      mirivanMixStreamInfo.flvUrlList = new string[*(int*) ((byte*) result + 1164)];
      int index2 = 0;
      if (0U < *(uint*) ((byte*) result + 1164))
      {
        MirivanMixStreamResult* mirivanMixStreamResultPtr = (MirivanMixStreamResult*) ((byte*) result + 1124);
        do
        {
          mirivanMixStreamInfo.flvUrlList[index2] = NativeMethods.amb(*(int*) mirivanMixStreamResultPtr);
          ++index2;
          mirivanMixStreamResultPtr = (MirivanMixStreamResult*) ((byte*) mirivanMixStreamResultPtr + 4);
        }
        while ((uint) index2 < *(uint*) ((byte*) result + 1164));
      }
      // HLS URL pointers start at byte 1168 with their count at byte 1208.
      mirivanMixStreamInfo.hlsUrlList = new string[*(int*) ((byte*) result + 1208)];
      int index3 = 0;
      if (0U < *(uint*) ((byte*) result + 1208))
      {
        MirivanMixStreamResult* mirivanMixStreamResultPtr = (MirivanMixStreamResult*) ((byte*) result + 1168);
        do
        {
          mirivanMixStreamInfo.hlsUrlList[index3] = NativeMethods.amb(*(int*) mirivanMixStreamResultPtr);
          ++index3;
          mirivanMixStreamResultPtr = (MirivanMixStreamResult*) ((byte*) mirivanMixStreamResultPtr + 4);
        }
        while ((uint) index3 < *(uint*) ((byte*) result + 1208));
      }
      // Missing stream IDs use the count at byte 4 and the pointers from byte 8. This count is
      // compared as a signed int, so a negative value skips the loop.
      mirivanMixStreamInfo.noExistStreamIDList = new string[*(int*) ((byte*) result + 4)];
      int index4 = 0;
      if (0 < *(int*) ((byte*) result + 4))
      {
        MirivanMixStreamResult* mirivanMixStreamResultPtr = (MirivanMixStreamResult*) ((byte*) result + 8);
        do
        {
          mirivanMixStreamInfo.noExistStreamIDList[index4] = NativeMethods.amb(*(int*) mirivanMixStreamResultPtr);
          ++index4;
          mirivanMixStreamResultPtr = (MirivanMixStreamResult*) ((byte*) mirivanMixStreamResultPtr + 4);
        }
        while (index4 < *(int*) ((byte*) result + 4));
      }
      mirivanMixStreamInfo.requestSeq = seq;
      MixStreamCallbackRoot* fwPtr2 = (MixStreamCallbackRoot*) ((byte*) r + 8);
      // The first int of the native result is passed as the result code; the stream ID is
      // converted from pszMixStreamID.
      int intResult = *(int*) result;
      string mixStreamId = NativeMethods.amb(pszMixStreamID);
      MirivanMixStreamInfo mixStreamInfo = mirivanMixStreamInfo;
      NativeMethods.GetMixStreamCallback(fwPtr2).OnMixStreamConfigUpdated(intResult, mixStreamId, mixStreamInfo);
    }
  }

  /// <summary>
  /// Turns the native sound-level array into managed objects and passes it on, or returns if no
  /// callback is set in the root at r+8. A listSize of 0 passes an empty array, while a negative
  /// one makes the array allocation throw OverflowException.
  /// </summary>
  internal static unsafe void ForwardSoundLevelInMixedPlayStream(MirivanMixStreamCallback* r, SoundLevelInfo* volumeList, int listSize)
  {
    SoundLevelCallbackRoot* fvPtr = (SoundLevelCallbackRoot*) ((byte*) r + 8);
    if (null == (object) NativeMethods.PeekSoundLevelCallback(fvPtr))
      return;
    MirivanMixSoundLevelInfo[] level = new MirivanMixSoundLevelInfo[listSize];
    if (0 < listSize)
    {
      for (int index = 0; index < listSize; ++index)
      {
        level[index] = new MirivanMixSoundLevelInfo();
        // Entries are 8 bytes: a uint ID at offset 0 and a one-byte level at offset 4. Index 3
        // reads the ID at byte 24 and the level at byte 28.
        level[index].soundLevelID = *(uint*) ((byte*) volumeList + (index << 3));
        level[index].soundLevel = *((byte*) volumeList + (index << 3) + 4);
      }
    }
    NativeMethods.GetSoundLevelCallback(fvPtr).OnSoundLevelInMixedPlayStream(level);
  }

  /// <summary>
  /// Casts the handle target to IMirivanSoundLevelInMixedStream, returning null if none is set.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IMirivanSoundLevelInMixedStream GetSoundLevelCallback(SoundLevelCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanSoundLevelInMixedStream) gcHandle.Target;
  }

  /// <summary>
  /// Same read as GetSoundLevelCallback, used as the null check in
  /// ForwardSoundLevelInMixedPlayStream.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IMirivanSoundLevelInMixedStream PeekSoundLevelCallback(SoundLevelCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    return (IMirivanSoundLevelInMixedStream) gcHandle.Target;
  }

  /// <summary>
  /// Retargets the existing sound-level handle; the root must already be initialized.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe SoundLevelCallbackRoot* SetSoundLevelCallback(SoundLevelCallbackRoot* r, IMirivanSoundLevelInMixedStream t)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Target = (object) t;
    return r;
  }

  /// <summary>
  /// Releases the sound-level handle and zeroes the root's word.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeSoundLevelCallback(SoundLevelCallbackRoot* r)
  {
    IntPtr ptr = new IntPtr(*(int*) r);
    GCHandle gcHandle = (GCHandle) ptr;
    gcHandle.Free();
    *(int*) r = 0;
  }
}
