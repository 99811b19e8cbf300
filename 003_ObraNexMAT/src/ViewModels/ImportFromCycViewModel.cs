/*
 * Runs a dialog that imports selected persons and related data from a file. It starts on a
 * selection page, moves to an import page whose import runs on a background task, and ends on a
 * summary page built from a shared log. The constructor's locals are shared by the command
 * lambdas: the cancellation source, the import task, the log and the selection page. Import is
 * enabled only while the selection page is shown and at least one person is selected. Cancel
 * closes the dialog if no import has started; otherwise it stops the import, waits for it and
 * shows the summary.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    class ImportFromCycViewModel : BindableBase
    {
        private readonly string _fileName;

        /// <summary>
        /// Filled through the import callback, which runs on the background task's thread rather
        /// than the UI thread.
        /// </summary>
        public List<Guid> ImportedAthleteIDs { get; } = new List<Guid>();

        public ImportFromCycViewModel(
            string fileName,
            IReadOnlyList<ImportPerson> persons,
            IReadOnlyList<ExportWorkout> workoutTemplates,
            IReadOnlyList<ExportExerciseTemplate> exerciseTemplates,
            IReadOnlyList<ExportReferencedName> executions,
            IReadOnlyList<ExportReferencedName> motivities,
            IReadOnlyList<ExportReferencedName> devices,
            IReadOnlyList<ExportWeightBearingRange> weightBearingRanges,
            IReadOnlyList<ExportCategory> categories,
            IReadOnlyList<ExportTranslation> translations,
            IReadOnlyList<ExportTargetDefinition> targetDefinitions,
            IReadOnlyDictionary<Guid, ExportTrainingConfiguration> gruppentrainingseinstellungen,
            ModelFactory modelFactory
            )
        {
            _fileName = fileName;

            var personViewModels = new ObservableCollection<ImportPersonViewModel>();

            // There is one token source for the whole dialog, so once it is cancelled the Cancel
            // command stays disabled because of its can-execute check.
            var stopImport = new CancellationTokenSource();
            Task importTask = null;
            var log = new List<LogEntry>();
            // Starts as null so the import lambda can capture the variable. It is assigned further
            // down, after ImportCommand exists, because the selection page needs that command. The
            // lambda reads it only when executed, by which time it is set.
            ImportSelectionPageViewModel importSelectionPageViewModel = null;

            ImportCommand = new DelegateCommand<IClosable>(
                async x =>
                {
                    var importPageViewModel = new ImportPageViewModel(modelFactory, personViewModels);
                    // Leaving the selection page makes the import can-execute check false, and the
                    // next line tells bound controls to re-query it.
                    PageViewModel = importPageViewModel;
                    ImportCommand.RaiseCanExecuteChanged();
                    // The token goes to both Task.Run and Import. A cancel before the task starts
                    // yields a cancelled task, and the await below turns that into an
                    // OperationCanceledException, which is swallowed.
                    importTask = Task.Run(
                        () =>
                        importPageViewModel.Import(
                            workoutTemplates,
                            exerciseTemplates,
                            executions,
                            motivities,
                            devices,
                            weightBearingRanges,
                            categories,
                            translations,
                            targetDefinitions,
                            gruppentrainingseinstellungen,
                            log,
                            id => ImportedAthleteIDs.Add(id),
                            importSelectionPageViewModel.ClearCalendar,
                            importSelectionPageViewModel.ImportGroupSettings,
                            importSelectionPageViewModel.ImportTraining,
                            stopImport.Token),
                        stopImport.Token);
                    try
                    {
                        await importTask;
                    }
                    catch (OperationCanceledException) { }
                    // Any log entry at all marks the data as changed for the caller.
                    DataChanged = log.Any();
                    PageViewModel = new ImportSummaryPageViewModel(log);
                },
                x => personViewModels.Any(y => y.IsSelected) && PageViewModel is ImportSelectionPageViewModel);
            CancelCommand = new DelegateCommand<IClosable>(
                async x =>
                {
                    stopImport.Cancel();
                    CancelCommand.RaiseCanExecuteChanged();
                    // A null task means the import was never started, so there is nothing to wait
                    // for and the dialog simply closes.
                    if (importTask != null)
                    {
                        try
                        {
                            // Waits until the background import has observed the cancellation
                            // before showing the log, so the summary reflects everything that was
                            // written.
                            await importTask;
                        }
                        catch (OperationCanceledException) { }
                        PageViewModel = new ImportSummaryPageViewModel(log);
                    }
                    else
                        x.Close();
                },
                x => !stopImport.IsCancellationRequested);
            OkCommand = new DelegateCommand<IClosable>(x => x.Close());

            importSelectionPageViewModel = new ImportSelectionPageViewModel(persons, personViewModels, ImportCommand);
            PageViewModel = importSelectionPageViewModel;
        }

        public bool DataChanged { get; private set; }

        public string Title => String.Format(Strings.ImportFromCycViewModel_Title, Path.GetFileName(_fileName));

        private object _pageViewModel;
        /// <summary>
        /// Both button flags are derived from the current page, so their change notifications are
        /// raised on every page switch.
        /// </summary>
        public object PageViewModel { get => _pageViewModel; set { SetValue(ref _pageViewModel, value); RaisePropertyChanged(nameof(ShowNormalButtons)); RaisePropertyChanged(nameof(ShowSummaryButtons)); } }

        public DelegateCommand<IClosable> ImportCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }
        public DelegateCommand<IClosable> OkCommand { get; }
        public bool ShowNormalButtons => !(_pageViewModel is ImportSummaryPageViewModel);
        public bool ShowSummaryButtons => _pageViewModel is ImportSummaryPageViewModel;
    }
}
