/*
 * Holds the data for mixing several streams into one output. MirivanMixStreamInfo carries a
 * request sequence number, the IDs of inputs that were not found, and the output URL lists. Each
 * input is described by a stream ID, a sound-level ID and a layout rectangle. The complete config
 * adds the output stream, its size, rates, background and user data, plus the input list.
 * MirivanMixSoundLevelInfo pairs a sound-level ID with a level value.
 */
namespace Mirivan.MixStream
{
    public class MirivanMixStreamInfo
    {
        public int requestSeq;
        public string[] noExistStreamIDList;
        public string[] rtmpUrlList;
        public string[] flvUrlList;
        public string[] hlsUrlList;
    }



    public class MirivanMixStreamConfig
    {
        public class Layout
        {
            public int top;
            public int left;
            public int bottom;
            public int right;
        }
        public string         streamID;
        public uint           soundLevelID;
        /// <summary>
        /// The readonly modifier fixes the reference, not the contents. Each config gets its own
        /// Layout, whose edges are set in place.
        /// </summary>
        public readonly Layout layout = new Layout();
    }

    public class MirivanCompleteMixStreamConfig
    {
        public string    outputStream;
        public bool    outputIsUrl;
        public int outputFps;
        public int outputBitrate;
        public int outputAudioBitrate;
        public int outputWidth;
        public int outputHeight;
        public int outputAudioConfig;
        public MirivanMixStreamConfig[] inputStreamList;
        public byte[] userData;
        public int channels;
        public int outputBackgroundColor;
        public string outputBackgroundImage;
        public bool withSoundLevelInfo;
        public MirivanCompleteMixStreamConfig()
        {
            outputStream = null;
            outputIsUrl = false;
            outputFps = 0;
            outputBitrate = 0;
            outputAudioBitrate = 0;
            outputWidth = 0;
            outputHeight = 0;
            outputAudioConfig = 0;
            inputStreamList = null;
            userData = null;
            // Channels defaults to 1 while the other numbers start at 0. Null strings and arrays
            // mean the value was not set.
            channels = 1;
            outputBackgroundColor = 0;
            outputBackgroundImage = null;
            withSoundLevelInfo = false;
        }
    }

    public class MirivanMixSoundLevelInfo
    {
        public uint soundLevelID;
        public uint soundLevel;
    }
}
