/*
 * Reads training plans, plan entries, phase plans, target training specifications
 * ("SollTrainingVorgaben"), per-person training configuration and phase week plans from SQL Server
 * Compact tables into their ORM objects. Every public method follows the same pattern on the
 * shared connection `_dBconn`: open it only if it is not already open, run a parameterized SELECT
 * * through a SqlCeDataAdapter into a DataTable, turn rows into objects with a private dataRowTo…
 * mapper, and close the connection again only if this call opened it. The mappers read columns by
 * position, so they depend on the physical column order of each table, and they replace DBNull
 * with fixed defaults. Exceptions are swallowed. Single-object lookups then yield null, and list
 * lookups yield a non-null list holding whatever rows were added before the failure.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderCE : SqlCeBase, IDisposable, IDBTrTInterface, ISettingsProvider
    {
        /// <summary>
        /// Returns the training plan whose ID matches, or null when there is no connection, no
        /// matching row, the row fails the mapper's checks, or any exception is thrown (for example
        /// an InvalidCastException from a column of unexpected type).
        /// </summary>
        public TrainingsPlanTab getTrainingsPlanByID(Guid id)
        {
            // Records whether this call opened the connection, so the finally block leaves a
            // connection the caller already had open untouched.
            bool close = false;
            TrainingsPlanTab erg = null;
            // With no connection object at all, nothing is queried and the method falls through to
            // return null.
            if (_dBconn != null)
            {
                try
                {
                    // Any state other than Open (Closed, Broken and so on) triggers an Open call;
                    // a Broken connection that cannot reopen throws into the empty catch, and the
                    // result is null.
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // The table name contains a dot, so it is quoted as one identifier rather than
                    // read as schema.table; the ID is passed as a parameter rather than
                    // concatenated into the SQL.
                    SqlCeCommand command = new SqlCeCommand("SELECT * FROM \"training.TrainingsPlan\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", id);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    // Fill runs the SELECT and creates the DataTable columns in the table's
                    // physical order, which is the order the positional mapper relies on.
                    adap.Fill(result);
                    // Only the first row is used; if several rows share the ID, the rest are
                    // ignored.
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        DataRow dr = result.Rows[0];
                        // The mapper may still return null, for example when the first column of
                        // the row is DBNull.
                        erg = dataRowToTrainingsPlanTab(dr);
                        result.Dispose();
                        result = null;
                    }
                    // Returning inside try still runs the finally block, so a connection opened
                    // here is closed before the caller gets the result.
                    return erg;
                }
                catch { }
                finally
                {
                    // Closes only when this call did the opening; the _dBconn null check repeats
                    // the outer guard.
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // Reached only when _dBconn is null or an exception was swallowed; in both cases erg
            // is still null.
            return erg;
        }

        /// <summary>
        /// Maps a plan row positionally: column 0 is the ID, then OwnerID, Name and Beschreibung.
        /// Returns null for a null row, a row with errors or a DBNull ID, so callers can treat null
        /// as "no usable plan".
        /// </summary>
        private TrainingsPlanTab dataRowToTrainingsPlanTab(DataRow dr)
        {
            TrainingsPlanTab erg = null;
            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
            {
                erg = new TrainingsPlanTab();
                // Unboxing requires the stored value to be exactly a Guid; any other type throws
                // InvalidCastException, which the calling method's catch absorbs.
                erg.ID = (Guid)dr[0];
                // Null owner, name and description become Guid.Empty and String.Empty, so callers
                // never see DBNull or a null string for these fields.
                if (dr[1] != DBNull.Value)
                {
                    erg.OwnerID = (Guid)dr[1];
                }
                else
                {
                    erg.OwnerID = Guid.Empty;
                }
                if (dr[2] != DBNull.Value)
                {
                    erg.Name = (string)dr[2];
                }
                else
                {
                    erg.Name = String.Empty;
                }
                if (dr[3] != DBNull.Value)
                {
                    erg.Beschreibung = (string)dr[3];
                }
                else
                {
                    erg.Beschreibung = String.Empty;
                }

                
            }
            return erg;
        }
        
        /// <summary>
        /// Returns the entries of one training plan ordered by Reihenfolge. The result is always a
        /// non-null list; it is empty when there is no connection, no match or an exception before
        /// the first row is added.
        /// </summary>
        public System.Collections.Generic.List<TrainingsPlanListTab> getTrainingsPlanListByID(Guid id)
        {
            // Created before any database work so every exit path returns a list rather than null.
            System.Collections.Generic.List<TrainingsPlanListTab> erg = new System.Collections.Generic.List<TrainingsPlanListTab>();
            bool close = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // ORDER BY Reihenfolge gives the list its sequence; the fallback at the null
                    // branch below relies on that row position.
                    SqlCeCommand command = new SqlCeCommand("SELECT * FROM \"training.TrainingsPlanList\" WHERE TrainingsPlanID = @ID ORDER BY Reihenfolge", _dBconn);
                    command.Parameters.AddWithValue("@ID", id);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    // No Count > 0 check is needed here, because an empty table simply skips the
                    // loop and still reaches Dispose.
                    if (result != null && result.Rows != null)
                    {
                        DataRow dr = null;
                        TrainingsPlanListTab newListEntry = null;
                        for (int i1 = 0; i1 < result.Rows.Count; i1++)
                        {
                            dr = result.Rows[i1];
                            // Rows with errors or a DBNull first column are skipped silently
                            // rather than ending the loop, so the list can be shorter than the row
                            // count.
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
                            {
                                newListEntry = new TrainingsPlanListTab();
                                // Column 0 is read as the plan ID, so this mapping assumes
                                // TrainingsPlanID is the table's first column; columns 1 to 3 are
                                // the unit ID, Tag and Reihenfolge.
                                newListEntry.TrainingsPlanID = (Guid)dr[0];
                                if (dr[1] != DBNull.Value)
                                {
                                    newListEntry.TrainingsEinheitId = (Guid)dr[1];
                                }
                                else
                                {
                                    newListEntry.TrainingsEinheitId = Guid.Empty;
                                }
                                if (dr[2] != DBNull.Value)
                                {
                                    // Tag must be stored as a 32-bit int for this unboxing cast to
                                    // work; other integer widths throw and end the whole read.
                                    newListEntry.Tag = (int)dr[2];
                                }
                                else
                                {
                                    newListEntry.Tag = 0;
                                }
                                if (dr[3] != DBNull.Value)
                                {
                                    newListEntry.Reihenfolge = (int)dr[3];
                                }
                                else
                                {
                                    // A null Reihenfolge takes the row's position in the result: a
                                    // third row with a null order value gets 2. Positions count
                                    // all rows, including skipped ones.
                                    newListEntry.Reihenfolge = i1;
                                }
                                erg.Add(newListEntry);
                            }
                        }
                        // Disposes the table only after every row has been copied into the list
                        // objects.
                        result.Dispose();
                        result = null;
                    }
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // If an exception hit mid-loop, the entries added so far are still returned, so a
            // partial list is possible.
            return erg;
        }


        /// <summary>
        /// Looks up one phase plan by its ID, using the same open-if-needed, first-row,
        /// null-on-failure pattern as the training plan lookup.
        /// </summary>
        public TrainingPhasePlanTab getTrainingsPhasePlanByID(Guid ID)
        {
            bool close = false;
            TrainingPhasePlanTab erg = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // Unlike the phase week plan table, this table is named "TrainingsPhasePlan"
                    // with an s.
                    SqlCeCommand command = new SqlCeCommand("SELECT * FROM \"training.TrainingsPhasePlan\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        DataRow dr = result.Rows[0];
                        // Shares the positional mapper with the by-person query, so both return
                        // objects built by the same rules.
                        erg = dataRowToTrainingsPhasePlanTab(dr);
                        result.Dispose();
                        result = null;
                    }
                    return erg;
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            return erg;
        }

        /// <summary>
        /// Returns every phase plan of one person as a non-null list, which is empty when there are
        /// no matches or the read fails before the first row.
        /// </summary>
        public System.Collections.Generic.List<TrainingPhasePlanTab> getTrainingsPhasePlanByPersonID(Guid PersonID)
        {
            bool close = false;
            System.Collections.Generic.List<TrainingPhasePlanTab> erg = new System.Collections.Generic.List<TrainingPhasePlanTab>();
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // There is no ORDER BY, so the list order is whatever the database engine
                    // returns.
                    SqlCeCommand command = new SqlCeCommand("SELECT * FROM \"training.TrainingsPhasePlan\" WHERE PersonID = @PersonID", _dBconn);
                    command.Parameters.AddWithValue("@PersonID", PersonID);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        TrainingPhasePlanTab dataObj = null;
                        DataRow dr = null;
                        for (int i1 = 0; i1 < result.Rows.Count; i1++)
                        {
                            dr = result.Rows[i1];
                            // Rows need a non-null ID and more than two columns to reach the
                            // mapper; rows that fail these checks or come back null from the
                            // mapper are dropped rather than added as nulls.
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value && dr.ItemArray.Length > 2)
                            {
                                dataObj = dataRowToTrainingsPhasePlanTab(dr);
                                if (dataObj != null)
                                {
                                    erg.Add(dataObj);
                                }
                            }
                        }
                        result.Dispose();
                        result = null;
                    }
                    // The normal exit returns here after the finally block closes a connection
                    // this call opened.
                    return erg;
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // Reached after a swallowed exception or with no connection; any rows mapped before
            // the exception are included.
            return erg;
        }

        /// <summary>
        /// Maps a phase plan row positionally: ID, PersonID, Name and PhaseKind at columns 0 to 3.
        /// A null row, a row with errors or a DBNull ID gives null.
        /// </summary>
        private TrainingPhasePlanTab dataRowToTrainingsPhasePlanTab(DataRow dr)
        {
            TrainingPhasePlanTab erg = null;
            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
            {
                erg = new TrainingPhasePlanTab();
                erg.ID = (Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    erg.PersonID = (Guid)dr[1];
                }
                else
                {
                    erg.PersonID = Guid.Empty;
                }
                if (dr[2] != DBNull.Value)
                {
                    erg.Name = (string)dr[2];
                }
                else
                {
                    erg.Name = String.Empty;
                }
                if (dr[3] != DBNull.Value)
                {
                    // PhaseKind is kept as a plain int; DBNull maps to 0.
                    erg.PhaseKind = (int)dr[3];
                }
                else
                {
                    erg.PhaseKind = 0;
                }
            }
            return erg;
        }

        /// <summary>
        /// Fetches one target-specification record by ID. It returns null when there is no
        /// connection, no row, a DBNull ID or any read or cast error.
        /// </summary>
        public SollTrainingsVorgabenTab getSollTrainingsVorgabenByID(Guid ID)
        {
            bool close = false;
            SollTrainingsVorgabenTab erg = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand command = new SqlCeCommand("SELECT * FROM \"training.SollTrainingVorgaben\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        DataRow dr = result.Rows[0];
                        // The same mapper serves the date-range query, so both paths apply
                        // identical defaults.
                        erg = dataRowToSollTrainingsVorgabe(dr);
                        result.Dispose();
                        result = null;
                    }
                    return erg;
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            return erg;
        }

        /// <summary>
        /// Maps a target-specification row positionally over up to 25 columns. Columns 0 to 20 are
        /// read unconditionally, so a row with fewer than 21 columns throws
        /// IndexOutOfRangeException to the caller's catch. Columns 21 to 24 are optional and fall
        /// back to defaults when the row is shorter.
        /// </summary>
        private SollTrainingsVorgabenTab dataRowToSollTrainingsVorgabe(DataRow dr)
        {
            SollTrainingsVorgabenTab erg = null;
            // A DBNull ID makes the whole record null; every other column has its own default.
            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
            {
                erg = new SollTrainingsVorgabenTab();
                erg.ID = (Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    erg.PersonID = (Guid)dr[1];
                }
                else
                {
                    erg.PersonID = Guid.Empty;
                }
                if (dr[2] != DBNull.Value)
                {
                    erg.ZielID = (Guid)dr[2];
                }
                else
                {
                    erg.ZielID = Guid.Empty;
                }
                if (dr[3] != DBNull.Value)
                {
                    // A missing start or end date becomes DateTime.MinValue, not null, so callers
                    // comparing dates see the earliest possible value.
                    erg.GueltigVon = (DateTime)dr[3];
                }
                else
                {
                    erg.GueltigVon = DateTime.MinValue;
                }
                if (dr[4] != DBNull.Value)
                {
                    erg.GueltigBis = (DateTime)dr[4];
                }
                else
                {
                    erg.GueltigBis = DateTime.MinValue;
                }
                if (dr[5] != DBNull.Value)
                {
                    erg.BasisWE = (double)dr[5];
                }
                else
                {
                    // A missing BasisWE defaults to 5, unlike the other numeric columns, which
                    // default to 0.
                    erg.BasisWE = 5d;
                }
                if (dr[6] != DBNull.Value)
                {
                    erg.ZyklusAnpassung = (double)dr[6];
                }
                else
                {
                    erg.ZyklusAnpassung = 0d;
                }
                if (dr[7] != DBNull.Value)
                {
                    erg.TestAnpassung = (double)dr[7];
                }
                else
                {
                    erg.TestAnpassung = 0d;
                }
                if (dr[8] != DBNull.Value)
                {
                    // The five Soll…Anteil shares are copied as stored; nothing here checks that
                    // they add up to any total.
                    erg.SollKraftAnteil = (double)dr[8];
                }
                else
                {
                    erg.SollKraftAnteil = 0d;
                }
                if (dr[9] != DBNull.Value)
                {
                    erg.SollKAAnteil = (double)dr[9];
                }
                else
                {
                    erg.SollKAAnteil = 0d;
                }
                if (dr[10] != DBNull.Value)
                {
                    erg.SollAusdauerAnteil = (double)dr[10];
                }
                else
                {
                    erg.SollAusdauerAnteil = 0d;
                }
                if (dr[11] != DBNull.Value)
                {
                    erg.SollAGTAnteil = (double)dr[11];
                }
                else
                {
                    erg.SollAGTAnteil = 0d;
                }
                if (dr[12] != DBNull.Value)
                {
                    erg.SollExtraAnteil = (double)dr[12];
                }
                else
                {
                    erg.SollExtraAnteil = 0d;
                }
                if (dr[13] != DBNull.Value)
                {
                    erg.SollExtraKatID = (Guid)dr[13];
                }
                else
                {
                    erg.SollExtraKatID = Guid.Empty;
                }
                if (dr[14] != DBNull.Value)
                {
                    erg.Widerstand1 = (double)dr[14];
                }
                else
                {
                    erg.Widerstand1 = 0d;
                }
                if (dr[15] != DBNull.Value)
                {
                    erg.Widerstand2 = (double)dr[15];
                }
                else
                {
                    erg.Widerstand2 = 0d;
                }
                if (dr[16] != DBNull.Value)
                {
                    erg.Widerstand3 = (double)dr[16];
                }
                else
                {
                    erg.Widerstand3 = 0d;
                }
                if (dr[17] != DBNull.Value)
                {
                    erg.Widerstand4 = (double)dr[17];
                }
                else
                {
                    erg.Widerstand4 = 0d;
                }
                if (dr[18] != DBNull.Value)
                {
                    // TrustLevel is unboxed as int, so it must be stored as a 32-bit integer.
                    erg.TrustLevel = (int)dr[18];
                }
                else
                {
                    erg.TrustLevel = 0;
                }
                if (dr[19] != DBNull.Value)
                {
                    erg.WochenText = (string)dr[19];
                }
                else
                {
                    erg.WochenText = String.Empty;
                }
                if (dr[20] != DBNull.Value)
                {
                    erg.Entwicklung = (bool)dr[20];
                }
                else
                {
                    // A missing Entwicklung flag defaults to true, while Manuell further down
                    // defaults to false.
                    erg.Entwicklung = true;
                }
                // The length checks let tables without the newer trailing columns still be read.
                // Example: with 22 columns, TestSuiteID comes from column 21, while Manuell is
                // false, TrainingsTage is 0 and Details is null.
                if (dr.ItemArray.Length >= 22 && dr[21] != DBNull.Value)
                {
                    erg.TestSuiteID = (Guid)dr[21];
                }
                else
                {
                    erg.TestSuiteID = Guid.Empty;
                }
                if (dr.ItemArray.Length >= 23 && dr[22] != DBNull.Value)
                {
                    erg.Manuell = (bool)dr[22];
                }
                else
                {
                    erg.Manuell = false;
                }
                if (dr.ItemArray.Length >= 24 && dr[23] != DBNull.Value)
                {
                    erg.TrainingsTage = (int)dr[23];
                }
                else
                {
                    erg.TrainingsTage = 0;
                }
                if (dr.ItemArray.Length >= 25 && dr[24] != DBNull.Value)
                {
                    // Details is taken as the raw byte array from the row; it is not parsed here.
                    erg.Details = (byte[])dr[24];
                }
                else
                {
                    erg.Details = null;
                }
            }
            return erg;
        }

        /// <summary>
        /// Returns target specifications whose validity period overlaps the range from to, ordered
        /// by end date. Guid.Empty as PersonID selects records of all persons. The result is always
        /// a non-null list.
        /// </summary>
        public System.Collections.Generic.List<SollTrainingsVorgabenTab> getSollTrainingsVorgabenByPersonID(Guid PersonID, DateTime from, DateTime to)
        {
            bool close = false;
            System.Collections.Generic.List<SollTrainingsVorgabenTab> erg = new System.Collections.Generic.List<SollTrainingsVorgabenTab>();
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand command = null;
                    // Guid.Empty is the signal for "all persons", so a record whose PersonID
                    // really is Guid.Empty cannot be queried on its own.
                    if (PersonID == Guid.Empty)
                    {
                        // The overlap test is inclusive at both ends. Example: querying days 10 to
                        // 20 returns a record valid from day 1 to day 12 (12 >= 10 and 1 <= 20),
                        // but not one valid from day 21 to day 30.
                        command = new SqlCeCommand("SELECT * FROM \"training.SollTrainingVorgaben\" WHERE gueltigBis >= @from AND gueltigVon <= @to ORDER BY gueltigBis", _dBconn);
                    }
                    else
                    {
                        command = new SqlCeCommand("SELECT * FROM \"training.SollTrainingVorgaben\" WHERE PersonID = @PersonID AND gueltigBis >= @from AND gueltigVon <= @to ORDER BY gueltigBis", _dBconn);
                    }
                    // All three parameters are added regardless of the branch taken, so one
                    // parameter setup serves both SQL texts.
                    command.Parameters.AddWithValue("@PersonID", PersonID);
                    command.Parameters.AddWithValue("@from", from);
                    command.Parameters.AddWithValue("@to", to);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        SollTrainingsVorgabenTab dataObj = null;
                        DataRow dr = null;
                        for (int i1 = 0; i1 < result.Rows.Count; i1++)
                        {
                            dr = result.Rows[i1];
                            // Same filter as the other list queries; rows failing it, or mapping
                            // to null, are left out.
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value && dr.ItemArray.Length > 2)
                            {
                                dataObj = dataRowToSollTrainingsVorgabe(dr);
                                if (dataObj != null)
                                {
                                    erg.Add(dataObj);
                                }
                            }
                        }
                        result.Dispose();
                        result = null;
                    }
                    // Normal exit after the loop; a partial list can only come from the exception
                    // path below.
                    return erg;
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            return erg;
        }

        /// <summary>
        /// Returns the training configuration of one person, or null. Only the first matching row
        /// is used, so at most one configuration per person is expected.
        /// </summary>
        public TrainingsKonfigurationTab getTrainingsKonfigurationByPersonID(Guid PersonID)
        {
            bool close = false;
            TrainingsKonfigurationTab erg = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // The configuration table is keyed by PersonID rather than a separate ID
                    // column.
                    SqlCeCommand command = new SqlCeCommand("SELECT * FROM \"training.TrainingsKonfiguration\" WHERE PersonID = @PersonID", _dBconn);
                    command.Parameters.AddWithValue("@PersonID", PersonID);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        DataRow dr = result.Rows[0];
                        erg = dataRowToTrainingsKonfiguration(dr);
                        result.Dispose();
                        result = null;
                    }
                    return erg;
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            return erg;
        }

        /// <summary>
        /// Maps a configuration row positionally, with PersonID in column 0. Columns 0 to 19 are
        /// read unconditionally; Maximalpuls (column 20) and Details (column 21) are read only if
        /// present.
        /// </summary>
        private TrainingsKonfigurationTab dataRowToTrainingsKonfiguration(DataRow dr)
        {
            TrainingsKonfigurationTab erg = null;
            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value)
            {
                erg = new TrainingsKonfigurationTab();
                erg.PersonID = (Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    erg.ZielID = (Guid)dr[1];
                }
                else
                {
                    erg.ZielID = Guid.Empty;
                }
                if (dr[2] != DBNull.Value)
                {
                    erg.AutoPlan = (bool)dr[2];
                }
                else
                {
                    erg.AutoPlan = false;
                }
                if (dr[3] != DBNull.Value)
                {
                    erg.ReferenzPlanID = (Guid)dr[3];
                }
                else
                {
                    erg.ReferenzPlanID = Guid.Empty;
                }
                if (dr[4] != DBNull.Value)
                {
                    erg.TrainingsTage = (int)dr[4];
                }
                else
                {
                    // A missing TrainingsTage defaults to 1 here, whereas the target-specification
                    // mapper uses 0 for its column of the same name.
                    erg.TrainingsTage = 1;
                }
                if (dr[5] != DBNull.Value)
                {
                    erg.MaxBereich = (int)dr[5];
                }
                else
                {
                    // A missing MaxBereich defaults to 4.
                    erg.MaxBereich = 4;
                }
                if (dr[6] != DBNull.Value)
                {
                    erg.EinschraenkungKnie = (bool)dr[6];
                }
                else
                {
                    erg.EinschraenkungKnie = false;
                }
                if (dr[7] != DBNull.Value)
                {
                    erg.EinschraenkungRuecken = (bool)dr[7];
                }
                else
                {
                    erg.EinschraenkungRuecken = false;
                }
                if (dr[8] != DBNull.Value)
                {
                    erg.UebungsVarianz = (int)dr[8];
                }
                else
                {
                    erg.UebungsVarianz = 0;
                }
                if (dr[9] != DBNull.Value)
                {
                    erg.TrainingsLevel = (int)dr[9];
                }
                else
                {
                    // A missing TrainingsLevel defaults to 2.
                    erg.TrainingsLevel = 2;
                }
                if (dr[10] != DBNull.Value)
                {
                    erg.Motorik = (int)dr[10];
                }
                else
                {
                    erg.Motorik = 0;
                }
                if (dr[11] != DBNull.Value)
                {
                    erg.Werteinheiten = (double)dr[11];
                }
                else
                {
                    erg.Werteinheiten = 0d;
                }
                if (dr[12] != DBNull.Value)
                {
                    erg.KraftAnteil = (double)dr[12];
                }
                else
                {
                    erg.KraftAnteil = 0d;
                }
                if (dr[13] != DBNull.Value)
                {
                    erg.KAAnteil = (double)dr[13];
                }
                else
                {
                    erg.KAAnteil = 0d;
                }
                if (dr[14] != DBNull.Value)
                {
                    erg.AusdauerAnteil = (double)dr[14];
                }
                else
                {
                    erg.AusdauerAnteil = 0d;
                }
                if (dr[15] != DBNull.Value)
                {
                    erg.AGTAnteil = (double)dr[15];
                }
                else
                {
                    erg.AGTAnteil = 0d;
                }
                if (dr[16] != DBNull.Value)
                {
                    erg.ExtraAnteil = (double)dr[16];
                }
                else
                {
                    erg.ExtraAnteil = 0d;
                }
                if (dr[17] != DBNull.Value)
                {
                    erg.ExtraKatID = (Guid)dr[17];
                }
                else
                {
                    erg.ExtraKatID = Guid.Empty;
                }
                if (dr[18] != DBNull.Value)
                {
                    erg.VorschauRefPlan = (Guid)dr[18];
                }
                else
                {
                    erg.VorschauRefPlan = Guid.Empty;
                }
                if (dr[19] != DBNull.Value)
                {
                    erg.VorschauStartDate = (DateTime)dr[19];
                }
                else
                {
                    // A missing preview start date becomes the current local time at the moment of
                    // mapping, so repeated reads of the same row give different values.
                    erg.VorschauStartDate = DateTime.Now;
                }
                // The check ItemArray.Length > 20 is the same as >= 21, so column 20 is read only
                // when it exists; a shorter table gives Maximalpuls 0.
                if (dr.ItemArray.Length > 20 && dr[20] != DBNull.Value)
                {
                    erg.Maximalpuls = (int)dr[20];
                }
                else
                {
                    erg.Maximalpuls = 0;
                }
                if (dr.ItemArray.Length > 21 && dr[21] != DBNull.Value)
                {
                    erg.Details = (byte[])dr[21];
                }
                else
                {
                    erg.Details = null;
                }
            }
            return erg;
        }
        /// <summary>
        /// Looks up one phase week plan by ID using the shared open, fill, map-first-row and
        /// close-if-opened pattern; returns null on any failure.
        /// </summary>
        public TrainingPhaseWeekPlanTab getPhaseWeekPlanByID(Guid ID)
        {
            bool close = false;
            TrainingPhaseWeekPlanTab erg = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand command = new SqlCeCommand("SELECT * FROM \"training.PhaseWeekPlan\" WHERE ID = @ID", _dBconn);
                    command.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        DataRow dr = result.Rows[0];
                        // The row conversion is delegated to dataRowToPhaseWeekPlan, which also
                        // serves the two list queries below.
                        erg = dataRowToPhaseWeekPlan(dr);
                        result.Dispose();
                        result = null;
                    }
                    return erg;
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            return erg;
        }

        /// <summary>
        /// Returns week plans whose StartDate lies in the half-open range from up to but excluding
        /// to, ordered by StartDate. Guid.Empty as PersonID means all persons. The result is always
        /// a non-null list.
        /// </summary>
        public System.Collections.Generic.List<TrainingPhaseWeekPlanTab> getPhaseWeekPlanPersonID(Guid PersonID, DateTime from, DateTime to)
        {
            bool close = false;
            System.Collections.Generic.List<TrainingPhaseWeekPlanTab> erg = new System.Collections.Generic.List<TrainingPhaseWeekPlanTab>();
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand command = null;
                    // As with the target specifications, Guid.Empty switches to the query without
                    // a person filter.
                    if (PersonID == Guid.Empty)
                    {
                        // The upper bound is exclusive. Example: ranges of days 0 to 7 and 7 to 14
                        // place a week starting on day 7 only in the second, so adjacent windows
                        // never return the same row twice.
                        command = new SqlCeCommand("SELECT * FROM \"training.PhaseWeekPlan\" WHERE StartDate >= @from AND StartDate < @to ORDER BY StartDate", _dBconn);
                    }
                    else
                    {
                        command = new SqlCeCommand("SELECT * FROM \"training.PhaseWeekPlan\" WHERE PersonID = @PersonID AND StartDate >= @from AND StartDate < @to ORDER BY StartDate", _dBconn);
                    }
                    command.Parameters.AddWithValue("@PersonID", PersonID);
                    command.Parameters.AddWithValue("@from", from);
                    command.Parameters.AddWithValue("@to", to);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        TrainingPhaseWeekPlanTab dataObj = null;
                        DataRow dr = null;
                        for (int i1 = 0; i1 < result.Rows.Count; i1++)
                        {
                            dr = result.Rows[i1];
                            // Rows need a non-null first column and more than two columns before
                            // they are mapped; null mapper results are skipped.
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value && dr.ItemArray.Length > 2)
                            {
                                dataObj = dataRowToPhaseWeekPlan(dr);
                                if (dataObj != null)
                                {
                                    erg.Add(dataObj);
                                }
                            }
                        }
                        result.Dispose();
                        result = null;
                    }
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // The only return point. With no connection, no rows or an early exception it yields
            // an empty list; after a mid-loop exception it yields the rows mapped so far.
            return erg;
        }
        /// <summary>
        /// Returns all week plans of one phase ordered by StartDate, with no date or person filter.
        /// It returns an empty, non-null list when nothing matches or the read fails early.
        /// </summary>
        public System.Collections.Generic.List<TrainingPhaseWeekPlanTab> getPhaseWeekPlanByPhaseID(Guid PhaseID)
        {
            bool close = false;
            System.Collections.Generic.List<TrainingPhaseWeekPlanTab> erg = new System.Collections.Generic.List<TrainingPhaseWeekPlanTab>();
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != System.Data.ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand command = null;
                    // The PhaseID filter is the only condition, so every week of the phase is
                    // returned regardless of its date.
                    command = new SqlCeCommand("SELECT * FROM \"training.PhaseWeekPlan\" WHERE PhaseID = @PhaseID ORDER BY StartDate", _dBconn);
                    command.Parameters.AddWithValue("@PhaseID", PhaseID);
                    SqlCeDataAdapter adap = new SqlCeDataAdapter();
                    adap.SelectCommand = command;
                    DataTable result = new DataTable();
                    adap.Fill(result);
                    if (result != null && result.Rows != null && result.Rows.Count > 0)
                    {
                        TrainingPhaseWeekPlanTab dataObj = null;
                        DataRow dr = null;
                        for (int i1 = 0; i1 < result.Rows.Count; i1++)
                        {
                            dr = result.Rows[i1];
                            if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value && dr.ItemArray.Length > 2)
                            {
                                dataObj = dataRowToPhaseWeekPlan(dr);
                                if (dataObj != null)
                                {
                                    erg.Add(dataObj);
                                }
                            }
                        }
                        result.Dispose();
                        result = null;
                    }
                }
                catch { }
                finally
                {
                    if (_dBconn != null && close)
                    {
                        _dBconn.Close();
                    }
                }

            }
            // Same single exit as the by-person variant; rows added before a swallowed exception
            // are kept.
            return erg;
        }

    }
}
