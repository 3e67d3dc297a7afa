namespace VPSDK.SlideShow
{
    public enum MediaType
    {
        SCREENSHOT,
    }

    public enum DocType
    {
        DT_SCREENCAPTURE,
    }

    public class Width
    {
        public int IntValue { get; set; }
    }

    public class Height
    {
        public int IntValue { get; set; }
    }

    /// <summary>A media file: where it lies and what it is.</summary>
    public class MediaFile
    {
        public MediaType MediaType { get; set; }

        public DocType DocType { get; set; }

        public string OriginalFilePath { get; set; }

        public string FileName { get; set; }

        public string FileExtension { get; set; }
    }

    /// <summary>A page of a slide show, here one screen capture.</summary>
    public class View
    {
        public Width Width { get; set; }

        public Height Height { get; set; }

        public MediaFile TmpScreenCapMediaFile { get; set; }

        public string Name { get; set; }

        public MediaType MediaType { get; set; }

        public DocType DocType { get; set; }
    }
}
