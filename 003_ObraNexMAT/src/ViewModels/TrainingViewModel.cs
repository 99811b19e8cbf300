/*
 * Presents one athlete's training calendar as an observable collection of TerminViewModel items,
 * built from the appointment list of an AthletTrainingMainModel, and turns scheduler events into
 * changes of that list. createModels must run first, normally through initViewModel: it takes the
 * main model, the cache and the work log from MFactory, fills Termine and selects the week view,
 * and most handlers then use those fields without a null check. Edits to appointments with the
 * group property never change the group entry itself; they create personal copies whose
 * VorlageTermin points to it, or placeholder entries, and GruppentermineBereinigen then drops the
 * referenced group items from the view. Model events, planner messages and the current calendar
 * mode drive the professor button texts, the wait indicator, the trust level and the Soll/Ist
 * chart with its axis maximum. UploadTrainingsplanAsync chains an upload and two downloads over
 * HTTP and then reloads the week.
 */
using DevExpress.Mvvm;
using LogicNP.CryptoLicensing;
using Newtonsoft.Json;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Kalender;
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
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.WindowsUI.Navigation;
using ObraNex.Data.ORM;
using Serilog;

using MAT;
using MessageContent = ObraNex.MAT.Models.TrainingUpdateMessage.MessageContent;
namespace ObraNex.MAT.ViewModels
{
    public partial class TrainingViewModel : AspectViewModelBase, ITrainingViewModel, INavigationAware
    {
        /// <summary>
        /// IDs of group appointments that a placeholder entry refers to. GruppentermineBereinigen
        /// joins this set with the VorlagenIDs in Termine to decide which group items to hide. It
        /// is filled from placeholders in createModels and ReloadCurrentWeek, from group
        /// appointments in OnVisibleIntervalsChanged, and by PlatzhalterEintragen. This class only
        /// ever adds to it.
        /// </summary>
        private readonly HashSet<Guid> _platzhalterFürGelöschteGruppentermine = new();
        private string _testSuite;
        /// <summary>
        /// Training-unit cache from MFactory.TrTEMCache. Every TerminViewModel receives it, and
        /// training appointments are resolved through it by their DatenID. It stays null until
        /// createModels has run.
        /// </summary>
        private TEMCacheModel _tEMChache;
        private TrainingCommonDataModel _trtCommonModel;
        /// <summary>
        /// Model that owns this athlete's appointment list (AthletTrTermin.TerminList) and the
        /// planning calls. It is null until createModels sets it, and nearly every command handler
        /// dereferences it directly.
        /// </summary>
        private AthletTrainingMainModel _trainingMainModel;
        /// <summary>
        /// Backing flag for WaitIndicatorEnabled. Setting it does not show or hide anything by
        /// itself: updateWaitIndicator reads it to set the visibility and the button flags, and
        /// updateButtonVisbility reads it to choose the "calculation running" text.
        /// </summary>
        private bool _waitIndicatorEnabled;
        private Visibility _showWaitIndicator = Visibility.Collapsed;
        /// <summary>
        /// Visible calendar range, initialised to the current week. KalenderModus overwrites the
        /// start, and OnVisibleIntervalsChanged overwrites both ends. The start selects the
        /// Soll/Ist week and the status text; the end sets the week for the professor button; both
        /// bound the report and transfer dialogs.
        /// </summary>
        private DateTime _startOfCalendar = ModelTools.getFirstDayOfWeek(DateTime.Now);
        private DateTime _endOfCalendar = ModelTools.getLastMomentOfWeek(DateTime.Now);
        private Guid _defaultSelectedKategorie = Guid.Empty;

        /// <summary>
        /// dieses Flag steuert, ob der Button für den
        /// Professor aktiviert ist.
        /// </summary>
        private bool _profButtonEnable = true;
        private string _profButtonText = Strings.TrainingViewModel_ProfButtonText_Default;
        private string _profButtonExtraText = string.Empty;
        private string _lastTestDate;
        private bool _einstellButtonEnable = true;


        private bool _weekScrollButtonEnable = true;

        /// <summary>
        /// Holds state.TrustLevel + 1 from updateSollIst, so a model level of 0 is shown as 1,
        /// which has no text. Values 2, 3, 4 and anything above 4 each map to their own
        /// TrustLevelText.
        /// </summary>
        private int _trustLevel;
        private string _trustLevelText = string.Empty;
        /// <summary>
        /// Chart data shown through SollIstList. updateSollIst clears and refills this same
        /// instance, so bindings keep one collection for the whole lifetime of the view model.
        /// </summary>
        private readonly ObservableCollection<WeekCompareDataContainer> _sollIstList = new();
        /// <summary>
        /// Upper bound of the WE axis. updateSollIst picks it from four bands: 800, 3000, 6000 or
        /// 12000.
        /// </summary>
        private double _maxWE = 800;
        /// <summary>
        /// Work log shared with MFactory. askProfessor clears it and hands it to the planners, and
        /// the planner-message handler reads its high-priority lines when a calculation stops or
        /// closes.
        /// </summary>
        private ConsoleReport workLog;
        /// <summary>
        /// Incremented once for each TrainingDataChangedEvent that gets past the null checks in the
        /// handler.
        /// </summary>
        private int eventcounter;
        /// <summary>
        /// Console window created on the first askProfessor call and then reused for every later
        /// one, with only its DataContext replaced.
        /// </summary>
        private KonsoleView TrainingKonsoleView;
        private object _dialogViewModel;
        /// <summary>
        /// Maps a test-suite ID to its display name for TestSuite. Any ID not listed here produces
        /// an empty TestSuite.
        /// </summary>
        private readonly IReadOnlyDictionary<Guid, string> _allTestSuites = new Dictionary<Guid, string>()
        {
            {CycDBConstants.LoadedJump, Strings.General_LoadedJump},
            {CycDBConstants.BaseJump, Strings.General_BaseJump}
        };

        /// <summary>
        /// Current calendar mode, either a Monatsansicht or a Wochenansicht. The class reaches its
        /// optional abilities only through casts to IHasSelectedTermin, IHasSollIst, ICanAutoplan
        /// and IDialogWithStatusText, so a mode that lacks one of them simply skips that step.
        /// </summary>
        private ISelectDetailViewModel _kalenderModus;
        /// <summary>
        /// Week count for the month view. It starts at 6, and the KalenderModus setter copies it
        /// back from an outgoing Monatsansicht, so returning to the month view keeps the last
        /// chosen count.
        /// </summary>
        private int _weekCount = 6;
        /// <summary>
        /// Overrides StatusText while it is not null. Only the TrainingsEinheit message sets it,
        /// and that message clears it again right after raising the change notification.
        /// </summary>
        private object _tempStatusText;
        /// <summary>
        /// Main model of the athlete's subgroup, fetched in createModels. Both its data-changed
        /// event and its TerminChanged event trigger ReloadCurrentWeek here.
        /// </summary>
        private AthletTrainingMainModel _subgruppeTrainingMainModel;
        private string _infoFooter;
        /// <summary>
        /// Starts as a ProfessorWaitIndicator. UploadTrainingsplanAsync swaps in an
        /// UploadWaitIndicator and puts a new ProfessorWaitIndicator back in its finally block.
        /// </summary>
        private object _waitIndicatorContent = new ProfessorWaitIndicator();

        /// <summary>
        /// Only builds the fixed labels and the commands. The command lambdas read
        /// _trainingMainModel, _tEMChache and Termine when they run, so those commands are usable
        /// only after createModels.
        /// </summary>
        public TrainingViewModel()
        {
            // Fixed labels for the built-in categories, starting with a Guid.Empty entry in
            // Bisque. createModels appends the category labels from InitLabels, so every call to
            // it adds another set.
            Labels = new List<LabelViewModel>
            {
                new(Guid.Empty, Colors.Bisque),
                new(CycDBConstants.TestKategorie, CycDBConstants.TestColor),
                new(CycDBConstants.GeplanterTestKategorie, CycDBConstants.TestColor),
                new(CycDBConstants.TrainingseinheitKategorie, Colors.Gray),
                new(CycDBConstants.WettkampfKategorie, CycDBConstants.WettkampfColor),
                new(CycDBConstants.TransferphaseKategorie,
                    CycDBConstants.GetPhaseColor(CycDBConstants.TransferphaseKategorie)),
                new(CycDBConstants.EntwicklungsphaseKategorie,
                    CycDBConstants.GetPhaseColor(CycDBConstants.EntwicklungsphaseKategorie)),
                new(CycDBConstants.FreiePhaseKategorie,
                    CycDBConstants.GetPhaseColor(CycDBConstants.FreiePhaseKategorie)),
                new(CycDBConstants.WettkampfphaseKategorie,
                    CycDBConstants.GetPhaseColor(CycDBConstants.WettkampfphaseKategorie))
            };

            ExportCommand = new DelegateCommand(OnExport);
            PrintReportCommand = new DelegateCommand<string>(OnPrintReport);
            UpdateSollIstCommand = new DelegateCommand(updateSollIst);
            TransferCommand = new DelegateCommand(OnTransfer);
            // Each call builds a new Monatsansicht with the remembered _weekCount. The assignment
            // goes through the KalenderModus setter, which unhooks the old mode's status event and
            // records the week count of an outgoing month view.
            MonatsansichtCommand = new DelegateCommand<DateTimeRange>(x =>
                KalenderModus = new Monatsansicht(x, _weekCount, AspectSelectionVM, _trainingMainModel,
                    MFactory.GlobalModel.TrTDataProvider, Termine, this));
            WochenansichtCommand = new DelegateCommand<DateTimeRange>(x =>
                KalenderModus = new Wochenansicht(x, _trainingMainModel, MFactory.GlobalModel.TrTDataProvider,
                    _tEMChache, MFactory, this, AspectSelectionVM));
            VisibleIntervalsChangedCommand = new DelegateCommand<VisibleIntervalsChangedEventArgs>(OnVisibleIntervalsChanged);
            NeuerAllgemeinerTerminCommand = new DelegateCommand<DateTimeRange>(OnAddAllgemeinerTermin);
            TermineLöschenCommand = new DelegateCommand<ObservableCollection<TerminViewModel>>(OnTermineLöschen, CanTermineLöschen);
            CopyCommand = new DelegateCommand<ObservableCollection<TerminViewModel>>(OnCopy);
            PasteCommand = new DelegateCommand<DateTimeRange>(OnPaste);
            DuplicateCommand = new DelegateCommand<ObservableCollection<TerminViewModel>>(OnDuplicate, CanDuplicate);
            // The "more" button of a day cell opens the week view for that cell's interval.
            TagAnzeigenCommand = new DelegateCommand<MoreButtonClickEventArgs>(x => WochenansichtAnzeigen(x.Interval));
            StartAppointmentDragFromOutsideCommand = new DelegateCommand<StartAppointmentDragFromOutsideEventArgs>(OnStartAppointmentDragFromOutside);
            DropAppointmentCommand = new DelegateCommand<DropAppointmentEventArgs>(OnDropAppointment);
            StartAppointmentDragCommand = new DelegateCommand<StartAppointmentDragEventArgs>(OnStartAppointmentDrag);
            AppointmentRemovedCommand = new DelegateCommand<AppointmentRemovedEventArgs>(OnAppointmentRemoved);
            AppointmentsUpdatedCommand = new DelegateCommand(OnAppointmentsUpdated);
            TestAnzeigenCommand = new DelegateCommand<AppointmentWindowShowingEventArgs>(args =>
            {
                // The scheduler's own appointment window is always suppressed. Only tests lead
                // anywhere: they select their test suite and switch to page 0, the test page.
                args.Cancel = true;
                args.Window.DataContext = null;

                // The unboxing cast requires every appointment to carry a bool "IsTest" custom
                // field, and test appointments also a Guid "TestSuiteProperty" field.
                if ((bool)args.Appointment.CustomFields["IsTest"])
                {
                    AspectSelectionVM.SelectedTest = (Guid)args.Appointment.CustomFields["TestSuiteProperty"];
                    AspectSelectionVM.SelectPageCommand.Execute(0);

                }
            });
            // Can execute only when the selection starts tomorrow or later, since Start.Date must
            // be strictly after today's date.
            NeuerGeplanterTestCommand = new DelegateCommand<DateTimeRange>(OnNeuerGeplanterTest,
                x => x.Start.Date > DateTime.Now.Date);
            UebungChangedCommand = new DelegateCommand<TrainingEinheitModel>(OnUebungChangedCommand);
        }

