/*
 * Wraps an AddTrainingseinheitDialogViewModel in a dialog whose only own command closes it.
 */
using DevExpress.Mvvm;
using ObraNex.MAT.Models;
using System;

namespace ObraNex.MAT.ViewModels
{
    class TrainingseinheitenDialogViewModel : BindableBase
    {
        public TrainingseinheitenDialogViewModel(TrainingCommonDataModel trainingCommonDataModel, TEMCacheModel temCacheModel, ModelFactory modelFactory)
        {
            // The date source is a lambda, so DateTime.Now is read each time the inner model calls
            // it, not fixed at construction. WettkampfeinheitenAusblenden is set to false.
            AddTrainingseinheitDialogViewModel = 
                new AddTrainingseinheitDialogViewModel(trainingCommonDataModel,
                                                       () => DateTime.Now,
                                                       trainingCommonDataModel.getTrainingseinheitVorlagenDict(),
                                                       null,
                                                       temCacheModel,
                                                       modelFactory,
                                                       false,
                                                       null)
                {
                    WettkampfeinheitenAusblenden = false,
                };
            
            // OkCommand only closes the dialog and saves nothing itself. It has no CanExecute, so
            // it is always enabled.
            OkCommand = new DelegateCommand<IClosable>(x => x.Close());
        }

        public AddTrainingseinheitDialogViewModel AddTrainingseinheitDialogViewModel { get; }

        public DelegateCommand<IClosable> OkCommand { get; set; }
    }
}
