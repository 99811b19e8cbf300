/*
 * Reads appointments (Termin), appointments joined with their training unit, translations
 * (UEbersetzung), exercises (UEbung) and exercise templates (UEbungsVorlage) from PostgreSQL
 * tables through the shared connection _dBconn. Every method returns an empty or null result when
 * _dBconn is null, and otherwise calls EnsureThatConnectionIsOpen or opens the connection itself;
 * the flag that comes back decides whether its finally block closes the connection again. Rows are
 * filled into a DataTable and turned into objects by the static converters on
 * TrtDataProviderSQLServer or by ToUEbungsVorlage; getTrainingstermine instead reads fields one by
 * one from a data reader. All methods except getTrainingstermine catch exceptions, log them with
 * Serilog and return what they have so far.
 */
using Serilog;
using ObraNex.Data.ORM;
using System;
using Npgsql;
using NpgsqlTypes;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ObraNex.Data.DBInterface
{
	public partial class TrtDataProviderPostgres
	{
		/// <summary>
		/// Returns the appointment with the given ID, mapped from the first matching row, or null
		/// when no row matches, the connection is missing or the query fails.
		/// </summary>
		public Termin getTermin(Guid ID)
		{
			bool bCloseConnection = false;
			Termin result = null;

			if (this._dBconn != null)
			{
				try
				{
					// The returned flag is true only when this call opened the connection, so the
					// finally block closes it only in that case.
					bCloseConnection = EnsureThatConnectionIsOpen();

					String sqlCmd = "SELECT * FROM \"training.termin\" WHERE ID = @ID";
					NpgsqlCommand hsql = new NpgsqlCommand(sqlCmd, this._dBconn);
					hsql.Parameters.AddWithValue("@ID", ID);
					using (var dsAdapter = new NpgsqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								var dr = table.Rows[0];
								result = TrtDataProviderSQLServer.ToTermin(dr);
							}
						}
					}
					// Returning inside the try still runs the finally block, so the connection is
					// closed on the success path too.
					return (result);
				}
				catch (Exception exp)
				{
					Log.Error(exp, "getTermin({ID})", ID);
				}
				finally
				{
					if ((this._dBconn != null) && bCloseConnection)
						_dBconn.Close();
				}
			}
			return (result);
		}
		/// <summary>
		/// Lists appointments that overlap the window from..to. Guid.Empty as PersonID means all
		/// persons, and a negative terminType means any type, giving four query variants. For
		/// example, an appointment from 9:00 to 11:00 matches a window of 10:00 to 12:00, because
		/// Ende 11:00 &gt; 10:00 and Anfang 9:00 &lt; 12:00.
		/// </summary>
		public List<Termin> getPersonTermine(Guid PersonID, DateTime from, DateTime to, int terminType)
		{
			bool bCloseConnection = false;
			List<Termin> result = new List<Termin>();

			if (this._dBconn != null)
			{
				try
				{
					bCloseConnection = EnsureThatConnectionIsOpen();

					NpgsqlCommand hsql = null;
					if (PersonID == Guid.Empty)
					{
						if (terminType < 0)
							hsql = new NpgsqlCommand("SELECT * FROM \"training.termin\" WHERE Ende > @from AND Anfang < @to", this._dBconn);
						else
							hsql = new NpgsqlCommand("SELECT * FROM \"training.termin\" WHERE " +
								"Ende > @from AND Anfang < @to AND TerminTypeID = @terminType", this._dBconn);
					}
					else
					{
						if (terminType < 0)
							hsql = new NpgsqlCommand("SELECT * FROM \"training.termin\" WHERE " +
								"PersonID = @PersonID AND Ende > @from AND Anfang < @to", this._dBconn);
						else
							hsql = new NpgsqlCommand("SELECT * FROM \"training.termin\" WHERE " +
								"PersonID = @PersonID AND Ende > @from AND Anfang < @to AND TerminTypeID = @terminType", this._dBconn);
					}

					// All four parameters are bound in every variant, including the ones the
					// chosen query text does not reference.
					hsql.Parameters.AddWithValue("@PersonID", PersonID);
					hsql.Parameters.AddWithValue("@from", from);
					hsql.Parameters.AddWithValue("@to", to);
					hsql.Parameters.AddWithValue("@terminType", terminType);
					using (var dsAdapter = new NpgsqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								result = new List<Termin>();
								Termin t = null;
								DataRow dr = null;
								for (var i = 0; i < table.Rows.Count; i++)
								{
									dr = table.Rows[i];
									// Skips rows that carry errors, have a null first column or
									// have fewer than three columns, and skips rows the converter
									// turns into null.
									if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value && dr.ItemArray.Length > 2)
									{
										t = TrtDataProviderSQLServer.ToTermin(dr);
										if (t != null)
											result.Add(t);
									}
								}
							}
						}
					}
				}
				catch (Exception exp)
				{
					// If the converter throws part way through the loop, the entries added before
					// the failure stay in the returned list.
					Log.Error(exp, "getPersonTermine({PersonID}, {From}, {To}, {Type})", PersonID, from, to, terminType);
				}
				finally
				{
					if ((this._dBconn != null) && bCloseConnection)
						_dBconn.Close();
				}
			}
			return (result);
		}

		public IReadOnlyList<(Termin Termin, Trainingseinheit Trainingseinheit)> getTrainingstermine(Guid athleteId, DateTime startDate, DateTime endDate)
		{
			List<(Termin, Trainingseinheit)> result = new List<(Termin Termin, Trainingseinheit Trainingseinheit)>();
			if (this._dBconn == null)
			{
				return result;
			}

			// This runs before the try, so if opening fails the finally block does not run and
			// nothing is closed.
			bool bCloseConnection = EnsureThatConnectionIsOpen();
			try
			{
				// The LEFT OUTER JOIN keeps appointments whose datenid has no matching training
				// unit; for those, every trainingseinheit column in the row is null.
				using (var command = new NpgsqlCommand("SELECT \"training.termin\".\"id\" AS \"terminid\",\"training.termin\".\"name\" AS \"terminname\",\"training.termin\".\"beschreibung\" AS \"terminbeschreibung\",\"training.termin\".\"anfang\" AS \"terminanfang\",\"training.termin\".\"ende\" AS \"terminende\",\"training.termin\".\"terminproperty\" AS \"terminproperty\",\"training.termin\".\"extra\" AS \"terminextra\",\"training.termin\".\"vorlagetermin\" AS \"vorlagetermin\",\"training.trainingseinheit\".\"id\" AS \"trainingseinheitid\",\"training.trainingseinheit\".\"name\" AS \"trainingseinheitname\",\"training.trainingseinheit\".\"beschreibung\" AS \"trainingseinheitbeschreibung\",\"training.trainingseinheit\".\"aktiv\" AS \"trainingseinheitaktiv\",\"training.trainingseinheit\".\"vorlage\" AS \"trainingseinheitvorlage\",\"training.trainingseinheit\".\"berechnet\" AS \"trainingseinheitberechnet\", \"training.trainingseinheit\".\"defaultzeit\" AS \"trainingseinheitdefaultzeit\",\"training.trainingseinheit\".\"effektivierung\" AS \"trainingseinheiteffektivierung\",\"training.trainingseinheit\".\"entwicklung\" AS \"trainingseinheitentwicklung\",\"training.trainingseinheit\".\"basiseinheitid\" AS \"trainingseinheitbasiseinheitid\",\"training.trainingseinheit\".\"kurs\" AS \"trainingseinheitkurs\",\"training.trainingseinheit\".\"poolid\" AS \"trainingseinheitpoolid\",\"training.trainingseinheit\".\"anfaenger\" AS \"trainingseinheitanfaenger\", \"training.trainingseinheit\".\"wettkampf\" AS \"trainingseinheitwettkampf\", \"training.trainingseinheit\".\"kommentar\" AS \"trainingseinheitkommentar\", \"training.trainingseinheit\".\"erledigt\" AS \"trainingseinheiterledigt\" FROM \"training.termin\" LEFT OUTER JOIN \"training.trainingseinheit\" ON \"training.termin\".\"datenid\" = \"training.trainingseinheit\".\"id\" " +
					"WHERE PersonID = @PersonID AND Anfang > @from AND Ende < @to AND TerminTypeID = @terminType",
					this._dBconn))
				{
					command.Parameters.AddWithValue("@PersonID", athleteId);
					command.Parameters.AddWithValue("@from", startDate);
					command.Parameters.AddWithValue("@to", endDate);
					// Only appointments of type TerminType.Training are selected, which is why the
					// mapping below sets TerminType to that constant instead of reading it.
					command.Parameters.AddWithValue("@terminType", (int)TerminType.Training);
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// PersonenID is taken from the argument, since the WHERE clause fixes
							// it. DatenID is read from the joined unit's id, which equals the
							// appointment's datenid whenever the join matched.
							result.Add((new Termin
							{
								ID = reader.Read<Guid>("TerminID"),
								PersonenID = athleteId,
								Name = reader.Read<string>("TerminName"),
								Beschreibung = reader.Read<string>("TerminBeschreibung"),
								TerminType = (int)TerminType.Training,
								DatenID = reader.Read<Guid>("TrainingsEinheitID"),
								Anfang = reader.Read<DateTime>("TerminAnfang"),
								Ende = reader.Read<DateTime>("TerminEnde"),
								TerminProperty = reader.Read<int>("TerminProperty"),
								Extra1 = reader.Read<int>("TerminExtra"),
								VorlageTermin = reader.Read<Guid>("VorlageTermin")
							},
							new Trainingseinheit
							{
								ID = reader.Read<Guid>("TrainingsEinheitID"),
								Name = reader.Read<string>("TrainingsEinheitName"),
								Beschreibung = reader.Read<string>("TrainingsEinheitBeschreibung"),
								Aktiv = reader.Read<bool>("TrainingsEinheitAktiv"),
								Vorlage = reader.Read<bool>("TrainingsEinheitVorlage"),
								Berechnet = reader.Read<bool>("TrainingsEinheitBerechnet"),
								DefaultZeit = reader.Read<DateTime>("TrainingsEinheitDefaultZeit"),
								Effektivierung = reader.Read<bool>("TrainingsEinheitEffektivierung"),
								Entwicklung = reader.Read<bool>("TrainingsEinheitEntwicklung"),
								BasisEinheitID = reader.Read<Guid>("TrainingsEinheitBasisEinheitID"),
								Kurs = reader.Read<bool>("TrainingsEinheitKurs"),
								PoolID = reader.Read<Guid>("TrainingsEinheitPoolID"),
								Anfaenger = reader.Read<bool>("TrainingsEinheitAnfaenger"),
								Wettkampf = reader.Read<bool>("TrainingsEinheitWettkampf"),
								Kommentar = reader.Read<string>("TrainingsEinheitKommentar") ?? string.Empty,
								Erledigt = reader.Read<bool>("TrainingsEinheitErledigt")
							}));
						}
					}
				}
			}
			finally
			{
				// Closes only a connection this method opened, and also on the exception path.
				if (bCloseConnection)
				{
					_dBconn.Close();
				}
			}
			return (result);
		}

		/// <summary>
		/// Loads every translation into a dictionary keyed by its ID, skipping rows the converter
		/// maps to null.
		/// </summary>
		public Dictionary<Guid, UEbersetzung> getUEbersetzung()
		{
			Dictionary<Guid, UEbersetzung> result = new Dictionary<Guid, UEbersetzung>();
			bool bCloseConnection = false;

			if (this._dBconn != null)
			{
				try
				{
					bCloseConnection = EnsureThatConnectionIsOpen();

					using (var dsAdapter = new NpgsqlDataAdapter(
						"SELECT * FROM \"training.uebersetzungen\"",
						this._dBconn))
					{
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null)
							{
								result = new Dictionary<Guid, UEbersetzung>();
								UEbersetzung ü = null;
								DataRow dr = null;
								for (var i = 0; i < table.Rows.Count; i++)
								{
									dr = table.Rows[i];
									ü = TrtDataProviderSQLServer.ToUEbersetzung(dr);
									if (ü != null)
									{
										// Dictionary.Add throws on a duplicate ID; the catch below
										// logs it and the method returns the entries added up to
										// that point.
										result.Add(ü.ID, ü);
									}
								}
							}
						}
					}
				}
				catch (Exception exp)
				{
					Log.Error(exp, "getUEbersetzung()");
				}
				finally
				{
					if ((this._dBconn != null) && bCloseConnection)
						_dBconn.Close();
				}
			}
			return (result);
		}
		/// <summary>
		/// Returns the translation with the given ID from the first matching row, or null when none
		/// matches or the query fails.
		/// </summary>
		public UEbersetzung getUEbersetzung(Guid ID)
		{
			bool bCloseConnection = false;
			UEbersetzung ü = null;

			if (this._dBconn != null)
			{
				try
				{
					bCloseConnection = EnsureThatConnectionIsOpen();

					var hsql = new NpgsqlCommand("SELECT * FROM \"training.uebersetzungen\" WHERE ID = @ID", this._dBconn);
					hsql.Parameters.AddWithValue("@ID", ID);
					using (var dsAdapter = new NpgsqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								DataRow dr = table.Rows[0];
								ü = TrtDataProviderSQLServer.ToUEbersetzung(dr);
							}
						}
					}
				}
				catch (Exception exp)
				{
					Log.Error(exp, "getUEbersetzung({ID})", ID);
				}
				finally
				{
					if ((this._dBconn != null) && bCloseConnection)
						_dBconn.Close();
				}
			}
			return (ü);
		}

		/// <summary>
		/// Returns the exercise with the given ID from the first matching row, or null when none
		/// matches or the query fails.
		/// </summary>
		public UEbung getUEbung(Guid ID)
		{
			UEbung result = null;
			bool bCloseConnection = false;

			if (this._dBconn != null)
			{
				try
				{
					bCloseConnection = EnsureThatConnectionIsOpen();

					var hsql = new NpgsqlCommand("SELECT * FROM \"training.uebung\" WHERE ID = @ID", this._dBconn);
					hsql.Parameters.AddWithValue("@ID", ID);
					using (var dsAdapter = new NpgsqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								DataRow dr = table.Rows[0];
								result = TrtDataProviderSQLServer.ToUEbung(dr);
							}
						}
					}
					return result;
				}
				catch (Exception exp)
				{
					Log.Error(exp, "getUEbung({ID})", ID);
				}
				finally
				{
					// With two bool operands, the non-short-circuit & gives the same result as &&;
					// both sides are simply evaluated.
					if (this._dBconn != null & bCloseConnection)
						_dBconn.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Lists exercises ordered by sequenznummer ascending. Guid.Empty selects the exercises of
		/// every training unit; any other ID restricts them to that unit.
		/// </summary>
		public List<UEbung> getUEbungsListe(Guid ID)
		{
			List<UEbung> result = new List<UEbung>();
			bool bCloseConnection = false;
			try
			{
				NpgsqlCommand hsql;

				if (this._dBconn != null)
				{
					// Opens the connection directly instead of calling EnsureThatConnectionIsOpen,
					// and records that it did so, so that only a connection opened here is closed
					// in finally.
					if (this._dBconn.State != ConnectionState.Open)
					{
						this._dBconn.Open();
						bCloseConnection = true;
					}
					hsql = new NpgsqlCommand("SELECT * FROM \"training.uebung\"" +
						(ID == Guid.Empty ? string.Empty : " WHERE \"trainingseinheitid\" = @ID") +
						" ORDER BY \"sequenznummer\" ASC",
						this._dBconn);

					// The parameter is bound only when the WHERE clause that uses it was appended.
					if (ID != Guid.Empty) { hsql.Parameters.AddWithValue("@ID", ID); }

					NpgsqlDataAdapter dsAdapter = new NpgsqlDataAdapter();
					dsAdapter.SelectCommand = hsql;
					using (DataTable table = new DataTable())
					{
						dsAdapter.Fill(table);
						foreach (DataRow row in table.Rows)
						{
							// There is no null check here, unlike the other list methods, so
							// whatever ToUEbung returns is added.
							result.Add(TrtDataProviderSQLServer.ToUEbung(row));
						}
					}
				}
				// When _dBconn is null this still returns the empty list created above.
				return result;
			}
			catch (Exception exp)
			{
				Log.Error(exp, "getUEbungsListe({ID})", ID);
			}
			finally
			{
				if (this._dBconn != null & bCloseConnection)
					_dBconn.Close();
			}
			return result;
		}

		/// <summary>
		/// Loads all exercise templates into a dictionary keyed by ID. A duplicate ID makes Add
		/// throw, which is logged, and the partly filled dictionary is returned.
		/// </summary>
		public Dictionary<Guid, UEbungsVorlage> getUEbungsvorlage()
		{
			Dictionary<Guid, UEbungsVorlage> result = new Dictionary<Guid, UEbungsVorlage>();
			bool bCloseConnection = false;

			if (this._dBconn != null)
			{
				try
				{
					bCloseConnection = EnsureThatConnectionIsOpen();

					// Both overloads select the same explicit column list, so ToUEbungsVorlage
					// always receives rows of the same shape.
					using (var dsAdapter = new NpgsqlDataAdapter(
						"SELECT \"id\", \"defaultbelastungsbereichid\", \"name\", \"uebersetzungid\", " +
						"\"motorikid\", \"ausfuehrungid\", \"geraetid\", \"kuerzel\", \"ort\", " +
						"\"beschreibung1\", \"beschreibung2\", \"spezifisch\", \"einschraenkungknie\", \"einschraenkungruecken\", " +
						"\"mintrainingslevel\", \"metadata\", \"system\", \"dauer\", \"pauseserie\", \"pauseuebung\" " +
						"FROM \"training.uebungsvorlage\"",
						this._dBconn))
					{
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null)
							{
								result = new Dictionary<Guid, UEbungsVorlage>();
								UEbungsVorlage ü = null;
								DataRow dr = null;
								for (var i = 0; i < table.Rows.Count; i++)
								{
									dr = table.Rows[i];
									ü = ToUEbungsVorlage(dr);
									if (ü != null)
									{
										result.Add(ü.ID, ü);
									}
								}
							}
						}
					}
				}
				catch (Exception exp)
				{
					Log.Error(exp, "getUEbungsvorlage()");
				}
				finally
				{
					if ((this._dBconn != null) && bCloseConnection)
						_dBconn.Close();
				}
			}
			return (result);
		}
		/// <summary>
		/// Returns the template with the given ID from the first matching row, or null when none
		/// matches or the query fails.
		/// </summary>
		public UEbungsVorlage getUEbungsvorlage(Guid ID)
		{
			bool bCloseConnection = false;
			UEbungsVorlage v = null;

			if (this._dBconn != null)
			{
				try
				{
					bCloseConnection = EnsureThatConnectionIsOpen();

					var hsql = new NpgsqlCommand(
						"SELECT \"id\", \"defaultbelastungsbereichid\", \"name\", \"uebersetzungid\", " +
						"\"motorikid\", \"ausfuehrungid\", \"geraetid\", \"kuerzel\", \"ort\", " +
						"\"beschreibung1\", \"beschreibung2\", \"spezifisch\", \"einschraenkungknie\", \"einschraenkungruecken\", " +
						"\"mintrainingslevel\", \"metadata\", \"system\", \"dauer\", \"pauseserie\", \"pauseuebung\" " +
						"FROM \"training.uebungsvorlage\" WHERE ID = @ID", this._dBconn);
					hsql.Parameters.AddWithValue("@ID", ID);
					using (var dsAdapter = new NpgsqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								DataRow dr = table.Rows[0];
								v = ToUEbungsVorlage(dr);
							}
						}
					}
				}
				catch (Exception exp)
				{
					Log.Error(exp, "getUEbungsvorlage({ID})", ID);
				}
				finally
				{
					if ((this._dBconn != null) && bCloseConnection)
						_dBconn.Close();
				}
			}
			return (v);
		}
	}
}
