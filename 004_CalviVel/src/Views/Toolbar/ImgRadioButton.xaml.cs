/*
 * A radio button with two extra dependency properties, an image source and a corner radius, for a
 * style or template to bind to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalviVel.Views.Toolbar
{
    public class ImgRadioButton : RadioButton
    {
        /// <summary>
        /// Defaults to null, so the button shows no image until one is set; no change callback is
        /// registered.
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(nameof(Image), typeof(ImageSource), typeof(ImgRadioButton), new PropertyMetadata(null));

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// The value is a Thickness rather than a CornerRadius, with all sides zero by default, so
        /// any template binding must accept a Thickness.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(nameof(CornerRadius), typeof(Thickness), typeof(ImgRadioButton), new PropertyMetadata(new Thickness()));

        public Thickness CornerRadius
        {
            get { return (Thickness)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
