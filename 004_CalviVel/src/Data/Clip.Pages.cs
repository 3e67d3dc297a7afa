using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CalviVel.Data
{
    public partial class Clip
    {
        /// <summary>
        /// The page's place in its board (0 for the first page); -1 outside a board.
        /// </summary>
        public int Index
        {
            get { return Manager == null ? -1 : Manager.IndexOf(this); }
        }

        /// <summary>
        /// The board the page is in.
        /// </summary>
        public ClipManager Board
        {
            get { return Manager; }
        }

        /// <summary>
        /// Whether the page is shown on the overlay pad.
        /// </summary>
        public bool IsNagative { get; set; }

        private Color _NagativeBackground;

        /// <summary>
        /// The tint of the overlay pad while it shows this page (transparent: the pad's own).
        /// </summary>
        public Color NagativeBackground
        {
            get { return _NagativeBackground; }
            set
            {
                _NagativeBackground = value;
                if (BackgroundChanged != null)
                    BackgroundChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The overlay pad's zoom of this page, in percent.
        /// </summary>
        public int Percent { get; set; } = 100;

        #region 页面图片

        /// <summary>
        /// Whether the picture (ClientImageSource) has been made since the page was created.
        /// </summary>
        public bool ImageLoaded { get; private set; }

        /// <summary>
        /// The picture of the page as Load made it last.
        /// </summary>
        public BitmapSource ClientImageSource { get; private set; }

        /// <summary>
        /// The file the page's picture is saved to (SaveStaticImage).
        /// </summary>
        public string ImageFile
        {
            get { return VBoard.Services.GlobalItemEventHandle._clipPath.GetImageFile(ID); }
        }

        /// <summary>
        /// Makes the page's picture now (its strokes on its background, ThumbnailWidth wide), then
        /// calls loaded.
        /// </summary>
        public void Load(Action loaded)
        {
            ClientImageSource = Render(ThumbnailWidth);
            ImageLoaded = true;
            if (loaded != null)
                loaded();
        }

        public const double ThumbnailWidth = 380;

        /// <summary>
        /// The page drawn as the pad shows it, width pixels wide (the pad's size, or 1280 x 720
        /// before the pad is laid out).
        /// </summary>
        public BitmapSource Render(double width)
        {
            Size size = Manager != null && Manager.RenderContainer != null ? Manager.RenderContainer.RenderSize : Size.Empty;
            if (size.IsEmpty || size.Width <= 0 || size.Height <= 0)
                size = Elements.Width > 0 && Elements.Height > 0 ? new Size(Elements.Width, Elements.Height) : new Size(1280, 720);
            double scale = width / size.Width;
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.PushTransform(new ScaleTransform(scale, scale));
                dc.DrawRectangle(PageBrush(), null, new Rect(size));
                Strokes.Draw(dc);
                dc.Pop();
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap(Math.Max(1, (int)Math.Round(width)), Math.Max(1, (int)Math.Round(size.Height * scale)), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// The page's colour as the board shows it (InkViewModel's border brushes): a blackboard,
        /// a white page, or the masked board of other backgrounds.
        /// </summary>
        private Brush PageBrush()
        {
            string key = Background == BackgroundType.Dark_SolidColor ? "AuxiliaryBorder"
                : Background == BackgroundType.Light_SolidColor || Background == BackgroundType.Transparent ? "AuxiliaryBorder1"
                : "AuxiliaryMaskBrush";
            return (Application.Current == null ? null : Application.Current.TryFindResource(key) as Brush) ?? Brushes.White;
        }

        private InkCanvas _InkCanvas;

        /// <summary>
        /// A canvas of the page's own strokes (the tiles copy them).
        /// </summary>
        public InkCanvas InkCanvas
        {
            get { return _InkCanvas ?? (_InkCanvas = new InkCanvas { Strokes = Strokes }); }
        }
        #endregion
    }
}
