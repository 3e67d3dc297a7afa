using System;

namespace Mirivan.LiveRoom
{
    /// <summary>
    /// There is no constructor, so every string stays null until it is filled, and readers must
    /// allow for null.
    /// </summary>
    public class MirivanStreamInfo
    {
        public string        userID;
        public string        userName;
        public string        streamID;
        public string        extraInfo;

    }

    public class MirivanUser
    {
        public string        userID;
        public string        userName;
    }

    public class DeviceInfo
    {
        public string deviceID;
        public string deviceName;
    }

    /// <summary> 发布流信息 </summary>
    public class MirivanPublishingStreamInfo
    {
        /// <summary> 流地址列表，通过 rtmp 协议拉流时使用 </summary>
        public string[] rtmpUrlList;
        /// <summary> 流地址列表，通过 flv 协议拉流时使用 </summary>
        public string[] flvUrlList;
        /// <summary> 音视频流地址列表，通过 hls 协议拉流时使用 </summary>
        public string[] hlsUrlList;
    }

    /// <summary> 推流质量 </summary>
    public class MirivanPublishQuality
    {
        /// <summary> 推流帧率 (fps) </summary>
        public double fps;
        /// <summary> 视频码率 (kbps) </summary>
        public double kpbs;
        /// <summary> 音频码率 (kbps) </summary>
        public double akbps;
        /// <summary> 往返时延 (ms) </summary>
        public int rtt;
        /// <summary> 丢包率 </summary>
        public int pktLostRate;
        /// <summary> 质量评分 </summary>
        public int quality;
    }

    /// <summary> 拉流质量 </summary>
    public class MirivanPlayQuality
    {
        /// <summary> 拉流帧率 (fps) </summary>
        public double fps;
        /// <summary> 视频码率 (kbps) </summary>
        public double kbps;
        /// <summary> 音频码率 (kbps) </summary>
        public double akbps;
        /// <summary> 音频断音率 </summary>
        public double audioBreakRate;
        /// <summary> 往返时延 (ms) </summary>
        public int rtt;
        /// <summary> 丢包率 </summary>
        public int pktLostRate;
        /// <summary> 质量评分 </summary>
        public int quality;
    }

    /// <summary> 拉流配置 </summary>
    public class MirivanPlayStreamExtraInfo
    {
        /// <summary> 额外参数 </summary>
        public string @params;
        /// <summary> rtmp 地址 </summary>
        public string[] rtmpUrls;
        /// <summary> flv 地址 </summary>
        public string[] flvUrls;
    }

    /// <summary>
    /// The defaults are the MIRIVAN_AUDIO_RECORD_MIX mask, 44100 Hz and one channel, so a config
    /// that is built and left untouched is still complete.
    /// </summary>
    public class MirivanAudioRecordConfig
    {
        public MirivanAudioRecordMask  mask;
        public int        sampleRate;
        public int        channels;
        public MirivanAudioRecordConfig()
        {
            mask = MirivanAudioRecordMask.MIRIVAN_AUDIO_RECORD_MIX;
            sampleRate = 44100;
            channels = 1;
        }
    }

    /// <summary>
    /// Unlike MirivanUser, this also carries an update flag and a role; both enums hold their zero
    /// value if never set.
    /// </summary>
    public class MirivanUserInfo
    {
        public string                 userID;
        public string                 userName;
        public MirivanUserUpdateFlag            updateFlag;
        public MirivanRoomRole                   role;
    }

    public class MirivanConversationInfo
    {
        public string conversationName;
        public string creatorID;
        public int createTime;
        public MirivanUser[] members;
    }

    /// <summary>
    /// Here messageID is a ulong, but MirivanBigRoomMessage uses a string, so IDs from the two
    /// kinds cannot be compared directly.
    /// </summary>
    public class MirivanRoomMessage
    {
        public string             fromUserID;
        public string                  fromUserName;
        public MirivanRoomRole       role;
        public string              content;
        public ulong           messageID;
        public MirivanMessageType    type;
        public MirivanMessagePriority  priority;
        public MirivanMessageCategory  category;
        public ulong           sendTime;
    }

    /// <summary>
    /// Unlike MirivanRoomMessage, this has no priority field; sendTime keeps the same ulong type.
    /// </summary>
    public class MirivanBigRoomMessage
    {
        public string             fromUserID;
        public string             fromUserName;
        public MirivanRoomRole       role;
        public string             content;
        public string             messageID;
        public MirivanMessageType    type;
        public MirivanMessageCategory  category;
        public ulong              sendTime;
    }

    /// <summary>
    /// Here type is a free string, not MirivanMessageType, and seq is unsigned 32-bit.
    /// </summary>
    public class MirivanReliableMessage
    {
        public string fromUserID;
        public string fromUserName;
        public string type;
        public string content;
        public UInt32 seq;
        public UInt64 sendTime;
    }
}
