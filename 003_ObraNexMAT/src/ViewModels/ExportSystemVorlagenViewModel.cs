/*
 * Exports the system workouts changed on or after a chosen start date into a zip file at a chosen
 * path, as three JSON entries: the workouts, the target definitions they reference and the
 * exercise templates their exercises use. FileName and StartDate are bound from the dialog, and
 * the indexer validates FileName by probing the directory for writability. ExportCommand sets
 * Exporting, which refreshes all three commands, then runs DoExport on a worker thread and closes
 * the dialog when it finishes. DoExport reads the lookup data first, then writes the entries in
 * order, each built from the workouts array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    internal class ExportSystemVorlagenViewModel : BindableBase, IDataErrorInfo
    {
        private readonly ModelFactory _modelFactory;
        private DateTime _startDate;
        private string _fileName;
		private bool _exporting;

		public ExportSystemVorlagenViewModel(ModelFactory modelFactory)
		{
			_modelFactory = modelFactory;
			// Only the date part is compared in DoExport, so the time of day never matters.
			_startDate = DateTime.Now.Date;
            // Starts in the current working directory with a name formatted from the current time
            // (without ':', which Windows refuses in file names), so FileName is never empty at first.
            _fileName = Path.Combine(Environment.CurrentDirectory, string.Format(Strings.ExportSystemVorlagenViewModel_Vorlage_Dateiname, DateTime.Now.ToString("yyyy-MM-dd_HH-mm")));
			BrowseCommand = new DelegateCommand(
				() =>
				{
					var dlg = new SaveFileDialogService
					          {
						          Filter = Strings.General_FileFilter_Trainingsvorlage, 
						          AddExtension = true, 
						          CheckPathExists = true, 
						          DefaultExt = ".tplans"
					          };
					// A cancelled dialog leaves FileName unchanged.
					if (!dlg.ShowDialog()) return;
					FileName = dlg.GetFullFileName();
				},
				() => _exporting == false);

            // Export runs on a worker thread. Exporting stays true after a successful export because the dialog
            // is closed when it finishes, so all three commands stay disabled until then.
            ExportCommand = new DelegateCommand<IClosable>(
                async x =>
                    {
						Exporting = true;
						try
						{
							await System.Threading.Tasks.Task.Run(() => DoExport());
							x.Close();
						}
						catch (Exception ex)
						{
							// Reset only on failure, so the user can pick another file and retry;
							// exceptions from DoExport, including missing dictionary keys, end up
							// here.
							Exporting = false;
							System.Windows.MessageBox.Show(ex.Message);
						}
	                },
                x => !string.IsNullOrWhiteSpace(_fileName) && !_exporting && IsWritable(_fileName));

	        CancelCommand = new DelegateCommand<IClosable>(x => x.Close(), x => _exporting == false);
        }

	    public bool Exporting
	    {
		    get { return _exporting; }
			private set
			{
				// SetValue returns true only on a real change, so the commands are refreshed only
				// on a transition.
				if (SetValue(ref _exporting, value))
				{
					ExportCommand.RaiseCanExecuteChanged();
					BrowseCommand.RaiseCanExecuteChanged();
					CancelCommand.RaiseCanExecuteChanged();
				}
			}
	    }

	    public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                SetValue(ref _startDate, value);
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                SetValue(ref _fileName, value);
                // Raised on every assignment because ExportCommand's can-execute depends on the
                // file name.
                ExportCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand BrowseCommand { get; }
        public DelegateCommand<IClosable> ExportCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }

        /// <summary>
        /// There is no object-level error; validation is per property through the indexer.
        /// </summary>
        public string Error => string.Empty;

        public string this[string columnName]
        {
            get
            {
                // Only FileName is validated; the blank check comes first, so an empty name
                // reports the missing-name message rather than not writable.
                if (columnName == nameof(FileName))
                {
                    if (string.IsNullOrWhiteSpace(_fileName))
						return Strings.ExportSystemVorlagenViewModel_Error_NoFileName;
					if (!IsWritable(_fileName))
						return Strings.ExportSystemVorlagenViewModel_Error_FileNotWritable;
                }
                return null;
            }
        }

	    private bool IsWritable(string path)
	    {
			// weirder code than it should, but I don't want to create the target file yet. If the user just needlessly
			// opens the 'Browse' dialog and does not enter anything (why open it then?) the file would still exist
			try
			{
				// A bare file name gives an empty directory, so the probe lands in the current
				// directory; a null result for a root path is mapped to empty as well.
				var directoryName = Path.GetDirectoryName(path) ?? string.Empty;
				// Any failure (missing directory, no rights, invalid characters) goes to the catch
				// and counts as not writable.
				using (File.Create(Path.Combine(directoryName, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose)) { }
				return true;
			}
			catch
			{
				return false;
			}
		}

	    private void DoExport()
	    {
			// Lookups are read before the file is opened, so a failure here leaves an existing
			// file untouched.
			var allEins = _modelFactory.GlobalModel.TrTDataProvider.getTrainingsEinheit(true);
		    var alleZieldefinitionen = _modelFactory.GlobalModel.TrTDataProvider.getZielDefinition();

			// FileMode.Create truncates an existing file at this path.
			using (var stream = File.Open(_fileName, FileMode.Create))
			using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
			{
				ExportExerciseTemplate CreateExportDefinition(UEbungsVorlage template)
				{
					return ExportService.CreateExportExerciseTemplate(template, false);
				}

				var linksBetweenWorkoutAndTargetDefiniton = _modelFactory.GlobalModel.TrTDataProvider.GetAllZielTELinks();

				// Workouts without a change date are skipped; one changed late on the start day
				// itself is kept, since only dates are compared. ToArray avoids rebuilding the
				// workouts for each of the three entries.
				var workouts = allEins.Values
					.Where(y => y.System && y.LetzteAenderung.HasValue && y.LetzteAenderung.Value.Date >= _startDate.Date)
					.Select(y => ExportService.CreateExportWorkout(y, _modelFactory.GlobalModel.TrTDataProvider.getUEbungsListe(y.ID), linksBetweenWorkoutAndTargetDefiniton, null, false))
					.ToArray();
				ExportService.WriteObjectToZipAsJson(archive, Strings.ExportSystemVorlagenViewModel_zip_Workouts, workouts);

				IEnumerable<Guid> GetAllUuids(IEnumerable<ExportWorkout> input)
				{
					// Distinct writes a target shared by several workouts only once.
					return input.SelectMany(y => y.TargetIDs).Distinct();
				}

				ExportTargetDefinition CreateExportTargetDefinition(Guid yy)
				{
					// The dictionary indexer throws if a workout references an ID that is not
					// loaded.
					return ExportService.CreateExportTargetDefinition(alleZieldefinitionen[yy]);
				}

				// Lazy; the definitions are built while the entry is being written.
				var targetdefinitions = GetAllUuids(workouts).Select(CreateExportTargetDefinition);
				ExportService.WriteObjectToZipAsJson(archive,
				                                     Strings.ExportSystemVorlagenViewModel_zip_TargetDefiniton,
				                                     targetdefinitions);

				var templates = _modelFactory.GlobalModel.TrTDataProvider.getUEbungsvorlage();
				// Guid.Empty marks exercises without a template and is skipped; any other unknown
				// ID throws at the templates lookup.
				var alleVorlagenGuids = workouts.SelectMany(y => y.Exercises.Select(z => z.TemplateID)).Distinct()
												.Where(y => y != Guid.Empty).Select(y => templates[y]).ToArray();

				var alleVorlagen = alleVorlagenGuids.Select(CreateExportDefinition);

				ExportService.WriteObjectToZipAsJson(archive, Strings.ExportSystemVorlagenViewModel_zip_ExerciseTemplate, alleVorlagen);
			}
		}
	}
}
