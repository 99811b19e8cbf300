/*
 * Writes training data to a SQL Server Compact database through the shared connection _dBconn, and
 * offers two lookups that return ID-to-text dictionaries through getStringDict. Each write method
 * first checks its argument and key. It then opens the connection only if it is not already open,
 * binds the object's fields as named parameters and runs the statement. Afterwards it closes the
 * connection only if it opened it. The first three methods let the caller choose INSERT or UPDATE
 * through a DBWriteOpSelector; the other six always try UPDATE first and fall back to INSERT with
 * the same parameters when no row matched. Every write method reports success as a bool and turns
 * any exception into false.
 */
using Serilog;
using ObraNex.Data.ORM;
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderCE : SqlCeBase, IDisposable, IDBTrTInterface, ISettingsProvider
    {

        #region Training Non Query
        /// <summary>
        /// Inserts or updates one row of training.UEbersetzungen keyed by ueb.ID, as chosen by
        /// selector. It returns true once ExecuteNonQuery finishes without throwing, so an UPDATE
        /// whose ID matches no row still yields true. False comes from a null argument, an empty
        /// ID, a null _dBconn, a selector other than insert or update, or any exception.
        /// </summary>
        public bool updateUEbersetzung(UEbersetzung ueb, DBWriteOpSelector selector)
        {
            bool retVal = false;
            // Records whether this call opened the connection, so the finally block closes only a
            // connection it opened itself; a caller that opened _dBconn beforehand keeps it open
            // across several of these calls.
            bool tempOpen = false;

            if (ueb == null)
            {
                return false;
            }

            // An empty ID is rejected here, before any database work, so callers must assign the
            // key themselves even when they ask for an insert.
            if (ueb.ID == System.Guid.Empty)
            {
                return false;
            }

            // With no connection object the method does no work and returns the initial false.
            if (_dBconn != null)
            {
                try
                {
                    // Checking State rather than opening unconditionally avoids calling Open on a
                    // connection that is already open, which ADO.NET connections reject with an
                    // InvalidOperationException.
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    SqlCeCommand cmd = null;

                    // The selector only picks the SQL text; the two checks are independent and at
                    // most one of them matches a given value.
                    if (selector == DBWriteOpSelector.insert)
                    {
                        cmd = new SqlCeCommand("INSERT INTO \"training.UEbersetzungen\" (ID, Name, Bereich1, Bereich2, Bereich3, Bereich4, Bereich5) " +
                        "Values(@ID, @Name, @Bereich1, @Bereich2, @Bereich3, @Bereich4, @Bereich5)", _dBconn);

                    }
                    if (selector == DBWriteOpSelector.update)
                    {
                        cmd = new SqlCeCommand("UPDATE \"training.UEbersetzungen\" SET Name = @Name, Bereich1 = @Bereich1, Bereich2 = @Bereich2, Bereich3 = @Bereich3, Bereich4 = @Bereich4, Bereich5 = @Bereich5 " +
                                                "WHERE ID = @ID", _dBconn);
                    }

                    // Reached when selector is neither insert nor update; this return still passes
                    // through finally, so a connection opened above is closed again.
                    if (cmd == null)
                        return false;

                    if (ueb.ID == Guid.Empty)
                    {
                        ueb.ID = Guid.NewGuid();
                    }

                    cmd.Parameters.AddWithValue("@ID", ueb.ID);

                    // A null name is replaced with a fallback from Strings and written back into
                    // ueb, so the caller's object is changed even if the statement later fails.
                    if (ueb.Name == null) ueb.Name = Strings.General_UnknownÜbungsname;
                    cmd.Parameters.AddWithValue("@Name", ueb.Name);

                    // Each optional Bereich value is sent as DBNull.Value when null, which stores
                    // SQL NULL in that column.
                    if (ueb.Bereich1 == null) cmd.Parameters.AddWithValue("@Bereich1", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@Bereich1", ueb.Bereich1);

                    if (ueb.Bereich2 == null) cmd.Parameters.AddWithValue("@Bereich2", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@Bereich2", ueb.Bereich2);

                    if (ueb.Bereich3 == null) cmd.Parameters.AddWithValue("@Bereich3", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@Bereich3", ueb.Bereich3);

                    if (ueb.Bereich4 == null) cmd.Parameters.AddWithValue("@Bereich4", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@Bereich4", ueb.Bereich4);

                    if (ueb.Bereich5 == null) cmd.Parameters.AddWithValue("@Bereich5", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@Bereich5", ueb.Bereich5);

                    // The affected-row count is ignored here; any execution that does not throw
                    // counts as success.
                    cmd.ExecuteNonQuery();

                    retVal = true;
                }
                catch { ;
                }
                finally
                {
                    // The _dBconn check mirrors the outer guard. With tempOpen false, for example
                    // when the caller had already opened the connection, nothing is closed.
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }




        /// <summary>
        /// Inserts or updates one row of training.ZielDefinition keyed by zd.ID. Unlike
        /// updateUEbersetzung, success requires ExecuteNonQuery to report at least one affected
        /// row, so updating an ID that is not stored returns false.
        /// </summary>
        public bool updateZielDefinition(ZielDefinition zd, DBWriteOpSelector selector)
        {
            bool retVal = false;
            bool tempOpen = false;

            if (zd == null)
            {
                return false;
            }

            // The ID is needed both as the INSERT key and as the UPDATE match, so an empty ID ends
            // the call with false.
            if (zd.ID == Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    SqlCeCommand cmd = null;

                    if (selector == DBWriteOpSelector.insert)
                    {
                        cmd = new SqlCeCommand("INSERT INTO \"training.ZielDefinition\" (ID, Name, Beschreibung, KraftAnteil, KraftAusdauerAnteil, AusdauerAnteil, KoerperStatik, AGTAnteil, ExtraKategorieID, ExtraAnteil, System ) " +
                        "Values(@ID, @Name, @Beschreibung, @KA, @KAA, @AA, @KSA, @AGTA, @EKID, @EA, @System)", _dBconn);

                    }
                    if (selector == DBWriteOpSelector.update)
                    {
                        cmd = new SqlCeCommand("UPDATE \"training.ZielDefinition\" SET Name = @Name, Beschreibung = @Beschreibung, KraftAnteil = @KA, KraftAusdauerAnteil = @KAA, AusdauerAnteil = @AA, KoerperStatik = @KSA, AGTAnteil = @AGTA, ExtraKategorieID = @EKID, ExtraAnteil = @EA, System = @System " +
                                                "WHERE ID = @ID", _dBconn);
                    }

                    // Reached for a selector that is neither insert nor update; finally still
                    // closes a connection this call opened.
                    if (cmd == null)
                        return false;

                    // Hier die Daten herstellen - das sind die geprüften Datentypen
                    cmd.Parameters.AddWithValue("@ID", zd.ID);

                    // A null Name gets a fallback from Strings, and a null Beschreibung becomes an
                    // empty string, both written back into zd. Beschreibung is therefore stored by
                    // this method as empty text, never as NULL.
                    if (zd.Name == null) zd.Name = Strings.General_UnknownZielname;
                    cmd.Parameters.AddWithValue("@Name", zd.Name);

                    if (zd.Beschreibung == null) zd.Beschreibung = String.Empty;
                    cmd.Parameters.AddWithValue("@Beschreibung", zd.Beschreibung);

                    // The short parameter names map to columns in the SQL text: @KA to
                    // KraftAnteil, @KAA to KraftAusdauerAnteil, @AA to AusdauerAnteil, @KSA to
                    // KoerperStatik, @AGTA to AGTAnteil, @EKID to ExtraKategorieID, and @EA to
                    // ExtraAnteil, which takes the property ExtraKategorieAnteil.
                    cmd.Parameters.AddWithValue("@KA", zd.KraftAnteil);
                    cmd.Parameters.AddWithValue("@KAA", zd.KraftAusdauerAnteil);
                    cmd.Parameters.AddWithValue("@AA", zd.AusdauerAnteil);
                    cmd.Parameters.AddWithValue("@KSA", zd.KoerperStatik);
                    cmd.Parameters.AddWithValue("@AGTA", zd.AGTAnteil);
                    cmd.Parameters.AddWithValue("@EKID", zd.ExtraKategorieID);
                    cmd.Parameters.AddWithValue("@EA", zd.ExtraKategorieAnteil);
                    cmd.Parameters.AddWithValue("@System", zd.System);

                    // For an insert one row is expected. For an update the count is the number of
                    // rows matching ID, so 0 means no row with that key exists and the result is
                    // false.
                    retVal = (cmd.ExecuteNonQuery() > 0);
                }
                catch
                { ;
                }
                finally
                {
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }




        /// <summary>
        /// Inserts or updates one row of training.Sportart holding only ID and Name. It follows the
        /// same steps as updateUEbersetzung, including returning true after any ExecuteNonQuery
        /// that does not throw.
        /// </summary>
        public bool updateSportart(Sportart ueb, DBWriteOpSelector selector)
        {
            bool retVal = false;
            bool tempOpen = false;

            if (ueb == null)
            {
                return false;
            }

            if (ueb.ID == System.Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    SqlCeCommand cmd = null;

                    if (selector == DBWriteOpSelector.insert)
                    {
                        cmd = new SqlCeCommand("INSERT INTO \"training.Sportart\" (ID, Name) " +
                        "Values(@ID, @Name )", _dBconn);

                    }
                    if (selector == DBWriteOpSelector.update)
                    {
                        cmd = new SqlCeCommand("UPDATE \"training.Sportart\" SET Name = @Name " +
                                                "WHERE ID = @ID", _dBconn);
                    }

                    // Reached for a selector that is neither insert nor update; finally closes a
                    // connection opened above.
                    if (cmd == null)
                        return false;

                    if (ueb.ID == Guid.Empty)
                    {
                        ueb.ID = Guid.NewGuid();
                    }

                    cmd.Parameters.AddWithValue("@ID", ueb.ID);

                    // A null name is filled from Strings.General_UnknownÜbungsname and written
                    // back into ueb before it is bound.
                    if (ueb.Name == null) ueb.Name = Strings.General_UnknownÜbungsname;
                    cmd.Parameters.AddWithValue("@Name", ueb.Name);

                    cmd.ExecuteNonQuery();

                    retVal = true;
                }
                catch { ;
                }
                finally
                {
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }

        // Planungsrelevante Speicherroutinen

        public bool updateTrainingsPlan(TrainingsPlanTab tp)
        {
            // Saves a training plan header keyed by tp.ID as an upsert: it runs UPDATE first, and
            // if no row matched it reruns the same command as INSERT, returning true when either
            // statement touched a row.
            bool retVal = false;
            bool tempOpen = false;

            if (tp == null)
            {
                return false;
            }

            // The ID is both the WHERE key for the UPDATE and the new row's key for the INSERT, so
            // an empty ID is refused.
            if (tp.ID == Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    // The UPDATE runs first; it changes only the row with this ID and leaves the
                    // table untouched when no such row exists.
                    SqlCeCommand cmd = new SqlCeCommand(
                                            "UPDATE \"training.TrainingsPlan\" SET OwnerID = @OwnerID, Name = @Name, Beschreibung = @Beschreibung " +
                                            "WHERE ID = @ID", _dBconn);
                    
                    // Hier die Daten herstellen - das sind die geprüften Datentypen
                    cmd.Parameters.AddWithValue("@ID", tp.ID);
                    // All four parameters are bound before the first execution because the INSERT
                    // below reuses this command and its Parameters collection, changing only
                    // CommandText.
                    cmd.Parameters.AddWithValue("@OwnerID", tp.OwnerID);

                    // Name gets a fallback from Strings and Beschreibung becomes empty text when
                    // null; both are written back into tp.
                    if (tp.Name == null) tp.Name = Strings.General_UnknownTrainingsplanname;
                    cmd.Parameters.AddWithValue("@Name", tp.Name);

                    if (tp.Beschreibung == null) tp.Beschreibung = String.Empty;
                    cmd.Parameters.AddWithValue("@Beschreibung", tp.Beschreibung);
            
                    // Worked trace: on the first save of a new plan, UPDATE returns 0, the INSERT
                    // runs and returns 1, and the result is true. On a later save of the same ID,
                    // UPDATE returns 1, the INSERT is skipped, and the result is again true.
                    int rowsAffected = cmd.ExecuteNonQuery();

                    // Keine Rows wurde verändert: War noch nicht da
                    if (rowsAffected < 1)
                    {
                        // String.Format is given no format items here and returns the joined SQL
                        // text. The parameter names match those already added, so the INSERT
                        // receives the same ID, OwnerID, Name and Beschreibung.
                        cmd.CommandText = String.Format("INSERT INTO \"training.TrainingsPlan\" (ID, OwnerID, Name, Beschreibung ) " +
                        "Values(@ID, @OwnerID, @Name, @Beschreibung)");

                        rowsAffected = cmd.ExecuteNonQuery();
                    }
                    // If the INSERT also adds no row, rowsAffected stays 0 and the method returns
                    // false; an exception from either statement instead ends in the catch block
                    // with false.
                    retVal = (rowsAffected > 0);
                }
                catch
                {
                    // The exception is discarded, so callers only see false and get no detail
                    // about what went wrong.
                    ;
                }
                finally
                {
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Saves one entry linking a training unit to a plan. The entry is identified by the pair
        /// TrainingsPlanID and TrainingsEinheitId rather than a single ID. Only Tag and Reihenfolge
        /// can change, since the SET writes both key columns with the same values they are matched
        /// on.
        /// </summary>
        public bool updateTrainingsPlanList(TrainingsPlanListTab tp)
        {
            bool retVal = false;
            bool tempOpen = false;

            if (tp == null)
            {
                return false;
            }

            // Both halves of the composite key must be non-empty; if either one is empty the
            // method returns false without touching the database.
            if (tp.TrainingsEinheitId == Guid.Empty || tp.TrainingsPlanID == Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    SqlCeCommand cmd = null;

                        
                    // The WHERE clause needs both IDs to match, so an entry for the same unit
                    // under a different plan is a separate row and is not changed here.
                    cmd = new SqlCeCommand("UPDATE \"training.TrainingsPlanList\"  SET TrainingsPlanID = @TrainingsPlanID, TrainingsEinheitID= @TrainingsEinheitID, Tag = @Tag, Reihenfolge = @Reihenfolge " +
                                        "WHERE TrainingsPlanID = @TrainingsPlanID AND TrainingsEinheitID = @TrainingsEinheitID", _dBconn);


                    // Hier die Daten herstellen - das sind die geprüften Datentypen
                    cmd.Parameters.AddWithValue("@TrainingsPlanID", tp.TrainingsPlanID);
                    cmd.Parameters.AddWithValue("@TrainingsEinheitID", tp.TrainingsEinheitId);
                    cmd.Parameters.AddWithValue("@Tag", tp.Tag);
                    cmd.Parameters.AddWithValue("@Reihenfolge", tp.Reihenfolge);

                    // Example: saving unit U in plan P with Tag 3 and Reihenfolge 2 updates the
                    // stored (P, U) row if there is one. Otherwise UPDATE returns 0, and the
                    // INSERT below adds a row with P, U, 3 and 2.
                    int rowsAffected = cmd.ExecuteNonQuery();

                    // Keine Rows wurde verändert: War noch nicht da
                    if (rowsAffected < 1)
                    {
                        // The INSERT reuses the four parameters bound above, so Tag and
                        // Reihenfolge go into the new row as given.
                        cmd.CommandText = String.Format("INSERT INTO \"training.TrainingsPlanList\" (TrainingsPlanID, TrainingsEinheitID, Tag, Reihenfolge ) " +
                        "Values(@TrainingsPlanID, @TrainingsEinheitID, @Tag, @Reihenfolge )", _dBconn);

                        rowsAffected = cmd.ExecuteNonQuery();
                    }
                    retVal = rowsAffected > 0;
                }
                catch
                {
                    ;
                }
                finally
                {
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }


        /// <summary>
        /// Saves a training phase plan keyed by tp.ID with the same UPDATE-then-INSERT steps as
        /// updateTrainingsPlan, so a new ID is inserted and a known ID is overwritten.
        /// </summary>
        public bool updateTrainingsPhasePlan(TrainingPhasePlanTab tp)
        {
            bool retVal = false;
            bool tempOpen = false;

            if (tp == null)
            {
                return false;
            }

            if (tp.ID == Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand(
                                            "UPDATE \"training.TrainingsPhasePlan\" SET PersonID = @PersonID, Name = @Name, PhasenArt = @PhasenArt " +
                                            "WHERE ID = @ID", _dBconn);

                    // Hier die Daten herstellen - das sind die geprüften Datentypen
                    cmd.Parameters.AddWithValue("@ID", tp.ID);
                    // The property PhaseKind is stored in the column PhasenArt.
                    cmd.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    cmd.Parameters.AddWithValue("@PhasenArt", tp.PhaseKind);


                    // A null name gets a fallback from Strings and is written back into tp before
                    // it is bound.
                    if (tp.Name == null) tp.Name = Strings.General_UnknownTrainingsphasenname;
                    cmd.Parameters.AddWithValue("@Name", tp.Name);

                    int rowsAffected = cmd.ExecuteNonQuery();

                    // Keine Rows wurde verändert: War noch nicht da
                    if (rowsAffected < 1)
                    {
                        // The INSERT lists the same four columns and reuses the bound values, so a
                        // new row gets exactly what the UPDATE would have written.
                        cmd.CommandText = String.Format("INSERT INTO \"training.TrainingsPhasePlan\" (ID, PersonID, Name, PhasenArt ) " +
                                                        "Values(@ID, @PersonID, @Name, @PhasenArt )");

                        rowsAffected = cmd.ExecuteNonQuery();
                    }
                    retVal = (rowsAffected > 0);
                }
                catch
                {
                    ;
                }
                finally
                {
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }


        /// <summary>
        /// Saves the per-person training configuration, keeping one row per PersonID. PersonID is
        /// the only key used in the WHERE clause, and this method neither reads nor writes a
        /// separate ID column.
        /// </summary>
        public bool updateTrainingsKonfiguration(TrainingsKonfigurationTab tp)
        {
            bool retVal = false;
            bool tempOpen = false;

            if (tp == null)
            {
                return false;
            }

            // PersonID is the match key for the UPDATE and a column of the INSERT, so an empty
            // value is refused.
            if (tp.PersonID == Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    // The SET list, the INSERT column list further down and the AddWithValue calls
                    // must stay in step. Adding a column means adding it in all three places with
                    // the same parameter name.
                    SqlCeCommand cmd = new SqlCeCommand("UPDATE \"training.TrainingsKonfiguration\" SET " +
                                                        "ZielID = @ZielID, " +
                                                        "AutoPlan = @AutoPlan, " +
                                                        "ReferenzplanID = @ReferenzplanID, " +
                                                        "TrainingsTage = @TrainingsTage, " +
                                                        "MaxBereich = @MaxBereich, " +
                                                        "EinschraenkungKnie = @EinschraenkungKnie, " +
                                                        "EinschraenkungRuecken = @EinschraenkungRuecken, " +
                                                        "UEbungsVarianz = @UEbungsVarianz, " +
                                                        "TrainingsLevel = @TrainingsLevel,  " +
                                                        "Motorik = @Motorik, " +
                                                        "Werteinheiten = @Werteinheiten, " +
                                                        "KraftAnteil = @KraftAnteil, " +
                                                        "KAAnteil = @KAAnteil, " +
                                                        "AusdauerAnteil = @AusdauerAnteil, " +
                                                        "AGT = @AGT, " +
                                                        "ExtraKatAnteil = @ExtraKatAnteil, " +
                                                        "ExtraKatID = @ExtraKatID, " +
                                                        "VorschauRefPlan = @VorschauRefPlan, " +
                                                        "VorschauStartDate = @VorschauStartDate, " +
                                                        "Maximalpuls = @Maximalpuls, " +
                                                        "Details = @Details " +
                                                        "WHERE PersonID = @PersonID", _dBconn);

                    // Hier die Daten herstellen - das sind die geprüften Datentypen

                    cmd.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    cmd.Parameters.AddWithValue("@ZielID", tp.ZielID);
                    cmd.Parameters.AddWithValue("@AutoPlan", tp.AutoPlan);
                    
                    // Some property names differ from their parameters: ReferenzPlanID feeds
                    // @ReferenzplanID, UebungsVarianz feeds @UEbungsVarianz, AGTAnteil feeds @AGT,
                    // and ExtraAnteil feeds @ExtraKatAnteil.
                    cmd.Parameters.AddWithValue("@ReferenzplanID", tp.ReferenzPlanID);
                    cmd.Parameters.AddWithValue("@TrainingsTage", tp.TrainingsTage);
                    cmd.Parameters.AddWithValue("@MaxBereich", tp.MaxBereich);
                    cmd.Parameters.AddWithValue("@EinschraenkungKnie", tp.EinschraenkungKnie);
                    cmd.Parameters.AddWithValue("@EinschraenkungRuecken", tp.EinschraenkungRuecken);
                    cmd.Parameters.AddWithValue("@UEbungsVarianz", tp.UebungsVarianz);
                    cmd.Parameters.AddWithValue("@TrainingsLevel", tp.TrainingsLevel);
                    cmd.Parameters.AddWithValue("@Motorik", tp.Motorik);
                    cmd.Parameters.AddWithValue("@Werteinheiten", tp.Werteinheiten);
                    cmd.Parameters.AddWithValue("@KraftAnteil", tp.KraftAnteil);
                    cmd.Parameters.AddWithValue("@KAAnteil", tp.KAAnteil);
                    cmd.Parameters.AddWithValue("@AusdauerAnteil", tp.AusdauerAnteil);
                    cmd.Parameters.AddWithValue("@AGT", tp.AGTAnteil);
                    cmd.Parameters.AddWithValue("@ExtraKatAnteil", tp.ExtraAnteil);
                    cmd.Parameters.AddWithValue("@ExtraKatID", tp.ExtraKatID);
                    cmd.Parameters.AddWithValue("@VorschauRefPlan", tp.VorschauRefPlan);
                    cmd.Parameters.AddWithValue("@VorschauStartDate", tp.VorschauStartDate);
                    cmd.Parameters.AddWithValue("@Maximalpuls", tp.Maximalpuls);
                    // Details is the only value in this method turned into SQL NULL when null. The
                    // cast to object is what gives the two operands of ?? a common type.
                    cmd.Parameters.AddWithValue("@Details", tp.Details ?? (object)DBNull.Value);

                    // With PersonID as key, the UPDATE changes only that person's row. Zero rows
                    // means the person has no configuration yet, and the INSERT below creates it
                    // with all 22 bound values.
                    int rowsAffected = cmd.ExecuteNonQuery();

                    if (rowsAffected < 1)
                    {
                        cmd.CommandText = String.Format("INSERT INTO \"training.TrainingsKonfiguration\" ( " +
                                                        "PersonID, ZielID, AutoPlan, ReferenzplanID, TrainingsTage, MaxBereich, EinschraenkungKnie, EinschraenkungRuecken, UEbungsVarianz, TrainingsLevel, Motorik, Werteinheiten, KraftAnteil, KAAnteil, AusdauerAnteil, AGT, ExtraKatAnteil, ExtraKatID, VorschauRefPlan, VorschauStartDate, Maximalpuls, Details " +
                                                        ") Values(@PersonID, @ZielID, @AutoPlan, @ReferenzplanID, @TrainingsTage, @MaxBereich, @EinschraenkungKnie, @EinschraenkungRuecken, @UEbungsVarianz, @TrainingsLevel, @Motorik, @Werteinheiten, @KraftAnteil, @KAAnteil, @AusdauerAnteil, @AGT, @ExtraKatAnteil, @ExtraKatID, @VorschauRefPlan, @VorschauStartDate, @Maximalpuls, @Details )");

                        rowsAffected = cmd.ExecuteNonQuery();
                    }
                    retVal = (rowsAffected > 0);
                }
                catch
                {
                    ;
                }
                finally
                {
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }



        /// <summary>
        /// Saves one set of target training settings keyed by tp.ID, running UPDATE first and
        /// INSERT when no row matched. Besides ID, 24 further columns are written on every save.
        /// </summary>
        public bool updateSollTrainingsVorgaben(SollTrainingsVorgabenTab tp)
        {
            bool retVal = false;
            bool tempOpen = false;

            if (tp == null)
            {
                return false;
            }

            if (tp.ID == Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand(
                                            "UPDATE \"training.SollTrainingVorgaben\" SET " +
                                                "PersonID = @PersonID, " +
                                                "ZielID= @ZielID, " +
                                                "gueltigVon = @gueltigVon, " +
                                                "gueltigBis = @gueltigBis, " +
                                                "BasisWE = @BasisWE, " +
                                                "ZyklusAnpassung = @ZyklusAnpassung, " +
                                                "TestAnpassung = @TestAnpassung, " +
                                                "SollKraftAnteil = @SollKraftAnteil, " +
                                                "SollKAAnteil = @SollKAAnteil, " +
                                                "SollAusdauerAnteil = @SollAusdauerAnteil, " +
                                                "SollAGTAnteil = @SollAGTAnteil, " +
                                                "SollExtraAnteil = @SollExtraAnteil, " +
                                                "SollExtraKatID = @SollExtraKatID, " +
                                                "Widerstand1 = @Widerstand1, " +
                                                "Widerstand2 = @Widerstand2, " +
                                                "Widerstand3 = @Widerstand3, " +
                                                "Widerstand4 = @Widerstand4, " +
                                                "TrustLevel = @TrustLevel, " +
                                                "Wochentext = @Wochentext, " +
                                                "Entwicklung = @Entwicklung, " +
                                                "TestSuiteID = @TestSuiteID, " +
                                                "Manuell = @Manuell, " +
                                                "TrainingsTage = @TrainingsTage, " +
                                                "Details = @Details " +
                                        "WHERE ID = @ID", _dBconn);

                    // Hier die Daten herstellen - das sind die geprüften Datentypen
                    cmd.Parameters.AddWithValue("@ID", tp.ID);
                    // PersonID, ZielID and the validity dates are rewritten on every save, so an
                    // UPDATE can move an existing ID to another person, goal or period.
                    cmd.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    cmd.Parameters.AddWithValue("@ZielID", tp.ZielID);
                    cmd.Parameters.AddWithValue("@gueltigVon", tp.GueltigVon);
                    cmd.Parameters.AddWithValue("@gueltigBis", tp.GueltigBis);
                    cmd.Parameters.AddWithValue("@BasisWE", tp.BasisWE);
                    cmd.Parameters.AddWithValue("@ZyklusAnpassung", tp.ZyklusAnpassung);
                    cmd.Parameters.AddWithValue("@TestAnpassung", tp.TestAnpassung);
                    cmd.Parameters.AddWithValue("@SollKraftAnteil", tp.SollKraftAnteil);
                    cmd.Parameters.AddWithValue("@SollKAAnteil", tp.SollKAAnteil);
                    cmd.Parameters.AddWithValue("@SollAusdauerAnteil", tp.SollAusdauerAnteil);
                    cmd.Parameters.AddWithValue("@SollAGTAnteil", tp.SollAGTAnteil);
                    cmd.Parameters.AddWithValue("@SollExtraAnteil", tp.SollExtraAnteil);
                    cmd.Parameters.AddWithValue("@SollExtraKatID", tp.SollExtraKatID);
                    cmd.Parameters.AddWithValue("@Widerstand1", tp.Widerstand1);
                    cmd.Parameters.AddWithValue("@Widerstand2", tp.Widerstand2);
                    cmd.Parameters.AddWithValue("@Widerstand3", tp.Widerstand3);
                    cmd.Parameters.AddWithValue("@Widerstand4", tp.Widerstand4);
                    cmd.Parameters.AddWithValue("@TrustLevel", tp.TrustLevel);
                    // WochenText and Details are the two values stored as SQL NULL when null; all
                    // other properties are bound as they are.
                    cmd.Parameters.AddWithValue("@Wochentext", (object)tp.WochenText ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Entwicklung", tp.Entwicklung);
                    cmd.Parameters.AddWithValue("@TestSuiteID", tp.TestSuiteID);
                    cmd.Parameters.AddWithValue("@Manuell", tp.Manuell);
                    cmd.Parameters.AddWithValue("@TrainingsTage", tp.TrainingsTage);
                    cmd.Parameters.AddWithValue("@Details", tp.Details ?? (object)DBNull.Value);
       
                    int rowsAffected = cmd.ExecuteNonQuery();

                    // Keine Rows wurde verändert: War noch nicht da
                    if (rowsAffected < 1)
                    {
                        // The INSERT reuses all 25 bound parameters, so a new row receives the
                        // same values the UPDATE would have written.
                        cmd.CommandText = String.Format("INSERT INTO \"training.SollTrainingVorgaben\" (ID, PersonID, ZielID, gueltigVon, gueltigBis, BasisWE, ZyklusAnpassung, TestAnpassung, SollKraftAnteil, SollKAAnteil, SollAusdauerAnteil, SollAGTAnteil, SollExtraAnteil, SollExtraKatID, Widerstand1, Widerstand2, Widerstand3, Widerstand4, TrustLevel, Wochentext, Entwicklung, TestSuiteID, Manuell, TrainingsTage, Details " +
                                                        ") Values(@ID, @PersonID, @ZielID, @gueltigVon, @gueltigBis, @BasisWE, @ZyklusAnpassung, @TestAnpassung, @SollKraftAnteil, @SollKAAnteil, @SollAusdauerAnteil, @SollAGTAnteil, @SollExtraAnteil, @SollExtraKatID, @Widerstand1, @Widerstand2, @Widerstand3, @Widerstand4, @TrustLevel, @Wochentext, @Entwicklung, @TestSuiteID, @Manuell, @TrainingsTage, @Details ) ");

                        rowsAffected = cmd.ExecuteNonQuery();
                    }
                    // True when either the UPDATE or the INSERT touched a row.
                    retVal = rowsAffected > 0;
                }
                catch
                {
                    ;
                }
                finally
                {
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Saves a week plan within a phase, keyed by tp.ID, with UPDATE first and INSERT when no
        /// row matched. Dauer goes to the column dauer and WeAnpassung to WEAnpassung.
        /// </summary>
        public bool updatePhaseWeekPlan(TrainingPhaseWeekPlanTab tp)
        {
            bool retVal = false;
            bool tempOpen = false;

            if (tp == null)
            {
                return false;
            }

            if (tp.ID == Guid.Empty)
            {
                return false;
            }

            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        tempOpen = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand(
                                            "UPDATE \"training.PhaseWeekPlan\" SET PersonID = @PersonID, PhaseID= @PhaseID, StartDate = @StartDate, dauer = @dauer, WochenText = @WochenText, WEAnpassung = @WEAnpassung, Entwicklung = @Entwicklung " +
                                        "WHERE ID = @ID", _dBconn);


                    // Hier die Daten herstellen - das sind die geprüften Datentypen
                    cmd.Parameters.AddWithValue("@ID", tp.ID);
                    cmd.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    cmd.Parameters.AddWithValue("@PhaseID", tp.PhaseID);
                    cmd.Parameters.AddWithValue("@StartDate", tp.StartDate);
                    cmd.Parameters.AddWithValue("@dauer", tp.Dauer);
                    // WochenText is sent as SQL NULL when null; the cast to object lets ?? combine
                    // it with DBNull.Value.
                    cmd.Parameters.AddWithValue("@WochenText", (object)tp.WochenText ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@WEAnpassung", tp.WeAnpassung);
                    cmd.Parameters.AddWithValue("@Entwicklung", tp.Entwicklung);
                    
                    // Example: for a week plan whose ID is already stored, UPDATE returns 1 and
                    // the method returns true without inserting. For a new ID it returns 0, the
                    // INSERT adds the row, and the result is again true.
                    int rowsAffected = cmd.ExecuteNonQuery();

                    // Keine Rows wurde verändert: War noch nicht da
                    if (rowsAffected < 1)
                    {
                        // Same eight columns and parameters as the UPDATE, reused from the
                        // command's existing Parameters collection.
                        cmd.CommandText = String.Format("INSERT INTO \"training.PhaseWeekPlan\" (ID, PersonID, PhaseID, StartDate, dauer, WochenText, WEAnpassung, Entwicklung ) " +
                                                        "Values(@ID, @PersonID, @PhaseID, @StartDate, @dauer, @WochenText, @WEAnpassung, @Entwicklung ) ");

                        rowsAffected = cmd.ExecuteNonQuery();
                    }
                    retVal = rowsAffected > 0;
                }
                catch
                {
                    ;
                }
                finally
                {
                    if ((_dBconn != null) && (tempOpen))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }


        #endregion


        #region Training Lookup




        /// <summary>
        /// Returns the entries of training.Ausfuehrung keyed by Guid by passing the table name to
        /// getStringDict, which builds the dictionary.
        /// </summary>
        public Dictionary<System.Guid, string> getAusführung()
        { 
            return getStringDict("training.Ausfuehrung");
        }

        /// <summary>
        /// Same as getAusführung, for the table training.Geraet.
        /// </summary>
        public Dictionary<Guid, string> getGeraet()
        {
            return getStringDict("training.Geraet");
        }


        #endregion
    }
}
