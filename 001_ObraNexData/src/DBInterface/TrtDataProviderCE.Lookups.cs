/*
 * Reads lookup and appointment tables from a SQL Server Compact database through the shared
 * connection _dBconn and turns each row into an object-model instance. Most public readers follow
 * one pattern. They open the connection only if it is closed and note that in a local flag. They
 * fill a DataTable through a SqlCeDataAdapter and hand each row to a private dataRowTo… mapper,
 * which reads columns by position and puts defaults in place of DBNull. In finally, they close the
 * connection only when that same call opened it. Exceptions are caught and discarded, so callers
 * get an empty or partly filled collection, null, or a default object instead of an error. The
 * Trainingseinheit reader runs its whole query on the WPF application's dispatcher thread.
 */
using Serilog;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Linq;
using System.Threading;
using System.Windows;

namespace ObraNex.Data.DBInterface
{
    /// <summary>
    /// Kompakte Datenbank Ausprägung des Data Interfaces
    /// </summary>
    public partial class TrtDataProviderCE : SqlCeBase, IDisposable, IDBTrTInterface, ISettingsProvider
    {
        /// <summary>
        /// Loads every row of training.Kategorien into a dictionary keyed by ID. The result is
        /// empty when _dBconn is null or when the fill throws. Rows that dataRowToKategorien
        /// rejects are left out.
        /// </summary>
        public Dictionary<Guid, Kategorien> getKategorien()
        {
            Dictionary<Guid, Kategorien> ret = new Dictionary<Guid, Kategorien>();
            // Set only when this call opens the connection. The finally block then closes exactly
            // what this method opened and leaves a connection the caller had already opened as it
            // was.
            bool close = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // Selects all columns because dataRowToKategorien reads them by index. The
                    // table's column order must therefore match indexes 0 to 11 used there.
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter("SELECT * FROM \"training.Kategorien\" ORDER BY [Name]", _dBconn);
                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    if ((table != null) && (table.Rows != null))
                    {
                        // Replaces the dictionary created at the top. The earlier empty instance
                        // stays the result only when the connection is missing or Fill throws.
                        ret = new Dictionary<Guid, Kategorien>();
                        Kategorien k;
                        DataRow row;
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            row = table.Rows[i];
                            // The mapper returns null for a row with errors or a DBNull ID, and
                            // such rows are skipped instead of being added.
                            k = dataRowToKategorien(row);
                            if (k != null)
                            {
                                // Dictionary.Add throws on a duplicate ID. The catch below then
                                // ends the loop, and the method returns the categories added
                                // before that row.
                                ret.Add(k.ID, k);
                            }
                        }
                        table.Dispose();
                        table = null;
                    }
                }
                catch (Exception err)
                {
                }
                finally
                {
                    // Runs after success, after a caught exception, and after the early return
                    // alike, so an opened connection is always closed again here.
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Liefert die Kategorien zur angebenen ID
        /// </summary>
        /// <param name="ID">ID der Kategorien</param>
        /// <returns>Kategorien, falls vorhanden, sonst null</returns>
        public Kategorien getKategorien(Guid ID)
        {
            // Starts as null, which is the result for a missing connection, no matching row, or a
            // caught exception.
            bool close = false;
            Kategorien ret = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // The ID goes in as a command parameter rather than being spliced into the SQL
                    // text.
                    SqlCeCommand sqlCmd = new SqlCeCommand("SELECT * FROM \"training.Kategorien\" WHERE ID = @ID", _dBconn);
                    sqlCmd.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter();
                    sqlData.SelectCommand = sqlCmd;
                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    // No matching row leaves ret null. If several rows share the ID, only the
                    // first one is mapped.
                    if ((table != null) && (table.Rows != null) && (table.Rows.Count > 0))
                    {
                        DataRow row = table.Rows[0];
                        ret = dataRowToKategorien(row);
                    
                        table.Dispose();
                        table = null;
                    }
                    // Returning from inside try still runs the finally block, so the connection is
                    // closed before the caller receives the category.
                    return ret;
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            // Reached only when _dBconn is null or an exception was caught; ret is null in both
            // cases.
            return ret;
        }

        /// <summary>
        /// Umwandeln Datarow zu Kategorien
        /// </summary>
        /// <param name="dr">DataRow</param>
        /// <returns>Kategorien, null im Fehlerfall</returns>
        private Kategorien dataRowToKategorien(DataRow dr)
        {
            Kategorien k = null;
            // Index 0 is the ID. Without it, or when the row carries errors, no object is built
            // and the caller gets null. Every other column is cast to a fixed type, so a column of
            // another type throws InvalidCastException into the calling reader.
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value))
            {
                k = new Kategorien();
                // ID
                k.ID = (Guid)dr[0];
                // Name
                if (dr[1] != DBNull.Value)
                {
                    k.Name = (string)dr[1];
                }
                else
                {
                    // An empty name becomes the placeholder text from Strings rather than staying
                    // null.
                    k.Name = Strings.General_UnknownKategoriename;
                }
                // WertEinheitType
                if (dr[2] != DBNull.Value)
                {
                    k.WertEinheitType = (int)dr[2];
                }
                else
                {
                    // Integer columns such as the unit type, colour and display modes fall back to
                    // 0 when empty.
                    k.WertEinheitType = 0;
                }
                // WertEinheit1Name
                if (dr[3] != DBNull.Value)
                {
                    k.WertEinheit1Name = (string)dr[3];
                }
                else
                {
                    // Only the first unit name gets a placeholder. The second unit name and both
                    // extra-input names below stay null when their columns are empty.
                    k.WertEinheit1Name = Strings.General_UnknownWerteinheitname;
                }
                // WertEinheit2Name
                if (dr[4] != DBNull.Value)
                {
                    k.WertEinheit2Name = (string)dr[4];
                }
                else
                {
                    k.WertEinheit2Name = null;
                }
                // ZusatzEingabeNumName
                if (dr[5] != DBNull.Value)
                {
                    k.ZusatzEingabeNumName = (string)dr[5];
                }
                else
                {
                    k.ZusatzEingabeNumName = null;
                }
                // ZusatzEingabeTextName
                if (dr[6] != DBNull.Value)
                {
                    k.ZusatzEingabeTextName = (string)dr[6];
                }
                else
                {
                    k.ZusatzEingabeTextName = null;
                }
                // Farbe
                if (dr[7] != DBNull.Value)
                {
                    k.Farbe = (int)dr[7];
                }
                else
                {
                    k.Farbe = 0;
                }
                // Bild
                if (dr[8] != DBNull.Value)
                {
                    // The image bytes are taken as stored, and an empty column gives null rather
                    // than an empty array.
                    k.Bild = (byte[])dr[8];
                }
                else
                {
                    k.Bild = null;
                }
                // Darstellung
                if (dr[9] != DBNull.Value)
                {
                    k.Darstellung = (int)dr[9];
                }
                else
                {
                    k.Darstellung = 0;
                }
                // TEDarstellung
                if (dr[10] != DBNull.Value)
                {
                    k.TEDarstellung = (int)dr[10];
                }
                else
                {
                    k.TEDarstellung = 0;
                }
                // TEDarstellungName
                if (dr[11] != DBNull.Value)
                {
                    k.TEDarstellungName = (string)dr[11];
                }
                else
                {
                    k.TEDarstellungName = null;
                }
            }
            return k;
        }

        /// <summary>
        /// Liefert alle Motorik-Daten aus der Datenbank
        /// </summary>
        /// <returns>Motorik-Dictionary, null im Fehlerfall</returns>
        public Dictionary<Guid, string> getMotorik()
        {
            // Delegates to getStringDict with the Motorik table name. The shape of the result and
            // its behaviour on failure are those of that helper.
            return getStringDict("training.Motorik");
        }

        /// <summary>
        /// Liefert alle Sportarten aus der Datenbank
        /// </summary>
        /// <returns>Sportart-Dictionary, leer im Fehlerfall</returns>
        public Dictionary<Guid, Sportart> getSportart()
        {
            // Starts as an empty dictionary, so a null connection or an exception before the loop
            // still returns an empty, non-null result.
            Dictionary<Guid, Sportart> ret = new Dictionary<Guid, Sportart>();
            bool close = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // No ORDER BY, so rows arrive in whatever order the database engine returns
                    // them.
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter("SELECT * FROM \"training.Sportart\"", _dBconn);
                    DataTable dt = new DataTable();
                    sqlData.Fill(dt);
                    if ((dt != null) && (dt.Rows != null))
                    {
                        ret = new Dictionary<Guid, Sportart>();
                        DataRow dr;
                        Sportart s;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dr = dt.Rows[i];
                            // Applies the same acceptance test as dataRowToSportart, done inline:
                            // rows with errors or a DBNull ID are skipped.
                            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value))
                            {
                                // Zeile ist OK, könnte ausgewertet werden
                                s = new Sportart();
                                s.ID = (Guid)dr[0];
                                if (dr[1] != DBNull.Value)
                                {
                                    s.Name = (string)dr[1];
                                }
                                else
                                {
                                    s.Name = Strings.General_UnknownSportartname;
                                }
                                // A duplicate ID throws here. The catch then ends the loop, and
                                // the sports added before that row are returned.
                                ret.Add(s.ID, s);
                            }
                        }
                        dt.Dispose();
                        dt = null;
                    }
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Liefert die Sportart zur angebenen ID
        /// </summary>
        /// <param name="ID">ID der Sportart</param>
        /// <returns>Sportart, falls vorhanden, sonst null</returns>
        public Sportart getSportart(Guid ID)
        {
            // Null is the result for a missing connection, an unknown ID, or any caught exception.
            bool close = false;
            Sportart ret = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // Parameterised lookup by ID. A row that dataRowToSportart rejects also yields
                    // null.
                    SqlCeCommand sqlCmd = new SqlCeCommand("SELECT * FROM \"training.Sportart\" WHERE ID = @ID", _dBconn);
                    sqlCmd.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter();
                    sqlData.SelectCommand = sqlCmd;
                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    if ((table != null) && (table.Rows != null) && (table.Rows.Count > 0))
                    {
                        DataRow row = table.Rows[0];
                        ret = dataRowToSportart(row);

                        table.Dispose();
                        table = null;
                    }
                    // The finally block still runs after this return and closes a connection this
                    // call opened.
                    return ret;
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Umwandeln Datarow zu Sportart
        /// </summary>
        /// <param name="dr">DataRow</param>
        /// <returns>Sportart, null im Fehlerfall</returns>
        private Sportart dataRowToSportart(DataRow dr)
        {
            Sportart s = null;
            // Reads only columns 0 and 1. Any further columns of training.Sportart are ignored.
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value))
            {
                s = new Sportart();
                // ID
                s.ID = (Guid)dr[0];
                // Name
                if (dr[1] != DBNull.Value)
                {
                    s.Name = (string)dr[1];
                }
                else
                {
                    s.Name = Strings.General_UnknownSportartname;
                }
            }
            return s;
        }

        /// <summary>
        /// Liefert alle Belastungsbereich aus der Datenbank
        /// </summary>
        /// <returns>Belastungsbereich-Dictionary, leer im Fehlerfall</returns>
        public Dictionary<Guid, Belastungsbereich> getBelastungsbereich()
        {
            // Empty on a null connection or an early exception. After the fill succeeds, it holds
            // every mapped row up to the first failure.
            Dictionary<Guid, Belastungsbereich> ret = new Dictionary<Guid, Belastungsbereich>();
            bool close = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // Selects every column because dataRowToBelastungsbereich reads indexes 0 to
                    // 14 by position.
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter("SELECT * FROM \"training.Belastungsbereich\"", _dBconn);
                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    if ((table != null) && (table.Rows != null))
                    {
                        ret = new Dictionary<Guid, Belastungsbereich>();
                        Belastungsbereich bb;
                        DataRow row;
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            row = table.Rows[i];
                            // Rows with errors or a DBNull ID come back as null and are skipped.
                            bb = dataRowToBelastungsbereich(row);
                            if (bb != null)
                            {
                                // A duplicate ID throws, and the catch then returns the load
                                // ranges added so far.
                                ret.Add(bb.ID, bb);
                            }
                        }
                        table.Dispose();
                        table = null;
                    }
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Liefert den Belastungsbereich zur angebenen ID
        /// </summary>
        /// <param name="ID">ID des Belastungsbereich</param>
        /// <returns>Belastungsbereich, falls vorhanden, sonst null</returns>
        public Belastungsbereich getBelastungsbereich(Guid ID)
        {
            // Null unless a row with this ID exists and maps successfully.
            bool close = false;
            Belastungsbereich ret = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // Fetches the row by parameterised ID. Only the first row of the result is
                    // used.
                    SqlCeCommand sqlCmd = new SqlCeCommand("SELECT * FROM \"training.Belastungsbereich\" WHERE ID = @ID", _dBconn);
                    sqlCmd.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter();
                    sqlData.SelectCommand = sqlCmd;
                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    if ((table != null) && (table.Rows != null) && (table.Rows.Count > 0))
                    {
                        DataRow row = table.Rows[0];
                        ret = dataRowToBelastungsbereich(row);

                        table.Dispose();
                        table = null;
                    }
                    // Returning inside try still closes a connection this call opened, through
                    // finally.
                    return ret;
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Umwandeln Datarow zu Belastungsbereich
        /// </summary>
        /// <param name="dr">DataRow</param>
        /// <returns>Belastungsbereich, null im Fehlerfall</returns>
        private Belastungsbereich dataRowToBelastungsbereich(DataRow dr)
        {
            Belastungsbereich b = null;
            // Needs a non-null, error-free row with a non-DBNull ID at index 0; otherwise the
            // result is null. Indexes 0 to 14 must follow the table's column order and types.
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value))
            {
                b = new Belastungsbereich();
                // ID
                b.ID = (Guid)dr[0];
                // Name
                if (dr[1] != DBNull.Value)
                {
                    b.Name = (string)dr[1];
                }
                else
                {
                    // An empty name becomes the placeholder text from Strings, and an empty
                    // description stays null.
                    b.Name = Strings.General_UnknownBelastungsbereichname;
                }
                // Beschreibung
                if (dr[2] != DBNull.Value)
                {
                    b.Beschreibung = (string)dr[2];
                }
                else
                {
                    b.Beschreibung = null;
                }
                // KategorieID
                if (dr[3] != DBNull.Value)
                {
                    b.KategorieID = (Guid)dr[3];
                }
                else
                {
                    // An empty category reference becomes Guid.Empty, the value that marks "no
                    // category" in this mapper.
                    b.KategorieID = Guid.Empty;
                }
                // BereichID
                if (dr[4] != DBNull.Value)
                {
                    // An empty BereichID becomes 0.
                    b.BereichID = (int)dr[4];
                }
                else
                {
                    b.BereichID = 0;
                }
                // WertEinheitDivisor
                if (dr[5] != DBNull.Value)
                {
                    b.WertEinheitDivisor = (double)dr[5];
                }
                else
                {
                    // An empty divisor becomes 1, not 0, so an unset value leaves a quantity
                    // unchanged when divided by it.
                    b.WertEinheitDivisor = 1;
                }
                // WertEinheit1Min
                if (dr[6] != DBNull.Value)
                {
                    b.WertEinheit1Min = (double)dr[6];
                }
                else
                {
                    b.WertEinheit1Min = 0;
                }
                // WertEinheit1Max
                if (dr[7] != DBNull.Value)
                {
                    b.WertEinheit1Max = (double)dr[7];
                }
                else
                {
                    // With both unit-1 columns empty, the range falls back to 0 to 100, and the
                    // default below to 0.
                    b.WertEinheit1Max = 100;
                }
                // WertEinheit1Default
                if (dr[8] != DBNull.Value)
                {
                    b.WertEinheit1Default = (double)dr[8];
                }
                else
                {
                    b.WertEinheit1Default = 0;
                }
                // WertEinheit2Min
                if (dr[9] != DBNull.Value)
                {
                    b.WertEinheit2Min = (double)dr[9];
                }
                else
                {
                    b.WertEinheit2Min = 0;
                }
                // WertEinheit2Max
                if (dr[10] != DBNull.Value)
                {
                    b.WertEinheit2Max = (double)dr[10];
                }
                else
                {
                    b.WertEinheit2Max = 100;
                }
                // WertEinheit2Default
                if (dr[11] != DBNull.Value)
                {
                    b.WertEinheit2Default = (double)dr[11];
                }
                else
                {
                    // Unit 2 is handled differently from unit 1. An empty WertEinheit2Default
                    // becomes 100, equal to its empty-column maximum, while an empty
                    // WertEinheit1Default becomes 0.
                    b.WertEinheit2Default = 100;
                }
                // ZusatzEingabeNumMin
                if (dr[12] != DBNull.Value)
                {
                    b.ZusatzEingabeNumMin = (double)dr[12];
                }
                else
                {
                    // The numeric extra input falls back to a range of 1 to 1000, with default 1
                    // when those columns are empty.
                    b.ZusatzEingabeNumMin = 1;
                }
                // ZusatzEingabeNumMax
                if (dr[13] != DBNull.Value)
                {
                    b.ZusatzEingabeNumMax = (double)dr[13];
                }
                else
                {
                    b.ZusatzEingabeNumMax = 1000;
                }
                // ZusatzEingabeNumDefault
                if (dr[14] != DBNull.Value)
                {
                    b.ZusatzEingabeNumDefault = (double)dr[14];
                }
                else
                {
                    b.ZusatzEingabeNumDefault = 1;
                }
            }
            // If any cast above throws, no object is returned. The exception reaches the calling
            // reader's catch, and a bulk reader stops its loop there.
            return b;
        }

        /// <summary>
        /// Terminarten aus der Datenbank
        /// </summary>
        /// <returns>ID, Text Dictionary, leer im Fehlerfall</returns>
        public Dictionary<Guid, string> getTerminType()
        {
            // Returns appointment types as ID-to-text pairs, empty on a null connection or an
            // early exception.
            Dictionary<Guid, string> ret = new Dictionary<Guid, string>();
            bool close = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter("SELECT * FROM \"training.TerminType\"", _dBconn);
                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    if ((table != null) && (table.Rows != null))
                    {
                        ret = new Dictionary<Guid, string>();
                        DataRow row;
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            row = table.Rows[i];
                            // Rows with errors or a DBNull ID are skipped.
                            if ((row != null) && (!row.HasErrors) && (row[0] != DBNull.Value))
                            {
                                // Column 1 is cast without a DBNull check, so a row with an empty
                                // text throws InvalidCastException. A duplicate ID throws as well,
                                // and in both cases the catch returns the entries collected so
                                // far.
                                ret.Add((Guid)row[0], (string)row[1]);
                            }
                        }
                        table.Dispose();
                        table = null;
                    }
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Trainingsbereiche = Trainingstage
        /// </summary>
        /// <returns>Liste der Bereiche/Tage, null im Fehlerfall</returns>
        public List<Trainingsbereich> getTrainingsBereiche()
        {
            // Unlike the dictionary readers, this starts as null. A null connection, or an
            // exception before the list is created, therefore yields null rather than an empty
            // list.
            List<Trainingsbereich> ret = null;
            bool close = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // ORDER BY ID, and because the result is a List, that ascending order of
                    // integer IDs reaches the caller unchanged.
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter("SELECT * FROM \"training.TrainingsBereiche\" ORDER BY ID", _dBconn);
                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    if ((table != null) && (table.Rows != null))
                    {
                        ret = new List<Trainingsbereich>();
                        Trainingsbereich tb;
                        DataRow row;
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            row = table.Rows[i];
                            // Needs at least three columns because the loop reads indexes 0 to 2.
                            // Rows with errors or a DBNull ID are skipped.
                            if ((row != null) && (!row.HasErrors) && (row[0] != DBNull.Value) && (row.ItemArray.Length > 2))
                            {
                                tb = new Trainingsbereich();
                                // The ID is an int here, unlike the Guid keys of the other tables.
                                // No duplicate check applies because the result is a list.
                                tb.ID = (int)row[0];
                                // An empty name or image column leaves that property unassigned
                                // instead of using a placeholder.
                                if (row[1] != DBNull.Value)
                                {
                                    tb.Name = (string)row[1];
                                }
                                if (row[2] != DBNull.Value)
                                {
                                    tb.Bild = (byte[])row[2];
                                }
                                ret.Add(tb);
                            }
                        }
                        table.Dispose();
                        table = null;
                    }
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Liefert alle Trainingseinheit / Terminvorlagen aus der Datenbank
        /// </summary>
        /// <param name="templatesOnly">ja, liefere Vorlagen, sonst nur Daten</param>
        /// <returns>ID - Trainingseinheit Dictionary, leer im Fehlerfall</returns>
        public Dictionary<Guid, Trainingseinheit> getTrainingsEinheit(bool templatesOnly)
        {
            // hier muss mit auf dem Main-Thread aufgesetzt werden
            Dictionary<Guid, Trainingseinheit> ret = new Dictionary<Guid, Trainingseinheit>();
            // Captured by the lambda together with ret. The delegate's assignments to both are
            // visible to this method once Invoke returns.
            bool close = false;
            // The connection handling, query and mapping all run inside this delegate, which is
            // executed on the dispatcher thread of the WPF Application.
            Action act = () =>
            {
                if (_dBconn != null)
                {
                    try
                    {
                        if (_dBconn.State != ConnectionState.Open)
                        {
                            _dBconn.Open();
                            close = true;
                        }
                        SqlCeDataAdapter sqlData = null;
                        // templatesOnly true selects rows with Vorlage = 1 and false selects
                        // Vorlage = 0, so one call never returns templates and regular units
                        // together.
                        if (templatesOnly)
                        {
                            sqlData = new SqlCeDataAdapter("SELECT * FROM \"training.Trainingseinheit\" WHERE Vorlage = 1 ORDER BY ID", _dBconn);
                        }
                        else
                        {
                            sqlData = new SqlCeDataAdapter("SELECT * FROM \"training.Trainingseinheit\" WHERE Vorlage = 0 ORDER BY ID", _dBconn);
                        }
                        DataTable table = new DataTable();
                        sqlData.Fill(table);
                        if ((table != null) && (table.Rows != null))
                        {
                            // Reassigns the captured variable. Because ret is a closure variable,
                            // the outer return sees this new dictionary.
                            ret = new Dictionary<Guid, Trainingseinheit>();
                            Trainingseinheit te;
                            DataRow row;
                            for (int i = 0; i < table.Rows.Count; i++)
                            {
                                row = table.Rows[i];
                                // Rows with errors or a DBNull ID map to null and are skipped.
                                te = dataRowToTrainingseinheit(row);
                                if (te != null)
                                {
                                    // A duplicate ID throws, and the catch inside the delegate
                                    // keeps the units added before it.
                                    ret.Add(te.ID, te);
                                }
                            }
                            table.Dispose();
                            table = null;
                        }
                    }
                    catch (Exception err)
                    {
                    }
                    finally
                    {
                        if ((_dBconn != null) && (close))
                        {
                            _dBconn.Close();
                        }
                    }
                }
            };
            // Dispatcher.Invoke blocks until the delegate has finished, so ret is complete when it
            // is returned. Application.Current is dereferenced outside any try block, so this
            // needs a running WPF Application.
            Application.Current.Dispatcher.Invoke(act);
            return ret;
        }

        // eine Datenbankzeile in ein Objekt wandeln
        private Trainingseinheit dataRowToTrainingseinheit(DataRow dr)
        {
            Trainingseinheit tv = null;
            // Needs a non-null, error-free row with a non-DBNull ID. The mapper reads 18 columns
            // by position, indexes 0 to 17, each cast to a fixed type.
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value))
            {
                // Zeile ist OK, könnte ausgewertet werden
                tv = new Trainingseinheit();
                tv.ID = (Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    tv.Name = (string)dr[1];
                }
                else
                {
                    // An empty name becomes the placeholder text from Strings.
                    tv.Name = Strings.General_UnknownTrainingseinheitname;
                }
                if (dr[2] != DBNull.Value)
                {
                    tv.Beschreibung = (string)dr[2];
                }
                else
                {
                    // Empty text columns, such as this one and Kommentar, become string.Empty here
                    // rather than null.
                    tv.Beschreibung = string.Empty;
                }
                //'Aktiv - bit
                if (dr[3] != DBNull.Value)
                {
                    tv.Aktiv = (bool)dr[3];
                }
                else
                {
                    // An empty Aktiv column counts as active. Every other bit column below
                    // defaults to false when empty.
                    tv.Aktiv = true;
                }
                // Vorlage - bit
                if (dr[4] != DBNull.Value)
                {
                    tv.Vorlage = (bool)dr[4];
                }
                else
                {
                    tv.Vorlage = false;
                }
                // Berechnet -bit
                if (dr[5] != DBNull.Value)
                {
                    tv.Berechnet = (bool)dr[5];
                }
                else
                {
                    tv.Berechnet = false;
                }
                // DefaultZeit - datetime
                if (dr[6] != DBNull.Value)
                {
                    tv.DefaultZeit = (DateTime)dr[6];
                }
                else
                {
                    // An empty DefaultZeit becomes DateTime.MinValue, while an empty
                    // LetzteAenderung below becomes null.
                    tv.DefaultZeit = DateTime.MinValue;
                }
                // Effektivierung - bit
                if (dr[7] != DBNull.Value)
                {
                    tv.Effektivierung = (bool)dr[7];
                }
                else
                {
                    tv.Effektivierung = false;
                }
                // Entwicklung - bit
                if (dr[8] != DBNull.Value)
                {
                    tv.Entwicklung = (bool)dr[8];
                }
                else
                {
                    tv.Entwicklung = false;
                }
                // BasisEinheit - uniqueidentifier
                if (dr[9] != DBNull.Value)
                {
                    // Guid references, here and for PoolID, use Guid.Empty for an empty column.
                    tv.BasisEinheitID = (Guid)dr[9];
                }
                else
                {
                    tv.BasisEinheitID = Guid.Empty;
                }
                // Kurs - bit
                if (dr[10] != DBNull.Value)
                {
                    tv.Kurs = (bool)dr[10];
                }
                else
                {
                    tv.Kurs = false;
                }
                // PoolID - uniqueidentifier
                if (dr[11] != DBNull.Value)
                {
                    tv.PoolID = (Guid)dr[11];
                }
                else
                {
                    tv.PoolID = Guid.Empty;
                }
                // Anfaenger - bit
                if (dr[12] != DBNull.Value)
                {
                    tv.Anfaenger = (bool)dr[12];
                }
                else
                {
                    tv.Anfaenger = false;
                }
                // System - bit
                if (dr[13] != DBNull.Value)
                {
                    tv.System = (bool)dr[13];
                }
                else
                {
                    tv.System = false;
                }
                // LetzteAenderung - datetime
                if (dr[14] != DBNull.Value)
                {
                    tv.LetzteAenderung = (DateTime)dr[14];
                }
                else
                {
                    // LetzteAenderung accepts null here, so an empty column becomes null rather
                    // than a sentinel date.
                    tv.LetzteAenderung = null;
                }
                // Wettkampf - bit
                if (dr[15] != DBNull.Value)
                {
                    tv.Wettkampf = (bool)dr[15];
                }
                else
                {
                    tv.Wettkampf = false;
                }
                // Kommentar - nvarchar(max)
                if (dr[16] != DBNull.Value)
                {
                    tv.Kommentar = (string)dr[16];
                }
                else
                {
                    tv.Kommentar = string.Empty;
                }
                // Erledigt - bit
                if (dr[17] != DBNull.Value)
                {
                    tv.Erledigt = (bool)dr[17];
                }
                else
                {
                    tv.Erledigt = false;
                }
            }
            // Null when the row failed the acceptance test at the top.
            return tv;
        }

        /// <summary>
        /// Liefert den Termin zur angebenen ID
        /// </summary>
        /// <param name="ID">ID des Termins</param>
        /// <returns>Termin, falls vorhanden, sonst null</returns>
        public Termin getTermin(Guid ID)
        {
            // Null for a missing connection, an unknown ID, a row the mapper rejects, or any
            // caught exception.
            bool close = false;
            Termin ret = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    // Parameterised lookup by appointment ID. Only the first result row is mapped.
                    SqlCeCommand sqlCmd = new SqlCeCommand("SELECT * FROM \"training.Termin\" WHERE ID = @ID", _dBconn);
                    sqlCmd.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter();
                    sqlData.SelectCommand = sqlCmd;
                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    if ((table != null) && (table.Rows != null) && (table.Rows.Count > 0))
                    {
                        DataRow row = table.Rows[0];
                        ret = dataRowToTermin(row);
                        table.Dispose();
                        table = null;
                    }
                    // The finally block still closes a connection this call opened, even though
                    // the return happens inside try.
                    return ret;
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Liefert alle Einträge für angegebene Person und die Art
        /// </summary>
        /// <param name="PersonID">ID der Person, falls ungleich Guid.Empty wird diese berücksichtigt, sonst nicht</param>
        /// <param name="from">Minimumdatum</param>
        /// <param name="to">Maximumdatum</param>
        /// <param name="terminType">Terminart, falls kleiner 0, dann werden alle geliefert, sonst nur entsprechende</param>
        /// <returns>Liste aller Termine, wenn angefallen, sonst leere Liste</returns>
        public List<Termin> getPersonTermine(Guid PersonID, DateTime from, DateTime to, int terminType)
        {
            bool close = false;
            // Starts empty, so no match, a null connection or a caught exception all return an
            // empty list, not null.
            List<Termin> ret = new List<Termin>();
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        close = true;
                    }
                    SqlCeCommand sqlCmd = null;
                    // Four query texts. PersonID equal to Guid.Empty drops the person filter, and
                    // a negative terminType drops the type filter. For example, (Guid.Empty, from,
                    // to, -1) returns every person's appointments in the window.
                    if (PersonID == Guid.Empty)
                    {
                        if (terminType < 0)
                        {
                            // The window test checks for overlap with strict comparisons. For from
                            // = 10:00 and to = 12:00, appointments from 09:00 to 10:30 and from
                            // 11:00 to 13:00 match. One from 08:00 to 10:00 does not, because its
                            // Ende is not greater than from.
                            sqlCmd = new SqlCeCommand("SELECT * FROM \"training.Termin\" WHERE Ende > @from AND Anfang < @to", _dBconn);
                        }
                        else
                        {
                            sqlCmd = new SqlCeCommand("SELECT * FROM \"training.Termin\" WHERE Ende > @from AND Anfang < @to AND TerminTypeID = @terminType", _dBconn);
                        }
                    }
                    else
                    {
                        if (terminType < 0)
                        {
                            sqlCmd = new SqlCeCommand("SELECT * FROM \"training.Termin\" WHERE PersonID = @PersonID AND Ende > @from AND Anfang < @to", _dBconn);
                        }
                        else
                        {
                            sqlCmd = new SqlCeCommand("SELECT * FROM \"training.Termin\" WHERE PersonID = @PersonID AND Ende > @from AND Anfang < @to AND TerminTypeID = @terminType", _dBconn);
                        }
                    }
                    // All four parameters are added whichever query text was chosen, so one block
                    // serves every variant.
                    sqlCmd.Parameters.AddWithValue("@PersonID", PersonID);
                    sqlCmd.Parameters.AddWithValue("@from", from);
                    sqlCmd.Parameters.AddWithValue("@to", to);
                    sqlCmd.Parameters.AddWithValue("@terminType", terminType);

                    SqlCeDataAdapter sqlData = new SqlCeDataAdapter();
                    sqlData.SelectCommand = sqlCmd;

                    DataTable table = new DataTable();
                    sqlData.Fill(table);
                    // With zero rows this branch is skipped, and the initial empty list is
                    // returned.
                    if ((table != null) && (table.Rows != null) && (table.Rows.Count > 0))
                    {
                        ret = new List<Termin>();
                        Termin tmp = null;
                        DataRow row;
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            row = table.Rows[i];
                            // Rows with errors, a DBNull ID or fewer than three columns are
                            // skipped before mapping.
                            if ((row != null) && (!row.HasErrors) && (row[0] != DBNull.Value) && (row.ItemArray.Length > 2))
                            {
                                tmp = dataRowToTermin(row);
                                if (tmp != null)
                                {
                                    ret.Add(tmp);
                                }
                            }
                        }
                        table.Dispose();
                        table = null;
                    }
                    // The finally block runs after this return and closes a connection this call
                    // opened.
                    return ret;
                }
                catch (Exception err)
                {
                }
                finally
                {
                    if ((_dBconn != null) && (close))
                    {
                        _dBconn.Close();
                    }
                }
            }
            // Reached only on a null connection or a caught exception. A caught exception returns
            // whatever had been added before it.
            return ret;
        }

        /// <summary>
        /// Wandelt eine Datenzeile zu einen Termin
        /// </summary>
        /// <param name="dr">DataRow</param>
        /// <returns>Termin wenn erfolgreich</returns>
        private Termin dataRowToTermin(DataRow dr)
        {
            Termin tmp = null;
            // Needs a non-null, error-free row with a non-DBNull ID. Indexes 0 to 10 must match
            // the table's column order and types.
            if ((dr != null) && (!dr.HasErrors) && (dr[0] != DBNull.Value))
            {
                tmp = new Termin();
                tmp.ID = (Guid)dr[0];
                if (dr[1] != DBNull.Value)
                {
                    // Each of the eleven properties assigned here gets a non-null value. Guid
                    // columns fall back to Guid.Empty, integers to 0, text to string.Empty and
                    // times to DateTime.MinValue.
                    tmp.PersonenID = (Guid)dr[1];
                }
                else
                {
                    tmp.PersonenID = Guid.Empty;
                }
                if (dr[2] != DBNull.Value)
                {
                    tmp.Name = (string)dr[2];
                }
                else
                {
                    tmp.Name = string.Empty;
                }
                if (dr[3] != DBNull.Value)
                {
                    tmp.Beschreibung = (string)dr[3];
                }
                else
                {
                    tmp.Beschreibung = string.Empty;
                }
                if (dr[4] != DBNull.Value)
                {
                    tmp.TerminType = (int)dr[4];
                }
                else
                {
                    tmp.TerminType = 0;
                }
                if (dr[5] != DBNull.Value)
                {
                    tmp.DatenID = (Guid)dr[5];
                }
                else
                {
                    tmp.DatenID = Guid.Empty;
                }
                if (dr[6] != DBNull.Value)
                {
                    tmp.Anfang = (DateTime)dr[6];
                }
                else
                {
                    // An empty Anfang or Ende becomes DateTime.MinValue. In SQL a NULL Ende or
                    // Anfang never satisfies the window comparisons, so only getTermin can return
                    // such an appointment.
                    tmp.Anfang = DateTime.MinValue;
                }
                if (dr[7] != DBNull.Value)
                {
                    tmp.Ende = (DateTime)dr[7];
                }
                else
                {
                    tmp.Ende = DateTime.MinValue;
                }
                if (dr[8] != DBNull.Value)
                {
                    tmp.TerminProperty = (int)dr[8];
                }
                else
                {
                    tmp.TerminProperty = 0;
                }
                if (dr[9] != DBNull.Value)
                {
                    tmp.VorlageTermin = (Guid)dr[9];
                }
                else
                {
                    tmp.VorlageTermin = Guid.Empty;
                }
                if (dr[10] != DBNull.Value)
                {
                    tmp.Extra1 = (int)dr[10];
                }
                else
                {
                    tmp.Extra1 = 0;
                }
            }
            // Null when the acceptance test at the top failed; otherwise the fully populated
            // appointment.
            return tmp;
        }
    }
}
