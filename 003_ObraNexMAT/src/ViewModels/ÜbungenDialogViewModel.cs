/*
 * Wraps a SelectUebungDialogViewModel, built with null as its second argument, in a dialog whose
 * OK command only closes it.
 */
using DevExpress.Mvvm;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    class ÜbungenDialogViewModel : BindableBase
    {
        public ÜbungenDialogViewModel(TrainingCommonDataModel trainingCommonDataModel, ModelFactory modelFactory)
        {
            SelectUebungDialogViewModel = new SelectUebungDialogViewModel(trainingCommonDataModel, null, modelFactory);

            OkCommand = new DelegateCommand<IClosable>(x => x.Close());
        }

        public SelectUebungDialogViewModel SelectUebungDialogViewModel { get; }

        public DelegateCommand<IClosable> OkCommand { get; set; }
    }
}