        #region Athletentraining-only Properties

        /// <summary>
        /// Das hier ist zwar schon etwas fischig, aber für den Anfang reicht's ja mal.
        /// </summary>
        public bool IsRealAthlete => MFactory.IsAthlet;

        public bool IsGruppenplaner => MFactory.IsGroupsTraining;

        /// <summary>
        /// Has no value in this view model; the getter returns null.
        /// </summary>
        public string Gruppenname => null;

        /// <summary>
        /// Upload der lokal gespeicherten Trainingseinheiten und der Termine.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task UploadTrainingsplanAsync(DateTime from, DateTime to)
        {
            Trace.WriteLine($"Uploading from {from} to {to}");
            var eventing = new UploadWaitIndicator
            {
                Caption = Strings.WaitIndicator_Upload_Caption
            };
            WaitIndicatorContent = eventing;
            WaitIndicatorEnabled = true;
            updateWaitIndicator();
            try
            {
                // One HttpClient, addressed at the model's ServerUrl, is shared by all three calls
                // and disposed when the try block ends.
                using var client = new HttpClient {BaseAddress = new Uri(TrainingMainModel.ServerUrl)};
                var result = await _trainingMainModel.UploadTrainingsplan(client, from, to, eventing);
                if (!result)
                {
                    eventing.Caption = Strings.WaitIndicator_Upload_Caption_Error;
                    eventing.Details = Strings.WaitIndicator_Upload_Details_Error;
                    eventing.IsError = true;
                    // The pause keeps the error text readable before the finally block hides the
                    // indicator.
                    await Task.Delay(TimeSpan.FromSeconds(3));
                }
                else
                {
                    eventing.Caption = Strings.WaitIndicator_Download_Caption;
                    result = await _trainingMainModel.DownloadMessages(client, eventing);
                    if (!result)
                    {
                        eventing.Caption = Strings.WaitIndicator_Download_Caption_Error;
                        eventing.Details = Strings.WaitIndicator_Download_Details_Error;
                        eventing.IsError = true;
                        await Task.Delay(TimeSpan.FromSeconds(3));
                    }
                    else
                    {
                        eventing.Caption = Strings.WaitIndicator_Import_Caption;
                        result = await _trainingMainModel.DownloadTrainingseinheiten(client, eventing);

                        if (!result)
                        {
                            eventing.Caption = Strings.WaitIndicator_Import_Caption_Error;
                            eventing.Details = Strings.WaitIndicator_Import_Details_Error;
                            eventing.IsError = true;
                            await Task.Delay(TimeSpan.FromSeconds(3));
                        }
                    }
                }

                ReloadCurrentWeek();
            }
            finally
            {
                // Order matters: clearing the flag and then calling updateWaitIndicator re-enables
                // the buttons; the content is reset afterwards so the next planner run shows the
                // professor indicator again.
                WaitIndicatorEnabled = false;
                updateWaitIndicator();
                WaitIndicatorContent = new ProfessorWaitIndicator();
            }
        }

        /// <summary>
        /// Looks up the calendar item whose DatenID equals the unit's TEID and copies it with zero
        /// offset, linking the copy to a group source. The new item is found again by its
        /// VorlagenID and selected in the current mode. If no item carries that VorlagenID,
        /// SelectTermin receives null.
        /// </summary>
        public void GruppenTeBearbeiten(TrainingEinheitModel trainingseinheit)
        {
            var termin = Termine.FirstOrDefault(x => x.DatenID == trainingseinheit.TEID);
            if (termin != null)
            {
                CopyTermin(termin.ID, TimeSpan.Zero, true);
                var kopie = Termine.FirstOrDefault(x => x.VorlagenID == termin.ID);
                (_kalenderModus as IHasSelectedTermin)?.SelectTermin(kopie);
            }
        }

        public void WochenansichtAnzeigen(DateTimeRange days)
        {
            KalenderModus = new Wochenansicht(days, _trainingMainModel, MFactory.GlobalModel.TrTDataProvider,
                _tEMChache, MFactory, this, AspectSelectionVM);
        }

        /// <summary>
        /// Copies the appointment in place (zero offset) with the group link enabled, then selects
        /// the copy found by its VorlagenID. For an appointment without the group property no copy
        /// carries that VorlagenID, so null is selected.
        /// </summary>
        public void GruppenphaseBearbeiten(TerminViewModel termin)
        {
            CopyTermin(termin.ID, TimeSpan.Zero, true);
            var kopie = Termine.FirstOrDefault(x => x.VorlagenID == termin.ID);
            (_kalenderModus as IHasSelectedTermin)?.SelectTermin(kopie);
        }

        /// <summary>
        /// When the selection lasts one to just under two days (Duration.Days == 1), the test is
        /// pushed 16 hours into the day. A whole-day cell starting at 00:00 therefore gets a test
        /// from 16:00 until 08:00 the next morning. Any other selection starts the 16-hour test at
        /// the selection start. The view model is added to Termine directly.
        /// </summary>
        private void OnNeuerGeplanterTest(DateTimeRange selectedInterval)
        {
            var offsetBis0Uhr = selectedInterval.Duration.Days == 1 ? TimeSpan.FromHours(16) : TimeSpan.Zero;

            var te = new Termin
            {
                ID = Guid.NewGuid(),
                PersonenID = AthletID,
                Name = Strings.TrainingViewModel_GeplanterTestName,
                Anfang = selectedInterval.Start + offsetBis0Uhr,
                Ende = selectedInterval.Start + offsetBis0Uhr + TimeSpan.FromHours(16),
                TerminType = TerminModel.IS_PLANNED_TEST
            };
            _trainingMainModel.AthletTrTermin.addTermin( te, true );
            Termine.Add(new TerminViewModel(te, AspectSelectionVM, _tEMChache));
        }

        public DelegateCommand<AppointmentWindowShowingEventArgs> TestAnzeigenCommand { get; }

        public void OnAppointmentsUpdated()
        {
            // ToArray takes a snapshot of the dirty items, because the group branch adds to
            // Termine inside the loop and an ObservableCollection cannot be enumerated while it is
            // being changed.
            foreach (var terminViewModel in Termine.Where(x => x?.IsDirty ?? false).ToArray())
            {
                var terminID = terminViewModel.ID;
                var termin = _trainingMainModel.AthletTrTermin.TerminList.FirstOrDefault(x => x.ID == terminID);
                if (termin != null)
                {
                    // A group appointment is never edited in place. The edit becomes a personal
                    // copy for this athlete with VorlageTermin set to the group ID, and the group
                    // view model is reset to the group's stored values. GruppentermineBereinigen
                    // then hides the group item because the copy references it.
                    if (termin.TerminProperty == (int)TerminModel.TerminProperty.group)
                    {
                        var termin2 = new Termin(termin)
                        {
                            PersonenID = AthletID, Name = terminViewModel.Name,
                            Beschreibung = terminViewModel.Beschreibung, Anfang = terminViewModel.Anfang,
                            Ende = terminViewModel.Ende, VorlageTermin = termin.ID
                        };
                        _trainingMainModel.AthletTrTermin.addTermin(termin2, true);
                        Termine.Add(new TerminViewModel(termin2, AspectSelectionVM, _tEMChache));
                        terminViewModel.Name = termin.Name;
                        terminViewModel.Beschreibung = termin.Beschreibung;
                        terminViewModel.Anfang = termin.Anfang;
                        terminViewModel.Ende = termin.Ende;
                    }
                    else
                    {
                        // Non-group appointments take the edited values, are saved through the
                        // data provider, and the selection table is reloaded.
                        termin.Name = terminViewModel.Name;
                        termin.Beschreibung = terminViewModel.Beschreibung;
                        termin.Anfang = terminViewModel.Anfang;
                        termin.Ende = terminViewModel.Ende;
                        var saved = _trainingMainModel.MFactory.GlobalModel.TrTDataProvider.updateTermin(termin);
                        SelectionTableViewModel.Reload();
                    }
                }
                else
                {
                    // An item without a matching appointment is only logged. It is still reset
                    // below, so it is not processed again on the next update.
                    Log.Error("Der Termin darf nicht fehlen! Termin-ID nicht gefunden:{TerminID}", terminViewModel.ID);
                }

                terminViewModel.ResetDirtyAndNew();
            }

            // Runs after the loop so that group items referenced by the copies created above are
            // dropped from the view.
            GruppentermineBereinigen();
        }

        public DelegateCommand AppointmentsUpdatedCommand { get; }

        /// <summary>
        /// Deletes the data behind each appointment the scheduler removed, reading its ID from the
        /// "ID" custom field. Unlike OnTermineLöschen, this method does not remove anything from
        /// Termine itself.
        /// </summary>
        private void OnAppointmentRemoved(AppointmentRemovedEventArgs args)
        {
            foreach (SourceObjectContainer item in args.Appointments)
            {
                Guid terminID = (Guid) item.CustomFields[nameof(TerminViewModel.ID)];
                bool accepted = TerminLöschen(terminID);
            }
        }

        public DelegateCommand<AppointmentRemovedEventArgs> AppointmentRemovedCommand { get; }

        /// <summary>
        /// Cancels the whole drag as soon as any dragged appointment carries the test-category
        /// label. Planned tests use GeplanterTestKategorie, so they still pass this check.
        /// </summary>
        private void OnStartAppointmentDrag(StartAppointmentDragEventArgs args)
        {
            var dragAppointments = args.DragAppointments;
            if (dragAppointments.Any(x => (Guid) x.LabelId == CycDBConstants.TestKategorie))
            {
                args.Cancel = true;
            }
        }

        public DelegateCommand<StartAppointmentDragEventArgs> StartAppointmentDragCommand { get; }

