/*
 * Holds one athlete's training preferences and turns them into weekly target values and planning
 * input. Preferences live in an AthletPreferenceSettings object and a LineToken category split;
 * they are mapped to and from a TrainingsKonfigurationTab row. That row stores scalar fields,
 * per-category shares and a zipped JSON blob of per-day details. syncORMToModel runs after a load,
 * and syncModelToORM runs before a save and also at the end of initDefault. calcSollVorgaben
 * builds a week's targets, which getCalcSetupData combines with reference plans and filtered
 * training-unit lists. The database calls go through DatabaseProvider.TrTDataProvider, and several
 * of them are marshalled onto the WPF dispatcher thread.
 */
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.Measure;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using MAT;
using Newtonsoft.Json;

namespace ObraNex.MAT.Models.Training
{
    public partial class AthletTrainingDataModel : TrainingBaseDataModel
    {
        /// <summary>
        /// Source of TrainingEinheitModel instances for getTEMsByCatalogID. It is filled from
        /// MFactory in init only while it is still null; while it stays null the catalog lookups
        /// return empty lists.
        /// </summary>
        private TEMCacheModel _temCache = null;
        private TrainingsKonfigurationTab _konfigurationsTab = null;
        /// <summary>
        /// Person whose configuration, targets and phase weeks are read and written. initFromDB
        /// falls back to it when handed an empty id, and syncModelToORM stamps it into the row as
        /// PersonID.
        /// </summary>
        private Guid _athletId = Guid.Empty;
        private AthletPreferenceSettings _preferenceSettings = null;
        /// <summary>
        /// Category split (Kraft, KA, Ausdauer, AGT, Extra) used as the base of each computed week
        /// target. calcSollVorgaben returns null while this is null.
        /// </summary>
        private LineToken _preferenceKatVerteilung = null;
        private TrainingDeviceSetupData _trainingDeviceSetup = null;
        /// <summary>
        /// Fallback value for IsAutoPlan, used only while _preferenceSettings is null; otherwise
        /// the preferences object holds the real flag.
        /// </summary>
        private bool _isAutoPlan = false;

        /// <summary>
        /// Starts from defaults, so a new instance already has a preferences object and a matching
        /// configuration row before any database load.
        /// </summary>
        public AthletTrainingDataModel() : base()
        {
            initDefault();
        }

        /// <summary>
        /// Resets the preferences and device setup to new default objects. The category split is
        /// left as it is; if it is null, the sync at the end fills the row from
        /// LineToken.CreateDefault.
        /// </summary>
        public void initDefault()
        {
            // DataLoaded is set to true even though nothing came from the database. The default
            // state counts as loaded, so the subgroup fallback in init is skipped.
            DataLoaded = true;

            _konfigurationsTab = new TrainingsKonfigurationTab();
            _preferenceSettings = new AthletPreferenceSettings();
            _trainingDeviceSetup = new TrainingDeviceSetupData();
            // Must run after _preferenceSettings is created, because the setter writes the flag
            // through into the preferences object.
            IsAutoPlan = true;

            // Copies the fresh defaults into the new configuration row, including the zipped
            // details, so a later saveToDB writes a complete default row.
            syncModelToORM();
        }

        #region Properties

        public TEMCacheModel TemCache
        {
            get { return _temCache; }
            set { _temCache = value; }
        }

        public TrainingsKonfigurationTab KonfigurationsTab
        {
            get { return _konfigurationsTab; }
            set { _konfigurationsTab = value; }
        }

        public Guid AthletId
        {
            get { return _athletId; }
            set { _athletId = value; }
        }

        public AthletPreferenceSettings PreferenceSettings
        {
            get { return _preferenceSettings; }
            set { _preferenceSettings = value; }
        }

        public LineToken PreferenceKatVerteilung
        {
            get { return _preferenceKatVerteilung; }
            set { _preferenceKatVerteilung = value; }
        }

        public TrainingDeviceSetupData TrainingDeviceSetup
        {
            get { return _trainingDeviceSetup; }
            set { _trainingDeviceSetup = value; }
        }

        /// <summary>
        /// Mirrors AutoPlan in the preferences object. The getter refreshes the backing field from
        /// the preferences on every read, so after a preferences swap the old local value is not
        /// returned.
        /// </summary>
        public bool IsAutoPlan
        {
            get
            {
                if (_preferenceSettings != null)
                {
                    _isAutoPlan = _preferenceSettings.AutoPlan;
                }
                return _isAutoPlan;
            }
            // Writes go to both places. Without a preferences object, only the backing field keeps
            // the value.
            set
            {
                _isAutoPlan = value;
                if (_preferenceSettings != null)
                {
                    _preferenceSettings.AutoPlan = _isAutoPlan;
                }
            }
        }
        #endregion Properties


        /// <summary>
        /// Loads the athlete's configuration and falls back to the subgroup's configuration when
        /// DataLoaded is false after the person load. The subgroup's data is then held under this
        /// model's _athletId.
        /// </summary>
        public void init(Guid personID, Guid subGroupID)
        {
            if (MFactory != null)
            {
                // The cache is taken from the factory once; an already set cache is kept even if
                // MFactory changes.
                if (_temCache == null)
                {
                    _temCache = MFactory.TrTEMCache;
                }
            }
            // Set before the load so that initFromDB and the later sync steps use this person.
            _athletId = personID;

            // Dispatcher.Invoke runs the load synchronously on the UI thread and blocks the caller
            // until it finishes. The boolean result is not used; DataLoaded is checked instead.
            bool tmp = Application.Current.Dispatcher.Invoke(() => { return this.initFromDB(personID); });
            if (!DataLoaded)
            {
                if (subGroupID != Guid.Empty)
                {
                    Application.Current.Dispatcher.Invoke(() => { return this.initFromDB(subGroupID); });
                }
            }
        }

