/*
 * Reads and writes training data in a SQL Server database through one SqlConnection held in a
 * field. Connect has to run first: it builds that connection from the decrypted connection string
 * and sets DBok, and while the field is null every query returns 0, an empty list, null or false.
 * Each query opens the connection only if it is not open yet, and its finally block closes it only
 * when that same call opened it. A caller can therefore keep one connection open across several
 * calls with openDB and closeDB. Exceptions are logged through Serilog and turned into those empty
 * results instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using ObraNex.Data;
using Serilog;
using System.Data.SqlServerCe;

namespace ObraNex.Data.DBInterface
{
    public partial class TrtDataProviderSQLServer : IDBTrTInterface, ISettingsProvider
    {
        /// <summary>
        /// The stored value is whatever EncryptionHelper.TryToDecrypt returns, and that is the
        /// string Connect later hands to SqlConnection. No connection object is created here, so
        /// the query methods return empty results until Connect runs.
        /// </summary>
        public TrtDataProviderSQLServer(string connectionString)
        {
            ConnectionString = EncryptionHelper.TryToDecrypt(connectionString);
        }

        /// <summary>
        /// The one connection every method uses. It stays null until Connect builds it, and the
        /// null checks at the top of each query depend on that.
        /// </summary>
        private SqlConnection _dBconn = null;

        /// <summary>
        /// Releases the connection if one was ever built. The field keeps its reference afterwards.
        /// </summary>
        public void Dispose()
        {
            _dBconn?.Dispose();
        }

        /// <summary>
        /// Connect sets this to true once the SqlConnection object exists. The count and ID reads
        /// (countRows, countUebungenUsingVorlage, GetTrainingseinheitenVorlageIDs,
        /// GetLastChangedSystemTemplate) set it to false after an exception. The Verfügbare…
        /// filters and the write methods leave it as it is.
        /// </summary>
        public bool DBok { get; private set; } = false;
        /// <summary>
        /// Does no work and always reports success.
        /// </summary>
        public bool Init()
        {
            return true;
        }

        public string DBPath { get; set; }
        public string ConnectionString { get; set; }
        /// <summary>
        /// Opens the connection only when it exists and is not already open. The query methods
        /// close only connections they opened themselves, so calling this first keeps the
        /// connection open across a series of calls until closeDB.
        /// </summary>
        public void openDB()
        {
            if(_dBconn!= null)
            {
                if(_dBconn.State != System.Data.ConnectionState.Open)
                {
                    _dBconn.Open();
                }
            }
        }
        /// <summary>
        /// Closes only an existing, open connection. The object stays in the field so it can be
        /// opened again later.
        /// </summary>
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
            //nothing to do here - no update and setup of tables possible
        }
        /// <summary>
        /// Replaces the shared connection. The old one is closed, and a failure there is only
        /// logged. The field is then cleared, and a new SqlConnection is constructed but not
        /// opened. DBok therefore only reports that a connection object could be built from
        /// ConnectionString, for instance that the string has a valid format; whether the server is
        /// reachable is first tested when a query opens the connection.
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
            // Cleared before the rebuild, so that if the SqlConnection constructor throws, the
            // field stays null and the query methods fall back to their empty results.
            _dBconn = null;

            try
            {
                _dBconn = new SqlConnection(ConnectionString);
                DBok = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Connect() - Fehler beim Aufbau der neuen Verbindung");
                DBok = false;
            }
            return DBok;
        }


        public bool WriteProtected { get; set; }


        #region READ

        #region general
        /// <summary>
        /// Counts all rows of the named table. A null name, a missing connection or any error all
        /// yield 0, so a result of 0 does not tell an empty table apart from a failure.
        /// </summary>
        public int countRows(string TableName)
        {
            if (TableName == null) return 0;
            // Records whether this call opened the connection, so the finally block closes only a
            // connection it opened and leaves one opened through openDB untouched.
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    // The helper's return value serves as that flag.
                    clsCon = EnsureThatConnectionIsOpen();

                    // A table name is an identifier and cannot be passed as a parameter. It is
                    // wrapped in brackets with each ] doubled, so a name such as a]b becomes
                    // [a]]b] and stays a single identifier.
                    object cc = new SqlCommand(String.Format("SELECT COUNT (*) FROM [{0}]", TableName.Replace("]", "]]")), _dBconn).ExecuteScalar();
                    if (cc != null)
                    {
                        // In SQL Server COUNT(*) yields an int, so the unboxing cast matches the
                        // boxed result.
                        return (int)cc;
                    }
                    else { return 0; }

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "countRows({Table})", TableName);
                    // After a failure DBok is false; Connect is the place that sets it to true.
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
        /// Counts the training.UEbung rows whose VorlagenID equals the given ID. It follows the
        /// same open/close and error rules as countRows.
        /// </summary>
        public int countUebungenUsingVorlage(Guid id)
        {
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    clsCon = EnsureThatConnectionIsOpen();
                    SqlCommand command = new SqlCommand("SELECT COUNT (*) FROM [training.UEbung] WHERE VorlagenID=@id", _dBconn);
                    command.Parameters.AddWithValue("@ID", id);
                    object cc = command.ExecuteScalar();
                    if (cc != null)
                    {
                        return (int)cc;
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
        /// Returns the distinct IDs of TrainingsEinheit rows marked vorlage = 'true' that contain
        /// at least one UEbung built from the given exercise template.
        /// </summary>
        public IReadOnlyCollection<Guid> GetTrainingseinheitenVorlageIDs(Guid uebungsvorlageID)
        {
            List<Guid> list = new List<Guid>();
            bool clsCon = false;
            if (_dBconn != null)
            {
                try
                {
                    // Opens the connection inline instead of through the helper, but keeps the
                    // same rule: clsCon becomes true only when this call did the opening.
                    if (_dBconn.State != ConnectionState.Open)
                    {
                        _dBconn.Open();
                        clsCon = true;
                    }

                    using (var command = new SqlCommand("SELECT DISTINCT [training.TrainingsEinheit].[ID] FROM [training.TrainingsEinheit] JOIN [training.UEbung] ON [training.TrainingsEinheit].[ID] =[training.UEbung].[TrainingseinheitID] WHERE [training.TrainingsEinheit].[vorlage] = 'true' AND [training.UEbung].[VorlagenID] = @UebungsvorlageID", _dBconn))
                    {
                        command.Parameters.AddWithValue("@UebungsvorlageID", uebungsvorlageID);
                        using (SqlDataReader data = command.ExecuteReader())
                        {
                            while (data.Read())
                            {
                                // Rows with a NULL ID are skipped, so the list holds only real
                                // Guids.
                                if (!data.IsDBNull(0)){ list.Add(data.GetGuid(0)); }
                            }
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetTrainingseinheitenVorlageIDs({UebungsvorlageID})", uebungsvorlageID);
                    DBok = false;
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }

            // Reached when there is no connection or after an exception. After an error the list
            // can hold the rows that were read before the failure.
            return list;
        }



        /// <summary>
        /// Returns the later of two MAX(LetzteAenderung) values, one from TrainingsEinheit and one
        /// from UEbungsVorlage, each counting only rows with System = 1.
        /// </summary>
        public DateTime? GetLastChangedSystemTemplate()
        {
            //returns the date of the latest change that was done by SYSTEM to the Tableses [training.TrainingsEinheit] and [training.UEbungsVorlage]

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

                    using (var command = new SqlCommand("SELECT MAX([LetzteAenderung]) FROM [training.TrainingsEinheit] WHERE [System]=1", _dBconn))
                    {
                        // MAX over no matching rows yields DBNull, and the "as DateTime?"
                        // conversion turns that into null instead of throwing.
                        date1 = command.ExecuteScalar() as DateTime?;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetLastChangedSystemTemplate - Trainingseinheit");
                    DBok = false;
                }
                // The second query has its own try block, so a failure in the first query does not
                // stop it from running. A date read by one query is kept even if the other one
                // fails.
                try
                {
                    using (var command = new SqlCommand("SELECT MAX([LetzteAenderung]) FROM [training.UEbungsVorlage] WHERE [System]=1", _dBconn))
                    {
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

            // If both dates exist, the later one wins. If only one exists, that one is returned.
            // If neither exists, the result is null, for example when no System rows are in either
            // table.
            if (date1.HasValue && date2.HasValue)
            {
                return (date1.Value > date2.Value) ? date1 : date2;
            }
            else { return date1 ?? date2; }
        }
        #endregion general

        #region filtering
        /// <summary>
        /// Returns the distinct MotorikIDs of exercise templates used by exercises in training
        /// units linked to the goal. The joins run from the template through UEbung.VorlagenID to
        /// TrainingsEinheit, and then through ZielTEList.TEID to the ZielID.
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
                    // The query text contains line breaks and tabs, which SQL Server ignores. The
                    // only input is the goal ID, passed as a parameter.
                    using (var command = new SqlCommand("SELECT DISTINCT [training.UEBungsVorlage].[MotorikID]\r\nFROM [training.UEbungsVorlage]\r\n\tJOIN [training.UEbung] ON [training.UEbungsVorlage].[ID]=[training.UEbung].[VorlagenID]\r\n\tJOIN [training.TrainingsEinheit] ON [training.UEbung].[TrainingseinheitID]=[training.TrainingsEinheit].[ID]\r\n\tJOIN [training.ZielTEList] ON [training.TrainingsEinheit].[ID]=[training.ZielTEList].[TEID]\r\nWHERE [training.ZielTEList].[ZielID]=@ZielID", _dBconn))
                    {
                        command.Parameters.AddWithValue("@ZielID", zielID);
                        using (SqlDataReader data = command.ExecuteReader())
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
                    // Unlike the count methods, this leaves DBok unchanged after an error and
                    // returns the list as far as it was filled.
                    Log.Error(ex, "VerfügbareMotoriken( {ZielID} )", zielID);
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }

            }

            return list;
        }

        /// <summary>
        /// Returns the distinct MotorikIDs of templates whose exercises use a Belastungsbereich of
        /// the given category. The chain is template, then UEbung.VorlagenID, then
        /// UEbung.BelastungsbereichID, then Belastungsbereich.KategorieID.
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
                    using (var command = new SqlCommand("SELECT DISTINCT [training.UEBungsVorlage].[MotorikID]\r\nFROM [training.UEbungsVorlage]\r\n\tJOIN [training.UEbung] ON [training.UEbungsVorlage].[ID]=[training.UEbung].[VorlagenID]\r\n\tJOIN [training.Belastungsbereich] ON [training.UEbung].[BelastungsbereichID]=[training.Belastungsbereich].[ID]\r\nWHERE [training.Belastungsbereich].[KategorieID]=@KategorieID", _dBconn))
                    {
                        command.Parameters.AddWithValue("@KategorieID", kategorieID);
                        using (SqlDataReader data = command.ExecuteReader())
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
        /// Uses the same joins from goal to template as VerfügbareMotorikenEinesZiels, but returns
        /// the distinct GeraetIDs instead of the MotorikIDs.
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
                    using (var command = new SqlCommand("SELECT DISTINCT [training.UEBungsVorlage].[GeraetID]\r\nFROM [training.UEbungsVorlage]\r\n\tJOIN [training.UEbung] ON [training.UEbungsVorlage].[ID]=[training.UEbung].[VorlagenID]\r\n\tJOIN [training.TrainingsEinheit] ON [training.UEbung].[TrainingseinheitID]=[training.TrainingsEinheit].[ID]\r\n\tJOIN [training.ZielTEList] ON [training.TrainingsEinheit].[ID]=[training.ZielTEList].[TEID]\r\nWHERE [training.ZielTEList].[ZielID]=@ZielID", _dBconn))
                    {
                        command.Parameters.AddWithValue("@ZielID", zielID);
                        using (SqlDataReader data = command.ExecuteReader())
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

        #endregion filtering
        #endregion READ



        #region WRITE

        /// <summary>
        /// The selector picks an INSERT or an UPDATE keyed by ID. Any other selector value returns
        /// false before a statement runs. Returns true once the statement ran without an exception.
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
                    SqlCommand command = null;
                    if (selector == DBWriteOpSelector.create)
                    {
                        command = new SqlCommand("INSERT INTO \"training.Kategorien\" (ID, Name, WertEinheitType, WertEinheit1Name, WertEinheit2Name, ZusatzEingabeNumName, ZusatzEingabeTextName, Farbe, Bild, Darstellung, TEDarstellung, TEDarstellungName ) Values(@ID, @Name, @WEType, @WE1Name, @WE2Name, @ZE1Name, @ZE2Name, @Farbe, @Bild, @Darstellung, @TEDarstellung, @TEDarstellungName )", _dBconn);
                    }
                    if (selector == DBWriteOpSelector.update)
                    {
                        command = new SqlCommand("UPDATE \"training.Kategorien\" SET Name = @Name, WertEinheitType = @WEType, WertEinheit1Name = @WE1Name, WertEinheit2Name = @WE2Name, ZusatzEingabeNumName = @ZE1Name, ZusatzEingabeTextName = @ZE2Name, Farbe = @Farbe, Bild = @Bild, Darstellung = @Darstellung, TEDarstellung= @TEDarstellung, TEDarstellungName = @TEDarstellungName WHERE ID = @ID", _dBconn);
                    }
                    // Returning here still runs the finally block, so a connection opened by this
                    // call is closed again.
                    if (command == null) return false;

                    // An empty ID is replaced by a new Guid that is written back into catData, so
                    // after a create the caller holds the ID the row received.
                    if (catData.ID == Guid.Empty) catData.ID = Guid.NewGuid();
                    command.Parameters.AddWithValue("@ID", catData.ID);

                    // Null strings are sent as DBNull, because SqlClient treats a parameter whose
                    // Value is null as not supplied.
                    if (catData.Name == null) command.Parameters.AddWithValue("@Name", DBNull.Value);
                    else command.Parameters.AddWithValue("@Name", catData.Name);
                    command.Parameters.AddWithValue("@WEType", catData.WertEinheitType);
                    // Unlike the other text fields, a missing WertEinheit1Name gets a fallback
                    // text from the Strings resources instead of NULL. The fallback is also
                    // written back into catData.
                    if (catData.WertEinheit1Name == null) catData.WertEinheit1Name = Strings.General_UnknownWerteinheitname;
                    command.Parameters.AddWithValue("@WE1Name", catData.WertEinheit1Name);
                    if (catData.WertEinheit2Name == null) command.Parameters.AddWithValue("@WE2Name", DBNull.Value);
                    else command.Parameters.AddWithValue("@WE2Name", catData.WertEinheit2Name);
                    if (catData.ZusatzEingabeNumName == null) command.Parameters.AddWithValue("@ZE1Name", DBNull.Value);
                    else command.Parameters.AddWithValue("@ZE1Name", catData.ZusatzEingabeNumName);
                    if (catData.ZusatzEingabeTextName == null) command.Parameters.AddWithValue("@ZE2Name", DBNull.Value);
                    else command.Parameters.AddWithValue("@ZE2Name", catData.ZusatzEingabeTextName);
                    command.Parameters.AddWithValue("@Farbe", catData.Farbe);

                    // Typed explicitly as Image because a DBNull passed to AddWithValue would get
                    // a text type, which SQL Server cannot convert to an image column.
                    command.Parameters.Add(new SqlParameter("@Bild", SqlDbType.Image) { Value = catData.Bild != null ? (object)catData.Bild : DBNull.Value });

                    command.Parameters.AddWithValue("@Darstellung", catData.Darstellung);
                    command.Parameters.AddWithValue("@TEDarstellung", catData.TEDarstellung);
                    if (catData.TEDarstellungName == null) command.Parameters.AddWithValue("@TEDarstellungName", DBNull.Value);
                    else command.Parameters.AddWithValue("@TEDarstellungName", catData.TEDarstellungName);

                    // The number of affected rows is not checked, so an UPDATE that matches no ID
                    // still reports true.
                    command.ExecuteNonQuery();

                    returnvalue = true;
                }
                catch (Exception ex)
                {
                    // The @ in the template makes Serilog store catData as a structured object
                    // with its properties, not just its ToString text.
                    Log.Error(ex, "updateKategorie({@Kategorie}, {Operation})", catData, selector);
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }
            return returnvalue;
        }

        /// <summary>
        /// Works like updateKategorie for load ranges. It also refuses a record without a
        /// KategorieID before any database access.
        /// </summary>
        public bool updateBelastungsbereich(ORM.Belastungsbereich catData, DBWriteOpSelector selector)
        {
            bool returnvalue = false;
            bool clsCon = false;

            if (catData == null) return false;
            if (catData.KategorieID == Guid.Empty) return false;
            if (_dBconn != null)
            {
                try
                {
                    clsCon = EnsureThatConnectionIsOpen();
                    SqlCommand command = null;
                    if (selector == DBWriteOpSelector.create)
                    {
                        command = new SqlCommand("INSERT INTO \"training.Belastungsbereich\" (ID, Name, Beschreibung, KategorieID, BereichID, WertEinheitDivisor, WertEinheit1Min, WertEinheit1Max, WertEinheit1Default, WertEinheit2Min, WertEinheit2Max, WertEinheit2Default, ZusatzEingabeNumMin,  ZusatzEingabeNumMax, ZusatzEingabeNumDefault) Values(@ID, @Name, @Beschreibung, @KategorieID, @BereichID, @WEDivisor, @WE1Min, @WE1Max, @WE1Default, @WE2Min, @WE2Max, @WE2Default, @ZEMin, @ZEMax, @ZEDefault )", _dBconn);
                    }
                    if (selector == DBWriteOpSelector.update)
                    {
                        command = new SqlCommand("UPDATE \"training.Belastungsbereich\" SET Name = @Name, Beschreibung = @Beschreibung, KategorieID = @KategorieID, BereichID = @BereichID, WertEinheitDivisor = @WEDivisor, WertEinheit1Min = @WE1Min, WertEinheit1Max = @WE1Max, WertEinheit1Default = @WE1Default, WertEinheit2Min = @WE2Min, WertEinheit2Max = @WE2Max,  WertEinheit2Default = @WE2Default, ZusatzEingabeNumMin = @ZEMin, ZusatzEingabeNumMax = @ZEMax, ZusatzEingabeNumDefault = @ZEDefault WHERE ID = @ID", _dBconn);
                    }
                    if (command == null) return false;

                    if (catData.ID == Guid.Empty) catData.ID = Guid.NewGuid();
                    command.Parameters.AddWithValue("@ID", catData.ID);
                    // A missing Name gets the fallback text from General_UnknownKategoriename and
                    // keeps it in catData.
                    if (catData.Name == null) catData.Name = Strings.General_UnknownKategoriename;
                    command.Parameters.AddWithValue("@Name", catData.Name);
                    if (catData.Beschreibung == null) command.Parameters.AddWithValue("@Beschreibung", DBNull.Value);
                    else command.Parameters.AddWithValue("@Beschreibung", catData.Beschreibung);
                    command.Parameters.AddWithValue("@KategorieID", catData.KategorieID);
                    command.Parameters.AddWithValue("@BereichID", catData.BereichID);
                    command.Parameters.AddWithValue("@WEDivisor", catData.WertEinheitDivisor);
                    // Parameters are added in a different order than they appear in the SQL.
                    // SqlClient binds them by name, so the order does not matter.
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
        /// Saves an exercise template with one command: it tries an UPDATE by ID first, and if no
        /// row was changed it reruns the same command as an INSERT. When keepImagesOnUpdate is
        /// true, the SET list leaves out Bild1, so an update keeps the stored image.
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
                    // Only the fixed Bild1 fragment is concatenated in. With keepImagesOnUpdate
                    // true, the text reads "MetaData=@MetaData, spezifisch = …", with no Bild1
                    // assignment.
                    SqlCommand command = new SqlCommand("UPDATE \"training.UEbungsVorlage\" SET DefaultBelastungsbereichID = @DefaultBelastungsbereichID, Name = @Name, UebersetzungID = @Uebersetzung, MotorikID = @MotorikID, AusfuehrungID = @Ausfuehrung, GeraetID = @GeraetID, Kuerzel = @Kuerzel, Ort = @Ort, Beschreibung1 = @Beschreibung1, Beschreibung2 = @Beschreibung2, MetaData=@MetaData, " + (keepImagesOnUpdate ? string.Empty : "Bild1 = @Bild1, ") + "spezifisch =  @spezifisch, EinschraenkungKnie = @EinKnie, EinschraenkungRuecken = @EinRuecken, MinTrainingsLevel = @TrL, System = @System, Dauer = @Dauer, PauseSerie = @PauseSerie, PauseUebung = @PauseUebung WHERE ID = @ID", _dBconn);
                    //Create laesst sich leicht aus dem Update ableiten (an Insert wurde nix verändert)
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

                    // Added even when the UPDATE text has no @Bild1, because the INSERT fallback
                    // needs it. So a template that did not exist yet is inserted with ueb.Bild1
                    // even if keepImagesOnUpdate is true.
                    command.Parameters.Add(new SqlParameter("@Bild1", SqlDbType.Image) { Value = ueb.Bild1 != null ? (object)ueb.Bild1 : DBNull.Value });

                    command.Parameters.AddWithValue("@spezifisch", ueb.Spezifisch);
                    command.Parameters.AddWithValue("@EinKnie", ueb.EinschraenkungKnie);
                    command.Parameters.AddWithValue("@EinRuecken", ueb.EinschraenkungRuecken);
                    command.Parameters.AddWithValue("@TrL", ueb.MinTrainingsLevel);
                    command.Parameters.AddWithValue("@System", ueb.System);
                    command.Parameters.AddWithValue("@Dauer", ueb.DauerEinerWiederholungInSekunden);
                    command.Parameters.AddWithValue("@PauseSerie", ueb.PauseZwischenZweiSerienInSekunden);
                    command.Parameters.AddWithValue("@PauseUebung", ueb.PauseNachDerÜbungInSekunden);

                    // ExecuteNonQuery returns the number of affected rows. A result below 1 means
                    // no row has this ID, so the command text is swapped for an INSERT that reuses
                    // every parameter already bound.
                    if (command.ExecuteNonQuery() < 1)
                    {
                        // The format string has no placeholders, so String.Format returns the
                        // INSERT text unchanged.
                        command.CommandText = String.Format("INSERT INTO \"training.UEbungsVorlage\" (ID, DefaultBelastungsbereichID, Name, UebersetzungID, MotorikID, AusfuehrungID, GeraetID, Kuerzel, Ort, Beschreibung1, Beschreibung2, MetaData, Bild1, spezifisch, EinschraenkungKnie, EinschraenkungRuecken, MinTrainingsLevel, System, Dauer, PauseSerie, PauseUebung ) Values(@ID, @DefaultBelastungsbereichID, @Name, @Uebersetzung, @MotorikID, @Ausfuehrung, @GeraetID, @Kuerzel, @Ort, @Beschreibung1, @Beschreibung2, @MetaData, @Bild1, @spezifisch, @EinKnie, @EinRuecken, @TrL, @System, @Dauer, @PauseSerie, @PauseUebung )");
                        command.ExecuteNonQuery();
                    }
                    // True after either path; the row count of the INSERT is not checked.
                    returnvalue = true;
                }
                catch (Exception ex)
                {
                    // Only the ID and the image flag are logged, not the whole template.
                    Log.Error(ex, "updateUEbungsVorlage({ID}, {KeepImages})", ueb.ID, keepImagesOnUpdate);
                    failedTryCount++;
                }
                finally { if ((_dBconn != null) && (clsCon)) _dBconn.Close(); }
            }

            return returnvalue;
        }

        /// <summary>
        /// Saves one exercise with the same UPDATE-then-INSERT pattern as updateUEbungsVorlage. It
        /// refuses an exercise without a template ID before any database access.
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
                    SqlCommand command = new SqlCommand("UPDATE \"training.UEbung\" SET VorlagenID = @VorlagenID, Name = @Name, BelastungsbereichID = @BelastungsbereichID, Beschreibung1 = @Beschreibung1, Beschreibung2 = @Beschreibung2, WertEinheit1 = @WE1, WertEinheit2 = @WE2, ZusatzEingabeNum = @ZENum, ZusatzEingabeText = @ZETxt, SequenzNummer = @SequenzNummer, TrainingseinheitID = @TrainingseinheitID, PauseSerie = @PauseSerie, PauseUebung = @PauseUebung, Kommentar = @Kommentar, Erledigt = @Erledigt  WHERE ID = @ID", _dBconn);
                    // An empty ID gets a new Guid, written back into ueb. The UPDATE then matches
                    // no row, so the INSERT branch creates the record.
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
                    // The cast to object lets the string and DBNull share one type in the ??
                    // expression, so a null comment is stored as NULL.
                    command.Parameters.AddWithValue("@Kommentar", ueb.Kommentar ?? (object)DBNull.Value);
                    command.Parameters.AddWithValue("@Erledigt", ueb.Erledigt);

                    int ret = command.ExecuteNonQuery();
                    // Unlike updateKategorie, the result here follows the affected-row count. The
                    // INSERT below overwrites it when the UPDATE changed nothing.
                    returnvalue = ret > 0;

                    if (ret < 1)
                    {
                        command.CommandText = String.Format("INSERT INTO \"training.UEbung\" (ID, VorlagenID, BelastungsbereichID, Name, Beschreibung1, Beschreibung2, WertEinheit1, WertEinheit2, ZusatzEingabeNum, ZusatzEingabeText, SequenzNummer, TrainingseinheitID, PauseSerie, PauseUebung, Kommentar, Erledigt ) Values(@ID, @VorlagenID, @BelastungsbereichID, @Name, @Beschreibung1, @Beschreibung2, @WE1, @WE2, @ZENum, @ZETxt, @SequenzNummer, @TrainingseinheitID, @PauseSerie, @PauseUebung, @Kommentar, @Erledigt )");
                        // True only if the INSERT added a row; an exception leaves the value at
                        // false.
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

        #endregion WRITE
    }

}
