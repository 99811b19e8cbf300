/*
 * Tests the athlete analysis view models, the group-profile pages, the test-suite target and to-do
 * logic, and one report, using in-memory tests and actions instead of a database. Most tests build
 * MldTest and MldAction objects by hand, feed them to the model or page, and check which actions
 * it picks or which values it returns. Where a getter throws after making its choice,
 * Record.Exception absorbs the throw and the test then checks the state already changed. The
 * target page gets its database interface from a RealProxy that answers every call with a new
 * Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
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
        /// <summary>
        /// Builds a test of the given suite and date, with a fresh TestExecutedID and no actions.
        /// </summary>
        private static MldTestActions Test(Guid suite, DateTime datum) =>
            new MldTestActions(new MldTest { TestExecutedID = Guid.NewGuid(), TestSuiteID = suite, Datum = datum }, new List<MldAction>());

        [Fact]
        public void Fitness_LoadedJumpIsEvaluatedWithTheLoadedAndBaseJumpsOfItsWindow()
        {
            var day = new DateTime(2024, 5, 20);
            var current = Test(CycDBConstants.LoadedJump, day);
            var basis = Test(CycDBConstants.BaseJump, day.AddDays(-10));
            var older = Test(CycDBConstants.LoadedJump, day.AddDays(-100));
            // The list is shuffled on purpose; the expected result is current (day), basis (10
            // days back), older (100 days back), while the loaded jump one day later, the drop
            // jump, the isometric test and the loaded jump 400 days back are all left out.
            var data = new AthletDataModel
            {
                TestActions = new List<MldTestActions>
                {
                    Test(CycDBConstants.LoadedJump, day.AddDays(1)), current, Test(CycDBConstants.DropJump, day.AddDays(-5)),
                    older, basis, Test(CycDBConstants.Isometric, day.AddDays(-2)), Test(CycDBConstants.LoadedJump, day.AddDays(-400)),
                },
            };
            var result = new AthletResultModel { AthletDataM = data };

            // The evaluation behind the list reads hidden constants and stops there; the list is handed on before it.
            Record.Exception(() => result.CurrentTestId = current.Test.TestExecutedID);

            Assert.Equal(new[] { current, basis, older }, data.CalcActions);
        }

        [Fact]
        public void GroupProfile_ShowsTheActionsThePageSelected()
        {
            // Each action holds its value at ArrayData index 3; the points must come out as 31.0
            // for stato and then 27.0 for elasto load.
            var stato = new MldAction();
            stato.ArrayData[3] = 31;
            var elastoLast = new MldAction();
            elastoLast.ArrayData[3] = 27;
            var profile = new AthletProfileModel { CurrentStatoAction = stato, CurrentElastoLastAction = elastoLast };

            // The module is built with null for both arguments, so this call must work from the
            // profile alone.
            var points = new LoadedJumpTestModule(null, null).GetDataPoints(profile, "Anna", new ParameterViewModel("P24", "J", 24, 3), "20.05.2024");

            Assert.Equal(new[] { (Strings.LoadedJumpTestModule_ProfilSeries_Stato100, 31.0), (Strings.LoadedJumpTestModule_ProfilSeries_ElastoLoad, 27.0) },
                points.Select(x => (x.Serie, x.Value)));
            // Every point carries the name, the unit "J" and the date string passed in unchanged.
            Assert.All(points, x => Assert.Equal(("Anna", "J", "20.05.2024"), (x.Name, x.Unit, x.TestDatum)));
        }

        /// <summary>IDBMATInterface of the target page: only the subgroup's target person is asked for.</summary>
        private class TargetPerson : RealProxy
        {
            public TargetPerson() : base(typeof(IDBMATInterface)) { }

            /// <summary>
            /// Every call, whatever the method, returns a new Guid and no out arguments.
            /// </summary>
            public override IMessage Invoke(IMessage msg) => new ReturnMessage(Guid.NewGuid(), null, 0, null, (IMethodCallMessage)msg);
        }

        [Fact]
        public void GroupProfile_AbsoluteAndTargetPagesFindTheUnloadedJumpsAndTheIsometricActionsByKneeAngle()
        {
            // Builds a valid action of the given execution type with its knee angle in the Winkel
            // slot.
            MldAction Action(MldAction.ExecutionTypeEnum ausfuehrung, double winkel = 0)
            {
                var action = new MldAction { Ausfuehrung = ausfuehrung, Gueltig = true };
                action.ArrayData[(int)MldAction.ArrayDataIndex.Winkel] = winkel;
                return action;
            }
            var day = new DateTime(2024, 5, 20);
            var elasto = Action(MldAction.ExecutionTypeEnum.elasto);
            var reaktiv = Action(MldAction.ExecutionTypeEnum.reaktiv);
            // The four expected isometric actions are two-leg at 70, two-leg at 100, left leg at
            // 100 and right leg at 100, in the order the assertion lists them.
            var isometric = new[] { Action(MldAction.ExecutionTypeEnum.unbekannt, 70), Action(MldAction.ExecutionTypeEnum.unbekannt, 100), Action(MldAction.ExecutionTypeEnum.einbeinLinks, 100), Action(MldAction.ExecutionTypeEnum.einbeinRechts, 100) };
            var test = new MldTestActions(new MldTest { TestExecutedID = Guid.NewGuid(), Datum = day }, new List<MldAction> { elasto, reaktiv }.Concat(isometric).ToList());
            var profiles = new[] { new AthletProfileModel { AthletDataM = new AthletDataModel { Tests = new List<MldTest> { test.Test }, TestActions = new List<MldTestActions> { test } } } };
            var profile = profiles[0];
            var absolut = new GruppenanalyseProfilAbsolutViewModel(profiles);
            var ziel = new GruppenanalyseProfilZielwertViewModel(Guid.NewGuid(), profiles, (IDBMATInterface)new TargetPerson().GetTransparentProxy());

            // Both pages go through the same steps; ChartData is wrapped in a lambda so that its
            // getter runs only inside Record.Exception.
            foreach (var (page, chartData) in new (IGruppenanalyseProfilPageViewModel, Func<object>)[] { (absolut, () => absolut.ChartData), (ziel, () => ziel.ChartData) })
            {
                // Start and end are both the test day, so the single test falls inside the range.
                page.StartDate = day;
                page.EndDate = day;
                page.CurrentParameter = new ParameterViewModel("P24", "J", 24, 3);

                // The data points' names are hidden strings; the page has chosen the actions before it names them.
                Record.Exception(chartData);

                // The page writes its choices onto the shared profile, so the assertions check
                // that these are the same instances that were created above.
                Assert.Same(elasto, profile.CurrentElastoAction);
                Assert.Same(reaktiv, profile.CurrentReaktivAction);
                Assert.Equal(isometric, new[] { profile.CurrentIsometricBeidbeinig70Action, profile.CurrentIsometricBeidbeinig100Action, profile.CurrentIsometricEinbeinigLinks100Action, profile.CurrentIsometricEinbeinigRechts100Action });
            }
        }

        [Fact]
        public void GroupProfile_OneLegTargetsAt70AreNoTargetsAt100()
        {
            // Both one-leg actions carry Weight 70, so no value may count as a target at 100 and
            // the result must be empty.
            var targets = new[] { MldAction.ExecutionTypeEnum.einbeinLinks, MldAction.ExecutionTypeEnum.einbeinRechts }
                .Select(x => new MldAction { Ausfuehrung = x, Gueltig = true, Weight = 70 }).ToList();

            var values = new IsometricTestSuite(null).GetZielValues(new MldTestActions(new MldTest(), targets), new ParameterViewModel("P24", "J", 24, 3));

            Assert.Empty(values);
        }

        [Fact]
        public void BaseJump_TodoAsksForTheTwoLegJumpThatIsStillMissing()
        {
            var stato = new MldAction { Ausfuehrung = MldAction.ExecutionTypeEnum.stato, Gueltig = true };

            // Only the two-leg stato jump is present, so the to-do list asks for the two-leg
            // elasto jump, then the left leg and then the right leg, each formatted with 1.
            var todo = new BaseJumpTestSuite(null, null).GetTodo(new MldTestActions(new MldTest(), new List<MldAction> { stato })).ToDoText;

            Assert.Equal(new[] { string.Format(Strings.BaseJumpTestSuite_Todo_BeidbeinigElasto, 1), string.Format(Strings.BaseJumpTestSuite_Todo_Links, 1), string.Format(Strings.BaseJumpTestSuite_Todo_Rechts, 1) }, todo);
        }

        [Fact]
        public void TrainingReportWithoutDetails_FindsItsLayoutResources()
        {
            var report = new TerminListeReportOhneDetails();

            // The report must expose exactly these four bands, in this order.
            Assert.Equal(new[] { "TopMargin", "BottomMargin", "UEberschrift", "DetailReport1" }, report.Bands.Select(x => x.Name));
        }
    }
}
