/*
 * Provides user, coach-assignment, settings and test-transfer storage against a SQL Server Compact
 * database for MATDataProviderCE. Most methods share the connection field _dBconn. They return
 * early, or return an empty result, when it is null, and open it if it is not already open. They
 * then run parameterized commands and, in finally, close the connection only if they opened it, so
 * they can run inside a caller that holds it open. The settings reader instead opens its own
 * connection from ConnectionString. Errors are mostly logged with Serilog and swallowed, so
 * callers get no exception and no success flag. A user's ID is stored in the CoachID column of the
 * three assignment tables.
 */
using Npgsql;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;

namespace ObraNex.Data.DBInterface
{
    public partial class MATDataProviderCE : SqlCeBase, IDBMATInterface, ISettingsProvider
    {
        #region Users

        /// <summary>
        /// Reads every row of Cyc.Users into User objects, including the stored Password column,
        /// with no filter on hidden users. Returns an empty list when there is no connection.
        /// Returns an empty array when any query or read step throws, so a partially read set is
        /// never returned; that exception is not logged.
        /// </summary>
        public IReadOnlyCollection<User> GetUsers()
        {
            List<User> r = new List<User>();

            if (_dBconn == null)
                return r;

            // wasClosed records whether this call opened the shared connection, and the finally
            // block uses it so a connection the caller already had open stays open. Open is called
            // outside the try, so a failure to open reaches the caller as an exception.
            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                // Each column is aliased to its own name so the reader can fetch it by name. There
                // is no ORDER BY, so rows come back in whatever order the database returns them.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Cyc.Users\".\"ID\" AS \"ID\", \"Cyc.Users\".\"Name\" AS \"Name\", \"Cyc.Users\".\"Password\" AS \"Password\", \"Cyc.Users\".\"Role\" AS \"Role\", \"Cyc.Users\".\"Hidden\" AS \"Hidden\", \"Cyc.Users\".\"PersonID\" AS \"PersonID\" FROM \"Cyc.Users\"", _dBconn))
                {
                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Hidden is read as an int, and only the value 1 counts as hidden; 0
                            // or any other number gives false. Arguments follow the User
                            // constructor order of ID, name, role, hidden flag, password and
                            // person ID, not the column order of the SELECT.
                            r.Add(new User(reader.Read<Guid>("ID"), reader.Read<string>("Name"), reader.Read<UserRole>("Role"), reader.Read<int>("Hidden") == 1, reader.Read<string>("Password"), reader.Read<Guid>("PersonID")));
                        }
                    }
                }
            }
            catch
            {
                // Discards any rows already added to r, so callers can't tell a failed read from a
                // table with no users.
                return new User[0];
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }

            return r;
        }

        /// <summary>
        /// Rewrites the name and person link of the user with the given ID. When no row has that
        /// ID, the update affects nothing and raises no error. Any exception during the update is
        /// logged and swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void UpdateUser(Guid id, string newName, string newPassword, Guid newPersonID)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                // A null newPassword leaves the stored hash untouched and uses the shorter UPDATE.
                // An empty string is not null, so it would be hashed and stored like any other
                // password.
                if (newPassword != null)
                {
                    using (SqlCeCommand cmdUpdate = new SqlCeCommand("UPDATE \"Cyc.Users\" SET \"Name\"=@Name, \"Password\"=@Password, \"PersonID\"=@PersonID WHERE \"ID\" = @ID", _dBconn))
                    {
                        cmdUpdate.Parameters.AddWithValue("@Name", newName);
                        // BCrypt generates a fresh salt on each HashPassword call, so saving the
                        // same password twice stores two different values. Only the hash, never
                        // the plain text, is written to the row.
                        cmdUpdate.Parameters.AddWithValue("@Password", BCrypt.Net.BCrypt.HashPassword(newPassword));
                        cmdUpdate.Parameters.AddWithValue("@PersonID", newPersonID);
                        cmdUpdate.Parameters.AddWithValue("@ID", id);

                        cmdUpdate.ExecuteNonQuery();
                    }
                }
                else
                {
                    using (SqlCeCommand cmdUpdate = new SqlCeCommand("UPDATE \"Cyc.Users\" SET \"Name\"=@Name, \"PersonID\"=@PersonID WHERE \"ID\" = @ID", _dBconn))
                    {
                        cmdUpdate.Parameters.AddWithValue("@Name", newName);
                        cmdUpdate.Parameters.AddWithValue("@PersonID", newPersonID);
                        cmdUpdate.Parameters.AddWithValue("@ID", id);

                        cmdUpdate.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry carries the ID, name and person ID but leaves out the password.
                Log.Error(ex, "UpdateUser({ID}, {NewName}, {NewPersonID})", id, newName, newPersonID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }
        
        /// <summary>
        /// Removes the user row, then every assignment row in the group, subgroup and person tables
        /// whose CoachID equals the user's ID. The four statements run one after another without a
        /// transaction. An exception therefore stops the sequence, is logged, and leaves the
        /// deletes already done in place.
        /// </summary>
        public void DeleteUser(Guid id)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand("DELETE FROM \"Cyc.Users\" WHERE \"ID\" = @ID", _dBconn))
                {
                    cmdUpdate.Parameters.AddWithValue("@ID", id);
                    cmdUpdate.ExecuteNonQuery();
                }

                // The assignment tables store the user's ID under CoachID, so the same id bound in
                // the user delete above is bound here.
                using (SqlCeCommand cmdCG = new SqlCeCommand("DELETE FROM \"Cyc.AssignedGroups\" WHERE \"CoachID\" = @CoachID", _dBconn))
                {
                    cmdCG.Parameters.AddWithValue("@CoachID", id);
                    cmdCG.ExecuteNonQuery();
                }

                using (SqlCeCommand cmdCSG = new SqlCeCommand("DELETE FROM \"Cyc.AssignedSubGroups\" WHERE \"CoachID\" = @CoachID", _dBconn))
                {
                    cmdCSG.Parameters.AddWithValue("@CoachID", id);
                    cmdCSG.ExecuteNonQuery();
                }

                using (SqlCeCommand cmdCP = new SqlCeCommand("DELETE FROM \"Cyc.AssignedPersons\" WHERE \"CoachID\" = @CoachID", _dBconn))
                {
                    cmdCP.Parameters.AddWithValue("@CoachID", id);
                    cmdCP.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DeleteUser({ID})", id);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        #region Settings

        /// <summary>
        /// Explicit interface implementation, reachable only through an ISettingsProvider
        /// reference. It opens its own connection from ConnectionString and disposes it at the end
        /// of the using block, so it neither uses nor changes the state of _dBconn.
        /// </summary>
        string ISettingsProvider.GetSettingsValue(string key)
        {
            using (SqlCeConnection myConnection = new SqlCeConnection(ConnectionString))
            {
                // Open is called outside the try, so a failure to connect propagates to the caller
                // instead of becoming a null result.
                myConnection.Open();

                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Cyc.Settings\".\"Value\" AS \"Value\" FROM \"Cyc.Settings\" WHERE \"Key\" = @Key", myConnection))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);

                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            // Only the first matching row is used. A missing key and a failed
                            // query both yield null, so callers can't tell the two apart.
                            if (reader.Read())
                                return reader.Read<string>("Value");
                            else
                                return null;
                        }
                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Stores a setting through the shared connection. A null value deletes the key; any other
        /// value updates the existing row, or inserts one when no row has the key yet.
        /// </summary>
        void ISettingsProvider.SetSettingsValue(string key, string value)
        {
            if (_dBconn == null)
                return;

            // Values longer than 32 characters are cut to their first 32; for example, a
            // 40-character value keeps characters 0 to 31 and loses the last 8. The shortened
            // value is what gets stored and what appears in the error log.
            if (value != null && value.Length > 32)
            {
                value = value.Substring(0, 32);
            }

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                if (value == null)
                {
                    // Deleting the row is how a setting is cleared; a later GetSettingsValue for
                    // the key then finds no row and returns null.
                    using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"Cyc.Settings\" WHERE \"Key\" = @Key", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    int count;
                    using (SqlCeCommand cmd = new SqlCeCommand("UPDATE \"Cyc.Settings\" SET \"Value\" = @Value WHERE \"Key\" = @Key", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        cmd.Parameters.AddWithValue("@Value", value);

                        // ExecuteNonQuery returns the number of rows the UPDATE changed. A count
                        // of 0 means the key is not stored yet, which triggers the insert below.
                        count = cmd.ExecuteNonQuery();
                    }

                    // The update and the insert are two separate statements. The key ends up
                    // written whether or not it existed before, and no second row is added when
                    // the update already changed one.
                    if (count == 0)
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO \"Cyc.Settings\" (\"Key\", \"Value\") VALUES (@Key, @Value)", _dBconn))
                        {
                            cmd.Parameters.AddWithValue("@Key", key);
                            cmd.Parameters.AddWithValue("@Value", value);

                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SetSettingValue({Key}, {Value})", key, value);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        #endregion

        #region Users

        /// <summary>
        /// Adds one row pairing a person with the user, whose ID goes into the CoachID column. No
        /// check for an existing pair is made first, and any database error is logged rather than
        /// thrown.
        /// </summary>
        public void CreateUserPersonLink(Guid userID, Guid personID)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand("INSERT INTO \"Cyc.AssignedPersons\" (\"PersonID\", \"CoachID\") VALUES (@PersonID, @CoachID)", _dBconn))
                {
                    cmdUpdate.Parameters.AddWithValue("@PersonID", personID);
                    cmdUpdate.Parameters.AddWithValue("@CoachID", userID);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserPersonLink({UserID}, {PersonID})", userID, personID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        /// <summary>
        /// Removes only the row matching both the person and the user, so other users linked to the
        /// same person keep their rows.
        /// </summary>
        public void RemoveUserPersonLink(Guid userID, Guid personID)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand("DELETE FROM \"Cyc.AssignedPersons\" WHERE \"PersonID\"=@PersonID AND \"CoachID\"=@CoachID", _dBconn))
                {
                    cmdUpdate.Parameters.AddWithValue("@PersonID", personID);
                    cmdUpdate.Parameters.AddWithValue("@CoachID", userID);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserPersonLink({UserID}, {PersonID})", userID, personID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        /// <summary>
        /// This overload matches on PersonID alone, so it drops every assignment of the person,
        /// whichever user it belongs to.
        /// </summary>
        public void RemoveUserPersonLink(Guid personID)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand("DELETE FROM \"Cyc.AssignedPersons\" WHERE \"PersonID\"=@PersonID", _dBconn))
                {
                    cmdUpdate.Parameters.AddWithValue("@PersonID", personID);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserPersonLink({PersonID})", personID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        /// <summary>
        /// Follows the pattern of CreateUserPersonLink, writing a subgroup and user pair to
        /// Cyc.AssignedSubGroups.
        /// </summary>
        public void CreateUserSubGroupLink(Guid userID, Guid subGroupID)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand("INSERT INTO \"Cyc.AssignedSubGroups\" (\"SubGroupID\", \"CoachID\") VALUES (@SubGroupID, @CoachID)", _dBconn))
                {
                    cmdUpdate.Parameters.AddWithValue("@SubGroupID", subGroupID);
                    cmdUpdate.Parameters.AddWithValue("@CoachID", userID);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserSubGroupLink({UserID}, {SubGroupID})", userID, subGroupID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        /// <summary>
        /// Deletes only the row where both IDs match. If none matches, the call changes nothing and
        /// logs nothing.
        /// </summary>
        public void RemoveUserSubGroupLink(Guid userID, Guid subGroupID)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand("DELETE FROM \"Cyc.AssignedSubGroups\" WHERE \"SubGroupID\"=@SubGroupID AND \"CoachID\"=@CoachID", _dBconn))
                {
                    cmdUpdate.Parameters.AddWithValue("@SubGroupID", subGroupID);
                    cmdUpdate.Parameters.AddWithValue("@CoachID", userID);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserSubGroupLink({UserID}, {SubGroupID})", userID, subGroupID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        /// <summary>
        /// Follows the same pattern for whole groups, writing to Cyc.AssignedGroups with the user's
        /// ID in CoachID.
        /// </summary>
        public void CreateUserGroupLink(Guid userID, Guid groupID)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand("INSERT INTO \"Cyc.AssignedGroups\" (\"GroupID\", \"CoachID\") VALUES (@GroupID, @CoachID)", _dBconn))
                {
                    cmdUpdate.Parameters.AddWithValue("@GroupID", groupID);
                    cmdUpdate.Parameters.AddWithValue("@CoachID", userID);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserGroupLink({UserID}, {GroupID})", userID, groupID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        public void RemoveUserGroupLink(Guid userID, Guid groupID)
        {
            if (_dBconn == null)
                return;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand("DELETE FROM \"Cyc.AssignedGroups\" WHERE \"GroupID\"=@GroupID AND \"CoachID\"=@CoachID", _dBconn))
                {
                    cmdUpdate.Parameters.AddWithValue("@GroupID", groupID);
                    cmdUpdate.Parameters.AddWithValue("@CoachID", userID);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserGroupLink({UserID}, {GroupID})", userID, groupID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }
        }

        /// <summary>
        /// Returns every group assignment as a (GroupID, CoachID) tuple, group first. After an
        /// exception the error is logged and the rows read before it are still returned, whereas
        /// GetUsers drops partial results.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllGroupLinks()
        {
            List<(Guid, Guid)> r = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return r;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                // There is no WHERE clause, so the whole assignment table is loaded into memory in
                // one list.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Cyc.AssignedGroups\".\"GroupID\" AS \"GroupID\", \"Cyc.AssignedGroups\".\"CoachID\" AS \"CoachID\" FROM \"Cyc.AssignedGroups\"", _dBconn))
                {
                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            r.Add((reader.Read<Guid>("GroupID"), reader.Read<Guid>("CoachID")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllGroupLinks");
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }

            return r;
        }

        /// <summary>
        /// Works like GetAllGroupLinks for subgroups, returning (SubGroupID, CoachID) tuples and
        /// keeping partial results after a logged error.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllSubGroupLinks()
        {
            List<(Guid, Guid)> r = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return r;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Cyc.AssignedSubGroups\".\"SubGroupID\" AS \"SubGroupID\", \"Cyc.AssignedSubGroups\".\"CoachID\" AS \"CoachID\" FROM \"Cyc.AssignedSubGroups\"", _dBconn))
                {
                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            r.Add((reader.Read<Guid>("SubGroupID"), reader.Read<Guid>("CoachID")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllSubGroupLinks()");
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }

            return r;
        }

        /// <summary>
        /// Tuples are (PersonID, CoachID), person first, matching the order used by the other two
        /// link readers.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllPersonLinks()
        {
            List<(Guid, Guid)> r = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return r;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Cyc.AssignedPersons\".\"PersonID\" AS \"PersonID\", \"Cyc.AssignedPersons\".\"CoachID\" AS \"CoachID\" FROM \"Cyc.AssignedPersons\"", _dBconn))
                {
                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            r.Add((reader.Read<Guid>("PersonID"), reader.Read<Guid>("CoachID")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllPersonLinks()");
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }

            return r;
        }

        /// <summary>
        /// Lists the group IDs assigned to one user by matching CoachID. An unknown user, a null
        /// connection and a failed query all give an empty or partial list rather than an error.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedGroups(Guid userID)
        {
            List<Guid> r = new List<Guid>();

            if (_dBconn == null)
                return r;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Cyc.AssignedGroups\".\"GroupID\" AS \"GroupID\" FROM \"Cyc.AssignedGroups\" WHERE \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            r.Add(reader.Read<Guid>("GroupID"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllLinkedGroups({UserID})", userID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }

            return r;
        }

        /// <summary>
        /// Subgroup counterpart of GetAllLinkedGroups, filtering Cyc.AssignedSubGroups by CoachID.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedSubGroups(Guid userID)
        {
            List<Guid> r = new List<Guid>();

            if (_dBconn == null)
                return r;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Cyc.AssignedSubGroups\".\"SubGroupID\" AS \"SubGroupID\" FROM \"Cyc.AssignedSubGroups\" WHERE \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            r.Add(reader.Read<Guid>("SubGroupID"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllLinkedSubGroups({UserID})", userID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }

            return r;
        }

        /// <summary>
        /// Person counterpart, returning the PersonID of each assignment row whose CoachID is the
        /// given user.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedPersons(Guid userID)
        {
            List<Guid> r = new List<Guid>();

            if (_dBconn == null)
                return r;

            bool wasClosed = false;
            if (_dBconn.State != System.Data.ConnectionState.Open)
            {
                _dBconn.Open();
                wasClosed = true;
            }

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT \"Cyc.AssignedPersons\".\"PersonID\" AS \"PersonID\" FROM \"Cyc.AssignedPersons\" WHERE \"CoachID\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            r.Add(reader.Read<Guid>("PersonID"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllLinkedPersons({UserID})", userID);
            }
            finally
            {
                if (wasClosed)
                    _dBconn.Close();
            }

            return r;

        }

        #endregion

        /// <summary>
        /// Moves every executed-test row in Mld.TestExecuted from one person ID to another. Open is
        /// called inside the try here, so a connection failure is logged instead of thrown, unlike
        /// in the user and link methods above. Passing the same ID for from and to rewrites the
        /// rows with their own value.
        /// </summary>
        public void TransferTests(Guid from, Guid to)
        {
            if (_dBconn != null)
            {
                bool wasClosed = false;
                try
                {


                    // The connection is opened here only when it is fully Closed, and the finally
                    // block closes it only in that case, so a caller that had it open keeps it open.
                    if (_dBconn.State == System.Data.ConnectionState.Closed)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // A single UPDATE moves all matching rows at once; if from has no tests, zero
                    // rows change and nothing is logged.
                    using (SqlCeCommand cmd = new SqlCeCommand("UPDATE \"Mld.TestExecuted\" SET \"PersonID\"=@To WHERE \"PersonID\"=@From", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@To", to);
                        cmd.Parameters.AddWithValue("@From", from);
                        cmd.ExecuteNonQuery();
                    }


                }
                catch (Exception ex)
                {
                    Log.Error(ex, "TransferTests({From}, {To})", from, to);
                }
                finally
                {
                    if (wasClosed)
                        _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Moves one executed test, chosen by TestExecutedID, to another person. The row changes
        /// only when it currently belongs to from; a test owned by anyone else is left as it is,
        /// and no error is reported.
        /// </summary>
        public void TransferTest(Guid from, Guid to, Guid test)
        {
            if (_dBconn != null)
            {
                bool wasClosed = false;
                try
                {


                    if (_dBconn.State == System.Data.ConnectionState.Closed)
                    {
                        _dBconn.Open();
                        wasClosed = true;
                    }

                    // Both conditions must hold, so a wrong from ID makes the update affect zero
                    // rows without any error.
                    using (SqlCeCommand cmd = new SqlCeCommand("UPDATE \"Mld.TestExecuted\" SET \"PersonID\"=@To WHERE \"PersonID\"=@From AND \"TestExecutedID\"=@Test", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@To", to);
                        cmd.Parameters.AddWithValue("@From", from);
                        cmd.Parameters.AddWithValue("@Test", test);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "TransferTest({From}, {To}, {Test})", from, to, test);
                }
                finally
                {
                    // Closes the shared connection only when this method opened it, as in
                    // TransferTests.
                    if (wasClosed)
                        _dBconn.Close();
                }
            }
        }
        #endregion
    }
}
