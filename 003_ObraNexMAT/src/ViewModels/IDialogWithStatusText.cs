/*
 * Exposes dialog status text plus an event raised when it changes.
 */
namespace ObraNex.MAT.ViewModels
{
    internal interface IDialogWithStatusText
    {
        object StatusText { get; }

        event System.Action StatusTextChanged;
    }
}
