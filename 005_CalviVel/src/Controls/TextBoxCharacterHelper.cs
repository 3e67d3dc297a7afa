/*
 * Holds a private adorner meant for a TextBox. It has no visual children and takes its arranged
 * size from ch.fieldimpl14. Its OnTextChanged handler matches the TextBox TextChanged signature
 * but has an empty body.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CalviVel.Controls
{
    /// <summary>
    /// TextBox字符限制辅助类
    /// </summary>
    public class TextBoxCharacterHelper
    {
        /// <summary>
        /// 字符装饰器
        /// </summary>
        private class TextBoxCharacterAdorner : Adorner
        {
            public TextBoxCharacterAdorner(UIElement adornedElement)
                : base(adornedElement)
            {
            }

            protected override int VisualChildrenCount
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // Zero children means WPF never calls GetVisualChild during layout or
                    // rendering.
                    return 0;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override Size ArrangeOverride(Size finalSize)
            {
                // finalSize is not used, so the adorner's size does not follow the TextBox it
                // decorates.
                return ch.fieldimpl14;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override Visual GetVisualChild(int index)
            {
                // Null for any index, which is consistent with the zero count above.
                return null;
            }

            /// <summary>
            /// 内容改变
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void OnTextChanged(object sender, TextChangedEventArgs e)
            {

            }
        }
    }
}
