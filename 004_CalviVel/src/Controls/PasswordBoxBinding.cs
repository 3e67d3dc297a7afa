/*
 * Gives PasswordBox a bindable password through two attached properties. Turning BindingEnabled on
 * subscribes to PasswordChanged, which copies each typed password into BindedPassword. A new
 * BindedPassword value, for example from a binding, is written back into Password while binding is
 * enabled.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Controls
{
    public static class PasswordBoxBinding //密码框增加binding功能
    {
        #region 是否激活绑定功能

        public static readonly DependencyProperty BindingEnabledProperty =
            DependencyProperty.RegisterAttached("BindingEnabled",
            typeof(bool), typeof(PasswordBoxBinding),
            new UIPropertyMetadata(false, OnBindingEnabledChanged));

        public static bool GetBindingEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(BindingEnabledProperty);
        }

        public static void SetBindingEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(BindingEnabledProperty, value);
        }

        private static void OnBindingEnabledChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            PasswordBox pb = obj as PasswordBox;
            if (pb != null)
            {
                // The callback runs only when the value actually changes, so setting true twice
                // does not subscribe twice. Setting false removes the same static handler.
                if ((bool)e.NewValue)
                {
                    pb.PasswordChanged += PasswordBoxPasswordChanged;
                }
                else
                {
                    pb.PasswordChanged -= PasswordBoxPasswordChanged;
                }
            }
        }

        static void PasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox pb = sender as PasswordBox;
            if (pb != null)
            {
                SetBindedPassword(pb, pb.Password);
            }
        }
        #endregion

        #region 用于绑定的依赖属性

        /// <summary>
        /// Defaults to the empty string; on an object that is not a PasswordBox the value is only
        /// stored.
        /// </summary>
        public static readonly DependencyProperty BindedPasswordProperty =
            DependencyProperty.RegisterAttached("BindedPassword",
            typeof(string), typeof(PasswordBoxBinding),
            new UIPropertyMetadata(string.Empty, OnBindedPasswordChanged));

        public static string GetBindedPassword(DependencyObject obj)
        {
            return obj.GetValue(BindedPasswordProperty) as string;
        }

        public static void SetBindedPassword(DependencyObject obj, string value)
        {
            obj.SetValue(BindedPasswordProperty, value);
        }

        private static void OnBindedPasswordChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            PasswordBox pb = obj as PasswordBox;
            if (pb != null && GetBindingEnabled(pb))
            {
                string newPassword = e.NewValue as string;
                // The inequality check ends the round trip. Writing Password raises
                // PasswordChanged, which sets BindedPassword to the value it already holds, and an
                // unchanged dependency property value raises no further callback.
                if (pb.Password != newPassword)
                    pb.Password = newPassword;
            }
        }
        #endregion
    }
}
