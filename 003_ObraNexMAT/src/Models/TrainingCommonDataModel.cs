/*
 * Caches the training reference data in memory and keeps that cache and the database in step. The
 * data covers lookup texts, training areas, categories with their load zones, sports,
 * translations, exercise templates, goal definitions and training units, all read through
 * DatabaseProvider.TrTDataProvider. readBaseData opens the database, fills the fixed tables, then
 * the editable ones, then builds a row-count summary. Getters return null or an empty string when
 * a dictionary is unset or an ID is unknown. Save methods insert or replace by ID and write to the
 * database only when inDB is true; delete methods remove from the cache first and then, if asked,
 * from the database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using Serilog;

// ReSharper disable All

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Each dictionary is replaced wholesale on reload, so references handed out earlier keep
    /// pointing at the old data; save and delete calls change the current dictionaries in place.
    /// </summary>
    public class TrainingCommonDataModel : DBModelBase
    {
        /// <summary>
        /// Handed to every UEbungsVorlageModel that getUebungsVorlageModel creates; if it is still
        /// null then, each model is built with null.
        /// </summary>
        private ModelFactory _factory;
        /// <summary>
        /// Set to true only by readBaseData, and only when a TrTDataProvider exists; a missing
        /// provider leaves it false.
        /// </summary>
        private bool _dataLoaded;
        /// <summary>
        /// Fixed code-to-label table for codes 0 to 6, built from resource strings and not from the
        /// database.
        /// </summary>
        private Dictionary<int, string> _wETypeDict;
        /// <summary>
        /// Same shape as _wETypeDict: codes 0 to 6 mapped to resource strings.
        /// </summary>
        private Dictionary<int, string> _tEDarstellungDict;
        private Dictionary<Guid, string> _ausfuehrungDict;
        private Dictionary<Guid, string> _geraetDict;
        private Dictionary<Guid, string> _motorikDict;
        /// <summary>
        /// Despite the name this is a list; getTrainingsbereich finds entries in it by a linear
        /// scan on the int ID.
        /// </summary>
        private List<Trainingsbereich> _trainingsBereicheDict;
        /// <summary>
        /// One container per non-null entry of _trainingsBereicheDict, rebuilt by
        /// readConstantTables.
        /// </summary>
        private List<TrainingsBereichContainer> _traingsBereichModelList;
        /// <summary>
        /// Keyed by category ID and built by updateKategorieDict; each container carries that
        /// category's load zones sorted by BereichID.
        /// </summary>
        private Dictionary<Guid, KategorieContainer> _kategorieContainerDict;
        private Dictionary<Guid, string> _kategorieNameDict;
        private Dictionary<Guid, Sportart> _sportartDict;
        private Dictionary<Guid, Belastungsbereich> _belastungsbereichDict;
        private Dictionary<Guid, UEbersetzung> _uEbersetzungDict;
        private Dictionary<Guid, UEbungsVorlage> _uebungsVorlageDict;
        /// <summary>
        /// Lazily filled by getUebungsVorlageModel and cleared by readModifyableTables, so after a
        /// reload each model is rebuilt from the newly read templates.
        /// </summary>
        private Dictionary<Guid, UEbungsVorlageModel> _uebungsVorlageModelDict;
        private Dictionary<Guid, ZielDefinition> _zielDefinitionDict;
        /// <summary>
        /// Not bulk-loaded; entries arrive only through getTrainingsEinheit and
        /// saveTrainingsEinheit.
        /// </summary>
        private Dictionary<Guid, Trainingseinheit> _trainingsEinheitenDict;
        /// <summary>
        /// Holds the unit templates from getTrainingsEinheit(true); these are re-read on every call
        /// to the two getTrainingseinheitVorlagen methods.
        /// </summary>
        private Dictionary<Guid, Trainingseinheit> _trainingsEinheitenVorlagenDict;
        /// <summary>
        /// Text produced by updateStatistic after a successful readBaseData; it stays empty until
        /// then.
        /// </summary>
        private string _dBStatistik = String.Empty;
        
        public TrainingCommonDataModel()
        {
        }

        public ModelFactory Factory
        {
            get => _factory;
            set => _factory = value;
        }

        public bool DataLoaded
        {
            get => _dataLoaded;
            set => _dataLoaded = value;
        }

        public Dictionary<int, string> WETypeDict
        {
            get => _wETypeDict;
            set => _wETypeDict = value;
        }

        public Dictionary<int, string> TEDarstellungDict
        {
            get => _tEDarstellungDict;
            set => _tEDarstellungDict = value;
        }

        public Dictionary<Guid, string> AusfuehrungDict
        {
            get => _ausfuehrungDict;
            set => _ausfuehrungDict = value;
        }
        /// <summary>
        /// Returns an empty string, not null, when the table is not loaded or the ID is unknown.
        /// </summary>
        public string getAusfuehrung(Guid id)
        {
            return getStringFromDict(_ausfuehrungDict, id);
        }
        
        public Dictionary<Guid, string> GeraetDict
        {
            get => _geraetDict;
            set => _geraetDict = value;
        }

        public string getGeraet(Guid id)
        {
            return getStringFromDict(_geraetDict, id);
        }
        
        public Dictionary<Guid, string> MotorikDict
        {
            get => _motorikDict;
            set => _motorikDict = value;
        }

        public string getMotorik(Guid id)
        {
            return getStringFromDict(_motorikDict, id);
        }
        
        public List<Trainingsbereich> TrainingsBereicheDict
        {
            get => _trainingsBereicheDict;
            set => _trainingsBereicheDict = value;
        }

        public List<TrainingsBereichContainer> TraingsBereichModelList
        {
            get => _traingsBereichModelList;
            set => _traingsBereichModelList = value;
        }

        
        /// <summary>
        /// Shared by the three string lookups; both the unset-dictionary case and the missing-key
        /// case return string.Empty, so a caller cannot tell them apart.
        /// </summary>
        private string getStringFromDict(Dictionary<Guid, string> dict, Guid id)
        {
            if (dict == null)
                return string.Empty;
            if (dict.ContainsKey(id))
                return dict[id];

            return string.Empty;
        }

        public Dictionary<Guid, KategorieContainer> KategorieContainerDict
        {
            get => _kategorieContainerDict;
            set => _kategorieContainerDict = value;
        }

        /// <summary>
        /// Null covers both "categories not loaded yet" and "unknown ID".
        /// </summary>
        public KategorieContainer getKategorieContainer(Guid id)
        {
            if (_kategorieContainerDict == null)
                return null;
            if (_kategorieContainerDict.ContainsKey(id))
                return _kategorieContainerDict[id];

            return null;
        }

        public Dictionary<Guid, string> KategorieNameDict
        {
            get => _kategorieNameDict;
            set => _kategorieNameDict = value;
        }

        public Dictionary<Guid, Sportart> SportartDict
        {
            get => _sportartDict;
            set => _sportartDict = value;
        }

        /// <summary>
        /// Same pattern as the other getters: null when the dictionary is unset or has no entry for
        /// the ID.
        /// </summary>
        public Sportart getSportart(Guid id)
        {
            if (_sportartDict == null)
                return null;
            if (_sportartDict.ContainsKey(id))
                return _sportartDict[id];

            return null;
        }

        public Dictionary<Guid, Belastungsbereich> BelastungsbereichDict
        {
            get => _belastungsbereichDict;
            set => _belastungsbereichDict = value;
        }

        public Belastungsbereich getBelastungsbereich(Guid id)
        {
            if (_belastungsbereichDict == null)
                return null;
            if (_belastungsbereichDict.ContainsKey(id))
                return _belastungsbereichDict[id];

            return null;
        }

        public Dictionary<Guid, UEbersetzung> UEbersetzungDict
        {
            get => _uEbersetzungDict;
            set => _uEbersetzungDict = value;
        }

        public Dictionary<Guid, UEbungsVorlage> UebungsVorlageDict
        {
            get => _uebungsVorlageDict;
            set => _uebungsVorlageDict = value;
        }
        
        /// <summary>
        /// Reads only the cached templates; it never queries the database.
        /// </summary>
        public UEbungsVorlage getUebungsVorlage(Guid id)
        {
            if (_uebungsVorlageDict == null)
                return null;
            if (_uebungsVorlageDict.ContainsKey(id))
                return _uebungsVorlageDict[id];

            return null;
        }
        
        public Dictionary<Guid, UEbungsVorlageModel> UebungsVorlageModelDict
        {
            get => _uebungsVorlageModelDict;
            set => _uebungsVorlageModelDict = value;
        }

        
        /// <summary>
        /// Lazily builds a wrapper model for a template and caches it. Example: the first call for
        /// ID X with template X in _uebungsVorlageDict creates a model, stores it and returns it;
        /// the second call returns that same instance. An ID with no template returns null and
        /// caches nothing.
        /// </summary>
        public UEbungsVorlageModel getUebungsVorlageModel(Guid id)
        {
            if (_uebungsVorlageModelDict == null)
                _uebungsVorlageModelDict = new Dictionary<Guid, UEbungsVorlageModel>();
            
            if (_uebungsVorlageModelDict.ContainsKey(id))
                return _uebungsVorlageModelDict[id];

            UEbungsVorlage vorlage = getUebungsVorlage(id);
            if (vorlage == null)
                return null;

            // The model gets the factory and this instance, so it can use the shared lookups.
            UEbungsVorlageModel model = new UEbungsVorlageModel(_factory, this, vorlage);

            // Add cannot hit a duplicate key here, because the key was checked above.
            _uebungsVorlageModelDict.Add(id, model);
            return model;
        }


        public Dictionary<Guid, ZielDefinition> ZielDefinitionDict
        {
            get => _zielDefinitionDict;
            set => _zielDefinitionDict = value;
        }

        public ZielDefinition getZielDefinition(Guid id)
        {
            if (_zielDefinitionDict == null)
                return null;
            if (_zielDefinitionDict.ContainsKey(id))
                return _zielDefinitionDict[id];

            return null;
        }

        public string DBStatistik
        {
            get => _dBStatistik;
            set => _dBStatistik = value;
        }
        
        /// <summary>
        /// Always asks the database, even when the unit is already cached. A found unit replaces or
        /// adds the cache entry and is returned; null means no provider or no such unit, and the
        /// cache is left unchanged.
        /// </summary>
        public Trainingseinheit getTrainingsEinheit(Guid id, bool onlyFromDB = false)
        {
            if (_trainingsEinheitenDict == null)
                _trainingsEinheitenDict = new Dictionary<Guid, Trainingseinheit>();

            Trainingseinheit tEDB = null;

            if (DatabaseProvider?.TrTDataProvider != null)
                tEDB = DatabaseProvider.TrTDataProvider.getTrainingsEinheit(id);

            if (tEDB != null)
            {
                // store the te in the buffer
                if (_trainingsEinheitenDict.ContainsKey(id))
                    _trainingsEinheitenDict[id] = tEDB;
                else
                    _trainingsEinheitenDict.Add(tEDB.ID, tEDB);
                
                return tEDB;
            }

            return null;
        }
        
        /// <summary>
        /// Does nothing when no provider is set; closeDB below behaves the same way.
        /// </summary>
        public void openDB()
        {
            if (DatabaseProvider?.TrTDataProvider != null)
                DatabaseProvider.TrTDataProvider.openDB();
        }

        public void closeDB()
        {
            if (DatabaseProvider?.TrTDataProvider != null)
                DatabaseProvider.TrTDataProvider.closeDB();
        }

        
        // Get first all the constatnt tables
        void readConstantTables()
        {
            // Codes 0 to 6 map to resource texts; these two tables never come from the database.
            _wETypeDict = new Dictionary<int, string>()
            {
                { 0, Strings.TrainingCommonDataModel_WE_Type0 },
                { 1, Strings.TrainingCommonDataModel_WE_Type1 },
                { 2, Strings.TrainingCommonDataModel_WE_Type2 },
                { 3, Strings.TrainingCommonDataModel_WE_Type3 },
                { 4, Strings.TrainingCommonDataModel_WE_Type4 },
                { 5, Strings.TrainingCommonDataModel_WE_Type5 },
                { 6, Strings.TrainingCommonDataModel_WE_Type6 }
            };

            _tEDarstellungDict = new Dictionary<int, string>()
            {
                { 0, Strings.TrainingCommonDataModel_TE_Type0 },
                { 1, Strings.TrainingCommonDataModel_TE_Type1 },
                { 2, Strings.TrainingCommonDataModel_TE_Type2 },
                { 3, Strings.TrainingCommonDataModel_TE_Type3 },
                { 4, Strings.TrainingCommonDataModel_TE_Type4 },
                { 5, Strings.TrainingCommonDataModel_TE_Type5 },
                { 6, Strings.TrainingCommonDataModel_TE_Type6 }
            };

            // These calls dereference the provider without a null check; readBaseData only calls
            // this method after confirming TrTDataProvider is set.
            _ausfuehrungDict =  DatabaseProvider.TrTDataProvider.getAusführung();
            _geraetDict = DatabaseProvider.TrTDataProvider.getGeraet();
            _motorikDict = DatabaseProvider.TrTDataProvider.getMotorik();
            _trainingsBereicheDict = DatabaseProvider.TrTDataProvider.getTrainingsBereiche();
            _traingsBereichModelList = new List<TrainingsBereichContainer>();

            TrainingsBereichContainer model = null;
            // Null areas are skipped, so the container list may hold fewer entries than
            // _trainingsBereicheDict.
            if (_trainingsBereicheDict != null)
            {
                foreach (Trainingsbereich bereich in _trainingsBereicheDict)
                {
                    if (bereich != null)
                    {
                        model = new TrainingsBereichContainer(bereich);
                        _traingsBereichModelList.Add(model);
                    }
                }
            }
        }

        /// <summary>
        /// Precondition as in readConstantTables: the provider must be set. Categories are built
        /// after goal definitions, and updateKategorieDict itself loads load zones before
        /// categories.
        /// </summary>
        void readModifyableTables()
        {

            _sportartDict = DatabaseProvider.TrTDataProvider.getSportart();
            _uEbersetzungDict = DatabaseProvider.TrTDataProvider.getUEbersetzung();

            _zielDefinitionDict = DatabaseProvider.TrTDataProvider.getZielDefinition();
            updateKategorieDict();

            // The model cache is emptied before the templates are re-read, so
            // getUebungsVorlageModel builds fresh models from the new templates.
            _uebungsVorlageModelDict?.Clear();

            // Times the two largest reads and writes the durations to the trace output.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            _uebungsVorlageDict = DatabaseProvider.TrTDataProvider.getUEbungsvorlage();
            sw.Stop();
            Trace.WriteLine($"readTables: UEbungenVorlage: {sw.Elapsed.TotalMilliseconds}ms");
            
            sw.Restart();

            // Only the unit templates are loaded here; individual units are fetched on demand by
            // getTrainingsEinheit.
            if (DatabaseProvider?.TrTDataProvider != null)
                _trainingsEinheitenVorlagenDict = DatabaseProvider.TrTDataProvider.getTrainingsEinheit(true);

            sw.Stop();
            Trace.WriteLine($"readTables: Trainingseinheiten: {sw.Elapsed.TotalMilliseconds}ms");
        }


        // Lade alle Trainingsdaten aus der Datenbank
        public bool readBaseData()
        {
            // openDB is called before the provider check; with no provider it does nothing.
            openDB();

            // The method returns true in every case, so callers must check DataLoaded to learn
            // whether anything was read.
            _dataLoaded = false;
            if (DatabaseProvider?.TrTDataProvider != null)
            {
                // The fixed tables come first, then the editable ones; the statistic is built only
                // after both have loaded.
                readConstantTables();                
                readModifyableTables();
                _dataLoaded = true;
                _dBStatistik = updateStatistic();
            }
            
            return true;
        }
        
        
        /// <summary>
        /// Reloads load zones first, because getBelastungsbereichList reads _belastungsbereichDict
        /// while the category containers are built. Both dictionaries are replaced with new
        /// instances, so containers held elsewhere are not updated.
        /// </summary>
        public void updateKategorieDict()
        {
            _belastungsbereichDict = DatabaseProvider.TrTDataProvider.getBelastungsbereich();
            
            Dictionary<Guid, Kategorien> dictKat = DatabaseProvider.TrTDataProvider.getKategorien();
            _kategorieContainerDict = new Dictionary<Guid, KategorieContainer>();
            _kategorieNameDict = new Dictionary<Guid, string>();

            KategorieContainer container = null;
            List<Belastungsbereich> list = null;
            if (_kategorieContainerDict != null)
            {
                if (dictKat != null)
                {
                    foreach (var kat in dictKat)
                    {
                        if (kat.Value != null)
                        {
                            // Each category gets its own zones filtered by category ID and sorted
                            // by BereichID; a category with no zones gets an empty list.
                            list = getBelastungsbereichList(kat.Value.ID);
                            if (list == null)
                                list = new List<Belastungsbereich>();
                            container = new KategorieContainer(kat.Value, list);
                            _kategorieContainerDict.Add(kat.Value.ID, container);
                            _kategorieNameDict.Add(kat.Value.ID, kat.Value.Name);
                        }                        
                    }
                }
            }
        }
        
        /// <summary>
        /// Re-reads the templates from the database whenever a provider exists, then returns a new
        /// list. Callers can change that list without affecting the cache, but the unit objects in
        /// it are shared.
        /// </summary>
        public List<Trainingseinheit> getTrainingseinheitVorlagen()
        {
            if (DatabaseProvider?.TrTDataProvider != null)
                _trainingsEinheitenVorlagenDict = DatabaseProvider.TrTDataProvider.getTrainingsEinheit(true);

            if (_trainingsEinheitenVorlagenDict != null)
            {
                if (_trainingsEinheitenVorlagenDict.Count > 0)
                    return new List<Trainingseinheit>(_trainingsEinheitenVorlagenDict.Values);
            }

            return new List<Trainingseinheit>();
        }

        /// <summary>
        /// Same reload as above, but returns a new dictionary holding the same unit references; an
        /// empty dictionary means none were found or nothing was loaded.
        /// </summary>
        public Dictionary<Guid, Trainingseinheit> getTrainingseinheitVorlagenDict()
        {
            if (DatabaseProvider?.TrTDataProvider != null)
                _trainingsEinheitenVorlagenDict = DatabaseProvider.TrTDataProvider.getTrainingsEinheit(true);

            if (_trainingsEinheitenVorlagenDict != null)
            {
                if (_trainingsEinheitenVorlagenDict.Count > 0)
                    return new Dictionary<Guid, Trainingseinheit>(_trainingsEinheitenVorlagenDict);
            }

            return new Dictionary<Guid, Trainingseinheit>();
        }

        /// <summary>
        /// Returns an empty list without a provider; otherwise it passes on whatever the provider
        /// returns, unchanged.
        /// </summary>
        public List<Guid> getTrainingseinheitenForZiel(Guid Zielid)
        {
            List<Guid> listTEIDs = new List<Guid>();
            
            if (DatabaseProvider?.TrTDataProvider == null)
                return listTEIDs;
            
            listTEIDs = DatabaseProvider.TrTDataProvider.getTEIDForZiel(Zielid);

            return listTEIDs;
        }

        /// <summary>
        /// Inverse of getTrainingseinheitenForZiel: goal IDs linked to one training unit.
        /// </summary>
        public List<Guid> getZieleForTrainingseinheit(Guid TEid)
        {
            List<Guid> listZielIDs = new List<Guid>();

            if (DatabaseProvider?.TrTDataProvider == null)
                return listZielIDs;

            listZielIDs = DatabaseProvider.TrTDataProvider.getZieleIDForTE(TEid);

            return listZielIDs;
        }
        
        /// <summary>
        /// Reads the athlete's appointments in the given range and collects each one's DatenID.
        /// Example: three appointments, one with DatenID equal to Guid.Empty, give a list of two
        /// IDs.
        /// </summary>
        public List<Guid> getTrainingseinheitenIDForAthlet(Guid athletID, DateTime from, DateTime to)
        {
            List<Guid> list = new List<Guid>();
            if (DatabaseProvider?.TrTDataProvider == null)
                return list;

            List<Termin> listTermine = DatabaseProvider.TrTDataProvider.getPersonTermine(athletID, from, to, 1);

            // A null or empty appointment list yields an empty list, never null.
            if (listTermine==null || listTermine.Count < 1)
                return list;

            foreach (Termin term in listTermine)
            {
                if (term != null && term.DatenID != Guid.Empty)
                    list.Add(term.DatenID);
            }
            
            return list;
        }
        
        
        private string updateStatistic()
        {
            // Builds a header line plus three formatted lines of table row counts. The Zeile2
            // format gets three counts, Zeile3 five and Zeile4 two, so any change to these
            // resource strings must keep those placeholder counts.
            string val = Strings.TrainingCommonDataModel_Statistik_Zeile1 +
                         String.Format(Strings.TrainingCommonDataModel_Statistik_Zeile2,
                             DatabaseProvider.TrTDataProvider.countRows("ZieleTEListe"),
                             DatabaseProvider.TrTDataProvider.countRows("ZielDefinition"),
                             DatabaseProvider.TrTDataProvider.countRows("Trainingseinheit")) +
                         String.Format(Strings.TrainingCommonDataModel_Statistik_Zeile3,
                             DatabaseProvider.TrTDataProvider.countRows("UEbung"),
                             DatabaseProvider.TrTDataProvider.countRows("UebungsVorlage"),
                             DatabaseProvider.TrTDataProvider.countRows("Belastungsbereich"),
                             DatabaseProvider.TrTDataProvider.countRows("Sportart"),
                             DatabaseProvider.TrTDataProvider.countRows("Kategorie")) +
                         String.Format(Strings.TrainingCommonDataModel_Statistik_Zeile4,
                             DatabaseProvider.TrTDataProvider.countRows("UebersetzungZone"),
                             DatabaseProvider.TrTDataProvider.countRows("Trainingsbereich"));
            return val;
        }


        /// <summary>
        /// Lookup in the translation cache only; null when the cache is unset or the ID is missing.
        /// </summary>
        public UEbersetzung getUEbersetzung(Guid id)
        {
            if (_uEbersetzungDict == null)
                return null;
            if (!_uEbersetzungDict.ContainsKey(id))
                return null;
            
            return _uEbersetzungDict[id];
        }

        /// <summary>
        /// Bereich is zero-based: 0 to 4 select Bereich1 to Bereich5. Example: Bereich 2 returns
        /// Bereich3. Any other value, or an unknown ID, returns an empty string.
        /// </summary>
        public string getUEbersetzung(Guid id, int Bereich)
        {
            UEbersetzung Ueber = getUEbersetzung(id);
            if (Ueber == null)
                return string.Empty;

            switch (Bereich)
            {
                case 0: return Ueber.Bereich1;
                case 1: return Ueber.Bereich2;
                case 2: return Ueber.Bereich3;
                case 3: return Ueber.Bereich4;
                case 4: return Ueber.Bereich5;
                
                default: return string.Empty;
            }
        }
        
        /// <summary>
        /// Linear scan that returns the first area whose int ID matches, or null.
        /// </summary>
        public Trainingsbereich getTrainingsbereich(int id)
        {
            if (_trainingsBereicheDict == null)
                return null;
            
            foreach (Trainingsbereich bereich in _trainingsBereicheDict)
            {
                if (bereich.ID == id)
                {
                    return bereich;
                }
            }

            return null;
        }

        
        /// <summary>
        /// Precondition: _belastungsbereichDict must be set, since a foreach over null throws.
        /// Returns a new list of that category's zones ordered ascending by BereichID; it is empty
        /// when there are none.
        /// </summary>
        public List<Belastungsbereich> getBelastungsbereichList(Guid KatID)
        {
            List<Belastungsbereich> list = new List<Belastungsbereich>();

            foreach (var BBereich in _belastungsbereichDict)
            {
                if (BBereich.Value != null)
                {
                    if (BBereich.Value.KategorieID == KatID)
                        list.Add(BBereich.Value);
                }
            }

            return list.OrderBy(o => o.BereichID).ToList();
        }

        /// <summary>
        /// Inserts or replaces the container by category ID. The database operation depends on the
        /// cache: a cached ID sends update, a new ID sends create. The result is false whenever
        /// inDB is false, even though the cache changed.
        /// </summary>
        public bool saveKategorie(KategorieContainer data, bool inDB)
        {
            if (data == null)
                return false;

            if (data.Kategorie == null)
                return false;

            if (_kategorieContainerDict == null)
                _kategorieContainerDict = new Dictionary<Guid, KategorieContainer>();

            bool retVal = false;

            Guid katID = data.Kategorie.ID;

            if (_kategorieContainerDict.ContainsKey(katID))
            {
                _kategorieContainerDict[katID] = data;

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateKategorie(data.Kategorie,
                        DBWriteOpSelector.update);
            }
            else
            {
                _kategorieContainerDict.Add(katID, data);

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateKategorie(data.Kategorie,
                        DBWriteOpSelector.create);
            }

            return retVal;
        }

        /// <summary>
        /// Same upsert pattern as saveKategorie: the cache decides update or create, and the return
        /// value reflects only the database write.
        /// </summary>
        public bool saveSportart(Sportart data, bool inDB)
        {
            if (data == null)
                return false;

            if (_sportartDict == null)
                _sportartDict = new Dictionary<Guid, Sportart>();

            bool retVal = false;

            if (_sportartDict.ContainsKey(data.ID))
            {
                _sportartDict[data.ID] = data;

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateSportart(data,
                        DBWriteOpSelector.update);
            }
            else
            {
                _sportartDict.Add(data.ID, data);

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateSportart(data,
                        DBWriteOpSelector.create);
            }

            return retVal;
        }

        /// <summary>
        /// Upsert by ID. A new load zone is also appended to its category container's list, if that
        /// container is cached, so the category view stays current without a reload.
        /// </summary>
        public bool saveBelastungsbereich(Belastungsbereich data, bool inDB)
        {
            if (data == null)
                return false;

            if (_belastungsbereichDict == null)
                _belastungsbereichDict = new Dictionary<Guid, Belastungsbereich>();

            bool retVal = false;

            if (_belastungsbereichDict.ContainsKey(data.ID))
            {
                _belastungsbereichDict[data.ID] = data;

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateBelastungsbereich(data,
                        DBWriteOpSelector.update);
            }
            else
            {
                _belastungsbereichDict.Add(data.ID, data);

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateBelastungsbereich(data,
                        DBWriteOpSelector.create);

                // This happens only in the insert branch; replacing an existing zone leaves the
                // container list as it is.
                KategorieContainer container = getKategorieContainer(data.KategorieID);
                if (container != null)
                {
                    // Belastungsbereich an die Liste anhängen
                    if (container.BelastungsbereichList == null)
                        container.BelastungsbereichList = new List<Belastungsbereich>();

                    container.BelastungsbereichList.Add(data);
                }
            }

            return retVal;
        }

        public bool saveUEbersetzung(UEbersetzung data, bool inDB)
        {
            if (data == null)
                return false;

            if (_uEbersetzungDict == null)
                _uEbersetzungDict = new Dictionary<Guid, UEbersetzung>();

            bool retVal = false;

            if (_uEbersetzungDict.ContainsKey(data.ID))
            {
                _uEbersetzungDict[data.ID] = data;

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateUEbersetzung(data,
                        DBWriteOpSelector.update);
            }
            else
            {
                _uEbersetzungDict.Add(data.ID, data);

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateUEbersetzung(data,
                        DBWriteOpSelector.create);
            }

            return retVal;
        }

        /// <summary>
        /// Stamps LetzteAenderung with local time before caching. Unlike the other save methods, it
        /// calls the same provider method for new and existing templates.
        /// </summary>
        public bool saveUEbungsVorlage(UEbungsVorlage data, bool inDB)
        {
            if (data == null)
                return false;

            if (_uebungsVorlageDict == null)
                _uebungsVorlageDict = new Dictionary<Guid, UEbungsVorlage>();

            data.LetzteAenderung = DateTime.Now;
            bool retVal = false;

            if (_uebungsVorlageDict.ContainsKey(data.ID))
            {
                _uebungsVorlageDict[data.ID] = data;
            }
            else
            {
                _uebungsVorlageDict.Add(data.ID, data);
            }

            if (inDB)
                retVal = DatabaseProvider.TrTDataProvider.updateUEbungsVorlage(data, false);

            return retVal;
        }

        /// <summary>
        /// Same as saveUEbungsVorlage: sets the timestamp, upserts the cache and, if asked, makes
        /// one provider call for both insert and update.
        /// </summary>
        public bool saveTrainingsEinheit(Trainingseinheit data, bool inDB)
        {
            if (data == null)
                return false;

            if (_trainingsEinheitenDict == null)
                _trainingsEinheitenDict = new Dictionary<Guid, Trainingseinheit>();

            data.LetzteAenderung = DateTime.Now;
            bool retVal = false;

            if (_trainingsEinheitenDict.ContainsKey(data.ID))
            {
                _trainingsEinheitenDict[data.ID] = data;
            }
            else
            {
                _trainingsEinheitenDict.Add(data.ID, data);
            }

            if (inDB)
                retVal = DatabaseProvider.TrTDataProvider.updateTrainingsEinheit(data);

            return retVal;
        }

        /// <summary>
        /// Upsert with the cache deciding between update and create, as in saveSportart.
        /// </summary>
        public bool saveZielDefinition(ZielDefinition data, bool inDB)
        {
            if (data == null)
                return false;

            if (_zielDefinitionDict == null)
                _zielDefinitionDict = new Dictionary<Guid, ZielDefinition>();

            bool retVal = false;

            if (_zielDefinitionDict.ContainsKey(data.ID))
            {
                _zielDefinitionDict[data.ID] = data;

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateZielDefinition(data,
                        DBWriteOpSelector.update);
            }
            else
            {
                _zielDefinitionDict.Add(data.ID, data);

                if (inDB)
                    retVal = DatabaseProvider.TrTDataProvider.updateZielDefinition(data,
                        DBWriteOpSelector.create);
            }

            return retVal;
        }

        /// <summary>
        /// Writes one link row per goal for the unit. It returns false for a null or empty list, an
        /// empty unit ID or no provider; otherwise it returns true, whatever the result of each
        /// write. Example: three goals make three provider calls.
        /// </summary>
        public bool saveZieleForTE(Guid te, List<Guid> ziele)
        {
            if (ziele == null || te == Guid.Empty)
                return false;

            if (DatabaseProvider?.TrTDataProvider == null)
                return false;
            
            if (ziele.Count < 1)
                return false;

            ZieleTEListItem zieleTE = null;
            foreach (Guid ziel in ziele)
            {
                zieleTE = new ZieleTEListItem();
                zieleTE.TEID = te;
                zieleTE.ZielID = ziel;
                DatabaseProvider.TrTDataProvider.updateZieleTEListItemListe(zieleTE);
            }

            return true;
        }
        /// <summary>
        /// Mirror of saveZieleForTE with the roles swapped: one link row per unit for the given
        /// goal.
        /// </summary>
        public bool saveTEForZiel(Guid ziel, List<Guid> tEs)
        {
            if (tEs == null || ziel == Guid.Empty)
                return false;

            if (DatabaseProvider?.TrTDataProvider == null)
                return false;

            if (tEs.Count < 1)
                return false;

            ZieleTEListItem zieleTE = null;
            foreach (Guid te in tEs)
            {
                zieleTE = new ZieleTEListItem();
                zieleTE.ZielID = ziel;
                zieleTE.TEID = te;

                bool erg = DatabaseProvider.TrTDataProvider.updateZieleTEListItemListe(zieleTE);
            }

            return true;
        }

        /// <summary>
        /// Deletes the category's load zones first, each through deleteBelastungsbereich, then
        /// removes the category from the cache and, if inDB, from the database.
        /// </summary>
        public bool deleteKategorie(KategorieContainer data, bool inDB)
        {
            if (data == null || data.Kategorie == null)
                return false;

            if (_kategorieContainerDict == null)
            {
                // With no category cache yet, it creates an empty dictionary and returns false
                // without touching the database.
                _kategorieContainerDict = new Dictionary<Guid, KategorieContainer>();
                return false;
            }

            // Delete the subentries
            if (data.BelastungsbereichList != null)
            {
                if (data.BelastungsbereichList.Count > 0)
                {
                    // Keep the list before deleting, since we remove the BelastungsbereichList reference
                    List<Belastungsbereich> belastungsTmpList = data.BelastungsbereichList;
                    // Setting the list to null makes deleteBelastungsbereich skip its Remove on
                    // this container's list, so the loop over the saved reference never sees the
                    // list change under it.
                    data.BelastungsbereichList = null;
                    foreach (Belastungsbereich belastung in belastungsTmpList)
                    {
                        bool ok3 = deleteBelastungsbereich(belastung, inDB);
                    }
                }
            }

            bool retVal = false;

            // Find it in the dict, then delete here before 
            if (_kategorieContainerDict.ContainsKey(data.Kategorie.ID))
            {
                bool ok = _kategorieContainerDict.Remove(data.Kategorie.ID);
            }

            // The database delete runs even when the ID was not in the cache.
            if (inDB)
            {
                retVal = DatabaseProvider.TrTDataProvider.deleteKategorie(data.Kategorie.ID);
            }

            return retVal;
        }

        /// <summary>
        /// Cache removal and the optional database delete are independent; the return value is only
        /// the database result.
        /// </summary>
        public bool deleteSportart(Sportart data, bool inDB)
        {
            if (data == null)
                return false;

            if (_sportartDict == null)
            {
                _sportartDict = new Dictionary<Guid, Sportart>();
                return false;
            }
            
            bool retVal = false;

            // Find it in the dict, then delete here before 
            if (_sportartDict.ContainsKey(data.ID))
            {
                bool ok0 = _sportartDict.Remove(data.ID);
            }

            if (inDB)
            {
                retVal = DatabaseProvider.TrTDataProvider.deleteSportart(data.ID);
            }

            return retVal;
        }

        /// <summary>
        /// Removes the zone from its category container's list, then from the cache, then from the
        /// database if asked. A missing cache dictionary returns false with no database call.
        /// </summary>
        public bool deleteBelastungsbereich(Belastungsbereich data, bool inDB)
        {
            if (data == null)
                return false;

            if (_belastungsbereichDict == null)
            {
                _belastungsbereichDict = new Dictionary<Guid, Belastungsbereich>();
                return false;
            }

            // gibt evtl. noch die Kategorie des Belastungsbereiches in der KategorieContainerDict
            // Die entferenen
            KategorieContainer container = getKategorieContainer(data.KategorieID);
            if (container != null)
            {
                if (container.BelastungsbereichList != null)
                {
                    // List.Remove matches using the element type's Equals, which the object being
                    // deleted must satisfy for the entry to go.
                    bool erg = container.BelastungsbereichList.Remove(data);
                }
            }

            bool retVal = false;

            // Find it in the dict, then delete here before 
            if (_belastungsbereichDict.ContainsKey(data.ID))
            {
                bool ok = _belastungsbereichDict.Remove(data.ID);
            }

            if (inDB)
            {
                retVal = DatabaseProvider.TrTDataProvider.deleteBelastungsbereich(data.ID);
            }

            return retVal;
        }

        /// <summary>
        /// Same delete pattern: a missing cache returns false, and otherwise the result is the
        /// database delete or false.
        /// </summary>
        public bool deleteUEbersetzung(UEbersetzung data, bool inDB)
        {
            if (data == null)
                return false;

            if (_uEbersetzungDict == null)
            {
                _uEbersetzungDict = new Dictionary<Guid, UEbersetzung>();
                return false;
            }

            bool retVal = false;

            // Find it in the dict, then delete here before 
            if (_uEbersetzungDict.ContainsKey(data.ID))
            {
                bool ok = _uEbersetzungDict.Remove(data.ID);
            }

            if (inDB)
            {
                retVal = DatabaseProvider.TrTDataProvider.deleteUEbersetzung(data.ID);
            }

            return retVal;
        }

        /// <summary>
        /// Removes only the template; any wrapper model cached in _uebungsVorlageModelDict is left
        /// in place.
        /// </summary>
        public bool deleteUEbungsVorlage(UEbungsVorlage data, bool inDB)
        {
            if (data == null)
                return false;

            if (_uebungsVorlageDict == null)
            {
                _uebungsVorlageDict = new Dictionary<Guid, UEbungsVorlage>();
                return false;
            }

            bool retVal = false;

            // Find it in the dict, then delete here
            if (_uebungsVorlageDict.ContainsKey(data.ID))
            {
                bool ok = _uebungsVorlageDict.Remove(data.ID);
            }

            if (inDB)
            {
                retVal = DatabaseProvider.TrTDataProvider.deleteUEbungsvorlage(data.ID);
            }

            return retVal;
        }

        /// <summary>
        /// With inDB it first deletes the unit's exercises and goal links, then the unit itself.
        /// Exceptions in the first steps are logged and swallowed, so the unit delete still runs.
        /// </summary>
        public bool deleteTrainingsEinheit(Trainingseinheit data, bool inDB)
        {
            if (data == null)
                return false;

            if (_trainingsEinheitenDict == null)
            {
                _trainingsEinheitenDict = new Dictionary<Guid, Trainingseinheit>();
                return false;
            }

            bool retVal = false;

            // Find it in the dict, then delete here
            if (_trainingsEinheitenDict.ContainsKey(data.ID))
            {
                bool ok = _trainingsEinheitenDict.Remove(data.ID);
            }

            if (inDB)
            {
                try
                {
                    // first delete all UEbungen in it
                    List<UEbung> ubList = DatabaseProvider.TrTDataProvider.getUEbungsListe(data.ID);
                    // Each exercise is deleted by its own ID before the parent unit is removed.
                    foreach (UEbung ue in ubList)
                    {
                        bool oka = DatabaseProvider.TrTDataProvider.deleteUEbung(ue.ID);
                    }

                    // delete also all entries in the Talbe ZieleTEListe for this TE
                    DatabaseProvider.TrTDataProvider.DeleteZielTEListeItems(data.ID);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Error updateTrainingsEinheit, TEID: {@0}, inDB: {@1}", data.ID, inDB);
                }
                
                // This runs after the try block, so its result is the method's return value even
                // if cleaning up the child rows failed.
                retVal = DatabaseProvider.TrTDataProvider.deleteTrainingsEinheit(data.ID);
            }

            return retVal;
        }

        /// <summary>
        /// Removes the goal from the cache and, if asked, from the database; link rows are not
        /// touched here.
        /// </summary>
        public bool deleteZielDefinition(ZielDefinition data, bool inDB)
        {
            if (data == null)
                return false;

            if (_zielDefinitionDict == null)
            {
                _zielDefinitionDict = new Dictionary<Guid, ZielDefinition>();
                return false;
            }

            bool retVal = false;

            // Find it in the dict, then delete here before 
            if (_zielDefinitionDict.ContainsKey(data.ID))
            {
                bool ok = _zielDefinitionDict.Remove(data.ID);
            }

            if (inDB)
            {
                retVal = DatabaseProvider.TrTDataProvider.deleteZielDefinition(data.ID);
            }

            return retVal;
        }
    }
}
