/*
 * Implements part of a SQL Server CE data provider. It loads translated text from
 * semicolon-separated files into table columns, reads measurement data stored for an executed
 * action, creates groups and subgroups, updates or deletes actions and tests, and adds optional
 * columns to the executed-test table. Every method works through the one shared connection
 * _dBconn. The translation loaders never open it, so it must already be open or each row's update
 * fails and is only logged. The other methods open it when it is closed and close it in finally.
 * The read methods take leaveOpen so a caller can chain several reads on one open connection, but
 * an exception in most of them forces a close before rethrowing.
 */
using ObraNex.Data.ORM;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using static ObraNex.Data.ORM.MldAction;
using static ObraNex.Data.ORM.MldTest;

namespace ObraNex.Data.DBInterface
{
  public partial class MATDataProviderCE : SqlCeBase, IDisposable, IDBMATInterface, ISettingsProvider
  {
    #region Translations

    /// <summary>
    /// Applies two files with the same name in turn: first the one beside the entry assembly, then
    /// the one in its Translations subfolder. An ID applied from the first file is skipped in the
    /// second, so the first file wins. The first line of each file is treated as a header. Each row
    /// must split into exactly columns.Length + 2 fields: the ID, one field per column, and one
    /// trailing field that is never read. For example, with columns Name and Description, "id;Name
    /// text;Desc text;" splits into 4 fields and is used, while a row with 3 fields is silently
    /// dropped.
    /// </summary>
    private void LoadTranslationNoSystem([Localizable(false)] string fileName, [Localizable(false)] string? table, [Localizable(false)] string? id, [Localizable(false)] params string?[] columns)
    {
      var path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, fileName);
      // Records the IDs whose UPDATE ran without an exception, even when it matched no row,
      // because the affected-row count is ignored.
      var systemLines = new HashSet<string>();
      if (File.Exists(path))
      { 
        var lines = File.ReadAllLines(path).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 2).ToArray();
        foreach (var line in lines)
        {
          try
          {
            // The table, ID and column names are spliced into the SQL inside brackets; only the
            // values are parameters. Each column gets a parameter of its own name, e.g.
            // "[Name]=@Name, [Description]=@Description".
            using var cmd = new SqlCeCommand($"UPDATE [{table}] SET {string.Join(", ", columns.Select(x => $"[{x}]=@{x}"))} WHERE [{id}]=@ID", _dBconn);
            // A first field that is not a valid GUID throws here; the catch below logs that row
            // and moves on to the next one.
            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));

            // Column i takes field i + 1, because field 0 holds the ID.
            foreach (var item in columns.Select((x, i) => (x, i + 1)))
              cmd.Parameters.AddWithValue(item.x, UnEscape(line[item.Item2]));

