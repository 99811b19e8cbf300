using ObraNex.Data.DBInterface;
using ObraNex.Data.Interfaces;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Provides database without implementation for offline mode
    /// </summary>
    internal class DummyDatabaseProvider : IDatabaseProvider
    {
        /// <summary>
        /// Only the mobilAT provider is supplied; TrTDataProvider is never set here, so it stays
        /// null.
        /// </summary>
        public DummyDatabaseProvider(IDBMATInterface matDataProvider)
        {
            MATDataProvider = matDataProvider;
        }

        /// <summary>
        /// Gets interface to mobilAT database
        /// </summary>
        public IDBMATInterface MATDataProvider { get; }

        /// <summary>
        /// Gets interface to trainings plan database
        /// </summary>
        public IDBTrTInterface TrTDataProvider { get; }
    }
}
