/*
 * Reads executed actions and their tests from a SQL Server Compact database, and writes group,
 * subgroup and user rows, all through the shared _dBconn connection of this partial class.
 * GetTestsAndActions and getActions turn each action row into an MldAction through ReadAction,
 * which depends on the fixed column order of their SELECT lists and on whether the ActionID column
 * exists. Every method opens the connection on demand. CreateUser closes it only if it opened it
 * itself, getActions only when asked, and the others close it in every case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO.Compression;
using System.Linq;
using System.Text;

using BCrypt.Net;


using Npgsql;

using Serilog;

using ObraNex.Data.ORM;


namespace ObraNex.Data.DBInterface
{
	public partial class MATDataProviderCE : SqlCeBase, IDisposable, IDBMATInterface, ISettingsProvider
	{
		/// <summary>
		/// Builds one MldTestActions per executed test of the athlete from a single join, newest
		/// test first. On any exception it logs and returns an empty list, dropping any rows
		/// already read. The finally block closes the connection even if it was open before the
		/// call.
		/// </summary>
		public List<MldTestActions> GetTestsAndActions(Guid athleteID)
		{
			// Es kann mehrere Tests geben, die zu diesem Athleten gehören!
			if (_dBconn.State == ConnectionState.Closed)
				_dBconn.Open();

			try
			{
				// A schema that still has the ActionID column gets one extra action column, which
				// shifts every test column to the right.
				bool isOldDB = testIfColumnExists("Mld.ExecutedAction", "ActionID");
				// Action columns fill positions 0–101, the range ReadAction reads. With the old
				// schema, ActionID sits at 102 and the test columns start at 103. Otherwise they
				// start at 102, so startOffset + 2 is TestExecutedID in both cases.
				int startOffset = isOldDB ? 103 : 102;

				var tests = new Dictionary<Guid, MldTestActions>();

				// The order of this column list must stay in step with ReadAction's indexes and
				// with the startOffset arithmetic below. Inserting a column anywhere shifts every
				// later value.
				using (var command = new SqlCeCommand(
					"SELECT ExecutedActionID, [Mld.ExecutedAction].[TestExecutedID], [Mld.ExecutedAction].[Weight], ExecutionTypeID, P1, P22, P24, P70, P21, P71, P66, P6, P30, P32, P4, P74, P27, P25, P57, P13, P14, P17, IsSelectedAsValid, P2, SampleRate, ObjectCreatedDateTime, P26, P30, P112, P150, P62, P60, P151, P154, P5, P152, P153, P35, P1, P73, P74, P2, P5, P11, P12, P15, P16, P18, P19, P20, P23, P28, P29, P31, P33, P34, P36, P37, P38, P39, P40, P41, P42, P43, P44, P45, P46, P47, P48, P49, P50, P51, P52, P53, P54, P55, P56, P58, P59, P61, P63, P64, P65, P72, P77, P78, P79, P80, P81, P82, P83, P84, P85, P86, P87, P109, P111, P66, P67, P68, P71, P70, " + (isOldDB ? "ActionID, " : "") + "\r\n[Mld.TestExecuted].[DateTime], [Mld.TestExecuted].[Weight], [Mld.TestExecuted].[TestExecutedID], TestSuiteID, PerformanceFilterID, ComputerName, Comment, PersonID, Closed, Training, UserText, Slider1, Slider2, Slider3, Slider4, ShortComment \r\nFROM [Mld.ExecutedAction] \r\nJOIN [Mld.TestExecuted] ON [Mld.ExecutedAction].[TestExecutedID]=[Mld.TestExecuted].[TestExecutedID] \r\nWHERE [Mld.TestExecuted].[PersonID]=@PersonID", _dBconn))
				{
					command.Parameters.AddWithValue("@PersonID", athleteID);

					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// Rows arrive once per action, so one test repeats across several
							// rows. The dictionary keyed by TestExecutedID builds each MldTest
							// only from the first row that carries it.
							var id = reader.GetGuid(startOffset + 2);
							// PersonID comes from the argument rather than from the row. A null
							// DateTime becomes default(DateTime), and a null Weight becomes 0.
							if (!tests.TryGetValue(id, out MldTestActions test))
							{
								var mldTest = new MldTest
								{
									Datum = reader.IsDBNull(startOffset) ? new DateTime() : reader.GetDateTime(startOffset),
									Gewicht = reader.IsDBNull(startOffset + 1) ? 0d : (double)reader.GetDecimal(startOffset + 1),
									TestExecutedID = id,
									TestSuiteID = reader.IsDBNull(startOffset + 3) ? Guid.Empty : reader.GetGuid(startOffset + 3),
									PerformanceFilterID = reader.IsDBNull(startOffset + 4) ? Guid.Empty : reader.GetGuid(startOffset + 4),
									ComputerName = reader.IsDBNull(startOffset + 5) ? null : reader.GetString(startOffset + 5),
									Info = reader.IsDBNull(startOffset + 6) ? null : reader.GetString(startOffset + 6),
									PersonID = athleteID,
									Closed = !reader.IsDBNull(startOffset + 8) && reader.GetBoolean(startOffset + 8),
									Training = !reader.IsDBNull(startOffset + 9) && reader.GetBoolean(startOffset + 9),

									Protocol = new MATProtocol
									{
										UserText = reader.IsDBNull(startOffset + 10) ? null : reader.GetString(startOffset + 10),
										Slider1 = reader.IsDBNull(startOffset + 11) ? 0 : reader.GetInt32(startOffset + 11),
										Slider2 = reader.IsDBNull(startOffset + 12) ? 0 : reader.GetInt32(startOffset + 12),
										Slider3 = reader.IsDBNull(startOffset + 13) ? 0 : reader.GetInt32(startOffset + 13),
										Slider4 = reader.IsDBNull(startOffset + 14) ? 0 : reader.GetInt32(startOffset + 14),
										ShortComment = reader.IsDBNull(startOffset + 15) ? null : reader.GetString(startOffset + 15),
									},
								};
								// ToShortDateString formats with the current culture, so the
								// display text depends on the machine's settings.
								mldTest.DisplayDatum = mldTest.Datum.ToShortDateString();
								test = new MldTestActions(mldTest, new List<MldAction>());
								tests[id] = test;
							}

							// ReadAction never writes ArrayData[17], so the test's weight is
							// stored there for each action. A test with a NULL weight puts 0 in
							// that slot.
							var action = ReadAction(reader, isOldDB);
							action.ArrayData[17] = test.Test.Gewicht;
							test.ActionList.Add(action);
						}
					}
				}


				// A test with a NULL date carries the minimum DateTime and therefore comes last.
				return tests.Values.OrderByDescending(x => x.Test.Datum).ToList();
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
		/// Loads the actions of one already-read test with the same column layout as
		/// GetTestsAndActions. Passing close = false keeps the connection open for a caller that
		/// runs several loads in a row. If the connection field is null, it returns null.
		/// </summary>
		private MldTestActions getActions(MldTest TestExecuted, bool close = true)
		{
			MldTestActions testActions = null;

			if (_dBconn != null)
			{
				try
				{
					if (_dBconn.State == ConnectionState.Closed)
						_dBconn.Open();

					List<MldAction> actionList = new List<MldAction>();
					testActions = new MldTestActions();

					SqlCeCommand command;
					// Both SELECT lists are identical except for the trailing ActionID. That
					// column is the one ReadAction reads at index 102 when isOldDb is true.
					bool isOldDb = testIfColumnExists("Mld.ExecutedAction", "ActionID");
					if (!isOldDb)
						command = new SqlCeCommand(
							"SELECT ExecutedActionID, TestExecutedID, Weight, ExecutionTypeID, P1, P22, P24, P70, P21, P71, P66, P6, P30, P32, P4, P74, P27, P25, P57, P13, P14, P17, IsSelectedAsValid, P2, SampleRate, ObjectCreatedDateTime, P26, P30, P112, P150, P62, P60, P151, P154, P5, P152, P153, P35, P1, P73, P74, P2, P5, P11, P12, P15, P16, P18, P19, P20, P23, P28, P29, P31, P33, P34, P36, P37, P38, P39, P40, P41, P42, P43, P44, P45, P46, P47, P48, P49, P50, P51, P52, P53, P54, P55, P56, P58, P59, P61, P63, P64, P65, P72, P77, P78, P79, P80, P81, P82, P83, P84, P85, P86, P87, P109, P111, P66, P67, P68, P71, P70 FROM \"Mld.ExecutedAction\" WHERE (TestExecutedID = @TID)", _dBconn);
					else
						command = new SqlCeCommand(
							"SELECT ExecutedActionID, TestExecutedID, Weight, ExecutionTypeID, P1, P22, P24, P70, P21, P71, P66, P6, P30, P32, P4, P74, P27, P25, P57, P13, P14, P17, IsSelectedAsValid, P2, SampleRate, ObjectCreatedDateTime, P26, P30, P112, P150, P62, P60, P151, P154, P5, P152, P153, P35, P1, P73, P74, P2, P5, P11, P12, P15, P16, P18, P19, P20, P23, P28, P29, P31, P33, P34, P36, P37, P38, P39, P40, P41, P42, P43, P44, P45, P46, P47, P48, P49, P50, P51, P52, P53, P54, P55, P56, P58, P59, P61, P63, P64, P65, P72, P77, P78, P79, P80, P81, P82, P83, P84, P85, P86, P87, P109, P111, P66, P67, P68, P71, P70, ActionID  FROM \"Mld.ExecutedAction\" WHERE (TestExecutedID = @TID)", _dBconn);
					SqlCeParameter param = null;
					param = new SqlCeParameter();
					param.ParameterName = "@TID";
					param.Value = TestExecuted.TestExecutedID;
					command.Parameters.Add(param);

					SqlCeDataReader reader1 = command.ExecuteReader();

					MldAction tmpAction = null;
					while (reader1.Read())
					{
						tmpAction = ReadAction(reader1, isOldDb);

						// Same rule as in GetTestsAndActions: slot 17 always holds the test's
						// weight, never a value from the database.
						tmpAction.ArrayData[17] = TestExecuted.Gewicht;

						actionList.Add(tmpAction);
					}

					// Any exception is swallowed. The caller then gets null if the failure came
					// before the object was created, or an object without Test and ActionList set
					// here if it came later.
					testActions.ActionList = actionList;
					testActions.Test = TestExecuted;
				}
				catch
				{
				}
				finally
				{
					// With close = false the connection stays open even after an error.
					if (close && _dBconn != null)
						_dBconn.Close();
				}
			}

			return testActions;
		}

		/// <summary>
		/// Maps one reader row to an MldAction by fixed column index. A NULL column leaves the
		/// field at its default value. Decimal columns are converted to double, and ExecutionTypeID
		/// and SampleRate are read as Int16.
		/// </summary>
		private static MldAction ReadAction(SqlCeDataReader reader1, bool isOldDB)
		{
			MldAction tmpAction = new MldAction();
			if (!reader1.IsDBNull(0))
				tmpAction.ExecutedActionID = reader1.GetGuid(0);
			if (!reader1.IsDBNull(1))
				tmpAction.TestExecutedID = reader1.GetGuid(1);
			if (!reader1.IsDBNull(2))
				tmpAction.Weight = (double)reader1.GetDecimal(2);
			if (!reader1.IsDBNull(3))
				tmpAction.Ausfuehrung = (MldAction.ExecutionTypeEnum)(reader1.GetInt16(3));
			if (!reader1.IsDBNull(4))
				tmpAction.LastinProzent = (double)reader1.GetDecimal(4);
			if (!reader1.IsDBNull(5))
				tmpAction.P1_3_rel = (double)reader1.GetDecimal(5);
			if (!reader1.IsDBNull(6))
				tmpAction.P3_3_rel = (double)reader1.GetDecimal(6);
			if (!reader1.IsDBNull(7))
				tmpAction.KVIPos = (double)reader1.GetDecimal(7);
			if (!reader1.IsDBNull(8))
				tmpAction.Ppos_rel = (double)reader1.GetDecimal(8);
			if (!reader1.IsDBNull(9))
				tmpAction.KVI02 = (double)reader1.GetDecimal(9);
			if (!reader1.IsDBNull(10))
				tmpAction.KVFmax = (double)reader1.GetDecimal(10);
			if (!reader1.IsDBNull(11))
				tmpAction.ArrayData[2] = (double)reader1.GetDecimal(11);
			if (!reader1.IsDBNull(12))
				tmpAction.ArrayData[4] = (double)reader1.GetDecimal(12);
			if (!reader1.IsDBNull(13))
				tmpAction.ArrayData[5] = (double)reader1.GetDecimal(13);
			// Column 14 goes into both slot 6 and slot 26. Column 34 is then added onto slot 26
			// below, so slot 26 holds their sum, for example 1.2 + 0.3 = 1.5. If column 14 is
			// NULL, slot 26 holds column 34 alone.
			if (!reader1.IsDBNull(14))
			{
				tmpAction.ArrayData[6] = (double)reader1.GetDecimal(14);
				tmpAction.ArrayData[26] = tmpAction.ArrayData[6];
			}
			if (!reader1.IsDBNull(15))
				tmpAction.ArrayData[7] = (double)reader1.GetDecimal(15);
			if (!reader1.IsDBNull(16))
				tmpAction.ArrayData[8] = (double)reader1.GetDecimal(16);
			if (!reader1.IsDBNull(17))
				tmpAction.ArrayData[9] = (double)reader1.GetDecimal(17);
			if (!reader1.IsDBNull(18))
				tmpAction.ArrayData[10] = (double)reader1.GetDecimal(18);
			if (!reader1.IsDBNull(19))
				tmpAction.ArrayData[11] = (double)reader1.GetDecimal(19);
			if (!reader1.IsDBNull(20))
				tmpAction.ArrayData[12] = (double)reader1.GetDecimal(20);
			if (!reader1.IsDBNull(21))
				tmpAction.ArrayData[13] = (double)reader1.GetDecimal(21);
			if (!reader1.IsDBNull(22))
				tmpAction.Gueltig = reader1.GetBoolean(22);
			if (!reader1.IsDBNull(23))
				tmpAction.Load = (double)reader1.GetDecimal(23);
			if (!reader1.IsDBNull(24))
				tmpAction.SampleRate = reader1.GetInt16(24);
			if (!reader1.IsDBNull(25))
				tmpAction.JumpTime = reader1.GetDateTime(25);
			if (!reader1.IsDBNull(26))
				tmpAction.P20_rel = (double)reader1.GetDecimal(26);
			if (!reader1.IsDBNull(27))
				tmpAction.Fv0_abs = (double)reader1.GetDecimal(27);
			if (!reader1.IsDBNull(28))
				tmpAction.ArrayData[20] = (double)reader1.GetDecimal(28);
			if (!reader1.IsDBNull(29))
				tmpAction.ArrayData[21] = (double)reader1.GetDecimal(29);
			if (!reader1.IsDBNull(30))
				tmpAction.ArrayData[22] = (double)reader1.GetDecimal(30);
			if (!reader1.IsDBNull(31))
				tmpAction.ArrayData[23] = (double)reader1.GetDecimal(31);
			if (!reader1.IsDBNull(32))
				tmpAction.ArrayData[24] = (double)reader1.GetDecimal(32);
			if (!reader1.IsDBNull(33))
				tmpAction.ArrayData[25] = (double)reader1.GetDecimal(33);
			if (!reader1.IsDBNull(34))
				tmpAction.ArrayData[26] += (double)reader1.GetDecimal(34);
			if (!reader1.IsDBNull(35))
				tmpAction.ArrayData[27] = (double)reader1.GetDecimal(35);
			if (!reader1.IsDBNull(36))
				tmpAction.ArrayData[28] = (double)reader1.GetDecimal(36);
			if (!reader1.IsDBNull(37))
				tmpAction.ArrayData[29] = (double)reader1.GetDecimal(37);
			if (!reader1.IsDBNull(38))
				tmpAction.ArrayData[30] = (double)reader1.GetDecimal(38);
			if (!reader1.IsDBNull(39))
				tmpAction.ArrayData[31] = (double)reader1.GetDecimal(39);
			if (!reader1.IsDBNull(40))
				tmpAction.ArrayData[32] = (double)reader1.GetDecimal(40);

			// Columns 41 to 101 (61 values) are copied one to one into slots 33 to 93, for example
			// column 41 to slot 33.
			for (int i = 0; i < 61; i++)
			{
				if (!reader1.IsDBNull(41 + i))
				{
					tmpAction.ArrayData[33 + i] = (double)reader1.GetDecimal(41 + i);
				}
			}

			// ActionID exists only in the old schema. Where it is present, it overrides some of
			// the values read above.
			if (isOldDB && !reader1.IsDBNull(102))
			{
				var actionId = reader1.GetGuid(102);

				// For every ActionID except this one, the stored Weight includes the load, so Load
				// is subtracted. For example, Weight 80 with Load 20 gives 60. A NULL Load
				// subtracts the default value.
				if (actionId != new Guid("554e5370-ebf4-483a-9192-d9fc0b480ee1"))
					tmpAction.Weight -= tmpAction.Load;

				// Only the listed IDs change Ausfuehrung. Any other ID keeps the ExecutionTypeID
				// value read from column 3.
				if (actionId == CycDBConstants.EinbeinigLinks)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
				}
				else if (actionId == CycDBConstants.EinbeinigRechts)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
				}
				else if (actionId == CycDBConstants.Reaktiv20)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
					// For the reactive IDs, slot 20 is set to the constant 20, 40 or 60, replacing
					// whatever column 28 supplied.
					tmpAction.ArrayData[20] = 20;
				}
				else if (actionId == CycDBConstants.Reaktiv40)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
					tmpAction.ArrayData[20] = 40;
				}
				else if (actionId == CycDBConstants.Reaktiv60)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
					tmpAction.ArrayData[20] = 60;
				}
				else if (actionId == CycDBConstants.Iso70)
				{
					// The isometric IDs set slot 21 to 70 or 100 in place of column 29's value.
					// The Left and Right variants also mark the action as left-leg or right-leg.
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.ignore;
					tmpAction.ArrayData[21] = 70;
				}
				else if (actionId == CycDBConstants.Iso100)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.ignore;
					tmpAction.ArrayData[21] = 100;
				}
				else if (actionId == CycDBConstants.Iso70Left)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
					tmpAction.ArrayData[21] = 70;
				}
				else if (actionId == CycDBConstants.Iso100Left)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
					tmpAction.ArrayData[21] = 100;
				}
				else if (actionId == CycDBConstants.Iso70Right)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
					tmpAction.ArrayData[21] = 70;
				}
				else if (actionId == CycDBConstants.Iso100Right)
				{
					tmpAction.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
					tmpAction.ArrayData[21] = 100;
				}
			}

			return tmpAction;
		}

		/// <summary>
		/// Returns false when there is no connection. Query errors are not caught and reach the
		/// caller. The connection is closed afterwards in every case.
		/// </summary>
		public bool ActionExists(Guid id)
		{
			if (_dBconn == null)
				return false;

			try
			{
				if (_dBconn.State == ConnectionState.Closed)
					_dBconn.Open();

				using var command = new SqlCeCommand("SELECT 1 FROM \"Mld.ExecutedAction\" WHERE ExecutedActionId = @ExecutedActionId", _dBconn);
				command.Parameters.AddWithValue("@ExecutedActionID", id);

				using var reader1 = command.ExecuteReader();
				// The query returns at most one constant row, so a successful first Read means the
				// ID exists.
				return reader1.Read();
			}
			finally
			{
				_dBconn?.Close();
			}
		}

		/// <summary>
		/// Does an update first, then an insert. An existing GroupID has its name replaced. If no
		/// row was affected, the same command, with its parameters still bound, is reused for the
		/// INSERT. The two statements run without a transaction, and errors reach the caller.
		/// </summary>
		public void CreateOrUpdateGroup(Guid id, string name)
		{
			if (_dBconn == null)
				return;

			try
			{
				if (_dBconn.State == ConnectionState.Closed)
					_dBconn.Open();

				using var command1 = new SqlCeCommand("UPDATE \"Trt.Group\" SET \"Trt.Group\".\"Name\"=@Name WHERE \"Trt.Group\".\"GroupID\"=@GroupID", _dBconn);
				command1.Parameters.AddWithValue(@"@GroupID", id);
				command1.Parameters.AddWithValue(@"@Name", name);

				if (command1.ExecuteNonQuery() == 0)
				{
					command1.CommandText = "INSERT INTO \"Trt.Group\" (\"GroupID\", \"Name\") VALUES (@GroupID, @Name)";
					command1.ExecuteNonQuery();
				}
			}
			finally
			{
				_dBconn?.Close();
			}
		}

		/// <summary>
		/// Removes only the Trt.Group row. An unknown ID affects no rows and raises no error. This
		/// method does not touch subgroups.
		/// </summary>
		public void DeleteGroup(Guid id)
		{
			if (_dBconn == null)
				return;

			try
			{
				if (_dBconn.State == ConnectionState.Closed)
					_dBconn.Open();

				using var command = new SqlCeCommand("DELETE FROM \"Trt.Group\" WHERE \"Trt.Group\".\"GroupID\"=@GroupID", _dBconn);
				command.Parameters.AddWithValue("@GroupID", id);
				command.ExecuteNonQuery();
			}
			finally
			{
				_dBconn?.Close();
			}
		}

		/// <summary>
		/// Works like CreateOrUpdateGroup. The UPDATE also rewrites GroupID, so an existing
		/// subgroup is moved to groupId as well as renamed.
		/// </summary>
		public void CreateOrUpdateSubGroup(Guid id, Guid groupId, string name)
		{
			if (_dBconn == null)
				return;

			try
			{
				if (_dBconn.State == ConnectionState.Closed)
					_dBconn.Open();

				using var command1 = new SqlCeCommand("UPDATE \"Trt.SubGroup\" SET \"Trt.SubGroup\".\"GroupID\"=@GroupID, \"Trt.SubGroup\".\"Name\"=@Name WHERE \"Trt.SubGroup\".\"SubGroupID\"=@SubGroupID", _dBconn);
				command1.Parameters.AddWithValue(@"@SubGroupID", id);
				command1.Parameters.AddWithValue(@"@GroupID", groupId);
				command1.Parameters.AddWithValue(@"@Name", name);

				if (command1.ExecuteNonQuery() == 0)
				{
					command1.CommandText = "INSERT INTO \"Trt.SubGroup\" (\"SubGroupID\", \"GroupID\", \"Name\") VALUES (@SubGroupID, @GroupID, @Name)";
					command1.ExecuteNonQuery();
				}
			}
			finally
			{
				_dBconn?.Close();
			}
		}

		/// <summary>
		/// Removes only the Trt.SubGroup row. An unknown ID affects no rows and raises no error.
		/// </summary>
		public void DeleteSubGroup(Guid id)
		{
			if (_dBconn == null)
				return;

			try
			{
				if (_dBconn.State == ConnectionState.Closed)
					_dBconn.Open();

				using var command = new SqlCeCommand("DELETE FROM \"Trt.SubGroup\" WHERE \"Trt.SubGroup\".\"SubGroupID\"=@SubGroupID", _dBconn);

				command.Parameters.AddWithValue(@"@SubGroupID", id);
				command.ExecuteNonQuery();
			}
			finally
			{
				_dBconn?.Close();
			}
		}

		/// <summary>
		/// Inserts a Cyc.Users row and returns its ID. It returns Guid.Empty when there is no
		/// connection, when the insert did not affect exactly one row, or on any logged exception.
		/// </summary>
		public Guid CreateUser(string name, string password, UserRole role, bool hidden, Guid personID, string passwordHash, Guid? userID)
		{
			if (_dBconn == null)
				return Guid.Empty;

			// Records whether this call opened the connection, so that an already-open connection
			// from the caller is left open. Open itself runs outside the try, so a failure to open
			// reaches the caller and is not logged.
			bool wasClosed = false;
			if (_dBconn.State != ConnectionState.Open)
			{
				_dBconn.Open();
				wasClosed = true;
			}

			try
			{
				using var command1 = new SqlCeCommand("INSERT INTO \"Cyc.Users\" (\"ID\", \"Name\", \"Password\", \"Role\", \"Hidden\", \"PersonID\") VALUES (@ID, @Name, @Password, @Role, @Hidden, @PersonID)", _dBconn);

				// A supplied userID is used as is. Without one, a new GUID is generated.
				var id = userID ?? Guid.NewGuid();
				command1.Parameters.AddWithValue("@ID", id);
				command1.Parameters.AddWithValue("@Name", name);
				// A given passwordHash is stored unchanged. Otherwise the plain password is hashed
				// with BCrypt, and a null password is hashed as an empty string.
				command1.Parameters.AddWithValue("@Password", passwordHash ?? BCrypt.Net.BCrypt.HashPassword(password ?? string.Empty));
				command1.Parameters.AddWithValue("@Role", (int)role);
				command1.Parameters.AddWithValue("@Hidden", hidden ? 1 : 0);
				command1.Parameters.AddWithValue("@PersonID", personID);

				return command1.ExecuteNonQuery() == 1 ? id : Guid.Empty;
			}
			catch (Exception ex)
			{
				// Only the name, role, hidden flag and PersonID are logged, never the password or
				// its hash.
				Log.Error(ex, "CreateUser({Name}, {Role}, {Hidden}, {PersonID})", name, role, hidden, personID);
				return Guid.Empty;
			}
			finally
			{
				if (wasClosed)
					_dBconn.Close();
			}
		}
	}
}
