using ObraNex.Data.DBInterface;
using ObraNex.Data.Services;
using Xunit;

namespace ObraNex.MAT.Tests
{
    public class StartupTests
    {
        [Fact]
        public void TheDatabaseAProviderRemembersIsReopenedAtTheNextStart()
        {
            // A provider's Init writes the local keys; GlobalModel.Init reads them back through res
            // when App.config names no database.
            var local = new MemorySettings();
            new MATDataProviderPostgres("Server=localhost;Database=Training").Init(local);

            var (mat, trt) = new SimpleDatabaseFactory().CreateDatabase(local.GetSettingsValue(res.DBClass), local.GetSettingsValue(res.DBName));

            Assert.IsType<MATDataProviderPostgres>(mat);
            Assert.Equal("Server=localhost;Database=Training", ((TrtDataProviderPostgres)trt).ConnectionString);
        }
    }
}
