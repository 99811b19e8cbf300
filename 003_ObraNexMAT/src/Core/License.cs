/*
 * Decides which CryptoLicense the application runs under and keeps it in _cryptoLicense. The
 * constructor works through a fixed order: ping the license service, then try the registry copy.
 * If that copy is unusable, it is deactivated and removed, and the license file is tried, then the
 * built-in demo code; if all fail, the field stays null. Every CryptoLicense is built with the
 * same validation key and service URL. LoadFromSerialNumber and Deactivate later swap the active
 * license and raise a change of Status, and every ping records its outcome in
 * WasLastPingSuccessful.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using DevExpress.Mvvm;
using LogicNP.CryptoLicensing;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.Core
{
    public class License : BindableBase
    {
        private const string LICENSE_SERVER_KEY = "<LICENSE_VALIDATION_KEY>";

        private readonly GlobalModel _globalModel;
        private readonly ErrorLog _logger;
        private const string DEMO_LICENCE_CODE = "<DEMO_LICENSE_CODE>";

        /// <summary>
        /// The license in effect. It is null when no candidate reached an OK status, which makes
        /// IsValid false and Status report no valid license.
        /// </summary>
        private CryptoLicense _cryptoLicense;

        public License(GlobalModel globalModel, string licenseFilePath, ErrorLog logger, HWInfo hardwareInfo)
        {
            _globalModel = globalModel;
            _logger = logger;
            // This machine's code as the deactivation below computes it, shown in hex.
            MachineCode = Tools.BytesToString(Tools.GetObraNexHash(hardwareInfo.WinSerialNumber, Consts.OBRANEX_HASH_SALT));

            var cryptoLicense = new CryptoLicense(LicenseStorageMode.RegistryNoRandomName, LICENSE_SERVER_KEY)
            {
                LicenseServiceURL = Consts.LicenseServer
            };

            //We must first do a ping, because there could be a previous serial number in the registry and loading it directly would cause the service to
            //mark the machine as no longer valid
            PingLicenseServer(cryptoLicense);
            //Try to load
            bool hasLicense = cryptoLicense.Load();

            // This condition short-circuits. If the ping failed, the service is never asked
            // whether the license is disabled, so an offline machine keeps using a registry
            // license that checks as OK locally.
            if (!WasLastPingSuccessful || !cryptoLicense.IsLicenseDisabledInService())
            {
                //License is not disabled in the service. Use it if it is valid.
                if (cryptoLicense.Status == LicenseStatus.OK)
                {
                    Serilog.Log.Debug("License loaded from registry");
                    _cryptoLicense = cryptoLicense;
                    return;
                }

                // Status 9 is the case the log calls unregistered. A second instance in plain
                // Registry mode loads the stored license under the hashed machine code and
                // deactivates it. There is no return afterwards, so flow continues into the
                // removal below.
                if ((int)cryptoLicense.Status == 9)
                {
                    Serilog.Log.Debug("License was Unregistered, deactivating it");
                    CryptoLicense deactivateLicense = new CryptoLicense(LicenseStorageMode.Registry, LICENSE_SERVER_KEY)
                    {
                        LicenseServiceURL = Consts.LicenseServer
                    };
                    // Setting Handled makes the library use the supplied hash as the machine code
                    // instead of its own. Deactivation is therefore reported for the same code
                    // that MachineCode shows.
                    deactivateLicense.OnGetLocalMachineCode += delegate (object sender, GetLocalMachineCodeEventArgs getLocalMachineCodeEventArgs)
                    {
                        getLocalMachineCodeEventArgs.MachineCode = Tools.GetObraNexHash(hardwareInfo.WinSerialNumber, Consts.OBRANEX_HASH_SALT);
                        getLocalMachineCodeEventArgs.Handled = true;

                    };
                    //Load license
                    bool hasLicenseRegistry = deactivateLicense.Load();
                    //Deactivate
                    string status = deactivateLicense.Deactivate();
                    //Clean trial evaluation info
                    deactivateLicense.ResetEvaluationInfo();
                    deactivateLicense.Dispose();
                }
            }

            // Reached when the service reports the license as disabled, when the registry copy was
            // not OK, or after the status-9 deactivation.
            Serilog.Log.Debug("Deleting license info from the registry");
            //Either case, the service says the license is disabled or invalid, so delete from registry
            //Deactivate first
            if (cryptoLicense.LicenseCode != null)
            {
                string status = cryptoLicense.Deactivate();
            }
            //Delete in register
            bool hasDeleted = cryptoLicense.Remove();
            cryptoLicense.Dispose();
            //We really must create a new CryptoLicense object, as the old object maintains the "deactivate" property set
            cryptoLicense = new CryptoLicense(LicenseStorageMode.NoStorage, LICENSE_SERVER_KEY)
            {
                LicenseServiceURL = Consts.LicenseServer
            };

            //Try loading from file
            if (File.Exists(licenseFilePath))
            {
                Serilog.Log.Debug("Trying to load license from file");
                // The file is read as ASCII and the code is checked as soon as it is assigned. A
                // file whose code is not OK falls through to the demo code.
                cryptoLicense.LicenseCode = File.ReadAllText(licenseFilePath, Encoding.ASCII);
                //Load license
                if (cryptoLicense.Status == LicenseStatus.OK)
                {
                    Serilog.Log.Debug("License loaded from file");
                    _cryptoLicense = cryptoLicense;
                    // Only this path sets the flag; the registry and demo paths leave it false.
                    IsLicenseLoadedFromFile = true;
                    return;
                }
            }

            //Trial period expired and no license, set the license to the "expired trial" so that the machine is not activating a new free trial 30 days
            cryptoLicense.LicenseCode = DEMO_LICENCE_CODE;
            // The demo code is the last candidate. If it checks OK it becomes the active license,
            // and IsLicenseLoadedFromFile stays false.
            if (cryptoLicense.Status == LicenseStatus.OK)
            {
                Serilog.Log.Debug("Loaded expired trial license");
                _cryptoLicense = cryptoLicense;
                return;
            }

            //Cleanup
            cryptoLicense.Dispose();
            Serilog.Log.Debug("Nothing worked, license not valid");
        }

        public bool IsLicenseLoadedFromFile { get; }

        public string MachineCode { get; }

        /// <summary>
        /// With no active license the lifted comparison yields false rather than throwing.
        /// </summary>
        public bool IsValid => _cryptoLicense?.Status == LicenseStatus.OK;

        /// <summary>
        /// Does nothing when no license is active, so WasLastPingSuccessful keeps its previous
        /// value.
        /// </summary>
        public void PingLicenseServer()
        {
            if (_cryptoLicense != null)
            {
                PingLicenseServer(_cryptoLicense);
            }
        }

        /// <summary>
        /// For an evaluation license, the expiry shown is today plus RemainingUsageDays, so 12 days
        /// left shows the date 12 days ahead. Other licenses start from the user data, or the
        /// anonymous text when it is blank. Expiry and remaining-day suffixes are appended only
        /// when the license carries those limits.
        /// </summary>
        public string Status
        {
            get
            {
                if (!IsValid)
                {
                    return Strings.License_Status_NoValidLicense;
                }

                if (_cryptoLicense.IsEvaluationLicense())
                {
                    return string.Format(Strings.License_Status_EvaluationLicense, DateTime.Now.Date.AddDays(_cryptoLicense.RemainingUsageDays));
                }

                var userData = string.IsNullOrWhiteSpace(_cryptoLicense.UserData) ? Strings.License_Status_AnonymouslyLicensed : string.Format(Strings.License_Status_Licensed, _cryptoLicense.UserData);

                if (_cryptoLicense.HasDateExpires)
                {
                    userData += string.Format(Strings.License_Status_ExpirationSuffix, _cryptoLicense.DateExpires);
                }

                if (_cryptoLicense.HasMaxUsageDays)
                {
                    userData += string.Format(Strings.License_Status_DaysRemeining, _cryptoLicense.RemainingUsageDays);
                }

                return userData;
            }
        }

        public bool IsEvaluationLicense => _cryptoLicense?.IsEvaluationLicense() == true;

        /// <summary>
        /// The setting holds the serial without dashes, as LoadFromSerialNumber stores it.
        /// Characters are grouped by index / 3 and joined with dashes, so "ABCDEFGH" reads back as
        /// "ABC-DEF-GH". Returns null when no serial is stored.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                var serial = _globalModel.SettingsProvider.GetSettingsValue(Consts.SERIAL_NUMBER);
                if (serial != null)
                {
                    return string.Join("-",
                         serial.Select((x, i) => new { x, i })
                         .GroupBy(x => x.i / 3)
                         .Select(x => new string(x.Select(y => y.x).ToArray())));
                }

                return null;
            }
        }

        /// <summary>
        /// True only when a license code is present and Status has the Expired flag set. With no
        /// license the lifted result is null, and null &gt; 0 is false.
        /// </summary>
        public bool IsExpired => !string.IsNullOrWhiteSpace(_cryptoLicense?.LicenseCode) && (_cryptoLicense?.Status & LicenseStatus.Expired) > 0;

        /// <summary>
        /// The library returns a failure as an exception object instead of throwing it. The failure
        /// is logged through ErrorLog as a warning, so it also lands in the warning file.
        /// </summary>
        private void PingLicenseServer(CryptoLicense cryptoLicense)
        {
            var exception = cryptoLicense.PingLicenseService();
            if (exception != null)
            {
                _logger.AddWarning("Failed to ping the license server: " + exception.Message);
                WasLastPingSuccessful = false;
            }
            else
            {
                Serilog.Log.Debug("Sucessfully pinged the license server");
                WasLastPingSuccessful = true;
            }
        }

        /// <summary>
        /// Updated by every ping, including those on the temporary instances in the constructor,
        /// LoadFromSerialNumber and Deactivate.
        /// </summary>
        public bool WasLastPingSuccessful { get; private set; }

        /// <summary>
        /// Validates the serial on a fresh instance with no storage. If the serial result is not
        /// OK, the instance is disposed and false is returned, leaving the active license
        /// untouched. A serial that validates but has status 9 throws ActivationFailedException
        /// instead. On success the license becomes active, the serial is stored without dashes so
        /// SerialNumber can regroup it, and a change of Status is raised.
        /// </summary>
        public bool LoadFromSerialNumber(string serialNumber)
        {
            Serilog.Log.Debug("Loading license from serial number");
            var cryptoLicense = new CryptoLicense(LicenseStorageMode.NoStorage, LICENSE_SERVER_KEY)
            {
                LicenseServiceURL = Consts.LicenseServer
            };
            PingLicenseServer(cryptoLicense);
            if (cryptoLicense.GetLicenseFromSerial(serialNumber) == SerialValidationResult.OK)
            {
                Serilog.Log.Debug("Serial Validation OK");
                //Check license is OK
                if ((int)cryptoLicense.Status == 9)
                {
                    Serilog.Log.Debug("License is unregistered in the service");
                    cryptoLicense.Dispose();
                    throw new ActivationFailedException();
                }

                Serilog.Log.Debug("Saving license in registry");
                bool hasSaved = cryptoLicense.Save();
                _cryptoLicense = cryptoLicense;
                _globalModel.SettingsProvider.SetSettingsValue(Consts.SERIAL_NUMBER, serialNumber.Replace("-", string.Empty));
                RaisePropertyChanged(nameof(Status));
                return true;
            }
            else
            {
                cryptoLicense.Dispose();
                //License not OK
                return false;
            }
        }

        /// <summary>
        /// Deactivates the current license, if any, and clears the stored serial. The active
        /// license is then replaced by the demo code loaded in registry mode, or becomes null if
        /// that code is not OK. Both branches raise a change of Status so bound views refresh.
        /// </summary>
        public void Deactivate()
        {
            Serilog.Log.Debug("Deactivating license");

            _cryptoLicense?.Deactivate();

            _globalModel.SettingsProvider.SetSettingsValue(Consts.SERIAL_NUMBER, null);

            //Reload the demo license
            CryptoLicense cryptoLicense = new CryptoLicense(LicenseStorageMode.RegistryNoRandomName, LICENSE_SERVER_KEY)
            {
                LicenseServiceURL = Consts.LicenseServer
            };
            PingLicenseServer(cryptoLicense);
            cryptoLicense.LicenseCode = DEMO_LICENCE_CODE;

            if (cryptoLicense.Status == LicenseStatus.OK)
            {
                //Unregistered!
                Serilog.Log.Debug("Loaded unregistered trial license");
                _cryptoLicense = cryptoLicense;
                RaisePropertyChanged(nameof(Status));
            }
            else
            {
                Serilog.Log.Debug("NO VALID LICENSE, THIS IS BAD. THIS SHOULD NOT BE POSSIBLE.");
                cryptoLicense.Dispose();
                _cryptoLicense = null;
                RaisePropertyChanged(nameof(Status));
            }
        }
    }

    /// <summary>
    /// Thrown by LoadFromSerialNumber when a serial validates but its license is in the status-9
    /// state that the code treats as unregistered.
    /// </summary>
    public class ActivationFailedException : System.Exception
    {
    }
}