            _ = cmd.ExecuteNonQuery();
            // Only reached when the update did not throw, so failed rows can still be filled from
            // the Translations file.
            _ = systemLines.Add(line[0]);
          }
          catch (Exception ex)
          {
            Log.Error(ex, "LoadTranslation({FileName}, {Table}, {ID}, {@Columns}): {@Line}", fileName, table, id, columns, line);
          }
        }
      }

      var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, "Translations", fileName);
      if (File.Exists(dir))
      {
        // Besides the field-count check, drops every ID already applied from the first file.
        var lines = File.ReadAllLines(dir).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 2 && !systemLines.Contains(x[0])).ToArray();
        foreach (var line in lines)
        {
          try
          {
            using var cmd = new SqlCeCommand($"UPDATE [{table}] SET {string.Join(", ", columns.Select(x => $"[{x}]=@{x}"))} WHERE [{id}]=@ID", _dBconn);
            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));

            foreach (var item in columns.Select((x, i) => (x, i + 1)))
              cmd.Parameters.AddWithValue(item.x, UnEscape(line[item.Item2]));

            _ = cmd.ExecuteNonQuery();
          }
          catch (Exception ex)
          {
            Log.Error(ex, "LoadTranslation({Path}, {Table}, {ID}, {@Columns}): {@Line}", dir, table, id, columns, line);
          }
        }
      }
      
    }
    /// <summary>
    /// Reads a single file, chosen by system: the one beside the entry assembly when true, the one
    /// in the Translations subfolder when false. The WHERE clause also requires the row's System
    /// column to equal the flag, so a file only updates rows of its own kind. The row format is the
    /// same as in LoadTranslationNoSystem.
    /// </summary>
    private void LoadTranslation([Localizable(false)] string fileName, [Localizable(false)] string? table, [Localizable(false)] string? id, bool system, [Localizable(false)] params string?[] columns)
    {

      var path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, system ? fileName : Path.Combine("Translations", fileName));
      if (File.Exists(path))
      {
        var lines = File.ReadAllLines(path).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 2).ToArray();
        foreach (var line in lines)
        {
          try
          {
            using var cmd = new SqlCeCommand($"UPDATE [{table}] SET {string.Join(", ", columns.Select(x => $"[{x}]=@{x}"))} WHERE [{id}]=@ID AND [System]=@System", _dBconn);
            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));
            cmd.Parameters.AddWithValue("System", system);

            foreach (var item in columns.Select((x, i) => (x, i + 1)))
              cmd.Parameters.AddWithValue(item.x, UnEscape(line[item.Item2]));

            _ = cmd.ExecuteNonQuery();
          }
          catch (Exception ex)
          {
            Log.Error(ex, "LoadTranslation({FileName}, {Table}, {ID}, {System}, {@Columns}): {@Line}", fileName, table, id, system, columns, line);
          }
        }
      }
    }


    /// <summary>
    /// Builds the file name from name and code, e.g. name "Action" and code "de" give
    /// "Action.de.txt". Matches rows on the reference column instead of an ID column, so one line
    /// updates every row that shares that reference value. Uses the same two-file order and
    /// first-file precedence as LoadTranslationNoSystem.
    /// </summary>
    private void LoadReferencedTranslation([Localizable(false)] string code, [Localizable(false)] string name, [Localizable(false)] string? table, [Localizable(false)] string? reference, [Localizable(false)] params string?[] columns)
    {
      var fileName = $"{name}.{code}.txt";
      var path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, fileName);
      var systemLines = new HashSet<string>();
      if (File.Exists(path))
      {
        var lines = File.ReadAllLines(path).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 2).ToArray();
        foreach (var line in lines)
        {
          try
          {
            using var cmd = new SqlCeCommand($"UPDATE [{table}] SET {string.Join(", ", columns.Select(x => $"[{x}]=@{x}"))} WHERE [{reference}]=@ID", _dBconn);
            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));

            foreach (var item in columns.Select((x, i) => (x, i + 1)))
              cmd.Parameters.AddWithValue(item.x, UnEscape(line[item.Item2]));

            _ = cmd.ExecuteNonQuery();
            // Only IDs whose update did not throw are remembered; the second pass skips them.
            _ = systemLines.Add(line[0]);
          }
          catch (Exception ex)
          {
            Log.Error(ex, "LoadReferencedTranslation({Code}, {Name}, {Table}, {Reference}, {@Columns}): {@Line}", code, name, table, reference, columns, line);
          }
        }
      }

      var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? string.Empty) ?? string.Empty, "Translations", fileName);
      if (File.Exists(dir))
      {
        var lines = File.ReadAllLines(dir).Skip(1).Select(x => x.Split(';')).Where(x => x.Length == columns.Length + 2 && !systemLines.Contains(x[0])).ToArray();
        foreach (var line in lines)
        {
          try
          {
            using var cmd = new SqlCeCommand($"UPDATE [{table}] SET {string.Join(", ", columns.Select(x => $"[{x}]=@{x}"))} WHERE [{reference}]=@ID", _dBconn);
            cmd.Parameters.AddWithValue("ID", new Guid(line[0]));

            foreach (var item in columns.Select((x, i) => (x, i + 1)))
              cmd.Parameters.AddWithValue(item.x, UnEscape(line[item.Item2]));

            _ = cmd.ExecuteNonQuery();
          }
          catch (Exception ex)
          {
            Log.Error(ex, "LoadReferencedTranslation({Code}, {Name}, {Table}, {Reference}, {@Columns}): {@Line}", code, name, table, reference, columns, line);
          }
        }
      }
    }
    #endregion
    #region MLD Download
    /// <summary>
    /// Returns the 200 values P0..P199 of one Mld.ExecutedAction row as nullable doubles. A slot is
    /// null when its column is DB null, or when no row matches. Slots 112 and 150 are then replaced
    /// from action.ArrayData.
    /// </summary>
    public double?[] ReadJumpParameter(MldAction action, bool leaveOpen)
    {
      var pp = new double?[200];
      if (_dBconn.State == System.Data.ConnectionState.Closed)
        _dBconn.Open();
      try
      {
        // Builds the select list "ExecutedActionID, P0, P1, ..., P199".
        using (SqlCeCommand Result = new SqlCeCommand("SELECT ExecutedActionID, " + string.Join(", ", Enumerable.Range(0, 200).Select(x => string.Format("P{0}", x))) + " FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @ExecutedActionID)", _dBconn))
        {
          Result.Parameters.AddWithValue("@ExecutedActionID", action.ExecutedActionID);
          using (var reader = Result.ExecuteReader())
          {
            if (reader.Read())
            {
              for (var i = 0; i < 200; i++)
              {
                var o = reader[string.Format("P{0}", i)];
                if (!(o is DBNull))
                  pp[i] = Convert.ToDouble(o);

              }
            }

          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "ReadJumpParameter( {ActionID}, {LeaveOpen} )", action?.ExecutedActionID.ToString() ?? "null", leaveOpen);
        if (ex.InnerException != null)
        {
          Log.Error("InnerException={InnerException}", ex.InnerException);
        }
        // Clears leaveOpen so that the finally block closes the connection after a failure, even
        // when the caller asked to keep it open.
        leaveOpen = false;
        throw;
      }
      finally
      {
        // Runs in finally, so these two slots are overwritten from ArrayData[20] and ArrayData[21]
        // whatever the database held, and also before an exception leaves the method.
        pp[112] = action.ArrayData[20];
        pp[150] = action.ArrayData[21];
        if (!leaveOpen)
        {
          _dBconn.Close();
        }
      }
      return pp;
    }
    /// <summary>
    /// Inserts one group row. The connection is closed afterwards whatever its state was before the
    /// call. An insert failure propagates to the caller after the close.
    /// </summary>
    public void CreateGroup(MLDGroup group)
    {
      if (_dBconn.State == System.Data.ConnectionState.Closed)
        _dBconn.Open();

      try
      {
        using (SqlCeCommand Result = new SqlCeCommand("INSERT INTO \"Trt.Group\" (GroupID, Name) Values (@GroupId, @Name)", _dBconn))
        {
          Result.Parameters.AddWithValue("@GroupId", group.GroupID);
          Result.Parameters.AddWithValue("@Name", group.Name);
          _ = Result.ExecuteNonQuery();
        }
      }
      finally
      {
        // closing the Connection
        _dBconn.Close();
      }
    }

    /// <summary>
    /// Inserts a subgroup that carries the GroupID of its parent. It opens and closes the
    /// connection and handles failures the same way as CreateGroup.
    /// </summary>
    public void CreateSubGroup(MLDSubGroup subGroup)
    {
      if (_dBconn.State == System.Data.ConnectionState.Closed)
        _dBconn.Open();

      try
      {
        using (SqlCeCommand Result = new SqlCeCommand("INSERT INTO \"Trt.SubGroup\" (SubGroupID, GroupID, Name) Values (@SubGroupId, @GroupId, @Name)", _dBconn))
        {
          Result.Parameters.AddWithValue("@SubGroupId", subGroup.SubGroupId);
          Result.Parameters.AddWithValue("@GroupId", subGroup.GroupID);
          Result.Parameters.AddWithValue("@Name", subGroup.Name);
          _ = Result.ExecuteNonQuery();
        }
      }
      finally
      {
        // closing the Connection
        _dBconn.Close();
      }
    }

    /// <summary>
    /// Returns 14 marker values in select order: index 0 is TriggerOn and index 13 is RuhePos. A
    /// missing row or a DB-null column leaves 0 in that slot. There is no catch here, so on an
    /// exception the connection is closed only when leaveOpen is false.
    /// </summary>
    public long[] ReadForceCurveDataTimes(Guid executedActionID, bool leaveOpen)
    {
      var retValue = new long[14];

      if (_dBconn.State == System.Data.ConnectionState.Closed)
        _dBconn.Open();

      try
      {
        using (SqlCeCommand Result = new SqlCeCommand("SELECT ExecutedActionID, TriggerOn, Jumped, Landed, Fmax, Vmax, Pmax, Smax, V0, F110, FLastHalbe, EndJump, Vmin, FmaxGlobal, RuhePos FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @ExecutedActionID)", _dBconn))
        {
          Result.Parameters.AddWithValue("@ExecutedActionID", executedActionID);
          using (SqlCeDataReader reader = Result.ExecuteReader())
          {
            if (reader.Read())
            {
              for (int i = 0; i < 14; i++)
              {
                // Ordinal i + 1 skips column 0, which is ExecutedActionID.
                if (!reader.IsDBNull(i + 1))
                  retValue[i] = reader.GetInt64(i + 1);
              }
            }
          }
        }
      }
      finally
      {
        // closing the Connection
        if (!leaveOpen)
        {
          _dBconn.Close();
        }
      }

      return retValue;
    }

    /// <summary>
    /// Maps each parameter Number to its name and format string. Rows with any null field are
    /// skipped. The connection is always closed afterwards, whatever its state before the call.
    /// </summary>
    public IReadOnlyDictionary<int, TestActionParameterDescription> ReadParameterDescriptions()
    {
      var retValue = new Dictionary<int, TestActionParameterDescription>();

      if (_dBconn.State == System.Data.ConnectionState.Closed)
        _dBconn.Open();

      try
      {
        using (SqlCeCommand Result = new SqlCeCommand("SELECT Number, Name, FormatString FROM \"Mld.Parameter\"", _dBconn))
        {
          using (SqlCeDataReader reader = Result.ExecuteReader())
          {
            while (reader.Read())
            {
              if (!reader.IsDBNull(0) &&
                !reader.IsDBNull(1) &&
                !reader.IsDBNull(2))
              {
                try
                {
                  // Indexer assignment rather than Add, so a repeated Number overwrites the
                  // earlier entry instead of throwing. A failed cast drops the row through the
                  // catch below.
                  retValue[(int)reader["Number"]] = new TestActionParameterDescription(
                    (string)reader["Name"],
                    (string)reader["FormatString"]);

                }
                catch
                {
                  // Ignore errors (non parameter fields that have a number and a title)
                }
              }
            }
          }
        }
      }
      finally
      {
        // closing the Connection
        _dBconn.Close();
      }

      return retValue;
    }
    #endregion
    #region Operations

    /// <summary>
    /// Returns the ResultCurves blob of one action. The result is null when _dBconn is null, no row
    /// matches, the value is DB null or it has zero length.
    /// </summary>
    public byte[] getMeasureCurve(Guid ActionID, bool leaveOpen)
    {
      byte[] mb = null;
      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
          {
            _dBconn.Open();
          }
          using (SqlCeCommand cmd = new SqlCeCommand("SELECT ResultCurves FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @TID)", _dBconn))
          {
            SqlCeParameter param = new SqlCeParameter();
            param.ParameterName = "@TID";
            param.Value = ActionID;
            cmd.Parameters.Add(param);

            using (SqlCeDataReader reader = cmd.ExecuteReader())
            {
              long rl = 0;
              if (reader.Read() == false)
              {
                // Returning from inside the try still runs the finally, which closes the
                // connection unless leaveOpen is set.
                return mb;
              }
              if (!reader.IsDBNull(0))
              {
                // Calling GetBytes with a null buffer returns the field's total length. The second
                // call then copies the bytes into an array of exactly that size.
                rl = reader.GetBytes(0, 0, null, 0, int.MaxValue);
                if (rl > 0)
                {
                  mb = new byte[rl];
                  rl = reader.GetBytes(0, 0, mb, 0, mb.Length);
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          Log.Error(ex, "getMeasureCurve( {ActionID}, {LeaveOpen} )", ActionID, leaveOpen);
          // Forces the finally block to close the connection after a failure before the exception
          // is rethrown.
          leaveOpen = false;
          throw;
        }
        finally
        {
          if (_dBconn != null && !leaveOpen)
          {
            _dBconn.Close();
          }
        }
      }

      return mb;
    }

    /// <summary>
    /// Returns {Jumped, V0} for the action, with 0 for a DB-null column. Returns null when no row
    /// matches or _dBconn is null.
    /// </summary>
    public long[] getJumpMarker(Guid ActionID, bool leaveOpen)
    {
      long[] retValue = null;
      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
          {
            _dBconn.Open();
          }
          // The command here is never disposed, unlike in the other reads.
          SqlCeCommand cmd = new SqlCeCommand("SELECT Jumped, V0 FROM \"Mld.ExecutedAction\" WHERE (ExecutedActionID = @TID)", _dBconn);
          SqlCeParameter param = null;
          param = new SqlCeParameter();
          param.ParameterName = "@TID";
          param.Value = ActionID;
          cmd.Parameters.Add(param);

          using (SqlCeDataReader reader = cmd.ExecuteReader())
          {
            if (reader.Read() == false)
            {
              return retValue;
            }
            retValue = new long[2];
            if (!reader.IsDBNull(0))
            {
              retValue[0] = reader.GetInt64(0);
            }
            if (!reader.IsDBNull(1))
            {
              retValue[1] = reader.GetInt64(1);
            }
          }

        }
        catch (Exception ex)
        {
          Log.Error(ex, "getJumpMarker( {ActionID}, {LeaveOpen} )", ActionID, leaveOpen);
          // As in getMeasureCurve, a failure always leaves the connection closed.
          leaveOpen = false;
          throw;
        }
        finally
        {
          if (_dBconn != null && !leaveOpen)
          {
            _dBconn.Close();
          }
        }
      }
      return retValue;
    }

    /// <summary>
    /// Returns true whenever _dBconn exists, even if the delete threw or matched no row; false only
    /// when there is no connection. The connection is always closed afterwards.
    /// </summary>
    public bool deleteAction(Guid ActionId)
    {
      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
          {
            _dBconn.Open();
          }
          using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"Mld.ExecutedAction\" WHERE ExecutedActionID=@ExecutedActionID", _dBconn))
          {
            cmd.Parameters.AddWithValue("@ExecutedActionID", ActionId);
            _ = cmd.ExecuteNonQuery();
          }
        }
        catch
        {
          // ignore errors
        }
        finally
        {
          if (_dBconn != null)
          {
            _dBconn.Close();
          }
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Reassigns the action to another test by rewriting its TestExecutedID. Failures are logged,
    /// not thrown, and the connection is always closed.
    /// </summary>
    public void MoveAction(Guid actionID, Guid targetTestID)
    {
      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
          {
            _dBconn.Open();
          }
          using (SqlCeCommand cmd = new SqlCeCommand("UPDATE \"Mld.ExecutedAction\" SET TestExecutedID = @NewTestID WHERE ExecutedActionID = @ExecutedActionID", _dBconn))
          {
            cmd.Parameters.AddWithValue("@NewTestID", targetTestID);
            cmd.Parameters.AddWithValue("@ExecutedActionID", actionID);
            _ = cmd.ExecuteNonQuery();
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
    /// Unlike the other update methods, the result reflects the outcome: true only when at least
    /// one row changed, false on no match or an error. The error is logged without the exception
    /// object.
    /// </summary>
    public bool updateActionValid(Guid ActionId, bool valid)
    {
      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
          {
            _dBconn.Open();
          }
          SqlCeCommand updateCmd = new SqlCeCommand("UPDATE \"Mld.ExecutedAction\" SET IsSelectedAsValid = @IsSelectedAsValid WHERE ExecutedActionID = @ExecutedActionID", _dBconn);
          updateCmd.Parameters.AddWithValue("@IsSelectedAsValid", valid);
          updateCmd.Parameters.AddWithValue("@ExecutedActionID", ActionId);

          var retValue = updateCmd.ExecuteNonQuery();
          // Returning from within try still passes through the finally that closes the connection.
          return retValue > 0;
        }
        catch (Exception)
        {
          Log.Error("Fehler beim Aktualisieren der Gültigkeit von Aktion {ID}", ActionId);
          return false;
        }
        finally
        {
          if (_dBconn != null)
          {
            _dBconn.Close();
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Stores the enum as its int value. Returns true whenever _dBconn exists, because errors are
    /// swallowed.
    /// </summary>
    public bool updateActionExecutionType(Guid ActionId, MldAction.ExecutionTypeEnum executionTypeID)
    {
      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
          {
            _dBconn.Open();
          }
          SqlCeCommand updateCmd = new SqlCeCommand("UPDATE \"Mld.ExecutedAction\" SET ExecutionTypeID = @ExecutionTypeID WHERE ExecutedActionID = @ExecutedActionID", _dBconn);
          updateCmd.Parameters.AddWithValue("@ExecutionTypeID", (int)executionTypeID);
          updateCmd.Parameters.AddWithValue("@ExecutedActionID", ActionId);

          _ = updateCmd.ExecuteNonQuery();
        }
        catch
        {
          // ignore errors
        }
        finally
        {
          if (_dBconn != null)
          {
            _dBconn.Close();
          }
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// Deletes the test's action rows first and the test row second, inside one try with no
    /// transaction. If the first delete throws, the second is skipped. If the second throws, the
    /// actions are already gone. Errors are logged, and the method returns true whenever _dBconn
    /// exists.
    /// </summary>
    public bool deleteTest(Guid TestId)
    {
      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
          {
            _dBconn.Open();
          }
          using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"Mld.ExecutedAction\" WHERE TestExecutedID=@TestExecutedID", _dBconn))
          {
            cmd.Parameters.AddWithValue("@TestExecutedID", TestId);
            _ = cmd.ExecuteNonQuery();
          }
          using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM \"Mld.TestExecuted\" WHERE TestExecutedID=@TestExecutedID", _dBconn))
          {
            cmd.Parameters.AddWithValue("@TestExecutedID", TestId);
            _ = cmd.ExecuteNonQuery();
          }
        }
        catch (Exception ex)
        {
          Log.Error(ex, "deleteTest({TestID}", TestId);
        }
        finally
        {
          if (_dBconn != null)
          {
            _dBconn.Close();
          }
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// Adds five nullable columns to Mld.TestExecuted, each in its own try, so an ALTER that fails,
    /// for example because the column already exists, does not stop the rest. It can therefore run
    /// on every start without harm.
    /// </summary>
    private void createProtocolColumns()
    {

      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
          {
            // If opening fails, the first catch swallows it and each later ALTER fails and is
            // swallowed as well.
            _dBconn.Open();
          }
          _ = new SqlCeCommand("ALTER TABLE \"Mld.TestExecuted\" ADD COLUMN [UserText] nvarchar(500) NULL", _dBconn).ExecuteNonQuery();
        }
        catch
        {
          // ignore errors
        }
        try
        {
          _ = new SqlCeCommand("ALTER TABLE \"Mld.TestExecuted\" ADD COLUMN [Slider1] int NULL", _dBconn).ExecuteNonQuery();
        }
        catch
        {
          // ignore errors
        }
        try
        {
          _ = new SqlCeCommand("ALTER TABLE \"Mld.TestExecuted\" ADD COLUMN [Slider2] int NULL", _dBconn).ExecuteNonQuery();
        }
        catch
        {
          // ignore errors
        }
        try
        {
          _ = new SqlCeCommand("ALTER TABLE \"Mld.TestExecuted\" ADD COLUMN [Slider3] int NULL", _dBconn).ExecuteNonQuery();
        }
        catch
        {
          // ignore errors
        }
        try
        {
          _ = new SqlCeCommand("ALTER TABLE \"Mld.TestExecuted\" ADD COLUMN [Slider4] int NULL", _dBconn).ExecuteNonQuery();
        }
        catch
        {
          // ignore errors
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
    /// Adds the ShortComment column and swallows any failure, such as the column already existing.
    /// The connection is closed afterwards in every case.
    /// </summary>
    private void CreateShortCommentColumn()
    {
      if (_dBconn != null)
      {
        try
        {
          if (_dBconn.State == System.Data.ConnectionState.Closed)
            _dBconn.Open();

          new SqlCeCommand("ALTER TABLE \"Mld.TestExecuted\" ADD COLUMN [ShortComment] nvarchar(50) NULL", _dBconn).ExecuteNonQuery();
        }
        catch { }
        finally
        {
          if (_dBconn != null)
            _dBconn.Close();
        }
      }
    }
    #endregion
  }
}
