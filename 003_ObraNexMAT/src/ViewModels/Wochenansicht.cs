/*
 * Week view model for a training plan. It holds the shown week (Start), a selected day range
 * (SelectedInterval), the selected appointments (SelectedTermine) and an optional permanent detail
 * view that outranks any appointment or day detail; the permanent view is the training-unit
 * catalog, the competition catalog or the target-values editor. Navigation commands move Start and
 * SelectedInterval together, and each change of Start clears the selection and refreshes the four
 * diagram view models through UpdateSollIst. TerminDetailViewModel is rebuilt on every read, so
 * each change to the selection, the interval or the permanent view raises its change notification.
 * StatusText is taken from the permanent dialog, from text pushed by the current appointment
 * detail, or from the model's speech-bubble text for the selected day.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.ViewModels {
    public class Wochenansicht : BindableBase, IDialogWithStatusText, IHasSollIst, ICanAutoplan, IHasSelectedTermin, IHasStatusText, ISelectDetailViewModel {
        private readonly AthletTrainingMainModel _trainingMainModel;
        private readonly IDBTrTInterface _trainingDatabase;
        private DateTimeRange _selectedInterval;
        private DateTime _start;
        /// <summary>
        /// Set by UpdateStatusText and reset to null on every read of TerminDetailViewModel; while
        /// set, StatusText asks the model for state 2.
        /// </summary>
        private UEbungModel _currentUebung;
        /// <summary>
        /// When non-null, this view is returned as the detail instead of an appointment or day
        /// detail, and its status text takes priority.
        /// </summary>
        private object _permanentDetailView;
        private readonly ITrainingViewModel _trainingViewModel;
        private readonly AspectSelectionViewModel _aspectSelectionViewModel;
        /// <summary>
        /// Text last reported by the current appointment detail; it is cleared when a new detail is
        /// built and when the interval changes.
        /// </summary>
        private object _tempStatusText;
        /// <summary>
        /// 0 Kompaß, 1 Werteinheiten, 2 Kategorieverteilung; any other value shows Übersicht.
        /// </summary>
        private int _selectedDetailIndex;
        private bool _first;

        /// <summary>
        /// Construction order matters: SelectedTermine, the four diagram view models and
        /// UploadTrainingsplanCommand must exist before Start is assigned, because the Start setter
        /// clears the selection, refreshes the upload command and calls UpdateSollIst on the
        /// diagrams.
        /// </summary>
        public Wochenansicht(DateTimeRange sichtbareTage, AthletTrainingMainModel trainingMainModel, IDBTrTInterface trainingDatabase, TEMCacheModel temCacheModel, ModelFactory modelFactory, ITrainingViewModel trainingViewModel, AspectSelectionViewModel aspectSelectionViewModel) {
            SelectedTermine = new ObservableCollection<TerminViewModel>();
            _first = false;
            _trainingMainModel = trainingMainModel;

            Kompaß = new KompaßViewModel(trainingViewModel.IsGruppenplaner);
            Werteinheiten = new WerteinheitenViewModel(trainingViewModel.IsGruppenplaner);
            Kategorieverteilung = new KategorieverteilungViewModel(trainingMainModel.CommonDataModel, trainingMainModel.AthletTrTermin, trainingViewModel.IsGruppenplaner);
            Übersicht = new WochendetailÜbersichtViewModel(trainingMainModel.CommonDataModel, trainingMainModel.AthletTrTermin, trainingViewModel.IsGruppenplaner);

            _trainingDatabase = trainingDatabase;
            _trainingViewModel = trainingViewModel;
            _aspectSelectionViewModel = aspectSelectionViewModel;

            _selectedInterval = sichtbareTage;

            // Upload is enabled only while the last day of the shown week is today or later, so
            // the current week qualifies but any earlier week does not.
            UploadTrainingsplanCommand = new DelegateCommand(OnUploadTrainingsplan, () => ModelTools.getLastDayOfWeek(_start).Date >= DateTime.Now.Date);
            Start = ModelTools.getFirstDayOfWeek(sichtbareTage.Start).Date;
            // The selected range moves by the same seven days as the week and keeps its duration,
            // so a selected Tuesday becomes the Tuesday of the previous week.
            WeekBackCommand = new DelegateCommand(() => {
                var selectedInterval = _selectedInterval;
                Start -= TimeSpan.FromDays(7);
                SelectedInterval = new DateTimeRange(selectedInterval.Start - TimeSpan.FromDays(7), selectedInterval.Duration);
            });
            WeekForwardCommand = new DelegateCommand(() => {
                var selectedInterval = _selectedInterval;
                Start += TimeSpan.FromDays(7);
                SelectedInterval = new DateTimeRange(selectedInterval.Start + TimeSpan.FromDays(7), selectedInterval.Duration);
            });

            GoToTodayCommand = new DelegateCommand(() => {
                Start = ModelTools.getFirstDayOfWeek(DateTime.Now).Date;
                // Shows the week that contains today and selects today's range.
                SelectedInterval = DateTimeRange.Today;
            });
            TagAnzeigenCommand = new DelegateCommand<MoreButtonClickEventArgs>(x => {
                // Clearing first makes the detail fall back to the day view for the interval given
                // by the more-button arguments.
                SelectedTermine.Clear();
                SelectedInterval = x.Interval;
            });
            SelectDetailCommand = new DelegateCommand<int>((x) => {
                // Clicking the active tab again returns to index 0; for example, clicking 2 twice
                // goes 2 and then 0.
                SelectedDetailIndex = x == SelectedDetailIndex ? 0 : x;
            });
            TrainingseinheitenkatalogAnzeigenCommand = new DelegateCommand(() => {
                // Acts as a toggle: if the training-unit catalog is already open, it is closed and
                // nothing else happens.
                if (PermanentDetailView is AddTrainingseinheitDialogViewModel {NurWettkampfeinheiten: false}) {
                    SelectedTermine.Clear();
                    PermanentDetailView = null;
                    RaisePropertyChanged(nameof(TerminDetailViewModel));
                    return;
                }

                var trainingsEinheiten = trainingMainModel.CommonDataModel.getTrainingseinheitVorlagenDict();

                // Adds the athlete's own training units that are missing from the templates;
                // lookups that return null or an empty ID are skipped.
                var idsTrainingsEinheitenAthlet = _trainingMainModel.AthletTrTermin.getAllTrainingsEinheitenIDs();
                if (idsTrainingsEinheitenAthlet?.Count > 0) {
                    foreach (var id in idsTrainingsEinheitenAthlet) {
                        if (!trainingsEinheiten.ContainsKey(id)) {
                            var teAthlet = trainingMainModel.CommonDataModel.getTrainingsEinheit(id);
                            if (teAthlet != null && teAthlet.ID != Guid.Empty) {
                                trainingsEinheiten.Add(teAthlet.ID, teAthlet);
                            }
                        }
                    }
                }

                SelectedTermine.Clear();
                // The start-time delegate reads _selectedInterval on each call, so the dialog
                // proposes 09:00 on whichever day is selected at the moment it asks.
                PermanentDetailView = new AddTrainingseinheitDialogViewModel(trainingMainModel.CommonDataModel, () => _selectedInterval.Start.Date + TimeSpan.FromHours(9), trainingsEinheiten, _trainingMainModel, temCacheModel, modelFactory, trainingViewModel.IsGruppenplaner, trainingViewModel.Gruppenname) {
                    CanAddTrainingseinheit = true,
                    OnCloseDialog = CloseDialog
                };
                RaisePropertyChanged(nameof(TerminDetailViewModel));
            });
            NeuerWettkampfCommand = new DelegateCommand(() => {
                // Same toggle as the catalog command, but for the competition-only dialog; this
                // path does not add the athlete's own training units.
                if (PermanentDetailView is AddTrainingseinheitDialogViewModel {NurWettkampfeinheiten: true}) {
                    SelectedTermine.Clear();
                    PermanentDetailView = null;
                    RaisePropertyChanged(nameof(TerminDetailViewModel));
                    return;
                }

                var trainingsEinheiten = trainingMainModel.CommonDataModel.getTrainingseinheitVorlagenDict();

                SelectedTermine.Clear();
                PermanentDetailView = new AddTrainingseinheitDialogViewModel(trainingMainModel.CommonDataModel, () => _selectedInterval.Start.Date + TimeSpan.FromHours(9), trainingsEinheiten, _trainingMainModel, temCacheModel, modelFactory, trainingViewModel.IsGruppenplaner, trainingViewModel.Gruppenname) {
                    CanAddTrainingseinheit = true,
                    WettkampfeinheitenAusblenden = false,
                    NurWettkampfeinheiten = true,
                    OnCloseDialog = CloseDialog
                };

                RaisePropertyChanged(nameof(TerminDetailViewModel));
            });
            // Enabled only while GetNewPhaseInterval finds free time; the SelectedInterval setter
            // refreshes this state.
            NeuePhaseCommand = new DelegateCommand(OnNeuePhase, CanNeuePhase);

            _selectedDetailIndex = 0;
            SelectedTermine.CollectionChanged += SelectedTermineOnCollectionChanged;

            // Toggle: closes the editor if it is open, otherwise opens it for the shown week.
            EditSollVorgabenCommand = new DelegateCommand(() => {
                if (_permanentDetailView is EditSollVorgabenDialogViewModel) {
                    PermanentDetailView = null;
                    RaisePropertyChanged(nameof(TerminDetailViewModel));
                } else {
                    EditSollVorgabenDialogAnzeigen(_start);
                }
            });

            SelectAllCommand = new DelegateCommand(OnSelectAll, CanSelectAll);
        }

        private async void OnUploadTrainingsplan() {
            // The upload covers the shown week from its first day to its last moment.
            await _trainingViewModel.UploadTrainingsplanAsync(ModelTools.getFirstDayOfWeek(_start), ModelTools.getLastMomentOfWeek(_start));
        }

        public DelegateCommand UploadTrainingsplanCommand { get; }
        public DelegateCommand EditSollVorgabenCommand { get; }
        public DelegateCommand NeuePhaseCommand { get; }

        public int SelectedDetailIndex {
            get => _selectedDetailIndex;
            set {
                // SelectedDetail depends on the index, so it is notified only when the index
                // actually changes.
                if (SetValue(ref _selectedDetailIndex, value)) {
                    RaisePropertyChanged(nameof(SelectedDetail));
                }
            }
        }

        public void CloseDetailWindow() => CloseDialog();

        public DiagramWithHeaderViewModel SelectedDetail =>
            _selectedDetailIndex switch {
                0 => Kompaß,
                1 => Werteinheiten,
                2 => Kategorieverteilung,
                _ => Übersicht
            };

        public KategorieverteilungViewModel Kategorieverteilung { get; }
        public WerteinheitenViewModel Werteinheiten { get; }
        public KompaßViewModel Kompaß { get; }
        public WochendetailÜbersichtViewModel Übersicht { get; }

        /// <summary>
        /// Has side effects on each read: it resets _currentUebung, builds a new detail view model
        /// and subscribes to that model's status event. The result comes from the permanent view if
        /// one is open, otherwise from the single selected appointment, otherwise from the selected
        /// day.
        /// </summary>
        public object TerminDetailViewModel {
            get {
                _currentUebung = null;

                if (_permanentDetailView != null) {
                    return _permanentDetailView;
                }

                object detailView = null;
                // Only exactly one selected appointment gets its own detail; zero or several
                // selections fall through to the day detail.
                if (SelectedTermine.Count == 1) {
                    detailView = SelectedTermine.First()?.CreateDetailViewModel(_trainingMainModel, _trainingDatabase, this, _trainingViewModel);

                    if (detailView != null) {
                        // Drops text from the previous detail so it does not show for the new one.
                        _tempStatusText = null;
                        var detailWithStatusText = detailView as IDialogWithStatusText;
                        if (detailWithStatusText != null) {
                            detailWithStatusText.StatusTextChanged += () => {
                                _tempStatusText = detailWithStatusText.StatusText;
                                StatusTextChanged?.Invoke();
                            };
                        }
                        return detailView;
                    }
                }

                // The day detail's callback jumps to a date by clearing the selection, showing
                // that date's week and selecting a zero-length range on that date. A start date of
                // DateTime.MinValue yields detailView, which is null here.
                return _selectedInterval.Start.Date > DateTime.MinValue ? new TagDetailViewModel(_selectedInterval.Start.Date, _aspectSelectionViewModel, this, (x) => {
                    SelectedTermine.Clear();
                    Start = ModelTools.getFirstDayOfWeek(x);
                    SelectedInterval = new DateTimeRange(x, TimeSpan.FromDays(0));
                }, _selectedInterval) : detailView;
            }
        }

        public bool HighlightEditSollvorgaben => _permanentDetailView is EditSollVorgabenDialogViewModel;

        /// <summary>
        /// False only while the competition dialog is open; true for the catalog, for no permanent
        /// view and for any other view. HighlightAddWettkampf mirrors this for the catalog.
        /// </summary>
        public bool HighlightAddTrainingseinheit => _permanentDetailView is AddTrainingseinheitDialogViewModel {NurWettkampfeinheiten: false} || _permanentDetailView is not AddTrainingseinheitDialogViewModel;

        public bool HighlightAddWettkampf => _permanentDetailView is AddTrainingseinheitDialogViewModel {NurWettkampfeinheiten: true} || _permanentDetailView is not AddTrainingseinheitDialogViewModel;

        public DateTimeRange SelectedInterval {
            get => _selectedInterval;
            set {
                // _first stays false: no scheduler pushes an initial range any more, so every
                // assignment is applied.
                if (_first) {
                    _first = false;
                    return;
                }
                // On a real change, the target-values editor is rebuilt for the new day, catalog
                // dialogs stay open because they read the interval through their delegate, and any
                // other permanent view is closed.
                if (SetValue(ref _selectedInterval, value)) {
                    if (_permanentDetailView != null) {
                        if (_permanentDetailView is EditSollVorgabenDialogViewModel) {
                            EditSollVorgabenDialogAnzeigen(value.Start);
                        } else if (_permanentDetailView is not AddTrainingseinheitDialogViewModel) {
                            PermanentDetailView = null;
                        }
                    }
                    _tempStatusText = null;
                    RaisePropertyChanged(nameof(TerminDetailViewModel));
                    NeuePhaseCommand.RaiseCanExecuteChanged();
                    StatusTextChanged?.Invoke();
                }
            }
        }

        public ObservableCollection<TerminViewModel> SelectedTermine { get; }

        public DateTime Start {
            get => _start;
            set {
                // Start is not snapped here; callers pass the first day of a week. Only an actual
                // change clears the selection and refreshes the headers, the upload command, the
                // status text and the diagrams.
                if (SetValue(ref _start, value)) {
                    SelectedTermine.Clear();
                    RaisePropertyChanged(nameof(MonatUndJahr));
                    RaisePropertyChanged(nameof(MonatUndJahrKW));
                    UploadTrainingsplanCommand.RaiseCanExecuteChanged();
                    StatusTextChanged?.Invoke();
                    UpdateSollIst();
                }
            }
        }

        /// <summary>
        /// Last moment of the shown week, derived from Start.
        /// </summary>
        public DateTime End => ModelTools.getLastMomentOfWeek(_start);

        public DateTime StartFromPopup {
            get => _start;
            set {
                // A date picked in the popup shows its week and becomes a zero-length selected
                // range on that day.
                Start = ModelTools.getFirstDayOfWeek(value).Date;
                SelectedInterval = new DateTimeRange(value.Date, TimeSpan.FromDays(0));
            }
        }

        public DelegateCommand WeekBackCommand { get; }
        public DelegateCommand WeekForwardCommand { get; }
        public DelegateCommand GoToTodayCommand { get; }
        public string MonatUndJahr => string.Format(Strings.Wochenansicht_MonatUndJahr, _start);
        /// <summary>
        /// Week number counted with Monday as the first weekday and week 1 as the first week that
        /// has at least four days in the new year.
        /// </summary>
        public string MonatUndJahrKW => string.Format(Strings.Wochenansicht_MonatUndJahrKW, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(_start, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday));

        public DelegateCommand<MoreButtonClickEventArgs> TagAnzeigenCommand { get; }
        public DelegateCommand<int> SelectDetailCommand { get; }
        /// <summary>
        /// The exercise stays in effect only until TerminDetailViewModel is read again.
        /// </summary>
        public void UpdateStatusText(UEbungModel uebungModel) {
            _currentUebung = uebungModel;
            StatusTextChanged?.Invoke();
        }

        public DelegateCommand TrainingseinheitenkatalogAnzeigenCommand { get; }
        public DelegateCommand NeuerWettkampfCommand { get; }
        public DelegateCommand SelectAllCommand { get; }

        /// <summary>
        /// Priority order: the permanent dialog's text, then text from the appointment detail, then
        /// a count when several training units are selected, then the model text for the selected
        /// day.
        /// </summary>
        public object StatusText {
            get {
                if (_permanentDetailView is IDialogWithStatusText textView) {
                    return textView.StatusText;
                }

                if (_tempStatusText != null) {
                    return _tempStatusText;
                }

                // Only entries flagged as training units are counted, and null entries are
                // ignored; for example, two units plus one phase give the message with 2.
                var rows = SelectedTermine.Count(x => x?.IsTrainingseinheit ?? false);
                if (rows > 1) {
                    return string.Format(Strings.Wochenansicht_Status_MehrereTrainingseinheiten, rows);
                }

                // State 0 means nothing selected, 1 means one training unit selected, and 2 (a
                // current exercise) overrides 1.
                int state = 0;

                var firstRow = SelectedTermine.FirstOrDefault(x => x?.IsTrainingseinheit ?? false);
                TrainingEinheitModel teModel = null;
                if (firstRow != null) {
                    teModel = _trainingMainModel.TEMCache.getTrainingEinheitModelById(firstRow.DatenID);
                    state = 1;
                }

                if (_currentUebung != null) {
                    state = 2;
                }

                return _trainingMainModel.getSprechblasenText(SelectedInterval.Start.Date, state, false, teModel, _currentUebung, _trainingViewModel.IsGruppenplaner);
            }
        }

        public event Action StatusTextChanged;

        public void UpdateSollIst() {
            // Takes the comparison data for the one week starting at Start, pairs each
            // training-unit appointment of that week with its cached model, and feeds them to the
            // diagrams; Kategorieverteilung and Übersicht receive only the comparison data.
            var weekCompareData = _trainingMainModel.getSollIstList(_start, 1).First();
            var termine = _trainingMainModel.AthletTrTermin.findTermineFromToByType(weekCompareData.WeekStart, ModelTools.getLastMomentOfWeek(weekCompareData.WeekStart), TrainingConstants.TerminTypeTrainigseinheit).Select(x => (x, _trainingMainModel.TEMCache.getTrainingEinheitModelById(x.DatenID))).ToArray();

            Kategorieverteilung.Update(weekCompareData);
            Werteinheiten.Update(weekCompareData, termine);
            Kompaß.Update(weekCompareData, termine);
            Übersicht.Update(weekCompareData);
        }

        /// <summary>
        /// Returns nulls for a past week; otherwise the range runs from the later of today and
        /// Start to the last day. For example, if Start is Monday and today is Wednesday of that
        /// week, the result runs from Wednesday to the last day.
        /// </summary>
        public (DateTime? Start, DateTime? End) GetAutoplanzeitraum() {
            var ende = ModelTools.getLastDayOfWeek(_start).Date;

            if (ende < DateTime.Now.Date) {
                return (null, null);
            }

            var start = _start.Date < DateTime.Now.Date ? DateTime.Now.Date : _start.Date;
            return (start, ende);
        }

        /// <summary>
        /// The checks run in order: past week, too far in the future, no target units, manual units
        /// already meet the target, then the autoplan state; the first check that applies decides
        /// the text and visibility.
        /// </summary>
        public (string ButtonText, bool IsVisible) UpdateProfessorButton(DateTime lastTestDate) {
            if (ModelTools.getLastMomentOfWeek(_start) < DateTime.Now) {
                return (Strings.Wochenansicht_ProfessorButton_Vergangenheit, false);
            }

            // The limit is 399 days after the first day of the current week; weeks starting later
            // hide the button.
            var futureLimit = ModelTools.getFirstDayOfWeek(DateTime.Now).AddDays(399);
            if (_start > futureLimit) {
                return (Strings.Wochenansicht_ProfessorButton_Zukunft, false);
            }

            var trainingsVorgabe = _trainingMainModel.GetSollVorgaben(_start);
            if (trainingsVorgabe.CombinedWE < 1) {
                return (Strings.Wochenansicht_ProfessorButton_KeineWerteinheiten, false);
            }

            var end = ModelTools.getLastMomentOfWeek(_start);

            var start = _start.Date < DateTime.Now.Date ? DateTime.Now.Date : _start.Date;
            // Counts the days of the week that have already passed; for example, 3 if Start is
            // Monday and today is Thursday, and 0 for a future week.
            var days = (start - _start.Date).Days;

            var trainingsRegisterModel = _trainingMainModel.getTPFromTo(_start, end, days);
            var werteinheitenManuell = trainingsRegisterModel.SummeWE;
            if (werteinheitenManuell >= trainingsVorgabe.CombinedWE) {
                return (Strings.Wochenansicht_ProfessorButton_NurManuelleWerteinheiten, false);
            }

            if (_trainingMainModel.AthletTrainingData.IsAutoPlan) {
                // Number of weeks from Start up to the limit, plus one; for example, a limit 14
                // days after Start gives 2 + 1 = 3.
                var newPlanWeeks = (futureLimit - _start).Days / 7 + 1;

                if (_trainingMainModel.checkIfPlanUpdateNeeded(newPlanWeeks, _start)) {
                    return (Strings.Wochenansicht_ProfessorButton_Aktualisieren, true);
                } else {
                    return (Strings.Wochenansicht_ProfessorButton_Aktuell, false);
                }
            } else {
                // Without autoplan the check runs for 52 weeks, and the button offers
                // recalculation whatever the check returns.
                _trainingMainModel.checkIfPlanUpdateNeeded(52, _start);
                return (Strings.Wochenansicht_ProfessorButton_NeuBerechnen, true);
            }
        }

        /// <summary>
        /// Replaces the selection with the one appointment, or leaves it empty when given null.
        /// </summary>
        public async void SelectTermin(TerminViewModel terminViewModel) {
            await Task.Delay(0);
            try {
                SelectedTermine.Clear();
                if (terminViewModel != null) {
                    SelectedTermine.Add(terminViewModel);
                }
            } catch { }
        }

        public void Update() => RaisePropertyChanged(nameof(TerminDetailViewModel));

        /// <summary>
        /// Passed to the dialogs as OnCloseDialog so that they can close themselves and return the
        /// view to the day or appointment detail.
        /// </summary>
        private void CloseDialog() {
            SelectedTermine.Clear();
            PermanentDetailView = null;
            RaisePropertyChanged(nameof(TerminDetailViewModel));
        }

        private object PermanentDetailView {
            get => _permanentDetailView;
            // Moves the status subscription from the old dialog to the new one, so only the
            // current dialog forwards its status changes.
            set {
                if (_permanentDetailView is IDialogWithStatusText oldDialog) {
                    oldDialog.StatusTextChanged -= PermanentDetailViewStatusTextChanged;
                }

                _permanentDetailView = value;

                if (_permanentDetailView is IDialogWithStatusText newDialog) {
                    newDialog.StatusTextChanged += PermanentDetailViewStatusTextChanged;
                    StatusTextChanged?.Invoke();
                }

                RaisePropertyChanged(nameof(HighlightEditSollvorgaben));
                RaisePropertyChanged(nameof(HighlightAddTrainingseinheit));
                RaisePropertyChanged(nameof(HighlightAddWettkampf));
            }
        }

        private void PermanentDetailViewStatusTextChanged() => StatusTextChanged?.Invoke();
        private void SelectedTermineOnCollectionChanged(object o, NotifyCollectionChangedEventArgs e) {
            // Only additions close a permanent view. Clear raises a reset with no new items, which
            // is why the dialog commands can clear the selection without closing what they are
            // about to open.
            if (_permanentDetailView != null && (e.NewItems?.Count > 0)) {
                PermanentDetailView = null;
            }
            RaisePropertyChanged(nameof(TerminDetailViewModel));
            StatusTextChanged?.Invoke();
        }

        private void OnNeuePhase() {
            var newPhase = GetNewPhaseInterval();
            if (newPhase != null) {
                _trainingViewModel.AddPhase(newPhase.Value);
            }
        }

        private bool CanNeuePhase() => GetNewPhaseInterval() != null;

        private DateTimeRange? GetNewPhaseInterval() {
            // Phases are first filtered to those that touch the shown week, from its start date up
            // to seven days later.
            var ende = _start.Date + TimeSpan.FromDays(7);

            var termine = _trainingViewModel.Termine.Where(x => x.IsPhase && x.Anfang <= ende && x.Ende >= _start).ToArray();

            // Starts from the selected range. For example, with Monday through Sunday selected, a
            // phase from Monday to Wednesday trims the range to Wednesday through Sunday, while a
            // phase starting Friday trims it to end on Friday.
            var result = new DateTimeRange(SelectedInterval.Start, SelectedInterval.End);

            foreach (var x in termine) {
                // Phases that only touch or lie outside the current range leave it unchanged.
                if (x.Anfang >= result.End || x.Ende <= result.Start) {
                    continue;
                }

                // Each overlapping phase cuts the interval from one side; a phase that covers
                // the whole range makes the result invalid, which disables the new-phase command.
                if (x.Anfang <= result.Start) {
                    result = new DateTimeRange(x.Ende, result.End);
                } else {
                    result = new DateTimeRange(result.Start, x.Anfang);
                }
            }

            if (!result.IsValid) {
                return null;
            }

            return result;
        }

        private void EditSollVorgabenDialogAnzeigen(DateTime date) {
            // The previous editor is disposed before it is replaced; the reload callback rebuilds
            // the editor for the same date.
            if (_permanentDetailView is EditSollVorgabenDialogViewModel oldVm) {
                oldVm.Dispose();
            }

            PermanentDetailView = new EditSollVorgabenDialogViewModel(date, _trainingMainModel, () => EditSollVorgabenDialogAnzeigen(date)) {
                OnCloseDialog = CloseDialog
            };
            RaisePropertyChanged(nameof(TerminDetailViewModel));
        }

        private void OnSelectAll() {
            // Each Add raises CollectionChanged, which closes any open permanent view and
            // refreshes the detail and status.
            SelectedTermine.Clear();

            var start = SelectedInterval.Start.Date;
            var ende = SelectedInterval.End.Date;

            // The filter works on dates only: an appointment matches if it ends on or after the
            // start day and begins before the end date.
            foreach (var termin in _trainingViewModel.Termine.Where(x => x.Ende.Date >= start && x.Anfang.Date < ende)) {
                SelectedTermine.Add(termin);
            }
        }

        /// <summary>
        /// Uses the same filter as OnSelectAll, so the command is enabled exactly when it would
        /// select something.
        /// </summary>
        private bool CanSelectAll() {
            var start = SelectedInterval.Start.Date;
            var ende = SelectedInterval.End.Date;

            return _trainingViewModel.Termine.Any(x => x.Ende.Date >= start && x.Anfang.Date < ende);
        }
    }
}
