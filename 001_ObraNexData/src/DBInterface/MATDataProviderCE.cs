/*
 * Opens a SQL Server Compact database file as a data and settings provider and brings its schema
 * up to date. Init clears two default settings on the caller's provider and warns about an
 * oversized file. It then runs PrepareDB, which creates missing structures and keeps reading the
 * stored "Version" setting, running the matching migration step until no case matches. Each step
 * shares the _dBconn connection. A step opens the connection only if it is closed and closes it
 * only if it opened it. It runs each SQL statement inside a try so that a failure is logged, then
 * writes the next version number.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Data;
using Serilog;

namespace ObraNex.Data.DBInterface
{
	public partial class MATDataProviderCE : SqlCeBase, IDisposable, IDBMATInterface, ISettingsProvider
	{
		private bool constraintRemoved;

		#region constructor/destructor/init/dispose ---------------------

		/// <summary>
		/// Starts with _dBok false, so Init reports failure unless _dBok becomes true during
		/// PrepareDB.
		/// </summary>
		public MATDataProviderCE()
		{
			_dBok = false;
		}

		/// <summary>
		/// Runs only when Dispose() was not called first. It passes false, so _dBconn is not
		/// touched on the finalizer thread, where other managed objects may already have been
		/// finalized.
		/// </summary>
		~MATDataProviderCE()
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal in terms of
			// readability and maintainability.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			// Take yourself off the Finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);

		}

		/// <summary>
		/// With cleanManged false, which is the finalizer path, nothing is released. With true, the
		/// shared connection is disposed.
		/// </summary>
		private void Dispose(bool cleanManged)
		{
			// If cleanManged is true, it is safe to clean-up 
			// managed resources.
			if (cleanManged)
			{
				// Cleanup managed objects by calling their 
				// Dispose() methods.
				if (_dBconn != null)
				{
					_dBconn.Dispose();
				}
			}
		}

		/// <summary>
		/// Clears the caller's DefaultConnectionString and DefaultProvider before preparing this
		/// database; a null provider skips both. The result mirrors _dBok after PrepareDB has run.
		/// </summary>
		public bool Init(ISettingsProvider settingsProvider)
		{
			if (settingsProvider != null) settingsProvider.SetSettingsValue(@"DefaultConnectionString", null);
			if (settingsProvider != null) settingsProvider.SetSettingsValue(@"DefaultProvider", null);

			try
			{
				// 3500000000 bytes is about 3.26 GiB: a 3.6e9-byte file shows the warning and a
				// 3.4e9-byte one does not. If DBPath is missing or unreadable, FileInfo.Length
				// throws and the catch only logs it, so Init still goes on to PrepareDB.
				if (new FileInfo( DBPath ).Length > 3500000000)
				{
					MessageBox.Show( Strings.MATDataProviderCE_SizeWarning_Content, Strings.MATDataProviderCE_SizeWarning_Caption, MessageBoxButton.OK, MessageBoxImage.Warning );
				}
			}
			catch (Exception ex)
			{
				Log.Error( ex, @"Init - Dateigröße prüfen und Warnung anzeigen" );
			}

			PrepareDB();
			if (!_dBok) return false;

			return true;
		}

		/// <summary>
		/// kann mehrere Zugriffe ohne Synch verarbeiten
		/// </summary>
		public bool SupportsMultipleSimultaneousUsers => false ;

		public string Title => DBPath;
		public bool CanCleanUp => true;

		#endregion constructor/destructor/init/dispose ---------------------

		/// <summary>
		/// Closes only an open connection, so a null, never-opened or already closed _dBconn is
		/// left as it is. Unlike Dispose, a closed connection can be opened again later.
		/// </summary>
		public void closeDB()
		{
			if (_dBconn != null && _dBconn.State == ConnectionState.Open)
			{
				_dBconn.Close();
			}
		}

		/// <summary>
		/// The Version setting is first read only after all the Create* calls, so those calls must
		/// stay ahead of the future-version check and the migration loop.
		/// </summary>
		public void PrepareDB()
		{
			createTableIndex();
			// Each column group is added only when its probe column is missing from
			// Mld.TestExecuted, so running PrepareDB again on an updated file skips both.
			if (!testIfColumnExists(@"Mld.TestExecuted", @"UserText")) createProtocolColumns();
			if (!testIfColumnExists(@"Mld.TestExecuted", @"ShortComment")) CreateShortCommentColumn();
			CreateUsersTable();
			CreateAssignedPersonsTable();
			CreateAssignedGroupsTable();
			CreateAssignedSubGroupsTable();
			CreateSettingsTable();

			// falls DB von zukünftiger Version
			try
			{
				// Any stored version above 25 shows the warning, for example "26"; "25" or lower
				// does not. A missing or non-numeric value makes int.Parse throw, which is only
				// logged, and the migration loop below still runs.
				if (int.Parse( ((ISettingsProvider)this).GetSettingsValue( "Version" ) ) > 25)
				{
					MessageBox.Show( Strings.MATDataProviderCE_FutureDB_Content, Strings.MATDataProviderCE_FutureDB_Caption, MessageBoxButton.OK, MessageBoxImage.Warning );
				}
			}
			catch (Exception ex)
			{
				Log.Error( ex, @"Fehler beim Prüfen auf zukünftige Version" );
			}

			// Each pass reads Version again and runs one step, and every step writes the next
			// number, so continue re-enters the switch with the new value. For example, starting
			// at "3", steps 3→4, 4→5 and so on run in turn until the value matches no case, and
			// then break ends the loop. Each step must advance Version, or its case would run
			// again without end.
			while (true)
			{
				// Matching is on exact strings, so values such as " 3" or "03" match no case and
				// leave the database at that version.
				switch (((ISettingsProvider)this).GetSettingsValue( "Version" ))
				{
					case "1":
						MigrateFrom1To2();
						continue;
					case "2":
						MigrateFrom2To3();
						continue;
					case "3":
						MigrateFrom3To4();
						continue;
					case "4":
						MigrateFrom4To5();
						continue;
					case "5":
						MigrateFrom5To6();
						continue;
					case "6":
						MigrateFrom6To7();
						continue;
					case "7":
						MigrateFrom7To8();
						continue;
					case "8":
						MigrateFrom8To9();
						continue;
					case "9":
						MigrateFrom9To10();
						continue;
					case "10":
						MigrateFrom10To11();
						continue;
					case "11":
						MigrateFrom11To12();
						continue;
					case "12":
						MigrateFrom12To13();
						continue;
					case "13":
						MigrateFrom13To14();
						continue;
					case "14":
						MigrateFrom14To15();
						continue;
					case "15":
						MigrateFrom15To16();
						continue;
					case "16":
						MigrateFrom16To17();
						continue;
					case "17":
						MigrateFrom17To18();
						continue;
					case "18":
						MigrateFrom18To19();
						continue;
					case "19":
						MigrateFrom19To20();
						continue;
					case "20":
						MigrateFrom20To21();
						continue;
					case "21":
						MigrateFrom21To22();
						continue;
					case "22":
						MigrateFrom22To23();
						continue;
					case "23":
						MigrateFrom23To24();
						continue;
					case "24":
						MigrateFrom24To25();
						continue;
				}

				break;
			}
			_columnExistsCache.Clear(); // Cache kann falsche Einträge haben
		}

		/// <summary>
		/// Renames and hides one user row with a fixed ID; an UPDATE that matches no row is not an
		/// error. When _dBconn is null, no SQL runs but Version still moves to 2, and every step
		/// below behaves the same way.
		/// </summary>
		private void MigrateFrom1To2()
		{
			if (_dBconn != null)
			{
				// True only when this step opened the connection itself, so the finally block
				// closes it then. A caller that had the connection open keeps it open.
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand deleteCommand = new SqlCeCommand( @"UPDATE ""Cyc.Users"" SET ""Name"" = 'ObraNexadmin', ""Hidden""=1 WHERE ""ID"" = 'c1783d26-1924-4f1c-9f2f-a194453d4f1a'", _dBconn ))
					{
						deleteCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom1To2()" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"2" );
		}

		/// <summary>
		/// If TestSuiteID already exists, the ALTER throws and the error is logged, and the version
		/// still advances to 3.
		/// </summary>
		private void MigrateFrom2To3()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand deleteCommand = new SqlCeCommand( @"ALTER TABLE ""training.SollTrainingVorgaben"" ADD ""TestSuiteID"" uniqueidentifier", _dBconn ))
					{
						deleteCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom2To3()" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"3" );
		}

		/// <summary>
		/// Runs three independent try blocks, so a failed Metadata ALTER does not stop the renames.
		/// Inside the third block the four renames and two inserts run in order, and the first
		/// failure skips the rest. For example, if the Kurzhantel row already exists, its insert
		/// throws and the Kettlebell insert never runs.
		/// </summary>
		private void MigrateFrom3To4()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"ALTER TABLE ""training.UebungsVorlage"" ADD ""Metadata"" nvarchar(1000)", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom3To4() Metadata-Spalte hinzufügen" );
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"UPDATE ""training.Motorik"" SET ""Name"" = 'Hüfte' WHERE ""ID"" = '77c639b1-a977-4f14-8c4e-e8a469e78b9b'", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom3To4() Motorik ändern" );
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"UPDATE ""training.Geraet"" SET ""Name"" = 'spezifisch' WHERE ""ID"" = '932fa4a8-64df-49a4-af84-daa9f00efade'", _dBconn ))
					{
						command.ExecuteNonQuery();
					}

					using (SqlCeCommand command = new SqlCeCommand( @"UPDATE ""training.Geraet"" SET ""Name"" = 'Gerät-Seilzug' WHERE ""ID"" = '43afcbfa-623f-4335-aca8-c4446a1c0703'", _dBconn ))
					{
						command.ExecuteNonQuery();
					}

					using (SqlCeCommand command = new SqlCeCommand( @"UPDATE ""training.Geraet"" SET ""Name"" = 'Suspension' WHERE ""ID"" = '6430810a-630d-4fa9-afa9-418be9decb6e'", _dBconn ))
					{
						command.ExecuteNonQuery();
					}

					using (SqlCeCommand command = new SqlCeCommand( @"UPDATE ""training.Geraet"" SET ""Name"" = 'Langhantel' WHERE ""ID"" = '0b4994c5-c23d-4560-bbd8-ab5302c50520'", _dBconn ))
					{
						command.ExecuteNonQuery();
					}

					using (SqlCeCommand command = new SqlCeCommand( @"INSERT INTO ""training.Geraet"" (""Name"", ""ID"") Values ('Kurzhantel', 'D0E8A72F-D80C-498F-B77A-2E9B8B251B02')", _dBconn ))
					{
						command.ExecuteNonQuery();
					}

					using (SqlCeCommand command = new SqlCeCommand( @"INSERT INTO ""training.Geraet"" (""Name"", ""ID"") Values ('Kettlebell', 'AF4159AB-73CE-4E43-815F-544E3351568E')", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom3To4() Geräte ändern" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"4" );
		}

		/// <summary>
		/// Adding a nullable column leaves NULL in LetzteAenderung for every existing row.
		/// </summary>
		private void MigrateFrom4To5()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"ALTER TABLE ""training.UebungsVorlage"" ADD ""LetzteAenderung"" datetime NULL", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom4To5()" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"5" );
		}

		/// <summary>
		/// Nulls an exercise's description when it equals the text of the row it references through
		/// VorlagenID, so the text remains only on that row. For example, exercise text 'X' with
		/// referenced text 'X' becomes NULL, while 'X' against 'Y' stays. A NULL on either side
		/// compares as unknown in SQL, so that row is left untouched.
		/// </summary>
		private void MigrateFrom5To6()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( 
					@"UPDATE [training.UEbung] SET [Beschreibung1] = NULL WHERE [ID] IN(
					 SELECT [training.UEbung].[ID]
					 FROM
					 [training.UEbung] JOIN [training.UEbungsVorlage] ON [training.UEbung].[VorlagenID] = [training.UEbungsVorlage].[ID]
					 WHERE[training.UEbung].[Beschreibung1] = [training.UEbungsVorlage].[Beschreibung1]
					 )", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom5To6() redundante Beschreibung1 löschen" );
				}

				// Beschreibung2 has its own try, so a failure on Beschreibung1 does not block it.
				try
				{
					using (SqlCeCommand command = new SqlCeCommand(
					@"UPDATE [training.UEbung] SET [Beschreibung2] = NULL WHERE [ID] IN(
					 SELECT [training.UEbung].[ID]
					 FROM
					 [training.UEbung] JOIN [training.UEbungsVorlage] ON [training.UEbung].[VorlagenID] = [training.UEbungsVorlage].[ID]
					 WHERE [training.UEbung].[Beschreibung2] = [training.UEbungsVorlage].[Beschreibung2]
					 )", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom5To6() redundante Beschreibung2 löschen" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"6" );
		}

		/// <summary>
		/// The table and its composite key are created in two statements. If the table already
		/// exists, the CREATE fails and is logged, and the key step still runs; it fails and is
		/// logged too when the key is already present. The key allows one row per GeraetID and
		/// PersonID pair.
		/// </summary>
		private void MigrateFrom6To7()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"CREATE TABLE [training.VerwendeteGeraete] ([GeraetID] uniqueidentifier NOT NULL, [PersonID] uniqueidentifier NOT NULL, [Verwendung] int NOT NULL)", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom6To7() - Fehler beim Erzeugen der Tabelle" );
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"ALTER TABLE [training.VerwendeteGeraete] ADD CONSTRAINT [PK_VerwendeteGeraete] PRIMARY KEY ([GeraetID], [PersonID])", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom6To7() - Fehler beim Erzeugen des Primary-Key-Constraints" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"7" );
		}

		/// <summary>
		/// Existing configurations get NULL in the new Maximalpuls column.
		/// </summary>
		private void MigrateFrom7To8()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand deleteCommand = new SqlCeCommand( @"ALTER TABLE ""training.TrainingsKonfiguration"" ADD ""Maximalpuls"" int NULL", _dBconn ))
					{
						deleteCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom7To8()" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"8" );
		}

		/// <summary>
		/// Adds the System flag to two tables in separate try blocks, so an existing column in one
		/// table does not block the other. MigrateFrom15To16 filters on TrainingsEinheit.System, so
		/// this step must run before it.
		/// </summary>
		private void MigrateFrom8To9()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					// Übungsvorlage
					using (SqlCeCommand deleteCommand = new SqlCeCommand( @"ALTER TABLE ""training.UEbungsVorlage"" ADD ""System"" bit NULL", _dBconn ))
					{
						deleteCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom8To9() - Übungsvorlage" );
				}

				try
				{
					// Trainingseinheit
					using (SqlCeCommand deleteCommand = new SqlCeCommand( @"ALTER TABLE ""training.TrainingsEinheit"" ADD ""System"" bit NULL", _dBconn ))
					{
						deleteCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom8To9() - Trainingseinheit" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"9" );
		}

		private void MigrateFrom9To10()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"ALTER TABLE ""training.ZielDefinition"" ADD ""System"" bit NULL", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom9To10()" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"10" );
		}

		/// <summary>
		/// Existing units get NULL in LetzteAenderung.
		/// </summary>
		private void MigrateFrom10To11()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"ALTER TABLE ""training.TrainingsEinheit"" ADD ""LetzteAenderung"" datetime NULL", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom10To11()" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"11" );
		}

		/// <summary>
		/// Adds two columns to UEbung and then copies the sequence and unit assignment from
		/// UEbungsListe into them. The filling block needs the two ALTERs before it to have
		/// succeeded or to have found the columns already present.
		/// </summary>
		private void MigrateFrom11To12()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand dropCommand = new SqlCeCommand( @"ALTER TABLE[training.TrainingsEinheit] ADD [Wettkampf] bit NULL", _dBconn ))
					{
						dropCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom11To12() - Trainingseinheit.Wettkampf erzeugen" );
				}

				try
				{
					using (SqlCeCommand dropCommand = new SqlCeCommand( @"ALTER TABLE [training.UEbung] ADD [SequenzNummer] int NULL", _dBconn ))
					{
						dropCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom11To12() - Übung.SequenzNummer erzeugen" );
				}

				try
				{
					using (SqlCeCommand dropCommand = new SqlCeCommand( @"ALTER TABLE [training.UEbung] ADD [TrainingseinheitID] uniqueidentifier NULL", _dBconn ))
					{
						dropCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom11To12() - Übung.TrainingseinheitID erzeugen" );
				}

				try
				{
					// All source rows are buffered first, so the reader is disposed before any
					// UPDATE runs on the same connection.
					List< (Guid ID, int SequenzNummer, Guid TrainingseinheitID)> liste = new List< (Guid, int, Guid)>(  );

					using (SqlCeCommand sourceCommand = new SqlCeCommand( @"SELECT [UebungID], [SequenzNummer], [TrainingseinheitID] FROM [training.UEbungsListe]", _dBconn ))
					{
						using (SqlCeDataReader reader = sourceCommand.ExecuteReader())
						{
							while (reader.Read())
							{
								// Rows with a NULL in any of the three columns are skipped, so
								// those exercises keep NULL in both new columns.
								if (!reader.IsDBNull(0) && !reader.IsDBNull(1) && !reader.IsDBNull(2))
								{
									liste.Add( (reader.GetGuid(0), reader.GetInt32(1), reader.GetGuid(2)) );
								}
							}
						}
					}

					foreach (var uebung in liste)
					{
						// For example, a list row (A, 3, T) sets SequenzNummer 3 and
						// TrainingseinheitID T on the UEbung whose ID is A, and an ID with no
						// UEbung row updates nothing. If the same UebungID appears twice, the
						// later row wins. Any failing UPDATE jumps to the catch, and the remaining
						// rows stay unfilled.
						using (SqlCeCommand targetCommand = new SqlCeCommand( @"UPDATE [training.UEbung] SET [SequenzNummer] = @SequenzNummer, [TrainingseinheitID] = @TrainingseinheitID WHERE [ID]=@ID", _dBconn ))
						{
							targetCommand.Parameters.AddWithValue( @"@ID", uebung.ID );
							targetCommand.Parameters.AddWithValue( @"@SequenzNummer", uebung.SequenzNummer );
							targetCommand.Parameters.AddWithValue( @"@TrainingseinheitID", uebung.TrainingseinheitID );
							targetCommand.ExecuteNonQuery();
						}
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom11To12() - Übung.SequenzNummer und TrainingseinheitID füllen" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"12" );
		}

		/// <summary>
		/// Both new columns are nullable, so existing rows get NULL, and each ALTER is tried on its
		/// own.
		/// </summary>
		private void MigrateFrom12To13()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"ALTER TABLE [training.SollTrainingVorgaben] ADD [Manuell] bit NULL", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom12To13() - SollTrainingVorgaben.Manuell erzeugen" );
				}

				try
				{
					using (SqlCeCommand dropCommand = new SqlCeCommand( @"ALTER TABLE [training.SollTrainingVorgaben] ADD [TrainingsTage] int NULL", _dBconn ))
					{
						dropCommand.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom12To13() - SollTrainingVorgaben.TrainingsTage erzeugen" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"13" );
		}

		/// <summary>
		/// Changes the format string of one parameter row chosen by a fixed ID; if no row has that
		/// ID, nothing changes and no error is raised.
		/// </summary>
		private void MigrateFrom13To14()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"UPDATE [Mld.Parameter] SET [FormatString] = '#.00' WHERE [ParameterID] = '8d4ba418-f526-4dff-a4ac-52f9927934b8'", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom13To14() Parameter ändern" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"14" );
		}

		/// <summary>
		/// Existing persons get NULL in Gruppenbeitritt.
		/// </summary>
		private void MigrateFrom14To15()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand( @"ALTER TABLE [trt.Person] ADD [Gruppenbeitritt] datetime NULL", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom14To15() - Trt.Person.Gruppenbeitritt erzeugen" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"15" );
		}

		/// <summary>
		/// Clears both descriptions on each exercise whose unit has vorlage = 1 and System = 1;
		/// units with System NULL or 0 are untouched. This step relies on TrainingseinheitID being
		/// filled in the 11→12 step and on System being added in 8→9. Exercises without a unit ID
		/// drop out of the join.
		/// </summary>
		private void MigrateFrom15To16()
		{
			if (_dBconn != null)
			{
				bool connectExists = false;
				if (_dBconn.State != ConnectionState.Open)
				{
					_dBconn.Open();
					connectExists = true;
				}

				try
				{
					using (SqlCeCommand command = new SqlCeCommand(
					@"UPDATE [training.UEbung] SET [Beschreibung1] = NULL WHERE [ID] IN(
					 SELECT [training.UEbung].[ID]
					 FROM
					 [training.UEbung] JOIN [training.TrainingsEinheit] ON [training.UEbung].[TrainingseinheitID] = [training.TrainingsEinheit].[ID]
					 WHERE [training.TrainingsEinheit].[vorlage] = 1 AND [training.TrainingsEinheit].[System] = 1
					 )", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom15To16() Beschreibung1 löschen" );
				}

				// Beschreibung2 is cleared in its own try with the same join, so a failure on
				// Beschreibung1 does not block it.
				try
				{
					using (SqlCeCommand command = new SqlCeCommand(
					@"UPDATE [training.UEbung] SET [Beschreibung2] = NULL WHERE [ID] IN(
					 SELECT [training.UEbung].[ID]
					 FROM
					 [training.UEbung] JOIN [training.TrainingsEinheit] ON [training.UEbung].[TrainingseinheitID] = [training.TrainingsEinheit].[ID]
					 WHERE [training.TrainingsEinheit].[vorlage] = 1 AND [training.TrainingsEinheit].[System] = 1
					 )", _dBconn ))
					{
						command.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					Log.Error( ex, @"MigrateFrom15To16() Beschreibung2 löschen" );
				}
				finally
				{
					if (connectExists) _dBconn.Close();
				}
			}

			((ISettingsProvider)this).SetSettingsValue( @"Version", @"16" );
		}
	}
}
