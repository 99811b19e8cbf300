/*
 * Hands out the MAT and TrT data-access interfaces through read-only properties.
 */
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.Models
{
    public interface IDatabaseProvider
    {
        IDBMATInterface MATDataProvider { get; }
        IDBTrTInterface TrTDataProvider { get; }
    }
}
