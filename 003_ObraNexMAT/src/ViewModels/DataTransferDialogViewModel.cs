/*
 * Drives a dialog that copies one athlete's training units, appointments and phases from a date
 * window to other athletes, shifted so the window begins at an insert date. The constructor loads
 * all athletes, groups and subgroups once. The group and subgroup filter properties then rebuild
 * the Persons list through UpdatePersons, which keeps existing entries and watches them so
 * OkCommand's enabled state follows the selection. The count texts query the training database on
 * every read. OkCommand runs TransferData, which for each selected person optionally clears the
 * target span, trims overlapping phases, adds shifted copies and copies manual weekly targets,
 * then releases the person's models and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.ViewModels
{
  internal class DataTransferDialogViewModel : BindableBase
  {
#pragma warning disable CS0467
    /// <summary>
    /// Initial checkbox values come from application settings, while _transferPhasen and
    /// _replaceAtTarget always start false.
    /// </summary>
    private bool _transferTrainingseinheiten = Properties.Settings.Default.TransferDialog_TransferTrainingseinheiten;
    private bool _transferTermine = Properties.Settings.Default.TransferDialog_TransferTermine;
    private bool _transferPhasen;
    private bool _addToTarget = Properties.Settings.Default.TransferDialog_AddToTarget;
    private bool _replaceAtTarget;
#pragma warning restore CS0467

    private readonly AthletTrainingMainModel _sourceTrainingMainModel;
    private DateTime _startDate;
    private DateTime _endDate;

    private readonly IDBTrTInterface _trainingDatabase;

    /// <summary>
    /// Target start of the copy; it starts equal to the start date, so the initial shift is zero.
    /// </summary>
    private DateTime _insertDate;
    /// <summary>
    /// Loaded once in the constructor and never refreshed while the dialog is open; the
    /// dictionaries are keyed by ID, so ToDictionary throws on a duplicate ID.
    /// </summary>
    private readonly IReadOnlyCollection<Personendaten> _allAthletes;
    private readonly IReadOnlyDictionary<Guid, MLDGroup> _allGroups;
    private readonly IReadOnlyDictionary<Guid, MLDSubGroup> _allSubGroups;

    /// <summary>
    /// Both selections hold names, not IDs; null stands for "all".
    /// </summary>
    private string _selectedGroup;
    private string _selectedSubGroup;
    private bool _allGroupsSelected = Properties.Settings.Default.TransferDialog_AllGroups;
    private bool _allSubGroupsSelected = Properties.Settings.Default.TransferDialog_AllSubGroups;
    private readonly ModelFactory _modelFactory;

    public DataTransferDialogViewModel(AthletTrainingMainModel sourceTrainingMainModel, DateTime startDate, DateTime endDate, IDBMATInterface database, IDBTrTInterface trainingDatabase, ModelFactory modelFactory)
    {
      this._sourceTrainingMainModel = sourceTrainingMainModel;

      this._startDate = startDate;
      this._endDate = endDate;

      this._trainingDatabase = trainingDatabase;
      this._modelFactory = modelFactory;

      this._insertDate = startDate;

      this._allAthletes = database.getAthlets();
      this._allGroups = database.getGroups().ToDictionary(x => x.GroupID, x => x);
      this._allSubGroups = database.getSubGroups().ToDictionary(x => x.SubGroupId, x => x);

      // Single throws unless the source athlete occurs exactly once, and the two dictionary
      // lookups below throw if its subgroup or that subgroup's group is missing.
      var sourceAthlete = this._allAthletes.Single(x => x.ID == sourceTrainingMainModel.AthletId);
      this.SourceAthleteName = string.Format(Strings.DataTransferDialogViewModel_Name, sourceAthlete.Vorname, sourceAthlete.Nachname);
      this.SourceAthleteSubGroup = this._allSubGroups[sourceAthlete.SubGroupID].Name;
      this.SourceAthleteGroup = this._allGroups[this._allSubGroups[sourceAthlete.SubGroupID].GroupID].Name;

      this.Persons = new ObservableCollection<SelectablePersonViewModel>();
      this.CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
      // When any transfer flag is set, OK needs at least one selected person; with no flag set it
      // stays enabled.
      this.OkCommand = new DelegateCommand<IClosable>(this.TransferData, x => (this._transferTrainingseinheiten || this._transferTermine || this._transferPhasen) ? this.Persons.Any(y => y.IsSelected) : true);

      // Fills the list before the dialog is shown, using the filter flags read from settings.
      this.UpdatePersons();

    }

    public string SourceAthleteName { get; }
    public string SourceAthleteGroup { get; }
    public string SourceAthleteSubGroup { get; }

    /// <summary>
    /// Distinct, because several groups may share a name and the filter compares names.
    /// </summary>
    public IEnumerable<string> Groups => this._allGroups.Values.Select(x => x.Name).Distinct();
    public string SelectedGroup
    {
      get => this._selectedGroup;
      set
      {
        // The "all" flag is set before SetValue so that SubGroups and the auto-selection below
        // already see the new mode.
        this._allGroupsSelected = value == null;
        this.RaisePropertyChanged(nameof(this.AllGroups));

        // On a real change the subgroup is auto-picked when exactly one name remains, otherwise it
        // is reset to all; either way that setter rebuilds the person list. For example, if a
        // group has only subgroup "A", then "A" is selected.
        if (this.SetValue(ref this._selectedGroup, value))
          this.SelectedSubGroup = this.SubGroups.Count() == 1 ? this.SubGroups.Single() : null;
        this.RaisePropertyChanged(nameof(this.SubGroups));
      }
    }

    /// <summary>
    /// All subgroup names in "all groups" mode, otherwise only those whose group name equals the
    /// selection; the group lookup throws for a subgroup whose group is not loaded.
    /// </summary>
    public IEnumerable<string> SubGroups => this._allSubGroups.Where(x => this._allGroupsSelected || this._allGroups[x.Value.GroupID].Name == this._selectedGroup).Select(x => x.Value.Name).Distinct();
    public string SelectedSubGroup
    {
      get => this._selectedSubGroup;
      set
      {
        this._allSubGroupsSelected = value == null;
        this.RaisePropertyChanged(nameof(this.AllSubGroups));

        this.SetValue(ref this._selectedSubGroup, value);
        // Rebuilds even when the value is unchanged, because the "all" flag above may still have
        // changed.
        this.UpdatePersons();
      }
    }

    public ObservableCollection<SelectablePersonViewModel> Persons { get; }

    /// <summary>
    /// A change resets SelectedGroup through its setter, which also recomputes subgroups. The list
    /// is rebuilt in any case.
    /// </summary>
    public bool AllGroups
    {
      get => this._allGroupsSelected;
      set
      {
        if (this.SetValue(ref this._allGroupsSelected, value))
          this.SelectedGroup = null;
        this.UpdatePersons();
      }
    }

    /// <summary>
    /// A change resets SelectedSubGroup, whose setter rebuilds the list; an unchanged value does
    /// nothing.
    /// </summary>
    public bool AllSubGroups
    {
      get => this._allSubGroupsSelected;
      set
      {
        if (this.SetValue(ref this._allSubGroupsSelected, value))
          this.SelectedSubGroup = null;
      }
    }

    /// <summary>
    /// OK's enabled state depends on the three transfer flags, so each of their setters re-queries
    /// it.
    /// </summary>
    public bool TransferTrainingseinheiten
    {
      get => this._transferTrainingseinheiten;
      set
      {
        var result = this.SetValue(ref this._transferTrainingseinheiten, value);
        this.OkCommand.RaiseCanExecuteChanged();
      }
    }

    public bool TransferTermine
    {
      get => this._transferTermine;
      set
      {
        var result = this.SetValue(ref this._transferTermine, value);
        this.OkCommand.RaiseCanExecuteChanged();
      }
    }

    public bool TransferPhasen
    {
      get => this._transferPhasen;
      set
      {
        var result = this.SetValue(ref this._transferPhasen, value);
        this.OkCommand.RaiseCanExecuteChanged();
      }
    }

    public bool AddToTarget
    {
      get => this._addToTarget;
      set
      {
        var result = this.SetValue(ref this._addToTarget, value);
      }
    }

    /// <summary>
    /// Read by TransferData to delete target training units and appointments in the shifted span
    /// before copying.
    /// </summary>
    public bool ReplaceAtTarget
    {
      get => this._replaceAtTarget;
      set
      {
        var result = this.SetValue(ref this._replaceAtTarget, value);
      }
    }

    /// <summary>
    /// Stored as midnight of the chosen day. The count properties are raised because they query the
    /// database on read. The list is rebuilt because excluding the source athlete depends on start
    /// versus insert date.
    /// </summary>
    public DateTime StartDate
    {
      get => this._startDate;
      set
      {
        if (this.SetValue(ref this._startDate, value.Date))
        {
          this.RaisePropertyChanged(nameof(this.TrainingseinheitenText));
          this.RaisePropertyChanged(nameof(this.TrainingseinheitenCount));
          this.RaisePropertyChanged(nameof(this.TermineText));
          this.RaisePropertyChanged(nameof(this.TermineCount));
          this.RaisePropertyChanged(nameof(this.PhasenText));
          this.RaisePropertyChanged(nameof(this.PhasenCount));
          this.UpdatePersons();
        }
      }
    }

    /// <summary>
    /// Stored as the last moment of the chosen day so the whole end day falls inside the window;
    /// the person list does not depend on it.
    /// </summary>
    public DateTime EndDate
    {
      get => this._endDate;
      set
      {
        if (this.SetValue(ref this._endDate, ModelTools.getLastMomentOfDay(value)))
        {
          this.RaisePropertyChanged(nameof(this.TrainingseinheitenText));
          this.RaisePropertyChanged(nameof(this.TrainingseinheitenCount));
          this.RaisePropertyChanged(nameof(this.TermineText));
          this.RaisePropertyChanged(nameof(this.TermineCount));
          this.RaisePropertyChanged(nameof(this.PhasenText));
          this.RaisePropertyChanged(nameof(this.PhasenCount));
        }
      }
    }

    /// <summary>
    /// Stored with any time of day. That time goes into the shift, and its day decides whether the
    /// source athlete is offered.
    /// </summary>
    public DateTime InsertDate
    {
      get => this._insertDate;
      set
      {
        if (this.SetValue(ref this._insertDate, value))
          this.UpdatePersons();
      }
    }

    /// <summary>
    /// Each read queries the database, and each Text property reads its Count again, so every
    /// binding refresh issues a query filtered by the type ID from settings.
    /// </summary>
    public int TrainingseinheitenCount => this._trainingDatabase.getPersonTermine(this._sourceTrainingMainModel.AthletId, this._startDate, this._endDate, Properties.Settings.Default.DBTrTTerminType_Training_ID).Count;

    public string TrainingseinheitenText => string.Format(Strings.DataTransferDialogViewModel_TrainingseinheitenText, this.TrainingseinheitenCount);

    public int TermineCount => this._trainingDatabase.getPersonTermine(this._sourceTrainingMainModel.AthletId, this._startDate, this._endDate, Properties.Settings.Default.DBTrTTerminType_Termin_ID).Count;

    public string TermineText => string.Format(Strings.DataTransferDialogViewModel_TermineText, this.TermineCount);

    public int PhasenCount => this._trainingDatabase.getPersonTermine(this._sourceTrainingMainModel.AthletId, this._startDate, this._endDate, Properties.Settings.Default.DBTrTTerminType_Phase_ID).Count;

    public string PhasenText => string.Format(Strings.DataTransferDialogViewModel_PhasenText, this.PhasenCount);

    public DelegateCommand<IClosable> OkCommand { get; }
    public DelegateCommand<IClosable> CancelCommand { get; }

    private void UpdatePersons()
    {
      // IDs that pass the current filter; entries outside this set are removed afterwards.
      var wantedPersons = new HashSet<Guid>();

      // Filtering is by group and subgroup names rather than IDs, so every subgroup with the
      // chosen name is included. An athlete whose subgroup is unknown passes only an "all" filter.
      foreach (var person in this._allAthletes.Where(x => this._allGroupsSelected || this._allSubGroups.TryGetValue(x.SubGroupID, out var subGroup) && this._allGroups[subGroup.GroupID].Name == this._selectedGroup)
        .Where(x => this._allSubGroupsSelected || this._allSubGroups.TryGetValue(x.SubGroupID, out var subGroup) && subGroup.Name == this._selectedSubGroup))
      {
        // The source athlete is offered as a target only when the copy would land on a different
        // day than the source window.
        if (person.ID == this._sourceTrainingMainModel.AthletId && this._startDate.Date == this._insertDate.Date)
          continue;
        wantedPersons.Add(person.ID);
        // Existing entries are kept, so their IsSelected state survives a refilter.
        if (this.Persons.FirstOrDefault(x => x.ID == person.ID) != null)
          continue;

        var vm = new SelectablePersonViewModel(person);
        vm.PropertyChanged += this.OnPersonPropertyChanged;
        this.Persons.Add(vm);
      }
      // ToArray snapshots the stale entries so that removing them does not change the collection
      // being enumerated; each one is unsubscribed as it leaves.
      foreach (var personViewModel in this.Persons.Where(x => (wantedPersons.Contains(x.ID) ? 1 : 0) == 0).ToArray())
      {
        var removeResult = this.Persons.Remove(personViewModel);
        personViewModel.PropertyChanged -= this.OnPersonPropertyChanged;
      }
      // Called directly with nulls to re-evaluate OK after the list changed.
      this.OnPersonPropertyChanged(null, null);
    }

    /// <summary>
    /// Any property change on a person entry, including its selection, re-queries OK's enabled
    /// state.
    /// </summary>
    private void OnPersonPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      this.OkCommand.RaiseCanExecuteChanged();
    }

    private void TransferData(IClosable dialog)
    {
      // The source data is read once before the loop, and each target receives the same set. Only
      // manually set weekly targets are copied.
      var sourceTrainings = this._sourceTrainingMainModel.AthletTrTermin.getTrainingEinheitModelListFromTo(this._startDate, this._endDate, true);
      var sourceZyklusAnpassung = this._trainingDatabase.getSollTrainingsVorgabenByPersonID(this._sourceTrainingMainModel.AthletId, this._startDate, this._endDate).Where(x => x.Manuell).ToArray();

      var sourceTermine = this._sourceTrainingMainModel.AthletTrTermin.getTerminModelList(this._startDate, this._endDate).Where(x => x.TerminType == Properties.Settings.Default.DBTrTTerminType_Termin_ID).ToArray();
      var sourcePhasen = this._sourceTrainingMainModel.AthletTrTermin.getTerminModelList(this._startDate, this._endDate).Where(x => x.TerminType == Properties.Settings.Default.DBTrTTerminType_Phase_ID).ToArray();

      // Example: start on the 3rd at 00:00 and insert on the 10th at 00:00 give a shift of seven
      // days, so an entry on the 5th lands on the 12th.
      var shiftDays = this._insertDate - this._startDate;
      foreach (var person in this.Persons.Where(x => x.IsSelected))
      {
        // These models come from the factory per person and are handed back at the end of the
        // iteration.
        var personData = this._modelFactory.GetAthletDataModel(person.ID);
        var personTrMain = this._modelFactory.GetAthletTrainingMainModel(person.ID, Guid.Empty);

        // Replace mode clears only training units and appointments. Phases are trimmed below
        // whether or not this flag is set.
        if (this._replaceAtTarget)
        {
          if (this._transferTrainingseinheiten)
          {
            foreach (var sourceTraining in personTrMain.AthletTrTermin.getTrainingEinheitModelListFromTo(this._startDate + shiftDays, this._endDate + shiftDays, true))
              personTrMain.removeTEMFromTermin(sourceTraining);
          }
          if (this._transferTermine)
          {
            // ToArray keeps the deletions from disturbing the enumeration.
            foreach (var sourceTermin in personTrMain.AthletTrTermin.getTerminModelList(this._startDate + shiftDays, this._endDate + shiftDays).Where(x => x.TerminType == Properties.Settings.Default.DBTrTTerminType_Termin_ID).ToArray())
              personTrMain.AthletTrTermin.deleteTermin(sourceTermin.Termin, true);
          }
        }

        if (this._transferPhasen)
        {
          foreach (var sourcePhase in sourcePhasen)
          {
            // Target phases are looked up over the source phase's shifted dates, so trimming applies
            // to the span where the copy lands.
            var shiftedAnfang = sourcePhase.Anfang + shiftDays;
            var shiftedEnde = sourcePhase.Ende + shiftDays;
            // Target phases overlapping the span where this copy will land, read directly from the
            // database.
            var personPhasen = this._trainingDatabase.getPersonTermine(person.ID, shiftedAnfang, shiftedEnde, Properties.Settings.Default.DBTrTTerminType_Phase_ID);

            // Phases lying wholly inside the shifted span, compared by day, are deleted.
            foreach (var containedPhase in personPhasen.Where(x => x.Anfang.Date >= shiftedAnfang.Date && x.Ende.Date <= shiftedEnde.Date).ToArray())
              this._trainingDatabase.deleteTermin(containedPhase.ID);

            // Phases that start earlier end at the shifted start day. A phase covering the whole
            // span is shortened only here. For example, 1st–30th against a copy at 10th–20th
            // becomes 1st–10th, and the next loop then sees the new end and skips it.
            foreach (var coverStartingPhase in personPhasen.Where(x => x.Anfang.Date < shiftedAnfang.Date).ToArray())
            {
              coverStartingPhase.Ende = shiftedAnfang.Date;
              var result = this._trainingDatabase.updateTermin(coverStartingPhase);
            }
            // Phases that end later now start at the shifted end day.
            foreach (var coverEndingPhase in personPhasen.Where(x => x.Ende.Date > shiftedEnde.Date).ToArray())
            {
              coverEndingPhase.Anfang = shiftedEnde.Date;
              this._trainingDatabase.updateTermin(coverEndingPhase);
            }
            // The copy takes the source phase's data with the target person and both dates moved
            // by the shift.
            personTrMain.AthletTrTermin.addTermin(new ObraNex.Data.ORM.Termin(sourcePhase.Termin) { PersonenID = person.ID, Anfang = sourcePhase.Anfang + shiftDays, Ende = sourcePhase.Ende + shiftDays }, true);
          }
        }

        if (this._transferTrainingseinheiten)
        {
          // Each source training unit is added at its planned time plus the shift.
          foreach (var sourceTraining in sourceTrainings)
            personTrMain.addTEMToTermin(sourceTraining, sourceTraining.PlanedDateTime + shiftDays, TimeSpan.FromMinutes(30), person.ID != this._sourceTrainingMainModel.AthletId, false, Guid.Empty);

          // The target's existing weekly targets in the shifted window are updated when they
          // match, instead of adding a duplicate.
          var personSVT = this._trainingDatabase.getSollTrainingsVorgabenByPersonID(person.ID, this._startDate + shiftDays, this._endDate + shiftDays);
          foreach (var svt in sourceZyklusAnpassung)
          {
            // Validity is widened to whole weeks around the shifted dates, ending 5 ms before the
            // week's last moment. A target record matches only if both bounds are exactly equal;
            // otherwise a new record with a fresh ID is created.
            var shiftedSourceValidTo = ModelTools.getLastMomentOfWeek(svt.GueltigBis + shiftDays).AddMilliseconds(-5);
            var shiftedSourceValidFrom = ModelTools.getFirstDayOfWeek(svt.GueltigVon + shiftDays);
            var targetSVT = personSVT.FirstOrDefault(x => x.GueltigVon == shiftedSourceValidFrom && x.GueltigBis == shiftedSourceValidTo);
            if (targetSVT == null)
              targetSVT = new SollTrainingsVorgabenTab() { ID = Guid.NewGuid(), PersonID = person.ID, GueltigVon = shiftedSourceValidFrom, GueltigBis = shiftedSourceValidTo };
            targetSVT.ZyklusAnpassung = svt.ZyklusAnpassung;
            targetSVT.SollKraftAnteil = svt.SollKraftAnteil;
            targetSVT.SollKAAnteil = svt.SollKAAnteil;
            targetSVT.SollAusdauerAnteil = svt.SollAusdauerAnteil;
            targetSVT.SollAGTAnteil = svt.SollAGTAnteil;
            // The extra share and category are copied only when the target record already has a
            // non-empty extra category.
            if (targetSVT.SollExtraKatID != Guid.Empty)
            {
              targetSVT.SollExtraAnteil = svt.SollExtraAnteil;
              targetSVT.SollExtraKatID = svt.SollExtraKatID;
            }
            // Copies are stored as not manual, so they are not picked up as manual sources in
            // later transfers.
            targetSVT.Manuell = false;
            targetSVT.TrainingsTage = svt.TrainingsTage;
            targetSVT.Details = svt.Details;
            var targetSVTVM = new SollTrainingsVorgabeModel(this._modelFactory.TrTCommonData, this._modelFactory, targetSVT);
            // The category distribution is scaled to CombinedWE only when that is positive; the
            // record is saved either way.
            if (targetSVTVM.CombinedWE > 0)
              targetSVTVM.SollKategorieVerteilung.ScaleToSum(targetSVTVM.CombinedWE);
            targetSVTVM.saveToDB();
          }
        }
        if (this._transferTermine)
        {
          foreach (var sourceTermin in sourceTermine)
            personTrMain.AthletTrTermin.addTermin(new ObraNex.Data.ORM.Termin(sourceTermin.Termin) { PersonenID = person.ID, Anfang = sourceTermin.Anfang + shiftDays, Ende = sourceTermin.Ende + shiftDays }, true);
        }

        // After the notification, both models are removed from the factory so later requests do
        // not reuse them.
        personTrMain.CreateUpdateNotification();
        this._modelFactory.removeAthletTrainingMainModel(personTrMain);
        this._modelFactory.removeAthletDataModel(personData);
      }

      // Closes only after every selected person is processed; an exception partway through leaves
      // earlier targets already changed.
      dialog.Close();
    }
  }
}