        /// <summary>
        /// Loads the configuration row for a person id and rebuilds the preferences from it. Each
        /// failure path (no id, no provider, no row) resets to defaults rather than leaving older
        /// state behind.
        /// </summary>
        public override bool initFromDB(Guid id)
        {
            DataLoaded = true;

            // An empty argument means "reload the current athlete". For example,
            // initFromDB(Guid.Empty) with _athletId set reads that athlete's row.
            if (id == Guid.Empty)
            {
                id = _athletId;
            }

            if (id == Guid.Empty)
            {
                this.initDefault(); 
                return DataLoaded;
            }

            // DBSet guards a lazy initDB call; the same pattern comes first in each database
            // method here.
            if (!DBSet)
            {
                initDB();
            }

            if (DatabaseProvider?.TrTDataProvider == null) 
            {
                initDefault();
                return DataLoaded; 
            }

            // The id is queried as a person id, so a subgroup id passed from init is looked up the
            // same way.
            _konfigurationsTab = DatabaseProvider.TrTDataProvider.getTrainingsKonfigurationByPersonID(id);
            if (_konfigurationsTab == null)
            {
                initDefault();
                return DataLoaded;
            }
            // Rebuilds the preferences, category split and per-day details from the row just read.
            syncORMToModel();
            DataLoaded= true ;
            return DataLoaded;
        }


        /// <summary>
        /// Copies the configuration row's scalar fields into the preferences and resolves stored
        /// ids into objects. The goal comes through CommonDataModel, and the reference and preview
        /// plans through new LineStream instances.
        /// </summary>
        private void toPreferenceSettings()
        {
            if (_preferenceSettings == null)
            {
                _preferenceSettings = new AthletPreferenceSettings();
            }

            // With no row, the preferences object exists but keeps whatever values it had.
            if (_konfigurationsTab == null)
            {
                return;
            }

            _preferenceSettings.AutoPlan = _konfigurationsTab.AutoPlan;
            _preferenceSettings.BasisWertEinheiten = _konfigurationsTab.Werteinheiten;
            _preferenceSettings.EinschraenkungKnie = _konfigurationsTab.EinschraenkungKnie;
            _preferenceSettings.EinschraenkungRuecken = _konfigurationsTab.EinschraenkungRuecken;
            _preferenceSettings.MaxBereich = _konfigurationsTab.MaxBereich;
            // Turns the stored bit mask into weekdays; see intToDayList for the default applied to
            // masks 0 and 1.
            _preferenceSettings.TrainingDays = intToDayList(_konfigurationsTab.TrainingsTage); 
            _preferenceSettings.TrainingsLevel = _konfigurationsTab.TrainingsLevel;
            _preferenceSettings.UebungsVarianz = _konfigurationsTab.UebungsVarianz;

            // The goal is resolved only when CommonDataModel is available; otherwise it is cleared
            // even if a ZielID is stored.
            if (CommonDataModel != null)
            {
                _preferenceSettings.Ziel = CommonDataModel.getZielDefinition(_konfigurationsTab.ZielID);
            }
            else
            {
                _preferenceSettings.Ziel = null;
            }

            if (_konfigurationsTab.ReferenzPlanID == Guid.Empty)
            {
                _preferenceSettings.ReferencePlan = null;
            }
            else
            {
                _preferenceSettings.ReferencePlan = new LineStream(CommonDataModel, MFactory, _konfigurationsTab.ReferenzPlanID);
            }

            // Preview start defaults to one month after the current time. It is replaced by the
            // stored date only when a preview reference plan is stored, so a stored date without a
            // preview plan is ignored.
            _preferenceSettings.VorschauStartDate = DateTime.Now.AddMonths(1);
            if (_konfigurationsTab.VorschauRefPlan == Guid.Empty)
            {
                _preferenceSettings.VorschauRefPlan = null;
            }
            else
            {
                _preferenceSettings.VorschauRefPlan = new LineStream(CommonDataModel, MFactory, _konfigurationsTab.VorschauRefPlan);
                _preferenceSettings.VorschauStartDate = _konfigurationsTab.VorschauStartDate;
            }

            _preferenceSettings.Maximalpuls = _konfigurationsTab.Maximalpuls;
        }

        /// <summary>
        /// Decodes a weekday bit mask in which bit i stands for (DayOfWeek)i. For example, 42
        /// (2+8+32) gives Monday, Wednesday and Friday.
        /// </summary>
        public static List<DayOfWeek> intToDayList(int days)
        {
            List<DayOfWeek> result = new List<DayOfWeek>();
            // Only the seven weekday bits are kept: 130 becomes 2, Monday only. C# remainder keeps
            // the sign, so negative masks stay negative and take the default branch below.
            days = days % 128;
            if (days < 2)  // use default setting
            {
                // The default days are bits 0 and 4 (17): 0 gives Sunday and Thursday, and 1 gives
                // 18, Monday and Thursday. A mask of -1 becomes 16, Thursday only.
                days += 17;
            }
            for (int i = 0; i < 7; i += 1)
            {
                if (isBitSet(days, i))
                {
                    result.Add((DayOfWeek)i);
                }
            }

            return result;
        }
        /// <summary>
        /// Tests one bit of data. The position is masked with 7, so positions 0 to 7 map to
        /// themselves and 8 wraps to 0.
        /// </summary>
        private static bool isBitSet(int data, int pos)
        {
            return (data & (1 << (pos & 7))) > 0;
        }

        /// <summary>
        /// Copies the preferences back into the configuration row. It creates either object if
        /// missing, which is why the row is never null after syncModelToORM.
        /// </summary>
        private void preferenceSettinngsToKonfigTab()
        {
            if (_preferenceSettings == null)
            {
                _preferenceSettings = new AthletPreferenceSettings();
            }
            if (_konfigurationsTab == null)
            {
                _konfigurationsTab = new TrainingsKonfigurationTab();
            }

            _konfigurationsTab.AutoPlan = _preferenceSettings.AutoPlan;
            _konfigurationsTab.Werteinheiten = _preferenceSettings.BasisWertEinheiten;
            _konfigurationsTab.EinschraenkungKnie = _preferenceSettings.EinschraenkungKnie;
            _konfigurationsTab.EinschraenkungRuecken = _preferenceSettings.EinschraenkungRuecken;
            _konfigurationsTab.MaxBereich = _preferenceSettings.MaxBereich;
            // An empty day list is stored as 0, which intToDayList reads back as Sunday and
            // Thursday, not as an empty list.
            _konfigurationsTab.TrainingsTage = DayListToInt(_preferenceSettings.TrainingDays);
            _konfigurationsTab.TrainingsLevel = _preferenceSettings.TrainingsLevel;
            _konfigurationsTab.UebungsVarianz = _preferenceSettings.UebungsVarianz;
            if (_preferenceSettings.Ziel != null)
            {
                _konfigurationsTab.ZielID = _preferenceSettings.Ziel.ID;
            }
            else
            {
                _konfigurationsTab.ZielID = Guid.Empty;
            }
            if (_preferenceSettings.ReferencePlan != null)
            {
                _konfigurationsTab.ReferenzPlanID = _preferenceSettings.ReferencePlan.ID;
            }
            else
            {
                _konfigurationsTab.ReferenzPlanID = Guid.Empty;
            }

            if (_preferenceSettings.VorschauRefPlan != null)
            {
                _konfigurationsTab.VorschauRefPlan = _preferenceSettings.VorschauRefPlan.ID;
            }
            else
            {
                _konfigurationsTab.VorschauRefPlan = Guid.Empty;
            }
            // The preview start date is stored even when no preview plan is set;
            // toPreferenceSettings ignores it on reload in that case.
            _konfigurationsTab.VorschauStartDate = _preferenceSettings.VorschauStartDate;

            _konfigurationsTab.Maximalpuls = _preferenceSettings.Maximalpuls;
        }

