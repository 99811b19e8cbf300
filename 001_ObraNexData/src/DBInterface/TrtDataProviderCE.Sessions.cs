/*
 * Reads training units, their exercises and the IDs on both sides of the goal-to-unit link table
 * from a SQL Server Compact database through the shared connection `_dBconn`. Each method follows
 * the same pattern. It opens the connection only if it is not already open and remembers that in a
 * local flag. It fills a `DataTable` through a `SqlCeDataAdapter`. In `finally` it closes the
 * connection only when it opened it, so a caller that opened the connection beforehand finds it
 * still open afterwards. Row-to-object mapping is left to `dataRowToTrainingseinheit` and
 * `dataRowToUEbung`.
 */
using Serilog;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;

#pragma warning disable S3881 // IDisposable should be implemented correctly
#pragma warning disable S3881 // "IDisposable" should be implemented correctly
#pragma warning disable S108, S131, S1643

namespace ObraNex.Data.DBInterface
{
    /// <summary>Datenbankklasse für SQL Zugriff</summary>
    /// <remarks>neu</remarks>
    public partial class TrtDataProviderCE : SqlCeBase, IDisposable, IDBTrTInterface, ISettingsProvider
    {
        /// <summary> Get -  TrainingsEinheit</summary>
        public Trainingseinheit getTrainingsEinheit(Guid ID)
        {
            // True only when this call opened the connection; the `finally` block uses it so that
            // a connection opened by the caller is not closed underneath them.
            var close = false;

            Trainingseinheit data = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // The double quotes make "training.TrainingsEinheit" a single identifier, so
                    // the dot is part of the table name rather than a schema separator; the same
                    // quoting is used by every query in this file.
                    SqlCeCommand dbCmd = new SqlCeCommand("SELECT * FROM \"training.TrainingsEinheit\" WHERE ID = @ID", _dBconn);
                    dbCmd.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter ad = new SqlCeDataAdapter { SelectCommand = dbCmd };
                    var tbl = new DataTable();
                    ad.Fill(tbl);
                    // Only the first matching row is mapped; when nothing matches, or when the
                    // connection is null or any step throws, the method returns null because
                    // exceptions are caught without logging.
                    if (tbl != null && tbl.Rows?.Count > 0)
                    {
                        var r = tbl.Rows[0];
                        if (r != null)
                        {
                            data = dataRowToTrainingseinheit(r);
                        }
                        tbl.Dispose();
                        tbl = null;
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
            return data;
        }

        /// <summary> Get -  UEbungen einer TrainingsEinheit</summary>
        public List<UEbung> getUEbungsListe(Guid ID)
        {
            // Unlike the other readers here, this one always returns a list, never null; it is
            // empty when the connection is missing or nothing matches.
            var close = false;

            var erg = new List<UEbung>();
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // `Guid.Empty` drops the WHERE clause and returns the exercises of every unit.
                    // Either way the rows come sorted by SequenzNummer, for example 1, 2, 3, so
                    // the list order is the exercise order.
                    SqlCeCommand dbCmd = new SqlCeCommand("SELECT * FROM \"training.UEbung\" "
                        + (ID == Guid.Empty ? string.Empty : "WHERE \"TrainingseinheitID\" = @ID ")
                        + "ORDER BY \"SequenzNummer\" ASC", _dBconn);
                    // The parameter is added only when the WHERE clause and its @ID placeholder
                    // are part of the command text.
                    if (ID != Guid.Empty)
                    {
                        dbCmd.Parameters.AddWithValue("@ID", ID);
                    }
                    SqlCeDataAdapter ad = new SqlCeDataAdapter { SelectCommand = dbCmd };
                    using (var tbl = new DataTable())
                    {
                        ad.Fill(tbl);
                        foreach (DataRow r in tbl.Rows)
                        {
                            erg.Add(dataRowToUEbung(r));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged with the ID, and the method returns whatever rows were
                    // added before the exception, possibly none.
                    Log.Error(ex, "getUEbungsListe({ID})", ID);
                }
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

        /// <summary> Get -  Ziel-IDs einer TrainingsEinheit</summary>
        public List<Guid> getZieleIDForTE(Guid ID)
        {
            // Returns null when the connection is missing or the query fails before the list is
            // created. When the query succeeds without matches it returns an empty list, so
            // callers can tell "no links" from "not read".
            var close = false;

            List<Guid> erg = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand dbCmd = new SqlCeCommand("SELECT ZielID FROM \"training.ZielTEList\" WHERE TEID = @TE_ID", _dBconn);
                    dbCmd.Parameters.AddWithValue("@TE_ID", ID);
                    SqlCeDataAdapter ad = new SqlCeDataAdapter { SelectCommand = dbCmd };
                    var tbl = new DataTable();
                    ad.Fill(tbl);
                    if (tbl != null && tbl.Rows != null)
                    {
                        erg = new List<Guid>();
                        DataRow r = null;
                        for (int i = 0; i < tbl.Rows.Count; i++)
                        {
                            r = tbl.Rows[i];
                            // Rows that are null, flagged with errors or hold a NULL goal ID are
                            // skipped instead of failing the cast.
                            if (r != null && !r.HasErrors && r[0] != DBNull.Value)
                            {
                                erg.Add((Guid)r[0]);
                            }
                        }
                        tbl.Dispose();
                        tbl = null;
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
            return erg;
        }

        /// <summary> Get -  TrainingsEinheit-IDs eines Ziels</summary>
        public List<Guid> getTEIDForZiel(Guid ID)
        {
            // This is the reverse lookup of `getZieleIDForTE` on the same link table: it filters
            // by ZielID and returns the TEID column, with the same null-versus-empty result rules.
            var close = false;

            List<Guid> erg = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand dbCmd = new SqlCeCommand("SELECT TEID FROM \"training.ZielTEList\" WHERE ZielID = @ZielID", _dBconn);
                    dbCmd.Parameters.AddWithValue("@ZielID", ID);
                    SqlCeDataAdapter ad = new SqlCeDataAdapter { SelectCommand = dbCmd };
                    var tbl = new DataTable();
                    ad.Fill(tbl);
                    if (tbl != null && tbl.Rows != null)
                    {
                        erg = new List<Guid>();
                        DataRow r = null;
                        for (int i = 0; i < tbl.Rows.Count; i++)
                        {
                            r = tbl.Rows[i];
                            if (r != null && !r.HasErrors && r[0] != DBNull.Value)
                            {
                                erg.Add((Guid)r[0]);
                            }
                        }
                        tbl.Dispose();
                        tbl = null;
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
            return erg;
        }

        /// <summary> Get -  IDs aller TrainingsEinheiten eines Pools</summary>
        public List<Guid> getTEPoolIDsForID(Guid mainID)
        {
            var close = false;

            // Same result rules as the other ID lists: null when nothing could be read, an empty
            // list when the pool has no units.
            List<Guid> erg = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand dbCmd = new SqlCeCommand("SELECT ID FROM \"training.TrainingsEinheit\" WHERE PoolID = @PoolID", _dBconn);
                    dbCmd.Parameters.AddWithValue("@PoolID", mainID);
                    SqlCeDataAdapter ad = new SqlCeDataAdapter { SelectCommand = dbCmd };
                    var tbl = new DataTable();
                    ad.Fill(tbl);
                    if (tbl != null && tbl.Rows != null)
                    {
                        erg = new List<Guid>();
                        Guid id;
                        DataRow r = null;
                        for (int i = 0; i < tbl.Rows.Count; i++)
                        {
                            r = tbl.Rows[i];
                            if (r != null && !r.HasErrors && r[0] != DBNull.Value)
                            {
                                id = (Guid)r[0];
                                // `Guid.Empty` IDs are dropped as well as NULLs. For example,
                                // stored IDs {A, Empty, B} yield [A, B].
                                if (id != Guid.Empty)
                                {
                                    erg.Add(id);
                                }
                            }
                        }
                        tbl.Dispose();
                        tbl = null;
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
            return erg;
        }
    }
}
