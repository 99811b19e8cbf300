/*
 * Holds one weekday's settings in the target-settings dialog: active flag, devices, category,
 * motor abilities and load level. Each setter normalizes its value and forwards it to the shared
 * EditSollVorgabenDialogViewModel keyed by Tag, so that model collects all days. Choosing a
 * different category reloads Motoriken from the dialog model, and the Motoriken setter then keeps
 * only those previously selected motor abilities that are still offered. The load level stays
 * within 0 to 9 through two commands whose enablement is refreshed on every change.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
    internal class TrainingstagViewModel : BindableBase
    {
        /// <summary>
        /// Parent dialog model. Setters report to it, and it supplies the category values and the
        /// motor abilities for each category.
        /// </summary>
        private readonly EditSollVorgabenDialogViewModel _editSollVorgabenDialogViewModel;

        private bool _aktiv;
        private IReadOnlyCollection<IdAndName> _geräte;
        private List<object>? _selectedGeräte;
        private IReadOnlyCollection<SelectableIdAndName> _motoriken;
        private List<object>? _selectedMotoriken;
        private IReadOnlyCollection<SelectableIdAndName> _kategorien;
        private SelectableIdAndName? _selectedKategorie;
        private int _belastungsstufe;
        private string _werteinheitenText;

        public TrainingstagViewModel(DayOfWeek tag, EditSollVorgabenDialogViewModel editSollVorgabenDialogViewModel)
        {
            Tag = tag;
            _editSollVorgabenDialogViewModel = editSollVorgabenDialogViewModel;
            // Both commands clamp to 0..9, and CanExecute disables them at the ends. For example,
            // at 9 "more" is disabled and "less" sets 8.
            WenigerWerteinheitenCommand = new DelegateCommand(() => { Belastungsstufe = Math.Max(0, _belastungsstufe - 1); }, () => _belastungsstufe > 0);
            MehrWerteinheitenCommand = new DelegateCommand(() => { Belastungsstufe = Math.Min(9, _belastungsstufe + 1); }, () => _belastungsstufe < 9);
        }

        public bool Aktiv
        {
            get { return _aktiv; }
            set
            {
                // The dialog model is notified only on an actual change, so setting the same value
                // twice does not add or remove the day twice.
                if (SetValue(ref _aktiv, value))
                {
                    if (_aktiv)
                        _editSollVorgabenDialogViewModel.AddTrainingstag(Tag);
                    else
                        _editSollVorgabenDialogViewModel.RemoveTrainingstag(Tag);
                }
            }
        }
        public IReadOnlyCollection<IdAndName> Geräte
        {
            get { return _geräte; }
            set { SetValue(ref _geräte, value); }
        }
        public List<object>? SelectedGeräte
        {
            get { return _selectedGeräte; }
            set
            {
                // Three cases collapse to an empty list: null, a selection containing the
                // Guid.Empty entry, or a selection of every device. For example, picking 4 of 4
                // devices stores an empty list, and the dialog model receives an empty ID array.
                if ((value is null) || (value.Cast<IdAndName>().Any(x => x.ID == Guid.Empty)) || (value?.Count == Geräte.Count))
                    value = new List<object>();

                SetValue(ref _selectedGeräte, value);
                // The IDs are forwarded even when SetValue saw no change, so the dialog model
                // always receives the current selection.
                _editSollVorgabenDialogViewModel.SetSelectedGeräte(Tag, _selectedGeräte.Cast<IdAndName>().Select(x => x.ID).ToArray());
            }
        }
        public IReadOnlyCollection<SelectableIdAndName> Motoriken
        {
            get { return _motoriken; }
            set
            {
                // The old selection is captured before SetValue, because it is matched against the
                // new list afterwards.
                List<object>? oldSelectedMotoriken = _selectedMotoriken;

                if (SetValue(ref _motoriken, value))
                {
                    // Reselects by ID the items from the new list that were selected before and
                    // drops the rest. The SelectedMotoriken setter then normalizes the result and
                    // reports it.
                    if (oldSelectedMotoriken != null)
                        SelectedMotoriken = _motoriken.Where(x => oldSelectedMotoriken.Cast<SelectableIdAndName>().Select(y => y.ID).Contains(x.ID)).Cast<object>().ToList();
                }
            }
        }
        public List<object>? SelectedMotoriken
        {
            get { return _selectedMotoriken; }
            set
            {
                // Same normalization as for devices: null, the Guid.Empty entry or all items
                // selected become an empty list.
                if ((value is null) || (value.Cast<SelectableIdAndName>().Any(x => x.ID == Guid.Empty)) || (value?.Count == Motoriken.Count))
                    value = new List<object>();

                SetValue(ref _selectedMotoriken, value);
                _editSollVorgabenDialogViewModel.SetSelectedMotoriken(Tag, _selectedMotoriken.Cast<SelectableIdAndName>().Select(x => x.ID).ToArray());
            }
        }
        public IReadOnlyCollection<SelectableIdAndName> Kategorien
        {
            get { return _kategorien; }
            set { SetValue(ref _kategorien, value); }
        }
        public SelectableIdAndName? SelectedKategorie
        {
            get { return _selectedKategorie; }
            set
            {

                if (value is not null)
                {
                    // These dialog values are indexed in the same order as the category list, and
                    // -1 blocks the category at that position. For example, if AusdauerWert is -1,
                    // choosing the third category (index 2) stores null.
                    double[] bk = new double[] { _editSollVorgabenDialogViewModel.KraftWert, _editSollVorgabenDialogViewModel.KraftAusdauerWert, _editSollVorgabenDialogViewModel.AusdauerWert, _editSollVorgabenDialogViewModel.AGTWert, _editSollVorgabenDialogViewModel.ExtraWert };

                    int indexOf = _kategorien.IndexOf(x => x.ID == value.ID);

                    if (indexOf >= 0 && indexOf < bk.Length && bk[indexOf] == -1d)
                    {
                        value = null;
                    }
                    else if (value.ID == Guid.Empty)
                    {
                        value = null;
                    }
                }

                // The old ID is captured before SetValue so that a change can be detected. Null
                // maps to Guid.Empty, so clearing a category also counts as a change.
                Guid oldKategorieID = _selectedKategorie?.ID ?? Guid.Empty;

                SetValue(ref _selectedKategorie, value);
                // The dialog model receives a one-element array, which holds Guid.Empty when
                // nothing is selected.
                _editSollVorgabenDialogViewModel.SetSelectedKategorien(Tag, new Guid[] { _selectedKategorie?.ID ?? Guid.Empty });

                Guid newKategorieID = _selectedKategorie?.ID ?? Guid.Empty;

                // Only a real category change reloads Motoriken. Reselecting the same category
                // leaves the motor-ability list and its selection untouched.
                if (newKategorieID != oldKategorieID)
                    Motoriken = _editSollVorgabenDialogViewModel.GetMotoriken(newKategorieID);
            }
        }
        public string WerteinheitenText
        {
            get { return _werteinheitenText; }
            set { SetValue(ref _werteinheitenText, value); }
        }
        public DelegateCommand WenigerWerteinheitenCommand { get; }
        public DelegateCommand MehrWerteinheitenCommand { get; }
        public int Belastungsstufe
        {
            get { return _belastungsstufe; }
            set
            {
                // CanExecute is refreshed on every change, including values set directly rather
                // than through the commands. The dialog model receives the level only when it
                // changes.
                if (SetValue(ref _belastungsstufe, value))
                {
                    WenigerWerteinheitenCommand.RaiseCanExecuteChanged();
                    MehrWerteinheitenCommand.RaiseCanExecuteChanged();

                    _editSollVorgabenDialogViewModel.SetBelastungsstufe(Tag, _belastungsstufe);
                }
            }
        }

        public DayOfWeek Tag { get; }
    }
}