        /// <summary>
        /// Encodes weekdays as a bit mask in which bit i is (DayOfWeek)i, the inverse of
        /// intToDayList. A null or empty list gives 0, and duplicate days count once because each
        /// day is tested with Contains.
        /// </summary>
        public static int DayListToInt(List<DayOfWeek> days)
        {
            int result = 0;
            if (days == null || days.Count < 1)
            {
                return result;
            }
            if (days.Contains(DayOfWeek.Sunday))
            {
                result += 1;
            }
            if (days.Contains(DayOfWeek.Monday))
            {
                result += 2;
            }
            if (days.Contains(DayOfWeek.Tuesday))
            {
                result += 4;
            }
            if (days.Contains(DayOfWeek.Wednesday))
            {
                result += 8;
            }
            if (days.Contains(DayOfWeek.Thursday))
            {
                result += 16;
            }
            if (days.Contains(DayOfWeek.Friday))
            {
                result += 32;
            }
            if (days.Contains(DayOfWeek.Saturday))
            {
                result += 64;
            }

            return result;
        }


        /// <summary>
        /// Rebuilds the category split from the row's five shares and the Extra category id, or
        /// uses the LineToken default when there is no row.
        /// </summary>
        private void toPreferenceKatVerteilung()
        {
            if (_konfigurationsTab == null)
            {
                _preferenceKatVerteilung = LineToken.CreateDefault();
            }
            else
            {
                _preferenceKatVerteilung = new LineToken(
                    _konfigurationsTab.KraftAnteil,
                    _konfigurationsTab.KAAnteil,
                    _konfigurationsTab.AusdauerAnteil,
                    _konfigurationsTab.AGTAnteil,
                    _konfigurationsTab.ExtraAnteil,
                    _konfigurationsTab.ExtraKatID);
            }
        }

        /// <summary>
        /// Writes the category split into the row, creating a default split if none exists so that
        /// the row always gets all five shares.
        /// </summary>
        private void preferenceKatVerteilungToKonfigTab()
        {
            if (_konfigurationsTab == null)
            {
                _konfigurationsTab = new TrainingsKonfigurationTab();
            }
            if (this._preferenceKatVerteilung == null)
            {
                this._preferenceKatVerteilung = LineToken.CreateDefault();
            }

            // The out id from GetKraftAnteil is overwritten by GetExtraAnteil two lines below, so
            // ExtraKatID always comes from the Extra share.
            _konfigurationsTab.KraftAnteil = this._preferenceKatVerteilung.GetKraftAnteil(out var outmodellID);
            _konfigurationsTab.KAAnteil = this._preferenceKatVerteilung.GetKAAnteil(out _);
            _konfigurationsTab.AusdauerAnteil = this._preferenceKatVerteilung.GetAusdauerAnteil(out _);
            _konfigurationsTab.AGTAnteil = this._preferenceKatVerteilung.GetAGTAnteil(out _);
            _konfigurationsTab.ExtraAnteil = this._preferenceKatVerteilung.GetExtraAnteil(out outmodellID);
            _konfigurationsTab.ExtraKatID = outmodellID;
        }

        /// <summary>
        /// Packs the per-day device, motor-skill, category and load-level lists, plus the allowed
        /// device and motor-skill ids, into JSON inside a single-entry zip. The zip is stored as
        /// the row's Details bytes.
        /// </summary>
        private void DetailsToKonfigTab()
        {
            if (_preferenceSettings == null)
            {
                _konfigurationsTab.Details = null;
                return; 
            }

            // Day lists are converted to jagged arrays for serialisation; a null day list stays
            // null in the JSON.
            KonfigurationsTabDetails details = new KonfigurationsTabDetails()
            {
                GeräteIDs = _preferenceSettings.GeräteIDs.ToArray(),
                MotorikIDs = _preferenceSettings.MotorikIDs.ToArray()
            };

            details.GeräteDaysList = _preferenceSettings.TrainingDaysGeräte?.Select(x => x.ToArray()).ToArray();
            details.MotorikenDaysList = _preferenceSettings.TrainingDaysMotoriken?.Select(x => x.ToArray()).ToArray();
            details.KategorienDaysList = _preferenceSettings.TrainingDaysKategorien?.Select(x => x.ToArray()).ToArray();
            details.BelastungsstufenDays = _preferenceSettings.TrainingDaysBelastungsstufen?.ToArray();

            // The writer, entry and archive must all be disposed before ToArray. Disposing the
            // ZipArchive writes the central directory, and without it the stored bytes would not
            // open as a zip.
            using (var detailsStream = new System.IO.MemoryStream())
            {
                using (var zippedDetails = new System.IO.Compression.ZipArchive(detailsStream, System.IO.Compression.ZipArchiveMode.Create))
                {
                    using (var entry = zippedDetails.CreateEntry("Details", System.IO.Compression.CompressionLevel.Fastest).Open())
                    {
                        using (var writer = new System.IO.StreamWriter(entry))
                        {
                            writer.Write(JsonConvert.SerializeObject(details));
                        }
                    }                               
                }
                _konfigurationsTab.Details = detailsStream.ToArray();
            }
        }

