/*
 * Shows the state of one License object (status text, serial number, machine code) and offers
 * commands to change or deactivate it, open the license terms PDF, and ping the license server.
 * The text properties are fixed in the constructor, while ShowConnectionWarning is read live from
 * the license's last ping result. Both license commands can run only when the license was not
 * loaded from a file and no connection warning is shown. Pinging therefore refreshes the warning
 * binding and re-evaluates both commands. Changing a license closes this dialog before opening the
 * modal serial-number entry dialog.
 */
using System;
using DevExpress.Mvvm;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using ObraNex.MAT.Core;

namespace ObraNex.MAT.ViewModels
{
    /// <summary> Licensing Anzeige </summary>
    class LicenseDialogViewModel : BindableBase
    {
        readonly License _license;

        public LicenseDialogViewModel(License license, IMessageBoxService messageBoxService)
        {
            _license = license;

            // Copied once; the get-only text properties do not follow later changes to the
            // license.
            LicenseText = license.Status;

            // The serial number is shown only for a license that is neither an evaluation nor
            // loaded from file. Otherwise SerialNumber stays null and the button gets the "enter"
            // text.
            if (!_license.IsEvaluationLicense && !_license.IsLicenseLoadedFromFile)
            {
                SerialNumber = String.Format(Strings.LicenseDialogViewModel_SerialNumber, license.SerialNumber);
                ChangeLicenseButtonText = Strings.LicenseDialogViewModel_ChangeButton_Text_Change;
            }
            else
            {
                ChangeLicenseButtonText = Strings.LicenseDialogViewModel_ChangeButton_Text_Enter;
            }

            MachineCode = _license.MachineCode;

            ChangeLicenseCommand = new DelegateCommand<IClosable>(
                x =>
                {
                    // Evaluation licenses skip the confirmation and deactivation and go straight
                    // to the entry dialog.
                    if (!license.IsEvaluationLicense)
                    {
                        // Any answer other than OK aborts, leaving both the license and the dialog
                        // as they were.
                        if (messageBoxService.Show(Strings.LicenseDialogViewModel_Change_Message, Strings.LicenseDialogViewModel_Change_Caption, System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.OK)
                            return;

                        _license.Deactivate();
                    }

                    // This dialog closes first, so the serial-number dialog is never shown on top
                    // of it.
                    x.Close();

                    var dialog = new ObraNex.MAT.Views.EnterSerialNumberDialog { DataContext = new EnterSerialNumberDialogViewModel(license) };
                    dialog.ShowDialog();
                },
                x => !_license.IsLicenseLoadedFromFile && !ShowConnectionWarning);

            DeactivateLicenseCommand = new DelegateCommand<IClosable>(
                x =>
                {
                    // The license is deactivated only on OK, but the dialog closes whatever the
                    // answer.
                    if (messageBoxService.Show(Strings.LicenseDialogViewModel_Deactivate_Message, Strings.LicenseDialogViewModel_Deactivate_Caption, System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.OK)
                    {
                        _license.Deactivate();
                    }

                    x.Close();
                },
                x => !_license.IsEvaluationLicense && !_license.IsLicenseLoadedFromFile && !ShowConnectionWarning);

            OkCommand = new DelegateCommand<IClosable>(x =>
                {
                    x.Close();
                });

            LizenzbedingungenCommand = new DelegateCommand(() =>
                {
                    Assembly entryAssembly = Assembly.GetEntryAssembly();
                    // Without an entry assembly both fallbacks give an empty directory, so
                    // Path.Combine returns just the file name and it is resolved against the
                    // working directory.
                    Process.Start(Path.Combine(Path.GetDirectoryName(entryAssembly?.Location ?? String.Empty) ?? String.Empty, "Metis_Lu-EULA.pdf"));
                });

            PingCommand = new DelegateCommand(() =>
                {
                    // The ping updates the last-ping result that the warning and both CanExecute
                    // checks read; without the notifications below, the view would keep showing
                    // stale states.
                    _license.PingLicenseServer();
                    RaisePropertyChanged("ShowConnectionWarning");
                    ChangeLicenseCommand.RaiseCanExecuteChanged();
                    DeactivateLicenseCommand.RaiseCanExecuteChanged();
                });
        }

        public String LicenseText
        {
            get;
        }
        public String SerialNumber
        {
            get;
        }
        public String MachineCode
        {
            get;
        }
        public String ChangeLicenseButtonText
        {
            get;
        }
        public DelegateCommand<IClosable> ChangeLicenseCommand
        {
            get;
        }
        public DelegateCommand<IClosable> DeactivateLicenseCommand
        {
            get;
        }

        public DelegateCommand<IClosable> OkCommand
        { get; }
 
        /// <summary>
        /// Computed on every read rather than stored; bindings see a change only when PingCommand
        /// raises the notification.
        /// </summary>
        public bool ShowConnectionWarning
        {
            get { return _license.WasLastPingSuccessful == false; }
        }

        public DelegateCommand PingCommand
        {
            get;
        }

        public DelegateCommand LizenzbedingungenCommand { get; }
    }
}
