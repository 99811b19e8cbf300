/*
 * Wraps one training-unit ORM row together with its ordered exercise list and goal IDs. The
 * planned date lives in the model and is written back to the row only by syncModelToORM just
 * before a save. A unit is built from the database, from bulk-loaded link tables or as a copy, and
 * each path ends in updateStatistik, which sums the exercises' value units into a total, category,
 * motor-skill and device shares, a main category and an angle. Adding or removing exercises
 * renumbers the list and marks the statistics stale. Removed exercises are remembered and deleted
 * in the database only when the exercise list is saved, through CommonDataModel when present and
 * otherwise through the data provider.
 */
using MAT;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// One training unit: the ORM Trainingseinheit with its exercises, goals, planned date, the
    /// planner's flags and the statistics summed over the exercises.
    /// </summary>
    public class TrainingEinheitModel : TrainingBaseDataModel
    {
        /// <summary>
        /// The backing ORM row. setTrainingsEinheit replaces a null argument with a new
        /// Trainingseinheit, so the wrapper properties below can use _te directly.
        /// </summary>
        private Trainingseinheit _te;
        private List<UEbungModel> _uebungsListe = new List<UEbungModel>();
        /// <summary>
        /// Exercises removed since the last list save. saveUebungsListToDB deletes them from the
        /// database and then clears this list; addUEbung takes an exercise back out of it if it is
        /// re-added first.
        /// </summary>
        private readonly List<UEbungModel> _entfernteUebungen = new List<UEbungModel>();
        private List<Guid> _zieleList = new List<Guid>();
        /// <summary>
        /// Kept apart from _te.DefaultZeit: syncORMToModel copies it in and syncModelToORM copies
        /// it back, so setting PlanedDateTime changes the row only at the next save.
        /// </summary>
        private DateTime _planedDateTime;
        /// <summary>
        /// Set at the end of updateStatistik and cleared by renumber, so updateStatistik(false)
        /// recomputes after any list change.
        /// </summary>
        private bool _statistikDone;
        /// <summary>
        /// Cache for KatgorieVerteilung. updateStatistik sets it back to null so the next read
        /// rebuilds it from the new category shares.
        /// </summary>
        private LineToken _katgorieVerteilung;

        /// <summary>
        /// Raised after an exercise is added or removed; the statistics have not been recomputed at
        /// that point.
        /// </summary>
        public event EventHandler UebungsListeChanged;
        /// <summary>
        /// Raised at the end of every full updateStatistik run, after all statistic properties have
        /// been replaced.
        /// </summary>
        public event EventHandler<EventArgs> ÜbungChanged;

        public TrainingEinheitModel()
        {
            _te = new Trainingseinheit();
            // The planned date starts from the new row's DefaultZeit; the other constructors
            // overwrite it through setTrainingsEinheit or from the copy source.
            _planedDateTime = _te.DefaultZeit;
        }

        public TrainingEinheitModel(ModelFactory mf, TrainingCommonDataModel cdm) : this()
        {
            MFactory = mf;
            CommonDataModel = cdm;
        }

        public TrainingEinheitModel(ModelFactory mf, TrainingCommonDataModel cdm, Trainingseinheit te) : this(mf, cdm)
        {
            setTrainingsEinheit(te);
            // Exercises and goals are read only for a row with a non-empty ID and a reachable
            // provider; otherwise both lists stay empty and DataLoaded is not set here.
            if (te != null && te.ID != Guid.Empty && DatabaseProvider?.TrTDataProvider != null)
            {
                loadUebungen(DatabaseProvider.TrTDataProvider.getUEbungsListe(te.ID));
                // A null goal list from the provider becomes an empty list, so ZieleList and
                // testHasZiel never see null.
                _zieleList = DatabaseProvider.TrTDataProvider.getZieleIDForTE(te.ID) ?? new List<Guid>();
                DataLoaded = true;
            }
            // Statistics are built even when no exercises were loaded, which gives zero value
            // units and empty shares.
            updateStatistik(true);
        }

        /// <summary>
        /// Builds the unit from the link tables loaded in bulk (TEMCacheModel); only the unit row
        /// itself is read from the database.
        /// </summary>
        public TrainingEinheitModel(ModelFactory mf, TrainingCommonDataModel cdm, Guid id, Dictionary<Guid, Guid[]> zielTELinks, Dictionary<Guid, UEbung[]> uebungen) : this(mf, cdm)
        {
            // Without a common data model or a stored row, a new row carrying only the given ID is
            // used, so TEID still equals the requested id.
            setTrainingsEinheit(cdm?.getTrainingsEinheit(id) ?? new Trainingseinheit { ID = id });
            // A unit missing from either dictionary gets no exercises or no goals, and DataLoaded
            // is set in every case.
            if (uebungen != null && uebungen.TryGetValue(id, out var ueb))
                loadUebungen(ueb);
            if (zielTELinks != null && zielTELinks.TryGetValue(id, out var ziele))
                _zieleList = ziele.ToList();
            DataLoaded = true;
            updateStatistik(true);
        }

        /// <summary>
        /// Copy with a new ID and copied exercises. A copy is no template; a copy of a template takes
        /// it as its base unit.
        /// </summary>
        public TrainingEinheitModel(TrainingEinheitModel kopiervorlage) : this()
        {
            if (kopiervorlage == null)
                return;
            CommonDataModel = kopiervorlage.CommonDataModel;
            MFactory = kopiervorlage.MFactory;
            // BasisEinheitID points at the source when the source is a template, and otherwise
            // inherits the source's base. For example, template T gives copy A with base T, and
            // copying A gives B with base T, so every copy in such a chain shares T as its base.
            _te = new Trainingseinheit(kopiervorlage.TrainingsEinheit)
            {
                Vorlage = false,
                BasisEinheitID = kopiervorlage.Vorlage ? kopiervorlage.TEID : kopiervorlage.BasisEinheitID
            };
            // The planned date and goal IDs come from the source model, not from its row, so an
            // unsaved PlanedDateTime carries over. The goal list is a new list, so later edits
            // leave the source untouched.
            _planedDateTime = kopiervorlage.PlanedDateTime;
            _zieleList = new List<Guid>(kopiervorlage.ZieleList);
            ModifyAble = kopiervorlage.ModifyAble;
            Moveable = kopiervorlage.Moveable;
            MustInclude = kopiervorlage.MustInclude;
            Departed = kopiervorlage.Departed;
            RefPlanUnit = kopiervorlage.RefPlanUnit;
            IsGruppentermin = kopiervorlage.IsGruppentermin;
            PenaltyBackupKatalog = kopiervorlage.PenaltyBackupKatalog;
            PenaltyAllreadyUsed = kopiervorlage.PenaltyAllreadyUsed;
            PenaltyGeneral = kopiervorlage.PenaltyGeneral;
            PenaltyMotorik = kopiervorlage.PenaltyMotorik;
            foreach (var ueb in kopiervorlage.UebungsListe)
            {
                // Each exercise is copied, pointed at the new unit's ID and keeps its sequence
                // number; nothing is saved until saveToDB runs.
                var kopie = new UEbungModel(ueb);
                kopie.UEbung.TrainingseinheitID = _te.ID;
                kopie.UEbung.SequenzNummer = ueb.UEbung.SequenzNummer;
                _uebungsListe.Add(kopie);
            }
            // DataLoaded follows the source, so a copy of an unloaded unit also reports itself as
            // unloaded.
            DataLoaded = kopiervorlage.DataLoaded;
            updateStatistik(true);
        }

        #region Properties

        public Trainingseinheit TrainingsEinheit => _te;
        /// <summary>
        /// Guid.Empty without a row; saveToDB and saveZielListToDB refuse to work with that value.
        /// </summary>
        public Guid TEID => _te?.ID ?? Guid.Empty;
        public string Name => _te?.Name;
        public List<UEbungModel> UebungsListe => _uebungsListe;

        public List<Guid> ZieleList
        {
            get => _zieleList;
            // Null is turned into an empty list, which keeps the Count check in saveZielListToDB
            // and testHasZiel valid.
            set => _zieleList = value ?? new List<Guid>();
        }

        public DateTime PlanedDateTime
        {
            get => _planedDateTime;
            set => _planedDateTime = value;
        }

        /// <summary>
        /// Unlike PlanedDateTime, these flags read and write the ORM row directly, so a change
        /// takes effect on the row at once.
        /// </summary>
        public bool Vorlage { get => _te.Vorlage; set => _te.Vorlage = value; }
        public bool Berechnet { get => _te.Berechnet; set => _te.Berechnet = value; }
        public bool Wettkampf { get => _te.Wettkampf; set => _te.Wettkampf = value; }
        public bool Kurs { get => _te.Kurs; set => _te.Kurs = value; }
        public bool Anfaenger { get => _te.Anfaenger; set => _te.Anfaenger = value; }
        public bool Effektivierung { get => _te.Effektivierung; set => _te.Effektivierung = value; }
        public bool Entwicklung { get => _te.Entwicklung; set => _te.Entwicklung = value; }
        public Guid BasisEinheitID { get => _te.BasisEinheitID; set => _te.BasisEinheitID = value; }
        public string Kommentar { get => _te.Kommentar; set => _te.Kommentar = value; }

        /// <summary>The unit this one was made from, through the unit cache.</summary>
        public TrainingEinheitModel BasisEinheitModel =>
            BasisEinheitID == Guid.Empty ? null : MFactory?.TrTEMCache?.getTrainingEinheitModelById(BasisEinheitID);

        /// <summary>
        /// Null whenever BasisEinheitID is empty or the unit cache has no model for that ID.
        /// </summary>
        public Trainingseinheit BasisEinheit => BasisEinheitModel?.TrainingsEinheit;

        // Planner flags: a locked unit is neither changed nor moved.
        public bool ModifyAble { get; set; } = true;
        public bool Moveable { get; set; } = true;
        public bool MustInclude { get; set; }
        public bool Departed { get; set; }
        public bool RefPlanUnit { get; set; }
        public bool IsGruppentermin { get; set; }
        /// <summary>
        /// The penalty values are only stored here and copied by the copy constructor; no
        /// calculation in this class reads them.
        /// </summary>
        public double PenaltyBackupKatalog { get; set; }
        public double PenaltyAllreadyUsed { get; set; }
        public double PenaltyGeneral { get; set; }
        public double PenaltyMotorik { get; set; }

        // Statistics, rebuilt by updateStatistik.
        public double WertEinheit { get; private set; }
        /// <summary>
        /// updateStatistik replaces this object as a whole, so a reference taken before a recompute
        /// keeps the old distribution.
        /// </summary>
        public DirectoryService Verteilung { get; private set; } = new DirectoryService(Defines.WERTEINHEIT_DIVISIONS);
        /// <summary>The category shares as a LineToken, built on first read.</summary>
        public LineToken KatgorieVerteilung => _katgorieVerteilung ?? (_katgorieVerteilung = new LineToken(KategorieIDDict));
        public Dictionary<Guid, double> KategorieIDDict { get; private set; } = new Dictionary<Guid, double>();
        public Dictionary<Guid, double> MotorikDict { get; private set; } = new Dictionary<Guid, double>();
        public Dictionary<Guid, double> GeraetDict { get; private set; } = new Dictionary<Guid, double>();
        /// <summary>
        /// Null when no exercise has a category.
        /// </summary>
        public Kategorien HauptKategorie { get; private set; }
        /// <summary>
        /// The JoinDevice result of the summed distribution; KompassMittelwert returns the same
        /// value.
        /// </summary>
        public double Winkel { get; private set; }
        public double KompassMittelwert => Winkel;
        /// <summary>
        /// NrUEbungen counts the live list, while NrKategorien counts the dictionary from the last
        /// updateStatistik, so the two can disagree after an add or remove until the statistics are
        /// rebuilt.
        /// </summary>
        public int NrUEbungen => _uebungsListe.Count;
        public int NrKategorien => KategorieIDDict.Count;

        /// <summary>Relative difference of the unit's value units to those of its base unit.</summary>
        public double BaseDifference
        {
            get
            {
                var basis = BasisEinheitModel;
                // Returns 0 without a base, when the cache returns this same model, or when the
                // base has 0 value units (the divisor below).
                if (basis == null || basis == this || basis.WertEinheit == 0)
                    return 0.0;
                // Example: 12 own value units against a base with 10 gives (12 − 10) / 10 = 0.2.
                return (WertEinheit - basis.WertEinheit) / basis.WertEinheit;
            }
        }

        /// <summary>
        /// True if any exercise carries the restriction; false for an empty list.
        /// </summary>
        public bool EinschraenkungKnie => _uebungsListe.Any(x => x.EinschraenkungKnie);
        public bool EinschraenkungRuecken => _uebungsListe.Any(x => x.EinschraenkungRuecken);

        #endregion

        #region Methods

        public void setTrainingsEinheit(Trainingseinheit te)
        {
            // After the swap the planned date is reloaded from the row, so an unsaved
            // PlanedDateTime is lost.
            _te = te ?? new Trainingseinheit();
            syncORMToModel();
        }

        private void loadUebungen(IEnumerable<UEbung> uebungen)
        {
            // Ordering by SequenzNummer makes the list position follow the stored order; the next
            // list save rewrites the numbers as 0, 1, 2 and so on.
            _uebungsListe = (uebungen ?? Enumerable.Empty<UEbung>())
                .OrderBy(x => x.SequenzNummer)
                .Select(x => new UEbungModel(MFactory, CommonDataModel, x))
                .ToList();
        }

        public override void syncORMToModel()
        {
            _planedDateTime = _te.DefaultZeit;
        }

        public override void syncModelToORM()
        {
            _te.DefaultZeit = _planedDateTime;
        }

        public override bool initFromDB(Guid id)
        {
            // DataLoaded is cleared first. A failed read therefore leaves the model marked
            // unloaded while keeping its previous row and lists.
            DataLoaded = false;
            if (DatabaseProvider?.TrTDataProvider == null)
                initDB();
            var db = DatabaseProvider?.TrTDataProvider;
            var te = db?.getTrainingsEinheit(id);
            if (te == null)
                return false;
            setTrainingsEinheit(te);
            loadUebungen(db.getUEbungsListe(id));
            _zieleList = db.getZieleIDForTE(id) ?? new List<Guid>();
            // Pending deletions are dropped because the list has just been replaced from the
            // database.
            _entfernteUebungen.Clear();
            DataLoaded = true;
            updateStatistik(true);
            return true;
        }

        public override bool saveToDB() => saveToDB(false);

        /// <summary>
        /// Saves the unit row and its exercise list; unless ohneZiele also its goals.
        /// </summary>
        public bool saveToDB(bool ohneZiele)
        {
            // A row without an ID is refused before any database access.
            if (_te == null || _te.ID == Guid.Empty)
                return false;
            if (DatabaseProvider?.TrTDataProvider == null)
            {
                initDB();
                if (DatabaseProvider?.TrTDataProvider == null)
                    return false;
            }
            // This must run before the row is written; otherwise a planned-date change would not
            // reach the database.
            syncModelToORM();
            // ok starts from the row save and is then combined with the exercise save; the result
            // of the goal save does not affect the return value.
            bool ok = CommonDataModel != null
                ? CommonDataModel.saveTrainingsEinheit(_te, true)
                : DatabaseProvider.TrTDataProvider.updateTrainingsEinheit(_te);
            ok &= saveUebungsListToDB();
            if (!ohneZiele)
                saveZielListToDB();
            return ok;
        }

        public bool saveUebungsListToDB()
        {
            bool ok = true;
            // Removed exercises are deleted before the remaining ones are saved, and their delete
            // results do not count toward ok.
            foreach (var ueb in _entfernteUebungen)
                ueb.deleteFromDB();
            _entfernteUebungen.Clear();
            for (int i = 0; i < _uebungsListe.Count; i++)
            {
                var ueb = _uebungsListe[i];
                ueb.UEbung.TrainingseinheitID = TEID;
                // Each exercise gets this unit's ID and its list index, so the stored sequence
                // numbers run 0..n−1 without gaps, whatever they were before.
                ueb.UEbung.SequenzNummer = i;
                // The &= keeps the loop going after a failure, so every exercise is attempted; a
                // single failure makes the result false.
                ok &= ueb.saveToDB();
            }
            return ok;
        }

        public bool saveZielListToDB()
        {
            var db = DatabaseProvider?.TrTDataProvider;
            if (db == null || TEID == Guid.Empty)
                return false;
            // Existing goal links are deleted and then written again, so the stored set matches
            // _zieleList. With an empty list the deletion alone is done and true is returned.
            db.DeleteZielTEListeItems(TEID);
            if (_zieleList.Count == 0)
                return true;
            // Without CommonDataModel each link is written on its own, and All stops at the first
            // write that fails, leaving the later goals unwritten.
            return CommonDataModel != null
                ? CommonDataModel.saveZieleForTE(TEID, _zieleList)
                : _zieleList.All(z => db.updateZieleTEListItemListe(new ZieleTEListItem { TEID = TEID, ZielID = z }));
        }

        /// <summary>Deletes the unit with its exercises and goal links.</summary>
        public override bool deleteFromDB()
        {
            if (_te == null)
                return false;
            if (DatabaseProvider?.TrTDataProvider == null)
            {
                initDB();
                if (DatabaseProvider?.TrTDataProvider == null)
                    return false;
            }
            // With a common data model the whole delete is handed to it; otherwise exercises and
            // goal links are removed before the row itself.
            if (CommonDataModel != null)
                return CommonDataModel.deleteTrainingsEinheit(_te, true);
            DatabaseProvider.TrTDataProvider.removeUebungenForTE(_te.ID);
            DatabaseProvider.TrTDataProvider.DeleteZielTEListeItems(_te.ID);
            return DatabaseProvider.TrTDataProvider.deleteTrainingsEinheit(_te.ID);
        }

        /// <summary>
        /// Inserts the exercise at position pos; a negative or too large pos appends it.
        /// </summary>
        public bool addUEbung(UEbungModel ueb, int pos)
        {
            if (ueb?.UEbung == null)
                return false;
            ueb.UEbung.TrainingseinheitID = TEID;
            // Example: with 3 exercises, pos 1 inserts between the first and second one, while pos
            // 3, 7 or −1 appends.
            if (pos < 0 || pos >= _uebungsListe.Count)
                _uebungsListe.Add(ueb);
            else
                _uebungsListe.Insert(pos, ueb);
            // Taking the exercise out of the pending deletions keeps a re-added exercise from
            // being deleted at the next save.
            _entfernteUebungen.Remove(ueb);
            // Renumbering also marks the statistics stale; they are not recomputed here.
            renumber();
            UebungsListeChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Appends the exercise; with inDB the exercise is saved at once.</summary>
        public bool addUEbung(UEbungModel ueb, bool inDB)
        {
            if (!addUEbung(ueb, -1))
                return false;
            // With inDB false the result is true once the exercise is added. With inDB true it is
            // the exercise's own save result, and the unit row itself is not saved.
            return !inDB || ueb.saveToDB();
        }

        /// <summary>
        /// Returns the first exercise whose UebungID matches, or null if none does.
        /// </summary>
        public UEbungModel findUebungInList(Guid uebungID) => _uebungsListe.FirstOrDefault(x => x.UebungID == uebungID);

        /// <summary>Removes the exercise; it is deleted from the database with the next list save.</summary>
        public bool removeUebungFromList(UEbungModel ueb)
        {
            // An exercise that is not in the list returns false and is not queued for deletion.
            if (ueb == null || !_uebungsListe.Remove(ueb))
                return false;
            _entfernteUebungen.Add(ueb);
            renumber();
            UebungsListeChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private void renumber()
        {
            for (int i = 0; i < _uebungsListe.Count; i++)
                _uebungsListe[i].UEbung.SequenzNummer = i;
            _statistikDone = false;
        }

        /// <summary>
        /// Sums over the current exercises each time it is called, unlike WertEinheit, which keeps
        /// the value from the last updateStatistik.
        /// </summary>
        public double calcWertEinheit() => _uebungsListe.Sum(x => x.calcWertEinheit());

        /// <summary>
        /// Sums the exercises into value units, load distribution, category, motor skill and
        /// device shares and the main category. Without alwaysUpdate a calculated unit whose
        /// statistics are current is left alone; clearing Berechnet marks them stale.
        /// </summary>
        public void updateStatistik(bool alwaysUpdate = true)
        {
            // The method returns early only when called with false, the row is marked Berechnet
            // and nothing has changed since the last run. Every call inside this class passes
            // true.
            if (!alwaysUpdate && Berechnet && _statistikDone)
                return;
            // All results are built in fresh locals and assigned at the end, so the old values
            // stay in place until the whole pass is done.
            var verteilung = new DirectoryService(Defines.WERTEINHEIT_DIVISIONS);
            var kat = new Dictionary<Guid, double>();
            var motorik = new Dictionary<Guid, double>();
            var geraet = new Dictionary<Guid, double>();
            var kategorien = new Dictionary<Guid, Kategorien>();
            double summe = 0.0;
            foreach (var ueb in _uebungsListe)
            {
                // Each exercise's value units go into the total and under its category, motor
                // skill and device; null categories and empty IDs are skipped. For example,
                // exercises of 3 and 5 in one category give that category 8.
                double we = ueb.calcWertEinheit();
                summe += we;
                verteilung.Add(ueb.getVerteilung());
                if (ueb.Kategorie != null)
                {
                    add(kat, ueb.Kategorie.ID, we);
                    // Keeps the category object for each ID so that HauptKategorie can return the
                    // object itself.
                    kategorien[ueb.Kategorie.ID] = ueb.Kategorie;
                }
                if (ueb.MotorikID != Guid.Empty)
                    add(motorik, ueb.MotorikID, we);
                if (ueb.GeraeteID != Guid.Empty)
                    add(geraet, ueb.GeraeteID, we);
            }
            WertEinheit = summe;
            Verteilung = verteilung;
            KategorieIDDict = kat;
            MotorikDict = motorik;
            GeraetDict = geraet;
            _katgorieVerteilung = null;
            // The main category is the one with the largest summed value units; on a tie, the one
            // the dictionary yields first wins.
            HauptKategorie = kat.Count > 0 ? kategorien[kat.OrderByDescending(x => x.Value).First().Key] : null;
            Winkel = verteilung.JoinDevice();
            _statistikDone = true;
            ÜbungChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds value to the key's running total, starting from 0 for a new key because TryGetValue
        /// leaves alt at its default.
        /// </summary>
        private static void add(Dictionary<Guid, double> dict, Guid key, double value)
        {
            dict.TryGetValue(key, out var alt);
            dict[key] = alt + value;
        }

        public bool testHasZiel(Guid zielID) => _zieleList.Contains(zielID);

        /// <summary>
        /// Returns the exercises made from the given template; the count variant below gives the
        /// same number without building a list.
        /// </summary>
        public List<UEbungModel> getUebungenUsingVorlage(Guid vorlageID) => _uebungsListe.Where(x => x.VorlageID == vorlageID).ToList();

        public int getNrUebungsUsingVorlage(Guid vorlageID) => _uebungsListe.Count(x => x.VorlageID == vorlageID);

        /// <summary>The units of this unit's pool, through the unit cache.</summary>
        public List<TrainingEinheitModel> getAllPoolTrainingsEinheitenIDs()
        {
            // Returns null when the provider is missing or returns null; IDs the cache cannot
            // resolve are left out of the result.
            var ids = DatabaseProvider?.TrTDataProvider?.getTEPoolIDsForID(TEID);
            if (ids == null)
                return null;
            return ids.Select(id => MFactory?.TrTEMCache?.getTrainingEinheitModelById(id)).Where(x => x != null).ToList();
        }

        /// <summary>Two units are equivalent when they are the same unit or made from the same base unit.</summary>
        public bool IsEquivalent(TrainingEinheitModel other)
        {
            if (other == null)
                return false;
            // Units are equivalent when they have the same TEID or share a non-empty base. Two
            // copies of template T are equivalent, but T and its own copy are not, because T's
            // base ID is empty.
            return other.TEID == TEID || (BasisEinheitID != Guid.Empty && other.BasisEinheitID == BasisEinheitID);
        }

        /// <summary>
        /// Removes the exercises with a knee or back restriction (as asked) or on a forbidden
        /// device; true when exercises are left.
        /// </summary>
        public bool eliminateEinschraenkungen(bool knie, bool ruecken, HashSet<Guid> verboteneGeraete)
        {
            // The loop iterates a snapshot because removeUebungFromList changes the list; removed
            // exercises are queued for deletion at the next save.
            foreach (var ueb in _uebungsListe.ToList())
            {
                if ((knie && ueb.EinschraenkungKnie) || (ruecken && ueb.EinschraenkungRuecken)
                    || (verboteneGeraete != null && verboteneGeraete.Contains(ueb.GeraeteID)))
                    removeUebungFromList(ueb);
            }
            // Statistics are recomputed even when nothing was removed.
            updateStatistik(true);
            return _uebungsListe.Count > 0;
        }

        /// <summary>
        /// Replaces each exercise on a device outside geraete by an alternative template on one of
        /// them; true when any exercise changed.
        /// </summary>
        public bool changeDeviceTo(List<Guid> geraete)
        {
            // A non-empty device list is needed, and a common data model to resolve the
            // alternative template.
            if (geraete == null || geraete.Count < 1 || CommonDataModel == null)
                return false;
            bool changed = false;
            foreach (var ueb in _uebungsListe)
            {
                if (ueb.VorlageModel == null || geraete.Contains(ueb.GeraeteID))
                    continue;
                // The first alternative found is taken, trying devices in the order of geraete.
                // Exercises without a template, already on an allowed device, or without a
                // resolvable alternative stay as they are.
                var alt = geraete.SelectMany(g => ueb.VorlageModel.findAlternativUebungGeraet(g)).FirstOrDefault();
                var altModel = alt == null ? null : CommonDataModel.getUebungsVorlageModel(alt.ID);
                if (altModel == null)
                    continue;
                // Both the stored template ID and the loaded template model are switched, so the
                // row and the model name the same template.
                ueb.UEbung.VorlagenID = alt.ID;
                ueb.VorlageModel = altModel;
                changed = true;
            }
            // Statistics are rebuilt only when at least one exercise changed.
            if (changed)
                updateStatistik(true);
            return changed;
        }

        #endregion
    }
}
