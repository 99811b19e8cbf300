using DevExpress.Mvvm;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Scheduling;
using Newtonsoft.Json;
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    public class GruppenplanerViewModel : BindableBase, IGruppenanalysePageViewModel, ITrainingViewModel, IDetailWindowManager, IDetailWindowOwner
    {
        public DelegateCommand ShowTrainingSetupCommand { get; }

        public bool EinstellButtonEnable
        {
            get
            {
#if Velvalor
                return false;
#else
                return true;
#endif
            }
        }


        public DelegateCommand askProfessorCommand { get; }
        
        public bool ProfButtonEnable
        {
            get
            {
#if Velvalor
                return true;
#else
                return true;
#endif
            }
        }

        public string ProfButtonText
        {
            get
            {
                return Strings.GruppenplanerViewModel_Autoplaner_ToolTip;

            }
        }



        public bool ShowWaitIndicator
        {
            get { return _showWaitIndicator; }
            set { SetValue(ref _showWaitIndicator, value, nameof(ShowWaitIndicator)); }
        }

        public UploadWaitIndicator WaitIndicatorContent
        {
            get
            {
                return _waitIndicatorContent;
            }
            set
            {
                SetValue(ref _waitIndicatorContent, value, nameof(WaitIndicatorContent));
            }
        }


        public bool IsRealAthlete
        {
            get
            {
#if Velvalor
                return false;
#else
                return true;
#endif
            }
        }

        public bool IsGruppenplaner
        {
            get
            {
#if Velvalor
                return true;
#else
                return false;
#endif
            }
        }

        public string Gruppenname { get; }

        public List<LabelViewModel> Labels { get; } = new List<LabelViewModel>
        {
            new LabelViewModel(Guid.Empty, Colors.Bisque),
            new LabelViewModel(CycDBConstants.TestKategorie, CycDBConstants.TestColor),
            new LabelViewModel(CycDBConstants.GeplanterTestKategorie, CycDBConstants.TestColor),
            new LabelViewModel(CycDBConstants.TrainingseinheitKategorie, Colors.Gray),
            new LabelViewModel(CycDBConstants.WettkampfKategorie, CycDBConstants.WettkampfColor),
            new LabelViewModel(CycDBConstants.TransferphaseKategorie, CycDBConstants.GetPhaseColor(CycDBConstants.TransferphaseKategorie)),
            new LabelViewModel(CycDBConstants.EntwicklungsphaseKategorie, CycDBConstants.GetPhaseColor(CycDBConstants.EntwicklungsphaseKategorie)),
            new LabelViewModel(CycDBConstants.FreiePhaseKategorie, CycDBConstants.GetPhaseColor(CycDBConstants.FreiePhaseKategorie)),
            new LabelViewModel(CycDBConstants.WettkampfphaseKategorie, CycDBConstants.GetPhaseColor(CycDBConstants.WettkampfphaseKategorie)),
        };

        private readonly AthletTrainingMainModel _trainingMainModel;
        private readonly IDBTrTInterface _trainingDatabase;
        private readonly TEMCacheModel _temCacheModel;
        private readonly ModelFactory _modelFactory;
        private readonly IReadOnlyCollection<AthletPersonData> _gruppenmitglieder;
        private readonly string _title;
        private int _weekCount = OrmSettings._GRUPPENPLANER_SHOWN_WEEKS;

        private ISelectDetailViewModel _kalenderModus;
        private DateTime _startOfCalendar = ModelTools.getFirstDayOfWeek(DateTime.Now);
        private DateTime _endOfCalendar = ModelTools.getLastMomentOfWeek(DateTime.Now);
        private string _tempStatusText;
        private UploadWaitIndicator _waitIndicatorContent = new UploadWaitIndicator();
        private bool _showWaitIndicator;

        public GruppenplanerViewModel(
            AthletTrainingMainModel trainingMainModel,
            IDBTrTInterface trainingDatabase,
            TEMCacheModel temCacheModel,
            ModelFactory modelFactory,
            String gruppenname,
            String subgruppenname,
            IReadOnlyCollection<AthletPersonData> gruppenmitglieder,
            MainViewModel mainViewModel)
        {
            _trainingMainModel = trainingMainModel;
            _trainingDatabase = trainingDatabase;
            _temCacheModel = temCacheModel;
            _modelFactory = modelFactory;
            _gruppenmitglieder = gruppenmitglieder;
            _title = gruppenname + " / " + subgruppenname;

            Gruppenname = gruppenname;
            _selectionTableViewModel = mainViewModel.TabList
                .FirstOrDefault()?
                .TabContent
                as SelectionTableViewModel;

            Termine = new ObservableCollection<TerminViewModel>(
                trainingMainModel
                .AthletTrTermin
                .TerminList.Select(x => new TerminViewModel(x, null, temCacheModel)));

            Labels.AddRange(TrainingViewModel.InitLabels(trainingMainModel.CommonDataModel));

            KalenderModus = new Wochenansicht(
                DateTimeRange.Today,
                trainingMainModel,
                trainingDatabase,
                temCacheModel,
                modelFactory,
                this,
                null);

            NeuerAllgemeinerTerminCommand = new DelegateCommand<DateTimeRange>(this.OnAddAllgemeinerTermin);
            NeuerGeplanterTestCommand = new DelegateCommand<DateTimeRange>(x => OnNeuerGeplanterTest(x), x => x.Start.Date > DateTime.Now.Date);
            TermineLöschenCommand = new DelegateCommand<ObservableCollection<TerminViewModel>>(this.OnTermineLöschen, this.CanTermineLöschen);
            CopyCommand = new DelegateCommand<ObservableCollection<TerminViewModel>>(this.OnCopy);
            PasteCommand = new DelegateCommand<DateTimeRange>(this.OnPaste);
            DuplicateCommand = new DelegateCommand<ObservableCollection<TerminViewModel>>(this.OnDuplicate, this.CanDuplicate);
            StartAppointmentDragFromOutsideCommand = new DelegateCommand<StartAppointmentDragFromOutsideEventArgs>(this.OnStartAppointmentDragFromOutside);
            DropAppointmentCommand = new DelegateCommand<DropAppointmentEventArgs>(this.OnDropAppointment);
            StartAppointmentDragCommand = new DelegateCommand<StartAppointmentDragEventArgs>(this.OnStartAppointmentDrag);
            AppointmentRemovedCommand = new DelegateCommand<AppointmentRemovedEventArgs>(this.OnAppointmentRemoved);
            AppointmentsUpdatedCommand = new DelegateCommand(this.OnAppointmentsUpdated);
            UebungChangedCommand = new DelegateCommand<TrainingEinheitModel>(this.OnUebungChangedCommand);
            VisibleIntervalsChangedCommand = new DelegateCommand<VisibleIntervalsChangedEventArgs>(this.OnVisibleIntervalsChanged);
            MonatsansichtCommand = new DelegateCommand<DateTimeRange>(x => KalenderModus = new Monatsansicht(x, _weekCount, this, _trainingMainModel, trainingDatabase, Termine, this));
            WochenansichtCommand = new DelegateCommand<DateTimeRange>(x => KalenderModus = new Wochenansicht(x, _trainingMainModel, trainingDatabase, temCacheModel, modelFactory, this, null));
            TestAnzeigenCommand = new DelegateCommand<AppointmentWindowShowingEventArgs>(args => { args.Cancel = true; args.Window.DataContext = null; });
            askProfessorCommand = new DelegateCommand(OnAutoplaner);

            ShowTrainingSetupCommand = new DelegateCommand(this.OnShowTrainingSetup);

            WeakEventManager<AthletTrainingMainModel, TrainingUpdateEventArgs>.AddHandler(
                trainingMainModel, nameof(AthletTrainingMainModel.TrainingDataChangedEvent),
                    _trainingMainModel_TrainingDataChangedEvent);
        }

        private void OnShowTrainingSetup()
        {
            var viewModel = new AthletTrainingSetupViewModel(
                _trainingMainModel,
                null,
                new ConsoleReport());

            var view = new TrainingSetupView();
            viewModel.View = view;
            view.DataContext = viewModel;
            var x = view.ShowDialog();

            if (viewModel.UpdateKalender)
            {
                foreach (var athlete in _gruppenmitglieder)
                {
                    var trm = _modelFactory.GetExistingAthletTrainingDataModel(athlete.AthleId);
                    trm?.init(athlete.AthleId, athlete.SubGroupID);
                }

                _selectionTableViewModel.GruppenbaumAufbauen();
            }
        }


        private async void OnAutoplaner()
        {
            if (this._kalenderModus is ICanAutoplan cpn)
            {
                var (from, to) = cpn.GetAutoplanzeitraum();

                if (from.HasValue && to.HasValue)
                {
                    _waitIndicatorContent.Caption = Strings.TrainingMainView_ProfessorDenkt;
                    ShowWaitIndicator = true;

                    try
                    {
                        foreach (var athlete in _gruppenmitglieder)
                        {
                            _waitIndicatorContent.Details = athlete.LastName + ", " + athlete.FirstName;
                            var athleteBaumometer = _modelFactory.GetAthletTrainingMainModel(athlete.AthleId, athlete.SubGroupID);
                            await athleteBaumometer.startWeekPlanCalculation(from.Value, to.Value, new ConsoleReport());
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Error in GruppenplanerViewModel.OnAutoplaner");
                    }
                    finally
                    {
                        ShowWaitIndicator = false;
                    }
                }


            }
        }

        private void StatusTextChanged()
        {
            RaisePropertyChanged(nameof(StatusText));
        }

        public ISelectDetailViewModel KalenderModus
        {
            get => _kalenderModus;
            set
            {
                if (_kalenderModus is IDialogWithStatusText iDialogWithStatusText)
                {
                    iDialogWithStatusText.StatusTextChanged -= StatusTextChanged;
                }

                if (_kalenderModus is Monatsansicht monatsansicht)
                {
                    _weekCount = monatsansicht.WeekCount;
                }

                if (SetValue(ref _kalenderModus, value, nameof(KalenderModus)))
                {
                    RaisePropertyChanged(nameof(StatusText));
                }

                if (_kalenderModus is IDialogWithStatusText newDialogWithStatusText)
                {
                    newDialogWithStatusText.StatusTextChanged += StatusTextChanged;
                }
            }
        }

        public object StatusText
        {
            get
            {
                if (_tempStatusText != null)
                {
                    return _tempStatusText;
                }
                else if (_kalenderModus is IDialogWithStatusText iDialogWithStatusText)
                {
                    return iDialogWithStatusText.StatusText;
                }

                return _trainingMainModel.getSprechblasenText(
                    _startOfCalendar,
                    PhaseCompareMethode._instanceGruppe,
                    OrmSettings._GRUPPENPLANER_DO_NORMALIZE_PHASES,
                    null,
                    null,
                    OrmSettings._GRUPPENPLANER_MIT_FKT_WERTEN);
            }
        }


        public DelegateCommand<DateTimeRange> MonatsansichtCommand { get; }
        public DelegateCommand<DateTimeRange> WochenansichtCommand { get; }


        public DelegateCommand<DateTimeRange> NeuerAllgemeinerTerminCommand { get; }
        public DelegateCommand<DateTimeRange> NeuerGeplanterTestCommand { get; }
        public DelegateCommand<ObservableCollection<TerminViewModel>> TermineLöschenCommand { get; }
        public DelegateCommand<ObservableCollection<TerminViewModel>> CopyCommand { get; }
        public DelegateCommand<DateTimeRange> PasteCommand { get; }
        public DelegateCommand<StartAppointmentDragFromOutsideEventArgs> StartAppointmentDragFromOutsideCommand { get; }
        public DelegateCommand<DropAppointmentEventArgs> DropAppointmentCommand { get; }
        public DelegateCommand<StartAppointmentDragEventArgs> StartAppointmentDragCommand { get; }
        public DelegateCommand<AppointmentRemovedEventArgs> AppointmentRemovedCommand { get; }
        public DelegateCommand AppointmentsUpdatedCommand { get; }
        public DelegateCommand<VisibleIntervalsChangedEventArgs> VisibleIntervalsChangedCommand { get; }
        public DelegateCommand<AppointmentWindowShowingEventArgs> TestAnzeigenCommand { get; }
        public DelegateCommand<ObservableCollection<TerminViewModel>> DuplicateCommand { get; }


        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public void Update()
        {
        }

        public void AddPhase(DateTimeRange interval)
        {
            var termin = new Termin
            {
                ID = Guid.NewGuid(),
                PersonenID = _trainingMainModel.AthletId,
                Anfang = interval.Start,
                Ende = interval.End,
                Name = Strings.GruppenplanerViewModel_PhaseName_Default,
                TerminType = TerminModel.IS_PHASE,
                DatenID = CycDBConstants.TransferphaseKategorie,
                TerminProperty = (int)TerminModel.TerminProperty.simple,
            };

            _trainingMainModel.AthletTrTermin.addTermin(termin, false);
            var termineViewModel = new TerminViewModel(termin, null, _temCacheModel);
            Termine.Add(termineViewModel);
            (this._kalenderModus as IHasSelectedTermin)?.SelectTermin(termineViewModel);
        }

        public ObservableCollection<TerminViewModel> Termine { get; }

        public DelegateCommand<TrainingEinheitModel> UebungChangedCommand { get; }

        private void OnUebungChangedCommand(TrainingEinheitModel trainingseinheit)
        {
            Termine.FirstOrDefault(x => x.DatenID == trainingseinheit.TEID)?.Update(trainingseinheit);
            RaisePropertyChanged(nameof(StatusText));
            (_kalenderModus as IHasSollIst)?.UpdateSollIst();
            _trainingMainModel.AthletTrTermin.NotifyTerminChangedExternally();
        }

        public void GruppenTeBearbeiten(TrainingEinheitModel trainingseinheit)
        {
        }

        public void WochenansichtAnzeigen(DateTimeRange days)
        {
            KalenderModus = new Wochenansicht(days, _trainingMainModel, _trainingDatabase, _temCacheModel, _modelFactory, this, null);
        }

        public void GruppenphaseBearbeiten(TerminViewModel termin)
        {
        }

        public async Task UploadTrainingsplanAsync(DateTime from, DateTime to)
        {
            Trace.WriteLine(string.Format("UploadTrainingsplanAsync {0} - {1}", from, to));
            var success = true;
            ShowWaitIndicator = true;

            try
            {
                using (var httpClient = new HttpClient { BaseAddress = new Uri(_trainingMainModel.ServerUrl) })
                {
                    foreach (var athlete in _gruppenmitglieder)
                    {
                        _waitIndicatorContent.Caption = athlete.LastName + ", " + athlete.FirstName;
                        var athleteModel = _modelFactory.GetAthletTrainingMainModel(athlete.AthleId, athlete.SubGroupID);
                        success &= await athleteModel.UploadTrainingsplan(httpClient, from, to, _waitIndicatorContent);
                        success &= await athleteModel.DownloadMessages(httpClient, null);
                    }
                }

                foreach (var termin in Termine)
                {
                    termin.Update();
                }

                if (!success)
                {
                    _waitIndicatorContent.Caption = Strings.WaitIndicator_Upload_Caption_Error;
                    _waitIndicatorContent.Details = Strings.WaitIndicator_Upload_Details_Error;
                    _waitIndicatorContent.IsError = true;
                    await Task.Delay(TimeSpan.FromSeconds(5));
                }
            }
            finally
            {
                ShowWaitIndicator = false;
            }
        }

        public void ShowDetailWindow(object content)
        {
            if (AspectSelectionViewModel._detailWindow != null)
            {
                AspectSelectionViewModel._detailWindowViewModel.Owner = this;
                AspectSelectionViewModel._detailWindowViewModel.Content = content;
                AspectSelectionViewModel._detailWindow.Activate();
                Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                    if (AspectSelectionViewModel._detailWindow == null)
                        return;
                    AspectSelectionViewModel._detailWindow.Activate();
                    if (AspectSelectionViewModel._detailWindow.WindowState == WindowState.Minimized)
                    {
                        AspectSelectionViewModel._detailWindow.WindowState = WindowState.Normal;
                    }
                }));
                return;
            }

            AspectSelectionViewModel._detailWindowViewModel = new DetailWindowViewModel(this) { Content = content };
            AspectSelectionViewModel._detailWindow = new DetailWindow { DataContext = AspectSelectionViewModel._detailWindowViewModel };
            AspectSelectionViewModel._detailWindow.Show();
        }

        public object DetailWindowContent => AspectSelectionViewModel._detailWindowViewModel?.Content;

        public bool IsDetailWindowActive => AspectSelectionViewModel._detailWindow?.IsActive ?? false;

        public bool IsDetailWindowOpen => AspectSelectionViewModel._detailWindow != null;

        string IDetailWindowOwner.Name => _title;

        #region Termine
        private readonly SelectionTableViewModel _selectionTableViewModel;

        private bool CanTermineLöschen(ObservableCollection<TerminViewModel> selectedTermine) =>
            selectedTermine == null || selectedTermine.Any(x => x.IsTrainingseinheit || x.IsAllgemeinerTermin || x.IsGeplanterTest || x.IsPhase);

        private void OnTermineLöschen(ObservableCollection<TerminViewModel> selectedTermine)
        {
            if (selectedTermine == null)
                return;

            List<TerminViewModel> termineZumLöschen = new List<TerminViewModel>();
            foreach (var terminViewModel in selectedTermine)
            {
                if (TerminLöschen(terminViewModel))
                    termineZumLöschen.Add(terminViewModel);
            }

            foreach (var terminViewModel in termineZumLöschen)
            {
                Termine.Remove(terminViewModel);
            }
        }

        private bool TerminLöschen(TerminViewModel terminViewModel)
        {
            if (terminViewModel.IsTrainingseinheit)
            {
                var terminModel = _trainingMainModel.TEMCache.getTrainingEinheitModelById(terminViewModel.DatenID);
                if (terminModel != null)
                {
                    if (terminModel.Wettkampf)
                        _trainingMainModel.DeleteTermin(terminViewModel.ID);
                    else
                        _trainingMainModel.removeTEMFromTermin(terminModel);
                    return true;
                }

            }
            else if (terminViewModel.IsAllgemeinerTermin || terminViewModel.IsGeplanterTest || terminViewModel.IsPhase)
            {
                var termin = _trainingMainModel.AthletTrTermin.findTerminInList(terminViewModel.ID);
                if (termin != null)
                {
                    _trainingMainModel.AthletTrTermin.deleteTermin(termin, false);
                    return true;
                }
            }

            return false;
        }

        private void OnAddAllgemeinerTermin(DateTimeRange zeit)
        {
            var start = zeit.Start;
            var end = zeit.End;
            if (start.Hour == 0 && zeit.Duration.TotalDays == 1)
            {
                start += TimeSpan.FromHours(OrmSettings._TRAINING_DEFAULT_START_HOUR);
                end = start + TimeSpan.FromHours(OrmSettings._TRAINING_INIT_NEW_APPOINTMENT_DURATION);
            }

            var termin = new Termin
            {
                ID = Guid.NewGuid(),
                PersonenID = _trainingMainModel.AthletId,
                Anfang = start,
                Ende = end,
                Name = Strings.GruppenplanerViewModel_TerminName_Default,
                Beschreibung = String.Empty,
                TerminType = TerminModel.IS_KALENDERTERMIN,
                TerminProperty = (int)TerminModel.TerminProperty.simple,
            };
            _trainingMainModel.AthletTrTermin.addTermin(termin, false);
            var termineViewModel = new TerminViewModel(termin, null, _temCacheModel);
            Termine.Add(termineViewModel);
            (this._kalenderModus as IHasSelectedTermin)?.SelectTermin(termineViewModel);
        }

        private void OnNeuerGeplanterTest(DateTimeRange selectedInterval)
        {
            var offSet = selectedInterval.Duration.Days == 1 ? TimeSpan.FromHours(9) : TimeSpan.Zero;
            var termin = new Termin
            {
                ID = Guid.NewGuid(),
                PersonenID = _trainingMainModel.AthletId,
                Name = Strings.GruppenplanerViewModel_GeplanterTestName,
                Anfang = selectedInterval.Start + offSet,
                Ende = selectedInterval.Start + offSet + TimeSpan.FromMinutes(30),
                TerminType = TerminModel.IS_PLANNED_TEST,
                TerminProperty = (int)TerminModel.TerminProperty.simple,
            };
            _trainingMainModel.AthletTrTermin.addTermin(termin, false);
            Termine.Add(new TerminViewModel(termin, null, _temCacheModel));
        }

        private void OnVisibleIntervalsChanged(VisibleIntervalsChangedEventArgs e)
        {
            int shownDays = e.VisibleDates.Count();
            _startOfCalendar = e.VisibleDates.Min();
            _endOfCalendar = e.VisibleDates.Max().getLastMomentOfDay();

            var from = _startOfCalendar < _trainingMainModel.AthletTrTermin.FirstTermin
                ? _trainingMainModel.AthletTrTermin.FirstTermin - TimeSpan.FromDays(shownDays * OrmSettings._GRUPPENPLANER_EXTEND_FACTOR_FIRST_SHOWN_DAY)
                : _trainingMainModel.AthletTrTermin.FirstTermin;
            var to = e.VisibleDates.Max() > _trainingMainModel.AthletTrTermin.LastTermin
                ? _trainingMainModel.AthletTrTermin.LastTermin + TimeSpan.FromDays(shownDays * OrmSettings._GRUPPENPLANER_EXTEND_FACTOR_LAST_SHOWN_DAY)
                : _trainingMainModel.AthletTrTermin.LastTermin;

            var reloadedTermine = _trainingMainModel.AthletTrTermin.extendDateRangeFromTo(from, to);

            var existingTermine = Termine.ToDictionary(x => x.ID, x => x);
            var existingTermineInTerminList = _trainingMainModel.AthletTrTermin.TerminList.ToDictionary(x => x.ID, x => x);
            var newTermine = _trainingMainModel.AthletTrTermin.TerminList.Where(x => !existingTermine.ContainsKey(x.ID)).ToArray();
            var oldTermine = Termine.Where(x => !x.IsPhase && !existingTermineInTerminList.ContainsKey(x.ID)).ToArray();

            foreach (var termin in newTermine)
            {
                Termine.Add(new TerminViewModel(termin, null, _temCacheModel));
            }

            foreach (var termin in oldTermine)
            {
                Termine.Remove(termin);
            }
        }

        private void OnDuplicate(ObservableCollection<TerminViewModel> termine)
        {
            if (termine.Count != 1 || !termine[0].IsTrainingseinheit || termine[0].IsWettkampf)
                return;

            var trainingseinheit = _trainingMainModel.TEMCache.getTrainingEinheitModelById(termine[0].DatenID);
            if (trainingseinheit?.TrainingsEinheit == null) return;

            var tem = AddTrainingseinheitDialogViewModel.DuplicateTrainingseinheit(trainingseinheit.TrainingsEinheit, _modelFactory, _trainingMainModel.CommonDataModel, _temCacheModel);
            if (tem == null) return;

            Dictionary<Guid, Trainingseinheit> teModelsDict = _trainingMainModel.CommonDataModel.getTrainingseinheitVorlagenDict();
            var associatedTrainingseinheitenIDs = _trainingMainModel.AthletTrTermin.getAllTrainingsEinheitenIDs();
            if (associatedTrainingseinheitenIDs != null && associatedTrainingseinheitenIDs.Count > 0)
            {
                foreach (var tegID in associatedTrainingseinheitenIDs)
                {
                    if (!teModelsDict.ContainsKey(tegID))
                    {
                        var requestedTE = _trainingMainModel.CommonDataModel.getTrainingsEinheit(tegID);
                        if (requestedTE != null)
                        {
                            if (requestedTE.ID != Guid.Empty)
                            {
                                teModelsDict.Add(requestedTE.ID, requestedTE);
                            }
                        }
                    }
                }
            }

            var teNeuerNameVorlagenDialog = new EditTrainingseinheitenvorlageDialog()
            {
                DataContext = new EditTrainingseinheitenvorlageDialogViewModel(
                    tem,
                    _trainingMainModel.CommonDataModel,
                    _modelFactory.GlobalModel.TrTDataProvider,
                    _temCacheModel, teModelsDict)
            }.ShowDialog();
        }

        private bool CanDuplicate(ObservableCollection<TerminViewModel> termine) =>
            termine != null && termine.Count == 1 && termine[0] != null && termine[0].IsTrainingseinheit && !termine[0].IsWettkampf;

        private void OnCopy(ObservableCollection<TerminViewModel> termine)
        {
            try
            {
                var dataToCopy = termine.Where(x => x.IsTrainingseinheit || x.IsAllgemeinerTermin || x.IsGeplanterTest || x.IsPhase).ToArray();

                if (!dataToCopy.Any())
                    return;

                Clipboard.SetData(
                    DataFormats.Text,
                    JsonConvert.SerializeObject(dataToCopy.Select(x => x.ID).ToArray(), Newtonsoft.Json.Formatting.Indented));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "Error in GruppenplanerViewModel.OnCopy");
            }
        }

        private void OnPaste(DateTimeRange insertRange)
        {
            Guid[] ids;
            try
            {
                if (!Clipboard.ContainsData(DataFormats.Text))
                {
                    return;
                }

                var text = (string)Clipboard.GetData(DataFormats.Text);
                ids = JsonConvert.DeserializeObject<Guid[]>(text);
            }
            catch
            {
                return;
            }

            if (ids == null || !ids.Any())
                return;

            var terminePossibleEmpty = ids.Select(x => this._trainingDatabase.getTermin(x)).Where(x => x != null).ToArray();

            if (!terminePossibleEmpty.Any())
                return;

            var termine = terminePossibleEmpty.ToArray();

            var deltaFull = insertRange.Duration.TotalDays == (int)insertRange.Duration.TotalDays
                ? insertRange.Start.Date - termine.Min(x => x.Anfang).Date
                : insertRange.Start - termine.Min(x => x.Anfang);
            var deltaTime = insertRange.Start - termine.Min(x => x.Anfang).Date;

            foreach (var termin in termine.Where(x => x.TerminType == TerminModel.IS_KALENDERTERMIN))
            {
                var newTermin = new Termin(termin)
                {
                    PersonenID = _trainingMainModel.AthletId,
                    TerminProperty = (int)TerminModel.TerminProperty.temporary,
                };

                newTermin.Anfang += deltaFull;
                newTermin.Ende += deltaFull;

                _trainingMainModel.AthletTrTermin.addTermin(newTermin, false);
                Termine.Add(new TerminViewModel(newTermin, null, _temCacheModel));
            }

            foreach (var termin in termine.Where(x => x.TerminType == TerminModel.IS_PLANNED_TEST))
            {
                var newTerminV = new Termin(termin)
                {
                    PersonenID = _trainingMainModel.AthletId,
                    TerminProperty = (int)TerminModel.TerminProperty.simple,
                };

                newTerminV.Anfang += deltaFull;
                newTerminV.Ende += deltaFull;

                if (newTerminV.Ende >= DateTime.Now)
                {
                    _trainingMainModel.AthletTrTermin.addTermin(newTerminV, false);
                    Termine.Add(new TerminViewModel(newTerminV, null, _temCacheModel));
                }
            }

            foreach (var termin in termine.Where(x => x.TerminType == TerminModel.IS_TRAINING))
            {
                var trainingseinheit = termin;

                var terminModel = this._temCacheModel.getTrainingEinheitModelById(trainingseinheit.DatenID);
                if (terminModel == null)
                    continue;
                var neue = terminModel.Wettkampf
                    ? terminModel
                    : new TrainingEinheitModel(terminModel)
                    {
                        Berechnet = false,
                    };
                var addedTermin = this._trainingMainModel.addTEMToTermin(neue, termin.Anfang + deltaFull, termin.Ende - termin.Anfang, termin.PersonenID != _trainingMainModel.AthletId, false, Guid.Empty);
            }

            foreach (var termin in termine.Where(x => x.TerminType == TerminModel.IS_PHASE))
            {
                var newTermin = new Termin(termin)
                {
                    PersonenID = _trainingMainModel.AthletId,
                    TerminProperty = (int)TerminModel.TerminProperty.simple,
                };

                newTermin.Anfang += deltaTime;
                newTermin.Ende += deltaTime;

                _trainingMainModel.AthletTrTermin.addTermin(newTermin, false);
                Termine.Add(new TerminViewModel(newTermin, null, _temCacheModel));
            }
        }

        private void OnStartAppointmentDragFromOutside(StartAppointmentDragFromOutsideEventArgs args)
        {
            if (args.Data.GetDataPresent(typeof(TrainingEinheitModel)))
            {
                // Get an original object from the drag-and-drop operation.
                var item = (TrainingEinheitModel)args.Data.GetData(typeof(TrainingEinheitModel));
                // Create an appointment that is shown as the drag shadow.
                var newApt = new AppointmentItem
                {
                    // Specify the shared appointment properties.
                    Subject = item.Name
                };

                args.DragAppointments.Add(newApt);
            }
        }

        private void OnDropAppointment(DropAppointmentEventArgs args)
        {
            if (args.Data.GetDataPresent(typeof(TrainingEinheitModel)))
            {
                var dragAppointments = args.DragAppointments.Cast<AppointmentItem>();
                var drag = dragAppointments.First();
                var trainingseinheit = (TrainingEinheitModel)args.Data.GetData(typeof(TrainingEinheitModel));
                var time = drag.Start;

                if (time.TimeOfDay == TimeSpan.Zero)
                {
                    var existingTime = _trainingMainModel.AthletTrTermin.TerminList.Select(x => x.Ende)
                        .Where(x => x.Date == time);

                    time = new[] { time + TimeSpan.FromHours(9) }
                        .Concat(existingTime).Max();
                }

                var terminModel = trainingseinheit.Wettkampf
                    ? trainingseinheit
                    : new TrainingEinheitModel(trainingseinheit)
                    {
                        Berechnet = false,
                    };
                var addedTermin = this._trainingMainModel.addTEMToTermin(terminModel, time, drag.End - drag.Start, false, false, Guid.Empty);
            }
            else
            {
                if (args.Effects == DragDropEffects.Move)
                {
                    for (var i = 0; i < args.DragAppointments.Count; i++)
                    {
                        var dragApt = args.DragAppointments[i];
                        var sourceApt = args.SourceAppointments[i];
                        var delta = dragApt.Start - sourceApt.Start;
                        var terminID = (Guid)dragApt.CustomFields["ID"];
                        var terminModel = _trainingMainModel.AthletTrTermin.TerminList.FirstOrDefault(x => x.ID == terminID);

                        if (terminModel != null)
                        {
                            if (terminModel.TerminType == TerminModel.IS_PHASE)
                            {
                                if (CycDBConstants.IsEmptyOrTestSuite(terminModel.DatenID) && (terminModel.Anfang + delta).Date <= DateTime.Now.Date)
                                {
                                    var terminViewModel = Termine.FirstOrDefault(x => x.ID == terminID);
                                    if (terminViewModel != null)
                                    {
                                        terminViewModel.Anfang = terminModel.Anfang;
                                        terminViewModel.Ende = terminModel.Ende;
                                    }
                                    continue;
                                }
                            }

                            terminModel.Anfang += delta;
                            terminModel.Ende += delta;
                            _trainingMainModel.AthletTrTermin.UpdateTerminInDB(terminModel);

                            var terminViewModelOnMove = Termine.FirstOrDefault(x => x.ID == terminID);
                            if (terminViewModelOnMove != null)
                            {
                                terminViewModelOnMove.Anfang = terminModel.Anfang;
                                terminViewModelOnMove.Ende = terminModel.Ende;
                            }
                        }
                        else
                        {
                            Log.Error("OnDropAppointment: gefundenes Termin ist null {@ID}", terminID);
                        }

                        var tempView = Termine.FirstOrDefault(x => x.ID == terminID);
                        tempView?.ResetDirtyAndNew();
                    }

                    (_kalenderModus as IHasSelectedTermin)?.Update();
                    updateSollIst();
                }
                else if (args.Effects == DragDropEffects.Copy)
                {
                    for (var i = 0; i < args.DragAppointments.Count; i++)
                    {
                        var dragApt = args.DragAppointments[i];

                        if (args.SourceAppointments != null)
                        {
                            var sourceApt = args.SourceAppointments[i];
                            var delta = dragApt.Start - sourceApt.Start;
                            var terminID = (Guid)dragApt.CustomFields["ID"];
                            var terminModel = _trainingMainModel.AthletTrTermin.TerminList.FirstOrDefault(x => x.ID == terminID);

                            if (terminModel == null)
                            {
                                Log.Error("OnDropAppointment: nicht gefundenes Termin ist null {@ID}", terminID);
                            }
                            else
                            {
                                if (terminModel.TerminType == TerminModel.IS_KALENDERTERMIN ||
                                    terminModel.TerminProperty == (int)TerminModel.TerminProperty.temporary)
                                {
                                    var terminNew = new Termin(terminModel)
                                    {
                                        PersonenID = _trainingMainModel.AthletId,
                                        TerminProperty = (int)TerminModel.TerminProperty.simple,
                                    };

                                    terminNew.Anfang += delta;
                                    terminNew.Ende += delta;

                                    _trainingMainModel.AthletTrTermin.addTermin(terminNew, false);
                                    Termine.Add(new TerminViewModel(terminNew, null, _temCacheModel));
                                }
                                else if (terminModel.TerminType == TerminModel.IS_TRAINING)
                                {
                                    var trainingseinheit = terminModel;

                                    var terminModel1 = this._temCacheModel.getTrainingEinheitModelById(trainingseinheit.DatenID);
                                    if (terminModel1 == null)
                                        continue;
                                    var neue = terminModel1.Wettkampf
                                        ? terminModel1
                                        : new TrainingEinheitModel(terminModel1)
                                        {
                                            Berechnet = false,
                                        };
                                    var addedTermin = this._trainingMainModel.addTEMToTermin(neue, terminModel.Anfang + delta, terminModel.Ende - terminModel.Anfang, terminModel.PersonenID != _trainingMainModel.AthletId, false, Guid.Empty);
                                }
                                else if (terminModel.TerminType == TerminModel.IS_PHASE)
                                {
                                    if (CycDBConstants.IsEmptyOrTestSuite(terminModel.DatenID))
                                    {
                                        var terminNew = new Termin(terminModel)
                                        {
                                            PersonenID = _trainingMainModel.AthletId,
                                            TerminProperty = (int)TerminModel.TerminProperty.simple,
                                        };

                                        terminNew.Anfang += delta;
                                        terminNew.Ende += delta;

                                        if (terminNew.Ende >= DateTime.Now)
                                        {
                                            _trainingMainModel.AthletTrTermin.addTermin(terminNew, false);
                                            Termine.Add(new TerminViewModel(terminNew, null, _temCacheModel));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            args.Cancel = true;
        }

        private void updateSollIst()
        {
            (this.KalenderModus as IHasSollIst)?.UpdateSollIst();
        }

        private void OnStartAppointmentDrag(StartAppointmentDragEventArgs args)
        {
            if (args.DragAppointments.Any(x => (Guid)x.LabelId == CycDBConstants.TestKategorie))
            {
                args.Cancel = true;
            }
        }

        private void OnAppointmentRemoved(AppointmentRemovedEventArgs args)
        {
            foreach (var appointmentItem in args.Appointments)
            {
                var terminID = (Guid)appointmentItem.CustomFields["ID"];
                var terminModel = _trainingMainModel.AthletTrTermin.findTerminInList(terminID);

                if (terminModel != null)
                {
                    if (terminModel.TerminType == TerminModel.IS_TRAINING)
                    {
                        var trainingseinheit = this._temCacheModel.getTrainingEinheitModelById(terminModel.DatenID);
                        if (trainingseinheit != null)
                        {
                            this._trainingMainModel.removeTEMFromTermin(trainingseinheit);
                        }
                    }
                    else if (terminModel.TerminType == TerminModel.IS_KALENDERTERMIN ||
                             terminModel.TerminProperty == (int)TerminModel.TerminProperty.temporary)
                    {
                        _trainingMainModel.AthletTrTermin.deleteTermin(terminModel, false);
                    }
                    else if (terminModel.TerminType == TerminModel.IS_PHASE)
                    {
                        if (CycDBConstants.IsEmptyOrTestSuite(terminModel.DatenID))
                        {
                            _trainingMainModel.AthletTrTermin.deleteTermin(terminModel, false);
                        }
                    }
                }
            }
        }

        public void OnAppointmentsUpdated()
        {
            foreach (var terminViewModel in Termine.Where(x => x.IsDirty))
            {
                var terminID = terminViewModel.ID;
                var terminModel = _trainingMainModel.AthletTrTermin.TerminList.FirstOrDefault(x => x.ID == terminID);

                if (terminModel != null)
                {
                    terminModel.Name = terminViewModel.Name;
                    terminModel.Beschreibung = terminViewModel.Beschreibung;
                    terminModel.Anfang = terminViewModel.Anfang;
                    terminModel.Ende = terminViewModel.Ende;
                    _trainingMainModel.AthletTrTermin.UpdateTerminInDB(terminModel);
                }
                else
                {
                    Log.Error("OnAppointmentsUpdated: gefundenes Termin ist null {@ID}", terminID);
                }

                terminViewModel.ResetDirtyAndNew();
            }
        }

        private void _trainingMainModel_TrainingDataChangedEvent(object sender, TrainingUpdateEventArgs e)
        {
            if (e?.Message == null || _trainingMainModel == null)
            {
                return;
            }

            switch (e.Message.Source)
            {
                case TrainingUpdateMessage.MessageSource.AddingNewApp:
                    if (e.Message.Content == TrainingUpdateMessage.MessageContent.TerminAdded)
                        Termine.Add(new TerminViewModel(e.Message.Data as Termin, null, _temCacheModel));

                    updateSollIst();
                    break;

                case TrainingUpdateMessage.MessageSource.AddingNewTE:
                    if (e.Message.Data is TrainingEinheitModel teModel)
                    {
                        updateSollIst();
                        OnUebungChangedCommand(teModel);
                    }
                    else if (e.Message.Data is ValueTuple<TrainingEinheitModel, UEbungModel> tuple)
                    {
                        updateSollIst();
                        Termine.FirstOrDefault(x => x.DatenID == tuple.Item1.TEID)?.Update(tuple.Item1);
                        _tempStatusText = string.Format(Strings.GruppenplanerViewModel_ÜbungEingefügtHinweis, tuple.Item2.Name, tuple.Item1.Name);
                        RaisePropertyChanged(nameof(StatusText));
                        (_kalenderModus as IHasSollIst)?.UpdateSollIst();
                        _tempStatusText = null;
                    }
                    break;
            }
        }
        #endregion
    }
}