        /// <summary>
        /// Handles three cases. A training unit dropped from outside is placed as a new assignment.
        /// A Move shifts each appointment, or copies group appointments. A Copy duplicates each
        /// appointment. args.Cancel is set in every case, so the scheduler applies none of its own
        /// changes; the view only changes through the model and Termine.
        /// </summary>
        private void OnDropAppointment(DropAppointmentEventArgs args)
        {
            if (args.Data.GetDataPresent(typeof(TrainingEinheitModel)))
            {
                var appointment = args.DragAppointments.First();
                var te = (TrainingEinheitModel) args.Data.GetData(typeof(TrainingEinheitModel));

                var time = appointment.Start;
                // A drop on a day without a time, as in the month view, starts the unit at the
                // latest end of that day's appointments, or at 16:00 if that is later. Example:
                // appointments ending at 14:00 and 17:30 give 17:30; an empty day gives 16:00.
                if (time.TimeOfDay == TimeSpan.Zero)
                {
                    time = _trainingMainModel.AthletTrTermin.TerminList
                        .Select(x => x.Ende)
                        .Where(x => x.Date == time)
                        .Concat(new[] {time + TimeSpan.FromHours(16)})
                        .Max();
                }

                TrainingEinheitModel tecopy;
                // Competition units are assigned as the same instance. Every other unit is
                // assigned as a copy with Berechnet set to false.
                if (!te.Wettkampf)
                {
                    tecopy = new TrainingEinheitModel(te) {Berechnet = false};
                }
                else
                {
                    tecopy = te;
                }

                _trainingMainModel.addTEMToTermin(tecopy, time, appointment.End - appointment.Start, false, false, Guid.Empty);
            }
            else if (args.Effects == DragDropEffects.Move)
            {
                // Drag and source items are paired by index. Without SourceAppointments no
                // appointment moves, but the refresh steps below still run.
                for (var i = 0; i < args.DragAppointments.Count(); i += 1)
                {
                    var dragAppointment = args.DragAppointments[i];

                    if (args.SourceAppointments != null)
                    {
                        var sourceAppointment = args.SourceAppointments[i];
                        MoveAppointment(dragAppointment, sourceAppointment);
                    }
                }

                (_kalenderModus as IHasSelectedTermin)?.Update();
                // After all moves, the mode's selection, the Soll/Ist data and the group cleanup
                // are refreshed once.
                updateSollIst ();
                GruppentermineBereinigen();
            }
            else if (args.Effects == DragDropEffects.Copy)
            {
                // Copies pass false for removeSourceGruppentermin, so a copied group appointment
                // gets no VorlageTermin link and the group item stays visible next to the copy.
                for (int i = 0; i < args.DragAppointments.Count(); i += 1)
                {
                    var dragAppointment = args.DragAppointments[i];

                    if (args.SourceAppointments != null)
                    {
                        var sourceAppointment = args.SourceAppointments[i];
                        CopyAppointment(dragAppointment, sourceAppointment, false);
                    }
                }
                GruppentermineBereinigen();
            }

            args.Cancel = true;
        }

        /// <summary>
        /// The offset is the distance the drag moved the start. Example: from Monday 10:00 to
        /// Wednesday 12:00 gives an offset of 2 days and 2 hours.
        /// </summary>
        private void CopyAppointment(AppointmentItem dragAppointment, AppointmentItem sourceAppointment,
            bool removeSourceGruppentermin)
        {
            var diff = dragAppointment.Start - sourceAppointment.Start;
            var terminID = (Guid) dragAppointment.CustomFields[nameof(TerminViewModel.ID)];
            CopyTermin(terminID, diff, removeSourceGruppentermin);
        }

        /// <summary>
        /// Creates a shifted personal copy of one appointment, depending on its type. Transfers and
        /// phases are cloned. Trainings are reassigned from the cache. Tests and planned tests are
        /// cloned only if their DatenID passes IsEmptyOrTestSuite and the new end is not in the
        /// past. Any other type, such as IS_KALENDERTERMIN, produces no copy.
        /// </summary>
        private void CopyTermin(Guid terminID, TimeSpan offset, bool removeSourceGruppentermin)
        {
            var termin = _trainingMainModel.AthletTrTermin.TerminList.FirstOrDefault(x => x.ID == terminID);
            if (termin == null)
            {
                Log.Error("Der Termin mit der GUID: {TerminID}, wurde nicht gefunden - somit kann er auch nicht kopiert werden. Bitte informieren Sie den TORDALOR e.V.", terminID);
                return;
            }

            if (termin.TerminType == TerminModel.IS_TRANSFER || termin.TerminType == TerminModel.IS_PHASE)
            {
                var te = new Termin(termin) {PersonenID = AthletID};
                te.Anfang += offset;
                te.Ende += offset;
                // Only with removeSourceGruppentermin does a copy of a group appointment point
                // back to it, which lets GruppentermineBereinigen hide the group item.
                if (removeSourceGruppentermin)
                {
                    if (termin.TerminProperty == (int)TerminModel.TerminProperty.group)
                    {
                        te.VorlageTermin = termin.ID;
                    }
                }

                _trainingMainModel.AthletTrTermin.addTermin(te, true);
                Termine.Add(new TerminViewModel(te, AspectSelectionVM, _tEMChache));
            }
            else if (termin.TerminType == TerminModel.IS_TRAINING)
            {
                // A training whose unit is not in the cache is not copied. When the source
                // appointment belongs to another person, the third argument passed to
                // addTEMToTermin is true.
                var te = _tEMChache.getTrainingEinheitModelById(termin.DatenID);
                if (te == null)
                    return;
                TrainingEinheitModel teModel;
                if (!te.Wettkampf)
                {
                    teModel = new TrainingEinheitModel(te) {Berechnet = false};
                }
                else
                {
                    teModel = te;
                }

                _trainingMainModel.addTEMToTermin(teModel, termin.Anfang + offset, termin.Ende - termin.Anfang,
                    termin.PersonenID != AthletID, false, removeSourceGruppentermin && termin.TerminProperty == (int)TerminModel.TerminProperty.group ? termin.ID : Guid.Empty);
            }
            else if (termin.TerminType == TerminModel.IS_TEST || termin.TerminType == TerminModel.IS_PLANNED_TEST)
            {
                // Tests werden nicht in die Vergangenheit kopiert
                if (CycDBConstants.IsEmptyOrTestSuite(termin.DatenID))
                {
                    var te = new Termin(termin) {PersonenID = AthletID,};
                    te.Anfang += offset;
                    te.Ende += offset;
                    // The check uses the shifted end, so a test that ends later today is still
                    // copied.
                    if (te.Ende < DateTime.Now)
                    {
                        return;
                    }

                    if (removeSourceGruppentermin)
                    {
                        if (termin.TerminProperty == (int)TerminModel.TerminProperty.group)
                        {
                            te.VorlageTermin = termin.ID;
                        }
                    }

                    _trainingMainModel.AthletTrTermin.addTermin(te, true);
                    Termine.Add(new TerminViewModel(te, AspectSelectionVM, _tEMChache));
                }
            }
        }

        /// <summary>
        /// Shifts one appointment by the drag offset and saves it. Group appointments are not
        /// moved: they are copied with a group link, so the personal copy appears at the new place
        /// and the group item is hidden. An IS_TEST whose DatenID passes IsEmptyOrTestSuite cannot
        /// land on today or earlier; its view model is set back to the stored times instead.
        /// </summary>
        private void MoveAppointment(AppointmentItem dragAppointment, AppointmentItem sourceAppointment)
        {
            var diff = dragAppointment.Start - sourceAppointment.Start;

            var terminID = (Guid) dragAppointment.CustomFields[nameof(TerminViewModel.ID)];
            var termin = _trainingMainModel.AthletTrTermin.TerminList.FirstOrDefault(x => x.ID == terminID);
            if (termin != null)
            {
                if (termin.TerminProperty == (int)TerminModel.TerminProperty.group)
                {
                    CopyAppointment(dragAppointment, sourceAppointment, true);
                    Termine.FirstOrDefault(x => x.ID == terminID)?.ResetDirtyAndNew();
                    return;
                }

                if (termin.TerminType == TerminModel.IS_TEST)
                {
                    if (CycDBConstants.IsEmptyOrTestSuite(termin.DatenID))
                    {
                        var date = termin.Anfang + diff;
                        // Example: moving such a test from next Monday to today yields a date that
                        // is not after today, so it is put back.
                        if (date.Date <= DateTime.Now.Date)
                        {
                            var terminViewModel = Termine.FirstOrDefault(x => x.ID == terminID);
                            if (terminViewModel != null)
                            {
                                terminViewModel.Anfang = termin.Anfang;
                                terminViewModel.Ende = termin.Ende;
                            }

                            return;
                        }
                    }
                }

                termin.Anfang = termin.Anfang + diff;
                termin.Ende = termin.Ende + diff;
                var saved = _trainingMainModel.MFactory.GlobalModel.TrTDataProvider.updateTermin(termin);

                var terminToUpdate = Termine.FirstOrDefault(x => x.ID == terminID);
                if (terminToUpdate != null)
                {
                    terminToUpdate.Anfang = termin.Anfang;
                    terminToUpdate.Ende = termin.Ende;
                }
            }
            else
            {
                Log.Error("Der zu verschiebende Termin mit der GUID: {TerminID}, wurde nicht gefunden. Bitte informieren Sie den TORDALOR e.V.", terminID);
            }

            // Runs on every path except the two early returns above, including the case where the
            // appointment is not found, so the scheduler's edit is not treated as dirty again.
            Termine.FirstOrDefault(x => x.ID == terminID)?.ResetDirtyAndNew();
        }

        public DelegateCommand<DropAppointmentEventArgs> DropAppointmentCommand { get; }

        /// <summary>
        /// Gives the scheduler a temporary item, titled with the unit's name, to show while
        /// dragging. The unit itself is read again from the drag data in OnDropAppointment.
        /// </summary>
        private void OnStartAppointmentDragFromOutside(StartAppointmentDragFromOutsideEventArgs args)
        {
            if (args.Data.GetDataPresent(typeof(TrainingEinheitModel)))
            {
                var te = (TrainingEinheitModel) args.Data.GetData(typeof(TrainingEinheitModel));

                var appointmentItem = new AppointmentItem {Subject = te.Name};

                args.DragAppointments.Add(appointmentItem);
            }
        }

        public DelegateCommand<StartAppointmentDragFromOutsideEventArgs> StartAppointmentDragFromOutsideCommand { get; }

        public DelegateCommand<MoreButtonClickEventArgs> TagAnzeigenCommand { get; }


        public DelegateCommand<DateTimeRange> PasteCommand { get; }

