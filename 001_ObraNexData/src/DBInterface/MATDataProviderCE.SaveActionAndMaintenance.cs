/*
 * Stores jump-test results in a SQL Server Compact database and does upkeep on that database.
 * saveAction inserts one executed-action row, then fills its P parameter columns and its
 * result-curve blob with follow-up UPDATEs; UpdateActionParameters and UpdateActionParameter
 * overwrite those P columns later. Other methods count and date a person's tests, delete tests
 * whose person no longer exists, compact the file, move fixed test rows to recent dates, and
 * export or import translation text files per table. The database methods share the single _dBconn
 * connection. Each public one opens it when it is closed and closes it in a finally block, and the
 * private translation helpers rely on their caller having opened it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface;

public partial class MATDataProviderCE : SqlCeBase, IDBMATInterface, ISettingsProvider {
    /// <summary>
    /// Returns true only when the row was inserted and every later step ran without an exception.
    /// When the insert succeeds but param is null or holds only nulls, the method returns false
    /// even though the row stays in the table.
    /// </summary>
    public bool saveAction(MldAction action, MldTest test, double?[] param, long[] times, byte[]? binaryData) {
        bool result = false;
        // Null action, test or times returns false before the connection is touched. param and
        // binaryData may be null.
        if (action == null || test == null || times == null) {
            return false;
        }

        // With no connection object, nothing is written and result stays false.
        if (_dBconn != null)
        {
            try {
                if (_dBconn.State == ConnectionState.Closed) {
                    _dBconn.Open();
                }

                SqlCeCommand command;
                int count;

                command =
                    new SqlCeCommand(
                        "INSERT INTO \"Mld.ExecutedAction\" (ExecutedActionID, TestExecutedID, ActionID, ExecutionTypeID, Weight, TriggerOn, Jumped, Landed, Fmax, Vmax, Pmax, Smax, V0, F110, FLastHalbe, EndJump, Vmin, FmaxGlobal, IsSelectedAsValid, RuhePos, SampleRate, ObjectCreatedDateTime) Values(@ExecutedActionID, @TestExecutedID, @ActionID, @ExecutionTypeID, @Weight, @TriggerOn, @Jumped, @Landed, @Fmax, @Vmax, @Pmax, @Smax, @V0, @F110, @FLastHalbe, @EndJump, @Vmin, @FmaxGlobal, @IsSelectedAsValid, @RuhePos, @SampleRate, @ObjectCreatedDateTime)",
                        _dBconn);
                command.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
                command.Parameters.AddWithValue("@TestExecutedID", test.TestExecutedID);
                // Every inserted row gets this same fixed ActionID, whatever the action is.
                command.Parameters.AddWithValue("@ActionID", new Guid("554e5370-ebf4-483a-9192-d9fc0b480ee1"));
                command.Parameters.AddWithValue("@ExecutionTypeID", (short) action.Ausfuehrung);
                command.Parameters.AddWithValue("@Weight", action.Weight);
                // The code indexes times up to 13. Any shorter array is swapped for fourteen
                // zeros, so all fourteen timestamp columns store 0 instead of throwing
                // IndexOutOfRangeException. Extra entries beyond index 13 are ignored.
                if (times.Length < 14) {
                    times = new long[14];
                }

                command.Parameters.AddWithValue("@TriggerOn", times[0]);
                command.Parameters.AddWithValue("@Jumped", times[1]);
                command.Parameters.AddWithValue("@Landed", times[2]);
                command.Parameters.AddWithValue("@Fmax", times[3]);
                command.Parameters.AddWithValue("@Vmax", times[4]);
                command.Parameters.AddWithValue("@Pmax", times[5]);
                command.Parameters.AddWithValue("@Smax", times[6]);

                command.Parameters.AddWithValue("@V0", times[7]);
                command.Parameters.AddWithValue("@F110", times[8]);
                command.Parameters.AddWithValue("@FLastHalbe", times[9]);
                command.Parameters.AddWithValue("@EndJump", times[10]);

                command.Parameters.AddWithValue("@Vmin", times[11]);
                command.Parameters.AddWithValue("@FmaxGlobal", times[12]);
                command.Parameters.AddWithValue("@RuhePos", times[13]);

                command.Parameters.AddWithValue("@IsSelectedAsValid", action.Gueltig);
                command.Parameters.AddWithValue("@SampleRate", (short) action.SampleRate);

                // The row's creation time is taken from action.JumpTime, not from the current
                // clock.
                command.Parameters.AddWithValue("@ObjectCreatedDateTime", action.JumpTime);

                count = command.ExecuteNonQuery();

                // Zero affected rows means the insert did nothing, so the parameter and curve
                // updates are skipped. The finally block still closes the connection.
                if (count < 1) {
                    return false;
                }

                // Without at least one non-null parameter there is no SET clause to build, and the
                // method stops here with false.
                if (param == null || !param.Any(x => x != null)) {
                    return false;
                }

                string sql = "UPDATE \"Mld.ExecutedAction\" ";
                string where = " WHERE ExecutedActionID = @ExecutedActionID";
                string set = string.Empty;

                // This command is created without a connection. The connection is attached below
                // once the SQL text is complete.
                command = new SqlCeCommand();

                command.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);



                // first decides whether the SET keyword or a comma separator is needed. For
                // example, param = {null, 1.5, null, 2.0} gives "SET P1=@P1, P3=@P3" with two
                // parameters, and columns P0 and P2 keep their current value.
                bool first = true;

                for (int i = 0; i < param.Length; i++) {
                    if (param[i] != null) {
                        if (first) {
                            set = $"SET P{i}=@P{i}";
                            first = false;
                        } else {
                            set += $", P{i}=@P{i}";
                        }

                        // The SqlCeParameter name matches the @P{i} placeholder in the SET clause,
                        // so array index i always writes column P{i}.
                        SqlCeParameter p = new SqlCeParameter($"@P{i}", param[i]);
                        command.Parameters.Add(p);
                    }
                }

                command.CommandText = sql + set + where;
                command.Connection = _dBconn;
                // The affected-row count of this update is not checked. A missing row would still
                // go on to the curve step.
                count = command.ExecuteNonQuery();

                // With no curve data the action counts as saved, and true is returned straight
                // away. The finally block still runs.
                if (binaryData == null) {
                    return true;
                }

                command =
                    new SqlCeCommand(
                        "UPDATE \"Mld.ExecutedAction\" SET ResultCurves = @Curve WHERE ExecutedActionID = @ExecutedActionID",
                        _dBconn);
                command.Parameters.AddWithValue("@Curve", binaryData);
                command.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
                // The curves go in a separate UPDATE keyed by the same ExecutedActionID as the
                // inserted row.
                count = command.ExecuteNonQuery();

                result = true;
            } catch (Exception ex) {
                // Any database exception is logged with the action ID and turns into a false
                // return, because result is still false at this point.
                Serilog.Log.Error(ex, "Fehler beim Speichern von Aktion {ID}", action.ExecutedActionID);
            } finally {
                // finally runs on every early return above as well, so each exit path closes the
                // shared connection.
                _dBconn?.Close();
            }
        }

        return result;
    }

    /// <summary>
    /// Unlike saveAction, this method writes all 200 P columns. A null entry stores NULL and
    /// overwrites any value already there.
    /// </summary>
    public void UpdateActionParameters(Guid actionID, double?[]? parameters)
    {
        // Arrays that are not exactly 200 long, or that contain only nulls, are ignored silently.
        if (parameters == null || parameters.Length != 200 || parameters.All(x => x == null))
        {
            return;
        }

        // The open happens before the try, so a failing Open throws to the caller without reaching
        // the Close in finally.
        if (_dBconn.State == ConnectionState.Closed) {
            _dBconn.Open();
        }

        try {
            using SqlCeCommand command = new(
                "UPDATE \"Mld.ExecutedAction\" SET " + string.Join(",", Enumerable.Range(0, 200).Select(x => $"\"P{x}\"=@P{x}")) + " WHERE ExecutedActionID = @ExecutedActionID",
                _dBconn);
            command.Parameters.AddWithValue("@ExecutedActionID", actionID);
            for (int i = 0; i < parameters.Length; i++) {
                // A null entry is passed as DBNull.Value so the column is set to SQL NULL. The
                // ternary needs both branches to share the object type.
                command.Parameters.AddWithValue($"@P{i}", parameters[i] is null ? DBNull.Value : parameters[i]);
            }

            command.ExecuteNonQuery();
        } finally {
            _dBconn.Close();
        }
    }

    /// <summary>
    /// index goes straight into the column name, so the caller must pass a value for which a
    /// P{index} column exists in the table. A null value stores SQL NULL.
    /// </summary>
    public void UpdateActionParameter(Guid actionID, int index, double? value)
    {
        if (_dBconn.State == ConnectionState.Closed) {
            _dBconn.Open();
        }

        try {
            using SqlCeCommand command = new(
                $"UPDATE \"Mld.ExecutedAction\" SET \"P{index}\"=@value WHERE ExecutedActionID = @ExecutedActionID",
                _dBconn);
            command.Parameters.AddWithValue("@ExecutedActionID", actionID);
            command.Parameters.AddWithValue("@value", value is null ? DBNull.Value : value);
            command.ExecuteNonQuery();
        } finally {
            _dBconn.Close();
        }
    }

    /// <summary>
    /// Always returns the local machine name and takes no lock on athleteID. A single-file database
    /// has no other machine to compete with.
    /// </summary>
    public string TryLockAthlete(Guid athleteID)
    {
        return Environment.MachineName;
    }

    /// <summary>
    /// No-op counterpart of TryLockAthlete: there is no lock to release.
    /// </summary>
    public void UnlockAthlete(Guid athleteID)
    {
    }

    /// <summary>
    /// Lets the user pick another database file. DBPath is set before Connect() so that the
    /// connection targets the chosen file.
    /// </summary>
    public IDBTrTInterface RetryConnection() {
        Microsoft.Win32.OpenFileDialog dialog =
            new() {
                Title = Strings.MATDataProviderCE_RetryConnection_DialogTitle,
                Filter = Strings.General_FileFilter_CyccessDatabase
            };
        if (dialog.ShowDialog() == true) {
            DBPath = dialog.FileName;

            if (Connect()) {
                // On a successful connect, a TrtDataProviderCE for the same file is returned. A
                // cancelled dialog or a failed connect returns null.
                return new TrtDataProviderCE { DBPath = dialog.FileName };
            }
        }

        return null;
    }

    /// <summary>
    /// Runs in three stages: collect orphan test IDs, delete them, then compact the file. A failure
    /// in one stage is logged and does not stop the later stages.
    /// </summary>
    public void CleanUp()
    {
        // IDs are buffered in a list so that the reader and the connection are closed before any
        // delete runs.
        List<Guid> orphanTests = new();

        try {
            if (_dBconn.State == ConnectionState.Closed) {
                _dBconn.Open();
            }

            using SqlCeCommand command = new("SELECT [TestExecutedID] AS [ID] FROM [Mld.TestExecuted] WHERE [PersonID] NOT IN (SELECT [PersonID] FROM [Trt.Person])", _dBconn);
            using SqlCeDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                orphanTests.Add((Guid)reader["ID"]);
            }
        } catch (Exception ex) {
            Serilog.Log.Error(ex, "CleanUp() - Verwaiste Tests suchen");
        } finally {
            _dBconn.Close();
        }

        // deleteTest is called once per orphan ID, outside the try, so an exception there is not
        // caught by this method and skips the shrink.
        foreach (Guid id in orphanTests)
        {
            deleteTest(id);
        }

        try {
            // SqlCeEngine.Shrink reclaims the space freed by the deletes. It works from the
            // connection string, not through _dBconn.
            using (SqlCeEngine engine = new SqlCeEngine(ConnectionString)) {
                engine.Shrink();
            }
            Serilog.Log.Debug("CleanUp() - Shrink erfolgreich");
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "CleanUp() - Shrink");
        }
    }

    /// <summary>
    /// Returns the number of executed tests stored for personID. It returns 0 both when there are
    /// none and when the query fails.
    /// </summary>
    public int GetTestCount(Guid personID)
    {
        try {
            if (_dBconn.State == ConnectionState.Closed) {
                _dBconn.Open();
            }

            using SqlCeCommand command = new("SELECT COUNT(TestExecutedID) FROM [Mld.TestExecuted] WHERE PersonID=@ID", _dBconn);
            command.Parameters.AddWithValue("@ID", personID);
            // The pattern match returns the count only when the scalar comes back as an int. Any
            // other result type falls through to 0.
            if (command.ExecuteScalar() is int i)
            {
                return i;
            }

            return 0;
        } catch (Exception ex) {
            Serilog.Log.Error(ex, "GetTestCount({PersonID})", personID);
            return 0;
        } finally {
            _dBconn?.Close();
        }
    }

    /// <summary>
    /// Returns the newest test DateTime for the person, or null when there are no tests or on
    /// error.
    /// </summary>
    public DateTime? GetLastTestDate(Guid personID)
    {
        try {
            if (_dBconn.State == ConnectionState.Closed) {
                _dBconn.Open();
            }

            using SqlCeCommand command = new("SELECT MAX(DateTime) FROM [Mld.TestExecuted] WHERE PersonID=@ID", _dBconn);
            command.Parameters.AddWithValue("@ID", personID);
            using var reader = command.ExecuteReader();
            // MAX over no matching rows still returns one row holding NULL, which is why IsDBNull
            // is checked before GetDateTime.
            if (reader.Read() && !reader.IsDBNull(0))
            {
                return reader.GetDateTime(0);
            }

            return null;
        } catch (Exception ex) {
            Serilog.Log.Error(ex, "GetLastTestDate({PersonID})", personID);
            return null;
        } finally {
            _dBconn?.Close();
        }
    }

    /// <summary>
    /// Sets new dates on fixed test rows in two separate try blocks. A failure in the first block
    /// is logged and the second block still runs. The connection opened in the first block is
    /// closed only in the second block's finally.
    /// </summary>
    public void MaxMustermannsTestsVerschieben()
    {
        try {
            if (_dBconn.State == ConnectionState.Closed) {
                _dBconn.Open();
            }

            // Today at 00:00 minus 15 hours is 09:00 on the previous day. Each of the five tests
            // below gets that time, one week further back than the one before it, so the fifth
            // lands 28 days before the first.
            DateTime datetime = DateTime.Now.Date - TimeSpan.FromHours(15);
            foreach (Guid id in new[]
                     {
                         new Guid("CDB43DF6-304E-4B8D-9239-627B4AE25BEA"),
                         new Guid("8E6E59CD-3DC8-435F-BC5D-C225F8298FC8"),
                         new Guid("FC08F31C-D05F-458E-AA67-11325021AB9E"),
                         new Guid("746084F1-80B7-4B81-9026-A1D9F51EAF1D"),
                         new Guid("DC3D4BD8-4B1D-4809-B566-0366C6666C22"),
                     })
            {
                // Maxens Tests in die letzte Woche verschieben, damit er in der Heatmap dargestellt wird
                using SqlCeCommand command =
                    new(
                        "UPDATE [Mld.TestExecuted] SET [DateTime]=@Datum WHERE [TestExecutedID]=@TestID",
                        _dBconn);
                command.Parameters.AddWithValue("@TestID", id);
                command.Parameters.AddWithValue("@Datum", datetime);
                command.ExecuteNonQuery();

                // Stepping back seven days per ID puts the listed tests in consecutive weeks,
                // newest first.
                datetime -= TimeSpan.FromDays(7);
            }
        } catch (Exception ex) {
            Serilog.Log.Error(ex, "MaxMustermannsTestsVerschieben - Max verschieben");
        }

        try {
            // Starts at 09:00 today and walks back to the most recent Tuesday. If today is a
            // Tuesday, the loop does not run and today is used.
            DateTime startDate = DateTime.Now.Date + TimeSpan.FromHours(9);
            while (startDate.DayOfWeek != DayOfWeek.Tuesday)
            {
                startDate -= TimeSpan.FromDays(1);
            }

            // Fifteen groups of seven test IDs each. The loops below read ids[i][j], so column j
            // across all fifteen groups shares one date.
            var ids = new[]
            {
                new[]
                {
                    new Guid("eea7cd7e-2e52-4910-8061-b8a006ebeee3"), new Guid("8cacab5b-a4c7-41d5-afb1-55db539dd9ba"),
                    new Guid("acff37fd-37e2-4048-8288-0845ae921e7b"), new Guid("66c445f9-cde4-4803-8eb9-357362cc0520"),
                    new Guid("81e4103c-09cb-4964-88d4-2b3b1577e7fe"), new Guid("6dfc30b2-95e9-4072-b3c1-42134cb706a6"),
                    new Guid("36914891-680a-4d8e-8092-4fa1470e51cc")
                },
                new[]
                {
                    new Guid("e3e4c14a-b362-4658-895a-50f0554d413b"), new Guid("f46bd683-b033-4e76-807f-9ffb0699a97c"),
                    new Guid("fa903f21-55f1-4b71-a23b-54c91c4b18f5"), new Guid("c7a35689-9bff-4ffb-9b6e-6ce40f519237"),
                    new Guid("4173aa71-da31-4e1f-a1b0-8f748bc8a998"), new Guid("97cc8e8b-180f-44bf-9bf7-c5cd432b724b"),
                    new Guid("eec079a8-db2c-47f0-9242-1743a0f3e244")
                },
                new[]
                {
                    new Guid("86c06ed4-0dca-45ec-a57a-e226d2c88662"), new Guid("7c6e16b0-fe00-4ac9-b063-87a8f26cc9c9"),
                    new Guid("6dd4b7e5-3962-4273-a8f7-7f73f7879d8f"), new Guid("44d32908-940e-4a67-bc35-24b372761f08"),
                    new Guid("958ba746-49a3-43ff-9090-243634bc9db6"), new Guid("c8f2c49e-b94e-4590-88a0-27ddad37626c"),
                    new Guid("7442a2ae-d500-4726-a9ab-fbc2ea8fc27c")
                },
                new[]
                {
                    new Guid("718a017f-92f3-45d2-bcdc-085e38903f91"), new Guid("7b5c751c-2748-4999-be13-9fe4b10f2ed8"),
                    new Guid("7424117a-17cd-4874-a688-828a80e0005b"), new Guid("452b3534-76ec-4150-b279-bbfacb3fc7d5"),
                    new Guid("a5217778-0d34-4528-b987-3edb14ed5f31"), new Guid("840fe915-2468-43b9-a36d-a99fb8859701"),
                    new Guid("e39905c9-ea4b-4186-95f7-34e44ceb15b3")
                },
                new[]
                {
                    new Guid("160a2045-f88b-4c22-9298-55b3076bdd21"), new Guid("a7312cfc-ee15-415c-ae11-04fd3ebbb661"),
                    new Guid("846bd659-2ba4-4cba-8854-245afb0d4717"), new Guid("70eff544-a9c8-434c-8bda-63d1530b914b"),
                    new Guid("d537f3b3-a046-4182-9cf5-b7b35241a5f9"), new Guid("7651087c-14f6-4cbc-8990-0e6db2a4a2f9"),
                    new Guid("e4c68a47-15f1-4798-bbfb-0617376470e6")
                },
                new[]
                {
                    new Guid("ba8ed7da-1989-43d5-8a08-1caa28a05bf8"), new Guid("982afa08-19c3-4237-acd6-7ecc4713d557"),
                    new Guid("95d71e4a-353b-4b8b-a773-dcfa804c1b1e"), new Guid("03c20a25-d122-4429-a9e4-d141211d2768"),
                    new Guid("2930f8e3-5aee-41b7-ae14-8ed1180af3f2"), new Guid("d079ef12-7eb3-4c59-927e-ac184bdf0dfa"),
                    new Guid("d7d5b41a-88ad-4f4f-9ed3-ed50f511c6ae")
                },
                new[]
                {
                    new Guid("4a7d3c28-6ea4-4579-a0dd-e1dd7a78a626"), new Guid("7f62be06-8ce4-40fc-a273-33699a5ddec6"),
                    new Guid("78f2cc29-31d4-4e42-a525-097483a0907a"), new Guid("67121327-dcaa-4deb-88b2-8ce6bbc75307"),
                    new Guid("948d0ac0-267a-40a4-80e8-27478f19a191"), new Guid("76ea03e4-ed51-4566-8908-dee53fe13669"),
                    new Guid("6207435b-f4dd-4f63-ad63-f0750d136319")
                },
                new[]
                {
                    new Guid("779d8c38-acd2-4413-8c16-a70917dd40e5"), new Guid("385e1fc0-b630-4f84-b793-a4f34d62bfe9"),
                    new Guid("2a58cb67-305e-4953-9579-bfaeeff3f446"), new Guid("6a64319d-8cfd-4dfe-9195-022e5dc485fe"),
                    new Guid("fffb32fb-fef8-415b-af81-5164b33183cb"), new Guid("52b6c2b0-ad31-47fa-824c-ea33268201a7"),
                    new Guid("f486f33e-be29-412f-9132-26c62b59db6d")
                },
                new[]
                {
                    new Guid("ec1a2688-8c40-4701-8101-7edee49a49d5"), new Guid("53fd1d38-a38d-4750-96f0-f62e46af33b8"),
                    new Guid("818384c9-444e-4ba9-b163-eeed86c6054f"), new Guid("c6027304-ddf2-4e33-bc8a-c30e97cfb2f2"),
                    new Guid("8d7e1af6-301b-4ce3-bad6-a89ca05bc289"), new Guid("969bc0d9-f4fc-4618-a2b8-47b4b52a3cbc"),
                    new Guid("34297ff5-dd8a-4613-aa55-7368fa2c8e1f")
                },
                new[]
                {
                    new Guid("67a6afcc-c06a-4386-956a-0ffd22398179"), new Guid("087328bd-30bf-44fc-a8d2-a1ef79e31997"),
                    new Guid("04ae6172-026b-4baf-adb2-3ea3d4cb491a"), new Guid("48d042f2-df07-4069-b9ba-9e533836faf1"),
                    new Guid("714d4fb7-3628-4fb3-b43a-ac7880f6d04a"), new Guid("86e8dd1f-b79f-4f75-ba31-78504fb683d4"),
                    new Guid("5de95ff3-1dbf-404e-9247-4ac320b77db4")
                },
                new[]
                {
                    new Guid("6c9249dc-b42e-4d22-87be-e8c539e1d522"), new Guid("ae969b47-8db4-4796-909f-af26fe5da059"),
                    new Guid("d4d0b915-1366-4491-883d-ed5fe01c2e37"), new Guid("8b4b35bf-59c9-48ed-890d-65946c977ca7"),
                    new Guid("d7f04288-e202-4a03-a2d5-88e21ba93a9c"), new Guid("649f975c-767a-4ed0-95f1-bfca17a2c689"),
                    new Guid("1734d879-98c2-42dc-b3af-d2d5c4b6e7a8")
                },
                new[]
                {
                    new Guid("7cd2e81a-9beb-4a2d-b3c3-97e7d9fdf9ce"), new Guid("83e27bf9-b857-47bd-bc5a-aaa64899d62d"),
                    new Guid("4d798ac0-da4b-42b2-a784-f68b7091b293"), new Guid("ef4815f7-c6ab-425d-968b-13f74d2abc92"),
                    new Guid("306c39f6-f6e1-4acb-8742-38ad1794534b"), new Guid("66b02e21-b6e5-4e63-a7e8-bb540aa93c7a"),
                    new Guid("97d55397-c774-4858-9fc1-7df2aa8bdda3")
                },
                new[]
                {
                    new Guid("20d8a0bb-d006-4c7c-be35-3f3cf506ae71"), new Guid("97b911b4-8f3f-4c1c-997d-8e2806dc8afc"),
                    new Guid("30f1f042-40eb-4a7d-be06-cef305e960b9"), new Guid("8d6fec2d-63c9-4214-8ee6-d9fc77cc1a9e"),
                    new Guid("eff77bc1-96a4-4429-b3bc-70cd88146a0b"), new Guid("f0bb09b2-d167-479a-b3f2-622432412d98"),
                    new Guid("02a1640d-7cc2-44f6-9ed0-1258abf23aba")
                },
                new[]
                {
                    new Guid("02be98d4-562b-4c35-bb12-d7f505ad1e72"), new Guid("f75e40a5-1eed-4a5a-b3c3-edb9662a3df1"),
                    new Guid("3815cbb9-337c-4530-8c8d-4693b6cbedc6"), new Guid("3520e352-9e98-4e3a-9119-8aa73bddf494"),
                    new Guid("d57a3e1e-de4d-4299-b7b7-b4a42fe13055"), new Guid("c62c0834-3548-4080-89fc-4e1496d8cc7f"),
                    new Guid("5d9cdb34-8cad-489f-97f8-0154be591685")
                },
                new[]
                {
                    new Guid("d94ec2b5-d3d9-4286-a453-c46a56a7adcc"), new Guid("48ff7f64-a66c-4867-a30d-468ae2c9d759"),
                    new Guid("b27911ae-0537-4e0d-b23b-7860d69cefca"), new Guid("9abc2814-302f-422c-b083-07613a999d96"),
                    new Guid("ec176009-dacd-493f-a9a8-adabb7895cbf"), new Guid("3bf92d34-47a7-444a-b1df-706f32970667"),
                    new Guid("43376229-c985-446d-841c-58c6d4b58d1b")
                }
            };

            // Outer loop over seven weeks, inner loop over the fifteen groups. In week j every
            // group's j-th test gets startDate, for example week 0 is the latest Tuesday and week
            // 1 is the Tuesday before it.
            for (int j = 0; j < 7; j++)
            {
                for (int i = 0; i < 15; i++)
                {
                    using SqlCeCommand command =
                        new(
                            "UPDATE [Mld.TestExecuted] SET [DateTime]=@Datum WHERE [TestExecutedID]=@TestID",
                            _dBconn);
                    command.Parameters.AddWithValue("@TestID", ids[i][j]);
                    command.Parameters.AddWithValue("@Datum", startDate);
                    command.ExecuteNonQuery();
                }

                startDate -= TimeSpan.FromDays(7);
            }
        } catch (Exception ex) {
            Serilog.Log.Error(ex, "MaxMustermannsTestsVerschieben - Mannschaft verschieben");
        } finally {
            _dBconn?.Close();
        }
    }

    /// <summary>
    /// Exports ten tables, each to its own text file. The private overload catches its own errors,
    /// so one failing table does not stop the rest. This outer catch mainly covers a failing Open.
    /// </summary>
    public void SaveTranslation(string code)
    {
        try {
            if (_dBconn.State == ConnectionState.Closed) {
                _dBconn.Open();
            }

            SaveTranslation(code, "Gruppen", "Trt.Group", "GroupID", "Name");
            SaveTranslation(code, "Untergruppen", "Trt.SubGroup", "SubGroupID", "Name");
            SaveTranslation(code, "Belastungsbereiche", "training.Belastungsbereich", "ID", "Name", "Beschreibung");
            SaveTranslation(code, "Geräte", "training.Geraet", "ID", "Name");
            SaveTranslation(code, "Motoriken", "training.Motorik", "ID", "Name");
            SaveTranslation(code, "Kategorien", "training.Kategorien", "ID", "Name");
            SaveTranslation(code, "Ziele", "training.ZielDefinition", "ID", "Name");
            SaveTranslation(code, "Trainingseinheiten", "training.TrainingsEinheit", "ID", "Name");
            SaveTranslation(code, "Übungen", "training.UEbung", "ID", "ZusatzEingabeText");
            SaveTranslation(code, "Vorlagen", "training.UEbungsVorlage", "ID", "Name", "Beschreibung1");
        } catch (Exception ex) {
            Serilog.Log.Error(ex, "SaveTranslation({Code}) - Ziele", code);
        } finally {
            _dBconn?.Close();
        }
    }

    /// <summary>
    /// The file format is a header line "id;col1;col2", then one line per row: the row's GUID
    /// followed by the escaped column values, all separated by semicolons.
    /// </summary>
    private void SaveTranslation(string code, string name, string table, string id, params string[] columns) {
        try {
            StringBuilder builder = new();
            builder.AppendLine(string.Join(";", columns.Prepend(id)));

            using SqlCeCommand command = new("SELECT " + string.Join(", ", columns.Prepend(id).Select(x => "[" + x + "]")) + " FROM [" + table + "]", _dBconn);
            using SqlCeDataReader reader = command.ExecuteReader();

            if (reader != null) {
                while (reader.Read()) {
                    // Rows with a NULL key are skipped, since GetGuid(0) would throw on them.
                    if (!(reader.IsDBNull(0))) {
                        builder.AppendLine(string.Join(";",
                            columns.Select((column, index) => Escape(reader[index + 1].ToString())).Prepend(reader.GetGuid(0).ToString())));
                    }
                }
            }

            // Files go to a Translations folder beside the entry assembly, named like
            // Gruppen.de.txt for code "de". WriteAllText replaces any existing file.
            File.WriteAllText(
                Path.Combine(
                    Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty,
                    "Translations", name + "." + code + ".txt"), builder.ToString());
        } catch (Exception ex) {
            Serilog.Log.Error(ex, "SaveTranslation({Code}, {Name}, {Table}, {ID}, {@Columns})", code, name, table, id, columns);
        }
    }

    /// <summary>
    /// Replaces line breaks with the two-character sequences \n and \r, and replaces ';' with '|',
    /// so each value stays on one line and inside one field.
    /// </summary>
    private string Escape(string text)
    {
        return text.Replace("\n", "\\n").Replace("\r", "\\r").Replace(";", "|");
    }

    /// <summary>
    /// Reverses Escape. A '|' already present in the original text also comes back as ';', so a
    /// round trip keeps text unchanged only when it contains no '|' and no literal backslash-n or
    /// backslash-r pairs.
    /// </summary>
    private string UnEscape(string text)
    {
        return text.Replace("\\n", "\n").Replace("\\r", "\r").Replace("|", ";");
    }

    /// <summary>
    /// Mirrors SaveTranslation with the same file names and table list. Trainingseinheiten is read
    /// a second time through LoadReferencedTranslation, keyed by BasisEinheitID instead of ID.
    /// </summary>
    public void LoadTranslation(string code) {
        try {
            if (_dBconn.State == ConnectionState.Closed) {
                _dBconn.Open();
            }

            LoadTranslation(code, "Gruppen", "Trt.Group", "GroupID", "Name");
            LoadTranslation(code, "Untergruppen", "Trt.SubGroup", "SubGroupID", "Name");
            LoadTranslation(code, "Belastungsbereiche", "training.Belastungsbereich", "ID", "Name", "Beschreibung");
            LoadTranslation(code, "Geräte", "training.Geraet", "ID", "Name");
            LoadTranslation(code, "Motoriken", "training.Motorik", "ID", "Name");
            LoadTranslation(code, "Kategorien", "training.Kategorien", "ID", "Name");
            LoadTranslation(code, "Ziele", "training.ZielDefinition", "ID", "Name");
            LoadTranslation(code, "Trainingseinheiten", "training.TrainingsEinheit", "ID", "Name");
            LoadReferencedTranslation(code, "Trainingseinheiten", "training.TrainingsEinheit", "BasisEinheitID", "Name");
            LoadTranslation(code, "Übungen", "training.UEbung", "ID", "ZusatzEingabeText");
            LoadTranslation(code, "Vorlagen", "training.UEbungsVorlage", "ID", "Name", "Beschreibung1");
        } catch (Exception ex) {
            Serilog.Log.Error(ex, "LoadTranslation({Code})", code);
        } finally {
            _dBconn?.Close();
        }
    }

    /// <summary>
    /// Builds the file name as name.code.txt, the same as the export. Tables that have a System
    /// column are loaded in two passes, first with false and then with true; other tables go
    /// through LoadTranslationNoSystem.
    /// </summary>
    private void LoadTranslation([Localizable(false)] string code, [Localizable(false)] string name, [Localizable(false)] string table,
        [Localizable(false)] string id, [Localizable(false)] params string[] columns) {

        // The column check decides which of the two import paths matches the table's schema.
        if (testIfColumnExists(table, "System")) {
            LoadTranslation(name + "." + code + ".txt", table, id, false, columns);
            LoadTranslation(name + "." + code + ".txt", table, id, true, columns);
        } else {
            LoadTranslationNoSystem(name + "." + code + ".txt", table, id, columns);
        }
    }
}
