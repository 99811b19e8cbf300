/*
 * Deletes rows from the training tables of a SQL Server Compact database, and also reads and
 * writes exercise images, adds name-only lookup entries and counts or lists a few records. Deletes
 * keyed by a single ID pass a table name to deleteFromTable; the other methods build their own
 * parameterized SqlCeCommand on the shared _dBconn connection. Each of those methods opens the
 * connection only if it is not already open and closes it afterwards only if it opened it, so a
 * caller that holds the connection open keeps it open. Most delete methods catch every exception
 * and return false. The image, count and list methods instead let exceptions from Open and from
 * the query reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ObraNex.Data.ORM;
using Serilog;
using Serilog.Events;
using System.Data;
using System.Data.SqlServerCe;
namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderCE : SqlCeBase, IDBTrTInterface
    {
        /// <summary>
        /// Maps a row to a TrainingPhaseWeekPlanTab by column position (0 ID, 1 PersonID, 2
        /// PhaseID, 3 StartDate, 4 Dauer, 5 WochenText, 6 WeAnpassung, 7 Entwicklung), so the row's
        /// column order must match. It returns null for a null row, a row with errors, or a row
        /// whose ID is DBNull. Each other DBNull column gets a default: Guid.Empty,
        /// DateTime.MinValue, Dauer 7, empty text, WeAnpassung 1.0 and Entwicklung true. For
        /// example, a row with DBNull in columns 4 and 6 yields Dauer 7 and WeAnpassung 1.0. A
        /// non-null value of another type, such as a long in column 4, makes its cast throw
        /// InvalidCastException.
        /// </summary>
        private TrainingPhaseWeekPlanTab dataRowToPhaseWeekPlan(DataRow dr)
        {
            TrainingPhaseWeekPlanTab t = null;
            if (dr != null)
            {
                if (!dr.HasErrors)
                {
                    if (dr[0] != DBNull.Value)
                    {
                        t = new TrainingPhaseWeekPlanTab();
                        t.ID = (System.Guid)dr[0];
                        if (dr[1] != DBNull.Value)
                            t.PersonID = (System.Guid)dr[1];
                        else
                            t.PersonID = System.Guid.Empty;
                        if (dr[2] != DBNull.Value)
                            t.PhaseID = (System.Guid)dr[2];
                        else
                            t.PhaseID = System.Guid.Empty;

                        if (dr[3] != DBNull.Value)
                            t.StartDate = (System.DateTime)dr[3];
                        else
                            t.StartDate = DateTime.MinValue;

                        if (dr[4] != DBNull.Value)
                            t.Dauer = (int)dr[4];
                        else
                            t.Dauer = 7;

                        if (dr[5] != DBNull.Value)
                            t.WochenText= (string)dr[5];
                        else
                            t.WochenText = string.Empty;
                        // Trimming runs after the default is set, so WochenText is never null here
                        // and padded text loses leading and trailing whitespace.
                        t.WochenText = t.WochenText.Trim();
                        if (dr[6] != DBNull.Value)
                            t.WeAnpassung = (double)dr[6];
                        else
                            t.WeAnpassung = 1.0;

                        if (dr[7] != DBNull.Value)
                            t.Entwicklung = (bool)dr[7];
                        else
                            t.Entwicklung = true;
                    }
                }
            }
            return t;
        }
 
        public bool deleteAusfuehrung(Guid ID)
        {
            // This delete and the other single-ID deletes below each pass a fixed table name and
            // the row ID to deleteFromTable and return its result unchanged.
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

        public bool deleteTermin(Guid ID)
        {
            return deleteFromTable("training.Termin", ID);
        }

        public bool deleteZielDefinition(Guid ID)
        {
            return deleteFromTable("training.ZielDefinition", ID);
        }

        /// <summary>
        /// Removes one goal-to-training-unit link, matched on both TEID and ZielID, so other links
        /// of either side stay. It returns false for a null item, a null connection, any exception,
        /// or when no row matched, so false alone does not tell failure from a missing link.
        /// </summary>
        public bool deleteZielTEListeItem(ZieleTEListItem zte)
        {
            bool wasClosed = false;
            if (zte == null)
            {
                return (false);
            }
            else
            {
                if (_dBconn != null)
                {
                    try
                    {
                        // wasClosed records that this call opened the connection, and the finally
                        // block closes it only in that case.
                        if (_dBconn.State != ConnectionState.Open)
                        {
                            _dBconn.Open();
                            wasClosed = true;
                        }
                        SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.ZielTEList\" WHERE TEID = @TE_ID AND ZielID = @ZielID", _dBconn);
                        cmd.Parameters.AddWithValue("@TE_ID", zte.TEID);
                        cmd.Parameters.AddWithValue("@ZielID", zte.ZielID);
                        return (cmd.ExecuteNonQuery() > 0);
                    }
                    catch
                    {
                        return (false);
                    }
                    finally
                    {
                        // finally runs after the return value has been computed, so the connection
                        // is closed before the caller receives the result.
                        if ((_dBconn != null) && (wasClosed == true))
                        {
                            _dBconn.Close();
                        }

                    }
                }
                else
                {
                    return (false);
                }
            }
        }

        /// <summary>
        /// Removes every goal link of one training unit. It returns true if at least one row was
        /// deleted, and false when the unit had no links, on any exception, or with no connection.
        /// </summary>
        public bool DeleteZielTEListeItems(Guid trainingseinheitID)
        {
            bool wasClosed = false;
            if ( _dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.ZielTEList\" WHERE TEID = @TE_ID", _dBconn);
                    cmd.Parameters.AddWithValue("@TE_ID", trainingseinheitID);
                    return (cmd.ExecuteNonQuery() > 0);
                }
                catch
                {
                    return (false);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed == true))
                    {
                        _dBconn.Close();
                    }

                }
            }
            else
            {
                return (false);
            }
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
        /// Removes the link between one training unit and one plan, matched on both IDs. A null
        /// item or a null connection returns false without touching the database, and exceptions
        /// are swallowed into false.
        /// </summary>
        public bool deleteTrainingsPlanList(TrainingsPlanListTab tpt)
        {
            bool wasClosed = false;
            if (tpt == null) {
                return (false);
            } else {
                if (_dBconn != null) {
                    try {
                        if (_dBconn.State != ConnectionState.Open) {
                            _dBconn.Open();
                            wasClosed = true;
                        }
                        SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.TrainingsPlanList\" WHERE TrainingsEinheitID = @TE_ID AND TrainingsPlanID = @PlanID", _dBconn);
                        cmd.Parameters.AddWithValue("@TE_ID", tpt.TrainingsEinheitId);
                        cmd.Parameters.AddWithValue("@PlanID", tpt.TrainingsPlanID);
                        return (cmd.ExecuteNonQuery() > 0);
                    }
                    catch {
                        return (false);
                    }
                    finally {
                        if ((_dBconn != null) && (wasClosed == true)) {
                            _dBconn.Close();
                        }
                    }
                } else {
                    return (false);
                }
            }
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
        /// Keyed by PersonID rather than a row ID, so every configuration row of that person is
        /// removed in one statement.
        /// </summary>
        public bool deleteTrainingsKonfiguration(Guid PersonID)
        {
            bool wasClosed = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.TrainingsKonfiguration\" WHERE PersonID = @PersonID", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    return (cmd.ExecuteNonQuery() > 0);
                }
                catch
                {
                    return (false);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed == true))
                    {
                        _dBconn.Close();
                    }

                }
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// Removes all mandatory units of a person. The overload below narrows the match to one
        /// training unit as well.
        /// </summary>
        public bool deletePflichteinheiten(Guid PersonID)
        {
            bool wasClosed = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.Pflichteinheiten\" WHERE PersonID = @PersonID", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    return (cmd.ExecuteNonQuery() > 0);
                }
                catch
                {
                    return (false);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed == true))
                    {
                        _dBconn.Close();
                    }

                }
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// Deletes only rows matching both PersonID and TEID. With no match, ExecuteNonQuery
        /// returns 0 and the method returns false.
        /// </summary>
        public bool deletePflichteinheiten(Guid PersonID, Guid TEID)
        {
            bool wasClosed = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.Pflichteinheiten\" WHERE PersonID = @PersonID AND TEID = @TEID ", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@TEID", TEID);
                    return (cmd.ExecuteNonQuery() > 0);
                }
                catch
                {
                    return (false);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed == true))
                    {
                        _dBconn.Close();
                    }

                }
            }
            else
            {
                return (false);
            }
        }

        public bool deletePhaseWeekPlan(Guid ID)
        {
            return deleteFromTable("training.PhaseWeekPlan", ID);
        }

        /// <summary>
        /// Deletes every exercise row whose TrainingseinheitID equals id, that is, all exercises of
        /// one training unit, rather than one exercise by its own ID as deleteUEbung does.
        /// </summary>
        public bool removeUebungenForTE(Guid id)
        {
            bool wasClosed = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.UEbung\" WHERE \"TrainingseinheitID\" = @ID", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", id);
                    return (cmd.ExecuteNonQuery() > 0);
                }
                catch
                {
                    return (false);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed == true))
                    {
                        _dBconn.Close();
                    }

                }
            }
            else
            {
                return (false);
            }

        }
        
        /// <summary>
        /// Deletes one training unit by ID and returns true only if at least one row was deleted.
        /// Exceptions are logged, not rethrown, so they also lead to false.
        /// </summary>
        public bool removeTrainingseinheitByID(Guid id)
        {
            int affected = 0;
            bool close = false;
            // Dispatcher.Invoke runs the delegate synchronously on the application's UI thread and
            // blocks the caller until it finishes. affected is captured by the delegate and read
            // after Invoke returns. Application.Current must exist, or this line throws.
            Application.Current.Dispatcher.Invoke(delegate
            {
                System.Data.DataException dbEx = null;
                bool wasClosed = false;
                if (_dBconn != null)
                {
                    try
                    {
                        if (_dBconn.State != ConnectionState.Open)
                        {
                            _dBconn.Open();
                            wasClosed = true;
                        }
                        SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.Trainingseinheit\" WHERE ID = @ID", _dBconn);
                        cmd.Parameters.AddWithValue("@ID", id);
                        affected = cmd.ExecuteNonQuery();
                    }
                    catch (SqlCeException sqlEx)
                    {
                        // The ID is logged as a structured property, not concatenated into the
                        // message text.
                        Log.Error( sqlEx, "SQL: DELETE FROM \"training.Trainingseinheit\" WHERE ID = {ID}", id);
                        // Every native error code falls to the default branch, which builds one
                        // DataException wrapping the SqlCeException.
                        switch (sqlEx.NativeError)
                        {
                            default:
                                if (dbEx == null)
                                {
                                    dbEx = new System.Data.DataException(sqlEx.Message, (Exception)sqlEx);
                                    }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception other than SqlCeException is only logged, and affected
                        // stays 0.
                        Log.Error(ex,"DELETE FROM \"training.Trainingseinheit\" WHERE ID = {ID}", id);
                    }
                    finally
                    {
                        // close is set only when this call opened the connection.
                        if ((_dBconn != null) && (wasClosed == true))
                        {
                            close = true;
                        }
                    }
                }

            });
            return (affected > 0);
        }

        /// <summary>
        /// Removes a person's appointments of one type that overlap the range: an appointment is
        /// hit when it ends after from and starts before to. For example, with from 10:30 and to
        /// 12:00, an appointment from 10:00 to 11:00 is deleted even though it starts before from.
        /// Both bounds are strict, so an appointment ending exactly at from is kept.
        /// </summary>
        public bool removeTermineFromTo(Guid PersonID, DateTime from, DateTime to, int terminType)
        {
                bool wasClosed = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.Termin\" WHERE (PersonID = @PersonID AND TerminTypeID = @TerminTypeID AND Ende > @from AND Anfang < @to)", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@TerminTypeID",terminType);
                    cmd.Parameters.AddWithValue("@from", from);
                    cmd.Parameters.AddWithValue("@to", to);
                    return (cmd.ExecuteNonQuery() > 0);
                }
                catch
                {
                    return (false);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed == true))
                    {
                        _dBconn.Close();
                    }

                }
            }
            else
            {
                return (false);
            }

        }
        /// <summary>
        /// Unlike the appointment delete, this matches only targets that lie wholly inside the
        /// range: gueltigVon &gt;= from and gueltigBis &lt;= to, both inclusive. For example, with
        /// from on the 1st and to on the 31st, a target valid from the 1st to the 7th is removed,
        /// but one valid from the 25th to the 3rd of the next month stays.
        /// </summary>
        public bool removeSollvorgabenFromTo(Guid PersonID, DateTime from, DateTime to, bool manuelleAuchEntfernen)
        {
                bool wasClosed = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }
                    string cmdString = "DELETE FROM \"training.SollTrainingVorgaben\" WHERE PersonID = @PersonID AND gueltigVon >= @from AND gueltigBis <= @to";
                    // With the flag false, manually entered targets are kept; a NULL Manuell value
                    // counts as not manual, so those rows are still removed.
                    if (manuelleAuchEntfernen==false)
                    {
                        cmdString += " AND ([Manuell] IS NULL OR [Manuell] = 0)";
                    }
                    SqlCeCommand cmd = new SqlCeCommand(cmdString, _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@from", from);
                    cmd.Parameters.AddWithValue("@to", to);
                    return (cmd.ExecuteNonQuery() > 0);
                }
                catch
                {
                    return (false);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed == true))
                    {
                        _dBconn.Close();
                    }

                }
            }
            else
            {
                return (false);
            }

        }
        /// <summary>
        /// Removes a person's phases that start strictly after from; a phase starting exactly at
        /// from, and any earlier phase still running, are kept.
        /// </summary>
        public bool removeFuturePhase(Guid PersonID, DateTime from)
        {
            bool wasClosed = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }
                    SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"training.TrainingsPhase\" WHERE (PersonID = @PersonID AND StartDatum > @from)", _dBconn);
                    cmd.Parameters.AddWithValue("@PersonID", PersonID);
                    cmd.Parameters.AddWithValue("@from", from);
                    return (cmd.ExecuteNonQuery() > 0);
                }
                catch
                {
                    return (false);
                }
                finally
                {
                    if ((_dBconn != null) && (wasClosed == true))
                    {
                        _dBconn.Close();
                    }

                }
            }
            else
            {
                return (false);
            }

        }

        /// <summary>
        /// This and the two methods below add a name-only entry to a lookup table through
        /// AddStringDict, which ignores empty input and only logs failures, so the caller gets no
        /// result.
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
        /// Counts a person's training appointments that lie strictly inside the range: Anfang &gt;
        /// from and Ende &lt; to, with the type fixed to TerminType.Training. An appointment
        /// starting exactly at startDate is not counted. This is narrower than the overlap match in
        /// removeTermineFromTo, where an appointment from 10:00 to 11:00 with a range from 10:30 to
        /// 12:00 is deleted but would not be counted here. No connection gives 0.
        /// </summary>
        public int CountTrainingstermine(Guid athleteId, DateTime startDate, DateTime endDate)
        {
            if (_dBconn == null)
            {
                return 0;
            }

            var wasClosed = false;

            // Open is called outside the try block, so if it throws, the exception reaches the
            // caller and no close is attempted.
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using var cmd = new SqlCeCommand("SELECT COUNT (\"training.Termin\".\"ID\") FROM \"training.Termin\"  WHERE PersonID = @PersonID AND Anfang > @from AND Ende < @to AND TerminTypeID = @terminType", _dBconn);

                cmd.Parameters.AddWithValue("@PersonID", athleteId);
                cmd.Parameters.AddWithValue("@from", startDate);
                cmd.Parameters.AddWithValue("@to", endDate);
                cmd.Parameters.AddWithValue("@terminType", (int)TerminType.Training);

                // ExecuteScalar returns a boxed value that is cast to int, and an exception from
                // the query passes through the finally block to the caller.
                return (int) cmd.ExecuteScalar();
            }
            finally
            {
                if (wasClosed)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Reads every goal-to-training-unit link as (ZielID, TrainingseinheitID) pairs in the
        /// order the reader returns them. With no connection, the result is an empty list rather
        /// than null. Exceptions are not caught here.
        /// </summary>
        public IReadOnlyList<(Guid ZielID, Guid TrainingseinheitID)> GetAllZielTELinks()
        {
            var retVal = new List<(Guid ZielID, Guid TrainingseinheitID)>();

            if (_dBconn == null)
            {
                return retVal;
            }

            var wasClosed = false;

            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (var cmd = new SqlCeCommand("SELECT \"training.ZielTEList\".\"ZielID\" AS \"ZielID\", \"training.ZielTELIst\".\"TEID\" AS \"TEID\" FROM \"training.ZielTEList\"", _dBconn))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Read<Guid> reads each column by its alias in the query, so the tuple
                        // order follows the aliases ZielID and then TEID.
                        retVal.Add((reader.Read<Guid>("ZielID"),reader.Read<Guid>("TEID")));
                    }
                }
            }
            finally
            {
                if (wasClosed)
                {
                    _dBconn.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Inserts one (ID, Name) row into the given table. It returns without action if the table
        /// name or the name is empty or whitespace, the ID is Guid.Empty, or there is no
        /// connection. Any exception from Open or the insert, such as a failing constraint, is
        /// logged and swallowed, so the caller cannot tell whether the row was written.
        /// </summary>
        private void AddStringDict(Guid id, string name, [System.ComponentModel.Localizable(false)]string tableName)
        {
            if (string.IsNullOrWhiteSpace(tableName) ||
                id == Guid.Empty ||
                string.IsNullOrWhiteSpace(name) ||
                _dBconn == null)
            {
                return;
            }

            var wasClosed = false;
            try
            {
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                    wasClosed = true;
                }
                // The table name is placed into the SQL text, not passed as a parameter, because
                // SQL parameters cannot stand for identifiers; in this file only fixed table names
                // reach it. ID and Name are bound as parameters.
                using var cmd = new SqlCeCommand("INSERT INTO \"" + tableName + "\" (\"ID\", \"Name\") VALUES (@id, @name)", _dBconn);
                cmd.Parameters.AddWithValue("@id", id);
                cmd.Parameters.AddWithValue("@name", name);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"AddStringDict({ID}, {Name}, {TableName})",id,name, tableName);
            }
            finally
            {
                if (wasClosed)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Returns the Bild1 bytes of one exercise template. It returns null when there is no
        /// connection, no row with that ID, or a NULL column. Exceptions from Open or the query
        /// reach the caller.
        /// </summary>
        public byte[] GetUebungBild1(Guid id)
        {
            if (_dBconn == null)
            {
                return null;
            }
            var wasClosed = false;
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Bild1\" FROM \"training.UEbungsVorlage\" WHERE \"ID\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);

                    using (SqlCeDataReader rdr = cmd.ExecuteReader())
                    {
                        // rdr[0] is only read after Read() reports a row, and DBNull is checked
                        // before the cast to byte[], so a missing image gives null instead of an
                        // invalid cast.
                        if (rdr.Read() && rdr[0] != DBNull.Value)
                            return (byte[])rdr[0];
                    }
                }        
                // Returning from inside the using blocks disposes the reader and the command
                // first, and the finally block then closes the connection if this call opened it.
                return null;
            }
            finally
            {
                if (wasClosed == true)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Same as GetUebungBild1 but reads the Bild2 column of the same table.
        /// </summary>
        public byte[] GetUebungBild2(Guid id)
        {
            if (_dBconn == null)
            {
                return null;
            }
            var wasClosed = false;
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Bild2\" FROM \"training.UEbungsVorlage\" WHERE \"ID\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    using (SqlCeDataReader rdr = cmd.ExecuteReader())
                    {
                        if (rdr.Read() && rdr[0] != DBNull.Value)
                            return (byte[])rdr[0];
                    }
                }     
                return null;

            }
            finally
            {
                if (wasClosed == true)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Writes or clears Bild1 of one exercise template. An ID with no matching row updates
        /// nothing, and no error is raised. Exceptions from Open or the update reach the caller,
        /// after the finally block has run.
        /// </summary>
        public void SetUebungBild1(Guid id, byte[] bild)
        {
            if (_dBconn == null)
            {
                return;
            }
            var wasClosed = false;
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("UPDATE \"training.UEbungsVorlage\" SET \"Bild1\"=@Bild WHERE \"ID\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);

                    // A null array is sent as DBNull.Value, so null clears the column to SQL NULL.
                    if (bild == null)
                        cmd.Parameters.AddWithValue("@Bild", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@Bild", bild);

                    cmd.ExecuteNonQuery();
                }             
            }
            finally
            {
                if (wasClosed == true)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Same as SetUebungBild1 but writes the Bild2 column; a null array also clears it to SQL
        /// NULL.
        /// </summary>
        public void SetUebungBild2(Guid id, byte[] bild)
        {
            if (_dBconn == null)
            {
                return;
            }
            var wasClosed = false;
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("UPDATE \"training.UEbungsVorlage\" SET \"Bild2\"=@Bild WHERE \"ID\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);

                    if (bild == null)
                        cmd.Parameters.AddWithValue("@Bild", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@Bild", bild);

                    cmd.ExecuteNonQuery();
                }            
            }
            finally
            {
                if (wasClosed == true)
                {
                    _dBconn.Close();
                }
            }
        }
    }
}
