/*
 * Dialog model for entering a connection string. Both commands close the IClosable passed as their
 * parameter, and cancel first clears the entered string so the caller reads null afterwards.
 */
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    class EnterConnectionStringViewModel : BindableBase
    {
        string _connectionString;

        public EnterConnectionStringViewModel()
        {
            OkCommand = new DelegateCommand<IClosable>(x => x.Close());
            CancelCommand = new DelegateCommand<IClosable>(x =>
            {
                // Writes the field directly, bypassing SetValue, so no PropertyChanged fires while
                // the dialog closes.
                _connectionString = null;
                x.Close();
            });
        }

        public string ConnectionString
        {
            get => _connectionString;
            set => SetValue(ref _connectionString, value);
        }

        public DelegateCommand<IClosable> OkCommand { get; }

        public DelegateCommand<IClosable> CancelCommand { get; }
    }
}
