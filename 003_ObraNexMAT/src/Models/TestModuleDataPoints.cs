using ObraNex.MAT.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Models
{
    internal static class TestModuleDataPoints
    {
        /// <summary>One profile point per series of the athlete's current test, as the module's target values name them.</summary>
        public static IReadOnlyCollection<ProfilDataPoint> FromZielValues(ITestModule module, AthletProfileModel athletProfileModel, string name, ParameterViewModel currentParameter, string testDatum) =>
            module.GetZielValues(athletProfileModel?.CurrentTestActions, currentParameter)
                .Select(x => new ProfilDataPoint(name, x.Key, x.Value, string.Empty, currentParameter.Unit) { TestDatum = testDatum })
                .ToArray();
    }
}
