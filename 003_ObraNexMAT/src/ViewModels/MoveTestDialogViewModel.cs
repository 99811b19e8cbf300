using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Picks the athlete a test is moved to; DoMove is set only when the dialog is confirmed with
    /// an athlete other than the test's own.
    /// </summary>
    internal class MoveTestDialogViewModel : BindableBase
    {
        private AthletPersonData _selectedAthlete;

        public MoveTestDialogViewModel(MldTest test, IReadOnlyCollection<AthletPersonData> athletes)
        {
            Test = test;
            Athletes = athletes.Where(x => x.AthleId != test.PersonID).OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ToArray();
            OkCommand = new DelegateCommand<IClosable>(x =>
            {
                DoMove = true;
                x.Close();
            }, x => SelectedAthlete != null);
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
        }

        public MldTest Test { get; }
        public IReadOnlyCollection<AthletPersonData> Athletes { get; }
        public bool DoMove { get; private set; }

        public AthletPersonData SelectedAthlete
        {
            get => _selectedAthlete;
            set
            {
                if (SetValue(ref _selectedAthlete, value))
                    OkCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand<IClosable> OkCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }
    }
}
