using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObraNex.Data.DBInterface;
using ObraNex.Data.DTO;
using ObraNex.Data.Interfaces;
using ObraNex.Data.Services;
using ObraNex.MAT.ViewModels;
using Xunit;

namespace ObraNex.MAT.Tests.ViewModels
{
    /// <summary>
    /// Jobs B1 and B3: the server type the database dialogs offer is handed to SimpleDatabaseFactory,
    /// which must know it for the PostgreSQL back end to be chosen.
    /// </summary>
    public class DatabaseChoiceTests
    {
        private class Dialog : IClosable
        {
            public bool Closed;
            public void Close() => Closed = true;
        }

        /// <summary>SimpleDatabaseFactory; only the connection is taken as made (no server here).</summary>
        private class ConnectedFactory : IDatabaseFactory
        {
            private readonly SimpleDatabaseFactory _factory = new SimpleDatabaseFactory();
            public IReadOnlyCollection<NamedConnectionString> GetPreconfiguredConnectionStrings() => _factory.GetPreconfiguredConnectionStrings();
            public (IDBMATInterface, IDBTrTInterface) CreateDatabase(string serverType, string connectionString) => _factory.CreateDatabase(serverType, connectionString);
            public (IDBMATInterface, IDBTrTInterface) CreateDatabaseFromConfiguration() => _factory.CreateDatabaseFromConfiguration();
            public Task<bool> ConnectAsync(IDBMATInterface database, IDBTrTInterface trainingDatabase) => Task.FromResult(database != null && trainingDatabase != null);
        }

        [Fact]
        public void OfferedServerTypeReachesPostgres()
        {
            var vm = new ChangeDatabaseViewModel("DB", new ConnectedFactory()) { UseSqlServer = true, SqlServerConnectionString = "Host=localhost;Database=obranex" };
            vm.SelectedServerType = vm.ServerTypes.Single();
            var dialog = new Dialog();

            vm.OkCommand.Execute(dialog);

            Assert.True(dialog.Closed);
            Assert.IsType<MATDataProviderPostgres>(vm.NewDatabase.MATDataProvider);
            Assert.IsType<TrtDataProviderPostgres>(vm.NewDatabase.TrTDataProvider);
            // SynchronizeDatabasesViewModel.CreateDatabase hands its one server type's Text to the factory.
            Assert.IsType<MATDataProviderPostgres>(new SimpleDatabaseFactory().CreateDatabase(Strings.Synchronize_ServerType_Generic, "Host=localhost").Item1);
        }
    }
}
