/*
 * Writes single training-model records to Postgres tables through the shared _dBconn connection.
 * Each method returns true or false instead of throwing. Each method rejects a null object or an
 * empty key, opens the connection via EnsureThatConnectionIsOpen and binds the object's properties
 * as named parameters. It then runs the command and, in finally, closes the connection if that
 * call reported opening it. Three methods run the INSERT or UPDATE the caller selects. The other
 * seven try UPDATE and, when no row matched, rerun the same command as INSERT. Exceptions are
 * logged and give false.
 */
using ObraNex.Data.ORM;
using System;
using Npgsql;
using NpgsqlTypes;
using System.Data;
using Serilog;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderPostgres
    {
        /// <summary>
        /// Inserts or updates one translation row, as the selector chooses. The result is true once
        /// the statement runs without an exception, whatever the affected row count. So an UPDATE
        /// of an ID with no row still reports true.
        /// </summary>
        public bool updateUEbersetzung(UEbersetzung ueb, DBWriteOpSelector selector)
        {
            bool result = false;
            // Holds EnsureThatConnectionIsOpen's return value. The finally block closes _dBconn
            // only when it is true. The same flag and close step appear in every method below.
            bool connectionOpenedByHarry = false;
            if (ueb == null) return false;
            if (ueb.ID == Guid.Empty) return false;

            // Without a connection, nothing is logged and the method returns false.
            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = null;

                    // The two checks are independent. A selector that is neither insert nor update
                    // leaves command null.
                    if (selector == DBWriteOpSelector.insert)
                        command = new NpgsqlCommand("INSERT INTO \"training.uebersetzungen\" (ID, Name, Bereich1, Bereich2, Bereich3, Bereich4, Bereich5) Values(@ID, @Name, @Bereich1, @Bereich2, @Bereich3, @Bereich4, @Bereich5)", _dBconn);
                    if (selector == DBWriteOpSelector.update)
                        command = new NpgsqlCommand("UPDATE \"training.uebersetzungen\" SET Name = @Name, Bereich1 = @Bereich1, Bereich2 = @Bereich2, Bereich3 = @Bereich3, Bereich4 = @Bereich4, Bereich5 = @Bereich5 WHERE ID = @ID", _dBconn);

                    // This return sits inside the try, so the finally block still runs and closes
                    // a connection opened above.
                    if (command == null) return false;

                    command.Parameters.AddWithValue("@ID", ueb.ID);
                    // The fallback name is written back onto the caller's object, so the caller
                    // sees the substituted name after the call.
                    if (ueb.Name == null) ueb.Name = Strings.General_UnknownÜbungsname;
                    command.Parameters.AddWithValue("@Name", ueb.Name);
                    // The five Bereich values are optional. A null one is sent as DBNull.Value, so
                    // its column is stored as SQL NULL.
                    if (ueb.Bereich1 == null) command.Parameters.AddWithValue("@Bereich1", DBNull.Value);
                    else command.Parameters.AddWithValue("@Bereich1", ueb.Bereich1);
                    if (ueb.Bereich2 == null) command.Parameters.AddWithValue("@Bereich2", DBNull.Value);
                    else command.Parameters.AddWithValue("@Bereich2", ueb.Bereich2);
                    if (ueb.Bereich3 == null) command.Parameters.AddWithValue("@Bereich3", DBNull.Value);
                    else command.Parameters.AddWithValue("@Bereich3", ueb.Bereich3);
                    if (ueb.Bereich4 == null) command.Parameters.AddWithValue("@Bereich4", DBNull.Value);
                    else command.Parameters.AddWithValue("@Bereich4", ueb.Bereich4);
                    if (ueb.Bereich5 == null) command.Parameters.AddWithValue("@Bereich5", DBNull.Value);
                    else command.Parameters.AddWithValue("@Bereich5", ueb.Bereich5);

                    command.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    // The @ prefix makes Serilog destructure the whole object into the log event.
                    // The exception goes no further, and result stays false.
                    Log.Error(ex, "updateUEbersetzung({@Uebersetzung}, {Operation})", ueb, selector);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Upserts a training unit by ID. An UPDATE of every column runs first, and only when it
        /// matches no row is the same command rerun as an INSERT. The result is true when either
        /// statement affected at least one row.
        /// </summary>
        public bool updateTrainingsEinheit(Trainingseinheit te)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;
            if (te == null) return false;
            if (te.ID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();

                    NpgsqlCommand command = new NpgsqlCommand("UPDATE \"training.trainingseinheit\" SET " +
                        "Name = @Name, Beschreibung = @Beschreibung, aktiv = @aktiv, vorlage = @vorlage, " +
                        "berechnet = @berechnet, DefaultZeit = @DefaultZeit, Effektivierung = @Effekt, Entwicklung = @Entwicklung, " +
                        "BasisEinheitID = @BasisEinheitID, Kurs = @Kurs, PoolID = @PoolID, Anfaenger = @Anfaenger, " +
                        "System = @System, LetzteAenderung = @LetzteAenderung, Wettkampf = @Wettkampf, Kommentar = @Kommentar, Erledigt = @Erledigt " +
                        "WHERE ID = @ID", _dBconn);

                    command.Parameters.AddWithValue("@ID", te.ID);
                    // Missing name and description are replaced on the caller's object itself. The
                    // description becomes an empty string, not SQL NULL.
                    if (te.Name == null)
                        te.Name = Strings.General_UnknownTrainingseinheitname;
                    command.Parameters.AddWithValue("@Name", te.Name);
                    if (te.Beschreibung == null)
                        te.Beschreibung = String.Empty;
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
                    // The object cast lets ?? pick DBNull.Value, so a null LetzteAenderung, or a
                    // null Kommentar two lines down, is stored as SQL NULL.
                    command.Parameters.AddWithValue("@LetzteAenderung", (object)te.LetzteAenderung ?? DBNull.Value);
                    command.Parameters.AddWithValue("@Wettkampf", te.Wettkampf);
                    command.Parameters.AddWithValue("@Kommentar", (object)te.Kommentar ?? DBNull.Value);
                    command.Parameters.AddWithValue("@Erledigt", te.Erledigt);

                    // ExecuteNonQuery returns the number of affected rows. Zero means no row with
                    // this ID exists yet. For a new ID: UPDATE returns 0, the INSERT returns 1,
                    // and the result is true.
                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // Only CommandText changes. The parameters bound above stay on the
                        // command, and the INSERT uses the same names, so nothing is bound again.
                        // The text has no braces, so string.Format returns it unchanged.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.trainingseinheit\" (ID, Name, Beschreibung, aktiv, vorlage, berechnet, DefaultZeit, Effektivierung, " +
                               "Entwicklung, BasisEinheitID, Kurs, PoolID, Anfaenger, System, LetzteAenderung, Wettkampf, Kommentar, Erledigt ) " +
                               "Values(@ID, @Name, @Beschreibung, @aktiv, @vorlage, @berechnet, @DefaultZeit, @Effekt," +
                               " @Entwicklung, @BasisEinheitID, @Kurs, @PoolID, @Anfaenger, @System, @LetzteAenderung, @Wettkampf, @Kommentar, @Erledigt ) "
                             );

                        answer = command.ExecuteNonQuery();
                    }
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    // Any failure in either statement ends here and leaves result false. When the
                    // UPDATE succeeds and the INSERT then fails, the method still returns false.
                    Log.Error(ex, "updateTrainingsEinheit({@Trainingseinheit})", te);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Uses the same UPDATE-then-INSERT pattern as updateTrainingsEinheit, for an appointment
        /// keyed by ID. Some property and column names differ: PersonenID goes to PersonID,
        /// TerminType to TerminTypeID and Extra1 to Extra.
        /// </summary>
        public bool updateTermin(Termin te)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;
            if (te == null) return false;
            if (te.ID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();

                    NpgsqlCommand command = new NpgsqlCommand("UPDATE \"training.termin\" SET PersonID = @PersonID , " +
                        "Name = @Name, Beschreibung = @Beschreibung, TerminTypeID = @TerminTypeID, DatenID = @DatenID, " +
                        "Anfang= @Anfang, Ende = @Ende, TerminProperty = @TerminProperty, VorlageTermin = @VorlageTermin, " +
                        " Extra = @Extra " +
                        "WHERE ID = @ID", _dBconn);

                    command.Parameters.AddWithValue("@ID", te.ID);
                    command.Parameters.AddWithValue("@PersonID", te.PersonenID);
                    // As in the other methods, the defaults for name and description are written
                    // back onto te.
                    if (te.Name == null) te.Name = Strings.General_UnknwonTerminname;
                    command.Parameters.AddWithValue("@Name", te.Name);
                    if (te.Beschreibung == null) te.Beschreibung = String.Empty;
                    command.Parameters.AddWithValue("@Beschreibung", te.Beschreibung);
                    command.Parameters.AddWithValue("@TerminTypeID", te.TerminType);
                    command.Parameters.AddWithValue("@DatenID", te.DatenID);
                    command.Parameters.AddWithValue("@Anfang", te.Anfang);
                    command.Parameters.AddWithValue("@Ende", te.Ende);
                    command.Parameters.AddWithValue("@TerminProperty", te.TerminProperty);
                    command.Parameters.AddWithValue("@VorlageTermin", te.VorlageTermin);
                    command.Parameters.AddWithValue("@Extra", te.Extra1);

                    int answer = command.ExecuteNonQuery();
                    // A 0 here means no appointment with this ID exists, so the bound parameters
                    // are reused for the INSERT below.
                    if (answer < 1)
                    {
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.termin\" (ID, PersonID, Name, Beschreibung, TerminTypeID, DatenID, Anfang, Ende, TerminProperty, VorlageTermin, Extra ) " +
                               "Values(@ID, @PersonID, @Name, @Beschreibung, @TerminTypeID, @DatenID, @Anfang, @Ende, @TerminProperty, @VorlageTermin, @Extra ) "
                             );

                        answer = command.ExecuteNonQuery();
                    }
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateTermin({@Termin})", te);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Runs only the INSERT or UPDATE the selector chooses, for a goal definition. Unlike
        /// updateUEbersetzung, the result follows the row count. An UPDATE of an ID with no row
        /// returns false and does not fall back to inserting.
        /// </summary>
        public bool updateZielDefinition(ZielDefinition zd, DBWriteOpSelector selector)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;

            if (zd == null) return false;
            if (zd.ID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();

                    NpgsqlCommand command = null;

                    if (selector == DBWriteOpSelector.insert)
                        command = new NpgsqlCommand("INSERT INTO \"training.zieldefinition\" " +
                            "(ID, Name, Beschreibung, KraftAnteil, KraftAusdauerAnteil, AusdauerAnteil, KoerperStatik, AGTAnteil, ExtraKategorieID, ExtraAnteil, System ) " +
                            "Values(@ID, @Name, @Beschreibung, @KA, @KAA, @AA, @KSA, @AGTA, @EKID, @EA, @System)", _dBconn);
                    if (selector == DBWriteOpSelector.update)
                        command = new NpgsqlCommand("UPDATE \"training.zieldefinition\" SET " +
                            "Name = @Name, Beschreibung = @Beschreibung, KraftAnteil = @KA, KraftAusdauerAnteil = @KAA, " +
                            "AusdauerAnteil = @AA, KoerperStatik = @KSA, AGTAnteil = @AGTA, ExtraKategorieID = @EKID, ExtraAnteil = @EA, " +
                            "System = @System WHERE ID = @ID", _dBconn);

                    // A selector that is neither insert nor update ends here; the finally block
                    // still closes the connection.
                    if (command == null) return false;

                    command.Parameters.AddWithValue("@ID", zd.ID);
                    if (zd.Name == null) zd.Name = Strings.General_UnknownZielname;
                    command.Parameters.AddWithValue("@Name", zd.Name);
                    if (zd.Beschreibung == null) zd.Beschreibung = String.Empty;
                    command.Parameters.AddWithValue("@Beschreibung", zd.Beschreibung);

                    // The short parameter names map to columns: @KA to KraftAnteil, @KAA to
                    // KraftAusdauerAnteil, @AA to AusdauerAnteil, @KSA to KoerperStatik, @AGTA to
                    // AGTAnteil and @EKID to ExtraKategorieID. @EA takes the ExtraKategorieAnteil
                    // property into the ExtraAnteil column.
                    command.Parameters.AddWithValue("@KA", zd.KraftAnteil);
                    command.Parameters.AddWithValue("@KAA", zd.KraftAusdauerAnteil);
                    command.Parameters.AddWithValue("@AA", zd.AusdauerAnteil);
                    command.Parameters.AddWithValue("@KSA", zd.KoerperStatik);
                    command.Parameters.AddWithValue("@AGTA", zd.AGTAnteil);
                    command.Parameters.AddWithValue("@EKID", zd.ExtraKategorieID);
                    command.Parameters.AddWithValue("@EA", zd.ExtraKategorieAnteil);
                    command.Parameters.AddWithValue("@System", zd.System);

                    int answer = command.ExecuteNonQuery();
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateZielDefinition({@Zieldefinition}, {Operation})", zd, selector);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Makes sure a link row pairing a goal (ZielID) with a training unit (TEID) exists. Both
        /// IDs must be non-empty.
        /// </summary>
        public bool updateZieleTEListItemListe(ZieleTEListItem zte)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;

            if (zte == null) return false;
            if (zte.TEID == Guid.Empty || zte.ZielID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();

                    NpgsqlCommand command = null;

                    // The UPDATE writes back the same values it matches on, so it changes no data.
                    // Its row count only shows whether the pair already exists; 0 leads to the
                    // INSERT.
                    command = new NpgsqlCommand("UPDATE \"training.zieltelist\"  SET ZielID = @ZielID, TEID= @TEID " +
                        "WHERE ZielID = @ZielID AND TEID = @TEID", _dBconn);

                    command.Parameters.AddWithValue("@ZielID", zte.ZielID);
                    command.Parameters.AddWithValue("@TEID", zte.TEID);

                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // The text has no placeholder, so the _dBconn argument does not change the
                        // resulting SQL.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.zieltelist\" (ZielID, TEID) " +
                               "Values(@ZielID, @TEID)",
                               _dBconn
                             );
                        answer = command.ExecuteNonQuery();
                    }

                    // If the pair already exists more than once, the UPDATE counts every matching
                    // row and the result is still true.
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateZieleTEListItemListe({@Item})", zte);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Inserts or updates a sport's name, as the selector chooses. Like updateUEbersetzung, it
        /// reports true whenever the statement runs without an exception, even if no row was
        /// affected.
        /// </summary>
        public bool updateSportart(Sportart ueb, DBWriteOpSelector selector)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;
            if (ueb == null) return false;
            if (ueb.ID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = null;

                    if (selector == DBWriteOpSelector.insert)
                        command = new NpgsqlCommand("INSERT INTO \"training.sportart\" (ID, Name) Values(@ID, @Name )", _dBconn);
                    if (selector == DBWriteOpSelector.update)
                        command = new NpgsqlCommand("UPDATE \"training.sportart\" SET Name = @Name WHERE ID = @ID", _dBconn);

                    if (command == null) return false;

                    command.Parameters.AddWithValue("@ID", ueb.ID);
                    // A missing name falls back to the same unknown-exercise-name string that
                    // updateUEbersetzung uses, and is written back onto the object.
                    if (ueb.Name == null) ueb.Name = Strings.General_UnknownÜbungsname;
                    command.Parameters.AddWithValue("@Name", ueb.Name);

                    command.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateSportart({@Sportart}, {Operation})", ueb, selector);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Upserts a plan's owner, name and description by ID: UPDATE first, then INSERT with the
        /// same parameters when no row matched.
        /// </summary>
        public bool updateTrainingsPlan(TrainingsPlanTab tp)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;
            if (tp == null) return false;
            if (tp.ID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = null;

                    command = new NpgsqlCommand("UPDATE \"training.trainingsplan\" SET OwnerID = @OwnerID , Name = @Name, Beschreibung = @Beschreibung WHERE ID = @ID", _dBconn);

                    command.Parameters.AddWithValue("@ID", tp.ID);
                    command.Parameters.AddWithValue("@OwnerID", tp.OwnerID);
                    // Both defaults are stored on tp itself, so later reads of the caller's object
                    // see them.
                    if (tp.Name == null) tp.Name = Strings.General_UnknownTrainingsplanname;
                    command.Parameters.AddWithValue("@Name", tp.Name);
                    if (tp.Beschreibung == null) tp.Beschreibung = string.Empty;
                    command.Parameters.AddWithValue("@Beschreibung", tp.Beschreibung);

                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.trainingsplan\" (ID, OwnerID, Name, Beschreibung ) Values(@ID, @OwnerID, @Name, @Beschreibung)"
                             );
                        answer = command.ExecuteNonQuery();
                    }
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateTrainingsPlan({@Trainingsplan})", tp);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Upserts the entry that places a training unit in a plan, keyed by the pair of
        /// TrainingsPlanID and TrainingsEinheitID. An existing pair only gets Tag and Reihenfolge
        /// changed, because the key columns are set to the values they are matched on. Example: a
        /// first call with Tag 2 inserts a row, and a second call with Tag 4 updates that row,
        /// leaving one row with Tag 4.
        /// </summary>
        public bool updateTrainingsPlanList(TrainingsPlanListTab tp)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;
            if (tp == null) return false;
            if (tp.TrainingsEinheitId == Guid.Empty || tp.TrainingsPlanID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = null;

                    command = new NpgsqlCommand("UPDATE \"training.trainingsplanlist\"  SET TrainingsPlanID = @TrainingsPlanID, TrainingsEinheitID= @TrainingsEinheitID, Tag = @Tag, Reihenfolge = @Reihenfolge " +
                        "WHERE TrainingsPlanID = @TrainingsPlanID AND TrainingsEinheitID = @TrainingsEinheitID", _dBconn);

                    command.Parameters.AddWithValue("@TrainingsPlanID", tp.TrainingsPlanID);
                    command.Parameters.AddWithValue("@TrainingsEinheitID", tp.TrainingsEinheitId);
                    command.Parameters.AddWithValue("@Tag", tp.Tag);
                    command.Parameters.AddWithValue("@Reihenfolge", tp.Reihenfolge);

                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // As in updateZieleTEListItemListe, the extra _dBconn argument does not
                        // change the SQL text. The already-bound four parameters are reused.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.trainingsplanlist\" (TrainingsPlanID, TrainingsEinheitID, Tag, Reihenfolge ) " +
                               "Values(@TrainingsPlanID, @TrainingsEinheitID, @Tag, @Reihenfolge )",
                               _dBconn
                             );
                        answer = command.ExecuteNonQuery();
                    }

                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateTrainingsPlanList({@Trainingsplanlist})", tp);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// Upserts a phase plan by ID: UPDATE first, then INSERT with the same parameters when no
        /// row matched. tp.PhaseKind is stored in the PhasenArt column.
        /// </summary>
        public bool updateTrainingsPhasePlan(TrainingPhasePlanTab tp)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;
            if (tp == null) return false;
            if (tp.ID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = null;

                    command = new NpgsqlCommand("UPDATE \"training.trainingsphaseplan\" SET PersonID = @PersonID , Name = @Name, PhasenArt = @PhasenArt  WHERE ID = @ID", _dBconn);

                    command.Parameters.AddWithValue("@ID", tp.ID);
                    command.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    command.Parameters.AddWithValue("@PhasenArt", tp.PhaseKind);
                    // The fallback phase name is written back onto tp before binding.
                    if (tp.Name == null) tp.Name = Strings.General_UnknownTrainingsphasenname;
                    command.Parameters.AddWithValue("@Name", tp.Name);

                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.trainingsphaseplan\" (ID, PersonID, Name, PhasenArt ) Values(@ID, @PersonID, @Name, @PhasenArt )"
                             );
                        answer = command.ExecuteNonQuery();
                    }
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateTrainingsPhasePlan({@Trainingsphaseplan})", tp);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Upserts a person's training configuration. The key is PersonID rather than an ID of the
        /// configuration itself. The UPDATE changes every row for that person, and the INSERT runs
        /// only when there is none.
        /// </summary>
        public bool updateTrainingsKonfiguration(TrainingsKonfigurationTab tp)
        {
            bool result = false;
            bool connectionOpenedByHarry = false;
            if (tp == null) return false;
            if (tp.PersonID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = null;

                    // The UPDATE lists every column except PersonID, which stays the match key.
                    // The INSERT below adds PersonID in front of the same column list.
                    command = new NpgsqlCommand("UPDATE \"training.trainingskonfiguration\" SET ZielID = @ZielID , AutoPlan= @AutoPlan, ReferenzplanID = @ReferenzplanID, TrainingsTage = @TrainingsTage, MaxBereich = @MaxBereich, " +
                        "EinschraenkungKnie = @EinschraenkungKnie, EinschraenkungRuecken = @EinschraenkungRuecken, UEbungsVarianz = @UEbungsVarianz, TrainingsLevel = @TrainingsLevel,  Motorik = @Motorik, Werteinheiten = @Werteinheiten, " +
                        "KraftAnteil = @KraftAnteil, KAAnteil = @KAAnteil, AusdauerAnteil = @AusdauerAnteil, AGT = @AGT, ExtraKatAnteil = @ExtraKatAnteil, ExtraKatID = @ExtraKatID, " +
                        "VorschauRefPlan = @VorschauRefPlan, VorschauStartDate = @VorschauStartDate, Maximalpuls = @Maximalpuls, Details = @Details "  +
                        "WHERE PersonID = @PersonID", _dBconn);

                    command.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    command.Parameters.AddWithValue("@ZielID", tp.ZielID);
                    command.Parameters.AddWithValue("@AutoPlan", tp.AutoPlan);
                    command.Parameters.AddWithValue("@ReferenzplanID", tp.ReferenzPlanID);
                    command.Parameters.AddWithValue("@TrainingsTage", tp.TrainingsTage);
                    command.Parameters.AddWithValue("@MaxBereich", tp.MaxBereich);
                    command.Parameters.AddWithValue("@EinschraenkungKnie", tp.EinschraenkungKnie);
                    command.Parameters.AddWithValue("@EinschraenkungRuecken", tp.EinschraenkungRuecken);
                    // Some property names differ from their columns: UebungsVarianz goes to
                    // UEbungsVarianz, ReferenzPlanID to ReferenzplanID, AGTAnteil to AGT and
                    // ExtraAnteil to ExtraKatAnteil.
                    command.Parameters.AddWithValue("@UEbungsVarianz", tp.UebungsVarianz);
                    command.Parameters.AddWithValue("@TrainingsLevel", tp.TrainingsLevel);
                    command.Parameters.AddWithValue("@Motorik", tp.Motorik);
                    command.Parameters.AddWithValue("@Werteinheiten", tp.Werteinheiten);
                    command.Parameters.AddWithValue("@KraftAnteil", tp.KraftAnteil);
                    command.Parameters.AddWithValue("@KAAnteil", tp.KAAnteil);
                    command.Parameters.AddWithValue("@AusdauerAnteil", tp.AusdauerAnteil);
                    command.Parameters.AddWithValue("@AGT", tp.AGTAnteil);
                    command.Parameters.AddWithValue("@ExtraKatAnteil", tp.ExtraAnteil);
                    command.Parameters.AddWithValue("@ExtraKatID", tp.ExtraKatID);
                    command.Parameters.AddWithValue("@VorschauRefPlan", tp.VorschauRefPlan);
                    command.Parameters.AddWithValue("@VorschauStartDate", tp.VorschauStartDate);
                    command.Parameters.AddWithValue("@Maximalpuls", tp.Maximalpuls);
                    // Details is bound with an explicit NpgsqlDbType.Bytea instead of
                    // AddWithValue, so the parameter type stays fixed even when the value is
                    // DBNull. A null Details is stored as SQL NULL.
                    command.Parameters.Add(new NpgsqlParameter("@Details", NpgsqlDbType.Bytea)
                    {
                        Value = (object)tp.Details ?? System.DBNull.Value
                    });

                    int answer = command.ExecuteNonQuery();
                    // No row for this person yet, so the same 22 bound parameters, including the
                    // typed @Details, feed the INSERT.
                    if (answer < 1)
                    {
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.trainingskonfiguration\" ( PersonID, ZielID, AutoPlan, ReferenzplanID, TrainingsTage, MaxBereich, " +
                               "EinschraenkungKnie, EinschraenkungRuecken, UEbungsVarianz, TrainingsLevel, Motorik, Werteinheiten, " +
                               "KraftAnteil, KAAnteil, AusdauerAnteil, AGT, ExtraKatAnteil, ExtraKatID, " +
                               "VorschauRefPlan, VorschauStartDate, Maximalpuls, Details ) " +
                               "Values(@PersonID, @ZielID, @AutoPlan, @ReferenzplanID, @TrainingsTage, @MaxBereich, " +
                               "@EinschraenkungKnie, @EinschraenkungRuecken, @UEbungsVarianz, @TrainingsLevel, @Motorik, @Werteinheiten, " +
                               "@KraftAnteil, @KAAnteil, @AusdauerAnteil, @AGT, @ExtraKatAnteil, @ExtraKatID, " +
                               "@VorschauRefPlan, @VorschauStartDate, @Maximalpuls, @Details )"
                             );
                        answer = command.ExecuteNonQuery();
                    }
                    // True only when either the UPDATE or the INSERT affected at least one row.
                    // Exceptions from either leave it false.
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateTrainingsKonfiguration({@Trainingskonfiguration})", tp);
                }
                finally
                {
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
    }
}
