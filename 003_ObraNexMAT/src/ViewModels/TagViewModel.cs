/*
 * Describes one clickable day cell: its day number, whether it is today or inside the selected
 * interval, and a command that passes its date to the navigation callback.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;

namespace ObraNex.MAT.ViewModels
{
    class TagViewModel : BindableBase
    {
        public TagViewModel(DateTime datum, Action<DateTime> onNavigate, DateTimeRange selectedInterval)
        {
            Name = datum.Day.ToString();
            NavigateCommand = new DelegateCommand(() => onNavigate(datum));
            IsToday = datum.Date == DateTime.Now.Date;
            IsSelected = selectedInterval.Contains(datum, false);
        }

        public string Name { get; }

        public DelegateCommand NavigateCommand { get; }

        public bool IsToday { get; }

        public bool IsSelected { get; }
    }
}
