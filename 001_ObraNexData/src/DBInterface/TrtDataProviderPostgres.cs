/*
 * Provides the training data reads and writes for PostgreSQL through Npgsql. The constructor only
 * stores the connection string; `Connect` builds a new, unopened `NpgsqlConnection`, so every
 * query method returns its empty result (0, an empty list, null or false) until `Connect` has
 * succeeded. Each query opens the connection when needed, either inline or through
 * `MATDataProviderPostgres.EnsureThatConnectionIsOpen`, and closes it in `finally` only if it
 * opened it itself. Errors are logged with Serilog, and several methods also set `DBok` to false.
 * `updateKategorie` and `updateBelastungsbereich` choose INSERT or UPDATE from a selector;
 * `updateUEbungsVorlage` and `updateUEbung` try UPDATE first and insert when no row was changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using NpgsqlTypes;
using ObraNex.Data.ORM;
using Serilog;

#pragma warning disable S108, S131

namespace ObraNex.Data.DBInterface
{
    /// <summary>Datenbankklasse für Postgres Zugriff</summary>
    /// <remarks>neu</remarks>
    public partial class TrtDataProviderPostgres : IDBTrTInterface
    {
        public TrtDataProviderPostgres(string connectionString)
        {
            // The stored string is whatever `EncryptionHelper.TryToDecrypt` returns for the
            // argument; no connection object exists until `Connect` runs.
            ConnectionString = EncryptionHelper.TryToDecrypt(connectionString);
        }

        /// <summary>
        /// Null until `Connect` succeeds, and replaced on every later `Connect`; each method checks
        /// for null before touching it.
        /// </summary>
        private NpgsqlConnection _dBconn;

        public string ConnectionString { get; set; }

        /// <summary>
        /// Set by `Connect` according to whether the connection object could be created. Several
        /// query methods set it to false on an exception, and only the next `Connect` sets it back
        /// to true.
        /// </summary>
        public bool DBok { get; private set; }

        public bool WriteProtected { get; set; }
        public string DBPath { get; set; }

        /// <summary>
        /// The callers store the result as their "close afterwards" flag, so it decides whether the
        /// connection is closed again at the end of each method.
        /// </summary>
        private bool EnsureThatConnectionIsOpen() => MATDataProviderPostgres.EnsureThatConnectionIsOpen(_dBconn);

        public void Dispose()
        {
            _dBconn?.Dispose();
        }

        public bool Init()
        {
            // Always succeeds without doing anything; the connection is created by `Connect`, not
            // here.
            return true;
        }

        public void openDB()
        {
            // No-op while `Connect` has not produced a connection; an already open connection is
            // left as it is.
            if(_dBconn!= null)
            {
                if(_dBconn.State != System.Data.ConnectionState.Open)
                {
                    _dBconn.Open();
                }
            }
        }
        public void closeDB()
        {
            if (_dBconn != null)
            {
                if (_dBconn.State == System.Data.ConnectionState.Open)
                {
                    _dBconn.Close();
                }
            }
        }
        public void PrepareDB()
        {
            // not required: the schema is loaded with psql (schema/obranex_postgres.sql)
        }
        /// <summary>
        /// Replaces any existing connection. Failure to close the old one is only logged, so it
        /// never blocks creating the new one.
        /// </summary>
        public bool Connect()
        {
            try
            {
                _dBconn?.Close();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Connect() - Fehler beim Schließen der alten Verbindung");
            }
            _dBconn = null;

            try
            {
                // The new connection is not opened here; it is opened lazily by the query methods.
                // If the constructor throws, `_dBconn` stays null and `DBok` becomes false.
                _dBconn = new NpgsqlConnection(ConnectionString);
                DBok = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Connect() - Fehler beim Aufbau der neuen Verbindung");
                DBok = false;
            }
            return DBok;
        }

        /// <summary>The schema's tables for the names the statistics count (TrainingCommonDataModel.updateStatistic).</summary>
        private static readonly Dictionary<string, string> CountTables = new Dictionary<string, string>
        {
            { "ZieleTEListe", "training.zieltelist" }, { "ZielDefinition", "training.zieldefinition" }, { "Trainingseinheit", "training.trainingseinheit" },
            { "UEbung", "training.uebung" }, { "UebungsVorlage", "training.uebungsvorlage" }, { "Belastungsbereich", "training.belastungsbereich" },
            { "Sportart", "training.sportart" }, { "Kategorie", "training.kategorien" }, { "UebersetzungZone", "training.uebersetzungen" },
            { "Trainingsbereich", "training.trainingsbereiche" }
        };

        /// <summary>
        /// Maps the statistic names to table names. For example, "Kategorie" becomes
        /// "training.kategorien". A name not in `CountTables` is used as given, lowercased. Null
        /// input, a missing connection or any error gives 0.
        /// </summary>
        public int countRows(string TableName)
        {
            if (TableName == null) return 0;
            if (CountTables.TryGetValue(TableName, out var table)) TableName = table;
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    clsCon = EnsureThatConnectionIsOpen();

                    // The name is lowercased and embedded double quotes are doubled, so the whole
                    // value stays one quoted identifier; "training.kategorien" is counted as a
                    // single table name, not as schema plus table.
                    object cc = new NpgsqlCommand(String.Format("SELECT COUNT (*) FROM \"{0}\"", TableName.ToLowerInvariant().Replace("\"", "\"\"")), _dBconn).ExecuteScalar();
                    if (cc != null)
                    {
                        // If the count is larger than `int.MaxValue`, `Convert.ToInt32` throws;
                        // the catch below then logs the error, sets `DBok` to false and returns 0.
                        return Convert.ToInt32(cc);
                    }
                    else { return 0; }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "countRows({Table})", TableName);
                    DBok = false;
                    return 0;
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Counts the exercises whose VorlagenID equals `id`, for example to tell whether a
        /// template is still referenced. A missing connection or any error yields 0.
        /// </summary>
        public int countUebungenUsingVorlage(Guid id)
        {
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    clsCon = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = new NpgsqlCommand("SELECT COUNT (*) FROM \"training.uebung\" WHERE VorlagenID=@id", _dBconn);
                    command.Parameters.AddWithValue("@ID", id);
                    object cc = command.ExecuteScalar();
                    if (cc != null)
                    {
                        return Convert.ToInt32(cc);
                    }
                    else { return 0; }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "countUebungenUsingVorlage({ID})", id);
                    DBok = false;
                    return 0;
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns each unit ID only once, even if the unit contains several exercises built from
        /// the same template. Only units whose vorlage column is true are included, and NULL IDs
        /// are skipped.
        /// </summary>
        public IReadOnlyCollection<Guid> GetTrainingseinheitenVorlageIDs(Guid uebungsvorlageID)
        {
            List<Guid> list = new List<Guid>();
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        clsCon = true;
                    }

                    using (var command = new NpgsqlCommand("SELECT DISTINCT \"training.trainingseinheit\".\"id\" FROM \"training.trainingseinheit\" JOIN \"training.uebung\" ON \"training.trainingseinheit\".\"id\" =\"training.uebung\".\"trainingseinheitid\" WHERE \"training.trainingseinheit\".\"vorlage\" = 'true' AND \"training.uebung\".\"vorlagenid\" = @UebungsvorlageID", _dBconn))
                    {
                        command.Parameters.AddWithValue("@UebungsvorlageID", uebungsvorlageID);
                        using (NpgsqlDataReader data = command.ExecuteReader())
                        {
                            while (data.Read())
                            {
                                if (!data.IsDBNull(0)){ list.Add(data.GetGuid(0)); }
                            }
                        }
                    }

                    // Returning inside `try` still runs `finally`, so the connection is closed
                    // when it was opened here.
                    return list;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetTrainingseinheitenVorlageIDs({UebungsvorlageID})", uebungsvorlageID);
                    DBok = false;
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }

            return list;
        }

        /// <summary>
        /// Takes the latest letzteaenderung among system rows of both the unit table and the
        /// exercise-template table. Each query has its own try, so a failure in one still lets the
        /// other contribute. The connection is closed only in the second `finally`.
        /// </summary>
        public DateTime? GetLastChangedSystemTemplate()
        {
            bool clsCon = false;
            DateTime? date1 = null;
            DateTime? date2 = null;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        clsCon = true;
                    }

                    using (var command = new NpgsqlCommand("SELECT MAX(\"letzteaenderung\") FROM \"training.trainingseinheit\" WHERE \"system\"=true", _dBconn))
                    {
                        // MAX over no rows yields a database NULL, which the `as DateTime?` cast
                        // turns into null rather than throwing.
                        date1 = command.ExecuteScalar() as DateTime?;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetLastChangedSystemTemplate - Trainingseinheit");
                    DBok = false;
                }
                try
                {
                    using (var command = new NpgsqlCommand("SELECT MAX(\"letzteaenderung\") FROM \"training.uebungsvorlage\" WHERE \"system\"=true", _dBconn))
                    {
                        // The connection is not reopened here; it relies on the state left after
                        // the first query.
                        date2 = command.ExecuteScalar() as DateTime?;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetLastChangedSystemTemplate - Übungsvorlage");
                    DBok = false;
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }

            // Example: units last changed at 10:00 and templates at 12:00 give 12:00. When only
            // one of them has a value, that value is returned; when neither has one, the result is
            // null.
            if (date1.HasValue && date2.HasValue)
            {
                return (date1.Value > date2.Value) ? date1 : date2;
            }
            else { return date1 ?? date2; }
        }

        /// <summary>
        /// Walks template → exercise → unit → goal link, so a motor skill counts when any exercise
        /// in any unit linked to the goal uses a template with that skill. Errors are logged but,
        /// unlike the other reads, leave `DBok` unchanged.
        /// </summary>
        public IReadOnlyCollection<Guid> VerfügbareMotorikenEinesZiels(Guid zielID)
        {
            List<Guid> list = new List<Guid>();
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        clsCon = true;
                    }
                    using (var command = new NpgsqlCommand("SELECT DISTINCT \"training.uebungsvorlage\".\"motorikid\"\r\nFROM \"training.uebungsvorlage\"\r\n\tJOIN \"training.uebung\" ON \"training.uebungsvorlage\".\"id\"=\"training.uebung\".\"vorlagenid\"\r\n\tJOIN \"training.trainingseinheit\" ON \"training.uebung\".\"trainingseinheitid\"=\"training.trainingseinheit\".\"id\"\r\n\tJOIN \"training.zieltelist\" ON \"training.trainingseinheit\".\"id\"=\"training.zieltelist\".\"teid\"\r\nWHERE \"training.zieltelist\".\"zielid\"=@ZielID", _dBconn))
                    {
                        command.Parameters.AddWithValue("@ZielID", zielID);
                        using (NpgsqlDataReader data = command.ExecuteReader())
                        {
                            while (data.Read())
                            {
                                if (!data.IsDBNull(0)) { list.Add(data.GetGuid(0)); }
                            }
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "VerfügbareMotoriken( {ZielID} )", zielID);
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }

            return list;
        }

        /// <summary>
        /// Same lookup as for a goal, but through the load range: it returns the motor skills of
        /// templates used by exercises whose load range belongs to the given category.
        /// </summary>
        public IReadOnlyCollection<Guid> VerfügbareMotorikenEinerKategorie(Guid kategorieID)
        {
            List<Guid> list = new List<Guid>();
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        clsCon = true;
                    }
                    using (var command = new NpgsqlCommand("SELECT DISTINCT \"training.uebungsvorlage\".\"motorikid\"\r\nFROM \"training.uebungsvorlage\"\r\n\tJOIN \"training.uebung\" ON \"training.uebungsvorlage\".\"id\"=\"training.uebung\".\"vorlagenid\"\r\n\tJOIN \"training.belastungsbereich\" ON \"training.uebung\".\"belastungsbereichid\"=\"training.belastungsbereich\".\"id\"\r\nWHERE \"training.belastungsbereich\".\"kategorieid\"=@KategorieID", _dBconn))
                    {
                        command.Parameters.AddWithValue("@KategorieID", kategorieID);
                        using (NpgsqlDataReader data = command.ExecuteReader())
                        {
                            while (data.Read())
                            {
                                if (!data.IsDBNull(0)) { list.Add(data.GetGuid(0)); }
                            }
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "VerfügbareMotorikenEinerKategorie( {KategorieID} )", kategorieID);
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }

            return list;
        }

        /// <summary>
        /// Uses the same join path as `VerfügbareMotorikenEinesZiels` but returns the distinct
        /// geraetid values of the templates instead of the motor skills.
        /// </summary>
        public IReadOnlyCollection<Guid> VerfügbareGeräte(Guid zielID)
        {
            List<Guid> list = new List<Guid>();
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        clsCon = true;
                    }
                    using (var command = new NpgsqlCommand("SELECT DISTINCT \"training.uebungsvorlage\".\"geraetid\"\r\nFROM \"training.uebungsvorlage\"\r\n\tJOIN \"training.uebung\" ON \"training.uebungsvorlage\".\"id\"=\"training.uebung\".\"vorlagenid\"\r\n\tJOIN \"training.trainingseinheit\" ON \"training.uebung\".\"trainingseinheitid\"=\"training.trainingseinheit\".\"id\"\r\n\tJOIN \"training.zieltelist\" ON \"training.trainingseinheit\".\"id\"=\"training.zieltelist\".\"teid\"\r\nWHERE \"training.zieltelist\".\"zielid\"=@ZielID", _dBconn))
                    {
                        command.Parameters.AddWithValue("@ZielID", zielID);
                        using (NpgsqlDataReader data = command.ExecuteReader())
                        {
                            while (data.Read())
                            {
                                if (!data.IsDBNull(0)) { list.Add(data.GetGuid(0)); }
                            }
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "VerfügbareMotoriken( {ZielID} )", zielID);
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }
            return list;
        }

        /// <summary>
        /// `create` builds an INSERT and `update` builds an UPDATE; any other selector returns
        /// false, with `finally` still closing the connection. The method returns true once the
        /// statement ran without an exception, regardless of how many rows it touched.
        /// </summary>
        public bool updateKategorie(ORM.Kategorien catData, DBWriteOpSelector selector)
        {
            bool returnvalue = false;
            bool clsCon = false;

            if (catData == null) return false;
            if (_dBconn != null)
            {
                try
                {
                    clsCon = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = null;
                    if (selector == DBWriteOpSelector.create)
                    {
                        command = new NpgsqlCommand("INSERT INTO \"training.kategorien\" (ID, Name, WertEinheitType, WertEinheit1Name, WertEinheit2Name, ZusatzEingabeNumName, ZusatzEingabeTextName, Farbe, Bild, Darstellung, TEDarstellung, TEDarstellungName ) Values(@ID, @Name, @WEType, @WE1Name, @WE2Name, @ZE1Name, @ZE2Name, @Farbe, @Bild, @Darstellung, @TEDarstellung, @TEDarstellungName )", _dBconn);
                    }
                    if (selector == DBWriteOpSelector.update)
                    {
                        command = new NpgsqlCommand("UPDATE \"training.kategorien\" SET Name = @Name, WertEinheitType = @WEType, WertEinheit1Name = @WE1Name, WertEinheit2Name = @WE2Name, ZusatzEingabeNumName = @ZE1Name, ZusatzEingabeTextName = @ZE2Name, Farbe = @Farbe, Bild = @Bild, Darstellung = @Darstellung, TEDarstellung= @TEDarstellung, TEDarstellungName = @TEDarstellungName WHERE ID = @ID", _dBconn);
                    }
                    if (command == null) return false;

                    // An empty ID is replaced by a new GUID and written back into `catData`, so
                    // the caller can read the key that was used.
                    if (catData.ID == Guid.Empty) catData.ID = Guid.NewGuid();
                    command.Parameters.AddWithValue("@ID", catData.ID);

                    if (catData.Name == null) command.Parameters.AddWithValue("@Name", DBNull.Value);
                    else command.Parameters.AddWithValue("@Name", catData.Name);
                    command.Parameters.AddWithValue("@WEType", catData.WertEinheitType);
                    // Unlike the other optional names, a missing WertEinheit1Name is not stored as
                    // NULL; it is replaced by the localized placeholder, and the placeholder is
                    // also written back into `catData`.
                    if (catData.WertEinheit1Name == null) catData.WertEinheit1Name = Strings.General_UnknownWerteinheitname;
                    command.Parameters.AddWithValue("@WE1Name", catData.WertEinheit1Name);
                    if (catData.WertEinheit2Name == null) command.Parameters.AddWithValue("@WE2Name", DBNull.Value);
                    else command.Parameters.AddWithValue("@WE2Name", catData.WertEinheit2Name);
                    if (catData.ZusatzEingabeNumName == null) command.Parameters.AddWithValue("@ZE1Name", DBNull.Value);
                    else command.Parameters.AddWithValue("@ZE1Name", catData.ZusatzEingabeNumName);
                    if (catData.ZusatzEingabeTextName == null) command.Parameters.AddWithValue("@ZE2Name", DBNull.Value);
                    else command.Parameters.AddWithValue("@ZE2Name", catData.ZusatzEingabeTextName);
                    command.Parameters.AddWithValue("@Farbe", catData.Farbe);

                    // The image parameter is typed explicitly as bytea, so both a byte array and
                    // NULL are bound with the column's binary type.
                    command.Parameters.Add(new NpgsqlParameter("@Bild", NpgsqlDbType.Bytea) { Value = catData.Bild != null ? (object)catData.Bild : DBNull.Value });

                    command.Parameters.AddWithValue("@Darstellung", catData.Darstellung);
                    command.Parameters.AddWithValue("@TEDarstellung", catData.TEDarstellung);
                    if (catData.TEDarstellungName == null) command.Parameters.AddWithValue("@TEDarstellungName", DBNull.Value);
                    else command.Parameters.AddWithValue("@TEDarstellungName", catData.TEDarstellungName);

                    command.ExecuteNonQuery();

                    returnvalue = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateKategorie({@Kategorie}, {Operation})", catData, selector);
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }
            return returnvalue;
        }

        public bool updateBelastungsbereich(ORM.Belastungsbereich catData, DBWriteOpSelector selector)
        {
            bool returnvalue = false;
            bool clsCon = false;

            if (catData == null) return false;
            // A load range without a category is rejected before any database access, as is a null
            // argument.
            if (catData.KategorieID == Guid.Empty) return false;
            if (_dBconn != null)
            {
                try
                {
                    clsCon = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = null;
                    if (selector == DBWriteOpSelector.create)
                    {
                        command = new NpgsqlCommand("INSERT INTO \"training.belastungsbereich\" (ID, Name, Beschreibung, KategorieID, BereichID, WertEinheitDivisor, WertEinheit1Min, WertEinheit1Max, WertEinheit1Default, WertEinheit2Min, WertEinheit2Max, WertEinheit2Default, ZusatzEingabeNumMin,  ZusatzEingabeNumMax, ZusatzEingabeNumDefault) Values(@ID, @Name, @Beschreibung, @KategorieID, @BereichID, @WEDivisor, @WE1Min, @WE1Max, @WE1Default, @WE2Min, @WE2Max, @WE2Default, @ZEMin, @ZEMax, @ZEDefault )", _dBconn);
                    }
                    if (selector == DBWriteOpSelector.update)
                    {
                        command = new NpgsqlCommand("UPDATE \"training.belastungsbereich\" SET Name = @Name, Beschreibung = @Beschreibung, KategorieID = @KategorieID, BereichID = @BereichID, WertEinheitDivisor = @WEDivisor, WertEinheit1Min = @WE1Min, WertEinheit1Max = @WE1Max, WertEinheit1Default = @WE1Default, WertEinheit2Min = @WE2Min, WertEinheit2Max = @WE2Max,  WertEinheit2Default = @WE2Default, ZusatzEingabeNumMin = @ZEMin, ZusatzEingabeNumMax = @ZEMax, ZusatzEingabeNumDefault = @ZEDefault WHERE ID = @ID", _dBconn);
                    }
                    if (command == null) return false;

                    if (catData.ID == Guid.Empty) catData.ID = Guid.NewGuid();
                    command.Parameters.AddWithValue("@ID", catData.ID);
                    // A missing name is replaced by the localized placeholder and written back
                    // into `catData`; Beschreibung instead goes to the database as NULL.
                    if (catData.Name == null) catData.Name = Strings.General_UnknownKategoriename;
                    command.Parameters.AddWithValue("@Name", catData.Name);
                    if (catData.Beschreibung == null) command.Parameters.AddWithValue("@Beschreibung", DBNull.Value);
                    else command.Parameters.AddWithValue("@Beschreibung", catData.Beschreibung);
                    command.Parameters.AddWithValue("@KategorieID", catData.KategorieID);
                    command.Parameters.AddWithValue("@BereichID", catData.BereichID);
                    command.Parameters.AddWithValue("@WEDivisor", catData.WertEinheitDivisor);
                    command.Parameters.AddWithValue("@WE1Min", catData.WertEinheit1Min);
                    command.Parameters.AddWithValue("@WE1Max", catData.WertEinheit1Max);
                    command.Parameters.AddWithValue("@WE2Min", catData.WertEinheit2Min);
                    command.Parameters.AddWithValue("@WE2Max", catData.WertEinheit2Max);
                    command.Parameters.AddWithValue("@WE1Default", catData.WertEinheit1Default);
                    command.Parameters.AddWithValue("@WE2Default", catData.WertEinheit2Default);
                    command.Parameters.AddWithValue("@ZEMin", catData.ZusatzEingabeNumMin);
                    command.Parameters.AddWithValue("@ZEMax", catData.ZusatzEingabeNumMax);
                    command.Parameters.AddWithValue("@ZEDefault", catData.ZusatzEingabeNumDefault);

                    command.ExecuteNonQuery();
                    returnvalue = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateBelastungsbereich({Belastungsbereich}, {Operation})", catData, selector);
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }
            return returnvalue;
        }

        /// <summary>
        /// Works as an upsert: it first runs an UPDATE and inserts only when no row matched.
        /// `keepImagesOnUpdate` removes Bild1 from the UPDATE's SET list, so an update keeps the
        /// stored image.
        /// </summary>
        public bool updateUEbungsVorlage(ORM.UEbungsVorlage ueb, bool keepImagesOnUpdate)
        {
            bool returnvalue = false;
            bool clsCon = false;

            if (ueb == null) return false;
            
            int failedTryCount = 0;
            
            if (_dBconn != null)
            {
                try
                {
                    clsCon = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = new NpgsqlCommand("UPDATE \"training.uebungsvorlage\" SET DefaultBelastungsbereichID = @DefaultBelastungsbereichID, Name = @Name, UebersetzungID = @Uebersetzung, MotorikID = @MotorikID, AusfuehrungID = @Ausfuehrung, GeraetID = @GeraetID, Kuerzel = @Kuerzel, Ort = @Ort, Beschreibung1 = @Beschreibung1, Beschreibung2 = @Beschreibung2, MetaData=@MetaData, " + (keepImagesOnUpdate ? string.Empty : "Bild1 = @Bild1, ") + "spezifisch =  @spezifisch, EinschraenkungKnie = @EinKnie, EinschraenkungRuecken = @EinRuecken, MinTrainingsLevel = @TrL, System = @System, Dauer = @Dauer, PauseSerie = @PauseSerie, PauseUebung = @PauseUebung WHERE ID = @ID", _dBconn);
                    // A fresh GUID can never match an existing row, so a template without an ID
                    // always ends up in the INSERT branch.
                    if (ueb.ID == Guid.Empty) ueb.ID = Guid.NewGuid();
                    command.Parameters.AddWithValue("@ID", ueb.ID);
                    command.Parameters.AddWithValue("@DefaultBelastungsbereichID", ueb.DefaultBelastungsbereichID);
                    if (ueb.Name == null) ueb.Name = Strings.General_UnknownÜbungsname;
                    command.Parameters.AddWithValue("@Name", ueb.Name);
                    command.Parameters.AddWithValue("@Uebersetzung", ueb.UebersetzungID);
                    command.Parameters.AddWithValue("@MotorikID", ueb.MotorikID);
                    command.Parameters.AddWithValue("@Ausfuehrung", ueb.AusfuehrungID);
                    command.Parameters.AddWithValue("@GeraetID", ueb.GeraetID);
                    if (ueb.Kuerzel == null) command.Parameters.AddWithValue("@Kuerzel", DBNull.Value);
                    else command.Parameters.AddWithValue("@Kuerzel", ueb.Kuerzel);
                    if (ueb.Ort == null) command.Parameters.AddWithValue("@Ort", DBNull.Value);
                    else command.Parameters.AddWithValue("@Ort", ueb.Ort);
                    if (ueb.Beschreibung1 == null) command.Parameters.AddWithValue("@Beschreibung1", DBNull.Value);
                    else command.Parameters.AddWithValue("@Beschreibung1", ueb.Beschreibung1);
                    if (ueb.Beschreibung2 == null) command.Parameters.AddWithValue("@Beschreibung2", DBNull.Value);
                    else command.Parameters.AddWithValue("@Beschreibung2", ueb.Beschreibung2);
                    if (ueb.MetaData == null) command.Parameters.AddWithValue("@MetaData", DBNull.Value);
                    else command.Parameters.AddWithValue("@MetaData", ueb.MetaData);

                    // @Bild1 is bound even when the UPDATE leaves it out, because the INSERT
                    // fallback always writes Bild1.
                    command.Parameters.Add(new NpgsqlParameter("@Bild1", NpgsqlDbType.Bytea) { Value = ueb.Bild1 != null ? (object)ueb.Bild1 : DBNull.Value });

                    command.Parameters.AddWithValue("@spezifisch", ueb.Spezifisch);
                    command.Parameters.AddWithValue("@EinKnie", ueb.EinschraenkungKnie);
                    command.Parameters.AddWithValue("@EinRuecken", ueb.EinschraenkungRuecken);
                    command.Parameters.AddWithValue("@TrL", ueb.MinTrainingsLevel);
                    command.Parameters.AddWithValue("@System", ueb.System);
                    command.Parameters.AddWithValue("@Dauer", ueb.DauerEinerWiederholungInSekunden);
                    command.Parameters.AddWithValue("@PauseSerie", ueb.PauseZwischenZweiSerienInSekunden);
                    command.Parameters.AddWithValue("@PauseUebung", ueb.PauseNachDerÜbungInSekunden);

                    // Zero affected rows means no template with this ID exists. The same command
                    // object and parameters are then reused for an INSERT; `String.Format` without
                    // arguments returns the text unchanged.
                    if (command.ExecuteNonQuery() < 1)
                    {
                        command.CommandText = String.Format("INSERT INTO \"training.uebungsvorlage\" (ID, DefaultBelastungsbereichID, Name, UebersetzungID, MotorikID, AusfuehrungID, GeraetID, Kuerzel, Ort, Beschreibung1, Beschreibung2, MetaData, Bild1, spezifisch, EinschraenkungKnie, EinschraenkungRuecken, MinTrainingsLevel, System, Dauer, PauseSerie, PauseUebung ) Values(@ID, @DefaultBelastungsbereichID, @Name, @Uebersetzung, @MotorikID, @Ausfuehrung, @GeraetID, @Kuerzel, @Ort, @Beschreibung1, @Beschreibung2, @MetaData, @Bild1, @spezifisch, @EinKnie, @EinRuecken, @TrL, @System, @Dauer, @PauseSerie, @PauseUebung )");
                        command.ExecuteNonQuery();
                    }
                    // This is reached whether the UPDATE matched or the INSERT ran. An exception
                    // in either statement is logged and leaves the result false.
                    returnvalue = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateUEbungsVorlage({ID}, {KeepImages})", ueb.ID, keepImagesOnUpdate);
                    failedTryCount++;
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }

            return returnvalue;
        }

        /// <summary>
        /// Upsert of a single exercise. It rejects null and exercises without a template ID. It
        /// returns true only if the UPDATE or the fallback INSERT reports at least one affected
        /// row.
        /// </summary>
        public bool updateUEbung(ORM.UEbung ueb)
        {
            bool returnvalue = false;
            bool clsCon = false;

            if (ueb == null) return false;
            if (ueb.VorlagenID == Guid.Empty) return false;

            if (_dBconn != null)
            {
                try
                {
                    clsCon = EnsureThatConnectionIsOpen();
                    NpgsqlCommand command = new NpgsqlCommand("UPDATE \"training.uebung\" SET VorlagenID = @VorlagenID, Name = @Name, BelastungsbereichID = @BelastungsbereichID, Beschreibung1 = @Beschreibung1, Beschreibung2 = @Beschreibung2, WertEinheit1 = @WE1, WertEinheit2 = @WE2, ZusatzEingabeNum = @ZENum, ZusatzEingabeText = @ZETxt, SequenzNummer = @SequenzNummer, TrainingseinheitID = @TrainingseinheitID, PauseSerie = @PauseSerie, PauseUebung = @PauseUebung, Kommentar = @Kommentar, Erledigt = @Erledigt  WHERE ID = @ID", _dBconn);
                    if (ueb.ID == Guid.Empty) ueb.ID = Guid.NewGuid();
                    command.Parameters.AddWithValue("@ID", ueb.ID);
                    command.Parameters.AddWithValue("@VorlagenID", ueb.VorlagenID);
                    command.Parameters.AddWithValue("@BelastungsbereichID", ueb.BelastungsbereichID);
                    if (ueb.Name == null) ueb.Name = Strings.General_UnknownÜbungsname;
                    command.Parameters.AddWithValue("@Name", ueb.Name);
                    if (ueb.Beschreibung1 == null) command.Parameters.AddWithValue("@Beschreibung1", DBNull.Value);
                    else command.Parameters.AddWithValue("@Beschreibung1", ueb.Beschreibung1);
                    if (ueb.Beschreibung2 == null) command.Parameters.AddWithValue("@Beschreibung2", DBNull.Value);
                    else command.Parameters.AddWithValue("@Beschreibung2", ueb.Beschreibung2);
                    command.Parameters.AddWithValue("@WE1", ueb.WertEinheit1);
                    command.Parameters.AddWithValue("@WE2", ueb.WertEinheit2);
                    command.Parameters.AddWithValue("@ZENum", ueb.ZusatzEingabeNum);
                    if (ueb.ZusatzEingabeText == null) command.Parameters.AddWithValue("@ZETxt", DBNull.Value);
                    else command.Parameters.AddWithValue("@ZETxt", ueb.ZusatzEingabeText);
                    command.Parameters.AddWithValue("@SequenzNummer", ueb.SequenzNummer);
                    command.Parameters.AddWithValue("@TrainingseinheitID", ueb.TrainingseinheitID);
                    command.Parameters.AddWithValue("@PauseSerie", ueb.PauseZwischenZweiSerienInSekunden);
                    command.Parameters.AddWithValue("@PauseUebung", ueb.PauseNachDerÜbungInSekunden);
                    // A null comment is sent as NULL; the cast to object is needed so that `??`
                    // can combine a string with `DBNull.Value`.
                    command.Parameters.AddWithValue("@Kommentar", ueb.Kommentar ?? (object)DBNull.Value);
                    command.Parameters.AddWithValue("@Erledigt", ueb.Erledigt);

                    int ret = command.ExecuteNonQuery();
                    // The result reflects the affected-row count. For example, 1 means an existing
                    // exercise was updated, while 0 leads to the INSERT below, whose own count
                    // then decides the result.
                    returnvalue = ret > 0;

                    if (ret < 1)
                    {
                        command.CommandText = String.Format("INSERT INTO \"training.uebung\" (ID, VorlagenID, BelastungsbereichID, Name, Beschreibung1, Beschreibung2, WertEinheit1, WertEinheit2, ZusatzEingabeNum, ZusatzEingabeText, SequenzNummer, TrainingseinheitID, PauseSerie, PauseUebung, Kommentar, Erledigt ) Values(@ID, @VorlagenID, @BelastungsbereichID, @Name, @Beschreibung1, @Beschreibung2, @WE1, @WE2, @ZENum, @ZETxt, @SequenzNummer, @TrainingseinheitID, @PauseSerie, @PauseUebung, @Kommentar, @Erledigt )");
                        returnvalue = command.ExecuteNonQuery() > 0;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "updateUEbung({@Uebung})", ueb);
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }
            return returnvalue;
        }
    }
}
