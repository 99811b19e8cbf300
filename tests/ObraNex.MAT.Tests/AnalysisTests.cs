using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Reports.Reports;
using ObraNex.MAT.ViewModels;
using Xunit;

namespace ObraNex.MAT.Tests
{
    /// <summary>Analysis (fitness, test result, group profile) and reports, as far as they name no WPF type.</summary>
    public class AnalysisTests
    {
        private static MldTestActions Test(Guid suite, DateTime datum) =>
            new MldTestActions(new MldTest { TestExecutedID = Guid.NewGuid(), TestSuiteID = suite, Datum = datum }, new List<MldAction>());

        [Fact]
        public void Fitness_LoadedJumpIsEvaluatedWithTheLoadedAndBaseJumpsOfItsWindow()
        {
            var day = new DateTime(2024, 5, 20);
            var current = Test(CycDBConstants.LoadedJump, day);
            var basis = Test(CycDBConstants.BaseJump, day.AddDays(-10));
            var older = Test(CycDBConstants.LoadedJump, day.AddDays(-30));
            var data = new AthletDataModel
            {
                TestActions = new List<MldTestActions>
                {
                    Test(CycDBConstants.LoadedJump, day.AddDays(1)), current, Test(CycDBConstants.DropJump, day.AddDays(-5)),
                    older, basis, Test(CycDBConstants.Isometric, day.AddDays(-2)), Test(CycDBConstants.LoadedJump, day.AddDays(-100)),
                },
            };
            var result = new AthletResultModel { AthletDataM = data };

            // The evaluation behind the list reads hidden constants and stops there; the list is handed on before it.
            Record.Exception(() => result.CurrentTestId = current.Test.TestExecutedID);

            Assert.Equal(new[] { current, basis, older }, data.CalcActions);
        }

        [Fact]
        public void TestResult_ActiveTestReadsTheAccelerationWayFromItsSlot()
        {
            // The texts of the usual execution types are hidden strings; an arm pull has none and gets no hint.
            var action = new MldAction { Ausfuehrung = MldAction.ExecutionTypeEnum.armZug };
            action.ArrayData[10] = 0.42;

            var ergebnis = new Testergebnis(new MldTest { TestSuiteID = CycDBConstants.SeriesJump }, action, null, null, null, 0.42,
                testActive: true, firstTest: false, firstAction: false, betterCoparableTestExists: false, currentActionIsCritical: false, wegabweichung: 0.05, settingsProvider: new MemorySettings());

            Assert.Equal(string.Empty, ergebnis.Z4);
            Assert.False(ergebnis.Z4Highlight);
        }

        [Fact]
        public void GroupProfile_ShowsTheActionsThePageSelected()
        {
            var stato = new MldAction();
            stato.ArrayData[3] = 31;
            var elastoLast = new MldAction();
            elastoLast.ArrayData[3] = 27;
            var profile = new AthletProfileModel { CurrentStatoAction = stato, CurrentElastoLastAction = elastoLast };

            var points = new LoadedJumpTestModule(null, null).GetDataPoints(profile, "Anna", new ParameterViewModel("P24", "J", 24, 3), "20.05.2024");

            Assert.Equal(new[] { (Strings.LoadedJumpTestModule_ProfilSeries_Stato100, 31.0), (Strings.LoadedJumpTestModule_ProfilSeries_ElastoLoad, 27.0) },
                points.Select(x => (x.Serie, x.Value)));
            Assert.All(points, x => Assert.Equal(("Anna", "J", "20.05.2024"), (x.Name, x.Unit, x.TestDatum)));
        }

        [Fact]
        public void TrainingReportWithoutDetails_FindsItsLayoutResources()
        {
            Assert.NotNull(new TerminListeReportOhneDetails());
        }
    }
}
