/*
 * Brings the SQL Server Compact database schema up to date in place. Each private method skips its
 * work when _dBconn is null, opens the shared _dBconn if it is closed, probes INFORMATION_SCHEMA
 * for a table or index, creates it only when it is missing, and closes the connection in finally.
 * Because the creation steps check before creating, running them again against a database that
 * already has these objects leaves it unchanged. The creation methods report failure by clearing
 * _dBok instead of throwing, so callers learn of an error only from that flag. removeContraint
 * instead swallows its error and records only constraintRemoved.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    /// <summary>
    /// Реализация интерфейса для работы с базой данных SQL
    /// </summary>
    public partial class MATDataProviderCE : SqlCeBase, IDBMATInterface, ISettingsProvider
    {
        /// <summary>
        /// Drops the FK_Person_CalendarResource foreign key from Trt.Person without checking first
        /// whether it exists. Unlike the other methods here, the empty catch swallows any error,
        /// for example when the constraint is already gone, and leaves _dBok untouched.
        /// </summary>
        private void removeContraint()
        {
            if (_dBconn != null)
            {
                try
                {
                    // The connection is opened only from the Closed state; in any other state it
                    // is used as it is, and the finally closes it either way.
                    if (_dBconn.State == ConnectionState.Closed)
                        _dBconn.Open();
                    // The flag is set before the ALTER runs, so it reads true even when the drop
                    // then fails.
                    constraintRemoved = true;
                    // The table name contains a dot, so it is quoted as an identifier; the other
                    // statements use brackets or double quotes for the same reason.
                    var cmd = new SqlCeCommand(@"ALTER TABLE ""Trt.Person"" DROP CONSTRAINT FK_Person_CalendarResource", _dBconn);
                    cmd.ExecuteNonQuery();
                }
                catch { }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a non-unique index on Mld.ExecutedAction.TestExecutedID when no index named
        /// ixFK_TestExecutedID exists. A count of 0 creates the index and a count of 1 skips it, so
        /// repeated runs do nothing more. Any error, including a missing table, sets _dBok to
        /// false.
        /// </summary>
        private void createTableIndex()
        {
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed)
                        _dBconn.Open();
                    var cmd = new SqlCeCommand(@"SELECT count (*) FROM INFORMATION_SCHEMA.INDEXES WHERE TABLE_NAME = 'Mld.ExecutedAction' and INDEX_NAME='ixFK_TestExecutedID'", _dBconn);
                    var reader = cmd.ExecuteReader();
                    // COUNT(*) returns exactly one row, so a single Read positions the reader on
                    // the value.
                    reader.Read();
                    if (reader.GetInt32(0) < 1)
                    {
                        cmd = new SqlCeCommand("CREATE INDEX ixFK_TestExecutedID ON \"Mld.ExecutedAction\" (TestExecutedID)", _dBconn);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch
                {
                    _dBok = false;
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Creates Cyc.Users with a primary key on ID if the table is absent; an existing table is
        /// left as it is, even if its columns differ.
        /// </summary>
        private void CreateUsersTable()
        {
            if (_dBconn == null)
                return;

            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                    _dBconn.Open();

                int cnt;
                // The using blocks dispose the probe command and reader before any CREATE
                // statement runs on the same connection.
                using (var shcmd = new SqlCeCommand(
                    "SELECT count (*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Cyc.Users'", _dBconn))
                using (var shr = shcmd.ExecuteReader())
                {
                    shr.Read();
                    cnt = shr.GetInt32(0);
                }

                if (cnt == 0)
                {
                    // Password is fixed at nchar(60), the length of the BCrypt hash string that
                    // User.CheckPassword verifies; a longer value would not fit in the column.
                    using (var createCmd = new SqlCeCommand(
                        "CREATE TABLE [Cyc.Users] ([ID] uniqueidentifier NOT NULL, [Name] nvarchar(50) NOT NULL, [Password] nchar(60) NOT NULL, [Role] int NOT NULL, [Hidden] int NOT NULL, [PersonID] uniqueidentifier NOT NULL)",
                        _dBconn))
                    {
                        createCmd.ExecuteNonQuery();
                    }

                    // The key is added in a separate statement, and only in this branch, so a
                    // table that already existed without a key does not get one here.
                    using (var pkCmd = new SqlCeCommand(
                        "ALTER TABLE [Cyc.Users] ADD CONSTRAINT [PK_ID] PRIMARY KEY ([ID])", _dBconn))
                    {
                        pkCmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                // A failure in the probe, the CREATE or the ALTER all lands here. In the last case
                // the table stays created without its primary key, and later runs skip it because
                // it now exists.
                _dBok = false;
            }
            finally
            {
                // The connection is closed even when it was already open on entry, so it is never
                // left open after this call.
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Creates the Cyc.AssignedPersons link table between PersonID and CoachID, then ensures
        /// its unique index in a separate step.
        /// </summary>
        private void CreateAssignedPersonsTable()
        {
            if (_dBconn == null)
                return;

            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                    _dBconn.Open();

                int cnt;
                using (var shcmd = new SqlCeCommand(
                    "SELECT count (*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Cyc.AssignedPersons'", _dBconn))
                using (var shr = shcmd.ExecuteReader())
                {
                    shr.Read();
                    cnt = shr.GetInt32(0);
                }

                if (cnt == 0)
                {
                    using (var createCmd = new SqlCeCommand(
                        "CREATE TABLE [Cyc.AssignedPersons] ([PersonID] uniqueidentifier NOT NULL, [CoachID] uniqueidentifier NOT NULL)",
                        _dBconn))
                    {
                        createCmd.ExecuteNonQuery();
                    }
                }

                // The index check runs even when the table already existed, so a database that has
                // the table but not the index gets the index on the next run.
                int idxCount;
                using (var idxCmd = new SqlCeCommand(
                    "SELECT count (*) FROM INFORMATION_SCHEMA.INDEXES WHERE TABLE_NAME = 'Cyc.AssignedPersons' AND INDEX_NAME='ixUniquePersonCoach'",
                    _dBconn))
                using (var idxR = idxCmd.ExecuteReader())
                {
                    idxR.Read();
                    idxCount = idxR.GetInt32(0);
                }

                if (idxCount == 0)
                {
                    // The unique index rejects a second row with the same PersonID and CoachID
                    // pair. If duplicate pairs already exist, creating the index fails and the
                    // catch sets _dBok to false.
                    using (var uniqCmd = new SqlCeCommand(
                        "CREATE UNIQUE INDEX [ixUniquePersonCoach] ON [Cyc.AssignedPersons] ([PersonID], [CoachID])",
                        _dBconn))
                    {
                        uniqCmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                _dBok = false;
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Follows the same pattern as CreateAssignedPersonsTable for group-to-coach links, with
        /// ixUniqueGroupCoach on (GroupID, CoachID).
        /// </summary>
        private void CreateAssignedGroupsTable()
        {
            if (_dBconn == null)
                return;

            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                    _dBconn.Open();

                int cnt;
                using (var shcmd = new SqlCeCommand(
                    "SELECT count (*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Cyc.AssignedGroups'", _dBconn))
                using (var shr = shcmd.ExecuteReader())
                {
                    shr.Read();
                    cnt = shr.GetInt32(0);
                }

                if (cnt == 0)
                {
                    using (var createCmd = new SqlCeCommand(
                        "CREATE TABLE [Cyc.AssignedGroups] ([GroupID] uniqueidentifier NOT NULL, [CoachID] uniqueidentifier NOT NULL)",
                        _dBconn))
                    {
                        createCmd.ExecuteNonQuery();
                    }
                }

                int idxCount;
                using (var idxCmd = new SqlCeCommand(
                    "SELECT count (*) FROM INFORMATION_SCHEMA.INDEXES WHERE TABLE_NAME = 'Cyc.AssignedGroups' AND INDEX_NAME='ixUniqueGroupCoach'",
                    _dBconn))
                using (var idxR = idxCmd.ExecuteReader())
                {
                    idxR.Read();
                    idxCount = idxR.GetInt32(0);
                }

                if (idxCount == 0)
                {
                    using (var uniqCmd = new SqlCeCommand(
                        "CREATE UNIQUE INDEX [ixUniqueGroupCoach] ON [Cyc.AssignedGroups] ([GroupID], [CoachID])",
                        _dBconn))
                    {
                        uniqCmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                _dBok = false;
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Follows the same pattern for sub-group-to-coach links, made unique on the pair
        /// (SubGroupID, CoachID) through ixUniqueSubGroupCoach.
        /// </summary>
        private void CreateAssignedSubGroupsTable()
        {
            if (_dBconn == null)
                return;

            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                    _dBconn.Open();

                int cnt;
                using (var shcmd = new SqlCeCommand(
                    "SELECT count (*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Cyc.AssignedSubGroups'",
                    _dBconn))
                using (var shr = shcmd.ExecuteReader())
                {
                    shr.Read();
                    cnt = shr.GetInt32(0);
                }

                if (cnt == 0)
                {
                    using (var createCmd = new SqlCeCommand(
                        "CREATE TABLE [Cyc.AssignedSubGroups] ([SubGroupID] uniqueidentifier NOT NULL, [CoachID] uniqueidentifier NOT NULL)",
                        _dBconn))
                    {
                        createCmd.ExecuteNonQuery();
                    }
                }

                int idxCount;
                using (var idxCmd = new SqlCeCommand(
                    "SELECT count (*) FROM INFORMATION_SCHEMA.INDEXES WHERE TABLE_NAME = 'Cyc.AssignedSubGroups' AND INDEX_NAME='ixUniqueSubGroupCoach'",
                    _dBconn))
                using (var idxR = idxCmd.ExecuteReader())
                {
                    idxR.Read();
                    idxCount = idxR.GetInt32(0);
                }

                if (idxCount == 0)
                {
                    using (var uniqCmd = new SqlCeCommand(
                        "CREATE UNIQUE INDEX [ixUniqueSubGroupCoach] ON [Cyc.AssignedSubGroups] ([SubGroupID], [CoachID])",
                        _dBconn))
                    {
                        uniqCmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                _dBok = false;
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Creates Cyc.Settings as a key/value table with both columns limited to 32 characters,
        /// and seeds it only when it is created.
        /// </summary>
        private void CreateSettingsTable()
        {
            if (_dBconn == null)
                return;

            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                    _dBconn.Open();

                int cnt;
                using (var shcmd = new SqlCeCommand(
                    "SELECT count (*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Cyc.Settings'", _dBconn))
                using (var shr = shcmd.ExecuteReader())
                {
                    shr.Read();
                    cnt = shr.GetInt32(0);
                }

                // COUNT never returns a negative number, so <= 0 behaves the same as the == 0
                // tests in the other methods.
                if (cnt <= 0)
                {
                    using (var createCmd = new SqlCeCommand(
                        "CREATE TABLE [Cyc.Settings] ([Key] nvarchar(32) NOT NULL, [Value] nvarchar(32) NOT NULL)",
                        _dBconn))
                    {
                        createCmd.ExecuteNonQuery();
                    }

                    // The Version row with value "1" is inserted only into a new table; an
                    // existing table keeps whatever Version it holds, and no row is added if it
                    // has none.
                    using (var ins = new SqlCeCommand(
                        "INSERT INTO \"Cyc.Settings\" (\"Key\", \"Value\") VALUES (@Key, @Value)", _dBconn))
                    {
                        ins.Parameters.AddWithValue("@Key", "Version");
                        ins.Parameters.AddWithValue("@Value", "1");
                        ins.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                _dBok = false;
            }
            finally
            {
                _dBconn.Close();
            }
        }


    }
}