        /// <summary>
        /// Reads the per-day details back from the zip entry DetailsToKonfigTab writes.
        /// </summary>
        private void GetDetailsFromKonfigTab()
        {
            // Reads nothing unless both the preferences object and the stored blob exist. A row
            // without details leaves the current per-day lists untouched.
            if (_preferenceSettings == null || _konfigurationsTab?.Details == null)
                return;
            // Expects the single entry named "Details" that DetailsToKonfigTab writes, holding
            // JSON of KonfigurationsTabDetails.
            KonfigurationsTabDetails details;
            using (var zippedDetails = new System.IO.Compression.ZipArchive(new System.IO.MemoryStream(_konfigurationsTab.Details)))
            using (var reader = new System.IO.StreamReader(zippedDetails.GetEntry("Details").Open()))
                details = JsonConvert.DeserializeObject<KonfigurationsTabDetails>(reader.ReadToEnd());
            if (details == null)
                return;
            // Missing id arrays become empty lists, while missing day lists stay null.
            // calcSollVorgaben then leaves the matching dictionaries null.
            _preferenceSettings.GeräteIDs = details.GeräteIDs?.ToList() ?? new List<Guid>();
            _preferenceSettings.MotorikIDs = details.MotorikIDs?.ToList() ?? new List<Guid>();
            _preferenceSettings.TrainingDaysGeräte = details.GeräteDaysList?.ToList();
            _preferenceSettings.TrainingDaysMotoriken = details.MotorikenDaysList?.ToList();
            _preferenceSettings.TrainingDaysKategorien = details.KategorienDaysList?.ToList();
            _preferenceSettings.TrainingDaysBelastungsstufen = details.BelastungsstufenDays?.ToList();
        }

        /// <summary>
        /// Deletes the stored configuration of AthletId. It returns false without touching the
        /// database when there is no configuration object or no athlete id, and also when no
        /// provider is available.
        /// </summary>
        public override bool deleteFromDB()
        {
            if (_konfigurationsTab == null || this.AthletId == Guid.Empty)
            {
                return false;
            }

            if (!DBSet)
            {
                initDB();
            }

            if (DatabaseProvider?.TrTDataProvider == null) { return false; }
            return DatabaseProvider.TrTDataProvider.deleteTrainingsKonfiguration(this.AthletId);
        }

        /// <summary>
        /// Writes the model's preferences into the row first, then updates it, or deletes the
        /// athlete's row when no row object exists. The result is the provider's success flag, or
        /// false when there is no provider.
        /// </summary>
        public override bool saveToDB()
        {
            if (!DBSet)
            {
                initDB();
            }

            if (DatabaseProvider?.TrTDataProvider == null) { return false; }
            // Syncing must precede the update, or changes made through PreferenceSettings or
            // PreferenceKatVerteilung since the last sync would not reach the database.
            syncModelToORM();
            if (_konfigurationsTab == null)
            {
                return (DatabaseProvider.TrTDataProvider.deleteTrainingsKonfiguration(_athletId));
            }
            else
            {
                return (DatabaseProvider.TrTDataProvider.updateTrainingsKonfiguration(_konfigurationsTab));
            }
        }

        /// <summary>
        /// Order matters. preferenceSettinngsToKonfigTab creates the configuration row if it is
        /// missing, and the category and detail steps write into that row.
        /// </summary>
        /// <summary>Catalog of the backup units; the empty ID stands for all units.</summary>
        private const string BackupTemplateID = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// Pushes preferences, category split and details into the row.
        /// preferenceSettinngsToKonfigTab runs first because it creates the row and preferences
        /// that the later steps assume.
        /// </summary>
        public override void syncModelToORM()
        {
            preferenceSettinngsToKonfigTab();
            if (this._konfigurationsTab != null)
            {
                preferenceKatVerteilungToKonfigTab();
                DetailsToKonfigTab();
                // The row's owner is set last, from _athletId, so the same model can save a row
                // that was loaded under a subgroup id.
                this._konfigurationsTab.PersonID = this._athletId;
            }
        }
        /// <summary>
        /// Rebuilds the model from the row. toPreferenceSettings comes first because it creates the
        /// preferences object, which GetDetailsFromKonfigTab needs before it writes anything.
        /// </summary>
        public override void syncORMToModel()
        {
            toPreferenceSettings();
            toPreferenceKatVerteilung();
            this.GetDetailsFromKonfigTab();
        }

        /// <summary>
        /// Returns the stored target for a calendar day, or a freshly computed target that is not
        /// saved. The computed target has no athlete result, so it gets trust level 95 and the
        /// equal default distribution.
        /// </summary>
        public SollTrainingsVorgabeModel loadTrainingsVorgabenForDay(DateTime day, Guid testSuiteID)
        {
            if (!DBSet)
            {
                initDB();
            }
            if (DatabaseProvider?.TrTDataProvider == null) 
            {
                return null;
            }

            List<SollTrainingsVorgabenTab> vorgabeTab = null;

            // The query covers the whole day from 00:00:00 to 23:59:59 and runs on the UI thread
            // through the dispatcher. The lambda's return value becomes vorgabeTab.
            vorgabeTab = Application.Current.Dispatcher.Invoke(() =>
            {
                vorgabeTab = DatabaseProvider.TrTDataProvider.getSollTrainingsVorgabenByPersonID(_athletId,
                    new DateTime(day.Year, day.Month, day.Day, 0, 0, 0),
                    new DateTime(day.Year, day.Month, day.Day, 23, 59, 59));
                return vorgabeTab;
            });

            if (vorgabeTab == null || vorgabeTab.Count < 1)
            {
                return this.calcSollVorgaben(day, null, testSuiteID);
            }

            // When several rows cover the day, the last one in the provider's order is used.
            return new SollTrainingsVorgabeModel(CommonDataModel, MFactory, vorgabeTab.Last());
        }

        /// <summary>
        /// Returns one model per stored target row between start and end. The result is null when
        /// start is after end or no provider exists, an empty list when nothing is stored, and null
        /// rows are skipped.
        /// </summary>
        public List<SollTrainingsVorgabeModel> loadTrainingsVorgabenForRange(DateTime start, DateTime end)
        {
            if (start > end)
            {
                return null;
            }

            if (!DBSet)
            {
                initDB();
            }
            if (DatabaseProvider?.TrTDataProvider == null) 
            {
                return null;
            }

            List<SollTrainingsVorgabeModel> result = new List<SollTrainingsVorgabeModel>();

            List<SollTrainingsVorgabenTab> vorgabeTab = DatabaseProvider.TrTDataProvider.getSollTrainingsVorgabenByPersonID(_athletId, start, end);
            if (vorgabeTab == null || vorgabeTab.Count < 1)
            {
                return result;
            }

            SollTrainingsVorgabeModel tmpVorgabe = null;
            foreach (SollTrainingsVorgabenTab tab in vorgabeTab)
            {
                if (tab == null)
                {
                    continue;
                }
                tmpVorgabe = new SollTrainingsVorgabeModel(CommonDataModel, MFactory, tab);
                result.Add(tmpVorgabe);
            }

            return result;
        }

