/*
 * Holds the editable state of one setup day: a flag, device and motorik option lists with their
 * selections, a category list with its selection, a display text and an integer load level. The
 * two commands step that level down or up. Each step is clamped to bounds read from
 * OutlineSettings.SelectWindow. The selection setters normalise what they receive before storing
 * it, and the level setter re-evaluates both commands whenever the stored level actually changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Printing;
using MAT;

namespace ObraNex.MAT.ViewModels
{
    class SetupDayViewModel : BindableBase
    {
        private readonly Func<IReadOnlyList<AthletTrainingSetupViewModel.KatVertDisplContainer>> _katSlider;

        public SetupDayViewModel(Func<IReadOnlyList<AthletTrainingSetupViewModel.KatVertDisplContainer>> katSlider)
        {
            _katSlider = katSlider;
            // Decrement command: the new level is max(floor, level − step), with floor and step
            // read from SelectWindow. For level L, step s and floor m it stores max(m, L − s), so
            // it never goes below m. It can run only while the level is above a third SelectWindow
            // bound.
            WenigerWerteinheitenCommand = new DelegateCommand(() =>
            {
                var minWU = OutlineSettings.SelectWindow(33276);
                // Assigning through the property rather than the field is what makes the setter
                // refresh both commands' can-execute state.
                Belastungsstufe = Math.Max(minWU, _belastungsstufe - OutlineSettings.SelectWindow(33280));
            }, () =>
            {
                return _belastungsstufe > OutlineSettings.SelectWindow(33284);
            });
            // Increment command, mirroring the one above: min(ceiling, level + step), enabled only
            // while the level is below its own SelectWindow bound.
            MehrWerteinheitenCommand = new DelegateCommand(() =>
            {
                var maxWU = OutlineSettings.SelectWindow(33288);
                Belastungsstufe = Math.Min(maxWU, _belastungsstufe + OutlineSettings.SelectWindow(33292));
            }, () =>
            {
                return _belastungsstufe < OutlineSettings.SelectWindow(33296);
            });
        }

        private bool _state;
        public bool State
        {
            get => _state;
            set => SetValue(ref _state, value, nameof(State));
        }

        private IReadOnlyCollection<IdAndName> _geräte;
        public IReadOnlyCollection<IdAndName> Geräte
        {
            get => _geräte;
            set => SetValue(ref _geräte, value, nameof(Geräte));
        }

        private List<object> _selectedGeräte;
        public List<object> SelectedGeräte
        {
            get => _selectedGeräte;
            set
            {
                // Null, any entry with an empty Guid, or a selection as large as Geräte all
                // collapse to an empty list, so "all selected" and "none selected" are stored the
                // same way. Geräte must be assigned before a non-null selection without such an
                // entry arrives. Every element must be an IdAndName, or Cast throws.
                if (value == null || value.Cast<IdAndName>().Any(x => x.ID == Guid.Empty) ||
                    value?.Count == Geräte.Count)
                {
                    value = new List<object>();
                }

                SetValue(ref _selectedGeräte, value, nameof(SelectedGeräte));
            }
        }

        private IReadOnlyCollection<IdAndName> _motoriken;
        public IReadOnlyCollection<IdAndName> Motoriken
        {
            get => _motoriken;
            set => SetValue(ref _motoriken, value, nameof(Motoriken));
        }

        private List<object> _selectedMotoriken;
        public List<object> SelectedMotoriken
        {
            get => _selectedMotoriken;
            set
            {
                // Same collapsing rule as SelectedGeräte; Motoriken must be set before a non-empty
                // selection is assigned.
                if (value == null || value.Cast<IdAndName>().Any(x => x.ID == Guid.Empty) ||
                    value?.Count == Motoriken.Count)
                {
                    value = new List<object>();
                }

                // The stored list keeps only entries whose ID occurs in the current Motoriken. For
                // example, with Motoriken {A,B,C}, the value {A,X} is stored as {A}. The empty
                // list from the branch above never evaluates the lambda.
                SetValue(ref _selectedMotoriken, value.Where(x => _motoriken.Any(y => y.ID == ((IdAndName) x).ID)).ToList(), nameof(SelectedMotoriken));
            }
        }

        private IReadOnlyList<SelectableIdAndName> _kategorien;
        public IReadOnlyList<SelectableIdAndName> Kategorien
        {
            get => _kategorien;
            set => SetValue(ref _kategorien, value, nameof(Kategorien));
        }

        private SelectableIdAndName _selectedKategorie;
        public SelectableIdAndName SelectedKategorie
        {
            get => _selectedKategorie;
            set => SetValue(ref _selectedKategorie, value, nameof(SelectedKategorie));
        }


        private string _werteinheitenText;
        public string WerteinheitenText
        {
            get => _werteinheitenText;
            set => SetValue(ref _werteinheitenText, value, nameof(WerteinheitenText));
        }

        public DelegateCommand WenigerWerteinheitenCommand { get; }
        public DelegateCommand MehrWerteinheitenCommand { get; }

        private int _belastungsstufe;
        public int Belastungsstufe
        {
            get => _belastungsstufe;
            set
            {
                // SetValue returns true only on an actual change, so the commands are re-evaluated
                // just then; this lets bound buttons disable themselves at the bounds.
                if (SetValue(ref _belastungsstufe, value, nameof(Belastungsstufe)))
                {
                    WenigerWerteinheitenCommand.RaiseCanExecuteChanged();
                    MehrWerteinheitenCommand.RaiseCanExecuteChanged();
                }

            }
        }

    }

}
