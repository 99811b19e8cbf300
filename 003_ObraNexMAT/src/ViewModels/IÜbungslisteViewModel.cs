/*
 * Observable Übung list exposing its selected Übung and a change hook.
 */
using System.ComponentModel;

namespace ObraNex.MAT.ViewModels
{
    internal interface IÜbungslisteViewModel : INotifyPropertyChanged
    {
        void OnÜbungChanged();
        ÜbungViewModel SelectedÜbung { get; }
    }
}
