namespace VBoard.Properties
{
    public static class Constants
    {
        /// <summary>The played streams the speaker volume applies to: null is every played stream.</summary>
        public const string ZEGOAV_PLAYSTREAMID = null;

        /// <summary>The published stream the microphone belongs to: null is this board's own stream.</summary>
        public const string ZEGOAV_PUBLISHSTREAMID = null;

        /// <summary>The beauty features turned on with the camera: polish and whiten (bits 1 and 2).</summary>
        public const int BeautifyFeature = 1 | 2;
    }
}
