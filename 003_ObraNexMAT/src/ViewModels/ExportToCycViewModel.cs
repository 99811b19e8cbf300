/*
 * A dialog view model that lets the user pick persons and options on a selection page and then
 * export their data to a .cyc file, to CSV files in a folder, or to a single CSV file. The
 * constructor builds the commands and hands two of them, with the shared person list, to the
 * selection page, which becomes the current page. Each export command asks for a target and swaps
 * the current page for a progress page. It then re-queries command availability, runs the export
 * on a background task tied to one shared cancellation source, and closes the window once that
 * task ends or fails. Cancel signals that source, awaits any running task and closes the window.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;

using Serilog;

using ObraNex.Data.DBInterface;
using ObraNex.MAT.Models;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    internal class ExportToCycViewModel : BindableBase
    {
        private readonly ModelFactory _modelFactory;
        private readonly ExportSelectionPageViewModel _exportSelectionPageViewModel;
        /// <summary>
        /// The same collection is given to the selection page and to every export page; the
        /// IsSelected flags on its items decide command availability, which persons are exported
        /// and the single-person file name suffix.
        /// </summary>
        private readonly ObservableCollection<ExportPersonViewModel> _personViewModels = new ObservableCollection<ExportPersonViewModel>();
        /// <summary>
        /// One cancellation source serves the whole dialog and is never reset, so once cancelled it
        /// stays cancelled.
        /// </summary>
        private readonly CancellationTokenSource _stopExport = new CancellationTokenSource();

        private object _pageViewModel;
        /// <summary>
        /// Keeps the latest export task so OnCancel can await it; it stays null until an export
        /// starts.
        /// </summary>
        private Task _exportTask;
        private string _exportButtonText = Strings.ExportToCycViewModel_ExportToCYCButton_Text;

        public ExportToCycViewModel(
            ModelFactory modelFactory, 
            IReadOnlyCollection<AthletPersonData> persons, 
            IEnumerable<AthletPersonData> preselectedPersons, 
            bool exportTests, 
            bool exportTraining, 
            DateTime? startDate, 
            DateTime? endDate)
        {
            _modelFactory = modelFactory;

            // The .cyc and folder CSV commands are passed into the selection page below, so they
            // must be created before it.
            ExportCYCCommand = new DelegateCommand<IClosable>(
                async x => await this.OnExportCYC(x),
                this.CanExportCYC);
            ExportCSVCommand = new DelegateCommand<IClosable>(
                async x => await this.OnExportCSV(x), 
                this.CanExportCSV);
            ExportSingleFileCSVCommand = new DelegateCommand<IClosable>(
                async x => await this.OnExportSingleFileCSV(x),
                this.CanExportCSV);
            // Cancel is enabled only until the cancellation source is signalled, so it can run at
            // most once.
            CancelCommand = new DelegateCommand<IClosable>(
                async x => await this.OnCancel(x),
                x => !_stopExport.IsCancellationRequested);

            // ExportPhases and ExportGruppentermine start with the same value as exportTraining.
            _exportSelectionPageViewModel = new ExportSelectionPageViewModel(persons, preselectedPersons, _personViewModels, _modelFactory.GlobalModel.MATDataProvider, ExportCYCCommand, ExportCSVCommand) {
                ExportTests = exportTests,
                ExportTraining = exportTraining,
                ExportPhases = exportTraining,
                ExportGruppentermine = exportTraining,
            };

            // Dates are applied only when given; otherwise the selection page keeps whatever
            // StartDate and EndDate it already has.
            if (startDate.HasValue)
                _exportSelectionPageViewModel.StartDate = startDate.Value;

            if (endDate.HasValue)
                _exportSelectionPageViewModel.EndDate = endDate.Value;

            this.PageViewModel = _exportSelectionPageViewModel;
        }

        public object PageViewModel
        {
            get { return _pageViewModel; }
            set { this.SetValue(ref _pageViewModel, value, nameof(PageViewModel)); }
        }

        public string ExportButtonText
        {
            get { return _exportButtonText; }
            set { this.SetValue(ref _exportButtonText, value, nameof(ExportButtonText)); }
        }

        public DelegateCommand<IClosable> ExportCYCCommand { get; }
        public DelegateCommand<IClosable> ExportCSVCommand { get; }
        public DelegateCommand<IClosable> ExportSingleFileCSVCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }

        /// <summary>
        /// Needs at least one selected person and the selection page still being shown. Example:
        /// Tests 0, ExportTests true, ExportTraining false gives the value of ExportPhases; every
        /// other combination gives true.
        /// </summary>
        private bool CanExportCYC(IClosable window)
        {
            if (_personViewModels.Any(x => x.IsSelected) && 
                PageViewModel is ExportSelectionPageViewModel)
            {
                if (_exportSelectionPageViewModel.Tests <= 0 &&
                    _exportSelectionPageViewModel.ExportTests && 
                    !_exportSelectionPageViewModel.ExportTraining)
                {
                    return _exportSelectionPageViewModel.ExportPhases;
                }

                return true;
            }

            return false;
        }

        private async Task OnExportCYC(IClosable window)
        {
            var fileName = String.Empty;
            // With exactly one selected person the name becomes a suffix, e.g. "Last, First" gives
            // "_Last_First"; with none or several the suffix stays empty.
            if (_personViewModels.Count(x => x.IsSelected) == 1)
                fileName = "_" + _personViewModels.Single(x => x.IsSelected).Name.Replace(", ", "_");

            var saveFileDialog = new SaveFileDialogService {
                Filter = Strings.General_FileFilter_CycExport,
                AddExtension = true,
                CheckPathExists = true,
                DefaultExt = ".cyc",
                DefaultFileName = String.Format(
                    Strings.ExportToCycViewModel_DefaultFileName,
                    fileName,
                    _exportSelectionPageViewModel.StartDate,
                    _exportSelectionPageViewModel.EndDate)
            };

            // If the dialog is dismissed, nothing changes and the window stays open.
            if (saveFileDialog.ShowDialog())
            {
                var exportPageViewModel = new ExportPageViewModel(
                    _modelFactory,
                    _personViewModels,
                    _exportSelectionPageViewModel.ExportTests,
                    _exportSelectionPageViewModel.ExportTraining,
                    _exportSelectionPageViewModel.ExportPhases,
                    _exportSelectionPageViewModel.StartDate,
                    _exportSelectionPageViewModel.EndDate);
                // Once the page is no longer the selection page, both CanExecute checks return
                // false; the raise calls below make bound buttons re-read that, so a second export
                // cannot start.
                this.PageViewModel = exportPageViewModel;

                ExportCYCCommand.RaiseCanExecuteChanged();
                ExportCSVCommand.RaiseCanExecuteChanged();
                ExportSingleFileCSVCommand.RaiseCanExecuteChanged();

                // The export runs off the UI thread. The token goes to Task.Run, so a cancel
                // before it starts skips the work, and to ExportCYC so it can stop part way.
                _exportTask = Task.Run(
                    () => exportPageViewModel.ExportCYC(
                        saveFileDialog.GetFullFileName(),
                        _exportSelectionPageViewModel.ExportLog, 
                        _exportSelectionPageViewModel.ExportExerciseTemplateImages,
                        _exportSelectionPageViewModel.ExportGruppentermine,
                        _stopExport.Token),
                    _stopExport.Token);

                // Any exception, including a cancellation surfacing from the awaited task, closes
                // both database providers, is logged and is shown in an error box; the window is
                // closed afterwards either way.
                try
                {
                    await _exportTask;
                }
                catch (Exception e)
                {
                    _modelFactory.GlobalModel.MATDataProvider.closeDB();
                    _modelFactory.GlobalModel.TrTDataProvider.closeDB();

                    Log.Error(e, "Export to .cyc failed");

                    var messageBoxResult = MessageBox.Show(Strings.ExportToCycViewModel_Error_ExportFailed_Message, Strings.ExportToCycViewModel_Error_ExportFailed_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                window.Close();
            }
        }

        /// <summary>
        /// Gate for both CSV commands, roughly the opposite of CanExportCYC. Example: Tests 3,
        /// ExportTests true, ExportTraining false and ExportPhases false gives true; with
        /// ExportPhases true, Tests 0 or training selected it gives false.
        /// </summary>
        private bool CanExportCSV(IClosable window)
        {
            if (_personViewModels.Any(x => x.IsSelected))
            {
                if (PageViewModel is ExportSelectionPageViewModel)
                {
                    if (_exportSelectionPageViewModel.Tests > 0 &&
                        _exportSelectionPageViewModel.ExportTests && 
                        !_exportSelectionPageViewModel.ExportTraining)
                    {
                        return _exportSelectionPageViewModel.ExportPhases == false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick a folder, starting at the desktop, checks that it is writable, and
        /// then exports only tests, with training and phases off, into it.
        /// </summary>
        private async Task OnExportCSV(IClosable window)
        {
            IFolderBrowserDialogService folderBrowserDialog = new FolderBrowserDialogService {
                ShowNewFolderButton = true,
                StartPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
            };

            if (folderBrowserDialog.ShowDialog())
            {
                // This name only supplies the folder; IsWritable probes with a randomly named file
                // instead.
                var filenameTest = Path.Combine(folderBrowserDialog.ResultPath, "filewritetest.txt");
                if (!IsWritable(filenameTest))
                {
                    var messageBoxResult = MessageBox.Show(Strings.ExportToCycViewModel_Error_CannotWrite_Message, Strings.ExportToCycViewModel_Error_CannotWrite_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    // On a failed probe the method returns with the selection page still shown, so
                    // the user can choose another folder.
                    return;
                }

                var exportPageViewModel = new ExportPageViewModel(
                    _modelFactory, 
                    _personViewModels, 
                    true,
                    false,
                    false,
                    _exportSelectionPageViewModel.StartDate,
                    _exportSelectionPageViewModel.EndDate);
                this.PageViewModel = exportPageViewModel;

                // Only the CSV paths change the button text.
                ExportButtonText = Strings.ExportToCycViewModel_ExportCSVButton_Text;
                ExportCYCCommand.RaiseCanExecuteChanged();
                ExportCSVCommand.RaiseCanExecuteChanged();
                ExportSingleFileCSVCommand.RaiseCanExecuteChanged();

                _exportTask = Task.Run(
                    () => exportPageViewModel.ExportCSV(
                        folderBrowserDialog.ResultPath, 
                        false,
                        _exportSelectionPageViewModel.ExportLog, 
                        _stopExport.Token),
                    _stopExport.Token);

                try
                {
                    await _exportTask;
                }
                catch (Exception e)
                {
                    // Unlike the .cyc path, a failure here leaves the database providers open.
                    Log.Error(e, "Export to .csv failed");

                    var messageBoxResult = MessageBox.Show(Strings.ExportToCycViewModel_Error_ExportFailed_Message, Strings.ExportToCycViewModel_Error_ExportFailed_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                window.Close();
            }
        }

        /// <summary>
        /// Follows the same steps as OnExportCYC, but writes a single CSV file using the CSV
        /// default name format and a .csv default extension, with the same tests-only flags as the
        /// folder export.
        /// </summary>
        private async Task OnExportSingleFileCSV(IClosable window)
        {
            var fileName = String.Empty;
            if (_personViewModels.Count(x => x.IsSelected) == 1)
                fileName = "_" + _personViewModels.Single(x => x.IsSelected).Name.Replace(", ", "_");

            var saveFileDialog = new SaveFileDialogService {
                Filter = Strings.General_FileFilter_CycExport,
                AddExtension = true,
                CheckPathExists = true,
                DefaultExt = ".csv",
                DefaultFileName = String.Format(
                    Strings.ExportToCycViewModel_DefaultCSVFileName,
                    fileName,
                    _exportSelectionPageViewModel.StartDate,
                    _exportSelectionPageViewModel.EndDate)
            };

            if (saveFileDialog.ShowDialog())
            {
                var exportPageViewModel = new ExportPageViewModel(
                    _modelFactory, 
                    _personViewModels, 
                    true,
                    false,
                    false,
                    _exportSelectionPageViewModel.StartDate,
                    _exportSelectionPageViewModel.EndDate);
                this.PageViewModel = exportPageViewModel;

                ExportButtonText = Strings.ExportToCycViewModel_ExportCSVButton_Text;
                ExportCYCCommand.RaiseCanExecuteChanged();
                ExportCSVCommand.RaiseCanExecuteChanged();
                ExportSingleFileCSVCommand.RaiseCanExecuteChanged();

                _exportTask = Task.Run(
                    () => exportPageViewModel.ExportSingleFileCSV(saveFileDialog.GetFullFileName(), true, _exportSelectionPageViewModel.ExportLog, _stopExport.Token),
                    _stopExport.Token);

                try
                {
                    await _exportTask;
                }
                catch (Exception e)
                {
                    Log.Error(e, "Export to .csv failed");

                    MessageBox.Show(Strings.ExportToCycViewModel_Error_ExportFailed_Message, Strings.ExportToCycViewModel_Error_ExportFailed_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                window.Close();
            }
        }

        /// <summary>
        /// Probes the directory part of path by creating a randomly named file with a one-byte
        /// buffer and DeleteOnClose, so the file is removed as soon as the using block disposes it.
        /// Any exception, such as access denied or a missing directory, gives false.
        /// </summary>
        private bool IsWritable(string path)
        {
            try
            {
                // If GetDirectoryName returns null, the random name is combined with an empty
                // string and the probe lands in the current directory.
                using (var fs = File.Create(Path.Combine(Path.GetDirectoryName(path) ?? String.Empty, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Signals the shared token, disables itself, then awaits any running export so the window
        /// closes only after that task has finished.
        /// </summary>
        private async Task OnCancel(IClosable x)
        {
            _stopExport.Cancel();
            CancelCommand.RaiseCanExecuteChanged();

            if (_exportTask != null)
            {
                try
                {
                    // Exceptions are swallowed here because the export handler awaiting the same
                    // task already logs and reports them.
                    await _exportTask;
                }
                catch
                {
                    // suppress any exceptions
                }
            }
            // The window is closed whether or not an export had been started.
            x.Close();
        }
    }
}