        /// <summary>
        /// Removes stored targets of the athlete in the range. The flag is passed on to the
        /// provider to decide whether manually entered targets are removed as well; a reversed
        /// range does nothing.
        /// </summary>
        public void deleteSollVorgabenFromTo(DateTime start, DateTime end, bool manuelleAuchEntfernen)
        {
            if (start > end)
            {
                return;
            }

            if (!DBSet)
            {
                initDB();
            }
            if (DatabaseProvider?.TrTDataProvider == null) { return; }

            DatabaseProvider.TrTDataProvider.removeSollvorgabenFromTo(_athletId, start, end, manuelleAuchEntfernen);
        }

        /// <summary>
        /// Computes a week target from the preferences, the category split and an optional test
        /// result, without touching the database. The result needs CommonDataModel and MFactory
        /// set, which are copied into it.
        /// </summary>
        public SollTrainingsVorgabeModel calcSollVorgaben(DateTime date, AthletResultModel athletResult, Guid testSuiteID)
        {
            if (_preferenceSettings == null || _preferenceKatVerteilung == null) 
            { 
                return null; 
            }

            SollTrainingsVorgabeModel result = new SollTrainingsVorgabeModel()
            {
                CommonDataModel = this.CommonDataModel,
                MFactory = this.MFactory,
                AthletId = _athletId,
            };

            result.ID = Guid.NewGuid();
            // The target covers the week containing date: from getFirstDayOfWeek to one
            // millisecond before the moment getLastMomentOfWeek returns.
            result.ValidTo = date.getLastMomentOfWeek().AddMilliseconds(-1);
            result.ValidFrom = date.getFirstDayOfWeek();
            result.Ziel = _preferenceSettings.Ziel;
            // Base value units are clamped to 1000..9000. For example, 500 becomes 1000, 12000
            // becomes 9000 and 4500 stays 4500.
            result.BasisWerteinheiten = Math.Max(1000, Math.Min(9000, _preferenceSettings.BasisWertEinheiten));
            // The category split is copied into a new LineToken because it is scaled below and
            // must not change the stored preference.
            result.SollKategorieVerteilung = new LineToken(_preferenceKatVerteilung);
            result.TestSuiteID = testSuiteID;
            // Trust level: 95 with no test, 100 for a test at most 28 whole days old. Any older
            // test ends at 98, since every age over 30 days also passes the 28-day check that runs
            // after it.
            result.TrustLevel = 100;

            if (athletResult?.CurrentCalcTest?.Test != null)
            {
                TimeSpan deltaTime = (date - athletResult.CurrentCalcTest.Test.Datum);
                if (deltaTime.Days > 30) //vom Test ist ein Monat vergangen 
                {
                    result.TrustLevel = 99;
                }
                if (deltaTime.Days > 4 * 7)   // 4 Wochen 
                {
                    result.TrustLevel = 98;
                }
            }
            else
            {
                result.TrustLevel = 95;
            }

            // Only a result whose state reports ResultOK supplies the adjustment and resistance
            // distribution, and ActiveTest marks this.
            if (athletResult != null && athletResult.AthletState != null && athletResult.AthletState.ResultOK == true)
            {
                result.TestAnpassung = athletResult.AthletState.TraininsAnpassung;
                result.SollWiderstandsVerteilung = new DirectoryService(athletResult.AthletState.DistributionResults);
                result.ActiveTest = true;
            }
            else
            {
                result.TestAnpassung = 100;
                // Without a usable test, the resistance distribution is twelve equal shares of
                // 8.33, with a test adjustment of 100.
                double[] defaultDistribution = { 8.33, 8.33, 8.33, 8.33, 8.33, 8.33, 8.33, 8.33, 8.33, 8.33, 8.33, 8.33 };
                result.SollWiderstandsVerteilung = new DirectoryService(defaultDistribution);
                result.ActiveTest = false;
            }

            // Per-day lists are stored Monday first: index i maps to (i+1)%7, so index 0 is
            // Monday, 5 is Saturday and 6 is Sunday. A list of more than seven entries repeats a
            // weekday, and ToDictionary throws on the duplicate key.
            result.Trainingstage = _preferenceSettings.TrainingDays.ToList();
            result.Belastungsstufe = _preferenceSettings.TrainingDaysBelastungsstufen?.Select((x, i) => ((DayOfWeek)((i + 1) % 7), x)).ToDictionary(x => x.Item1, x => x.Item2);
            result.GerätIDs = _preferenceSettings.TrainingDaysGeräte?.Select((x, i) => ((DayOfWeek)((i + 1) % 7), x.ToArray())).ToDictionary(x => x.Item1, x => (IReadOnlyCollection<Guid>)x.Item2);
            result.KategorieIDs = _preferenceSettings.TrainingDaysKategorien?.Select((x, i) => ((DayOfWeek)((i + 1) % 7), x.ToArray())).ToDictionary(x => x.Item1, x => (IReadOnlyCollection<Guid>)x.Item2);
            result.MotorikIDs = _preferenceSettings.TrainingDaysMotoriken?.Select((x, i) => ((DayOfWeek)((i + 1) % 7), x.ToArray())).ToDictionary(x => x.Item1, x => (IReadOnlyCollection<Guid>)x.Item2);

            result.ZyklusAnpassung = 100;
            if (athletResult != null)
            {
                result.Entwicklung = athletResult.Entwicklung;
            }
            else
            {
                result.Entwicklung = false;
            }
            result.WochenText = string.Empty;

            result.ActivePhase = false;

            // CombinedWE is read only after the base units and adjustments are set. Both
            // distributions are then scaled so that their totals equal it.
            double basisWerteinheiten = result.CombinedWE;

            result.SollWiderstandsVerteilung.ScaleToSum(basisWerteinheiten);
            result.SollKategorieVerteilung.ScaleToSum(basisWerteinheiten);

            return result;
        }

