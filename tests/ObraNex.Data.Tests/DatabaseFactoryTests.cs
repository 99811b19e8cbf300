/*
 * Tests how SimpleDatabaseFactory turns a server type and a connection string into a pair of data
 * providers, reads preconfigured entries, and what a provider returns when its database cannot be
 * opened. A null server type gives the file-based CE pair, "SQLServer" and "Postgres" pass the
 * connection string through unchanged, and an unknown type or a blank string gives a pair of
 * nulls.
 */
using System.IO;
using System.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.Data.Services;
using Xunit;

namespace ObraNex.Data.Tests
{
    public class DatabaseFactoryTests
    {
        private readonly SimpleDatabaseFactory _factory = new SimpleDatabaseFactory();

        [Fact]
        public void ServerTypeChoosesTheBackEnd()
        {
            // The CE pair is built on a real temporary file, which the finally block deletes even
            // when an assertion fails.
            var file = Path.GetTempFileName();
            try
            {
                var (ceMat, ceTrt) = _factory.CreateDatabase(null, file);
                Assert.IsType<MATDataProviderCE>(ceMat);
                Assert.IsType<TrtDataProviderCE>(ceTrt);
                // The factory builds the CE connection string from the path, so it must start with
                // "Data Source=", the path and a semicolon.
                Assert.StartsWith($"Data Source={file};", ((TrtDataProviderCE)ceTrt).ConnectionString);
            }
            finally
            {
                File.Delete(file);
            }

            var (sqlMat, sqlTrt) = _factory.CreateDatabase("SQLServer", "Data Source=db;Database=Training");
            Assert.IsType<MATDataProviderSQLServer>(sqlMat);
            Assert.Equal("Data Source=db;Database=Training", ((TrtDataProviderSQLServer)sqlTrt).ConnectionString);

            var (pgMat, pgTrt) = _factory.CreateDatabase("Postgres", "Server=localhost;Database=Training");
            Assert.IsType<MATDataProviderPostgres>(pgMat);
            Assert.Equal("Server=localhost;Database=Training", ((TrtDataProviderPostgres)pgTrt).ConnectionString);

            // An unknown server type yields (null, null) rather than throwing.
            Assert.Equal((null, null), _factory.CreateDatabase("Oracle", "Server=localhost"));
            // A whitespace-only connection string yields (null, null) even for a known type.
            Assert.Equal((null, null), _factory.CreateDatabase("Postgres", " "));
        }

        [Fact]
        public void ConfigurationEntriesAreReadAndBadOnesSkipped()
        {
            // The entries are in this project's App.config.
            var entries = _factory.GetPreconfiguredConnectionStrings();

            // Exactly these two entries, in this order, must come back, each shown as name,
            // connection string and server type.
            Assert.Equal(new[] { "Halle/Data Source=halle/SQLServer", "Hier/Server=localhost/Postgres" },
                entries.Select(e => $"{e.Name}/{e.ConnectionString}/{e.ServerType}"));
            // With both server keys set, SQL Server is chosen.
            Assert.IsType<MATDataProviderSQLServer>(_factory.CreateDatabaseFromConfiguration().Item1);
        }

        [Fact]
        public void SettingIsNullWhenTheDatabaseCannotBeOpened()
        {
            var (_, ceTrt) = _factory.CreateDatabase(null, Path.Combine(Path.GetTempPath(), "missing.sdf"));
            // Port 1 on the loopback address with a one-second timeout makes the SQL Server open
            // fail quickly.
            var (_, sqlTrt) = _factory.CreateDatabase("SQLServer", "Data Source=127.0.0.1,1;Connect Timeout=1");

            // Neither provider throws when its database cannot be opened; each returns null for
            // the key.
            Assert.Null(((ISettingsProvider)ceTrt).GetSettingsValue("Version"));
            Assert.Null(((ISettingsProvider)sqlTrt).GetSettingsValue("Version"));
        }
    }
}
