namespace CalviVel {
    public static class RegionNames {
        public const string MenuRegion = "MenuRegion";
        /// <summary>
        /// Not a constant, so the value is read at run time and is not copied into other
        /// assemblies.
        /// </summary>
        public static string MainRegion;
        public const string VideoLayoutRegion = "VideoLayoutRegion";
        /// <summary>The region of a document tab that shows its panels (save, open, recent, share).</summary>
        public const string TabContentRegion = "TabContentRegion";
        /// <summary>The region of the VIP join dialog (its progress bar).</summary>
        public const string ContentRegion = "ContentRegion";
        /// <summary>The meeting board's regions (the 005 tips panel names them; no view hosts them).</summary>
        public const string MeetingBoardRegion = "MeetingBoardRegion";
        public const string MeetingBoardExtendRegion = "MeetingBoardExtendRegion";

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static RegionNames() {
            MainRegion = a.jlu9VlUx8l7734CVMZ.ZZjUuhaX4(1080);
        }
    }
}
