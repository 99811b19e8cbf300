/*
 * A text box that takes focus and selects all its text each time it becomes visible, and raises
 * EnterPressed when Return is pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObraNex.ElroLin
{
    public class AutoFocusTextBox : TextBox
    {
        public AutoFocusTextBox()
        {
            // Only the change to visible acts; hiding the box leaves focus and selection alone.
            IsVisibleChanged += (sender, args) => {
                if ((bool)args.NewValue)
                {
                    Focus();
                    SelectAll();
                }
            };
            KeyDown += (sender, args) =>
            {
                if (args.Key == Key.Return)
                {
                    if(EnterPressed != null)EnterPressed(this, EventArgs.Empty);
                }
            };
        }

        public event EventHandler EnterPressed;
    }
}
