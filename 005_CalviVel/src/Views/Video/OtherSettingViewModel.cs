/*
 * Backs the video settings view with bitrate, frame rate and two resolution choices. Bitrate and
 * frame rate start from the app's constants. Each resolution list is a fresh copy of the same five
 * sizes, and the chosen entry's index is kept in a static field so the next view model opens on
 * the same choice. Setting a selection raises the change notice and then records its index.
 */
namespace CalviVel.Views.Video
{
    using System.Collections.Generic;

    using Microsoft.Practices.Prism.ViewModel;
    using CalviVel.Data;

    public class OtherSettingViewModel : NotificationObject
    {
        /// <summary>
        /// Shared by every instance; index 1 picks 640x360 until a selection changes it.
        /// </summary>
        private static int SelectCaptureResolution = 1;
        private static int SelectEncodeResolution = 1;

        private int _VideoBitrate;
        private int _FPS;
        private VideoResolution _SelectedCaptureResolution;
        private List<VideoResolution> _CaptureResolutions;
        private VideoResolution _SelectedEncodeResolution;
        private List<VideoResolution> _EncodeResolutions;

        public int VideoBitrate
        {
            get { return this._VideoBitrate; }
            set
            {
                this._VideoBitrate = value;
                this.RaisePropertyChanged("VideoBitrate");
            }
        }

        public int FPS
        {
            get { return this._FPS; }
            set
            {
                this._FPS = value;
                this.RaisePropertyChanged("FPS");
            }
        }

        public VideoResolution SelectedCaptureResolution
        {
            get { return this._SelectedCaptureResolution; }
            set
            {
                this._SelectedCaptureResolution = value;
                this.RaisePropertyChanged("SelectedCaptureResolution");
                this.SetCaptureResolution(value);
            }
        }

        public List<VideoResolution> CaptureResolutions
        {
            get { return this._CaptureResolutions; }
        }

        public VideoResolution SelectedEncodeResolution
        {
            get { return this._SelectedEncodeResolution; }
            set
            {
                this._SelectedEncodeResolution = value;
                this.RaisePropertyChanged("SelectedEncodeResolution");
                this.SetEncodeResolution(value);
            }
        }

        public List<VideoResolution> EncodeResolutions
        {
            get { return this._EncodeResolutions; }
        }

        public OtherSettingViewModel()
        {
            this._CaptureResolutions = StandardResolutions();
            this._EncodeResolutions = StandardResolutions();
            // int.Parse throws FormatException if the stored constant isn't a whole number, and
            // then the view model is not built.
            this._VideoBitrate = int.Parse(AppData.Current.Constants.Videobitrate);
            this._FPS = int.Parse(AppData.Current.Constants.FPS);

            // Backing fields are set directly, so no change notice or index update runs here; an
            // out-of-range stored index leaves the selection null.
            if (SelectCaptureResolution >= 0 && SelectCaptureResolution < this._CaptureResolutions.Count)
                this._SelectedCaptureResolution = this._CaptureResolutions[SelectCaptureResolution];

            if (SelectEncodeResolution >= 0 && SelectEncodeResolution < this._EncodeResolutions.Count)
                this._SelectedEncodeResolution = this._EncodeResolutions[SelectEncodeResolution];
        }

        /// <summary>
        /// The sizes a camera and the encoder offer, smallest first; each call gives new items.
        /// </summary>
        private static List<VideoResolution> StandardResolutions()
        {
            return new List<VideoResolution>
            {
                new VideoResolution { Width = 320, Height = 240 },
                new VideoResolution { Width = 640, Height = 360 },
                new VideoResolution { Width = 640, Height = 480 },
                new VideoResolution { Width = 1280, Height = 720 },
                new VideoResolution { Width = 1920, Height = 1080 },
            };
        }

        private void SetCaptureResolution(VideoResolution selectedResolution)
        {
            // VideoResolution doesn't override Equals, so IndexOf matches by reference: only an
            // object from this instance's capture list is found, and null or any other object
            // gives -1 and leaves the stored index unchanged. Example: picking 1280x720 stores 3.
            int index = this._CaptureResolutions.IndexOf(selectedResolution);
            if (index >= 0)
                SelectCaptureResolution = index;
        }

        private void SetEncodeResolution(VideoResolution selectedResolution)
        {
            // Same reference rule against the encode list; its entries are separate objects from
            // the capture list's, so a capture entry gives -1 here.
            int index = this._EncodeResolutions.IndexOf(selectedResolution);
            if (index >= 0)
                SelectEncodeResolution = index;
        }

        public class VideoResolution
        {
            public string Name
            {
                // Width and Height are doubles, but whole values format without decimals, giving
                // for example 1280x720.
                get { return string.Format("{0}x{1}", this.Width, this.Height); }
            }

            public double Width { get; set; }

            public double Height { get; set; }

            public VideoResolution()
            {
            }
        }
    }
}
