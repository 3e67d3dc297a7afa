namespace CalviVel.Controls.Ink
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public class Ruler
    {
        private UIElement drawn;

        /// <summary>Puts the ruler into the layer, in place of the one drawn before.</summary>
        public void Draw(UIElement ruler, Canvas layer)
        {
            this.Undraw(layer);
            this.drawn = ruler;
            layer.Children.Add(ruler);
        }

        public void Undraw(Canvas layer)
        {
            if (this.drawn != null)
            {
                layer.Children.Remove(this.drawn);
                this.drawn = null;
            }
        }
    }

    public static class InkCanvas
    {
        /// <summary>A ruler 600 long and 60 wide, a tick every 10 and a longer one every 50.</summary>
        public static UIElement CreateRuler()
        {
            var ruler = new Canvas { Width = 600, Height = 60, Background = new SolidColorBrush(Color.FromArgb(0xCC, 0xFF, 0xF8, 0xDC)) };
            for (int x = 0; x <= 600; x += 10)
            {
                ruler.Children.Add(new Line { X1 = x, X2 = x, Y1 = 0, Y2 = x % 50 == 0 ? 20 : 10, Stroke = Brushes.Black, StrokeThickness = 1 });
            }
            return ruler;
        }
    }
}
