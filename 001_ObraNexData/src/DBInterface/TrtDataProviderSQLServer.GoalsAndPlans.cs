/*
 * Reads goal definitions, goal-to-unit links, pooled unit IDs, training plans, phase plans and
 * target presets from SQL Server through the shared _dBconn connection, and turns each DataRow
 * into an ORM object by column position. Every public getter follows the same steps. It returns an
 * empty result or null when there is no connection, calls EnsureThatConnectionIsOpen and keeps its
 * flag, and fills a DataTable through a SqlDataAdapter, passing any lookup key as a SQL parameter.
 * It then converts the rows, mostly through a private dataRowTo… mapper, logs any exception with
 * Serilog instead of throwing, and in finally closes the connection only when the flag is true.
 * Each mapper returns null for a null or erroneous row, or one whose column 0 is DBNull, and
 * replaces every other DBNull column with a fixed default. Because most queries use SELECT * and
 * are read by index, the column order of each table is part of the contract.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Serilog;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderSQLServer : IDBTrTInterface, ISettingsProvider
    {
        #region Interface Member

        #region ÜbungsVorlagen
        /// <summary>
        /// Maps one exercise-template row, by columns 0–19, into a UEbungsVorlage. It returns null
        /// when the row is null, has errors, or has DBNull in column 0, the ID. Every other DBNull
        /// column gets a default: Guid.Empty for the foreign IDs, null for the optional texts,
        /// false for the flags and 0 for MinTrainingsLevel. Each cast must match the stored CLR
        /// type exactly; a boxed long in an int column throws InvalidCastException, which this
        /// method does not catch.
        /// </summary>
        private UEbungsVorlage dataRowToUEbungsVorlage(DataRow dr)
        {
            UEbungsVorlage retVal = null;
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != System.DBNull.Value))
            {
                // The template receives this provider instance in its constructor, while the other
                // mappers in this file create their objects without arguments.
                retVal = new UEbungsVorlage(this);
                // Column 0 is known to be non-DBNull here because of the check above, so this cast
                // only fails if the column is not a uniqueidentifier.
                retVal.ID = (Guid)dr[0];
                // OK jetzt die restlichen Eigenschaften auch noch setzen
                if (dr[1] != System.DBNull.Value)
                {
                    retVal.DefaultBelastungsbereichID = (Guid)dr[1];
                }
                else
                {
                    retVal.DefaultBelastungsbereichID = Guid.Empty;
                }
                if (dr[2] != System.DBNull.Value)
                {
                    retVal.Name = (string)dr[2];
                }
                else
                {
                    // A missing name becomes the localized placeholder from the Strings resources,
                    // not null, unlike the optional text columns 7 to 10, which stay null.
                    retVal.Name = Strings.General_UnknownÜbungsvorlagenname;
                }
                if (dr[3] != System.DBNull.Value)
                {
                    retVal.UebersetzungID = (Guid)dr[3];
                }
                else
                {
                    retVal.UebersetzungID = Guid.Empty;
                }
                if (dr[4] != System.DBNull.Value)
                {
                    retVal.MotorikID = (Guid)dr[4];
                }
                else
                {
                    retVal.MotorikID = Guid.Empty;
                }
                if (dr[5] != System.DBNull.Value)
                {
                    retVal.AusfuehrungID = (Guid)dr[5];
                }
                else
                {
                    retVal.AusfuehrungID = Guid.Empty;
                }
                if (dr[6] != System.DBNull.Value)
                {
                    retVal.GeraetID = (Guid)dr[6];
                }
                else
                {
                    retVal.GeraetID = Guid.Empty;
                }
                if (dr[7] != System.DBNull.Value)
                {
                    retVal.Kuerzel = (string)dr[7];
                }
                else
                {
                    retVal.Kuerzel = null;
                }
                if (dr[8] != System.DBNull.Value)
                {
                    retVal.Ort = (string)dr[8];
                }
                else
                {
                    retVal.Ort = null;
                }
                if (dr[9] != System.DBNull.Value)
                {
                    retVal.Beschreibung1 = (string)dr[9];
                }
                else
                {
                    retVal.Beschreibung1 = null;
                }
                if (dr[10] != System.DBNull.Value)
                {
                    retVal.Beschreibung2 = (string)dr[10];
                }
                else
                {
                    retVal.Beschreibung2 = null;
                }
                if (dr[11] != System.DBNull.Value)
                {
                    retVal.Spezifisch = (Boolean)dr[11];
                }
                else
                {
                    retVal.Spezifisch = false;
                }
                if (dr[12] != System.DBNull.Value)
                {
                    retVal.EinschraenkungKnie = (Boolean)dr[12];
                }
                else
                {
                    retVal.EinschraenkungKnie = false;
                }
                if (dr[13] != System.DBNull.Value)
                {
                    retVal.EinschraenkungRuecken = (Boolean)dr[13];
                }
                else
                {
                    retVal.EinschraenkungRuecken = false;
                }
                if (dr[14] != System.DBNull.Value)
                {
                    // The column must hold a SQL int; a DBNull level becomes 0.
                    retVal.MinTrainingsLevel = (int)dr[14];
                }
                else
                {
                    retVal.MinTrainingsLevel = 0;
                }
                if (dr[15] != System.DBNull.Value)
                {
                    retVal.MetaData = (string)dr[15];
                }
                else
                {
                    retVal.MetaData = null;
                }
                if (dr[16] != System.DBNull.Value)
                {
                    // Column 16 maps to the System flag; like the other flags it is false when
                    // DBNull.
                    retVal.System = (Boolean)dr[16];
                }
                else
                {
                    retVal.System = false;
                }
                // Sollte es hier noch keine Werte geben, dann müssen wie hier jetzt die dafür vorgesehenen Standardwerte einfüllen
                if (dr[17] != System.DBNull.Value)
                {
                    // Columns 17 to 19 are the only columns in this mapper with non-zero defaults.
                    // A DBNull repetition duration becomes 3 seconds, so ten repetitions would
                    // count as 30 seconds.
                    retVal.DauerEinerWiederholungInSekunden = (int)dr[17];
                }
                else
                {
                    retVal.DauerEinerWiederholungInSekunden = 3;
                }
                if (dr[18] != System.DBNull.Value)
                {
                    retVal.PauseZwischenZweiSerienInSekunden = (int)dr[18];
                }
                else
                {
                    // Both pause durations fall back to 180 seconds when their columns are DBNull,
                    // for the pause between sets and the pause after the exercise alike.
                    retVal.PauseZwischenZweiSerienInSekunden = 180;
                }
                if (dr[19] != System.DBNull.Value)
                {
                    retVal.PauseNachDerÜbungInSekunden = (int)dr[19];
                }
                else
                {
                    retVal.PauseNachDerÜbungInSekunden = 180;
                }

            }

            // Null here means the row was rejected by the guard above; callers have to check for
            // it.
            return retVal;
        }
        #endregion

        #region ZielDefinition
        ///<summary>
        ///getZielDefinition()
        ///</summary>
        /// <value>
        ///this function reads all ZielDefinitions from Storage
        /// </value>
        public Dictionary<System.Guid, ZielDefinition> getZielDefinition()
        {
            // Created up front, so a missing connection or a failed query still returns an empty
            // dictionary, never null.
            Dictionary<System.Guid, ZielDefinition> retDict = new Dictionary<Guid, ZielDefinition>();
            // True only when EnsureThatConnectionIsOpen reports that this call opened the
            // connection; the finally block uses it to decide whether to close.
            Boolean lokalOpened = false;

            // Without a connection object nothing is queried, and the empty dictionary is returned
            // at once.
            if (this._dBconn != null)
            {
                try
                {
                    // The returned flag is stored before any query runs, so the finally block sees
                    // it even if the adapter throws.
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    // The double-quoted name is a single identifier that contains a dot. With
                    // QUOTED_IDENTIFIER on, SQL Server resolves it as a table literally named
                    // training.ZielDefinition, not as table ZielDefinition in a schema named
                    // training. ORDER BY Name only decides the order in which entries are added to
                    // the dictionary.
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter("SELECT * FROM \"training.ZielDefinition\" ORDER BY [Name]", this._dBconn);
                    DataTable retTable = new DataTable();

                    // Fill creates the DataTable columns from the result set, in the table's
                    // physical column order because of SELECT *.
                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null))
                    {
                        // Replaces the dictionary created at the top; entries are keyed by the ID
                        // the mapper read from column 0.
                        retDict = new Dictionary<Guid, ZielDefinition>();
                        ZielDefinition currentTE = null;
                        DataRow currentRow = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            // Rows the mapper rejects come back as null and are skipped below,
                            // without being logged.
                            currentTE = this.dataRowToZielDefinition(currentRow);
                            if (currentTE != null)
                            {
                                // Add throws ArgumentException on a repeated ID. The catch block
                                // logs it, and the method then returns the entries added before
                                // the duplicate, because retDict is the same instance.
                                retDict.Add(currentTE.ID, currentTE);
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }
                }
                catch (Exception e)
                {
                    // The error is logged, not rethrown, so a caller cannot tell a failed read
                    // from an empty table.
                    Log.Error(e, "getZielDefinition()");
                }
                finally
                {
                    // Runs on both the success and the error path, and closes the connection only
                    // when this call opened it.
                    if ((_dBconn != null) && (lokalOpened))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return retDict;
        }
        /// <summary>
        /// Loads one goal definition by primary key and maps only the first returned row. It
        /// returns null when there is no connection, no row matches, or the query throws.
        /// </summary>
        public ZielDefinition getZielDefinition(Guid ID)
        {
            Boolean lokalOpened = false;
            ZielDefinition retVal = null;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    SqlCommand selectCommand = new SqlCommand("SELECT * FROM \"training.ZielDefinition\" WHERE ID = @ID", this._dBconn);
                    // AddWithValue infers the SQL type from the Guid argument, so the key is
                    // compared as a uniqueidentifier.
                    selectCommand.Parameters.AddWithValue("@ID", ID);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    // The Count check keeps Rows[0] from throwing when no row matches; in that
                    // case retVal stays null.
                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = retTable.Rows[0];

                        retVal = this.dataRowToZielDefinition(currentRow);

                        retTable.Dispose(); retTable = null;
                    }

                    // Returning inside try still runs the finally block first, so the connection
                    // is closed before the caller receives the object.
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
            // Reached only without a connection or after the catch block; retVal is then null
            // unless the exception came after the mapping.
            return retVal;
        }

        /// <summary>
        /// Maps a goal-definition row by columns 0–10 and returns null for a null or erroneous row,
        /// or one without an ID. The share columns 3 to 7 and 9 are read as int and default to 0.
        /// The name falls back to the Strings placeholder and the description to an empty string.
        /// </summary>
        private ZielDefinition dataRowToZielDefinition(DataRow dr)
        {
            ZielDefinition retVal = null;
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != System.DBNull.Value))
            {
                retVal = new ZielDefinition();
                retVal.ID = (Guid)dr[0];
                // OK jetzt die restlichen Eigenschaften auch noch setzen
                if (dr[1] != System.DBNull.Value)
                {
                    retVal.Name = (string)dr[1];
                }
                else
                {
                    retVal.Name = Strings.General_UnknownZielname;
                }
                if (dr[2] != System.DBNull.Value)
                {
                    retVal.Beschreibung = (string)dr[2];
                }
                else
                {
                    retVal.Beschreibung = string.Empty;
                }
                if (dr[3] != System.DBNull.Value)
                {
                    retVal.KraftAnteil = (int)dr[3];
                }
                else
                {
                    retVal.KraftAnteil = 0;
                }
                if (dr[4] != System.DBNull.Value)
                {
                    retVal.KraftAusdauerAnteil = (int)dr[4];
                }
                else
                {
                    retVal.KraftAusdauerAnteil = 0;
                }
                if (dr[5] != System.DBNull.Value)
                {
                    retVal.AusdauerAnteil = (int)dr[5];
                }
                else
                {
                    retVal.AusdauerAnteil = 0;
                }
                if (dr[6] != System.DBNull.Value)
                {
                    retVal.KoerperStatik = (int)dr[6];
                }
                else
                {
                    retVal.KoerperStatik = 0;
                }
                if (dr[7] != System.DBNull.Value)
                {
                    retVal.AGTAnteil = (int)dr[7];
                }
                else
                {
                    retVal.AGTAnteil = 0;
                }
                if (dr[8] != System.DBNull.Value)
                {
                    retVal.ExtraKategorieID = (Guid)dr[8];
                }
                else
                {
                    // A DBNull extra category becomes Guid.Empty, while its share in column 9 gets
                    // its own default of 0; the two are not checked against each other.
                    retVal.ExtraKategorieID = Guid.Empty;
                }
                if (dr[9] != System.DBNull.Value)
                {
                    retVal.ExtraKategorieAnteil = (int)dr[9];
                }
                else
                {
                    retVal.ExtraKategorieAnteil = 0;
                }
                if (dr[10] != System.DBNull.Value)
                {
                    // Column 10 is the System flag, which defaults to false.
                    retVal.System = (Boolean)dr[10];
                }
                else
                {
                    retVal.System = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// getZieleIDForTE() find the Ziel Ids for a TE Id
        /// </summary>
        /// <param name="ID">ID of the TE</param>
        /// <returns>List of Guids wich points to the ZieleDefinition or an empty List</returns>
        public List<Guid> getZieleIDForTE(Guid ID)
        {
            // Returns the ZielID of every row in the goal/unit link table whose TEID matches ID.
            // DBNull values are skipped, and duplicate link rows appear as duplicates in the list.
            List<Guid> retVal = new List<Guid>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    // Same open/close handling as in getZielDefinition: the flag decides in
                    // finally whether this call closes the connection.
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    SqlCommand selectCommand = new SqlCommand("SELECT ZielID FROM \"training.ZielTEList\" WHERE TEID = @TE_ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@TE_ID", ID);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null))
                    {
                        // A fresh list replaces the initial one. If an exception occurs during the
                        // loop, the caller still receives the IDs added so far, because the same
                        // list is returned after the catch block.
                        retVal = new List<Guid>();
                        DataRow currentRow = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value))
                            {
                                // Only column 0 is selected, so the Guid is read directly instead
                                // of through a mapper.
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
        /// Reverse lookup on the same link table as getZieleIDForTE: it returns the TEID of every
        /// row whose ZielID matches ID, or an empty list when there are none or an error occurs.
        /// </summary>
        public List<Guid> getTEIDForZiel(Guid ID)
        {
            List<Guid> retVal = new List<Guid>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    SqlCommand selectCommand = new SqlCommand("SELECT TEID FROM \"training.ZielTEList\" WHERE ZielID = @ZielID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ZielID", ID);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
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
                            // Rows with DBNull in TEID are left out, so the list can be shorter
                            // than the number of matching link rows.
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
        /// getTEPoolIDsForID() Finds any Pooled TE-IDs for a Main ID, usefull while searching for stuff
        /// </summary>
        /// <param name="mainID">either the pool ID or a normal ID</param>
        /// <returns>liste of normal IDs</returns>
        public List<Guid> getTEPoolIDsForID(Guid mainID)
        {
            // Queries only rows whose PoolID equals mainID. The mainID itself is never added, so
            // an ID that no unit uses as its PoolID yields an empty list.
            List<Guid> retVal = new List<Guid>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    // The match is on PoolID only; an ordinary unit ID is found here only if other
                    // units name it as their pool.
                    SqlCommand selectCommand = new SqlCommand("SELECT ID FROM \"training.TrainingsEinheit\" WHERE PoolID = @PoolID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@PoolID", mainID);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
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
                                // Guid.Empty IDs are dropped as well as DBNull ones, so every
                                // entry in the result is non-empty.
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
        #endregion

        #region TrainingsPlan / PhasenPlan / SollVorgaben

        /// <summary>
        ///  getTrainingsPlanByID() Finds the basic settings os a TrainingsPlan
        /// </summary>
        /// <param name="id">The OD of the TrainingsPlan</param>
        /// <returns>Either the TrainingsPlan as an Object or Null</returns>
        public TrainingsPlanTab getTrainingsPlanByID(Guid id)
        {
            // Same single-row pattern as getZielDefinition(Guid): the first matching plan row is
            // mapped, and null is returned when nothing matches or the query fails.
            Boolean lokalOpened = false;
            TrainingsPlanTab retVal = null;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    // Reads the plan header only; its entries are loaded separately by
                    // getTrainingsPlanListByID.
                    SqlCommand selectCommand = new SqlCommand("SELECT * FROM \"training.TrainingsPlan\" WHERE ID = @ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", id);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = retTable.Rows[0];

                        retVal = this.dataRowToTrainingsPlanTab(currentRow);

                        retTable.Dispose(); retTable = null;
                    }

                    // The finally block closes a connection opened by this call before the object
                    // reaches the caller.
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
        /// Maps plan columns 0–3. A DBNull owner becomes Guid.Empty, and DBNull name or description
        /// become empty strings, not null.
        /// </summary>
        private TrainingsPlanTab dataRowToTrainingsPlanTab(DataRow dr)
        {
            TrainingsPlanTab retVal = null;
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != System.DBNull.Value))
            {
                retVal = new TrainingsPlanTab();
                retVal.ID = (Guid)dr[0];
                // OK jetzt die restlichen Eigenschaften auch noch setzen
                if (dr[1] != System.DBNull.Value)
                {
                    retVal.OwnerID = (System.Guid)dr[1];
                }
                else
                {
                    retVal.OwnerID = Guid.Empty;
                }
                if (dr[2] != System.DBNull.Value)
                {
                    retVal.Name = (string)dr[2];
                }
                else
                {
                    retVal.Name = string.Empty;
                }
                if (dr[3] != System.DBNull.Value)
                {
                    retVal.Beschreibung = (string)dr[3];
                }
                else
                {
                    retVal.Beschreibung = string.Empty;
                }

            }

            return retVal;
        }

        public List<TrainingsPlanListTab> getTrainingsPlanListByID(Guid id)
        {
            // Starts empty, so a missing connection or a failed query yields an empty list rather
            // than null.
            List<TrainingsPlanListTab> retVal = new List<TrainingsPlanListTab>();
            Boolean lokalOpened = false;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    // Entries come back sorted by Reihenfolge ascending; in that order SQL Server
                    // places NULL values before all numbers.
                    SqlCommand selectCommand = new SqlCommand("SELECT * FROM \"training.TrainingsPlanList\" WHERE TrainingsPlanID = @ID ORDER BY Reihenfolge", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", id);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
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
                            // Column 0 is read as TrainingsPlanID and is the only required column;
                            // rows with DBNull there are skipped without counting toward anything.
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value))
                            {
                                // The entry is built inline from columns 0–3 instead of through a
                                // separate mapper.
                                currentObj = new TrainingsPlanListTab();
                                currentObj.TrainingsPlanID = (System.Guid)currentRow[0];
                                if (currentRow[1] != System.DBNull.Value)
                                {
                                    currentObj.TrainingsEinheitId = (System.Guid)currentRow[1];
                                }
                                else
                                {
                                    currentObj.TrainingsEinheitId = Guid.Empty;
                                }
                                if (currentRow[2] != System.DBNull.Value)
                                {
                                    currentObj.Tag = (int)currentRow[2];
                                }
                                else
                                {
                                    // A DBNull Tag becomes 0.
                                    currentObj.Tag = 0;
                                }
                                if (currentRow[3] != System.DBNull.Value)
                                {
                                    currentObj.Reihenfolge = (int)currentRow[3];
                                }
                                else
                                {
                                    // A DBNull Reihenfolge takes the row's position in the sorted
                                    // result. Example: two NULL rows followed by a row stored with
                                    // Reihenfolge 1 give 0, 1 and 1. A derived position can
                                    // therefore equal a value stored in another row.
                                    currentObj.Reihenfolge = (int)i;
                                }
                                // Entries are added in query order, so the list follows the sorted
                                // Reihenfolge, with NULL rows first.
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
        /// getTrainingsPhasePlanByID() gets Information about a Trainingsphase
        /// </summary>
        /// <param name="ID">The ID of the phase info</param>
        /// <returns>A TrainingsPhasePlanTab  or NULL</returns>
        public TrainingPhasePlanTab getTrainingsPhasePlanByID(Guid ID)
        {
            Boolean lokalOpened = false;
            // Stays null when no connection exists, no row matches, or the query throws.
            TrainingPhasePlanTab retVal = null;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    SqlCommand selectCommand = new SqlCommand("SELECT * FROM \"training.TrainingsPhasePlan\" WHERE ID = @ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", ID);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = retTable.Rows[0];

                        // Only the first matching row is used, even if several rows share the ID.
                        retVal = this.dataRowToTrainingsPhasePlanTab(currentRow);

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
        /// getTrainingsPhasePlanByPersonID() gets the phases-info for a person.
        /// </summary>
        /// <param name="PersonID">the person whos information we need</param>
        /// <returns>A List of TrainingsPhasePlanTab or and empty List</returns>
        public List<TrainingPhasePlanTab> getTrainingsPhasePlanByPersonID(Guid PersonID)
        {
            Boolean lokalOpened = false;
            // Returned empty, not null, when nothing matches or an error occurs.
            List<TrainingPhasePlanTab> retVal = new List<TrainingPhasePlanTab>();

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    // There is no ORDER BY, so the phases come back in whatever order the server
                    // delivers.
                    SqlCommand selectCommand = new SqlCommand("SELECT * FROM \"training.TrainingsPhasePlan\" WHERE PersonID = @PersonID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@PersonID", PersonID);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    // An empty result skips the loop entirely, and the empty list from the top is
                    // returned.
                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        TrainingPhasePlanTab currentObj = null;
                        DataRow currentRow = null;

                        for (int i = 0; i < retTable.Rows.Count; i++)
                        {
                            currentRow = retTable.Rows[i];
                            // Besides the usual null, error and ID checks, a row must have more
                            // than two columns before it is passed to the mapper.
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value) && (currentRow.ItemArray.Length > 2))
                            {
                                currentObj = this.dataRowToTrainingsPhasePlanTab(currentRow);
                                if (currentObj != null)
                                {
                                    retVal.Add(currentObj);
                                }
                            }
                        }

                        retTable.Dispose(); retTable = null;
                    }

                    // The finally block runs before this return, closing a connection opened by
                    // this call.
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
        /// Maps phase-plan columns 0–3. PersonID defaults to Guid.Empty, Name to an empty string,
        /// and PhaseKind, stored as a plain int, to 0.
        /// </summary>
        private TrainingPhasePlanTab dataRowToTrainingsPhasePlanTab(DataRow dr)
        {
            TrainingPhasePlanTab retVal = null;

            if ((dr != null) && (!dr.HasErrors) && (dr[0] != System.DBNull.Value))
            {
                retVal = new TrainingPhasePlanTab();

                retVal.ID = (Guid)dr[0];
                if (dr[1] != System.DBNull.Value)
                {
                    retVal.PersonID = (Guid)dr[1];
                }
                else
                {
                    retVal.PersonID = System.Guid.Empty;
                }
                if (dr[2] != System.DBNull.Value)
                {
                    retVal.Name = (string)dr[2];
                }
                else
                {
                    retVal.Name = string.Empty;
                }
                if (dr[3] != System.DBNull.Value)
                {
                    retVal.PhaseKind = (int)dr[3];
                }
                else
                {
                    retVal.PhaseKind = 0;
                }
            }

            return retVal;
        }

        /// <summary>
        /// getSollTrainingsVorgabenByID() finds one SollTraingsVorgabe acording to ID
        /// </summary>
        /// <param name="ID">Id of the Sollvorgabe we need</param>
        /// <returns>Either the entry as an object or null</returns>
        public SollTrainingsVorgabenTab getSollTrainingsVorgabenByID(Guid ID)
        {
            Boolean lokalOpened = false;
            // Null unless exactly this ID is found and its row passes the mapper's checks.
            SollTrainingsVorgabenTab retVal = null;

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    // The table name here is SollTrainingVorgaben, without the s after Training,
                    // while the ORM type is SollTrainingsVorgabenTab.
                    SqlCommand selectCommand = new SqlCommand("SELECT * FROM \"training.SollTrainingVorgaben\" WHERE ID = @ID", this._dBconn);
                    selectCommand.Parameters.AddWithValue("@ID", ID);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
                    lokalAdapter.SelectCommand = selectCommand;
                    DataTable retTable = new DataTable();

                    lokalAdapter.Fill(retTable);

                    if ((retTable != null) && (retTable.Rows != null) && (retTable.Rows.Count > 0))
                    {
                        DataRow currentRow = retTable.Rows[0];

                        // Only the first matching row is mapped.
                        retVal = this.dataRowToSollTrainingsVorgabe(currentRow);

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
        /// Maps a target-preset row by position. Columns 0 to 20 are read unconditionally, while
        /// columns 21 to 24 are read only if the row is long enough. A table without the later
        /// columns still maps, and those properties get their defaults.
        /// </summary>
        private SollTrainingsVorgabenTab dataRowToSollTrainingsVorgabe(DataRow dr)
        {
            SollTrainingsVorgabenTab retVal = null;

            if ((dr != null) && (!dr.HasErrors) && (dr[0] != System.DBNull.Value))
            {
                retVal = new SollTrainingsVorgabenTab();
                retVal.ID = (Guid)dr[0];
                if (dr[1] != System.DBNull.Value)
                {
                    retVal.PersonID = (System.Guid)dr[1];
                }
                else
                {
                    retVal.PersonID = Guid.Empty;
                }
                if (dr[2] != System.DBNull.Value)
                {
                    retVal.ZielID = (System.Guid)dr[2];
                }
                else
                {
                    retVal.ZielID = Guid.Empty;
                }
                if (dr[3] != System.DBNull.Value)
                {
                    // Validity bounds are read as DateTime; the column must unbox to
                    // System.DateTime.
                    retVal.GueltigVon = (System.DateTime)dr[3];
                }
                else
                {
                    // Both DBNull validity bounds become DateTime.MinValue, so a missing
                    // GueltigBis compares earlier than any real date.
                    retVal.GueltigVon = DateTime.MinValue;
                }
                if (dr[4] != System.DBNull.Value)
                {
                    retVal.GueltigBis = (System.DateTime)dr[4];
                }
                else
                {
                    retVal.GueltigBis = DateTime.MinValue;
                }
                if (dr[5] != System.DBNull.Value)
                {
                    retVal.BasisWE = (double)dr[5];
                }
                else
                {
                    // BasisWE is the only double in this mapper with a non-zero default, 5.0; all
                    // other double columns fall back to 0.
                    retVal.BasisWE = 5.0;
                }
                if (dr[6] != System.DBNull.Value)
                {
                    retVal.ZyklusAnpassung = (double)dr[6];
                }
                else
                {
                    retVal.ZyklusAnpassung = 0.0;
                }
                if (dr[7] != System.DBNull.Value)
                {
                    retVal.TestAnpassung = (double)dr[7];
                }
                else
                {
                    retVal.TestAnpassung = 0;
                }
                if (dr[8] != System.DBNull.Value)
                {
                    retVal.SollKraftAnteil = (double)dr[8];
                }
                else
                {
                    retVal.SollKraftAnteil = 0.0;
                }
                if (dr[9] != System.DBNull.Value)
                {
                    retVal.SollKAAnteil = (double)dr[9];
                }
                else
                {
                    retVal.SollKAAnteil = 0.0;
                }
                if (dr[10] != System.DBNull.Value)
                {
                    retVal.SollAusdauerAnteil = (double)dr[10];
                }
                else
                {
                    retVal.SollAusdauerAnteil = 0.0;
                }
                if (dr[11] != System.DBNull.Value)
                {
                    retVal.SollAGTAnteil = (double)dr[11];
                }
                else
                {
                    retVal.SollAGTAnteil = 0.0;
                }
                if (dr[12] != System.DBNull.Value)
                {
                    retVal.SollExtraAnteil = (double)dr[12];
                }
                else
                {
                    retVal.SollExtraAnteil = 0;
                }
                if (dr[13] != System.DBNull.Value)
                {
                    // Column 13 holds the extra category ID that goes with SollExtraAnteil from
                    // column 12; a DBNull ID becomes Guid.Empty.
                    retVal.SollExtraKatID = (Guid)dr[13];
                }
                else
                {
                    retVal.SollExtraKatID = Guid.Empty;
                }
                if (dr[14] != System.DBNull.Value)
                {
                    retVal.Widerstand1 = (double)dr[14];
                }
                else
                {
                    retVal.Widerstand1 = 0.0;
                }
                if (dr[15] != System.DBNull.Value)
                {
                    retVal.Widerstand2 = (double)dr[15];
                }
                else
                {
                    retVal.Widerstand2 = 0.0;
                }
                if (dr[16] != System.DBNull.Value)
                {
                    retVal.Widerstand3 = (double)dr[16];
                }
                else
                {
                    retVal.Widerstand3 = 0.0;
                }
                if (dr[17] != System.DBNull.Value)
                {
                    retVal.Widerstand4 = (double)dr[17];
                }
                else
                {
                    retVal.Widerstand4 = 0.0;
                }
                if (dr[18] != System.DBNull.Value)
                {
                    // TrustLevel must be stored as an int and defaults to 0.
                    retVal.TrustLevel = (int)dr[18];
                }
                else
                {
                    retVal.TrustLevel = 0;
                }
                if (dr[19] != System.DBNull.Value)
                {
                    retVal.WochenText = (string)dr[19];
                }
                else
                {
                    // A DBNull week text becomes an empty string, not null.
                    retVal.WochenText = string.Empty;
                }
                if (dr[20] != System.DBNull.Value)
                {
                    retVal.Entwicklung = (Boolean)dr[20];
                }
                else
                {
                    // Entwicklung defaults to true on DBNull, unlike every other Boolean mapped in
                    // this file, all of which default to false.
                    retVal.Entwicklung = true;
                }
                // ItemArray.Length >= 22 means index 21 exists, and the following checks use 23,
                // 24 and 25 in the same way. Example: a 23-column row takes TestSuiteID and
                // Manuell from the row, while TrainingsTage becomes 0 and Details null.
                if ((dr.ItemArray.Length >= 22) && (dr[21] != System.DBNull.Value))
                {
                    retVal.TestSuiteID = (Guid)dr[21];
                }
                else
                {
                    retVal.TestSuiteID = Guid.Empty;
                }
                if ((dr.ItemArray.Length >= 23) && (dr[22] != System.DBNull.Value))
                {
                    retVal.Manuell = (Boolean)dr[22];
                }
                else
                {
                    retVal.Manuell = false;
                }
                if ((dr.ItemArray.Length >= 24) && (dr[23] != System.DBNull.Value))
                {
                    // Int32 is the same type as int; the column must hold a SQL int.
                    retVal.TrainingsTage = (Int32)dr[23];
                }
                else
                {
                    retVal.TrainingsTage = 0;
                }
                if ((dr.ItemArray.Length >= 25) && (dr[24] != System.DBNull.Value))
                {
                    // Details takes the stored varbinary value as a byte array without
                    // interpreting its contents.
                    retVal.Details = (byte[])dr[24];
                }
                else
                {
                    retVal.Details = null;
                }
            }

            return retVal;
        }

        /// <summary>
        /// getSollTrainingsVorgabenByPersonID() get the List of SollVorgaben within a peried for persons and times
        /// </summary>
        /// <param name="PersonID">Person ID</param>
        /// <param name="from">Begin of time interval</param>
        /// <param name="to">end time of interval</param>
        /// <returns>a list of the SollVorgaben or an empty List</returns>
        public List<SollTrainingsVorgabenTab> getSollTrainingsVorgabenByPersonID(Guid PersonID, System.DateTime from, System.DateTime to)
        {
            Boolean lokalOpened = false;
            // Starts empty, so every failure path returns an empty list.
            List<SollTrainingsVorgabenTab> retVal = new List<SollTrainingsVorgabenTab>();

            if (this._dBconn != null)
            {
                try
                {
                    lokalOpened = this.EnsureThatConnectionIsOpen(); // schaun ob schon DB verbindung geöffnet ist.

                    SqlCommand selectCommand = null;

                    // Guid.Empty as PersonID means no person filter, so matching presets of all
                    // persons are returned.
                    if (PersonID == System.Guid.Empty)
                    {
                        // A preset matches when its validity range overlaps [from, to], with both
                        // ends inclusive. With from = day 10 and to = day 20, a preset valid on
                        // days 5 to 12 passes (12 >= 10 and 5 <= 20), while one valid on days 21
                        // to 30 fails (21 <= 20 is false). A NULL bound makes the comparison
                        // unknown in SQL, so such rows are not returned.
                        selectCommand = new SqlCommand("SELECT * FROM \"training.SollTrainingVorgaben\" WHERE gueltigBis >= @from AND gueltigVon <= @to ORDER BY gueltigBis", this._dBconn);
                    }
                    else
                    {
                        selectCommand = new SqlCommand("SELECT * FROM \"training.SollTrainingVorgaben\" WHERE PersonID = @PersonID AND gueltigBis >= @from AND gueltigVon <= @to ORDER BY gueltigBis", this._dBconn);
                    }
                    // The PersonID parameter is added in both branches; when the query text does
                    // not reference it, SQL Server ignores it.
                    selectCommand.Parameters.AddWithValue("@PersonID", PersonID);
                    selectCommand.Parameters.AddWithValue("@from", from);
                    selectCommand.Parameters.AddWithValue("@to", to);
                    SqlDataAdapter lokalAdapter = new SqlDataAdapter();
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
                            // Like the phase-plan list, a row needs more than two columns before
                            // the mapper is called; the mapper itself then handles the optional
                            // columns 21 to 24.
                            if ((currentRow != null) && (!currentRow.HasErrors) && (currentRow[0] != System.DBNull.Value) && (currentRow.ItemArray.Length > 2))
                            {
                                currentEntry = this.dataRowToSollTrainingsVorgabe(currentRow);
                                if (currentEntry != null)
                                {
                                    // The list keeps the query's gueltigBis order, with the
                                    // earliest-ending preset first.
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
                    // All three arguments are logged as structured properties, so a failed range
                    // query can be reproduced from the log entry.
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

            // Reached without a connection or after a logged exception; the list is then empty, or
            // holds the presets added before the failure.
            return retVal;
        }
        #endregion

        #endregion // Interface Member
    }
}
