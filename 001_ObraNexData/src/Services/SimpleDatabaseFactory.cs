using ObraNex.Data.DBInterface;
using ObraNex.Data.DTO;
using ObraNex.Data.Interfaces;
using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;

namespace ObraNex.Data.Services
{
	/// <summary>
	/// Erzeugt die Datenbankschnittstellen passend zu Servertyp und Verbindungszeichenfolge.<br/>
	/// <br/>
	/// Formatbeispiele für Server-Typen:
	/// <list type="bullet">
	///  <item>
	///   <description><c>SQLServer</c> - SQL-Server</description>
	///  </item>
	///  <item>
	///   <description><c>Postgres</c> - Postgres-Server</description>
	///  </item>
	/// </list>
	/// <br/>
	/// Formatbeispiele für Verbindungszeichenfolgen:
	/// <list type="bullet">
	///   <item>
	///    <description>SQL-Server:<br/>
	///     <c>Data Source=dbserver.example;Database=Training;Persist Security Info=True;User ID=sa;Password=PASSWORD_PLACEHOLDER</c>
	///    </description>
	///   </item>
	///   <item>
	///    <description>Postgres:<br/>
	///     <c>Server=dbserver.example;Port=7890;Database=Training;Username=sa;Password=PASSWORD_PLACEHOLDER</c>
	///    </description>
	///   </item>
	///  </list>
	/// </summary>
	public class SimpleDatabaseFactory : IDatabaseFactory
	{
		/// <summary>
		/// These names are both the accepted server types and the prefixes of the configuration
		/// keys.
		/// </summary>
		private const string SERVER_TYPE_SQL_SERVER = "SQLServer";
		private const string SERVER_TYPE_POSTGRES = "Postgres";

		/// <inheritdoc cref="IDatabaseFactory.GetPreconfiguredConnectionStrings" />
		/// <remarks>
		/// Anzahl gebundener Verbindungszeichenfolgen wird hier fest verdrahtet auf 99 beschränkt.
		/// </remarks>
		public System.Collections.Generic.IReadOnlyCollection<NamedConnectionString> GetPreconfiguredConnectionStrings() =>
				Enumerable.Range(1, 99).Select(x => GetConnectionString(x, SERVER_TYPE_SQL_SERVER))
				.Concat(Enumerable.Range(1, 99).Select(x => GetConnectionString(x, SERVER_TYPE_POSTGRES)))
				.Where(x => x != null)
				.ToArray();

		/// <inheritdoc cref="IDatabaseFactory.CreateDatabase(string, string)" />
		/// <remarks>
		/// <em>Wenn</em> <paramref name="serverType" /> leer ist, wird an SQL-Server-CE delegiert!
		/// </remarks>
		public (IDBMATInterface, IDBTrTInterface) CreateDatabase(string serverType, string connectionString)
		{
			// Ohne Verbindungszeichenfolge wird keine Datenbank erzeugt.
			if (string.IsNullOrWhiteSpace(connectionString))
			{
				return (null, null);
			}

			// Ohne Servertyp ist die Verbindungszeichenfolge der Pfad einer SQL-Server-CE-Datenbank.
			if (string.IsNullOrWhiteSpace(serverType))
			{
				// Both providers get the same database file path.
				return (new MATDataProviderCE { DBPath = connectionString }, new TrtDataProviderCE { DBPath = connectionString });
			}

			if (serverType == SERVER_TYPE_SQL_SERVER)
			{
				return (new MATDataProviderSQLServer(connectionString), new TrtDataProviderSQLServer(connectionString));
			}

			if (serverType == SERVER_TYPE_POSTGRES)
			{
				return (new MATDataProviderPostgres(connectionString), new TrtDataProviderPostgres(connectionString));
			}

			// Unbekannt.
			return (null, null);
		}

		/// <inheritdoc cref="IDatabaseFactory.CreateDatabaseFromConfiguration" />
		public (IDBMATInterface, IDBTrTInterface) CreateDatabaseFromConfiguration()
		{
			string connectionString;

			// When both keys are set, SQL Server always wins over Postgres.
			if ((connectionString = ConfigurationManager.AppSettings[SERVER_TYPE_SQL_SERVER]) != null)
			{
				return CreateDatabase(SERVER_TYPE_SQL_SERVER, connectionString);
			}

			if ((connectionString = ConfigurationManager.AppSettings[SERVER_TYPE_POSTGRES]) != null)
			{
				return CreateDatabase(SERVER_TYPE_POSTGRES, connectionString);
			}

			return (null, null);
		}

		/// <inheritdoc cref="IDatabaseFactory.ConnectAsync(IDBMATInterface, IDBTrTInterface)" />
		public async Task<bool> ConnectAsync(IDBMATInterface database, IDBTrTInterface trainingDatabase)
		{
			// Both databases are needed; if either is null nothing is verified or connected.
			bool connected = database != null && trainingDatabase != null;

			if (connected)
			{
				// Verification runs off the calling thread, without forced repair.
				connected &= await Task.Run(() => database.VerifyAndRepair(false));
			}

			// Short-circuits, so the training database is connected only after the first one
			// connected.
			return connected
					&& database.Connect()
					&& trainingDatabase.Connect();
		}

		private NamedConnectionString GetConnectionString(int x, string serverType)
		{
			// An entry must read "name|connection string" with both parts non-blank, e.g.
			// "Halle|Data Source=..."; a third part makes it invalid and it is skipped.
			string[] temp = ConfigurationManager.AppSettings[$"{serverType}{x}"]?.Split('|');
			return (temp != null && temp.Length == 2 && temp.All(y => !string.IsNullOrWhiteSpace(y))) ? new NamedConnectionString(temp[0], temp[1], serverType) : null;
		}
	}
}
