/*
 * Immutable pair of an identifier and a display color, both set when constructed.
 */
using System;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    public class LabelViewModel
    {
        public LabelViewModel(Guid id, Color color)
        {
            ID = id;
            Color = color;
        }

        public Guid ID { get; }
        public Color Color { get; }
    }
}
