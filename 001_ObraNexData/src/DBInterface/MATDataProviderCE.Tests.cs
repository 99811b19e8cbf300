/*
 * Reads and writes test records in a SQL Server Compact database through the shared connection
 * field _dBconn. Most methods follow one pattern: give up with false or null when _dBconn is null,
 * open the connection only if it is closed, run one parameterised command, and close the
 * connection in finally. Write methods report success as a bool or update flags on the passed
 * object. Read methods build model objects column by column and skip DBNull values. getMldTests
 * assembles its WHERE clause from optional filters, getTestListActions calls getActions once per
 * test, and the lookup readers swallow errors without logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    public partial class MATDataProviderCE : SqlCeBase, IDBMATInterface, ISettingsProvider
    {
        /// <summary>
        /// Löscht einen Sportler
        /// </summary>
        /// <param name="AthletId"></param>
        /// <returns>true: gelöscht; false: Fehler</returns>
        public bool deleteAthlet(Guid AthletId)
        {
            if (_dBconn != null)
            {
                try
                {
                    // The connection is opened only when it is Closed, so a connection that is
                    // already open is reused. The finally block still closes it, so the connection
                    // never stays open between two calls of these methods.
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
					// The table name is quoted because it contains a dot. The affected row count
					// is not checked, so deleting an id that does not exist still returns true.
					SqlCeCommand cmd = new SqlCeCommand(@"DELETE FROM ""Trt.Person"" WHERE PersonID=@PersonID", _dBconn);
					cmd.Parameters.AddWithValue("@PersonID", AthletId);
					cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The finally block below runs even after this return, so the connection is
                    // closed on the error path too.
                    Serilog.Log.Error(ex, "Fehler beim Löschen von Sportler {ID}", AthletId);
                    return false;
                }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
                // false is returned when the delete throws or when no connection exists.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Aktualisiert das Protokoll eines Tests
        /// </summary>
        /// <param name="TestID">Test ID</param>
        /// <param name="protocol">Protokoll</param>
        /// <returns>true: Protokoll aktualisiert; false: Fehler</returns>
        public bool updateProtocol(Guid TestID, MATProtocol protocol)
        {
            // A null protocol is rejected before the connection is touched, so nothing is opened
            // for it.
            if (protocol == null) return false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
					// Only the six protocol columns change. Weight, Closed, Training and the other
					// columns of the row keep their values.
					SqlCeCommand cmd = new SqlCeCommand(@"UPDATE ""Mld.TestExecuted"" SET UserText = @UserText, Slider1 = @Slider1, Slider2 = @Slider2, Slider3 = @Slider3, Slider4 = @Slider4, ShortComment=@ShortComment WHERE TestExecutedID = @TestID", _dBconn);
					cmd.Parameters.AddWithValue("@TestID", TestID);
					// Null texts are stored as empty strings, not NULL. A later getMldTests with
					// loadProtocol therefore reads back "" rather than null for them.
					cmd.Parameters.AddWithValue("@UserText", protocol.UserText ?? string.Empty);
					cmd.Parameters.AddWithValue("@Slider1", protocol.Slider1);
					cmd.Parameters.AddWithValue("@Slider2", protocol.Slider2);
					cmd.Parameters.AddWithValue("@Slider3", protocol.Slider3);
					cmd.Parameters.AddWithValue("@Slider4", protocol.Slider4);
					cmd.Parameters.AddWithValue("@ShortComment", protocol.ShortComment ?? string.Empty);
					// The result is true only if a row with this TestExecutedID exists. An unknown
					// id yields false without any log entry, and finally still closes the
					// connection after this return.
					return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    // After logging, control leaves the try and falls through to the final return
                    // false.
                    Serilog.Log.Error(ex, "Fehler beim Aktualisieren des Protokolls von Test {ID}", TestID);
                }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Lädt Liste mit angelegten Tests für eine Person
        /// </summary>
        /// <param name="personID">Person-ID</param>
        /// <param name="testSuiteID">TestSuite ID</param>
        /// <param name="from">optional: Von Datum</param>
        /// <param name="to">optional: Bis Datum</param>
        /// <returns></returns>
        public List<MldTest> getMldTests(Guid personID, Guid testSuiteID, Guid performanceFilter, bool loadProtocol, DateTime? from = null, DateTime? to = null)
        {
            // A null result means there was no connection or a failure happened before the reader
            // ran. An exception while rows are being read returns the rows collected so far.
            List<MldTest> v = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();

                    // Each filter pairs its SQL condition with its parameter, so the clause and
                    // the parameters always stay in step. Guid.Empty ids and null dates add
                    // nothing, which means that criterion is not filtered.
                    var paramsList = new List<(string, SqlCeParameter)>();
                    if (personID != Guid.Empty)
                        paramsList.Add(("PersonID = @PID", new SqlCeParameter { ParameterName = "@PID", Value = personID }));
                    if (testSuiteID != Guid.Empty)
                        paramsList.Add(("TestSuiteID = @TestSuiteID", new SqlCeParameter { ParameterName = "@TestSuiteID", Value = testSuiteID }));
                    if (from.HasValue)
                        paramsList.Add(("DateTime >= @From", new SqlCeParameter { ParameterName = "@From", Value = from.Value }));
                    // The date range is half-open: from is inclusive and to is exclusive. Passing
                    // midnight of one day as from and midnight of the next day as to selects
                    // exactly that day's tests.
                    if (to.HasValue)
                        paramsList.Add(("DateTime < @To", new SqlCeParameter { ParameterName = "@To", Value = to.Value }));

                    // With personID and from set, this yields " WHERE PersonID = @PID AND DateTime
                    // >= @From". With no filters the string is empty and every row is selected.
                    string whereClause = paramsList.Any()
                        ? " WHERE " + string.Join(" AND ", paramsList.Select(x => x.Item1))
                        : string.Empty;

                    SqlCeCommand cmd;

                    // Both SELECTs list the same first ten columns in the same order, so ordinals
                    // 0 to 9 mean the same thing below. Ordinals 10 to 15 exist only in the
                    // protocol variant and are read only when loadProtocol is true.
                    if (loadProtocol)
                        cmd = new SqlCeCommand(@"SELECT DateTime, Weight, TestExecutedID, TestSuiteID, PerformanceFilterID, ComputerName, Comment, PersonID, Closed, Training, UserText, Slider1, Slider2, Slider3, Slider4, ShortComment FROM ""Mld.TestExecuted""" + whereClause + " ORDER BY DateTime DESC", _dBconn);
                    else
                        cmd = new SqlCeCommand(@"SELECT DateTime, Weight, TestExecutedID, TestSuiteID, PerformanceFilterID, ComputerName, Comment, PersonID, Closed, Training FROM ""Mld.TestExecuted""" + whereClause + " ORDER BY DateTime DESC", _dBconn);

                    // The parameters are bound by name, so adding them in list order matches
                    // whichever conditions were put into the clause.
                    foreach (var param in paramsList.Select(x => x.Item2))
                        cmd.Parameters.Add(param);

                    SqlCeDataReader rs = cmd.ExecuteReader();

                    // The list is created only once the reader exists, which is what separates a
                    // null result from an empty one.
                    if (v == null)
                        v = new List<MldTest>();

                    while (rs.Read())
                    {
                        MldTest data = new MldTest();

                        if (!rs.IsDBNull(0))
                        {
                            // DisplayDatum is formatted with the current culture's short date
                            // pattern.
                            data.Datum = rs.GetDateTime(0);
                            data.DisplayDatum = data.Datum.ToShortDateString();
                        }

                        if (!rs.IsDBNull(1))
                            data.Gewicht = (double) rs.GetDecimal(1);

                        if (!rs.IsDBNull(2))
                            data.TestExecutedID = rs.GetGuid(2);

                        if (!rs.IsDBNull(3))
                            data.TestSuiteID = rs.GetGuid(3);

                        if (!rs.IsDBNull(4))
                            data.PerformanceFilterID = rs.GetGuid(4);

                        if (!rs.IsDBNull(5))
                            data.ComputerName = rs.GetString(5);

                        if (!rs.IsDBNull(6))
                            data.Info = rs.GetString(6);

                        if (!rs.IsDBNull(7))
                            data.PersonID = rs.GetGuid(7);

                        if (!rs.IsDBNull(8))
                            data.Closed = rs.GetBoolean(8);

                        if (!rs.IsDBNull(9))
                            data.Training = rs.GetBoolean(9);

                        // Without loadProtocol, data.Protocol is left at whatever MldTest sets it
                        // to by default.
                        if (loadProtocol)
                        {
                            // Protokoll laden
                            MATProtocol prot = new MATProtocol();
                            if (!rs.IsDBNull(10))
                                prot.UserText = rs.GetString(10);
                            if (!rs.IsDBNull(11))
                                prot.Slider1 = rs.GetInt32(11);
                            if (!rs.IsDBNull(12))
                                prot.Slider2 = rs.GetInt32(12);
                            if (!rs.IsDBNull(13))
                                prot.Slider3 = rs.GetInt32(13);
                            if (!rs.IsDBNull(14))
                                prot.Slider4 = rs.GetInt32(14);
                            if (!rs.IsDBNull(15))
                                prot.ShortComment = rs.GetString(15);
                            data.Protocol = prot;
                        }

                        // The performance filter is applied in memory, not in SQL. Every row
                        // matching the SQL filters is read and mapped first, and Guid.Empty keeps
                        // them all.
                        if (performanceFilter == Guid.Empty)
                        {
                            v.Add(data);
                        }
                        else if (data.PerformanceFilterID == performanceFilter)
                        {
                            v.Add(data);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // The log entry carries every filter argument. v is then returned as it
                    // stands, either null or partly filled.
                    Serilog.Log.Error(ex,"getMldTests(Person={PersonID}, TestSuite={TestSuiteID}, loadProtocol={LoadProtocol}, from={From}, to={To})", personID, testSuiteID, loadProtocol, from, to);
                }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return v;
        }

        /// <summary>
        /// Erstellt einen Test
        /// </summary>
        /// <param name="test">Test</param>
        /// <param name="personID">Person</param>
        /// <returns>true: Test angelegt; false: Fehler</returns>
        public bool createTest(MldTest test, Guid personID)
        {
            bool success = false;
            // A null test returns false before the connection is opened.
            if (test == null) return false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
					// Closed, Training and the protocol columns are not inserted, so they take the
					// column defaults. updateProtocol, CloseTest and UpdateTraining set them
					// later.
					SqlCeCommand cmd = new SqlCeCommand(@"INSERT INTO ""Mld.TestExecuted"" (TestExecutedID, TestSuiteID, PersonID, PerformanceFilterID, DateTime, Weight, Comment, ComputerName) Values(@TestID, @SuiteID, @PersonID, @PerformanceID, @Date, @Weight, @Comment, @ComputerName)", _dBconn);
					cmd.Parameters.AddWithValue("@TestID", test.TestExecutedID);
					cmd.Parameters.AddWithValue("@SuiteID", test.TestSuiteID);
					// PersonID comes from the method argument, not from test.PersonID.
					cmd.Parameters.AddWithValue("@PersonID", personID);
					cmd.Parameters.AddWithValue("@PerformanceID", test.PerformanceFilterID);
					cmd.Parameters.AddWithValue("@Date", test.Datum);
					cmd.Parameters.AddWithValue("@Weight", test.Gewicht);
					// Null Info and ComputerName are stored as DBNull, unlike updateProtocol,
					// which stores empty strings. The cast to object lets ?? combine a string with
					// DBNull.Value.
					cmd.Parameters.AddWithValue("@Comment", test.Info ?? (object)DBNull.Value);
					cmd.Parameters.AddWithValue("@ComputerName", test.ComputerName ?? (object)DBNull.Value);
					// success stays false on an exception and becomes true only when the insert
					// reports at least one row.
					success = cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Fehler beim Anlegen von Test {ID}", test.TestExecutedID);
                }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return success;
        }

        /// <summary>
        /// Aktualisiert das Körpergewicht in einem Test
        /// </summary>
        /// <param name="test">Test</param>
        /// <returns>true: Gewicht geändert; false: Fehler</returns>
        public bool updateWeight(MldTest test)
        {
            bool success = false;
            if (test == null) return false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
					// Only Weight is changed; the row is found by TestExecutedID.
					SqlCeCommand cmd = new SqlCeCommand(@"UPDATE ""Mld.TestExecuted"" SET Weight = @Weight WHERE TestExecutedID = @TestID", _dBconn);
					cmd.Parameters.AddWithValue("@TestID", test.TestExecutedID);
					cmd.Parameters.AddWithValue("@Weight", test.Gewicht);
					cmd.ExecuteNonQuery();
                    // success is set without checking the affected row count, so an unknown
                    // TestExecutedID still returns true. Only an exception yields false.
                    success = true;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Fehler beim Aktualisieren von Test {ID}", test.TestExecutedID);
                }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return success;
        }

        /// <summary>
        /// Test als geschlossen markieren.
        /// Wird nach Durchführung des Tests durchgeführt. PC-Software kann nur bis zum Status "geschlossen" Tests verändern.
        /// Veränderungen nach Schließen des Tests/Protokolls können nur noch über die APP geschehen.
        /// </summary>
        /// <param name="test">das MLD-Testobjekt, Closed Flag wird intern angepasst.</param>
        public void CloseTest(MldTest test)
        {
            // When the test or the connection is null the method does nothing. Being void, it
            // cannot tell the caller that nothing happened.
            if (test != null && _dBconn != null) {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
                    SqlCeCommand command = new SqlCeCommand(@"UPDATE ""Mld.TestExecuted"" SET Closed = @Closed WHERE TestExecutedID = @TestID", _dBconn);
					command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
					// Closed is always written as true; no method here ever sets it back to false.
					command.Parameters.AddWithValue("@Closed", true);
                    command.ExecuteNonQuery();
                    // The in-memory flag is set only after the update ran without an exception. On
                    // failure test.Closed keeps its previous value.
                    test.Closed = true;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Fehler beim Aktualisieren von Test {ID}", test.TestExecutedID);
                }
                finally {
                    // ?. closes the connection only if the field is not null, the same effect as
                    // the explicit checks in the other methods.
                    _dBconn?.Close();
                }
            }
        }

		/// <summary>
		/// Test als Training/Benchmarking markieren. Wert des Parameters training wird übernommen
		/// </summary>
		/// <param name="test">das MLD-Testobjekt, Training Flag wird intern angepasst.</param>
		/// <param name="training">Training Flag, gesetzt wird, was der Parameter vorgibt.</param>
		public void UpdateTraining(MldTest test, bool training)
		{
			if (test != null && _dBconn != null)
			{
				try
				{
					if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
					SqlCeCommand command = new SqlCeCommand(@"UPDATE ""Mld.TestExecuted"" SET Training = @Training WHERE TestExecutedID = @TestID", _dBconn);
					command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
					// Unlike CloseTest, the flag can be set to either value, exactly as passed in.
					command.Parameters.AddWithValue("@Training", training);
					command.ExecuteNonQuery();
					// As in CloseTest, the object is changed only after the database update
					// succeeded.
					test.Training = training;
				}
				catch (Exception ex)
				{
					Serilog.Log.Error(ex, "Fehler beim Aktualisieren von Test {ID}", test.TestExecutedID);
				}
				finally
				{
					_dBconn?.Close();
				}
			}
		}

		/// <summary>
		/// Loads all execution types ordered by their id. Errors are swallowed without logging, so
		/// a null result is the only sign of failure.
		/// </summary>
		public List<MldExecutionType> getAktionsformen()
        {
            List<MldExecutionType> v = null;
            if (_dBconn != null)
            {
                try {
                    if (_dBconn.State == ConnectionState.Closed)
                        _dBconn.Open();
                    SqlCeDataReader rs = new SqlCeCommand(@"SELECT ExecutionTypeID, Name FROM ""Mld.ExecutionType"" ORDER BY ExecutionTypeID", _dBconn).ExecuteReader();
                    // The list is created before the loop. An exception before this line returns
                    // null; an exception during reading returns the rows read so far.
                    v = new List<MldExecutionType>();
                    while (rs.Read())
                    {
                        MldExecutionType data = new MldExecutionType();

                        if (!rs.IsDBNull(0))
                            data.TypeID = (Int16) rs.GetSqlInt16(0);

                        if (!rs.IsDBNull(1))
                            data.Name = rs.GetString(1);

                        v.Add(data);
                    }
                }
                catch { }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return v;
        }

        /// <summary>
        /// Alle Körpahlhabachungsgruppen aus der DB als Liste holen
        /// </summary>
        /// <returns>Liste mit Aufzählungsobjekten</returns>
        public List<MLDGroup> getGroups()
        {
            // Stays null if there is no connection or the query fails before the list is created.
            List<MLDGroup> v = null; // Liste erstellen
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
					SqlCeDataReader rs = new SqlCeCommand(@"SELECT GroupID, Name FROM ""Trt.Group""", _dBconn).ExecuteReader();
					v = new List<MLDGroup>();
                    while (rs.Read())
                    {
                        Guid guid = Guid.Empty;
                        string name = string.Empty;

                        if (!rs.IsDBNull(0))
                        {
                            guid = rs.GetGuid(0);
                        }

                        if (!rs.IsDBNull(1))
                        {
                            name = rs.GetString(1);
                        }

                        // Rows whose GroupID is NULL or Guid.Empty are dropped. A NULL name
                        // becomes an empty string instead.
                        if (guid != Guid.Empty)
                        {
                            MLDGroup data = new MLDGroup();
                            data.GroupID = guid;
                            data.Name = name;
                            v.Add(data);
                        }
                    }
                }
                catch { }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return v;
        }

        /// <summary>
        /// Alle Nachbehandlungsprogramme aus der DB als Liste holen
        /// </summary>
        /// <returns>Liste mit Nachbehandlungsprogrammen</returns>
        public List<MLDSubGroup> getSubGroups()
        {
            List<MLDSubGroup> v = null; // Liste erstellen
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
					SqlCeDataReader rs = new SqlCeCommand(@"SELECT SubGroupID, GroupID, Name FROM ""Trt.SubGroup""", _dBconn).ExecuteReader();
					v = new List<MLDSubGroup>();
                    while (rs.Read())
                    {
                        MLDSubGroup data = new MLDSubGroup();
                        // Starting at Guid.Empty makes rows with a NULL SubGroupID fail the check
                        // below and be dropped.
                        data.SubGroupId = Guid.Empty; // n.g. wir lesen aber die Ids

                        if (!rs.IsDBNull(0))
                        {
                            data.SubGroupId = rs.GetGuid(0);
                        }

                        if (!rs.IsDBNull(1))
                        {
                            // When GroupID is NULL it keeps MLDSubGroup's default, so a subgroup
                            // can be returned without a parent group id.
                            data.GroupID = rs.GetGuid(1);
                        }

                        if (!rs.IsDBNull(2))
                        {
                            data.Name = rs.GetString(2);
                        }

                        // Only rows with a real subgroup id are kept; a NULL name is allowed.
                        if (data.SubGroupId != Guid.Empty)
                        {
                            v.Add(data);
                        }
                    }
                }
                catch { }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return v;
        }

        /// <summary>
        /// Lauflisterstellung benötigt eine Übersicht aller Testformen (Test-Suits) aus der DB.
        /// </summary>
        /// <returns>Liste mit Testsuits</returns>
        public List<MldTestSuite> getTestSuites()
        {
            List<MldTestSuite> v = null; // Liste erstellen
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
					SqlCeDataReader rs = new SqlCeCommand(@"SELECT TestSuiteID, Name FROM ""Mld.TestSuite""", _dBconn).ExecuteReader();
					// A synthetic first entry with Guid.Empty stands for all test types. Passing
					// its id to getMldTests adds no suite filter, since Guid.Empty is skipped
					// there.
					MldTestSuite s = new MldTestSuite();
                    s.TestSuiteID = Guid.Empty;
                    // Concatenating with "" turns a null resource string into an empty name.
                    s.TestSuiteName = "" + Strings.General_AlleTesttypen;
                    v = new List<MldTestSuite>();
                    // vor allen noch:
                    v.Add(s); // fehlende Maske hinzu "Alle Testformen"
                    while (rs.Read())
                    {
                        MldTestSuite data = new MldTestSuite();

                        if (!rs.IsDBNull(0))
                        {
                            data.TestSuiteID = rs.GetGuid(0);
                        }

                        if (!rs.IsDBNull(1))
                        {
                            data.TestSuiteName = rs.GetString(1);
                        }

                        // Unlike getGroups, rows with a NULL id are kept here. They appear as
                        // further entries with Guid.Empty after the synthetic one.
                        v.Add(data);
                    }
                }
                catch { }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return v;
        }

        /// <summary>
        /// Aktion holen, wird für Graphikanzeige benötigt
        /// </summary>
        /// <param name="TestExecuted">Test von dem die Aktionen gelesen werden</param>
        /// <returns>Objekt mit den gelesenen Werten</returns>
        public MldTestActions getActions(MldTest TestExecuted)
        {
            // The one-argument form always passes true, so the graphic data are loaded.
            // getTestListActions passes false instead.
            return getActions(TestExecuted, true); // Graphiken werden geladen
        }

        /// <summary>
        /// Alle Aktionen zu den Tests können auch gelesen werden, ohne die Signalgraphik zu berücksichtigen
        /// </summary>
        /// <param name="Tests">Liste mit Tests, für die die Aktionen zu lesen sind</param>
        /// <returns>Liste mit Aktionen</returns>
        public List<MldTestActions> getTestListActions(List<MldTest> Tests)
        {
            // A null or empty input list returns an empty list, never null.
            List<MldTestActions> uList = new List<MldTestActions>();
            if (Tests == null)
                return uList;
            if (Tests.Count < 1)
                return uList;
            MldTestActions newA = null;
            foreach (MldTest t in Tests)
            {
                // One lookup runs per test, and null results are dropped. The returned list can
                // therefore be shorter than Tests and no longer lines up with it by index.
                newA = getActions(t, false);
                if (newA != null)
                    uList.Add(newA);
            }
            // The shared connection is closed here if the per-test calls left it open.
            if (_dBconn.State != ConnectionState.Closed) _dBconn.Close();
            return uList;
        }

        /// <summary>
        /// Die Aktion dekodieren aus der DB
        /// </summary>
        /// <param name="actionID">ActionID</param>
        /// <returns>die vollständige Aktion</returns>
        public MldAction GetAction(Guid actionID)
        {
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed) _dBconn.Open();
                    SqlCeCommand cmd;
					// The result chooses between two column lists that agree position by position.
					// The second appends ActionID as the last column, and newdb is handed to
					// ReadAction so it knows whether that column is present.
					bool newdb = testIfColumnExists("Mld.ExecutedAction", "ActionID");
					if (!newdb)
                    {
						cmd = new SqlCeCommand(@"SELECT ExecutedActionID, TestExecutedID, Weight, ExecutionTypeID, P1, P22, P24, P70, P21, P71, P66, P6, P30, P32, P4, P74, P27, P25, P57, P13, P14, P17, IsSelectedAsValid, P2, SampleRate, ObjectCreatedDateTime, P26, P30, P112, P150, P62, P60, P151, P154, P5, P152, P153, P35, P1, P73, P74, P2, P5, P11, P12, P15, P16, P18, P19, P20, P23, P28, P29, P31, P33, P34, P36, P37, P38, P39, P40, P41, P42, P43, P44, P45, P46, P47, P48, P49, P50, P51, P52, P53, P54, P55, P56, P58, P59, P61, P63, P64, P65, P72, P77, P78, P79, P80, P81, P82, P83, P84, P85, P86, P87, P109, P111, P66, P67, P68, P71, P70 FROM ""Mld.ExecutedAction"" WHERE (ExecutedActionID = @ActionID)", _dBconn);
					}
                    else
                    {
						cmd = new SqlCeCommand(@"SELECT ExecutedActionID, TestExecutedID, Weight, ExecutionTypeID, P1, P22, P24, P70, P21, P71, P66, P6, P30, P32, P4, P74, P27, P25, P57, P13, P14, P17, IsSelectedAsValid, P2, SampleRate, ObjectCreatedDateTime, P26, P30, P112, P150, P62, P60, P151, P154, P5, P152, P153, P35, P1, P73, P74, P2, P5, P11, P12, P15, P16, P18, P19, P20, P23, P28, P29, P31, P33, P34, P36, P37, P38, P39, P40, P41, P42, P43, P44, P45, P46, P47, P48, P49, P50, P51, P52, P53, P54, P55, P56, P58, P59, P61, P63, P64, P65, P72, P77, P78, P79, P80, P81, P82, P83, P84, P85, P86, P87, P109, P111, P66, P67, P68, P71, P70, ActionID  FROM ""Mld.ExecutedAction"" WHERE (ExecutedActionID = @ActionID)", _dBconn);
					}
					// The id is bound as a named parameter to the WHERE clause on
					// ExecutedActionID.
					SqlCeParameter p = null;
                    p = new SqlCeParameter();
                    p.ParameterName = "@ActionID";
                    p.Value = actionID;
                    cmd.Parameters.Add(p);
                    // ReadValues
                    SqlCeDataReader rs = cmd.ExecuteReader();
                    // Only the first returned row is mapped. ReadAction runs before finally closes
                    // the connection, so it has to finish reading within this call.
                    if (rs.Read())
                    {
                        return ReadAction(rs, newdb);
                    }
                }
                catch (Exception ex)
                {
                    // On error, and when no row is found, the method ends at the final return
                    // null.
                    Serilog.Log.Error(ex,"GetAction( {ActionID} )", actionID);
                }
                finally
                {
                    if (_dBconn != null)
                        _dBconn.Close();
                }
            }
            return null;
        }
    }
}
