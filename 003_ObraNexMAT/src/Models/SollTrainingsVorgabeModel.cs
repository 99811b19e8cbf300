/*
 * Holds one set of target training values for a person and copies them to and from a
 * SollTrainingsVorgabenTab row. syncORMToModel unpacks the row into fields, and syncModelToORM
 * packs them back, storing the per-day ID lists and load levels as JSON in a zip entry named
 * "json" inside the row's Details bytes. The row object in _sollVorgabe is the state both
 * directions share, and the database methods work through it: saveToDB syncs the model into the
 * row before updating, while initFromDB loads a row and then syncs it into the model. CombinedWE
 * derives an effective unit count from the base value and two adjustments. calcDifference weights
 * differences in that value, the resistance distribution and the category distribution into one
 * score.
 */
using MAT;
using ObraNex.Data.ORM;
using ObraNex.MAT.Controls;
using ObraNex.MAT.Models.Training;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// folgende Werte sind Soll-Vorgaben, die getroffen werden 
    /// </summary>
    public partial class SollTrainingsVorgabeModel:TrainingBaseDataModel
    {
        /// <summary>
        /// The row both sync methods read and write; syncModelToORM creates it when absent and
        /// initFromDB replaces it.
        /// </summary>
        private SollTrainingsVorgabenTab _sollVorgabe;

        private Guid _iD;
        private Guid _athletId;
        private ZielDefinition _ziel;
        private DateTime _validFrom;
        private DateTime _validTo;
        private double _basiWerteinheiten;
        private bool _entwicklung;
        private double _zyklusAnpassung;
        private double _testAnpassung;
        private LineToken _sollKategorieVerteilung;
        private DirectoryService _sollWiderstandsVerteilung;
        private int _trustLevel;
        private string _wochenText;
        /// <summary>
        /// Only holds the last value the CombinedWE getter computed; nothing else reads it.
        /// </summary>
        private double _combinedWE;
        /// <summary>
        /// The two Active flags are in neither sync direction, so they are never stored in the row.
        /// </summary>
        private bool _activePhase;
        private bool _activeTest;

        public SollTrainingsVorgabeModel()
        {

        }

        /// <summary>
        /// CommonDataModel is assigned before syncORMToModel because the Ziel lookup there goes
        /// through it; without it a stored ZielID would read back as a null Ziel.
        /// </summary>
        public SollTrainingsVorgabeModel(TrainingCommonDataModel cdm, ModelFactory mf, SollTrainingsVorgabenTab tab)
        {
            CommonDataModel = cdm;
            MFactory = mf;
            _sollVorgabe = tab;
            syncORMToModel();
        }

        /// <summary>
        /// Reads the row back in the layout syncModelToORM writes it.
        /// </summary>
        public override void syncORMToModel()
        {
            // With no row the model keeps whatever values it already had; nothing is reset.
            if (_sollVorgabe == null)
                return;
            _iD = _sollVorgabe.ID;
            _athletId = _sollVorgabe.PersonID;
            Manuell = _sollVorgabe.Manuell;
            _ziel = _sollVorgabe.ZielID == Guid.Empty ? null : CommonDataModel?.getZielDefinition(_sollVorgabe.ZielID);
            _validFrom = _sollVorgabe.GueltigVon;
            _validTo = _sollVorgabe.GueltigBis;
            _basiWerteinheiten = _sollVorgabe.BasisWE;
            _testAnpassung = _sollVorgabe.TestAnpassung;
            _zyklusAnpassung = _sollVorgabe.ZyklusAnpassung;
            _trustLevel = _sollVorgabe.TrustLevel;
            // The five shares are passed in the order Kraft, KA, Ausdauer, AGT, Extra, followed by
            // the extra category ID; syncModelToORM reads them back by name through the LineToken
            // getters.
            _sollKategorieVerteilung = new LineToken(_sollVorgabe.SollKraftAnteil, _sollVorgabe.SollKAAnteil, _sollVorgabe.SollAusdauerAnteil,
                _sollVorgabe.SollAGTAnteil, _sollVorgabe.SollExtraAnteil, _sollVorgabe.SollExtraKatID);
            // The four resistance columns become one four-value array, which syncModelToORM writes
            // back only when the array has at least four values.
            _sollWiderstandsVerteilung = new DirectoryService(new[] { _sollVorgabe.Widerstand1, _sollVorgabe.Widerstand2, _sollVorgabe.Widerstand3, _sollVorgabe.Widerstand4 });
            _wochenText = _sollVorgabe.WochenText;
            _entwicklung = _sollVorgabe.Entwicklung;
            TestSuiteID = _sollVorgabe.TestSuiteID;
            Trainingstage = AthletTrainingDataModel.intToDayList(_sollVorgabe.TrainingsTage);
            // The per-day data is cleared first so that a row without Details does not keep values
            // from a previously synced row.
            GerätIDs = null;
            MotorikIDs = null;
            KategorieIDs = null;
            Belastungsstufe = null;
            if (_sollVorgabe.Details == null)
                return;
            KonfigurationsTabDetails details;
            // Details is a zip archive whose entry named json holds the serialized
            // KonfigurationsTabDetails, as syncModelToORM writes it.
            using (var archive = new System.IO.Compression.ZipArchive(new System.IO.MemoryStream(_sollVorgabe.Details)))
            using (var reader = new System.IO.StreamReader(archive.GetEntry("json").Open()))
                details = Newtonsoft.Json.JsonConvert.DeserializeObject<KonfigurationsTabDetails>(reader.ReadToEnd());
            // The lists are stored Saturday first (syncModelToORM orders by (day + 1) % 7); index i is (DayOfWeek)((i + 6) % 7).
            Dictionary<DayOfWeek, T> byDay<T>(IEnumerable<T> list) => list?.Select((v, i) => (v, i)).ToDictionary(x => (DayOfWeek)((x.i + 6) % 7), x => x.v);
            // A null list in the JSON leaves the matching dictionary null; each Guid array is
            // stored as its IReadOnlyCollection value by a cast, not a copy.
            GerätIDs = byDay(details?.GeräteDaysList)?.ToDictionary(x => x.Key, x => (IReadOnlyCollection<Guid>)x.Value);
            MotorikIDs = byDay(details?.MotorikenDaysList)?.ToDictionary(x => x.Key, x => (IReadOnlyCollection<Guid>)x.Value);
            KategorieIDs = byDay(details?.KategorienDaysList)?.ToDictionary(x => x.Key, x => (IReadOnlyCollection<Guid>)x.Value);
            Belastungsstufe = byDay(details?.BelastungsstufenDays);
        }

        public SollTrainingsVorgabenTab SollVorgabe
        {
            get => _sollVorgabe;
            set => _sollVorgabe = value;
        }

        public Guid ID
        {
            get => _iD;
            set => _iD = value;
        }

        public Guid AthletId
        {
            get => _athletId;
            set => _athletId = value;
        }

        public ZielDefinition Ziel
        {
            get => _ziel;
            set => _ziel = value;
        }

        public DateTime ValidFrom
        {
            get => _validFrom;
            set => _validFrom = value;
        }

        public DateTime ValidTo
        {
            get => _validTo;
            set => _validTo = value;
        }

        public double BasisWerteinheiten
        {
            get => _basiWerteinheiten;
            set => _basiWerteinheiten = value;
        }

        public bool Entwicklung
        {
            get => _entwicklung;
            set => _entwicklung = value;
        }

        public double ZyklusAnpassung
        {
            get => _zyklusAnpassung;
            set => _zyklusAnpassung = value;
        }

        public double TestAnpassung
        {
            get => _testAnpassung;
            set => _testAnpassung = value;
        }

        public LineToken SollKategorieVerteilung
        {
            get => _sollKategorieVerteilung;
            set => _sollKategorieVerteilung = value;
        }

        public DirectoryService SollWiderstandsVerteilung
        {
            get => _sollWiderstandsVerteilung;
            set => _sollWiderstandsVerteilung = value;
        }

        public Guid TestSuiteID { get; set; } = Guid.Empty;
        public bool Manuell { get; set; }

        public int TrustLevel
        {
            get => _trustLevel;
            set => _trustLevel = value;
        }

        public string WochenText
        {
            get => _wochenText;
            set => _wochenText = value;
        }

        /// <summary>
        /// Scales the base units by half of one plus the summed cycle and test adjustments; for
        /// example base 10, cycle 0.2 and test 0.4 give 10 * (1 + 0.6) / 2 = 8, and with both
        /// adjustments at 0 the result is half the base, 5.
        /// </summary>
        public double CombinedWE
        {
            get
            {
                double modify = _zyklusAnpassung + _testAnpassung;
                _combinedWE = _basiWerteinheiten * ((1 + modify) / 2);
                // A cycle adjustment of -1 or lower forces zero, whatever the test adjustment
                // adds.
                if (_zyklusAnpassung <= -1) { _combinedWE = 0; }
                return _combinedWE;
            }
        }

        public bool ActivePhase
        {
            get => _activePhase;
            set => _activePhase = value;
        }

        public bool ActiveTest
        {
            get => _activeTest;
            set => _activeTest = value;
        }

        /// <summary>
        /// Scores this target against another as the signed CombinedWE difference times 20, plus
        /// the resistance distance times 50, plus the magnitude of the category difference times
        /// 70. For example, if vgl has CombinedWE 8 and this one 5, the first term is 60; swapped
        /// it is -60, so the total can be negative. A null vgl scores 0.
        /// </summary>
        public double calcDifference(SollTrainingsVorgabeModel vgl)
        {
            if (vgl == null) { return 0; }
            double dar = (vgl.CombinedWE - CombinedWE) * 20;

            // A missing resistance distribution on this side is replaced by an empty one and kept
            // in the field, so the call changes the model.
            if (_sollWiderstandsVerteilung == null) { _sollWiderstandsVerteilung = new DirectoryService(); }
            double swv = _sollWiderstandsVerteilung.Distance(vgl.SollWiderstandsVerteilung, true);

            double ges = dar + (swv) * 50;

            // The category term uses new LineToken instances built from both distributions, which
            // are then normalized and subtracted.
            LineToken fahr1 = new LineToken(_sollKategorieVerteilung);
            LineToken fahr2 = new LineToken(vgl.SollKategorieVerteilung);
            fahr1.Normalize();
            fahr2.Normalize();
            fahr1.Subtract(fahr2);

            double kat = System.Math.Abs(fahr1.Magnitude());

            return ges + (kat) * 70;
        }

        public List<DayOfWeek> Trainingstage { get; set; }
        public Dictionary<DayOfWeek, IReadOnlyCollection<Guid>> GerätIDs { get; set; }
        public Dictionary<DayOfWeek, IReadOnlyCollection<Guid>> MotorikIDs { get; set; }
        public Dictionary<DayOfWeek, IReadOnlyCollection<Guid>> KategorieIDs { get; set; }
        public Dictionary<DayOfWeek, int> Belastungsstufe { get; set; }

        public override void syncModelToORM()
        {
            // A model without a row gets a fresh one here, so saving a newly built model creates
            // its row object.
            if (_sollVorgabe == null) { _sollVorgabe = new SollTrainingsVorgabenTab(); }
            _sollVorgabe.ID = _iD;
            _sollVorgabe.PersonID = _athletId;
            _sollVorgabe.Manuell = Manuell;
            if (_ziel != null)
            {
                _sollVorgabe.ZielID = _ziel.ID;
            }
            else
            {
                _sollVorgabe.ZielID = Guid.Empty;
            }
            _sollVorgabe.GueltigVon = _validFrom;
            _sollVorgabe.GueltigBis = _validTo;
            _sollVorgabe.BasisWE = _basiWerteinheiten;
            _sollVorgabe.TestAnpassung = _testAnpassung;
            _sollVorgabe.ZyklusAnpassung = _zyklusAnpassung;
            _sollVorgabe.TrustLevel = _trustLevel;

            // All share and resistance columns are zeroed first, so a null distribution, or one
            // with fewer than four resistance values, is stored as zeros rather than leaving the
            // row's old values.
            _sollVorgabe.SollAGTAnteil = 0;
            _sollVorgabe.SollAusdauerAnteil = 0;
            _sollVorgabe.SollExtraAnteil = 0;
            _sollVorgabe.SollKAAnteil = 0;
            _sollVorgabe.SollKraftAnteil = 0;
            _sollVorgabe.SollExtraKatID = Guid.Empty;
            if (_sollKategorieVerteilung != null)
            {
                _sollVorgabe.SollAGTAnteil = _sollKategorieVerteilung.GetAGTAnteil(out var g1);
                _sollVorgabe.SollAusdauerAnteil = _sollKategorieVerteilung.GetAusdauerAnteil(out var g2);
                _sollVorgabe.SollKAAnteil = _sollKategorieVerteilung.GetKAAnteil(out var g3);
                _sollVorgabe.SollKraftAnteil = _sollKategorieVerteilung.GetKraftAnteil(out var g4);
                _sollVorgabe.SollExtraAnteil = _sollKategorieVerteilung.GetExtraAnteil(out var g5);
                _sollVorgabe.SollExtraKatID = g5;
            }

            _sollVorgabe.Widerstand1 = 0;
            _sollVorgabe.Widerstand2 = 0;
            _sollVorgabe.Widerstand3 = 0;
            _sollVorgabe.Widerstand4 = 0;
            if (_sollWiderstandsVerteilung != null && _sollWiderstandsVerteilung.values != null && _sollWiderstandsVerteilung.values.Length > 3)
            {
                _sollVorgabe.Widerstand1 = _sollWiderstandsVerteilung.values[0];
                _sollVorgabe.Widerstand2 = _sollWiderstandsVerteilung.values[1];
                _sollVorgabe.Widerstand3 = _sollWiderstandsVerteilung.values[2];
                _sollVorgabe.Widerstand4 = _sollWiderstandsVerteilung.values[3];
            }

            _sollVorgabe.WochenText = _wochenText;

            _sollVorgabe.Entwicklung = _entwicklung;

            _sollVorgabe.TestSuiteID = TestSuiteID;

            // A null day list is stored as the encoding of an empty list.
            _sollVorgabe.TrainingsTage = AthletTrainingDataModel.DayListToInt(Trainingstage ?? new List<DayOfWeek>());

            // Details is dropped only when all four per-day collections are null; if any is set,
            // the others are serialized as null arrays.
            if (GerätIDs == null && MotorikIDs == null && KategorieIDs == null && Belastungsstufe == null)
            {
                _sollVorgabe.Details = null;
            }
            else
            {
                // Only the values are written, in the Saturday-first order syncORMToModel relies
                // on; for example Saturday (6) sorts as 0, Sunday (0) as 1 and Friday (5) as 6.
                // The day keys are not stored, so a day is recovered on read from its position
                // alone.
                KonfigurationsTabDetails erg = new KonfigurationsTabDetails
                {
                    GeräteDaysList = GerätIDs?.OrderBy(i => (((int)i.Key) + 1) % 7).Select(v => v.Value).Select(a => a.ToArray()).ToArray(),
                    MotorikenDaysList = MotorikIDs?.OrderBy(i => (((int)i.Key) + 1) % 7).Select(v => v.Value).Select(a => a.ToArray()).ToArray(),
                    KategorienDaysList = KategorieIDs?.OrderBy(i => (((int)i.Key) + 1) % 7).Select(v => v.Value).Select(a => a.ToArray()).ToArray(),
                    BelastungsstufenDays = Belastungsstufe?.OrderBy(i => (((int)i.Key) + 1) % 7).Select(v => v.Value).ToArray()
                };

                // The archive is disposed before memoryStream.ToArray is called, because a
                // ZipArchive in Create mode writes its central directory only when disposed;
                // reading the stream earlier would yield an incomplete archive.
                using (var memoryStream = new System.IO.MemoryStream())
                {
                    using (var archive = new System.IO.Compression.ZipArchive(memoryStream, System.IO.Compression.ZipArchiveMode.Create))
                    {
                        using (var fileWriter = new System.IO.StreamWriter(archive.CreateEntry("json", System.IO.Compression.CompressionLevel.Optimal).Open()))
                        {
                            fileWriter.Write(Newtonsoft.Json.JsonConvert.SerializeObject(erg)); //werden dann aufsteigend sortiert
                        }
                    }

                    _sollVorgabe.Details = memoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Sets up the database on first use, pushes the current model values into the row and then
        /// updates it; returns false without touching the row when no TrT data provider is
        /// available.
        /// </summary>
        public override bool saveToDB()
        {
            if (!DBSet)
            {
                initDB();
            }

            if (DatabaseProvider?.TrTDataProvider == null) { return false; }
            syncModelToORM();
            // The update runs on the UI dispatcher; its result is returned to the caller.
            bool saved = Application.Current.Dispatcher.Invoke(() =>
            {
                return DatabaseProvider.TrTDataProvider.updateSollTrainingsVorgaben(_sollVorgabe);
            });
            return saved;
        }

        public override bool deleteFromDB()
        {
            // Deletes by the ID of the row object, not the model's ID field, so an ID changed on
            // the model but not yet synced is not used; a missing row or empty ID returns false
            // before any database setup.
            if (_sollVorgabe == null || _sollVorgabe.ID == Guid.Empty) { return false; }
            if (!DBSet)
            {
                initDB();
            }

            if (DatabaseProvider?.TrTDataProvider == null) { return false; }
            return DatabaseProvider.TrTDataProvider.deleteSollTrainingsVorgaben(_sollVorgabe.ID);
        }

        public override bool initFromDB(Guid id)
        {
            DataLoaded = false;

            if (!DBSet)
            {
                initDB();
            }

            // Without a provider the row is cleared, but syncORMToModel returns at once on a null
            // row, so the model fields keep their previous values.
            if (DatabaseProvider?.TrTDataProvider == null)
            {
                _sollVorgabe = null;
                syncORMToModel();
                DataLoaded = false;
                return DataLoaded;
            }

            // DataLoaded becomes true whenever a provider exists, whatever the lookup returned; a
            // null result leaves the model fields unchanged.
            _sollVorgabe = DatabaseProvider.TrTDataProvider.getSollTrainingsVorgabenByID(id);
            syncORMToModel();
            DataLoaded = true;
            return DataLoaded;
        }

        /// <summary>
        /// Updates the current row directly; unlike saveToDB it does not set up the database, check
        /// the provider, sync the model or use the dispatcher.
        /// </summary>
        private bool updateSollVorgabe()
        {
            return DatabaseProvider.TrTDataProvider.updateSollTrainingsVorgaben(_sollVorgabe);
        }

    }
}
