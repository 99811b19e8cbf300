/*
 * Stores and reads the data of a jump-test application in SQL Server. The data covers persons,
 * groups and subgroups, executed tests with their actions (up to 200 numeric parameters, fourteen
 * time markers and a binary curve), users and their links to groups, subgroups and persons, a
 * key/value settings table, and translations kept in semicolon-separated files. Most methods share
 * one SqlConnection that Connect creates. Each opens it through EnsureThatConnectionIsOpen, runs
 * parameterized commands and closes it in a finally block, so Connect must run before the data
 * methods; until then most return null, false or an empty result. Init writes provider settings
 * and repeats schema migration until the stored "Version" setting is one it accepts.
 * GetSettingsValue opens its own short-lived connection, so it works independently of the shared
 * one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using ObraNex.Data.ORM;
using Serilog;

namespace ObraNex.Data.DBInterface
{

    /// <summary>
    /// SQL Server implementation of the database and settings interfaces. Instance state is the
    /// shared connection, the decrypted connection string, and the DBok and Title values set by
    /// Connect.
    /// </summary>
    public class MATDataProviderSQLServer : IDBMATInterface, ISettingsProvider
    {
        /// <summary>
        /// Keeps the constructor argument unchanged, so that Init can write this exact string back
        /// as the default connection string, while ConnectionString holds the decrypted form.
        /// </summary>
        private readonly string _originalConnectionString;
        /// <summary>
        /// Shared connection for nearly every method here; it stays null until Connect runs, and
        /// each data call reopens it and closes it again instead of creating a new one.
        /// </summary>
        private SqlConnection _dBconn = null;
        /// <summary>
        /// Used as the lock object and work list in Dispose; nothing in this class adds entries to
        /// it.
        /// </summary>
        private readonly List<Guid> _lockedAthletes = new List<Guid>();

        public MATDataProviderSQLServer(string connectionString)
        {
            _originalConnectionString = connectionString;
            // Every connection this class opens uses this decrypted value, including the private
            // connection in GetSettingsValue.
            ConnectionString = EncryptionHelper.TryToDecrypt(connectionString);
        }

        /// <summary>
        /// Returns true whatever forceRepair is, since this provider performs no verification or
        /// repair.
        /// </summary>
        public bool VerifyAndRepair(bool forceRepair)
        {
            return true;
        }

        public void Dispose()
        {
            // The list is drained under its own lock so that no other thread can change it while
            // Dispose walks it.
            lock (_lockedAthletes)
            {
                while (_lockedAthletes.Any())
                {
                    UnlockAthlete(_lockedAthletes.First());
                }
            }

            // Disposing the connection comes after the unlock loop, so any unlock work could still
            // use the connection.
            _dBconn?.Dispose();
        }

        /// <summary>
        /// Result of the last Connect call: true after the probe connection opened and ran; false
        /// when building or opening the connection threw.
        /// </summary>
        public bool DBok { get; private set; }

        /// <summary>
        /// Records this provider as the default in the given settings store, warns about databases
        /// newer than this code understands, and then migrates the schema. Returns true once the
        /// stored version is past the migration cases, and false when a migration left the version
        /// unchanged, because another pass would only repeat it.
        /// </summary>
        public bool Init(ISettingsProvider settingsProvider)
        {
            if (settingsProvider != null)
            {
                // The raw, possibly encrypted, connection string is stored here, not the decrypted
                // ConnectionString property.
                settingsProvider.SetSettingsValue("DefaultConnectionString", _originalConnectionString);
                settingsProvider.SetSettingsValue("DefaultProvider", "SQLServer");
            }

            try
            {
                // A missing "Version" row counts as version 1. A value that is not a number makes
                // int.Parse throw; the catch below logs that and skips the warning.
                var version = int.Parse(((ISettingsProvider)this).GetSettingsValue("Version") ?? "1");

                // Versions 1 and 2 are the ones this code knows, and 22 is treated like version 1
                // in the migration switch below. Anything else above 2 (for example 3) only shows
                // an exclamation dialog; Init still goes on to the migration loop.
                if (version > 2 && version != 22)
                {
                    MessageBox.Show(Strings.MATDataProviderSQLServer_FutureDB_Content,
                        Strings.MATDataProviderSQLServer_FutureDB_Caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Fehler beim Prüfen auf zukünftige Version");
            }

            // Each pass reads the current version, migrates when needed, and reads again. Example:
            // null leads to MigrateFrom1To2, which writes "2", so the next pass reaches default
            // and returns true.
            while (true)
            {
                var version = ((ISettingsProvider)this).GetSettingsValue("Version");

                switch (version)
                {
                    case null:
                    case "1":
                    case "22":
                        MigrateFrom1To2();
                        // MigrateFrom1To2 stores "2" through SetSettingsValue, which does nothing
                        // while _dBconn is null. In that case the version reads back unchanged,
                        // and returning false here stops the loop from running forever.
                        if (((ISettingsProvider)this).GetSettingsValue("Version") == version)
                        {
                            return false;
                        }
                        break;

                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Decrypted connection string; it is read-only after construction, so Connect can rebuild
        /// the connection from it any number of times.
        /// </summary>
        public string ConnectionString { get; }

        public bool SupportsMultipleSimultaneousUsers => true;


        /// <summary>
        /// "DataSource/Database" of the last successful Connect, for example "server1/trainingdb";
        /// it stays null if Connect never succeeded.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// This back end reports that it has no clean-up, which matches CleanUp only writing a
        /// warning to the log.
        /// </summary>
        public bool CanCleanUp => false;

        /// <summary>
        /// Closes without disposing, so later calls can reopen the same SqlConnection object; a
        /// null or already closed connection is left alone.
        /// </summary>
        public void closeDB()
        {
            if (_dBconn != null && _dBconn.State == ConnectionState.Open)
            {
                _dBconn.Close();
            }
        }

        public void PrepareDB()
        {
        }

        /// <summary>
        /// Die Methode stellt eine neue Verbindung zur Datenbank her
        /// </summary>
        /// <returns>Erfolg oder Misserfolg des Tests</returns>
        public bool Connect()
        {
            try
            {
                // Errors from closing the previous connection are only logged, so a broken old
                // connection cannot block building a new one.
                _dBconn?.Close();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Connect() - Fehler beim Schließen der alten Verbindung");
            }

            // Clearing the field first means that if the SqlConnection constructor throws on a
            // malformed string, _dBconn stays null and the data methods take their no-connection
            // branches.
            _dBconn = null;

            try
            {
                _dBconn = new SqlConnection(ConnectionString);
                // If Open throws, _dBconn keeps the unopened object. Later calls then go through
                // EnsureThatConnectionIsOpen, which tries to open it again.
                _dBconn.Open();

                // A trivial query proves the server actually answers on this connection, beyond
                // the connection merely opening.
                using (var command = new SqlCommand("SELECT 1", _dBconn))
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read() || (reader.IsDBNull(0)) || (reader.GetInt32(0) != 1))
                    {
                        DBok = false;
                    }
                }

                // SqlConnection exposes DataSource and Database after Open, so the title reflects
                // the server and database that were actually reached.
                Title = _dBconn.DataSource + "/" + _dBconn.Database;
                // The connection is closed right after the probe; each data method reopens it for
                // its own work.
                _dBconn.Close();
                DBok = true;
            }
            catch (Exception ex)
            {
                // Any failure in creating, opening or probing ends here, and the method returns
                // false.
                Log.Error(ex, "Connect() - Fehler beim Aufbau der neuen Verbindung");
                DBok = false;
            }

            return DBok;
        }

        /// <summary>
        /// Returns the ID of the placeholder person of a subgroup, creating one if none exists.
        /// Unlike most methods here it throws when Connect has not produced a connection, and it
        /// lets database exceptions propagate instead of logging them.
        /// </summary>
        public Guid GetOrCreateZielpersonID(Guid subGroupId)
        {
            if (_dBconn == null)
            {
                throw new InvalidOperationException("Keine Datenbankverbindung");
            }

            try
            {
                EnsureThatConnectionIsOpen();

                // The placeholder is the Person row with a NULL LastName in this subgroup.
                // getAthlets filters out NULL last names, so these rows never show up as athletes.
                using (var cmd = new SqlCommand("SELECT \"PersonID\" FROM \"Trt.Person\" WHERE \"LastName\" IS NULL AND \"SubGroupID\" = @SubGroupID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@SubGroupID", subGroupId);

                    using (var reader = cmd.ExecuteReader())
                    {
                        // The first non-null PersonID wins; if several placeholder rows exist for
                        // the subgroup, the order among them is up to the server.
                        while (reader.Read())
                        {
                            if (!reader.IsDBNull(0))
                            {
                                return reader.GetGuid(0);
                            }
                        }
                    }
                }

                // No placeholder was found, so one is inserted with only PersonID and SubGroupID.
                // Its LastName stays NULL, so the next call finds it through the query above.
                var id = Guid.NewGuid();

                using (var cmd = new SqlCommand("INSERT INTO \"Trt.Person\" (\"PersonID\", \"SubGroupID\") Values(@PersonID, @SubGroupID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", id);
                    cmd.Parameters.AddWithValue("@SubGroupID", subGroupId);
                    cmd.ExecuteNonQuery();
                }

                return id;
            }
            finally
            {
                // Runs after either return above, so the connection is closed whether the ID was
                // found or newly inserted.
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Loads every named person, sorted by last name and then first name, together with the
        /// date of their most recent test. Returns null when there is no connection or when the
        /// query fails before reading starts. A failure during reading returns the rows read so
        /// far.
        /// </summary>
        public List<Personendaten> getAthlets()
        {
            List<Personendaten> personendaten = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    // The LEFT JOIN to the per-person MAX(DateTime) of executed tests fills column
                    // 7. People with no tests get NULL there, and LetzterTest keeps its default.
                    // The ordinals read below follow this SELECT list exactly.
                    using (var command = new SqlCommand("SELECT [Trt.Person].LastName, [Trt.Person].FirstName, [Trt.Person].PersonID, [Trt.Person].SubGroupID, [Trt.Person].GenderID, [Trt.Person].Birthday, [Trt.Person].Picture, T.Date, [Trt.Person].Gruppenbeitritt FROM [Trt.Person] LEFT JOIN (SELECT PersonID, MAX(DateTime) AS Date FROM [Mld.TestExecuted] GROUP BY PersonID) AS T ON [Trt.Person].[PersonID]=T.PersonID WHERE [Trt.Person].[LastName] IS NOT NULL ORDER BY LastName, FirstName", _dBconn))
                    using (var reader = command.ExecuteReader())
                    {
                        personendaten = new List<Personendaten>();

                        while (reader.Read())
                        {
                            var personendaten1 = new Personendaten();

                            if (!reader.IsDBNull(0))
                                personendaten1.Nachname = reader.GetString(0);
                            if (!reader.IsDBNull(1))
                                personendaten1.Vorname = reader.GetString(1);
                            if (!reader.IsDBNull(2))
                                personendaten1.ID = reader.GetGuid(2);
                            if (!reader.IsDBNull(3))
                                personendaten1.SubGroupID = reader.GetGuid(3);
                            if (!reader.IsDBNull(4))
                                personendaten1.GenderID = reader.GetInt32(4);
                            if (!reader.IsDBNull(5))
                                personendaten1.GeburtsDatum = reader.GetDateTime(5);
                            if (!reader.IsDBNull(6))
                            {
                                // GetBytes with a null buffer returns the total length of the
                                // field without copying. Example: a 2048-byte picture gives num =
                                // 2048, so a 2048-byte array is allocated and filled by the second
                                // call.
                                var num = reader.GetBytes(6, 0L, null, 0, 0);
                                if (num > 0L)
                                {
                                    var buffer = new byte[num];
                                    var length = (int) num;
                                    num = reader.GetBytes(6, 0L, buffer, 0, length);
                                    personendaten1.Bild = buffer;
                                }
                                else
                                    personendaten1.Bild = null;
                            }
                            if (!reader.IsDBNull(7))
                                personendaten1.LetzterTest = reader.GetDateTime(7);
                            if (!reader.IsDBNull(8))
                                personendaten1.Gruppenbeitritt = reader.GetDateTime(8);
                            personendaten.Add(personendaten1);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getAthlets()");
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return personendaten;
        }

        /// <summary>
        /// Methode, die einen neuen Sportler in die DB einträgt.
        /// </summary>
        /// <param name="athletData">Hand(<see cref="ORM.Personendaten"/>)</param>
        /// <returns>Erfolg als <see cref="bool"/></returns>
        public bool createAthlet(Personendaten athletData)
        {
            var result = false;
            if (athletData == null) return false;
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var command = new SqlCommand("INSERT INTO \"Trt.Person\" (LastName, FirstName, PersonID, SubGroupID, GenderID, Birthday, Picture, Gruppenbeitritt ) VALUES (@LastName, @FirstName, @PersonID, @SubGroupID, @GenderID, @Birthday, @Picture, @Gruppenbeitritt )", _dBconn);
                    // SqlClient rejects a parameter whose value is a C# null, so a null Nachname
                    // or Vorname makes the insert throw; that lands in the catch and the method
                    // returns false.
                    command.Parameters.AddWithValue("@LastName", athletData.Nachname);
                    command.Parameters.AddWithValue("@FirstName", athletData.Vorname);
                    command.Parameters.AddWithValue("@PersonID",  athletData.ID);
                    command.Parameters.AddWithValue("@SubGroupID",  athletData.SubGroupID);
                    command.Parameters.AddWithValue("@GenderID",  athletData.GenderID);
                    // Optional dates become DBNull so the column is stored as NULL; the cast to
                    // object is needed for the ?? operator to accept DBNull.
                    command.Parameters.AddWithValue("@Birthday",  (object)athletData.GeburtsDatum ?? DBNull.Value);
                    // The explicit SqlDbType.Image keeps the parameter binary-typed even when its
                    // value is DBNull. AddWithValue would infer a type from the value, and a
                    // missing picture has no value to infer from.
                    command.Parameters.Add(new SqlParameter("@Picture", SqlDbType.Image) { Value = athletData.Bild ?? (object)DBNull.Value });
                    command.Parameters.AddWithValue("@Gruppenbeitritt", (object)athletData.Gruppenbeitritt ?? DBNull.Value);
                    command.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "createAthlet({@AthletData})", athletData);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Methode, die einen vorhandenen Sportler in die DB überträgt.
        /// </summary>
        /// <param name="athletData">Hand(<see cref="Personendaten"/>)</param>
        /// <returns>Erfolg als <see cref="bool"/></returns>
        public bool updateAthlet(Personendaten athletData)
        {
            var result = false;
            if (athletData == null) return false;
            if (_dBconn != null)
            {
                try
                {
	                EnsureThatConnectionIsOpen();

	                var command = new SqlCommand("UPDATE \"Trt.Person\" SET LastName = @LastName, FirstName = @FirstName, SubGroupID = @SubGroupID, GenderID = @GenderID, Birthday = @Birthday, Picture = @Picture, Gruppenbeitritt = @Gruppenbeitritt WHERE PersonID = @PersonID", _dBconn);
                    command.Parameters.AddWithValue("@LastName", athletData.Nachname);
                    command.Parameters.AddWithValue("@FirstName", athletData.Vorname);
                    command.Parameters.AddWithValue("@PersonID",  athletData.ID);
                    command.Parameters.AddWithValue("@SubGroupID",  athletData.SubGroupID);
                    command.Parameters.AddWithValue("@GenderID",  athletData.GenderID);
					command.Parameters.AddWithValue("@Birthday",  (object)athletData.GeburtsDatum  ?? DBNull.Value);
                    command.Parameters.Add(new SqlParameter("@Picture", SqlDbType.Image) { Value = athletData.Bild ?? (object)DBNull.Value });
                    command.Parameters.AddWithValue("@Gruppenbeitritt", (object)athletData.Gruppenbeitritt ?? DBNull.Value);
                    command.ExecuteNonQuery();

                    result = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateAthlet({@AthletData})", athletData);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Methode, die einen Sportler aus der DB löscht
        /// </summary>
        /// <param name="AthletId">Hand(<see cref="Guid"/>)</param>
        /// <returns>Erfolg als <see cref="bool"/></returns>
        public bool deleteAthlet(Guid AthletId)
        {
            if (_dBconn == null) return false;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new SqlCommand("DELETE FROM \"Trt.Person\" WHERE PersonID=@PersonID", _dBconn);
                command.Parameters.AddWithValue("@PersonID", AthletId);
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "deleteAthlet({AthletID})", AthletId);
                return false;
            }
            finally
            {
                if (_dBconn != null)
                {
                    _dBconn.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the protocol fields of one executed test. Returns true only when a row with
        /// TestID was updated, so an unknown ID gives false.
        /// </summary>
        public bool updateProtocol(Guid TestID, MATProtocol protocol)
        {
            if (protocol == null) return false;
            if (_dBconn == null) return false;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new SqlCommand("UPDATE \"Mld.TestExecuted\" SET UserText = @UserText, Slider1 = @Slider1, Slider2 = @Slider2, Slider3 = @Slider3, Slider4 = @Slider4, ShortComment=@ShortComment WHERE TestExecutedID = @TestID", _dBconn)
                {
                    Parameters =
                {
                    new SqlParameter("@TestID",  TestID),
                    new SqlParameter("@UserText", (protocol.UserText ?? String.Empty)),
                    new SqlParameter("@Slider1", protocol.Slider1),
                    new SqlParameter("@Slider2", protocol.Slider2),
                    new SqlParameter("@Slider3", protocol.Slider3),
                    new SqlParameter("@Slider4", protocol.Slider4),
                    new SqlParameter("@ShortComment", protocol.ShortComment ?? String.Empty)
                }
                };

                return command.ExecuteNonQuery() > 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "updateProtocol({TestID}, {@Protocol})", TestID, protocol);

                return false;
            }
            finally
            {
                if (_dBconn != null)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Loads executed tests, newest first. Guid.Empty for personID, testSuiteID or
        /// performanceFilter and null for from or to each mean "no filter" on that field. Returns
        /// null when there is no connection or when the query fails before reading starts.
        /// </summary>
        public List<MldTest> getMldTests(Guid personID, Guid testSuiteID, Guid performanceFilter, bool loadProtocol, DateTime? from, DateTime? to)
        {
            List<MldTest> testlist = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    // Each entry pairs a SQL condition with its parameter, so the WHERE text and
                    // the parameters come from the same list. Example: only personID and from set
                    // gives " WHERE PersonID = @PID AND DateTime >= @From".
                    var whereFilter = new List<(string, SqlParameter)>();

                    if (personID != Guid.Empty)
                    {
                        whereFilter.Add(("PersonID = @PID", new SqlParameter
                        {
                            ParameterName = "@PID",
                            Value = personID
                        }));
                    }

                    if (testSuiteID != Guid.Empty)
                    {
                        whereFilter.Add(("TestSuiteID = @TestSuiteID", new SqlParameter
                        {
                            ParameterName = "@TestSuiteID",
                            Value = testSuiteID
                        }));
                    }

                    if (from.HasValue)
                    {
                        // The range is half-open: from is inclusive and to is exclusive. Passing
                        // midnight of two consecutive days therefore selects exactly one day.
                        whereFilter.Add(("DateTime >= @From", new SqlParameter
                        {
                            ParameterName = "@From",
                            Value = from.Value
                        }));
                    }

                    if (to.HasValue)
                    {
                        whereFilter.Add(("DateTime < @To", new SqlParameter
                        {
                            ParameterName = "@To",
                            Value = to.Value
                        }));
                    }

                    var where = whereFilter.Any() ? " WHERE " + string.Join(" AND ", whereFilter.Select(x => x.Item1)) : string.Empty;

                    // The two SELECTs share their first ten columns. The protocol columns 10 to 15
                    // exist only in the first one, which is why they are read only when
                    // loadProtocol is true.
                    var command = loadProtocol
                        ? new SqlCommand("SELECT DateTime, Weight, TestExecutedID, TestSuiteID, PerformanceFilterID, ComputerName, Comment, PersonID, Closed, Training, UserText, Slider1, Slider2, Slider3, Slider4, ShortComment FROM \"Mld.TestExecuted\"" + @where + " ORDER BY DateTime DESC", _dBconn)
                        : new SqlCommand("SELECT DateTime, Weight, TestExecutedID, TestSuiteID, PerformanceFilterID, ComputerName, Comment, PersonID, Closed, Training FROM \"Mld.TestExecuted\"" + @where + " ORDER BY DateTime DESC", _dBconn);

                    foreach (var p in whereFilter.Select(x => x.Item2))
                    {
                        command.Parameters.Add(p);
                    }

                    using (var reader = command.ExecuteReader())
                    {
                        testlist = new List<MldTest>();

                        while (reader.Read())
                        {
                            var mldTest = new MldTest();
                            if (!reader.IsDBNull(0))
                            {
                                mldTest.Datum = reader.GetDateTime(0);
                                // DisplayDatum is formatted with the current culture's short date
                                // pattern at load time; it does not follow later changes to Datum.
                                mldTest.DisplayDatum = mldTest.Datum.ToShortDateString();
                            }
                            if (!reader.IsDBNull(1))
                                mldTest.Gewicht = (double)reader.GetDecimal(1);
                            if (!reader.IsDBNull(2))
                                mldTest.TestExecutedID = reader.GetGuid(2);
                            if (!reader.IsDBNull(3))
                                mldTest.TestSuiteID = reader.GetGuid(3);
                            if (!reader.IsDBNull(4))
                                mldTest.PerformanceFilterID = reader.GetGuid(4);
                            if (!reader.IsDBNull(5))
                                mldTest.ComputerName = reader.GetString(5);
                            if (!reader.IsDBNull(6))
                                mldTest.Info = reader.GetString(6);
                            if (!reader.IsDBNull(7))
                                mldTest.PersonID = reader.GetGuid(7);
                            if (!reader.IsDBNull(8))
                                mldTest.Closed = reader.GetBoolean(8);
                            if (!reader.IsDBNull(9))
                                mldTest.Training = reader.GetBoolean(9);

                            if (loadProtocol)
                            {
                                var protocol = new MATProtocol();

                                if (!reader.IsDBNull(10))
                                    protocol.UserText = reader.GetString(10);
                                if (!reader.IsDBNull(11))
                                    protocol.Slider1 = reader.GetInt32(11);
                                if (!reader.IsDBNull(12))
                                    protocol.Slider2 = reader.GetInt32(12);
                                if (!reader.IsDBNull(13))
                                    protocol.Slider3 = reader.GetInt32(13);
                                if (!reader.IsDBNull(14))
                                    protocol.Slider4 = reader.GetInt32(14);
                                if (!reader.IsDBNull(15))
                                    protocol.ShortComment = reader.GetString(15);

                                mldTest.Protocol = protocol;
                            }

                            // The performance filter is applied to the rows after they are read,
                            // not in SQL. Rows are still fetched and then dropped when their
                            // PerformanceFilterID differs.
                            if (performanceFilter == Guid.Empty)
                            {
                                testlist.Add(mldTest);
                            }
                            else
                            {
                                if (mldTest.PerformanceFilterID == performanceFilter)
                                {
                                    testlist.Add(mldTest);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getMldTests({PersonID}, {TestSuiteID}, {PerformanceFilter}, {LoadProtocol})", personID, testSuiteID, performanceFilter, loadProtocol);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return testlist;
        }

        /// <summary>
        /// Legt einen neuen Mld-Test an
        /// </summary>
        public bool createTest(MldTest test, Guid personID)
        {
            bool Result = false;
            if (test == null) return false;
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var command = new SqlCommand("INSERT INTO \"Mld.TestExecuted\" (TestExecutedID, TestSuiteID, PersonID, PerformanceFilterID, DateTime, Weight, Comment, ComputerName) Values(@TestID, @SuiteID, @PersonID, @PerformanceID, @Date, @Weight, @Comment, @ComputerName)", _dBconn);
                    command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
                    command.Parameters.AddWithValue("@SuiteID", test.TestSuiteID);
                    command.Parameters.AddWithValue("@PersonID", personID);
                    command.Parameters.AddWithValue("@PerformanceID", test.PerformanceFilterID);
                    command.Parameters.AddWithValue("@Date", test.Datum);
                    command.Parameters.AddWithValue("@Weight", test.Gewicht);
                    // Comment and ComputerName become NULL when absent; the other values are
                    // passed as they are.
                    command.Parameters.AddWithValue("@Comment", (object)test.Info ?? DBNull.Value);
                    command.Parameters.AddWithValue("@ComputerName", (object)test.ComputerName ?? DBNull.Value);
                    command.ExecuteNonQuery();

                    Result = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "createTest({@Test}, {Person})", test, personID);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Aktualisiert das Gewicht des Tests
        /// </summary>
        public bool updateWeight(MldTest test)
        {
            bool Result = false;
            if (test == null) return false;
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var command = new SqlCommand("UPDATE \"Mld.TestExecuted\" SET Weight = @Weight WHERE TestExecutedID = @TestID", _dBconn);
                    command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
                    command.Parameters.AddWithValue("@Weight", test.Gewicht);
                    command.ExecuteNonQuery();

                    Result = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateWeight({@Test})", test);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Marks the test as closed in the database and, only after the update succeeds, on the
        /// passed object too. The connection is opened directly, so this path skips the health
        /// check and the dialogs of EnsureThatConnectionIsOpen.
        /// </summary>
        public void CloseTest(MldTest test)
        {
            if (test == null) return;
            if (_dBconn == null) return;
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                var command = new SqlCommand("UPDATE \"Mld.TestExecuted\" SET Closed = @Closed WHERE TestExecutedID = @TestID", _dBconn);
                command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
                command.Parameters.AddWithValue("@Closed", true);
                command.ExecuteNonQuery();

                // The in-memory flag changes after ExecuteNonQuery returns, so a failed update
                // leaves the object unchanged.
                test.Closed = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Fehler beim Aktualisieren von Test {ID}", test.TestExecutedID);
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Sets the Training flag of one test in the database and then on the object, with the same
        /// direct-open pattern and the same failure behaviour as CloseTest.
        /// </summary>
        public void UpdateTraining(MldTest test, bool training)
        {
            if (test == null) return;
            if (_dBconn == null) return;
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                var command = new SqlCommand("UPDATE \"Mld.TestExecuted\" SET Training = @Training WHERE TestExecutedID = @TestID", _dBconn);
                command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
                command.Parameters.AddWithValue("@Training", training);
                command.ExecuteNonQuery();

                test.Training = training;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Fehler beim Aktualisieren von Test {ID}", test.TestExecutedID);
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Alle Ausführungmöglichkeiten einholen
        /// </summary>
        public List<MldExecutionType> getAktionsformen()
        {
            List<MldExecutionType> aktionList = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    using (var command = new SqlCommand("SELECT ExecutionTypeID, Name FROM \"Mld.ExecutionType\" ORDER BY ExecutionTypeID", _dBconn))
                    using (var reader = command.ExecuteReader())
                    {
                        aktionList = new List<MldExecutionType>();

                        while (reader.Read())
                        {
                            var mldExecutionType = new MldExecutionType();

                            if (!reader.IsDBNull(0))
                                mldExecutionType.TypeID = reader.GetSqlInt16(0).Value;
                            if (!reader.IsDBNull(1))
                                mldExecutionType.Name = reader.GetString(1);

                            aktionList.Add(mldExecutionType);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getAktionsformen()");
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return aktionList;
        }

        /// <summary>
        /// Alle Gruppen aus der DB einholen
        /// </summary>
        /// <returns>die Liste der Gruppen</returns>
        public List<MLDGroup> getGroups()
        {
            List<MLDGroup> groups = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    using (var command = new SqlCommand("SELECT GroupID, Name FROM \"Trt.Group\"", _dBconn))
                    using (var reader = command.ExecuteReader())
                    {
                        groups=new List<MLDGroup>();

                        while (reader.Read())
                        {
                            var groupId = Guid.Empty;
                            var name = string.Empty;
                            if (!reader.IsDBNull(0))
                                groupId = reader.GetGuid(0);
                            if (!reader.IsDBNull(1))
                                name = reader.GetString(1);
                            if (groupId != Guid.Empty)
                            {
                                var mldGroup = new MLDGroup();
                                mldGroup.GroupID = groupId;
                                mldGroup.Name = name;

                                groups.Add(mldGroup);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getGroups()");
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return groups;
        }

        /// <summary>
        /// Legt eine neue Gruppe an
        /// </summary>
        /// <param name="group">Mit <see cref="ORM.MLDGroup"/></param>
        public void CreateGroup(MLDGroup group)
        {
            EnsureThatConnectionIsOpen();

            try
            {
                var command = new SqlCommand("INSERT INTO \"Trt.Group\" (GroupID, Name) Values (@GroupId, @Name)", _dBconn);
                command.Parameters.AddWithValue("@GroupId", group.GroupID);
                command.Parameters.AddWithValue("@Name", group.Name);
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateGroup({@Group})", group);
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Legt eine neue Untergruppe an
        /// </summary>
        public void CreateSubGroup(MLDSubGroup subGroup)
        {
            EnsureThatConnectionIsOpen();

            try
            {
                var command = new SqlCommand("INSERT INTO \"Trt.SubGroup\" (SubGroupID, GroupID, Name) Values (@SubGroupId, @GroupId, @Name)", _dBconn);
                command.Parameters.AddWithValue("@SubGroupId", subGroup.SubGroupId);
                command.Parameters.AddWithValue("@GroupId", subGroup.GroupID);
                command.Parameters.AddWithValue("@Name", subGroup.Name);
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateSubGroup({@SubGroup})", subGroup);
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Alle Untergruppen aus der DB einholen
        /// </summary>
        /// <returns>die Liste der Untergruppen</returns>
        public List<MLDSubGroup> getSubGroups()
        {
            List<MLDSubGroup> subGroups = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    using (var command = new SqlCommand("SELECT SubGroupID, GroupID, Name FROM \"Trt.SubGroup\"", _dBconn))
                    using (var reader = command.ExecuteReader())
                    {
                        subGroups = new List<MLDSubGroup>();

                        while (reader.Read())
                        {
                            var subGroup = new MLDSubGroup();
                            // Resetting to Guid.Empty makes a NULL ID fall through the filter
                            // below, so such rows are dropped.
                            subGroup.SubGroupId = Guid.Empty;

                            if (!reader.IsDBNull(0))
                                subGroup.SubGroupId = reader.GetGuid(0);
                            if (!reader.IsDBNull(1))
                                subGroup.GroupID = reader.GetGuid(1);
                            if (!reader.IsDBNull(2))
                                subGroup.Name = reader.GetString(2);

                            if (subGroup.SubGroupId != Guid.Empty)
                            {
                                subGroups.Add(subGroup);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getSubGroups()");
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return subGroups;
        }

        /// <summary>
        /// Alle Testsuiten aus der DB einholen
        /// </summary>
        /// <returns>die Liste der Testsuiten</returns>
        public List<MldTestSuite> getTestSuites()
        {
            List<MldTestSuite> testSuiteList = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    using (var command = new SqlCommand("SELECT TestSuiteID, Name FROM \"Mld.TestSuite\"", _dBconn))
                    using (var reader = command.ExecuteReader())
                    {
                        // The leading entry carries Guid.Empty, which getMldTests treats as "no
                        // suite filter". Selecting it therefore lists tests of every suite.
                        var mldTestSuite = new MldTestSuite();
                        mldTestSuite.TestSuiteID = Guid.Empty;
                        mldTestSuite.TestSuiteName = Strings.General_AlleTesttypen;
                        testSuiteList = new List<MldTestSuite>();
                        testSuiteList.Add(mldTestSuite);

                        while (reader.Read())
                        {
                            mldTestSuite = new MldTestSuite();

                            if (!reader.IsDBNull(0))
                                mldTestSuite.TestSuiteID = reader.GetGuid(0);
                            if (!reader.IsDBNull(1))
                                mldTestSuite.TestSuiteName = reader.GetString(1);

                            testSuiteList.Add(mldTestSuite);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getTestSuites()");
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return testSuiteList;
        }

        /// <summary>
        /// Methode, mit der alle Actions zu den übergebenen Tests aus der Datenbank geholt wird
        /// </summary>
        /// <param name="Tests"> die Liste der Tests</param>
        /// <returns>die Liste der Actions</returns>
        public List<MldTestActions> getTestListActions(List<MldTest> Tests)
        {
            var spsActionList = new List<MldTestActions>();
            if (Tests == null) return spsActionList;
            if (Tests.Count < 1) return spsActionList;

            MldTestActions _testActions = null;
            foreach (var mldTest in Tests)
            {
                // close: false keeps the connection open between tests, so each call does not
                // reopen it; the single Close below ends the batch.
                _testActions = getActions(mldTest, false);
                if (_testActions != null)
                {
                    spsActionList.Add(_testActions);
                }
            }

            if (_dBconn.State != ConnectionState.Closed)
            {
                _dBconn.Close();
            }

            return spsActionList;
        }

        /// <summary>
        /// Loads one action by its ID. Returns null when there is no connection, when the ID is not
        /// found, or when the query fails.
        /// </summary>
        public MldAction GetAction(Guid actionID)
        {
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    // The column list must stay in step with ReadAction, which reads by ordinal.
                    // The same list is used in getActions and, as columns 0 to 101, in
                    // GetTestsAndActions.
                    using (var command = new SqlCommand("SELECT ExecutedActionID, TestExecutedID, Weight, ExecutionTypeID, P1, P22, P24, P70, P21, P71, P66, P6, P30, P32, P4, P74, P27, P25, P57, P13, P14, P17, IsSelectedAsValid, P2, SampleRate, ObjectCreatedDateTime, P26, P30, P112, P150, P62, P60, P151, P154, P5, P152, P153, P35, P1, P73, P74, P2, P5, P11, P12, P15, P16, P18, P19, P20, P23, P28, P29, P31, P33, P34, P36, P37, P38, P39, P40, P41, P42, P43, P44, P45, P46, P47, P48, P49, P50, P51, P52, P53, P54, P55, P56, P58, P59, P61, P63, P64, P65, P72, P77, P78, P79, P80, P81, P82, P83, P84, P85, P86, P87, P109, P111, P66, P67, P68, P71, P70  FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @ActionID)", _dBconn))
                    {
                        var parm = new SqlParameter
                        {
                            ParameterName = "@ActionID",
                            Value = actionID
                        };
                        command.Parameters.Add(parm);

                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                return ReadAction(reader);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetAction({ActionID})", actionID);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Loads all tests of one person that have at least one action, each with its actions, in a
        /// single joined query, sorted newest first. Errors give an empty list. The connection is
        /// opened before the try block, so problems while opening are not caught here.
        /// </summary>
        public List<MldTestActions> GetTestsAndActions(Guid athleteID)
        {
            EnsureThatConnectionIsOpen();

            try
            {
                var result = new Dictionary<Guid, MldTestActions>();

                // Ordinals 0 to 101 are the action columns read by ReadAction. Ordinals 102 to 117
                // are the test columns: 102 DateTime, 103 Weight, 104 TestExecutedID, then suite,
                // filter, computer, comment, person, Closed, Training and the protocol fields.
                // Because the JOIN is inner, tests without actions are not returned.
                using (var cmd = new SqlCommand("SELECT ExecutedActionID, [Mld.ExecutedAction].[TestExecutedID], [Mld.ExecutedAction].[Weight], ExecutionTypeID, P1, P22, P24, P70, P21, P71, P66, P6, P30, P32, P4, P74, P27, P25, P57, P13, P14, P17, IsSelectedAsValid, P2, SampleRate, ObjectCreatedDateTime, P26, P30, P112, P150, P62, P60, P151, P154, P5, P152, P153, P35, P1, P73, P74, P2, P5, P11, P12, P15, P16, P18, P19, P20, P23, P28, P29, P31, P33, P34, P36, P37, P38, P39, P40, P41, P42, P43, P44, P45, P46, P47, P48, P49, P50, P51, P52, P53, P54, P55, P56, P58, P59, P61, P63, P64, P65, P72, P77, P78, P79, P80, P81, P82, P83, P84, P85, P86, P87, P109, P111, P66, P67, P68, P71, P70, \r\n[Mld.TestExecuted].[DateTime], [Mld.TestExecuted].[Weight], [Mld.TestExecuted].[TestExecutedID], TestSuiteID, PerformanceFilterID, ComputerName, Comment, PersonID, Closed, Training, UserText, Slider1, Slider2, Slider3, Slider4, ShortComment \r\nFROM [Mld.ExecutedAction] \r\nJOIN [Mld.TestExecuted] ON [Mld.ExecutedAction].[TestExecutedID]=[Mld.TestExecuted].[TestExecutedID] \r\nWHERE [Mld.TestExecuted].[PersonID]=@PersonID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", athleteID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The test ID at ordinal 104 groups the rows. The first row of a test
                            // builds its MldTest, and later rows only add actions to the entry
                            // already in the dictionary.
                            var id = reader.GetGuid(104);
                            if (!result.TryGetValue(id, out var testActions))
                            {
                                var test = new MldTest
                                {
                                    Datum = reader.IsDBNull(102) ? default : reader.GetDateTime(102),
                                    Gewicht = reader.IsDBNull(103) ? 0d : (double)reader.GetDecimal(103),
                                    TestExecutedID = id,
                                    TestSuiteID = reader.IsDBNull(105) ? Guid.Empty : reader.GetGuid(105),
                                    PerformanceFilterID = reader.IsDBNull(106) ? Guid.Empty : reader.GetGuid(106),
                                    ComputerName = reader.IsDBNull(107) ? null : reader.GetString(107),
                                    Info = reader.IsDBNull(108) ? null : reader.GetString(108),
                                    PersonID = athleteID,
                                    Closed = !reader.IsDBNull(110) && reader.GetBoolean(110),
                                    Training = !reader.IsDBNull(111) && reader.GetBoolean(111),

                                    Protocol = new MATProtocol
                                    {
                                        UserText = reader.IsDBNull(112) ? null : reader.GetString(112),
                                        Slider1 = reader.IsDBNull(113) ? 0 : reader.GetInt32(113),
                                        Slider2 = reader.IsDBNull(114) ? 0 : reader.GetInt32(114),
                                        Slider3 = reader.IsDBNull(115) ? 0 : reader.GetInt32(115),
                                        Slider4 = reader.IsDBNull(116) ? 0 : reader.GetInt32(116),
                                        ShortComment = reader.IsDBNull(117) ? null : reader.GetString(117)
                                    }
                                };

                                var d = test.Datum;
                                test.DisplayDatum = d.ToShortDateString();

                                testActions = new MldTestActions(test, new List<MldAction>());

                                result[id] = testActions;
                            }

                            var action = ReadAction(reader);
                            // Slot 17 of each action's array receives the test weight, as
                            // getActions does, because ReadAction never fills that slot.
                            action.ArrayData[17] = testActions.Test.Gewicht;

                            testActions.ActionList.Add(action);
                        }
                    }
                }

                // Dictionary order is not meaningful, so the result is sorted by test date, newest
                // first.
                return result.Values.OrderByDescending(x => x.Test.Datum).ToList();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetTestsAndActions({AthleteID})", athleteID);

                return new List<MldTestActions>();
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Methode zum holen einer Liste von Actions eines Tests aus der Datenbank
        /// </summary>
        /// <param name="TestExecuted">der Test</param>
        /// <param name="close">soll die Datenbankverbindung geschlossen werden?</param>
        /// <returns>die Liste von Actions</returns>
        private MldTestActions getActions(MldTest TestExecuted, bool close = true)
        {
            MldTestActions _test = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var actionList = new List<MldAction>();
                    _test = new MldTestActions();

                    using (var command = new SqlCommand("SELECT ExecutedActionID, TestExecutedID, Weight, ExecutionTypeID, P1, P22, P24, P70, P21, P71, P66, P6, P30, P32, P4, P74, P27, P25, P57, P13, P14, P17, IsSelectedAsValid, P2, SampleRate, ObjectCreatedDateTime, P26, P30, P112, P150, P62, P60, P151, P154, P5, P152, P153, P35, P1, P73, P74, P2, P5, P11, P12, P15, P16, P18, P19, P20, P23, P28, P29, P31, P33, P34, P36, P37, P38, P39, P40, P41, P42, P43, P44, P45, P46, P47, P48, P49, P50, P51, P52, P53, P54, P55, P56, P58, P59, P61, P63, P64, P65, P72, P77, P78, P79, P80, P81, P82, P83, P84, P85, P86, P87, P109, P111, P66, P67, P68, P71, P70  FROM \"Mld.ExecutedAction\" WHERE (TestExecutedID = @TID)", _dBconn))
                    {
                        var parm = new SqlParameter
                        {
                            ParameterName = "@TID",
                            Value = TestExecuted.TestExecutedID
                        };
                        command.Parameters.Add(parm);

                        using (var reader = command.ExecuteReader())
                        {
                            MldAction _action = null;

                            while (reader.Read())
                            {
                                _action = ReadAction(reader);
                                // Each action gets the weight of its test in slot 17; ReadAction
                                // leaves that slot for callers to fill.
                                _action.ArrayData[17] = TestExecuted.Gewicht;

                                actionList.Add(_action);
                            }

                            _test.ActionList = actionList;
                            _test.Test = TestExecuted;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getActions({@Test}, {Close})", TestExecuted, close);
                }
                finally
                {
                    if (close && _dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return _test;
        }

        /// <summary>
        /// Maps one row of the shared 102-column action SELECT onto an MldAction by ordinal,
        /// skipping NULL columns. It needs ArrayData to hold at least 94 entries, because the loop
        /// at the end writes slots 33 to 93.
        /// </summary>
        private static MldAction ReadAction(SqlDataReader reader1)
        {
            var _action = new MldAction();
            if (!reader1.IsDBNull(0))
                _action.ExecutedActionID = reader1.GetGuid(0);
            if (!reader1.IsDBNull(1))
                _action.TestExecutedID = reader1.GetGuid(1);
            if (!reader1.IsDBNull(2))
                _action.Weight = (double) reader1.GetDecimal(2);
            // The execution type is stored as a smallint and cast directly to the enum; saveAction
            // writes it as short to match.
            if (!reader1.IsDBNull(3))
                _action.Ausfuehrung = (MldAction.ExecutionTypeEnum) reader1.GetInt16(3);
            if (!reader1.IsDBNull(4))
                _action.LastinProzent = (double) reader1.GetDecimal(4);
            if (!reader1.IsDBNull(5))
                _action.P1_3_rel = (double) reader1.GetDecimal(5);
            if (!reader1.IsDBNull(6))
                _action.P3_3_rel = (double) reader1.GetDecimal(6);
            if (!reader1.IsDBNull(7))
                _action.KVIPos = (double) reader1.GetDecimal(7);
            if (!reader1.IsDBNull(8))
                _action.Ppos_rel = (double) reader1.GetDecimal(8);
            if (!reader1.IsDBNull(9))
                _action.KVI02 = (double) reader1.GetDecimal(9);
            if (!reader1.IsDBNull(10))
                _action.KVFmax = (double) reader1.GetDecimal(10);
            if (!reader1.IsDBNull(11))
                _action.ArrayData[2] = (double) reader1.GetDecimal(11);
            if (!reader1.IsDBNull(12))
                _action.ArrayData[4] = (double) reader1.GetDecimal(12);
            if (!reader1.IsDBNull(13))
                _action.ArrayData[5] = (double) reader1.GetDecimal(13);
            if (!reader1.IsDBNull(14))
            {
                _action.ArrayData[6] = (double) reader1.GetDecimal(14);
                // Slot 26 starts with the same value as slot 6, and ordinal 34 is later added on
                // top of it.
                _action.ArrayData[26] = _action.ArrayData[6];
            }
            if (!reader1.IsDBNull(15))
                _action.ArrayData[7] = (double) reader1.GetDecimal(15);
            if (!reader1.IsDBNull(16))
                _action.ArrayData[8] = (double) reader1.GetDecimal(16);
            if (!reader1.IsDBNull(17))
                _action.ArrayData[9] = (double) reader1.GetDecimal(17);
            if (!reader1.IsDBNull(18))
                _action.ArrayData[10] = (double) reader1.GetDecimal(18);
            if (!reader1.IsDBNull(19))
                _action.ArrayData[11] = (double) reader1.GetDecimal(19);
            if (!reader1.IsDBNull(20))
                _action.ArrayData[12] = (double) reader1.GetDecimal(20);
            if (!reader1.IsDBNull(21))
                _action.ArrayData[13] = (double) reader1.GetDecimal(21);
            if (!reader1.IsDBNull(22))
                _action.Gueltig = reader1.GetBoolean(22);
            if (!reader1.IsDBNull(23))
                _action.Load = (double) reader1.GetDecimal(23);
            if (!reader1.IsDBNull(24))
                _action.SampleRate = reader1.GetInt16(24);
            if (!reader1.IsDBNull(25))
                _action.JumpTime = reader1.GetDateTime(25);
            if (!reader1.IsDBNull(26))
                _action.P20_rel = (double)reader1.GetDecimal(26);
            if (!reader1.IsDBNull(27))
                _action.Fv0_abs = (double)reader1.GetDecimal(27);
            if (!reader1.IsDBNull(28)) _action.ArrayData[20] = (double)reader1.GetDecimal(28);
            if (!reader1.IsDBNull(29)) _action.ArrayData[21] = (double)reader1.GetDecimal(29);
            if (!reader1.IsDBNull(30)) _action.ArrayData[22] = (double)reader1.GetDecimal(30);
            if (!reader1.IsDBNull(31)) _action.ArrayData[23] = (double)reader1.GetDecimal(31);
            if (!reader1.IsDBNull(32)) _action.ArrayData[24] = (double)reader1.GetDecimal(32);
            if (!reader1.IsDBNull(33)) _action.ArrayData[25] = (double)reader1.GetDecimal(33);
            // This adds to slot 26 instead of assigning it. Example: ordinal 14 = 3.0 and ordinal
            // 34 = 1.5 give slot 26 = 4.5; if ordinal 14 is NULL, slot 26 holds only the ordinal
            // 34 value.
            if (!reader1.IsDBNull(34)) _action.ArrayData[26] += (double)reader1.GetDecimal(34);
            if (!reader1.IsDBNull(35)) _action.ArrayData[27] = (double)reader1.GetDecimal(35);
            if (!reader1.IsDBNull(36)) _action.ArrayData[28] = (double)reader1.GetDecimal(36);
            if (!reader1.IsDBNull(37)) _action.ArrayData[29] = (double)reader1.GetDecimal(37);
            if (!reader1.IsDBNull(38)) _action.ArrayData[30] = (double)reader1.GetDecimal(38);
            if (!reader1.IsDBNull(39)) _action.ArrayData[31] = (double)reader1.GetDecimal(39);
            if (!reader1.IsDBNull(40)) _action.ArrayData[32] = (double)reader1.GetDecimal(40);


            // Arraydaten
            for (var index = 0; index < 61; index++)
            {
                // Ordinals 41 to 101 go to slots 33 to 93 in order. Example: index 0 reads ordinal
                // 41 into slot 33, and index 60 reads ordinal 101 into slot 93.
                if (!reader1.IsDBNull(41 + index))
                {
                    _action.ArrayData[33 + index] = (double)reader1.GetDecimal(41 + index);
                }
            }

            return _action;
        }

        /// <summary>
        /// Reports whether an action row with this ID exists. Returns false without a connection
        /// and lets database exceptions propagate to the caller.
        /// </summary>
        public bool ActionExists(Guid id)
        {
            if (_dBconn == null)
                return false;

            try
            {
                EnsureThatConnectionIsOpen();

                using (var cmd = new SqlCommand("SELECT 1 FROM \"Mld.ExecutedAction\" WHERE ExecutedActionId = @ExecutedActionId", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ExecutedActionID", id);

                    using (var reader = cmd.ExecuteReader())
                    {
                        return reader.Read();
                    }
                }
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Upserts a group: the UPDATE runs first, and only if it touched no row is the same
        /// command reused as an INSERT. The existing parameters fit both statements. Exceptions
        /// propagate.
        /// </summary>
        public void CreateOrUpdateGroup(Guid id, string name)
        {
            if (_dBconn == null)
                return;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new SqlCommand("UPDATE \"Trt.Group\" SET \"Trt.Group\".\"Name\"=@Name WHERE \"Trt.Group\".\"GroupID\"=@GroupID", _dBconn);
                command.Parameters.AddWithValue("@GroupID", id);
                command.Parameters.AddWithValue("@Name", name);
                if (command.ExecuteNonQuery() == 0)
                {
                    command.CommandText = "INSERT INTO \"Trt.Group\" (\"GroupID\", \"Name\") VALUES (@GroupID, @Name)";
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Deletes the group row only; its subgroups and coach links are not touched by this
        /// statement. Exceptions propagate.
        /// </summary>
        public void DeleteGroup(Guid id)
        {
            if (_dBconn == null)
                return;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new SqlCommand("DELETE FROM \"Trt.Group\" WHERE \"Trt.Group\".\"GroupID\"=@GroupID", _dBconn);
                command.Parameters.AddWithValue("@GroupID", id);
                command.ExecuteNonQuery();
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Upserts a subgroup in the same update-then-insert way as CreateOrUpdateGroup; the UPDATE
        /// also moves an existing subgroup to groupId.
        /// </summary>
        public void CreateOrUpdateSubGroup(Guid id, Guid groupId, string name)
        {
            if (_dBconn == null)
                return;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new SqlCommand("UPDATE \"Trt.SubGroup\" SET \"Trt.SubGroup\".\"GroupID\"=@GroupID, \"Trt.SubGroup\".\"Name\"=@Name WHERE \"Trt.SubGroup\".\"SubGroupID\"=@SubGroupID", _dBconn);
                command.Parameters.AddWithValue("@SubGroupID", id);
                command.Parameters.AddWithValue("@GroupID", groupId);
                command.Parameters.AddWithValue("@Name", name);
                if (command.ExecuteNonQuery() == 0)
                {
                    command.CommandText = "INSERT INTO \"Trt.SubGroup\" (\"SubGroupID\", \"GroupID\", \"Name\") VALUES (@SubGroupID, @GroupID, @Name)";
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Deletes the subgroup row only; persons and coach links that refer to it are left as they
        /// are.
        /// </summary>
        public void DeleteSubGroup(Guid id)
        {
            if (_dBconn == null)
                return;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new SqlCommand("DELETE FROM \"Trt.SubGroup\" WHERE \"Trt.SubGroup\".\"SubGroupID\"=@SubGroupID", _dBconn);
                command.Parameters.AddWithValue("@SubGroupID", id);
                command.ExecuteNonQuery();
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Inserts a user and returns its ID, or Guid.Empty when there is no connection or the
        /// insert fails or affects other than one row. userID, when given, becomes the new ID;
        /// otherwise a new GUID is generated.
        /// </summary>
        public Guid CreateUser(string name, string password, UserRole role, bool hidden, Guid personID, string passwordHash, Guid? userID)
        {
            if (_dBconn == null)
                return Guid.Empty;

            // The returned flag is true when the connection was not open before this call. The
            // finally block closes only in that case, so a connection a caller opened stays open.
            var connected = EnsureThatConnectionIsOpen();

            try
            {
                var command = new SqlCommand("INSERT INTO \"Cyc.Users\" (\"ID\", \"Name\", \"Password\", \"Role\", \"Hidden\", \"PersonID\") VALUES (@ID, @Name, @Password, @Role, @Hidden, @PersonID)", _dBconn);
                var id = userID ?? Guid.NewGuid();
                command.Parameters.AddWithValue("@ID", id);
                command.Parameters.AddWithValue("@Name", name);
                // A ready hash in passwordHash is stored unchanged; otherwise the plain password
                // is hashed with BCrypt, and a null password is hashed as an empty string.
                command.Parameters.AddWithValue("@Password", passwordHash ?? BCrypt.Net.BCrypt.HashPassword(password ?? String.Empty));
                command.Parameters.AddWithValue("@Role", (int)role);
                // Hidden is stored as 1 or 0, and GetUsers reads it back by comparing with 1.
                command.Parameters.AddWithValue("@Hidden", hidden ? 1 : 0);
                command.Parameters.AddWithValue("@PersonID", personID);

                return command.ExecuteNonQuery() == 1 ? id : Guid.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUser({Name}, {Role}, {Hidden}, {PersonID})",
                    name, role, hidden, personID);

                return Guid.Empty;
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Returns all users. The result is empty when there is no connection, and a fresh empty
        /// array on error, so a partly read list is discarded.
        /// </summary>
        public IReadOnlyCollection<User> GetUsers()
        {
            var result = new List<User>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT \"Cyc.Users\".\"ID\" AS \"ID\", \"Cyc.Users\".\"Name\" AS \"Name\", \"Cyc.Users\".\"Password\" AS \"Password\", \"Cyc.Users\".\"Role\" AS \"Role\", \"Cyc.Users\".\"Hidden\" AS \"Hidden\", \"Cyc.Users\".\"PersonID\" AS \"PersonID\" FROM \"Cyc.Users\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Columns are read by their aliases through the generic Read<T>
                            // extension on the reader, so the order of the SELECT list does not
                            // matter here.
                            result.Add(new User(
                                reader.Read<Guid>("ID"),
                                reader.Read<string>("Name"),
                                reader.Read<UserRole>("Role"),
                                reader.Read<int>("Hidden") == 1,
                                reader.Read<string>("Password"),
                                reader.Read<Guid>("PersonID")));
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetUsers()");

                return new User[0];
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Renames a user and relinks the person. The password changes only when newPassword is not
        /// null, and it is then stored as a BCrypt hash. Failures are logged, not thrown.
        /// </summary>
        public void UpdateUser(Guid id, string newName, string newPassword, Guid newPersonID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                if (newPassword != null)
                {
                    using (var cmd = new SqlCommand("UPDATE \"Cyc.Users\" SET \"Name\"=@Name, \"Password\"=@Password, \"PersonID\"=@PersonID WHERE \"ID\" = @ID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Name", newName);
                        cmd.Parameters.AddWithValue("@Password", BCrypt.Net.BCrypt.HashPassword(newPassword));
                        cmd.Parameters.AddWithValue("@PersonID", newPersonID);
                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    using (var cmd = new SqlCommand("UPDATE \"Cyc.Users\" SET \"Name\"=@Name, \"PersonID\"=@PersonID WHERE \"ID\" = @ID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Name", newName);
                        cmd.Parameters.AddWithValue("@PersonID", newPersonID);
                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "UpdateUser({ID}, {NewName}, {NewPersonID})",
                    id, newName, newPersonID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Deletes a user and then that user's rows in the three coach link tables. The four
        /// deletes are separate statements; if one throws, the earlier ones stay applied and the
        /// rest are skipped.
        /// </summary>
        public void DeleteUser(Guid id)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("DELETE FROM \"Cyc.Users\" WHERE \"ID\" = @ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ID", id);
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = new SqlCommand("DELETE FROM \"Cyc.AssignedGroups\" WHERE \"CoachID\" = @CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", id);
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = new SqlCommand("DELETE FROM \"Cyc.AssignedSubGroups\" WHERE \"CoachID\" = @CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", id);
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = new SqlCommand("DELETE FROM \"Cyc.AssignedPersons\" WHERE \"CoachID\" = @CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", id);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DeleteUser({ID})", id);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Reads one settings value, or null when the key is missing or the query fails. It uses
        /// its own connection built from ConnectionString, so it neither needs nor disturbs
        /// _dBconn; a failure to open that connection throws to the caller.
        /// </summary>
        string ISettingsProvider.GetSettingsValue(string key)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                connection.Open();

                try
                {
                    using (var cmd = new SqlCommand("SELECT \"Cyc.Settings\".\"Value\" AS \"Value\" FROM \"Cyc.Settings\" WHERE \"Key\" = @Key", connection))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);

                        using (var reader = cmd.ExecuteReader())
                        {
                            return reader.Read() ? reader.Read<string>("Value") : null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Warning(ex, "GetSettingValue({Key})");

                    return null;
                }
            }
        }

        /// <summary>
        /// Writes one settings value, deleting the key when value is null. It does nothing while
        /// _dBconn is null, which Init relies on to detect a migration that could not be recorded.
        /// </summary>
        void ISettingsProvider.SetSettingsValue(string key, string value)
        {
            if (_dBconn == null)
                return;

            // Values longer than 32 characters are cut to their first 32. Example: a 40-character
            // value is stored as characters 0 to 31.
            if (value != null && value.Length > 32)
            {
                value = value.Substring(0, 32);
            }

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                if (value == null)
                {
                    using (var cmd = new SqlCommand("DELETE FROM \"Cyc.Settings\" WHERE \"Key\" = @Key", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    // Update-then-insert upsert: the INSERT runs only when no row with this key
                    // existed.
                    int affectedRows;

                    using (var cmd = new SqlCommand("UPDATE \"Cyc.Settings\" SET \"Value\" = @Value WHERE \"Key\" = @Key", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        cmd.Parameters.AddWithValue("@Value", value);
                        affectedRows = cmd.ExecuteNonQuery();
                    }

                    if (affectedRows == 0)
                    {
                        using (var cmd = new SqlCommand("INSERT INTO \"Cyc.Settings\" (\"Key\", \"Value\") VALUES (@Key, @Value)", _dBconn))
                        {
                            cmd.Parameters.AddWithValue("@Key", key);
                            cmd.Parameters.AddWithValue("@Value", value);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SetSettingsValue({Key}, {Value})", key, value);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Links a coach (user) to a person in the assigned persons table; failures are only
        /// logged.
        /// </summary>
        public void CreateUserPersonLink(Guid userID, Guid personID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("INSERT INTO \"Cyc.AssignedPersons\" (\"PersonID\", \"CoachID\") VALUES (@PersonID, @CoachID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", personID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserPersonLink({UserID}, {PersonID})", userID, personID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Removes the link between one coach and one person.
        /// </summary>
        public void RemoveUserPersonLink(Guid userID, Guid personID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("DELETE FROM \"Cyc.AssignedPersons\" WHERE \"PersonID\"=@PersonID AND \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", personID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserPersonLink({UserID}, {PersonID})", userID, personID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// This overload removes the links of every coach to this person.
        /// </summary>
        public void RemoveUserPersonLink(Guid personID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("DELETE FROM \"Cyc.AssignedPersons\" WHERE \"PersonID\"=@PersonID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", personID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserPersonLink({PersonID})", personID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Links a coach to a subgroup; failures are only logged.
        /// </summary>
        public void CreateUserSubGroupLink(Guid userID, Guid subGroupID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("INSERT INTO \"Cyc.AssignedSubGroups\" (\"SubGroupID\", \"CoachID\") VALUES (@SubGroupID, @CoachID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@SubGroupID", subGroupID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserSubGroupLink({UserID}, {SubGroupID})", userID, subGroupID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Removes the link between one coach and one subgroup.
        /// </summary>
        public void RemoveUserSubGroupLink(Guid userID, Guid subGroupID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("DELETE FROM \"Cyc.AssignedSubGroups\" WHERE \"SubGroupID\"=@SubGroupID AND \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@SubGroupID", subGroupID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserSubGroupLink({UserID},{SubGroupID})", userID, subGroupID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Links a coach to a group; failures are only logged.
        /// </summary>
        public void CreateUserGroupLink(Guid userID, Guid groupID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("INSERT INTO \"Cyc.AssignedGroups\" (\"GroupID\", \"CoachID\") VALUES (@GroupID, @CoachID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@GroupID", groupID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserGroupLink({UserID}, {GroupID})", userID, groupID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Removes the link between one coach and one group.
        /// </summary>
        public void RemoveUserGroupLink(Guid userID, Guid groupID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("DELETE FROM \"Cyc.AssignedGroups\" WHERE \"GroupID\"=@GroupID AND \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@GroupID", groupID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserGroupLink({UserID}, {GroupID}", userID, groupID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Returns (GroupID, CoachID) pairs for every group link. On error the pairs read so far
        /// are returned, because result is returned after the catch.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllGroupLinks()
        {
            var result = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT \"Cyc.AssignedGroups\".\"GroupID\" AS \"GroupID\", \"Cyc.AssignedGroups\".\"CoachID\" AS \"CoachID\" FROM \"Cyc.AssignedGroups\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add((reader.Read<Guid>("GroupID"), reader.Read<Guid>("CoachID")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllGroupLinks()");
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns (SubGroupID, CoachID) pairs; on error it returns what was read before the
        /// failure.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllSubGroupLinks()
        {
            var result = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT \"Cyc.AssignedSubGroups\".\"SubGroupID\" AS \"SubGroupID\", \"Cyc.AssignedSubGroups\".\"CoachID\" AS \"CoachID\" FROM \"Cyc.AssignedSubGroups\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add((reader.Read<Guid>("SubGroupID"), reader.Read<Guid>("CoachID")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllSubGroupLinks()");
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns (PersonID, CoachID) pairs; on error it returns what was read before the failure.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllPersonLinks()
        {
            var result = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT \"Cyc.AssignedPersons\".\"PersonID\" AS \"PersonID\", \"Cyc.AssignedPersons\".\"CoachID\" AS \"CoachID\" FROM \"Cyc.AssignedPersons\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add((reader.Read<Guid>("PersonID"), reader.Read<Guid>("CoachID")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllPersonLinks()");
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the group IDs linked to one coach, or the part read before an error.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedGroups(Guid userID)
        {
            var result = new List<Guid>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT \"Cyc.AssignedGroups\".\"GroupID\" AS \"GroupID\" FROM \"Cyc.AssignedGroups\" WHERE \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.Read<Guid>("GroupID"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllLinkedGroups({UserID})", userID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the subgroup IDs linked to one coach, or the part read before an error.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedSubGroups(Guid userID)
        {
            var result = new List<Guid>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT \"Cyc.AssignedSubGroups\".\"SubGroupID\" AS \"SubGroupID\" FROM \"Cyc.AssignedSubGroups\" WHERE \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.Read<Guid>("SubGroupID"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllLinkedSubGroups({UserID})", userID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the person IDs linked to one coach, or the part read before an error.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedPersons(Guid userID)
        {
            var result = new List<Guid>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT \"Cyc.AssignedPersons\".\"PersonID\" AS \"PersonID\" FROM \"Cyc.AssignedPersons\" WHERE \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.Read<Guid>("PersonID"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllLinkedPersons({UserID})", userID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Reassigns every executed test of person from to person to. connected starts as false, so
        /// if opening throws, the finally block does not close a connection this call never opened.
        /// </summary>
        public void TransferTests(Guid from, Guid to)
        {
            if (_dBconn != null)
            {
                var connected = false;
                try
                {
                    connected = EnsureThatConnectionIsOpen();

                    using (var cmd = new SqlCommand("UPDATE \"Mld.TestExecuted\" SET \"PersonID\"=@To WHERE \"PersonID\"=@From", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@To", to);
                        cmd.Parameters.AddWithValue("@From", from);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "TransferTests({From}, {To})", from, to);
                }
                finally
                {
                    if (connected)
                    {
                        _dBconn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reassigns one test, but only if it currently belongs to from; with a different owner no
        /// row matches and nothing changes.
        /// </summary>
        public void TransferTest(Guid from, Guid to, Guid test)
        {
            if (_dBconn != null)
            {
                var connected = false;
                try
                {
                    connected = EnsureThatConnectionIsOpen();

                    using (var cmd = new SqlCommand("UPDATE \"Mld.TestExecuted\" SET \"PersonID\"=@To WHERE \"PersonID\"=@From AND \"TestExecutedID\"=@Test", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@To", to);
                        cmd.Parameters.AddWithValue("@From", from);
                        cmd.Parameters.AddWithValue("@Test", test);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "TransferTest({From}, {To}, {Test})", from, to, test);
                }
                finally
                {
                    if (connected)
                    {
                        _dBconn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Saves a new action in up to three statements: the base row with the time markers, then
        /// the non-null jump parameters, then the curve blob. It returns false when the base insert
        /// fails or when param is null or holds no values, even though the base row has already
        /// been inserted by then.
        /// </summary>
        public bool saveAction(MldAction action, MldTest test, double?[] param, long[] times, byte[] binaryData)
        {
            bool Result = false;
            if (action == null) return false;
            if (test == null) return false;
            if (times == null) return false;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    SqlCommand command = new SqlCommand("INSERT INTO \"Mld.ExecutedAction\" (ExecutedActionID, TestExecutedID, ActionID, ExecutionTypeID, Weight, TriggerOn, Jumped, Landed, Fmax, Vmax, Pmax, Smax, V0, F110, FLastHalbe, EndJump, Vmin, FmaxGlobal, IsSelectedAsValid, RuhePos, SampleRate, ObjectCreatedDateTime) Values(@ExecutedActionID, @TestExecutedID, @ActionID, @ExecutionTypeID, @Weight, @TriggerOn, @Jumped, @Landed, @Fmax, @Vmax, @Pmax, @Smax, @V0, @F110, @FLastHalbe, @EndJump, @Vmin, @FmaxGlobal, @IsSelectedAsValid, @RuhePos, @SampleRate, @ObjectCreatedDateTime)", _dBconn);
                    command.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
                    command.Parameters.AddWithValue("@TestExecutedID", test.TestExecutedID);
                    // Every action saved here gets this fixed ActionID.
                    command.Parameters.AddWithValue("@ActionID", new Guid("{554E5370-EBF4-483a-9192-D9FC0B480EE1}") ); 
                    command.Parameters.AddWithValue("@ExecutionTypeID", (short)action.Ausfuehrung);
                    command.Parameters.AddWithValue("@Weight", action.Weight);

                    // A times array shorter than 14 is replaced, not padded. Example: a 5-element
                    // array makes all fourteen stored markers 0. Slots 0 to 13 are written in the
                    // order that ReadForceCurveDataTimes reads them back.
                    if (times.Length < 14)
                    {
                        times = new long[14];
                    }
                    // 0 bis 13
                    command.Parameters.AddWithValue("@TriggerOn", (long)times[0]);
                    command.Parameters.AddWithValue("@Jumped", (long)times[1]);
                    command.Parameters.AddWithValue("@Landed", (long)times[2]);
                    command.Parameters.AddWithValue("@Fmax", (long)times[3]);
                    command.Parameters.AddWithValue("@Vmax", (long)times[4]);
                    command.Parameters.AddWithValue("@Pmax", (long)times[5]);
                    command.Parameters.AddWithValue("@Smax", (long)times[6]);
                    command.Parameters.AddWithValue("@V0", (long)times[7]);
                    command.Parameters.AddWithValue("@F110", (long)times[8]);
                    command.Parameters.AddWithValue("@FLastHalbe", (long)times[9]);
                    command.Parameters.AddWithValue("@EndJump", (long)times[10]);
                    command.Parameters.AddWithValue("@Vmin", (long)times[11]);
                    command.Parameters.AddWithValue("@FmaxGlobal", (long)times[12]);
                    command.Parameters.AddWithValue("@RuhePos", (long)times[13]);

                    command.Parameters.AddWithValue("@IsSelectedAsValid", action.Gueltig);
                    command.Parameters.AddWithValue("@SampleRate", (short)action.SampleRate);
                    command.Parameters.AddWithValue("@ObjectCreatedDateTime", action.JumpTime);
                    int count = command.ExecuteNonQuery();
                    if (count < 1)
                    {
                        return false;
                    }

                    // Jumpparameter geholt und mit DB Eintrag supdaten //
                    if (param == null) return false;
                    if (!param.Any(x => x.HasValue)) return false;

                    string sqlstring = "UPDATE \"Mld.ExecutedAction\" ";
                    string sqlstring2 = " WHERE ExecutedActionID = @ExecutedActionID";
                    string argfd = string.Empty;
                    command = new SqlCommand();
                    command.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
                    var first = true;
                    // Only indices with values appear in the SET list, so stored columns for null
                    // entries keep their current content. Example: values at 3 and 9 only give
                    // "UPDATE ... SET P3=@P3, P9=@P9 WHERE ExecutedActionID = @ExecutedActionID".
                    for (count = 0; count < param.Length; count++)
                    {
                        if (param[count].HasValue)
                        {
                            if (first)
                            {
                                argfd = String.Format("SET P{0}=@P{1}", count, count);
                                first = false;
                            }
                            else
                            {
                                argfd += String.Format(", P{0}=@P{1}", count, count);
                            }

                            var parameter = new SqlParameter(String.Format("@P{0}", count), param[count]);
                            command.Parameters.Add(parameter);
                        }
                    }
                    // The column names come from array indices, never from caller text, so the
                    // statement holds only P-number identifiers and parameters.
                    command.CommandText = sqlstring + argfd + sqlstring2;
                    command.Connection = _dBconn;
                    count = command.ExecuteNonQuery();
                    // Jumpparameter supdaten Ende


                    if (binaryData == null) return true;

                    // A null binaryData has already returned true above, so the curve update runs
                    // only when a curve was passed.
                    command = new SqlCommand("UPDATE \"Mld.ExecutedAction\" SET ResultCurves = @Curve WHERE ExecutedActionID = @ExecutedActionID", _dBconn);
                    command.Parameters.AddWithValue("@Curve", (object)binaryData);
                    command.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
                    count = command.ExecuteNonQuery();

                    Result = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "saveAction({Action}, {@Test})", action.ExecutedActionID, test);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Overwrites all 200 parameter columns of one action in a single statement. Unlike
        /// saveAction, null entries are written as NULL. The call is skipped unless the array has
        /// exactly 200 entries and at least one value. Exceptions propagate.
        /// </summary>
        public void UpdateActionParameters(Guid actionID, double?[] parameters)
        {
            if (parameters == null || parameters.Length != 200 || parameters.All(x => !x.HasValue))
                return;

            EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand(
                    "UPDATE \"Mld.ExecutedAction\" SET " + string.Join(",", Enumerable.Range(0, 200).Select(x => $"\"P{x}\"=@P{x}")) + " WHERE ExecutedActionID = @ExecutedActionID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ExecutedActionID", actionID);

                    for (var i = 0; i < parameters.Length; ++i)
                    {
                        cmd.Parameters.AddWithValue($"@P{i}", (object)parameters[i] ?? DBNull.Value);
                    }

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Sets a single parameter column; the index is formatted into the column name, so it must
        /// name an existing P column. A null value stores NULL.
        /// </summary>
        public void UpdateActionParameter(Guid actionID, int index, double? value)
        {
            EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand($"UPDATE \"Mld.ExecutedAction\" SET \"P{index}\"=@value WHERE ExecutedActionID = @ExecutedActionID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ExecutedActionID", actionID);
                    cmd.Parameters.AddWithValue("@value", (object)value ?? DBNull.Value);

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// No lock is taken in the database: the call returns this machine's name for any athlete,
        /// and UnlockAthlete does nothing.
        /// </summary>
        public string TryLockAthlete(Guid athleteID)
        {
            return Environment.MachineName;
        }

        public void UnlockAthlete(Guid athleteID)
        {
        }

        public IDBTrTInterface RetryConnection()
        {
            return null;
        }

        public void CleanUp()
        {
            Log.Warning("Der SQL-Server hat keine Wartungsfunktionen.");
        }

        /// <summary>
        /// Counts a person's executed tests. ExecuteScalar returns the COUNT as an int; any other
        /// result and any error give 0.
        /// </summary>
        public int GetTestCount(Guid personID)
        {
            try
            {
                EnsureThatConnectionIsOpen();

                using (var cmd = new SqlCommand("SELECT COUNT(TestExecutedID) FROM [Mld.TestExecuted] WHERE PersonID=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ID", personID);

                    if (cmd.ExecuteScalar() is int count)
                    {
                        return count;
                    }

                    return 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetTestCount({PersonID})", personID);

                return 0;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Returns the date of the person's newest test. MAX over no rows yields one NULL row, so a
        /// person without tests gives null, as does an error.
        /// </summary>
        public DateTime? GetLastTestDate(Guid personID)
        {
            try
            {
                EnsureThatConnectionIsOpen();

                using (var cmd = new SqlCommand("SELECT MAX(DateTime) FROM [Mld.TestExecuted] WHERE PersonID=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ID", personID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            var date = reader.GetDateTime(0);
                            return date;
                        }

                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetLastTestDate({PersonID})", personID);

                return null;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Rewrites the dates of five fixed tests to a spaced series. The first gets today's
        /// midnight minus 15 hours, that is 09:00 of the previous day, and each next test is set
        /// seven days earlier than the one before.
        /// </summary>
        public void MaxMustermannsTestsVerschieben()
        {
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                var date = DateTime.Now.Date - TimeSpan.FromHours(15);

                foreach (var counter in new[] { new Guid("cdb43df6-304e-4b8d-9239-627b4ae25bea"), new Guid("8e6e59cd-3dc8-435f-bc5d-c225f8298fc8"), new Guid("fc08f31c-d05f-458e-aa67-11325021ab9e"), new Guid("746084f1-80b7-4b81-9026-a1d9f51eaf1d"), new Guid("dc3d4bd8-4b1d-4809-b566-0366c6666c22") })
                {
                    using (var cmd = new SqlCommand("UPDATE [Mld.TestExecuted] SET [DateTime]=@Datum WHERE [TestExecutedID]=@TestID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@TestID", counter);
                        cmd.Parameters.AddWithValue("@Datum", date);
                        cmd.ExecuteNonQuery();

                        date -= TimeSpan.FromDays(7);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "MaxMustermannsTestsVerschieben");
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Exports the translatable text columns of ten tables into files, one per table, named
        /// after the table's label and the language code. Each helper call catches its own errors,
        /// so one failing table does not stop the rest.
        /// </summary>
        public void SaveTranslation(string code)
        {
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                SaveTranslation(code, "Gruppen", "Trt.Group", "GroupID", "Name");
                SaveTranslation(code, "Untergruppen", "Trt.SubGroup", "SubGroupID", "Name");
                SaveTranslation(code, "Belastungsbereiche", "training.Belastungsbereich", "ID", "Name", "Beschreibung");
                SaveTranslation(code, "Geräte", "training.Geraet", "ID", "Name");
                SaveTranslation(code, "Motoriken", "training.Motorik", "ID", "Name");
                SaveTranslation(code, "Kategorien", "training.Kategorien", "ID", "Name");
                SaveTranslation(code, "Ziele", "training.ZielDefinition", "ID", "Name");
                SaveTranslation(code, "Trainingseinheiten", "training.TrainingsEinheit", "ID", "Name");
                SaveTranslation(code, "Übungen", "training.UEbung", "ID", "ZusatzEingabeText");
                SaveTranslation(code, "Vorlagen", "training.UEbungsVorlage", "ID", "Name", "Beschreibung1");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SaveTranslation({Code}) - Ziele", code);
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Writes a semicolon-separated file whose header holds the ID and column names and whose
        /// following lines each hold one row. The file goes to the Translations folder next to the
        /// entry assembly, for example Gruppen.de.txt for code "de".
        /// </summary>
        private void SaveTranslation(string code, string name, string table, string id, params string[] columns)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine(string.Join(";", new[] { id }.Concat(columns)));

                // Table and column names are wrapped in brackets and come from the fixed calls
                // above, not from user input.
                using (var cmd = new SqlCommand("SELECT " + string.Join(", ", new[] { id }.Concat(columns).Select(x => "[" + x + "]")) + " FROM [" + table + "]", _dBconn))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            // Rows with a NULL ID are skipped, and NULL text becomes an empty
                            // field. GetGuid and GetString assume a uniqueidentifier ID column and
                            // string text columns.
                            sb.AppendLine(string.Join(";", new[] { reader.GetGuid(0).ToString() }.Concat(columns.Select((x, i) => reader.IsDBNull(i + 1) ? string.Empty : Escape(reader.GetString(i + 1))))));
                        }
                    }
                }

                // WriteAllText does not create the Translations folder; if it is missing, the
                // exception is caught and logged below.
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, "Translations", name + "." + code + ".txt"), sb.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SaveTranslation({Code}, {Name}, {Table}, {ID}, {@Columns})", code, name, table, id, columns);
            }
        }

        /// <summary>
        /// Keeps each record on one line and stops text from splitting fields: line breaks become
        /// literal \n and \r, and semicolons become '|'.
        /// </summary>
        private string Escape(string text)
        {
            return text
                .Replace("\n", "\\n")
                .Replace("\r", "\\r")
                .Replace(";", "|");
        }

        /// <summary>
        /// Reverses Escape when a file is loaded; every '|' in a field becomes ';'.
        /// </summary>
        private string UnEscape(string text)
        {
            return text.Replace("\\n", "\n").Replace("\\r", "\r").Replace("|", ";");
        }

        /// <summary>
        /// Imports the ten translation tables. The TrainingsEinheit table is loaded by its own IDs
        /// first and then by BasisEinheitID, so units based on a translated unit take over its name
        /// as well.
        /// </summary>
        public void LoadTranslation(string code)
        {
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                LoadTranslation(code, "Gruppen", "Trt.Group", "GroupID", "Name");
                LoadTranslation(code, "Untergruppen", "Trt.SubGroup", "SubGroupID", "Name");
                LoadTranslation(code, "Belastungsbereiche", "training.Belastungsbereich", "ID", "Name", "Beschreibung");
                LoadTranslation(code, "Geräte", "training.Geraet", "ID", "Name");
                LoadTranslation(code, "Motoriken", "training.Motorik", "ID", "Name");
                LoadTranslation(code, "Kategorien", "training.Kategorien", "ID", "Name");
                LoadTranslation(code, "Ziele", "training.ZielDefinition", "ID", "Name");
                LoadTranslation(code, "Trainingseinheiten", "training.TrainingsEinheit", "ID", "Name");
                LoadReferencedTranslation(code, "Trainingseinheiten", "training.TrainingsEinheit", "BasisEinheitID", "Name");
                LoadTranslation(code, "Übungen", "training.UEbung", "ID", "ZusatzEingabeText");
                LoadTranslation(code, "Vorlagen", "training.UEbungsVorlage", "ID", "Name", "Beschreibung1");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "LoadTranslation({Code})", code);
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Moves one action to another test by changing its TestExecutedID; failures are only
        /// logged.
        /// </summary>
        public void MoveAction(Guid actionID, Guid targetTestID)
        {
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed)
                    {
                        _dBconn.Open();
                    }

                    using (var cmd = new SqlCommand("UPDATE \"Mld.ExecutedAction\" SET TestExecutedID = @NewTestID WHERE ExecutedActionID = @ExecutedActionID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@NewTestID", targetTestID);
                        cmd.Parameters.AddWithValue("@ExecutedActionID", actionID);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MoveAction( {ActionID}, {TargetTestID} )", actionID, targetTestID);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Tables that have a System column (Ziele, Trainingseinheiten, Vorlagen) are loaded twice:
        /// the file in the Translations folder goes to rows with System = false, and the file next
        /// to the executable goes to rows with System = true. The other tables go through
        /// LoadTranslationNoSystem.
        /// </summary>
        private void LoadTranslation([Localizable(false)] string code, [Localizable(false)] string name, [Localizable(false)] string table, [Localizable(false)] string id, [Localizable(false)] params string[] columns)
        {
            if (name == "Ziele" || name == "Trainingseinheiten" || name == "Vorlagen")
            {
                LoadTranslation(name + "." + code + ".txt", table, id, false, columns);
                LoadTranslation(name + "." + code + ".txt", table, id, true, columns);

                return;
            }

            LoadTranslationNoSystem(name + "." + code + ".txt", table, id, columns);
        }

        /// <summary>
        /// Applies the file next to the executable first and then the file in the Translations
        /// folder. IDs already applied from the first file are skipped in the second, so the first
        /// file wins for those rows. A file that does not exist is skipped.
        /// </summary>
        private void LoadTranslationNoSystem([Localizable(false)] string fileName, [Localizable(false)] string table, [Localizable(false)] string id, [Localizable(false)] params string[] columns)
        {
            var systemLines = new HashSet<string>();

            var systemFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, fileName);
            if (File.Exists(systemFilePath))
            {
                // Skip(1) drops the header, and lines whose field count is not one plus the column
                // count are ignored. Example: columns Name and Beschreibung need three fields per
                // line.
                foreach (var line in File.ReadAllLines(systemFilePath).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 1).ToArray())
                {
                    try
                    {
                        // Parameter names match the column names, for example "[Name]=@Name". The
                        // parameters below are added under those same names, and each value is
                        // unescaped first.
                        using (var cmd = new SqlCommand("UPDATE [" + table + "] SET " + string.Join(", ", columns.Select(x => "[" + x + "]=@" + x)) + " WHERE [" + id + "]=@ID", _dBconn))
                        {
                            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));

                            foreach (var (value, i) in columns.Select((x, i) => (x, i + 1)))
                            {
                                cmd.Parameters.AddWithValue(value, UnEscape(line[i]));
                            }

                            cmd.ExecuteNonQuery();

                            // Only IDs whose update ran without an exception are recorded; a line
                            // that failed here can still be applied from the second file.
                            systemLines.Add(line[0]);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A bad line, such as one with an unparsable GUID, is logged and the loop
                        // moves on to the next line.
                        Log.Error(ex, "LoadTranslation({FileName}, {Table}, {ID}, {@Columns}): {@Line}", fileName, table, id, columns, line);
                    }
                }
            }

            var customFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, "Translations", fileName);
            if (File.Exists(customFilePath))
            {
                // Lines are filtered against systemLines, which is complete here, so IDs from the
                // first file do not override its values.
                var lines = File.ReadAllLines(customFilePath).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 1).ToArray().Where(x => !systemLines.Contains(x[0]));

                foreach (var line in lines)
                {
                    try
                    {
                        using (var cmd = new SqlCommand("UPDATE [" + table + "] SET " + string.Join(", ", columns.Select(x => "[" + x + "]=@" + x)) + " WHERE [" + id + "]=@ID", _dBconn))
                        {
                            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));

                            foreach (var (value, i) in columns.Select((x, i) => (x, i + 1)))
                            {
                                cmd.Parameters.AddWithValue(value, UnEscape(line[i]));
                            }

                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "LoadTranslation({Path}, {Table}, {ID}, {@Columns}): {@Line}", customFilePath, table, id, columns, line);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one file to the rows whose System flag equals system. The flag also picks the
        /// file: the executable folder when true, its Translations subfolder when false.
        /// </summary>
        private void LoadTranslation([Localizable(false)] string fileName, [Localizable(false)] string table, [Localizable(false)] string id, bool system, [Localizable(false)] params string[] columns)
        {
            var filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, system ? fileName : Path.Combine("Translations", fileName));
            if (File.Exists(filePath))
            {
                foreach (var line in File.ReadAllLines(filePath).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 1).ToArray())
                {
                    try
                    {
                        // The extra System condition keeps a line from changing rows of the other
                        // kind that have the same ID.
                        using (var cmd = new SqlCommand("UPDATE [" + table + "] SET " + string.Join(", ", columns.Select(x => "[" + x + "]=@" + x)) + " WHERE [" + id + "]=@ID AND [System]=@System", _dBconn))
                        {
                            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));
                            cmd.Parameters.AddWithValue("System", system);

                            foreach (var (value, i) in columns.Select((x, i) => (x, i + 1)))
                            {
                                cmd.Parameters.AddWithValue(value, UnEscape(line[i]));
                            }

                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "LoadTranslation({FileName}, {Table}, {ID}, {System}, {@Columns}): {@Line}", fileName, table, id, system, columns, line);
                    }
                }
            }
        }

        /// <summary>
        /// Works like LoadTranslationNoSystem but matches the file IDs against the reference
        /// column. One line can therefore update every row that refers to that ID.
        /// </summary>
        private void LoadReferencedTranslation([Localizable(false)] string code, [Localizable(false)] string name, [Localizable(false)] string table, [Localizable(false)] string reference, [Localizable(false)] params string[] columns)
        {
            var systemLines = new HashSet<string>();
            var fileName = name + "." + code + ".txt";
            var systemFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, fileName);

            if (File.Exists(systemFilePath))
            {
                foreach (var line in File.ReadAllLines(systemFilePath).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 1).ToArray())
                {
                    try
                    {
                        using (var cmd = new SqlCommand("UPDATE [" + table + "] SET " + string.Join(", ", columns.Select(x => "[" + x + "]=@" + x)) + " WHERE [" + reference + "]=@ID", _dBconn))
                        {
                            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));

                            foreach (var (value, i) in columns.Select((x, i) => (x, i + 1)))
                            {
                                cmd.Parameters.AddWithValue(value, UnEscape(line[i]));
                            }

                            cmd.ExecuteNonQuery();

                            systemLines.Add(line[0]);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "LoadReferencedTranslation({Code}, {Name}, {Table}, {Reference}, {@Columns}): {@Line}", code, name, table, reference, columns, line);
                    }
                }
            }

            var customFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, "Translations", fileName);
            if (File.Exists(customFilePath))
            {
                var lines = File.ReadAllLines(customFilePath).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 1).ToArray().Where(x => !systemLines.Contains(x[0]));

                foreach (var line in lines)
                {
                    try
                    {
                        using (var cmd = new SqlCommand("UPDATE [" + table + "] SET " + string.Join(", ", columns.Select(x => "[" + x + "]=@" + x)) + " WHERE [" + reference + "]=@ID", _dBconn))
                        {
                            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));

                            foreach (var (value, i) in columns.Select((x, i) => (x, i + 1)))
                            {
                                cmd.Parameters.AddWithValue(value, UnEscape(line[i]));
                            }

                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "LoadReferencedTranslation({Code}, {Name}, {Table}, {Reference}, {@Columns}): {@Line}", code, name, table, reference, columns, line);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the 200 jump parameters of one action; entries stay null where the column is
        /// NULL, where no row exists, or after an error. When leaveOpen is true the connection
        /// stays open for a following read in the same batch.
        /// </summary>
        public double?[] ReadJumpParameter(MldAction action, bool leaveOpen)
        {
            var parameter = new double?[200];
            EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT ExecutedActionID, " + string.Join(", ", Enumerable.Range(0, 200).Select(x => $"P{x}")) + " FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @ExecutedActionID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            for (var i = 0; i < 200; ++i)
                            {
                                if (reader[$"P{i}"] is DBNull)
                                    continue;

                                parameter[i] = Convert.ToDouble(reader[$"P{i}"]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // action may be null here; in that case the log records "null" instead of the ID.
                Log.Error(ex, "ReadJumpParameter( {ActionID}, {LeaveOpen} )", action?.ExecutedActionID.ToString() ?? "null", leaveOpen);
            }
            finally
            {
                if (!leaveOpen)
                {
                    _dBconn.Close();
                }
            }

            return parameter;
        }

        /// <summary>
        /// Returns the fourteen time markers in the order saveAction writes them. NULL columns, or
        /// a missing row, leave 0. Exceptions propagate, and the connection is closed unless
        /// leaveOpen is true.
        /// </summary>
        public long[] ReadForceCurveDataTimes(Guid executedActionID, bool leaveOpen)
        {
            var times = new long[14];
            EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new SqlCommand("SELECT ExecutedActionID, TriggerOn, Jumped, Landed, Fmax, Vmax, Pmax, Smax, V0, F110, FLastHalbe, EndJump, Vmin, FmaxGlobal, RuhePos FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @ExecutedActionID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ExecutedActionID", executedActionID);
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            for (var i = 0; i < 14; ++i)
                            {
                                // Ordinal 0 is the ID, so marker i is in column i + 1.
                                if (reader.IsDBNull(i+1))
                                    continue;

                                times[i] = reader.GetInt64(i+1);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (!leaveOpen)
                {
                    _dBconn.Close();
                }
            }

            return times;
        }

        /// <summary>
        /// Maps parameter numbers to name and format string. Rows with any NULL are skipped, a row
        /// that fails its casts is logged and skipped, and when a number appears twice the later
        /// row replaces the earlier one.
        /// </summary>
        public IReadOnlyDictionary<int, TestActionParameterDescription> ReadParameterDescriptions()
        {
            var result = new Dictionary<int, TestActionParameterDescription>();
            EnsureThatConnectionIsOpen();
            try
            {
                using (var cmd = new SqlCommand("SELECT Number, Name, FormatString FROM \"Mld.Parameter\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (reader.IsDBNull(0) || reader.IsDBNull(1) || reader.IsDBNull(2))
                                continue;
                            try
                            {
                                result[(int) reader["Number"]] =
                                    new TestActionParameterDescription((string) reader["Name"],
                                        (string) reader["FormatString"]);
                            }
                            catch (Exception ex)
                            {
                                Log.Warning(ex, "ReadParameterDescription() - ein Parameter konnte nicht gelesen werden");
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
        /// Returns the stored curve blob of one action. The result is null when the row is missing,
        /// the column is NULL or empty, or an error occurs.
        /// </summary>
        public byte[] getMeasureCurve(Guid ActionID, bool leaveOpen)
        {
            byte[] result = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    using (var command = new SqlCommand("SELECT ResultCurves FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @TID)", _dBconn))
                    {
                        var parm = new SqlParameter
                        {
                            ParameterName = "@TID",
                            Value = ActionID
                        };
                        command.Parameters.Add(parm);

                        using (var reader = command.ExecuteReader())
                        {
                            long count = 0;

                            if (!reader.Read()) return result;
                            if (!reader.IsDBNull(0))
                            {
                                // A null buffer makes GetBytes return the field length. Example: a
                                // 4096-byte curve gives count = 4096, so a 4096-byte array is
                                // allocated and filled by the second call.
                                count = reader.GetBytes(0, 0, null, 0, int.MaxValue);
                                if (count > 0)
                                {
                                    result = new byte[count];
                                    count = reader.GetBytes(0, 0, result, 0, Convert.ToInt32(result.Length));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getMeasureCurve({ActionID}, {LeaveOpen})", ActionID, leaveOpen);
                }
                finally
                {
                    if (_dBconn != null && !leaveOpen)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns {Jumped, V0} for one action, or null when the action is missing or an error
        /// occurs; NULL columns read as 0.
        /// </summary>
        public long[] getJumpMarker(Guid ActionID, bool leaveOpen)
        {
            long[] result = null;

            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var command = new SqlCommand("SELECT Jumped, V0 FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @TID)", _dBconn);
                    var parm = new SqlParameter
                    {
                        ParameterName = "@TID",
                        Value = ActionID
                    };
                    command.Parameters.Add(parm);
                    using (var reader = command.ExecuteReader())
                    {
                        if (!reader.Read()) return result;
                        result = new long[2];
                        if (!reader.IsDBNull(0))
                        {
                            result[0] = reader.GetInt64(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            result[1] = reader.GetInt64(1);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "getJumpMarker({ActionID}, {leaveOpen})", ActionID, leaveOpen);
                }
                finally
                {
                    if (_dBconn != null && !leaveOpen)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes one action. It returns true whenever a connection exists, even if the delete
        /// failed and was only logged.
        /// </summary>
        public bool deleteAction(Guid ActionId)
        {
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var command = new SqlCommand("DELETE FROM \"Mld.ExecutedAction\" WHERE ExecutedActionID=@ExecutedActionID", _dBconn);
                    command.Parameters.AddWithValue("@ExecutedActionID", ActionId);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "deleteAction({ActionID})", ActionId);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the valid flag of one action and returns true only when a row was updated.
        /// </summary>
        public bool updateActionValid(Guid ActionId, bool valid)
        {
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var command = new SqlCommand("UPDATE \"Mld.ExecutedAction\" SET IsSelectedAsValid = @IsSelectedAsValid WHERE ExecutedActionID = @ExecutedActionID", _dBconn);
                    command.Parameters.AddWithValue("@IsSelectedAsValid", valid);
                    command.Parameters.AddWithValue("@ExecutedActionID", ActionId);
                    return command.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateActionValid({ActionID}, {Valid})", ActionId, valid);

                    return false;
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Changes the execution type of one action, passing the enum as an int. Returns true
        /// whenever a connection exists, even when the update failed and was only logged.
        /// </summary>
        public bool updateActionExecutionType(Guid ActionId, MldAction.ExecutionTypeEnum executionTypeID)
        {
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var command = new SqlCommand("UPDATE \"Mld.ExecutedAction\" SET ExecutionTypeID = @ExecutionTypeID WHERE ExecutedActionID = @ExecutedActionID", _dBconn);
                    command.Parameters.AddWithValue("@ExecutionTypeID", (int)executionTypeID);
                    command.Parameters.AddWithValue("@ExecutedActionID", ActionId);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateActionExecutionType({ActionID}, {ExecutionTypeID})", ActionId, executionTypeID);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes a test's actions first and then the test itself, so no action row is left
        /// pointing at a deleted test. Returns true whenever a connection exists.
        /// </summary>
        public bool deleteTest(Guid TestId)
        {
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    var command = new SqlCommand("DELETE FROM \"Mld.ExecutedAction\" WHERE TestExecutedID=@TestExecutedID", _dBconn);
                    command.Parameters.AddWithValue("@TestExecutedID", TestId);
                    command.ExecuteNonQuery();

                    command = new SqlCommand("DELETE FROM \"Mld.TestExecuted\" WHERE TestExecutedID=@TestExecutedID", _dBconn);
                    command.Parameters.AddWithValue("@TestExecutedID", TestId);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "deleteTest({TestID})", TestId);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Makes sure the shared connection is open and answering, and returns true if it was not
        /// open before the call. Callers use that flag to close only connections they opened. It
        /// needs a non-null _dBconn.
        /// </summary>
        private bool EnsureThatConnectionIsOpen()
        {
            // The state is captured before CheckConnection may open the connection; otherwise the
            // flag would always show the connection as open.
            var wasClosed = _dBconn.State != ConnectionState.Open;

            // When the first check fails, the user sees a warning dialog, and the second check
            // runs only after that dialog is closed, which gives one chance to restore the link.
            if (!CheckConnection())
            {
                Log.Warning("Die Verbindung ist ausgefallen");
                MessageBox.Show(Strings.MATDataProviderSQLServer_Error_CheckConnection_Message, Strings.MATDataProviderSQLServer_Error_CheckConnection_Caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                if (!CheckConnection())
                {
                    Log.Error("Die Verbindung konnte nicht wiederhergestellt werden");
                    MessageBox.Show(Strings.MATDataProviderSQLServer_Error_ConnectionLost_Message, Strings.MATDataProviderSQLServer_Error_ConnectionLost_Caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    // Shutdown only requests the application to end; the method still returns, and
                    // the caller goes on with its command.
                    System.Windows.Application.Current.Shutdown();

                    return wasClosed;
                }

                Log.Information("Die Verbindung wurde wiederhergestellt");

                return wasClosed;
            }

            Log.Debug("Die Verbindung wurde geprüft und ist in Ordnung");

            return wasClosed;
        }


        /// <summary>
        /// Opens the connection if needed and runs SELECT 1. It returns true only when the scalar
        /// comes back as the int 1; any exception is logged as a warning and gives false.
        /// </summary>
        private bool CheckConnection()
        {
            try
            {
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                }

                using (var command = new SqlCommand("SELECT 1", _dBconn))
                {
                    if (command.ExecuteScalar() is int result)
                    {
                        if (result == 1)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "CheckConnection() - Verbindung ausgefallen");
            }

            return false;
        }

        /// <summary>
        /// Adds the Kommentar and Erledigt columns to the training unit and exercise tables, then
        /// records version 2. Each ALTER is in its own try block, so a column that already exists
        /// makes only its own step fail and the rest still run. The version is written even if some
        /// steps failed.
        /// </summary>
        private void MigrateFrom1To2()
        {
            if (_dBconn != null)
            {
                var needToClose = false;

                // The connection is closed afterwards only if this method opened it, so a caller's
                // open connection stays open.
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    needToClose = true;
                }

                try
                {
                    using (var sql = new SqlCommand("ALTER TABLE [training.TrainingsEinheit] ADD [Kommentar] nvarchar(4000) NULL;", _dBconn))
                    {
                        sql.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom1To2() - training.TrainingsEinheit.Kommentar erzeugen");
                }

                try
                {
                    using (var sql = new SqlCommand("ALTER TABLE [training.TrainingsEinheit] ADD [Erledigt] bit NULL;", _dBconn))
                    {
                        sql.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom1To2() - training.TrainingsEinheit.Erledigt erzeugen");
                }

                try
                {
                    using (var sql = new SqlCommand("ALTER TABLE [training.UEbung] ADD [Kommentar] nvarchar(4000) NULL;", _dBconn))
                    {
                        sql.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom1To2() - training.UEbung.Kommentar erzeugen");
                }

                try
                {
                    using (var sql = new SqlCommand("ALTER TABLE [training.UEbung] ADD [Erledigt] bit NULL;", _dBconn))
                    {
                        sql.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom1To2() - training.UEbung.Erledigt erzeugen");
                }
                finally
                {
                    if (needToClose)
                    {
                        _dBconn.Close();
                    }
                }
            }

            ((ISettingsProvider)this).SetSettingsValue("Version", "2");
        }
    }
}
