/*
 * Stores and reads the two picture columns of exercise templates, deletes records that point at
 * people which no longer exist, and supplies two shared helpers: a generic delete by ID and a
 * loader that turns a two-column table into a dictionary. Every method works on the shared
 * `_dBconn` and leaves the connection as it found it: it opens the connection when needed and
 * closes it in `finally` only when this call did the opening. `CleanUp` first collects all orphan
 * IDs through `ReadOrphans`, and only then runs the delete calls. Dependent rows go before the
 * rows they refer to.
 */
using Serilog;
using ObraNex.Data.ORM;
using System;
using Npgsql;
using NpgsqlTypes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace ObraNex.Data.DBInterface
{
	public partial class TrtDataProviderPostgres
    {
        /// <summary>
        /// Writes `bild` into the `bild1` column of the exercise template row with this `id`. A
        /// null `bild` stores SQL NULL, which clears the picture. An unknown `id` updates no rows
        /// and reports nothing. Exceptions from opening or executing reach the caller, because only
        /// `finally` is used here.
        /// </summary>
        public void SetUebungBild1(Guid id, byte[] bild)
        {
            if (_dBconn == null)
            {
                return;
            }

            // Remembers whether this call opened the connection, so that a connection the caller
            // already had open is not closed underneath it.
            bool connectionWasClosed = false;
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                connectionWasClosed = true;
            }

            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand("UPDATE \"training.uebungsvorlage\" SET \"bild1\"=@Bild WHERE \"id\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    // Typed explicitly as `Bytea` so the byte array is sent as binary. The
                    // `(object)` cast lets the `??` fall back to `DBNull.Value` when `bild` is
                    // null.
                    cmd.Parameters.Add(new NpgsqlParameter("@Bild", NpgsqlDbType.Bytea) { Value = (object)bild ?? DBNull.Value });
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (connectionWasClosed)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Same as `SetUebungBild1` but targets the `bild2` column, with the same null and
        /// unknown-id behaviour.
        /// </summary>
        public void SetUebungBild2(Guid id, byte[] bild)
        {
            if (_dBconn == null)
            {
                return;
            }

            bool connectionWasClosed = false;
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                connectionWasClosed = true;
            }

            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand("UPDATE \"training.uebungsvorlage\" SET \"bild2\"=@Bild WHERE \"id\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    cmd.Parameters.Add(new NpgsqlParameter("@Bild", NpgsqlDbType.Bytea) { Value = (object)bild ?? DBNull.Value });
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (connectionWasClosed)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Finds rows in six training tables whose `personid` has no matching person, then deletes
        /// them together with their dependent data. All six lookups run before any delete, so each
        /// list reflects the database state at the start. The first exception thrown by a delete
        /// call is logged and stops every delete still pending.
        /// </summary>
        public void CleanUp()
        {
            // Shared filter appended to each lookup; it selects rows whose `personid` is missing
            // from the person table.
            const string orphan = " WHERE \"personid\" NOT IN (SELECT \"personid\" FROM \"trt.person\")";
            // Appointments are also kept when their `personid` matches a subgroup, so only IDs
            // found in neither table count as orphaned. Column 0 is the appointment id and column
            // 1 its `datenid`.
            var termine = ReadOrphans("SELECT \"id\", \"datenid\" FROM \"training.termin\"" + orphan + " AND \"personid\" NOT IN (SELECT \"subgroupid\" FROM \"trt.subgroup\")");
            var pwPlans = ReadOrphans("SELECT \"id\" FROM \"training.phaseweekplan\"" + orphan);
            // `DISTINCT` gives one row per missing person, so `deletePflichteinheiten` below
            // receives a person id, not a row id, and is called once per person.
            var pflichteinheiten = ReadOrphans("SELECT DISTINCT \"personid\" FROM \"training.pflichteinheiten\"" + orphan);
            var tps = ReadOrphans("SELECT \"id\" FROM \"training.trainingsphaseplan\"" + orphan);
            var svs = ReadOrphans("SELECT \"id\" FROM \"training.solltrainingvorgaben\"" + orphan);
            // Column 0 is the person id used to delete the configuration, and column 1 is the
            // referenced plan id, which may be NULL.
            var trks = ReadOrphans("SELECT \"personid\", \"referenzplanid\" FROM \"training.trainingskonfiguration\"" + orphan);
            try
            {
                foreach (var t in termine)
                {
                    // The linked training unit is removed before its appointment. `Guid.Empty`
                    // comes from a NULL `datenid` in `ReadOrphans` and means there is nothing to
                    // remove.
                    if (t[1] != Guid.Empty) removeTrainingseinheitByID(t[1]);
                    deleteTermin(t[0]);
                }
                pwPlans.ForEach(x => deletePhaseWeekPlan(x[0]));
                pflichteinheiten.ForEach(x => deletePflichteinheiten(x[0]));
                tps.ForEach(x => deleteTrainingsPhasePlan(x[0]));
                svs.ForEach(x => deleteSollTrainingsVorgaben(x[0]));
                // Example: a row (P, R) first removes every training unit listed in plan R
                // together with its list entries, then plan R itself, then the configuration of P.
                // A row (P, `Guid.Empty`) only deletes the configuration.
                foreach (var k in trks)
                {
                    if (k[1] != Guid.Empty)
                    {
                        foreach (TrainingsPlanListTab item in getTrainingsPlanListByID(k[1]))
                        {
                            removeTrainingseinheitByID(item.TrainingsEinheitId);
                            deleteTrainingsPlanList(item);
                        }
                        deleteTrainingsPlan(k[1]);
                    }
                    deleteTrainingsKonfiguration(k[0]);
                }
                Log.Information("Alle verwaisten Daten gelöscht");
            }
            catch (Exception ex)
            {
                // Reached on the first failing delete. Rows already deleted stay deleted, and the
                // success message above is not logged.
                Log.Error(ex, "CleanUp() - Fehler beim Löschen von verwaisten Daten");
            }
        }

        /// <summary>
        /// Runs a query and returns each result row as an array of its `Guid` columns, in column
        /// order. On any error it logs the query and returns the rows read so far. With no
        /// connection it returns an empty list, which makes the related cleanup step do nothing.
        /// </summary>
        private List<Guid[]> ReadOrphans(string query)
        {
            var result = new List<Guid[]>();
            if (_dBconn == null) return result;
            bool opened = false;
            try
            {
                opened = EnsureThatConnectionIsOpen();
                using (var command = new NpgsqlCommand(query, _dBconn))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new Guid[reader.FieldCount];
                        // A NULL column becomes `Guid.Empty`, the value `CleanUp` tests for before
                        // following a reference.
                        for (int i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? Guid.Empty : reader.GetGuid(i);
                        result.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CleanUp() - Verwaiste Daten suchen: {Query}", query);
            }
            finally
            {
                if (opened) _dBconn.Close();
            }
            Log.Information("Verwaiste Daten: {Count} ({Query})", result.Count, query);
            return result;
        }

        private bool deleteFromTable([System.ComponentModel.Localizable(false)] string Table, Guid ID, string condition = "ID = @ID")
        {
            if (Table == null)
            {
                return false;
            }

            bool existingConnectionWasOpen = false;
            if (_dBconn != null)
            {
                try
                {
                    existingConnectionWasOpen = EnsureThatConnectionIsOpen();

                    // The name is lower-cased and its double quotes are doubled, then wrapped in
                    // quotes as one identifier. Example: `Training.Termin` becomes
                    // `"training.termin"`, a single table name that contains a dot.
                    string quotedTable = Table.ToLowerInvariant().Replace("\"", "\"\"");
                    // `condition` is inserted into the SQL text as given. Only `@ID` is passed as
                    // a parameter.
                    NpgsqlCommand cmd = new NpgsqlCommand($"DELETE FROM \"{quotedTable}\" WHERE {condition}", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", ID);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "deleteFromTable({Table}, {ID})", Table, ID);
                    return false;
                }
                finally
                {
                    if ((_dBconn != null) && existingConnectionWasOpen)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Loads a lookup table ordered by its `Name` column and maps column 0 (a `Guid`) to column
        /// 1 (a string). Returns null for a null table name and an empty dictionary when there is
        /// no connection.
        /// </summary>
        private Dictionary<Guid, string> getStringDict([System.ComponentModel.Localizable(false)] string Table)
        {
            if (Table == null)
            {
                return null;
            }
            Dictionary<Guid, string> Dict = new Dictionary<Guid, string>();

            bool existingConnectionWasOpen = false;
            if (_dBconn != null)
            {
                try
                {
                    existingConnectionWasOpen = EnsureThatConnectionIsOpen();

                    string quotedTable = Table.ToLowerInvariant().Replace("\"", "\"\"");
                    NpgsqlDataAdapter dA = new NpgsqlDataAdapter($"SELECT * FROM \"{quotedTable}\" ORDER BY Name", _dBconn);
                    DataTable dT = new DataTable();
                    dA.Fill(dT);
                    if (dT != null)
                    {
                        if (dT.Rows != null)
                        {
                            DataRow row = null;
                            for (int i = 0; i < dT.Rows.Count; i++)
                            {
                                row = dT.Rows[i];
                                // Rows whose key is NULL are skipped. A duplicate key, or a NULL
                                // in column 1 (the string cast fails on `DBNull`), throws. The
                                // exception is logged and the entries added before it are
                                // returned.
                                if ((row != null) && !row.HasErrors && row[0] != DBNull.Value)
                                {
                                    Dict.Add((Guid)row[0], (string)row[1]);
                                }
                            }
                            dT.Dispose();
                            dT = null;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "getStringDict({Table})", Table);
                }
                finally
                {
                    if ((_dBconn != null) && existingConnectionWasOpen)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return Dict;
        }

        /// <summary>
        /// Returns the `bild1` bytes of the template with this `id`. It returns null when there is
        /// no connection, no such row, or the column is NULL. Query exceptions reach the caller.
        /// </summary>
        public byte[] GetUebungBild1(Guid id)
        {
            if (_dBconn == null)
            {
                return null;
            }

            // The connection is closed afterwards only if `EnsureThatConnectionIsOpen` returned
            // true here.
            bool existingConnectionWasOpen = EnsureThatConnectionIsOpen();

            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT \"bild1\" FROM \"training.uebungsvorlage\" WHERE \"id\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    using (NpgsqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            if (reader[0] != System.DBNull.Value)
                            {
                                return (byte[])reader[0];
                            }
                        }
                        return null;
                    }
                }
            }
            finally
            {
                if (existingConnectionWasOpen)
                {
                    _dBconn.Close();
                }
            }
        }
    }
}
