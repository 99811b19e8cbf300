using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Models
{
    internal static class TestModuleDataPoints
    {
        /// <summary>One profile point per series whose action the page selected on the profile model, under the series names of the module's target values.</summary>
        public static IReadOnlyCollection<ProfilDataPoint> FromActions(string name, ParameterViewModel currentParameter, string testDatum, params (string Serie, MldAction Action)[] series) =>
            series.Where(x => x.Action != null)
                .Select(x => new ProfilDataPoint(name, x.Serie, x.Action.ArrayData[currentParameter.ArrayDataIndex], string.Empty, currentParameter.Unit) { TestDatum = testDatum })
                .ToArray();
    }
}
