/*
 * Stores and reads athletes, groups, subgroups, executed tests and the measured actions of each
 * test in a PostgreSQL database through Npgsql. All methods share one connection, _dBconn. Connect
 * creates it and leaves it closed. Most data methods then follow the same path: return null or
 * false when the field is still null, call EnsureThatConnectionIsOpen to reopen and probe it, run
 * a parameterized command, copy each non-null column into an ORM object, and close the connection
 * in finally. Some reads take a leaveOpen or close flag so that a caller can chain several queries
 * on one open connection, as getTestListActions does with GetActions. Most errors are logged and
 * returned as null or false; ReadForceCurveDataTimes and ReadParameterDescriptions have no catch,
 * so their exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows;
using Npgsql;
using NpgsqlTypes;
using ObraNex.Data.ORM;
using Serilog;


namespace ObraNex.Data.DBInterface
{
    public partial class MATDataProviderPostgres : IDBMATInterface, ISettingsProvider
    {
        /// <summary>
        /// Keeps the constructor argument exactly as passed in, so that Init can write it back into
        /// the settings unchanged rather than the decrypted form.
        /// </summary>
        private readonly string _originalConnectionString;
        /// <summary>
        /// Result of EncryptionHelper.TryToDecrypt applied to the constructor argument; Connect
        /// builds every new NpgsqlConnection from this string.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// One connection object shared by every method. It stays null until Connect has run, and
        /// Connect replaces it each time. Between calls it is normally closed: each data method
        /// opens it through EnsureThatConnectionIsOpen and closes it in finally, unless a leaveOpen
        /// or close flag says otherwise.
        /// </summary>
        private NpgsqlConnection _dBconn;
        /// <summary>
        /// Athlete IDs currently locked by this provider. Dispose drains the list while holding a
        /// lock on the list object itself.
        /// </summary>
        private readonly List<Guid> _lockedAthletes = new List<Guid>();

        /// <summary>
        /// Only stores the connection strings. No database work happens here, so Connect must be
        /// called before any data method can do anything.
        /// </summary>
        public MATDataProviderPostgres(string connectionString)
        {
            _originalConnectionString = connectionString;
            _connectionString = EncryptionHelper.TryToDecrypt(connectionString);
        }

        /// <summary>
        /// Reports success without checking anything, whatever forceRepair is.
        /// </summary>
        public bool VerifyAndRepair(bool forceRepair)
        {
            // Not required
            return true;
        }

        /// <summary>
        /// Releases every locked athlete before the connection is disposed.
        /// </summary>
        public void Dispose()
        {
            lock (_lockedAthletes)
            {
                // The loop ends only once each UnlockAthlete call has removed the entry it was
                // given, because it always takes the current first element.
                while (_lockedAthletes.Any())
                    UnlockAthlete(_lockedAthletes.First());
            }              
            _dBconn?.Dispose();
        }

        /// <summary>
        /// Written only by Connect, so it reflects the outcome of the last Connect call and not the
        /// state of later queries.
        /// </summary>
        public bool DBok { get; private set; }
        /// <summary>
        /// Records this provider in the given settings: the original, possibly encrypted,
        /// connection string and the provider name "Postgres". A null settingsProvider skips both
        /// writes, and the method still returns true.
        /// </summary>
        public bool Init(ISettingsProvider settingsProvider)
        {
            settingsProvider?.SetSettingsValue(nameof(Settings.Default.DefaultConnectionString), _originalConnectionString);
            settingsProvider?.SetSettingsValue(nameof(Settings.Default.DefaultProvider), "Postgres");
            return true;
        }

        public bool SupportsMultipleSimultaneousUsers => true; // Postgres SQL server does support multiple simultaneous users

        /// <summary>
        /// Filled by Connect as DataSource + "/" + Database. For example, host "dbserver" and
        /// database "matdata" give "dbserver/matdata". It stays null until a Connect has got that
        /// far.
        /// </summary>
        public string Title { get; private set; }
        public bool CanCleanUp => false;

        /// <summary>
        /// Closes only a connection that is currently Open. The object is kept, so later calls can
        /// reopen it through EnsureThatConnectionIsOpen.
        /// </summary>
        public void closeDB()
        {
            if (_dBconn != null && _dBconn.State == System.Data.ConnectionState.Open)
            {
                _dBconn.Close();                                
            }
        }

        public void PrepareDB()
        {
            // not required
        }

        /// <summary>
        /// Replaces the shared connection with a fresh one, probes it with SELECT 1, records Title
        /// and closes it again. The return value is DBok. A successful Connect leaves the
        /// connection closed, and the data methods open it on demand.
        /// </summary>
        public bool Connect()
        {
            try
            {
                // A failure while closing the old connection is only logged, so that a broken
                // previous connection cannot stop a new one from being built.
                _dBconn?.Close();
            }
            catch (Exception e)
            {
                Log.Warning(e, "Connect() - Fehler beim Schließen der alten Verbindung");
            }
            // If the NpgsqlConnection constructor below throws, for example on a malformed string,
            // the field stays null and the data methods return early. If only Open fails, the new,
            // closed instance stays assigned.
            _dBconn = null;

            try
            {
                _dBconn = new NpgsqlConnection(_connectionString);
                _dBconn.Open();
                using (var cmd = new NpgsqlCommand("SELECT 1", _dBconn))
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read() || reader.IsDBNull(0) || reader.GetInt32(0) != 1)
                        DBok = false;
                }
                // DataSource and Database come from the connection after it has opened; they are
                // what Title shows.
                Title = _dBconn.DataSource + "/" + _dBconn.Database;
                // The probe connection is closed right away. Every data method reopens it through
                // EnsureThatConnectionIsOpen.
                _dBconn.Close();

                DBok = true; // Status immer setzen, wenn die Verbindung laufen sollte!
            }
            catch (Exception e)
            {
                // Any exception from construction, Open or the probe query ends here, with DBok
                // set to false.
                Log.Error(e, "Connect() - Fehler beim Aufbau der neuen Verbindung");
                DBok = false;
            }
            return DBok;
        }

        /// <summary>
        /// Returns the ID of the subgroup's placeholder person: a trt.person row whose lastname is
        /// NULL. getAthlets filters such rows out by that NULL. Unlike the other methods, this one
        /// throws when there is no connection, and it has no catch, so database errors reach the
        /// caller after the connection is closed in finally.
        /// </summary>
        public Guid GetOrCreateZielpersonID(Guid subGroupId)
        {
            if (_dBconn == null) throw new InvalidOperationException("Keine Datenbankverbindung");

            try
            {
                EnsureThatConnectionIsOpen();

                using (var commandZielpersonIDRead = new NpgsqlCommand("SELECT \"personid\" FROM \"trt.person\" WHERE \"lastname\" IS NULL AND \"subgroupid\" = @SubGroupID", _dBconn))
                {
                    commandZielpersonIDRead.Parameters.AddWithValue("@SubGroupID", subGroupId);

                    using (var readerZielpersonIDRead = commandZielpersonIDRead.ExecuteReader())
                    {
                        // The first row with a non-null personid wins. If several placeholder rows
                        // exist, which one comes back depends on the order the database returns
                        // them in.
                        while (readerZielpersonIDRead.Read())
                        {
                            if (!readerZielpersonIDRead.IsDBNull(0))
                                return readerZielpersonIDRead.GetGuid(0);
                        }
                    }
                }

                // Es wurde keine passende zielperson richtig gefunden, also erstmal ne neue anlegen
                var personID = Guid.NewGuid();
                // The new row sets only personid and subgroupid, so lastname stays NULL. A later
                // call for the same subgroup therefore finds this row and returns the same ID
                // instead of inserting another.
                using (var commandZielpersonIDWrite = new NpgsqlCommand(
                    "INSERT INTO \"trt.person\" (\"personid\", \"subgroupid\") Values (@PersonID, @SubGroupID)", _dBconn))
                {
                    commandZielpersonIDWrite.Parameters.AddWithValue("@PersonID", personID);
                    commandZielpersonIDWrite.Parameters.AddWithValue("@SubGroupID", subGroupId);
                    commandZielpersonIDWrite.ExecuteNonQuery();
                }
                return personID;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Lists real athletes, that is, rows with a lastname, sorted by last name and then first
        /// name. The LEFT JOIN adds each person's latest mld.testexecuted datetime as LetzterTest;
        /// persons without tests get NULL there, and the field is left unset. Returns an empty list
        /// when no rows match, and null when there is no connection or an error occurs.
        /// </summary>
        public List<Personendaten> getAthlets()
        {
            if (_dBconn == null) return null;
            try
            {
                EnsureThatConnectionIsOpen();
                using (var command = new NpgsqlCommand("SELECT \"trt.person\".\"lastname\", \"trt.person\".\"firstname\", \"trt.person\".\"personid\", " +
                    "\"trt.person\".\"subgroupid\", \"trt.person\".\"genderid\", \"trt.person\".\"birthday\", \"trt.person\".\"picture\", T.Date, \"trt.person\".\"gruppenbeitritt\" " +
                    "FROM \"trt.person\" LEFT JOIN (SELECT \"personid\", MAX(DateTime) AS Date FROM \"mld.testexecuted\" GROUP BY \"personid\") AS T " +
                    "ON \"trt.person\".\"personid\"=T.\"personid\" " +
                    
                    "WHERE \"trt.person\".\"lastname\" IS NOT NULL ORDER BY \"lastname\", \"firstname\"",
                    _dBconn))
                {

                    using (var reader = command.ExecuteReader())
                    {

                        var athleten = new List<Personendaten>();
                        while (reader.Read())
                        {
                            var nData = new Personendaten();

                            if (!reader.IsDBNull(0)) nData.Nachname = reader.GetString(0);
                            if (!reader.IsDBNull(1)) nData.Vorname = reader.GetString(1);
                            if (!reader.IsDBNull(2)) nData.ID = reader.GetGuid(2);
                            if (!reader.IsDBNull(3)) nData.SubGroupID = reader.GetGuid(3);
                            if (!reader.IsDBNull(4)) nData.GenderID = reader.GetInt32(4); 
                            if (!reader.IsDBNull(5)) nData.GeburtsDatum = reader.GetDateTime(5);
                            if (!reader.IsDBNull(6))
                            {
                                // GetBytes with a null buffer returns the field's total length
                                // instead of copying, so the array below can be sized before the
                                // second call fills it.
                                var sizeOfImage = reader.GetBytes(6, 0, null, 0, 0);
                                if (sizeOfImage > 0)
                                {
                                    var bild = new byte[sizeOfImage];
                                    var castsizeOfImage = (int)sizeOfImage;
                                    // The second GetBytes copies the whole picture from offset 0
                                    // into the buffer sized by the first call.
                                    reader.GetBytes(6, 0, bild, 0, castsizeOfImage);
                                    nData.Bild = bild;
                                }
                                else
                                {
                                    // No Image
                                    nData.Bild = null;
                                }
                            }
                            // Column 7 is the MAX(DateTime) from the joined subquery; persons who
                            // have never been tested keep LetzterTest unset.
                            if (!reader.IsDBNull(7)) nData.LetzterTest = reader.GetDateTime(7);

                            if (!reader.IsDBNull(8)) nData.Gruppenbeitritt = reader.GetDateTime(8);
                            
                            athleten.Add(nData);
                        }

                        return athleten;

                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "getAthlets()");
                return null;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Inserts one trt.person row from athletData, using the caller-supplied ID. It returns
        /// true only when the insert reports at least one affected row. Null input, a missing
        /// connection, or any exception such as a constraint violation gives false, and exceptions
        /// are logged with the whole athlete object.
        /// </summary>
        public bool createAthlet(Personendaten athletData)
        {
            if (athletData == null || _dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();

                var command = new NpgsqlCommand("INSERT INTO \"trt.person\" (\"lastname\", \"firstname\", \"personid\", \"subgroupid\", \"genderid\", \"birthday\", \"picture\", \"gruppenbeitritt\" ) VALUES (@LastName, @FirstName, @PersonID, @SubGroupID, @GenderID, @Birthday, @Picture, @Gruppenbeitritt )", _dBconn);

                command.Parameters.AddWithValue("@LastName", athletData.Nachname);
                command.Parameters.AddWithValue("@FirstName", athletData.Vorname);
                command.Parameters.AddWithValue("@PersonID", athletData.ID);
                command.Parameters.AddWithValue("@SubGroupID", athletData.SubGroupID);
                command.Parameters.AddWithValue("@GenderID", athletData.GenderID);
                // Birthday, Picture and Gruppenbeitritt become DBNull.Value when they are null on
                // the object, so they are stored as SQL NULL. The names are bound as they are.
                command.Parameters.AddWithValue("@Birthday", (object)athletData.GeburtsDatum ?? DBNull.Value);
                command.Parameters.Add(new NpgsqlParameter("@Picture", System.Data.SqlDbType.Image) { Value = (object)athletData.Bild ?? DBNull.Value });
                command.Parameters.AddWithValue("@Gruppenbeitritt", (object)athletData.Gruppenbeitritt ?? DBNull.Value);

                
                
                return (command.ExecuteNonQuery() > 0);
            }
            catch (Exception e)
            {
                // The {@AthletData} template destructures the whole object into the log entry,
                // picture bytes included.
                Log.Error(e, "createAthlet({@AthletData})", athletData);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose personid equals athletData.ID, with the same
        /// null-to-DBNull rules as createAthlet. Returns false when no row has that ID, because
        /// zero rows are affected.
        /// </summary>
        public bool updateAthlet(Personendaten athletData)
        {
            if (athletData == null || _dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();
                var command = new NpgsqlCommand("UPDATE \"trt.person\" SET \"lastname\" = @LastName, \"firstname\" = @FirstName, \"subgroupid\" = @SubGroupID, \"genderid\" = @GenderID, \"birthday\" = @Birthday, \"picture\" = @Picture, \"gruppenbeitritt\" = @Gruppenbeitritt WHERE \"personid\" = @PersonID", _dBconn);

                command.Parameters.AddWithValue("@LastName", athletData.Nachname);
                command.Parameters.AddWithValue("@FirstName", athletData.Vorname);
                command.Parameters.AddWithValue("@PersonID", athletData.ID);
                command.Parameters.AddWithValue("@SubGroupID", athletData.SubGroupID);
                command.Parameters.AddWithValue("@GenderID", athletData.GenderID);
                command.Parameters.AddWithValue("@Birthday", (object)athletData.GeburtsDatum ?? DBNull.Value);
                command.Parameters.Add(new NpgsqlParameter("@Picture", System.Data.SqlDbType.Image) { Value = (object)athletData.Bild ?? DBNull.Value });
                command.Parameters.AddWithValue("@Gruppenbeitritt", (object)athletData.Gruppenbeitritt ?? DBNull.Value);

                // A row count of 0 means no person with that ID exists. This is reported as false
                // rather than as an error.
                return (command.ExecuteNonQuery() > 0);
            }
            catch (Exception e)
            {
                Log.Error(e, "updateAthlet({@AthletData})", athletData);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Deletes only the trt.person row. This method does not touch rows in mld.testexecuted or
        /// mld.executedaction for that person. Returns false when no row matched.
        /// </summary>
        public bool deleteAthlet(Guid athletId)
        {
            if (_dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();

                var command = new NpgsqlCommand("DELETE FROM \"trt.person\" WHERE \"personid\"=@PersonID", _dBconn);
                command.Parameters.AddWithValue("@PersonID", athletId);

                return (command.ExecuteNonQuery() > 0);
            }
            catch (Exception e)
            {
                Log.Error(e, "deleteAthlet({AthletID})", athletId);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Writes the protocol fields of one executed test. Guid.Empty is rejected before any
        /// database work. A null UserText or ShortComment is stored as an empty string, not NULL,
        /// so reading it back yields "" rather than leaving the property unset.
        /// </summary>
        public bool updateProtocol(Guid testID, MATProtocol protocol)
        {
            if (protocol == null || _dBconn == null || testID == Guid.Empty) return false;
            try
            {
                EnsureThatConnectionIsOpen();

                var command = new NpgsqlCommand("UPDATE \"mld.testexecuted\" SET \"usertext\" = @UserText, \"slider1\" = @Slider1, \"slider2\" = @Slider2, \"slider3\" = @Slider3, \"slider4\" = @Slider4, \"shortcomment\"=@ShortComment WHERE \"testexecutedid\" = @TestID", _dBconn);

                command.Parameters.AddWithValue("@TestID", testID);
                command.Parameters.AddWithValue("@UserText", protocol.UserText ?? string.Empty);
                command.Parameters.AddWithValue("@Slider1", protocol.Slider1);
                command.Parameters.AddWithValue("@Slider2", protocol.Slider2);
                command.Parameters.AddWithValue("@Slider3", protocol.Slider3);
                command.Parameters.AddWithValue("@Slider4", protocol.Slider4);
                command.Parameters.AddWithValue("@ShortComment", protocol.ShortComment ?? string.Empty);

                // Returns false when no mld.testexecuted row has that ID.
                return (command.ExecuteNonQuery() > 0);
            }
            catch (Exception e)
            {
                Log.Error(e, "updateProtocol({TestID}, {@Protocol})", testID, protocol);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Reads executed tests, newest first. Empty Guids and null dates mean "no filter", and
        /// each active filter adds one AND condition. from is inclusive and to is exclusive.
        /// performanceFilter is not part of the SQL; rows are filtered in memory after they are
        /// read. loadProtocol widens the SELECT by six protocol columns at positions 8 to 13.
        /// </summary>
        public List<MldTest> getMldTests(Guid personID, Guid testSuiteID, Guid performanceFilter, bool loadProtocol, DateTime? from, DateTime? to)
        {
            if (_dBconn == null) return null;
            try
            {
                EnsureThatConnectionIsOpen();

                // Each entry pairs a SQL fragment with the parameter it names, so the WHERE text
                // and the parameter list cannot get out of step.
                var param = new List<(string s, NpgsqlParameter p)>();

                if(personID != Guid.Empty)
                    param.Add(("\"personid\" = @PID", new NpgsqlParameter() { ParameterName = "@PID", Value = personID }));

                if (testSuiteID != Guid.Empty)
                    param.Add(("\"testsuiteid\" = @TestSuiteID", new NpgsqlParameter() { ParameterName = "@TestSuiteID", Value = testSuiteID }));

                if (from != null)
                    param.Add(("\"datetime\" >= @From", new NpgsqlParameter() { ParameterName = "@From", Value = from.Value }));

                if (to != null)
                    param.Add(("\"datetime\" < @To", new NpgsqlParameter() { ParameterName = "@To", Value = to.Value }));

                // For example, a personID plus a from date give WHERE "personid" = @PID AND
                // "datetime" >= @From. With no filters the string is empty and every test is
                // returned.
                var sqlCondition = param.Any() ? "WHERE " + string.Join(" AND ", param.Select(x => x.s)) : string.Empty;

                var command = loadProtocol ? 
                    new NpgsqlCommand("SELECT \"datetime\", \"weight\", \"testexecutedid\", \"testsuiteid\", \"performancefilterid\", \"computername\", \"comment\", \"personid\", " +
                        "\"usertext\", \"slider1\", \"slider2\", \"slider3\", \"slider4\", \"shortcomment\" FROM \"mld.testexecuted\" " + sqlCondition + " ORDER BY \"datetime\" DESC", _dBconn) :
                    new NpgsqlCommand("SELECT \"datetime\", \"weight\", \"testexecutedid\", \"testsuiteid\", \"performancefilterid\", \"computername\", \"comment\", \"personid\" FROM \"mld.testexecuted\" " + 
                        sqlCondition + " ORDER BY \"datetime\" DESC", _dBconn);

                
                // The parameter objects collected above are attached only now, because the command
                // text depended on which of them exist.
                foreach(var p in param.Select(x=>x.p))
                    command.Parameters.Add(p);
                
                using (var reader = command.ExecuteReader())
                {
                    var ergebnis = new List<MldTest>();
                    while (reader.Read())
                    {
                        var nData = new MldTest();
                        // DisplayDatum is derived from Datum with the current culture's short date
                        // format, so both are set together.
                        if (!reader.IsDBNull(0)) { nData.Datum = reader.GetDateTime(0); nData.DisplayDatum = nData.Datum.ToShortDateString(); }
                        // The weight column is read as decimal and then converted to double for
                        // the model.
                        if (!reader.IsDBNull(1)) nData.Gewicht = (double)reader.GetDecimal(1);
                        if (!reader.IsDBNull(2)) nData.TestExecutedID = reader.GetGuid(2);
                        if (!reader.IsDBNull(3)) nData.TestSuiteID = reader.GetGuid(3);
                        if (!reader.IsDBNull(4)) nData.PerformanceFilterID = reader.GetGuid(4);
                        if (!reader.IsDBNull(5)) nData.ComputerName = reader.GetString(5);
                        if (!reader.IsDBNull(6)) nData.Info = reader.GetString(6);
                        if (!reader.IsDBNull(7)) nData.PersonID = reader.GetGuid(7);
                        // The protocol columns exist in the result set only when loadProtocol
                        // selected them. Reading ordinals 8 to 13 otherwise would fail.
                        if (loadProtocol)
                        {
                            var protocol = new MATProtocol();
                            if (!reader.IsDBNull(8)) protocol.UserText = reader.GetString(8);
                            if (!reader.IsDBNull(9)) protocol.Slider1 = reader.GetInt32(9);
                            if (!reader.IsDBNull(10)) protocol.Slider2 = reader.GetInt32(10);
                            if (!reader.IsDBNull(11)) protocol.Slider3 = reader.GetInt32(11);
                            if (!reader.IsDBNull(12)) protocol.Slider4 = reader.GetInt32(12);
                            if (!reader.IsDBNull(13)) protocol.ShortComment = reader.GetString(13);
                            nData.Protocol = protocol;
                        }

                        // Guid.Empty disables this filter. Otherwise only tests whose
                        // PerformanceFilterID equals it are kept, so the list can be shorter than
                        // the rows read.
                        if (performanceFilter == Guid.Empty || nData.PerformanceFilterID == performanceFilter)
                            ergebnis.Add(nData);
                    }
                    return ergebnis;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "getMldTests({PersonID}, {TestSuiteID}, {PerformanceFilter}, {LoadProtocol})", personID, testSuiteID, performanceFilter, loadProtocol);
                return null;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Inserts one mld.testexecuted row. The personID argument is what gets stored as personid,
        /// whatever the test object carries. Info and ComputerName are stored as NULL when they are
        /// null; the other fields are bound as they are. Returns true only when a row was inserted.
        /// </summary>
        public bool createTest(MldTest test, Guid personID)
        {
            if (test == null || _dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();


                var command = new NpgsqlCommand("INSERT INTO \"mld.testexecuted\" (\"testexecutedid\", \"testsuiteid\", \"personid\", \"performancefilterid\", \"datetime\", \"weight\", \"comment\", \"computername\") VALUES (@TestID, @SuiteID, @PersonID, @PerformanceID, @Date, @Weight, @Comment, @ComputerName)", _dBconn);

                command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
                command.Parameters.AddWithValue("@SuiteID", test.TestSuiteID);
                command.Parameters.AddWithValue("@PersonID", personID);
                command.Parameters.AddWithValue("@PerformanceID", test.PerformanceFilterID);
                command.Parameters.AddWithValue("@Date", test.Datum);
                command.Parameters.AddWithValue("@Weight", test.Gewicht);
                command.Parameters.AddWithValue("@Comment", (object)test.Info ?? DBNull.Value);
                command.Parameters.AddWithValue("@ComputerName", (object)test.ComputerName ?? DBNull.Value);

                return (command.ExecuteNonQuery() > 0);
            }
            catch (Exception e)
            {
                Log.Error(e, "createTest({@Test}, {Person})", test, personID);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Changes only the weight column of the matching test. Returns false when no test has that
        /// TestExecutedID.
        /// </summary>
        public bool updateWeight(MldTest test)
        {
            if (test == null || _dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();

                var command = new NpgsqlCommand("UPDATE \"mld.testexecuted\" SET \"weight\" = @Weight WHERE \"testexecutedid\" = @TestID", _dBconn);

                command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
                command.Parameters.AddWithValue("@Weight", test.Gewicht);

                return (command.ExecuteNonQuery() > 0);
            }
            catch (Exception e)
            {
                Log.Error(e, "updateWeight({@Test})", test);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Returns every execution type sorted by ID. The ID is read with GetInt16, which matches
        /// the short that saveAction writes into executiontypeid.
        /// </summary>
        public List<MldExecutionType> getAktionsformen()
        {
            if (_dBconn == null) return null;
            try
            {
                EnsureThatConnectionIsOpen();

                using (var command = new NpgsqlCommand("SELECT \"executiontypeid\", \"name\" FROM \"mld.executiontype\" ORDER BY \"executiontypeid\"", _dBconn))
                using (var reader = command.ExecuteReader())
                {
                    var ergebnis = new List<MldExecutionType>();
                    while (reader.Read())
                    {
                        var nData = new MldExecutionType();
                        if (!reader.IsDBNull(0)) nData.TypeID = reader.GetInt16(0);
                        if (!reader.IsDBNull(1)) nData.Name = reader.GetString(1);
                        
                        ergebnis.Add(nData);
                    }

                    return ergebnis;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "getAktionsformen()");
                return null;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Rows with a NULL or empty groupid are skipped. A NULL name becomes an empty string
        /// rather than null.
        /// </summary>
        public List<MLDGroup> getGroups()
        {
            if (_dBconn == null) return null;
            try
            {
                EnsureThatConnectionIsOpen();
                using (var command = new NpgsqlCommand("SELECT \"groupid\", \"name\" FROM \"trt.group\"", _dBconn))
                using (var reader = command.ExecuteReader())
                {
                    var ergebnis = new List<MLDGroup>();
                    while (reader.Read())
                    {
                        var groupId = Guid.Empty;
                        var groupName = string.Empty;

                        if (!reader.IsDBNull(0)) groupId = reader.GetGuid(0);
                        if (!reader.IsDBNull(1)) groupName = reader.GetString(1);

                        if(groupId!=Guid.Empty)
                            ergebnis.Add(new MLDGroup {GroupID = groupId, Name = groupName});
                    }

                    return ergebnis;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "getGroups()");
                return null;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Loads the actions for each given test. GetActions is called with close set to false, so
        /// the connection stays open across all tests instead of being reopened once per test. It
        /// is closed once at the end.
        /// </summary>
        public List<MldTestActions> getTestListActions(List<MldTest> tests)
        {
            var ergebnis = new List<MldTestActions>();
            // Null or empty input returns an empty list without touching the database.
            if (tests == null || tests.Count < 1)
                return ergebnis;

            // A test for which GetActions returns null is left out, so the result can have fewer
            // entries than the input.
            foreach (var actionSet in tests.Select(test => GetActions(test, false)).Where(actionSet => actionSet != null))
            {
                ergebnis.Add(actionSet);
            }

            if (_dBconn.State != System.Data.ConnectionState.Closed)
            {
                _dBconn.Close();
            }
            
            return ergebnis;
        }

        /// <summary>
        /// Returns all test suites, preceded by one extra entry with Guid.Empty and the localized
        /// "all test types" name. Guid.Empty is also the value that getMldTests treats as "no suite
        /// filter". With three suites in the table, the list has four entries.
        /// </summary>
        public List<MldTestSuite> getTestSuites()
        {
            if (_dBconn == null) return null;
            try
            {
                EnsureThatConnectionIsOpen();
                using (var command = new NpgsqlCommand("SELECT \"testsuiteid\", \"name\" FROM \"mld.testsuite\"", _dBconn))
                using (var reader = command.ExecuteReader())
                {
                    
                    // The synthetic entry is added before the rows are read, so it is always
                    // first.
                    var ergebnis = new List<MldTestSuite>
                    {
                        new MldTestSuite
                        {
                            TestSuiteID = Guid.Empty,
                            TestSuiteName = Strings.General_AlleTesttypen
                        }
                    };
                    while (reader.Read())
                    {
                        var nData = new MldTestSuite();
                        if (!reader.IsDBNull(0)) nData.TestSuiteID = reader.GetGuid(0);
                        if (!reader.IsDBNull(1)) nData.TestSuiteName = reader.GetString(1);

                        ergebnis.Add(nData);
                    }

                    return ergebnis;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "getTestSuites()");
                return null;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Returns the resultcurves bytes of one executed action. No row, a NULL column, a zero
        /// length or an error all give null. With leaveOpen set, the connection stays open for a
        /// follow-up read by the caller.
        /// </summary>
        public byte[] getMeasureCurve(Guid actionID, bool leaveOpen)
        {
            if (_dBconn == null) return null;
            try
            {
                EnsureThatConnectionIsOpen();

                using (var command = new NpgsqlCommand("SELECT \"resultcurves\" FROM \"mld.executedaction\" WHERE (\"executedactionid\" = @TID)", _dBconn))
                {
                    command.Parameters.Add(new NpgsqlParameter() { ParameterName = "@TID", Value = actionID });
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            // With a null buffer, GetBytes returns the field's full length, which
                            // sizes the array that the next call fills.
                            var sizeOfImage = reader.GetBytes(0, 0, null, 0, int.MaxValue);
                            if (sizeOfImage > 0)
                            {
                                var data = new byte[sizeOfImage];
                                reader.GetBytes(0, 0, data, 0, data.Length);
                                return data;
                            }
                        }

                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "getMeasureCurve({ActionID}, {LeaveOpen})", actionID, leaveOpen);
                return null;
            }
            finally
            {
                // The close is skipped only when leaveOpen is set. The caller is then responsible
                // for closing the connection.
                if (_dBconn != null && !leaveOpen)
                    _dBconn.Close();
            }
        }

        /// <summary>
        /// Stores one measured action in up to three steps on the same connection: insert the base
        /// row with the 14 time markers, then update the non-null p columns, then update
        /// resultcurves when binaryData is given. Each step returns false as soon as it affects no
        /// row. Earlier steps are not undone by a later false or exception.
        /// </summary>
        public bool saveAction(MldAction action, MldTest test, double?[] param, long[] times, byte[] binaryData)
        {
            if (action == null || test == null || times == null || _dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();


                using (var commandJumpsTable = new NpgsqlCommand("INSERT INTO \"mld.executedaction\" (\"executedactionid\", \"testexecutedid\", \"actionid\", " +
                                                              "\"executiontypeid\", \"weight\", \"triggeron\", \"jumped\", \"landed\", \"fmax\", " +
                                                              "\"vmax\", \"pmax\", \"smax\", \"v0\", \"f110\", \"flasthalbe\", \"endjump\", \"vmin\", " +
                                                              "\"fmaxglobal\", \"isselectedasvalid\", \"ruhepos\", \"samplerate\", \"objectcreateddatetime\") " +
                                                              "VALUES ( @ExecutedActionID,    @TestExecutedID,    @ActionID,    @ExecutionTypeID,    @Weight,    @TriggerOn,    @Jumped,    @Landed,    @Fmax,    @Vmax,    @Pmax,    @Smax,    @V0,    @F110,    @FLastHalbe,    @EndJump,    @Vmin,    @FmaxGlobal,    @IsSelectedAsValid,    @RuhePos,    @SampleRate,    @ObjectCreatedDateTime)", _dBconn))
                {

                    commandJumpsTable.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
                    commandJumpsTable.Parameters.AddWithValue("@TestExecutedID", test.TestExecutedID);
                    // A fixed GUID literal is written as actionid for every saved action; nothing
                    // on the action or the test changes it.
                    commandJumpsTable.Parameters.AddWithValue("@ActionID", Guid.Parse("554e5370-ebf4-483a-9192-d9fc0b480ee1"));
                    // Ausfuehrung and SampleRate are cast to short so that AddWithValue binds them
                    // as smallint.
                    commandJumpsTable.Parameters.AddWithValue("@ExecutionTypeID", (short)action.Ausfuehrung);
                    commandJumpsTable.Parameters.AddWithValue("@Weight", action.Weight);

                    // A times array with fewer than 14 entries is replaced by 14 zeros, so all
                    // markers are then stored as 0. Extra entries beyond 14 are ignored.
                    if (times.Length < 14)
                        times = new long[14];
                    // Indexes 0 to 13 map to the columns in the same order that
                    // ReadForceCurveDataTimes reads them back, so the array round-trips unchanged.
                    commandJumpsTable.Parameters.AddWithValue("@TriggerOn", times[0]);
                    commandJumpsTable.Parameters.AddWithValue("@Jumped", times[1]);
                    commandJumpsTable.Parameters.AddWithValue("@Landed", times[2]);
                    commandJumpsTable.Parameters.AddWithValue("@Fmax", times[3]);
                    commandJumpsTable.Parameters.AddWithValue("@Vmax", times[4]);
                    commandJumpsTable.Parameters.AddWithValue("@Pmax", times[5]);
                    commandJumpsTable.Parameters.AddWithValue("@Smax", times[6]);
                    commandJumpsTable.Parameters.AddWithValue("@V0", times[7]);
                    commandJumpsTable.Parameters.AddWithValue("@F110", times[8]);
                    commandJumpsTable.Parameters.AddWithValue("@FLastHalbe", times[9]);
                    commandJumpsTable.Parameters.AddWithValue("@EndJump", times[10]);
                    commandJumpsTable.Parameters.AddWithValue("@Vmin", times[11]);
                    commandJumpsTable.Parameters.AddWithValue("@FmaxGlobal", times[12]);
                    commandJumpsTable.Parameters.AddWithValue("@RuhePos", times[13]);
                    commandJumpsTable.Parameters.AddWithValue("@IsSelectedAsValid", action.Gueltig);
                    commandJumpsTable.Parameters.AddWithValue("@SampleRate", (short)action.SampleRate);
                    commandJumpsTable.Parameters.AddWithValue("@ObjectCreatedDateTime", action.JumpTime);

                    if (commandJumpsTable.ExecuteNonQuery() < 1)
                    {
                        //Wenn der Eintrag in der Jumps Tabelle fehlgeschlagen ist geht nichts mehr
                        return false;
                    }
                }

                // The base row is already written at this point. A null param array, or one with
                // no values, returns false and leaves that row in place without any p columns.
                if (param == null || !param.Any(x => x.HasValue))
                    return false;

                // The UPDATE is assembled from three parts: the fixed head, the SET list built in
                // the loop, and the fixed WHERE clause.
                string sqlTemplateEmpty = "UPDATE \"mld.executedaction\" ", sqlTemplateEmpty2 = " WHERE \"executedactionid\" = @ExecutedActionID", sqlTemplateFilled = string.Empty;

                using (var command = new NpgsqlCommand())
                {
                    command.Parameters.AddWithValue(string.Format("@ExecutedActionID"), action.ExecutedActionID);
                    var first = true;
                    // Each non-null slot i adds "pi"=@Pi. For example, param = [null, 2.5, null,
                    // 7.0] gives SET "p1"=@P1, "p3"=@P3. Slot indexes are column numbers, so the
                    // array is positional.
                    for (int i = 0; i < param.Length; i++)
                    {
                        if (param[i].HasValue)
                        {
                            
                            // The first value found starts the clause with SET; later ones are
                            // appended after a comma.
                            if (first)
                            {
                                sqlTemplateFilled = $"SET \"p{i}\"=@P{i}";
                                first = false;
                            }
                            else
                            {
                                sqlTemplateFilled += $", \"p{i}\"=@P{i}";
                            }

                            var para = new NpgsqlParameter($"@P{i}", param[i].Value);
                            command.Parameters.Add(para);
                        }
                    }

                    command.CommandText = sqlTemplateEmpty + sqlTemplateFilled + sqlTemplateEmpty2;

                    // The command was created without a connection, because its text was not known
                    // yet. The connection is attached only just before it runs.
                    command.Connection = _dBconn;
                    if (command.ExecuteNonQuery() < 1)
                    {
                        return false;
                    }
                }

                // Without curve data, the action counts as saved once the parameter update
                // succeeded.
                if (binaryData == null)
                    return true;

                // The curve goes into a separate UPDATE of the same row, keyed by
                // executedactionid.
                using (var commandCurves = new NpgsqlCommand("UPDATE \"mld.executedaction\" SET \"resultcurves\" = @Curve WHERE \"executedactionid\" = @ExecutedActionID", _dBconn))
                {
                    commandCurves.Parameters.AddWithValue("@Curve", binaryData);
                    commandCurves.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
                    return (commandCurves.ExecuteNonQuery() > 0);
                }
            }
            catch (Exception e)
            {
                // Only the action ID is logged, not the whole action, alongside the destructured
                // test.
                Log.Error(e, "saveAction({Action}, {@Test})", action.ExecutedActionID, test);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Sets only isselectedasvalid. Returns false when no action has that ID.
        /// </summary>
        public bool updateActionValid(Guid actionID, bool valid)
        {
            if (_dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();
                using (var command = new NpgsqlCommand("UPDATE \"mld.executedaction\" SET \"isselectedasvalid\" = @IsSelectedAsValid WHERE \"executedactionid\" = @ExecutedActionID", _dBconn))
                {
                    command.Parameters.AddWithValue("@IsSelectedAsValid", valid);
                    command.Parameters.AddWithValue("@ExecutedActionID", actionID);

                    return (command.ExecuteNonQuery() > 0);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "updateActionValid({ActionID}, {Valid})", actionID, valid);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Rewrites the execution type of one action. Here the enum is bound as int, whereas
        /// saveAction binds the same column as short.
        /// </summary>
        public bool updateActionExecutionType(Guid actionID, MldAction.ExecutionTypeEnum executionTypeID)
        {
            if (_dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();

                using (var command = new NpgsqlCommand("UPDATE \"mld.executedaction\" SET \"executiontypeid\" = @ExecutionTypeID WHERE \"executedactionid\" = @ExecutedActionID", _dBconn))
                {
                    command.Parameters.AddWithValue("@ExecutionTypeID", (int)executionTypeID);
                    command.Parameters.AddWithValue("@ExecutedActionID", actionID);

                    return (command.ExecuteNonQuery() > 0);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "updateActionExecutionType({ActionID}, {ExecutionTypeID})", actionID, executionTypeID);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Removes one action row. Returns false when nothing matched.
        /// </summary>
        public bool deleteAction(Guid actionID)
        {
            if (_dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();
                using (var command = new NpgsqlCommand("DELETE FROM \"mld.executedaction\" WHERE \"executedactionid\"=@ExecutedActionID", _dBconn))
                {
                    command.Parameters.AddWithValue("@ExecutedActionID", actionID);
                    return (command.ExecuteNonQuery() > 0);
                }                
            }
            catch (Exception e)
            {
                Log.Error(e, "deleteAction({ActionID})", actionID);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Removes a test together with its actions. The actions are deleted first, and how many
        /// there were does not affect the result. The return value reflects only whether the test
        /// row itself was deleted.
        /// </summary>
        public bool deleteTest(Guid testID)
        {           
            if (_dBconn == null) return false;
            try
            {
                EnsureThatConnectionIsOpen();
                using (var command2 = new NpgsqlCommand("DELETE FROM \"mld.executedaction\" WHERE \"testexecutedid\"=@TestExecutedID", _dBconn))
                {
                    command2.Parameters.AddWithValue("@TestExecutedID", testID);

                    command2.ExecuteNonQuery();
                }

                using (var command = new NpgsqlCommand("DELETE FROM \"mld.testexecuted\" WHERE \"testexecutedid\"=@TestExecutedID", _dBconn))
                {
                    command.Parameters.AddWithValue("@TestExecutedID", testID);

                    return (command.ExecuteNonQuery() > 0);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "deleteTest({TestID})", testID);
                return false;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Returns a two-element array [jumped, v0]. These correspond to times[1] and times[7] as
        /// stored by saveAction. NULL columns stay 0. Null is returned when the action does not
        /// exist, when there is no connection, or on error.
        /// </summary>
        public long[] getJumpMarker(Guid actionID, bool leaveOpen)
        {
            if (_dBconn == null) return null;
            var jumpTimes = new long[2];
            try
            {
                EnsureThatConnectionIsOpen();

                using (var commandMarker = new NpgsqlCommand("SELECT \"jumped\", \"v0\" FROM \"mld.executedaction\" WHERE (\"executedactionid\" = @TID)", _dBconn))
                {
                    var parameterTestExecution = new NpgsqlParameter
                    {
                        ParameterName = "@TID",
                        Value = actionID
                    };
                    commandMarker.Parameters.Add(parameterTestExecution);

                    using (var reader = commandMarker.ExecuteReader())
                    {
                        if (!reader.Read()) return null;
                        if (!reader.IsDBNull(0)) jumpTimes[0] = reader.GetInt64(0);
                        if (!reader.IsDBNull(1)) jumpTimes[1] = reader.GetInt64(1);

                        return jumpTimes;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "getJumpMarker({ActionID}, {leaveOpen})", actionID, leaveOpen);
                return null;
            }
            finally
            {
                if (_dBconn != null && !leaveOpen)
                    _dBconn.Close();
            }
        }

        /// <summary>
        /// Lists subgroups. Rows without a subgroupid are skipped, because the ID starts at
        /// Guid.Empty and only a real value lets a row through.
        /// </summary>
        public List<MLDSubGroup> getSubGroups()
        {
            if (_dBconn == null) return null;
            try
            {
                EnsureThatConnectionIsOpen();
                using (var command = new NpgsqlCommand("SELECT \"subgroupid\", \"groupid\", \"name\" FROM \"trt.subgroup\"", _dBconn))
                using (var reader = command.ExecuteReader())
                {
                    var ergebnis = new List<MLDSubGroup>();
                    while (reader.Read())
                    {
                        var nData = new MLDSubGroup {SubGroupId = Guid.Empty};
                        if (!reader.IsDBNull(0)) nData.SubGroupId = reader.GetGuid(0);
                        if (!reader.IsDBNull(1)) nData.GroupID = reader.GetGuid(1);
                        if (!reader.IsDBNull(2)) nData.Name = reader.GetString(2);
                        if (nData.SubGroupId != Guid.Empty)
                            ergebnis.Add(nData);
                    }

                    return ergebnis;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "getSubGroups()");
                return null;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Reads the columns p0 to p199 of one action into a 200-slot array. Slots stay null where
        /// the column is NULL or the action is missing. This method never returns null: on error it
        /// logs and returns whatever was filled so far. The connection probe runs before the try,
        /// so a failing probe does not pass through this catch.
        /// </summary>
        public double?[] ReadJumpParameter(MldAction action, bool leaveOpen)
        {
            var result = new double?[200];
            EnsureThatConnectionIsOpen();

            try
            {
                // The column list is generated, giving "p0", "p1", ... "p199" after the ID column.
                // This is the same naming that saveAction's SET clause uses.
                using (var command = new NpgsqlCommand("SELECT \"executedactionid\", " +
                        string.Join(", ", Enumerable.Range(0, 200).Select(x => $"\"p{x}\"")) + " FROM \"mld.executedaction\" WHERE (\"executedactionid\" = @ExecutedActionID)", _dBconn))
                {
                    command.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            for (int i = 0; i < 200; i++)
                            {
                                var val = reader[$"p{i}"];
                                if (!(val is DBNull))
                                    result[i] = Convert.ToDouble(val);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "ReadJumpParameter( {ActionID}, {LeaveOpen} )", action?.ExecutedActionID.ToString() ?? "null", leaveOpen);
            }
            finally
            {
                if (!leaveOpen)
                    _dBconn.Close();
            }

            return result;
        }

        /// <summary>
        /// Inserts one group. Errors are only logged; since the method returns void, the caller
        /// cannot tell whether the insert happened.
        /// </summary>
        public void CreateGroup(MLDGroup group)
        {
            EnsureThatConnectionIsOpen();

            try
            {
                using (var command = new NpgsqlCommand("INSERT INTO \"trt.group\" (\"groupid\", \"name\") Values (@GroupId, @Name)", _dBconn))
                {
                    command.Parameters.AddWithValue("@GroupId", group.GroupID);
                    command.Parameters.AddWithValue("@Name", group.Name);

                    command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "CreateGroup( {Group} )", group);
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Inserts one subgroup under its GroupID. As with CreateGroup, failures are only logged
        /// and not reported.
        /// </summary>
        public void CreateSubGroup(MLDSubGroup subGroup)
        {
            EnsureThatConnectionIsOpen();

            try
            {
                using (var command = new NpgsqlCommand("INSERT INTO \"trt.subgroup\" (\"subgroupid\", \"groupid\", \"name\") Values (@SubGroupId, @GroupId, @Name)", _dBconn))
                {
                    command.Parameters.AddWithValue("@SubGroupId", subGroup.SubGroupId);
                    command.Parameters.AddWithValue("@GroupId", subGroup.GroupID);
                    command.Parameters.AddWithValue("@Name", subGroup.Name);

                    command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "CreateSubGroup( {SubGroup} )", subGroup);
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Returns the 14 time markers of one action, in the order saveAction writes them:
        /// triggeron, jumped, landed and so on up to ruhepos. A missing action or NULL columns
        /// leave zeros. There is no catch, so read errors reach the caller after the finally block
        /// has handled closing.
        /// </summary>
        public long[] ReadForceCurveDataTimes(Guid executedActionID, bool leaveOpen)
        {
            var result = new long[14];
            EnsureThatConnectionIsOpen();

            try
            { 
                using (var command = new NpgsqlCommand(
                        "SELECT \"executedactionid\", \"triggeron\", \"jumped\", " +
                        "\"landed\", \"fmax\", \"vmax\", \"pmax\", \"smax\", \"v0\", \"f110\", \"flasthalbe\", \"endjump\", \"vmin\", \"fmaxglobal\", " +
                        "\"ruhepos\" FROM \"mld.executedaction\" WHERE (\"executedactionid\" = @ExecutedActionID)", _dBconn))
                {
                    command.Parameters.AddWithValue("@ExecutedActionID", executedActionID);
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            for (int i = 0; i < 14; i++)
                            {
                                // Ordinal i + 1 skips column 0, the executedactionid, so result[0]
                                // is triggeron and result[13] is ruhepos.
                                if (!reader.IsDBNull(i + 1))
                                {
                                    result[i] = reader.GetInt64(i + 1);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (!leaveOpen)
                    _dBconn.Close();
            }

            return result;
        }

        /// <summary>
        /// Builds a map from parameter number to its name and format string, taken from
        /// mld.parameter. Rows with any NULL among the three columns are skipped. A row whose
        /// values cannot be cast is logged and skipped, so the other rows still load.
        /// </summary>
        public IReadOnlyDictionary<int, TestActionParameterDescription> ReadParameterDescriptions()
        {
            var result = new Dictionary<int, TestActionParameterDescription>();

            EnsureThatConnectionIsOpen();

            try
            {
                using (var command = new NpgsqlCommand("SELECT \"number\", \"name\", \"formatstring\" FROM \"mld.parameter\"", _dBconn))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0) && !reader.IsDBNull(1) && !reader.IsDBNull(2))
                        {
                            try
                            {
                                // The indexer overwrites, so if two rows share a number, the one
                                // read last wins instead of an exception being thrown.
                                result[(int)reader["number"]] = new TestActionParameterDescription((string)reader["name"], (string)reader["formatstring"]);
                            }
                            catch (Exception e)
                            {
                                Log.Warning(e, "ReadParameterDescription() - ein Parameter konnte nicht gelesen werden");
                                // schlicht da nicht gelesen werden kann, wenn man mit neuer DB arbeitet, aber noch keine neue Sw hat
                            }
                        }
                    }
                }
            }
            finally
            {                
                    _dBconn.Close();
            }
            return result;
        }

        /// <summary>
        /// Applies the shared static check to this instance's connection.
        /// </summary>
        private bool EnsureThatConnectionIsOpen() => EnsureThatConnectionIsOpen(_dBconn);

        /// <summary>
        /// Runs before every query, also for TrtDataProviderPostgres. It returns true when the
        /// connection was not open on entry, meaning it had to be (re)opened. If the probe fails,
        /// the user gets a modal warning and one retry. If the retry also fails, the application
        /// is shut down. This makes a UI message box part of every data call.
        /// </summary>
        internal static bool EnsureThatConnectionIsOpen(NpgsqlConnection connection)
        {
            // parameter soll die frage beantworten, ob die verbindung neu aufgebaut wurde
            // prüfen, ob die verbindung noch steht
            var attachment = connection.State != System.Data.ConnectionState.Open;

            // CheckConnection both reopens and tests the connection. The message box is modal, so
            // the second CheckConnection runs only after the user has dismissed the warning.
            if (!CheckConnection(connection))
            {
                Log.Warning("Die Verbindung ist ausgefallen");

                // das versuchen wir jetzt erstmal zu lösen...
                ShowConnectionMessage(false);

                // wenn nicht klappt, dann brich das Programm hart ab und teille es mit.
                if (!CheckConnection(connection))
                {
                    Log.Error("Die Verbindung konnte nicht wiederhergestellt werden");
                    ShowConnectionMessage(true);
                }
                else
                {
                    Log.Information("Die Verbindung wurde wiederhergestellt");
                }
            }
            else
            {
                Log.Debug("Die Verbindung wurde geprüft und ist in Ordnung");
            }

            return attachment;
        }

        /// <summary>
        /// The WPF calls stand apart, so the connection check itself names no WPF type.
        /// </summary>
        private static void ShowConnectionMessage(bool lost)
        {
            // lost selects between two outcomes. false shows the exclamation warning and returns.
            // true shows the "connection lost" message and then calls
            // Application.Current.Shutdown.
            if (!lost)
            {
                MessageBox.Show(Strings.MATDataProviderSQLServer_Error_CheckConnection_Message, Strings.MATDataProviderSQLServer_Error_CheckConnection_Caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            MessageBox.Show(Strings.MATDataProviderSQLServer_Error_ConnectionLost_Message,Strings.MATDataProviderSQLServer_Error_ConnectionLost_Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Opens the connection when it is not Open and runs SELECT 1. Only a boxed int equal to 1
        /// counts as success. Any exception is logged and gives false, and so does any other
        /// scalar.
        /// </summary>
        private static bool CheckConnection(NpgsqlConnection connection)
        {
            try
            {
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    connection.Open();
                }

                using (var command = new NpgsqlCommand("SELECT 1", connection))
                {

                    // The type pattern requires an Int32 result; a value of any other type fails
                    // the check even if it equals 1.
                    if (command.ExecuteScalar() is int i)
                        if (i == 1)
                            return true;
                }
            }
            catch (Exception e)
            {
                Log.Warning(e, "CheckConnection() - Verbindung ausgefallen");
                return false;
            }

            return false;
        }

        /// <summary>
        /// The columns ReadAction reads by position, shared by GetActions, GetAction and
        /// GetTestsAndActions.
        /// </summary>
        private const string ActionColumns = "\"mld.executedaction\".\"executedactionid\", \"mld.executedaction\".\"testexecutedid\", \"mld.executedaction\".\"weight\", \"executiontypeid\", \"p1\", \"p22\", \"p24\", \"p70\", \"p21\", \"p71\", \"p66\", \"p6\", \"p30\", \"p32\", \"p4\", \"p74\", \"p27\", \"p25\", \"p57\", \"p13\", \"p14\", \"p17\", \"isselectedasvalid\", \"p2\", \"samplerate\", \"objectcreateddatetime\", \"p26\", \"p30\", \"p112\", \"p150\", \"p62\", \"p60\", \"p151\", \"p154\", \"p5\", \"p152\", \"p153\", \"p35\", \"p1\", \"p73\", \"p74\", \"p2\", \"p5\", \"p11\", \"p12\", \"p15\", \"p16\", \"p18\", \"p19\", \"p20\", \"p23\", \"p28\", \"p29\", \"p31\", \"p33\", \"p34\", \"p36\", \"p37\", \"p38\", \"p39\", \"p40\", \"p41\", \"p42\", \"p43\", \"p44\", \"p45\", \"p46\", \"p47\", \"p48\", \"p49\", \"p50\", \"p51\", \"p52\", \"p53\", \"p54\", \"p55\", \"p56\", \"p58\", \"p59\", \"p61\", \"p63\", \"p64\", \"p65\", \"p72\", \"p77\", \"p78\", \"p79\", \"p80\", \"p81\", \"p82\", \"p83\", \"p84\", \"p85\", \"p86\", \"p87\", \"p109\", \"p111\", \"p66\", \"p67\", \"p68\", \"p71\", \"p70\"";

        /// <summary>
        /// Loads every action of one test and wraps them in an MldTestActions together with the
        /// test. No actions yield an empty list, not null. close = false keeps the connection open
        /// for the next call, as getTestListActions needs. Null is returned when there is no
        /// connection or an error occurs.
        /// </summary>
        private MldTestActions GetActions(MldTest test, bool close = true)
        {
            if (_dBconn == null) return null;
            try
            {
                EnsureThatConnectionIsOpen();

                var alist = new List<MldAction>();
                var mta = new MldTestActions();
                using (var commandAction = new NpgsqlCommand("SELECT " + ActionColumns + " " +
                    "FROM \"mld.executedaction\" WHERE (\"testexecutedid\" = @TID)", _dBconn))
                {
                    var parameterTestExecution = new NpgsqlParameter
                    {
                        ParameterName = "@TID",
                        Value = test.TestExecutedID
                    };
                    commandAction.Parameters.Add(parameterTestExecution);
                    using (var readerAction = commandAction.ExecuteReader())
                    {
                        while (readerAction.Read())
                        {
                            // ReadAction maps the columns by position, so this command must select
                            // exactly ActionColumns in that order.
                            var mra = ReadAction(readerAction);
                            // Slot 17 of each action is set from the test's Gewicht after reading,
                            // so it always holds the test weight and not the action's own weight
                            // column.
                            mra.ArrayData[17] = test.Gewicht;
                            alist.Add(mra);
                        }

                        // The list and the test are attached only after all rows have been read.
                        mta.ActionList = alist;
                        mta.Test = test;
                    }
                }

                return mta;
            }
            catch (Exception e)
            {
                Log.Error(e, "getActions({@Test}, {Close})", test, close);
                return null;
            }
            finally
            {
                if (close)
                    _dBconn?.Close();
            }
        }

        /// <summary>
        /// Copies one ActionColumns row into an MldAction. Positions 0 to 40 are mapped one by one
        /// to properties or ArrayData slots, and positions 41 to 101 go into ArrayData[33] to
        /// ArrayData[93] through the loop. Inserting or reordering a column in ActionColumns shifts
        /// every index after it.
        /// </summary>
        private static MldAction ReadAction(NpgsqlDataReader reader1)
        {
            var action = new MldAction();
            if (!reader1.IsDBNull(0)) action.ExecutedActionID = reader1.GetGuid(0);
            if (!reader1.IsDBNull(1)) action.TestExecutedID = reader1.GetGuid(1);
            // The weight column is numeric, read as decimal and converted to double, like the
            // other measured values here.
            if (!reader1.IsDBNull(2)) action.Weight = (double)reader1.GetDecimal(2);
            // The smallint executiontypeid is cast directly to the enum, so a stored number
            // without a matching member still produces an enum value.
            if (!reader1.IsDBNull(3)) action.Ausfuehrung = (MldAction.ExecutionTypeEnum)reader1.GetInt16(3);
            if (!reader1.IsDBNull(4)) action.LastinProzent = (double)reader1.GetDecimal(4);
            if (!reader1.IsDBNull(5)) action.P1_3_rel = (double)reader1.GetDecimal(5);
            if (!reader1.IsDBNull(6)) action.P3_3_rel = (double)reader1.GetDecimal(6);
            if (!reader1.IsDBNull(7)) action.KVIPos = (double)reader1.GetDecimal(7);
            if (!reader1.IsDBNull(8)) action.Ppos_rel = (double)reader1.GetDecimal(8);
            if (!reader1.IsDBNull(9)) action.KVI02 = (double)reader1.GetDecimal(9);
            if (!reader1.IsDBNull(10)) action.KVFmax = (double)reader1.GetDecimal(10);
            if (!reader1.IsDBNull(11)) action.ArrayData[2] = (double)reader1.GetDecimal(11);
            if (!reader1.IsDBNull(12)) action.ArrayData[4] = (double)reader1.GetDecimal(12);
            if (!reader1.IsDBNull(13)) action.ArrayData[5] = (double)reader1.GetDecimal(13);
            if (!reader1.IsDBNull(14))
            {
                action.ArrayData[6] = (double)reader1.GetDecimal(14);
                // Slot 26 receives the same value as slot 6 when position 14 is not NULL.
                action.ArrayData[26] = action.ArrayData[6];  //Fmax
            }
            if (!reader1.IsDBNull(15)) action.ArrayData[7] = (double)reader1.GetDecimal(15);
            if (!reader1.IsDBNull(16)) action.ArrayData[8] = (double)reader1.GetDecimal(16);
            if (!reader1.IsDBNull(17)) action.ArrayData[9] = (double)reader1.GetDecimal(17);
            if (!reader1.IsDBNull(18)) action.ArrayData[10] = (double)reader1.GetDecimal(18);
            if (!reader1.IsDBNull(19)) action.ArrayData[11] = (double)reader1.GetDecimal(19);
            if (!reader1.IsDBNull(20)) action.ArrayData[12] = (double)reader1.GetDecimal(20);
            if (!reader1.IsDBNull(21)) action.ArrayData[13] = (double)reader1.GetDecimal(21);
            // Gueltig comes from isselectedasvalid, which updateActionValid changes afterwards.
            if (!reader1.IsDBNull(22)) action.Gueltig = reader1.GetBoolean(22);
            if (!reader1.IsDBNull(23)) action.Load = (double)reader1.GetDecimal(23);
            // SampleRate is read as Int16, matching the short that saveAction binds.
            if (!reader1.IsDBNull(24)) action.SampleRate = reader1.GetInt16(24);
            // JumpTime comes from objectcreateddatetime, which saveAction fills from
            // action.JumpTime.
            if (!reader1.IsDBNull(25)) action.JumpTime = reader1.GetDateTime(25);
            if (!reader1.IsDBNull(26)) action.P20_rel = (double)reader1.GetDecimal(26);
            if (!reader1.IsDBNull(27)) action.Fv0_abs = (double)reader1.GetDecimal(27);
            if (!reader1.IsDBNull(28)) action.ArrayData[20] = (double)reader1.GetDecimal(28);
            if (!reader1.IsDBNull(29)) action.ArrayData[21] = (double)reader1.GetDecimal(29);
            if (!reader1.IsDBNull(30)) action.ArrayData[22] = (double)reader1.GetDecimal(30);
            if (!reader1.IsDBNull(31)) action.ArrayData[23] = (double)reader1.GetDecimal(31);
            if (!reader1.IsDBNull(32)) action.ArrayData[24] = (double)reader1.GetDecimal(32);
            if (!reader1.IsDBNull(33)) action.ArrayData[25] = (double)reader1.GetDecimal(33);
            if (!reader1.IsDBNull(34)) action.ArrayData[26] += (double)reader1.GetDecimal(34);
            if (!reader1.IsDBNull(35)) action.ArrayData[27] = (double)reader1.GetDecimal(35);
            if (!reader1.IsDBNull(36)) action.ArrayData[28] = (double)reader1.GetDecimal(36);
            if (!reader1.IsDBNull(37)) action.ArrayData[29] = (double)reader1.GetDecimal(37);
            if (!reader1.IsDBNull(38)) action.ArrayData[30] = (double)reader1.GetDecimal(38);
            if (!reader1.IsDBNull(39)) action.ArrayData[31] = (double)reader1.GetDecimal(39);
            if (!reader1.IsDBNull(40)) action.ArrayData[32] = (double)reader1.GetDecimal(40);

            // The loop covers the trailing 61 columns: ordinal 41 goes to ArrayData[33] and
            // ordinal 101 to ArrayData[93]. NULL columns leave those slots at their existing
            // values.
            for (var i = 0; i < 61; i++)
            {
                if (!reader1.IsDBNull(41 + i))
                    action.ArrayData[33 + i] = (double)reader1.GetDecimal(41 + i);
            }

            return action;
        }
    }
}