        /// <summary>
        /// Reads the clipboard text as a JSON array of appointment IDs, the format OnCopy writes. A
        /// non-text clipboard, a parse failure, an empty array or IDs that are all unknown end the
        /// paste silently. The appointments are loaded from the data provider rather than from the
        /// local list, so any IDs it knows can be pasted. Only phases, tests, trainings and
        /// transfers are inserted.
        /// </summary>
        private void OnPaste(DateTimeRange insertRange)
        {
            Guid[] testsToCopy;
            try
            {
                if (!Clipboard.ContainsData(DataFormats.Text))
                    return;

                testsToCopy = (Guid[]) JsonConvert.DeserializeObject(Clipboard.GetData(DataFormats.Text) as string,
                    typeof(Guid[]));
            }
            catch
            {
                return;
            }

            if (testsToCopy == null || !testsToCopy.Any())
                return;

            var termineToPaste = testsToCopy
                .Select(x => MFactory.GlobalModel.TrTDataProvider.getTermin(x))
                .Where(x => x != null)
                .ToArray();

            if (!termineToPaste.Any())
                return;

            // Both branches move the earliest pasted appointment to the selection start; for a
            // selection of whole days, only the date of the start is used. Example: earliest start
            // Monday 09:30, selection Thursday 14:00–15:00 gives an offset of 3 days 4:30, so an
            // appointment from Monday 11:00 lands on Thursday 15:30. A whole Thursday cell puts
            // the earliest one at Thursday 00:00.
            var offset = insertRange.Duration.TotalDays == Math.Truncate(insertRange.Duration.TotalDays)
                ? insertRange.Start.Date - termineToPaste.Min(x => x.Anfang)
                : insertRange.Start - termineToPaste.Min(x => x.Anfang);
            // Transfers keep their date and shift only within the day, by the time difference to
            // the earliest pasted start. Example: selection at 14:00, earliest start 09:30 gives
            // +4:30, so a transfer on Monday 10:00 becomes Monday 14:30.
            var offsetInTag = insertRange.Start.TimeOfDay - termineToPaste.Min(x => x.Anfang).TimeOfDay;

            foreach (var termin in termineToPaste.Where(x => x.TerminType == TerminModel.IS_PHASE))
            {
                var te = new Termin(termin) {PersonenID = AthletID};
                te.Anfang += offset;
                te.Ende += offset;
                _trainingMainModel.AthletTrTermin.addTermin(te, true);
                Termine.Add(new TerminViewModel(te, AspectSelectionVM, _tEMChache));
            }

            // Because && binds tighter than ||, every IS_TEST passes this filter, while a planned
            // test passes only if its DatenID passes IsEmptyOrTestSuite. Tests whose shifted end
            // lies in the past are skipped.
            foreach (var termin in
                termineToPaste.Where(x => x.TerminType == TerminModel.IS_TEST || x.TerminType == TerminModel.IS_PLANNED_TEST &&
                                                                                    CycDBConstants
                                                                                        .IsEmptyOrTestSuite(x
                                                                                            .DatenID)))
            {
                var te = new Termin(termin) {PersonenID = AthletID};
                te.Anfang += offset;
                te.Ende += offset;
                if (te.Ende < DateTime.Now)
                {
                    continue;
                }

                _trainingMainModel.AthletTrTermin.addTermin(te, true);
                Termine.Add(new TerminViewModel(te, AspectSelectionVM, _tEMChache));
            }

            // Trainings are reassigned from the cache without a group link. A unit that is not in
            // the cache is skipped.
            foreach (var termin in termineToPaste.Where(x => x.TerminType == TerminModel.IS_TRAINING))
            {
                var te = _tEMChache.getTrainingEinheitModelById(termin.DatenID);
                if (te == null)
                    continue;
                TrainingEinheitModel teModel;
                if (!te.Wettkampf)
                {
                    teModel = new TrainingEinheitModel(te) {Berechnet = false};
                }
                else
                {
                    teModel = te;
                }

                _trainingMainModel.addTEMToTermin(teModel, termin.Anfang + offset, termin.Ende - termin.Anfang, false, false, Guid.Empty);
            }

            foreach (var termin in termineToPaste.Where(x => x.TerminType == TerminModel.IS_TRANSFER))
            {
                var te = new Termin(termin) {PersonenID = AthletID};
                te.Anfang += offsetInTag;
                te.Ende += offsetInTag;
                _trainingMainModel.AthletTrTermin.addTermin(te, true);

                Termine.Add(new TerminViewModel(te, AspectSelectionVM, _tEMChache));
            }

            GruppentermineBereinigen();
        }

        /// <summary>
        /// Removes from the view every item whose ID appears as the VorlagenID of another item or
        /// in the placeholder set. Example: group appointment G and a personal copy C with
        /// VorlagenID G leave only C visible. Only Termine changes; no data is deleted. ToArray is
        /// needed because items are removed while the query is still being read.
        /// </summary>
        private void GruppentermineBereinigen()
        {
            void RemoveAppointment(TerminViewModel te)
            {
                var remove = Termine.Remove(te);
            }

            var vorlagenTermine = new HashSet<Guid>(Termine
                .Where(x => x.VorlagenID != Guid.Empty)
                .Select(x => x.VorlagenID)
                .Concat(_platzhalterFürGelöschteGruppentermine));

            foreach (var terminViewModel in Termine
                .Where(x => vorlagenTermine.Contains(x.ID))
                .ToArray())
            {
                RemoveAppointment(terminViewModel);
            }
        }

        public DelegateCommand<ObservableCollection<TerminViewModel>> DuplicateCommand { get; }

        /// <summary>
        /// Works only on a single non-competition training, the same condition as CanDuplicate. The
        /// unit is duplicated through AddTrainingseinheitDialogViewModel. The edit dialog then gets
        /// the template dictionary, extended with the athlete's own units that are not already
        /// templates; unknown units and units with an empty ID are skipped.
        /// </summary>
        private void OnDuplicate(ObservableCollection<TerminViewModel> termine)
        {
            if (termine.Count != 1 || !termine[0].IsTrainingseinheit || termine[0].IsWettkampf)
                return;

            var temModel = _trainingMainModel.TEMCache.getTrainingEinheitModelById(termine[0].DatenID);

            if (temModel?.TrainingsEinheit == null)
                return;
            var duplicate =
                AddTrainingseinheitDialogViewModel.DuplicateTrainingseinheit(temModel.TrainingsEinheit, MFactory, _trtCommonModel, _tEMChache);
            if (duplicate == null)
                return;
            var trainingseinheiten = _trainingMainModel.CommonDataModel.getTrainingseinheitVorlagenDict();

            var userTrainingseinheiten = _trainingMainModel.AthletTrTermin.getAllTrainingsEinheitenIDs();

            if (userTrainingseinheiten is {Count: > 0})
            {
                foreach (var teid in userTrainingseinheiten)
                {
                    if (!trainingseinheiten.ContainsKey(teid))
                    {
                        var te = _trainingMainModel.CommonDataModel.getTrainingsEinheit(teid, false);
                        if (te is null)
                            continue;
                        if (te.ID != Guid.Empty)
                        {
                            trainingseinheiten.Add(te.ID, te);
                        }
                    }
                }
            }

            var editDialog = new EditTrainingseinheitenvorlageDialog
            {
                DataContext = new EditTrainingseinheitenvorlageDialogViewModel(duplicate, _trtCommonModel,
                    MFactory.GlobalModel.TrTDataProvider, TEMChache, trainingseinheiten)
            };

            var result = editDialog.ShowDialog();
        }

        private bool CanDuplicate(ObservableCollection<TerminViewModel> termine)
        {
            return termine is {Count: 1} && termine[0] is {IsTrainingseinheit: true, IsWettkampf: false};
        }

        public DelegateCommand<ObservableCollection<TerminViewModel>> CopyCommand { get; }

        /// <summary>
        /// Writes only the IDs of the selected items to the clipboard, as indented JSON text;
        /// OnPaste reloads the data from them. Items with none of the listed flags are left out,
        /// and a selection with no such item leaves the clipboard unchanged. Clipboard errors are
        /// logged and not rethrown.
        /// </summary>
        private void OnCopy(ObservableCollection<TerminViewModel> termine)
        {
            var testsToCopy = termine
                .Where(x => x.IsTest || x.IsTrainingseinheit || x.IsWettkampf || x.IsGeplanterTest ||
                            x.IsAllgemeinerTermin || x.IsPhase)
                .ToArray();

            if (!testsToCopy.Any())
                return;


            try
            {
                Clipboard.SetData(DataFormats.Text,
                    JsonConvert.SerializeObject(testsToCopy.Select(x => x.ID).ToArray(), Formatting.Indented));
            }
            catch (Exception e)
            {
                Log.Error(e, "Error when trying to copy.");
            }
        }

        /// <summary>
        /// True when the selection is not null and holds at least one training, general
        /// appointment, planned test or phase. A selection made only of tests cannot be deleted
        /// through this command.
        /// </summary>
        private bool CanTermineLöschen(ObservableCollection<TerminViewModel> selectedTermine)
        {
            return selectedTermine != null && selectedTermine.Any(x =>
                           x?.IsTrainingseinheit == true || (x?.IsAllgemeinerTermin ?? false) ||
                           (x?.IsGeplanterTest ?? false) || (x?.IsPhase ?? false));
        }

        /// <summary>
        /// Removes only the items whose deletion TerminLöschen accepted, then clears the selection
        /// of the current mode.
        /// </summary>
        private void OnTermineLöschen(ObservableCollection<TerminViewModel> selectedTermine)
        {
            var termineToRemove = new List<TerminViewModel>();
            foreach (var terminViewModel in selectedTermine)
            {
                var accepted = TerminLöschen(terminViewModel.ID);
                if (accepted)
                {
                    termineToRemove.Add(terminViewModel);
                }
            }

            foreach (var terminViewModel in termineToRemove)
            {
                Termine.Remove(terminViewModel);
            }

            (_kalenderModus as IHasSelectedTermin)?.SelectTermin(null);
        }

