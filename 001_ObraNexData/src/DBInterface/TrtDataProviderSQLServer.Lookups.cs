/*
 * Reads and writes training lookup tables and plan rows over the shared _dBconn connection of this
 * partial data provider. Two upsert methods run an UPDATE keyed by the row's ID. When that changes
 * no row, they reuse the same command and its bound parameters for an INSERT. The read methods
 * fill a DataTable from a SELECT and turn each row into an ORM object, mostly through private
 * dataRowTo… mappers that read columns by position and substitute defaults for database NULLs.
 * Each method that queries directly opens the connection via EnsureThatConnectionIsOpen, closes it
 * in finally when that call returned true, and logs exceptions through Serilog instead of
 * rethrowing, so callers see failure only as false, null or an empty or partly filled result.
 */
using Npgsql;
using Serilog;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Data;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderSQLServer : IDBTrTInterface, ISettingsProvider
    {
        #region dbupdates

        /// <summary>
        /// Upserts one SollTrainingsVorgabenTab row. Returns true only when the UPDATE or the
        /// following INSERT affected at least one row. Returns false on null input, an empty ID, a
        /// missing connection or any exception, which is logged.
        /// </summary>
        public bool updateSollTrainingsVorgaben(SollTrainingsVorgabenTab tp)
        {
            // Stays false on every early exit and on exceptions; it is only set from the final
            // affected-row count.
            bool rSucc = false;
            // Records whether EnsureThatConnectionIsOpen reported success, so the finally block
            // closes the connection only in that case.
            bool openOK = false;
            if (tp == null) { return(false); }
            // The ID is the key for the UPDATE's WHERE and the value written by the INSERT, so an
            // empty Guid is rejected before any SQL runs.
            if (tp.ID == System.Guid.Empty) { return (false); }
            // Without a connection the method returns false silently, with nothing logged.
            if (_dBconn != null)
            {
                try
                {
                    // The result is not tested before the command runs; it only decides whether
                    // finally closes the connection.
                    openOK = EnsureThatConnectionIsOpen();                    

                    // Parameters are matched by name, so the order of the AddWithValue calls below
                    // does not matter. A new column needs an entry here, in the INSERT text and in
                    // the parameter list.
                    System.Data.SqlClient.SqlCommand updateCommand = new System.Data.SqlClient.SqlCommand("UPDATE \"training.SollTrainingVorgaben\" SET PersonID = @PersonID, ZielID= @ZielID, gueltigVon = @gueltigVon, gueltigBis = @gueltigBis, BasisWE = @BasisWE, ZyklusAnpassung = @ZyklusAnpassung, TestAnpassung = @TestAnpassung, SollKraftAnteil = @SollKraftAnteil, SollKAAnteil = @SollKAAnteil, SollAusdauerAnteil = @SollAusdauerAnteil, SollAGTAnteil = @SollAGTAnteil, SollExtraAnteil = @SollExtraAnteil, SollExtraKatID = @SollExtraKatID, Widerstand1 = @Widerstand1, Widerstand2 = @Widerstand2, Widerstand3 = @Widerstand3, Widerstand4 = @Widerstand4, TrustLevel = @TrustLevel, Wochentext = @Wochentext, Entwicklung = @Entwicklung, TestSuiteID = @TestSuiteID, Manuell = @Manuell, TrainingsTage = @TrainingsTage, Details = @Details WHERE ID = @ID", _dBconn);
                    // @ID serves both the WHERE clause here and the ID column of the INSERT that
                    // may follow.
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
                    // A parameter whose value is plain null is treated by SqlClient as not
                    // supplied, so a null week text is mapped to DBNull.Value and stored as SQL
                    // NULL.
                    updateCommand.Parameters.AddWithValue("@Wochentext", (object)tp.WochenText ?? DBNull.Value);
                    updateCommand.Parameters.AddWithValue("@Entwicklung", tp.Entwicklung);
                    updateCommand.Parameters.AddWithValue("@TestSuiteID", tp.TestSuiteID);
                    updateCommand.Parameters.AddWithValue("@Manuell", tp.Manuell);
                    updateCommand.Parameters.AddWithValue("@TrainingsTage", tp.TrainingsTage);
                    // Details is added with an explicit Image type instead of AddWithValue, so the
                    // parameter's type is fixed even when the value is DBNull, which carries no
                    // type to infer from.
                    updateCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Details", System.Data.SqlDbType.Image)).Value = tp.Details == null ? System.DBNull.Value : (object)tp.Details;

                    // ExecuteNonQuery returns the number of rows the UPDATE changed; 0 means no
                    // row with this ID exists yet.
                    int nrofAffectedRows = updateCommand.ExecuteNonQuery();
                    if (nrofAffectedRows < 1) //ok, diese Einheit gibt es noch nicht in der database
                    {
                        // Only CommandText is replaced. The parameter collection built for the
                        // UPDATE is kept, so every @name in this INSERT must already be among
                        // those parameters. String.Format with no arguments just returns the text
                        // unchanged.
                        updateCommand.CommandText = String.Format("INSERT INTO \"training.SollTrainingVorgaben\" (ID, PersonID, ZielID, gueltigVon, gueltigBis, BasisWE, ZyklusAnpassung, TestAnpassung, SollKraftAnteil, SollKAAnteil, SollAusdauerAnteil, SollAGTAnteil, SollExtraAnteil, SollExtraKatID, Widerstand1, Widerstand2, Widerstand3, Widerstand4, TrustLevel, Wochentext, Entwicklung, TestSuiteID, Manuell, TrainingsTage, Details ) Values(@ID, @PersonID, @ZielID, @gueltigVon, @gueltigBis, @BasisWE, @ZyklusAnpassung, @TestAnpassung, @SollKraftAnteil, @SollKAAnteil, @SollAusdauerAnteil, @SollAGTAnteil, @SollExtraAnteil, @SollExtraKatID, @Widerstand1, @Widerstand2, @Widerstand3, @Widerstand4, @TrustLevel, @Wochentext, @Entwicklung, @TestSuiteID, @Manuell, @TrainingsTage, @Details ) ");
                        // The INSERT's count replaces the UPDATE's 0 and becomes the basis of the
                        // result.
                        nrofAffectedRows = updateCommand.ExecuteNonQuery();
                    }
                    // For example, an UPDATE that hits 1 row gives true. An UPDATE of 0 followed
                    // by an INSERT of 1 also gives true. An exception in either step skips this
                    // line and leaves false.
                    rSucc = (nrofAffectedRows > 0);                    
                }
                catch (Exception Ex)
                {
                    // The @ prefix makes Serilog log the object's properties rather than its
                    // ToString. The method then returns false.
                    Log.Error(Ex, "updateSollTrainingsVorgaben({@Vorgaben})", tp);
                }
                finally
                {
                    // The connection is left closed after this call whenever
                    // EnsureThatConnectionIsOpen returned true.
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return rSucc;
        }
        /// <summary>
        /// Same update-then-insert pattern as updateSollTrainingsVorgaben, for the eight columns of
        /// training.PhaseWeekPlan. It has the same guards, the same boolean result and the same
        /// connection handling.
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
                    // As above, the return value only controls the close in finally; the commands
                    // run regardless.
                    openOK = EnsureThatConnectionIsOpen();                  

                    // The SQL column names differ from some property names: dauer is filled from
                    // Dauer and WEAnpassung from WeAnpassung.
                    System.Data.SqlClient.SqlCommand updateCommand = new System.Data.SqlClient.SqlCommand("UPDATE \"training.PhaseWeekPlan\" SET PersonID = @PersonID, PhaseID= @PhaseID, StartDate = @StartDate, dauer = @dauer, WochenText = @WochenText, WEAnpassung = @WEAnpassung, Entwicklung = @Entwicklung WHERE ID = @ID", _dBconn);
                    updateCommand.Parameters.AddWithValue("@ID", tp.ID);
                    updateCommand.Parameters.AddWithValue("@PersonID", tp.PersonID);
                    updateCommand.Parameters.AddWithValue("@PhaseID", tp.PhaseID);
                    updateCommand.Parameters.AddWithValue("@StartDate", tp.StartDate);
                    updateCommand.Parameters.AddWithValue("@dauer", tp.Dauer);
                    // WochenText is the only field mapped from null to DBNull.Value. The others
                    // are passed through as they are.
                    updateCommand.Parameters.AddWithValue("@WochenText", (object)tp.WochenText ?? DBNull.Value);
                    updateCommand.Parameters.AddWithValue("@WEAnpassung", tp.WeAnpassung);
                    updateCommand.Parameters.AddWithValue("@Entwicklung", tp.Entwicklung);

                    int nrofAffectedRows = updateCommand.ExecuteNonQuery();
                    if (nrofAffectedRows < 1) //ok, diese Einheit gibt es noch nicht in der database
                    {
                        // The parameters from the UPDATE are reused, so these eight names must
                        // match the ones added above.
                        updateCommand.CommandText = String.Format("INSERT INTO \"training.PhaseWeekPlan\" (ID, PersonID, PhaseID, StartDate, dauer, WochenText, WEAnpassung, Entwicklung ) Values(@ID, @PersonID, @PhaseID, @StartDate, @dauer, @WochenText, @WEAnpassung, @Entwicklung ) ");
                        nrofAffectedRows = updateCommand.ExecuteNonQuery();
                    }
                    // Positive only if the UPDATE or the INSERT wrote a row.
                    rSucc = (nrofAffectedRows > 0);                    
                }
                catch (Exception Ex)
                {
                    // Logs the plan with its properties destructured; the method then returns
                    // false.
                    Log.Error(Ex, "updatePhaseWeekPlanTab({@Plan})", tp);
                }
                finally
                {
                    if (_dBconn != null && openOK) _dBconn.Close();
                }
            }
            return rSucc;
        }
        #endregion
        #region ausführung

        /// <summary>
        /// Passes the training.Ausfuehrung table name to getStringDict and returns whatever that
        /// helper builds.
        /// </summary>
        public Dictionary<System.Guid, string> getAusführung()
        {
            return getStringDict("training.Ausfuehrung");
        }
        #endregion ausführung

        #region Geraet
        /// <summary>
        /// Passes the training.Geraet table name to getStringDict and returns its result unchanged.
        /// </summary>
        public Dictionary<System.Guid, string> getGeraet()
        {
            return getStringDict("training.Geraet");
        }

        #endregion Geraet

        #region Kategorien
        /// <summary>
        /// Returns all categories keyed by ID. The result is never null: an empty dictionary comes
        /// back when there is no connection or the query fails before any row is mapped.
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
                    // The rows are sorted by Name in SQL, so they are added to the dictionary in
                    // name order.
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM \"training.Kategorien\" ORDER BY [Name]", _dBconn);
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null)
                    {
                        // Replaces the empty dictionary created above with a fresh one before
                        // filling it.
                        ret = new Dictionary<Guid, Kategorien>();
                        Kategorien k = null;
                        System.Data.DataRow dr = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            // The mapper returns null for a row with errors or a NULL ID, and that
                            // row is skipped.
                            k = dataRowToKategorien(dr);
                            // Dictionary.Add throws on a repeated ID. The catch then logs it, and
                            // the entries added so far are returned.
                            if (k != null) ret.Add(k.ID, k);                            
                        }
                        // The mapped objects have already been built, so the table is released
                        // before the method returns.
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
        /// Looks up one category by ID. Returns null when no row matches, when there is no
        /// connection, or when an exception is logged.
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
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT * FROM \"training.Kategorien\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    // An empty result skips mapping and leaves ret null.
                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ResDt.Rows[0];
                        ret = dataRowToKategorien(dr);
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    // Returning inside try still runs finally, so the connection is closed before
                    // the caller receives the category.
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



        /// <summary>
        /// Maps a category row by column position 0 to 11, so it depends on SELECT * returning
        /// columns in the table's order. Returns null for a null row, a row with errors or a NULL
        /// ID. A column whose type differs from the cast throws InvalidCastException, which the
        /// calling method catches and logs.
        /// </summary>
        private Kategorien dataRowToKategorien(System.Data.DataRow dr)
        {
            Kategorien ret = null;
            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
            {
                ret = new Kategorien();
                ret.ID = (System.Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    // Each nullable column is tested against DBNull.Value before its cast, because
                    // casting DBNull to string or int throws.
                    ret.Name = (string)dr[1];
                }
                else
                {
                    // A missing name gets a localized placeholder from the Strings resources, so
                    // every returned category has a displayable name.
                    ret.Name = Strings.General_UnknownKategoriename;
                }
                if (dr[2] != DBNull.Value)
                {
                    // WertEinheitType falls back to 0 when the column is NULL.
                    ret.WertEinheitType = (int)dr[2];
                }
                else
                {
                    ret.WertEinheitType = 0;
                }
                if (dr[3] != DBNull.Value)
                {
                    ret.WertEinheit1Name = (string)dr[3];
                }
                else
                {
                    // The first unit name gets a placeholder when missing. The second unit name
                    // and the two extra-input names below stay null instead.
                    ret.WertEinheit1Name = Strings.General_UnknownWerteinheitname;
                }
                if (dr[4] != DBNull.Value)
                {
                    ret.WertEinheit2Name = (string)dr[4];
                }
                else
                {
                    ret.WertEinheit2Name = null;
                }
                if (dr[5] != DBNull.Value)
                {
                    ret.ZusatzEingabeNumName = (string)dr[5];
                }
                else
                {
                    ret.ZusatzEingabeNumName = null;
                }
                if (dr[6] != DBNull.Value)
                {
                    ret.ZusatzEingabeTextName = (string)dr[6];
                }
                else
                {
                    ret.ZusatzEingabeTextName = null;
                }
                if (dr[7] != DBNull.Value)
                {
                    // Farbe is read as an int and falls back to 0.
                    ret.Farbe = (int)dr[7];
                }
                else
                {
                    ret.Farbe = 0;
                }

                if (dr[8] != DBNull.Value)
                {
                    // The picture is kept as the raw byte array from the column, or null.
                    ret.Bild = (byte[])dr[8];
                }
                else
                {
                    ret.Bild = null;
                }
                if (dr[9] != DBNull.Value)
                {
                    // Darstellung and TEDarstellung both fall back to 0, and TEDarstellungName to
                    // null.
                    ret.Darstellung = (int)dr[9];
                }
                else
                {
                    ret.Darstellung = 0;
                }
                if (dr[10] != DBNull.Value)
                {
                    ret.TEDarstellung = (int)dr[10];
                }
                else
                {
                    ret.TEDarstellung = 0;
                }
                if (dr[11] != DBNull.Value)
                {
                    ret.TEDarstellungName = (string)dr[11];
                }
                else
                {
                    ret.TEDarstellungName = null;
                }                
            }
            return ret;
        }

        #endregion Kategorien


        #region Motorik
        public Dictionary<System.Guid, string> getMotorik()
        {
            return getStringDict("training.Motorik");
        }

        #endregion Motorik

        #region Sportart

        /// <summary>
        /// Returns all sport types keyed by ID, in whatever order the database delivers them. The
        /// result is an empty dictionary rather than null when nothing can be read. The mapping is
        /// done inline with the same rules as dataRowToSportart.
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
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM \"training.Sportart\"", _dBconn);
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
                            // Rows with errors or a NULL ID are skipped instead of aborting the
                            // loop.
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
                                    // A NULL name is replaced by the localized placeholder for
                                    // sport types.
                                    temp.Name = Strings.General_UnknownSportartname;
                                }
                                // A repeated ID makes Add throw. The partial dictionary is then
                                // returned after logging.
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
        /// Looks up one sport type by ID. Returns null when there is no match, no connection or an
        /// exception.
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
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT * FROM \"training.Sportart\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ResDt.Rows[0];
                        ret = dataRowToSportart(dr);
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    // Returning inside try still runs finally, so the connection is closed first.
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
        /// Maps column 0 to ID and column 1 to Name, with the placeholder for a NULL name. Returns
        /// null when the row is unusable or has no ID.
        /// </summary>
        private Sportart dataRowToSportart(System.Data.DataRow dr)
        {
            Sportart ret = null;
            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
            {
                ret = new Sportart();
                ret.ID = (System.Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    ret.Name = (string)dr[1];
                }
                else
                {
                    ret.Name = Strings.General_UnknownSportartname;
                }
            }
            return ret;
        }

        #endregion Sportart

        #region Belastungsbereich

        /// <summary>
        /// Returns all load zones keyed by ID, unordered. The result is an empty dictionary on
        /// failure. Rows rejected by dataRowToBelastungsbereich are skipped.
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
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM \"training.Belastungsbereich\"", _dBconn);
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
                            k = dataRowToBelastungsbereich(dr);
                            // A repeated ID throws here. The entries added so far are returned
                            // after logging.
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
        /// Looks up one load zone by ID. Returns null when there is no match, no connection or a
        /// logged exception.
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
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT * FROM \"training.Belastungsbereich\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ResDt.Rows[0];
                        ret = dataRowToBelastungsbereich(dr);
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    // The finally block still closes the connection after this return.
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
        /// Maps columns 0 to 14 by position and fills a default for every NULL column except the
        /// ID. For example, a row with only ID and Name set gives KategorieID Guid.Empty, BereichID
        /// 0 and WertEinheitDivisor 1. It gives unit 1 a range of 0 to 100 with default 0, unit 2 a
        /// range of 0 to 100 with default 100, and the extra numeric input a range of 1 to 1000
        /// with default 1.
        /// </summary>
        private Belastungsbereich dataRowToBelastungsbereich(System.Data.DataRow dr)
        {
            Belastungsbereich ret = null;
            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
            {
                ret = new Belastungsbereich();
                ret.ID = (System.Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    ret.Name = (string)dr[1];
                }
                else
                {
                    ret.Name = Strings.General_UnknownBelastungsbereichname;
                }
                if (dr[2] != DBNull.Value)
                {
                    ret.Beschreibung = (string)dr[2];
                }
                else
                {
                    ret.Beschreibung = null;
                }
                if (dr[3] != DBNull.Value)
                {
                    // A missing category link becomes Guid.Empty rather than null, because
                    // KategorieID is set as a non-nullable Guid.
                    ret.KategorieID = (System.Guid)dr[3];
                }
                else
                {
                    ret.KategorieID = System.Guid.Empty;
                }
                if (dr[4] != DBNull.Value)
                {
                    // BereichID is read as an int, matching the int IDs of Trainingsbereich.
                    ret.BereichID = (int)dr[4];
                }
                else
                {
                    ret.BereichID = 0;
                }
                if (dr[5] != DBNull.Value)
                {
                    // The direct (double) cast succeeds only if the provider returns System.Double
                    // for this column. Any other numeric type throws, and the caller logs it and
                    // drops the result.
                    ret.WertEinheitDivisor = (double)dr[5];
                }
                else
                {
                    // The fallback divisor is 1, the value that leaves a number unchanged when
                    // divided by it.
                    ret.WertEinheitDivisor = 1;
                }
                if (dr[6] != DBNull.Value)
                {
                    ret.WertEinheit1Min = (double)dr[6];
                }
                else
                {
                    ret.WertEinheit1Min = 0;
                }
                if (dr[7] != DBNull.Value)
                {
                    ret.WertEinheit1Max = (double)dr[7];
                }
                else
                {
                    // Unit 1 falls back to the range 0 to 100.
                    ret.WertEinheit1Max = 100;
                }
                if (dr[8] != DBNull.Value)
                {
                    ret.WertEinheit1Default = (double)dr[8];
                }
                else
                {
                    ret.WertEinheit1Default = 0;
                }
                
                if (dr[9] != DBNull.Value)
                {
                    ret.WertEinheit2Min = (double)dr[9];
                }
                else
                {
                    ret.WertEinheit2Min = 0;
                }
                if (dr[10] != DBNull.Value)
                {
                    ret.WertEinheit2Max = (double)dr[10];
                }
                else
                {
                    ret.WertEinheit2Max = 100;
                }
                if (dr[11] != DBNull.Value)
                {
                    ret.WertEinheit2Default = (double)dr[11];
                }
                else
                {
                    // Unlike unit 1, whose fallback default is 0, unit 2 falls back to a default
                    // of 100, the top of its fallback range.
                    ret.WertEinheit2Default = 100;
                }
                if (dr[12] != DBNull.Value)
                {
                    ret.ZusatzEingabeNumMin = (double)dr[12];
                }
                else
                {
                    // The extra numeric input falls back to a range of 1 to 1000 with default 1,
                    // so its fallback minimum is 1 rather than 0.
                    ret.ZusatzEingabeNumMin = 1;
                }
                if (dr[13] != DBNull.Value)
                {
                    ret.ZusatzEingabeNumMax = (double)dr[13];
                }
                else
                {
                    ret.ZusatzEingabeNumMax = 1000;
                }
                if (dr[14] != DBNull.Value)
                {
                    ret.ZusatzEingabeNumDefault = (double)dr[14];
                }
                else
                {
                    ret.ZusatzEingabeNumDefault = 1;
                }
            }
            return ret;
        }

        #endregion Belastungsbereich

        #region  TerminType
        /// <summary>
        /// Returns appointment types as an ID-to-name dictionary, read directly rather than through
        /// getStringDict. On failure the result is an empty or partly filled dictionary.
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
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM \"training.TerminType\"", _dBconn);
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null)
                    {
                        ret = new Dictionary<Guid, string>();
                        System.Data.DataRow dr = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            // Rows with errors or a NULL ID are skipped.
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
                            {
                                // The name column gets no placeholder. If it is NULL, casting
                                // DBNull to string throws, the loop stops, and the entries added
                                // so far are returned after logging.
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
        #endregion TerminType

        #region TrainingsBereiche
        /// <summary>
        /// Returns the training areas as a list ordered by their int ID. Unlike the dictionary
        /// readers, the result is null when there is no connection or the query fails before the
        /// list is created. An exception after that returns the partly filled list.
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
                    // ORDER BY ID gives the list its order, since a List keeps insertion order.
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM \"training.TrainingsBereiche\" ORDER BY ID", _dBconn);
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
                            // The ItemArray length check ensures columns 0 to 2 exist before they
                            // are indexed. Rows with errors or a NULL ID are skipped.
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value && dr.ItemArray.Length > 2)
                            {
                                tr = new Trainingsbereich();
                                tr.ID = (int)dr[0];
                                // A NULL Name or Bild is simply not assigned, so those properties
                                // keep whatever the new Trainingsbereich holds by default; no
                                // placeholder is used.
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

        #endregion TrainingsBereiche

        #region TrainingsEinheit
        /// <summary>
        /// Returns training units keyed by ID: all of them, or only templates when templatesOnly is
        /// true. The result is an empty dictionary when nothing matches or nothing can be read.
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
                    // Only two fixed query texts are possible, so no parameter is needed. The
                    // template filter keeps only rows whose vorlage column equals 1.
                    if (templatesOnly)
                    {
                        Query = "SELECT * FROM \"training.TrainingsEinheit\" WHERE vorlage = 1";
                    }
                    else
                    {
                        Query = "SELECT * FROM \"training.TrainingsEinheit\" ";
                    }
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(Query, _dBconn);
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    // With no rows, the initial empty dictionary is returned unchanged.
                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        ret = new Dictionary<Guid, Trainingseinheit>();
                        Trainingseinheit temp = null;
                        System.Data.DataRow dr = null;
                        for (int i = 0; i < ResDt.Rows.Count; i++)
                        {
                            dr = ResDt.Rows[i];
                            // dataRowToTrainingseinheit decides which rows are usable. A null
                            // result skips the row, and a repeated ID makes Add throw into the
                            // catch below.
                            temp = dataRowToTrainingseinheit(dr);
                            if (temp != null) ret.Add(temp.ID, temp);
                        }
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    // Returning inside try still runs finally, so the connection is closed before
                    // the caller gets the dictionary.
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
        /// Looks up one training unit by ID through the same mapper as the list method. Returns
        /// null when there is no match, no connection or a logged exception.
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
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT * FROM \"training.TrainingsEinheit\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    System.Data.SqlClient.SqlDataAdapter adap = new System.Data.SqlClient.SqlDataAdapter();
                    adap.SelectCommand = command;
                    System.Data.DataTable ResDt = new DataTable();
                    adap.Fill(ResDt);

                    if (ResDt != null && ResDt.Rows != null && ResDt.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ResDt.Rows[0];
                        ret = dataRowToTrainingseinheit(dr);
                        ResDt.Dispose();
                        ResDt = null;
                    }
                    // The finally block runs after this return and closes the connection when it
                    // was reported open.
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
        #endregion TrainingsEinheit
    }
}
