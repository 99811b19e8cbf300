/*
 * Reads training data from a SQL Server Compact database through the shared connection _dBconn and
 * turns the rows into ORM objects: training appointments with their sessions, translations,
 * exercises, exercise templates and goal definitions. Every reader follows the same steps: open
 * the connection if it is closed, run a query, map each row, then close the connection only if
 * this method opened it. The bulk readers return dictionaries keyed by ID, and the single readers
 * return the first matching row or null. The private dataRowTo* helpers read columns by position,
 * so they depend on the column order of the matching query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Windows;

using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface {
    /// <summary>
    /// Training-Management-Database interface for SQL CE
    /// </summary>
    public partial class TrtDataProviderCE : SqlCeBase, IDBTrTInterface {

        #region termin

        /// <summary>
        /// Returns each training appointment of one person that lies wholly inside the given
        /// window, paired with the training session it points to. If there is no connection it
        /// returns an empty list. There is no catch, so a query or mapping error reaches the caller
        /// once the finally block has run.
        /// </summary>
        public IReadOnlyList<(Termin, Trainingseinheit)> getTrainingstermine(Guid athleteId, DateTime startDate, DateTime endDate) {
            List<(Termin, Trainingseinheit)> res = new List<(Termin, Trainingseinheit)>();
            if (this._dBconn == null) return res;
            // Set only when this method opens the connection itself, so a connection the caller
            // already holds open is left open afterwards.
            bool closeAfterSelect = false;

            try {
                if(this._dBconn.State != ConnectionState.Open) {
                    this._dBconn.Open();
                    closeAfterSelect = true;
                }
                // The LEFT OUTER JOIN keeps appointments whose DatenID matches no session; their
                // session columns come back as database nulls. Both bounds are strict: with from =
                // 1 March 00:00 and to = 8 March 00:00, an appointment from 1 March 00:00 to 1
                // March 01:00 is left out because Anfang is not greater than from.
                using (SqlCeCommand select = new SqlCeCommand(@"SELECT ""training.Termin"".""ID"" AS ""TerminID"",""training.Termin"".""Name"" AS ""TerminName"",""training.Termin"".""Beschreibung"" AS ""TerminBeschreibung"",""training.Termin"".""Anfang"" AS ""TerminAnfang"",""training.Termin"".""Ende"" AS ""TerminEnde"",""training.Termin"".""TerminProperty"" AS ""TerminProperty"",""training.Termin"".""Extra"" AS ""TerminExtra"",""training.Termin"".""VorlageTermin"" AS ""VorlageTermin"",""training.TrainingsEinheit"".""ID"" AS ""TrainingsEinheitID"",""training.TrainingsEinheit"".""Name"" AS ""TrainingsEinheitName"",""training.TrainingsEinheit"".""Beschreibung"" AS ""TrainingsEinheitBeschreibung"",""training.TrainingsEinheit"".""aktiv"" AS ""TrainingsEinheitAktiv"",""training.TrainingsEinheit"".""vorlage"" AS ""TrainingsEinheitVorlage"",""training.TrainingsEinheit"".""Berechnet"" AS ""TrainingsEinheitBerechnet"", ""training.TrainingsEinheit"".""DefaultZeit"" AS ""TrainingsEinheitDefaultZeit"",""training.TrainingsEinheit"".""Effektivierung"" AS ""TrainingsEinheitEffektivierung"",""training.TrainingsEinheit"".""Entwicklung"" AS ""TrainingsEinheitEntwicklung"",""training.TrainingsEinheit"".""BasisEinheitID"" AS ""TrainingsEinheitBasisEinheitID"",""training.TrainingsEinheit"".""Kurs"" AS ""TrainingsEinheitKurs"",""training.TrainingsEinheit"".""PoolID"" AS ""TrainingsEinheitPoolID"",""training.TrainingsEinheit"".""Anfaenger"" AS ""TrainingsEinheitAnfaenger"",""training.TrainingsEinheit"".""Wettkampf"" AS ""TrainingsEinheitWettkampf"",""training.TrainingsEinheit"".""Kommentar"" AS ""TrainingsEinheitKommentar"",""training.TrainingsEinheit"".""Erledigt"" AS ""TrainingsEinheitErledigt"" FROM ""training.Termin"" LEFT OUTER JOIN ""training.TrainingsEinheit"" ON ""training.Termin"".""DatenID"" = ""training.TrainingsEinheit"".""ID"" WHERE PersonID = @PersonID AND Anfang > @from AND Ende < @to AND TerminTypeID = @terminType", _dBconn)) {

                    // PersonID is filtered but not selected, so athleteId is copied into each
                    // Termin below instead of being read from the row.
                    select.Parameters.AddWithValue("@PersonID", athleteId);
                    select.Parameters.AddWithValue("@from", startDate);
                    select.Parameters.AddWithValue("@to", endDate);

                    // Only training appointments are selected. This must stay equal to the
                    // TerminType set on each Termin below.
                    select.Parameters.AddWithValue("@terminType", (int)TerminType.Training);

                    // The reader is moved forward only by the while condition; every Read<T>(name)
                    // call inside the loop reads a named column of the current row.
                    using (var reader = select.ExecuteReader()) {
                        while (reader.Read()) {
                            // DatenID and the session's ID are both taken from the joined
                            // TrainingsEinheitID column, so the two halves of the tuple always
                            // refer to the same session.
                            res.Add((new Termin() {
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
                                VorlageTermin = reader.Read<Guid>("VorlageTermin"),
                            }, new Trainingseinheit() {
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
                                Kommentar = reader.Read<string>("TrainingsEinheitKommentar")??"",
                                Erledigt = reader.Read<bool>("TrainingsEinheitErledigt"),

                            }));
                        }
                    }
                }

            }
            finally {
                // Runs on success and on an exception, closing the connection only in the case
                // where this method opened it.
                if (closeAfterSelect) {
                    this._dBconn.Close();
                }
            }

            return res;
        }
        #endregion

        #region uebersetzung
        /// <summary>
        /// Loads all translation rows into a dictionary keyed by ID. It returns an empty dictionary
        /// when there is no connection, and also when the query fails, because the empty catch
        /// below absorbs the exception.
        /// </summary>
        public Dictionary<Guid, UEbersetzung> getUEbersetzung() {
            Dictionary<Guid, UEbersetzung> res = new Dictionary<Guid, UEbersetzung>();

            bool closeAfterSelect = false;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        closeAfterSelect = true;
                    }

                    // SELECT * fixes the column order by the table definition, and
                    // dataRowToUEbersetzung reads the columns by that position.
                    SqlCeDataAdapter da = new SqlCeDataAdapter(@"SELECT * FROM ""training.UEbersetzungen""", _dBconn);
                    DataTable dt = new DataTable();
                    da.Fill(dt);

                    if (dt != null) {
                        if (dt.Rows != null) {
                            // Rows that dataRowToUEbersetzung rejects (errors or a null ID) yield
                            // null and are skipped. Two rows with the same ID would make Add
                            // throw, the catch would absorb it, and the rows added before it would
                            // be returned.
                            res = new Dictionary<Guid, UEbersetzung>();
                            UEbersetzung uebersetzung = null;
                            DataRow dr = null;
                            for (int i = 0; i < dt.Rows.Count; i++) {
                                dr = dt.Rows[i];
                                uebersetzung = this.dataRowToUEbersetzung(dr);
                                if (uebersetzung != null) {
                                    res.Add(uebersetzung.ID, uebersetzung);
                                }
                            }

                        }
                        // The table is disposed only after every row has been copied into new
                        // objects, so nothing returned still points to it.
                        dt.Dispose();
                        dt = null;
                    }
                }
                catch {
                }
                finally {
                    if (this._dBconn != null && closeAfterSelect ) {
                        _dBconn.Close();
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Fetches one translation by ID. It returns null when there is no connection, no matching
        /// row, the row fails mapping, or the query throws.
        /// </summary>
        public UEbersetzung getUEbersetzung(Guid ID) {
            bool closeAfterSelect = false;
            UEbersetzung res = null;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        closeAfterSelect = true;
                    }

                    SqlCeCommand select = new SqlCeCommand(@"SELECT * FROM ""training.UEbersetzung"" WHERE ID = @ID", this._dBconn);
                    select.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter da = new SqlCeDataAdapter();
                    da.SelectCommand = select;
                    DataTable dt = new DataTable();
                    // Fill opens and closes the connection only when it is not open already. Here
                    // it is open, so the finally block below controls when it closes.
                    da.Fill(dt);

                    if (dt != null) {
                        if (dt.Rows != null) {
                            // Only the first row is used; ID is expected to be unique, so any
                            // further rows would be ignored.
                            if (dt.Rows.Count > 0) {
                                DataRow dr = dt.Rows[0];
                                res = this.dataRowToUEbersetzung(dr);
                            }
                        }
                        dt.Dispose();
                        dt = null;
                    }
                    // The finally block still runs before this value reaches the caller. The
                    // return after the if is reached only when the connection is null or an
                    // exception was caught.
                    return res;
                }
                catch {
                }
                finally {
                    if (this._dBconn != null && closeAfterSelect) {
                        this._dBconn.Close();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Maps a translation row by column position: 0 is the ID and 1 to 6 are Name and Bereich1
        /// to Bereich5. It returns null for a null row, a row with errors, or a null ID.
        /// </summary>
        private UEbersetzung dataRowToUEbersetzung(DataRow dr) {
            UEbersetzung res = null;
            if (dr != null && !dr.HasErrors && !dr.IsNull(0)) {
                res = new UEbersetzung();
                res.ID = (Guid)dr[0];
                if (dr[1] != DBNull.Value) {
                    res.Name = (string)dr[1];
                } else {
                    // A database null never ends up in these string properties; each column falls
                    // back to its own Strings resource text.
                    res.Name = Strings.General_UnknownÜbungsname;
                }
                if (dr[2] != DBNull.Value) {
                    res.Bereich1 = (string)dr[2];
                } else {
                    res.Bereich1 = Strings.General_Bereich1;
                }
                if (dr[3] != DBNull.Value) {
                    res.Bereich2 = (string)dr[3];
                } else {
                    res.Bereich2 = Strings.General_Bereich2;
                }
                if (dr[4] != DBNull.Value) {
                    res.Bereich3 = (string)dr[4];
                } else {
                    res.Bereich3 = Strings.General_Bereich3;
                }
                if (dr[5] != DBNull.Value) {
                    res.Bereich4 = (string)dr[5];
                } else {
                    res.Bereich4 = Strings.General_Bereich4;
                }
                if (dr[6] != DBNull.Value) {
                    res.Bereich5 = (string)dr[6];
                } else {
                    res.Bereich5 = Strings.General_Bereich5;
                }
            }

            return res;
        }
        #endregion

        #region UEbung
        /// <summary>
        /// Fetches one exercise by ID, following the same open, query, map and close steps as the
        /// translation lookup, and returns null in the same cases.
        /// </summary>
        public UEbung getUEbung(Guid ID) {
            UEbung res = null;
            bool closeAfterSelect = false;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        closeAfterSelect = true;
                    }

                    // SELECT * fixes the column order by the table, and dataRowToUEbung expects at
                    // least 16 columns in a set order.
                    SqlCeCommand select = new SqlCeCommand(@"SELECT * FROM ""training.UEbung"" WHERE ID = @ID", this._dBconn);
                    select.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter da = new SqlCeDataAdapter();
                    da.SelectCommand = select;
                    DataTable dt = new DataTable();
                    da.Fill(dt);

                    if (dt != null) {
                        if (dt.Rows != null) {
                            if (dt.Rows.Count > 0) {
                                var dr = dt.Rows[0];
                                res = this.dataRowToUEbung(dr);

                            }
                        }
                        dt.Dispose();
                        dt = null;
                    }
                    return res;
                }
                catch {
                }
                finally {
                    if (this._dBconn != null && closeAfterSelect) {
                        this._dBconn.Close();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Maps an exercise row by position, from 0 (ID) to 15 (Erledigt). Each nullable column
        /// gets its own default, so callers can tell absent values apart by type: IDs become
        /// Guid.Empty, counts and amounts become 0, Name and the extra text become empty strings,
        /// and the two descriptions stay null.
        /// </summary>
        private UEbung dataRowToUEbung(DataRow dr) {
            UEbung res = null;
            if (dr != null && !dr.HasErrors && !dr.IsNull(0)) {
                res = new UEbung();
                res.ID = (Guid)dr[0];

                // Each cast such as (Guid) or (double) has to match the column's stored type
                // exactly; unboxing a value of another type throws, and getUEbung's catch would
                // then return null.
                if (dr[1] != DBNull.Value) {
                    res.VorlagenID = (Guid)dr[1];
                } else {
                    res.VorlagenID = Guid.Empty;
                }

                if (dr[2] != DBNull.Value) {
                    res.BelastungsbereichID = (Guid)dr[2];
                } else {
                    res.BelastungsbereichID = Guid.Empty;
                }

                if (dr[3] != DBNull.Value) {
                    res.Name = (string)dr[3];
                } else {
                    res.Name = string.Empty;
                }

                if (dr[4] != DBNull.Value) {
                    res.Beschreibung1 = (string)dr[4];
                } else {
                    res.Beschreibung1 = null;
                }

                if (dr[5] != DBNull.Value) {
                    res.Beschreibung2 = (string)dr[5];
                } else {
                    res.Beschreibung2 = null;
                }

                if (dr[6] != DBNull.Value) {
                    res.WertEinheit1 = (double)dr[6];
                } else {
                    res.WertEinheit1 = 0;
                }

                if (dr[7] != DBNull.Value) {
                    res.WertEinheit2 = (double)dr[7];
                } else {
                    res.WertEinheit2 = 0;
                }

                if (dr[8] != DBNull.Value) {
                    res.ZusatzEingabeNum = (double)dr[8];
                } else {
                    res.ZusatzEingabeNum = 0;
                }

                if (dr[9] != DBNull.Value) {
                    res.ZusatzEingabeText = (string)dr[9];
                } else {
                    res.ZusatzEingabeText = string.Empty;
                }

                if (dr[10] != DBNull.Value) {
                    res.SequenzNummer = (int)dr[10];
                } else {
                    res.SequenzNummer = 0;
                }

                if (dr[11] != DBNull.Value) {
                    res.TrainingseinheitID = (Guid)dr[11];
                } else {
                    res.TrainingseinheitID = Guid.Empty;
                }

                if (dr[12] != DBNull.Value) {
                    res.PauseZwischenZweiSerienInSekunden = (int)dr[12];
                }
                else {
                    // With no stored value, both rest periods default to 180 seconds, the same
                    // default that dataRowToUEbungsVorlage applies to templates.
                    res.PauseZwischenZweiSerienInSekunden = 180;
                }

                if (dr[13] != DBNull.Value) {
                    res.PauseNachDerÜbungInSekunden = (int)dr[13];
                }
                else {
                    res.PauseNachDerÜbungInSekunden = 180;
                }
                if (dr[14] != DBNull.Value) {
                    res.Kommentar = (string)dr[14];
                }
                else {
                    res.Kommentar = string.Empty;
                }

                if (dr[15] != DBNull.Value) {
                    res.Erledigt = (bool)dr[15];
                }
                else {
                    res.Erledigt = false;
                }
            }
            return res;
        }

        #endregion

        #region ÜbungsVorlage
        
        /// <summary>
        /// Loads every exercise template into a dictionary keyed by ID. It uses the same connection
        /// handling and error handling as getUEbersetzung.
        /// </summary>
        public Dictionary<Guid, UEbungsVorlage> getUEbungsvorlage() {
            Dictionary<Guid, UEbungsVorlage> res = new Dictionary<Guid, UEbungsVorlage>();
            bool closeAfterSelect = false;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        closeAfterSelect = true;
                    }

                    // The explicit column list fixes the order that dataRowToUEbungsVorlage reads
                    // by index (0 = ID through 20 = PauseUebung). Any change here must be matched
                    // there and in the single-template query.
                    SqlCeDataAdapter da = new SqlCeDataAdapter(@"SELECT ""ID"", ""DefaultBelastungsbereichID"", ""Name"", ""UebersetzungID"", ""MotorikID"", ""AusfuehrungID"", ""GeraetID"", ""Kuerzel"", ""Ort"", ""Beschreibung1"", ""Beschreibung2"", ""spezifisch"", ""EinschraenkungKnie"", ""EinschraenkungRuecken"", ""MinTrainingsLevel"", ""Metadata"", ""LetzteAenderung"", ""System"", ""Dauer"", ""PauseSerie"", ""PauseUebung"" FROM ""training.UEbungsVorlage""", _dBconn);
                    DataTable dt = new DataTable();
                    da.Fill(dt);

                    if (dt != null) {
                        if (dt.Rows != null) {
                            // The templates themselves are built by dataRowToUEbungsVorlage; rows
                            // it rejects are left out, and a duplicate ID would stop the loop
                            // through the caught exception.
                            res = new Dictionary<Guid, UEbungsVorlage>();
                            UEbungsVorlage vorlage = null;
                            DataRow dr = null;
                            for (int i = 0; i < dt.Rows.Count; i++) {
                                dr = dt.Rows[i];
                                vorlage = this.dataRowToUEbungsVorlage(dr);
                                if (vorlage != null) {
                                    res.Add(vorlage.ID, vorlage);
                                }
                            }

                        }
                        dt.Dispose();
                        dt = null;
                    }
                }
                catch {
                }
                finally {
                    if (this._dBconn != null && closeAfterSelect) {
                        _dBconn.Close();
                    }
                }
            }

            return res;
        }
        
        /// <summary>
        /// Fetches one template by ID. The query is the same column list as the bulk load plus a
        /// WHERE clause, so both go through the same mapping.
        /// </summary>
        public UEbungsVorlage getUEbungsvorlage(Guid ID) {
            bool closeAfterSelect = false;
            UEbungsVorlage res = null;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        closeAfterSelect = true;
                    }

                    // The column list is a second copy of the one in getUEbungsvorlage(); both
                    // must stay in the same order for dataRowToUEbungsVorlage.
                    SqlCeCommand select = new SqlCeCommand(@"SELECT ""ID"", ""DefaultBelastungsbereichID"", ""Name"", ""UebersetzungID"", ""MotorikID"", ""AusfuehrungID"", ""GeraetID"", ""Kuerzel"", ""Ort"", ""Beschreibung1"", ""Beschreibung2"", ""spezifisch"", ""EinschraenkungKnie"", ""EinschraenkungRuecken"", ""MinTrainingsLevel"", ""Metadata"", ""LetzteAenderung"", ""System"", ""Dauer"", ""PauseSerie"", ""PauseUebung"" FROM ""training.UEbungsVorlage""" + @" WHERE ID = @ID", this._dBconn);
                    select.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter da = new SqlCeDataAdapter();
                    da.SelectCommand = select;
                    DataTable dt = new DataTable();
                    da.Fill(dt);

                    if (dt != null) {
                        if (dt.Rows != null) {
                            if (dt.Rows.Count > 0) {

                                var dr = dt.Rows[0];
                                res = this.dataRowToUEbungsVorlage(dr);
                            }
                        }
                        dt.Dispose();
                        dt = null;
                    }
                    return res;
                }
                catch {
                }
                finally {
                    if (this._dBconn != null && closeAfterSelect) {
                        this._dBconn.Close();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Maps a template row by the position set in the two queries above. It returns null for a
        /// null row, a row with errors, or a null ID.
        /// </summary>
        private UEbungsVorlage dataRowToUEbungsVorlage(DataRow dr) {
            UEbungsVorlage res = null;
            if (dr != null && !dr.HasErrors && !dr.IsNull(0)) {
                // Unlike the other mapped types, each template is given a reference to this
                // provider when it is built.
                res = new UEbungsVorlage(this);
                res.ID = (Guid)dr[0];

                if (dr[1] != DBNull.Value) {
                    res.DefaultBelastungsbereichID = (Guid)dr[1];
                } else {
                    res.DefaultBelastungsbereichID = Guid.Empty;
                }

                if (dr[2] != DBNull.Value) {
                    res.Name = (string)dr[2];
                } else {
                    // A missing name becomes a Strings resource placeholder, while Kuerzel, Ort,
                    // both descriptions and MetaData stay null.
                    res.Name = Strings.General_UnknownÜbungsvorlagenname;
                }

                if (dr[3] != DBNull.Value) {
                    res.UebersetzungID = (Guid)dr[3];
                } else {
                    res.UebersetzungID = Guid.Empty;
                }

                if (dr[4] != DBNull.Value) {
                    res.MotorikID = (Guid)dr[4];
                } else {
                    res.MotorikID = Guid.Empty;
                }

                if (dr[5] != DBNull.Value) {
                    res.AusfuehrungID = (Guid)dr[5];
                } else {
                    res.AusfuehrungID = Guid.Empty;
                }

                if (dr[6] != DBNull.Value) {
                    res.GeraetID = (Guid)dr[6];
                } else {
                    res.GeraetID = Guid.Empty;
                }

                if (dr[7] != DBNull.Value) {
                    res.Kuerzel = (string)dr[7];
                } else {
                    res.Kuerzel = null;
                }

                if (dr[8] != DBNull.Value) {
                    res.Ort = (string)dr[8];
                } else {
                    res.Ort = null;
                }

                if (dr[9] != DBNull.Value) {
                    res.Beschreibung1 = (string)dr[9];
                } else {
                    res.Beschreibung1 = null;
                }

                if (dr[10] != DBNull.Value) {
                    res.Beschreibung2 = (string)dr[10];
                } else {
                    res.Beschreibung2 = null;
                }

                if (dr[11] != DBNull.Value) {
                    res.Spezifisch = (bool)dr[11];
                } else {
                    res.Spezifisch = false;
                }

                if (dr[12] != DBNull.Value) {
                    res.EinschraenkungKnie = (bool)dr[12];
                } else {
                    res.EinschraenkungKnie = false;
                }

                if (dr[13] != DBNull.Value) {
                    res.EinschraenkungRuecken = (bool)dr[13];
                } else {
                    res.EinschraenkungRuecken = false;
                }

                if (dr[14] != DBNull.Value) {
                    res.MinTrainingsLevel = (int)dr[14];
                } else {
                    res.MinTrainingsLevel = 0;
                }

                if (dr[15] != DBNull.Value) {
                    res.MetaData = (string)dr[15];
                } else {
                    res.MetaData = null;
                }

                if (dr[16] != DBNull.Value) {
                    res.LetzteAenderung = (DateTime)dr[16];
                } else {
                    // LetzteAenderung is left null when no change time is stored, instead of being
                    // set to a default date.
                    res.LetzteAenderung = null;
                }

                if (dr[17] != DBNull.Value) {
                    res.System = (bool)dr[17];
                } else {
                    res.System = false;
                }

                if (dr[18] != DBNull.Value) {
                    res.DauerEinerWiederholungInSekunden = (int)dr[18];
                } else {
                    // A missing duration per repetition defaults to 3 seconds.
                    res.DauerEinerWiederholungInSekunden = 3;
                }

                if (dr[19] != DBNull.Value) {
                    res.PauseZwischenZweiSerienInSekunden = (int)dr[19];
                }
                else {
                    // Both rest periods default to 180 seconds, matching the exercise mapping.
                    res.PauseZwischenZweiSerienInSekunden = 180;
                }

                if (dr[20] != DBNull.Value) {
                    res.PauseNachDerÜbungInSekunden = (int)dr[20];
                }
                else {
                    res.PauseNachDerÜbungInSekunden = 180;
                }
            }
            return res;
        }
        #endregion

        #region ZielDefinition
        /// <summary>
        /// Loads every goal definition into a dictionary keyed by ID, with the same connection
        /// handling and error handling as the other bulk readers.
        /// </summary>
        public Dictionary<Guid, ZielDefinition> getZielDefinition() {
            Dictionary<Guid, ZielDefinition> res = new Dictionary<Guid, ZielDefinition>();
            bool closeAfterSelect = false;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        closeAfterSelect = true;
                    }

                    // The ORDER BY only sets the order in which rows are added; a Dictionary does
                    // not promise to keep that order when callers enumerate it.
                    SqlCeDataAdapter da = new SqlCeDataAdapter(@"SELECT * FROM ""training.ZielDefinition"" ORDER BY [Name]", _dBconn);
                    DataTable dt = new DataTable();
                    da.Fill(dt);

                    if (dt != null) {
                        if (dt.Rows != null) {
                            // Rows rejected by dataRowToZielDefinition are skipped, and a
                            // duplicate ID ends the loop through the caught exception.
                            res = new Dictionary<Guid, ZielDefinition>();
                            ZielDefinition vorlage = null;
                            DataRow dr = null;
                            for (int i = 0; i < dt.Rows.Count; i++) {
                                dr = dt.Rows[i];
                                vorlage = this.dataRowToZielDefinition(dr);
                                if (vorlage != null) {
                                    res.Add(vorlage.ID, vorlage);
                                }
                            }

                        }
                        dt.Dispose();
                        dt = null;
                    }
                }
                catch {
                }
                finally {
                    if (this._dBconn != null && closeAfterSelect) {
                        _dBconn.Close();
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Fetches one goal definition by ID and returns null when there is no connection, no
        /// matching row, a rejected row, or a failed query.
        /// </summary>
        public ZielDefinition getZielDefinition(Guid ID) {
            bool closeAfterSelect = false;
            ZielDefinition res = null;
            if (_dBconn != null) {
                try {
                    if (_dBconn.State != System.Data.ConnectionState.Open) {
                        _dBconn.Open();
                        closeAfterSelect = true;
                    }

                    SqlCeCommand select = new SqlCeCommand(@"SELECT * FROM ""training.ZielDefinition"" WHERE ID = @ID", this._dBconn);
                    select.Parameters.AddWithValue("@ID", ID);
                    SqlCeDataAdapter da = new SqlCeDataAdapter();
                    da.SelectCommand = select;
                    DataTable dt = new DataTable();
                    da.Fill(dt);

                    if (dt != null) {
                        if (dt.Rows != null) {
                            if (dt.Rows.Count > 0) {
                                var dr = dt.Rows[0];
                                res = this.dataRowToZielDefinition(dr);

                            }
                        }
                        dt.Dispose();
                        dt = null;
                    }
                    return res;
                }
                catch {
                }
                finally {
                    if (this._dBconn != null && closeAfterSelect) {
                        this._dBconn.Close();
                    }
                }
            }
            return res;
        }
        #endregion

        /// <summary>
        /// Maps a goal row by position: 0 ID, 1 Name, 2 Beschreibung, 3 to 7 the int shares, 8
        /// ExtraKategorieID, 9 its share, 10 System. It returns null for a null row, a row with
        /// errors, or a null ID.
        /// </summary>
        private ZielDefinition dataRowToZielDefinition(DataRow dr) {
            ZielDefinition res = null;
            if (dr != null && !dr.HasErrors && !dr.IsNull(0)) {
                res = new ZielDefinition();
                res.ID = (Guid)dr[0];
                // A missing name becomes a Strings resource placeholder and a missing description
                // becomes an empty string.
                if (dr[1] != DBNull.Value) {
                    res.Name = (string)dr[1];
                } else {
                    res.Name = Strings.General_UnknownZielname;
                }
                if (dr[2] != DBNull.Value) {
                    res.Beschreibung = (string)dr[2];
                } else {
                    res.Beschreibung = string.Empty;
                }
                if (dr[3] != DBNull.Value) {
                    // Each share defaults to 0 when null. No check here that the shares add up to
                    // any total, so a row with all nulls maps to a goal with every share at 0.
                    res.KraftAnteil = (int)dr[3];
                } else {
                    res.KraftAnteil = 0;
                }
                if (dr[4] != DBNull.Value) {
                    res.KraftAusdauerAnteil = (int)dr[4];
                } else {
                    res.KraftAusdauerAnteil = 0;
                }
                if (dr[5] != DBNull.Value) {
                    res.AusdauerAnteil = (int)dr[5];
                } else {
                    res.AusdauerAnteil = 0;
                }
                if (dr[6] != DBNull.Value) {
                    res.KoerperStatik = (int)dr[6];
                } else {
                    res.KoerperStatik = 0;
                }
                if (dr[7] != DBNull.Value) {
                    res.AGTAnteil = (int)dr[7];
                } else {
                    res.AGTAnteil = 0;
                }
                if (dr[8] != DBNull.Value) {
                    // Guid.Empty stands for no extra category; its share at column 9 is read
                    // separately and defaults to 0.
                    res.ExtraKategorieID = (Guid)dr[8];
                } else {
                    res.ExtraKategorieID = Guid.Empty;
                }
                if (dr[9] != DBNull.Value) {
                    res.ExtraKategorieAnteil = (int)dr[9];
                } else {
                    res.ExtraKategorieAnteil = 0;
                }
                if (dr[10] != DBNull.Value) {
                    // A missing System flag is read as false.
                    res.System = (bool)dr[10];
                } else {
                    res.System = false;
                }
            }

            return res;
        }

    }
}
