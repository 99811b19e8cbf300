/*
 * Reads training appointments, training units, translations, exercises and exercise templates from
 * SQL Server tables and maps each row into its ORM object. Most public getters share one pattern:
 * when the shared connection _dBconn is set, EnsureThatConnectionIsOpen returns a flag, a
 * parameterized query fills a DataTable through SqlDataAdapter, and a private dataRowTo mapper
 * turns rows into objects. A finally block then closes the connection only when that flag is true.
 * Failures are logged through Serilog, and the getter returns whatever it held at that point:
 * null, an empty collection or a partly filled one. getTrainingstermine instead streams a joined
 * query through a SqlDataReader into Termin and Trainingseinheit pairs, and it lets exceptions
 * reach its caller.
 */
using Serilog;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ObraNex.Data.DBInterface
{
	public partial class TrtDataProviderSQLServer : IDBTrTInterface, ISettingsProvider
	{
		#region Trainingseinheit-Daten
		/// <summary>
		/// Builds a Trainingseinheit by reading columns by position, with positions taken from
		/// Trainingseinheit.EStruktur, so the row's columns must come in that enum's order. Returns
		/// null when the row is null, carries errors or has a DBNull ID. Every other DBNull column
		/// gets a fixed default instead of failing.
		/// </summary>
		private Trainingseinheit dataRowToTrainingseinheit(DataRow dr)
		{
			Trainingseinheit result = null;
			if (dr != null && !dr.HasErrors && dr[(int)Trainingseinheit.EStruktur.ID] != DBNull.Value)
			{
				result = new Trainingseinheit();
				// These casts unbox, so each column's runtime type must match exactly, e.g. a Guid
				// for ID. A different type throws InvalidCastException, which this mapper does not
				// catch.
				result.ID = (Guid)dr[(int)Trainingseinheit.EStruktur.ID];
				// A missing name becomes the Data.Strings placeholder, not an empty string as for
				// Beschreibung and Kommentar.
				if (dr[(int)Trainingseinheit.EStruktur.Name] != DBNull.Value)
					result.Name = (string)dr[(int)Trainingseinheit.EStruktur.Name];
				else
					result.Name = Data.Strings.General_UnknownTrainingseinheitname;
				if (dr[(int)Trainingseinheit.EStruktur.Beschreibung] != DBNull.Value)
					result.Beschreibung = (string)dr[(int)Trainingseinheit.EStruktur.Beschreibung];
				else
					result.Beschreibung = string.Empty;
				// Aktiv defaults to true when DBNull, while every other flag in this mapper
				// defaults to false.
				if (dr[(int)Trainingseinheit.EStruktur.Aktiv] != DBNull.Value)
					result.Aktiv = (bool)dr[(int)Trainingseinheit.EStruktur.Aktiv];
				else
					result.Aktiv = true;
				if (dr[(int)Trainingseinheit.EStruktur.Vorlage] != DBNull.Value)
					result.Vorlage = (bool)dr[(int)Trainingseinheit.EStruktur.Vorlage];
				else
					result.Vorlage = false;
				if (dr[(int)Trainingseinheit.EStruktur.Berechnet] != DBNull.Value)
					result.Berechnet = (bool)dr[(int)Trainingseinheit.EStruktur.Berechnet];
				else
					result.Berechnet = false;
				// A missing DefaultZeit becomes DateTime.MinValue, so callers cannot tell it apart
				// from a stored MinValue.
				if (dr[(int)Trainingseinheit.EStruktur.DefaultZeit] != DBNull.Value)
					result.DefaultZeit = (DateTime)dr[(int)Trainingseinheit.EStruktur.DefaultZeit];
				else
					result.DefaultZeit = DateTime.MinValue;
				if (dr[(int)Trainingseinheit.EStruktur.Effektivierung] != DBNull.Value)
					result.Effektivierung = (bool)dr[(int)Trainingseinheit.EStruktur.Effektivierung];
				else
					result.Effektivierung = false;
				if (dr[(int)Trainingseinheit.EStruktur.Entwicklung] != DBNull.Value)
					result.Entwicklung = (bool)dr[(int)Trainingseinheit.EStruktur.Entwicklung];
				else
					result.Entwicklung = false;
				if (dr[(int)Trainingseinheit.EStruktur.BasisEinheitID] != DBNull.Value)
					result.BasisEinheitID = (Guid)dr[(int)Trainingseinheit.EStruktur.BasisEinheitID];
				else
					result.BasisEinheitID = Guid.Empty;
				if (dr[(int)Trainingseinheit.EStruktur.Kurs] != DBNull.Value)
					result.Kurs = (bool)dr[(int)Trainingseinheit.EStruktur.Kurs];
				else
					result.Kurs = false;
				if (dr[(int)Trainingseinheit.EStruktur.PoolID] != DBNull.Value)
					result.PoolID = (Guid)dr[(int)Trainingseinheit.EStruktur.PoolID];
				else
					result.PoolID = Guid.Empty;
				if (dr[(int)Trainingseinheit.EStruktur.Anfaenger] != DBNull.Value)
					result.Anfaenger = (bool)dr[(int)Trainingseinheit.EStruktur.Anfaenger];
				else
					result.Anfaenger = false;
				if (dr[(int)Trainingseinheit.EStruktur.System] != DBNull.Value)
					result.System = (bool)dr[(int)Trainingseinheit.EStruktur.System];
				else
					result.System = false;
				// LetzteAenderung is set to null rather than MinValue, so this property accepts
				// null.
				if (dr[(int)Trainingseinheit.EStruktur.LetzteAenderung] != DBNull.Value)
					result.LetzteAenderung = (DateTime)dr[(int)Trainingseinheit.EStruktur.LetzteAenderung];
				else
					result.LetzteAenderung = null;
				if (dr[(int)Trainingseinheit.EStruktur.Wettkampf] != DBNull.Value)
					result.Wettkampf = (bool)dr[(int)Trainingseinheit.EStruktur.Wettkampf];
				else
					result.Wettkampf = false;
				if (dr[(int)Trainingseinheit.EStruktur.Kommentar] != DBNull.Value)
					result.Kommentar = (string)dr[(int)Trainingseinheit.EStruktur.Kommentar];
				else
					result.Kommentar = string.Empty;
				if (dr[(int)Trainingseinheit.EStruktur.Erledigt] != DBNull.Value)
					result.Erledigt = (bool)dr[(int)Trainingseinheit.EStruktur.Erledigt];
				else
					result.Erledigt = false;
			}
			return (result);
		}
		#endregion

		#region Termin-Daten
		/// <summary>
		/// Returns the appointment with the given ID. It returns null when no row matches, when
		/// _dBconn is null, or when the query fails, in which case the error is logged.
		/// </summary>
		public Termin getTermin(Guid ID)
		{
			bool bCloseConnection = false;
			Termin result = null;

			if (this._dBconn != null)
			{
				try
				{
					// Check the connection and open it if closed
					bCloseConnection = EnsureThatConnectionIsOpen();

					String sqlCmd = "SELECT * FROM \"training.Termin\" WHERE ID = @ID";
					SqlCommand hsql = new SqlCommand(sqlCmd, this._dBconn);
					hsql.Parameters.AddWithValue("@ID", ID);
					using (var dsAdapter = new SqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								// Only the first row is mapped; any further rows are ignored.
								var dr = table.Rows[0];
								result = dataRowToTermin(dr);
							}
						}
					}
					// Returning inside try still runs the finally block, so the connection is
					// closed before the caller receives the result.
					return (result);
				}
				catch (Exception exp)
				{
					Log.Error(exp, "getTermin({ID})", ID);
				}
				finally
				{
					// Closes only when the flag from EnsureThatConnectionIsOpen is true; when it
					// is false, the connection stays open.
					if ((this._dBconn != null) && bCloseConnection)
						_dBconn.Close();
				}
			}
			return (result);
		}
		/// <summary>
		/// A PersonID of Guid.Empty means all persons, and a negative terminType means all types,
		/// which gives four query variants. Returns an empty list when nothing matches, when
		/// _dBconn is null or when the query fails.
		/// </summary>
		public List<Termin> getPersonTermine(Guid PersonID, DateTime from, DateTime to, int terminType)
		{
			bool bCloseConnection = false;
			List<Termin> result = new List<Termin>();

			if (this._dBconn != null)
			{
				try
				{
					// Check the connection and open it if closed
					bCloseConnection = EnsureThatConnectionIsOpen();

					SqlCommand hsql = null;
					if (PersonID == Guid.Empty)
					{
						// Ende > @from AND Anfang < @to selects every appointment that overlaps
						// the window, not only those inside it. For from=10:00 and to=12:00, an
						// appointment from 09:00 to 11:00 is included, while one ending exactly at
						// 10:00 is not.
						if (terminType < 0)
							hsql = new SqlCommand("SELECT * FROM \"training.Termin\" WHERE Ende > @from AND Anfang < @to", this._dBconn);
						else
							hsql = new SqlCommand("SELECT * FROM \"training.Termin\" WHERE " +
								"Ende > @from AND Anfang < @to AND TerminTypeID = @terminType", this._dBconn);
					}
					else
					{
						if (terminType < 0)
							hsql = new SqlCommand("SELECT * FROM \"training.Termin\" WHERE " +
								"PersonID = @PersonID AND Ende > @from AND Anfang < @to", this._dBconn);
						else
							hsql = new SqlCommand("SELECT * FROM \"training.Termin\" WHERE " +
								"PersonID = @PersonID AND Ende > @from AND Anfang < @to AND TerminTypeID = @terminType", this._dBconn);
					}

					// All four parameters are added whichever variant was chosen, so the branches
					// differ only in SQL text. A parameter the text does not reference has no
					// effect on the rows returned.
					hsql.Parameters.AddWithValue("@PersonID", PersonID);
					hsql.Parameters.AddWithValue("@from", from);
					hsql.Parameters.AddWithValue("@to", to);
					hsql.Parameters.AddWithValue("@terminType", terminType);
					using (var dsAdapter = new SqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								// Replaces the initial list. Rows arrive in whatever order SQL
								// Server returns them, since the query has no ORDER BY.
								result = new List<Termin>();
								Termin t = null;
								DataRow dr = null;
								for (var i = 0; i < table.Rows.Count; i++)
								{
									dr = table.Rows[i];
									// Skips rows whose first column is DBNull or that have two or
									// fewer columns; dataRowToTermin then applies its own null and
									// error checks.
									if (dr != null && !dr.HasErrors && dr[0] != DBNull.Value && dr.ItemArray.Length > 2)
									{
										t = dataRowToTermin(dr);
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
		/// <summary>
		/// Maps a row by positions from Termin.EStructure, with the same rules as the
		/// Trainingseinheit mapper: it returns null for a null row, a row with errors or a DBNull
		/// ID.
		/// </summary>
		private Termin dataRowToTermin(DataRow dr)
		{
			Termin result = null;
			if (dr != null && !dr.HasErrors && dr[(int)Termin.EStructure.ID] != DBNull.Value)
			{//hier ist ein Feld belegt
				result = new Termin();
				result.ID = (Guid)dr[(int)Termin.EStructure.ID];
				if (dr[(int)Termin.EStructure.PersonenID] != DBNull.Value)
					result.PersonenID = (Guid)dr[(int)Termin.EStructure.PersonenID];
				else
					result.PersonenID = Guid.Empty;
				if (dr[(int)Termin.EStructure.Name] != DBNull.Value)
					result.Name = (string)dr[(int)Termin.EStructure.Name];
				else
					result.Name = string.Empty;
				if (dr[(int)Termin.EStructure.Beschreibung] != DBNull.Value)
					result.Beschreibung = (string)dr[(int)Termin.EStructure.Beschreibung];
				else
					result.Beschreibung = string.Empty;
				// TerminType, TerminProperty and Extra1 default to 0 when DBNull. DatenID and
				// VorlageTermin default to Guid.Empty, and Anfang and Ende to DateTime.MinValue.
				if (dr[(int)Termin.EStructure.TerminType] != DBNull.Value)
					result.TerminType = (int)dr[(int)Termin.EStructure.TerminType];
				else
					result.TerminType = 0;
				if (dr[(int)Termin.EStructure.DatenID] != DBNull.Value)
					result.DatenID = (Guid)dr[(int)Termin.EStructure.DatenID];
				else
					result.DatenID = Guid.Empty;
				if (dr[(int)Termin.EStructure.Anfang] != DBNull.Value)
					result.Anfang = (DateTime)dr[(int)Termin.EStructure.Anfang];
				else
					result.Anfang = DateTime.MinValue;
				if (dr[(int)Termin.EStructure.Ende] != DBNull.Value)
					result.Ende = (DateTime)dr[(int)Termin.EStructure.Ende];
				else
					result.Ende = DateTime.MinValue;
				if (dr[(int)Termin.EStructure.TerminProperty] != DBNull.Value)
					result.TerminProperty = (int)dr[(int)Termin.EStructure.TerminProperty];
				else
					result.TerminProperty = 0;
				if (dr[(int)Termin.EStructure.VorlageTermin] != DBNull.Value)
					result.VorlageTermin = (Guid)dr[(int)Termin.EStructure.VorlageTermin];
				else
					result.VorlageTermin = Guid.Empty;
				if (dr[(int)Termin.EStructure.Extra1] != DBNull.Value)
					result.Extra1 = (int)dr[(int)Termin.EStructure.Extra1];
				else
					result.Extra1 = 0;
			}
			return (result);
		}

		/// <summary>
		/// Pairs each training appointment of one athlete with its training unit, both read in one
		/// joined query. There is no catch here, so SQL and conversion errors reach the caller
		/// after finally has run. An empty list comes back directly only when _dBconn is null.
		/// </summary>
		public IReadOnlyList<(Termin Termin, Trainingseinheit Trainingseinheit)> getTrainingstermine(Guid athleteId, DateTime startDate, DateTime endDate)
		{
			List<(Termin, Trainingseinheit)> result = new List<(Termin Termin, Trainingseinheit Trainingseinheit)>();
			if (this._dBconn == null)
			{
				return result;
			}

			// This call sits before the try, so if opening fails, the finally block is never
			// entered and nothing is closed.
			bool bCloseConnection = EnsureThatConnectionIsOpen();
			try
			{
				// Anfang > @from AND Ende < @to keeps only appointments lying strictly inside the
				// window, which is narrower than the overlap test in getPersonTermine. With
				// from=10:00, an appointment starting at 10:00 is excluded. The LEFT OUTER JOIN
				// keeps appointments that have no matching unit, and their TrainingsEinheit
				// columns come back NULL.
				using (var command = new SqlCommand("SELECT \"training.Termin\".\"ID\" AS \"TerminID\",\"training.Termin\".\"Name\" AS \"TerminName\",\"training.Termin\".\"Beschreibung\" AS \"TerminBeschreibung\",\"training.Termin\".\"Anfang\" AS \"TerminAnfang\",\"training.Termin\".\"Ende\" AS \"TerminEnde\",\"training.Termin\".\"TerminProperty\" AS \"TerminProperty\",\"training.Termin\".\"Extra\" AS \"TerminExtra\",\"training.Termin\".\"VorlageTermin\" AS \"VorlageTermin\",\"training.TrainingsEinheit\".\"ID\" AS \"TrainingsEinheitID\",\"training.TrainingsEinheit\".\"Name\" AS \"TrainingsEinheitName\",\"training.TrainingsEinheit\".\"Beschreibung\" AS \"TrainingsEinheitBeschreibung\",\"training.TrainingsEinheit\".\"aktiv\" AS \"TrainingsEinheitAktiv\",\"training.TrainingsEinheit\".\"vorlage\" AS \"TrainingsEinheitVorlage\",\"training.TrainingsEinheit\".\"Berechnet\" AS \"TrainingsEinheitBerechnet\", \"training.TrainingsEinheit\".\"DefaultZeit\" AS \"TrainingsEinheitDefaultZeit\",\"training.TrainingsEinheit\".\"Effektivierung\" AS \"TrainingsEinheitEffektivierung\",\"training.TrainingsEinheit\".\"Entwicklung\" AS \"TrainingsEinheitEntwicklung\",\"training.TrainingsEinheit\".\"BasisEinheitID\" AS \"TrainingsEinheitBasisEinheitID\",\"training.TrainingsEinheit\".\"Kurs\" AS \"TrainingsEinheitKurs\",\"training.TrainingsEinheit\".\"PoolID\" AS \"TrainingsEinheitPoolID\",\"training.TrainingsEinheit\".\"Anfaenger\" AS \"TrainingsEinheitAnfaenger\", \"training.TrainingsEinheit\".\"Wettkampf\" AS \"TrainingsEinheitWettkampf\", \"training.TrainingsEinheit\".\"Kommentar\" AS \"TrainingsEinheitKommentar\", \"training.TrainingsEinheit\".\"Erledigt\" AS \"TrainingsEinheitErledigt\" FROM \"training.Termin\" LEFT OUTER JOIN \"training.TrainingsEinheit\" ON \"training.Termin\".\"DatenID\" = \"training.TrainingsEinheit\".\"ID\" " +
					"WHERE PersonID = @PersonID AND Anfang > @from AND Ende < @to AND TerminTypeID = @terminType",
					this._dBconn))
				{
					command.Parameters.AddWithValue("@PersonID", athleteId);
					command.Parameters.AddWithValue("@from", startDate);
					command.Parameters.AddWithValue("@to", endDate);
					// Only training appointments are read; the Termin built below sets the same
					// TerminType to match.
					command.Parameters.AddWithValue("@terminType", (int)TerminType.Training);
					// The reader is disposed at the end of this block, before finally closes the
					// connection.
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// Values are read by alias name, not by position. PersonenID comes
							// from the argument because the WHERE clause limits rows to it.
							// DatenID comes from the joined unit's ID, which equals Termin.DatenID
							// whenever the join matched. A null Kommentar is replaced by an empty
							// string, as in dataRowToTrainingseinheit.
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
				// No null check is needed here, because the method returned early when _dBconn was
				// null.
				if (bCloseConnection)
				{
					_dBconn.Close();
				}
			}
			return (result);
		}
		#endregion

		#region UEbersetzungen-Daten
		/// <summary>
		/// Loads the whole training.UEbersetzungen table into a dictionary keyed by ID. Returns an
		/// empty dictionary when _dBconn is null.
		/// </summary>
		public Dictionary<Guid, UEbersetzung> getUEbersetzung()
		{
			Dictionary<Guid, UEbersetzung> result = new Dictionary<Guid, UEbersetzung>();
			bool bCloseConnection = false;

			if (this._dBconn != null)
			{
				try
				{
					// Check the connection and open it if closed
					bCloseConnection = EnsureThatConnectionIsOpen();

					using (var dsAdapter = new SqlDataAdapter(
						"SELECT * FROM \"training.UEbersetzungen\"",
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
									// Rows with a DBNull ID map to null and are left out.
									ü = dataRowToUEbersetzung(dr);
									if (ü != null)
									{
										// Dictionary.Add throws on a second row with the same ID.
										// The catch logs it, and the method returns the entries
										// added before that row; rows A, B, A give a dictionary
										// holding A and B.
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
		/// Reads one translation by ID from training.UEbersetzung. Returns null when no row
		/// matches, when _dBconn is null or after a logged failure.
		/// </summary>
		public UEbersetzung getUEbersetzung(Guid ID)
		{
			bool bCloseConnection = false;
			UEbersetzung ü = null;

			if (this._dBconn != null)
			{
				try
				{
					// Check the connection and open it if closed
					bCloseConnection = EnsureThatConnectionIsOpen();

					var hsql = new SqlCommand("SELECT * FROM \"training.UEbersetzung\" WHERE ID = @ID", this._dBconn);
					hsql.Parameters.AddWithValue("@ID", ID);
					using (var dsAdapter = new SqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								DataRow dr = table.Rows[0];
								ü = dataRowToUEbersetzung(dr);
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
		/// Maps a row by positions from UEbersetzung.EStruktur. Returns null for a null row, a row
		/// with errors or a DBNull ID. A missing Name becomes the Data.Strings entry
		/// General_UnknownÜbungsname.
		/// </summary>
		private UEbersetzung dataRowToUEbersetzung(DataRow dr)
		{
			UEbersetzung result = null;
			if (dr != null && !dr.HasErrors && dr[(int)UEbersetzung.EStruktur.ID] != DBNull.Value)
			{
				result = new UEbersetzung();
				result.ID = (Guid)dr[(int)UEbersetzung.EStruktur.ID];

				if (dr[(int)UEbersetzung.EStruktur.Name] != DBNull.Value)
					result.Name = (string)dr[(int)UEbersetzung.EStruktur.Name];
				else
					result.Name = Data.Strings.General_UnknownÜbungsname;

				// Each missing Bereich column gets its own Data.Strings default, General_Bereich1
				// to General_Bereich5, rather than being left empty.
				if (dr[(int)UEbersetzung.EStruktur.Bereich1] != DBNull.Value)
					result.Bereich1 = (string)dr[(int)UEbersetzung.EStruktur.Bereich1];
				else
					result.Bereich1 = Data.Strings.General_Bereich1;
				if (dr[(int)UEbersetzung.EStruktur.Bereich2] != DBNull.Value)
					result.Bereich2 = (string)dr[(int)UEbersetzung.EStruktur.Bereich2];
				else
					result.Bereich2 = Data.Strings.General_Bereich2;
				if (dr[(int)UEbersetzung.EStruktur.Bereich3] != DBNull.Value)
					result.Bereich3 = (string)dr[(int)UEbersetzung.EStruktur.Bereich3];
				else
					result.Bereich3 = Data.Strings.General_Bereich3;
				if (dr[(int)UEbersetzung.EStruktur.Bereich4] != DBNull.Value)
					result.Bereich4 = (string)dr[(int)UEbersetzung.EStruktur.Bereich4];
				else
					result.Bereich4 = Data.Strings.General_Bereich4;
				if (dr[(int)UEbersetzung.EStruktur.Bereich5] != DBNull.Value)
					result.Bereich5 = (string)dr[(int)UEbersetzung.EStruktur.Bereich5];
				else
					result.Bereich5 = Data.Strings.General_Bereich5;
			}
			return (result);
		}
		#endregion

		#region UEbung-Data
		/// <summary>
		/// Returns the exercise with the given ID. Returns null when no row matches, when _dBconn
		/// is null or after a logged failure.
		/// </summary>
		public UEbung getUEbung(Guid ID)
		{
			UEbung result = null;
			bool bCloseConnection = false;

			if (this._dBconn != null)
			{
				try
				{
					// Check the connection and open it if closed
					bCloseConnection = EnsureThatConnectionIsOpen();

					var hsql = new SqlCommand("SELECT * FROM \"training.UEbung\" WHERE ID = @ID", this._dBconn);
					hsql.Parameters.AddWithValue("@ID", ID);
					using (var dsAdapter = new SqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								DataRow dr = table.Rows[0];
								result = dataRowToUEbung(dr);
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
					// The single & evaluates both operands, but both are plain bools, so the
					// result is the same as &&.
					if (this._dBconn != null & bCloseConnection)
						_dBconn.Close();
				}
			}
			return result;
		}
		/// <summary>
		/// Maps a row by positions from UEbung.EStruktur. Returns null for a null row, a row with
		/// errors or a DBNull ID.
		/// </summary>
		private UEbung dataRowToUEbung(DataRow dr)
		{
			UEbung result = null;
			if (dr != null && !dr.HasErrors && dr[(int)UEbung.EStruktur.ID] != DBNull.Value)
			{
				result = new UEbung();
				result.ID = (Guid)dr[(int)UEbung.EStruktur.ID];

				if (dr[(int)UEbung.EStruktur.VorlagenID] != DBNull.Value)
					result.VorlagenID = (Guid)dr[(int)UEbung.EStruktur.VorlagenID];
				else
					result.VorlagenID = Guid.Empty;

				if (dr[(int)UEbung.EStruktur.BelastungsbereichID] != DBNull.Value)
					result.BelastungsbereichID = (Guid)dr[(int)UEbung.EStruktur.BelastungsbereichID];
				else
					result.BelastungsbereichID = Guid.Empty;

				if (dr[(int)UEbung.EStruktur.Name] != DBNull.Value)
					result.Name = (string)dr[(int)UEbung.EStruktur.Name];
				else
					result.Name = string.Empty;

				// Beschreibung1 and Beschreibung2 stay null when DBNull, unlike Name,
				// ZusatzEingabeText and Kommentar, which become empty strings. Callers must
				// therefore handle null for these two.
				if (dr[(int)UEbung.EStruktur.Beschreibung1] != DBNull.Value)
					result.Beschreibung1 = (string)dr[(int)UEbung.EStruktur.Beschreibung1];
				else
					result.Beschreibung1 = null;

				if (dr[(int)UEbung.EStruktur.Beschreibung2] != DBNull.Value)
					result.Beschreibung2 = (string)dr[(int)UEbung.EStruktur.Beschreibung2];
				else
					result.Beschreibung2 = null;

				// WertEinheit1, WertEinheit2 and ZusatzEingabeNum are unboxed as double, so their
				// columns must deliver System.Double (SQL float). A decimal column would throw
				// InvalidCastException, which the calling getter catches and logs.
				if (dr[(int)UEbung.EStruktur.WertEinheit1] != DBNull.Value)
					result.WertEinheit1 = (double)dr[(int)UEbung.EStruktur.WertEinheit1];
				else
					result.WertEinheit1 = 0;

				if (dr[(int)UEbung.EStruktur.WertEinheit2] != DBNull.Value)
					result.WertEinheit2 = (double)dr[(int)UEbung.EStruktur.WertEinheit2];
				else
					result.WertEinheit2 = 0;

				if (dr[(int)UEbung.EStruktur.ZusatzEingabeNum] != DBNull.Value)
					result.ZusatzEingabeNum = (double)dr[(int)UEbung.EStruktur.ZusatzEingabeNum];
				else
					result.ZusatzEingabeNum = 0;
				if (dr[(int)UEbung.EStruktur.ZusatzEingabeText] != DBNull.Value)
					result.ZusatzEingabeText = (string)dr[(int)UEbung.EStruktur.ZusatzEingabeText];
				else
					result.ZusatzEingabeText = string.Empty;

				if (dr[(int)UEbung.EStruktur.SequenzNummer] != DBNull.Value)
					result.SequenzNummer = (int)dr[(int)UEbung.EStruktur.SequenzNummer];
				else
					result.SequenzNummer = 0;

				if (dr[(int)UEbung.EStruktur.TrainingseinheitID] != DBNull.Value)
					result.TrainingseinheitID = (Guid)dr[(int)UEbung.EStruktur.TrainingseinheitID];
				else
					result.TrainingseinheitID = Guid.Empty;

				// Both pause values default to 180 seconds when DBNull, not 0.
				if (dr[(int)UEbung.EStruktur.PauseZwischenZweiSerienInSekunden] != DBNull.Value)
					result.PauseZwischenZweiSerienInSekunden = (int)dr[(int)UEbung.EStruktur.PauseZwischenZweiSerienInSekunden];
				else
					result.PauseZwischenZweiSerienInSekunden = 180;

				if (dr[(int)UEbung.EStruktur.PauseNachDerÜbungInSekunden] != DBNull.Value)
					result.PauseNachDerÜbungInSekunden = (int)dr[(int)UEbung.EStruktur.PauseNachDerÜbungInSekunden];
				else
					result.PauseNachDerÜbungInSekunden = 180;

				if (dr[(int)UEbung.EStruktur.Kommentar] != DBNull.Value)
					result.Kommentar = (string)dr[(int)UEbung.EStruktur.Kommentar];
				else
					result.Kommentar = string.Empty;

				if (dr[(int)UEbung.EStruktur.Erledigt] != DBNull.Value)
					result.Erledigt = (bool)dr[(int)UEbung.EStruktur.Erledigt];
				else
					result.Erledigt = false;
			}
			return (result);
		}


		/// <summary>
		/// A Guid.Empty ID returns every exercise of every unit; any other ID returns only
		/// exercises with that TrainingseinheitID. Either way, results are ordered by SequenzNummer
		/// ascending. Returns an empty list when _dBconn is null.
		/// </summary>
		public List<UEbung> getUEbungsListe(Guid ID)
		{
			List<UEbung> result = new List<UEbung>();
			bool bCloseConnection = false;
			try
			{
				SqlCommand hsql;

				if (this._dBconn != null)
				{
					// Open Connection if closed
					if (this._dBconn.State != ConnectionState.Open)
					{
						// Opens the connection directly instead of calling
						// EnsureThatConnectionIsOpen. The flag is set only after Open succeeds, so
						// a failed Open leaves it false and finally does not try to close.
						this._dBconn.Open();
						bCloseConnection = true;
					}
					// The WHERE clause and the @ID parameter are added under the same condition,
					// so a Guid.Empty call sends neither.
					hsql = new SqlCommand("SELECT * FROM \"training.UEbung\"" +
						(ID == Guid.Empty ? string.Empty : " WHERE \"TrainingseinheitID\" = @ID") +
						" ORDER BY \"SequenzNummer\" ASC",
						this._dBconn);

					if (ID != Guid.Empty) { hsql.Parameters.AddWithValue("@ID", ID); }

					// Hilfswerkzeug
					SqlDataAdapter dsAdapter = new SqlDataAdapter();
					dsAdapter.SelectCommand = hsql;
					using (DataTable table = new DataTable())
					{
						dsAdapter.Fill(table);
						foreach (DataRow row in table.Rows)
						{
							// The mapper's result is added unchecked, so a row with a DBNull ID
							// adds a null entry to the list.
							result.Add(dataRowToUEbung(row));
						}
					}
				}
				return result;
			}
			catch (Exception exp)
			{
				// After an error, exercises mapped before it stay in the returned list.
				Log.Error(exp, "getUEbungsListe({ID})", ID);
			}
			finally
			{
				if (this._dBconn != null & bCloseConnection)
					_dBconn.Close();
			}
			return result;
		}
		#endregion

		#region UEbungsvorlage-Data
		/// <summary>
		/// Loads all exercise templates into a dictionary keyed by ID. A duplicate ID is handled as
		/// in getUEbersetzung(): the error is logged and the entries added before it are returned.
		/// </summary>
		public Dictionary<Guid, UEbungsVorlage> getUEbungsvorlage()
		{
			Dictionary<Guid, UEbungsVorlage> result = new Dictionary<Guid, UEbungsVorlage>();
			bool bCloseConnection = false;

			if (this._dBconn != null)
			{
				try
				{
					// Check the connection and open it if closed
					bCloseConnection = EnsureThatConnectionIsOpen();

					// Naming the columns fixes which columns the DataTable holds and their order,
					// whatever other columns the table has. Keep this list in step with the
					// single-ID query below.
					using (var dsAdapter = new SqlDataAdapter(
						/// Achtung:
						/// Statt SELECT * FROM wird die Liste der Felder einzeln aufgeführt.
						"SELECT \"ID\", \"DefaultBelastungsbereichID\", \"Name\", \"UebersetzungID\", " +
						"\"MotorikID\", \"AusfuehrungID\", \"GeraetID\", \"Kuerzel\", \"Ort\", " +
						"\"Beschreibung1\", \"Beschreibung2\", \"spezifisch\", \"EinschraenkungKnie\", \"EinschraenkungRuecken\", " +
						"\"MinTrainingsLevel\", \"Metadata\", \"System\", \"Dauer\", \"PauseSerie\", \"PauseUebung\" " +
						"FROM \"training.UEbungsVorlage\"",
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
									ü = dataRowToUEbungsVorlage(dr);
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
		/// Reads one exercise template by ID. Returns null when no row matches, when _dBconn is
		/// null or after a logged failure.
		/// </summary>
		public UEbungsVorlage getUEbungsvorlage(Guid ID)
		{
			bool bCloseConnection = false;
			UEbungsVorlage v = null;

			if (this._dBconn != null)
			{
				try
				{
					// Check the connection and open it if closed
					bCloseConnection = EnsureThatConnectionIsOpen();

					// Uses the same column list as getUEbungsvorlage(), so both fill DataTables of
					// the same shape for dataRowToUEbungsVorlage; change both lists together.
					var hsql = new SqlCommand(
						/// Achtung:
						/// Statt SELECT * FROM wird die Liste der Felder einzeln aufgeführt.
						"SELECT \"ID\", \"DefaultBelastungsbereichID\", \"Name\", \"UebersetzungID\", " +
						"\"MotorikID\", \"AusfuehrungID\", \"GeraetID\", \"Kuerzel\", \"Ort\", " +
						"\"Beschreibung1\", \"Beschreibung2\", \"spezifisch\", \"EinschraenkungKnie\", \"EinschraenkungRuecken\", " +
						"\"MinTrainingsLevel\", \"Metadata\", \"System\", \"Dauer\", \"PauseSerie\", \"PauseUebung\" " +
						"FROM \"training.UEbungsVorlage\" WHERE ID = @ID", this._dBconn);
					hsql.Parameters.AddWithValue("@ID", ID);
					using (var dsAdapter = new SqlDataAdapter())
					{
						dsAdapter.SelectCommand = hsql;
						using (var table = new DataTable())
						{
							dsAdapter.Fill(table);
							if (table != null && table.Rows != null && table.Rows.Count > 0)
							{
								DataRow dr = table.Rows[0];
								v = dataRowToUEbungsVorlage(dr);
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
		#endregion
	}
}
