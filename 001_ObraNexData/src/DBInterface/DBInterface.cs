/*
 * Manages a SQL Server Compact database file for the rest of the program, and includes a helper
 * that turns DES-encrypted Base64 text back into plain text. SqlCeBase keeps one connection string
 * and one connection object that all its members share. Setting DBPath or ConnectionString must
 * come before Connect, which only creates the connection object; VerifyAndRepair reads the
 * connection string alone. The query helpers each open the shared connection only if it is closed
 * and close it again afterwards, and most of them clear the DBok flag when a query fails.
 */
namespace ObraNex.Data.DBInterface {
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;

    internal static class EncryptionHelper {
        private static byte[] key = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        private static byte[] iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };

        /// <summary>
        /// Decodes the Base64 input and decrypts it with the fixed key and IV, then reads the bytes
        /// as UTF-8. Any failure, such as text that is not Base64 or fails the final-block padding
        /// check, returns the input unchanged, so callers can pass plain text and encrypted text
        /// alike.
        /// </summary>
        public static string TryToDecrypt(string raw) {
            try {
                var des = DES.Create();
                var decryptor = des.CreateDecryptor(key, iv);
                var bytes = Convert.FromBase64String(raw);
                var result = decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
                return Encoding.UTF8.GetString(result);
            }
            catch
            {
                return raw;
            }
        }
    }

    public class SqlCeBase {

        private string _dBPath = string.Empty;                  //Der Dateiname und Pfad der aktuell beteiligten Datenbank
        private string _connectionString = string.Empty;        //Die Verbindungszeichenkette zu der beteiligten Datenbank

        /// <summary>
        /// Keyed by "Table.Column" and filled by testIfColumnExists. Only answers from a query that
        /// returned a value are stored, so failed lookups are tried again on the next call.
        /// </summary>
        protected readonly Dictionary<string, bool> _columnExistsCache = new Dictionary<string, bool>();


        /// <summary>
        /// Created by Connect but left closed; each query method opens it on demand.
        /// </summary>
        private SqlCeConnection __dBconn;
        protected bool _dBok;
        protected bool _writeProtected;


        public SqlCeBase() {
        }


        protected SqlCeConnection _dBconn {
            get { return __dBconn; }
        }

        /// <summary>
        /// Prüft, ob die Datenbank in Ordnung ist. Bei fehlerhaften Datenbanken wird der Anwender befragt, ob repariert werden soll.
        /// </summary>
        /// <returns>Wahr, wenn die Datenbank korrekt verbunden werden konnte.</returns>
        public bool VerifyAndRepair(bool forceRepair) {
            // With no connection string there is nothing to check, so the method reports success
            // rather than failure.
            if(string.IsNullOrWhiteSpace(_connectionString)) {
                Log.Information("Kein ConnectionString, deswegen keine Datenbank-Prüfung");
                return true;
            }
            if(!forceRepair) { // Normalerweise nur etwa einmal von 20 Verbindungen prüfen
                // Next(100) yields 0 to 99 and only 0 to 5 pass, so an unforced check runs for
                // about 6 calls in 100.
                var r = new Random();
                if(r.Next(100) > 5) {
                    Log.Information("Nur etwa jedes 20. Mal die Datenbank prüfen, diesmal nicht");
                    return true;
                }
            }
            Log.Information("Die Datenbank-Prüfung wird gestartet");
            try {
                using(var eng = new SqlCeEngine(_connectionString)) {
                    if(!eng.Verify()) {                        
                        Log.Warning("Die Datenbank ist beschädigt ({Path})!", _dBPath);
                        // A forced call repairs without asking; otherwise the user must answer Yes
                        // in the dialog before a repair starts.
                        if(forceRepair || System.Windows.MessageBox.Show(String.Format(Strings.SqlCeBase_DB_Damaged_Content, _dBPath), Strings.SqlCeBase_DB_Damaged_Caption, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Error) == System.Windows.MessageBoxResult.Yes) {
                            Log.Information("Reparaturversuch wird gestartet");
                            // Rows that can be recovered are kept. The method then returns true
                            // after the repair without checking the file again.
                            eng.Repair(null, RepairOption.RecoverCorruptedRows);
                            Log.Information("Reparaturversuch abgeschlossen");
                        }
                        else {
                            Log.Information("Kein Reparaturversuch, Abbruch");
                            __dBconn = null;
                            _dBok = false;
                            return false;
                        }
                    }
                    else {
                        Log.Information("Die Datenbank-Prüfung ist abgeschlossen und die Datenbank fehlerfrei");
                    }
                }
                return true;
            }
            catch(Exception ex) {
                // Failures here include exceptions from the engine or the dialog and do not have
                // to mean the file is damaged; either way the shared connection is dropped.
                Log.Error(ex, "Fehler bei der Datenbank-Prüfung (nicht unbedingt in der Datenbank)");
                __dBconn = null;
                _dBok = false;
            }
            return false;
        }

        /// <summary>
        /// Succeeds when a connection object can be built from the current connection string. The
        /// connection is never opened here, so a bad file path or database shows up only when a
        /// query method opens it.
        /// </summary>
        public bool Connect() {
            try {
                if (_connectionString == null || _connectionString == String.Empty) { //Wenn die Verbindungszeichenkette noch ungültig ist, kann nicht verbunden werden
                    //Wenn nicht verbunden wird, dann muß die aktuelle Verbindung auf jeden Fall geschlossen werden
                    if (__dBconn != null) {
                        __dBconn.Close();
                    }
                    __dBconn = null;
                    _dBok = false;
                    return false;
                }
                else {
                    __dBconn = new SqlCeConnection(_connectionString);
                }
            }
            catch {
                // Clearing the string means later calls to Connect fail at once until DBPath or
                // ConnectionString is set again.
                _connectionString = null; //Im Fehlerfalle wird die Verbindungszeichenfolge auf ungültig gesetzt um das ständige erneute Verbinden zu unterbinden
                __dBconn = null;
                _dBok = false;
            }
            finally {
                // The new connection was never opened, so this Close changes nothing for it.
                if (__dBconn != null) {
                    __dBconn.Close();
                }
            }
            // The flag is only set to true here; an earlier false from a failed query stays until
            // Connect succeeds again.
            if (__dBconn != null) {
                _dBok = true;
            }
            return _dBok;
        }

        public bool WriteProtected
        {
            get { return this._writeProtected; }
            set { this._writeProtected = value; }
        }

        public bool DBok
        {
            get { return this._dBok; }
        }

        public string DBPath
        {
            get
            {
                // The getter overwrites the stored path with the Database property of the current
                // connection, so it returns null before Connect and not the value last set.
                _dBPath = null;
                if (__dBconn != null) {
                    _dBPath = __dBconn.Database;
                }
                return _dBPath;
            }
            set
            {
                // Setting the path does not reconnect; Connect must be called afterwards to use
                // the new file.
                _dBPath = value;
                if (_dBPath == null) { //Wenn der Datenbankpfad leer ist, muß auch die Verbindungszeichenkette ungültig werden
                    _connectionString = String.Empty;
                }
                else {
                    if (File.Exists(_dBPath)) {
                        // Max Database Size is given in megabytes and flush interval in seconds,
                        // so this allows a file of about 4000 MB that is written to disk every
                        // second.
                        _connectionString = String.Format("Data Source={0};Max Database Size=4000;flush interval=1;", _dBPath);
                    }
                    else {
                        _connectionString = String.Empty; //Wenn die angegebene Datenbankdatei nicht existiert, ist die Verbindungszeichenkette für diese Datenbank ungültig
                    }
                }
            }
        }

        public string ConnectionString
        {
            get { return this._connectionString; }
            // Sets the string as given, leaving the path and the connection object untouched.
            set { this._connectionString = value; }
        }

        public bool testIfTableExists([System.ComponentModel.Localizable(false)] string TableName) {
            bool returnBool = false;
            if (_dBconn != null) {
                bool ConnWasOpen = false;
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        ConnWasOpen = true;
                    }

                    // A table counts as existing when INFORMATION_SCHEMA lists at least one column
                    // for it.
                    var cmd = new SqlCeCommand("SELECT count (*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @TableName", _dBconn);
                    cmd.Parameters.AddWithValue("@TableName", TableName);

                    object ret = cmd.ExecuteScalar();

                    return ret != null && (int)ret > 0;
                }
                catch {
                    _dBok = false;
                    return false;
                }
                finally {
                    // The connection is closed only if this method opened it, so a connection the
                    // caller had open stays open.
                    if (_dBconn != null && ConnWasOpen) {
                        _dBconn.Close();
                    }
                }
            }
            return returnBool;
        }

        public bool testIfColumnExists(
            [System.ComponentModel.Localizable(false)] string TableName,
            [System.ComponentModel.Localizable(false)] string ColumnName) {

            // For example, ("Person", "Name") is stored under "Person.Name".
            string cacheKey = TableName + "." + ColumnName;
            // Cached answers are returned even when there is no connection.
            if (_columnExistsCache.TryGetValue(cacheKey, out bool cachedResult)) {
                return cachedResult;
            }

            bool returnBool = false;
            if (_dBconn != null) {
                bool ConnWasOpen = false;
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        ConnWasOpen = true;
                    }

                    string cmdText = "SELECT count (*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @TableName AND COLUMN_NAME=@ColumnName";
                    var cmd = new SqlCeCommand(cmdText, _dBconn);
                    cmd.Parameters.AddWithValue("@TableName", TableName);
                    cmd.Parameters.AddWithValue("@ColumnName", ColumnName);

                    object ret = cmd.ExecuteScalar();

                    if (ret != null) {
                        bool exists = (int)ret > 0;
                        _columnExistsCache[cacheKey] = exists;
                        return exists;
                    }
                    return false;
                }
                catch {
                    _dBok = false;
                    return false;
                }
                finally {
                    if (_dBconn != null && ConnWasOpen) {
                        _dBconn.Close();
                    }
                }
            }
            return returnBool;
        }

        public bool execScript([System.ComponentModel.Localizable(false)] string scriptPath) {
            bool ConnWasOpen = false;

            if (_dBconn == null) {
                return false;
            }

            FileInfo fi = new FileInfo(scriptPath);

            string script = string.Empty;

            try {
                // Any read error leaves the script empty, so a missing or unreadable file gives
                // false below.
                script = fi.OpenText().ReadToEnd();
            }
            catch {
            }

            if (script == string.Empty) {
                return false;
            }

            // Splits on lines that contain only GO, in any letter case, because each SqlCeCommand
            // can run just one statement. "CREATE TABLE A(...)\nGO\nINSERT ..." gives two
            // commands.
            IEnumerable<string> commandStrings = Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            try {
                if (_dBconn.State != System.Data.ConnectionState.Open) {
                    _dBconn.Open();
                    ConnWasOpen = true;
                }

                foreach(string commandString in commandStrings) {
                    // Blank parts, such as the text after a final GO, are skipped.
                    if(commandString.Trim() != "") {
                        using(var cmd = new SqlCeCommand(commandString, _dBconn)) {
                            // Commands run one at a time with no transaction, so when one fails,
                            // the ones before it stay applied and false is returned.
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch(Exception ex) {
                Log.Error(ex, "Fehler beim Ausführen des Skripts ({Path})", scriptPath);
                return false;
            }
            finally {
                if (_dBconn != null && ConnWasOpen) {
                    _dBconn.Close();
                }
            }
            return true;
        }

        public int baseCountRows(string TableName) {
            if (TableName == null) {
                return 0;
            }
            bool ConnWasOpen = false;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != ConnectionState.Open) {
                        _dBconn.Open();
                        ConnWasOpen = true;
                    }
                    // The name goes in square brackets with each "]" doubled, so "a]b" becomes
                    // [a]]b].
                    var cmdText = String.Format("SELECT COUNT (*) FROM [{0}]", TableName.Replace("]", "]]"));
                    Object ret = new SqlCeCommand(cmdText, _dBconn).ExecuteScalar();

                    if (ret != null) {
                        // Zero is also returned when there is no connection, the name is null or
                        // the query fails, so a result of 0 does not prove the table is empty.
                        return (int)ret;
                    }
                    else {
                        return 0;
                    }
                }
                catch {
                    _dBok = false;
                    return 0;
                }
                finally {
                    if (_dBconn != null && ConnWasOpen) {
                        _dBconn.Close();
                    }
                }
            }
            return 0;
        }

        protected bool deleteFromTable([System.ComponentModel.Localizable(false)] string Table, Guid ID) {
            if (Table == null) {
                return false;
            }
            bool ConnWasOpen = false;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        ConnWasOpen = true;
                    }
                    // The table must have a column named ID. The call returns true only if at
                    // least one row was deleted, and a failure here leaves DBok unchanged.
                    var cmdText = String.Format("DELETE FROM [{0}] WHERE ID = @ID", Table.Replace("]", "]]"));
                    var cmd = new SqlCeCommand(cmdText, _dBconn);
                    cmd.Parameters.AddWithValue("@ID", ID);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch {
                    return false;
                }
                finally {
                    if (_dBconn != null && ConnWasOpen) {
                        _dBconn.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Expects the first column to hold a Guid and the second a string, and the table to have a
        /// Name column to sort by. Returns null for a null table name and an empty dictionary when
        /// there is no connection.
        /// </summary>
        protected Dictionary<Guid, string> getStringDict([System.ComponentModel.Localizable(false)] string Table) {
            if (Table == null) {
                return null;
            }
            var returnDict = new Dictionary<Guid, string>();
            bool ConnWasOpen = false;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        ConnWasOpen = true;
                    }
                    var cmdText = String.Format("SELECT * FROM [{0}] ORDER BY Name", Table.Replace("]", "]]"));
                    var da = new SqlCeDataAdapter(cmdText, _dBconn);
                    DataTable dt = new DataTable();
                    da.Fill(dt);
                    if (dt != null && dt.Rows != null) {
                        DataRow tmpDataRow = null;
                        for (int i = 0; i < dt.Rows.Count; i++) {
                            tmpDataRow = dt.Rows[i];
                            // Rows whose first column is DBNull are skipped.
                            if (tmpDataRow != null && !tmpDataRow.HasErrors && tmpDataRow[0] != System.DBNull.Value) {
                                // A duplicate Guid or a value of the wrong type throws, and the
                                // empty catch below then returns the rows read up to that point.
                                returnDict.Add((Guid)tmpDataRow[0], (string)tmpDataRow[1]);
                            }
                        }
                        dt.Dispose();
                        dt = null;
                    }
                }
                catch  {
                }
                finally {
                    if (_dBconn != null && ConnWasOpen) {
                        _dBconn.Close();
                    }
                }
            }
            return returnDict;
        }
    }
}
