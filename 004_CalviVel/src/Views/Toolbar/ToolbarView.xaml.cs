/*
 * Hosts the toolbar bound to an injected view model. When a focused redo button becomes disabled,
 * keyboard focus moves to undo. It also defines a radio button that carries a pen flag.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels.Toolbar;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// ToolbarView.xaml 的交互逻辑
    /// </summary>
    public partial class ToolbarView : UserControl
    {
        public ToolbarView(ToolbarViewModel model)
        {
            InitializeComponent();
            DataContext = model;
        }

        /// <summary>
        /// Public, so other code can send keyboard focus to the undo button.
        /// </summary>
        public void UndoFocus()
        {
            btUndo.Focus();
        }

        /// <summary>
        /// IsKeyboardFocusWithin is also true when focus sits on an element inside the button, so
        /// that case moves focus too.
        /// </summary>
        private void redoBtn_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs
            e)
        {
            // A redo button that turns disabled while focused hands the focus to undo.
            if (!(bool)e.NewValue && ((UIElement)sender).IsKeyboardFocusWithin)
            {
                UndoFocus();
            }
        }
    }

    public class PenRadioButton : RadioButton
    {
        /// <summary>
        /// Plain flag with default false and no change callback, read only by styles or triggers
        /// that bind to it.
        /// </summary>
        public static readonly DependencyProperty IsPenProperty =
            DependencyProperty.Register(nameof(IsPen), typeof(bool), typeof(PenRadioButton), new PropertyMetadata(false));


        public bool IsPen
        {
            get { return (bool)GetValue(IsPenProperty); }
            set { SetValue(IsPenProperty, value); }
        }
    }
}
