/*
 * Reads training configurations and phase week plans from SQL Server, and deletes or inserts rows
 * in the training tables, all through the shared connection _dBconn. Each method that runs its own
 * command follows the same pattern: it does nothing useful when _dBconn is null, calls
 * EnsureThatConnectionIsOpen, runs a parameterized command, and in finally closes _dBconn only
 * when that call returned true. Two private dataRowTo methods turn SELECT * rows into objects by
 * column position and replace DBNull with fixed defaults. Deletes by a single ID go through
 * deleteFromTable with a table name, while deletes keyed on other columns build their own DELETE
 * statements. Most of these methods log exceptions with Serilog and return null, false, nothing or
 * a partial list, but CountTrainingstermine, GetAllZielTELinks and GetUebungBild2 let database
 * errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderSQLServer : IDBTrTInterface, ISettingsProvider
    {
        #region Select
        /// <summary>
        /// Returns the configuration of one person. It returns null when there is no connection,
        /// when no row matches, or when the query or the mapping throws, in which case the
        /// exception is logged. Only the first matching row is mapped, and any further rows for the
        /// same PersonID are ignored.
        /// </summary>
        public TrainingsKonfigurationTab getTrainingsKonfigurationByPersonID(Guid PersonID)
        {
            bool opened = false;
            TrainingsKonfigurationTab ret = null;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    // The quoted name "training.TrainingsKonfiguration" is a single identifier
                    // that contains a dot, not a schema-qualified name. The same quoting is used
                    // for every table in this class.
                    SqlCommand cmd = new SqlCommand("SELECT * FROM \"training.TrainingsKonfiguration\" WHERE PersonID = @PersonID", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    var sqlDataAdapter = new SqlDataAdapter();
                    sqlDataAdapter.SelectCommand = cmd;
                    var dataTable = new DataTable();
                    // Fill executes the SELECT. When no row matches, the table stays empty and ret
                    // stays null.
                    sqlDataAdapter.Fill(dataTable);
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        DataRow dr0 = dataTable.Rows[0];
                        ret = dataRowToTrainingsKonfiguration(dr0);
                        dataTable.Dispose();
                        dataTable = null;
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "getTrainingsKonfigurationByPersonID({ID})", PersonID);
                }
                finally
                {
                    if ((_dBconn != null) && (opened))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps a row by column position, so it depends on the column order that SELECT * returns:
        /// 0 PersonID through 19 VorschauStartDate, then the optional 20 Maximalpuls and 21
        /// Details. It returns null for a null row, a row with errors, or a DBNull PersonID. Each
        /// cast throws if the stored type differs, for example a bigint column read as int, and the
        /// caller catches and logs that exception.
        /// </summary>
        private TrainingsKonfigurationTab dataRowToTrainingsKonfiguration(DataRow dr)
        {
            TrainingsKonfigurationTab ret = null;
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value))
            {
                ret = new TrainingsKonfigurationTab();

                ret.PersonID = (Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    ret.ZielID = (Guid)dr[1];
                }
                else { ret.ZielID = Guid.Empty; }
                if (dr[2] != DBNull.Value)
                {
                    ret.AutoPlan = (bool)dr[2];
                }
                else { ret.AutoPlan = false; }
                if (dr[3] != DBNull.Value)
                {
                    ret.ReferenzPlanID = (Guid)dr[3];
                }
                else { ret.ReferenzPlanID = Guid.Empty; }
                // Missing values do not all fall back to zero: TrainingsTage becomes 1, MaxBereich
                // 4 and TrainingsLevel 2. A row with NULL columns therefore still yields these
                // nonzero settings.
                if (dr[4] != DBNull.Value)
                {
                    ret.TrainingsTage = (int)dr[4];
                }
                else { ret.TrainingsTage = 1; }
                if (dr[5] != DBNull.Value)
                {
                    ret.MaxBereich = (int)dr[5];
                }
                else { ret.MaxBereich = 4; }
                if (dr[6] != DBNull.Value)
                {
                    ret.EinschraenkungKnie = (bool)dr[6];
                }
                else { ret.EinschraenkungKnie = false; }
                if (dr[7] != DBNull.Value)
                {
                    ret.EinschraenkungRuecken = (bool)dr[7];
                }
                else { ret.EinschraenkungRuecken = false; }
                if (dr[8] != DBNull.Value)
                {
                    ret.UebungsVarianz = (int)dr[8];
                }
                else { ret.UebungsVarianz = 0; }
                if (dr[9] != DBNull.Value)
                {
                    ret.TrainingsLevel = (int)dr[9];
                }
                else { ret.TrainingsLevel = 2; }
                if (dr[10] != DBNull.Value)
                {
                    ret.Motorik = (int)dr[10];
                }
                else { ret.Motorik = 0; }
                if (dr[11] != DBNull.Value)
                {
                    ret.Werteinheiten = (double)dr[11];
                }
                else { ret.Werteinheiten = 0; }
                if (dr[12] != DBNull.Value)
                {
                    ret.KraftAnteil = (double)dr[12];
                }
                else { ret.KraftAnteil = 0; }
                if (dr[13] != DBNull.Value)
                {
                    ret.KAAnteil = (double)dr[13];
                }
                else { ret.KAAnteil = 0; }
                if (dr[14] != DBNull.Value)
                {
                    ret.AusdauerAnteil = (double)dr[14];
                }
                else { ret.AusdauerAnteil = 0; }
                if (dr[15] != DBNull.Value)
                {
                    ret.AGTAnteil = (double)dr[15];
                }
                else { ret.AGTAnteil = 0; }
                if (dr[16] != DBNull.Value)
                {
                    ret.ExtraAnteil = (double)dr[16];
                }
                else { ret.ExtraAnteil = 0; }
                if (dr[17] != DBNull.Value)
                {
                    ret.ExtraKatID = (Guid)dr[17];
                }
                else { ret.ExtraKatID = Guid.Empty; }
                if (dr[18] != DBNull.Value)
                {
                    ret.VorschauRefPlan = (Guid)dr[18];
                }
                else { ret.VorschauRefPlan = Guid.Empty; }
                // A missing preview start date becomes the current local time at the moment of
                // mapping, so two reads of the same row can return different values.
                if (dr[19] != DBNull.Value)
                {
                    ret.VorschauStartDate = (DateTime)dr[19];
                }
                else { ret.VorschauStartDate = DateTime.Now; }

                // Columns 20 and 21 are read only if the row has them. On a 20-column table both
                // checks fail, so Maximalpuls becomes 0 and Details null instead of throwing an
                // index exception.
                if ((dr.ItemArray.Length > 20) && (dr[20] != DBNull.Value))
                {
                    ret.Maximalpuls = (int)dr[20];
                }
                else { ret.Maximalpuls = 0; }
                if ((dr.ItemArray.Length > 21) && (dr[21] != DBNull.Value))
                {
                    ret.Details = (byte[])dr[21];
                }
                else { ret.Details = null; }


            }
            return ret;
        }

        /// <summary>
        /// Looks up one week plan by its primary ID. It returns null when nothing matches, when
        /// there is no connection, or after a logged error.
        /// </summary>
        public TrainingPhaseWeekPlanTab getPhaseWeekPlanByID(Guid ID)
        {
            bool opened = false;
            TrainingPhaseWeekPlanTab ret = null;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("SELECT * FROM \"training.PhaseWeekPlan\" WHERE ID = @ID", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", ID);
                    var sqlDataAdapter = new SqlDataAdapter();
                    sqlDataAdapter.SelectCommand = cmd;
                    var dataTable = new DataTable();
                    sqlDataAdapter.Fill(dataTable);
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        DataRow dr0 = dataTable.Rows[0];
                        ret = dataRowToPhaseWeekPlan(dr0);
                        dataTable.Dispose();
                        dataTable = null;
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "getPhaseWeekPlanByID({ID})", ID);
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the week plans whose StartDate lies in the half-open range from inclusive to
        /// exclusive, ordered by StartDate. Example: with from at Monday 00:00 and to at the
        /// following Monday 00:00, a plan starting on the first Monday at 00:00 is included, but
        /// one starting on the second Monday at 00:00 is not.
        /// </summary>
        public List<TrainingPhaseWeekPlanTab> getPhaseWeekPlanPersonID(Guid PersonID, DateTime from, DateTime to)
        {
            bool opened = false;
            // The list is created before any database access, so every failure path returns an
            // empty list rather than null.
            List<TrainingPhaseWeekPlanTab> ret = new List<TrainingPhaseWeekPlanTab>();
            if (_dBconn != null)
            {
                try
                {

                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = null;
                    // Guid.Empty acts as a wildcard: this branch drops the PersonID filter and
                    // returns the plans of all persons in the range.
                    if (PersonID == Guid.Empty)
                    {
                        cmd = new SqlCommand("SELECT * FROM \"training.PhaseWeekPlan\" WHERE StartDate >= @from AND StartDate < @to ORDER BY StartDate", _dBconn);
                    }
                    else
                    {
                        cmd = new SqlCommand("SELECT * FROM \"training.PhaseWeekPlan\" WHERE PersonID = @PersonID AND StartDate >= @from AND StartDate < @to ORDER BY StartDate", _dBconn);
                    }
                    // All three parameters are added in both branches. In the wildcard branch the
                    // SQL text does not reference @PersonID.
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@from", from);
                    cmd.Parameters.AddWithValue("@to", to);
                    var sqlDataAdapter = new SqlDataAdapter();
                    sqlDataAdapter.SelectCommand = cmd;
                    var dataTable = new DataTable();
                    sqlDataAdapter.Fill(dataTable);
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        TrainingPhaseWeekPlanTab twpt = null;
                        DataRow dr = null;

                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            dr = dataTable.Rows[i];
                            // This filter repeats the mapper's own null, error and ID checks and
                            // also requires more than two columns, although the mapper reads
                            // columns up to index 7.
                            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value) && (dr.ItemArray.Length > 2))
                            {
                                twpt = dataRowToPhaseWeekPlan(dr);
                                if (twpt != null)
                                {
                                    ret.Add(twpt);
                                }
                            }
                        }

                        dataTable.Dispose();
                        dataTable = null;
                    }
                }
                catch (Exception ex)
                {
                    // If mapping throws partway through the loop, the exception is logged here.
                    // The method then returns the list holding the rows that were mapped before
                    // the failure.
                    Serilog.Log.Error(ex, "getPhaseWeekPlanPersonID({PersonID}, {From}, {To})",PersonID, from, to);
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns every week plan that belongs to one phase, ordered by StartDate. It uses the
        /// same row filter and the same partial-result behaviour on errors as
        /// getPhaseWeekPlanPersonID.
        /// </summary>
        public List<TrainingPhaseWeekPlanTab> getPhaseWeekPlanByPhaseID(Guid PhaseID)
        {
            bool opened = false;
            List<TrainingPhaseWeekPlanTab> ret = new List<TrainingPhaseWeekPlanTab>();
            if (_dBconn != null)
            {
                try
                {

                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = null;
                    cmd = new SqlCommand("SELECT * FROM \"training.PhaseWeekPlan\" WHERE PhaseID = @PhaseID ORDER BY StartDate", _dBconn);
                    cmd.Parameters.AddWithValue("@PhaseID", PhaseID);
                    var sqlDataAdapter = new SqlDataAdapter();
                    sqlDataAdapter.SelectCommand = cmd;
                    var dataTable = new DataTable();
                    sqlDataAdapter.Fill(dataTable);
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        TrainingPhaseWeekPlanTab twpt = null;
                        DataRow dr = null;

                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            dr = dataTable.Rows[i];
                            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value) && (dr.ItemArray.Length > 2))
                            {
                                twpt = dataRowToPhaseWeekPlan(dr);
                                if (twpt != null)
                                {
                                    ret.Add(twpt);
                                }
                            }
                        }

                        dataTable.Dispose();
                        dataTable = null;
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "getPhaseWeekPlanByPhaseID({ID})", PhaseID);
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps a training.PhaseWeekPlan row by position: 0 ID, 1 PersonID, 2 PhaseID, 3 StartDate,
        /// 4 Dauer, 5 WochenText, 6 WeAnpassung, 7 Entwicklung. It returns null when the row is
        /// null, has errors, or its ID is DBNull.
        /// </summary>
        private TrainingPhaseWeekPlanTab dataRowToPhaseWeekPlan(DataRow dr)
        {
            TrainingPhaseWeekPlanTab ret = null;
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value))
            {
                ret = new TrainingPhaseWeekPlanTab();
                ret.ID = (Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    ret.PersonID = (Guid)dr[1];
                }
                else { ret.PersonID = Guid.Empty; }
                if (dr[2] != DBNull.Value)
                {
                    ret.PhaseID = (Guid)dr[2];
                }
                else { ret.PhaseID = Guid.Empty; }
                // A missing start date becomes DateTime.MinValue, unlike the configuration mapper,
                // which uses the current time for its missing date.
                if (dr[3] != DBNull.Value)
                {
                    ret.StartDate = (DateTime)dr[3];
                }
                else { ret.StartDate = DateTime.MinValue; }
                // The defaults here are not zero or false: Dauer becomes 7, WeAnpassung 1.0 and
                // Entwicklung true whenever the column is NULL.
                if (dr[4] != DBNull.Value)
                {
                    ret.Dauer = (int)dr[4];
                }
                else { ret.Dauer = 7; }
                if (dr[5] != DBNull.Value)
                {
                    ret.WochenText = (string)dr[5];
                }
                else { ret.WochenText = string.Empty; }
                // Trim runs after the DBNull default has been applied, so it always works on a
                // non-null string. Leading and trailing whitespace stored in the column is
                // dropped.
                ret.WochenText = ret.WochenText.Trim();
                if (dr[6] != DBNull.Value)
                {
                    ret.WeAnpassung = (double)dr[6];
                }
                else { ret.WeAnpassung = 1d; }
                if (dr[7] != DBNull.Value)
                {
                    ret.Entwicklung = (bool)dr[7];
                }
                else { ret.Entwicklung = true; }
            }
            return ret;
        }
        #endregion
        #region Delete
        /// <summary>
        /// The single-ID deletes in this region pass a table name and the key to deleteFromTable
        /// and return its result unchanged. The table name strings are passed exactly as written,
        /// so each one must match the database spelling.
        /// </summary>
        public bool deleteAusfuehrung(Guid ID)
        {
            return deleteFromTable("training.Ausfuehrung", ID);
        }

        public bool deleteGeraet(Guid ID)
        {
            return deleteFromTable("training.Geraet", ID);
        }

        public bool deleteMotorik(Guid ID)
        {
            return deleteFromTable("training.Motorik", ID);
        }

        public bool deleteTrainingsBereich(Guid ID)
        {
            return deleteFromTable("training.TrainingsBereich", ID);
        }
        public bool deleteKategorie(Guid ID)
        {
            return deleteFromTable("training.Kategorien", ID);
        }

        public bool deleteBelastungsbereich(Guid ID)
        {
            return deleteFromTable("training.Belastungsbereich", ID);
        }

        public bool deleteUEbungsvorlage(Guid ID)
        {
            return deleteFromTable("training.UEbungsVorlage", ID);
        }

        public bool deleteUEbung(Guid ID)
        {
            return deleteFromTable("training.UEbung", ID);
        }

        public bool deleteUEbersetzung(Guid ID)
        {
            return deleteFromTable("training.UEbersetung", ID);
        }

        public bool deleteTrainingsEinheit(Guid ID)
        {
            return deleteFromTable("training.Trainingseinheit", ID);
        }

   

        public bool deleteTermin(Guid ID)
        {
            return deleteFromTable("training.Termin", ID);
        }

        public bool deleteZielDefinition(Guid ID)
        {
            return deleteFromTable("training.ZielDefinition", ID);
        }

        /// <summary>
        /// Removes one link between a training unit and a goal, identified by both TEID and ZielID.
        /// A null item returns false before the connection is touched. False is also returned when
        /// no row matched or the command failed, so the result alone does not tell these cases
        /// apart.
        /// </summary>
        public bool deleteZielTEListeItem(ZieleTEListItem zte)
        {
            bool opened = false;
            if (zte == null) { return false; }
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.ZielTEList\" WHERE TEID = @TE_ID AND ZielID = @ZielID", _dBconn);
                    cmd.Parameters.AddWithValue("@TE_ID", zte.TEID);
                    cmd.Parameters.AddWithValue("@ZielID", zte.ZielID);
                    // ExecuteNonQuery returns the number of deleted rows. Returning from inside
                    // try still runs the finally block, so the connection is closed on success as
                    // well.
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    // The {@Item} placeholder makes Serilog log the item's properties as a
                    // structured object rather than its ToString text.
                    Serilog.Log.Error(ex, "deleteZielTEListeItem({@Item})", zte);
                    return false;
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Removes every goal link of one training unit. It returns true if at least one link was
        /// removed, and false when none matched, there is no connection, or an error occurred.
        /// </summary>
        public bool DeleteZielTEListeItems(Guid trainingseinheitID)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.ZielTEList\" WHERE TEID = @TE_ID", _dBconn);
                    cmd.Parameters.AddWithValue("@TE_ID", trainingseinheitID);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "DeleteZielTEListeItems({TrainingseinheitID})", trainingseinheitID);
                    return false;
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        public bool deleteSportart(Guid ID)
        {
            return deleteFromTable("training.Sportart", ID);
        }

        public bool deleteTrainingsPlan(Guid ID)
        {
            return deleteFromTable("training.TrainingsPlan", ID);
        }

        /// <summary>
        /// Removes the assignment of one training unit to one plan, keyed by the pair
        /// TrainingsEinheitId and TrainingsPlanID of tpt. A null tpt returns false without any
        /// database access.
        /// </summary>
        public bool deleteTrainingsPlanList(TrainingsPlanListTab tpt)
        {
            bool opened = false;
            if (tpt == null) { return false; }
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.TrainingsPlanList\" WHERE TrainingsEinheitID = @TE_ID AND TrainingsPlanID = @PlanID", _dBconn);
                    cmd.Parameters.AddWithValue("@TE_ID", tpt.TrainingsEinheitId);
                    cmd.Parameters.AddWithValue("@PlanID", tpt.TrainingsPlanID);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "deleteTrainingsPlanList({@Trainingsplan})", tpt);
                    return false;
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        public bool deleteTrainingsPhase(Guid ID)
        {
            return deleteFromTable("training.TrainingsPhase", ID);
        }

        public bool deleteTrainingsPhasePlan(Guid ID)
        {
            return deleteFromTable("training.TrainingsPhasePlan", ID);
        }

        public bool deleteSollTrainingsVorgaben(Guid ID)
        {
            return deleteFromTable("training.SollTrainingVorgaben", ID);
        }

        /// <summary>
        /// Deletes by PersonID rather than by a row ID, matching how
        /// getTrainingsKonfigurationByPersonID reads this table. Every row of that person is
        /// removed.
        /// </summary>
        public bool deleteTrainingsKonfiguration(Guid PersonID)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.TrainingsKonfiguration\" WHERE PersonID = @PersonID", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "deleteTrainingsKonfiguration({PersonID})", PersonID);
                    return false;
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes all Pflichteinheiten rows of a person. The overload below narrows the delete to
        /// a single TEID.
        /// </summary>
        public bool deletePflichteinheiten(Guid PersonID)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.Pflichteinheiten\" WHERE PersonID = @PersonID", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "deletePflicheinheiten({PersonID})", PersonID);
                    return false;
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only the row matching both PersonID and TEID, so the person's other
        /// Pflichteinheiten stay in place.
        /// </summary>
        public bool deletePflichteinheiten(Guid PersonID, Guid TEID)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.Pflichteinheiten\" WHERE PersonID = @PersonID AND TEID = @TEID ", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@TEID", TEID);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "deletePflichteinheiten({PersonID}, {TrainingseinheitID})", PersonID, TEID);
                    return false;
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        public bool deletePhaseWeekPlan(Guid ID)
        {
            return deleteFromTable("training.PhaseWeekPlan", ID);
        }

        #endregion
        #region Training
        /// <summary>
        /// Deletes all UEbung rows of one training unit. Unlike the delete methods above, this
        /// catch block does not return, so after a logged error control falls through to the final
        /// return false.
        /// </summary>
        public bool removeUebungenForTE(Guid id)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.UEbung\" WHERE \"TrainingseinheitID\" = @ID", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", id);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "removeUebungenForTE({ID})", id);
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes a training unit together with the rows that reference it. It removes its UEbung
        /// rows first, then its ZielTEList links, then the unit row itself. The three statements
        /// run one after another on the same command. If a later statement throws, the deletes that
        /// already ran stay in effect and the method returns false.
        /// </summary>
        public bool removeTrainingseinheitByID(Guid id)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.UEbung\" WHERE \"TrainingseinheitID\" = @ID", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", id);
                    cmd.ExecuteNonQuery();
                    // The command object and its @ID parameter are reused and only the text
                    // changes. The same id is therefore matched against TrainingseinheitID, TEID
                    // and finally ID.
                    cmd.CommandText = "DELETE FROM \"training.ZielTEList\" WHERE TEID = @ID";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "DELETE FROM \"training.TrainingsEinheit\" WHERE ID = @ID";
                    // Only the last statement's row count decides the result: true means the unit
                    // row itself was deleted, no matter how many child rows were removed.
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "removeTrainingseinheitByID({ID})", id);
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the appointments of one type for a person that overlap the interval, not only
        /// those lying fully inside it. Example: with from 10:00 and to 12:00, an appointment from
        /// 09:00 to 11:00 matches, because Ende 11:00 &gt; 10:00 and Anfang 09:00 &lt; 12:00. One
        /// from 08:00 to 10:00 does not match, because its Ende equals from.
        /// </summary>
        public bool removeTermineFromTo(Guid PersonID, DateTime from, DateTime to, int terminType)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.Termin\" WHERE (PersonID = @PersonID AND TerminTypeID = @TerminTypeID AND Ende > @from AND Anfang < @to)", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@TerminTypeID", terminType);
                    cmd.Parameters.AddWithValue("@from", from);
                    cmd.Parameters.AddWithValue("@to", to);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "removeTermineFromTo({PersonID}, {From}, {To}, {Type})", PersonID, from, to, terminType);
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike removeTermineFromTo, this deletes only targets lying completely inside the range,
        /// with both bounds inclusive: gueltigVon &gt;= from and gueltigBis &lt;= to. A target that
        /// starts before from survives even if it ends inside the range.
        /// </summary>
        public bool removeSollvorgabenFromTo(Guid PersonID, DateTime from, DateTime to, bool manuelleAuchEntfernen)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    string sqlString = "DELETE FROM \"training.SollTrainingVorgaben\" WHERE PersonID = @PersonID AND gueltigVon >= @from AND gueltigBis <= @to";
                    // When manuelleAuchEntfernen is false, rows whose Manuell flag is set are
                    // kept. A NULL flag counts as not manual, so those rows are still deleted.
                    // Only this fixed clause is appended to the SQL text, and all values remain
                    // parameters.
                    if (!manuelleAuchEntfernen)
                    {
                        sqlString += " AND ([Manuell] IS NULL OR [Manuell] = 0)";
                    }
                    SqlCommand cmd = new SqlCommand(sqlString, _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@from", from);
                    cmd.Parameters.AddWithValue("@to", to);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "removeSollvorgabenFromTo({PersonID}, {From}, {To})",PersonID, from, to);
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the phases of a person whose StartDatum is strictly after from. A phase starting
        /// exactly at from is kept.
        /// </summary>
        public bool removeFuturePhase(Guid PersonID, DateTime from)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM \"training.TrainingsPhase\" WHERE (PersonID = @PersonID AND StartDatum > @from)", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@from", from);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "removeFuturePhase({PersonID}, {From})", PersonID, from);
                }
                finally
                {
                    if (_dBconn != null && opened)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// AddGeraet, AddMotorik and AddAusfuehrung each insert an ID and Name pair into their
        /// lookup table through AddStringDict. They return nothing, so a failed insert is visible
        /// only in the log.
        /// </summary>
        public void AddGeraet(Guid id, string name)
        {
            AddStringDict(id, name, "training.Geraet");
        }

        public void AddMotorik(Guid id, string name)
        {
            AddStringDict(id, name, "training.Motorik");
        }

        public void AddAusfuehrung(Guid id, string name)
        {
            AddStringDict(id, name, "training.Ausfuehrung");
        }

        /// <summary>
        /// Counts the appointments of type TerminType.Training that lie strictly inside the range.
        /// Both bounds are exclusive, so an appointment starting exactly at startDate or ending
        /// exactly at endDate is not counted. It returns 0 without a connection, and database
        /// errors are not caught here, so they reach the caller.
        /// </summary>
        public int CountTrainingstermine(Guid athleteId, DateTime startDate, DateTime endDate)
        {
            if (_dBconn == null) { return 0; }
            // EnsureThatConnectionIsOpen is called before the try block, so an exception thrown by
            // it skips the finally block below.
            var opened = EnsureThatConnectionIsOpen();
            try
            {
                using (SqlCommand cmd = new SqlCommand("SELECT COUNT (\"training.Termin\".\"ID\") FROM \"training.Termin\"  WHERE PersonID = @PersonID AND Anfang > @from AND Ende < @to AND TerminTypeID = @terminType", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", athleteId);
                    cmd.Parameters.AddWithValue("@from", startDate);
                    cmd.Parameters.AddWithValue("@to", endDate);
                    cmd.Parameters.AddWithValue("@terminType", (int)TerminType.Training);
                    // COUNT returns an int scalar, and for zero matches that scalar is 0, so the
                    // cast succeeds.
                    return (int)cmd.ExecuteScalar();
                }
            }
            finally
            {
                // No null check on _dBconn is needed here, because the method has already returned
                // when the connection is null.
                if (opened) { _dBconn.Close(); }
            }
        }

        /// <summary>
        /// Loads every goal-to-unit link in the table, without any filter, as (ZielID,
        /// TrainingseinheitID) tuples. It returns an empty list when there is no connection.
        /// Database errors propagate to the caller after the finally block has closed a connection
        /// this call opened.
        /// </summary>
        public IReadOnlyList<(Guid ZielID, Guid TrainingseinheitID)> GetAllZielTELinks()
        {
            List<(Guid ZielID, Guid TrainingseinheitID)> ret = new List<(Guid ZielID, Guid TrainingseinheitID)>();
            if (_dBconn == null) { return ret; }
            var opened = EnsureThatConnectionIsOpen();
            try
            {
                using (SqlCommand cmd = new SqlCommand("SELECT \"training.ZielTEList\".\"ZielID\" AS \"ZielID\", \"training.ZielTELIst\".\"TEID\" AS \"TEID\" FROM \"training.ZielTEList\"", _dBconn))
                {
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            // The columns are read by their aliases, ZielID first and TEID second,
                            // which matches the order of the tuple elements.
                            ret.Add((rdr.Read<Guid>("ZielID"), rdr.Read<Guid>("TEID")));
                        }
                    }
                }
            }
            finally
            {
                if (opened)
                {
                    _dBconn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Inserts an ID and Name pair into a lookup table. It returns without touching the
        /// database when tableName or name is empty or whitespace, when id is Guid.Empty, or when
        /// there is no connection. Errors from the INSERT are logged and swallowed. The
        /// Localizable(false) attribute marks tableName as text not meant for translation.
        /// </summary>
        private void AddStringDict(Guid id, string name, [System.ComponentModel.Localizable(false)] string tableName)
        {
            if (string.IsNullOrWhiteSpace(tableName) || id == Guid.Empty || string.IsNullOrWhiteSpace(name) || _dBconn == null) { return; }
            bool opened = false;
            try
            {
                opened = EnsureThatConnectionIsOpen();
                // A table name cannot be passed as a SQL parameter, so it is spliced in as a
                // double-quoted identifier with each embedded double quote doubled. The id and
                // name values are passed as parameters.
                using (SqlCommand cmd = new SqlCommand("INSERT INTO \"" + tableName.Replace("\"", "\"\"") + "\" (\"ID\", \"Name\") VALUES (@id, @name)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@id", id);
                    cmd.Parameters.AddWithValue("@name", name);
                    cmd.ExecuteNonQuery();
                }
                return;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "AddStringDict({ID}, {Name}, {TableName})", id, name, tableName);
                return;
            }
            finally
            {
                if (opened)
                {
                    _dBconn.Close();
                }
            }
        }
        #endregion
        #region BLOBs

        /// <summary>
        /// Returns the Bild2 bytes of one UEbungsVorlage. It returns null when there is no
        /// connection, no row has that ID, or the column is NULL. Exceptions are not caught here,
        /// but the finally block still closes a connection this call opened.
        /// </summary>
        public byte[] GetUebungBild2(Guid id)
        {
            if (_dBconn == null) { return null; }
            var opened = EnsureThatConnectionIsOpen();
            try
            {
                using (SqlCommand cmd = new SqlCommand("SELECT \"Bild2\" FROM \"training.UEbungsVorlage\" WHERE \"ID\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        // Only the first row is read. The Read check handles the no-row case
                        // before rdr[0] is accessed, and the DBNull check keeps the byte array
                        // cast from failing.
                        if (rdr.Read() && rdr[0] != DBNull.Value)
                        {
                            return (byte[])rdr[0];
                        }
                    }
                    return null; // nichts gefunden
                }
            }
            finally
            {
                if (opened)
                {
                    _dBconn.Close();
                }
            }
        }
        #endregion
    }
}
