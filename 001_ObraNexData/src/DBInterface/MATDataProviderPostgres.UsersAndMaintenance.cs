/*
 * Reads and writes a PostgreSQL database through the shared connection _dBconn. It covers user
 * accounts and their coach links to groups, subgroups and persons, group and subgroup names,
 * executed tests and their actions, key-value settings, and translated names kept in
 * semicolon-separated text files. Most public methods open _dBconn themselves and close it in a
 * finally block, so no open connection is carried from one call to the next and callers need keep
 * no call order. Most failures are logged through Serilog and turned into an empty or default
 * result, while a few methods let the exception reach the caller after closing. The two public
 * translation methods open the connection once, and the private helpers run all their statements
 * on it before it is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Npgsql;
using ObraNex.Data.ORM;
using Serilog;

namespace ObraNex.Data.DBInterface
{
    public partial class MATDataProviderPostgres
    {
        /// <summary>
        /// Returns true when at least one executed-action row has the given id; the reader is
        /// advanced once, so the answer is simply whether a first row exists. A missing connection
        /// gives false. There is no catch here, so a database error reaches the caller, while the
        /// finally block still closes the connection.
        /// </summary>
        public bool ActionExists(Guid id)
        {
            if (_dBconn == null)
                return false;

            try
            {
                EnsureThatConnectionIsOpen();

                using (var cmd = new NpgsqlCommand("SELECT 1 FROM \"mld.executedaction\" WHERE ExecutedActionId = @ExecutedActionId", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ExecutedActionID", id);

                    using (var reader = cmd.ExecuteReader())
                    {
                        return reader.Read();
                    }
                }
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Marks an executed test as closed in the table and then mirrors the flag on the passed
        /// object. A null test or a missing connection returns without doing anything.
        /// </summary>
        public void CloseTest(MldTest test)
        {
            if (test == null) return;
            if (_dBconn == null) return;
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                var command = new NpgsqlCommand("UPDATE \"mld.testexecuted\" SET Closed = @Closed WHERE TestExecutedID = @TestID", _dBconn);
                command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
                command.Parameters.AddWithValue("@Closed", true);
                command.ExecuteNonQuery();

                // The in-memory flag is set only after ExecuteNonQuery returned, even when no row
                // matched. If the update throws, the object keeps its old value and the exception
                // is only logged.
                test.Closed = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Fehler beim Aktualisieren von Test {ID}", test.TestExecutedID);
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Upsert by update-then-insert: the name of an existing group id is updated, and if that
        /// touched no row the same command is reused with an INSERT text, keeping both parameters
        /// it already holds. Exceptions are not caught, so they reach the caller after the
        /// connection is closed.
        /// </summary>
        public void CreateOrUpdateGroup(Guid id, string name)
        {
            if (_dBconn == null)
                return;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new NpgsqlCommand("UPDATE \"trt.group\" SET \"name\"=@Name WHERE \"trt.group\".\"groupid\"=@GroupID", _dBconn);
                command.Parameters.AddWithValue("@GroupID", id);
                command.Parameters.AddWithValue("@Name", name);
                // ExecuteNonQuery returns the affected row count, so 0 means the group id is not
                // in the table yet and the row must be inserted.
                if (command.ExecuteNonQuery() == 0)
                {
                    command.CommandText = "INSERT INTO \"trt.group\" (\"groupid\", \"name\") VALUES (@GroupID, @Name)";
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as CreateOrUpdateGroup. An existing subgroup also gets
        /// its parent group changed to groupId, and errors propagate to the caller after the
        /// connection is closed.
        /// </summary>
        public void CreateOrUpdateSubGroup(Guid id, Guid groupId, string name)
        {
            if (_dBconn == null)
                return;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new NpgsqlCommand("UPDATE \"trt.subgroup\" SET \"groupid\"=@GroupID, \"name\"=@Name WHERE \"trt.subgroup\".\"subgroupid\"=@SubGroupID", _dBconn);
                command.Parameters.AddWithValue("@SubGroupID", id);
                command.Parameters.AddWithValue("@GroupID", groupId);
                command.Parameters.AddWithValue("@Name", name);
                if (command.ExecuteNonQuery() == 0)
                {
                    command.CommandText = "INSERT INTO \"trt.subgroup\" (\"subgroupid\", \"groupid\", \"name\") VALUES (@SubGroupID, @GroupID, @Name)";
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Inserts a user row and returns its id. It returns Guid.Empty when there is no
        /// connection, when the insert did not add exactly one row, or when it threw, which is
        /// logged. A null userID makes the method generate a new Guid.
        /// </summary>
        public Guid CreateUser(string name, string password, UserRole role, bool hidden, Guid personID, string passwordHash, Guid? userID)
        {
            if (_dBconn == null)
                return Guid.Empty;

            // The flag returned here decides whether the finally block closes the connection
            // again.
            var connected = EnsureThatConnectionIsOpen();

            try
            {
                var command = new NpgsqlCommand("INSERT INTO \"cyc.users\" (\"id\", \"name\", \"password\", \"role\", \"hidden\", \"personid\") VALUES (@ID, @Name, @Password, @Role, @Hidden, @PersonID)", _dBconn);
                var id = userID ?? Guid.NewGuid();
                command.Parameters.AddWithValue("@ID", id);
                command.Parameters.AddWithValue("@Name", name);
                // A ready hash in passwordHash is stored as given. Only when it is null is
                // password hashed with BCrypt, and a null password is then hashed as the empty
                // string.
                command.Parameters.AddWithValue("@Password", passwordHash ?? BCrypt.Net.BCrypt.HashPassword(password ?? String.Empty));
                // The role is stored as its integer value and hidden as 1 or 0, which GetUsers
                // reads back by comparing with 1.
                command.Parameters.AddWithValue("@Role", (int)role);
                command.Parameters.AddWithValue("@Hidden", hidden ? 1 : 0);
                command.Parameters.AddWithValue("@PersonID", personID);

                return command.ExecuteNonQuery() == 1 ? id : Guid.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUser({Name}, {Role}, {Hidden}, {PersonID})",
                    name, role, hidden, personID);

                return Guid.Empty;
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Adds a row linking the user, as coach, to a group. Errors are logged and swallowed, so
        /// the caller cannot tell whether the link was written. No existing identical link is
        /// looked for, so a duplicate is inserted or rejected as the table's constraints decide.
        /// </summary>
        public void CreateUserGroupLink(Guid userID, Guid groupID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("INSERT INTO \"cyc.assignedgroups\" (\"groupid\", \"coachid\") VALUES (@GroupID, @CoachID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@GroupID", groupID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserGroupLink({UserID}, {GroupID})", userID, groupID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Same pattern as CreateUserGroupLink, writing a coach-to-person link into
        /// cyc.assignedpersons.
        /// </summary>
        public void CreateUserPersonLink(Guid userID, Guid personID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("INSERT INTO \"cyc.assignedpersons\" (\"personid\", \"coachid\") VALUES (@PersonID, @CoachID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", personID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserPersonLink({UserID}, {PersonID})", userID, personID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Same pattern as CreateUserGroupLink, writing a coach-to-subgroup link into
        /// cyc.assignedsubgroups.
        /// </summary>
        public void CreateUserSubGroupLink(Guid userID, Guid subGroupID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("INSERT INTO \"cyc.assignedsubgroups\" (\"subgroupid\", \"coachid\") VALUES (@SubGroupID, @CoachID)", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@SubGroupID", subGroupID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CreateUserSubGroupLink({UserID}, {SubGroupID})", userID, subGroupID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the group row by id. Subgroups and coach links that refer to the group are not
        /// touched by this statement. There is no catch, so errors reach the caller after the
        /// connection is closed.
        /// </summary>
        public void DeleteGroup(Guid id)
        {
            if (_dBconn == null)
                return;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new NpgsqlCommand("DELETE FROM \"trt.group\" WHERE \"trt.group\".\"groupid\"=@GroupID", _dBconn);
                command.Parameters.AddWithValue("@GroupID", id);
                command.ExecuteNonQuery();
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Deletes the subgroup row by id without touching coach links to it; errors propagate to
        /// the caller after the connection is closed.
        /// </summary>
        public void DeleteSubGroup(Guid id)
        {
            if (_dBconn == null)
                return;

            try
            {
                EnsureThatConnectionIsOpen();

                var command = new NpgsqlCommand("DELETE FROM \"trt.subgroup\" WHERE \"trt.subgroup\".\"subgroupid\"=@SubGroupID", _dBconn);
                command.Parameters.AddWithValue("@SubGroupID", id);
                command.ExecuteNonQuery();
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Removes the user row and then every group, subgroup and person link in which that user
        /// is the coach.
        /// </summary>
        public void DeleteUser(Guid id)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                // The four DELETE statements run one after another with no transaction around
                // them. If one throws, the later ones do not run and the error is only logged, so
                // the user row can be gone while some links remain.
                using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.users\" WHERE \"id\" = @ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ID", id);
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.assignedgroups\" WHERE \"coachid\" = @CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", id);
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.assignedsubgroups\" WHERE \"coachid\" = @CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", id);
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.assignedpersons\" WHERE \"coachid\" = @CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", id);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DeleteUser({ID})", id);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Loads one executed action by id, leaving the mapping of the columns to ReadAction. It
        /// returns null when there is no connection, when no row matches, or after a logged error.
        /// </summary>
        public MldAction GetAction(Guid actionID)
        {
            if (_dBconn != null)
            {
                try
                {
                    EnsureThatConnectionIsOpen();

                    // The select list comes from ActionColumns, the same list GetTestsAndActions
                    // puts at the front of its query, so ReadAction sees the same column layout in
                    // both places.
                    using (var command = new NpgsqlCommand("SELECT " + ActionColumns + " FROM \"mld.executedaction\" WHERE (\"executedactionid\" = @ActionID)", _dBconn))
                    {
                        var parm = new NpgsqlParameter
                        {
                            ParameterName = "@ActionID",
                            Value = actionID
                        };
                        command.Parameters.Add(parm);

                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                return ReadAction(reader);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetAction({ActionID})", actionID);
                }
                finally
                {
                    if (_dBconn != null)
                    {
                        _dBconn.Close();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns every group-coach link as a (groupId, coachId) pair. On an error, the pairs read
        /// before the failure are still returned after the error is logged.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllGroupLinks()
        {
            var result = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("SELECT \"cyc.assignedgroups\".\"groupid\" AS \"groupid\", \"cyc.assignedgroups\".\"coachid\" AS \"coachid\" FROM \"cyc.assignedgroups\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add((reader.Read<Guid>("GroupID"), reader.Read<Guid>("CoachID")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetAllGroupLinks()");
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the group ids linked to one coach. The list is empty when there is no connection
        /// or nothing is linked, and it holds only the ids read before an error if the query fails.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedGroups(Guid userID)
        {
            var result = new List<Guid>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("SELECT \"cyc.assignedgroups\".\"groupid\" AS \"groupid\" FROM \"cyc.assignedgroups\" WHERE \"coachid\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.Read<Guid>("GroupID"));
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
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the person ids linked to one coach, with the same empty and partial results as
        /// GetAllLinkedGroups.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedPersons(Guid userID)
        {
            var result = new List<Guid>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("SELECT \"cyc.assignedpersons\".\"personid\" AS \"personid\" FROM \"cyc.assignedpersons\" WHERE \"coachid\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.Read<Guid>("PersonID"));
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
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the subgroup ids linked to one coach, with the same empty and partial results as
        /// GetAllLinkedGroups.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllLinkedSubGroups(Guid userID)
        {
            var result = new List<Guid>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("SELECT \"cyc.assignedsubgroups\".\"subgroupid\" AS \"subgroupid\" FROM \"cyc.assignedsubgroups\" WHERE \"coachid\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@CoachID", userID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.Read<Guid>("SubGroupID"));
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
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every person-coach link as a (personId, coachId) pair; the pairs read before an
        /// error are still returned.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllPersonLinks()
        {
            var result = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("SELECT \"cyc.assignedpersons\".\"personid\" AS \"personid\", \"cyc.assignedpersons\".\"coachid\" AS \"coachid\" FROM \"cyc.assignedpersons\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add((reader.Read<Guid>("PersonID"), reader.Read<Guid>("CoachID")));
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
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every subgroup-coach link as a (subGroupId, coachId) pair; the pairs read before
        /// an error are still returned.
        /// </summary>
        public IReadOnlyCollection<(Guid, Guid)> GetAllSubGroupLinks()
        {
            var result = new List<(Guid, Guid)>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("SELECT \"cyc.assignedsubgroups\".\"subgroupid\" AS \"subgroupid\", \"cyc.assignedsubgroups\".\"coachid\" AS \"coachid\" FROM \"cyc.assignedsubgroups\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add((reader.Read<Guid>("SubGroupID"), reader.Read<Guid>("CoachID")));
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
                if (connected)
                {
                    _dBconn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the latest test DateTime of one person, or null.
        /// </summary>
        public DateTime? GetLastTestDate(Guid personID)
        {
            try
            {
                EnsureThatConnectionIsOpen();

                using (var cmd = new NpgsqlCommand("SELECT MAX(DateTime) FROM \"mld.testexecuted\" WHERE PersonID=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ID", personID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        // MAX over no matching rows still yields one row holding NULL, so the
                        // IsDBNull check is what turns "no tests" into null.
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            var date = reader.GetDateTime(0);
                            return date;
                        }

                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetLastTestDate({PersonID})", personID);

                return null;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// COUNT always yields one number, which is converted to int. Zero is returned both when
        /// the person has no tests and when the query fails.
        /// </summary>
        public int GetTestCount(Guid personID)
        {
            try
            {
                EnsureThatConnectionIsOpen();

                using (var cmd = new NpgsqlCommand("SELECT COUNT(TestExecutedID) FROM \"mld.testexecuted\" WHERE PersonID=@ID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ID", personID);

                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetTestCount({PersonID})", personID);

                return 0;
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Loads all tests of one person, with their actions, in a single joined query and groups
        /// the rows by test id. The first row of a test builds its MldTest, and every row adds one
        /// action to that test's list. Tests without any action are not returned, because the inner
        /// JOIN yields no row for them. The result is ordered newest first, and an error gives an
        /// empty list.
        /// </summary>
        public List<MldTestActions> GetTestsAndActions(Guid athleteID)
        {
            EnsureThatConnectionIsOpen();

            try
            {
                var result = new Dictionary<Guid, MldTestActions>();

                // The test columns follow the ActionColumns columns, so the reads below assume
                // ActionColumns yields exactly 102 columns: datetime at 102, weight at 103, test
                // id at 104, and so on up to ShortComment at 117.
                using (var cmd = new NpgsqlCommand("SELECT " + ActionColumns + ", " +
                    "\"mld.testexecuted\".\"datetime\", \"mld.testexecuted\".\"weight\", \"mld.testexecuted\".\"testexecutedid\", TestSuiteID, PerformanceFilterID, ComputerName, Comment, PersonID, Closed, Training, UserText, Slider1, Slider2, Slider3, Slider4, ShortComment \r\nFROM \"mld.executedaction\" \r\nJOIN \"mld.testexecuted\" ON \"mld.executedaction\".\"testexecutedid\"=\"mld.testexecuted\".\"testexecutedid\" \r\nWHERE \"mld.testexecuted\".\"personid\"=@PersonID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", athleteID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Field 104 is the test id and serves as the dictionary key. For
                            // example, three action rows of one test give one entry whose action
                            // list holds three actions.
                            var id = reader.GetGuid(104);
                            if (!result.TryGetValue(id, out var testActions))
                            {
                                // Null columns become defaults: the DateTime default for the date,
                                // 0 for the weight and sliders, Guid.Empty for ids, false for the
                                // flags and null for texts. Field 109 is not read; PersonID is
                                // taken from the parameter, which the WHERE clause makes equal to
                                // it.
                                var test = new MldTest
                                {
                                    Datum = reader.IsDBNull(102) ? default : reader.GetDateTime(102),
                                    Gewicht = reader.IsDBNull(103) ? 0d : (double)reader.GetDecimal(103),
                                    TestExecutedID = id,
                                    TestSuiteID = reader.IsDBNull(105) ? Guid.Empty : reader.GetGuid(105),
                                    PerformanceFilterID = reader.IsDBNull(106) ? Guid.Empty : reader.GetGuid(106),
                                    ComputerName = reader.IsDBNull(107) ? null : reader.GetString(107),
                                    Info = reader.IsDBNull(108) ? null : reader.GetString(108),
                                    PersonID = athleteID,
                                    Closed = !reader.IsDBNull(110) && reader.GetBoolean(110),
                                    Training = !reader.IsDBNull(111) && reader.GetBoolean(111),

                                    Protocol = new MATProtocol
                                    {
                                        UserText = reader.IsDBNull(112) ? null : reader.GetString(112),
                                        Slider1 = reader.IsDBNull(113) ? 0 : reader.GetInt32(113),
                                        Slider2 = reader.IsDBNull(114) ? 0 : reader.GetInt32(114),
                                        Slider3 = reader.IsDBNull(115) ? 0 : reader.GetInt32(115),
                                        Slider4 = reader.IsDBNull(116) ? 0 : reader.GetInt32(116),
                                        ShortComment = reader.IsDBNull(117) ? null : reader.GetString(117)
                                    }
                                };

                                var d = test.Datum;
                                // DisplayDatum is the short date text in the current culture,
                                // computed after any null date has become the default value.
                                test.DisplayDatum = d.ToShortDateString();

                                testActions = new MldTestActions(test, new List<MldAction>());

                                result[id] = testActions;
                            }

                            var action = ReadAction(reader);
                            // Every action of a test gets that test's weight in ArrayData slot 17.
                            action.ArrayData[17] = testActions.Test.Gewicht;

                            testActions.ActionList.Add(action);
                        }
                    }
                }

                // Dictionary order is not used; sorting by Datum in descending order puts the most
                // recent test first.
                return result.Values.OrderByDescending(x => x.Test.Datum).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetTestsAndActions({AthleteID})", athleteID);

                return new List<MldTestActions>();
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Reads all user rows into User objects. On an error it returns an empty array rather than
        /// the users read so far.
        /// </summary>
        public IReadOnlyCollection<User> GetUsers()
        {
            var result = new List<User>();

            if (_dBconn == null)
                return result;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("SELECT \"cyc.users\".\"id\" AS \"id\", \"cyc.users\".\"name\" AS \"name\", \"cyc.users\".\"password\" AS \"password\", \"cyc.users\".\"role\" AS \"role\", \"cyc.users\".\"hidden\" AS \"hidden\", \"cyc.users\".\"personid\" AS \"personid\" FROM \"cyc.users\"", _dBconn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Hidden is stored as an integer, so only the value 1 counts as
                            // hidden. The password column is passed on as the stored hash,
                            // unchanged.
                            result.Add(new User(
                                reader.Read<Guid>("ID"),
                                reader.Read<string>("Name"),
                                reader.Read<UserRole>("Role"),
                                reader.Read<int>("Hidden") == 1,
                                reader.Read<string>("Password"),
                                reader.Read<Guid>("PersonID")));
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetUsers()");

                return new User[0];
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Opens the connection once and applies every translation file for the language code to
        /// its table, and all helper calls below run their updates on this open connection. A
        /// failing single-line update is logged inside ApplyTranslation and loading goes on. An
        /// exception outside those updates, such as reading a file, ends the whole load here.
        /// </summary>
        public void LoadTranslation(string code)
        {
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                LoadTranslation(code, "Gruppen", "trt.group", "GroupID", "Name");
                LoadTranslation(code, "Untergruppen", "trt.subgroup", "SubGroupID", "Name");
                LoadTranslation(code, "Belastungsbereiche", "training.belastungsbereich", "ID", "Name", "Beschreibung");
                LoadTranslation(code, "Geräte", "training.geraet", "ID", "Name");
                LoadTranslation(code, "Motoriken", "training.motorik", "ID", "Name");
                LoadTranslation(code, "Kategorien", "training.kategorien", "ID", "Name");
                LoadTranslation(code, "Ziele", "training.zieldefinition", "ID", "Name");
                LoadTranslation(code, "Trainingseinheiten", "training.trainingseinheit", "ID", "Name");
                // Runs after the ID-keyed pass on the same training-unit file, this time matching
                // the file's ids against BasisEinheitID, so rows referring to a base unit get the
                // names stored for that unit.
                LoadReferencedTranslation(code, "Trainingseinheiten", "training.trainingseinheit", "BasisEinheitID", "Name");
                LoadTranslation(code, "Übungen", "training.uebung", "ID", "ZusatzEingabeText");
                LoadTranslation(code, "Vorlagen", "training.uebungsvorlage", "ID", "Name", "Beschreibung1");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "LoadTranslation({Code})", code);
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Sets the dates of the five listed tests one week apart, all before today.
        /// </summary>
        public void MaxMustermannsTestsVerschieben()
        {
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                // Today's midnight minus 15 hours is 09:00 on the previous day. The first test
                // gets that time and each following test seven days earlier, so the fifth lands 28
                // days before the first.
                var date = DateTime.Now.Date - TimeSpan.FromHours(15);

                foreach (var counter in new[] { new Guid("cdb43df6-304e-4b8d-9239-627b4ae25bea"), new Guid("8e6e59cd-3dc8-435f-bc5d-c225f8298fc8"), new Guid("fc08f31c-d05f-458e-aa67-11325021ab9e"), new Guid("746084f1-80b7-4b81-9026-a1d9f51eaf1d"), new Guid("dc3d4bd8-4b1d-4809-b566-0366c6666c22") })
                {
                    using (var cmd = new NpgsqlCommand("UPDATE \"mld.testexecuted\" SET \"datetime\"=@Datum WHERE \"testexecutedid\"=@TestID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@TestID", counter);
                        cmd.Parameters.AddWithValue("@Datum", date);
                        cmd.ExecuteNonQuery();

                        date -= TimeSpan.FromDays(7);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "MaxMustermannsTestsVerschieben");
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Reassigns one executed action to another test by rewriting its TestExecutedID. An
        /// unknown action id updates nothing, and errors are logged.
        /// </summary>
        public void MoveAction(Guid actionID, Guid targetTestID)
        {
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State == ConnectionState.Closed)
                    {
                        _dBconn.Open();
                    }

                    using (var cmd = new NpgsqlCommand("UPDATE \"mld.executedaction\" SET TestExecutedID = @NewTestID WHERE ExecutedActionID = @ExecutedActionID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@NewTestID", targetTestID);
                        cmd.Parameters.AddWithValue("@ExecutedActionID", actionID);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MoveAction( {ActionID}, {TargetTestID} )", actionID, targetTestID);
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
        /// Deletes only the link between this coach and this group; links of other coaches to the
        /// group stay.
        /// </summary>
        public void RemoveUserGroupLink(Guid userID, Guid groupID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.assignedgroups\" WHERE \"groupid\"=@GroupID AND \"coachid\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@GroupID", groupID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserGroupLink({UserID}, {GroupID}", userID, groupID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// This overload removes the person's links to all coaches at once, while the two-argument
        /// overload removes a single coach-person pair.
        /// </summary>
        public void RemoveUserPersonLink(Guid personID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.assignedpersons\" WHERE \"personid\"=@PersonID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", personID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserPersonLink({PersonID})", personID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Deletes only the link between this coach and this person.
        /// </summary>
        public void RemoveUserPersonLink(Guid userID, Guid personID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.assignedpersons\" WHERE \"personid\"=@PersonID AND \"coachid\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@PersonID", personID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserPersonLink({UserID}, {PersonID})", userID, personID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Deletes only the link between this coach and this subgroup.
        /// </summary>
        public void RemoveUserSubGroupLink(Guid userID, Guid subGroupID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.assignedsubgroups\" WHERE \"subgroupid\"=@SubGroupID AND \"coachid\"=@CoachID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@SubGroupID", subGroupID);
                    cmd.Parameters.AddWithValue("@CoachID", userID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RemoveUserSubGroupLink({UserID},{SubGroupID})", userID, subGroupID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Reconnects through Connect and, if that succeeds, returns a new TrtDataProviderPostgres
        /// built from the original connection string; otherwise it returns null.
        /// </summary>
        public IDBTrTInterface RetryConnection()
        {
            return Connect() ? new TrtDataProviderPostgres(_originalConnectionString) : null;
        }

        /// <summary>
        /// Exports the translatable columns of the same tables LoadTranslation reads into files for
        /// the language code, and all exports share the connection opened here. There is no
        /// separate export for the BasisEinheitID pass, because that pass reads the training-unit
        /// file written by the ID-keyed export.
        /// </summary>
        public void SaveTranslation(string code)
        {
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                SaveTranslation(code, "Gruppen", "trt.group", "GroupID", "Name");
                SaveTranslation(code, "Untergruppen", "trt.subgroup", "SubGroupID", "Name");
                SaveTranslation(code, "Belastungsbereiche", "training.belastungsbereich", "ID", "Name", "Beschreibung");
                SaveTranslation(code, "Geräte", "training.geraet", "ID", "Name");
                SaveTranslation(code, "Motoriken", "training.motorik", "ID", "Name");
                SaveTranslation(code, "Kategorien", "training.kategorien", "ID", "Name");
                SaveTranslation(code, "Ziele", "training.zieldefinition", "ID", "Name");
                SaveTranslation(code, "Trainingseinheiten", "training.trainingseinheit", "ID", "Name");
                SaveTranslation(code, "Übungen", "training.uebung", "ID", "ZusatzEingabeText");
                SaveTranslation(code, "Vorlagen", "training.uebungsvorlage", "ID", "Name", "Beschreibung1");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SaveTranslation({Code}) - Ziele", code);
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Moves one test to another person only while it still belongs to from; with any other
        /// owner, nothing changes.
        /// </summary>
        public void TransferTest(Guid from, Guid to, Guid test)
        {
            if (_dBconn != null)
            {
                // The flag starts false and is set inside the try, so if opening throws, the
                // finally block does not try to close.
                var connected = false;
                try
                {
                    connected = EnsureThatConnectionIsOpen();

                    using (var cmd = new NpgsqlCommand("UPDATE \"mld.testexecuted\" SET \"personid\"=@To WHERE \"personid\"=@From AND \"testexecutedid\"=@Test", _dBconn))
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
                    if (connected)
                    {
                        _dBconn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Moves every test of person from to person to in one UPDATE; errors are logged.
        /// </summary>
        public void TransferTests(Guid from, Guid to)
        {
            if (_dBconn != null)
            {
                var connected = false;
                try
                {
                    connected = EnsureThatConnectionIsOpen();

                    using (var cmd = new NpgsqlCommand("UPDATE \"mld.testexecuted\" SET \"personid\"=@To WHERE \"personid\"=@From", _dBconn))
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
                    if (connected)
                    {
                        _dBconn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Records the athlete in the in-process _lockedAthletes collection under a lock, adding it
        /// at most once. It returns this machine's name in every case, whether or not the athlete
        /// was already recorded. Nothing is written to the database.
        /// </summary>
        public string TryLockAthlete(Guid athleteID)
        {
            lock (_lockedAthletes)
            {
                if (!_lockedAthletes.Contains(athleteID)) _lockedAthletes.Add(athleteID);
            }
            return Environment.MachineName;
        }

        /// <summary>
        /// Removes the athlete from the same collection while holding the same lock that
        /// TryLockAthlete uses.
        /// </summary>
        public void UnlockAthlete(Guid athleteID)
        {
            lock (_lockedAthletes)
            {
                _lockedAthletes.Remove(athleteID);
            }
        }

        /// <summary>
        /// Sets one parameter column of an action, with the column name built from index, so index
        /// 7 writes column "p7". A null value stores SQL NULL. There is no catch, so errors reach
        /// the caller after the connection is closed.
        /// </summary>
        public void UpdateActionParameter(Guid actionID, int index, double? value)
        {
            EnsureThatConnectionIsOpen();

            try
            {
                using (var cmd = new NpgsqlCommand($"UPDATE \"mld.executedaction\" SET \"p{index}\"=@value WHERE ExecutedActionID = @ExecutedActionID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ExecutedActionID", actionID);
                    cmd.Parameters.AddWithValue("@value", (object)value ?? DBNull.Value);

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Writes all 200 parameter columns, p0 to p199, in one UPDATE. The call is skipped when
        /// the array is null, is not exactly 200 long, or holds no value at all. Otherwise null
        /// entries are stored as SQL NULL and replace whatever those columns held.
        /// </summary>
        public void UpdateActionParameters(Guid actionID, double?[] parameters)
        {
            if (parameters == null || parameters.Length != 200 || parameters.All(x => !x.HasValue))
                return;

            EnsureThatConnectionIsOpen();

            try
            {
                // The SET list pairs each column with the parameter of the same index, from
                // "p0"=@P0 up to "p199"=@P199, and the loop below adds @P0 to @P199 in that order.
                using (var cmd = new NpgsqlCommand(
                    "UPDATE \"mld.executedaction\" SET " + string.Join(",", Enumerable.Range(0, 200).Select(x => $"\"p{x}\"=@P{x}")) + " WHERE ExecutedActionID = @ExecutedActionID", _dBconn))
                {
                    cmd.Parameters.AddWithValue("@ExecutedActionID", actionID);

                    for (var i = 0; i < parameters.Length; ++i)
                    {
                        cmd.Parameters.AddWithValue($"@P{i}", (object)parameters[i] ?? DBNull.Value);
                    }

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                _dBconn.Close();
            }
        }

        /// <summary>
        /// Same pattern as CloseTest, for the Training flag: the passed object changes only after
        /// the update ran without an exception.
        /// </summary>
        public void UpdateTraining(MldTest test, bool training)
        {
            if (test == null) return;
            if (_dBconn == null) return;
            try
            {
                if (_dBconn.State == ConnectionState.Closed)
                {
                    _dBconn.Open();
                }

                var command = new NpgsqlCommand("UPDATE \"mld.testexecuted\" SET Training = @Training WHERE TestExecutedID = @TestID", _dBconn);
                command.Parameters.AddWithValue("@TestID", test.TestExecutedID);
                command.Parameters.AddWithValue("@Training", training);
                command.ExecuteNonQuery();

                test.Training = training;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Fehler beim Aktualisieren von Test {ID}", test.TestExecutedID);
            }
            finally
            {
                _dBconn?.Close();
            }
        }

        /// <summary>
        /// Updates a user's name and person id, and also the password when newPassword is not null.
        /// A new password is hashed with BCrypt before storage. A null keeps the stored hash, while
        /// an empty string stores a hash of the empty string.
        /// </summary>
        public void UpdateUser(Guid id, string newName, string newPassword, Guid newPersonID)
        {
            if (_dBconn == null)
                return;

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                if (newPassword != null)
                {
                    using (var cmd = new NpgsqlCommand("UPDATE \"cyc.users\" SET \"name\"=@Name, \"password\"=@Password, \"personid\"=@PersonID WHERE \"id\" = @ID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Name", newName);
                        cmd.Parameters.AddWithValue("@Password", BCrypt.Net.BCrypt.HashPassword(newPassword));
                        cmd.Parameters.AddWithValue("@PersonID", newPersonID);
                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    using (var cmd = new NpgsqlCommand("UPDATE \"cyc.users\" SET \"name\"=@Name, \"personid\"=@PersonID WHERE \"id\" = @ID", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Name", newName);
                        cmd.Parameters.AddWithValue("@PersonID", newPersonID);
                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "UpdateUser({ID}, {NewName}, {NewPersonID})",
                    id, newName, newPersonID);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Finds tests whose person id no longer appears in trt.person and deletes each one through
        /// deleteTest. The ids are collected and the connection closed first, and only then do the
        /// deletions run. If the search fails, the error is logged and only the ids read before the
        /// failure are deleted.
        /// </summary>
        public void CleanUp()
        {
            var orphanTests = new List<Guid>();
            if (_dBconn == null) return;
            try
            {
                EnsureThatConnectionIsOpen();
                using (var command = new NpgsqlCommand("SELECT \"testexecutedid\" FROM \"mld.testexecuted\" WHERE \"personid\" NOT IN (SELECT \"personid\" FROM \"trt.person\")", _dBconn))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        orphanTests.Add(reader.GetGuid(0));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CleanUp() - Verwaiste Tests suchen");
            }
            finally
            {
                _dBconn.Close();
            }

            foreach (var id in orphanTests)
                deleteTest(id);
        }

        /// <summary>
        /// Reads one settings value on a separate connection created from _connectionString and
        /// disposed at the end, so it never opens or closes _dBconn. A missing key or a failed
        /// query gives null, with the failure logged as a warning. A failure to open the connection
        /// happens outside the try and reaches the caller.
        /// </summary>
        string ISettingsProvider.GetSettingsValue(string key)
        {
            using (var connection = new NpgsqlConnection(_connectionString))
            {
                connection.Open();

                try
                {
                    using (var cmd = new NpgsqlCommand("SELECT \"cyc.settings\".\"value\" AS \"value\" FROM \"cyc.settings\" WHERE \"key\" = @Key", connection))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);

                        using (var reader = cmd.ExecuteReader())
                        {
                            return reader.Read() ? reader.Read<string>("Value") : null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Warning(ex, "GetSettingValue({Key})");

                    return null;
                }
            }
        }

        /// <summary>
        /// Stores a settings value: null deletes the key, and any other value is cut to its first
        /// 32 characters and then updated in place. For example, a 40-character value is saved as
        /// its first 32.
        /// </summary>
        void ISettingsProvider.SetSettingsValue(string key, string value)
        {
            if (_dBconn == null)
                return;

            if (value != null && value.Length > 32)
            {
                value = value.Substring(0, 32);
            }

            var connected = EnsureThatConnectionIsOpen();

            try
            {
                if (value == null)
                {
                    using (var cmd = new NpgsqlCommand("DELETE FROM \"cyc.settings\" WHERE \"key\" = @Key", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    int affectedRows;

                    using (var cmd = new NpgsqlCommand("UPDATE \"cyc.settings\" SET \"value\" = @Value WHERE \"key\" = @Key", _dBconn))
                    {
                        cmd.Parameters.AddWithValue("@Key", key);
                        cmd.Parameters.AddWithValue("@Value", value);
                        affectedRows = cmd.ExecuteNonQuery();
                    }

                    // Zero affected rows means no row had this key, so it is inserted with a
                    // second, separate statement.
                    if (affectedRows == 0)
                    {
                        using (var cmd = new NpgsqlCommand("INSERT INTO \"cyc.settings\" (\"key\", \"value\") VALUES (@Key, @Value)", _dBconn))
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
                Log.Error(ex, "SetSettingsValue({Key}, {Value})", key, value);
            }
            finally
            {
                if (connected)
                {
                    _dBconn.Close();
                }
            }
        }

        /// <summary>
        /// Writes one table's translatable columns to Translations/&lt;name&gt;.&lt;code&gt;.txt
        /// next to the entry assembly. The file starts with a header of the id and column names,
        /// followed by one line per row with the id as a Guid string and each column escaped. A
        /// NULL column gives an empty field, and rows with a NULL id are left out. Errors, such as
        /// a missing Translations folder, are logged and not thrown.
        /// </summary>
        private void SaveTranslation(string code, string name, string table, string id, params string[] columns)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine(string.Join(";", new[] { id }.Concat(columns)));

                // Names pass through Quote, so "GroupID" becomes "groupid" inside double quotes,
                // while the header line keeps the names as given.
                using (var cmd = new NpgsqlCommand("SELECT " + string.Join(", ", new[] { id }.Concat(columns).Select(Quote)) + " FROM " + Quote(table), _dBconn))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            // The lambda's index i maps columns[i] to reader field i + 1, because
                            // field 0 holds the id.
                            sb.AppendLine(string.Join(";", new[] { reader.GetGuid(0).ToString() }.Concat(columns.Select((x, i) => reader.IsDBNull(i + 1) ? string.Empty : Escape(reader.GetString(i + 1))))));
                        }
                    }
                }

                // The folder is the one TranslationPath(false, ...) reads from when loading. For
                // example, name "Gruppen" with code "en" gives the file Gruppen.en.txt.
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, "Translations", name + "." + code + ".txt"), sb.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SaveTranslation({Code}, {Name}, {Table}, {ID}, {@Columns})", code, name, table, id, columns);
            }
        }

        /// <summary>
        /// Keeps a value on one line and free of the field separator: line breaks become the
        /// two-character sequences \n and \r, and each semicolon becomes a pipe.
        /// </summary>
        private string Escape(string text)
        {
            return text
                .Replace("\n", "\\n")
                .Replace("\r", "\\r")
                .Replace(";", "|");
        }

        /// <summary>
        /// Reverses Escape when loading, so every pipe in a field turns into a semicolon.
        /// </summary>
        private string UnEscape(string text)
        {
            return text.Replace("\\n", "\n").Replace("\\r", "\r").Replace("|", ";");
        }

        /// <summary>
        /// Lowercases an identifier and wraps it in double quotes, so a dotted name like trt.group
        /// is one quoted identifier, not a schema and a table.
        /// </summary>
        private static string Quote(string name) => "\"" + name.ToLowerInvariant() + "\"";

        /// <summary>
        /// With system true, the file sits directly in the entry assembly's folder; with false, the
        /// same name sits in its Translations subfolder.
        /// </summary>
        private static string TranslationPath(bool system, string fileName)
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, system ? fileName : Path.Combine("Translations", fileName));
        }

        /// <summary>
        /// Chooses how a table's pair of files is applied. For Ziele, Trainingseinheiten and
        /// Vorlagen, the user file writes only rows whose "system" column is false and the system
        /// file only rows where it is true. Every other table gets the system file first and then
        /// the user file, but only for ids the system file did not cover.
        /// </summary>
        private void LoadTranslation([Localizable(false)] string code, [Localizable(false)] string name, [Localizable(false)] string table, [Localizable(false)] string id, [Localizable(false)] params string[] columns)
        {
            var fileName = name + "." + code + ".txt";
            if (name == "Ziele" || name == "Trainingseinheiten" || name == "Vorlagen")
            {
                ApplyTranslation(TranslationPath(false, fileName), table, id, false, columns, null);
                ApplyTranslation(TranslationPath(true, fileName), table, id, true, columns, null);
                return;
            }

            LoadTranslationNoSystem(fileName, table, id, columns);
        }

        /// <summary>The system file is applied first; the user's file then only for the ids the system file did not set.</summary>
        private void LoadTranslationNoSystem([Localizable(false)] string fileName, [Localizable(false)] string table, [Localizable(false)] string id, [Localizable(false)] params string[] columns)
        {
            // Passing null for system leaves the "system" condition out of the WHERE clause, so
            // any row with a matching id is updated.
            var systemLines = ApplyTranslation(TranslationPath(true, fileName), table, id, null, columns, null);
            // Ids written from the system file are skipped here, so for those ids the user file
            // never overrides the system text.
            ApplyTranslation(TranslationPath(false, fileName), table, id, null, columns, systemLines);
        }

        /// <summary>
        /// Uses the same file name LoadTranslation builds for name, but matches the file's ids
        /// against the reference column instead of the table's own id column.
        /// </summary>
        private void LoadReferencedTranslation([Localizable(false)] string code, [Localizable(false)] string name, [Localizable(false)] string table, [Localizable(false)] string reference, [Localizable(false)] params string[] columns)
        {
            LoadTranslationNoSystem(name + "." + code + ".txt", table, reference, columns);
        }

        /// <summary>Writes each line of a translation file (id;column values) into the row whose key column holds the id; system, if given, must match the row's "system" column. Returns the ids written.</summary>
        private HashSet<string> ApplyTranslation(string filePath, string table, string key, bool? system, string[] columns, HashSet<string> skip)
        {
            // A missing file is not an error: an empty set comes back, so a later skip filter
            // built from it skips nothing.
            var written = new HashSet<string>();
            if (!File.Exists(filePath)) return written;

            // For table trt.group, key GroupID, column Name and no system value, this builds
            // UPDATE "trt.group" SET "name"=@Name WHERE "groupid"=@ID.
            var sql = "UPDATE " + Quote(table) + " SET " + string.Join(", ", columns.Select(x => Quote(x) + "=@" + x)) + " WHERE " + Quote(key) + "=@ID" + (system.HasValue ? " AND \"system\"=@System" : string.Empty);
            // The header line is skipped. A line is used only if splitting on ';' gives exactly
            // one more field than there are columns and its id is not in skip; with the columns
            // Name and Beschreibung, a line needs three fields. ToArray reads the whole file
            // before any update runs.
            foreach (var line in File.ReadAllLines(filePath).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 1 && (skip == null || !skip.Contains(x[0]))).ToArray())
            {
                try
                {
                    using (var cmd = new NpgsqlCommand(sql, _dBconn))
                    {
                        // A malformed id makes the Guid constructor throw; the catch below logs
                        // that line and the loop goes on with the next.
                        cmd.Parameters.AddWithValue("ID", new Guid(line[0]));
                        if (system.HasValue) cmd.Parameters.AddWithValue("System", system.Value);
                        for (var i = 0; i < columns.Length; i++)
                            cmd.Parameters.AddWithValue(columns[i], UnEscape(line[i + 1]));
                        cmd.ExecuteNonQuery();
                        // The id is recorded once the UPDATE ran, whether or not it matched a row.
                        // The skip set used by LoadTranslationNoSystem therefore holds every
                        // system-file id that was applied without error.
                        written.Add(line[0]);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "LoadTranslation({Path}, {Table}, {ID}, {System}, {@Columns}): {@Line}", filePath, table, key, system, columns, line);
                }
            }
            return written;
        }
    }
}
