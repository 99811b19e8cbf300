/*
 * Reads and deletes rows of the PostgreSQL training tables through the shared _dBconn, and inserts
 * id/name pairs into three lookup tables. Each method that queries directly calls
 * EnsureThatConnectionIsOpen first and, in finally, closes the connection only when that call
 * returned true. When _dBconn is null nothing runs, and the method returns null, an empty list,
 * false or 0. Most methods catch and log errors with Serilog and return that same default, so a
 * caller cannot tell a failure from no match; CountTrainingstermine, GetAllZielTELinks and
 * GetUebungBild2 let exceptions reach the caller. Single-ID deletes hand their table name to
 * deleteFromTable, while deletes keyed on other columns build their own DELETE.
 */
using System;
using Npgsql;
using NpgsqlTypes;
using System.Collections.Generic;
using System.Data;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderPostgres
    {
        /// <summary>
        /// Loads the configuration of one person. If several rows share the PersonID, only the
        /// first row the database returns is converted and the rest are ignored. If no row matches,
        /// the result stays null.
        /// </summary>
        public TrainingsKonfigurationTab getTrainingsKonfigurationByPersonID(Guid PersonID)
        {
            // Becomes true only if EnsureThatConnectionIsOpen reports it opened the connection,
            // and the finally block checks it before closing.
            bool opened = false;
            TrainingsKonfigurationTab ret = null;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    // The table name is quoted as a whole, so "training.trainingskonfiguration" is
                    // a single identifier that contains a dot, not a schema and a table.
                    NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM \"training.trainingskonfiguration\" WHERE PersonID = @PersonID", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    var sqlDataAdapter = new NpgsqlDataAdapter();
                    sqlDataAdapter.SelectCommand = cmd;
                    var dataTable = new DataTable();
                    // Fill runs the SELECT and copies every result row into dataTable before any
                    // conversion starts.
                    sqlDataAdapter.Fill(dataTable);
                    // With zero rows ret stays null, the same value a caller gets after a logged
                    // exception.
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        DataRow dr0 = dataTable.Rows[0];
                        ret = TrtDataProviderSQLServer.ToTrainingsKonfiguration(dr0);
                        dataTable.Dispose();
                        dataTable = null;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, and the method still returns ret,
                    // which is null unless conversion had finished.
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
        /// Uses the same single-row pattern as above, keyed on the week plan's own ID. A missing
        /// row, a null connection or a failed query all give null.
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
                    NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM \"training.phaseweekplan\" WHERE ID = @ID", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", ID);
                    var sqlDataAdapter = new NpgsqlDataAdapter();
                    sqlDataAdapter.SelectCommand = cmd;
                    var dataTable = new DataTable();
                    sqlDataAdapter.Fill(dataTable);
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        DataRow dr0 = dataTable.Rows[0];
                        ret = TrtDataProviderSQLServer.ToPhaseWeekPlan(dr0);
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
        /// Returns week plans whose StartDate lies in the half-open range [from, to), sorted by
        /// StartDate. Passing Guid.Empty as PersonID drops the person filter and returns the plans
        /// of all persons.
        /// </summary>
        public List<TrainingPhaseWeekPlanTab> getPhaseWeekPlanPersonID(Guid PersonID, DateTime from, DateTime to)
        {
            bool opened = false;
            // Starts as an empty list, so callers never receive null, even when there is no
            // connection.
            List<TrainingPhaseWeekPlanTab> ret = new List<TrainingPhaseWeekPlanTab>();
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    NpgsqlCommand cmd = null;
                    // Guid.Empty works as a wildcard here and is never matched against a stored
                    // PersonID.
                    if (PersonID == Guid.Empty)
                    {
                        // The range includes from and excludes to. For example, with to set to a
                        // Monday at midnight, a plan starting exactly then is left out, and a plan
                        // starting exactly at from is included.
                        cmd = new NpgsqlCommand("SELECT * FROM \"training.phaseweekplan\" WHERE StartDate >= @from AND StartDate < @to ORDER BY StartDate", _dBconn);
                    }
                    else
                    {
                        cmd = new NpgsqlCommand("SELECT * FROM \"training.phaseweekplan\" WHERE PersonID = @PersonID AND StartDate >= @from AND StartDate < @to ORDER BY StartDate", _dBconn);
                    }
                    // @PersonID is added in both branches. The all-persons query text simply never
                    // refers to it.
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@from", from);
                    cmd.Parameters.AddWithValue("@to", to);
                    var sqlDataAdapter = new NpgsqlDataAdapter();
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
                            // A row is skipped if it carries errors, has a NULL first column, or
                            // has fewer than three columns. Conversions that return null are also
                            // dropped below.
                            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value) && (dr.ItemArray.Length > 2))
                            {
                                twpt = TrtDataProviderSQLServer.ToPhaseWeekPlan(dr);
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
                    // After an exception the list keeps the plans added before the failure. If
                    // Fill itself failed, that is none.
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
        /// Returns all week plans of one phase ordered by StartDate. It uses the same row filter as
        /// getPhaseWeekPlanPersonID, and there is no wildcard for Guid.Empty.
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
                    NpgsqlCommand cmd = null;
                    cmd = new NpgsqlCommand("SELECT * FROM \"training.phaseweekplan\" WHERE PhaseID = @PhaseID ORDER BY StartDate", _dBconn);
                    cmd.Parameters.AddWithValue("@PhaseID", PhaseID);
                    var sqlDataAdapter = new NpgsqlDataAdapter();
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
                                twpt = TrtDataProviderSQLServer.ToPhaseWeekPlan(dr);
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
        /// This and the other one-line deletes pass their table name and the ID to deleteFromTable
        /// and return its result unchanged.
        /// </summary>
        public bool deleteAusfuehrung(Guid ID)
        {
            return deleteFromTable("training.ausfuehrung", ID);
        }

        public bool deleteGeraet(Guid ID)
        {
            return deleteFromTable("training.geraet", ID);
        }

        public bool deleteMotorik(Guid ID)
        {
            return deleteFromTable("training.motorik", ID);
        }

        public bool deleteTrainingsBereich(Guid ID)
        {
            // The table's ids are integers, which no Guid matches; compared as text the statement runs.
            return deleteFromTable("training.trainingsbereiche", ID, "CAST(ID AS text) = CAST(@ID AS text)");
        }
        public bool deleteKategorie(Guid ID)
        {
            return deleteFromTable("training.kategorien", ID);
        }

        public bool deleteBelastungsbereich(Guid ID)
        {
            return deleteFromTable("training.belastungsbereich", ID);
        }

        public bool deleteUEbungsvorlage(Guid ID)
        {
            return deleteFromTable("training.uebungsvorlage", ID);
        }

        public bool deleteUEbung(Guid ID)
        {
            return deleteFromTable("training.uebung", ID);
        }

        public bool deleteUEbersetzung(Guid ID)
        {
            return deleteFromTable("training.uebersetzungen", ID);
        }

        public bool deleteTrainingsEinheit(Guid ID)
        {
            return deleteFromTable("training.trainingseinheit", ID);
        }

        public bool deleteTermin(Guid ID)
        {
            return deleteFromTable("training.termin", ID);
        }

        public bool deleteZielDefinition(Guid ID)
        {
            return deleteFromTable("training.zieldefinition", ID);
        }

        /// <summary>
        /// Deletes one link between a training unit and a goal. Both TEID and ZielID must match, so
        /// the unit's other goals stay linked. A null item returns false before the connection is
        /// touched.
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
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.zieltelist\" WHERE TEID = @TE_ID AND ZielID = @ZielID", _dBconn);
                    cmd.Parameters.AddWithValue("@TE_ID", zte.TEID);
                    cmd.Parameters.AddWithValue("@ZielID", zte.ZielID);
                    // Returns true when at least one row was deleted. It returns false both when
                    // the pair was not linked and, through the catch, on error.
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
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
        /// Removes every goal link of one training unit. The result is false when the unit had no
        /// links, which is not an error.
        /// </summary>
        public bool DeleteZielTEListeItems(Guid trainingseinheitID)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.zieltelist\" WHERE TEID = @TE_ID", _dBconn);
                    cmd.Parameters.AddWithValue("@TE_ID", trainingseinheitID);
                    // ExecuteNonQuery gives the number of deleted rows, so a unit with three links
                    // yields 3 and therefore true.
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
            return deleteFromTable("training.sportart", ID);
        }

        public bool deleteTrainingsPlan(Guid ID)
        {
            return deleteFromTable("training.trainingsplan", ID);
        }

        /// <summary>
        /// Removes a unit from a plan by matching TrainingsEinheitID and TrainingsPlanID together.
        /// Every row with that pair is deleted, whatever its other columns hold. A null argument
        /// returns false at once.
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
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.trainingsplanlist\" WHERE TrainingsEinheitID = @TE_ID AND TrainingsPlanID = @PlanID", _dBconn);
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
            return deleteFromTable("training.trainingsphase", ID);
        }

        public bool deleteTrainingsPhasePlan(Guid ID)
        {
            return deleteFromTable("training.trainingsphaseplan", ID);
        }

        public bool deleteSollTrainingsVorgaben(Guid ID)
        {
            return deleteFromTable("training.solltrainingvorgaben", ID);
        }

        /// <summary>
        /// Deletes by PersonID rather than by row ID, so every configuration row of that person is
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
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.trainingskonfiguration\" WHERE PersonID = @PersonID", _dBconn);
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
        /// Removes all Pflichteinheiten rows of the person. The overload below narrows the delete
        /// to one training unit.
        /// </summary>
        public bool deletePflichteinheiten(Guid PersonID)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.pflichteinheiten\" WHERE PersonID = @PersonID", _dBconn);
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
        /// Both PersonID and TEID must match, so the person's other mandatory units stay.
        /// </summary>
        public bool deletePflichteinheiten(Guid PersonID, Guid TEID)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.pflichteinheiten\" WHERE PersonID = @PersonID AND TEID = @TEID ", _dBconn);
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
            return deleteFromTable("training.phaseweekplan", ID);
        }

        /// <summary>
        /// Deletes every Uebung row whose trainingseinheitid equals id, while the unit itself and
        /// its goal links stay. Returns false when the unit had no exercises.
        /// </summary>
        public bool removeUebungenForTE(Guid id)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.uebung\" WHERE \"trainingseinheitid\" = @ID", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", id);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    // There is no return here. After logging, control passes through finally to
                    // the return false at the end.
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

        public bool removeTrainingseinheitByID(Guid id)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    // The exercise rows and goal links that refer to the unit are deleted before
                    // the unit row itself.
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.uebung\" WHERE \"trainingseinheitid\" = @ID", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", id);
                    // The row counts of the first two deletes are discarded, so a unit without
                    // exercises or links can still return true.
                    cmd.ExecuteNonQuery();
                    // Changing CommandText leaves the Parameters collection as it was, so @ID
                    // still holds id for the next two statements.
                    cmd.CommandText = "DELETE FROM \"training.zieltelist\" WHERE TEID = @ID";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "DELETE FROM \"training.trainingseinheit\" WHERE ID = @ID";
                    // The three statements run without an explicit transaction. If this last one
                    // fails, the exercises and links removed above stay deleted and the method
                    // returns false.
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
        /// Deletes the person's appointments of one type that overlap the open interval (from, to),
        /// meaning Ende &gt; from and Anfang &lt; to. For example, with from at 10:00 and to at
        /// 12:00, the following happens: 09:00–10:00 is kept, 09:00–10:30 and 11:30–13:00 are
        /// deleted, and 12:00–13:00 is kept.
        /// </summary>
        public bool removeTermineFromTo(Guid PersonID, DateTime from, DateTime to, int terminType)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.termin\" WHERE (PersonID = @PersonID AND TerminTypeID = @TerminTypeID AND Ende > @from AND Anfang < @to)", _dBconn);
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
        /// Deletes the person's targets whose validity lies completely inside [from, to], while
        /// those that only overlap remain. For example, with the range day 1 to day 10, a target
        /// valid from day 2 to day 9 is deleted, and one valid from day 5 to day 15 survives.
        /// </summary>
        public bool removeSollvorgabenFromTo(Guid PersonID, DateTime from, DateTime to, bool manuelleAuchEntfernen)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    string sqlString = "DELETE FROM \"training.solltrainingvorgaben\" WHERE PersonID = @PersonID AND gueltigVon >= @from AND gueltigBis <= @to";
                    // When manual entries are to be kept, rows with manuell = true are excluded. A
                    // NULL manuell counts as not manual and is still deleted.
                    if (!manuelleAuchEntfernen)
                    {
                        sqlString += " AND (\"manuell\" IS NULL OR \"manuell\" = false)";
                    }
                    NpgsqlCommand cmd = new NpgsqlCommand(sqlString, _dBconn);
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
        /// Deletes the person's phases with StartDatum strictly after from. A phase starting
        /// exactly at from is kept, as are all earlier ones.
        /// </summary>
        public bool removeFuturePhase(Guid PersonID, DateTime from)
        {
            bool opened = false;
            if (_dBconn != null)
            {
                try
                {
                    opened = EnsureThatConnectionIsOpen();
                    NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM \"training.trainingsphase\" WHERE (PersonID = @PersonID AND StartDatum > @from)", _dBconn);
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
        /// Inserts one id/name row into the equipment lookup table through AddStringDict. A blank
        /// name or Guid.Empty id is skipped without any signal.
        /// </summary>
        public void AddGeraet(Guid id, string name)
        {
            AddStringDict(id, name, "training.geraet");
        }

        public void AddMotorik(Guid id, string name)
        {
            AddStringDict(id, name, "training.motorik");
        }

        public void AddAusfuehrung(Guid id, string name)
        {
            AddStringDict(id, name, "training.ausfuehrung");
        }

        /// <summary>
        /// Counts the athlete's training appointments lying strictly inside (startDate, endDate),
        /// meaning Anfang &gt; startDate and Ende &lt; endDate. An appointment that starts exactly
        /// at startDate, or that crosses either bound, is not counted. Returns 0 without a
        /// connection.
        /// </summary>
        public int CountTrainingstermine(Guid athleteId, DateTime startDate, DateTime endDate)
        {
            if (_dBconn == null) { return 0; }
            // This is called before the try, and the finally block closes the connection only when
            // this returned true.
            var opened = EnsureThatConnectionIsOpen();
            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT COUNT (\"training.termin\".\"id\") FROM \"training.termin\"  WHERE PersonID = @PersonID AND Anfang > @from AND Ende < @to AND TerminTypeID = @terminType", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", athleteId);
                    cmd.Parameters.AddWithValue("@from", startDate);
                    cmd.Parameters.AddWithValue("@to", endDate);
                    // The type is fixed to TerminType.Training, cast to its int value to compare
                    // with TerminTypeID.
                    cmd.Parameters.AddWithValue("@terminType", (int)TerminType.Training);
                    // PostgreSQL returns COUNT as bigint, and Convert.ToInt32 narrows it to int.
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            finally
            {
                if (opened) { _dBconn.Close(); }
            }
        }

        /// <summary>
        /// Reads every goal/unit link in zieltelist with no filter, as (ZielID, TrainingseinheitID)
        /// pairs. Without a connection it returns the empty list.
        /// </summary>
        public IReadOnlyList<(Guid ZielID, Guid TrainingseinheitID)> GetAllZielTELinks()
        {
            List<(Guid ZielID, Guid TrainingseinheitID)> ret = new List<(Guid ZielID, Guid TrainingseinheitID)>();
            if (_dBconn == null) { return ret; }
            var opened = EnsureThatConnectionIsOpen();
            try
            {
                // The SELECT aliases the two columns to zielid and teid, which the loop below
                // reads by name.
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT \"training.zieltelist\".\"zielid\" AS \"zielid\", \"training.zieltelist\".\"teid\" AS \"teid\" FROM \"training.zieltelist\"", _dBconn))
                {
                    using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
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
        /// Inserts one (id, name) row into tableName. It returns quietly when tableName or name is
        /// blank, id is Guid.Empty, or there is no connection. Insert failures are logged and not
        /// thrown, so callers learn of neither outcome.
        /// </summary>
        private void AddStringDict(Guid id, string name, [System.ComponentModel.Localizable(false)] string tableName)
        {
            if (string.IsNullOrWhiteSpace(tableName) || id == Guid.Empty || string.IsNullOrWhiteSpace(name) || _dBconn == null) { return; }
            bool opened = false;
            try
            {
                opened = EnsureThatConnectionIsOpen();
                // Doubling any embedded quote keeps tableName inside one quoted identifier. For
                // example, training.geraet becomes "training.geraet", one name containing a dot.
                // Id and name go in as parameters.
                using (NpgsqlCommand cmd = new NpgsqlCommand("INSERT INTO \"" + tableName.Replace("\"", "\"\"") + "\" (\"id\", \"name\") VALUES (@id, @name)", _dBconn))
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

        /// <summary>
        /// Returns the bild2 bytes of one exercise template. It returns null when no row matches,
        /// bild2 is NULL, or there is no connection. Exceptions reach the caller after the finally
        /// block has run.
        /// </summary>
        public byte[] GetUebungBild2(Guid id)
        {
            if (_dBconn == null) { return null; }
            var opened = EnsureThatConnectionIsOpen();
            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT \"bild2\" FROM \"training.uebungsvorlage\" WHERE \"id\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                    {
                        // Only the first row is read, and the column is taken by position 0
                        // because the SELECT names only bild2.
                        if (rdr.Read() && rdr[0] != DBNull.Value)
                        {
                            return (byte[])rdr[0];
                        }
                    }
                    return null;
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
    }
}
