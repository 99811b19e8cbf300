/*
 * Edits one general appointment for a detail view. Each setter writes to the stored Termin, looked
 * up in the athlete's training model by the TerminViewModel's ID, and mirrors the change onto that
 * TerminViewModel. It then raises change notifications and calls OnAppointmentsUpdated on the
 * training view model. Start and end are kept in order. An all-day appointment stores an exclusive
 * end one day after the last day shown. Anfang, Ende and Dauer changes raised by the
 * TerminViewModel are passed on here so bound views refresh.
 */
namespace ObraNex.MAT.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using DevExpress.Mvvm;
    using ObraNex.Data.DBInterface;
    using ObraNex.Data.ORM;
    using ObraNex.MAT.Models.Training;

    internal class AllgemeinerTerminDetailViewModel : BindableBase
    {
        private readonly TerminViewModel _terminViewModel;
        private readonly ITrainingViewModel _trainingViewModel;
        private readonly Termin _termin;
        private bool _isAllDay;

        public AllgemeinerTerminDetailViewModel(TerminViewModel terminViewModel, AthletTrainingMainModel athletTrainingMainModel, ITrainingViewModel trainingViewModel)
        {
            _terminViewModel = terminViewModel;
            _trainingViewModel = trainingViewModel;
            // First throws an InvalidOperationException if no Termin in the list has the view
            // model's ID.
            _termin = athletTrainingMainModel.AthletTrTermin.TerminList.First(x => x.ID == terminViewModel.ID);
            // Only the IsAllDay setter changes this flag after construction.
            _isAllDay = terminViewModel.ShowAsAllDay;
            // An empty property name subscribes to every property change, through a weak event
            // handler.
            PropertyChangedEventManager.AddHandler(_terminViewModel, OnTerminViewModelChanged, string.Empty);
        }

        public string Name
        {
            get { return _termin.Name; }
            set
            {
                if (_termin.Name == value)
                {
                    return;
                }

                _termin.Name = value;
                _terminViewModel.Name = _termin.Name;
                RaisePropertyChanged(nameof(Name));
                _trainingViewModel.OnAppointmentsUpdated();
            }
        }

        public DateTime Anfang
        {
            get { return _termin.Anfang; }
            set
            {
                if (_termin.Anfang == value)
                {
                    return;
                }

                // A start after the end drags the end along, giving a zero-length appointment
                // (a single day when all-day, whose stored end is exclusive) rather than a
                // negative duration.
                if (_isAllDay ? value >= _termin.Ende : value > _termin.Ende)
                {
                    // Example: all-day with stored end day 2 00:00, new start day 5 00:00, gives
                    // stored end day 6 00:00, which Ende shows as day 5.
                    var neuesEnde = _isAllDay ? value + TimeSpan.FromDays(1) : value;
                    _termin.Anfang = value;
                    _termin.Ende = neuesEnde;
                    _terminViewModel.Anfang = value;
                    _terminViewModel.Ende = neuesEnde;
                    RaisePropertyChanged(nameof(Ende));
                }
                else
                {
                    // The existing end is read before the start changes and written back to both
                    // objects, so only the start moves.
                    var ende = _termin.Ende;
                    _termin.Anfang = value;
                    _terminViewModel.Anfang = value;
                    _terminViewModel.Ende = ende;
                    _termin.Ende = ende;
                }

                RaisePropertyChanged(nameof(Anfang));
                RaisePropertyChanged(nameof(Dauer));
                _trainingViewModel.OnAppointmentsUpdated();
            }
        }

        public DateTime Ende
        {
            get
            {
                // The stored end of an all-day appointment is exclusive. A stored end of day 6
                // 00:00 therefore reads as day 5.
                var offset = _isAllDay ? TimeSpan.FromDays(1) : TimeSpan.Zero;
                return _termin.Ende - offset;
            }
            set
            {
                if (_isAllDay)
                {
                    // Turns the shown inclusive last day into the stored exclusive end before
                    // comparing, so an unchanged day returns early.
                    value += TimeSpan.FromDays(1);
                }

                if (_termin.Ende == value)
                {
                    return;
                }

                // An end before the start pulls the start back to it, so the end never precedes
                // the start; an all-day appointment keeps its single last day.
                if (_isAllDay ? value <= _termin.Anfang : value < _termin.Anfang)
                {
                    // Example: all-day with start day 8, new last day 5, stores end day 6 00:00
                    // and start day 5 00:00.
                    var neuerAnfang = _isAllDay ? value - TimeSpan.FromDays(1) : value;
                    _termin.Anfang = neuerAnfang;
                    _termin.Ende = value;
                    _terminViewModel.Anfang = neuerAnfang;
                    _terminViewModel.Ende = value;
                    RaisePropertyChanged(nameof(Anfang));
                }
                else
                {
                    var anfang = _termin.Anfang;
                    _termin.Ende = value;
                    _terminViewModel.Ende = value;
                    _terminViewModel.Anfang = anfang;
                    _termin.Anfang = anfang;
                }

                RaisePropertyChanged(nameof(Ende));
                RaisePropertyChanged(nameof(Dauer));
                _trainingViewModel.OnAppointmentsUpdated();
            }
        }

        public string Dauer
        {
            get
            {
                // Computed from the stored values, so a single all-day appointment shows one day.
                // Seconds are dropped. For example, 1 day 2:30 uses the first format with 1, 2 and
                // 30, and 90 minutes uses the second with 1 and 30.
                var dauer = _termin.Ende - _termin.Anfang;
                if (dauer.Days != 0)
                {
                    return string.Format(Strings.AllgemeinerTerminDetailViewModel_Dauer_MindestensEinTag, dauer.Days, dauer.Hours, dauer.Minutes);
                }

                return string.Format(Strings.AllgemeinerTerminDetailViewModel_Dauer_WenigerAlsEinTag, dauer.Hours, dauer.Minutes);
            }
        }

        public string Beschreibung
        {
            get { return _termin.Beschreibung; }
            set
            {
                if (_termin.Beschreibung == value)
                {
                    return;
                }

                _termin.Beschreibung = value;
                _terminViewModel.Beschreibung = value;
                RaisePropertyChanged(nameof(Beschreibung));
                _trainingViewModel.OnAppointmentsUpdated();
            }
        }

        public bool IsAllDay
        {
            get { return _isAllDay; }
            set
            {
                // SetValue returns true only on a real change. The flag is already set when the
                // Anfang and Ende setters below run, so they apply the all-day rules.
                if (SetValue(ref _isAllDay, value, nameof(IsAllDay)))
                {
                    if (value)
                    {
                        // Start and end snap to midnight; the end is the last day the stored
                        // end covers (an end at 00:00 closes the day before), never earlier than
                        // the start's date.
                        Anfang = Anfang.Date;
                        // Example: start day 3 14:00 and stored end day 5 00:00. Anfang becomes
                        // day 3 00:00, and one tick before the end falls on day 4, so Ende is set
                        // to day 4 and stored as day 5 00:00. Turning all-day off leaves both
                        // times unchanged.
                        Ende = Anfang.Date > _termin.Ende.AddTicks(-1).Date ? Anfang.Date : _termin.Ende.AddTicks(-1).Date;
                    }

                    // IsNotAllDay is derived from the flag, so it needs its own notification.
                    RaisePropertiesChanged(nameof(IsNotAllDay));
                    _trainingViewModel.OnAppointmentsUpdated();
                }
            }
        }

        public bool IsNotAllDay
        {
            get { return !_isAllDay; }
        }

        public int ColorIndex
        {
            get { return _termin.Extra1; }
            set
            {
                _termin.Extra1 = value;
                // The value is used directly as an index into AllgemeinKategorien to set the
                // category. There is no equality check, so every assignment notifies.
                _terminViewModel.Kategorie = CycDBConstants.AllgemeinKategorien[value];
                RaisePropertyChanged(nameof(ColorIndex));
                _trainingViewModel.OnAppointmentsUpdated();
            }
        }

        /// <summary>
        /// Only Anfang, Ende and Dauer are passed on. A Dauer change refreshes both ends as well,
        /// since either may have moved.
        /// </summary>
        private void OnTerminViewModelChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                case nameof(Anfang):
                    RaisePropertyChanged(nameof(Anfang));
                    RaisePropertyChanged(nameof(Dauer));
                    break;
                case nameof(Ende):
                    RaisePropertyChanged(nameof(Ende));
                    RaisePropertyChanged(nameof(Dauer));
                    break;
                case nameof(Dauer):
                    RaisePropertyChanged(nameof(Anfang));
                    RaisePropertyChanged(nameof(Ende));
                    RaisePropertyChanged(nameof(Dauer));
                    break;
            }
        }
    }
}
