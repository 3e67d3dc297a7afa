/// <summary>
/// Declares empty internal structs, one for each callback interface, delegate type or lock named in
/// its trailing comment, and after them the opaque MirivanStreamExtraPlayInfo. None of them has a
/// field or member, so a value of any of them holds no data. In C# an empty struct still occupies
/// one byte. Only their names tell them apart, so each works solely as a distinct type. Each
/// interface and delegate gets its own root type, so where one of these types is expected, another
/// one does not fit.
/// </summary>
internal struct AuxCallbackRoot { }    // Mirivan.AudioAux.IMirivanAuxCallback
internal struct CryptCallbackRoot { }    // Mirivan.AudioCrypt.IMirivanAudioCryptCallback
internal struct AudioDataRoot { }    // Mirivan.AudioDevice.MirivanAudioDataImpletion
internal struct PrepCallbackRoot { }    // Mirivan.AudioPrep.IMirivanAudioPrepCallback
internal struct ReliableMessageDelegateRoot { }   // OnReliableMessageDelegate
internal struct ReliableMessageCallbackRoot { }   // IMirivanReliableMessageCallback
internal struct RelayDelegateRoot { }   // OnRelayDelegate
internal struct BigRoomMessageDelegateRoot { }   // OnBigRoomMessageDelegate
internal struct RoomMessageDelegateRoot { }   // OnRoomMessageDelegate
internal struct IMCallbackRoot { }   // IMirivanIMCallback
internal struct InviteJoinLiveDelegateRoot { }   // OnInviteJoinLiveDelegate
internal struct PreviewSnapshotDelegateRoot { }   // OnPreviewSnapshotDeleage
internal struct PublisherCallbackRoot { }   // IMirivanLivePublisherCallback
internal struct AudioRecordCallbackRoot { }   // IMirivanAudioRecordCallback
internal struct SnapshotDelegateRoot { }   // OnSnapShotDeleage
internal struct JoinLiveResultDelegateRoot { }   // OnJoinLiveResultDelegate
internal struct PlayerCallbackRoot { }   // IMirivanLivePlayerCallback
internal struct LiveEventCallbackRoot { }   // IMirivanLiveEventCallback
internal struct DeviceStateCallbackRoot { }   // IMirivanDeviceStateCallback
internal struct EngineCallbackRoot { }   // IMirivanEngineCallback
internal struct CustomCommandDelegateRoot { }   // OnCustomCommandDelegate
internal struct LockRoot { }   // a lock object
internal struct LoginRoomDelegateRoot { }   // OnLoginRoomDelegate
internal struct RoomCallbackRoot { }   // IMirivanRoomCallback
internal struct MediaSideCallbackRoot { }   // Mirivan.MediaSide.IMirivanMediaSideCallback
internal struct SoundLevelCallbackRoot { }   // Mirivan.MixStream.IMirivanSoundLevelInMixedStream
internal struct MixStreamCallbackRoot { }   // Mirivan.MixStream.IMirivanMixStreamCallback
internal struct RenderCallbackRoot { } // Mirivan.VideoRender.IMirivanRenderCallback

/// <summary> Opaque native play-extra-info object (mirivan_stream_extra_info_*). </summary>
internal struct MirivanStreamExtraPlayInfo { }
