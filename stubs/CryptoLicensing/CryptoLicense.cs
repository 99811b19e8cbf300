// Stand-in for LogicNP.CryptoLicensing: a licence that always refuses (no status is OK, every serial fails, nothing is stored, the service is never reached).
using System;

namespace LogicNP.CryptoLicensing
{
    public enum LicenseStorageMode { NoStorage, Registry, RegistryNoRandomName }

    [Flags]
    public enum LicenseStatus { OK = 0, NotValidated = 1, Expired = 2, InvalidSignature = 4 }

    public enum SerialValidationResult { OK, Failed }

    public class GetLocalMachineCodeEventArgs : EventArgs
    {
        public byte[] MachineCode { get; set; }
        public bool Handled { get; set; }
    }

    public class CryptoLicense : IDisposable
    {
        private const string NotReachable = "The licence service is not reachable.";

        public CryptoLicense(LicenseStorageMode storageMode, string validationKey) { }

        public string LicenseServiceURL { get; set; }
        public string LicenseCode { get; set; }
        public LicenseStatus Status => LicenseCode == null ? LicenseStatus.NotValidated : LicenseStatus.InvalidSignature;
        public string UserData => null;
        public bool HasDateExpires => false;
        public DateTime DateExpires => DateTime.MinValue;
        public bool HasMaxUsageDays => false;
        public int RemainingUsageDays => 0;

        public event EventHandler<GetLocalMachineCodeEventArgs> OnGetLocalMachineCode { add { } remove { } }

        public Exception PingLicenseService() => new InvalidOperationException(NotReachable);

        public bool Load() => false;

        public bool Save() => false;

        public bool Remove() => false;

        public string Deactivate() => NotReachable;

        public void ResetEvaluationInfo() { }

        public bool IsLicenseDisabledInService() => true;

        public bool IsEvaluationLicense() => false;

        public SerialValidationResult GetLicenseFromSerial(string serial) => SerialValidationResult.Failed;

        public void Dispose() { }
    }
}
