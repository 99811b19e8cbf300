/*
 * Loads target definitions, workout templates and exercise templates from a zip archive when
 * constructed, and lists each target with its template count. On import it writes them through the
 * data provider and then reloads caches and base data. The archive is opened twice: once to read
 * the JSON lists, and again during import because exercise template import receives the open
 * archive. The Overwrite flag, read at import time, decides whether records already in the
 * provider are considered.
 */
using DevExpress.Mvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    class ImportWorkoutTemplatesViewModel : BindableBase
    {
        public IReadOnlyList<string> Targets { get; }
        public string Path { get; }

        private bool _overwrite;
        public bool Overwrite { get => _overwrite; set => SetValue(ref _overwrite, value); }

        public DelegateCommand<IClosable> ImportCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }

        public ImportWorkoutTemplatesViewModel(ModelFactory modelFactory, string path)
        {
            _overwrite = false;

            Path = path;

            IReadOnlyList<ExportWorkout> workoutTemplates;
            IReadOnlyList<ExportTargetDefinition> targets;
            IReadOnlyList<ExportExerciseTemplate> exerciseTemplates;

            using (var fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var archive = new ZipArchive(fileStream))
            {
                targets = ReadList<ExportTargetDefinition>(archive, "targetDefinition.json");
                workoutTemplates = ReadList<ExportWorkout>(archive, "workoutTemplates.json");
                exerciseTemplates = ReadList<ExportExerciseTemplate>(archive, "exerciseTemplates.json");
            }

            // Each entry counts the workout templates whose TargetIDs include the target's ID, and
            // a null TargetIDs counts as not matching. For example, a target listed by two of
            // three templates shows 2.
            Targets = targets.Select(x => String.Format(Strings.ImportWorkoutTemplatesViewModel_Ziel, x.Name, workoutTemplates.Count(y => y.TargetIDs?.Contains(x.ID) ?? false))).ToArray();

            ImportCommand = new DelegateCommand<IClosable>(x =>
            {
                // Target definitions are imported unconditionally, whatever Overwrite is set to.
                ImportService.ImportTargetDefinitons(targets, modelFactory.GlobalModel.TrTDataProvider);

                // With Overwrite on, an empty dictionary is used, so no incoming template is
                // treated as already existing.
                var existingExerciseTemplates = !_overwrite ? modelFactory.GlobalModel.TrTDataProvider.getUEbungsvorlage() : new Dictionary<Guid, ObraNex.Data.ORM.UEbungsVorlage>();
                using (var fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var archive = new ZipArchive(fileStream))
                {
                    // A template passes if it already exists with the same System flag, or if it
                    // is new and not a system template. For example, an existing system template
                    // arriving with System false is skipped. With Overwrite on, only non-system
                    // templates pass.
                    foreach (var exerciseTemplate in exerciseTemplates.Where(y =>
                          (existingExerciseTemplates.ContainsKey(y.ID) && existingExerciseTemplates[y.ID].System == y.System) ||
                          (!existingExerciseTemplates.ContainsKey(y.ID) && !y.System)))
                    ImportService.ImportExerciseTemplate(exerciseTemplate, modelFactory.GlobalModel.TrTDataProvider, archive);
                    // Called with the full exercise list and the existing-template dictionary, not
                    // with the filtered set.
                    ImportService.AddImages(exerciseTemplates, existingExerciseTemplates, modelFactory.GlobalModel.TrTDataProvider);
                }

                // Follows the same rule as exercise templates; the ternary is written in reverse
                // order but has the same effect.
                var existingWorkoutTemplates = _overwrite ? new Dictionary<Guid, ObraNex.Data.ORM.Trainingseinheit>() : modelFactory.GlobalModel.TrTDataProvider.getTrainingsEinheit(true);
                foreach (var workoutTemplate in workoutTemplates.Where(y =>
                        (existingWorkoutTemplates.ContainsKey(y.ID) && existingWorkoutTemplates[y.ID].System == y.System) ||
                        (!existingWorkoutTemplates.ContainsKey(y.ID) && !y.System)))
                    ImportService.ImportWorkout(workoutTemplate, modelFactory.GlobalModel.TrTDataProvider);

                // Caches are rebuilt only after all writes so that they include the imported
                // records.
                modelFactory.TrTEMCache.initCache();
                modelFactory.TrTCommonData.readBaseData();

                x.Close();
            });
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
        }

        [Localizable(false)]
        private static IReadOnlyList<T> ReadList<T>(ZipArchive archive, string entryName)
        {
            try
            {
                using (var stream = archive.Entries.Single(x => x.Name == entryName).Open())
                using (var reader = new StreamReader(stream))
                    return JsonConvert.DeserializeObject<T[]>(reader.ReadToEnd());
            }
            catch
            {
                return new T[0];
            }
        }
    }
}
