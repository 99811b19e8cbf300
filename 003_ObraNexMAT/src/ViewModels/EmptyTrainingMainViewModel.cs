/*
 * Declares a view model with no members beyond BindableBase.
 */
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    class EmptyTrainingMainViewModel : BindableBase
    {
    }
}
