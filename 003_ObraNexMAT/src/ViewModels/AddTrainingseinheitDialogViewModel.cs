/*
 * Lists a catalogue of training units to pick from or edit, and rebuilds the whole list on each
 * read of Trainingseinheiten. The list is built in steps. The shared dictionary passes a flag and
 * name prefilter. It is then split into recently dated calendar units and their base templates,
 * and merged by the usage flags. Finally it is narrowed by goal and category through cache models
 * and deduplicated so that templates win. Every filter setter raises a change for
 * Trainingseinheiten, so bound views reread it. The selected unit or exercise and the embedded
 * exercise dialog decide StatusText. The template commands write to the database and the shared
 * dictionary, then reload the cache and the list.
 */
using DevExpress.Mvvm;
using GongSolutions.Wpf.DragDrop;
using Serilog;
using ObraNex.Data.ORM;
using ObraNex.MAT.Controls;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// View model behind the unit catalogue dialog; it holds the filter state and the selection,
    /// and forwards status text changes from the embedded exercise dialog through
    /// StatusTextChanged.
    /// </summary>
    class AddTrainingseinheitDialogViewModel : BindableBase, IDialogWithStatusText
    {
        #region Fields
        /// <summary>
        /// Units in here are merged into the list whatever the usage flags are, and they pass the
        /// goal and category checks unconditionally.
        /// </summary>
        private readonly Dictionary<Guid, Trainingseinheit> _immerSichtbar = new Dictionary<Guid, Trainingseinheit>();

        /// <summary>
        /// IDs of the units currently shown expanded; ZoomChanged keeps it in step and each rebuild
        /// of the list uses it to restore the expanded state.
        /// </summary>
        private readonly HashSet<Guid> _aufgeklappt = new HashSet<Guid>();
        private readonly TrainingCommonDataModel _trainingCommonDataModel;
        private readonly AthletTrainingMainModel _trainingMainModel;
        private readonly TEMCacheModel _temCacheModel;
        /// <summary>
        /// Called each time a date is needed, so the insert time is read at that moment and not
        /// fixed at construction.
        /// </summary>
        private readonly Func<DateTime> _getInsertTime;

        /// <summary>
        /// This is the same dictionary instance the caller passed in, so the delete and edit
        /// commands change the caller's catalogue as well.
        /// </summary>
        private readonly Dictionary<Guid, Trainingseinheit> _trainingsEinheitDict;
        private SelectableTrainingEinheitViewModel _selectedTe;
        private UebungModelRow _selectedUebung;
        private string _nameFilter;
        private bool _nichtVerwendet;
        private bool _vorlageVerwendet;
        private bool _kalenderVerwendet;
        private bool _effektivierung;
        private bool _entwicklung;
        private IdAndName _selectedKategorie;
        private IdAndName _selectedZiel;
        private string _anzahlTrainingseinheiten;
        private SelectUebungDialogViewModel _dialogViewModel;
        private bool _nurEigene = false;
        private bool _nurWettkampfeinheiten;

        #endregion

        /// <summary>
        /// Catalogue of training-unit templates: insertTime gives the date a unit added from here
        /// gets; without a training main model (the catalogue editor) units can only be edited.
        /// </summary>
        public AddTrainingseinheitDialogViewModel(TrainingCommonDataModel trainingCommonDataModel, Func<DateTime> insertTime,
            Dictionary<Guid, Trainingseinheit> trainingsEinheiten, AthletTrainingMainModel trainingMainModel, TEMCacheModel temCacheModel,
            ModelFactory modelFactory, bool isGruppenplaner, string gruppenname)
        {
            _trainingCommonDataModel = trainingCommonDataModel;
            _getInsertTime = insertTime;
            _trainingsEinheitDict = trainingsEinheiten;
            _trainingMainModel = trainingMainModel;
            _temCacheModel = temCacheModel;
            // Every usage kind is shown at first, so the whole catalogue is listed.
            _nichtVerwendet = true;
            _vorlageVerwendet = true;
            _kalenderVerwendet = true;

            // Executable only while a close action has been assigned, because CanClose checks
            // OnCloseDialog.
            CloseMeCommand = new DelegateCommand(() => OnCloseDialog?.Invoke(), () => CanClose);
            // Setting the property to null also unhooks its status event and raises
            // StatusTextChanged, so the status text falls back to the selection.
            CloseDialogCommand = new DelegateCommand(() => DialogViewModel = null);
            // Records whether a unit is expanded so that the next rebuild of the list shows it the
            // same way.
            ZoomChanged = new DelegateCommand<RoutedZoomEventArg>(x =>
            {
                if (x.ZommState)
                    _aufgeklappt.Add(x.TrainingseinheitID);
                else
                    _aufgeklappt.Remove(x.TrainingseinheitID);
            });
            // Selects the unit first so that StatusText and the template commands refer to it,
            // then opens the exercise picker for that unit in the embedded dialog slot.
            AddUebungCommand = new DelegateCommand<SelectableTrainingEinheitViewModel>(x =>
            {
                SelectedTE = x;
                DialogViewModel = new SelectUebungDialogViewModel(trainingCommonDataModel, trainingMainModel, modelFactory)
                {
                    Trainingseinheit = x.TrainingseinheitModel,
                    CanAdd = true
                };
            }, x => x != null);
            // Adds the unit to an appointment at the current insert time with a one hour duration;
            // it is disabled without a main model, which is the case in the catalogue editor.
            AddTEToTerminCommand = new DelegateCommand<SelectableTrainingEinheitViewModel>(
                x => _trainingMainModel.addTEMToTermin(x.TrainingseinheitModel, _getInsertTime(), TimeSpan.FromHours(1), false, isGruppenplaner, Guid.Empty),
                x => x != null && CanAddTrainingseinheit && _trainingMainModel != null);
            // Starts the template editor on a new, empty model that is marked as a template.
            VorlageErzeugenCommand = new DelegateCommand(() => VorlageBearbeiten(new TrainingEinheitModel(modelFactory, trainingCommonDataModel) { Vorlage = true }, modelFactory));
            // The duplicate is edited only when copying produced an entity; a null copy opens
            // nothing.
            VorlageDuplizierenCommand = new DelegateCommand(() =>
            {
                var kopie = DuplicateTrainingseinheit(_selectedTe.TrainingseinheitModel.TrainingsEinheit, modelFactory, trainingCommonDataModel, temCacheModel);
                if (kopie != null)
                    VorlageBearbeiten(kopie, modelFactory);
            }, () => _selectedTe != null);
            VorlageBearbeitenCommand = new DelegateCommand(() => VorlageBearbeiten(_selectedTe.TrainingseinheitModel, modelFactory), () => _selectedTe != null);
            // Removes the template from the database, from the shared dictionary and from the
            // cache, then clears the selection before the list is rebuilt, so no stale selection
            // points at a deleted unit.
            VorlageLöschenCommand = new DelegateCommand(() =>
            {
                var te = _selectedTe.TrainingseinheitModel;
                te.deleteFromDB();
                _trainingsEinheitDict.Remove(te.TEID);
                _temCacheModel?.initCache();
                SelectedTE = null;
                RaisePropertyChanged(() => Trainingseinheiten);
            }, () => _selectedTe != null);

            // Without common data the category list and both selections stay null, and
            // generateFilterdModels then applies no category filter.
            if (trainingCommonDataModel == null)
                return;
            // The Guid.Empty entry must stay first; NurWettkampfeinheiten falls back to First().
            AlleKategorien = new[] { new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleKategorien) }
                .Concat(trainingCommonDataModel.KategorieNameDict.Select(x => new IdAndName(x.Key, x.Value)))
                .ToArray();
            _selectedKategorie = AlleKategorien.First();
            _selectedZiel = AlleZiele.First();
        }

        /// <summary>
        /// Edits a template in its dialog; a change is written there, so afterwards the catalogue
        /// and the unit cache are read again.
        /// </summary>
        private void VorlageBearbeiten(TrainingEinheitModel trainingseinheit, ModelFactory modelFactory)
        {
            // ShowDialog is modal, so the checks below run only after the editor has closed.
            var viewModel = new EditTrainingseinheitenvorlageDialogViewModel(trainingseinheit, _trainingCommonDataModel,
                modelFactory.GlobalModel.TrTDataProvider, _temCacheModel, _trainingsEinheitDict);
            new EditTrainingseinheitenvorlageDialog { DataContext = viewModel }.ShowDialog();
            // When nothing was saved, the dictionary, the cache and the list are left untouched.
            if (!viewModel.DataChanged)
                return;
            // Writes the edited entity back under its ID, which also adds a newly created template
            // to the catalogue so that it shows up in the rebuilt list.
            if (trainingseinheit.TrainingsEinheit != null)
                _trainingsEinheitDict[trainingseinheit.TEID] = trainingseinheit.TrainingsEinheit;
            _temCacheModel?.initCache();
            RaisePropertyChanged(() => Trainingseinheiten);
        }

        /// <summary>
        /// Copies a unit as a new standalone template: the copy gets the copy suffix, or a default
        /// name when the source had none, and its BasisEinheitID is cleared so it is not tied to
        /// any base unit; it returns null when the copy has no entity.
        /// </summary>
        public static TrainingEinheitModel DuplicateTrainingseinheit(Trainingseinheit trainingseinheit,
            ModelFactory modelFactory, TrainingCommonDataModel trainingCommonDataModel,
            TEMCacheModel temCacheModel)
        {
            TrainingEinheitModel neueTE = new TrainingEinheitModel(new TrainingEinheitModel(modelFactory,
                trainingCommonDataModel, trainingseinheit));
            if (neueTE.TrainingsEinheit == null)
            {
                return null;
            }

            if (neueTE.TrainingsEinheit.Name != null)
            {
                neueTE.TrainingsEinheit.Name += Strings.AddTrainingseinheitDialogViewModel_Kopie_Suffix;
            }
            else
            {
                neueTE.TrainingsEinheit.Name = Strings.AddTrainingseinheitDialogViewModel_Kopie_Name;
            }
            neueTE.TrainingsEinheit.Vorlage = true;
            neueTE.TrainingsEinheit.BasisEinheitID = Guid.Empty;
            return neueTE;
        }

        #region Properties

        public string Titel => _nurWettkampfeinheiten
            ? Strings.AddTrainingseinheitDialogViewModel_Titel_Wettkampf
            : Strings.AddTrainingseinheitDialogViewModel_Titel_Trainingseinheit;

        public bool WettkampfeinheitenAusblenden { get; set; }

        /// <summary>
        /// Turning this on resets category, goal and all three usage flags to show everything, and
        /// those setters trigger the list rebuild; turning it off leaves the filters as they are.
        /// </summary>
        public bool NurWettkampfeinheiten
        {
            get => _nurWettkampfeinheiten;
            set
            {
                _nurWettkampfeinheiten = value;

                if (value)
                {
                    SelectedKategorie = AlleKategorien.First();
                    SelectedZiel = AlleZiele.First();
                    NichtVerwendet = true;
                    VorlageVerwendet = true;
                    KalenderVerwendet = true;
                }
            }
        }


        public Action OnCloseDialog { get; set; }

        /// <summary>
        /// Gates CloseMeCommand; false while no close action has been assigned.
        /// </summary>
        public bool CanClose => OnCloseDialog != null;

        public DelegateCommand CloseMeCommand { get; }
        /// <summary>
        /// Read when the list is rebuilt, by the add-to-appointment command, by the drag handler
        /// and by StatusText, so it controls every way of adding a unit.
        /// </summary>
        public bool CanAddTrainingseinheit { get; set; }

        public IReadOnlyCollection<IdAndName> AlleKategorien { get; }

        public IdAndName SelectedKategorie
        {
            get => _selectedKategorie;
            set
            {
                if (SetValue(ref _selectedKategorie, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }

        /// <summary>
        /// Built anew on each read, with the Guid.Empty entry for all goals first and one entry per
        /// goal definition after it.
        /// </summary>
        public IReadOnlyCollection<IdAndName> AlleZiele
        {
            get
            {
                IEnumerable<IdAndName> gruppe = new[] {new IdAndName(Guid.Empty, Strings.AddTrainingseinheitDialogViewModel_AlleZiele)};
                var einzel = _trainingCommonDataModel.ZielDefinitionDict.Select(x => new IdAndName(x.Key, x.Value.Name));

                return gruppe.Concat(einzel).ToArray();
            }
        }

        public IdAndName SelectedZiel
        {
            get => _selectedZiel;
            set
            {
                if (SetValue(ref _selectedZiel, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }



        /// <summary>
        /// Set as a side effect of each list rebuild with the count of units shown.
        /// </summary>
        public string AnzahlTrainingseinheiten
        {
            get => _anzahlTrainingseinheiten;
            set => SetValue(ref _anzahlTrainingseinheiten, value);
        }





        public string NameFilter
        {
            get => _nameFilter;
            set
            {
                if (SetValue(ref _nameFilter, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }

        /// <summary>
        /// Each read runs the full pipeline and creates new item view models, so any filter change
        /// shows up on the next read.
        /// </summary>
        public IEnumerable<SelectableTrainingEinheitViewModel> Trainingseinheiten
        {
            get
            {
                IList<Trainingseinheit> prefilterdList = generateSimpleFilterdList();
                (Dictionary<Guid, Trainingseinheit> usedDict,
                        Dictionary<Guid, Trainingseinheit> usedBaseDict,
                        List<Trainingseinheit> usedVorlageCheck) =
                    generateUsedLists(prefilterdList);
                // The third tuple element is not passed on; only the calendar and base
                // dictionaries shape the merge.
                var models = generateFilterdModels(prefilterdList, usedDict, usedBaseDict);
                var begin = models.Select(x => new SelectableTrainingEinheitViewModel(x, _aufgeklappt.Contains(x.TEID), CanAddTrainingseinheit)).ToArray();
                // Clearing and then re-adding only the expanded items that are shown drops IDs of
                // units that fell out of the list.
                _aufgeklappt.Clear();
                foreach (var selectableTrainingEinheitViewModel in begin.Where(x => x.Aufgeklappt))
                {
                    _aufgeklappt.Add(selectableTrainingEinheitViewModel.TrainingseinheitModel.TEID);
                }

                return begin;
            }
        }

        /// <summary>
        /// Applies the cheap per-unit filters before usage is worked out; each enabled condition
        /// can only remove a unit, never add one.
        /// </summary>
        private IList<Trainingseinheit> generateSimpleFilterdList()
        {
            List<Trainingseinheit> prefilterdList = new List<Trainingseinheit>();
            foreach (var kvp in _trainingsEinheitDict)
            {
                bool keepit = true;
                var te = kvp.Value;
                // When both Effektivierung and Entwicklung are on, no unit passes, because one
                // requires Effektivierung true and the other requires it false.
                if (_effektivierung)
                {
                    if (_effektivierung != te.Effektivierung)
                    {
                        keepit = false;
                    }
                }

                if (_entwicklung)
                {
                    if (_entwicklung != !te.Effektivierung)
                    {
                        keepit = false;
                    }
                }

                // Hiding competition units wins over NurWettkampfeinheiten; with both on, every
                // unit is removed.
                if (WettkampfeinheitenAusblenden && te.Wettkampf)
                {
                    keepit = false;
                }

                if (NurWettkampfeinheiten)
                {
                    if (!te.Wettkampf)
                    {
                        keepit = false;
                    }
                }


                if (!string.IsNullOrWhiteSpace(_nameFilter))
                {
                    // Case-insensitive substring match. A session with a null Name does not match
                    // while a filter is set.
                    if (te.Name == null || !te.Name.ToLower().Contains(_nameFilter.ToLower()))
                    {
                        keepit = false;
                    }
                }

                if (keepit)
                {
                    prefilterdList.Add(te);
                }
            }

            return prefilterdList;
        }

        /// <summary>
        /// Sorts the prefiltered units by use: recent non-templates go to usedDict, their base
        /// units go to usedBaseDict and templates go to the check list; older non-templates land in
        /// none of them.
        /// </summary>
        private (Dictionary<Guid, Trainingseinheit> usedDict, Dictionary<Guid, Trainingseinheit> usedBaseDict,
            List<Trainingseinheit> usedVorlageCheck) generateUsedLists(IList<Trainingseinheit> teList)
        {
            Dictionary<Guid, Trainingseinheit> usedBaseDict = new Dictionary<Guid, Trainingseinheit>();
            Dictionary<Guid, Trainingseinheit> usedDict = new Dictionary<Guid, Trainingseinheit>();
            List<Trainingseinheit> usedVorlageCheck = new List<Trainingseinheit>();

            foreach (var te in teList)
            {

                if (te != null)
                {
                    switch (te.Vorlage)
                    {
                        // A non-template session counts as calendar-used only while its
                        // DefaultZeit is less than 60 days before now. A session dated today is
                        // used; one dated 61 days ago is not.
                        case false when te.DefaultZeit.AddDays(60) > DateTime.Now:
                            {
                                usedDict.Add(te.ID, te);

                                if (te.BasisEinheitID != Guid.Empty && !usedBaseDict.ContainsKey(te.BasisEinheitID))
                                {
                                    // The base unit is fetched from the common data, so it can
                                    // appear even when the prefilter would have removed it, for
                                    // example by name.
                                    var basisTe = _trainingCommonDataModel.getTrainingsEinheit(te.BasisEinheitID);
                                    if (basisTe != null)
                                    {
                                        usedBaseDict.Add(te.BasisEinheitID, basisTe);
                                    }
                                }

                                break;
                            }
                        case true:
                            usedVorlageCheck.Add(te);
                            break;
                    }
                }
            }

            return (usedDict, usedBaseDict, usedVorlageCheck);
        }

        /// <summary>
        /// Merges the enabled sources into one catalogue, filters it by goal and category,
        /// deduplicates it and sorts it by name. Example: template T has a calendar copy C dated
        /// ten days ago with BasisEinheitID equal to T's ID. C is in usedDict and T is in
        /// usedBaseDict, so the unused step skips T. This means T appears only while
        /// VorlageVerwendet is on.
        /// </summary>
        private IReadOnlyCollection<TrainingEinheitModel> generateFilterdModels(IList<Trainingseinheit> prefilterdList, Dictionary<Guid, Trainingseinheit> usedDict,
            Dictionary<Guid, Trainingseinheit> usedBaseDict)
        {
            // With nothing left after the prefilter, the early return also skips the
            // always-visible units and leaves the count text unchanged.
            if (prefilterdList == null || prefilterdList.Count < 1)
            {
                return new TrainingEinheitModel[0];
            }

            var mergedCatalog = new List<Trainingseinheit>();

            if (_kalenderVerwendet && (usedDict != null && usedDict.Count > 0))
            {
                foreach (var kvp in usedDict)
                {
                    if (kvp.Value != null)
                    {
                        if (!_nurEigene || !kvp.Value.System)
                            mergedCatalog.Add(kvp.Value);
                    }
                }
            }

            // Base templates are added here only for templates that have a recently dated calendar
            // copy.
            if (_vorlageVerwendet && usedBaseDict != null)
            {
                if (usedBaseDict.Count > 0)
                    foreach (var kvp in usedBaseDict)
                    {
                        if (kvp.Value != null)
                        {
                            if (!_nurEigene || !kvp.Value.System)
                                mergedCatalog.Add(kvp.Value);
                        }
                    }
            }

            if (_nichtVerwendet && prefilterdList != null)
            {
                if (prefilterdList.Count > 0)
                {
                    foreach (var te in prefilterdList)
                    {
                        // Only templates without a recent calendar copy count as unused; older
                        // non-templates are not added by any step.
                        if ((te != null && !usedDict.ContainsKey(te.ID) && !usedBaseDict.ContainsKey(te.ID)) && te.Vorlage)
                        {
                            if (!_nurEigene || !te.System)
                                mergedCatalog.Add(te);
                        }
                    }
                }
            }

            // Always-visible units are appended unless an equal entry is already there, so they
            // are not listed twice.
            foreach (var item in _immerSichtbar)
            {
                if (!mergedCatalog.Contains(item.Value))
                {
                    mergedCatalog.Add(item.Value);
                }
            }

            TrainingEinheitModel temElement = null;
            // A null goal selection behaves like the all-goals entry.
            Guid selectedID = _selectedZiel?.ID ?? Guid.Empty;

            var teModelList = new List<TrainingEinheitModel>();
            foreach (var trainingseinheit in mergedCatalog)
            {
                if (trainingseinheit != null)
                {
                    // Without a cache model temElement stays null, so the resulting list is empty.
                    if (_temCacheModel != null)
                        temElement = _temCacheModel.getTrainingEinheitModelByTE(trainingseinheit);

                    if (temElement != null)
                    {
                        // Always-visible units skip both the goal check and the category check.
                        var immerSichtbar = _immerSichtbar.ContainsKey(temElement.TEID);
                        if (selectedID ==
                            Guid.Empty || // gewählt ist das Ziel gruppenziel - das es aber auch keine Auswahl
                            temElement.testHasZiel(selectedID) || immerSichtbar)
                        {
                            if (temElement.TrainingsEinheit != null)
                            {
                                if (!temElement.TrainingsEinheit.Vorlage)
                                {
                                    // Calendar units show their own date, while templates keep
                                    // their planned time.
                                    temElement.PlanedDateTime = temElement.TrainingsEinheit.DefaultZeit;
                                }
                                if (_selectedKategorie != null)
                                {
                                    // The single | evaluates both operands, and either one admits
                                    // the unit: the all-categories entry or the always-visible
                                    // flag.
                                    if (_selectedKategorie.ID == Guid.Empty | immerSichtbar)
                                        teModelList.Add(temElement);
                                    else if (temElement.HauptKategorie != null)
                                        if (_selectedKategorie.ID == temElement.HauptKategorie.ID)
                                        {
                                            teModelList.Add(temElement);
                                        }
                                }
                                else
                                {
                                    teModelList.Add(temElement);
                                }
                            }
                            else
                            {
                                temElement.PlanedDateTime = _getInsertTime();

                            }
                        }
                    }
                }
            }

            // Equality here compares the exercise lists only, so a calendar unit and a template
            // with the same exercises count as duplicates.
            var hs = new HashSet<TrainingEinheitModel>(new DetectEqualTrainingseinheitModels());
            foreach (var te in teModelList)
            {
                // A template replaces an equal entry that is already in the set, while a
                // non-template is only added when no equal entry exists; templates therefore win
                // whatever the order.
                if (te.Vorlage)
                    hs.Remove(te);

                hs.Add(te);
            }

            // Ordering by name gives a stable display order; the count text then reports, for
            // example, 12 when twelve distinct units remain.
            TrainingEinheitModel[] arr = hs.OrderBy(x => x.Name).ToArray();
            AnzahlTrainingseinheiten = string.Format(Strings.AddTrainingseinheitDialogViewModel_AnzahlTrainingseinheiten, arr.Length);
            return arr;
        }

        private void DialogViewModelStatusTextChanged()
        {
            StatusTextChanged?.Invoke();
        }

        /// <summary>
        /// Changing the unit clears the exercise selection and refreshes the enabled state of the
        /// three template commands, which depend on the selection.
        /// </summary>
        public SelectableTrainingEinheitViewModel SelectedTE
        {
            get => _selectedTe;
            set
            {
                if (SetValue(ref _selectedTe, value))
                {
                    SelectedUebung = null;
                    VorlageDuplizierenCommand.RaiseCanExecuteChanged();
                    VorlageBearbeitenCommand.RaiseCanExecuteChanged();
                    VorlageLöschenCommand.RaiseCanExecuteChanged();
                    StatusTextChanged?.Invoke();
                }
            }
        }

        public UebungModelRow SelectedUebung
        {
            get => _selectedUebung;
            set
            {
                // The early return on the same reference keeps repeated sets from rebuilding the
                // list and raising status events.
                if (ReferenceEquals(_selectedUebung, value))
                {
                    return;
                }

                SetValue(ref _selectedUebung, value);

                if (_selectedUebung != null)
                {
                    // Finds the unit that holds this exercise object by reference and assigns the
                    // field directly, because the SelectedTE setter would reset SelectedUebung to
                    // null.
                    _selectedTe = Trainingseinheiten.Single(x => x.TrainingseinheitModel.UebungsListe.Any(y => ReferenceEquals(y.UEbung, _selectedUebung.UebungModel.UEbung)));
                    RaisePropertyChanged(() => SelectedTE);
                    StatusTextChanged?.Invoke();
                }
            }
        }


        public bool NurEigene
        {
            get => _nurEigene;
            set
            {
                if (SetValue(ref _nurEigene, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }
        public bool NichtVerwendet
        {
            get => _nichtVerwendet;
            set
            {
                if (SetValue(ref _nichtVerwendet, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }

        public bool VorlageVerwendet
        {
            get => _vorlageVerwendet;
            set
            {
                if (SetValue(ref _vorlageVerwendet, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }

        public bool KalenderVerwendet
        {
            get => _kalenderVerwendet;
            set
            {
                if (SetValue(ref _kalenderVerwendet, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }

        public bool Effektivierung
        {
            get => _effektivierung;
            set
            {
                if (SetValue(ref _effektivierung, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }

        public bool Entwicklung
        {
            get => _entwicklung;
            set
            {
                if (SetValue(ref _entwicklung, value))
                {
                    RaisePropertyChanged(() => Trainingseinheiten);
                }
            }
        }

        /// <summary>
        /// Unhooks the old dialog before replacing it and hooks the new one, so only the current
        /// dialog's status changes are forwarded.
        /// </summary>
        public SelectUebungDialogViewModel DialogViewModel
        {
            get => _dialogViewModel;
            set
            {
                if (_dialogViewModel != null)
                {
                    _dialogViewModel.StatusTextChanged -= DialogViewModelStatusTextChanged;
                }

                SetValue(ref _dialogViewModel, value);

                if (_dialogViewModel != null)
                {
                    _dialogViewModel.StatusTextChanged += DialogViewModelStatusTextChanged;
                }

                StatusTextChanged?.Invoke();
            }
        }

        public DelegateCommand VorlageErzeugenCommand { get; }
        public DelegateCommand VorlageDuplizierenCommand { get; }
        public DelegateCommand VorlageBearbeitenCommand { get; }
        public DelegateCommand VorlageLöschenCommand { get; }
        public DelegateCommand<SelectableTrainingEinheitViewModel> AddUebungCommand
        {
            get;
        }
        public DelegateCommand CloseDialogCommand { get; }

        public DelegateCommand<SelectableTrainingEinheitViewModel> AddTEToTerminCommand
        {
            get;
        }

        public DelegateCommand<RoutedZoomEventArg> ZoomChanged
        {
            get;
        }

        /// <summary>
        /// A new handler is created on each read; it keeps only a reference back to this view
        /// model.
        /// </summary>
        public IDragSource DragHandler { get => new MyDragHandler(this); }

        private class MyDragHandler : DefaultDragHandler
        {
            private readonly AddTrainingseinheitDialogViewModel _addTrainingseinheitDialogViewModel;

            public MyDragHandler(AddTrainingseinheitDialogViewModel addTrainingseinheitDialogViewModel)
            {
                _addTrainingseinheitDialogViewModel = addTrainingseinheitDialogViewModel;
            }

            /// <summary>
            /// Dragging out of the list is allowed only while units may be added.
            /// </summary>
            public override bool CanStartDrag(IDragInfo dragInfo)
            {
                if (_addTrainingseinheitDialogViewModel.CanAddTrainingseinheit)
                {
                    return base.CanStartDrag(dragInfo);
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Puts the unit model into the drag data under its type as key and offers a copy, so
            /// dropping does not move the unit out of the catalogue.
            /// </summary>
            public override void StartDrag(IDragInfo dragInfo)
            {
                dragInfo.DataObject = new DataObject(typeof(TrainingEinheitModel),
                    ((SelectableTrainingEinheitViewModel)dragInfo.SourceItem).TrainingseinheitModel);
                dragInfo.Effects = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// The status is chosen in priority order: the open exercise dialog, then the selected
        /// exercise, then the selected unit, then a hint for the current mode. Without a main model
        /// the hint strings are used.
        /// </summary>
        public object StatusText
        {
            get
            {

                if (_dialogViewModel != null)
                {
                    return _dialogViewModel.StatusText;
                }

                if (_selectedUebung != null)
                {
                    return _trainingMainModel?.getSprechblasenText(_getInsertTime(), DateBau.Date_Time, false,
                            _selectedTe.TrainingseinheitModel, _selectedUebung.UebungModel, false) ??
                        Strings.AddTrainingseinheitDialogViewModel_SelectionHint_Trainingseinheit;
                }

                if (_selectedTe != null)
                {
                    var spBla = _trainingMainModel?.getSprechblasenText(_getInsertTime(), DateBau.Date_Time, false,
                        _selectedTe.TrainingseinheitModel, null, false);
                    if (spBla == null)
                    {
                        return Strings.AddTrainingseinheitDialogViewModel_SelectionHint_Trainingseinheit;
                    }
                    // The add hint is switched on only when the info object is of that type and
                    // adding is allowed.
                    if (CanAddTrainingseinheit)
                    {
                        if (spBla is InfoTrainingseinheit info)
                        {
                            info.HinzufügenhinweisAnzeigen = true;
                        }
                    }
                    return spBla;
                }
                if (NurWettkampfeinheiten)
                    return Strings.AddTrainingseinheitDialogViewModel_SelectionHint_Wettkampf;
                else
                    return Strings.AddTrainingseinheitDialogViewModel_SelectionHint_Trainingseinheit;
            }
        }


        public event System.Action StatusTextChanged;


        /// <summary>
        /// Two unit models count as equal when their exercise lists match pair by pair after both
        /// are sorted by exercise name.
        /// </summary>
        private class DetectEqualTrainingseinheitModels : IEqualityComparer<TrainingEinheitModel>
        {
            public DetectEqualTrainingseinheitModels()
            {
            }

            /// <summary>
            /// Two nulls are equal and a single null is unequal; lists of different lengths fail
            /// before any pair is compared.
            /// </summary>
            public bool Equals(TrainingEinheitModel x, TrainingEinheitModel y)
            {
                if (x == null)
                {
                    if (y == null)
                        return true;
                }

                if (x == null || y == null)
                    return false;


                return x.UebungsListe != null
                       && y.UebungsListe != null
                       && x.UebungsListe.Count == y.UebungsListe.Count
                       && x.UebungsListe.OrderBy(a => a.Name).Zip(y.UebungsListe.OrderBy(b => b.Name), (a, b) => new { a, b })
                           .All(pair => UebungenEqual(pair.a, pair.b));
            }

            /// <summary>
            /// Numeric values are compared with a tolerance of 0.001, so 10.0004 and 10.0 match,
            /// while the text, the load range ID and the template ID must match exactly.
            /// </summary>
            private bool UebungenEqual(UEbungModel a, UEbungModel b)
            {
                if (a.UEbung == null)
                {
                    if (b.UEbung == null)
                        return true;
                }

                if (a.UEbung == null || b.UEbung == null)
                    return false;

                return Math.Abs(a.UEbung.WertEinheit1 - b.UEbung.WertEinheit1) < 0.001
                       && Math.Abs(a.UEbung.WertEinheit2 - b.UEbung.WertEinheit2) < 0.001
                       && Math.Abs(a.UEbung.ZusatzEingabeNum - b.UEbung.ZusatzEingabeNum) < 0.001
                       && a.UEbung.ZusatzEingabeText == b.UEbung.ZusatzEingabeText
                       && a.Belastungsbereich.ID == b.Belastungsbereich.ID
                       && a.VorlageID == b.VorlageID;
            }

            /// <summary>
            /// Equals never looks at Name, so two models that Equals treats as equal but that have
            /// different names land in different buckets and both stay. A null Name hashes to 0.
            /// </summary>
            public int GetHashCode(TrainingEinheitModel obj)
            {
                return obj.Name?.GetHashCode() ?? 0;
            }
        }
        #endregion

    }
}
