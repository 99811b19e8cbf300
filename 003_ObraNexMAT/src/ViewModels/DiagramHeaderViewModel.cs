/*
 * Bindable header model for a diagram: a subtitle, a drop-down flag and a legend collection. Each
 * setter goes through DevExpress BindableBase.SetValue, so bound views are notified when a
 * property value is replaced.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ObraNex.MAT.ViewModels
{
    public class DiagramHeaderViewModel : BindableBase
    {
        string _subtitle;
        IReadOnlyCollection<DiagramLegendItem> _legendCollection;
        bool _hasDropDownButton;

        public DiagramHeaderViewModel()
        {
            // Starts with an empty observable collection so bindings never see null. Assigning
            // another collection raises a change notification, but item changes are observable
            // only while the instance is an ObservableCollection.
            LegendCollection = new ObservableCollection<DiagramLegendItem>();
        }

        public string Subtitle
        {
            get => _subtitle;
            set => SetValue(ref _subtitle, value);
        }

        public bool HasDropDownButton
        {
            get => _hasDropDownButton;
            set => SetValue(ref _hasDropDownButton, value);
        }

        public IReadOnlyCollection<DiagramLegendItem> LegendCollection
        {
            get => _legendCollection;
            set => SetValue(ref _legendCollection, value);
        }
    }
}
