/*
 * Abstract base for view models that show one aspect of an athlete's data. It holds the model
 * factory, the athlete data and result models, a center-of-pressure view model, the owning aspect
 * selection view model, and the athlete and test IDs. Derived classes supply Update,
 * initViewModel, createModels, removeModels and setCurrentTest. Setting AspectSelectionVM moves
 * the PropertyChanged subscription from the old instance to the new one, so selection changes
 * reach AspectSelectionVMPropertyChanged.
 */
using ObraNex.MAT.Models;
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using DevExpress.Mvvm.UI;
using DevExpress.DataProcessing;
using ObraNex.Data.ORM;


namespace ObraNex.MAT.ViewModels
{
    public abstract class AspectViewModelBase : ViewModelBase
    {
        private ModelFactory _mFactory;
        private AthletDataModel _athletDataM;
        private AthletResultModel _athletResultM;
        private CenterOfPreasureViewModel _cOPViewModel;
        private AspectSelectionViewModel _aspectSelectionVM;

        private Guid _athletID;
        private Guid _currentSelectedTest;

        public abstract void Update();
        public abstract void initViewModel();
        public abstract void createModels();
        public abstract void removeModels();

        public abstract void setCurrentTest(Guid TestId);


        public ModelFactory MFactory
        {
            get
            {
                return this._mFactory;
            }
            set
            {
                this._mFactory = value;
            }
        }
        
        public AthletDataModel AthletDataM
        {
            get
            {
                return this._athletDataM;
            }
            set
            {
                this._athletDataM = value;
            }
        }
        
        public AthletResultModel AthletResultM
        {
            get
            {
                return this._athletResultM;
            }
            set
            {
                this._athletResultM = value;
            }
        }

        public CenterOfPreasureViewModel COPViewModel
        {
            get
            {
                return this._cOPViewModel;
            }
            set
            {
               // Only this setter goes through SetValue, so bindings are notified when the
               // center-of-pressure view model is replaced. The other properties of this class
               // change without raising a notification.
               SetValue(ref _cOPViewModel, value);
            }
        }

        public AspectSelectionViewModel AspectSelectionVM
        {
            get { return _aspectSelectionVM; }
            set
            {
                // The handler is detached from the previous instance first, so a replaced
                // selection view model no longer calls it. Assigning null only detaches.
                if (_aspectSelectionVM != null)
                    _aspectSelectionVM.PropertyChanged -= AspectSelectionVMPropertyChanged;
                _aspectSelectionVM = value;
                if (_aspectSelectionVM != null)
                    _aspectSelectionVM.PropertyChanged += AspectSelectionVMPropertyChanged;
            }
        }

        /// <summary>
        /// This handler does nothing by default. Derived classes override it to react to property
        /// changes of the current AspectSelectionVM.
        /// </summary>
        protected virtual void AspectSelectionVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        public Guid AthletID
        {
            get
            {
                return this._athletID;
            }
            set
            {
                this._athletID = value;
            }
        }

        public Guid CurrentSelectedTest
        {
            get
            {
                return this._currentSelectedTest;
            }
            set
            {
                this._currentSelectedTest = value;
            }
        }
    }
}
