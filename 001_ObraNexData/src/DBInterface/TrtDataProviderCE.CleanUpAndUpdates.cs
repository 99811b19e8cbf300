/*
 * Removes orphaned training records from the SQL Server Compact database, and writes exercises,
 * training units, appointments, unit-goal links and key/value settings by trying an UPDATE and
 * then an INSERT. CleanUp first runs six read queries on the shared connection _dBconn to collect
 * rows whose owner no longer exists. It then closes the connection and passes those IDs to delete
 * helpers, removing dependent rows before the rows they belong to. The shown write and read
 * methods on _dBconn open it only when it is not already open and close it only in that case, so
 * they can run inside a caller's open connection. Settings reads use a separate short-lived
 * connection built from ConnectionString, while settings writes go through _dBconn.
 */
using System.Data.SqlServerCe;
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ObraNex.Data.ORM;


namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderCE : SqlCeBase, IDisposable, IDBTrTInterface, ISettingsProvider
    {
        /// <summary>
        /// Bereinigt die Datenbank, indem nach Datenbankeinträgen gesucht wird die nicht mehr referenziert werden.
        /// Wenn eine Person also eine Termindaten-ID, eine TrainingsplanID haben, aber die entsprechende Tabelle enthält nicht das entsprechende Objekt mehr,
        /// wird sie hier gefunden. Zusätzlich von diesen Einheiten auch noch die Spezialisierten Daten.
        /// </summary>
        public void CleanUp()
        {
            // Each entry pairs the appointment ID with its DatenID, the linked training unit or
            // Guid.Empty when there is none, so the delete phase can remove the unit together with
            // the appointment.
            List<(Guid ID, Guid datenID)> termine = new();
            // Each collection query has its own try, so a failure is logged and the next query
            // still runs. The list keeps the rows read before the error; for example, a DBNull in
            // a Guid column makes the cast throw and ends that list there.
            try
            {
                // The connection is opened only if it is closed and is then left open for the
                // following queries. It is closed once, in the finally of the last collection
                // block.
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                // An appointment counts as orphaned only when its PersonID matches neither a
                // person nor a subgroup, because appointments can belong to either. The later
                // tables are checked against persons only.
                string query = "SELECT [ID], [DatenID] FROM [training.Termin] " +
                               "WHERE [PersonID] NOT IN (SELECT [PersonID] FROM [Trt.Person]) " +
                               "AND [PersonID] NOT IN (SELECT [SubGroupID] FROM [Trt.SubGroup])";
                using (SqlCeCommand command = new(query, _dBconn))
                {
                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            termine.Add(((Guid)reader["ID"], (Guid)reader["DatenID"]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "CleanUp() - Verwaiste Termine suchen");
            }
            Serilog.Log.Information("Verwaiste Termine: {Count}", termine.Count);

            List<Guid> pwPlans = new();
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                // Phase-week plans are orphaned when no row in Trt.Person has their PersonID;
                // subgroups are not considered here.
                string query = "SELECT [ID] FROM [training.PhaseWeekPlan] WHERE [PersonID] NOT IN (SELECT [PersonID] FROM [Trt.Person])";
                using (SqlCeCommand command = new(query, _dBconn))
                {
                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            pwPlans.Add((Guid)reader["ID"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "CleanUp() - Verwaiste Phase-Week-Pläne suchen");
            }
            Serilog.Log.Information("Verwaiste Phase-Week-Pläne: {Count}", pwPlans.Count);

            List<Guid> pflichteinheiten = new();
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                // The selected value is the owning PersonID aliased as ID, so the list holds
                // person IDs rather than row IDs. A person appears once per row, which is why both
                // the logged count and the delete loop apply Distinct.
                string query = "SELECT [PersonID] AS [ID] FROM [training.Pflichteinheiten] WHERE [PersonID] NOT IN (SELECT [PersonID] FROM [Trt.Person])";
                using (SqlCeCommand command = new(query, _dBconn))
                {
                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            pflichteinheiten.Add((Guid)reader["ID"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "CleanUp() - Verwaiste Pflichteinheiten suchen");
            }
            Serilog.Log.Information("Verwaiste Pflichteinheiten: {Count}", pflichteinheiten.Distinct().Count());


            List<Guid> tps = new();
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                // Phase plans use the same person-only orphan test and are later deleted one call
                // per plan ID.
                string query = "SELECT [ID] FROM [training.TrainingsPhasePlan] WHERE [PersonID] NOT IN (SELECT [PersonID] FROM [Trt.Person])";
                using (SqlCeCommand command = new(query, _dBconn))
                {
                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            tps.Add((Guid)reader["ID"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "CleanUp() - Verwaiste Phasenpläne suchen");
            }
            Serilog.Log.Information("Verwaiste Phasenpläne: {Count}", tps.Count);


            List<Guid> svs = new();
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                // Target training specifications follow the same person-only test; their row IDs
                // are collected for deletion.
                string query = "SELECT [ID] FROM [training.SollTrainingVorgaben] WHERE [PersonID] NOT IN (SELECT [PersonID] FROM [Trt.Person])";
                using (SqlCeCommand command = new(query, _dBconn))
                {
                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            svs.Add((Guid)reader["ID"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "CleanUp() - Verwaiste Soll-Trainingsvorgaben suchen");
            }
            Serilog.Log.Information("Verwaiste Soll-Trainingsvorgaben: {Count}", svs.Count);



            // Each tuple keeps the person ID, which is used to delete the configuration itself,
            // and the ReferenzplanID, whose plan and training units are removed along with it.
            List<(Guid personID, Guid refID)> trks = new();
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                string query = "SELECT [PersonID], [ReferenzplanID] FROM [training.TrainingsKonfiguration] " +
                               "WHERE [PersonID] NOT IN (SELECT [PersonID] FROM [Trt.Person])";
                using (SqlCeCommand command = new(query, _dBconn))
                {
                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            trks.Add(((Guid)reader["PersonID"], (Guid)reader["ReferenzplanID"]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "CleanUp() - Verwaiste Trainingskonfigurationen suchen");
            }
            finally
            {
                // Closing here ends the read phase. deleteTrainingsEinheit, for one, reopens the
                // connection itself when it finds it closed.
                _dBconn.Close();
            }
            Serilog.Log.Information("Verwaiste Trainingskonfigurationen: {Count}", trks.Count);


            // The whole delete phase shares one try, so the first failing helper stops all
            // remaining deletions. Rows that were already deleted stay deleted.
            try
            {
                foreach (var (ID, datenID) in termine)
                {
                    // Guid.Empty marks an appointment without a linked training unit; in that case
                    // only the appointment row is removed.
                    if (datenID != Guid.Empty)
                    {
                        // Children go first: the unit's exercises and goal links are deleted, then
                        // the unit, and only after that the appointment that referenced it.
                        List<UEbung> ues = getUEbungsListe(datenID);
                        foreach (UEbung ueb in ues)
                        {
                            deleteUEbung(ueb.ID);
                        }
                        // The result of removing the goal links is discarded, so a unit without
                        // links still continues to its own deletion.
                        _ = DeleteZielTEListeItems(datenID);
                        deleteTrainingsEinheit(datenID);
                    }
                    deleteTermin(ID);
                }

                foreach (var item in pwPlans)
                {
                    deletePhaseWeekPlan(item);
                }

                // Distinct turns repeated person IDs into one delete call per person; for example,
                // three rows for one person produce a single deletePflichteinheiten call with that
                // person's ID.
                foreach (var item in pflichteinheiten.Distinct())
                {
                    deletePflichteinheiten(item);
                }

                foreach (var item in tps)
                {
                    deleteTrainingsPhasePlan(item);
                }

                foreach (var item in svs)
                {
                    deleteSollTrainingsVorgaben(item);
                }

                foreach (var (personID, refID) in trks)
                {
                    // A configuration without a reference plan (Guid.Empty) skips plan cleanup,
                    // and only the configuration row keyed by the person is deleted.
                    if (refID != Guid.Empty)
                    {
                        // For every entry in the plan list, the entry's training unit is removed
                        // with its exercises and goal links before the entry itself. Then the plan
                        // is deleted, and the configuration is deleted last.
                        List<TrainingsPlanListTab> tpls = getTrainingsPlanListByID(refID);
                        foreach (TrainingsPlanListTab item in tpls)
                        {
                            List<UEbung> ues = getUEbungsListe(item.TrainingsEinheitId);
                            foreach (UEbung ueb in ues)
                            {
                                deleteUEbung(ueb.ID);
                            }
                            _ = DeleteZielTEListeItems(item.TrainingsEinheitId);
                            deleteTrainingsEinheit(item.TrainingsEinheitId);
                            deleteTrainingsPlanList(item);
                        }
                        deleteTrainingsPlan(refID);
                    }
                    deleteTrainingsKonfiguration(personID);
                }

                Serilog.Log.Information("Alle verwaisten Daten gelöscht");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "CleanUp() - Fehler beim Löschen von verwaisten Daten");
            }

        }
        /// <summary>
        /// Hole einen Wert basierened auf dem Key aus der Datenbank
        /// </summary>
        /// <param name="key">Schlüsselfeld in der Datenbank</param>
        /// <returns>Value</returns>
        string? ISettingsProvider.GetSettingsValue(string key)
        {
            // Only the Value column is read, and the key is bound as a parameter instead of being
            // concatenated into the text.
            string query = $"SELECT \"Cyc.Settings\".\"Value\" AS \"Value\" FROM \"Cyc.Settings\" " +
                $"WHERE \"Key\" = @Key";

            // A new connection from ConnectionString is used here instead of _dBconn, so this read
            // neither depends on nor changes the state of the shared connection. The using block
            // disposes it on every return path.
            using (SqlCeConnection conn = new(ConnectionString))
            {
                try
                {
                    conn.Open();
                    using (SqlCeCommand command = new(query, conn))
                    {
                        command.Parameters.AddWithValue("@Key", key);
                        using (SqlCeDataReader reader = command.ExecuteReader())
                        {
                            // Only the first matching row is read. When no row matches, execution
                            // falls through to the null return.
                            if (reader.Read())
                            {
                                return reader.Read<string>("Value");
                            }
                        }
                    }
                    return null;
                }
                catch
                {
                    // Any exception, including a failed open, yields null, so a caller cannot tell
                    // a missing key from an error.
                    return null;
                }
            }
        }

        void ISettingsProvider.SetSettingsValue(string key, string? value)
        {
            // Without the shared connection the call does nothing and logs nothing.
            if (_dBconn == null) { return; }
            // Values longer than 32 characters are cut to their first 32; for example, a
            // 40-character string is stored as characters 0 to 31. Shorter values and null pass
            // through unchanged.
            if (value != null && value.Length > 32)
            {
                value = value.Substring(0, 32);
            }

            bool close = false;
            // The open happens before the try, so a failure to open reaches the caller and is not
            // logged. The close flag ensures that only a connection opened here is closed in the
            // finally.
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                close = true;
            }

            try
            {

                // A null value deletes the key's row instead of storing NULL. The return still
                // runs the finally, which closes the connection if this method opened it.
                if (value == null)
                {
                    using SqlCeCommand delCommand = new("DELETE FROM \"Cyc.Settings\" WHERE \"Key\" = @Key", _dBconn);
                    delCommand.Parameters.AddWithValue("@Key", key);
                    _ = delCommand.ExecuteNonQuery();
                    return;
                }

                using (SqlCeCommand upCommand = new("UPDATE \"Cyc.Settings\" " +
                    "SET \"Value\" = @Value WHERE \"Key\" = @Key", _dBconn))
                {
                    upCommand.Parameters.AddWithValue("@Key", key);
                    upCommand.Parameters.AddWithValue("@Value", value);
                    // Zero affected rows means the key does not exist yet, so a new row is
                    // inserted with the same key and value. An existing key is overwritten in
                    // place.
                    int iResult = upCommand.ExecuteNonQuery();
                    if (iResult == 0)
                    {
                        using SqlCeCommand insCommand = new("INSERT INTO \"Cyc.Settings\" " +
                            "(\"Key\", \"Value\") VALUES (@Key, @Value)", _dBconn);
                        insCommand.Parameters.AddWithValue("@Key", key);
                        insCommand.Parameters.AddWithValue("@Value", value);
                        _ = insCommand.ExecuteNonQuery();
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged with the key and the value after truncation and are not
                // rethrown, so the caller cannot see that the write failed.
                Serilog.Log.Error(ex, "SetSettingValue({Key}, {Value})", key, value);
            }
            finally
            {
                if (close) { _dBconn.Close(); }
            }
        }





        /// <summary>
        /// DELETE FROM [training.ZielTEList] WHERE TEID = @ID
        /// DELETE FROM [training.TrainingsEinheit] WHERE ID = @ID
        /// </summary>
        /// <param name="id"></param>
        public bool deleteTrainingsEinheit(Guid id)
        {
            // Exercises and goal links are removed first, then the unit row, all with the same @ID
            // parameter and command text changed between steps. The result is whether the unit row was
            // deleted; a failed step ends the method with false.
            if (_dBconn != null)
            {
                // close records whether this method opened the connection, so the finally closes
                // only what was opened here and leaves a caller's open connection as it found it.
                bool close = false;
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }


                    using SqlCeCommand command = new("DELETE FROM \"training.UEbung\" WHERE \"TrainingseinheitID\" = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", id);
                    // The affected-row counts of the first two deletes are ignored; a unit without
                    // exercises or goal links still reaches its own delete.
                    _ = command.ExecuteNonQuery();


                    command.CommandText = "DELETE FROM \"training.ZielTEList\" WHERE TEID = @ID";
                    _ = command.ExecuteNonQuery();


                    command.CommandText = "DELETE FROM \"training.TrainingsEinheit\" WHERE ID = @ID";
                    return command.ExecuteNonQuery() > 0;
                }
                catch
                {
                    // Any failure, including a failed open, returns false. Statements that already
                    // ran are not undone, because no transaction is used.
                    return false;
                }
                finally
                {
                    if ((_dBconn != null) && (close == true))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }
        #region UEbung
        /// <summary>
        /// Writes one exercise: an UPDATE keyed by ueb.ID, followed by an INSERT with the same
        /// parameters when no row matched. The result is true when either statement affected a row.
        /// </summary>
        public bool updateUEbung(UEbung ueb)
        {
            // erg stays false unless a statement affected a row. The empty catch swallows
            // exceptions, so false also covers errors.
            bool erg = false;
            if (_dBconn != null)
            {
                bool close = false;
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    string sql = "UPDATE \"training.UEbung\" " +
                        "SET VorlagenID = @VorlagenID, Name = @Name, BelastungsbereichID = @BelastungsbereichID, Beschreibung1 = @Beschreibung1, Beschreibung2 = @Beschreibung2, " +
                        "WertEinheit1 = @WE1, WertEinheit2 = @WE2, ZusatzEingabeNum = @ZENum, ZusatzEingabeText = @ZETxt, SequenzNummer = @SequenzNummer, " +
                        "TrainingseinheitID = @TrainingseinheitID, PauseSerie = @PauseSerie, PauseUebung = @PauseUebung, Kommentar = @Kommentar, Erledigt = @Erledigt " +
                        "WHERE ID = @ID";
                    SqlCeCommand command = new(sql, _dBconn);
                    // An empty ID is replaced with a new Guid on the passed object itself. The
                    // UPDATE then matches nothing, the INSERT below creates the row under that ID,
                    // and the caller can read the new ID back from ueb.ID.
                    if (ueb.ID == Guid.Empty)
                    {
                        ueb.ID = Guid.NewGuid();
                    }
                    command.Parameters.AddWithValue("@ID", ueb.ID);
                    command.Parameters.AddWithValue("@VorlagenID", ueb.VorlagenID);

                    command.Parameters.AddWithValue("@BelastungsbereichID", ueb.BelastungsbereichID);

                    // A null name is also replaced on the caller's object, with the localized
                    // unknown-exercise text, so the stored name is never NULL.
                    if (ueb.Name == null)
                    {
                        ueb.Name = Strings.General_UnknownÜbungsname;

                    }
                    command.Parameters.AddWithValue("@Name", ueb.Name);

                    // Optional texts are sent as DBNull when they are null, because the parameter
                    // needs a non-null value to stand for SQL NULL.
                    if (ueb.Beschreibung1 == null)
                    {
                        command.Parameters.AddWithValue("@Beschreibung1", DBNull.Value);
                    }
                    else
                    {
                        command.Parameters.AddWithValue("@Beschreibung1", ueb.Beschreibung1);
                    }

                    if (ueb.Beschreibung2 == null)
                    {
                        command.Parameters.AddWithValue("@Beschreibung2", DBNull.Value);
                    }
                    else
                    {
                        command.Parameters.AddWithValue("@Beschreibung2", ueb.Beschreibung2);
                    }

                    command.Parameters.AddWithValue("@WE1", ueb.WertEinheit1);
                    command.Parameters.AddWithValue("@WE2", ueb.WertEinheit2);
                    command.Parameters.AddWithValue("@ZENum", ueb.ZusatzEingabeNum);
                    if (ueb.ZusatzEingabeText == null)
                    {
                        command.Parameters.AddWithValue("@ZETxt", DBNull.Value);
                    }
                    else
                    {
                        command.Parameters.AddWithValue("@ZETxt", ueb.ZusatzEingabeText);
                    }
                    command.Parameters.AddWithValue("@SequenzNummer", ueb.SequenzNummer);
                    command.Parameters.AddWithValue("@TrainingseinheitID", ueb.TrainingseinheitID);
                    command.Parameters.AddWithValue("@PauseSerie", ueb.PauseZwischenZweiSerienInSekunden);
                    command.Parameters.AddWithValue("@PauseUebung", ueb.PauseNachDerÜbungInSekunden);
                    command.Parameters.AddWithValue("@Kommentar", ueb.Kommentar ?? (object)DBNull.Value);
                    command.Parameters.AddWithValue("@Erledigt", ueb.Erledigt);

                    int irows = command.ExecuteNonQuery();
                    erg = irows > 0;

                    // No updated row means no exercise has this ID yet, so the same command is
                    // reused for an INSERT.
                    if (irows < 1)
                    {
                        // The INSERT reuses the command with all parameters already bound, so it
                        // writes exactly the values the UPDATE tried to write.
                        command.CommandText = $@"INSERT INTO ""training.UEbung"" (ID, VorlagenID, BelastungsbereichID, Name, Beschreibung1, 
                             Beschreibung2, 
                             WertEinheit1, WertEinheit2, ZusatzEingabeNum, ZusatzEingabeText, SequenzNummer, TrainingseinheitID, PauseSerie, PauseUebung, Kommentar, Erledigt
                            ) 
                            Values(@ID, @VorlagenID, @BelastungsbereichID, @Name, @Beschreibung1, 
                            @Beschreibung2, @WE1, @WE2, @ZENum, @ZETxt, @SequenzNummer, @TrainingseinheitID, @PauseSerie, @PauseUebung, @Kommentar, @Erledigt 
                                ) ";

                        irows = command.ExecuteNonQuery();

                        erg = irows > 0;
                    }
                }
                catch { }
                finally
                {
                    if ((_dBconn != null) && (close == true))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return erg;
        }
        #endregion

        #region TrainingsEinheit

        /// <summary>
        /// Writes one training unit as an UPDATE keyed by te.ID, falling back to an INSERT with the
        /// same parameters when no row matched. It returns true when a row was affected, and false
        /// on errors, which are logged.
        /// </summary>
        public bool updateTrainingsEinheit(Trainingseinheit te)
        {
            bool erg = false;
            if (_dBconn != null)
            {
                bool close = false;
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    string sql = $"""
                            UPDATE "training.TrainingsEinheit" 
                                SET 
                            Name = @Name, 
                            Beschreibung = @Beschreibung, 
                            aktiv = @aktiv, 
                            vorlage = @vorlage, 
                            berechnet = @berechnet, 
                            DefaultZeit = @DefaultZeit, 
                            Effektivierung = @Effekt, 
                            Entwicklung = @Entwicklung, 
                            BasisEinheitID = @BasisEinheitID, 
                            Kurs = @Kurs, 
                            PoolID = @PoolID, 
                            Anfaenger = @Anfaenger,
                            System = @System,
                            LetzteAenderung = @LetzteAenderung,
                            Wettkampf = @Wettkampf,
                            Kommentar = @Kommentar,
                            Erledigt = @Erledigt
                            WHERE ID = @ID
                            
                    """;
                    SqlCeCommand command = new(sql, _dBconn);
                    command.Parameters.AddWithValue("@ID", te.ID);

                    // A null name and a null description are replaced on the caller's object, with
                    // the localized unknown-unit text and an empty string, so neither column
                    // receives NULL.
                    if (te.Name == null)
                    {
                        te.Name = Strings.General_UnknownTrainingseinheitname;

                    }

                    command.Parameters.AddWithValue("@Name", te.Name);


                    if (te.Beschreibung == null)
                    {
                        te.Beschreibung = string.Empty;

                    }
                    command.Parameters.AddWithValue("@Beschreibung", te.Beschreibung);

                    command.Parameters.AddWithValue("@aktiv", te.Aktiv);
                    command.Parameters.AddWithValue("@vorlage", te.Vorlage);
                    command.Parameters.AddWithValue("@berechnet", te.Berechnet);

                    command.Parameters.AddWithValue("@DefaultZeit", te.DefaultZeit);

                    command.Parameters.AddWithValue("@Effekt", te.Effektivierung);
                    command.Parameters.AddWithValue("@Entwicklung", te.Entwicklung);
                    command.Parameters.AddWithValue("@BasisEinheitID", te.BasisEinheitID);
                    command.Parameters.AddWithValue("@Kurs", te.Kurs);
                    command.Parameters.AddWithValue("@PoolID", te.PoolID);

                    command.Parameters.AddWithValue("@Anfaenger", te.Anfaenger);
                    command.Parameters.AddWithValue("@System", te.System);
                    // LetzteAenderung and Kommentar may be null and are then sent as DBNull.
                    command.Parameters.AddWithValue("@LetzteAenderung", te.LetzteAenderung ?? (object)DBNull.Value);
                    command.Parameters.AddWithValue("@Wettkampf", te.Wettkampf);
                    command.Parameters.AddWithValue("@Kommentar", te.Kommentar ?? (object)DBNull.Value);
                    command.Parameters.AddWithValue("@Erledigt", te.Erledigt);

                    int irows = command.ExecuteNonQuery();


                    // Fewer than one updated row means the ID is not stored yet, so the INSERT
                    // with the already bound parameters follows.
                    if (irows < 1)
                    {
                        command.CommandText = $@"INSERT INTO ""training.TrainingsEinheit"" (ID, Name, Beschreibung, aktiv,
                            vorlage, berechnet, DefaultZeit, Effektivierung, Entwicklung, BasisEinheitID, Kurs, PoolID, Anfaenger, System, 
                            LetzteAenderung, Wettkampf, Kommentar, Erledigt 
                            ) 
                            Values(@ID, @Name, @Beschreibung, @aktiv, @vorlage, @berechnet, @DefaultZeit, @Effekt, @Entwicklung, 
                            @BasisEinheitID, @Kurs, @PoolID, @Anfaenger, @System, @LetzteAenderung, @Wettkampf, @Kommentar, @Erledigt 
                                ) ";

                        irows = command.ExecuteNonQuery();
                    }

                    // erg reflects whichever statement ran last: the UPDATE when it matched,
                    // otherwise the INSERT.
                    erg = irows > 0;
                }
                catch (Exception ex)
                {
                    // The error is logged with the unit ID and not rethrown, so the method returns
                    // false.
                    Serilog.Log.Error(ex, "Fehler beim Update der Trainingseinheit {ID}", te.ID);
                }
                finally
                {
                    if ((_dBconn != null) && (close == true))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return erg;
        }
        #endregion

        #region Termin

        /// <summary>
        /// Writes one appointment as an UPDATE keyed by te.ID, followed by an INSERT when no row
        /// matched. The object's PersonenID goes to the PersonID column, TerminType to TerminTypeID
        /// and Extra1 to Extra.
        /// </summary>
        public bool updateTermin(Termin te)
        {
            bool erg = false;
            if (_dBconn != null)
            {
                bool close = false;
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    string sql = $@"UPDATE ""training.Termin"" 
                    SET PersonID = @PersonID,
                    Name = @Name, 
                    Beschreibung = @Beschreibung,
TerminTypeID = @TerminTypeID, 
                            DatenID = @DatenID, 
                            Anfang= @Anfang, 
                            Ende = @Ende, 
                            TerminProperty = @TerminProperty,
                            VorlageTermin = @VorlageTermin, 
                            Extra = @Extra
                            WHERE ID = @ID";
                    SqlCeCommand command = new(sql, _dBconn);
                    command.Parameters.AddWithValue("@ID", te.ID);
                    command.Parameters.AddWithValue("@PersonID", te.PersonenID);

                    // A null name and a null description are replaced on the caller's object with
                    // the localized unknown-appointment text and an empty string.
                    if (te.Name == null)
                    {
                        te.Name = Strings.General_UnknwonTerminname;

                    }

                    command.Parameters.AddWithValue("@Name", te.Name);


                    if (te.Beschreibung == null)
                    {
                        te.Beschreibung = string.Empty;

                    }
                    command.Parameters.AddWithValue("@Beschreibung", te.Beschreibung);

                    command.Parameters.AddWithValue("@TerminTypeID", te.TerminType);
                    command.Parameters.AddWithValue("@DatenID", te.DatenID);


                    command.Parameters.AddWithValue("@Anfang", te.Anfang);


                    command.Parameters.AddWithValue("@Ende", te.Ende);
                    command.Parameters.AddWithValue("@TerminProperty", te.TerminProperty);
                    command.Parameters.AddWithValue("@VorlageTermin", te.VorlageTermin);
                    command.Parameters.AddWithValue("@Extra", te.Extra1);

                    int irows = command.ExecuteNonQuery();


                    // With no matching appointment row, the same command and parameters insert it.
                    if (irows < 1)
                    {
                        command.CommandText = $@"INSERT INTO ""training.Termin"" (ID, PersonID, Name, Beschreibung, TerminTypeID, 
                            DatenID, Anfang, Ende, TerminProperty, VorlageTermin, Extra 
                            ) 
                            Values(@ID, @PersonID, @Name, @Beschreibung, @TerminTypeID, @DatenID, @Anfang, @Ende, @TerminProperty, @VorlageTermin, @Extra 
                                ) ";

                        irows = command.ExecuteNonQuery();
                    }

                    // True when either the UPDATE or the INSERT affected a row. The empty catch
                    // below turns any error into false without logging.
                    erg = irows > 0;
                }
                catch { }
                finally
                {
                    if ((_dBconn != null) && (close == true))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return erg;
        }
        #endregion

        /// <summary>
        /// Stores one goal-to-unit link, identified only by the pair ZielID and TEID.
        /// </summary>
        public bool updateZieleTEListItemListe(ZieleTEListItem zte)
        {
            bool erg = false;
            if (_dBconn != null)
            {
                bool close = false;
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand command = null;

                    // The UPDATE sets both columns to the values it filters on, so it changes
                    // nothing. It only tests existence: rows are affected only if the pair is
                    // already stored.
                    string sql = $@"UPDATE ""training.ZielTEList""  SET ZielID = @ZielID, TEID= @TEID WHERE ZielID = @ZielID AND TEID = @TEID ";
                    command = new SqlCeCommand(sql, _dBconn);
                    command.Parameters.AddWithValue("@ZielID", zte.ZielID);
                    command.Parameters.AddWithValue("@TEID", zte.TEID);

                    int irows = command.ExecuteNonQuery();


                    // The INSERT runs only when the pair is absent, so repeated calls with the
                    // same pair add no second row, and both calls return true.
                    if (irows < 1)
                    {
                        // string.Format leaves the text as written because it contains no
                        // placeholders, and the extra argument is not used in the result.
                        command.CommandText = string.Format(@"INSERT INTO ""training.ZielTEList"" (ZielID, TEID) Values(@ZielID, @TEID)", _dBconn);
                        irows = command.ExecuteNonQuery();
                    }

                    erg = irows > 0;
                }
                catch { }
                finally
                {
                    if ((_dBconn != null) && (close == true))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return erg;
        }


        /// <summary>
        /// Loads training units into a dictionary keyed by their ID. It returns all rows, or only
        /// rows with vorlage = 1 when templatesOnly is true.
        /// </summary>
        private Dictionary<Guid, Trainingseinheit> getTrainingseinheitenInternal(bool templatesOnly = false)
        {
            // data stays null when there is no connection, when the query fails before any row is
            // processed, or when the table is empty, so callers receive null rather than an empty
            // dictionary.
            Dictionary<Guid, Trainingseinheit> data = null;
            if (_dBconn != null)
            {
                bool close = false;
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }

                    string sql;
                    if (templatesOnly == true)
                    {
                        sql = "SELECT * FROM \"training.TrainingsEinheit\" WHERE vorlage = 1";
                    }
                    else
                    {
                        sql = "SELECT * FROM \"training.TrainingsEinheit\" ";
                    }
                    SqlCeCommand command = new(sql, _dBconn);

                    SqlCeDataAdapter adapter = new();
                    adapter.SelectCommand = command;
                    DataTable table = new();
                    // The adapter fills the whole result into memory before conversion, so the
                    // connection can be closed in the finally independently of the loop.
                    _ = adapter.Fill(table);

                    if ((table != null) && (table.Rows != null) && (table.Rows.Count > 0))
                    {
                        data = new Dictionary<Guid, Trainingseinheit>();
                        Trainingseinheit te = null;
                        DataRow dr = null;
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            dr = table.Rows[i];
                            te = dataRowToTrainingseinheit(dr);
                            // Rows for which dataRowToTrainingseinheit returns null are skipped.
                            if (te != null)
                            {
                                // Add throws on a second row with the same ID. The empty catch
                                // swallows that exception, and the dictionary filled so far is
                                // returned.
                                data.Add(te.ID, te);
                            }
                        }
                        table.Dispose();
                        table = null;
                    }
                }
                catch { }
                finally
                {
                    if ((_dBconn != null) && (close == true))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return data;
        }
    }
}