        /// <summary>
        /// Asks the provider to remove the athlete's phase entries from start onwards; the
        /// provider's success flag is discarded.
        /// </summary>
        public void deleteFuturePhase(DateTime start)
        {
            if (!DBSet)
            {
                initDB();
            }
            if (DatabaseProvider?.TrTDataProvider == null) { return; }
            bool tmp = DatabaseProvider.TrTDataProvider.removeFuturePhase(_athletId, start);

        }


        /// <summary>
        /// Builds the week-plan model for the athlete at date; the model itself does the lookup.
        /// </summary>
        public TrainingPhaseWeekPlanModel getPhaseWeekModel(DateTime date)
        {
            return new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, _athletId, date);
        }

        public TrainingPhasePlanModel getPhasePlanModel(AthletTermineModel athletTrTermin)
        {
            return new TrainingPhasePlanModel(CommonDataModel, MFactory, athletTrTermin);
        }

        /// <summary>
        /// Finds the phase of the week containing date and builds its plan model. The week model is
        /// always returned through weekModel, and the result is null when that week has no phase
        /// assigned.
        /// </summary>
        public TrainingPhasePlanModel getPhasePlanModel(DateTime date, AthletTermineModel athletTrTermin, out TrainingPhaseWeekPlanModel weekModel)
        {
            TrainingPhasePlanModel result = null;

            weekModel = this.getPhaseWeekModel(date);
            if (weekModel != null)
            {
                if (weekModel.PhaseID != Guid.Empty)
                {
                    result = new TrainingPhasePlanModel(CommonDataModel, MFactory, athletTrTermin, weekModel.PhaseID);
                }
            }
            return result;
        }

        public TrainingPhasePlanModel getPhasePlanModel(Guid phaseID, AthletTermineModel athletTrTermin)
        {
            return new TrainingPhasePlanModel(CommonDataModel, MFactory, athletTrTermin, phaseID);
        }

        /// <summary>
        /// Looks ahead up to maxWeeks weeks from start and returns the first stored week whose
        /// phase differs from start's. It returns null when no such week is found, and start itself
        /// when maxWeeks is below 1.
        /// </summary>
        public TrainingPhaseWeekPlanModel getNextPhaseStart(TrainingPhaseWeekPlanModel start, int maxWeeks)
        {
            if (start == null)
            {
                return null;
            }
            if (maxWeeks < 1)
            {
                return start;
            }

            // Window end: StartDate plus 7*maxWeeks-1 days, extended to the end of that week. For
            // maxWeeks 3 that is StartDate plus 20 days, rounded up to the week end.
            List<TrainingPhaseWeekPlanTab> result = DatabaseProvider.TrTDataProvider.getPhaseWeekPlanPersonID(start.PersonID, start.StartDate, start.StartDate.AddDays((7 * maxWeeks) - 1).getLastMomentOfWeek());
            if (result == null || result.Count < 1)
            {
                return null;
            }
            foreach (TrainingPhaseWeekPlanTab tmpTab in result)
            {
                if (tmpTab == null)
                {
                    continue;
                }

                // The first differing row in the provider's order wins; null rows are skipped.
                if (tmpTab.PhaseID != start.PhaseID)
                {
                    return new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, tmpTab);
                }
            }

