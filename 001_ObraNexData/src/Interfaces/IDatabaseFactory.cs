using System.Collections.Generic;
using System.Threading.Tasks;
using ObraNex.Data.DBInterface;
using ObraNex.Data.DTO;

namespace ObraNex.Data.Interfaces
{
	/// <summary>
	/// Factory that gives access to database objects for the two databases.
	/// </summary>
	public interface IDatabaseFactory
	{
		/// <summary>
		/// Gets a collection of connection strings that are preconfigured and ready to use.
		/// </summary>
		IReadOnlyCollection<NamedConnectionString> GetPreconfiguredConnectionStrings();

		/// <summary>
		/// Create database objects with the specified server type and connection string.
		/// </summary>
		/// <param name="serverType">One of the strings registered with <see cref="ConnectionStrings.ServerType"/></param>
		/// <param name="connectionString">The connection string for the two databases.</param>
		(IDBMATInterface, IDBTrTInterface) CreateDatabase(string serverType, string connectionString);

		/// <summary>
		/// Create database objects from the app.config/web.config file.
		/// </summary>
		(IDBMATInterface, IDBTrTInterface) CreateDatabaseFromConfiguration();

		/// <summary>
		/// Connect asynchronously to the database.
		/// </summary>
		Task<bool> ConnectAsync(IDBMATInterface database, IDBTrTInterface trainingDatabase);
	}
}
