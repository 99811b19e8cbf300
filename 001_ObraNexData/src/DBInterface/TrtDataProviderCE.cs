/*
 * Stores and reads the training data in a SQL Server Compact database through one shared
 * connection, `_dBconn`. `PrepareDB` (also run by `Init`) brings the schema up to date by running
 * script files for tables and columns it does not find. Every query and write method follows the
 * same pattern: it opens the connection only if it is closed, remembers that it did so in
 * `wasClosed`, and closes it again in `finally`. A caller that opens the connection with `openDB`
 * therefore keeps it open across many calls until `closeDB`. Read errors are logged or swallowed,
 * and some of them clear `_dBok`; write errors turn into a `false` return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using ObraNex.Data.ORM;
using Serilog;

namespace ObraNex.Data.DBInterface
{
    /// <summary>
    /// DB Implementierung auf SQLServerCE Basis
    /// </summary>
    public partial class TrtDataProviderCE : SqlCeBase, IDisposable, IDBTrTInterface, ISettingsProvider
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TrtDataProviderCE()
        {
            // `_dBok` starts false; `Init` reports whatever value it holds after `PrepareDB` has
            // run, so a freshly built provider is never reported as ready before initialisation.
            _dBok = false;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~TrtDataProviderCE()
        {
            // The finalizer passes false so that only unmanaged cleanup would run; the connection
            // is a managed object and is not touched from the finalizer thread.
            Dispose(false);
        }

        /// <summary>
        ///  Dispose
        /// </summary>
        public void Dispose()
        {
            // Explicit disposal releases the connection. `SuppressFinalize` then stops the
            // finalizer from running a second, pointless cleanup pass.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Private Dispose überschreibung
        /// </summary>
        /// <param name="cleanManged">true if managed</param>
        private void Dispose(bool cleanManged)
        {
            // Only the explicit `Dispose()` path disposes `_dBconn`; the null-conditional call
            // covers a provider whose connection was never created.
            if (cleanManged)
            {
                // wenn initialisiert, dann disposen
                _dBconn?.Dispose();
            }
        }

        /// <summary>
        /// Initialisiert den Provider jederzeit manuell aufrufbar
        /// Schlägt eine Initialisierung fehl ist das Ding wirklich hin
        /// </summary>
        /// <returns>true wenn erfolgreich</returns>
        public bool Init()
        {
            // Runs the schema upgrade and returns `_dBok`, which the read methods below may have
            // cleared after an earlier failure. Calling `Init` again re-checks the schema but does
            // not set the flag itself.
            PrepareDB();
            return _dBok;
        }

        /// <summary>
        /// open the db for accessing data
        /// </summary>
        public void openDB()
        {
            // Does nothing when no connection exists and does not reopen one that is already open.
            // Opening here makes every later method see an open connection, so none of them closes
            // it in its `finally` block.
            if (_dBconn != null)
            {
                if (_dBconn.State != System.Data.ConnectionState.Open)
                {
                    _dBconn.Open();
                }
            }
        }

        /// <summary>
        /// close the data base
        /// </summary>
        public void closeDB()
        {
            // Closes only an open connection and leaves a null connection alone, so a call without
            // a matching `openDB` is harmless.
            if (_dBconn != null)
            {
                if (_dBconn.State == System.Data.ConnectionState.Open)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Counts the rows of a table
        /// </summary>
        public int countRows(string TableName)
        {
            // Passes the table name straight to the base class counter without adding any checks
            // of its own.
            return baseCountRows(TableName);
        }

		/// <summary>
		/// Prepares this DB for using it
		/// </summary>
		public void PrepareDB()
		{
			// The schema checks run in a fixed order, and each script is run only when its marker
			// table or column is missing. On an empty database all three scripts run one after
			// another; on a database that is already current, none of them runs. The script paths
			// are relative to the working directory. After the scripts, the column-existence cache
			// is cleared so that answers cached before the schema changed, such as a missing
			// `PhasenArt`, are not reused.
			if (!testIfTableExists("training.PhaseWeekPlan"))
			{
				execScript(".\\CreatePhaseTables.sqlce");
			}

			// `Pflichteinheiten` is checked only after the phase tables may have just been
			// created, so the update script runs against the schema produced by the create script.
			if (!testIfTableExists("training.Pflichteinheiten"))
			{
				execScript(".\\updatePhaseScript.sqlce");
			}

			// Checks for the `PhasenArt` column on `TrainingsPhasePlan` and adds it when it is
			// missing.
			if (!testIfColumnExists("training.TrainingsPhasePlan", "PhasenArt"))
			{
				execScript(".\\addPhaseKind.sqlce");
			}

			// flush cache!
			_columnExistsCache.Clear();
        }

		/// <summary>
		/// Returns the number of UEbungen that use a specific UebungsVorlage
		/// </summary>
		/// <param name="id">the uebungsvorlagen id</param>
		/// <returns>the count</returns>
		public int countUebungenUsingVorlage(Guid id)
        {
            // `erg` stays 0 when there is no connection. The query result is returned straight
            // from inside the `try`, so `erg` is what callers get only on the no-connection path
            // or when the scalar is null.
            bool wasClosed = false;
            var erg = 0;

            if (_dBconn != null)
            {
                try
                {
                    // `wasClosed` is set only when this method opened the connection, so `finally`
                    // closes only what this method opened.
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // The SQL uses `@id` and the parameter is added as `@ID`.
                    using (var cmd = new System.Data.SqlServerCe.SqlCeCommand("SELECT COUNT (*) FROM [training.UEbung] WHERE VorlagenID=@id", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@ID", id);
                        var result = cmd.ExecuteScalar();
                        // `COUNT(*)` returns a single value, which is unboxed directly to `int`.
                        // If no template uses the id, the count is 0.
                        if (result != null)
                        {
                            return (int)result;
                        }
                    }
                }
                catch
                {
                    // Any failure, including a failed `Open`, clears `_dBok` and returns 0. A
                    // returned 0 can therefore mean either no users of the template or an error,
                    // which callers can only tell apart through `_dBok`.
                    _dBok = false;
                    return 0;
                }
                finally
                {
                    // The `finally` block runs even after the early returns in the `try` and
                    // `catch`, so the connection is closed again whenever this method opened it.
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return erg;
        }

        /// <summary>
        /// Returns the ID's of all Trainingseinheiten matching the UebungsVorlagenID
        /// </summary>
        /// <param name="uebungsvorlageID">UebungsvorlagenID</param>
        /// <returns>List of ID's</returns>
        public IReadOnlyCollection<System.Guid> GetTrainingseinheitenVorlageIDs(System.Guid uebungsvorlageID)
        {
            // The list stays empty when there is no connection or when the query fails before it
            // reads any rows.
            var erg = new List<System.Guid>();
            bool wasClosed = false;

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // Joins exercises to their training units and keeps only units whose `vorlage`
                    // column compares equal to `'true'`. `DISTINCT` makes each unit appear once,
                    // even if several of its exercises use the same template.
                    using (var cmd = new System.Data.SqlServerCe.SqlCeCommand("SELECT DISTINCT "+
                        "[training.TrainingsEinheit].[ID] "+
                        "FROM[training.TrainingsEinheit] "+
                        "JOIN [training.UEbung] ON [training.TrainingsEinheit].[ID] =[training.UEbung].[TrainingseinheitID] "+
                        "WHERE [training.TrainingsEinheit].[vorlage] = 'true' AND [training.UEbung].[VorlagenID] = @UebungsvorlageID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@UebungsvorlageID", uebungsvorlageID);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Rows with a NULL id are skipped, so the list holds only real
                                // Guids.
                                if (!reader.IsDBNull(0))
                                {
                                    erg.Add(reader.GetGuid(0));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure is logged with the template id and clears `_dBok`. Any ids read
                    // before the error stay in the list and are still returned.
                    Log.Error(ex, "GetTrainingseinheitenVorlageIDs({UebungsvorlageID})", uebungsvorlageID);
                    _dBok = false;
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }
                }
            }

            // The list is returned as a read-only collection, which also covers the empty
            // no-connection case.
            return erg;
        }

        /// <summary>
        /// gets the latest date of an modification on the global templates
        /// </summary>
        /// <returns>the DateTime of last modification or null if an error occurred</returns>
        public DateTime? GetLastChangedSystemTemplate()
        {
            bool wasClosed = false;

            // The two results stay null when their query fails or finds no system rows. On an
            // empty result `MAX` yields `DBNull`, and the `as DateTime?` cast turns that into
            // null.
            DateTime? dt1 = null;
            DateTime? dt2 = null;

            // Trainingseinheiten holen
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // The first query finds the newest `LetzteAenderung` among the system training
                    // units (`System=1`). It is the query that may open the connection.
                    using (var cmd = new System.Data.SqlServerCe.SqlCeCommand("SELECT MAX([LetzteAenderung]) FROM [training.TrainingsEinheit] WHERE [System]=1", _dBconn))
                    {
                        // `as` gives null rather than throwing when the scalar is `DBNull`.
                        dt1 = cmd.ExecuteScalar() as System.DateTime?;
                    }

                }
                catch (Exception ex0)
                {
                    Log.Error(ex0, "GetLastChangedSystemTemplate - Trainingseinheit");
                    _dBok = false;
                }

                // The second query runs in its own `try`, so a failure in the first query does not
                // stop it from being attempted. It relies on the connection opened above, and its
                // `finally` closes that connection for both queries.
                try
                {
                    using (var cmd = new System.Data.SqlServerCe.SqlCeCommand("SELECT MAX([LetzteAenderung]) FROM [training.UEbungsVorlage] WHERE [System]=1", _dBconn))
                    {
                        dt2 = cmd.ExecuteScalar() as System.DateTime?;
                    }
                }
                catch (Exception ex1)
                {
                    Log.Error(ex1, "GetLastChangedSystemTemplate - Übungsvorlage");
                    _dBok = false;
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }
                }
            }

            // Returns the later of the two timestamps. For example, if only the unit query yields
            // a value, the check below returns `dt1`. If both queries yield nothing or fail, `dt2`
            // is null and the method returns null.
            if (dt1.HasValue && dt2.HasValue)
            {
                if (dt1.Value > dt2.Value)
                {
                    return dt1;
                }
                return dt2;
            }

            // When only `dt1` has a value it wins. Otherwise `dt2` is returned, whether it holds a
            // value or is null.
            if (dt1.HasValue)
            {
                return dt1;
            }

            return dt2;
        }

        /// <summary>
        /// Ermittelt die Liste der IDs aller derzeitig im Zusammenhang mit einem übergebenen Ziel verfügbaren Motoriken.
        /// </summary>
        /// <param name="zielID">ID des zu untersuchenden Ziels</param>
        /// <returns>Liste der IDs der Motoriken</returns>
        public IReadOnlyCollection<System.Guid> VerfügbareMotorikenEinesZiels(Guid zielID)
        {
            // An empty list is returned when there is no connection.
            var erg = new List<System.Guid>();
            bool wasClosed = false;
            if (_dBconn != null)
            {
                // Times the whole query, including opening the connection and reading all rows.
                // The elapsed time is written to the trace in `finally`, so it is reported even
                // when the query fails.
                Stopwatch sw = new Stopwatch();
                sw.Start();

                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // Follows the chain template → exercise → training unit → goal link, then
                    // keeps the distinct `MotorikID` values of templates whose exercises sit in
                    // units linked to the given goal.
                    using (var cmd = new System.Data.SqlServerCe.SqlCeCommand(
                        "SELECT DISTINCT [training.UEBungsVorlage].[MotorikID]\r\n" +
                        "FROM [training.UEbungsVorlage]\r\n" +
                        "\tJOIN [training.UEbung] ON [training.UEbungsVorlage].[ID]=[training.UEbung].[VorlagenID]\r\n" +
                        "\tJOIN [training.TrainingsEinheit] ON [training.UEbung].[TrainingseinheitID]=[training.TrainingsEinheit].[ID]\r\n" +
                        "\tJOIN [training.ZielTEList] ON [training.TrainingsEinheit].[ID]=[training.ZielTEList].[TEID]\r\n" +
                        "WHERE [training.ZielTEList].[ZielID]=@ZielID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@ZielID", zielID);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // NULL `MotorikID` values are skipped, so templates without a
                                // motor skill add nothing.
                                if (!reader.IsDBNull(0))
                                {
                                    erg.Add(reader.GetGuid(0));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Unlike `GetTrainingseinheitenVorlageIDs`, this method only logs errors and
                    // leaves `_dBok` unchanged. Ids read before the failure are kept.
                    Log.Error(ex, "VerfügbareMotorikenEinesZiels( {ZielID} )", zielID);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }

                    sw.Stop();
                    // The trace line reports how many ids were collected and how long it took, for
                    // both the success and the failure path.
                    Trace.WriteLine($"VerfügbareMotorikenEinesZiels({zielID}) = {erg.Count} Stück in {sw.ElapsedMilliseconds} ms");
                }
            }

            // Returns the collected ids, an empty list when there is no connection.
            return erg;
        }

        /// <summary>
        /// Ermittelt die Liste der IDs aller derzeitig im Zusammenhang mit einer übergebenen Kategorie verfügbaren Motoriken.
        /// </summary>
        /// <param name="kategorieID">ID der zu untersuchenden Belastungsbereichskategorie</param>
        /// <returns>Liste der IDs der Motoriken</returns>
        public IReadOnlyCollection<System.Guid> VerfügbareMotorikenEinerKategorie(Guid kategorieID)
        {
            var erg = new List<System.Guid>();
            bool wasClosed = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // Reaches the category through the `Belastungsbereich` of each exercise rather
                    // than through training units. Each distinct `MotorikID` of a template used by
                    // an exercise in that category is returned once.
                    using (var cmd = new System.Data.SqlServerCe.SqlCeCommand(
                        "SELECT DISTINCT [training.UEBungsVorlage].[MotorikID]\r\n" +
                        "FROM [training.UEbungsVorlage]\r\n" +
                        "\tJOIN [training.UEbung] ON [training.UEbungsVorlage].[ID]=[training.UEbung].[VorlagenID]\r\n" +
                        "\tJOIN [training.Belastungsbereich] ON [training.UEbung].[BelastungsbereichID]=[training.Belastungsbereich].[ID]\r\n" +
                        "WHERE [training.Belastungsbereich].[KategorieID]=@KategorieID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@KategorieID", kategorieID);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(0))
                                {
                                    erg.Add(reader.GetGuid(0));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs only; `_dBok` is not changed, and the partial list is returned.
                    Log.Error(ex, "VerfügbareMotorikenEinerKategorie( {KategorieID} )", kategorieID);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return erg;
        }

        /// <summary>
        /// Ermittelt die Liste der IDs aller derzeitig im Zusammenhang mit einem übergebenen Ziel verfügbaren Geräte.
        /// </summary>
        /// <param name="zielID">ID des zu untersuchenden Ziels</param>
        /// <returns>Liste der IDs der Geräte</returns>
        public IReadOnlyCollection<System.Guid> VerfügbareGeräte(Guid zielID)
        {
            // The same pattern as the goal-based motor-skill lookup, including the trace timing,
            // but it collects `GeraetID` values.
            var erg = new List<System.Guid>();
            bool wasClosed = false;
            if (_dBconn != null)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // The join path is the same as in `VerfügbareMotorikenEinesZiels`; only the
                    // selected column is `GeraetID`.
                    using (var cmd = new System.Data.SqlServerCe.SqlCeCommand(
                        "SELECT DISTINCT [training.UEBungsVorlage].[GeraetID]\r\n" +
                        "FROM [training.UEbungsVorlage]\r\n" +
                        "\tJOIN [training.UEbung] ON [training.UEbungsVorlage].[ID]=[training.UEbung].[VorlagenID]\r\n" +
                        "\tJOIN [training.TrainingsEinheit] ON [training.UEbung].[TrainingseinheitID]=[training.TrainingsEinheit].[ID]\r\n" +
                        "\tJOIN [training.ZielTEList] ON [training.TrainingsEinheit].[ID]=[training.ZielTEList].[TEID]\r\n" +
                        "WHERE [training.ZielTEList].[ZielID]=@ZielID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@ZielID", zielID);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(0))
                                {
                                    erg.Add(reader.GetGuid(0));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs the failure and returns whatever ids were already read, without
                    // touching `_dBok`.
                    Log.Error(ex, "VerfügbareMotoriken( {ZielID} )", zielID);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }
                    sw.Stop();
                    Trace.WriteLine($"VerfügbareGeräte({zielID}) = {erg.Count} Stück in {sw.ElapsedMilliseconds} ms");
                }
            }

            return erg;
        }

        /// <summary>
        /// Fügt eine Kategorie hinzu oder aktualisiert diese in der Datenbank
        /// </summary>
        /// <param name="catData">Daten der Kategorie</param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public bool updateKategorie(Kategorien catData, DBWriteOpSelector selector)
        {
            // The return value is true only after `ExecuteNonQuery` has finished without throwing.
            // The number of affected rows is not checked, so an update whose id matches no row
            // still returns true.
            bool erg = false;
            bool wasClosed = false;

            // Null input is rejected before the connection is touched.
            if (catData == null)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    System.Data.SqlServerCe.SqlCeCommand cmd = null;

                    // `selector` picks the SQL. Any value other than insert or update leaves `cmd`
                    // null, and the method returns false below.
                    if (selector == DBWriteOpSelector.insert)
                    {
                        cmd = new System.Data.SqlServerCe.SqlCeCommand("INSERT INTO \"training.Kategorien\" (ID, Name, WertEinheitType, WertEinheit1Name, WertEinheit2Name, ZusatzEingabeNumName, ZusatzEingabeTextName, Farbe, Bild, Darstellung, TEDarstellung, TEDarstellungName ) " +
                            "Values(@ID, @Name, @WEType, @WE1Name, @WE2Name, @ZE1Name, @ZE2Name, @Farbe, @Bild, @Darstellung, @TEDarstellung, @TEDarstellungName )", _dBconn);
                    }

                    if (selector == DBWriteOpSelector.update)
                    {
                        cmd = new System.Data.SqlServerCe.SqlCeCommand("UPDATE \"training.Kategorien\" SET Name = @Name, WertEinheitType = @WEType, WertEinheit1Name = @WE1Name, WertEinheit2Name = @WE2Name, ZusatzEingabeNumName = @ZE1Name, ZusatzEingabeTextName = @ZE2Name, Farbe = @Farbe, Bild = @Bild, Darstellung = @Darstellung, TEDarstellung= @TEDarstellung, TEDarstellungName = @TEDarstellungName WHERE ID = @ID", _dBconn);
                    }

                    // This `return` runs inside the `try`, so `finally` still closes a connection
                    // that this method opened.
                    if (cmd == null)
                    {
                        return false;
                    }

                    // An empty id is replaced with a new Guid and written back into `catData`, so
                    // after an insert the caller sees the id that was stored.
                    if (catData.ID == Guid.Empty)
                    {
                        catData.ID = System.Guid.NewGuid();
                    }

                    cmd.Parameters.AddWithValue("@ID", catData.ID);
                    if (catData.Name == null)
                    {
                        cmd.Parameters.AddWithValue("@Name", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Name", catData.Name);
                    }

                    cmd.Parameters.AddWithValue("@WEType", catData.WertEinheitType);

                    // A null `WertEinheit1Name` is not stored as NULL. It is replaced by a
                    // localized placeholder, and that placeholder is also written back into
                    // `catData`.
                    if (catData.WertEinheit1Name == null)
                    {
                        catData.WertEinheit1Name = Strings.General_UnknownWerteinheitname;
                    }
                    cmd.Parameters.AddWithValue("@WE1Name", catData.WertEinheit1Name);

                    // The other optional text columns and `Bild` are bound as `DBNull` when null,
                    // because `AddWithValue` needs a non-null value to work out the parameter
                    // type.
                    if (catData.WertEinheit2Name == null)
                    {
                        cmd.Parameters.AddWithValue("@WE2Name", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@WE2Name", catData.WertEinheit2Name);
                    }

                    if (catData.ZusatzEingabeNumName == null)
                    {
                        cmd.Parameters.AddWithValue("@ZE1Name", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ZE1Name", catData.ZusatzEingabeNumName);
                    }

                    if (catData.ZusatzEingabeTextName == null)
                    {
                        cmd.Parameters.AddWithValue("@ZE2Name", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ZE2Name", catData.ZusatzEingabeTextName);
                    }
                    cmd.Parameters.AddWithValue("@Farbe", catData.Farbe);

                    if (catData.Bild == null)
                    {
                        cmd.Parameters.AddWithValue("@Bild", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Bild", catData.Bild);
                    }

                    cmd.Parameters.AddWithValue("@Darstellung", catData.Darstellung);
                    cmd.Parameters.AddWithValue("@TEDarstellung", catData.TEDarstellung);
                    if (catData.TEDarstellungName == null)
                    {
                        cmd.Parameters.AddWithValue("@TEDarstellungName", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@TEDarstellungName", catData.TEDarstellungName);
                    }
                    // Any exception from opening, binding or executing is swallowed by the empty
                    // `catch`, so the method returns false. `_dBok` is left untouched.
                    cmd.ExecuteNonQuery();
                    erg = true;
                }
                catch
                {
                    // ignore
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }
                }
            }

            // false on null input, an unknown selector, a missing connection or any exception;
            // true otherwise.
            return erg;
        }

        /// <summary>
        /// Überträgt die Daten eines Belastungsbereichs in die Datenbank
        /// </summary>
        public bool updateBelastungsbereich(Belastungsbereich catData, DBWriteOpSelector selector)
        {
            bool erg = false;
            bool wasClosed = false;

            // A range needs both an object and a parent category. A null object or an empty
            // `KategorieID` returns false before any database work.
            if (catData == null)
            {
                return false;
            }

            if (catData.KategorieID == Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    System.Data.SqlServerCe.SqlCeCommand cmd = null;

                    if (selector == DBWriteOpSelector.insert)
                    {
                        cmd = new System.Data.SqlServerCe.SqlCeCommand("INSERT INTO \"training.Belastungsbereich\" (ID, Name, Beschreibung, KategorieID, BereichID, WertEinheitDivisor, WertEinheit1Min, WertEinheit1Max, WertEinheit1Default, WertEinheit2Min, WertEinheit2Max, WertEinheit2Default, ZusatzEingabeNumMin,  ZusatzEingabeNumMax, ZusatzEingabeNumDefault) " +
                            "Values(@ID, @Name, @Beschreibung, @KategorieID, @BereichID, @WEDivisor, @WE1Min, @WE1Max, @WE1Default, @WE2Min, @WE2Max, @WE2Default, @ZEMin, @ZEMax, @ZEDefault )", _dBconn);
                    }

                    if (selector == DBWriteOpSelector.update)
                    {
                        cmd = new System.Data.SqlServerCe.SqlCeCommand("UPDATE \"training.Belastungsbereich\" SET Name = @Name, Beschreibung = @Beschreibung, KategorieID = @KategorieID, BereichID = @BereichID, WertEinheitDivisor = @WEDivisor, WertEinheit1Min = @WE1Min, WertEinheit1Max = @WE1Max, WertEinheit1Default = @WE1Default, WertEinheit2Min = @WE2Min, WertEinheit2Max = @WE2Max,  WertEinheit2Default = @WE2Default, ZusatzEingabeNumMin = @ZEMin, ZusatzEingabeNumMax = @ZEMax, ZusatzEingabeNumDefault = @ZEDefault WHERE ID = @ID", _dBconn);
                    }

                    if (cmd == null)
                    {
                        return false;
                    }

                    // As with categories, a missing id is generated here and written back to the
                    // caller's object before the id is bound.
                    if (catData.ID == Guid.Empty)
                    {
                        catData.ID = System.Guid.NewGuid();
                    }

                    cmd.Parameters.AddWithValue("@ID", catData.ID);
                    // A null name is replaced by the localized unknown-category placeholder, which
                    // is also written back into `catData`.
                    if (catData.Name == null)
                    {
                        catData.Name = Strings.General_UnknownKategoriename;
                    }
                    cmd.Parameters.AddWithValue("@Name", catData.Name);
                    if (catData.Beschreibung == null)
                    {
                        cmd.Parameters.AddWithValue("@Beschreibung", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Beschreibung", catData.Beschreibung);
                    }

                    // The numeric range values are bound as they are; no min/max ordering is
                    // checked here.
                    cmd.Parameters.AddWithValue("@KategorieID", catData.KategorieID);
                    cmd.Parameters.AddWithValue("@BereichID", catData.BereichID);
                    cmd.Parameters.AddWithValue("@WEDivisor", catData.WertEinheitDivisor);
                    cmd.Parameters.AddWithValue("@WE1Min", catData.WertEinheit1Min);
                    cmd.Parameters.AddWithValue("@WE1Max", catData.WertEinheit1Max);
                    cmd.Parameters.AddWithValue("@WE2Min", catData.WertEinheit2Min);
                    cmd.Parameters.AddWithValue("@WE2Max", catData.WertEinheit2Max);
                    cmd.Parameters.AddWithValue("@WE1Default", catData.WertEinheit1Default);
                    cmd.Parameters.AddWithValue("@WE2Default", catData.WertEinheit2Default);
                    cmd.Parameters.AddWithValue("@ZEMin", catData.ZusatzEingabeNumMin);
                    cmd.Parameters.AddWithValue("@ZEMax", catData.ZusatzEingabeNumMax);
                    cmd.Parameters.AddWithValue("@ZEDefault", catData.ZusatzEingabeNumDefault);
                    // Exceptions are swallowed by the empty `catch`, so the result stays false
                    // after a failure.
                    cmd.ExecuteNonQuery();
                    erg = true;
                }
                catch
                {
                    // ignore
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return erg;
        }

        /// <summary>
        /// Überträgt die Daten einer Übungsvorlage in die Datenbank
        /// </summary>
        public bool updateUEbungsVorlage(UEbungsVorlage ueb, bool keepImagesOnUpdate)
        {
            // Unlike the two methods above, this one takes no selector. It tries an `UPDATE` first
            // and falls back to an `INSERT` when no row was updated.
            bool erg = false;
            bool wasClosed = false;

            if (ueb == null)
            {
                return false;
            }

            // `damage` counts caught exceptions; it is never returned.
            int damage = 0;

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // With `keepImagesOnUpdate` set, `Bild1` and `MetaData` are left out of the
                    // `SET` list, so an update keeps the stored image and metadata. Both
                    // parameters are still bound below because the `INSERT` fallback always writes
                    // them.
                    var cmd = new System.Data.SqlServerCe.SqlCeCommand("UPDATE \"training.UEbungsVorlage\" SET DefaultBelastungsbereichID = @DefaultBelastungsbereichID, Name = @Name, UebersetzungID = @Uebersetzung, MotorikID = @MotorikID, AusfuehrungID = @Ausfuehrung, GeraetID = @GeraetID, Kuerzel = @Kuerzel, Ort = @Ort, Beschreibung1 = @Beschreibung1, Beschreibung2 = @Beschreibung2, " + (keepImagesOnUpdate ? string.Empty : "Bild1 = @Bild1, MetaData = @MetaData, ") + "spezifisch =  @spezifisch, EinschraenkungKnie = @EinKnie, EinschraenkungRuecken = @EinRuecken, MinTrainingsLevel = @TrL, LetzteAenderung = @LetzteAenderung, System = @System, Dauer = @Dauer, PauseSerie = @PauseSerie, PauseUebung = @PauseUebung  WHERE ID = @ID", _dBconn);
                    

                    // A missing id is generated before the update. With a new Guid no row can
                    // match, so the update changes nothing and the insert path creates the row.
                    if (ueb.ID == Guid.Empty)
                    {
                        ueb.ID = System.Guid.NewGuid();
                    }

                    cmd.Parameters.AddWithValue("@ID", ueb.ID);
                    cmd.Parameters.AddWithValue("@DefaultBelastungsbereichID", ueb.DefaultBelastungsbereichID);
                    if (ueb.Name == null)
                    {
                        ueb.Name = Strings.General_UnknownÜbungsname;
                    }

                    cmd.Parameters.AddWithValue("@Name", ueb.Name);
                    cmd.Parameters.AddWithValue("@Uebersetzung", ueb.UebersetzungID);
                    cmd.Parameters.AddWithValue("@MotorikID", ueb.MotorikID);
                    cmd.Parameters.AddWithValue("@Ausfuehrung", ueb.AusfuehrungID);
                    cmd.Parameters.AddWithValue("@GeraetID", ueb.GeraetID);
                    if (ueb.Kuerzel == null)
                    {
                        cmd.Parameters.AddWithValue("@Kuerzel", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Kuerzel", ueb.Kuerzel);
                    }

                    if (ueb.Ort == null)
                    {
                        cmd.Parameters.AddWithValue("@Ort", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Ort", ueb.Ort);
                    }

                    if (ueb.Beschreibung1 == null)
                    {
                        cmd.Parameters.AddWithValue("@Beschreibung1", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Beschreibung1", ueb.Beschreibung1);
                    }

                    if (ueb.Beschreibung2 == null)
                    {
                        cmd.Parameters.AddWithValue("@Beschreibung2", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Beschreibung2", ueb.Beschreibung2);
                    }

                    // `MetaData` and `Bild1` are bound whether or not the `UPDATE` text uses them,
                    // because the same parameter collection is reused by the `INSERT`.
                    if (ueb.MetaData == null)
                    {
                        cmd.Parameters.AddWithValue("@MetaData", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@MetaData", ueb.MetaData);
                    }

                    if (ueb.Bild1 == null)
                    {
                        cmd.Parameters.AddWithValue("@Bild1", System.DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@Bild1", ueb.Bild1);
                    }

                    cmd.Parameters.AddWithValue("@spezifisch", ueb.Spezifisch);
                    cmd.Parameters.AddWithValue("@EinKnie", ueb.EinschraenkungKnie);
                    cmd.Parameters.AddWithValue("@EinRuecken", ueb.EinschraenkungRuecken);
                    cmd.Parameters.AddWithValue("@TrL", ueb.MinTrainingsLevel);
                    // A nullable timestamp becomes `DBNull` when it has no value. The `(object)`
                    // cast gives both branches of the conditional a common type.
                    cmd.Parameters.AddWithValue("@LetzteAenderung", ueb.LetzteAenderung.HasValue ? (object)ueb.LetzteAenderung.Value : System.DBNull.Value);
                    cmd.Parameters.AddWithValue("@System", ueb.System);

                    cmd.Parameters.AddWithValue("@Dauer", ueb.DauerEinerWiederholungInSekunden);

                    cmd.Parameters.AddWithValue("@PauseSerie", ueb.PauseZwischenZweiSerienInSekunden);
                    cmd.Parameters.AddWithValue("@PauseUebung", ueb.PauseNachDerÜbungInSekunden);

                    // An update that affects no row (the id does not exist yet) switches the same
                    // command to an `INSERT` with the same parameters. With `keepImagesOnUpdate`,
                    // the new row still receives `Bild1` and `MetaData`.
                    if (cmd.ExecuteNonQuery() < 1)
                    {
                        // update war nicht erfolgreich, also versuch es mal mit INSERT
                        cmd.CommandText = string.Format("INSERT INTO \"training.UEbungsVorlage\" (ID, DefaultBelastungsbereichID, Name, UebersetzungID, MotorikID, AusfuehrungID, GeraetID, Kuerzel, Ort, Beschreibung1, Beschreibung2, MetaData, Bild1, spezifisch, EinschraenkungKnie, EinschraenkungRuecken, MinTrainingsLevel, LetzteAenderung, System, Dauer, PauseSerie, PauseUebung ) " +
                            "Values(@ID, @DefaultBelastungsbereichID, @Name, @Uebersetzung, @MotorikID, @Ausfuehrung, @GeraetID, @Kuerzel, @Ort, @Beschreibung1, @Beschreibung2, @MetaData, @Bild1, @spezifisch, @EinKnie, @EinRuecken, @TrL, @LetzteAenderung, @System, @Dauer, @PauseSerie, @PauseUebung )");
                        // The insert's row count is not checked. Reaching the next step without an
                        // exception counts as success.
                        cmd.ExecuteNonQuery();
                    }

                    erg = true;
                }
                catch
                {
                    // Any exception from either statement is only counted, so the method returns
                    // false.
                    ++damage;
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed))
                    {
                        _dBconn.Close();
                    }
                }
            }

            // true when the update or the fallback insert ran without throwing; false on null
            // input, a missing connection or an error.
            return erg;
        }

    }
}
