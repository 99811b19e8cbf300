/*
 * Declares an empty class that holds no state and defines no behaviour.
 */
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    public class ProfessorWaitIndicator
    {


    }
}
