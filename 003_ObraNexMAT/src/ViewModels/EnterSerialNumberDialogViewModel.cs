/*
 * Backs a dialog where the user enters a serial number to activate a License. OkCommand passes the
 * upper-cased text to LoadFromSerialNumber and closes the dialog on success; otherwise it sets
 * ErrorMessage to an invalid-number or too-many-installations text. PingCommand re-checks the
 * license server, and ShowConnectionWarning reflects the license's last ping result.
 */
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.MAT.Core;
using ObraNex.MAT.Properties;

namespace ObraNex.MAT.ViewModels
{
    internal class EnterSerialNumberDialogViewModel : BindableBase
    {
        private readonly License _license;
        private string _serialNumber;
        private string _errorMessage;

        public EnterSerialNumberDialogViewModel(License license)
        {
            _license = license;
            // The IClosable parameter is the dialog view; it is closed only after a successful
            // load, so a failed attempt leaves the dialog open with its message showing.
            OkCommand = new DelegateCommand<IClosable>(x =>
            {
                // Clears the previous message so an outdated error is not shown beside a new
                // result.
                ErrorMessage = null;
                try
                {
                    if (license.LoadFromSerialNumber(_serialNumber.ToUpper()))
                        x.Close();
                    else
                        ErrorMessage = Strings.EnterSerialNumberDialogViewModel_Error_InvalidSerialnumber;
                }
                catch (ActivationFailedException)
                {
                    ErrorMessage = Strings.EnterSerialNumberDialogViewModel_Error_TooManyInstallations;
                }
                // Both the warning and the command's enabled state read the license's ping result,
                // so both are refreshed after each attempt.
                RaisePropertyChanged(nameof(ShowConnectionWarning));
                OkCommand.RaiseCanExecuteChanged();
            }, x =>
            {
                if (!ShowConnectionWarning)
                {
                    if (_serialNumber?.Length == 4)
                        return _serialNumber.Count(y => y == '-') == 3;
                }
                return true;
            });
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());

            PingCommand = new DelegateCommand(() =>
            {
                license.PingLicenseServer();
                RaisePropertyChanged(nameof(ShowConnectionWarning));
                OkCommand.RaiseCanExecuteChanged();
            });

            // Expiry is checked only once, here, so an expired license opens the dialog already
            // showing its message.
            if (license.IsExpired)
                ErrorMessage = Strings.EnterSerialNumberDialogViewModel_Error_LicenseExpired;
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set => SetValue(ref _serialNumber, value);
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set => SetValue(ref _errorMessage, value);
        }

        public DelegateCommand<IClosable> OkCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }

        public bool ShowConnectionWarning => _license.WasLastPingSuccessful == false;
        public DelegateCommand PingCommand { get; }
    }
}
