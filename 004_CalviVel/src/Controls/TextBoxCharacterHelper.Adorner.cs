/*
 * A nested adorner type of TextBoxCharacterHelper; since no access modifier is given, it is
 * private to that class. It reports no visual children, arranges to the size it is offered, and
 * has a handler with the TextBox text-changed signature.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;

namespace CalviVel.Controls
{
    public partial class TextBoxCharacterHelper
    {
        class TextBoxCharacterAdorner : Adorner
        {
            public TextBoxCharacterAdorner(UIElement adornedElement)
                : base(adornedElement)
            {
            }

            /// <summary>
            /// A count of zero keeps layout and rendering from calling GetVisualChild.
            /// </summary>
            protected override int VisualChildrenCount
            {
                get
                {
                    return 0;
                }
            }
            protected override Size ArrangeOverride(Size finalSize)
            {
                return finalSize;
            }

            protected override Visual GetVisualChild(int index)
            {
                return null;
            }

            private void tb_TextChanged(object sender, TextChangedEventArgs e)
            {
            }
        }
    }
}
