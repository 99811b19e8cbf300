/*
 * Wraps a person record as a list item that shows a formatted name and ID, with a selection flag
 * that notifies bound views when it changes.
 */
using System;
using DevExpress.Mvvm;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    class SelectablePersonViewModel : BindableBase
        {
        private readonly Personendaten _person;
        private bool _isSelected;

        public SelectablePersonViewModel(Personendaten person)
        {
            _person = person;
        }

        /// <summary>
        /// Recomputed on each read from the resource format, with the first name as argument 0 and
        /// the last name as argument 1.
        /// </summary>
        public string Name => string.Format(Strings.DataTransferDialogViewModel_Name, _person.Vorname, _person.Nachname);
        public Guid ID => _person.ID;

        public bool IsSelected {
            get => _isSelected;
            set => SetValue(ref _isSelected, value);
        }
    }
}