        /// <summary>
        /// Returns true when the item should disappear from the view. A group appointment is kept
        /// and hidden by a placeholder. A training is deleted outright if it is a competition,
        /// otherwise its unit is removed from the appointment. Tests, qualifying planned tests and
        /// calendar appointments are deleted. Deleted personal copies of a group appointment get a
        /// placeholder. A training that is not in the cache, and every other type, return false.
        /// </summary>
        private bool TerminLöschen(Guid terminID)
        {
            var termin = _trainingMainModel.AthletTrTermin.findTerminInList(terminID);

            if (termin == null)
                return false;

            if (termin.TerminProperty == (int)TerminModel.TerminProperty.group)
            {
                PlatzhalterEintragen(null, termin);
                return true;
            }

            // die Trainingseinheit wird gelöscht
            if (termin.TerminType == TerminModel.IS_TRAINING)
            {
                var te = _trainingMainModel.TEMCache.getTrainingEinheitModelById(termin.DatenID);
                if (te != null)
                {
                    if (te.Wettkampf)
                    {
                        _trainingMainModel.DeleteTermin(terminID);
                    }
                    else
                    {
                        _trainingMainModel.removeTEMFromTermin(te);
                    }

                    PlatzhalterEintragen(termin);
                    return true;
                }
            }
            // der Test wird nur aus dem Calendar/Termin entfernt!
            else if (termin.TerminType == TerminModel.IS_TEST ||
                     termin.TerminType == TerminModel.IS_PLANNED_TEST && CycDBConstants.IsEmptyOrTestSuite(termin.DatenID) ||
                     termin.TerminType == TerminModel.IS_KALENDERTERMIN)
            {
                _trainingMainModel.AthletTrTermin.deleteTermin(termin, true);
                PlatzhalterEintragen(termin);
                if (termin.TerminType == TerminModel.IS_PLANNED_TEST)
                {
                    // The recalculation starts at the test start and covers floor(days / 7) + 2
                    // weeks. Example: a 16-hour test lasts 0.67 days, which gives 0 + 2 = 2 weeks.
                    var soll = _trainingMainModel.recalcFutureSollVorgaben(termin.Anfang,
                        (int) ((termin.Ende - termin.Anfang).TotalDays / 7) + 2, false);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Does something only for personal copies of a group appointment, that is, when
        /// VorlageTermin is set. If the group appointment is not in the list, the overload below
        /// falls back to the copy's own times and link.
        /// </summary>
        private void PlatzhalterEintragen(Termin termin)
        {
            if (termin.VorlageTermin != Guid.Empty)
            {
                var gruppentermin = _trainingMainModel.AthletTrTermin.findTerminInList(termin.VorlageTermin);
                PlatzhalterEintragen(termin, gruppentermin);
            }
        }

        /// <summary>
        /// Adds an IS_PLATZHALTER entry for this athlete that covers the group appointment's time
        /// span, or the deleted copy's span when the group appointment was not found, and records
        /// the group ID so GruppentermineBereinigen hides the group item. At least one of the two
        /// arguments must be non-null.
        /// </summary>
        private void PlatzhalterEintragen(Termin termin, Termin gruppentermin)
        {
            var guid = gruppentermin?.ID ?? termin.VorlageTermin;
            _trainingMainModel.AthletTrTermin.addTermin(new Termin
            {
                ID = Guid.NewGuid(),
                PersonenID = AthletID,
                Anfang = gruppentermin?.Anfang ?? termin.Anfang,
                Ende = gruppentermin?.Ende ?? termin.Ende,
                TerminType = TerminModel.IS_PLATZHALTER,
                VorlageTermin = guid
            });
            _platzhalterFürGelöschteGruppentermine.Add(guid);
        }

        public DelegateCommand<DateTimeRange> MonatsansichtCommand { get; }

        public DelegateCommand<DateTimeRange> WochenansichtCommand { get; }
        public DelegateCommand<DateTimeRange> NeuerAllgemeinerTerminCommand { get; }

        public DelegateCommand<DateTimeRange> NeuerGeplanterTestCommand { get; }

        public DelegateCommand<ObservableCollection<TerminViewModel>> TermineLöschenCommand { get; }

        /// <summary>
        /// The old mode is unhooked from StatusTextChanged before the replacement and the new one
        /// hooked afterwards. Assigning the same mode again therefore still ends with exactly one
        /// subscription. The new mode's Start becomes _startOfCalendar, so a null mode would throw
        /// here.
        /// </summary>
        public ISelectDetailViewModel KalenderModus
        {
            get => _kalenderModus;
            set
            {
                if (_kalenderModus is IDialogWithStatusText existing)
                {
                    existing.StatusTextChanged -= StatusTextChanged;
                }


                if (_kalenderModus is Monatsansicht ms)
                {
                    _weekCount = ms.WeekCount;
                }

                if (SetValue(ref _kalenderModus, value))
                    RaisePropertyChanged(nameof(StatusText));
                _startOfCalendar = _kalenderModus.Start;
                if (_kalenderModus is IDialogWithStatusText dlg)
                {
                    dlg.StatusTextChanged += StatusTextChanged;
                }
            }
        }

        private void StatusTextChanged()
        {
            RaisePropertyChanged(nameof(StatusText));
        }

        /// <summary>
        /// Returns without doing anything when MFactory is null. After createModels and the first
        /// refresh of buttons and chart, it downloads the server's messages and reloads the week
        /// only when that download succeeds. Being async void, it returns to its caller at the
        /// first await.
        /// </summary>
        public override async void initViewModel()
        {
            if (MFactory == null)
            {
                return;
            }

            createModels();

            UpdateButtonVisibilityAndSollIst();
            using (var httpClient = new HttpClient {BaseAddress = new Uri(TrainingMainModel.ServerUrl)})
            {
                var result = await TrainingMainModel.DownloadMessages(httpClient, null);
                if (result)
                {
                    ReloadCurrentWeek();
                }
            }

        }

        /// <summary>
        /// Methode instanziert alle notwendigen Modelle für AthletTraining,
        /// Modelle, die im Konstruktor schon existieren aber umerstellt werden
        /// müssen zum Beispiel weil sie einen Bezug auf Orignalmodelle haben
        /// und bei einen Profiluserswitch rekonstruiert werden müssen.
        /// </summary>
        public override void createModels()
        {
            if (MFactory == null)
            {
                return;
            }

            _trtCommonModel = MFactory.TrTCommonData;

            if (_trtCommonModel == null)
            {
                return;
            }

            _trtCommonModel.Factory = MFactory;
            _tEMChache = MFactory.TrTEMCache;
            workLog = MFactory.WorkLog;
            // The timer runs only while the models are being built here; the early returns above
            // happen before it starts.
            SelectionTableViewModel.TermineTimer.Start();
            _trainingMainModel = MFactory.GetAthletTrainingMainModel(AthletID, AthletDataM.AthletPerson.SubGroupId);
            // The weak registration keeps the model's event from holding this view model alive.
            WeakEventManager<AthletTrainingMainModel, TrainingUpdateEventArgs>.AddHandler(_trainingMainModel, nameof(AthletTrainingMainModel.TrainingDataChangedEvent), _trainingMainModel_TrainingDataChangedEvent);
            Termine = new ObservableCollection<TerminViewModel>(_trainingMainModel.AthletTrTermin.TerminList
                .Where(x => x.TerminType == TerminModel.IS_TEST ||
                            x.TerminType == TerminModel.IS_PLANNED_TEST &&
                            CycDBConstants.IsEmptyOrTestSuite(x.DatenID) ||
                            x.TerminType == TerminModel.IS_KALENDERTERMIN ||
                            x.TerminType == TerminModel.IS_SONSTIGEPHASE ||
                            x.TerminType == TerminModel.IS_PHASE ||
                            x.TerminType == TerminModel.IS_TRAINING ||
                            x.TerminType == TerminModel.IS_PLATZHALTER)
                .Select(x => new TerminViewModel(x, AspectSelectionVM, _tEMChache)));
            if (Termine.Any(x => x.IsTest))
            {
                HeutigeGeplanteTestsEntfernen();
            }

            foreach (var guid in _trainingMainModel.AthletTrTermin.TerminList
                .Where(x => x.TerminType == TerminModel.IS_PLATZHALTER)
                .Select(x => x.VorlageTermin)
                .Where(x => x != Guid.Empty))
            {
                _platzhalterFürGelöschteGruppentermine.Add(guid);
            }

            GruppentermineBereinigen();

            // Starts in the week view for today; the setter also sets _startOfCalendar from it.
            KalenderModus = new Wochenansicht(DateTimeRange.Today, _trainingMainModel,
                MFactory.GlobalModel.TrTDataProvider, _tEMChache, MFactory, this, AspectSelectionVM);
            Labels.AddRange(InitLabels(_trtCommonModel));
            _subgruppeTrainingMainModel = MFactory.GetAthletTrainingMainModel(AthletDataM.AthletPerson.SubGroupId, Guid.Empty);
            WeakEventManager<AthletTrainingMainModel, TrainingUpdateEventArgs>.AddHandler(_subgruppeTrainingMainModel, nameof(AthletTrainingMainModel.TrainingDataChangedEvent), (s,e) => ReloadCurrentWeek());

            // Subgroup changes reload the whole week, so group appointments and their placeholders
            // are recomputed.
            _subgruppeTrainingMainModel.AthletTrTermin.TerminChanged += x => ReloadCurrentWeek();

            SelectionTableViewModel.TermineTimer.Stop();
        }

        /// <summary>
        /// Removes from Termine every item with IsTest whose start date is today. The data itself
        /// is not touched.
        /// </summary>
        private void HeutigeGeplanteTestsEntfernen()
        {
            foreach (var terminViewModel in Termine
                .Where(x => x.IsTest && x.Anfang.Date == DateTime.Now.Date).ToArray())
            {
                Termine.Remove(terminViewModel);
            }
        }

        public ObservableCollection<TerminViewModel> Termine { get; private set; }
        public List<LabelViewModel> Labels { get; }

        public DelegateCommand<VisibleIntervalsChangedEventArgs> VisibleIntervalsChangedCommand { get; }

        /// <summary>
        /// A first visible date in year 1 means the scheduler has no real dates yet, so nothing is
        /// loaded. Otherwise the loaded range is widened and Termine is brought in line with the
        /// list in place, without a full reload.
        /// </summary>
        private void OnVisibleIntervalsChanged(VisibleIntervalsChangedEventArgs e)
        {
            if (e.VisibleDates.Min().Year == 1)
            {
                return;
            }

            _startOfCalendar = _kalenderModus.Start;
            _endOfCalendar = _kalenderModus.End;
            // The margin is the visible span plus one week, rounded up. Example: a week view from
            // Monday 00:00 to the next Monday 00:00 gives 7 + 7 = 14 days.
            var anzahlTage = (int) Math.Ceiling((_endOfCalendar.Date - _startOfCalendar.Date).TotalDays + 7);
            // The widening is measured from the list's current first and last appointment, not
            // from the calendar edges. Example: a calendar start 3 days before FirstTermin, with a
            // margin of 14 days, loads from FirstTermin minus 14 days.
            var from = _startOfCalendar < _trainingMainModel.AthletTrTermin.FirstTermin
                ? _trainingMainModel.AthletTrTermin.FirstTermin - TimeSpan.FromDays(anzahlTage * 1)
                : _trainingMainModel.AthletTrTermin.FirstTermin;
            var to = e.VisibleDates.Max() > _trainingMainModel.AthletTrTermin.LastTermin
                ? _trainingMainModel.AthletTrTermin.LastTermin + TimeSpan.FromDays(anzahlTage * 1)
                : _trainingMainModel.AthletTrTermin.LastTermin;

            Trace.WriteLine($"from = {@from}, to = {to} ,{string.Join(",", e.VisibleDates)}");
            _trainingMainModel.AthletTrTermin.extendDateRangeFromTo(from, to);
            // ToDictionary throws on a duplicate key, so IDs must be unique both in Termine and in
            // the appointment list.
            var existingTermine = Termine.ToDictionary(x => x.ID, x => x);
            var existingTermineInTerminList =
                _trainingMainModel.AthletTrTermin.TerminList.ToDictionary(x => x.ID, x => x);

            // Tests and planned tests (with an empty or test-suite DatenID) are added only from
            // today on; phases, calendar appointments, transfers and trainings are added
            // regardless of date.
            var missing = _trainingMainModel.AthletTrTermin.TerminList.Where(x =>
                !existingTermine.ContainsKey(x.ID) && (x.TerminType == TerminModel.IS_PHASE ||
                                                       x.TerminType == TerminModel.IS_TEST &&
                                                       CycDBConstants.IsEmptyOrTestSuite(x.DatenID) &&
                                                       x.Anfang.Date >= DateTime.Now.Date ||
                                                       x.TerminType == TerminModel.IS_PLANNED_TEST &&
                                                       CycDBConstants.IsEmptyOrTestSuite(x.DatenID) &&
                                                       x.Anfang.Date >= DateTime.Now.Date ||
                                                       x.TerminType == TerminModel.IS_KALENDERTERMIN ||
                                                       x.TerminType == TerminModel.IS_TRANSFER ||
                                                       x.TerminType == TerminModel.IS_TRAINING)).ToArray();
            // This set is taken before the new view models are added. It holds every view model,
            // phases aside, whose appointment is no longer in the loaded list; shown phases stay,
            // since missing does not add them again.
            var terminsOutOfDate = Termine
                .Where(x => !x.IsPhase && existingTermineInTerminList.ContainsKey(x.ID) == false).ToArray();
            foreach (var termin in missing)
            {
                Termine.Add(new TerminViewModel(termin, AspectSelectionVM, _tEMChache));
            }

            foreach (var terminViewModel in terminsOutOfDate)
            {
                Termine.Remove(terminViewModel);
            }

            if (Termine.Any(x => x.IsTest && x.Anfang.Date == DateTime.Now.Date))
            {
                HeutigeGeplanteTestsEntfernen();
            }

            // Every group appointment that itself carries a VorlageTermin adds that ID to the
            // placeholder set before the cleanup runs.
            foreach (var guid in _trainingMainModel.AthletTrTermin.TerminList
                .Where(x => x.TerminProperty == (int)TerminModel.TerminProperty.group)
                .Select(x => x.VorlageTermin)
                .Where(x => x != Guid.Empty))
            {
                _platzhalterFürGelöschteGruppentermine.Add(guid);
            }

            GruppentermineBereinigen();
            updateButtonVisbility();
        }

        /// <summary>
        /// The model is cleared before it is taken out of the factory. Without MFactory the factory
        /// step is skipped; clearModel still runs when a model exists.
        /// </summary>
        public override void removeModels()
        {
            if (_trainingMainModel != null)
            {
                var r = _trainingMainModel.clearModel();
            }

            if (MFactory == null)
            {
                return;
            }

            MFactory.removeAthletTrainingMainModel(_trainingMainModel);
        }

        public override void setCurrentTest(Guid TestId)
        {
        }

        public string TestSuite
        {
            get => _testSuite;
            set => SetValue(ref _testSuite, value);
        }

        /// <summary>
        /// Resolution order: the temporary message, then the mode's own status text, then the
        /// model's text for the week at _startOfCalendar. The internal setter only stores the
        /// value; callers must raise the change notification themselves.
        /// </summary>
        public object StatusText
        {
            get
            {
                if (_tempStatusText is not null)
                    return _tempStatusText;
                if (_kalenderModus is IDialogWithStatusText dlg)
                {
                    return dlg.StatusText;
                }

                return _trainingMainModel.getSprechblasenText(_startOfCalendar, 0, false, null, null, true);
            }
            internal set => _tempStatusText = value;
        }

        /// <summary>
        /// A one-day selection starting at midnight, such as a day cell, becomes a default slot
        /// from 12:00 to 16:00. Any other selection, including several whole days, is used as it
        /// is. The new appointment is added and then selected in the current mode.
        /// </summary>
        private void OnAddAllgemeinerTermin(DateTimeRange zeit)
        {
            var start = zeit.Start;
            var end = zeit.End;
            if (start.Hour == 0)
            {
                if (zeit.Duration.TotalDays == 1)
                {
                    start = start + TimeSpan.FromHours(12);
                    end = start + TimeSpan.FromHours(4);
                }
            }

            var termin = new Termin
            {
                ID = Guid.NewGuid(),
                PersonenID = AthletID,
                Anfang = start,
                Ende = end,
                Name = Strings.TrainingViewModel_TerminName_Default,
                Beschreibung = string.Empty,
                TerminType = TerminModel.IS_KALENDERTERMIN
            };
            _trainingMainModel.AthletTrTermin.addTermin(termin, true);
            var terminViewModel = new TerminViewModel(termin, AspectSelectionVM, _tEMChache);
            Termine.Add(terminViewModel);

            (_kalenderModus as IHasSelectedTermin)?.SelectTermin(terminViewModel);
        }

        /// <summary>
        /// New phases start out as transfer phases. After adding and selecting the phase, the
        /// future targets are recalculated from its start for floor(days / 7) + 2 weeks. Example: a
        /// 21-day phase gives 3 + 2 = 5 weeks.
        /// </summary>
        public void AddPhase(DateTimeRange interval)
        {
            var termin = new Termin
            {
                ID = Guid.NewGuid(),
                PersonenID = AthletID,
                Anfang = interval.Start,
                Ende = interval.End,
                Name = Strings.TrainingViewModel_PhaseName_Default,
                TerminType = TerminModel.IS_PHASE,
                DatenID = CycDBConstants.TransferphaseKategorie
            };
            _trainingMainModel.AthletTrTermin.addTermin(termin, true);
            var terminViewModel = new TerminViewModel(termin, AspectSelectionVM, _tEMChache);
            Termine.Add(terminViewModel);

            (_kalenderModus as IHasSelectedTermin)?.SelectTermin(terminViewModel);
            var soll =
                _trainingMainModel.recalcFutureSollVorgaben(termin.Anfang,
                    (int) ((termin.Ende - termin.Anfang).TotalDays / 7) + 2, false);
        }

        public DelegateCommand ExportCommand { get; }

        /// <summary>
        /// The list of selectable athletes depends on the login state. Without login, every athlete
        /// is listed. With login enabled but no current user, none are listed. Administrators see
        /// all athletes, trainers see their linked athletes, a customer sees only the own person if
        /// its PersonID is set, and any other role sees none. The dialog gets new AthletPersonData
        /// objects, and the current athlete is preselected if present.
        /// </summary>
        private void OnExport()
        {
            var availablePersons = MFactory.GlobalModel.UserManagement.IsLoginEnabled
                ? MFactory.GlobalModel.UserManagement.CurrentUser is not null
                    ? MFactory.GlobalModel.UserManagement.CurrentUser.Role == UserRole.Administrator
                        ? MFactory.AthCommonDataModel.AthletList
                        : MFactory.GlobalModel.UserManagement.CurrentUser.Role switch
                        {
                            UserRole.Trainer =>
                                SpecializeForTrainingPlusProfile(),
                            UserRole.Kunde =>
                                MFactory.GlobalModel.UserManagement.CurrentUser.PersonID != Guid.Empty
                                    ? MFactory.AthCommonDataModel.AthletList.Where(x =>
                                        x.AthleId == MFactory.GlobalModel.UserManagement.CurrentUser.PersonID).ToArray()
                                    : new AthletPersonDataModel[0],
                            _ => new AthletPersonDataModel[0]
                        }
                    : new AthletPersonDataModel[0]
                : MFactory.AthCommonDataModel.AthletList;
            var availablePersonsCopy = new List<AthletPersonData>();
            foreach (var athlete in availablePersons)
            {
                var copy = new AthletPersonData
                {
                    AthleId = athlete.AthleId,
                    FirstName = athlete.FirstName,
                    GenderID = athlete.GenderID,
                    GenderText = athlete.GenderText,
                    Group = athlete.Group,
                    Image = athlete.Image,
                    LastDate = athlete.LastDate,
                    LastName = athlete.LastName,
                    LastTestDate = athlete.LastTestDate,
                    NrTests = athlete.NrTests,
                    NrTestsText = athlete.NrTestsText,
                    SubGroup = athlete.SubGroup
                };
                availablePersonsCopy.Add(copy);
            }

            var v = new ExportToCycView
            {
                DataContext = new ExportToCycViewModel(MFactory, availablePersonsCopy, availablePersonsCopy.Where(x => x.AthleId == AthletID).Take(1).ToArray(), false, true, null, null)
            };
            

            var r = v.ShowDialog();

            // Am Profiltrainer wählen wir nun so aus:
            // * alle Athleten, die der Profiltrainergruppe zugeordnet sind
            // * alle Athleten, die der Profiltrainersubgruppe zugeordnet sind
            // * alle Athleten, die der Profiltrainerpersonal zugeordnet ist.
            IReadOnlyCollection<AthletPersonDataModel> SpecializeForTrainingPlusProfile()
            {
                var allLinkedGroups =
                    MFactory.GlobalModel.MATDataProvider.GetAllLinkedGroups(MFactory.GlobalModel.UserManagement.CurrentUser.ID);

                var allLinkedSubGroups =
                    MFactory.GlobalModel.MATDataProvider.GetAllLinkedSubGroups(MFactory.GlobalModel.UserManagement.CurrentUser.ID);
                var allLinkedPersons =
                    MFactory.GlobalModel.MATDataProvider.GetAllLinkedPersons(MFactory.GlobalModel.UserManagement.CurrentUser.ID);

                return MFactory.AthCommonDataModel.AthletList.Where(x => allLinkedPersons.Contains(x.AthleId))
                    .Concat(MFactory.AthCommonDataModel.AthletList.Where(x => allLinkedGroups.Contains(x.GroupId)))
                    .Concat(MFactory.AthCommonDataModel.AthletList.Where(x => allLinkedSubGroups.Contains(x.SubGroupId)))
                    .Distinct()
                    .ToArray();
            }
        }

        public DelegateCommand<string> PrintReportCommand { get; }

        /// <summary>
        /// The report covers the visible calendar range and this athlete's model only. The license
        /// status and the two file-dialog services are passed as delegates, so they are read or
        /// created when the dialog calls them; vorauswahl is passed on unchanged.
        /// </summary>
        private void OnPrintReport(string vorauswahl)
        {
            var dialog = new TrainingReportDialog
            {
                DataContext = new TrainingReportDialogViewModel(
                    _startOfCalendar,
                    _endOfCalendar,
                    new[] {_trainingMainModel},
                    MFactory.TrTCommonData,
                    MFactory.TrTEMCache,
                    () => MFactory.GlobalModel.LicenseInfo.Status,
                    MFactory.GlobalModel.MainWindow,
                    () => new OpenFileDialogService(),
                    () => new SaveFileDialogService(),
                    MFactory.GlobalModel.SettingsProvider,
                    vorauswahl)
            };
            var result = dialog.ShowDialog();
        }

        public DelegateCommand TransferCommand { get; }

        /// <summary>
        /// The transfer dialog works on the visible calendar range of this athlete's model.
        /// </summary>
        private void OnTransfer()
        {
            var dataTransferDialog = new DataTransferDialog
            {
                DataContext = new DataTransferDialogViewModel(_trainingMainModel, _startOfCalendar, _endOfCalendar,
                    MFactory.GlobalModel.MATDataProvider,
                    MFactory.GlobalModel.TrTDataProvider,
                    MFactory)
            };
            var result = dataTransferDialog.ShowDialog();
        }

        public TEMCacheModel TEMChache
        {
            get => _tEMChache;
            set => _tEMChache = value;
        }

        public TrainingCommonDataModel TrtCommonModel
        {
            get => _trtCommonModel;
            set => _trtCommonModel = value;
        }

        public AthletTrainingMainModel TrainingMainModel
        {
            get => _trainingMainModel;
            set => _trainingMainModel = value;
        }

        /// <summary>
        /// The setter only stores the flag and notifies PasteCommand. Showing the indicator and
        /// locking the buttons still needs a call to updateWaitIndicator.
        /// </summary>
        public bool WaitIndicatorEnabled
        {
            get => _waitIndicatorEnabled;
            set
            {
                if (SetValue(ref _waitIndicatorEnabled, value))
                {
                    PasteCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public Visibility ShowWaitIndicator
        {
            get => _showWaitIndicator;
            set => SetValue(ref _showWaitIndicator, value);
        }

        public object WaitIndicatorContent
        {
            get => _waitIndicatorContent;
            set => SetValue(ref _waitIndicatorContent, value);
        }

        public Guid DefaultSelectedKategorie
        {
            get => _defaultSelectedKategorie;
            set => SetValue(ref _defaultSelectedKategorie, value);
        }

        public bool ProfButtonEnable
        {
            get => _profButtonEnable;
            set => SetValue(ref _profButtonEnable, value);
        }

        public string ProfButtonText
        {
            get => _profButtonText;
            set => SetValue(ref _profButtonText, value);
        }

        public string ProfButtonExtraText
        {
            get => _profButtonExtraText;
            set => SetValue(ref _profButtonExtraText, value);
        }

        public string LastTestDate
        {
            get => _lastTestDate;
            set => SetValue(ref _lastTestDate, value);
        }

        public string InfoFooter
        {
            get => _infoFooter;
            set => SetValue(ref _infoFooter, value);
        }

        public bool EinstellButtonEnable
        {
            get => _einstellButtonEnable;
            set => SetValue(ref _einstellButtonEnable, value);
        }

        public bool WeekScrollButtonEnable
        {
            get => _weekScrollButtonEnable;
            set => SetValue(ref _weekScrollButtonEnable, value);
        }

        public int TrustLevel
        {
            get => _trustLevel;
            set => SetValue(ref _trustLevel, value);
        }

        public string TrustLevelText
        {
            get => _trustLevelText;
            set => SetValue(ref _trustLevelText, value);
        }

        public ObservableCollection<WeekCompareDataContainer> SollIstList => _sollIstList;

        public double MaxWE
        {
            get => _maxWE;
            set => SetValue(ref _maxWE, value);
        }

        /// <summary>
        /// Routes the main model's messages by source. Added appointments get a view model; other
        /// appointment messages only refresh buttons and chart. Unit messages update the matching
        /// item. Planner messages switch the wait indicator and report the work log. Every other
        /// source runs Update. The button state is refreshed after every message.
        /// </summary>
        private void _trainingMainModel_TrainingDataChangedEvent(object sender, TrainingUpdateEventArgs e)
        {
            if (e == null || e.Message == null || _trainingMainModel == null)
            {
                return;
            }

            eventcounter++;
            switch (e.Message.Source)
            {
                case TrainingUpdateMessage.MessageSource.Termine:
                    if (e.Message.Content == MessageContent.Add)
                    {
                        // For an Add message, Data must be a Termin, or the cast throws.
                        Termine.Add(new TerminViewModel((Termin) e.Message.Data, AspectSelectionVM, _tEMChache));
                    }

                    UpdateButtonVisibilityAndSollIst();
                    break;
                case TrainingUpdateMessage.MessageSource.Soll:
                    updateSollIst();
                    break;
                case TrainingUpdateMessage.MessageSource.TrainingsEinheit:
                    if (e.Message.Data is TrainingEinheitModel temodel)
                    {
                        updateSollIst();
                        OnUebungChangedCommand(temodel);
                    }
                    else if (e.Message.Data is ValueTuple<TrainingEinheitModel, UEbungModel> tuple)
                    {
                        updateSollIst();
                        Termine.FirstOrDefault(x => x.DatenID == tuple.Item1.TEID)?.Update(tuple.Item1);
                        // The text is returned only while it is set. It is cleared right after the
                        // notification, so later reads of StatusText fall back to the mode's or
                        // the model's text.
                        _tempStatusText = $"{Strings.TrainingViewModel_StatusText_UebungChanged_Msg1}{tuple.Item2.Name}" +
                                          $"{Strings.TrainingViewModel_StatusText_UebungChanged_Msg2}{tuple.Item1.Name}" +
                                          $"{Strings.TrainingViewModel_StatusText_UebungChanged_Msg3}";
                        RaisePropertyChanged(nameof(StatusText));
                        (_kalenderModus as IHasSollIst)?.UpdateSollIst();
                        _tempStatusText = null;
                    }

                    break;
                case TrainingUpdateMessage.MessageSource.PlanWeekCalculator:
                case TrainingUpdateMessage.MessageSource.PlanAutoCalculator:
                case TrainingUpdateMessage.MessageSource.ProgressTracker:
                    if (e.Message.Content == MessageContent.Start)
                    {
                        WaitIndicatorEnabled = true;
                    }

                    // The planners end with EndCalculation, also after CalculationAborted.
                    if (e.Message.Content == MessageContent.Stop || e.Message.Content == MessageContent.EndCalculation)
                    {
                        WaitIndicatorEnabled = false;
                        // When a calculation stops, entries of priority mittel and above are shown,
                        // and only if there are any. On Close, entries of priority hoch and above are always
                        // shown, even when empty.
                        var text = workLog.getLinesWithPriorityHigher(ConsoleReport.LinePriority.mittel, false);
                        if (text.Length > 0)
                        {
                            var result = MessageBox.Show(text,
                                Strings.TrainingViewModel_StopDialog_Text,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                        }

                        // The reload shows the appointments the planner wrote.
                        ReloadCurrentWeek();
                    }

                    if (e.Message.Content == MessageContent.Close)
                    {
                        WaitIndicatorEnabled = false;
                        var result = MessageBox.Show(
                            workLog.getLinesWithPriorityHigher(ConsoleReport.LinePriority.hoch, false),
                            Strings.TrainingViewModel_KonsoleCloseDialog_Text,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        ReloadCurrentWeek();
                    }

                    // This refresh runs for every planner message, including messages other than
                    // Start, Stop, EndCalculation and Close.
                    UpdateButtonVisibilityAndSollIst();
                    updateWaitIndicator();
                    updateButtonVisbility();
                    RaisePropertyChanged(nameof(StatusText));
                    break;
                case TrainingUpdateMessage.MessageSource.SollNodeRetraining:
                    Update();
                    break;
                case TrainingUpdateMessage.MessageSource.SollMapping:
                    Update();
                    break;
                case TrainingUpdateMessage.MessageSource.SollChangeDialog:
                    Update();
                    break;
                case TrainingUpdateMessage.MessageSource.AutoCommit:
                    Update();
                    break;
                case TrainingUpdateMessage.MessageSource.Professor:
                    Update();
                    break;
                default:
                    Update();
                    break;
            }

            updateButtonVisbility();
        }

        /// <summary>
        /// Rebuilds Termine completely from a freshly updated list; unlike createModels, transfers
        /// are included. The steps that follow use the new items: today's tests are removed, the
        /// placeholder set is extended, group items are hidden, then the chart and the status text
        /// are refreshed.
        /// </summary>
        public void ReloadCurrentWeek()
        {
            var r = _trainingMainModel.AthletTrTermin.updateTerminList(true);
            Termine.Clear();
            foreach (var terminViewModel in _trainingMainModel.AthletTrTermin.TerminList
                .Where(x => x.TerminType == TerminModel.IS_TEST ||
                            x.TerminType == TerminModel.IS_PLANNED_TEST &&
                            CycDBConstants.IsEmptyOrTestSuite(x.DatenID) ||
                            x.TerminType == TerminModel.IS_KALENDERTERMIN ||
                            x.TerminType == TerminModel.IS_SONSTIGEPHASE ||
                            x.TerminType == TerminModel.IS_TRANSFER ||
                            x.TerminType == TerminModel.IS_PHASE ||
                            x.TerminType == TerminModel.IS_TRAINING ||
                            x.TerminType == TerminModel.IS_PLATZHALTER)
                .Select(x => new TerminViewModel(x, AspectSelectionVM, _tEMChache)))
            {
                Termine.Add(terminViewModel);
            }

            if (Termine.Any(x => x.IsTest && x.Anfang.Date == DateTime.Now.Date))
            {
                HeutigeGeplanteTestsEntfernen();
            }

            foreach (var guid in _trainingMainModel.AthletTrTermin.TerminList
                .Where(x => x.TerminType == TerminModel.IS_PLATZHALTER)
                .Select(x => x.VorlageTermin)
                .Where(x => x != Guid.Empty))
            {
                _platzhalterFürGelöschteGruppentermine.Add(guid);
            }

            GruppentermineBereinigen();

            updateSollIst();
            RaisePropertyChanged(nameof(StatusText));
        }

        /// <summary>
        /// The order matters for ProfButtonEnable: updateWaitIndicator sets it from the flag, and
        /// updateButtonVisbility may then change it according to the mode.
        /// </summary>
        public override void Update()
        {
            UpdateButtonVisibilityAndSollIst();
            updateWaitIndicator();
            updateButtonVisbility();
        }

        //setzt den wartebildschirm um
        public void updateWaitIndicator()
        {
            if (_waitIndicatorEnabled)
            {
                //wenn wartebildschirm aktiv werden die buttons zum speichern und aufrufen der einstellungen und der professor aktivieren-button disabled
                ShowWaitIndicator = Visibility.Visible;
                EinstellButtonEnable = false;
                ProfButtonEnable = false;
                WeekScrollButtonEnable = false;
            }
            else
            {
                //im ansonsten normalen Zustand kann der user alle button drücken
                ShowWaitIndicator = Visibility.Collapsed;
                EinstellButtonEnable = true;
                ProfButtonEnable = true;
                WeekScrollButtonEnable = true;
            }
        }

        //updated die buttonanzeige und die ist-soll-anzeige
        public void UpdateButtonVisibilityAndSollIst()
        {
            if (_trainingMainModel == null || _trainingMainModel.AthletTrTermin == null)
            {
                return;
            }

            updateButtonVisbility();
            updateSollIst();
        }

        //updated den Professor-Button
        private void updateButtonVisbility()
        {
            if (_trainingMainModel == null || _trainingMainModel.AthletTrainingData == null)
            {
                ProfButtonEnable = false; //wenn die Athletentrainingsdata null ist, ist auch der profbutton disabled
                return;
            }

            // Only the date part of the visible end is passed to the mode as the week for the
            // button.
            var currentWeekInCalender = new DateTime(_endOfCalendar.Year, _endOfCalendar.Month, _endOfCalendar.Day);

            ICanAutoplan canAutoplan;
            if (_trainingMainModel.AthletData is not null)
            {
                var lastTest = _trainingMainModel.AthletData.getLastTest();

                #region Get info about last autoplanned test

                if (lastTest is not null)
                {
                    bool proceedToSearchFurther = true;
                    var testAction = _trainingMainModel.AthletData.getTestAction(lastTest.TestExecutedID);
                    DateTime date;
                    if (testAction is not null)
                    {
                        var md = new MemoryScope(new List<MldTestActions> {testAction},
                            testAction, 0.0);

                        date = lastTest.Datum;
                        // Days counts whole days, so a test 69 days and 23 hours old counts as 69
                        // and is accepted, while one exactly 70 days old is not.
                        if ((DateTime.Now - date).Days < 10 * 7)
                        {
                            // lege die Details des letzten auswertbaren Tests in die Beschriftung des Professorbuttons
                            if (md.Dataok == true)
                            {
                                ProfButtonExtraText =
                                    string.Format(Strings.TrainingViewModel_ProfessorButtonExtraText_LetzterTest,
                                        date);
                                InfoFooter = Strings.TrainingViewModel_InfoFooter;
                                LastTestDate = GetDauer(date.Date);
                                TestSuite = _allTestSuites.TryGetValue(lastTest.TestSuiteID, out var ts) ? ts : string.Empty;
                                proceedToSearchFurther = false;
                            }
                        }
                    }

                    // The search through earlier tests runs only when the latest test was not
                    // accepted. It stops at the first earlier test younger than 70 days with valid
                    // data and shows it in the texts. Earlier tests that fail are skipped.
                    // Running out of earlier tests shows the no-evaluable-test texts.
                    if (proceedToSearchFurther)
                    {
                        // The loop always steps back from the test last looked at, so an earlier
                        // test that is too old or lacks valid data leads to the one before it,
                        // until no earlier test exists.
                        var searchMoreRecent = true;
                        while (searchMoreRecent)
                        {
                            searchMoreRecent = false;
                            var prevTestAction = _trainingMainModel.AthletData.getPrevTestAction(lastTest.TestExecutedID);
                            if (prevTestAction is not null)
                            {
                                lastTest = prevTestAction.Test;
                                date = lastTest.Datum;
                                var md = new MemoryScope(new List<MldTestActions> {prevTestAction},
                                    prevTestAction, 0.0);
                                if ((DateTime.Now - date).Days < 10 * 7)
                                {
                                    // lege die Details des letzten auswertbaren Tests in die Beschriftung des Professorbuttons
                                    if (md.Dataok == true)
                                    {
                                        ProfButtonExtraText =
                                            string.Format(
                                                Strings
                                                    .TrainingViewModel_ProfessorButtonExtraText_LetzterAuswertbarerTest,
                                                date);
                                        InfoFooter = Strings.TrainingViewModel_InfoFooter;
                                        LastTestDate = GetDauer(date.Date);
                                        TestSuite = _allTestSuites.TryGetValue(lastTest.TestSuiteID, out var ts) ? ts : string.Empty;
                                        continue;
                                    }
                                }

                                searchMoreRecent = true;
                            }
                            else
                            {
                                ProfButtonExtraText =
                                    Strings.TrainingViewModel_ProfessorButtonExtraText_KeinAuswertbarerTest;
                                InfoFooter = Strings.TrainingViewModel_InfoFooter_KeinTest;
                                LastTestDate = string.Empty;
                                TestSuite = string.Empty;
                            }
                        }
                    }
                }
                else
                {
                    ProfButtonExtraText = Strings.TrainingViewModel_ProfessorButtonExtraText_KeinTest;
                    InfoFooter = Strings.TrainingViewModel_InfoFooter_KeinTest;
                    LastTestDate = string.Empty;
                    TestSuite = string.Empty;
                }

                #endregion
            }
            else
            {
                ProfButtonExtraText = Strings.TrainingViewModel_ProfessorButtonExtraText_KeinTest;
                InfoFooter = Strings.TrainingViewModel_InfoFooter_KeinTest;
                LastTestDate = string.Empty;
                TestSuite = string.Empty;
                ProfButtonEnable = false;
            }

            // While the wait indicator is on, only the text changes and the enabled state stays as
            // it was. A mode that can auto-plan decides both text and state. Any other mode
            // disables the button with the wrong-view text.
            if (_waitIndicatorEnabled) //wenn der Wartebildschirm im Vordergrund steht, ist der buttontext eine Mitteilung, dass noch etwas läuft
            {
                ProfButtonText = Strings.TrainingViewModel_ProfessorButtonText_BerechnungLäuft;
            }
            else if ((canAutoplan = _kalenderModus as ICanAutoplan) != null)
            {
                var result = canAutoplan.UpdateProfessorButton(currentWeekInCalender);
                ProfButtonText = result.Item1;
                ProfButtonEnable = result.Item2;
            }
            else
            {
                ProfButtonEnable = false;
                ProfButtonText = Strings.TrainingViewModel_ProfessorButtonText_FalscheAnsicht;
            }
        }

        /// <summary>
        /// Splits the days since the date into whole training weeks and remaining days and picks a
        /// singular or plural format. Examples: 0 days gives Heute, 1 gives Tag, 8 gives
        /// WocheUndTag with 1 and 1, 14 gives Wochen with 2, 17 gives WochenUndTage with 2 and 3. A
        /// future date gives a negative day count and falls through to the Tag format.
        /// </summary>
        private string GetDauer(DateTime date)
        {
            var diff = DateTime.Now.Date - date.Date;

            if (diff == TimeSpan.Zero)
            {
                return Strings.TrainingViewModel_GetDauer_Heute;
            }

            var weeks = (int) (diff.TotalDays / 7); // Achtung: wir arbeiten hier mit Trainingswochen, nicht Kalenderwochen!
            var days = (int) diff.TotalDays - weeks * 7;
            if (weeks > 1)
            {
                if (days > 1)
                {
                    return string.Format(Strings.TrainingViewModel_GetDauer_WochenUndTage, weeks, days);
                }

                if (days > 0)
                {
                    return string.Format(Strings.TrainingViewModel_GetDauer_WochenUndTag, weeks, days);
                }

                return string.Format(Strings.TrainingViewModel_GetDauer_Wochen, weeks);
            }

            if (weeks > 0)
            {
                if (days > 1)
                {
                    return string.Format(Strings.TrainingViewModel_GetDauer_WocheUndTage, weeks, days);
                }

                if (days > 0)
                {
                    return string.Format(Strings.TrainingViewModel_GetDauer_WocheUndTag, weeks, days);
                }

                return string.Format(Strings.TrainingViewModel_GetDauer_Woche, weeks);
            }

            if (days > 1)
            {
                return string.Format(Strings.TrainingViewModel_GetDauer_Tage, days);
            }

            return string.Format(Strings.TrainingViewModel_GetDauer_Tag, days);
        }

        //updated den Körperbild-Vergleich und den WE-Container
        private void updateSollIst()
        {
            if (_kalenderModus is IHasSollIst hasSollIst)
            {
                hasSollIst.UpdateSollIst();
            }

            var state = _trainingMainModel.getWeekSollState(_startOfCalendar);
            if (state != null)
            {
                // Example: a model level of 2 becomes 3 and shows TrustLevel_2; any model level of
                // 4 or more shows TrustLevel_4.
                TrustLevel = state.TrustLevel + 1;
                if (_trustLevel < 2)
                {
                    TrustLevelText = string.Empty;
                }

                if (_trustLevel == 2)
                {
                    TrustLevelText = Strings.TrainingViewModel_TrustLevel_1;
                }

                if (_trustLevel == 3)
                {
                    TrustLevelText = Strings.TrainingViewModel_TrustLevel_2;
                }

                if (_trustLevel == 4)
                {
                    TrustLevelText = Strings.TrainingViewModel_TrustLevel_3;
                }

                if (_trustLevel > 4)
                {
                    TrustLevelText = Strings.TrainingViewModel_TrustLevel_4;
                }
            }

            if (_trainingMainModel == null)
            {
                return;
            }

            var dayOnWeek = ModelTools.getFirstDayOfWeek(_startOfCalendar).AddDays(6); //Sonntag

            var list = _trainingMainModel.getSollIstList(dayOnWeek, 6);

            var actualDate = _startOfCalendar;

            _sollIstList.Clear();
            double max = 400; //Mindestmaximalwert

            if (list != null)
            {
                if (list.Count > 0)
                {
                    foreach (var container in list)
                    {
                        if (container != null)
                        {
                            container.HighLight = false;
                            if (container.IstWerte != null)
                            {
                                if (container.IstWerte.WertEinheiten > max)
                                {
                                    max = container.IstWerte.WertEinheiten;
                                }
                            }

                            if (container.SollWerte != null)
                            {
                                if (container.SollWerte.WertEinheiten > max)
                                {
                                    max = container.SollWerte.WertEinheiten;
                                }
                            }

                            _sollIstList.Add(container);
                        }
                    }

                    if (_sollIstList.Count > 0)
                    {
                        _sollIstList[0].HighLight = true;
                    }
                }
            }

            if (max > 6000)
            {
                MaxWE = 12000;
            }

            if (max <= 6000 && max > 3000)
            {
                MaxWE = 6000;
            }

            if (max <= 3000)
            {
                if (max > 1500)
                {
                    MaxWE = 3000;
                }
            }

            if (max <= 1500)
            {
                MaxWE = 800;
            }
        }

        //entfernt den Trainingseintrag mit der Trainingseinheit beim Termin
        [DevExpress.Mvvm.DataAnnotations.Command]
        public void RemoveTEFromTermin(RoutedTreminEintragEventArgs e)
        {
            if (_waitIndicatorEnabled)
            {
                return; //nicht aktiv, wenn der wartebildschirm angezeigt wird
            }

            if (e == null || e.Te == null)
            {
                return;
            }

            if (!(e.Te.Data is TrainingEinheitModel temodel))
            {
                if (!(e.Te.Data is Termin termin))
                {
                    return;
                }

                _trainingMainModel.AthletTrTermin.deleteTermin(termin, true);
                return;
            }

            if (_trainingMainModel != null)
            {
                _trainingMainModel.removeTEMFromTermin(temodel);
            }
        }

        public DelegateCommand<TrainingEinheitModel> UebungChangedCommand { get; }

        /// <summary>
        /// Updates the first calendar item showing this unit, matched by TEID, then refreshes the
        /// status text and the mode's Soll/Ist view even when no item matched.
        /// </summary>
        private void OnUebungChangedCommand(TrainingEinheitModel trainingseinheit)
        {
            var terminViewModel = Termine.FirstOrDefault(x => x.DatenID == trainingseinheit.TEID);
            switch (terminViewModel)
            {
                case null: break;
                default:
                    terminViewModel.Update(trainingseinheit);
                    break;
            }

            RaisePropertyChanged(nameof(StatusText));
            (_kalenderModus as IHasSollIst)?.UpdateSollIst();
        }

        [DevExpress.Mvvm.DataAnnotations.Command]
        public void TrainingsEinheitDataChanged(TrainingEinheitModel tem)
        {
            var result = MessageBox.Show(Strings.TrainingViewModel_TrainingsEinheitChangedDialog_Text);
        }

        //ask Professor
        [Command]
        public void askProfessor()
        {
            // The wait indicator is switched on before the calculation starts. It is turned off
            // again by the planner's EndCalculation message, or right here when no planning range
            // is available.
            WaitIndicatorEnabled = true;
            updateWaitIndicator();

            var console = new KonsoleViewModel();
            if (workLog == null)
            {
                workLog = new ConsoleReport();
            }

            workLog.clear();
            workLog.addTextNextLine(Strings.TrainingViewModel_askProffessor_StartMeldung,
                ConsoleReport.LinePriority.niedrigste);
            console.ConsolData = workLog;
            console.init();
            console.KonsolenText = workLog.getAllLines(true);

            if (TrainingKonsoleView == null)
            {
                TrainingKonsoleView = new KonsoleView();
            }

            if (MFactory != null)
            {
                if (MFactory.GlobalModel != null)
                {
                    TrainingKonsoleView.Owner = MFactory.GlobalModel.MainWindow;
                }
            }

            TrainingKonsoleView.DataContext = console;
            TrainingKonsoleView.Show();

            //autoplan
            if (_trainingMainModel.AthletTrainingData.IsAutoPlan)
            {
                _trainingMainModel.startAutoPlanCalculation(DateTime.Now, workLog);
            }
            else
            {
                var autoplanzeitraum = _kalenderModus is ICanAutoplan canAutoplan ? canAutoplan.GetAutoplanzeitraum() : (null, null);
                var (start, end) = autoplanzeitraum;
                if (start != null && end != null)
                {
                    var task = _trainingMainModel.startWeekPlanCalculation((DateTime) start, (DateTime) end, workLog);
                }
                else
                {
                    WaitIndicatorEnabled = false;
                    updateWaitIndicator();
                    MessageBox.Show(Strings.TrainingViewModel_AskProfessor_WrongDialog_Text);
                }
            }
        }

        //öffnet das Einstellungsfenster, für Änderungen am Trainin
        [DevExpress.Mvvm.DataAnnotations.Command]
        public void ShowTrainingSetupCommand()
        {
            if (_waitIndicatorEnabled)
            {
                return; //nicht aktiv, wenn der wartebildschirm angezeigt wird
            }

            _kalenderModus.CloseDetailWindow();

            var settingsVM = new AthletTrainingSetupViewModel(_trainingMainModel, this, workLog);
            var settingsWindow = new TrainingSetupView();
            settingsVM.View = settingsWindow;
            settingsWindow.DataContext = settingsVM;

            updateWaitIndicator();
            var result = settingsWindow.ShowDialog();

            if (settingsVM.CloseWaitIndicator)
            {
                updateWaitIndicator();
                updateButtonVisbility();
                updateSollIst();
                RaisePropertyChanged(nameof(StatusText));
            }
        }

        public DelegateCommand UpdateSollIstCommand { get; }

        /// <summary>
        /// Each navigation to this page triggers the model's professor updates.
        /// </summary>
        public void NavigatedTo(NavigationEventArgs e)
        {
            TrainingMainModel?.doProfessorUpdates();
        }

        public void NavigatingFrom(NavigatingEventArgs e)
        {
        }

        public void NavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Category labels with their own colors come first, followed by the general categories
        /// paired with their colors by position. Zip stops at the shorter of the two sequences.
        /// </summary>
        public static IEnumerable<LabelViewModel> InitLabels(TrainingCommonDataModel trainingCommonDataModel)
        {
            var kategorien = trainingCommonDataModel.KategorieContainerDict;
            return kategorien.Select(x => new LabelViewModel(x.Key, x.Value.FarbeColor))
                .Concat(CycDBConstants.AllgemeinKategorien.Zip(CycDBConstants.AllgemeinerTerminColors,
                    (a, b) => new LabelViewModel(a, b)));
        }

        #endregion
    }
}
