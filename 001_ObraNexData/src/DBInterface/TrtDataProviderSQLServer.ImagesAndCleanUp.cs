/*
 * Covers the SQL Server side of a training-database provider: exercise-template images, key/value
 * settings, a generic delete by ID and an ID-to-Name lookup. Most methods work on the shared
 * _dBconn. Each opens it when needed and closes it again only if it was closed on entry, so a
 * caller that keeps the connection open is left undisturbed. EnsureThatConnectionIsOpen also
 * probes the link with CheckConnection, warns the user, retries once and requests application
 * shutdown if the retry fails. GetSettingsValue instead opens its own connection from
 * ConnectionString.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;

namespace ObraNex.Data.DBInterface
{
	/// <summary>
	/// This class implements all methods that are needed to use MS SQL Server to store Database.
	/// </summary>
	public partial class TrtDataProviderSQLServer : IDBTrTInterface, ISettingsProvider
    {
        #region Methods

        /// <summary>
        /// Writes or clears the first image of one exercise template. It does nothing when no
        /// connection exists, and it does not run the probe in EnsureThatConnectionIsOpen.
        /// </summary>
        public void SetUebungBild1(Guid id, byte[] bild)
        {
            if (_dBconn == null)
            {
                return;
            }

            bool connectionWasClosed = false;
            // Open is outside the try, so a failure to open propagates and the finally block never
            // runs.
            if (_dBconn.State != ConnectionState.Open)
            {
                _dBconn.Open();
                connectionWasClosed = true;
            }

            try
            {
                using (SqlCommand cmd = new SqlCommand("UPDATE \"training.UEbungsVorlage\" SET \"Bild1\"=@Bild WHERE \"ID\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    // A null array is stored as DBNull, which clears the image. The explicit Image
                    // type keeps the parameter binary-typed even when its value is DBNull.
                    cmd.Parameters.Add(new SqlParameter("@Bild", SqlDbType.Image) { Value = (object)bild ?? DBNull.Value });
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Closes only a connection this method opened itself, leaving an already-open
                // connection as it was.
                if (connectionWasClosed)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Same as SetUebungBild1, but targets the Bild2 column.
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
                using (SqlCommand cmd = new SqlCommand("UPDATE \"training.UEbungsVorlage\" SET \"Bild2\"=@Bild WHERE \"ID\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    cmd.Parameters.Add(new SqlParameter("@Bild", SqlDbType.Image) { Value = (object)bild ?? DBNull.Value });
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
        /// Only logs a warning, because this provider has no maintenance routine.
        /// </summary>
        public void CleanUp()
        {
            Log.Warning("Der SQL-Server hat keine Wartungsfunktionen.");
        }

        /// <summary>
        /// Uses a fresh connection from ConnectionString, so it works even when _dBconn is null and
        /// leaves that connection's state untouched.
        /// </summary>
        string ISettingsProvider.GetSettingsValue(string key)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    using (SqlCommand cmd = new SqlCommand("SELECT \"Cyc.Settings\".\"Value\" AS \"Value\" FROM \"Cyc.Settings\" WHERE \"Key\" = @Key", connection))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // A missing key returns null.
                            return reader.Read() ? SqlCeDataReaderExtensions.Read<string>(reader, "Value") : null;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including an open or query error, is logged and returns null
                    // instead of throwing.
                    Log.Warning(e, "GetSettingValue({Key})", key);
                    return null;
                }
            }
        }

        /// <summary>
        /// Stores a setting as an upsert, where a null value deletes the key. Errors are logged and
        /// never thrown, so callers cannot tell whether the write happened.
        /// </summary>
        void ISettingsProvider.SetSettingsValue(string key, string value)
        {
            if (_dBconn == null)
            {
                return;
            }

            // The stored value is capped at 32 characters. For example, a 40-character value keeps
            // only its first 32.
            if (value != null && value.Length > 32)
            {
                value = value.Substring(0, 32);
            }

            // The flag is true when the connection was closed on entry, and the finally block uses
            // it to close the connection again.
            bool connectionWasClosed = EnsureThatConnectionIsOpen();
            try
            {
                if (value == null)
                {
                    using (SqlCommand cmd = new SqlCommand("DELETE FROM \"Cyc.Settings\" WHERE \"Key\" = @Key", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    int updatedRows;
                    using (SqlCommand cmd = new SqlCommand("UPDATE \"Cyc.Settings\" SET \"Value\" = @Value WHERE \"Key\" = @Key", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        cmd.Parameters.AddWithValue("@Value", value);
                        updatedRows = cmd.ExecuteNonQuery();
                    }

                    // No row was updated, so the key is new and is inserted. Because the check
                    // runs only after the update, a second writer between the two statements could
                    // still insert the same key.
                    if (updatedRows == 0)
                    {
                        using (SqlCommand cmd = new SqlCommand("INSERT INTO \"Cyc.Settings\" (\"Key\", \"Value\") VALUES (@Key, @Value)", _dBconn))
                        {
                            cmd.Parameters.AddWithValue("@Key", key);
                            cmd.Parameters.AddWithValue("@Value", value);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "SetSettingsValue({Key}, {Value})", key, value);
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
        /// Deletes the specified row from a Table
        /// </summary>
        /// <param name="Table">Tablename</param>
        /// <param name="ID">ID of the row to delete</param>
        /// <returns>true, if the row was deleted</returns>
        private bool deleteFromTable([System.ComponentModel.Localizable(false)] string Table, Guid ID)
        {
            // A null table name returns false without touching the database. A missing connection
            // also falls through to false.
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

                    // Brackets are escaped by doubling the closing bracket, so the name a]b
                    // becomes [a]]b]. This lets any table name be used as a single identifier.
                    string quotedTable = Table.Replace("]", "]]");
                    SqlCommand cmd = new SqlCommand($@"DELETE FROM [{quotedTable}] WHERE ID = @ID", _dBconn);
                    cmd.Parameters.AddWithValue("@ID", ID);
                    // Returns true when at least one row matched the ID.
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "deleteFromTable({Table}, {ID})", Table, ID);
                    return false;
                }
                finally
                {
                    // Despite its name, the flag is true when the connection was closed on entry.
                    // Only then is the connection closed again here.
                    if ((_dBconn != null) && existingConnectionWasOpen)
                    {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a Dictionary with ID as Key and Name as value
        /// </summary>
        /// <param name="Table">Tablename</param>
        /// <returns></returns>
        private Dictionary<Guid, string> getStringDict([System.ComponentModel.Localizable(false)] string Table)
        {
            // A null table name returns null. A missing connection instead returns an empty
            // dictionary.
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

                    string quotedTable = Table.Replace("]", "]]");
                    // Reads every column, ordered by Name. The loop below assumes that column 0 is
                    // the Guid ID and column 1 is the name.
                    SqlDataAdapter dA = new SqlDataAdapter($"SELECT * FROM [{quotedTable}] ORDER BY Name", _dBconn);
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
                                // Rows whose ID is DBNull are skipped.
                                if ((row != null) && !row.HasErrors && row[0] != DBNull.Value)
                                {
                                    // A repeated ID or a DBNull name throws here. The catch logs
                                    // it, and the dictionary is returned holding the entries added
                                    // so far.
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
        /// Returns the first image of an exercise template. It returns null when there is no
        /// connection, no matching row, or a DBNull value. Query errors are not caught and
        /// propagate after the connection is restored to its prior state.
        /// </summary>
        public byte[] GetUebungBild1(Guid id)
        {
            if (_dBconn == null)
            {
                return null;
            }

            bool existingConnectionWasOpen = EnsureThatConnectionIsOpen();


            try
            {
                using (SqlCommand cmd = new SqlCommand("SELECT \"Bild1\" FROM \"training.UEbungsVorlage\" WHERE \"ID\"=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("ID", id);
                    using (SqlDataReader reader = cmd.ExecuteReader())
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

        #endregion Methods

        #region Other

        /// <summary>
        /// Make sure that connection is open
        /// </summary>
        /// <returns>true, if the connection was not open before the check</returns>
        private bool EnsureThatConnectionIsOpen()
        {
            // The state is captured before CheckConnection may open the connection, so the result
            // reports whether this call did the opening.
            bool existingConnectionWasOpen = (_dBconn.State != ConnectionState.Open);

            // Prüfung der Connection
            if (!CheckConnection())
            {
                Log.Warning("Die Verbindung ist ausgefallen");
                try
                {
                    // Show blocks until the user confirms, which gives the link time to recover
                    // before the second probe.
                    System.Windows.MessageBox.Show(Strings.MATDataProviderSQLServer_Error_CheckConnection_Message,
                                                   Strings.MATDataProviderSQLServer_Error_CheckConnection_Caption,
                                                   System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
                catch (Exception ne)
                {
                    Log.Error(ne, "Verbindungshinweis kann nicht angezeigt werden");
                    // When the dialog cannot be shown, a five-second pause takes the place of the
                    // wait it would have given.
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
                }

                // There is only one retry. A second failure ends the application.
                if (!CheckConnection())
                {
                    Log.Error("Die Verbindung konnte nicht wiederhergestellt werden");
                    //README: die Datenbankverbindung kann nicht wiederhergestellt werden, dann
                    // -> Programm muss geschlossen werden
                    try
                    {
                        System.Windows.MessageBox.Show(Strings.MATDataProviderSQLServer_Error_ConnectionLost_Message,
                                                       Strings.MATDataProviderSQLServer_Error_ConnectionLost_Caption,
                                                       System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                    catch (Exception ne)
                    {
                        Log.Error(ne, "Shutdownhinweis kann nicht angezeigt werden");
                    }

                    // Shutdown only requests that the application end. The method still returns
                    // normally afterwards, and the caller goes on to use the connection.
                    Application.Current.Shutdown();
                }
                else
                {
                    Log.Information("Die Verbindung wurde wiederhergestellt");
                }
            }
            else
            {
                Log.Debug("Die Verbindung wurde geprüft und ist in Ordnung");
            }
            return existingConnectionWasOpen;
        }

        /// <summary>
        /// Opens the connection if needed, then runs SELECT 1. It returns true only when the scalar
        /// comes back as the int 1, and any exception counts as failure.
        /// </summary>
        private bool CheckConnection()
        {
            try
            {
                if (_dBconn.State != ConnectionState.Open)
                {
                    _dBconn.Open();
                }

                using (SqlCommand cmd = new SqlCommand("SELECT 1", _dBconn))
                {
                    object result = cmd.ExecuteScalar();
                    // The result must be boxed as an int. Any other type or a null result falls
                    // through to false.
                    if (result is int res)
                    {
                        // Query funktioniert, wenn 1
                        if (res == 1)
                        {
                            return true; // Success
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warning(e, "CheckConnection() - Verbindung ausgefallen");
            }
            return false; // Fail
        }
        #endregion Other
    }
}
