/*
 * Holds the state behind the template picker: the shared training data model, the filtered
 * template list and a default category, each raising change notifications through SetValue.
 * cleanDisplayBig resets every listed template to the small display, and updateAll swaps in a copy
 * of the list so that bindings re-read it.
 */
using System;
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.Controls
{
    class VorlageSelectViewModel : ViewModelBase
    {
        public VorlageSelectViewModel()
        {
            
        }
        
        private TrainingCommonDataModel _trtCommonModel;
        public TrainingCommonDataModel TrtCommonModel
        {
            get { return _trtCommonModel; }
            set { this.SetValue(ref _trtCommonModel, value); }
        }

        private ObservableCollection<UEbungsVorlageModel> _filterdVorlagenList;
        public ObservableCollection<UEbungsVorlageModel> FilterdVorlagenList
        {
            get { return _filterdVorlagenList; }
            set { this.SetValue(ref _filterdVorlagenList, value); }
        }

        private Guid _defaultKategorie = Guid.Empty;

        public Guid DefaultKategorie
        {
            get { return _defaultKategorie; }
            set { this.SetValue(ref _defaultKategorie, value); }
        }

        public void init()
        {
        }

        public void cleanDisplayBig()
        {
            if (_filterdVorlagenList != null)
            {
                foreach (UEbungsVorlageModel vorlage in _filterdVorlagenList)
                {
                    vorlage.DisplayBig = false;
                }
            }
        }

        public void updateAll()
        {
            if (_filterdVorlagenList == null)
            {
                return;
            }

            // A new collection with the same items is a different reference, so SetValue notifies,
            // and bound lists rebuild even when no item changed.
            FilterdVorlagenList = new ObservableCollection<UEbungsVorlageModel>(_filterdVorlagenList);
        }
    }
}
