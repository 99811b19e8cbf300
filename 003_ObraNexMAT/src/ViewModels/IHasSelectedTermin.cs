/*
 * Lets callers select a TerminViewModel and ask the implementer to Update.
 */
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.ViewModels
{
    internal interface IHasSelectedTermin
    {
        void SelectTermin(TerminViewModel terminViewModel);
        void Update();
    }
}
