internal struct d { }    // Mirivan.AudioAux.IMirivanAuxCallback
internal struct s { }    // Mirivan.AudioCrypt.IMirivanAudioCryptCallback
internal struct w { }    // Mirivan.AudioDevice.MirivanAudioDataImpletion
internal struct x { }    // Mirivan.AudioPrep.IMirivanAudioPrepCallback
internal struct bj { }   // OnReliableMessageDelegate
internal struct bk { }   // IMirivanReliableMessageCallback
internal struct bm { }   // OnRelayDelegate
internal struct bo { }   // OnBigRoomMessageDelegate
internal struct bq { }   // OnRoomMessageDelegate
internal struct br { }   // IMirivanIMCallback
internal struct bt { }   // OnInviteJoinLiveDelegate
internal struct bv { }   // OnPreviewSnapshotDeleage
internal struct bw { }   // IMirivanLivePublisherCallback
internal struct bx { }   // IMirivanAudioRecordCallback
internal struct ca { }   // OnSnapShotDeleage
internal struct cb { }   // OnJoinLiveResultDelegate
internal struct cc { }   // IMirivanLivePlayerCallback
internal struct cd { }   // IMirivanLiveEventCallback
internal struct ce { }   // IMirivanDeviceStateCallback
internal struct cf { }   // IMirivanEngineCallback
internal struct ch { }   // OnCustomCommandDelegate
internal struct ci { }   // a lock object
internal struct ck { }   // OnLoginRoomDelegate
internal struct cl { }   // IMirivanRoomCallback
internal struct ft { }   // Mirivan.MediaSide.IMirivanMediaSideCallback
internal struct fv { }   // Mirivan.MixStream.IMirivanSoundLevelInMixedStream
internal struct fw { }   // Mirivan.MixStream.IMirivanMixStreamCallback
internal struct RenderCallbackRoot { } // Mirivan.VideoRender.IMirivanRenderCallback

/// <summary> Opaque native play-extra-info object (mirivan_stream_extra_info_*). </summary>
internal struct MirivanStreamExtraPlayInfo { }
