/*
 * Writes training records from ORM objects into SQL Server tables through the shared connection
 * _dBconn, with one public method per table. Each method rejects a null object or an empty key and
 * opens the connection through EnsureThatConnectionIsOpen only when needed. It binds every column
 * as a named SqlCommand parameter and, in finally, closes the connection only if that same call
 * opened it. Three methods take a DBWriteOpSelector and run either an INSERT or an UPDATE; the
 * other seven run an UPDATE and fall back to an INSERT with the same parameters when no row was
 * affected. Failures are caught, logged with Serilog and returned as false, so callers learn about
 * success only through the returned bool.
 */
using ObraNex.Data.ORM;
using System;
using System.Data;
using System.Data.SqlClient;
using Serilog;
using Npgsql;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderSQLServer : IDBTrTInterface, ISettingsProvider
    {
        /// <summary>
        /// Erstellt oder ändert (je nach selector) einen Datensatz in der Tabelle Übersetzungen. <br />
        /// Gibt true zurück, wenn der Befehl ausgeführt wurde. <br />
        /// </summary>
        public bool updateUEbersetzung(UEbersetzung ueb, DBWriteOpSelector selector)
        {
            // Stays false unless the statement runs without throwing, so every early exit and
            // every caught exception yields false.
            bool result = false;
            // Records whether this call opened the connection; the finally block reads it, so a
            // connection the caller already had open stays open afterwards.
            bool connectionOpenedByHarry = false;
            // A null object or an empty Guid returns false before the database is touched.
            if (ueb == null) return false;
            if (ueb.ID == Guid.Empty) return false;


            // Without a connection object the method skips all work and returns false without
            // logging anything.
            if (_dBconn != null)
            {
                try
                {
                    // EnsureThatConnectionIsOpen returns true only when it had to open the
                    // connection here, which makes this call responsible for closing it.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    SqlCommand? command = null;

                    // The selector picks the statement; a selector that is neither insert nor
                    // update leaves command null.
                    if (selector == DBWriteOpSelector.insert)
                        command = new SqlCommand("INSERT INTO \"training.UEbersetzungen\" (ID, Name, Bereich1, Bereich2, Bereich3, Bereich4, Bereich5) Values(@ID, @Name, @Bereich1, @Bereich2, @Bereich3, @Bereich4, @Bereich5)", _dBconn);
                    if (selector == DBWriteOpSelector.update)
                        command = new SqlCommand("UPDATE \"training.UEbersetzungen\" SET Name = @Name, Bereich1 = @Bereich1, Bereich2 = @Bereich2, Bereich3 = @Bereich3, Bereich4 = @Bereich4, Bereich5 = @Bereich5 WHERE ID = @ID", _dBconn);

                    // This return sits inside try, so the finally block still runs and closes a
                    // connection opened by this call.
                    if (command == null) return false;

                    command.Parameters.AddWithValue("@ID", ueb.ID);
                    // A null Name is replaced by a localized placeholder and assigned back to ueb,
                    // so the caller's object carries that text afterwards and the column never
                    // receives NULL.
                    if (ueb.Name == null) ueb.Name = Strings.General_UnknownÜbungsname;
                    command.Parameters.AddWithValue("@Name", ueb.Name);
                    // Each null Bereich value is sent as DBNull.Value, which is how ADO.NET passes
                    // SQL NULL; a plain null parameter value counts as not supplied.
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

                    // The affected row count is ignored, so an UPDATE whose ID matches no row
                    // still reports true.
                    command.ExecuteNonQuery();
                    result = true;

                }
                catch (Exception ex)
                {
                    // The @ in the template destructures the whole object, so its property values
                    // become structured fields of the log event.
                    Log.Error(ex, "updateUEbersetzung({@Uebersetzung}, {Operation})", ueb, selector);
                }
                finally
                {
                    // Closes only what this call opened; a connection the caller opened earlier is
                    // left open for further calls.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }


            return result;
        }
        /// <summary>
        /// Ändert einen Datensatz in der Tabelle TrainingsEinheit oder erstellt ihn, falls er nicht existiert. <br />
        /// Gibt true zurück, wenn ein Datensatz geschrieben wurde. <br />
        /// </summary>
        public bool updateTrainingsEinheit(Trainingseinheit te)
        {
            // Becomes true only when the UPDATE or the fallback INSERT reports at least one
            // affected row.
            bool result = false;
            bool connectionOpenedByHarry = false;
            // A null object or an empty ID returns false without contacting the database.
            if (te == null) return false;
            if (te.ID == Guid.Empty) return false;


            if (_dBconn != null)
            {
                try
                {
                    // The returned flag decides in finally whether this call closes the connection
                    // again.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();

                    // The UPDATE runs first and is keyed on ID; its affected row count decides
                    // whether the INSERT below is needed.
                    SqlCommand command = new SqlCommand("UPDATE \"training.TrainingsEinheit\" SET " +
                        "Name = @Name, Beschreibung = @Beschreibung, aktiv = @aktiv, vorlage = @vorlage, " +
                        "berechnet = @berechnet, DefaultZeit = @DefaultZeit, Effektivierung = @Effekt, Entwicklung = @Entwicklung, " +
                        "BasisEinheitID = @BasisEinheitID, Kurs = @Kurs, PoolID = @PoolID, Anfaenger = @Anfaenger, " +
                        "System = @System, LetzteAenderung = @LetzteAenderung, Wettkampf = @Wettkampf, Kommentar = @Kommentar, Erledigt = @Erledigt " +
                        "WHERE ID = @ID", _dBconn);

                    command.Parameters.AddWithValue("@ID", te.ID);
                    // A missing Name is filled with a localized placeholder on the passed object
                    // itself, so the caller sees the changed value.
                    if (te.Name == null)
                        te.Name = Strings.General_UnknownTrainingseinheitname;
                    command.Parameters.AddWithValue("@Name", te.Name);
                    // A null description is stored as empty text, not NULL, and written back to te
                    // as well.
                    if (te.Beschreibung == null)
                        te.Beschreibung = String.Empty;
                    command.Parameters.AddWithValue("@Beschreibung", te.Beschreibung);
                    command.Parameters.AddWithValue("@aktiv", te.Aktiv);
                    command.Parameters.AddWithValue("@vorlage", te.Vorlage);
                    command.Parameters.AddWithValue("@berechnet", te.Berechnet);
                    // Value fields are passed unchanged; AddWithValue infers each SQL type from
                    // the runtime type of the value.
                    command.Parameters.AddWithValue("@DefaultZeit", te.DefaultZeit);
                    command.Parameters.AddWithValue("@Effekt", te.Effektivierung);
                    command.Parameters.AddWithValue("@Entwicklung", te.Entwicklung);
                    command.Parameters.AddWithValue("@BasisEinheitID", te.BasisEinheitID);
                    command.Parameters.AddWithValue("@Kurs", te.Kurs);
                    command.Parameters.AddWithValue("@PoolID", te.PoolID);
                    command.Parameters.AddWithValue("@Anfaenger", te.Anfaenger);
                    command.Parameters.AddWithValue("@System", te.System);
                    // Casting to object before ?? turns a null LetzteAenderung into DBNull.Value;
                    // a nullable value type with no value boxes to null, which the operator
                    // catches.
                    command.Parameters.AddWithValue("@LetzteAenderung", (object)te.LetzteAenderung ?? DBNull.Value);
                    command.Parameters.AddWithValue("@Wettkampf", te.Wettkampf);
                    // Same null handling as LetzteAenderung, so a missing comment is stored as SQL
                    // NULL.
                    command.Parameters.AddWithValue("@Kommentar", (object)te.Kommentar ?? DBNull.Value);
                    command.Parameters.AddWithValue("@Erledigt", te.Erledigt);

                    // For an UPDATE, ExecuteNonQuery returns the number of matched rows; 0 means
                    // no row with this ID exists yet.
                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // Only the text of the same command changes; the parameter collection
                        // stays attached, so the INSERT binds the values added above, and every
                        // name used here must already be in that collection. The format string has
                        // no placeholders, so the text is used unchanged.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.TrainingsEinheit\" (ID, Name, Beschreibung, aktiv, vorlage, berechnet, DefaultZeit, Effektivierung, " +
                               "Entwicklung, BasisEinheitID, Kurs, PoolID, Anfaenger, System, LetzteAenderung, Wettkampf, Kommentar, Erledigt ) " +
                               "Values(@ID, @Name, @Beschreibung, @aktiv, @vorlage, @berechnet, @DefaultZeit, @Effekt," +
                               " @Entwicklung, @BasisEinheitID, @Kurs, @PoolID, @Anfaenger, @System, @LetzteAenderung, @Wettkampf, @Kommentar, @Erledigt ) "
                             );

                        // If the INSERT throws, for example on a duplicate key, the catch block
                        // logs it and the method returns false.
                        answer = command.ExecuteNonQuery();
                    }
                    // Example: an existing ID gives UPDATE 1, so true without an insert; a new ID
                    // gives UPDATE 0, then INSERT 1, so true as well.
                    result = (answer > 0);

                }
                catch (Exception ex)
                {
                    // Logs the whole Trainingseinheit with its values; result stays false.
                    Log.Error(ex, "updateTrainingsEinheit({@Trainingseinheit})", te);
                }
                finally
                {
                    // Closes only a connection this call opened.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Ändert einen Datensatz in der Tabelle Termin oder erstellt ihn, falls er nicht existiert. <br />
        /// Gibt true zurück, wenn ein Datensatz geschrieben wurde. <br />
        /// </summary>
        public bool updateTermin(Termin te)
        {
            // Set only from the affected row count of the UPDATE or the fallback INSERT.
            bool result = false;
            bool connectionOpenedByHarry = false;
            // A null object or an empty ID returns false without a database call.
            if (te == null) return false;
            if (te.ID == Guid.Empty) return false;


            if (_dBconn != null)
            {
                try
                {
                    // The flag marks whether finally must close the connection again.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();

                    // Keyed on ID; every other column is overwritten with the values of te when
                    // the row exists.
                    SqlCommand command = new SqlCommand("UPDATE \"training.Termin\" SET PersonID = @PersonID , " +
                        "Name = @Name, Beschreibung = @Beschreibung, TerminTypeID = @TerminTypeID, DatenID = @DatenID, " +
                        "Anfang= @Anfang, Ende = @Ende, TerminProperty = @TerminProperty, VorlageTermin = @VorlageTermin, " +
                        " Extra = @Extra " +
                        "WHERE ID = @ID", _dBconn);

                    command.Parameters.AddWithValue("@ID", te.ID);
                    // Parameter names differ from some property names: @PersonID takes PersonenID,
                    // @TerminTypeID takes TerminType and @Extra takes Extra1.
                    command.Parameters.AddWithValue("@PersonID", te.PersonenID);
                    // A null Name gets a localized placeholder and a null Beschreibung gets empty
                    // text, both written back into te.
                    if (te.Name == null) te.Name = Strings.General_UnknwonTerminname;
                    command.Parameters.AddWithValue("@Name", te.Name);
                    if (te.Beschreibung == null) te.Beschreibung = String.Empty;
                    command.Parameters.AddWithValue("@Beschreibung", te.Beschreibung);
                    command.Parameters.AddWithValue("@TerminTypeID", te.TerminType);
                    command.Parameters.AddWithValue("@DatenID", te.DatenID);
                    // Anfang and Ende are passed as given; their order is not checked here.
                    command.Parameters.AddWithValue("@Anfang", te.Anfang);
                    command.Parameters.AddWithValue("@Ende", te.Ende);
                    command.Parameters.AddWithValue("@TerminProperty", te.TerminProperty);
                    command.Parameters.AddWithValue("@VorlageTermin", te.VorlageTermin);
                    command.Parameters.AddWithValue("@Extra", te.Extra1);

                    // 0 affected rows means no Termin with this ID exists, which triggers the
                    // INSERT below.
                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // Reuses the command and its parameters, so the INSERT writes the same
                        // eleven values the UPDATE would have written.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.Termin\" (ID, PersonID, Name, Beschreibung, TerminTypeID, DatenID, Anfang, Ende, TerminProperty, VorlageTermin, Extra ) " +
                               "Values(@ID, @PersonID, @Name, @Beschreibung, @TerminTypeID, @DatenID, @Anfang, @Ende, @TerminProperty, @VorlageTermin, @Extra ) "
                             );

                        // If the INSERT fails, the exception is logged and the method returns
                        // false.
                        answer = command.ExecuteNonQuery();
                    }
                    // True when either statement wrote a row.
                    result = (answer > 0);

                }
                catch (Exception ex)
                {
                    // Logs the full Termin object together with the exception.
                    Log.Error(ex, "updateTermin({@Termin})", te);
                }
                finally
                {
                    // Leaves a connection opened by the caller untouched.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Schreibt Definition von TE-Zielen (bspw. Kraft) in die Datenbank
        /// </summary>
        public bool updateZielDefinition(ZielDefinition zd, DBWriteOpSelector selector)
        {
            // Becomes true only when at least one row is affected.
            bool result = false;
            bool connectionOpenedByHarry = false;

            // A null object or an empty ID returns false before any command is built.
            if (zd == null) return false;
            if (zd.ID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    // The flag decides in finally whether the connection is closed again.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();

                    SqlCommand? command = null;

                    // The selector chooses INSERT or UPDATE; there is no fallback between them, so
                    // an UPDATE for an unknown ID writes nothing.
                    if (selector == DBWriteOpSelector.insert)
                        command = new SqlCommand("INSERT INTO \"training.ZielDefinition\" " +
                            "(ID, Name, Beschreibung, KraftAnteil, KraftAusdauerAnteil, AusdauerAnteil, KoerperStatik, AGTAnteil, ExtraKategorieID, ExtraAnteil, System ) " +
                            "Values(@ID, @Name, @Beschreibung, @KA, @KAA, @AA, @KSA, @AGTA, @EKID, @EA, @System)", _dBconn);
                    if (selector == DBWriteOpSelector.update)
                        command = new SqlCommand("UPDATE \"training.ZielDefinition\" SET " +
                            "Name = @Name, Beschreibung = @Beschreibung, KraftAnteil = @KA, KraftAusdauerAnteil = @KAA, " +
                            "AusdauerAnteil = @AA, KoerperStatik = @KSA, AGTAnteil = @AGTA, ExtraKategorieID = @EKID, ExtraAnteil = @EA, " +
                            "System = @System WHERE ID = @ID", _dBconn);

                    // Any other selector value ends here with false, and finally still closes the
                    // connection if needed.
                    if (command == null) return false;

                    command.Parameters.AddWithValue("@ID", zd.ID);
                    // A null Name gets a localized placeholder and a null Beschreibung gets empty
                    // text, both written back into zd.
                    if (zd.Name == null) zd.Name = Strings.General_UnknownZielname;
                    command.Parameters.AddWithValue("@Name", zd.Name);
                    if (zd.Beschreibung == null) zd.Beschreibung = String.Empty;
                    command.Parameters.AddWithValue("@Beschreibung", zd.Beschreibung);

                    // Short parameter names map to columns; @EA carries ExtraKategorieAnteil into
                    // the column ExtraAnteil.
                    command.Parameters.AddWithValue("@KA", zd.KraftAnteil);
                    command.Parameters.AddWithValue("@KAA", zd.KraftAusdauerAnteil);
                    command.Parameters.AddWithValue("@AA", zd.AusdauerAnteil);
                    command.Parameters.AddWithValue("@KSA", zd.KoerperStatik);
                    command.Parameters.AddWithValue("@AGTA", zd.AGTAnteil);
                    command.Parameters.AddWithValue("@EKID", zd.ExtraKategorieID);
                    command.Parameters.AddWithValue("@EA", zd.ExtraKategorieAnteil);
                    command.Parameters.AddWithValue("@System", zd.System);

                    // The result depends on the row count, so an UPDATE that matches no ID returns
                    // false here.
                    int answer = command.ExecuteNonQuery();
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    // Logs the ZielDefinition and the selector that was used.
                    Log.Error(ex, "updateZielDefinition({@Zieldefinition}, {Operation})", zd, selector);
                }
                finally
                {
                    // Closes only a connection opened by this call.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Schreibt die Zuordnung eines Ziels zu einer TE in die Datenbank
        /// </summary>
        public bool updateZieleTEListItemListe(ZieleTEListItem zte)
        {
            // Set from the affected row count of the UPDATE or the INSERT.
            bool result = false;
            bool connectionOpenedByHarry = false;

            // Both IDs form the key, so either one being empty returns false.
            if (zte == null) return false;
            if (zte.TEID == Guid.Empty || zte.ZielID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    // The returned flag tells finally whether to close the connection.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();

                    SqlCommand? command = null;

                    // The row has no columns besides its key, so this UPDATE sets both IDs to
                    // their own values and serves only as an existence test: SQL Server counts
                    // matched rows even when nothing changes.
                    command = new SqlCommand("UPDATE \"training.ZielTEList\"  SET ZielID = @ZielID, TEID= @TEID " +
                        "WHERE ZielID = @ZielID AND TEID = @TEID", _dBconn);

                    // The same two parameters serve the WHERE clause, the SET clause and, later,
                    // the INSERT.
                    command.Parameters.AddWithValue("@ZielID", zte.ZielID);
                    command.Parameters.AddWithValue("@TEID", zte.TEID);

                    // Example: if the pair already exists the UPDATE returns 1 and no second row
                    // is inserted; otherwise it returns 0.
                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // Swaps in the INSERT text on the same command, so the ZielID and TEID
                        // parameters added above are used again.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.ZielTEList\" (ZielID, TEID) " +
                               "Values(@ZielID, @TEID)",
                               _dBconn
                             );
                        // If the INSERT fails, the exception is logged and false returned.
                        answer = command.ExecuteNonQuery();
                    }

                    // True when the pair already existed or was inserted.
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    // Logs the ZieleTEListItem and the exception.
                    Log.Error(ex, "updateZieleTEListItemListe({@Item})", zte);
                }
                finally
                {
                    // Closes only a connection this call opened.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }

            return result;
        }
        /// <summary>
        /// Erstellt oder ändert (je nach selector) einen Datensatz in der Tabelle Sportart. <br />
        /// Gibt true zurück, wenn der Befehl ausgeführt wurde. <br />
        /// </summary>
        public bool updateSportart(Sportart ueb, DBWriteOpSelector selector)
        {
            // Set to true only after the statement runs without an exception.
            bool result = false;
            bool connectionOpenedByHarry = false;
            // A null object or an empty ID returns false without a database call.
            if (ueb == null) return false;
            if (ueb.ID == Guid.Empty) return false;


            if (_dBconn != null)
            {
                try
                {
                    // The flag makes finally close the connection only if this call opened it.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    SqlCommand? command = null;

                    // The selector picks INSERT or UPDATE; any other value leaves command null.
                    if (selector == DBWriteOpSelector.insert)
                        command = new SqlCommand("INSERT INTO \"training.Sportart\" (ID, Name) Values(@ID, @Name )", _dBconn);
                    if (selector == DBWriteOpSelector.update)
                        command = new SqlCommand("UPDATE \"training.Sportart\" SET Name = @Name WHERE ID = @ID", _dBconn);

                    // Returns false inside try, so finally still runs.
                    if (command == null) return false;

                    command.Parameters.AddWithValue("@ID", ueb.ID);
                    // A null Name gets the placeholder General_UnknownÜbungsname, the one
                    // updateUEbersetzung also uses, and the value is written back into ueb.
                    if (ueb.Name == null) ueb.Name = Strings.General_UnknownÜbungsname;
                    command.Parameters.AddWithValue("@Name", ueb.Name);

                    // The row count is not checked, so an UPDATE for an unknown ID still returns
                    // true.
                    command.ExecuteNonQuery();
                    result = true;

                }
                catch (Exception ex)
                {
                    // Logs the Sportart and the selector with the exception.
                    Log.Error(ex, "updateSportart({@Sportart}, {Operation})", ueb, selector);
                }
                finally
                {
                    // Closes only what this call opened.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }


            return result;
        }
        /// <summary>
        /// Ändert einen Datensatz in der Tabelle TrainingsPlan oder erstellt ihn, falls er nicht existiert. <br />
        /// Gibt true zurück, wenn ein Datensatz geschrieben wurde. <br />
        /// </summary>
        public bool updateTrainingsPlan(TrainingsPlanTab tp)
        {
            // Set from the affected row count of the UPDATE or the fallback INSERT.
            bool result = false;
            bool connectionOpenedByHarry = false;
            // A null object or an empty ID returns false before the connection is used.
            if (tp == null) return false;
            if (tp.ID == Guid.Empty) return false;


            if (_dBconn != null)
            {
                try
                {
                    // Records whether finally has to close the connection.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    SqlCommand? command = null;

                    // Keyed on ID; OwnerID, Name and Beschreibung are replaced when the row
                    // exists.
                    command = new SqlCommand("UPDATE \"training.TrainingsPlan\" SET OwnerID = @OwnerID , Name = @Name, Beschreibung = @Beschreibung WHERE ID = @ID", _dBconn);

                    command.Parameters.AddWithValue("@ID", tp.ID);
                    command.Parameters.AddWithValue("@OwnerID", tp.OwnerID);
                    // A null Name gets a localized placeholder and a null Beschreibung gets empty
                    // text, both written back into tp.
                    if (tp.Name == null) tp.Name = Strings.General_UnknownTrainingsplanname;
                    command.Parameters.AddWithValue("@Name", tp.Name);
                    if (tp.Beschreibung == null) tp.Beschreibung = string.Empty;
                    command.Parameters.AddWithValue("@Beschreibung", tp.Beschreibung);

                    // 0 affected rows means the plan does not exist yet and is inserted below.
                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // The same command and its four parameters are reused for the INSERT.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.TrainingsPlan\" (ID, OwnerID, Name, Beschreibung ) Values(@ID, @OwnerID, @Name, @Beschreibung)"
                             );
                        answer = command.ExecuteNonQuery();
                    }
                    // True when either statement wrote a row.
                    result = (answer > 0);

                }
                catch (Exception ex)
                {
                    // Logs the plan object and the exception.
                    Log.Error(ex, "updateTrainingsPlan({@Trainingsplan})", tp);
                }
                finally
                {
                    // Closes only a connection opened by this call.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }


            return result;
        }
        /// <summary>
        /// Writes one assignment of a training unit to a plan, keyed by the pair TrainingsPlanID
        /// and TrainingsEinheitID: if the pair exists, its Tag and Reihenfolge are changed,
        /// otherwise a row is inserted. Returns true when a row was written and false on null
        /// input, an empty ID, a missing connection or an exception.
        /// </summary>
        public bool updateTrainingsPlanList(TrainingsPlanListTab tp)
        {
            // Stays false unless a statement reports an affected row.
            bool result = false;
            bool connectionOpenedByHarry = false;
            // Either ID being empty returns false, because the pair is the lookup key.
            if (tp == null) return false;
            if (tp.TrainingsEinheitId == Guid.Empty || tp.TrainingsPlanID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    // The flag decides whether finally closes the connection.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    SqlCommand? command = null;

                    // Calling again with the same pair updates Tag and Reihenfolge of the existing
                    // row instead of adding another one.
                    command = new SqlCommand("UPDATE \"training.TrainingsPlanList\"  SET TrainingsPlanID = @TrainingsPlanID, TrainingsEinheitID= @TrainingsEinheitID, Tag = @Tag, Reihenfolge = @Reihenfolge " +
                        "WHERE TrainingsPlanID = @TrainingsPlanID AND TrainingsEinheitID = @TrainingsEinheitID", _dBconn);

                    // The key parameters are used in WHERE, SET and the INSERT alike.
                    command.Parameters.AddWithValue("@TrainingsPlanID", tp.TrainingsPlanID);
                    command.Parameters.AddWithValue("@TrainingsEinheitID", tp.TrainingsEinheitId);
                    command.Parameters.AddWithValue("@Tag", tp.Tag);
                    command.Parameters.AddWithValue("@Reihenfolge", tp.Reihenfolge);

                    // 0 affected rows means the unit is not yet in this plan.
                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // Reuses the command with all four parameters for the INSERT.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.TrainingsPlanList\" (TrainingsPlanID, TrainingsEinheitID, Tag, Reihenfolge ) " +
                               "Values(@TrainingsPlanID, @TrainingsEinheitID, @Tag, @Reihenfolge )",
                               _dBconn
                             );
                        // If the INSERT fails, the catch block logs it and false is returned.
                        answer = command.ExecuteNonQuery();
                    }

                    // True when an existing row was changed or a new one was inserted.
                    result = (answer > 0);
                }
                catch (Exception ex)
                {
                    // Logs the list item and the exception.
                    Log.Error(ex, "updateTrainingsPlanList({@Trainingsplanlist})", tp);
                }
                finally
                {
                    // Closes only a connection this call opened.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// Ändert einen Datensatz in der Tabelle TrainingsPhasePlan oder erstellt ihn, falls er nicht existiert. <br />
        /// Gibt true zurück, wenn ein Datensatz geschrieben wurde. <br />
        /// </summary>
        public bool updateTrainingsPhasePlan(TrainingPhasePlanTab tp)
        {
            // Set from the affected row count of the UPDATE or the INSERT.
            bool result = false;
            bool connectionOpenedByHarry = false;
            // A null object or an empty ID returns false without touching the database.
            if (tp == null) return false;
            if (tp.ID == Guid.Empty) return false;


            if (_dBconn != null)
            {
                try
                {
                    // The flag tells finally whether to close the connection.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    SqlCommand? command = null;

                    // Keyed on ID; PersonID, Name and PhasenArt are overwritten when the row
                    // exists.
                    command = new SqlCommand("UPDATE \"training.TrainingsPhasePlan\" SET PersonID = @PersonID , Name = @Name, PhasenArt = @PhasenArt  WHERE ID = @ID", _dBconn);

                    command.Parameters.AddWithValue("@ID", tp.ID);
                    command.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    // @PhasenArt takes the PhaseKind property; parameters are matched by name, so
                    // the order they are added in does not matter.
                    command.Parameters.AddWithValue("@PhasenArt", tp.PhaseKind);
                    // A null Name gets a localized placeholder written back into tp.
                    if (tp.Name == null) tp.Name = Strings.General_UnknownTrainingsphasenname;
                    command.Parameters.AddWithValue("@Name", tp.Name);

                    // 0 affected rows means the phase plan does not exist yet.
                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // The INSERT reuses the same command and parameters.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.TrainingsPhasePlan\" (ID, PersonID, Name, PhasenArt ) Values(@ID, @PersonID, @Name, @PhasenArt )"
                             );
                        answer = command.ExecuteNonQuery();
                    }
                    // True when either statement wrote a row.
                    result = (answer > 0);

                }
                catch (Exception ex)
                {
                    // Logs the phase plan and the exception.
                    Log.Error(ex, "updateTrainingsPhasePlan({@Trainingsphaseplan})", tp);
                }
                finally
                {
                    // Closes only a connection opened by this call.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }


            return result;
        }

        /// <summary>
        /// Ändert die Trainingskonfiguration einer Person oder erstellt sie, falls sie nicht existiert. <br />
        /// Gibt true zurück, wenn ein Datensatz geschrieben wurde. <br />
        /// </summary>
        public bool updateTrainingsKonfiguration(TrainingsKonfigurationTab tp)
        {
            // Set from the affected row count of the UPDATE or the INSERT.
            bool result = false;
            bool connectionOpenedByHarry = false;
            if (tp == null) return false;
            // PersonID is the key of this table, so an empty PersonID returns false.
            if (tp.PersonID == Guid.Empty) return false;


            if (_dBconn != null)
            {
                try
                {
                    // The flag decides in finally whether this call closes the connection.
                    connectionOpenedByHarry = EnsureThatConnectionIsOpen();
                    SqlCommand? command = null;

                    // The UPDATE is keyed on PersonID and overwrites all 21 other columns, so a
                    // person has one configuration row that later calls replace as a whole.
                    command = new SqlCommand("UPDATE \"training.TrainingsKonfiguration\" SET ZielID = @ZielID , AutoPlan= @AutoPlan, ReferenzplanID = @ReferenzplanID, TrainingsTage = @TrainingsTage, MaxBereich = @MaxBereich, " +
                        "EinschraenkungKnie = @EinschraenkungKnie, EinschraenkungRuecken = @EinschraenkungRuecken, UEbungsVarianz = @UEbungsVarianz, TrainingsLevel = @TrainingsLevel,  Motorik = @Motorik, Werteinheiten = @Werteinheiten, " +
                        "KraftAnteil = @KraftAnteil, KAAnteil = @KAAnteil, AusdauerAnteil = @AusdauerAnteil, AGT = @AGT, ExtraKatAnteil = @ExtraKatAnteil, ExtraKatID = @ExtraKatID, " +
                        "VorschauRefPlan = @VorschauRefPlan, VorschauStartDate = @VorschauStartDate, Maximalpuls = @Maximalpuls, Details = @Details "  +
                        "WHERE PersonID = @PersonID", _dBconn);

                    command.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    command.Parameters.AddWithValue("@ZielID", tp.ZielID);
                    // Values are passed as they are; AddWithValue infers each SQL type from the
                    // runtime type.
                    command.Parameters.AddWithValue("@AutoPlan", tp.AutoPlan);
                    command.Parameters.AddWithValue("@ReferenzplanID", tp.ReferenzPlanID);
                    command.Parameters.AddWithValue("@TrainingsTage", tp.TrainingsTage);
                    command.Parameters.AddWithValue("@MaxBereich", tp.MaxBereich);
                    command.Parameters.AddWithValue("@EinschraenkungKnie", tp.EinschraenkungKnie);
                    command.Parameters.AddWithValue("@EinschraenkungRuecken", tp.EinschraenkungRuecken);
                    command.Parameters.AddWithValue("@UEbungsVarianz", tp.UebungsVarianz);
                    command.Parameters.AddWithValue("@TrainingsLevel", tp.TrainingsLevel);
                    command.Parameters.AddWithValue("@Motorik", tp.Motorik);
                    command.Parameters.AddWithValue("@Werteinheiten", tp.Werteinheiten);
                    command.Parameters.AddWithValue("@KraftAnteil", tp.KraftAnteil);
                    command.Parameters.AddWithValue("@KAAnteil", tp.KAAnteil);
                    command.Parameters.AddWithValue("@AusdauerAnteil", tp.AusdauerAnteil);
                    // Some parameter names differ from the properties: @AGT takes AGTAnteil,
                    // @ExtraKatAnteil takes ExtraAnteil and @ReferenzplanID takes ReferenzPlanID.
                    command.Parameters.AddWithValue("@AGT", tp.AGTAnteil);
                    command.Parameters.AddWithValue("@ExtraKatAnteil", tp.ExtraAnteil);
                    command.Parameters.AddWithValue("@ExtraKatID", tp.ExtraKatID);
                    command.Parameters.AddWithValue("@VorschauRefPlan", tp.VorschauRefPlan);
                    command.Parameters.AddWithValue("@VorschauStartDate", tp.VorschauStartDate);
                    command.Parameters.AddWithValue("@Maximalpuls", tp.Maximalpuls);
                    // Details is added with the explicit type Image instead of through
                    // AddWithValue, so its database type does not depend on the value, which
                    // matters when a null Details is sent as DBNull.Value.
                    command.Parameters.Add(new SqlParameter("@Details", SqlDbType.Image)
                    {
                        Value = (object)tp.Details ?? System.DBNull.Value
                    });

                    // 0 affected rows means this person has no configuration row yet.
                    int answer = command.ExecuteNonQuery();
                    if (answer < 1)
                    {
                        // The INSERT also lists PersonID and reuses all 22 parameters, including
                        // the typed @Details.
                        command.CommandText = string.Format(
                               "INSERT INTO \"training.TrainingsKonfiguration\" ( PersonID, ZielID, AutoPlan, ReferenzplanID, TrainingsTage, MaxBereich, " +
                               "EinschraenkungKnie, EinschraenkungRuecken, UEbungsVarianz, TrainingsLevel, Motorik, Werteinheiten, " +
                               "KraftAnteil, KAAnteil, AusdauerAnteil, AGT, ExtraKatAnteil, ExtraKatID, " +
                               "VorschauRefPlan, VorschauStartDate, Maximalpuls, Details ) " +
                               "Values(@PersonID, @ZielID, @AutoPlan, @ReferenzplanID, @TrainingsTage, @MaxBereich, " +
                               "@EinschraenkungKnie, @EinschraenkungRuecken, @UEbungsVarianz, @TrainingsLevel, @Motorik, @Werteinheiten, " +
                               "@KraftAnteil, @KAAnteil, @AusdauerAnteil, @AGT, @ExtraKatAnteil, @ExtraKatID, " +
                               "@VorschauRefPlan, @VorschauStartDate, @Maximalpuls, @Details )"
                             );
                        // If the INSERT fails, the exception is logged and false returned.
                        answer = command.ExecuteNonQuery();
                    }
                    // True when either statement wrote a row.
                    result = (answer > 0);

                }
                catch (Exception ex)
                {
                    // Logs the configuration object and the exception.
                    Log.Error(ex, "updateTrainingsKonfiguration({@Trainingskonfiguration})", tp);
                }
                finally
                {
                    // Closes only a connection this call opened.
                    if ((_dBconn != null) && (connectionOpenedByHarry == true)) _dBconn.Close();
                }
            }


            return result;
        }

    }
}
