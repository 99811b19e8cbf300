/*
 * Attaches an IconSize value (default 22 by 22) to any FrameworkElement and copies it onto the
 * Width and Height of an Image named "IconImage" in that element's visual tree. Both a property
 * change and the element's Loaded event run the same update, so a size set before the template
 * exists is applied once loading finishes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI;

namespace ObraNex.MAT
{
    public class IconSizeChange
    {
        // Using a DependencyProperty as the backing store for IconSize.  This enables animation, styling, binding, etc...
        public  static readonly DependencyProperty IconSizeProperty = DependencyProperty.RegisterAttached("IconSize", typeof(Size), typeof(FrameworkElement), new PropertyMetadata(new Size(22,22), IconSizeCallback));

        private static void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateIconSize(sender);
        }

        private static void IconSizeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateIconSize(d);
        }

       

        private static void UpdateIconSize(object d)
        {
            FrameworkElement associatedObject = d as FrameworkElement;
            if (associatedObject == null)
                return;

            // Removing the handler before adding it keeps exactly one Loaded subscription however
            // often the size changes.
            associatedObject.Loaded -= AssociatedObject_Loaded;
            associatedObject.Loaded += new RoutedEventHandler(AssociatedObject_Loaded);

            Image image = LayoutTreeHelper.GetVisualChildren(associatedObject).OfType<Image>().
                        FirstOrDefault(x => x.Name == "IconImage");
            // Before the template is applied the image cannot be found, so nothing is set here and
            // the Loaded handler retries later.
            if (image == null)
                return;

            Size iconSize = GetIconSize(associatedObject);
            image.Height = iconSize.Height;
            image.Width = iconSize.Width;
        }

       

        public static void SetIconSize(UIElement element, Size value)
        {
            element.SetValue(IconSizeProperty, value);
        }

        public static Size GetIconSize(UIElement element)
        {
            return (Size)element.GetValue(IconSizeProperty);
        }
    }
}
