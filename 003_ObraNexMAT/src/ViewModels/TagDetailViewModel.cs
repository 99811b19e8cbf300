/*
 * Backs a day detail view with three parts: the date, a strip of month view models that navigate
 * through a callback, and a double-click command for appointments. A double-click either jumps to
 * the test page of the athlete selection or selects the appointment in the week view. In both
 * cases the scheduler's built-in appointment window is suppressed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Native;

namespace ObraNex.MAT.ViewModels
{
    class TagDetailViewModel : BindableBase
    {
        private readonly AspectSelectionViewModel _aspectSelectionViewModel;
        private readonly IHasSelectedTermin _wochenansicht;
        private DateTimeRange _selectedInterval;

        public ObservableCollection<TerminViewModel> SelectedTermine { get; } = new ObservableCollection<TerminViewModel>();

        public TagDetailViewModel(DateTime datum, AspectSelectionViewModel aspectSelectionViewModel, IHasSelectedTermin wochenansicht, Action<DateTime> onNavigate, DateTimeRange selectedInterval)
        {
            _aspectSelectionViewModel = aspectSelectionViewModel;
            _wochenansicht = wochenansicht;
            Datum = datum;
            DoppelklickComand = new DelegateCommand<AppointmentWindowShowingEventArgs>(OnDoppelklick);
            List<MonatViewModel> monates = new List<MonatViewModel>();
            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            // Runs six times (i takes 0, 2, … 10) and adds one month each time, starting at the
            // current month. From November this gives November and December, then month 13 wraps
            // to January of the next year, followed by February, March and April.
            for (int i = 0; i < 2 * 6; i += 2)
            {
                monates.Add(new MonatViewModel(year, month, onNavigate, selectedInterval));
                month += 1;
                if (month == 13)
                {
                    month = 1;
                    year += 1;
                }
            }
            Monate = monates;
        }

        public DateTime Datum { get; }

        public string Wochentag => string.Format(Strings.TagDetailViewModel_Wochentag, Datum);

        public DateTimeRange SelectedInterval
        {
            get { return _selectedInterval; }
            set { SetValue(ref _selectedInterval, value); }
        }

        public DelegateCommand<AppointmentWindowShowingEventArgs> DoppelklickComand { get; }

        public IReadOnlyCollection<MonatViewModel> Monate { get; }

        private void OnDoppelklick(AppointmentWindowShowingEventArgs args)
        {
            // Cancelling the event and clearing the DataContext keep the scheduler's own edit
            // window from opening or binding to the appointment.
            args.Cancel = true;
            args.Window.DataContext = null;
            if ((bool)args.Appointment.CustomFields["NAVIGATE"])
            {
                _aspectSelectionViewModel.SelectedTest = (Guid)args.Appointment.CustomFields["TESTID"];
                // Page index 0 is the test page, where the same selection leads in
                // TestTerminDetailViewModel.
                _aspectSelectionViewModel.SelectPageCommand.Execute(0);
            }
            else
            {
                // Only appointments whose source object is a TerminViewModel can be selected; any
                // other source is ignored.
                if (args.Appointment.SourceObject is TerminViewModel termin)
                {
                    _wochenansicht.SelectTermin(termin);
                }
            }
        }
    }
}
