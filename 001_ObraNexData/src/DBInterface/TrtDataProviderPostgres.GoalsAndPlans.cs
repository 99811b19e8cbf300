/*
 * Reads goal definitions, goal–unit links, training plans, phase plans and target specifications
 * from the PostgreSQL training tables. Each method opens the shared _dBconn through
 * EnsureThatConnectionIsOpen, fills a DataTable from a SELECT, turns rows into objects, and in
 * finally closes the connection only if that call returned true. Whole-row results use static
 * converters on TrtDataProviderSQLServer. The ID lists cast column 0 to Guid, and
 * getTrainingsPlanListByID maps its columns by position itself. Exceptions are logged with Serilog
 * and swallowed, so the caller gets null, an empty collection, or whatever had been collected
 * before the failure.
 */
using System;
using Npgsql;
using NpgsqlTypes;
using System.Collections.Generic;
using System.Data;
using Serilog;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderPostgres
    {
        /// <summary>
        /// Loads all goal definitions keyed by ID. The rows are read ordered by name, but the
        /// returned Dictionary does not promise to keep that order.
        /// </summary>
        public Dictionary<System.Guid, ZielDefinition> getZielDefinition()
        {
            Dictionary<System.Guid, ZielDefinition> retDict = new Dictionary<Guid, ZielDefinition>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter("SELECT * FROM \"training.zieldefinition\" ORDER BY \"name\"", this._dBconn);
                    DataTable retTable = new DataTable();

                    // The adapter is built straight from the SQL text and the connection, because
                    // this query needs no parameters.
                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null))
                    {
                        // This replaces the empty dictionary created above. Entries added from
                        // here on stay visible to the final return even if an exception follows.
                        retDict = new Dictionary<Guid, ZielDefinition>();
                        ZielDefinition currentTE = null;
                        DataRow currentRow = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            currentTE = TrtDataProviderSQLServer.ToZielDefinition(currentRow);
                            // Rows that the converter turns into null are left out of the result.
                            if (currentTE != null)
                            {
                                // Add throws on a duplicate ID. The catch then logs it, and the
                                // dictionary filled up to the previous row is still returned.
                                retDict.Add(currentTE.ID, currentTE);
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "getZielDefinition()");
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retDict;
        }
        /// <summary>
        /// Returns the definition with this ID. It returns null when no row matches, there is no
        /// connection, or the query fails.
        /// </summary>
        public ZielDefinition getZielDefinition(Guid ID)
        {
            Boolean lokalOpened = false;
            ZielDefinition retVal = null;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT * FROM \"training.zieldefinition\" WHERE ID = @ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", ID);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = retTable.Rows[0];

                        retVal = TrtDataProviderSQLServer.ToZielDefinition(currentRow);

                        retTable.Dispose(); retTable = null;
                    }

                    // Returning inside try still runs finally, so the connection is closed before
                    // the caller receives retVal.
                    return retVal;
                }
                catch (Exception e)
                {
                    Log.Error(e, "getZielDefinition({ID})", ID);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Lists the goal IDs linked to one training unit through zieltelist. A unit without links
        /// gives an empty list.
        /// </summary>
        public List<Guid> getZieleIDForTE(Guid ID)
        {
            List<Guid> retVal = new List<Guid>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    // Only ZielID is selected, so the loop below reads it as column 0.
                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT ZielID FROM \"training.zieltelist\" WHERE TEID = @TE_ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@TE_ID", ID);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null))
                    {
                        retVal = new List<Guid>();
                        DataRow currentRow = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            // Rows with errors or a NULL ZielID are skipped rather than added as
                            // Guid.Empty.
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value))
                            {
                                // The cast needs the column to hold a uuid. Any other type throws,
                                // and the catch then returns the IDs read before that row.
                                retVal.Add((Guid)currentRow[0]);
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "getZieleIDForTE({ID})", ID);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Does the reverse lookup of getZieleIDForTE, returning the IDs of units linked to one
        /// goal. It uses the same NULL and error filtering.
        /// </summary>
        public List<Guid> getTEIDForZiel(Guid ID)
        {
            List<Guid> retVal = new List<Guid>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT TEID FROM \"training.zieltelist\" WHERE ZielID = @ZielID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ZielID", ID);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null))
                    {
                        retVal = new List<Guid>();
                        DataRow currentRow = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value))
                            {
                                retVal.Add((Guid)currentRow[0]);
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "getTEIDForZiel({ID})", ID);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Lists the IDs of training units whose PoolID equals mainID. Both NULL and Guid.Empty IDs
        /// are skipped, and no match gives an empty list.
        /// </summary>
        public List<Guid> getTEPoolIDsForID(Guid mainID)
        {
            List<Guid> retVal = new List<Guid>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT ID FROM \"training.trainingseinheit\" WHERE PoolID = @PoolID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@PoolID", mainID);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null))
                    {
                        retVal = new List<Guid>();
                        Guid lokalTEID = Guid.Empty;
                        DataRow currentRow = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value))
                            {
                                lokalTEID = ((Guid)currentRow[0]);
                                // This second check drops a stored all-zero uuid, which the DBNull
                                // test above lets through.
                                if (lokalTEID != System.Guid.Empty)
                                {
                                    retVal.Add(lokalTEID);
                                }
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "getTEPoolIDsForID({ID})", mainID);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns one training plan by ID, or null when it is missing or the query fails.
        /// </summary>
        public TrainingsPlanTab getTrainingsPlanByID(Guid id)
        {
            Boolean lokalOpened = false;
            TrainingsPlanTab retVal = null;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT * FROM \"training.trainingsplan\" WHERE ID = @ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", id);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = retTable.Rows[0];

                        retVal = TrtDataProviderSQLServer.ToTrainingsPlanTab(currentRow);

                        retTable.Dispose(); retTable = null;
                    }

                    return retVal;
                }
                catch (Exception e)
                {
                    Log.Error(e, "getTrainingsPlanByID({ID})", id);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the entries of one plan ordered by Reihenfolge, mapped by column position: 0
        /// TrainingsPlanID, 1 TrainingsEinheitId, 2 Tag, 3 Reihenfolge. Because the query is SELECT
        /// *, the mapping depends on the table's column order.
        /// </summary>
        public List<TrainingsPlanListTab> getTrainingsPlanListByID(Guid id)
        {
            List<TrainingsPlanListTab> retVal = new List<TrainingsPlanListTab>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT * FROM \"training.trainingsplanlist\" WHERE TrainingsPlanID = @ID ORDER BY Reihenfolge", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", id);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null))
                    {
                        DataRow currentRow = null;
                        TrainingsPlanListTab currentObj = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            // A row whose first column is NULL is skipped entirely. NULLs in the
                            // other three columns get defaults instead.
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value))
                            {
                                currentObj = new TrainingsPlanListTab();
                                currentObj.TrainingsPlanID = (System.Guid)currentRow[0];
                                if (currentRow[1] != System.DBNull.Value)
                                {
                                    currentObj.TrainingsEinheitId = (System.Guid)currentRow[1];
                                }
                                else
                                {
                                    // A NULL unit becomes Guid.Empty, and the entry is still
                                    // added.
                                    currentObj.TrainingsEinheitId = Guid.Empty;
                                }
                                if (currentRow[2] != System.DBNull.Value)
                                {
                                    // Unboxing with (int) needs an int4 column. Any other numeric
                                    // type throws, and the catch then returns the entries
                                    // collected so far.
                                    currentObj.Tag = (int)currentRow[2];
                                }
                                else
                                {
                                    currentObj.Tag = 0;
                                }
                                if (currentRow[3] != System.DBNull.Value)
                                {
                                    currentObj.Reihenfolge = (int)currentRow[3];
                                }
                                else
                                {
                                    // A NULL Reihenfolge falls back to the row's index in the
                                    // result. For example, the third row read (i = 2) gets 2.
                                    // PostgreSQL sorts NULLs last in ascending order by default,
                                    // so such rows follow the numbered ones.
                                    currentObj.Reihenfolge = (int)i;
                                }
                                retVal.Add(currentObj);
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "getTrainingsPlan({ID})", id);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns one phase plan by ID, or null.
        /// </summary>
        public TrainingPhasePlanTab getTrainingsPhasePlanByID(Guid ID)
        {
            Boolean lokalOpened = false;
            TrainingPhasePlanTab retVal = null;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT * FROM \"training.trainingsphaseplan\" WHERE ID = @ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", ID);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = retTable.Rows[0];

                        retVal = TrtDataProviderSQLServer.ToTrainingsPhasePlanTab(currentRow);

                        retTable.Dispose(); retTable = null;
                    }

                    return retVal;
                }
                catch (Exception e)
                {
                    Log.Error(e, "getTrainingsPhasePlanByID({ID})", ID);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns all phase plans of one person in the order the database yields them, since there
        /// is no ORDER BY.
        /// </summary>
        public List<TrainingPhasePlanTab> getTrainingsPhasePlanByPersonID(Guid PersonID)
        {
            Boolean lokalOpened = false;
            List<TrainingPhasePlanTab> retVal = new List<TrainingPhasePlanTab>();

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT * FROM \"training.trainingsphaseplan\" WHERE PersonID = @PersonID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@PersonID", PersonID);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        TrainingPhasePlanTab currentObj = null;
                        DataRow currentRow = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            // Rows with errors, a NULL first column or fewer than three columns
                            // are skipped, as are rows the converter returns as null.
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value) && (currentRow.ItemArray.Length > 2))
                            {
                                currentObj = TrtDataProviderSQLServer.ToTrainingsPhasePlanTab(currentRow);
                                if (currentObj != null)
                                {
                                    retVal.Add(currentObj);
                                }
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }

                    // Returning here still runs finally. The final return is reached only after an
                    // exception or when there is no connection.
                    return retVal;
                }
                catch (Exception e)
                {
                    Log.Error(e, "getTrainingsPhasePlanByPersonID({ID})", PersonID);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns one target specification by ID, or null.
        /// </summary>
        public SollTrainingsVorgabenTab getSollTrainingsVorgabenByID(Guid ID)
        {
            Boolean lokalOpened = false;
            SollTrainingsVorgabenTab retVal = null;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = new NpgsqlCommand("SELECT * FROM \"training.solltrainingvorgaben\" WHERE ID = @ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", ID);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = retTable.Rows[0];

                        retVal = TrtDataProviderSQLServer.ToSollTrainingsVorgabe(currentRow);

                        retTable.Dispose(); retTable = null;
                    }

                    return retVal;
                }
                catch (Exception e)
                {
                    Log.Error(e, "getSollTrainingsVorgabenByID({ID})", ID);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns targets whose validity overlaps [from, to], inclusive at both ends, sorted by
        /// gueltigBis. Passing Guid.Empty as PersonID returns those of all persons. This differs
        /// from removeSollvorgabenFromTo, which deletes only targets lying fully inside the range.
        /// </summary>
        public List<SollTrainingsVorgabenTab> getSollTrainingsVorgabenByPersonID(Guid PersonID, System.DateTime from, System.DateTime to)
        {
            Boolean lokalOpened = false;
            List<SollTrainingsVorgabenTab> retVal = new List<SollTrainingsVorgabenTab>();

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen();

                    NpgsqlCommand selectCommand = null;

                    if (PersonID == System.Guid.Empty)
                    {
                        // Example: with from at day 1 and to at day 10, a target valid from day 10
                        // to day 20 is included because gueltigVon <= to. One valid from day 11
                        // onward is not included, and neither is one that ended on day 0.
                        selectCommand = new NpgsqlCommand("SELECT * FROM \"training.solltrainingvorgaben\" WHERE gueltigBis >= @from AND gueltigVon <= @to ORDER BY gueltigBis", this._dBconn);
                    }
                    else
                    {
                        selectCommand = new NpgsqlCommand("SELECT * FROM \"training.solltrainingvorgaben\" WHERE PersonID = @PersonID AND gueltigBis >= @from AND gueltigVon <= @to ORDER BY gueltigBis", this._dBconn);
                    }
                    // The all-persons query text never refers to @PersonID, but the parameter is
                    // added anyway.
                    selectCommand.Parameters.AddWithValue("@PersonID", PersonID);
                    selectCommand.Parameters.AddWithValue("@from", from);
                    selectCommand.Parameters.AddWithValue("@to", to);
                    NpgsqlDataAdapter lokalAdapter = new NpgsqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = null;
                        SollTrainingsVorgabenTab currentEntry;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            // The row filter matches getTrainingsPhasePlanByPersonID. Conversions
                            // that return null are dropped before adding.
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value) && (currentRow.ItemArray.Length > 2))
                            {
                                currentEntry = TrtDataProviderSQLServer.ToSollTrainingsVorgabe(currentRow);
                                if (currentEntry != null)
                                {
                                    retVal.Add(currentEntry);
                                }
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }

                    return retVal;
                }
                catch (Exception e)
                {
                    // After a logged failure the list returned below keeps the entries converted
                    // before the exception.
                    Log.Error(e, "getSollTrainingsVorgabenByPersonID({ID}, {From}, {To})", PersonID, from, to);
                }
                finally
                {
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }

            return retVal;
        }
    }
}
