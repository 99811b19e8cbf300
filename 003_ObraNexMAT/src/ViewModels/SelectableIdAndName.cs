/*
 * A Guid and name pair with a bindable selection flag. SetValue raises PropertyChanged only when
 * IsSelected actually changes, so repeated equal assignments notify nobody.
 */
using System;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    internal class SelectableIdAndName
        : BindableBase
    {
        private bool _isSelected;

        public SelectableIdAndName(Guid id, string name)
        {
            this.ID = id;
            this.Name = name;
        }

        public Guid ID { get; }

        public string Name { get; }

        public bool IsSelected { get { return _isSelected; } set { this.SetValue(ref _isSelected, value); } }
    }
}
