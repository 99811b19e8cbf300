using ObraNex.Data.ORM;

#pragma warning disable S108, S131

namespace ObraNex.Data.DBInterface
{
    /// <summary>Datenbankklasse für Postgres Zugriff</summary>
    /// <remarks>neu</remarks>
    public partial class TrtDataProviderPostgres : IDBTrTInterface
    {
        public TrtDataProviderPostgres(string connectionString)
        {
            // The stored string may be encrypted; TryToDecrypt is applied once here, so
            // ConnectionString holds the form meant for use.
            ConnectionString = EncryptionHelper.TryToDecrypt(connectionString);
        }

        public string ConnectionString { get; set; }

        /// <summary>
        /// DBok has no setter and is never assigned, so it always reads false.
        /// </summary>
        public bool DBok { get; }

        public bool WriteProtected { get; set; }
        public string DBPath { get; set; }
    }
}
