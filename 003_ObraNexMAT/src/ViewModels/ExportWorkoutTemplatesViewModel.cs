/*
 * Builds a zip archive holding one selected target definition, the workout templates linked to it,
 * the exercise templates those workouts use, and any matching video files. The constructor loads
 * the target list once and keeps it in a closure, so the export command can map the selected name
 * back to its entry. BrowseCommand fills FileName from a save dialog. ExportCommand gathers data
 * on the calling thread, writes the archive on a pool thread and then closes the window. The
 * Exporting flag disables all three commands during the export, and the indexer reports the same
 * checks that gate ExportCommand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;

namespace ObraNex.MAT.ViewModels
{
    class ExportWorkoutTemplatesViewModel : BindableBase, IDataErrorInfo
    {
        public ExportWorkoutTemplatesViewModel(ObraNex.MAT.Models.ModelFactory modelFactory)
        {
            var targets = modelFactory.GlobalModel.TrTDataProvider.getZielDefinition();
            // Only the names are exposed for binding; the full `targets` dictionary is captured by
            // the ExportCommand lambda, which needs the ID.
            Targets = targets.Select(x => x.Value.Name).ToArray();

            BrowseCommand = new DelegateCommand(() =>
            {
                var saveFileDialogService = new SaveFileDialogService
                {
                    Filter = Strings.General_FileFilter_Trainingsvorlage,
                    AddExtension = true,
                    CheckPathExists = true,
                    DefaultExt = ".zip",
                };

                // A cancelled dialog leaves FileName unchanged.
                if (!saveFileDialogService.ShowDialog())
                {
                    return;
                }
                FileName = saveFileDialogService.GetFullFileName();
            }, () => !_exporting);

            ExportCommand = new DelegateCommand<IClosable>(async (x) =>
            {
                // The setter re-queries all three commands, so the window cannot be browsed,
                // cancelled or exported again while the background write runs; on success the flag
                // stays set because the window is closed.
                Exporting = true;

                try
                {
                    // Targets are matched by display name rather than by ID; of several targets with
                    // the selected name, which the list shows alike, the first is exported.
                    var selectedTarget = targets.First(y => y.Value.Name == _selectedTarget).Value;
                    var workoutTemplateIDs = modelFactory.GlobalModel.TrTDataProvider.getTEIDForZiel(selectedTarget.ID);
                    var workouts = modelFactory.GlobalModel.TrTDataProvider.getTrainingsEinheit(true);
                    var linksBetweenWorkoutAndTargetDefiniton = modelFactory.GlobalModel.TrTDataProvider.GetAllZielTELinks();
                    var templates = modelFactory.GlobalModel.TrTDataProvider.getUEbungsvorlage();

                    // All workouts are loaded, and only those whose ID is in workoutTemplateIDs
                    // are converted, each with its own exercise list. The array is built before
                    // Task.Run, so every data provider call happens on the calling thread and the
                    // task only writes.
                    var exportWorkoutTemplates = workouts.Values.Where(y => workoutTemplateIDs.Contains(y.ID)).Select(y => ExportService.CreateExportWorkout(y,
                        modelFactory.GlobalModel.TrTDataProvider.getUEbungsListe(y.ID), linksBetweenWorkoutAndTargetDefiniton, null, true)).ToArray();

                    // An exception thrown inside the task is rethrown at this await and handled by
                    // the catch below.
                    await Task.Run(() =>
                    {
                        // FileMode.Create replaces an existing file; the save dialog asks before
                        // one is picked.
                        using (var fileWritter = File.Open(_fileName, FileMode.Create))
                        using (var targetArchive = new ZipArchive(fileWritter, ZipArchiveMode.Create))
                        {
                            // The single definition is wrapped in a one-element array, so this
                            // entry holds a list like the other JSON entries.
                            ExportService.WriteObjectToZipAsJson(targetArchive, "targetDefinition.json", new[] { ExportService.CreateExportTargetDefinition(selectedTarget) });

                            ExportService.WriteObjectToZipAsJson(targetArchive, "workoutTemplates.json", exportWorkoutTemplates);
              
                            // Template IDs are gathered over all exported workouts, deduplicated,
                            // and Guid.Empty is dropped; for example, workouts referencing {A, B}
                            // and {B, Empty} yield [A, B].
                            var allNeededExerciseTemplatesIDs = exportWorkoutTemplates.SelectMany(y => y.Exercises.Select(z => z.TemplateID)).Distinct().Where(y => y != Guid.Empty).ToArray();
                            // The dictionary indexer throws for an ID missing from templates,
                            // which aborts the export and shows the message from the catch.
                            var allNeededExerciseTemplates = allNeededExerciseTemplatesIDs.Select(y => templates[y]).ToArray();                        
                            ExportService.WriteObjectToZipAsJson(targetArchive, "exerciseTemplates.json", allNeededExerciseTemplates.Select(y => 
                                ExportService.CreateExportExerciseTemplate(y, false)));

                            foreach (var zielVorlage in allNeededExerciseTemplates)
                            {
                                // The video is looked up by the upper-cased template ID and stored
                                // at the archive root under that same name; templates without a
                                // file in the video path get no entry.
                                var videoFilename = zielVorlage.ID.ToString().ToUpper();
                                string realFileName = Path.Combine(App.GlobalModel.GetVideoPath(), videoFilename);
                                if (File.Exists(realFileName))
                                using (var entryStream = targetArchive.CreateEntry(videoFilename, CompressionLevel.Fastest).Open())
                                using (var videoStream = File.OpenRead(realFileName))                            
                                        videoStream.CopyTo(entryStream);
                            }                          
                        }
                    });

                    // This runs after the using blocks have disposed the archive, so the zip is
                    // complete before the window closes.
                    x.Close();
                }
                catch (Exception ex)
                {
                    // Resetting the flag enables the commands again, so the user can retry after
                    // reading the message.
                    Exporting = false;
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }, x => !string.IsNullOrWhiteSpace(_fileName) && !string.IsNullOrWhiteSpace(_selectedTarget) && !_exporting && IsWritable(_fileName));

            CancelCommand = new DelegateCommand<IClosable>(x => x.Close(), x => !_exporting);            
        }

        public string Error => string.Empty;
        /// <summary>
        /// An empty file name is reported before writability is checked, and null means the
        /// property is valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(FileName))
                {
                    if (string.IsNullOrWhiteSpace(_fileName))
                    {
                        return Strings.ExportSystemVorlagenViewModel_Error_NoFileName;
                    }
                    else if (!IsWritable(_fileName))
                    {
                        return Strings.ExportSystemVorlagenViewModel_Error_FileNotWritable;
                    }
                }
                if (columnName == nameof(SelectedTarget))
                {
                    if (string.IsNullOrWhiteSpace(_selectedTarget))
                    {
                        return Strings.ExportSystemVorlagenViewModel_Error_KeinZiel;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Writability is probed by creating a randomly named file in the target's directory with
        /// DeleteOnClose, so the probe is removed on dispose. Any exception, such as a missing
        /// directory or denied access, yields false. Only the directory is tested, not the target
        /// file.
        /// </summary>
        private bool IsWritable(string path)
        {
            try
            {
                using (File.Create(Path.Combine(Path.GetDirectoryName(path) ?? string.Empty, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                { }
                return true;
            }
            catch
            {
                return false;
            }
        }

		bool _exporting = false;
		public bool Exporting
		{
			get { return _exporting; }
			private set
			{
                // SetValue returns true only when the value changes, so the commands are
                // re-queried only when the flag flips.
                if( SetValue( ref _exporting, value ) )
                {
                    ExportCommand.RaiseCanExecuteChanged();
                    BrowseCommand.RaiseCanExecuteChanged();
                    CancelCommand.RaiseCanExecuteChanged();
                }
			}
		}

        string _selectedTarget;
        public IReadOnlyList<string> Targets { get; }
        public string SelectedTarget
        {
            get => _selectedTarget;
            set
            {
                // Only ExportCommand's can-execute depends on the selection.
                if (SetValue(ref _selectedTarget, value))
                {
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// DateTime.Now is formatted without ':' or '/', which are invalid in file names; IsWritable
        /// only tests the directory, so that would not be caught here.
        /// </summary>
        private string _fileName = Path.Combine(Environment.CurrentDirectory, $"Trainingsvorlagen_{DateTime.Now:yyyy-MM-dd_HH-mm}.zip");
        public string FileName
        {
            get => _fileName;
            set
            {
                if(SetValue(ref _fileName, value))
                {
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DelegateCommand BrowseCommand { get; }
        public DelegateCommand<IClosable> ExportCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }
        
    }
}
