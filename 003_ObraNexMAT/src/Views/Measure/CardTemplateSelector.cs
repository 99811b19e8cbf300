/*
 * Template selector deriving from WPF's DataTemplateSelector that holds four settable data
 * templates, one per card kind named by its properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Measure
{
    /// <summary>
    /// Each template property stays null until something assigns it.
    /// </summary>
    class CardTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LoadedJumpTemplate
        {
            get;
            set;
        }

        public DataTemplate BaseJumpTemplate
        {
            get;
            set;
        }

        public DataTemplate DropJumpTemplate
        {
            get;
            set;
        }

        public DataTemplate IsometricTemplate
        {
            get;
            set;
        }
    }
}
