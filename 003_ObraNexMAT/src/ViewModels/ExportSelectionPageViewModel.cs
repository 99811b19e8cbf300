/*
 * Lets the user choose which athletes and which kinds of data to export, and over what date range.
 * Group and subgroup choices rebuild the shared Persons collection through UpdatePersons. Persons
 * passed in as preselected stay in the list whatever the filter. The handler subscribed to each
 * person's PropertyChanged, and most option setters, re-query every export command's CanExecute
 * and refresh AllPersons and the test count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
  internal class ExportSelectionPageViewModel : BindableBase
  {
    private readonly IReadOnlyCollection<AthletPersonData> _personModels;
    private readonly IReadOnlyCollection<ExportPersonViewModel> _preselectedPersons;
    private readonly DelegateCommand<IClosable>[] _exportCommands;
    private readonly IDBMATInterface _dataProvider;
    private string _selectedGroup;
    private string _selectedSubGroup;
    private bool _allGroups;
    private bool _allSubGroups;
    private DateTime _startDate;
    private DateTime _endDate;
    private bool _exportTests;
    private bool _exportLog;
    private bool _exportTraining;
    private bool _exportExerciseTemplateImages;
    private bool _exportPhases;
    private bool _exportGruppentermine;

    public ExportSelectionPageViewModel(IReadOnlyCollection<AthletPersonData> personModels, IEnumerable<AthletPersonData> preselectedPersons, ObservableCollection<ExportPersonViewModel> personViewModels, IDBMATInterface dataProvider, params DelegateCommand<IClosable>[] exportCommands)
    {
      _personModels = personModels;
      // Preselected persons are wrapped once and marked selected, and this array is kept so
      // UpdatePersons can recognise them by ID and never remove them.
      _preselectedPersons = preselectedPersons.Select(x => new ExportPersonViewModel(x, dataProvider) { IsSelected = true }).ToArray();
      _exportCommands = exportCommands;
      _dataProvider = dataProvider;
      // The default range covers seven days: the day ModelTools.getFirstDayOfWeek returns for
      // today, plus six more.
      _startDate = ModelTools.getFirstDayOfWeek(DateTime.Now);
      _endDate = ModelTools.getFirstDayOfWeek(DateTime.Now) + TimeSpan.FromDays(6);
      _exportTests = true;
      _exportLog = true;
      Persons = personViewModels;
      // Preselected persons are subscribed before being added, so toggling their selection updates
      // commands and counts like any other person.
      if (_preselectedPersons.Any())
        foreach (var preselectedPerson in _preselectedPersons)
        {
          preselectedPerson.PropertyChanged += OnPersonPropertyChanged;
          Persons.Add(preselectedPerson);
        }
    }

    public IEnumerable<string> Groups => _personModels.Select(x => x.Group).Distinct();

    public string SelectedGroup
    {
      get => _selectedGroup;
      set
      {
        // Picking a concrete group switches AllGroups off. That setter nulls SelectedGroup only if
        // AllGroups actually changed, and the new value is stored afterwards.
        if (value != null)
          AllGroups = false;
        if (SetValue(ref _selectedGroup, value))
          SelectedSubGroup = SubGroups.Count() is 1 ? SubGroups.Single() : null;
        RaisePropertyChanged(nameof(SubGroups));
      }
    }

    /// <summary>
    /// Reads the fields directly, so with AllGroups on it returns the subgroups of every group.
    /// </summary>
    public IEnumerable<string> SubGroups => _personModels.Where(x => _allGroups || x.Group == _selectedGroup).Select(x => x.SubGroup).Distinct();

    public string SelectedSubGroup
    {
      get => _selectedSubGroup;
      set
      {
        if (value != null)
          AllSubGroups = false;
        var x = SetValue(ref _selectedSubGroup, value);
        // UpdatePersons runs even when the value did not change.
        UpdatePersons();
      }
    }

    public ObservableCollection<ExportPersonViewModel> Persons { get; }

    public bool AllGroups
    {
      get => _allGroups;
      set
      {
        if (SetValue(ref _allGroups, value))
          SelectedGroup = null;
        UpdatePersons();
      }
    }

    public bool AllSubGroups
    {
      get => _allSubGroups;
      set
      {
        if (SetValue(ref _allSubGroups, value))
          SelectedSubGroup = null;
      }
    }

    public bool AllPersons
    {
      // An empty list reports false, so the select-all checkbox is unchecked while no person is
      // shown.
      get => Persons.Any() && Persons.All(x => x.IsSelected);
      set
      {
        foreach (var person in Persons)
          person.IsSelected = value;
      }
    }

    public DateTime StartDate
    {
      get => _startDate;
      set
      {
        SetValue(ref _startDate, value);
        // Keeps StartDate <= EndDate by moving the other bound through its field, which avoids
        // re-entering the EndDate setter.
        if (_endDate < _startDate)
        {
          _endDate = _startDate;
          RaisePropertyChanged(nameof(EndDate));
        }
        RaisePropertyChanged(nameof(Tests));
        RaisePropertyChanged(nameof(TestsText));
        foreach (var command in _exportCommands)
          command.RaiseCanExecuteChanged();
      }
    }

    public DateTime EndDate
    {
      get => _endDate;
      set
      {
        SetValue(ref _endDate, value);
        if (_startDate > _endDate)
        {
          _startDate = _endDate;
          RaisePropertyChanged(nameof(StartDate));
        }
        RaisePropertyChanged(nameof(Tests));
        RaisePropertyChanged(nameof(TestsText));
        foreach (var command in _exportCommands)
          command.RaiseCanExecuteChanged();
      }
    }

    public bool ExportTests
    {
      get => _exportTests;
      set
      {
        var x = SetValue(ref _exportTests, value);
        foreach (var command in _exportCommands)
          command.RaiseCanExecuteChanged();
      }
    }

    public bool ExportLog
    {
      get => _exportLog;
      set
      {
        var x = SetValue(ref _exportLog, value);
      }
    }

    public bool ExportTraining
    {
      get => _exportTraining;
      set
      {
        // Turning training off also turns off template images; turning it on leaves them
        // unchanged.
        if (SetValue(ref _exportTraining, value))
          if (!value)
            ExportExerciseTemplateImages = false;
        foreach (var command in _exportCommands)
          command.RaiseCanExecuteChanged();
      }
    }

    public bool ExportPhases
    {
      get => _exportPhases;
      set
      {
        SetValue(ref _exportPhases, value);
        foreach (var command in _exportCommands)
          command.RaiseCanExecuteChanged();
      }
    }

    public bool ExportExerciseTemplateImages
    {
      get => _exportExerciseTemplateImages;
      set
      {
        var x = SetValue(ref _exportExerciseTemplateImages, value);
      }
    }

    public bool ExportGruppentermine
    {
      get => _exportGruppentermine;
      set
      {
        var x = SetValue(ref _exportGruppentermine, value);
      }
    }

    /// <summary>
    /// Counts, over the selected persons only, the test dates inside the inclusive range; a null
    /// TestDates counts as 0. For example, dates on the 3rd and 5th with a range of the 4th to the
    /// 10th give 1.
    /// </summary>
    public int Tests => Persons.Where(x => x.IsSelected).Sum(x => x.TestDates?.Count(y => y.Date >= _startDate && y.Date <= _endDate) ?? 0);

    public string TestsText => string.Format(Strings.ExportSelectionPageViewModel_TestsText, Tests);

    private void UpdatePersons()
    {
      // Drops unselected persons that were not preselected. ToArray takes a snapshot so Persons
      // can be modified in the loop, and unsubscribing stops removed items from raising refreshes.
      foreach (var person in Persons.Where(x => !x.IsSelected && !_preselectedPersons.Any(y => y.ID == x.ID)).ToArray())
      {
        person.PropertyChanged -= OnPersonPropertyChanged;
        Persons.Remove(person);
      }
      // Adds every person matching the group and subgroup filters who is not already listed,
      // comparing the view model ID with AthleId. Selected persons from earlier filters therefore
      // remain.
      foreach (var person in _personModels.Where(x => (_allGroups || x.Group == _selectedGroup) && (_allSubGroups || x.SubGroup == _selectedSubGroup) && Persons.All(y => y.ID != x.AthleId)))
      {
        var person1 = new ExportPersonViewModel(person, _dataProvider);
        person1.PropertyChanged += OnPersonPropertyChanged;
        Persons.Add(person1);
      }
      // Called with null arguments to refresh commands and derived properties once after the
      // rebuild.
      OnPersonPropertyChanged(null, null);
    }

    /// <summary>
    /// Ignores sender and arguments; any change to any person re-evaluates all dependents.
    /// </summary>
    private void OnPersonPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      foreach (var command in _exportCommands)
        command.RaiseCanExecuteChanged();
      RaisePropertyChanged(nameof(AllPersons));
      RaisePropertyChanged(nameof(Tests));
      RaisePropertyChanged(nameof(TestsText));
    }
  }
}
