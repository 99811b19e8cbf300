/*
 * View model for a dialog that lets the user filter exercise templates and then add, create,
 * duplicate, edit or delete them. The constructor fills each filter list with a leading Guid.Empty
 * entry meaning "all" and selects it. Every filter setter raises a change for Vorlagen, and the
 * view's re-read runs GetVorlagen, which applies VorlageFiltern and refreshes AnzahlÜbungen as a
 * side effect. Choosing a template re-evaluates the three template commands and raises
 * StatusTextChanged so the status area fetches StatusText again. Adding an exercise goes either
 * through the athlete main model or directly into Trainingseinheit, depending on whether a main
 * model was supplied.
 */
using DevExpress.Mvvm;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
    partial class SelectUebungDialogViewModel : BindableBase, IDialogWithStatusText
    {
        public SelectUebungDialogViewModel(TrainingCommonDataModel trainingCommonDataModel, AthletTrainingMainModel athletTrainingMainModel, ModelFactory modelFactory)
        {
            // Each filter list starts with a Guid.Empty entry that VorlageFiltern reads as "no
            // restriction", so a category dictionary with 5 entries yields 6 choices.
            AlleKategorien = new IdAndName[]{new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleKategorien) }
                    .Concat(trainingCommonDataModel.KategorieNameDict.Select(x => new IdAndName(x.Key, x.Value)))
                    .ToArray();
            // Selection is written to the backing field, not the property, because the
            // SelectedKategorie setter reads _trainingCommonDataModel, which is only assigned
            // further down.
            _selectedKategorie = AlleKategorien.First();

            _alleBelastungsbereiche = new IdAndName[] { new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleBelastungsbereiche) }
                    .Concat(trainingCommonDataModel.BelastungsbereichDict.Select(x => new IdAndName(x.Key, x.Value.Name)))
                    .ToArray();
            _selectedBelastungsbereich = _alleBelastungsbereiche.First();

            AlleGeräte = new IdAndName[] { new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleGeräte) }
                    .Concat(trainingCommonDataModel.GeraetDict.Select(x => new IdAndName(x.Key, x.Value)))
                    .ToArray();
            _selectedGerät = AlleGeräte.First();

            AlleMotoriken = new IdAndName[] { new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleMotoriken) }
                    .Concat(trainingCommonDataModel.MotorikDict.Select(x => new IdAndName(x.Key, x.Value)))
                    .ToArray();
            _selectedMotorik = AlleMotoriken.First();

            AlleAusführungen = new IdAndName[] { new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleAusführungen) }
                    .Concat(trainingCommonDataModel.AusfuehrungDict.Select(x => new IdAndName(x.Key, x.Value)))
                    .ToArray();
            _selectedAusführung = AlleAusführungen.First();

            _athletTrainingMainModel = athletTrainingMainModel;
            _trainingCommonDataModel = trainingCommonDataModel;
            _modelFactory = modelFactory;

            AddUebungCommand = new DelegateCommand<UEbungsVorlageModel>(OnAddUebung);
            // Opens a modal editor for a fresh template with a new ID and preset defaults. The
            // list is refreshed only when the editor reports DataChanged, so cancelling leaves the
            // view untouched.
            NeueVorlageCommand = new DelegateCommand(() => 
            {
                var vm = new EditUebungsvorlageDialogViewModel(new UEbungsVorlageModel 
                { 
                    VorlageID = Guid.NewGuid(), 
                    CommonDataModel = trainingCommonDataModel,
                    Vorlage = { MinTrainingsLevel = 10, DauerEinerWiederholungInSekunden = 3, PauseZwischenZweiSerienInSekunden = 60, PauseNachDerÜbungInSekunden = 20 }
                }, trainingCommonDataModel);
                var d = new EditUebungsvorlageDialog { DataContext = vm };
                d.ShowDialog();

                if (vm.DataChanged)
                    RaisePropertyChanged(nameof(Vorlagen));
            });

            // Clones the selected template under a suffixed name and saves it. Its video, if Bild1
            // is one, is copied to a file named by the new ID.
            VorlageDuplizierenCommand = new DelegateCommand(() =>
            {
                var vorlage = new UEbungsVorlage(_selectedVorlage.Vorlage)
                {
                    Name = _selectedVorlage.Vorlage.Name + Strings.SelectUebungDialogViewModel_Kopie_Suffix
                };

                var uvm = new UEbungsVorlageModel(modelFactory, trainingCommonDataModel, vorlage);
                // Only a model whose Vorlage was set up is saved and shown.
                if(uvm.Vorlage != null)
                {
                    uvm.saveToDB();
                    if(uvm.QueryIfBild1IsVideo())
                    {
                        // Any copy failure, including a destination file that already exists, is
                        // logged and swallowed, so the duplicated template stays saved without its
                        // video.
                        try
                        {
                            // Video files sit in the global video folder and are named by the
                            // template GUID in upper case.
                            var src = System.IO.Path.Combine(App.GlobalModel.GetVideoPath(), _selectedVorlage.VorlageID.ToString().ToUpper());
                            var dest = System.IO.Path.Combine(App.GlobalModel.GetVideoPath(), uvm.VorlageID.ToString().ToUpper());
                            if (System.IO.File.Exists(src))
                                System.IO.File.Copy(src, dest);
                        } catch(Exception e)
                        {
                            Serilog.Log.Error(e, "Konnte Video für die neue Ausführung nicht kopieren ({from}=>{to})", _selectedVorlage.VorlageID, uvm.VorlageID);
                        }
                    }
                    RaisePropertyChanged(nameof(Vorlagen));
                }

            }, () => _selectedVorlage != null);
            // Editing and deleting are disabled for system templates and when nothing is selected.
            VorlageBearbeitenCommand = new DelegateCommand(() =>
            {
                var vm = new EditUebungsvorlageDialogViewModel(_selectedVorlage, trainingCommonDataModel);
                var d = new EditUebungsvorlageDialog { DataContext = vm };
                d.ShowDialog();

                if (vm.DataChanged)
                    RaisePropertyChanged(nameof(Vorlagen));
            }, () => _selectedVorlage != null && _selectedVorlage.Vorlage.System == false);

            // Deleting a template that is still in use first asks for confirmation. Cancelling
            // aborts the whole delete, before any exercise, video or database row is touched.
            VorlageLöschenCommand = new DelegateCommand(() =>
            {
                var anzVerwendungen = modelFactory.GlobalModel.TrTDataProvider.countUebungenUsingVorlage(_selectedVorlage.VorlageID);
                if(anzVerwendungen > 0)
                {
                    if (System.Windows.MessageBox.Show(string.Format(Strings.SelectUebungDialogViewModel_DeleteVorlage_Message, anzVerwendungen), Strings.SelectUebungDialogViewModel_DeleteVorlage_Caption, System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation) != System.Windows.MessageBoxResult.OK)
                        return;

                    // Every training unit that references the template is loaded from the cache,
                    // and its exercises built from this template are removed.
                    foreach(var tEMID in modelFactory.GlobalModel.TrTDataProvider.GetTrainingseinheitenVorlageIDs(_selectedVorlage.VorlageID))
                    {
                        var tEM = modelFactory.TrTEMCache.getTrainingEinheitModelById(tEMID);

                        // The matches are copied into an array before the loop, so removal does
                        // not run while that list is being enumerated. A unit without an exercise
                        // list yields an empty array.
                        UEbungModel[] uebungen = tEM.UebungsListe?.Where(x => x.VorlageID == _selectedVorlage.VorlageID).ToArray() ?? new UEbungModel[] { };
                        foreach (var uebung in uebungen)
                            tEM.removeUebungFromList(uebung);
                    }
                }

                // The video is deleted before the database row. A failure is only logged and does
                // not stop the row from being deleted.
                if(_selectedVorlage.QueryIfBild1IsVideo())
                {
                    try
                    {
                        System.IO.File.Delete(System.IO.Path.Combine(App.GlobalModel.GetVideoPath(), _selectedVorlage.VorlageID.ToString().ToUpper()));
                    } catch(Exception e)
                    {
                        Serilog.Log.Error(e, "Konnte Video beim Löschen der Ausführung nicht löschen ({vorlID})", _selectedVorlage.VorlageID);
                    }
                }

                _selectedVorlage.deleteFromDB();
                RaisePropertyChanged(nameof(Vorlagen));
            }, () => _selectedVorlage != null && _selectedVorlage.Vorlage.System == false);
        }

        /// <summary>
        /// Backing delegate for the StatusTextChanged event. It is invoked from the SelectedVorlage
        /// setter.
        /// </summary>
        Action _statusTextChanged;
        readonly AthletTrainingMainModel _athletTrainingMainModel;
        readonly ModelFactory _modelFactory;
        /// <summary>
        /// Currently highlighted template. It is null until the user picks one, and every template
        /// command checks for that.
        /// </summary>
        UEbungsVorlageModel _selectedVorlage;
        IdAndName _selectedKategorie;
        IdAndName _selectedBelastungsbereich;
        IdAndName _selectedGerät;
        IdAndName _selectedMotorik;
        IdAndName _selectedAusführung;
        string _nameFilter;
        /// <summary>
        /// Mutable because the Belastungsbereich choices are rebuilt whenever the category changes.
        /// </summary>
        IReadOnlyCollection<IdAndName> _alleBelastungsbereiche;
        readonly TrainingCommonDataModel _trainingCommonDataModel;
        /// <summary>
        /// Target unit for new exercises. OnAddUebung uses it in both branches, so it must be set
        /// before AddUebungCommand runs.
        /// </summary>
        TrainingEinheitModel _trainingseinheit;
        bool _nurEigene;
        string _anzahlÜbungen;

        /// <summary>
        /// Setting a unit preselects its main category, or the "all" entry when it has none or it
        /// is not listed. This in turn rebuilds the Belastungsbereich choices and the template
        /// list.
        /// </summary>
        public TrainingEinheitModel Trainingseinheit {
            get { return _trainingseinheit; }
            set
            {
                _trainingseinheit = value;
                if (_trainingseinheit != null)
                {
                    SelectedKategorie = AlleKategorien.FirstOrDefault(x => x.ID == _trainingseinheit.HauptKategorie?.ID) ?? AlleKategorien.First();
                }
            }
        }

        /// <summary>
        /// When true, StatusText asks an InfoÜbung result to show its add hint.
        /// </summary>
        public bool CanAdd { get; set; }

        public string NameFilter
        {
            get => _nameFilter;
            // SetValue returns true only on an actual change, so typing the same text does not
            // re-query the templates.
            set { if (SetValue(ref _nameFilter, value)) RaisePropertyChanged(nameof(Vorlagen)); }
        }

        public IReadOnlyCollection<IdAndName> AlleKategorien { get; }

        public IReadOnlyCollection<IdAndName> AlleBelastungsbereiche
        {
            get { return _alleBelastungsbereiche; }
            set
            {
                // Checked against the new list: if the current selection is not among its entries,
                // the selection falls back to the leading "all" entry.
                var update = !value.Contains(_selectedBelastungsbereich);
                if (SetValue(ref _alleBelastungsbereiche, value) && update)
                        SelectedBelastungsbereich = _alleBelastungsbereiche.First(); // ID = Guid.Empty "Alle Belastungsbereiche" - should never be null
            }
        }

        public IReadOnlyCollection<IdAndName> AlleGeräte { get; }

        public IReadOnlyCollection<IdAndName> AlleMotoriken { get; }

        public IReadOnlyCollection<IdAndName> AlleAusführungen { get; }

        public IdAndName SelectedKategorie {
            get { return _selectedKategorie; }
            set
            {
                if(SetValue(ref _selectedKategorie, value))
                {
                    // Rebuilds the Belastungsbereich choices. "All categories" lists every entry
                    // in the dictionary. A specific category lists only its container's entries,
                    // or just the "all" entry when that list is null. For example, a category with
                    // 3 entries gives 4 choices.
                    AlleBelastungsbereiche = new IdAndName[] { new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleBelastungsbereiche) }
                        .Concat(_selectedKategorie.ID == Guid.Empty ? _trainingCommonDataModel.BelastungsbereichDict.Select(x => new IdAndName(x.Key, x.Value.Name))
                                    : _trainingCommonDataModel.getKategorieContainer(_selectedKategorie.ID).BelastungsbereichList?.Select(x => new IdAndName(x.ID, x.Name)) ?? Enumerable.Empty<IdAndName>())
                        .ToArray();

                    RaisePropertyChanged(nameof(Vorlagen));
                }
            }
        }

        public IdAndName SelectedBelastungsbereich
        {
            get { return _selectedBelastungsbereich; }
            set { if (SetValue(ref _selectedBelastungsbereich, value)) RaisePropertyChanged(nameof(Vorlagen)); }
        }

        public IdAndName SelectedGerät
        {
            get { return _selectedGerät;}
            set { if (SetValue(ref _selectedGerät, value)) RaisePropertyChanged(nameof(Vorlagen)); }
        }

        public IdAndName SelectedMotorik
        {
            get { return _selectedMotorik; }
            set { if (SetValue(ref _selectedMotorik, value)) RaisePropertyChanged(nameof(Vorlagen)); }
        }

        public IdAndName SelectedAusführung
        {
            get { return _selectedAusführung; }
            set { if (SetValue(ref _selectedAusführung, value)) RaisePropertyChanged(nameof(Vorlagen)); }
        }

        /// <summary>
        /// Recomputed on every read, never cached. Each read also rewrites AnzahlÜbungen.
        /// </summary>
        public IEnumerable<UEbungsVorlageModel> Vorlagen => GetVorlagen();

        /// <summary>
        /// A template passes when it matches every selected filter; an empty selection or an empty
        /// name filter lets everything through. With NurEigene set, system templates are hidden.
        /// </summary>
        bool VorlageFiltern(KeyValuePair<Guid, UEbungsVorlage> x)
        {
            var vorlage = x.Value;
            // A template without a name fails whenever a name filter is set, because the
            // null-propagated index is not >= 0.
            return (string.IsNullOrWhiteSpace(_nameFilter) || vorlage.Name?.IndexOf(_nameFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                && (_selectedGerät == null || _selectedGerät.ID == Guid.Empty || vorlage.GeraetID == _selectedGerät.ID)
                && (_selectedBelastungsbereich == null || _selectedBelastungsbereich.ID == Guid.Empty
                    || UEbungsVorlageModel.FilterByBelastungsbereich(_trainingCommonDataModel.BelastungsbereichDict[_selectedBelastungsbereich.ID], vorlage, _trainingCommonDataModel.BelastungsbereichDict))
                && (_selectedKategorie == null || _selectedKategorie.ID == Guid.Empty
                    || _trainingCommonDataModel.BelastungsbereichDict.TryGetValue(vorlage.DefaultBelastungsbereichID, out var bereich) && bereich.KategorieID == _selectedKategorie.ID)
                && (_selectedMotorik == null || _selectedMotorik.ID == Guid.Empty || vorlage.MotorikID == _selectedMotorik.ID)
                && (_selectedAusführung == null || _selectedAusführung.ID == Guid.Empty || vorlage.AusfuehrungID == _selectedAusführung.ID)
                && (!_nurEigene || !vorlage.System);
        }

        IEnumerable<UEbungsVorlageModel> GetVorlagen()
        {
			// Sorted by name and materialized so the count and the projection below use the same
			// snapshot.
			var raw = _trainingCommonDataModel.UebungsVorlageDict.Where(VorlageFiltern).OrderBy(x => x.Value.Name).ToArray();
			
			// The count is taken from the filtered templates before they are turned into models.
			// If getUebungsVorlageModel returns null for some, the count is higher than the number
			// of rows shown.
			AnzahlÜbungen = string.Format(Strings.SelectUebungDialogViewModel_AnzahlÜbungen, raw.Length);
			
			// Deferred: the models are fetched only when the view enumerates the result.
			return raw.Select(x => _trainingCommonDataModel.getUebungsVorlageModel(x.Key)).Where(x => x != null);
        }

        public UEbungsVorlageModel SelectedVorlage
        {
            get {  return _selectedVorlage;}
            set
            {
                // A changed selection re-evaluates the enablement of duplicate, edit and delete,
                // which depend on null and System, and signals that the status text is stale.
                if (SetValue(ref _selectedVorlage, value))
                {
                    VorlageDuplizierenCommand.RaiseCanExecuteChanged();
                    VorlageBearbeitenCommand.RaiseCanExecuteChanged();
                    VorlageLöschenCommand.RaiseCanExecuteChanged();

                    _statusTextChanged?.Invoke();
                }
            }
        }

        public string TrainingseinheitName => Trainingseinheit?.Name;

        public string AnzahlÜbungen
        {
            get { return _anzahlÜbungen; }
            set { SetValue(ref _anzahlÜbungen, value); }
        }

        public bool NurEigene
        {
            get { return _nurEigene;  }
            set { if (SetValue(ref _nurEigene, value)) RaisePropertyChanged(nameof(Vorlagen)); }
        }

        public DelegateCommand<UEbungsVorlageModel> AddUebungCommand { get; }

        public DelegateCommand NeueVorlageCommand { get; }

        public DelegateCommand VorlageDuplizierenCommand { get; }

        public DelegateCommand VorlageBearbeitenCommand { get; }

        public DelegateCommand VorlageLöschenCommand { get; }

        public object StatusText {
            get
            {
                // The selected template is wrapped in a temporary UEbungModel so the main model
                // can build its speech bubble for the current time.
                if (_selectedVorlage != null)
                {
                    var x = _athletTrainingMainModel?.getSprechblasenText(DateTime.Now, 8, true, null, new UEbungModel(_modelFactory, _trainingCommonDataModel, _selectedVorlage), false);
                    // This also covers a missing main model, since the null-conditional call then
                    // yields null.
                    if (x == null)
                        return Strings.DefinierteÜbungenDialogViewModel_ÜbungAuswählenHinweis;
                    if(CanAdd)
                    {
                        // The flag is set on the returned object itself, so the hint appears only
                        // while CanAdd is true at the moment of the read.
                        if (x is InfoÜbung ex)
                            ex.HinzufügenhinweisAnzeigen = true;
                    }
                    return x;
                }
                else
                    return Strings.SelectUebungDialogViewModel_ÜbungHinzufügenHinweis;
            }
        }

        /// <summary>
        /// Explicit accessors pass subscribers through to _statusTextChanged, which the selection
        /// setter invokes.
        /// </summary>
        public event Action StatusTextChanged
        {
            add { _statusTextChanged += value; }
            remove { _statusTextChanged -= value; }
        }

        #region private methods
        /// <summary>
        /// Without an athlete main model, the exercise is built and saved directly on
        /// Trainingseinheit. Otherwise the main model handles the addition with the current time.
        /// </summary>
        void OnAddUebung(UEbungsVorlageModel uvm)
        {
            if (_athletTrainingMainModel == null)
            {
                var uebModel = new UEbungModel(_modelFactory, _trainingCommonDataModel, uvm);
                // Gives the exercise an ID of its own, separate from its template's VorlageID.
                uebModel.generateNewID();

                // The list is saved right after the insert, then the statistics are recomputed and
                // the unit is marked as calculated.
                var res = Trainingseinheit.addUEbung(uebModel, 0);
                var save = Trainingseinheit.saveUebungsListToDB();
                Trainingseinheit.updateStatistik(true);
                Trainingseinheit.Berechnet = true;
            }
            else
            {
                _athletTrainingMainModel.addUebungToTEM(Trainingseinheit, uvm, DateTime.Now);
            }
        }
        #endregion
    }
}
