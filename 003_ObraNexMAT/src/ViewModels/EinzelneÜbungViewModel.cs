/*
 * Builds one ÜbungViewModel per entry in the training unit's exercise list and selects the first
 * one. Each view model gets the athlete's Maximalpuls setting, or 0 when any link in that chain is
 * null. OnÜbungChanged rebuilds every view model from the current list and keeps the selection by
 * ID where it can, and both properties raise change notifications through SetValue.
 */
using DevExpress.Mvvm;

using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
    internal class EinzelneÜbungViewModel : BindableBase, IÜbungslisteViewModel, INotifyPropertyChanged
    {
        private readonly TrainingEinheitModel _trainingseinheitModel;
        private readonly AthletTrainingMainModel _athletTrainingMainModel;
        private readonly bool _isReadOnly;

        private ÜbungViewModel? _selectedÜbung;
        private IReadOnlyCollection<ÜbungViewModel> _übungen;

        public EinzelneÜbungViewModel(TrainingEinheitModel trainingseinheitModel, AthletTrainingMainModel athletTrainingMainModel, bool isReadOnly)
        {
            _trainingseinheitModel = trainingseinheitModel;
            _athletTrainingMainModel = athletTrainingMainModel;
            _isReadOnly = isReadOnly;

            // A null exercise list yields an empty array, so Übungen is never null.
            _übungen = _trainingseinheitModel.UebungsListe?.Select(x => new ÜbungViewModel(x, _athletTrainingMainModel?.AthletTrainingData?.PreferenceSettings?.Maximalpuls ?? 0, _trainingseinheitModel, _athletTrainingMainModel, _isReadOnly)).ToArray() ?? Array.Empty<ÜbungViewModel>();
            _selectedÜbung = _übungen.FirstOrDefault();

            // Only this initial selection has VideoSofortAbspielen cleared; OnÜbungChanged does
            // not repeat this step for its newly built instances.
            if (_selectedÜbung != null)
                _selectedÜbung.VideoSofortAbspielen = false;
        }

        public IReadOnlyCollection<ÜbungViewModel> Übungen
        {
            get { return _übungen; }
            private set { SetValue(ref _übungen, value); }
        }
        public ÜbungViewModel? SelectedÜbung
        {
            get { return _selectedÜbung; }
            set { SetValue(ref _selectedÜbung, value); }
        }

        public void OnÜbungChanged()
        {
            ÜbungViewModel[] übungen = _trainingseinheitModel.UebungsListe?.Select(x => new ÜbungViewModel(x, _athletTrainingMainModel?.AthletTrainingData?.PreferenceSettings?.Maximalpuls ?? 0, _trainingseinheitModel, _athletTrainingMainModel, _isReadOnly)).ToArray() ?? Array.Empty<ÜbungViewModel>();
            // If an item with the old selection's ID is still in the list, its new instance is
            // selected. If that ID was removed, the first item is selected, or null when the list
            // is empty.
            ÜbungViewModel? selectedÜbung = übungen.FirstOrDefault(x => x.ID == _selectedÜbung?.ID) ?? übungen.FirstOrDefault();

            // The list is replaced before the selection so that the selected instance is already
            // part of the published Übungen.
            Übungen = übungen;
            SelectedÜbung = selectedÜbung;
        }
    }
}
