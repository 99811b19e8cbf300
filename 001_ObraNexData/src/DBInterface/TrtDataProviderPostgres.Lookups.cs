/*
 * Reads the training lookup tables (categories, sports, load zones, appointment types, training
 * areas, training units and plain name tables) and upserts two training tables. Each method
 * follows the same pattern: it returns a default when `_dBconn` is null, calls
 * `EnsureThatConnectionIsOpen`, fills a `DataTable` or runs a command, and maps the rows. In
 * `finally`, it closes the connection only when that call returned true. Errors are logged and
 * swallowed, so callers receive an empty, partial or null result instead of an exception. Row
 * mapping is often delegated to static converters on `TrtDataProviderSQLServer`, while the simple
 * name tables go through `getStringDict`.
 */
using Serilog;
using ObraNex.Data.ORM;
using System;
using Npgsql;
using NpgsqlTypes;
using System.Collections.Generic;
using System.Data;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderPostgres
    {
        /// <summary>
        /// Saves target training presets as an upsert: it first updates the row with `tp.ID`, and
        /// inserts it when nothing was updated. Returns true when either statement affected a row.
        /// It returns false for a null `tp`, an empty ID, no connection, or any logged error.
        /// </summary>
        public bool updateSollTrainingsVorgaben(SollTrainingsVorgabenTab tp)
        {
            bool rSucc = false;
            bool openOK = false;
            if (tp == null) { return(false); }
            // An empty ID is rejected because it would be used both as the `WHERE` key and as the
            // primary key of an insert.
            if (tp.ID == System.Guid.Empty) { return (false); }
            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();                    

                    NpgsqlCommand updateCommand = new NpgsqlCommand("UPDATE \"training.solltrainingvorgaben\" SET PersonID = @PersonID, ZielID= @ZielID, gueltigVon = @gueltigVon, gueltigBis = @gueltigBis, BasisWE = @BasisWE, ZyklusAnpassung = @ZyklusAnpassung, TestAnpassung = @TestAnpassung, SollKraftAnteil = @SollKraftAnteil, SollKAAnteil = @SollKAAnteil, SollAusdauerAnteil = @SollAusdauerAnteil, SollAGTAnteil = @SollAGTAnteil, SollExtraAnteil = @SollExtraAnteil, SollExtraKatID = @SollExtraKatID, Widerstand1 = @Widerstand1, Widerstand2 = @Widerstand2, Widerstand3 = @Widerstand3, Widerstand4 = @Widerstand4, TrustLevel = @TrustLevel, Wochentext = @Wochentext, Entwicklung = @Entwicklung, TestSuiteID = @TestSuiteID, Manuell = @Manuell, TrainingsTage = @TrainingsTage, Details = @Details WHERE ID = @ID", _dBconn);
                    updateCommand.Parameters.AddWithValue("@ID", tp.ID);
                    updateCommand.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    updateCommand.Parameters.AddWithValue("@ZielID", tp.ZielID);
                    updateCommand.Parameters.AddWithValue("@gueltigVon", tp.GueltigVon);
                    updateCommand.Parameters.AddWithValue("@gueltigBis", tp.GueltigBis);
                    updateCommand.Parameters.AddWithValue("@BasisWE", tp.BasisWE);
                    updateCommand.Parameters.AddWithValue("@ZyklusAnpassung", tp.ZyklusAnpassung);
                    updateCommand.Parameters.AddWithValue("@TestAnpassung", tp.TestAnpassung);
                    updateCommand.Parameters.AddWithValue("@SollKraftAnteil", tp.SollKraftAnteil);
                    updateCommand.Parameters.AddWithValue("@SollKAAnteil", tp.SollKAAnteil);
                    updateCommand.Parameters.AddWithValue("@SollAusdauerAnteil", tp.SollAusdauerAnteil);
                    updateCommand.Parameters.AddWithValue("@SollAGTAnteil", tp.SollAGTAnteil);
                    updateCommand.Parameters.AddWithValue("@SollExtraAnteil", tp.SollExtraAnteil);
                    updateCommand.Parameters.AddWithValue("@SollExtraKatID", tp.SollExtraKatID);
                    updateCommand.Parameters.AddWithValue("@Widerstand1", tp.Widerstand1);
                    updateCommand.Parameters.AddWithValue("@Widerstand2", tp.Widerstand2);
                    updateCommand.Parameters.AddWithValue("@Widerstand3", tp.Widerstand3);
                    updateCommand.Parameters.AddWithValue("@Widerstand4", tp.Widerstand4);
                    updateCommand.Parameters.AddWithValue("@TrustLevel", tp.TrustLevel);
                    // A null week text is stored as SQL NULL. The `(object)` cast allows the `??`
                    // between a string and `DBNull`.
                    updateCommand.Parameters.AddWithValue("@Wochentext", (object)tp.WochenText ?? DBNull.Value);
                    updateCommand.Parameters.AddWithValue("@Entwicklung", tp.Entwicklung);
                    updateCommand.Parameters.AddWithValue("@TestSuiteID", tp.TestSuiteID);
                    updateCommand.Parameters.AddWithValue("@Manuell", tp.Manuell);
                    updateCommand.Parameters.AddWithValue("@TrainingsTage", tp.TrainingsTage);
                    // Details are bound explicitly as `Bytea`, and null becomes `DBNull.Value`.
                    // The parameter is added through `Add(...)`, and its value is set on the
                    // returned parameter.
                    updateCommand.Parameters.Add(new NpgsqlParameter("@Details", NpgsqlDbType.Bytea)).Value = tp.Details == null ? System.DBNull.Value : (object)tp.Details;

                    int nrofAffectedRows = updateCommand.ExecuteNonQuery();
                    // The UPDATE and the INSERT share one command object, so every parameter bound
                    // above is reused by the INSERT text and the columns must keep the same
                    // parameter names.
                    if (nrofAffectedRows < 1)
                    {
                        updateCommand.CommandText = String.Format("INSERT INTO \"training.solltrainingvorgaben\" (ID, PersonID, ZielID, gueltigVon, gueltigBis, BasisWE, ZyklusAnpassung, TestAnpassung, SollKraftAnteil, SollKAAnteil, SollAusdauerAnteil, SollAGTAnteil, SollExtraAnteil, SollExtraKatID, Widerstand1, Widerstand2, Widerstand3, Widerstand4, TrustLevel, Wochentext, Entwicklung, TestSuiteID, Manuell, TrainingsTage, Details ) Values(@ID, @PersonID, @ZielID, @gueltigVon, @gueltigBis, @BasisWE, @ZyklusAnpassung, @TestAnpassung, @SollKraftAnteil, @SollKAAnteil, @SollAusdauerAnteil, @SollAGTAnteil, @SollExtraAnteil, @SollExtraKatID, @Widerstand1, @Widerstand2, @Widerstand3, @Widerstand4, @TrustLevel, @Wochentext, @Entwicklung, @TestSuiteID, @Manuell, @TrainingsTage, @Details ) ");
                        nrofAffectedRows = updateCommand.ExecuteNonQuery();
                    }
                    // Example: an existing row gives 1 from the UPDATE, so this returns true. A
                    // new ID gives 0 from the UPDATE, then 1 from the INSERT. A failing INSERT,
                    // for example from a constraint violation, is caught and leaves false.
                    rSucc = (nrofAffectedRows > 0);                    
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "updateSollTrainingsVorgaben({@Vorgaben})", tp);
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return rSucc;
        }
        /// <summary>
        /// Upserts one phase week plan in the same way as `updateSollTrainingsVorgaben`: it runs
        /// the UPDATE by ID and, when zero rows change, runs the INSERT with the same bound
        /// parameters. Returns true when one of them affected a row, and false for a null plan, an
        /// empty ID, no connection or a logged error.
        /// </summary>
        public bool updatePhaseWeekPlan(TrainingPhaseWeekPlanTab tp)
        {
            bool rSucc = false;
            bool openOK = false;
            if (tp == null) { return (false); }
            if (tp.ID == System.Guid.Empty) { return (false); }
            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();                  

                    NpgsqlCommand updateCommand = new NpgsqlCommand("UPDATE \"training.phaseweekplan\" SET PersonID = @PersonID, PhaseID= @PhaseID, StartDate = @StartDate, dauer = @dauer, WochenText = @WochenText, WEAnpassung = @WEAnpassung, Entwicklung = @Entwicklung WHERE ID = @ID", _dBconn);
                    updateCommand.Parameters.AddWithValue("@ID", tp.ID);
                    updateCommand.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    updateCommand.Parameters.AddWithValue("@PhaseID", tp.PhaseID);
                    updateCommand.Parameters.AddWithValue("@StartDate", tp.StartDate);
                    updateCommand.Parameters.AddWithValue("@dauer", tp.Dauer);
                    // A null week text is written as SQL NULL instead of failing the parameter
                    // binding.
                    updateCommand.Parameters.AddWithValue("@WochenText", (object)tp.WochenText ?? DBNull.Value);
                    updateCommand.Parameters.AddWithValue("@WEAnpassung", tp.WeAnpassung);
                    updateCommand.Parameters.AddWithValue("@Entwicklung", tp.Entwicklung);

                    int nrofAffectedRows = updateCommand.ExecuteNonQuery();
                    if (nrofAffectedRows < 1)
                    {
                        // Changing this column list requires matching parameters above, because
                        // the INSERT runs on the already parameterised update command.
                        updateCommand.CommandText = String.Format("INSERT INTO \"training.phaseweekplan\" (ID, PersonID, PhaseID, StartDate, dauer, WochenText, WEAnpassung, Entwicklung ) Values(@ID, @PersonID, @PhaseID, @StartDate, @dauer, @WochenText, @WEAnpassung, @Entwicklung ) ");
                        nrofAffectedRows = updateCommand.ExecuteNonQuery();
                    }
                    rSucc = (nrofAffectedRows > 0);                    
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "updatePhaseWeekPlanTab({@Plan})", tp);
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return rSucc;
        }

        /// <summary>
        /// Each of these name lookups returns the id-to-name map of one table through
        /// `getStringDict`. The entries follow that table's `Name` column order, and an empty map
        /// is returned when there is no connection.
        /// </summary>
        public Dictionary<System.Guid, string> getAusführung()
        {
            return getStringDict("training.ausfuehrung");
        }

        public Dictionary<System.Guid, string> getGeraet()
        {
            return getStringDict("training.geraet");
        }

        /// <summary>
        /// Loads all categories ordered by name, keyed by their ID. Each row is converted by
        /// `TrtDataProviderSQLServer.ToKategorien`, and rows it returns null for are left out.
        /// </summary>
        public Dictionary<System.Guid, Kategorien> getKategorien()
        {
            Dictionary<System.Guid, Kategorien> ret = new Dictionary<Guid, Kategorien>();
            bool openOK = false;
            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter("SELECT * FROM \"training.kategorien\" ORDER BY \"name\"", _dBconn);
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null)
                    {
                        // `ret` is replaced before the loop. On an exception, the dictionary
                        // returned holds the categories added up to the failing row.
                        ret = new Dictionary<Guid, Kategorien>();
                        Kategorien k = null;
                        System.Data.DataRow dr = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            k = TrtDataProviderSQLServer.ToKategorien(dr);
                            // `Add` throws on a repeated ID. That ends the loop, is logged, and
                            // returns the partial map.
                            if (k != null) ret.Add(k.ID, k);                            
                        }
                        ResDt.Dispose();
                        ResDt = null;
                    }
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getKategorien()");
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the category with this ID, or null when there is no connection, no matching row,
        /// or an error. Only the first row of the result is converted.
        /// </summary>
        public Kategorien getKategorien(System.Guid ID)
        {
            bool openOK = false;
            Kategorien ret = null;

            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM \"training.kategorien\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ResDt.Rows[0];
                        ret = TrtDataProviderSQLServer.ToKategorien(dr);
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    // Returning inside `try` still runs `finally`, so the connection is closed on
                    // this path too.
                    return ret;
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getKategorien({ID})", ID);
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        public Dictionary<System.Guid, string> getMotorik()
        {
            return getStringDict("training.motorik");
        }

        /// <summary>
        /// Builds the sports map directly from the first two columns instead of through a
        /// converter. Column 0 is the `Guid` key and column 1 the name. Rows are not sorted, and
        /// rows with a NULL ID are skipped.
        /// </summary>
        public Dictionary<System.Guid, Sportart> getSportart()
        {
            Dictionary<System.Guid, Sportart> ret = new Dictionary<Guid, Sportart>();
            bool openOK = false;
            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter("SELECT * FROM \"training.sportart\"", _dBconn);
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null)
                    {
                        ret = new Dictionary<Guid, Sportart>();
                        System.Data.DataRow dr = null;
                        Sportart temp = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
                            {
                                temp = new Sportart();
                                temp.ID = (System.Guid)dr[0];
                                if (dr[1] != DBNull.Value)
                                {
                                    temp.Name = (string)dr[1];
                                }
                                else
                                {
                                    // A NULL name is replaced with the
                                    // `Strings.General_UnknownSportartname` text, so every
                                    // returned entry has a name.
                                    temp.Name = Strings.General_UnknownSportartname;
                                }
                                // A repeated ID throws here, which is logged, and the entries
                                // added so far are returned.
                                ret.Add(temp.ID, temp);
                            }
                        }
                        ResDt.Dispose();
                        ResDt = null;
                    }
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getSportart()");
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns one sport by ID, or null. Unlike the list overload, this one converts the first
        /// row through `TrtDataProviderSQLServer.ToSportart` instead of mapping the columns here.
        /// </summary>
        public Sportart getSportart(System.Guid ID)
        {
            bool openOK = false;
            Sportart ret = null;

            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM \"training.sportart\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ResDt.Rows[0];
                        ret = TrtDataProviderSQLServer.ToSportart(dr);
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    return ret;
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getSportart({ID})", ID);
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads all load zones without ordering and keys them by ID. Each row is converted by
        /// `TrtDataProviderSQLServer.ToBelastungsbereich`; null results are skipped, and a repeated
        /// ID ends the load with a partial map.
        /// </summary>
        public Dictionary<System.Guid, Belastungsbereich> getBelastungsbereich()
        {
            Dictionary<System.Guid, Belastungsbereich> ret = new Dictionary<Guid, Belastungsbereich>();
            bool openOK = false;
            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter("SELECT * FROM \"training.belastungsbereich\"", _dBconn);
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null)
                    {
                        ret = new Dictionary<Guid, Belastungsbereich>();
                        Belastungsbereich k = null;
                        System.Data.DataRow dr = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            k = TrtDataProviderSQLServer.ToBelastungsbereich(dr);
                            if (k != null) ret.Add(k.ID, k);
                        }
                        ResDt.Dispose();
                        ResDt = null;
                    }
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getBelastungsbereich()");
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the load zone with this ID from the first matching row, or null when there is no
        /// connection, no row, or an error.
        /// </summary>
        public Belastungsbereich getBelastungsbereich(System.Guid ID)
        {
            bool openOK = false;
            Belastungsbereich ret = null;

            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM \"training.belastungsbereich\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ResDt.Rows[0];
                        ret = TrtDataProviderSQLServer.ToBelastungsbereich(dr);
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    return ret;
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getBelastungsbereich({ID})", ID);
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps appointment type IDs to their names from columns 0 and 1, without ordering. Rows
        /// with a NULL ID are skipped.
        /// </summary>
        public Dictionary<System.Guid, string> getTerminType()
        {
            Dictionary<System.Guid, string> ret = new Dictionary<Guid, string>();
            bool openOK = false;
            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter("SELECT * FROM \"training.termintype\"", _dBconn);
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null)
                    {
                        ret = new Dictionary<Guid, string>();
                        System.Data.DataRow dr = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
                            {
                                // A NULL name in column 1 makes the string cast throw, as does a
                                // repeated ID. Either case is logged and leaves the map filled up
                                // to that row.
                                ret.Add((System.Guid)dr[0], (string)dr[1]);
                            }
                        }
                        ResDt.Dispose();
                        ResDt = null;
                    }
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getTerminType()");
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the training areas ordered by their integer ID. Unlike the other lookups, the
        /// result stays null when there is no connection or the query fails, so callers must check
        /// for null.
        /// </summary>
        public List<Trainingsbereich> getTrainingsBereiche()
        {
            List<Trainingsbereich> ret = null;
            bool openOK = false;

            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter("SELECT * FROM \"training.trainingsbereiche\" ORDER BY ID", _dBconn);
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null)
                    {
                        ret = new List<Trainingsbereich>();
                        Trainingsbereich tr = null;
                        System.Data.DataRow dr = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            // Rows with fewer than three columns are skipped, so indexes 1 and 2
                            // below are always present. The name and picture stay unset when their
                            // column is NULL.
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value && dr.ItemArray.Length > 2)
                            {
                                tr = new Trainingsbereich();
                                // The ID column is read as `int`. Any other column type would
                                // throw here and end the list at the previous row.
                                tr.ID = (int)dr[0];
                                if (dr[1] != DBNull.Value)
                                {
                                    tr.Name = (string)dr[1];
                                }
                                if (dr[2] != DBNull.Value)
                                {
                                    tr.Bild = (byte[])dr[2];
                                }
                                ret.Add(tr);
                            }
                        }
                        ResDt.Dispose();
                        ResDt = null;
                    }
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getTrainingsBereiche()");
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads training units keyed by ID. With `templatesOnly`, only rows whose `vorlage` column
        /// is true are loaded; otherwise the whole table is read. Rows are converted by
        /// `TrtDataProviderSQLServer.ToTrainingseinheit`, and null results are skipped.
        /// </summary>
        public Dictionary<System.Guid, Trainingseinheit> getTrainingsEinheit(bool templatesOnly)
        {
            bool openOK = false;
            Dictionary<System.Guid, Trainingseinheit> ret = new Dictionary<Guid, Trainingseinheit>();

            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    string Query;
                    if (templatesOnly)
                    {
                        Query = "SELECT * FROM \"training.trainingseinheit\" WHERE vorlage = true";
                    }
                    else
                    {
                        Query = "SELECT * FROM \"training.trainingseinheit\" ";
                    }
                    NpgsqlCommand command = new NpgsqlCommand(Query, _dBconn);
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    // With no rows, the empty dictionary created at the start is returned. A
                    // repeated ID throws during the loop and leaves the partial map in `ret`.
                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        ret = new Dictionary<Guid, Trainingseinheit>();
                        Trainingseinheit temp = null;
                        System.Data.DataRow dr = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            temp = TrtDataProviderSQLServer.ToTrainingseinheit(dr);
                            if (temp != null) ret.Add(temp.ID, temp);
                        }
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    return ret;
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getTrainingsEinheiT({TemplateOnly})", templatesOnly);
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the training unit with this ID, converted from the first matching row. It
        /// returns null when there is no connection, no row, or a logged error.
        /// </summary>
        public Trainingseinheit getTrainingsEinheit(System.Guid ID)
        {
            bool openOK = false;
            Trainingseinheit ret = null;

            if (_dBconn != null)
            {
                try
                {
                    openOK = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM \"training.trainingseinheit\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    NpgsqlDataAdapter adap = new NpgsqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ResDt.Rows[0];
                        ret = TrtDataProviderSQLServer.ToTrainingseinheit(dr);
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    return ret;
                }
                catch (Exception Ex)
                {
                    Log.Error(Ex, "getTrainingsEinheit({ID})", ID);
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return ret;
        }
    }
}
