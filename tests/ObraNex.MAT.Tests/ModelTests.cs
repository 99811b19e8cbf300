using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT;
using ObraNex.MAT.Models;
using ObraNex.Measure;
using Xunit;

namespace ObraNex.MAT.Tests
{
    /// <summary>A user table behind IDBMATInterface: GetUsers and CreateUser work, the user dialog's link lists are empty, every other member throws.</summary>
    internal class UserTable : RealProxy
    {
        /// <summary>
        /// Backing store for GetUsers and CreateUser; tests add to it directly and inspect it after
        /// a call.
        /// </summary>
        public readonly List<User> Users = new List<User>();

        public UserTable() : base(typeof(IDBMATInterface)) { }

        /// <summary>
        /// Every call made on this interface is routed to Invoke below.
        /// </summary>
        public IDBMATInterface Database => (IDBMATInterface)GetTransparentProxy();

        /// <summary>
        /// Calls User's non-public constructor with a fresh ID, the name, role and hidden flag, and
        /// a BCrypt hash of the password, so the user carries only the hash; the last argument is
        /// Guid.Empty.
        /// </summary>
        public static User NewUser(string name, string password, UserRole role, bool hidden = false) =>
            (User)Activator.CreateInstance(typeof(User), BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { Guid.NewGuid(), name, role, hidden, BCrypt.Net.BCrypt.HashPassword(password), Guid.Empty }, null);

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object result;
            // Dispatch uses the method name alone, so all overloads of a listed name share one
            // branch.
            switch (call.MethodName)
            {
                case nameof(IDBMATInterface.GetUsers):
                    // Hands out a copy, so users created later do not show up in a collection
                    // already returned.
                    result = (IReadOnlyCollection<User>)Users.ToList();
                    break;
                case nameof(IDBMATInterface.CreateUser):
                    // InArgs follow CreateUser's parameter order: name, password, role, hidden
                    // flag.
                    var a = call.InArgs;
                    Users.Add(NewUser((string)a[0], (string)a[1], (UserRole)a[2], (bool)a[3]));
                    // The reply is the ID just generated for the new user.
                    result = Users.Last().ID;
                    break;
                case nameof(IDBMATInterface.getGroups): case nameof(IDBMATInterface.getSubGroups): case nameof(IDBMATInterface.getAthlets):
                case nameof(IDBMATInterface.GetAllGroupLinks): case nameof(IDBMATInterface.GetAllSubGroupLinks): case nameof(IDBMATInterface.GetAllPersonLinks):
                    // Builds an empty List<T> whose T is the return type's generic argument; a
                    // method returning a list of groups, for example, gets an empty list of
                    // groups. This only works while those methods declare a return type that a
                    // List<T> can be cast to.
                    result = Activator.CreateInstance(typeof(List<>).MakeGenericType(((MethodInfo)call.MethodBase).ReturnType.GetGenericArguments()));
                    break;
                default:
                    // Any other member fails the test with its name in the message instead of
                    // returning a silent default.
                    throw new NotImplementedException(call.MethodName);
            }
            // No out arguments; the call context of the incoming call is passed back.
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }

