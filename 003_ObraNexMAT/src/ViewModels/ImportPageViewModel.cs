/*
 * Runs a bulk import into the training and test database and reports progress for the UI. The
 * constructor fixes the totals from the persons selected at that moment. Import first adds shared
 * reference data and templates on the UI thread, then optionally stores group training settings,
 * and then imports each selected person in turn on the calling thread. Per-person work goes to
 * ImportService.ImportSingle, whose callbacks raise the Completed counters through the dispatcher.
 * After each person, the athlete models that are already loaded are refreshed so open views show
 * the new data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.ViewModels
{
  /// <summary>
  /// The progress counters are bindable through BindableBase.SetValue, which raises PropertyChanged
  /// on change; their setters are private, so only Import moves them.
  /// </summary>
  internal class ImportPageViewModel : BindableBase
  {
    private readonly ModelFactory _modelFactory;
    private readonly IReadOnlyList<ImportPersonViewModel> _personViewModels;
    private int _completedPersons;
    private int _completedTests;
    private int _completedTrainings;
    private string _currentPerson;

    public ImportPageViewModel(ModelFactory modelFactory, IReadOnlyList<ImportPersonViewModel> personViewModels)
    {
      _modelFactory = modelFactory;
      _personViewModels = personViewModels;
      // The totals count only the persons selected at construction and are not recomputed, while
      // Import filters on IsSelected again when it runs.
      TotalPersons = personViewModels.Count(x => x.IsSelected);
      TotalTests = personViewModels.Where(x => x.IsSelected).Sum(x => x.Tests);
      TotalTrainings = personViewModels.Where(x => x.IsSelected).Sum(x => x.Trainings);
    }

    public int TotalPersons { get; }

    public int CompletedPersons
    {
      get { return _completedPersons; }
      private set { SetValue(ref _completedPersons, value); }
    }

    public int TotalTests { get; }

    public int CompletedTests
    {
      get { return _completedTests; }
      private set { SetValue(ref _completedTests, value); }
    }

    public int TotalTrainings { get; }

    public int CompletedTrainings
    {
      get { return _completedTrainings; }
      private set { SetValue(ref _completedTrainings, value); }
    }

    public string CurrentPerson
    {
      get { return _currentPerson; }
      private set { SetValue(ref _currentPerson, value); }
    }

    /// <summary>
    /// Runs synchronously, and each Dispatcher.Invoke blocks until the UI thread has done its part.
    /// Cancellation is checked before each person and is also passed into ImportSingle; it ends the
    /// method with OperationCanceledException, and nothing here rolls back the persons already
    /// imported.
    /// </summary>
    public void Import(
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
      List<LogEntry> log,
      Action<Guid> onPersonCreated,
      bool clearCalendar,
      bool importGruppeneinstellungen,
      bool importTraining,
      CancellationToken stopImportToken)
    {
      // The reference data and templates are written in one UI-thread block, before any person is
      // imported.
      Application.Current.Dispatcher.Invoke(() =>
      {
        if (importTraining == true)
        {
          ImportExecutions(executions);
          ImportMotivities(motivities);
          ImportDevices(devices);
          ImportCategories(categories);
          ImportTranslations(translations);
          ImportService.ImportTargetDefinitons(targetDefinitions, _modelFactory.GlobalModel.TrTDataProvider);
          // Weight-bearing ranges carry a CategoryID and are added after categories.
          ImportWeightBearingRanges(weightBearingRanges);

          // The existing IDs are read before the import, so templates already in the database are
          // left untouched; AddImages receives this pre-import dictionary as well.
          var existingExerciseTemplates = _modelFactory.GlobalModel.TrTDataProvider.getUEbungsvorlage();
          foreach (var exerciseTemplate in exerciseTemplates.Where(x => !existingExerciseTemplates.ContainsKey(x.ID)))
            ImportService.ImportExerciseTemplate(exerciseTemplate, _modelFactory.GlobalModel.TrTDataProvider, null);
          ImportService.AddImages(exerciseTemplates, existingExerciseTemplates, _modelFactory.GlobalModel.TrTDataProvider);

          // Only workouts whose IDs are absent from this result are imported.
          var existingWorkoutTemplates = _modelFactory.GlobalModel.TrTDataProvider.getTrainingsEinheit(true);
          foreach (var workoutTemplate in workoutTemplates.Where(x => !existingWorkoutTemplates.ContainsKey(x.ID)))
          {
            var ok = ImportService.ImportWorkout(workoutTemplate, _modelFactory.GlobalModel.TrTDataProvider);
          }
        }
        // The group settings import is controlled on its own and runs even when importTraining is
        // false.
        if (importGruppeneinstellungen == true)
          ImportGruppeneinstellungen(gruppentrainingseinstellungen);
      });
      foreach (var personViewModel in _personViewModels.Where(x => x.IsSelected))
      {
        stopImportToken.ThrowIfCancellationRequested();
        CurrentPerson = personViewModel.Name;
        Trace.WriteLine($"{DateTime.Now} IMPORT {personViewModel.Name}");
        // Data calls the person's provider on each access, so it is read once here and reused for
        // the refreshes below.
        var data = personViewModel.Data;
        // This value is remembered so that the test counter can be set to an exact figure once the
        // person is finished.
        var oldCompletedTests = CompletedTests;
        ImportService.ImportSingle(
          data,
          _modelFactory.AthCommonDataModel,
          _modelFactory.GlobalModel.MATDataProvider,
          _modelFactory.GlobalModel.TrTDataProvider,
          log,
          () => Application.Current.Dispatcher.Invoke(() => CompletedPersons++),
          () => Application.Current.Dispatcher.Invoke(() => CompletedTests++),
          () => Application.Current.Dispatcher.Invoke(() => CompletedTrainings++),
          onPersonCreated,
          clearCalendar: clearCalendar,
          importTraining: importTraining,
          stopImportToken);
        // Must happen on main thread.
        Application.Current.Dispatcher.Invoke(() =>
        {
          // Only a model that is already loaded is refreshed; if none exists, nothing new is
          // loaded.
          var athletDataModel = _modelFactory.GetExistingAthletDataModel(data.ID);
          if (athletDataModel == null)
            return;
          athletDataModel.readTestsAndActionsFromDB();
        });
        // These two refreshes must also happen on main thread.
        Application.Current.Dispatcher.Invoke(() =>
        {
          // The null-conditional calls skip persons whose training models are not loaded.
          _modelFactory.GetExistingAthletTrainingDataModel(data.ID)?.init(data.ID, data.SubGroupId);
          _modelFactory.GetExistingAthletTrainingMainModel(data.ID)?.CreateUpdateNotification();
        });
        // Example: if CompletedTests is 5 and the person has 3 tests, the counter ends at 8,
        // whatever the callbacks counted for this person.
        CompletedTests = oldCompletedTests + personViewModel.Tests;
      }
    }

    /// <summary>
    /// Called from inside Import's UI-thread block, so the nested Dispatcher.Invoke runs inline on
    /// the same thread. The dictionary key serves as the athlete ID, and the loaded training model
    /// is re-initialised with Guid.Empty as its subgroup.
    /// </summary>
    private void ImportGruppeneinstellungen(IReadOnlyDictionary<Guid, ExportTrainingConfiguration> gruppentrainingseinstellungen)
    {
      foreach (var exportTrainingConfiguration in gruppentrainingseinstellungen)
      {
        var newtrainingsKonfiguration = ImportService.ReadExportTrainingConfiguration(exportTrainingConfiguration.Key, exportTrainingConfiguration.Value); 
        Application.Current.Dispatcher.Invoke(() =>
        {
          var existingSettings = _modelFactory.GlobalModel.TrTDataProvider.updateTrainingsKonfiguration(newtrainingsKonfiguration);
          var athletDataModel = _modelFactory.GetExistingAthletTrainingDataModel(exportTrainingConfiguration.Key);
          if (athletDataModel == null)
            return;
          athletDataModel.init(exportTrainingConfiguration.Key, Guid.Empty);
        });
      }
    }

    /// <summary>
    /// Like the other helpers below, this reads the existing keys once before the loop and creates
    /// only new IDs with DBWriteOpSelector.create. Two input items that share a new ID therefore
    /// both reach the create call.
    /// </summary>
    private void ImportTranslations(IReadOnlyList<ExportTranslation> translations)
    {
      var existingTranslations = _modelFactory.GlobalModel.TrTDataProvider.getUEbersetzung();
      foreach (var translation in translations.Where(x => !existingTranslations.ContainsKey(x.ID)))
      {
        _modelFactory.GlobalModel.TrTDataProvider.updateUEbersetzung(new UEbersetzung
        {
          ID = translation.ID,
          Name = translation.Name,
          Bereich1 = translation.Range1,
          Bereich2 = translation.Range2,
          Bereich3 = translation.Range3,
          Bereich4 = translation.Range4,
          Bereich5 = translation.Range5
        }, DBWriteOpSelector.create);
      }
    }

    /// <summary>
    /// Only categories whose IDs are missing are created; existing categories keep their stored
    /// values.
    /// </summary>
    private void ImportCategories(IReadOnlyList<ExportCategory> categories)
    {
      var existingCategories = _modelFactory.GlobalModel.TrTDataProvider.getKategorien();
      foreach (var category in categories.Where(x => !existingCategories.ContainsKey(x.ID)))
      {
        _modelFactory.GlobalModel.TrTDataProvider.updateKategorie(new Kategorien
        {
          ID = category.ID,
          Name = category.Name,
          WertEinheitType = category.ValueType,
          WertEinheit1Name = category.Value1Name,
          WertEinheit2Name = category.Value2Name,
          ZusatzEingabeNumName = category.ExtraNumberName,
          ZusatzEingabeTextName = category.ExtraTextName,
          Farbe = category.Color,
          Bild = category.Image,
          Darstellung = category.DisplayType,
          TEDarstellung = category.WorkoutDisplayType,
          TEDarstellungName = category.WorkoutDisplayName
        }, DBWriteOpSelector.create);
      }
    }

    /// <summary>
    /// The export's English-named fields are mapped one to one onto the stored record, including
    /// min, max and default per value.
    /// </summary>
    private void ImportWeightBearingRanges(IReadOnlyList<ExportWeightBearingRange> weightBearingRanges)
    {
      var existingWeightBearingRanges = _modelFactory.GlobalModel.TrTDataProvider.getBelastungsbereich();
      foreach (var range in weightBearingRanges.Where(x => !existingWeightBearingRanges.ContainsKey(x.ID)))
      {
        _modelFactory.GlobalModel.TrTDataProvider.updateBelastungsbereich(new Belastungsbereich
        {
          ID = range.ID,
          Name = range.Name,
          Beschreibung = range.Description,
          KategorieID = range.CategoryID,
          BereichID = range.TrainingRangeID,
          WertEinheitDivisor = range.ValueDivisor,
          WertEinheit1Min = range.Value1Min,
          WertEinheit1Max = range.Value1Max,
          WertEinheit1Default = range.Value1Default,
          WertEinheit2Min = range.Value2Min,
          WertEinheit2Max = range.Value2Max,
          WertEinheit2Default = range.Value2Default,
          ZusatzEingabeNumMin = range.ExtraMin,
          ZusatzEingabeNumMax = range.ExtraMax,
          ZusatzEingabeNumDefault = range.ExtraDefault
        }, DBWriteOpSelector.create);
      }
    }

    /// <summary>
    /// New devices are added by ID and name only.
    /// </summary>
    private void ImportDevices(IReadOnlyList<ExportReferencedName> devices)
    {
      var existingDevices = _modelFactory.GlobalModel.TrTDataProvider.getGeraet();
      foreach (var device in devices.Where(x => !existingDevices.ContainsKey(x.ID)))
        _modelFactory.GlobalModel.TrTDataProvider.AddGeraet(device.ID, device.Name);
    }

    private void ImportMotivities(IReadOnlyList<ExportReferencedName> motivities)
    {
      var existingMotivities = _modelFactory.GlobalModel.TrTDataProvider.getMotorik();
      foreach (var motorik in motivities.Where(x => !existingMotivities.ContainsKey(x.ID)))
        _modelFactory.GlobalModel.TrTDataProvider.AddMotorik(motorik.ID, motorik.Name);
    }

    private void ImportExecutions(IReadOnlyList<ExportReferencedName> executions)
    {
      var existingExecutions = _modelFactory.GlobalModel.TrTDataProvider.getAusführung();
      foreach (var execution in executions.Where(x => !existingExecutions.ContainsKey(x.ID)))
        _modelFactory.GlobalModel.TrTDataProvider.AddAusfuehrung(execution.ID, execution.Name);
    }
  }
}
