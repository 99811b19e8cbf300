/*
 * Tests for training planning: calendar appointments, unit templates, exercise edits, phase
 * intervals and load bounds. TrainingTable stands in for the training database as a RealProxy that
 * logs each call with its arguments and builds a reply from the return type, so tests can check
 * afterwards which members were called with which first argument. Planner does the same for a
 * page's appointment list, and Closer records whether a dialog asked its window to close. Views
 * and detail models whose constructors need WPF are created uninitialized, and their private
 * fields are set through reflection before the method under test runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.ViewModels;
using Xunit;

namespace ObraNex.MAT.Tests
{
    /// <summary>A training database behind IDBTrTInterface that records every call and answers true (false for the member named by Refuses), empty or default.</summary>
    internal class TrainingTable : RealProxy, IDatabaseProvider
    {
        /// <summary>
        /// Every call in order, with its input arguments.
        /// </summary>
        public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();
        /// <summary>
        /// Name of the one bool-returning member that answers false; while null, no member refuses.
        /// </summary>
        public string Refuses;

        public TrainingTable() : base(typeof(IDBTrTInterface)) { }

        /// <summary>
        /// Only the training database is provided; the MAT one is null.
        /// </summary>
        public IDBMATInterface MATDataProvider => null;
        public IDBTrTInterface TrTDataProvider => (IDBTrTInterface)GetTransparentProxy();

        /// <summary>
        /// Matches the method name and uses Equals on the first argument, so both an entity passed
        /// by reference and an ID passed by value can be found.
        /// </summary>
        public bool Called(string name, object firstArg) => Calls.Any(c => c.Name == name && Equals(c.Args[0], firstArg));

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Calls.Add((call.MethodName, call.InArgs));
            var type = ((MethodInfo)call.MethodBase).ReturnType;
            // Replies by return type: void gets null, bool gets true unless Refuses names the
            // member, value types get their default, a generic type that a List<T> of its first
            // type argument fits gets an empty List<T>, and anything else gets null.
            object result = type == typeof(void) ? null
                : type == typeof(bool) ? call.MethodName != Refuses
                : type.IsValueType ? Activator.CreateInstance(type)
                : type.IsGenericType && type.IsAssignableFrom(typeof(List<>).MakeGenericType(type.GetGenericArguments()[0])) ? Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()[0]))
                : null;
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }

    internal class Closer : IClosable
    {
        /// <summary>
        /// Set by Close, so a test can see whether the dialog closed its window.
        /// </summary>
        public bool Closed;
        public void Close() => Closed = true;
    }

    public class TrainingPlanningTests
    {
        private static TrainingEinheitModel Unit(TrainingTable table, params UEbungModel[] exercises)
        {
            // Each unit is named "Kraft" and wired to the table. Its exercises get the same table
            // and are appended at the end with index -1.
            var unit = new TrainingEinheitModel(null, null, new Trainingseinheit { ID = Guid.NewGuid(), Name = "Kraft", Beschreibung = "Zirkel" }) { DatabaseProvider = table };
            foreach (var exercise in exercises)
            {
                exercise.DatabaseProvider = table;
                unit.addUEbung(exercise, -1);
            }
            return unit;
        }

        [Fact]
        public void AUnitPlacedInTheCalendarIsStoredAndAnnouncedToThePage()
        {
            var table = new TrainingTable();
            var model = new AthletTrainingMainModel { TEMCache = new TEMCacheModel() };
            // The appointments model goes straight into the private field and is wired to the same
            // table.
            typeof(AthletTrainingMainModel).GetField("_athletTrTermin", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(model, new AthletTermineModel(null, null, Guid.NewGuid(), null) { DatabaseProvider = table });
            TrainingUpdateMessage seen = null;
            // Keeps the last message raised for a data change.
            model.TrainingDataChangedEvent += (s, e) => seen = e.Message;

            var termin = model.addTEMToTermin(Unit(table), new DateTime(2024, 5, 6, 10, 0, 0), TimeSpan.FromHours(1), false, false, Guid.Empty);

            // Placing the unit stores the new appointment through updateTermin and announces it as
            // an addition from the appointments source, carrying the appointment itself.
            Assert.True(table.Called(nameof(IDBTrTInterface.updateTermin), termin));
            Assert.Equal(TrainingUpdateMessage.MessageSource.Termine, seen.Source);
            Assert.Equal(TrainingUpdateMessage.MessageContent.Add, seen.Content);
            Assert.Same(termin, seen.Data);
        }

        [Fact]
        public void AGroupUnitIsMarkedAsAGroupEntry()
        {
            var table = new TrainingTable();
            var termine = new AthletTermineModel(null, null, Guid.NewGuid(), null) { DatabaseProvider = table };

            // Passing true as the fourth argument marks the entry as a group appointment.
            var groupUnit = termine.addTEMtoTermine(Unit(table), TimeSpan.FromHours(1), false, true, Guid.Empty);

            Assert.Equal((int)TerminModel.TerminProperty.group, groupUnit.TerminProperty);
        }

        [Fact]
        public void ASavedAppointmentKeepsItsPersonAndDescription()
        {
            var table = new TrainingTable();
            var person = Guid.NewGuid();
            var stored = new Termin { ID = Guid.NewGuid(), PersonenID = person, Name = "Kraft", Beschreibung = "Zirkel" };

            // saveToDB writes the same Termin instance through updateTermin, and the person and
            // description it held are still there.
            Assert.True(new TerminModel(null, stored) { DatabaseProvider = table }.saveToDB());

            Assert.True(table.Called(nameof(IDBTrTInterface.updateTermin), stored));
            Assert.Equal((person, "Zirkel"), (stored.PersonenID, stored.Beschreibung));
        }

        [Fact]
        public void ATimedAppointmentEndingAtMidnightMadeAllDayCoversOnlyItsFirstDay()
        {
            // Built without its constructor, whose weak-event registration Mono's WindowsBase lacks.
            var stored = new Termin { ID = Guid.NewGuid(), Anfang = new DateTime(2024, 5, 3, 18, 0, 0), Ende = new DateTime(2024, 5, 4) };
            // Created without running its constructor, so the fields the IsAllDay setter reads are
            // filled in by hand.
            var detail = (AllgemeinerTerminDetailViewModel)FormatterServices.GetUninitializedObject(typeof(AllgemeinerTerminDetailViewModel));
            void Set(string field, object value) => typeof(AllgemeinerTerminDetailViewModel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(detail, value);
            Set("_termin", stored);
            Set("_terminViewModel", new TerminViewModel { ID = stored.ID, Anfang = stored.Anfang, Ende = stored.Ende });
            // A page with an empty appointment list.
            Set("_trainingViewModel", new Planner().GetTransparentProxy());

            detail.IsAllDay = true;

            // Switching to all day moves the start to that day's midnight and keeps the end at the
            // next midnight, so the appointment spans one day instead of two.
            Assert.Equal((new DateTime(2024, 5, 3), new DateTime(2024, 5, 4)), (stored.Anfang, stored.Ende));
        }

        [Fact]
        public void ClearingTheFuturePlanDeletesItsCalculatedUnitsInTheDatabase()
        {
            var table = new TrainingTable();
            var cache = new TEMCacheModel();
            var unit = Unit(table);
            // Only calculated units are caught by the removal below.
            unit.Berechnet = true;
            cache.addTrainingEinheit(unit, false);
            var termine = new AthletTermineModel(null, cache, Guid.NewGuid(), null) { DatabaseProvider = table };
            // Two days ahead, inside the window cleared next.
            unit.PlanedDateTime = DateTime.Now.AddDays(2);
            var termin = termine.addTEMtoTermine(unit, TimeSpan.FromHours(1), false, false, Guid.Empty);

            // Clears calculated units from now to a year ahead.
            termine.removeBerechneteTEFromTo(DateTime.Now, DateTime.Now.AddYears(1), false);

            Assert.Empty(termine.TerminList);
            // The appointment leaves the list, and its row is deleted by its ID.
            Assert.True(table.Called(nameof(IDBTrTInterface.deleteTermin), termin.ID));
        }

        [Fact]
        public void TrainingDaysWithoutDayLevelsGetTheirShareOnTheirOwnWeekdays()
        {
            var settings = new AthletPreferenceSettings { TrainingDays = new List<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Thursday } };

            // The share is split evenly over the training days and placed at each weekday's index,
            // with Monday at index 0.
            Assert.Equal(new[] { 0.5, 0, 0, 0.5, 0, 0, 0 }, settings.GetTrainingWEPrecentPerDay(null, null));
        }

        [Fact]
        public void DeletingAnExerciseRemovesItsRow()
        {
            var table = new TrainingTable();
            var exercise = new UEbungModel(null, null, new UEbung { ID = Guid.NewGuid() });
            var unit = Unit(table, exercise);

            // Running the delete command removes the exercise from the unit and calls deleteUEbung
            // with its ID.
            new ÜbungViewModel(exercise, 0, unit, null, false).ÜbungLöschenCommand.Execute(null);

            Assert.Empty(unit.UebungsListe);
            Assert.True(table.Called(nameof(IDBTrTInterface.deleteUEbung), exercise.UEbung.ID));
        }

        [Fact]
        public void AUnitTemplateTheDatabaseRefusesKeepsItsDialogOpen()
        {
            // The database refuses to store the unit.
            var table = new TrainingTable { Refuses = nameof(IDBTrTInterface.updateTrainingsEinheit) };
            var unit = Unit(table);
            var dialog = new EditTrainingseinheitenvorlageDialogViewModel(unit, new TrainingCommonDataModel { ZielDefinitionDict = new Dictionary<Guid, ZielDefinition>() },
                table.TrTDataProvider, new TEMCacheModel(), new Dictionary<Guid, Trainingseinheit>()) { Name = "Schnellkraft" };
            var window = new Closer();

            // The window is passed in as the command parameter.
            dialog.OkCommand.Execute(window);

            // After the refusal the window stays open, getTEPoolIDsForID is not called for the
            // unit, and the unit keeps the name "Kraft" rather than the dialog's "Schnellkraft".
            Assert.False(window.Closed);
            Assert.False(table.Called(nameof(IDBTrTInterface.getTEPoolIDsForID), unit.TEID));
            Assert.Equal("Kraft", unit.TrainingsEinheit.Name);
        }

        [Fact]
        public void AnEnduranceShareEnteredForANewGoalStaysAsEntered()
        {
            // AGT is set first; the endurance share entered afterwards must be kept as entered.
            var dialog = new NeuesZielDialogViewModel(new TrainingCommonDataModel { KategorieNameDict = new Dictionary<Guid, string>() }) { AGT = 10 };

            dialog.Ausdauer = 30;

            Assert.Equal(30, dialog.Ausdauer);
        }

        [Fact]
        public void ADuplicatedUnitTemplateKeepsItsExercises()
        {
            var table = new TrainingTable();
            // A copy of a one-exercise unit. The copy and its exercise are given the table as
            // provider so that their saves reach it.
            var duplicate = new TrainingEinheitModel(Unit(table, new UEbungModel(null, null, new UEbung { ID = Guid.NewGuid() })));
            duplicate.DatabaseProvider = table;
            duplicate.UebungsListe.Single().DatabaseProvider = table;
            var dialog = new EditTrainingseinheitenvorlageDialogViewModel(duplicate, new TrainingCommonDataModel { ZielDefinitionDict = new Dictionary<Guid, ZielDefinition>() },
                table.TrTDataProvider, new TEMCacheModel(), new Dictionary<Guid, Trainingseinheit>());
            var window = new Closer();

            dialog.OkCommand.Execute(window);

            // When both stores are accepted, the window closes and both the unit and its exercise
            // are written.
            Assert.True(window.Closed);
            Assert.True(table.Called(nameof(IDBTrTInterface.updateTrainingsEinheit), duplicate.TrainingsEinheit));
            Assert.True(table.Called(nameof(IDBTrTInterface.updateUEbung), duplicate.UebungsListe.Single().UEbung));
        }

        /// <summary>A training page behind ITrainingViewModel that only lists its appointments.</summary>
        private class Planner : RealProxy
        {
            private readonly ObservableCollection<TerminViewModel> _termine;

            /// <summary>
            /// The appointments are wrapped in an observable collection for the page.
            /// </summary>
            public Planner(params TerminViewModel[] termine) : base(typeof(ITrainingViewModel)) => _termine = new ObservableCollection<TerminViewModel>(termine);

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // "get_Termine" is the compiled getter of the Termine property; every other member
                // returns null.
                return new ReturnMessage(call.MethodName == "get_Termine" ? _termine : null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>The interval a calendar view offers for a new phase; the view is built without its diagrams.</summary>
        private static DateTimeRange? NewPhaseInterval<TView>(DateTime start, DateTimeRange selected, params TerminViewModel[] termine)
        {
            // No constructor runs, so no diagrams are built. The fields GetNewPhaseInterval reads
            // are set below.
            var view = FormatterServices.GetUninitializedObject(typeof(TView));
            void Set(string field, object value) => typeof(TView).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, value);
            Set("_start", start);
            Set("_selectedInterval", selected);
            Set("_trainingViewModel", new Planner(termine).GetTransparentProxy());
            // Only views that declare a _weekCount field get it; the null-conditional call skips
            // the others.
            typeof(TView).GetField("_weekCount", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(view, 4);
            // Invokes the private method and returns its nullable range.
            return (DateTimeRange?)typeof(TView).GetMethod("GetNewPhaseInterval", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
        }

        private static TerminViewModel Phase(DateTime anfang, DateTime ende)
        {
            var phase = new TerminViewModel { Anfang = anfang, Ende = ende };
            // The appointment type lives in a private field, set here to mark the appointment as a
            // phase.
            typeof(TerminViewModel).GetField("_terminType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(phase, TerminModel.IS_PHASE);
            return phase;
        }

        [Fact]
        public void TheMonthViewOffersTheDaysAfterAPhaseThatEndsInTheSelection()
        {
            var monday = new DateTime(2024, 5, 6);

            // The phase starts three weeks before the selection and ends three days into it. The
            // offered interval therefore begins where the phase ends and runs to the end of the
            // selection.
            var interval = NewPhaseInterval<Monatsansicht>(monday, new DateTimeRange(monday, monday.AddDays(14)), Phase(monday.AddDays(-21), monday.AddDays(3)));

            Assert.Equal(new DateTimeRange(monday.AddDays(3), monday.AddDays(14)), interval);
        }

        [Fact]
        public void TheWeekViewOffersTheDaysBeforeAPhaseThatStartsInTheSelection()
        {
            var monday = new DateTime(2024, 5, 6);

            // The phase starts four days into the one-week selection, so the offered interval runs
            // from the selection's start to that day.
            var interval = NewPhaseInterval<Wochenansicht>(monday, new DateTimeRange(monday, monday.AddDays(7)), Phase(monday.AddDays(4), monday.AddDays(30)));

            Assert.Equal(new DateTimeRange(monday, monday.AddDays(4)), interval);
        }

        [Fact]
        public void AnEarlierStaticJumpAtTheTopLoadBoundsTheStatoMaxSlotsOnTheirOwnStride()
        {
            // A static jump at 100 percent load, with 30 in array slot 2.
            var earlier = new MldAction { Ausfuehrung = MldAction.ExecutionTypeEnum.stato, LastinProzent = 100 };
            earlier.ArrayData[2] = 30;
            // The current test's StatomaxLoad matches the earlier jump's load.
            var current = new MldTestActions(null, new List<MldAction>()) { StatomaxLoad = 100 };
            var bounds = new global::MAT.ProjectCollection();

            // The bounds come from the earlier tests compared against the current one, and both
            // bounds for slot 2 take the earlier 30.
            bounds.Linie_Berechnen(new List<MldTestActions> { new MldTestActions(null, new List<MldAction> { earlier }) }, current, 5);

            Assert.Equal((30.0, 30.0), (bounds.StatoMaxUntergrenze.ArrayData[2], bounds.StatoMaxObergrenze.ArrayData[2]));
        }

        [Theory]
        [InlineData(Defines.WERTEINHEIT_TYPE_Spped_Frequency, 15.0)]
        [InlineData(Defines.WERTEINHEIT_TYPE_Weight_Number, 45.0)]
        public void ChangingAnExerciseChangesItsUnitsByWhatItReturns(int valueType, double units)
        {
            // An exercise with value units 40 and 10, a repetition input of 1, and a divisor of 1.
            var exercise = new UEbungModel(null, null, new UEbung { ID = Guid.NewGuid(), WertEinheit1 = 40, WertEinheit2 = 10, ZusatzEingabeNum = 1 })
            {
                Kategorie = new Kategorien { WertEinheitType = valueType },
                Belastungsbereich = new Belastungsbereich { WertEinheitDivisor = 1, WertEinheit1Max = 100, WertEinheit2Max = 100 }
            };

            // The return value is the requested change of 5 for both types. The unit total
            // afterwards depends on the category's value-unit type: 15 for speed-frequency and 45
            // for weight-number.
            var change = exercise.ChangeWE(5);

            Assert.Equal((5.0, units), (change, exercise.Werteinheit));
        }
    }
}
