using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using CalviVel.Data;

namespace CalviVel.Controls.InkPad
{
    public partial class InkPadCanvas
    {
        private PadProcessor _ScaleProcessor, _ColorProcessor, _ThicknessProcessor, _InkProcessor, _HighlighterProcessor, _EraserProcessor, _TextProcessor;

        /// <summary>
        /// The pad's pen settings by kind; a pad given another pad's processor (the overlay takes
        /// the board pad's) changes with it.
        /// </summary>
        public PadProcessor ScaleProcessor
        {
            get { return _ScaleProcessor ?? (_ScaleProcessor = new PadProcessor(this)); }
            set { _ScaleProcessor = value.Share(this); }
        }

        public PadProcessor ColorProcessor
        {
            get { return _ColorProcessor ?? (_ColorProcessor = new PadProcessor(this)); }
            set { _ColorProcessor = value.Share(this); }
        }

        public PadProcessor ThicknessProcessor
        {
            get { return _ThicknessProcessor ?? (_ThicknessProcessor = new PadProcessor(this)); }
            set { _ThicknessProcessor = value.Share(this); }
        }

        public PadProcessor InkProcessor
        {
            get { return _InkProcessor ?? (_InkProcessor = new PadProcessor(this)); }
            set { _InkProcessor = value.Share(this); }
        }

        public PadProcessor HighlighterProcessor
        {
            get { return _HighlighterProcessor ?? (_HighlighterProcessor = new PadProcessor(this)); }
            set { _HighlighterProcessor = value.Share(this); }
        }

        public PadProcessor EraserProcessor
        {
            get { return _EraserProcessor ?? (_EraserProcessor = new PadProcessor(this)); }
            set { _EraserProcessor = value.Share(this); }
        }

        public PadProcessor TextProcessor
        {
            get { return _TextProcessor ?? (_TextProcessor = new PadProcessor(this)); }
            set { _TextProcessor = value.Share(this); }
        }

        /// <summary>
        /// The pad's own colour under the ink (the overlay's tint).
        /// </summary>
        public Color BackgroundColor
        {
            get { SolidColorBrush brush = Background as SolidColorBrush; return brush == null ? Colors.Transparent : brush.Color; }
            set { Background = new SolidColorBrush(value); }
        }

        /// <summary>
        /// How long (ms) the overlay waits in its first round (NagativeInkViewModel's timer).
        /// </summary>
        public int ClearDataFlag { get; set; } = 2000;

        private Clip _playedClip;

        /// <summary>
        /// Shows a page on this pad (without following a board's active page): its strokes and
        /// elements, tinted by the page's NagativeBackground when it has one.
        /// </summary>
        public void NewClipPlay(Clip clip, bool play, bool animate)
        {
            if (_playedClip != null)
                _playedClip.BackgroundChanged -= OnPlayedClipBackgroundChanged;
            _playedClip = clip;
            ShowClip(clip);
            if (clip == null)
                return;
            clip.BackgroundChanged += OnPlayedClipBackgroundChanged;
            OnPlayedClipBackgroundChanged(clip, EventArgs.Empty);
        }

        private void OnPlayedClipBackgroundChanged(object sender, EventArgs e)
        {
            if (_playedClip.NagativeBackground.A != 0)
                BackgroundColor = _playedClip.NagativeBackground;
        }
    }

    /// <summary>
    /// A pen setting of one or more pads: what it changes, it changes on each.
    /// </summary>
    public class PadProcessor
    {
        private readonly List<InkCanvas> _pads = new List<InkCanvas>();

        public PadProcessor(InkCanvas pad)
        {
            _pads.Add(pad);
        }

        internal PadProcessor Share(InkCanvas pad)
        {
            if (!_pads.Contains(pad))
                _pads.Add(pad);
            return this;
        }

        public void ChangeColor(Color color)
        {
            foreach (InkCanvas pad in _pads)
                pad.DefaultDrawingAttributes.Color = color;
        }
    }

    /// <summary>
    /// A picture of a pad (the overlay's mask shows one, NagativeInkViewImageChanged).
    /// </summary>
    public abstract class InkPadImage : System.Windows.Media.Imaging.BitmapSource
    {
    }
}