    internal class MemorySettings : ISettingsProvider
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        /// <summary>
        /// A key never set reads as null, and setting a key again overwrites its value.
        /// </summary>
        public string GetSettingsValue(string key) => _values.TryGetValue(key, out var v) ? v : null;
        public void SetSettingsValue(string key, string value) => _values[key] = value;
    }

    public class UserManagementTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with only the user
        /// added in the constructor.
        /// </summary>
        private readonly UserTable _table = new UserTable();
        private readonly UserManagement _users;

        public UserManagementTests()
        {
            _table.Users.Add(UserTable.NewUser("anna", "geheim", UserRole.Trainer));
            _users = new UserManagement(_table.Database, new MemorySettings());
        }

        [Fact]
        public void Login_AcceptsOnlyTheStoredPassword()
        {
            // A wrong password and an unknown name both fail and leave no one logged in.
            Assert.False(_users.Login("anna", "falsch"));
            Assert.False(_users.Login("bert", "geheim"));
            Assert.Null(_users.CurrentUser);
            Assert.True(_users.Login("anna", "geheim"));
            Assert.Equal("anna", _users.CurrentUser.Name);
            // A failed login keeps the user who is already logged in.
            Assert.False(_users.Login("anna", "falsch"));
            Assert.Equal("anna", _users.CurrentUser.Name);
        }

        [Fact]
        public void RoleChecks_FollowLoginSetting()
        {
            // With login switched off every caller counts as administrator. Once login is on, a
            // trainer is not an administrator but still passes the administrator-or-Mitarbeiter
            // check.
            Assert.False(_users.IsLoginEnabled);
            Assert.True(_users.IsAdministrator);
            _users.IsLoginEnabled = true;
            Assert.False(_users.IsAdministrator);
            _users.Login("anna", "geheim");
            Assert.False(_users.IsAdministrator);
            Assert.True(_users.IsAdministratorOrMitarbeiter);
        }

        [Fact]
        public void CreateUser_RefusesDuplicateNames_AndNewUserCanLogIn()
        {
            // The name already taken by the constructor's user is refused, whatever the role.
            Assert.False(_users.CreateUser("anna", "x", UserRole.Administrator, isHidden: false));
            Assert.True(_users.CreateUser("chef", "pw", UserRole.Administrator, isHidden: false));
            Assert.True(_users.Login("chef", "pw"));
            _users.IsLoginEnabled = true;
            // With login enabled, the logged-in user's role decides, and here that role is
            // Administrator.
            Assert.True(_users.IsAdministrator);
        }

        [Fact]
        public void UserDialog_ANewUserWithATakenNameReportsThatItIsNotSaved()
        {
            var newUser = new MAT.ViewModels.NewUserViewModel("anna", _table.Database, new MAT.Services.LinkableItemCreationService(_table.Database));

            // Save reports failure, and the table still holds only the original user, so no user
            // was added.
            Assert.False(newUser.Save());
            Assert.Single(_table.Users);
        }
    }

    public class TrainingEinheitModelTests
    {
        // Exercises without template: the category is set directly, the load zone comes from the common data.
        private readonly TrainingCommonDataModel _cdm = new TrainingCommonDataModel { BelastungsbereichDict = new Dictionary<Guid, Belastungsbereich>() };
        /// <summary>
        /// The expected values below match this category counting each exercise's ZusatzEingabeNum,
        /// and the weight-frequency one counting WertEinheit1.
        /// </summary>
        private readonly Kategorien _kraft = new Kategorien { ID = Guid.NewGuid(), WertEinheitType = Defines.WERTEINHEIT_TYPE_Number };
        private readonly Kategorien _ausdauer = new Kategorien { ID = Guid.NewGuid(), WertEinheitType = Defines.WERTEINHEIT_TYPE_Weight_Frequency };

        /// <summary>
        /// Registers a fresh load zone with divisor 2 under the given category and zone number, so
        /// the exercise finds it through BelastungsbereichID; the category is assigned directly
        /// rather than through a template.
        /// </summary>
        private UEbungModel Uebung(Kategorien kat, int bereich, double zahl, double we1 = 0)
        {
            var bb = new Belastungsbereich { ID = Guid.NewGuid(), KategorieID = kat.ID, BereichID = bereich, WertEinheitDivisor = 2 };
            _cdm.BelastungsbereichDict[bb.ID] = bb;
            return new UEbungModel(null, _cdm, new UEbung { ID = Guid.NewGuid(), BelastungsbereichID = bb.ID, ZusatzEingabeNum = zahl, WertEinheit1 = we1 }) { Kategorie = kat };
        }

        [Fact]
        public void Statistics_SumTheExercises()
        {
            var te = new TrainingEinheitModel(null, _cdm);
            // Index -1 appends; index 0 in the third call inserts at the front.
            te.addUEbung(Uebung(_kraft, 1, 10), -1);
            te.addUEbung(Uebung(_kraft, 9, 6), -1);
            te.addUEbung(Uebung(_ausdauer, 2, 0, we1: 20), 0);
            te.updateStatistik(true);

            // The expected 18 is 10/2 + 6/2 for the number category plus 20/2 for the
            // weight-frequency one, each input divided by the zone's divisor of 2.
            Assert.Equal(18.0, te.WertEinheit, 6);
            Assert.Equal(18.0, te.calcWertEinheit(), 6);
            // Per category: 10/2 + 6/2 = 8 and 20/2 = 10. The larger share makes the
            // weight-frequency category the main one.
            Assert.Equal(8.0, te.KategorieIDDict[_kraft.ID], 6);
            Assert.Equal(10.0, te.KategorieIDDict[_ausdauer.ID], 6);
            Assert.Same(_ausdauer, te.HauptKategorie);
            Assert.Equal(2, te.NrKategorien);
            Assert.Equal(new[] { 5.0, 10.0, 0.0, 3.0 }, te.Verteilung.values);
            Assert.Equal(19.0 / 54, te.Winkel, 6);
            // Sequence numbers follow list position, and the exercise inserted at index 0 is now
            // first.
            Assert.Equal(new[] { 0, 1, 2 }, te.UebungsListe.Select(u => u.UEbung.SequenzNummer));
            Assert.Same(_ausdauer, te.UebungsListe[0].Kategorie);
        }

        [Fact]
        public void Copy_GetsNewIdsAndTemplateAsBase()
        {
            // A template with its own ID, so the copy's BasisEinheitID can be checked against it.
            var vorlage = new TrainingEinheitModel(null, _cdm);
            vorlage.TrainingsEinheit.Vorlage = true;
            vorlage.TrainingsEinheit.ID = Guid.NewGuid();
            vorlage.addUEbung(Uebung(_kraft, 1, 4), -1);

            // The copy gets new IDs for the unit and its exercises, loses the template flag and
            // records the source as its base. Two copies of the same template still compare as
            // equivalent.
            var kopie = new TrainingEinheitModel(vorlage);
            Assert.NotEqual(vorlage.TEID, kopie.TEID);
            Assert.False(kopie.Vorlage);
            Assert.Equal(vorlage.TEID, kopie.BasisEinheitID);
            Assert.NotEqual(vorlage.UebungsListe[0].UebungID, kopie.UebungsListe[0].UebungID);
            Assert.Equal(kopie.TEID, kopie.UebungsListe[0].UEbung.TrainingseinheitID);
            Assert.True(kopie.IsEquivalent(new TrainingEinheitModel(vorlage)));
        }

        [Fact]
        public void RemovingAndRestrictions_UpdateTheUnit()
        {
            var te = new TrainingEinheitModel(null, _cdm);
            var a = Uebung(_kraft, 1, 4);
            var b = Uebung(_kraft, 2, 4);
            b.EinschraenkungKnie = true;
            te.addUEbung(a, -1);
            te.addUEbung(b, -1);

            // Both calls report true, but only the call with the first flag set removes b, the
            // knee-restricted exercise.
            Assert.True(te.eliminateEinschraenkungen(false, true, new HashSet<Guid>()));
            Assert.Equal(2, te.NrUEbungen);
            Assert.True(te.eliminateEinschraenkungen(true, false, new HashSet<Guid>()));
            Assert.Same(a, te.UebungsListe.Single());
            // The remaining value units are a's 4 over the divisor of 2.
            Assert.Equal(2.0, te.WertEinheit, 6);
            Assert.True(te.removeUebungFromList(a));
            // A second removal of the same exercise reports false.
            Assert.False(te.removeUebungFromList(a));
            te.updateStatistik(true);
            Assert.Equal(0.0, te.WertEinheit);
            // Once the statistics are rebuilt on an empty unit, no main category remains.
            Assert.Null(te.HauptKategorie);
        }
    }

    public class ModelToolsTests
    {
        [Fact]
        public void WeekBounds_RunMondayToSunday()
        {
            // A Sunday afternoon belongs to the week that began on the previous Monday. That
            // week's last moment is one tick before the following Monday.
            var sonntag = new DateTime(2024, 3, 10, 15, 30, 0);
            Assert.Equal(new DateTime(2024, 3, 4), sonntag.getFirstDayOfWeek());
            Assert.Equal(new DateTime(2024, 3, 11).AddTicks(-1), sonntag.getLastMomentOfWeek());
            // A Monday is its own first day, with the time of day dropped.
            Assert.Equal(new DateTime(2024, 3, 11), new DateTime(2024, 3, 11, 8, 0, 0).getFirstDayOfWeek());
            Assert.Equal(new DateTime(2024, 3, 18).AddTicks(-1), new DateTime(2024, 3, 11).getLastDayOfWeek());
        }

        [Fact]
        public void DayHelpers_KeepOrDropTheTime()
        {
            var d = new DateTime(2024, 2, 29, 13, 5, 7);
            Assert.Equal(new DateTime(2024, 2, 29), d.getFirstMomentOfDay());
            // On a leap day the day still ends one tick before the next midnight.
            Assert.Equal(new DateTime(2024, 3, 1).AddTicks(-1), d.getLastMomentOfDay());
            // Asking for the weekday the date already falls on returns the date unchanged;
            // otherwise the result is the next such weekday, keeping the time of day.
            Assert.Equal(d, d.getDateForDOWAfterDate(DayOfWeek.Thursday));
            Assert.Equal(new DateTime(2024, 3, 4, 13, 5, 7), d.getDateForDOWAfterDate(DayOfWeek.Monday));
            Assert.Equal(0, ModelTools.getDayIndex(new DateTime(2024, 3, 9)));
        }
    }
    public class AthletMeasureModelTests
    {
        /// <summary>
        /// Body weight of 80, which copyJumpCalcToAction carries into the action.
        /// </summary>
        private readonly AthletMeasureModel _model = new AthletMeasureModel { Gewicht = 80 };

        private MldAction Measured(Guid suite, double vmax, int jumpType)
        {
            // Each of the 200 parameters gets a distinct value i + 0.5, so a slot copied from the
            // wrong index fails the comparison.
            var jc = new JumpCalcModel { Kraft = new double[10], JumpParameter = Enumerable.Range(0, 200).Select(i => (double?)(i + 0.5)).ToArray() };
            jc.JumpParameter[(int)JumpParameterId.MaximumVerticalVelocityDzmax] = vmax;
            jc.JumpParameter[(int)JumpParameterId.IntJumpType] = jumpType;
            // Velocity and jump type drive the classification checked below.
            _model.copyJumpCalcToAction(jc, suite, out var action);
            return action;
        }

        [Fact]
        public void Jump_FillsTheSlotsTheDatabaseReadsBack_AndClassifies()
        {
            var a = Measured(CycDBConstants.LoadedJump, 2.0, (int)MldAction.ExecutionTypeEnum.stato);
            // Every parameter with a database index must reach its array-data slot with the same
            // value.
            foreach (var d in MldAction.AllParameters.Where(x => x.DatabaseIndex >= 0))
                Assert.Equal(a.JumpParameter[d.DatabaseIndex], a.ArrayData[d.ArrayDataIndex]);
            Assert.Equal(80.0, a.ArrayData[17]);
            Assert.Equal(MldAction.ExecutionTypeEnum.stato, a.Ausfuehrung);
            Assert.True(a.Gueltig);

            // The same static jump with a lower peak velocity, or with an unknown jump type, stays
            // undefined. A drop jump's action is classed as reactive even when its recorded type
            // is static.
            Assert.Equal(MldAction.ExecutionTypeEnum.undefiniert, Measured(CycDBConstants.LoadedJump, 1.0, (int)MldAction.ExecutionTypeEnum.stato).Ausfuehrung);
            Assert.Equal(MldAction.ExecutionTypeEnum.undefiniert, Measured(CycDBConstants.LoadedJump, 2.0, 42).Ausfuehrung);
            Assert.Equal(MldAction.ExecutionTypeEnum.reaktiv, Measured(CycDBConstants.DropJump, 2.0, (int)MldAction.ExecutionTypeEnum.stato).Ausfuehrung);
        }

        [Fact]
        public void Jump_StoresEverySampleOfItsForceCurve()
        {
            var jc = new JumpCalcModel { Kraft = new[] { 10.0, 20, 30, 40, 50, 60, 70 }, JumpParameter = new double?[200] };
            // The marker is changed and then written back into the private field, so the model
            // reads a jump moment at sample 4.
            var marker = jc.TimeResultMarker;
            marker.jumped = 4;
            typeof(JumpCalcModel).GetField("_timeResultMarker", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(jc, marker);

            _model.copyJumpCalcToAction(jc, CycDBConstants.LoadedJump, out var action);

            // Samples 0 through 4 are stored, so the curve ends at the jumped marker and the two
            // later samples are dropped.
            Assert.Equal(new float[] { 10, 20, 30, 40, 50 }, action.ForceCurve.GesamtKraft);
        }

        [Fact]
        public void Isometric_StoresItsFourValuesInTheirColumns()
        {
            // The Isometric parameter list holds array-data indices; each is mapped through
            // AllParameters to its database slot in JumpParameter.
            var a = _model.CreateIsometricAction(new MaximalkraftResult(new[] { 0.0, 90000, 160000, 120000 }, new[] { 700.0, 800 }, new[] { 750.0, 820 }, null, null, 500));
            // The relative maximal force in N per kg: 160000 g is 1569.6 N, over 80 kg.
            Assert.Equal(new double?[] { 160000, 19.62, 800, 820 }, MldAction.Parameters[CycDBConstants.Isometric]
                .Select(i => a.JumpParameter[MldAction.AllParameters.Single(d => d.ArrayDataIndex == i).DatabaseIndex]));
            // An isometric action gets no execution type.
            Assert.Equal(MldAction.ExecutionTypeEnum.unbekannt, a.Ausfuehrung);
        }
    }
}
