/*
 * Declares a write-operation selector and the contract for the diagnosis database. The contract
 * covers athletes, tests, test actions with their curves and parameters, groups and subgroups,
 * users and their links, athlete locks, translations and settings. In
 * SimpleDatabaseFactory.ConnectAsync, callers run VerifyAndRepair(false) on a worker thread before
 * calling Connect. Connect is called only when the repair check succeeded.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Runtime.CompilerServices;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    /// <summary>
    /// Selects between creating and updating a record. It holds only two distinct values, because
    /// insert is not a third one.
    /// </summary>
    public enum DBWriteOpSelector
    {
        create,
        update,
        /// <summary>
        /// This is an alias that shares create's underlying value (0), so insert == create is true.
        /// A switch with separate case labels for both will not compile.
        /// </summary>
        insert = create
    };

    /// <summary>
    /// Interface for the Diagnosis-Database-specific Functions
    /// </summary>
    public interface IDBMATInterface : ISettingsProvider
    {
        /// <summary>
        /// Führt eine Reihe an Check-Abfragen durch (z.B: Vorsaison).
        /// Wenn <paramref name="forceRepair" /> dann <em>immer</em> wird sofort mit der Reparatur der Datenbank (z.B. hinzufügen fehlender Spalten) umgesetzt.<br/>
        /// Wenn nicht erzwungen, wird erst geprüft ob die erste Änderung einer veralteten Datenbank bereits eingesetzt ist, ansonsten dann vorher nachgefragt.
        /// </summary>
        bool VerifyAndRepair(bool forceRepair);

        void Dispose();

        bool DBok { get; }

        /// <summary>
        /// Takes a separate settings provider even though the interface itself extends
        /// ISettingsProvider.
        /// </summary>
        bool Init(ISettingsProvider settingsProvider);

        bool Connect();

        bool SupportsMultipleSimultaneousUsers { get; }

        string Title { get; }

        bool CanCleanUp { get; }

        void closeDB();

        void PrepareDB();

        List<Personendaten> getAthlets();

        bool createAthlet(Personendaten athletData);

        bool updateAthlet(Personendaten athletData);

        /// <summary>
        /// The nullable from and to arguments leave that end of the date range open.
        /// </summary>
        List<MldTest> getMldTests(Guid personID, Guid testSuiteID, Guid performanceFilter, bool loadProtocol, DateTime? from, DateTime? to);

        bool updateProtocol(Guid TestID, MATProtocol protocol);

        List<MldTestActions> getTestListActions(List<MldTest> Tests);

        List<MldExecutionType> getAktionsformen();

        List<MldTestSuite> getTestSuites();

        /// <summary>
        /// The leaveOpen parameter defaults to false. Callers reading several actions in a row can
        /// pass true.
        /// </summary>
        byte[] getMeasureCurve(Guid ActionID, bool leaveOpen = false);

        bool createTest(MldTest test, Guid personID);

        bool updateWeight(MldTest test);

        void CloseTest(MldTest test);

        void UpdateTraining(MldTest test, bool training);

        /// <summary>
        /// Stores one action together with three arrays: nullable parameter values, long timestamps
        /// and raw binary data.
        /// </summary>
        bool saveAction(MldAction action, MldTest test, double?[] param, long[] times, byte[] binaryData);

        bool updateActionValid(Guid ActionId, bool valid);

        bool updateActionExecutionType(Guid ActionId, MldAction.ExecutionTypeEnum executionTypeID);

        bool deleteAction(Guid ActionId);

        bool deleteTest(Guid TestId);

        bool deleteAthlet(Guid AthletId);

        long[] getJumpMarker(Guid ActionID, bool leaveOpen = false);

        List<MLDGroup> getGroups();

        List<MLDSubGroup> getSubGroups();

        double?[] ReadJumpParameter(MldAction action, bool leaveOpen);

        void CreateGroup(MLDGroup group);

        void CreateSubGroup(MLDSubGroup subGroup);

        long[] ReadForceCurveDataTimes(Guid executedActionID, bool leaveOpen);

        IReadOnlyDictionary<int, TestActionParameterDescription> ReadParameterDescriptions();

        bool ActionExists(Guid id);

        void CreateOrUpdateGroup(Guid id, string name);

        void DeleteGroup(Guid id);

        void CreateOrUpdateSubGroup(Guid id, Guid groupId, string name);

        void DeleteSubGroup(Guid id);

        /// <summary>
        /// Accepts both a plain password and a password hash, plus an optional user ID, and returns
        /// the Guid of the created user.
        /// </summary>
        Guid CreateUser(string name, string password, UserRole role, bool hidden, Guid personID, string passwordHash, Guid? userID);

        IReadOnlyCollection<User> GetUsers();

        void UpdateUser(Guid id, string newName, string newPassword, Guid newPersonID);

        void DeleteUser(Guid id);

        void CreateUserPersonLink(Guid userID, Guid personID);

        void RemoveUserPersonLink(Guid userID, Guid personID);

        /// <summary>
        /// This overload takes only the athlete's ID. The other overload takes a user and person
        /// pair.
        /// </summary>
        void RemoveUserPersonLink(Guid athletID);

        void CreateUserSubGroupLink(Guid userID, Guid subGroupID);

        void RemoveUserSubGroupLink(Guid userID, Guid subGroupID);

        void CreateUserGroupLink(Guid userID, Guid groupID);

        void RemoveUserGroupLink(Guid userID, Guid groupID);

        /// <summary>
        /// Each tuple holds two Guids. The three GetAll…Links methods share this shape.
        /// </summary>
        IReadOnlyCollection<(Guid, Guid)> GetAllGroupLinks();

        IReadOnlyCollection<(Guid, Guid)> GetAllSubGroupLinks();

        IReadOnlyCollection<(Guid, Guid)> GetAllPersonLinks();

        IReadOnlyCollection<Guid> GetAllLinkedGroups(Guid userID);

        IReadOnlyCollection<Guid> GetAllLinkedSubGroups(Guid userID);

        IReadOnlyCollection<Guid> GetAllLinkedPersons(Guid userID);

        void TransferTests(Guid from, Guid to);

        void TransferTest(Guid from, Guid to, Guid test);

        Guid GetOrCreateZielpersonID(Guid subGroupId);

        void UpdateActionParameters(Guid actionID, double?[] parameters);

        void UpdateActionParameter(Guid actionID, int index, double? value);

        /// <summary>
        /// Returns a string rather than a bool.
        /// </summary>
        string TryLockAthlete(Guid athleteID);

        void UnlockAthlete(Guid athleteID);

        /// <summary>
        /// Returns the training-database interface (IDBTrTInterface), not this diagnosis interface.
        /// </summary>
        IDBTrTInterface RetryConnection();

        void CleanUp();

        int GetTestCount(Guid personID);

        DateTime? GetLastTestDate(Guid personID);

        void MaxMustermannsTestsVerschieben();

        void SaveTranslation(string code);

        void LoadTranslation(string code);

        void MoveAction(Guid actionID, Guid targetTestID);

        MldAction GetAction(Guid actionID);

        List<MldTestActions> GetTestsAndActions(Guid athleteID);
    }
}
