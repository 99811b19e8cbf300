/*
 * View model for a calendar view spanning several weeks. It keeps the first shown day (`_start`),
 * the number of shown weeks, the user's selected interval and the selected appointments.
 * Navigation commands move the view and the selection together, and dialog commands open view
 * models through the detail window manager. Each change to the shown range recomputes the
 * target/actual data and passes it to four detail diagram view models. The status text is built
 * only when it is read, and `StatusTextChanged` tells listeners to read it again. That event is
 * raised on selection, range or dialog changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling;
using LogicNP.CryptoLicensing;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using TrainingsplanServer.Interface;
using Serilog;

namespace ObraNex.MAT.ViewModels
{
  /// <summary>
  /// Implements several view interfaces, so other code can reach autoplanning, status text,
  /// appointment selection and the target/actual refresh through this one object.
  /// </summary>
  internal class Monatsansicht : BindableBase, ICanAutoplan, IDialogWithStatusText, IHasStatusText, IHasSelectedTermin, ISelectDetailViewModel, IHasSollIst
  {
    /// <summary>
    /// Backing delegate for the `StatusTextChanged` event. It is invoked with `?.` everywhere
    /// because it is null while nobody is subscribed.
    /// </summary>
    private Action _statusTextChanged;
    /// <summary>
    /// The user's selection, kept apart from `_start`. The week commands shift both, but a
    /// selection change alone does not scroll the view.
    /// </summary>
    private DateTimeRange _selectedInterval;
    public ObservableCollection<TerminViewModel> SelectedTermine { get; } =
      new ObservableCollection<TerminViewModel>();

    public Monatsansicht(DateTimeRange sichtbareTage,
      int weekCount,
      IDetailWindowManager detailWindowManager,
      AthletTrainingMainModel trainingMainModel,
      IDBTrTInterface trainingDatabase,
      IReadOnlyCollection<TerminViewModel> termine,
      ITrainingViewModel trainingViewModel)
    {
      _selectedInterval = sichtbareTage;
      // Integer division turns the week count into whole blocks of 13 weeks. With weekCount 13 the
      // shift is 0 days; with 26 it is 13·1 = 13 days back. C# division truncates toward zero, so
      // with 12 it is (−1)/13 = 0 days.
      _start = (ModelTools.getFirstDayOfWeek(sichtbareTage.Start)) - TimeSpan.FromDays(13 * ((weekCount - 13) / 13));
      Kompaß = new MonatsDetailKompaßViewModel(trainingViewModel.IsGruppenplaner);
      Werteinheiten = new MonatsDetailWerteinheitenViewModel(trainingViewModel.IsGruppenplaner);
      Kategorieverteilung =
        new MonatsDetailKategorieverteilungViewModel(trainingMainModel.CommonDataModel, trainingMainModel.AthletTrTermin, trainingViewModel.IsGruppenplaner);
      Übersicht =
        new MonatsdetailÜbersichtViewModel(trainingMainModel.CommonDataModel, trainingMainModel.AthletTrTermin, trainingViewModel.IsGruppenplaner);
      _weekCount = weekCount;
      _detailWindowManager = detailWindowManager;
      _trainingMainModel = trainingMainModel;
      _trainingDatabase = trainingDatabase;
      _termine = termine;
      _trainingViewModel = trainingViewModel;
      // Every change to the selection refreshes the status text and may swap the detail window
      // content (see `SelectedTermineOnCollectionChanged`).
      SelectedTermine.CollectionChanged += SelectedTermineOnCollectionChanged;
      _selectedDetailIndex = 0;

      UploadTrainingsplanCommand =
        new DelegateCommand(OnUploadTrainingsplan, () => End >= DateTime.Now.Date);
      WeekBackCommand = new DelegateCommand(() =>
      {
        // The old selection is read before `Start` is set, so the new one is built from the value
        // that was there when the command ran.
        var newInterval = _selectedInterval;
        // Both the view start and the selection move by one week per step. The
        // selection keeps its duration.
        Start -= TimeSpan.FromDays(7);
        SelectedInterval = new DateTimeRange(newInterval.Start - TimeSpan.FromDays(7), newInterval.Duration);
      });

      WeekForwardCommand = new DelegateCommand(() =>
      {
        var newInterval = _selectedInterval;
        Start += TimeSpan.FromDays(7);
        SelectedInterval = new DateTimeRange(newInterval.Start + TimeSpan.FromDays(7), newInterval.Duration);
      });

      GoToTodayCommand = new DelegateCommand(() =>
      {
        // The view starts four weeks before the current week, so today's week is the fifth shown
        // week. The selection becomes today.
        Start = ModelTools.getFirstDayOfWeek(DateTime.Now).Date - TimeSpan.FromDays(28);
        SelectedInterval = DateTimeRange.Today;
      });

      TrainingseinheitenkatalogAnzeigenCommand = new DelegateCommand(() =>
      {
        // The catalogue is the template dictionary plus every training unit the athlete's
        // appointments refer to that is not a template yet. IDs that are already present are
        // skipped, as are lookups that give null or an empty Guid.
        var trainingseinheitVorlagenDict = trainingMainModel.CommonDataModel.getTrainingseinheitVorlagenDict();
        var trainingseinheitenIDs = trainingMainModel.AthletTrTermin.getAllTrainingsEinheitenIDs();
        if (trainingseinheitenIDs != null && trainingseinheitenIDs.Count > 0)
        {
          foreach (var id in trainingseinheitenIDs)
          {
            if (!trainingseinheitVorlagenDict.ContainsKey(id))
            {
              var trainingseinheit = trainingMainModel.CommonDataModel.getTrainingsEinheit(id);
              if (trainingseinheit != null)
              {
                if (trainingseinheit.ID != Guid.Empty)
                {
                  trainingseinheitVorlagenDict.Add(trainingseinheit.ID, trainingseinheit);
                }
              }
            }
          }
        }

        // The start time is passed as a lambda, so the dialog reads the selection's start day at
        // 08:00 each time it asks. It then follows later changes to the selection.
        var viewModel = new AddTrainingseinheitDialogViewModel(trainingMainModel.CommonDataModel,
          () => SelectedInterval.Start.Date + TimeSpan.FromHours(8),
          trainingseinheitVorlagenDict,
          _trainingMainModel,
          trainingMainModel.TEMCache,
          trainingMainModel.MFactory, trainingViewModel.IsGruppenplaner, trainingViewModel.Gruppenname)
        {
          CanAddTrainingseinheit = true
        };
        // Status text changes inside the dialog are passed on to this view's listeners.
        viewModel.StatusTextChanged += () => { _statusTextChanged?.Invoke(); };
        detailWindowManager.ShowDetailWindow(viewModel);
        // Raised after the dialog is shown, because `StatusText` prefers the status of an active
        // detail window.
        _statusTextChanged?.Invoke();
      });

      DoppelklickComand = new DelegateCommand<AppointmentWindowShowingEventArgs>(OnDoppelklick);
      NeuerWettkampfCommand = new DelegateCommand(() =>
      {
        var trainingseinheitVorlagenDict = trainingMainModel.CommonDataModel.getTrainingseinheitVorlagenDict();
        // The selection is cleared first, so the competition dialog opens with no appointment
        // selected.
        SelectedTermine.Clear();

        // Same dialog as the catalogue, but showing only competition units and without the option
        // to add training units.
        var viewModel = new AddTrainingseinheitDialogViewModel(trainingMainModel.CommonDataModel,
          () => _selectedInterval.Start.Date + TimeSpan.FromHours(8),
          trainingseinheitVorlagenDict,
          _trainingMainModel,
          trainingMainModel.TEMCache,
          trainingMainModel.MFactory, trainingViewModel.IsGruppenplaner, trainingViewModel.Gruppenname)
        {
          CanAddTrainingseinheit = false,
          WettkampfeinheitenAusblenden = false,
          NurWettkampfeinheiten = true
        };
        viewModel.StatusTextChanged += () => { _statusTextChanged?.Invoke(); };
        detailWindowManager.ShowDetailWindow(viewModel);
        _statusTextChanged?.Invoke();
      });

      // The command is enabled only while `GetNewPhaseInterval` finds a range that is free of
      // phases.
      NeuePhaseCommand = new DelegateCommand(OnNeuePhase, CanNeuePhase);
      EditSollVorgabenCommand =
        new DelegateCommand(() => EditSollVorgabenDialogAnzeigen(_selectedInterval.Start));

      // Clicking the index that is already selected falls back to 0. With 2 selected, clicking 2
      // gives 0 and clicking 1 gives 1.
      SelectDetailCommand = new DelegateCommand<int>(x => SelectedDetailIndex = x == SelectedDetailIndex ? 0 : x);
      SelectAllCommand = new DelegateCommand(OnSelectAll, CanSelectAll);
      // Fills the diagrams once for the first range. Later refreshes come from the `Start` and
      // `WeekCount` setters.
      UpdateSollIst();
    }

    public DelegateCommand SelectAllCommand { get; }
    public DelegateCommand<int> SelectDetailCommand { get; }

    public int SelectedDetailIndex
    {
      get => _selectedDetailIndex;
      set
      {
        if (SetValue(ref _selectedDetailIndex, value))
        {
          // `SelectedDetail` is computed from the index, so bindings must be told it changed too.
          RaisePropertyChanged(nameof(SelectedDetail));
        }
      }
    }


    public void CloseDetailWindow()
    {
      AspectSelectionViewModel.CloseDetailWindow();
    }

    /// <summary>
    /// Index 0, 1 and 2 choose the compass, units and category diagrams. Any other value, negatives
    /// included, chooses the overview. The cast gives the switch arms a common type.
    /// </summary>
    public DiagramWithHeaderViewModel SelectedDetail =>
      _selectedDetailIndex switch
      {
        0 => (DiagramWithHeaderViewModel) Kompaß,
        1 => Werteinheiten,
        2 => Kategorieverteilung,
        _ => Übersicht
      };

    public MonatsDetailKategorieverteilungViewModel Kategorieverteilung { get; }

    public MonatsDetailWerteinheitenViewModel Werteinheiten { get; }

    public MonatsDetailKompaßViewModel Kompaß { get; }
    public MonatsdetailÜbersichtViewModel Übersicht { get; }

    public DelegateCommand EditSollVorgabenCommand { get; }

    public DelegateCommand NeuePhaseCommand { get; }

    public DateTimeRange SelectedInterval
    {
      get => _selectedInterval;
      set
      {
        if (SetValue(ref _selectedInterval, value))
        {
          // If the target-editing dialog is open, it is rebuilt for the new selection start, so it
          // keeps matching the selection.
          if (_detailWindowManager.DetailWindowContent is EditSollVorgabenDialogViewModel)
          {
            EditSollVorgabenDialogAnzeigen(_selectedInterval.Start);
          }

          _statusTextChanged?.Invoke();
        }
      }
    }

    private int _weekCount;
    private AthletTrainingMainModel _trainingMainModel;

    /// <summary>
    ///   Diese Eigenschaft kann gesetzt werden, muss es aber nicht.
    ///   Der View nutzt sie nämlich immer, Änderungen der View-Eigenschaft scrollen zum entpsrechenden Zeitpunkt.
    /// </summary>
    private DateTime _start;

    public DateTime Start
    {
      get => _start;
      set
      {
        // Returns early when the value is unchanged. This avoids recomputing target/actual data
        // and raising notifications for nothing.
        if (!SetValue(ref _start, value)) return;

        RaisePropertyChanged(nameof(End));
        RaisePropertyChanged(nameof(MonatUndJahr));
        _statusTextChanged?.Invoke();

        // The shown range has changed, so the diagrams need new data.
        UpdateSollIst();
        UploadTrainingsplanCommand.RaiseCanExecuteChanged();
      }
    }

    private IDetailWindowManager _detailWindowManager;
    private IDBTrTInterface _trainingDatabase;
    private IReadOnlyCollection<TerminViewModel> _termine;
    private int _selectedDetailIndex;
    private ITrainingViewModel _trainingViewModel;

    public DateTime End
    {
      // Last moment of the week that holds the final shown week's start. With weekCount 4 that is
      // `_start` plus 21 days, then pushed to the end of that week.
      get => ModelTools.getLastMomentOfWeek(_start + TimeSpan.FromDays((_weekCount - 1) * 7));
    }

    public DelegateCommand UploadTrainingsplanCommand { get; }

    public DelegateCommand WeekBackCommand { get; }
    public DelegateCommand WeekForwardCommand { get; }
    public DelegateCommand GoToTodayCommand { get; }

    /// <summary>
    ///   Liefert eine Monat und Jahr-Angabe, die der Ansicht gemäß angezeigt werden soll.
    /// </summary>
    public string MonatUndJahr
    {
      get
      {
        // `eng` is the start of the last shown week. A range that crosses New Year uses the
        // two-year format.
        var eng = _start + TimeSpan.FromDays(7 * _weekCount - 7);
        return _start.Year != eng.Year
          ? string.Format(Strings.Monatsansicht_MonatUndJahr_ZweiJahre, _start, eng)
          : string.Format(Strings.Monatsansicht_MonatUndJahr_EinJahr, _start, eng);
      }
    }

    public string MonatUndJahrKW
    {
      get
      {
        // Same last-week start as in `MonatUndJahr`, turned into ISO week numbers for the first
        // and last shown weeks.
        var eng = _start + TimeSpan.FromDays(7 * _weekCount - 7);
        return string.Format(Strings.Monatsansicht_MonatUndJahrKW,
          IsoWeekOfYear(_start),
          IsoWeekOfYear(eng));
      }
    }

    private static int IsoWeekOfYear(DateTime date)
    {
      // .NET's `GetWeekOfYear` with `FirstFourDayWeek` can give week 53 to late-December Mondays
      // to Wednesdays that ISO 8601 counts as week 1. Moving those days to the Thursday–Saturday
      // of the same week gives the ISO number.
      var day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(date);
      if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
      {
        date = date.AddDays(3);
      }

      return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
    }

    public int WeekCount
    {
      get { return _weekCount; }
      set
      {
        if (SetValue(ref _weekCount, value))
        {
          // Both the appointment height and `End` depend on the week count, so their bindings are
          // refreshed as well.
          RaisePropertyChanged(nameof(Terminhöhe));
          RaisePropertyChanged(nameof(End));
          UpdateSollIst();
          _statusTextChanged?.Invoke();
          UploadTrainingsplanCommand.RaiseCanExecuteChanged();
        }
      }
    }

    public int Terminhöhe
    {
      // Eight or more shown weeks give a height of 68, fewer give 34.
      get { return _weekCount >= 8 ? 68 : 34; }
    }

    public DelegateCommand TrainingseinheitenkatalogAnzeigenCommand { get; }
    public DelegateCommand NeuerWettkampfCommand { get; }
    public DelegateCommand<AppointmentWindowShowingEventArgs> DoppelklickComand { get; }

    public (DateTime? Start, DateTime? End) GetAutoplanzeitraum()
    {
      // Without a valid test (empty `CurrentTestId`) there is no autoplan period.
      var testResult = _trainingMainModel.AthletData.getLastValidTestResultForDate(DateTime.Now);
      if (testResult.CurrentTestId == Guid.Empty)
      {
        return (null, null);
      }

      var jetztNochMachbar = testResult.LastTest.Date;
      // The period ends at 00:01 on the last day of the test's week. If that lies before today the
      // period has passed; otherwise it starts at the test date or today, whichever is later.
      var morgenSchonNichtMehr = ModelTools.getLastDayOfWeek(jetztNochMachbar).Date + TimeSpan.FromMinutes(1);
      if (morgenSchonNichtMehr < DateTime.Now.Date)
      {
        return (null, null);
      }

      if (jetztNochMachbar < DateTime.Now.Date)
      {
        jetztNochMachbar = DateTime.Now.Date;
      }

      return (jetztNochMachbar, morgenSchonNichtMehr);
    }

    /// <summary>
    ///   Liefert den Text und ob der Button aktiv ist.
    /// </summary>
    public (string ButtonText, bool IsVisible) UpdateProfessorButton(DateTime lastTestDate)
    {
      // First moment after the shown weeks.
      var morgenSchonNichtMehr = _start + TimeSpan.FromDays(_weekCount * 7);
      // The checks run in order, and the first that matches decides. First the planning window
      // after the test has passed; then the view starts after that window; then the view ends
      // before the test date. Only then does the autoplan flag decide between "update", "current"
      // and "recalculate".
      if (DateTime.Now.Date >= ModelTools.getLastDayOfWeek(lastTestDate).Date + TimeSpan.FromMinutes(1))
      {
        return (string.Format(Strings.Monatsansicht_ProfessorButton_AutoplanNurVierWochen, lastTestDate),
          false);
      }

      if (_start >= ModelTools.getLastDayOfWeek(lastTestDate).Date + TimeSpan.FromMinutes(1))
      {
        return (
          string.Format(Strings.Monatsansicht_ProfessorButton_HinterDemPlanungszeitraum,
            ModelTools.getLastDayOfWeek(lastTestDate).Date + TimeSpan.FromMinutes(1)), false);
      }

      if (morgenSchonNichtMehr <= lastTestDate.Date)
      {
        return (string.Format(Strings.Monatsansicht_ProfessorButton_VorDemPlanungszeitraum,
          lastTestDate.Date), false);
      }

      if (_trainingMainModel.AthletTrainingData.IsAutoPlan)
      {
        // Whole weeks from `_start` to the window end, plus one. A window end 10 days after
        // `_start` gives 10/7 + 1 = 2 weeks.
        var weekCount = (ModelTools.getLastDayOfWeek(lastTestDate).Date + TimeSpan.FromMinutes(1) - _start).Days / 7 + 1;
        if (_trainingMainModel.checkIfPlanUpdateNeeded(weekCount, _start))
        {
          return (Strings.Monatsansicht_ProfessorButton_Aktualisieren, true);
        }

        return (Strings.Monatsansicht_ProfessorButton_Aktuell, false);
      }
      else
      {
        var ok = _trainingMainModel.checkIfPlanUpdateNeeded(3, _start);
        return (Strings.Monatsansicht_ProfessorButton_NeuBerechnen, true);
      }
    }

    private ObraNex.MAT.Models.UEbungModel _currentUebung;

    public object StatusText
    {
      get
      {
        // An active detail window that has its own status text takes priority over the view's
        // text.
        if (_detailWindowManager.IsDetailWindowActive)
        {
          if (_detailWindowManager.DetailWindowContent is IDialogWithStatusText node)
          {
            return node.StatusText;
          }
        }

        // Only selections that are training units are counted; other appointments and null entries
        // are ignored.
        int anzahlGewaehlterEinheiten = (SelectedTermine?.Count(x => x?.IsTrainingseinheit ?? false)).GetValueOrDefault();
        if (anzahlGewaehlterEinheiten > 1)
        {
          return string.Format(Strings.Monatsansicht_Status_MehrereTrainingseinheiten, anzahlGewaehlterEinheiten);
        }

        // The number passed on to `getSprechblasenText` starts at 14. It becomes 15 when a
        // training unit is selected, and 16 when an exercise is set and the detail window is
        // active, which overrides 15.
        int zoom = 14;
        var terminViewModel = SelectedTermine?.FirstOrDefault(x => x?.IsTrainingseinheit ?? false);
        TrainingEinheitModel trainingsEinheitModel = null;
        if (terminViewModel != null)
        {
          {
            trainingsEinheitModel = _trainingMainModel.TEMCache.getTrainingEinheitModelById(terminViewModel.DatenID);
          }
          zoom = 15;
        }

        if (_currentUebung != null)
        {
          if (_detailWindowManager.IsDetailWindowActive)
          {
            zoom = 16;
          }
        }

        // The text covers the selected unit's day, or else the view start, up to the last moment
        // of the last shown day.
        var sprechblasenText = _trainingMainModel.getSprechblasenText(trainingsEinheitModel == null?Start.Date:terminViewModel.Anfang.Date,
          ModelTools.getLastMomentOfDay(Start.Date + TimeSpan.FromDays(WeekCount * 7 - 1)),
          zoom,
          true,
          trainingsEinheitModel,
          _currentUebung,
          _trainingViewModel.IsGruppenplaner == true);
          return sprechblasenText;
      }
    }

    public event Action StatusTextChanged
    {
      add
      {
        Action oldRegistered;
        Action newRegisters;
        // Lock-free add: if another thread changed the delegate between the read and the write,
        // `CompareExchange` fails and the loop combines again. This way no subscription is lost.
        do
        {
          oldRegistered = _statusTextChanged;
          newRegisters = (Action) Delegate.Combine(oldRegistered, value);
        } while (Interlocked.CompareExchange(ref _statusTextChanged, newRegisters, oldRegistered) != oldRegistered);
      }
      remove
      {
        Action oldRegistered;
        Action newRegisters;
        // Same retry loop for removal.
        do
        {
          oldRegistered = _statusTextChanged;
          newRegisters = (Action) Delegate.Remove(oldRegistered, value);
        } while (Interlocked.CompareExchange(ref _statusTextChanged, newRegisters, oldRegistered) != oldRegistered);
      }
    }

    public void UpdateStatusText(ObraNex.MAT.Models.UEbungModel uebungModel)
    {
      // Stores the exercise used by `StatusText`. Null clears it.
      _currentUebung = uebungModel;
      _statusTextChanged?.Invoke();
    }

    public async void SelectTermin(TerminViewModel terminViewModel)
    {
      // A little bit confusing, I need to do the following:
      // 1. Unselect all, since I get notified when the selection changes AFTER this method has completed
      //    -> Use OnCollectionChanged
      //2. Select the new one -> This will get animated by the DXScheduler
      //3. Update the DetailView with the selected item
      // The problem is this: OnCollectionChanged is too early, showing the selection animation after the second step has already completed
      // Thats why I have the delay
      await Task.Delay(100);
      // Every exception after the delay is swallowed. `async void` has no caller that could
      // observe one.
      try
      {
        SelectedTermine.Clear();
        if (terminViewModel != null)
        {
          // Adding fires `SelectedTermineOnCollectionChanged`, which may already show a detail
          // window before the explicit one below.
          SelectedTermine.Add(terminViewModel);
          var zielVM = terminViewModel.CreateDetailViewModel(_trainingMainModel, _trainingDatabase, this,
            _trainingViewModel);
          if (zielVM != null)
          {
            if (zielVM is IDialogWithStatusText d)
            {
              d.StatusTextChanged += () => { _statusTextChanged?.Invoke(); };
            }

            _detailWindowManager.ShowDetailWindow(zielVM);
            _statusTextChanged?.Invoke();
          }
        }
        else
        {
          // With no appointment, the detail window content is cleared, but only if something is
          // being shown.
          if (_detailWindowManager.DetailWindowContent != null)
            _detailWindowManager.ShowDetailWindow(null);
        }
      }
      catch { }
    }

    public void Update()
    {
    }

    public void UpdateSollIst()
    {
      // Fetches the target/actual list for the shown weeks and the training unit appointments from
      // `_start` to `End`. It pairs each appointment with its cached model and hands the same data
      // to all four diagrams.
      var sollIstList = _trainingMainModel.getSollIstList(_start, WeekCount);
      var einheiten = _trainingMainModel.AthletTrTermin.findTermineFromToByType(_start, End, TrainingConstants.TerminTypeTrainigseinheit);
      var trainingseinheiten = einheiten.Select(x =>
        (x, _trainingMainModel.TEMCache.getTrainingEinheitModelById(x.DatenID))).ToArray();

      Werteinheiten.Update(_start, sollIstList, trainingseinheiten);
      Kategorieverteilung.Update(_start, sollIstList, trainingseinheiten);
      Kompaß.Update(_start, sollIstList, trainingseinheiten);
      Übersicht.Update(sollIstList, trainingseinheiten);
    }

    // D.h. jetzt Athletentrainingsplan zurückspeichern
    private async void OnUploadTrainingsplan()
    {
      // Uploads from the first shown day to `End`. Because this is `async void`, the command
      // returns before the upload finishes.
      await _trainingViewModel.UploadTrainingsplanAsync(_start.Date, End);
    }

    private void SelectedTermineOnCollectionChanged(object o, NotifyCollectionChangedEventArgs e)
    {
      // Runs on every add, remove and clear. The detail window switches only when exactly one
      // appointment is selected and the window is already open.
      _statusTextChanged?.Invoke();
      if (SelectedTermine.Count == 1)
      {
        if (_detailWindowManager.IsDetailWindowOpen)
        {
          if (SelectedTermine.Single() != null)
          {
            UpdateDetailWindow(SelectedTermine.Single().ID);
          }
        }
      }
    }

    private void OnDoppelklick(AppointmentWindowShowingEventArgs args)
    {
      // The scheduler's own appointment window is not opened, and it is given no DataContext.
      // The detail view is shown through the detail window manager instead.
      args.Cancel = true;
      args.Window.DataContext = null;
      var terminId = (Guid) args.Appointment.CustomFields["ID"];
      // Appointments whose `ID` field is an empty Guid open the week view for their interval
      // instead of a detail view.
      if (terminId == Guid.Empty)
      {
        _trainingViewModel.WochenansichtAnzeigen(args.Appointment.Interval);
        return;
      }

      UpdateDetailWindow(terminId);
    }

    private void UpdateDetailWindow(Guid terminID)
    {
      // Looks the ID up in the collection given to the constructor. If nothing matches, nothing
      // happens.
      var x = _termine.FirstOrDefault(t => t.ID == terminID);
      if (x != null)
      {
        var item = x.CreateDetailViewModel(_trainingMainModel, _trainingDatabase, this,
          _trainingViewModel);
        if (item != null)
        {
          if (item is IDialogWithStatusText d)
          {
            // Each new detail view model gets its own handler that passes its status changes on.
            d.StatusTextChanged += () => { _statusTextChanged?.Invoke(); };
          }

          _detailWindowManager.ShowDetailWindow(item);
          _statusTextChanged?.Invoke();
        }
      }
    }

    private void OnNeuePhase()
    {
      var interval = GetNewPhaseInterval();
      if (interval != null)
      {
        _trainingViewModel.AddPhase(interval.Value);
      }
    }

    private bool CanNeuePhase() => GetNewPhaseInterval() != null;

    private DateTimeRange? GetNewPhaseInterval()
    {
      // Last shown day: `_start` plus weekCount·7 − 1 days. Only phases that overlap the shown
      // range are considered.
      var ende = _start + TimeSpan.FromDays(_weekCount * 7 - 1);

      // Abschnitte suchen, in die gerade keine Phase gelegt werden kann.
      var belegteAbschnitte = _trainingViewModel.Termine
        .Where(x => x.IsPhase && x.Anfang <= ende && x.Ende >= _start)
        .ToArray();

      // Freier Abschnitt, ausgehend vom gewählten Intervall.
      var bild = new DateTimeRange(SelectedInterval.Start, SelectedInterval.End);

      // Example: selection from day 1 to 8, with phases from 0 to 3 and from 5 to 10. The first
      // phase moves the start to 3, the second moves the end to 5, which gives 3–5. Each phase is
      // tested against the range as trimmed so far.
      foreach (var termin in belegteAbschnitte)
      {
        // Phases that do not overlap the current range leave it unchanged.
        if (termin.Anfang >= bild.End) continue;
        if (termin.Ende <= bild.Start) continue;
        // A phase covering the range start moves the start to the phase end; any other phase
        // moves the end to the phase start. A phase covering the whole range makes it invalid,
        // and then null is returned.
        if (termin.Anfang <= bild.Start)
        {
          bild = new DateTimeRange(termin.Ende, bild.End);
        }
        else
        {
          bild = new DateTimeRange(bild.Start, termin.Anfang);
        }
      }

      if (!bild.IsValid)
      {
        return null;
      }

      return bild;
    }

    private void EditSollVorgabenDialogAnzeigen(DateTime date)
    {
      // The dialog gets a callback that opens a fresh dialog for the same date.
      _detailWindowManager.ShowDetailWindow(new EditSollVorgabenDialogViewModel(date, _trainingMainModel, () => EditSollVorgabenDialogAnzeigen(date)));
    }

    private void OnSelectAll()
    {
      // Each `Add` raises `CollectionChanged`, so the status text is refreshed for each
      // appointment that is added.
      SelectedTermine.Clear();
      var start = SelectedInterval.Start.Date;
      var ende = SelectedInterval.End.Date;

      // Selects appointments that overlap the selection by calendar day. They must end on or after
      // the start day and begin before the end day.
      foreach (var t in _trainingViewModel.Termine.Where(x => x.Ende.Date >= start && x.Anfang.Date < ende))
      {
        SelectedTermine.Add(t);
      }
    }

    private bool CanSelectAll()
    {
      var start = SelectedInterval.Start.Date;
      var ende = SelectedInterval.End.Date;
      // Uses the same test as `OnSelectAll`, so the command is enabled only when it would select
      // at least one appointment.
      return _trainingViewModel.Termine.Any(x => x.Ende.Date >= start && x.Anfang.Date < ende);
    }
  }
}
