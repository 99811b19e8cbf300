/*
 * Upgrades a SQL Server Compact database's schema and reference data from version 16 up to 25, and
 * reads and writes athlete rows in Trt.Person. Each MigrateFromNToM method runs its statements on
 * the shared _dBconn connection, logs and skips any statement that throws, closes the connection
 * only if it opened it, and then stores the next version number through ISettingsProvider; each
 * stamps exactly the version after its own, so running them out of order would leave a version
 * that does not match the applied changes. GetOrCreateZielpersonID keeps one person row without a
 * last name per subgroup, and getAthlets hides such rows by listing only persons with a last name.
 * getAthlets, createAthlet and updateAthlet open the connection when it is closed, close it in
 * finally whatever its state on entry, and report errors as null or false, while
 * GetOrCreateZielpersonID lets its exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using Serilog;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    public partial class MATDataProviderCE : SqlCeBase, IDBMATInterface
    {

        /// <summary>
        /// Merges one motor-skill category into another and extends the equipment list: renames the
        /// kept Motorik row, repoints exercise templates from the removed ID to the kept one,
        /// deletes the removed row, adds one Motorik row, renames two Geraet rows and inserts nine
        /// new Geraet rows.
        /// </summary>
        private void MigrateFrom16To17()
        {
            // With no connection every statement is skipped, but the version is still stamped to
            // 17 below.
            if (_dBconn != null)
            {
                // True means this method opened the connection itself and so must close it again;
                // a connection already open on entry is left open for the caller.
                bool localConActiveOnEntry = false;
                // Open sits outside every try, so a failure to open propagates to the caller and
                // the version is not stamped.
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                // Each statement has its own try so that one that fails, for example because a
                // rerun finds the change already made, is logged and the later statements still
                // run.
                try
                {
                    // Renames the Motorik row that survives the merge; the next statement points
                    // templates at this same ID.
                    using (SqlCeCommand sqlComm = new SqlCeCommand("UPDATE \"training.Motorik\" SET \"Name\" = 'OK-Arme' WHERE \"ID\" = 'b997311e-ced5-43ca-a530-01b3d8dbc337'", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom16To17() - Bizeps in Arme umbenennen");
                }
                // This repointing must come before the DELETE of the other ID below, so that no
                // template row still references the Motorik row being removed.
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("UPDATE \"training.UEbungsVorlage\" SET \"MotorikID\" = 'b997311e-ced5-43ca-a530-01b3d8dbc337' WHERE \"MotorikID\" = '58a8a7e9-83d3-4f2f-bd9b-f00e60d4273d'", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom16To17() - Arme statt Bizeps verwenden");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("DELETE FROM \"training.Motorik\" WHERE \"ID\" = '58a8a7e9-83d3-4f2f-bd9b-f00e60d4273d'", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom16To17() - Trizeps löschen");
                }
                try
                {
                    // If this insert fails, for instance because a row with this ID already
                    // exists, only the error is logged.
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Motorik\" (\"ID\", \"Name\") Values ('aa546985-4891-4a74-a7df-f322a15141c5', 'Nacken')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom16To17() - Nacken hinzufügen");
                }

                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("UPDATE \"training.Geraet\" SET \"Name\" = 'Körpergewicht' WHERE \"ID\" = 'b52bc67e-184a-44d5-8be2-8073f988bd9f'", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom16To17() - Frei in Körpergewicht umbenennen");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("UPDATE \"training.Geraet\" SET \"Name\" = 'Gymnastikball' WHERE \"ID\" = 'bf9e0a55-d363-468e-8b62-1ba2b9f35427'", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom16To17() - Kraft-Koord. in Gymnastikball umbenennen");
                }

                // All nine equipment inserts share one try: if one throws, say on a duplicate ID,
                // the remaining inserts in this block are skipped and a single error is logged.
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('5B0F8BB5-9ADE-41F4-9219-2C08DFD8F2BB', 'SZ Hantel')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('E9F58E95-FA3E-402D-B522-7689B81168C0', 'Zusatzlast')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('C6B0D419-6F73-4ACF-B265-52EABC3BDA3B', 'Band')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('6142A2E9-8549-41C5-8D43-9DD11A883932', 'Medizinball')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('84DF663E-5F70-4F8D-9921-E6D38E3A6357', 'Balance')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('78523E18-9805-4ACA-A75D-CCB29F0C8E92', 'Rolle')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('47A6153E-1217-49C0-B150-564C20FD47D3', 'Seil')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('9BB24DB6-2F42-4FF0-8231-4E910A1FA16A', 'Gerät-Smith')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                    using (SqlCeCommand sqlComm = new SqlCeCommand("INSERT INTO \"training.Geraet\" (\"ID\", \"Name\") Values ('420D432D-3087-4FA8-9D11-BEE9A5209EF5', 'Vibrationsplatte')", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom16To17() - Neue Geräte hinzufügen");
                }
                finally
                {
                    // This finally belongs only to the last try, which is enough because every
                    // earlier try catches Exception, so control always reaches it before the
                    // version is stamped.
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "17");
        }

        /// <summary>
        /// Adds a nullable image column Details to training.TrainingsKonfiguration; if the ALTER
        /// fails, for instance because the column already exists, the error is only logged and the
        /// version still becomes 18.
        /// </summary>
        private void MigrateFrom17To18()
        {
            if (_dBconn != null)
            {
                bool localConActiveOnEntry = false;
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.TrainingsKonfiguration] ADD [Details] image NULL", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom17To18() - training.TrainingsKonfiguration.Details erzeugen");
                }
                finally
                {
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "18");
        }

        /// <summary>
        /// Adds a nullable image column Details to training.SollTrainingVorgaben, following the
        /// same open, log-on-failure, conditional close and version-stamp pattern as the other
        /// migrations, here ending at version 19.
        /// </summary>
        private void MigrateFrom18To19()
        {
            if (_dBconn != null)
            {
                bool localConActiveOnEntry = false;
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.SollTrainingVorgaben] ADD [Details] image NULL", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom18To19() - training.TrainingsKonfiguration.Details erzeugen");
                }
                finally
                {
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "19");
        }

        /// <summary>
        /// Creates an ascending index on training.UEbung.TrainingseinheitID; a failure such as an
        /// existing index of that name is logged, and the version is set to 20 either way.
        /// </summary>
        private void MigrateFrom19To20()
        {
            if (_dBconn != null)
            {
                bool localConActiveOnEntry = false;
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("CREATE INDEX [I_TrainingseinheitID] ON [training.UEbung] ([TrainingseinheitID] ASC)", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom19To20() - I_TrainingseinheitID erzeugen");
                }
                finally
                {
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "20");
        }

        /// <summary>
        /// Adds nullable int columns PauseSerie and PauseUebung to training.UEbung, and Dauer,
        /// PauseSerie and PauseUebung to training.UEbungsVorlage, each in its own try so a column
        /// that already exists does not stop the others.
        /// </summary>
        private void MigrateFrom20To21()
        {
            if (_dBconn != null)
            {
                bool localConActiveOnEntry = false;
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.UEbung] ADD [PauseSerie] int NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom20To21() - training.UEbung.PauseSerie erzeugen");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.UEbung] ADD [PauseUebung] int NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom20To21() - training.UEbung.PauseUebung erzeugen");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.UEbungsVorlage] ADD [Dauer] int NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom20To21() - training.UEbungsVorlage.Dauer erzeugen");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.UEbungsVorlage] ADD [PauseSerie] int NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom20To21() - training.UEbungsVorlage.PauseSerie erzeugen");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.UEbungsVorlage] ADD [PauseUebung] int NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom20To21() - training.UEbungsVorlage.PauseUebung erzeugen");
                }
                finally
                {
                    // Only the fifth try carries the finally; the four before it catch every
                    // exception, so the connection is still closed here whenever this method
                    // opened it.
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "21");
        }

        /// <summary>
        /// Cleans up data for one fixed goal ID in training.ZielTEList and
        /// training.TrainingsKonfiguration, then stamps version 22.
        /// </summary>
        private void MigrateFrom21To22()
        {
            if (_dBconn != null)
            {
                bool localConActiveOnEntry = false;
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                try
                {
                    // Deletes only the links between that goal and training units flagged vorlage
                    // = 1; links from the goal to units with any other vorlage value stay, because
                    // the subquery selects just the template unit IDs already joined to that goal.
                    using (SqlCeCommand sqlComm = new SqlCeCommand("DELETE from [training.ZielTEList] where [ZielID] = 'ebd5977a-1ef5-404c-b6eb-d37fc14c74ff' and [TEID] in (select [training.TrainingsEinheit].[ID] from [training.TrainingsEinheit] join [training.ZielTEList] on [training.TrainingsEinheit].[ID]=[TEID] where [vorlage] = 1 and [ZielID] = 'ebd5977a-1ef5-404c-b6eb-d37fc14c74ff');", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom21To22() - Ski-Alpin-Zuordnung löschen");
                }
                try
                {
                    // Raises Werteinheiten to a floor of 10 for configurations of the same goal: a
                    // row holding 6 becomes 10, while a row holding 12 is left untouched by the <
                    // 10 condition.
                    using (SqlCeCommand sqlComm = new SqlCeCommand("update [training.TrainingsKonfiguration] set [Werteinheiten] = 10 where [ZielID] = 'ebd5977a-1ef5-404c-b6eb-d37fc14c74ff' and [Werteinheiten] < 10;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom21To22() - Werteinheiten einstellen");
                }
                finally
                {
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "22");
        }

        /// <summary>
        /// Adds a nullable nvarchar(4000) Kommentar and a nullable bit Erledigt column to
        /// training.TrainingsEinheit, each in its own try, then stamps version 23.
        /// </summary>
        private void MigrateFrom22To23()
        {
            if (_dBconn != null)
            {
                bool localConActiveOnEntry = false;
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.TrainingsEinheit] ADD [Kommentar] nvarchar(4000) NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom22To23() - training.TrainingsEinheit.Kommentar erzeugen");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.TrainingsEinheit] ADD [Erledigt] bit NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom22To23() - training.TrainingsEinheit.Erledigt erzeugen");
                }
                finally
                {
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "23");
        }

        /// <summary>
        /// Adds the same two columns, Kommentar and Erledigt, to training.UEbung, then stamps
        /// version 24.
        /// </summary>
        private void MigrateFrom23To24()
        {
            if (_dBconn != null)
            {
                bool localConActiveOnEntry = false;
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.UEbung] ADD [Kommentar] nvarchar(4000) NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom23To24() - training.UEbung.Kommentar erzeugen");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [training.UEbung] ADD [Erledigt] bit NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom23To24() - training.UEbung.Erledigt erzeugen");
                }
                finally
                {
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "24");
        }

        /// <summary>
        /// Adds nullable bit columns Closed and Training to Mld.TestExecuted, then stamps version
        /// 25; existing rows get NULL in both.
        /// </summary>
        private void MigrateFrom24To25()
        {
            if (_dBconn != null)
            {
                bool localConActiveOnEntry = false;
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    localConActiveOnEntry = true;
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [Mld.TestExecuted] ADD [Closed] bit NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom24To25() - Mld.TestExecuted.Closed erzeugen");
                }
                try
                {
                    using (SqlCeCommand sqlComm = new SqlCeCommand("ALTER TABLE [Mld.TestExecuted] ADD [Training] bit NULL;", _dBconn))
                    {
                        sqlComm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MigrateFrom24To25() - Mld.TestExecuted.Training erzeugen");
                }
                finally
                {
                    if (localConActiveOnEntry)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // finally update the version
            (this as ISettingsProvider).SetSettingsValue("Version", "25");
        }

        /// <summary>
        /// Returns the ID of the placeholder person for a subgroup, meaning a Trt.Person row whose
        /// LastName is NULL, and creates that row when none exists. Because the created row carries
        /// only PersonID and SubGroupID, its LastName is NULL, so the next call for the same
        /// subgroup finds and returns it instead of inserting another.
        /// </summary>
        public Guid GetOrCreateZielpersonID(Guid subGroupId)
        {
            // Unlike the other methods here, a missing connection is an exception rather than a
            // null or false result.
            if (_dBconn == null)
                throw new InvalidOperationException("Keine Datenbankverbindung");
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                    _dBconn.Open();

                using (var readInTargetPerson = new SqlCeCommand("SELECT \"PersonID\" FROM \"Trt.Person\" WHERE \"LastName\" IS NULL AND \"SubGroupID\" = @SubGroupID", _dBconn))
                {
                    readInTargetPerson.Parameters.AddWithValue("@SubGroupID", subGroupId);
                    // The using blocks dispose the reader and command before the insert below
                    // reuses the same connection.
                    using (System.Data.SqlServerCe.SqlCeDataReader personDataReader = readInTargetPerson.ExecuteReader())
                    {
                        // If several placeholder rows exist for the subgroup, the first non-null
                        // PersonID the reader yields is returned; no ORDER BY fixes which one that
                        // is.
                        while (personDataReader.Read())
                        {
                            if (!personDataReader.IsDBNull(0))
                            {
                                return (personDataReader.GetGuid(0));
                            }
                        }
                    }
                }
                // Reached only when no row matched or every match had a NULL PersonID.
                Guid personID = Guid.NewGuid();
                using (var myCommand = new SqlCeCommand("INSERT INTO \"Trt.Person\" (\"PersonID\", \"SubGroupID\") Values(@PersonID, @SubGroupID)", _dBconn))
                {
                    myCommand.Parameters.AddWithValue("@PersonID", personID);
                    myCommand.Parameters.AddWithValue("@SubGroupID", subGroupId);
                    myCommand.ExecuteNonQuery();
                }
                return personID;
            }
            finally
            {
                // Closes the connection even if it was already open on entry; this also runs after
                // the early return inside the reader loop, by which point the reader has been
                // disposed.
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Reads every person that has a last name, with the date of their latest executed test,
        /// ordered by last name then first name. Returns null when there is no connection or the
        /// query fails before reading starts; if an error occurs part way through reading, the
        /// empty catch keeps the rows already added and returns that partial list.
        /// </summary>
        public List<Personendaten> getAthlets()
        {
            List<Personendaten> athletList = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed)
                    {
                        _dBconn.Open();
                    }
                    // Bevor ich diese Abfrage ausführe, prüfe ich ob die Spalte existiert
                    string columnName = testIfColumnExists("Trt.Person", "Gruppenbeitritt") ? ", [Trt.Person].Gruppenbeitritt" : "";
                    // The optional Gruppenbeitritt column is appended as the ninth select item
                    // only when it exists, so the reader has 8 fields on older databases and 9
                    // otherwise. The derived table T takes MAX(DateTime) per PersonID from
                    // Mld.TestExecuted, and the LEFT JOIN yields NULL in T.Date for persons
                    // without any test.
                    using (SqlCeCommand sqlComm = new SqlCeCommand($"SELECT [Trt.Person].LastName, [Trt.Person].FirstName, [Trt.Person].PersonID, [Trt.Person].SubGroupID, [Trt.Person].GenderID, [Trt.Person].Birthday, [Trt.Person].Picture, T.Date{columnName} FROM [Trt.Person] LEFT JOIN (SELECT PersonID, MAX(DateTime) AS Date FROM [Mld.TestExecuted] GROUP BY PersonID) AS T ON [Trt.Person].[PersonID]=T.PersonID WHERE [Trt.Person].[LastName] IS NOT NULL ORDER BY LastName, FirstName", _dBconn))
                    {
                        using (SqlCeDataReader sqlReader = sqlComm.ExecuteReader())
                        {
                            // The list is created only after ExecuteReader succeeds, so a failing
                            // query leaves athletList null and the caller receives null rather
                            // than an empty list.
                            athletList = new List<Personendaten>();
                            while (sqlReader.Read())
                            {
                                Personendaten personAthlet = new Personendaten();
                                // Each field is copied only when not NULL; a NULL column leaves
                                // the Personendaten property at whatever value its constructor
                                // gives it.
                                if (!sqlReader.IsDBNull(0))
                                {
                                    personAthlet.Nachname = sqlReader.GetString(0);
                                }
                                if (!sqlReader.IsDBNull(1))
                                {
                                    personAthlet.Vorname = sqlReader.GetString(1);
                                }
                                if (!sqlReader.IsDBNull(2))
                                {
                                    personAthlet.ID = sqlReader.GetGuid(2);
                                }
                                if (!sqlReader.IsDBNull(3))
                                {
                                    personAthlet.SubGroupID = sqlReader.GetGuid(3);
                                }
                                if (!sqlReader.IsDBNull(4))
                                {
                                    personAthlet.GenderID = sqlReader.GetInt32(4);
                                }
                                if (!sqlReader.IsDBNull(5))
                                {
                                    personAthlet.GeburtsDatum = sqlReader.GetDateTime(5);
                                }
                                if (!sqlReader.IsDBNull(6))
                                {
                                    // Calling GetBytes with a null buffer returns the blob length
                                    // without copying; a length of 0 sets Bild to null, otherwise
                                    // a buffer of that size is filled in one read from offset 0.
                                    long retval = sqlReader.GetBytes(6, 0, null, 0, 0);
                                    if (retval > 0)
                                    {
                                        // image vorhanden
                                        byte[] bImage = new byte[retval];
                                        int buffersize = (int)retval;
                                        retval = sqlReader.GetBytes(6, 0, bImage, 0, buffersize);
                                        personAthlet.Bild = bImage;
                                    }
                                    else
                                    {
                                        personAthlet.Bild = null;
                                    }
                                }
                                if (!sqlReader.IsDBNull(7))
                                {
                                    personAthlet.LetzterTest = sqlReader.GetDateTime(7);
                                }
                                // The FieldCount check keeps index 8 from being read when
                                // Gruppenbeitritt was left out of the select.
                                if (sqlReader.FieldCount > 8 && !sqlReader.IsDBNull(8))
                                {
                                    personAthlet.Gruppenbeitritt = sqlReader.GetDateTime(8);
                                }
                                athletList.Add(personAthlet);
                            }
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    // Closes the connection in every case, including when it was open on entry.
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return athletList;
        }

        /// <summary>
        /// Inserts a new Trt.Person row from the given data, using athletData.ID as PersonID, and
        /// returns true only when ExecuteNonQuery completes without throwing. Null data or no
        /// connection returns false without touching the database, and any exception during open or
        /// insert is swallowed and also yields false.
        /// </summary>
        public bool createAthlet(Personendaten athletData)
        {
            bool retval = false;
            if (athletData == null)
            {
                return false;
            }
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed)
                    {
                        _dBconn.Open();
                    }
                    // Birthday, Picture and Gruppenbeitritt are the only parameters mapped to
                    // DBNull when their source is null; names, IDs and GenderID are passed as they
                    // are.
                    SqlCeCommand sqlInsert = new SqlCeCommand("INSERT INTO \"Trt.Person\" (LastName, FirstName, PersonID, SubGroupID, GenderID, Birthday, Picture, Gruppenbeitritt ) Values(@LastName, @FirstName, @PersonID, @SubGroupID, @GenderID, @Birthday, @Picture, @Gruppenbeitritt )", _dBconn);
                    sqlInsert.Parameters.AddWithValue("@LastName", athletData.Nachname);
                    sqlInsert.Parameters.AddWithValue("@FirstName", athletData.Vorname);
                    sqlInsert.Parameters.AddWithValue("@PersonID", athletData.ID);
                    sqlInsert.Parameters.AddWithValue("@SubGroupID", athletData.SubGroupID);
                    sqlInsert.Parameters.AddWithValue("@GenderID", athletData.GenderID);
                    // A null birthday is stored as database NULL by passing DBNull.Value.
                    if (athletData.GeburtsDatum != null)
                        sqlInsert.Parameters.AddWithValue("@Birthday", athletData.GeburtsDatum);
                    else
                        sqlInsert.Parameters.AddWithValue("@Birthday", DBNull.Value);
                    // The (object) cast gives the conditional operator a common type for DBNull
                    // and byte[]; without it the expression does not compile.
                    sqlInsert.Parameters.AddWithValue("@Picture", athletData.Bild == null ? DBNull.Value : (object)athletData.Bild);
                    if (athletData.Gruppenbeitritt != null)
                        sqlInsert.Parameters.AddWithValue("@Gruppenbeitritt", athletData.Gruppenbeitritt);
                    else
                        sqlInsert.Parameters.AddWithValue("@Gruppenbeitritt", DBNull.Value);

                    sqlInsert.ExecuteNonQuery();
                    // Set only after the insert ran; the affected row count is not checked.
                    retval = true;
                }
                catch
                {
                }
                finally
                {
                    // Closes the connection even when it was open before the call.
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Overwrites every stored column of the Trt.Person row whose PersonID equals
        /// athletData.ID, so a null Bild or GeburtsDatum clears the stored picture or birthday.
        /// Returns false for null data, no connection or any exception; a PersonID with no matching
        /// row updates nothing yet still returns true, since the row count from ExecuteNonQuery is
        /// ignored.
        /// </summary>
        public bool updateAthlet(Personendaten athletData)
        {
            bool retval = false;
            if (athletData == null)
            {
                return false;
            }
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed)
                    {
                        _dBconn.Open();
                    }
                    // PersonID appears only in the WHERE clause, so this method cannot change a
                    // person's ID.
                    SqlCeCommand sqlInsert=new SqlCeCommand("UPDATE \"Trt.Person\" SET LastName = @LastName, FirstName = @FirstName, SubGroupID = @SubGroupID, "
                        + "GenderID = @GenderID, Birthday = @Birthday, Picture = @Picture, Gruppenbeitritt = @Gruppenbeitritt WHERE PersonID = @PersonID", _dBconn);
                    sqlInsert.Parameters.AddWithValue("@LastName", athletData.Nachname);
                    sqlInsert.Parameters.AddWithValue("@FirstName", athletData.Vorname);
                    sqlInsert.Parameters.AddWithValue("@PersonID", athletData.ID);
                    sqlInsert.Parameters.AddWithValue("@SubGroupID", athletData.SubGroupID);
                    sqlInsert.Parameters.AddWithValue("@GenderID", athletData.GenderID);
                    if (athletData.GeburtsDatum != null)
                        sqlInsert.Parameters.AddWithValue("@Birthday", athletData.GeburtsDatum);
                    else
                        sqlInsert.Parameters.AddWithValue("@Birthday", DBNull.Value);
                    // Same (object) cast as in createAthlet, letting DBNull and byte[] share one
                    // conditional expression.
                    sqlInsert.Parameters.AddWithValue("@Picture", athletData.Bild == null ? DBNull.Value : (object)athletData.Bild);
                    if (athletData.Gruppenbeitritt != null)
                        sqlInsert.Parameters.AddWithValue("@Gruppenbeitritt", athletData.Gruppenbeitritt);
                    else
                        sqlInsert.Parameters.AddWithValue("@Gruppenbeitritt", DBNull.Value);

                    sqlInsert.ExecuteNonQuery();
                    retval = true;
                }
                catch
                {
                }
                finally
                {
                    // Closes the connection regardless of its state on entry, matching
                    // createAthlet and getAthlets.
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retval;
        }
    }
}
