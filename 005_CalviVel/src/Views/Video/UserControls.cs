/*
 * Three WPF controls (a check box, a button and a radio button) each get extra image slots stored
 * as dependency properties. None of them adds logic or event handling. Each slot is registered
 * once, statically, against its own owner type and starts as null. The CLR wrappers only forward
 * to GetValue and SetValue, so XAML styles, templates, triggers and bindings can set and read
 * these values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalviVel.Views.Video
{
    public class ImgCheckBox : CheckBox
    {
        /// <summary>
        /// Names come from nameof, so the registered name and the wrapper name always match, and
        /// renaming a wrapper renames the property. The null default means an unset slot reads back
        /// as null, which the getter's cast passes through unchanged.
        /// </summary>
        public static readonly DependencyProperty UncheckedImageProperty = DependencyProperty.Register(nameof(UncheckedImage), typeof(ImageSource), typeof(ImgCheckBox), new PropertyMetadata(null));
        public static readonly DependencyProperty UncheckedImage2Property = DependencyProperty.Register(nameof(UncheckedImage2), typeof(ImageSource), typeof(ImgCheckBox), new PropertyMetadata(null));
        public static readonly DependencyProperty CheckedImageProperty = DependencyProperty.Register(nameof(CheckedImage), typeof(ImageSource), typeof(ImgCheckBox), new PropertyMetadata(null));
        public static readonly DependencyProperty CheckedImage2Property = DependencyProperty.Register(nameof(CheckedImage2), typeof(ImageSource), typeof(ImgCheckBox), new PropertyMetadata(null));

        /// <summary>
        /// The wrapper keeps no state of its own. Bindings, styles and direct SetValue calls write
        /// the property without running this setter, so any logic placed here would be skipped.
        /// </summary>
        public ImageSource UncheckedImage
        {
            get => (ImageSource)GetValue(UncheckedImageProperty);
            set => SetValue(UncheckedImageProperty, value);
        }

        public ImageSource UncheckedImage2
        {
            get => (ImageSource)GetValue(UncheckedImage2Property);
            set => SetValue(UncheckedImage2Property, value);
        }

        public ImageSource CheckedImage
        {
            get => (ImageSource)GetValue(CheckedImageProperty);
            set => SetValue(CheckedImageProperty, value);
        }

        public ImageSource CheckedImage2
        {
            get => (ImageSource)GetValue(CheckedImage2Property);
            set => SetValue(CheckedImage2Property, value);
        }
    }
    /// <summary>
    /// The three slots are registered with ImgButton as owner, so they stay separate from the radio
    /// button's properties of the same names.
    /// </summary>
    public class ImgButton : Button
    {
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(nameof(Image), typeof(ImageSource), typeof(ImgButton), new PropertyMetadata(null));
        public static readonly DependencyProperty Image2Property = DependencyProperty.Register(nameof(Image2), typeof(ImageSource), typeof(ImgButton), new PropertyMetadata(null));
        public static readonly DependencyProperty Image3Property = DependencyProperty.Register(nameof(Image3), typeof(ImageSource), typeof(ImgButton), new PropertyMetadata(null));

        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public ImageSource Image2
        {
            get => (ImageSource)GetValue(Image2Property);
            set => SetValue(Image2Property, value);
        }

        public ImageSource Image3
        {
            get => (ImageSource)GetValue(Image3Property);
            set => SetValue(Image3Property, value);
        }
    }
    public class ImgNCRadioButton : RadioButton
    {
        /// <summary>
        /// Registering one name twice for the same owner type throws at type initialization, so
        /// each name may appear only once in this class.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(nameof(Image), typeof(ImageSource), typeof(ImgNCRadioButton), new PropertyMetadata(null));
        public static readonly DependencyProperty Image2Property = DependencyProperty.Register(nameof(Image2), typeof(ImageSource), typeof(ImgNCRadioButton), new PropertyMetadata(null));
        public static readonly DependencyProperty Image3Property = DependencyProperty.Register(nameof(Image3), typeof(ImageSource), typeof(ImgNCRadioButton), new PropertyMetadata(null));

        /// <summary>
        /// Like every wrapper here, this one is a plain pass-through to the dependency property
        /// registered above.
        /// </summary>
        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public ImageSource Image2
        {
            get => (ImageSource)GetValue(Image2Property);
            set => SetValue(Image2Property, value);
        }

        public ImageSource Image3
        {
            get => (ImageSource)GetValue(Image3Property);
            set => SetValue(Image3Property, value);
        }
    }
}
