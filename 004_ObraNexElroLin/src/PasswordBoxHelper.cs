/*
 * Lets a PasswordBox's Password be bound through the attached Password property. Coercion hooks
 * the box's PasswordChanged event, which copies typed text into the attached property while the
 * IsUpdating flag is set. The property-change callback writes bound values into the box only when
 * that flag is clear, so text flows in either direction without echoing back.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.ElroLin
{
    public static class PasswordBoxHelper
    {
        /// <summary>
        /// Two-way by default with updates on every change, so each keystroke reaches the bound
        /// source.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password",
                typeof(string), typeof(PasswordBoxHelper),
                new FrameworkPropertyMetadata(null, OnPasswordPropertyChanged, AttachPasswordChanged)
                {
                    DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    BindsTwoWayByDefault = true
                });

        private static readonly DependencyProperty IsUpdatingProperty =
           DependencyProperty.RegisterAttached("IsUpdating", typeof(bool),
           typeof(PasswordBoxHelper));


        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        private static void OnPasswordPropertyChanged(DependencyObject sender,
                DependencyPropertyChangedEventArgs e)
        {
            // Attaching this property to anything other than a PasswordBox makes the cast throw.
            PasswordBox passwordBox = (PasswordBox)sender;
            // Unhooking before writing Password keeps the PasswordChanged event that this write
            // raises from feeding the value back into the attached property.
            passwordBox.PasswordChanged -= PasswordChanged;

            if (!(bool)GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        /// <summary>
        /// Coercion runs for every value a binding delivers, also one equal to the current value
        /// (a null source), so the PasswordChanged handler is attached then too.
        /// </summary>
        private static object AttachPasswordChanged(DependencyObject sender, object value)
        {
            PasswordBox passwordBox = (PasswordBox)sender;
            // Removing before adding keeps repeated coercions from subscribing the handler more
            // than once.
            passwordBox.PasswordChanged -= PasswordChanged;
            passwordBox.PasswordChanged += PasswordChanged;
            return value;
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = (PasswordBox)sender;
            // The flag tells OnPasswordPropertyChanged, which the next line triggers synchronously
            // when the text differs, that the box already holds this text.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }
}
