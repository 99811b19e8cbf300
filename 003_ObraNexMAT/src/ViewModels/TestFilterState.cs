/*
 * Filter choices for tests: Alle, Training or KeinTraining; Alle is the zero default.
 */
namespace ObraNex.MAT.ViewModels
{
    public enum TestFilterState
    {
        Alle,
        Training,
        KeinTraining
    }
}