            return null;
        }

        /// <summary>
        /// Lists stored phase weeks of any person in the range. The result is null only when no
        /// provider is available; otherwise it is a possibly empty list without null rows.
        /// </summary>
        public List<TrainingPhaseWeekPlanModel> getWeekPlanListFromTo(Guid PersonID, DateTime from, DateTime to)
        {
            List<TrainingPhaseWeekPlanModel> result = null;

            if (!DBSet)
            {
                initDB();
            }
            if (DatabaseProvider?.TrTDataProvider == null) { return result; }
            result = new List<TrainingPhaseWeekPlanModel>();
            List<TrainingPhaseWeekPlanTab> tmp = DatabaseProvider.TrTDataProvider.getPhaseWeekPlanPersonID(PersonID, from, to);
            if (tmp == null || tmp.Count < 1)
            {
                return result;
            }

            foreach (TrainingPhaseWeekPlanTab tmpTab in tmp)
            {
                if (tmpTab == null)
                {
                    continue;
                }
                TrainingPhaseWeekPlanModel tmpWeekModel = new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, tmpTab);
                result.Add(tmpWeekModel);
            }

            return result;
        }

        /// <summary>
        /// Assigns phaseID to each week starting at start, stepping seven days while start is
        /// before end. For example, start and end 14 days apart cover two weeks, and the week
        /// starting at end is not included.
        /// </summary>
        public void setPhaseWeeksTo(DateTime start, DateTime end, Guid phaseID)
        {
            while (start < end)
            {
                TrainingPhaseWeekPlanModel model = this.getPhaseWeekModel(start);
                if (model == null)
                {
                    model = new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, _athletId, start);
                }
                model.PhaseID = phaseID;
                bool tmp = model.saveToDB();
                // Save results are ignored, so one failed week does not stop the remaining weeks.
                start = start.AddDays(7);
            }
        }




        /// <summary>
        /// Collects everything the planner needs for the week of date into a MenuItemStack. This
        /// includes the targets, the training days still open, the reference plan with pinned
        /// course units, and the catalog, filtered and backup unit lists. It returns null when
        /// there are no preferences or no target can be computed.
        /// </summary>
        public MenuItemStack getCalcSetupData(DateTime date, AthletResultModel athletResult, SollTrainingsVorgabeModel SollVorgabe, bool forRefPlan, Guid testSuiteID)
        {

            SollTrainingsVorgabeModel tmpSollVorgabe = null;

            if (SollVorgabe == null)
            {
                tmpSollVorgabe = this.calcSollVorgaben(date, athletResult, testSuiteID);
            }
            else
            {
                tmpSollVorgabe = SollVorgabe;
            }

            if (_preferenceSettings == null || tmpSollVorgabe == null)
            {
                return null;
            }
            MenuItemStack result = new MenuItemStack();
            result.Date = date;
            result.SollVorgabe = tmpSollVorgabe;

            // For a normal plan, the passed target's days win over the preferences. A target
            // computed here is not consulted, so the preference days apply then; a reference plan
            // always uses the preference days.
            List<DayOfWeek> dayList = (!forRefPlan) ? SollVorgabe?.Trainingstage ?? _preferenceSettings.TrainingDays : _preferenceSettings.TrainingDays;

            List<DayOfWeek> trainingsdaysList = new List<DayOfWeek>(dayList);
            result.TrainingDays = new List<DayOfWeek>(trainingsdaysList); // keeps track of the days whichs rules are used currently

            // Days of the week before today are removed from the remaining days. For a current
            // week, days already past are dropped; a past week loses all seven days; a future week
            // keeps all of them.
            if (!forRefPlan)
            {
                DateTime iterator = date.getFirstDayOfWeek().Date;
                while (iterator.Date < DateTime.Now.Date)
                {
                    trainingsdaysList.Remove(iterator.DayOfWeek);
                    iterator += TimeSpan.FromDays(1);
                }
            }
            result.RemainingTrainingDays = trainingsdaysList;

            result.Entwicklung = tmpSollVorgabe.Entwicklung;
            result.CloseRegistry = new List<TrainingEinheitModel>();

            // For a reference-plan run the cycle adjustment is reset to 100 and no reference plan
            // is attached, even when UseRefPlan is set.
            result.UseRefPlan = _preferenceSettings.UseRefPlan;
            if (forRefPlan)
            {
                tmpSollVorgabe.ZyklusAnpassung = 100;
                result.RefPlan = null;
            }

            if (_preferenceSettings.UseRefPlan && !forRefPlan)
            {
                // The preview plan takes over from its start date onwards; before that the regular
                // reference plan is used.
                if (this._preferenceSettings.VorschauStartDate > date)
                {
                    result.RefPlan = this._preferenceSettings.ReferencePlan;
                }
                else
                {
                    result.RefPlan = this._preferenceSettings.VorschauRefPlan;
                }
                DateTime firstDayOfWeek = date.getFirstDayOfWeek();
                // The selected plan is wrapped in a new LineStream before its start date and unit
                // dates are changed for this week.
                result.RefPlan = new LineStream(result.RefPlan, true);
                result.RefPlan.StartDatum = firstDayOfWeek;
                var diagSettings = result.RefPlan.AggregateTage();
                diagSettings.SetRefPlanUnit(true);
                diagSettings.SetBerechnet(false);

                // Course units are pinned to the same weekday within the target week and locked
                // against editing and moving. The weekday comes from the base unit when one
                // exists, otherwise from the unit's own planned date.
                foreach (var refTE in result.RefPlan.GetAllEinheiten())
                {
                    if (refTE != null && refTE.Kurs)
                    {
                        if (refTE.BasisEinheit != null)
                        {
                            refTE.PlanedDateTime = firstDayOfWeek.getDateForDOWAfterDate(refTE.BasisEinheitModel.PlanedDateTime.DayOfWeek);
                        }
                        else
                        {
                            refTE.PlanedDateTime = firstDayOfWeek.getDateForDOWAfterDate(refTE.PlanedDateTime.DayOfWeek);
                        }
                        refTE.ModifyAble = false;
                        refTE.Moveable = false;
                    }
                }
            }

            // Distributions are copied from the target before ScaleDistributions, so scaling does
            // not alter the target's own LineToken and DirectoryService.
            result.BasisWerteinheiten = tmpSollVorgabe.BasisWerteinheiten;
            result.CombinedWE = tmpSollVorgabe.CombinedWE;
            result.KategorieVerteilung = new LineToken(tmpSollVorgabe.SollKategorieVerteilung);
            result.WiderstandsVerteilung = new DirectoryService(tmpSollVorgabe.SollWiderstandsVerteilung);
            result.ScaleDistributions();

            if (_preferenceSettings.Ziel != null)
            {
                // The catalog comes from the goal's units; without a goal, getTEMsByCatalogID is
                // called with Guid.Empty, which lists all template units.
                result.KatalogTEs = this.getTEMsByCatalogID(_preferenceSettings.Ziel.ID, false);
            }
            else
            {
                result.KatalogTEs = this.getTEMsByCatalogID(Guid.Empty, false);
            }

            // Filtered and backup lists are deep copies of the hard-filtered units, so changes the
            // planner makes to them do not reach the cached models.
            result.FilteredTEs = TrainingModelTools.createDeepTEListCopy(getHardFilteredTEs(result.KatalogTEs));

            // Backup units come from the BackupTemplateID catalog and go through the same device,
            // level and restriction filter as the main catalog.
            List<TrainingEinheitModel> backupTEList = this.getTEMsByCatalogID(new Guid(BackupTemplateID), false);
            result.BackupTEs = TrainingModelTools.createDeepTEListCopy(getHardFilteredTEs(backupTEList));

            // Planning flags on all three lists start cleared, so flags left over in cached models
            // do not carry into a new calculation.
            foreach (var te in result.KatalogTEs)
            {
                te.Berechnet = false;
                te.Moveable = false;
                te.Departed = false;
                te.MustInclude = false;
                te.Wettkampf = false;
            }

            foreach (var te in result.FilteredTEs)
            {
                te.Berechnet = false;
                te.Moveable = false;
                te.Departed = false;
                te.MustInclude = false;
                te.Wettkampf = false;
            }

            foreach (var te in result.BackupTEs)
            {
                te.Berechnet = false;
                te.Moveable = false;
                te.Departed = false;
                te.MustInclude = false;
                te.Wettkampf = false;
            }

            if (tmpSollVorgabe.ActivePhase)
            {
                result.ActivePhase = true;
            }
            else
            {
                result.ActivePhase = false;
            }

            return result;
        }

        /// <summary>
        /// Resolves a catalog into cached unit models, keeping only templates (Vorlage) that are
        /// not competitions (Wettkampf). Courses (Kurs) are kept only when includeKurse is set, and
        /// the result is empty without CommonDataModel or a cache.
        /// </summary>
        private List<TrainingEinheitModel> getTEMsByCatalogID(Guid catalogID, bool includeKurse)
        {
            List<TrainingEinheitModel> result = new List<TrainingEinheitModel>();
            if (CommonDataModel == null || _temCache == null)
            {
                return result;
            }

            // An empty id means every template unit from CommonDataModel; any other id is treated
            // as a goal and resolved to that goal's unit ids.
            if (catalogID == Guid.Empty)
            {
                foreach (Trainingseinheit tab in CommonDataModel.getTrainingseinheitVorlagen())
                {
                    if (tab != null && tab.Vorlage == true)
                    {
                        if (includeKurse || tab.Kurs == false)
                        {
                            if (tab.Wettkampf == false)
                            {
                                result.Add(_temCache.getTrainingEinheitModelByTE(tab));
                            }
                        }
                    }
                }
            }
            else
            {
                List<Guid> teds = CommonDataModel.getTrainingseinheitenForZiel(catalogID);
                if (teds != null && teds.Count > 0)
                {
                    TrainingEinheitModel tmpTem;
                    foreach (Guid ted in teds)
                    {
                        Trainingseinheit tmpTE = CommonDataModel.getTrainingsEinheit(ted);
                        if (tmpTE != null)
                        {
                            if (tmpTE.Vorlage == true)
                            {
                                if (includeKurse || tmpTE.Kurs == false)
                                {
                                    if (tmpTE.Wettkampf == false)
                                    {
                                        tmpTem = _temCache.getTrainingEinheitModelByTE(tmpTE);
                                        // Ids with no cached model are skipped here; the empty-id
                                        // branch adds cache results without this check.
                                        if (tmpTem != null)
                                        {
                                            result.Add(tmpTem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Eliminates TE's that can not be used because of incompatible Devices
        /// </summary>
        /// <param name="allowedTEs"></param>
        /// <returns></returns>
        private List<TrainingEinheitModel> getHardFilteredTEs(List<TrainingEinheitModel> allowedTEs)
        {
            // Steps in order: beginner filter, setting aside restricted units and units with
            // forbidden devices, removing them, then adding back cleaned copies. A null input
            // gives a new empty list, and an empty list or missing preferences returns the input
            // unchanged.
            if (allowedTEs == null)
            {
                allowedTEs = new List<TrainingEinheitModel>();
                return allowedTEs;
            }

            if (allowedTEs.Count < 1 || _preferenceSettings == null)
            {
                return allowedTEs;
            }

            //eliminate TE's that are not for beginners if the athlet is a beginner
            if (_preferenceSettings.TrainingsLevel == 0)
            {
                // At level 0 only units with the Anfaenger flag are kept, in a new list. At other
                // levels, later removals and additions change the list passed in, which
                // getCalcSetupData passes as KatalogTEs.
                List<TrainingEinheitModel> advancedExercises = new List<TrainingEinheitModel>();
                foreach (TrainingEinheitModel tmp in allowedTEs)
                {
                    if (tmp != null && tmp.Anfaenger)
                    {
                        advancedExercises.Add(tmp);
                    }
                }
                allowedTEs = advancedExercises;
            }


            List<TrainingEinheitModel> advancedBodyExercises = new List<TrainingEinheitModel>();
            // When the athlete has a knee or back restriction, any unit flagged for either one is
            // set aside, not only units matching the athlete's own restriction.
            if (_preferenceSettings.EinschraenkungKnie || _preferenceSettings.EinschraenkungRuecken)
            {

                //collect TE's whitch have EinschraenkungKnie or EinschraenkungRuecken
                foreach (TrainingEinheitModel tmp in allowedTEs)
                {
                    if (tmp != null)
                    {
                        if (tmp.EinschraenkungKnie || tmp.EinschraenkungRuecken)
                        {
                            advancedBodyExercises.Add(tmp);
                        }
                    }
                }
            }

            // An empty allowed-device preference means every device known to CommonDataModel is
            // allowed. The forbidden set is then empty and the device check is skipped.
            HashSet<Guid> erlaubteGeräteIDs = new HashSet<Guid>(!_preferenceSettings.GeräteIDs.Any() ? CommonDataModel.GeraetDict.Keys : _preferenceSettings.GeräteIDs);
            // Forbidden devices are the known devices missing from the allowed set. An allowed id
            // that CommonDataModel does not know has no effect.
            HashSet<Guid> verboteneGeräteIDs = new HashSet<Guid>(CommonDataModel.GeraetDict.Keys.Where(x => erlaubteGeräteIDs.Contains(x) == false));

            //collect TE's whitch contain Übungen with devices not contained in preferences
            if (verboteneGeräteIDs.Any())
            {
                foreach (TrainingEinheitModel tmp in allowedTEs)
                {
                    if (tmp != null)
                    {
                        if (tmp.UebungsListe != null)
                        {
                            if (tmp.UebungsListe.Any(x => verboteneGeräteIDs.Contains(x.VorlageModel.GerätID)))
                            {
                                advancedBodyExercises.Add(tmp);
                            }
                        }
                    }
                }
            }

            // eliminate exercises with restrictions and counter exercises if any
            if (advancedBodyExercises.Count > 0)
            {
                // Set-aside units are removed before the cleaned copies are added, so no unit
                // appears in both its original and cleaned form.
                foreach (TrainingEinheitModel tmp in advancedBodyExercises)
                {
                    allowedTEs.Remove(tmp);
                }
            }


            if (advancedBodyExercises.Count > 0)
            {
                TrainingEinheitModel tmpTEM = null;
                foreach (TrainingEinheitModel tmp in advancedBodyExercises)
                {
                    // A copy is cleaned so that the cached model stays intact. The copy is added
                    // back only when eliminateEinschraenkungen reports success with the unit's own
                    // restriction flags and the forbidden devices.
                    tmpTEM = new TrainingEinheitModel(tmp);
                    if (tmpTEM.eliminateEinschraenkungen(tmp.EinschraenkungKnie, tmp.EinschraenkungRuecken, verboteneGeräteIDs))
                    {
                        allowedTEs.Add(tmpTEM);
                    }
                }
            }

            return allowedTEs;
        }

        /// <summary>
        /// Returns the latest GueltigBis among the athlete's stored targets from today up to a
        /// fixed end date. It returns the end of the current week when none exist.
        /// </summary>
        public DateTime GetLastSollvorgabenDatum()
        {
            List<SollTrainingsVorgabenTab> vorgaben = new List<SollTrainingsVorgabenTab>();
            // The query runs on the UI thread through the dispatcher, and the lambda's return
            // value becomes vorgaben.
            vorgaben = Application.Current.Dispatcher.Invoke(() =>
            {
                vorgaben = this.DatabaseProvider.TrTDataProvider.getSollTrainingsVorgabenByPersonID(this._athletId, DateTime.Now.Date, new DateTime(2024, 6, 29));
                return vorgaben;
            });

            if (!vorgaben.Any()) return DateTime.Now.getLastMomentOfWeek();
            DateTime lastVorgabe = vorgaben.Max(x => x.GueltigBis);

            return lastVorgabe;
        }
    }
}
