// Stand-in for ZoomAndPan: the content control the feedback view fits to its size (ScaleToFit).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZoomAndPan
{
    public class ZoomAndPanControl : ContentControl
    {
        /// <summary>Scales the content uniformly so that all of it fits into the control.</summary>
        public void ScaleToFit()
        {
            if (Content is FrameworkElement content && content.ActualWidth > 0 && content.ActualHeight > 0 && ActualWidth > 0 && ActualHeight > 0)
            {
                double scale = Math.Min(ActualWidth / content.ActualWidth, ActualHeight / content.ActualHeight);
                content.LayoutTransform = new ScaleTransform(scale, scale);
            }
        }
    }
}
