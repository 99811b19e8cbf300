/*
 * A Ziel choice for binding, copied from a ZielDefinition together with selected and enabled
 * states. Equality and hash code use only the ID, so two instances for the same Ziel compare equal
 * whatever their name, selection or enabled state.
 */
using System;
using DevExpress.Mvvm;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    internal class SelectableZielViewModel : BindableBase
    {
        public SelectableZielViewModel(ZielDefinition ziel, bool isSelected, bool isEnabled)
        {
            ID = ziel.ID;
            Name = ziel.Name;
            IsSelected = isSelected;
            IsEnabled = isEnabled;
        }

        public Guid ID { get; }
        public string Name { get; }
        public bool IsSelected { get; set; }
        public bool IsEnabled { get; }

        protected bool Equals(SelectableZielViewModel other)
        {
            return ID.Equals(other.ID);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a derived instance never equals a base instance
            // with the same ID.
            if (obj.GetType() != GetType()) return false;
            return Equals((SelectableZielViewModel) obj);
        }

        public override int GetHashCode()
        {
            // ID is read-only, so the hash stays stable while the instance sits in a hash set or
            // dictionary key.
            return ID.GetHashCode();
        }

        public static bool operator ==(SelectableZielViewModel left, SelectableZielViewModel right)
        {
            // The static object.Equals handles nulls: two nulls are equal and one null is not.
            // Otherwise it calls the overridden Equals, which compares IDs.
            return Equals(left, right);
        }

        public static bool operator !=(SelectableZielViewModel left, SelectableZielViewModel right)
        {
            return Equals(left, right) == false;
        }
    }
}
