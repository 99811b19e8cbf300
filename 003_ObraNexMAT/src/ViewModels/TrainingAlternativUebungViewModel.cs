/*
 * Backs a dialog that lists exercise templates from the shared training data, filtered by name,
 * device, load range, category, motorik, the specific flag, usage and the own-only flag. Each
 * choice list starts with an entry whose ID is Guid.Empty, and picking that entry switches its
 * filter off. The constructor preselects category, motorik and load range from the given template.
 * Every filter setter raises PropertyChanged for Vorlagen, so the view re-reads that property,
 * which reruns VorlageFiltern over all templates and refreshes the count text. Choosing a template
 * stores it in SelectetVorlage and closes the assigned View.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using ObraNex.Data.ORM;
using MAT;

namespace ObraNex.MAT.ViewModels
{
    internal class TrainingAlternativUebungViewModel : ViewModelBase
    {
        private readonly Models.UEbungsVorlageModel _vorlage;
        private readonly Models.TrainingCommonDataModel _trainingCommonDataModel;
        private readonly IReadOnlyDictionary<Guid, Models.UEbungsVorlageModel> _verwendeteVorlagen;

        public TrainingAlternativUebungViewModel(Models.UEbungsVorlageModel vorlage,
            IReadOnlyDictionary<Guid, Models.UEbungsVorlageModel> verwendeteVorlagen,
            Models.TrainingCommonDataModel trainingCommonDataModel)
        {
            _vorlage = vorlage;
            _trainingCommonDataModel = trainingCommonDataModel;
            // The specific flag starts from the given template, so only templates with the same
            // flag are listed until Spezifisch is changed.
            _spezifisch = vorlage.Vorlage.Spezifisch;
            _verwendeteVorlagen = verwendeteVorlagen;
            AlleGeräte = new[] {new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleGeräte)}
                .Concat(trainingCommonDataModel.GeraetDict.Select(x => new IdAndName(x.Key, x.Value))).ToArray();
            // Devices start on the leading "all" entry, so the device filter is initially off.
            _selectedGerät = AlleGeräte.First();

            AlleKategorien = new[] { new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleKategorien) }
                .Concat(trainingCommonDataModel.KategorieNameDict.Select(x => new IdAndName(x.Key, x.Value))).ToArray();
            // Preselects the template's own category and falls back to the leading "all" entry
            // when its ID is not in the dictionary. vorlage.Kategorie must be non-null.
            _selectedKategorie = AlleKategorien.FirstOrDefault(x => x.ID == vorlage.Kategorie.ID) ?? AlleKategorien.First();

            AlleMotoriken = new[] {new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleMotoriken)}
                .Concat(trainingCommonDataModel.MotorikDict.Select(x => new IdAndName(x.Key, x.Value))).ToArray();
            _selectedMotorik = AlleMotoriken.FirstOrDefault(x => x.ID == vorlage.MotorikID) ?? AlleMotoriken.First();

            // Load ranges are limited to those whose KategorieID equals the selected category.
            // With the "all" entry selected, only ranges whose KategorieID is Guid.Empty match,
            // beyond the leading entry.
            _alleBelastungsbereiche = new IdAndName[] {new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleBelastungsbereiche)}
                .Concat(trainingCommonDataModel.BelastungsbereichDict.Where(x => trainingCommonDataModel.BelastungsbereichDict[x.Key].KategorieID == _selectedKategorie.ID )
                    .Select(x => new IdAndName(x.Key, x.Value.Name))).ToArray();
            // Preselects the template's default load range if it is in the filtered list,
            // otherwise the leading "all" entry.
            _selectedBelastungsbereich = _alleBelastungsbereiche.FirstOrDefault(x=> x.ID == vorlage.DefaultBelastungsBereich.ID) ?? _alleBelastungsbereiche.First();

        }

        private string _nameFilter;
        public string NameFilter
        {
            get => _nameFilter;
            set
            {
                if (SetValue(ref _nameFilter, value, nameof(NameFilter)))
                    RaisePropertyChanged(nameof(Vorlagen));
            }
        }

        public IReadOnlyCollection<IdAndName> AlleGeräte { get; }
        private IdAndName _selectedGerät;
        public IdAndName SelectedGerät
        {
            get => _selectedGerät;
            set
            {
                if (SetValue(ref _selectedGerät, value, nameof(SelectedGerät)))
                    RaisePropertyChanged(nameof(Vorlagen));
            }
        }

        private IReadOnlyCollection<IdAndName> _alleBelastungsbereiche;
        public IReadOnlyCollection<IdAndName> AlleBelastungsbereiche
        {
            get => _alleBelastungsbereiche;
            set => SetValue(ref _alleBelastungsbereiche, value, nameof(AlleBelastungsbereiche));
        }

        private IdAndName _selectedBelastungsbereich;
        public IdAndName SelectedBelastungsbereich
        {
            get => _selectedBelastungsbereich;
            set
            {
                // A null value is stored without re-querying Vorlagen. VorlageFiltern reads this
                // field's ID, so a read of Vorlagen while it is null would throw.
                if (SetValue(ref _selectedBelastungsbereich, value, nameof(SelectedBelastungsbereich)))
                    if (value != null)
                        RaisePropertyChanged(nameof(Vorlagen));
            }
        }

        public IReadOnlyCollection<IdAndName> AlleKategorien { get; }
        private IdAndName _selectedKategorie;
        public IdAndName SelectedKategorie
        {
            get => _selectedKategorie;
            set
            {
                if (SetValue(ref _selectedKategorie, value, nameof(SelectedKategorie)))
                {
                    // A category change rebuilds the load-range list for the new category and
                    // reselects the template's default range or the "all" entry. Vorlagen is
                    // refreshed only through the SelectedBelastungsbereich setter, that is, only
                    // when that selection changes.
                    AlleBelastungsbereiche = new IdAndName[] { new IdAndName(Guid.Empty, Strings.SelectUebungDialogViewModel_AlleBelastungsbereiche) }
                            .Concat(_trainingCommonDataModel.BelastungsbereichDict.Where(x => _trainingCommonDataModel.BelastungsbereichDict[x.Key].KategorieID == _selectedKategorie.ID)
                            .Select(x => new IdAndName(x.Key, x.Value.Name))).ToArray();
                    SelectedBelastungsbereich = _alleBelastungsbereiche.FirstOrDefault(x => x.ID == _vorlage.DefaultBelastungsBereich.ID) ?? _alleBelastungsbereiche.First();
                }

            }
        }

        public IReadOnlyCollection<IdAndName> AlleMotoriken { get; }
        private IdAndName _selectedMotorik;
        public IdAndName SelectedMotorik
        {
            get => _selectedMotorik;
            set
            {
                if (SetValue(ref _selectedMotorik, value, nameof(SelectedMotorik)))
                    RaisePropertyChanged(nameof(Vorlagen));
            }
        }

        /// <summary>
        /// Each nested check passes when its filter is the Guid.Empty entry or when the template
        /// matches. The name test is a substring search whose StringComparison and threshold are
        /// read from SelectWindow. A template failing any check falls through to the final return.
        /// </summary>
        private bool VorlageFiltern(Data.ORM.UEbungsVorlage x)
        {
            if (string.IsNullOrWhiteSpace(_nameFilter)
                || x.Name.IndexOf(_nameFilter, (StringComparison)OutlineSettings.SelectWindow(33308)) >= OutlineSettings.SelectWindow(33312))
            {
                if (_selectedGerät.ID == Guid.Empty
                    || x.GeraetID == _selectedGerät.ID)
                {
                    if (_selectedBelastungsbereich.ID == Guid.Empty ||
                        Models.UEbungsVorlageModel.FilterByBelastungsbereich(_trainingCommonDataModel.BelastungsbereichDict[_selectedBelastungsbereich.ID], x, _trainingCommonDataModel.BelastungsbereichDict))
                    {
                        // Category is matched through the template's default load range. When a
                        // category is chosen, templates whose default range is absent from the
                        // dictionary fail here.
                        if (_selectedKategorie.ID == Guid.Empty
                            || _trainingCommonDataModel.BelastungsbereichDict.TryGetValue(x.DefaultBelastungsbereichID, out var bereich)
                            && bereich.KategorieID == _selectedKategorie.ID)
                        {
                            if (_selectedMotorik.ID == Guid.Empty
                                || x.MotorikID == _selectedMotorik.ID)
                            {
                                if (x.Spezifisch == _spezifisch)
                                {
                                    // VerwendeteFilter 0 disables this test. The two SelectWindow
                                    // values select either templates whose ID is among the used
                                    // templates or those whose ID is not. With a non-zero filter
                                    // and no used-template dictionary, nothing passes.
                                    if (_verwendeteFilter == 0
                                        || _verwendeteVorlagen != null
                                        && (_verwendeteFilter == OutlineSettings.SelectWindow(33316)
                                            && _verwendeteVorlagen.ContainsKey(x.ID)
                                            || _verwendeteFilter == OutlineSettings.SelectWindow(33320) && !_verwendeteVorlagen.ContainsKey(x.ID)))
                                    {
                                        // With NurEigene set, the template's System flag, as 1 or
                                        // 0, must equal a SelectWindow value; otherwise the result
                                        // is the SelectWindow-derived boolean below.
                                        if (_nurEigene)
                                            return (x.System ? 1 : 0) == OutlineSettings.SelectWindow(33324);
                                        return OutlineSettings.SelectWindow(33328) != 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return OutlineSettings.SelectWindow(33332) != 0;
        }

        public IEnumerable<Models.UEbungsVorlageModel> Vorlagen
        {
            get
            {
                // The filter reruns on every read, and the result is ordered by name. Reading this
                // property also sets AnzahlÜbungen as a side effect.
                var ordered = _trainingCommonDataModel.UebungsVorlageDict.Values.Where(VorlageFiltern)
                    .OrderBy(x => x.Name).ToArray();
                // The count is taken before the null filter below, so it can exceed the number of
                // yielded models if some IDs have no model.
                AnzahlÜbungen = string.Format(Strings.SelectUebungDialogViewModel_AnzahlÜbungen, ordered.Length);
                // Maps each template to its model lazily; IDs for which getUebungsVorlageModel
                // returns null are dropped.
                return ordered.Select(x => _trainingCommonDataModel.getUebungsVorlageModel(x.ID)).Where(x => x != null);
            }
        }

        private Models.UEbungsVorlageModel _selectedVorlage;
        public Models.UEbungsVorlageModel SelectedVorlage
        {
            get => _selectedVorlage;
            set => SetValue(ref _selectedVorlage, value, nameof(SelectedVorlage));
        }

        private string _anzahlÜbungen;
        public string AnzahlÜbungen
        {
            get => _anzahlÜbungen;
            set => SetValue(ref _anzahlÜbungen, value, nameof(AnzahlÜbungen));
        }

        private bool _spezifisch;
        public bool Spezifisch
        {
            get => _spezifisch;
            set
            {
                if (SetValue(ref _spezifisch, value, nameof(Spezifisch)))
                    RaisePropertyChanged(nameof(Vorlagen));
            }
        }

        private int _verwendeteFilter;
        public int VerwendeteFilter
        {
            get => _verwendeteFilter;
            set
            {
                if (SetValue(ref _verwendeteFilter, value, nameof(VerwendeteFilter)))
                    RaisePropertyChanged(nameof(Vorlagen));
            }
        }

        private bool _nurEigene;
        public bool NurEigene
        {
            get => _nurEigene;
            set
            {
                if (SetValue(ref _nurEigene, value, nameof(NurEigene)))
                    RaisePropertyChanged(nameof(Vorlagen));
            }
        }

        /// <summary>
        /// Assigned without change notification; the commands use it only to close the dialog.
        /// </summary>
        private Views.TrainingAlternativUebungenView _view;
        public Views.TrainingAlternativUebungenView View
        {
            get => _view;
            set => _view = value;
        }

        /// <summary>
        /// Separate from SelectedVorlage. This one receives the template picked through
        /// AddVorlageCommand.
        /// </summary>
        private Models.UEbungsVorlageModel _selectetVorlage;
        public Models.UEbungsVorlageModel SelectetVorlage
        {
            get => _selectetVorlage;
            set => SetValue(ref _selectetVorlage, value, nameof(SelectetVorlage));
        }

        /// <summary>
        /// The DevExpress Command attribute exposes this method to the view as a bindable command.
        /// </summary>
        [DevExpress.Mvvm.DataAnnotations.Command]
        public void AddVorlageCommand(Models.UEbungsVorlageModel uebModel)
        {
            // A null model is ignored and the dialog stays open.
            if (uebModel == null)
                return;
            // The choice is stored before the dialog closes, so it is already set once Close has
            // run.
            SelectetVorlage = uebModel;
            AbbruchCommand();
        }

        [DevExpress.Mvvm.DataAnnotations.Command]
        public void AbbruchCommand()
        {
            // Does nothing if no View has been assigned.
            _view?.Close();
        }
    }
}
