using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MAT;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Kalender;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Models
{
    public class AthletTermineModel : DBModelBase
    {
        private ModelFactory _factory;
        private TEMCacheModel _temCache;
        private AthletDataModel _athletData;
        private Guid _athletId;
        private bool _updateNeeded;
        private List<Termin> _terminList;
        private DateTime _firstTermin = DateTime.Now;
        private DateTime _lastTermin = DateTime.Now;

        public AthletTermineModel(ModelFactory modelFactory, TEMCacheModel temCacheModel, Guid athletID, AthletDataModel athletData)
        {
            _factory = modelFactory;
            _temCache = temCacheModel;
            _athletId = athletID;
            _athletData = athletData;
            // Every entry change, including a null argument meaning "whole list changed", reloads
            // the selection table.
            TerminChanged += (x) => { SelectionTableViewModel.Reload(); };            
        }

        /// <summary>
        /// Ereignis, das auftritt, wenn sich ein Termin ändert
        /// </summary>
        public event Action<Termin> TerminChanged;

        #region Public Properties

        public ModelFactory Factory
        {
            get { return _factory; }
        }

        public TEMCacheModel TemCache
        {
            get { return _temCache; }
        }

        public AthletDataModel AthletData
        {
            get { return _athletData; }
        }

        public Guid AthletId
        {
            get { return _athletId; }
        }

        public bool UpdateNeeded
        {
            get { return _updateNeeded; }
        }

        /// <summary>
        /// Changing either bound marks the list as stale until the next updateTerminList.
        /// </summary>
        public DateTime FirstTermin
        {
            get { return _firstTermin; }
            set
            {
                _firstTermin = value; _updateNeeded = true;
            }
        }

        public DateTime LastTermin
        {
            get { return _lastTermin; }
            set { _lastTermin = value; _updateNeeded = true; }
        }

        public List<Termin> TerminList
        {
            get { return _terminList; }
            set { _terminList = value; }
        }

        #endregion
                    
        #region Termin
        #region public methods

        /// <summary>
        /// True only when the loaded range strictly encloses from and to and no reload is pending.
        /// Equal bounds count as not covered.
        /// </summary>
        public bool isRangeInList(DateTime from, DateTime to)
        {
            if (_updateNeeded)
                return false;
                        
            if (_firstTermin < from && _lastTermin > to)
                return true;

            return false;
        }

        /// <summary>
        /// Aktualisiert die Terminliste aus der DB mit allen Terminen in dem Zeitbereich firstttermin chroLastTermin
        /// </summary>
        /// <returns></returns>
        public bool updateTerminList(bool includeMessungen)
        {
            // The old list is dropped first, so on an early return the model holds an empty list,
            // not the previous entries.
            _terminList = new List<Termin>();
            initDataProvider();

            if (DatabaseProvider?.TrTDataProvider == null)
                return false;

            if (_athletId == Guid.Empty)
            {
                return false;
            }

            _terminList = DatabaseProvider.TrTDataProvider.getPersonTermine(
                _athletId,
                _firstTermin,
                LastTermin, -1);

            // Only athletes with a subgroup get group entries. These keep the group's id as
            // PersonenID, which TerminToTEM uses to flag them as group entries.
            Guid subGroupId = _athletData?.AthletPerson?.SubGroupId ?? Guid.Empty;
            if (subGroupId != Guid.Empty)
            {
                // Group entries are only loaded from the later of the range start and the
                // athlete's join date. Group dates before joining are not shown.
                var startDate = _firstTermin;
                if (_athletData.AthletPerson.Gruppenbeitritt.HasValue)
                {
                    if (startDate < _athletData.AthletPerson.Gruppenbeitritt.Value)
                        startDate = _athletData.AthletPerson.Gruppenbeitritt.Value;
                }

                var grpTermins = DatabaseProvider.TrTDataProvider.getPersonTermine(subGroupId,startDate,
                    LastTermin, -1);
                foreach (var termin in grpTermins)
                {
                    termin.TerminProperty = (int)TerminModel.TerminProperty.group;
                    // Group entries that begin before the join date are moved forward by whole
                    // days onto the effective start date, keeping their time of day. For example,
                    // 3 Mar 10:00 with start 5 Mar becomes 5 Mar 10:00.
                    if(termin.Anfang.Date < startDate.Date)
                        termin.Anfang += startDate.Date - termin.Anfang.Date;
                }

                _terminList.AddRange(grpTermins);
            }

            // The loaded range counts as current from here on, even if the tests are not merged
            // below.
            _updateNeeded = false;            

            // Wenn gewunschen die Tests aus dem athletdata als Termintype 3 einfügen
            if (!includeMessungen)
                return true;

            if (_athletData == null || _athletData.Tests == null)
                return true;

            if (_terminList == null)
                _terminList = new List<Termin>();

            bool retVal = UpdateTestsInTerminList();

            return retVal;
        }


        public bool UpdateTestsInTerminList()
        {
            if(_athletData.Tests == null)
                return false;

            // Returns true only if a test entry was added or removed.
            bool retVal = false;
            // in der DB is ein Test immer mit einem Termineintrag verknüpt
            // die tests im AthletData liste sind alle vollständig, deswegen wird zuerst die Terminliste auf Tests geprüft
            // und dann alle tests in die terminliste eingefügt die nicht vorhanden sind
        
            HashSet<Guid> testsInTermine = new HashSet<Guid>(this._terminList.Where(x => x.TerminType == 3).Where(x => CycDBConstants.IsEmptyOrTestSuite(x.DatenID) == false).Select(x => x.DatenID));

            // Tests missing from the athlete data are removed below. Null tests are skipped.
            var testsInAthletData = new HashSet<Guid>(_athletData.Tests?.Where(x => x != null).Select(x => x.TestExecutedID));
            // Alle Tests die keine Datenbank Termine haben werden jetzt als Terminliste eingetragen
            foreach (var mldTest in _athletData.Tests)
            {
                if (mldTest == null)
                    continue;

                if (testsInTermine.Contains(mldTest.TestExecutedID))
                    continue;

                // Entries built from tests use the TestExecutedID both as ID and DatenID, so on
                // the next run the test is found in testsInTermine and not added again. Each gets
                // a fixed length of 30 minutes.
                Termin te = new Termin()
                {
                    Anfang = mldTest.Datum,
                    Ende = mldTest.Datum.AddMinutes(30),
                    DatenID = mldTest.TestExecutedID,
                    Beschreibung = string.Format(Strings.AthletTermineModel_TestDescription,mldTest.Datum, mldTest.Info, GetTestSuiteDescription(mldTest)),
                    ID =mldTest.TestExecutedID,
                    Name = Strings.AthletTermineModel_Test_Name,
                    PersonenID = _athletId,
                    TerminType = 3,
                    Extra1 = 1,
                    TerminProperty = 0,
                    VorlageTermin = Guid.Empty
                };

                _terminList.Add(te);
                retVal = true;
            }

            // Test Termine rausnehmen die nicht mehr in der Athletdatenliste enthalten sind
            if (_terminList.RemoveAll(
                    x => x.TerminType == 3
                         && (!CycDBConstants.IsEmptyOrTestSuite(x.DatenID))
                         && !testsInAthletData.Contains(x.DatenID)) > 0)
            {
                retVal = true;
            }

            // Terminliste nach Datum Sortieren
            _terminList.Sort((x, y) => x.Anfang.CompareTo(y.Anfang));
            // Null means the whole list changed. The event is raised even when nothing was added
            // or removed.
            TerminChanged?.Invoke(null);
            return retVal;
        }

        private string GetTestSuiteDescription(MldTest test)
        {
            // Checked in this order, so a test with several flags gets the first matching label
            // only. A test with none gets no suffix.
            if (test.IsLoadedJump)
                return $"[{Strings.General_LoadedJump}]";
            if (test.IsBaseJump)
                return $"[{Strings.General_BaseJump}]";
            if (test.IsReaktivJump)
                return $"[{Strings.General_ReactiveJump}]";
            if (test.IsIsometricTest)
                return $"[{Strings.General_Isometric}]";

            return string.Empty;
        }

        /// <summary>
        /// Gibt die Watre Terminliste de Athleten mit allen Elementen die in der neuen TerminEintrag Tabelle sind als ObservableCollection<TerminModel>
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<TerminModel> getTerminModelList()
        {
            ObservableCollection<TerminModel> result = null;

            if (_terminList == null)
                return result;

            result = new ObservableCollection<TerminModel>();
            TerminModel temp = null;
            initDataProvider();
            foreach (var term in _terminList)
            {
                if (term == null)
                    continue;

                // Only type 2 entries with a data id get their training unit attached. All others
                // get a model without TerminDaten.
                temp = new TerminModel(_factory, term);

                // wenn eine TerminModel einen Verweis als Trainingsdaten hat Wettkampftermin oder TrainingEinheit)
                // dann Terminmodel mit initialisieren
                if (term.TerminType == 2)
                {
                    if (term.DatenID != Guid.Empty)
                    {
                        if (DatabaseProvider?.TrTDataProvider != null)
                        {
                            temp.TerminDaten = DatabaseProvider.TrTDataProvider.getTrainingsEinheit(term.DatenID);
                        }
                    }
                }

                result.Add(temp);
            }
            return result;
        }

        /// <summary>
        /// Gibt alle Termine im Zeitrahmen from bis to als ObservableCollection<TerminModel> zurück
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public ObservableCollection<TerminModel> getTerminModelList(DateTime from, DateTime to)
        {
            ObservableCollection<TerminModel> result = null;

            if (_terminList == null)
                return result;

            result = new ObservableCollection<TerminModel>();
            TerminModel temp = null;
            initDataProvider();
            foreach (var term in _terminList)
            {
                if (term == null)
                    continue;

                // überprüfen ob der Termin im Zeitrahmen liegt
                if (!(term.Anfang < to && term.Ende > from))
                    continue;

                temp = new TerminModel(_factory, term);

                // wenn eine TerminModel einen Verweis als Trainingsdaten hat Wettkampftermin oder TrainingEinheit)
                // dann Terminmodel mit initialisieren
                if (term.TerminType == 2)
                {
                    if (term.DatenID != Guid.Empty)
                    {
                        if (DatabaseProvider?.TrTDataProvider != null)
                        {
                            temp.TerminDaten = DatabaseProvider.TrTDataProvider.getTrainingsEinheit(term.DatenID);
                        }
                    }
                }


                result.Add(temp);
            }

            return result;
        }

        /// <summary>
        /// Fügt einen TerminEintrag in die Liste ein. bzw in die Datenbank daten ID muss GUID.NEW sein sonst wird kein
        /// Termin erzeugt.. Wenn in der Datenbank der Eintrag erzeugt werden soll inDB mit true angeben.
        /// </summary>
        /// <param name="te"></param>
        /// <param name="inDB"></param>
        public void addTermin(Termin te, bool inDB = true)
        {
            // Entries without an ID are ignored and neither listed nor stored.
            if (te == null || te.ID == Guid.Empty)
                return;

            if (te.PersonenID == Guid.Empty)
            {
                // An entry without a person is booked for this athlete.
                te.PersonenID = AthletId; // default setzen
            }

            if (_terminList == null)
                _terminList = new List<Termin>();

            // The entry is added to the list before the database write. Its result is not checked,
            // so the list keeps the entry either way.
            _terminList.Add(te);

            if (DatabaseProvider?.TrTDataProvider == null)
            {
                initDataProvider();
            }

            if (inDB)
            {
                if (DatabaseProvider?.TrTDataProvider != null)
                {
                    var ok = DatabaseProvider.TrTDataProvider.updateTermin(te);
                }
            }

            TerminChanged?.Invoke(te);
        }

        public void UpdateTerminInDB(Termin te)
        {
            // Needs the data provider to be set up already. This method does not call
            // initDataProvider.
            var ok = DatabaseProvider.TrTDataProvider.updateTermin(te);
            TerminChanged?.Invoke(te);
        }

        /// <summary>
        /// Fügt eine TrainingsEinheit abzüglich der bisher vergangenen Zeit (von Start des Termins in den Kalender ein BeginDate des TEM) 
        /// TrainingEinheitModel als Termin mit der angegebenen Dauer in den Kalender ein.
        /// </summary>
        /// <param name="tem">Diese TrainingsEinheit wird in den Kalender eingetragen</param>
        /// <param name="dauer">Diese Zeitspanne wird als Dauer des Termins angenommen</param>
        /// <param name="inDB">Gibt an ob der TerminEintrag zusätzlich zur internen Liste auch noch in die Datenbank eingetragen werden soll oder nicht</param>
        /// <param name="gruppentermin"></param>
        public Termin addTEMtoTermine(TrainingEinheitModel tem, TimeSpan dauer, bool inDB, bool gruppentermin, Guid vorlageterminID)
        {
            if (tem == null)
                return null;
                        
            // Gets a new ID each call, so adding the same unit twice books two entries.
            Termin te = new Termin()
            {
                Anfang = tem.PlanedDateTime,
                Ende = tem.PlanedDateTime + dauer,
                ID = Guid.NewGuid(),
                TerminType = 2,
                PersonenID = AthletId,                
                Extra1 = 1,
                VorlageTermin = vorlageterminID,
                TerminProperty = 0
            };

            if(tem.TrainingsEinheit!=null)
            {
                te.Beschreibung = tem.TrainingsEinheit.Beschreibung;
                te.Name = tem.TrainingsEinheit.Name;
                te.DatenID = tem.TrainingsEinheit.ID;
            }

            if (gruppentermin)
            {
                te.TerminProperty = (int)TerminModel.TerminProperty.group;
            }

            addTermin(te, inDB);

            return te;
        }

        /// <summary>
        /// Trägt eine LineStream in den Termin Kalender des Athleten ein.       
        /// </summary>
        /// <param name="tp"></param>
        /// <param name="offset">Die Woche im Trainingsplan (LineStream) ab der der Termin aufgenommen werden soll</param>
        /// <param name="startDate">Der Starttag an dem der Trainingsplan an den Kalender angehängt wird.</param>
        /// <param name="inDB">Ein flag das angibt ob der eingetragene Termin auch in die Dtenbank eingetragen werden soll</param>
        public void addTrainingPlan(LineStream tp, int offset, DateTime startDate, bool inDB)
        {
            // The plan needs at least seven Tage slots, otherwise nothing is booked.
            if (tp == null || tp.Tage == null || tp.Tage.Length < 7)
                return;

            var currTime = DateTime.Now;
            // Whole hours between the plan's start time of day and now, rounded up. For example,
            // now 14:20 and start 08:00 gives 6.33 h, so 7 h. If the start time of day lies later
            // than now, the value is zero or negative: now 07:30 and start 09:00 gives -1.5 h, so
            // -1 h.
            var currTimeSpanToAdd = TimeSpan.FromHours(Math.Ceiling((currTime.TimeOfDay - startDate.TimeOfDay).TotalHours));
            // currTimeSpanToAdd enthält die angerechnete TimeSpanToAdd in Stunden gerundet auf volle Stunden aufgerundet

            var currDay = 0;

            Termin newTermin = null;
            DialogOptions dop = null;
            List<TrainingEinheitModel> options = null;

            // One week per step. i is the week index into the plan, starting at offset, and
            // currDay is the matching day offset from startDate, so week offset lands on startDate
            // itself.
            for (int i = offset; i < tp.TageAnzahl; i += 7, currDay += 7) // tage
            {
                dop = tp.GetTag(i);
                if(dop == null)
                    continue;
                options = dop.CopyEinheiten();
                if (options == null)
                    continue;
                if (options.Count <= 0)
                    continue;

                var currMin = 0;

                foreach (var tem in options)
                {
                    // The unit goes into the cache before its entry is added. This lets later
                    // colour and entry lookups by DatenID find it.
                    _temCache.addTrainingEinheit(tem, inDB);

                    newTermin = new Termin();
                    newTermin.TerminType = 2;
                    if (tem.Moveable)
                    {
                        // currMin grows by 6 per unit and is multiplied by 5, so movable units of
                        // one day start 0, 30, 60 … minutes after startDate. With the 30-minute
                        // length set below they follow each other without overlap.
                        newTermin.Anfang = startDate.AddDays(currDay).AddMinutes(currMin * 5);
                        // wenm die Termin im Aktuellen Zeitrahmen Heute liegt dann soll beim hinzufügen des Termins 
                        // um den rest der schon abgelaufenen zeit erhöht werden damit der termin nicht in der vergangenheit liegt
                        if (newTermin.Anfang.Date == DateTime.Now.Date)
                            newTermin.Anfang += currTimeSpanToAdd;
                        // aber die Tem Uhzeit muss auf die gleiche Zeit gesetzt das vermeidet das die Trainingseinheit als geändert angezeigt wird sowie Festbuch änderungen
                        tem.PlanedDateTime = newTermin.Anfang;

                    }
                    else
                    {
                        // Fixed units keep their own planned time and ignore startDate, currDay
                        // and the elapsed-time shift.
                        newTermin.Anfang = tem.PlanedDateTime;
                    }
                    newTermin.Ende = (newTermin.Anfang).AddMinutes(30);
                    newTermin.ID = Guid.NewGuid();
                    newTermin.PersonenID = AthletId;
                    newTermin.Extra1 = 1;
                    newTermin.VorlageTermin = Guid.Empty;
                    newTermin.TerminProperty = 0;

                    if (tem.TrainingsEinheit != null)
                    {
                        newTermin.Name = tem.TrainingsEinheit.Name;
                        newTermin.Beschreibung = tem.TrainingsEinheit.Beschreibung;
                        newTermin.DatenID = tem.TEID;
                    }

                    addTermin(newTermin, inDB);

                    currMin += 6;
                }
            }
        }
        /// <summary>
        /// Entfernt einen Termin aus der termin liste und auch optional direkt aus der DB
        /// </summary>
        /// <param name="te"></param>
        /// <param name="inDB"></param>
        public void deleteTermin(Termin te, bool inDB = true)
        {
            if (te == null || _terminList == null)
                return;

            // The event is raised and the database row deleted even when the entry was not in the
            // list.
            bool removed = _terminList.Remove(te);

            if (DatabaseProvider?.TrTDataProvider == null)
            {
                initDataProvider();
            }

            if (inDB)
            {
                if (DatabaseProvider?.TrTDataProvider != null)
                {
                    DatabaseProvider.TrTDataProvider.deleteTermin(te.ID);
                }
            }

            TerminChanged?.Invoke(te);
        }

        public void deleteTerminWithTrainingEinheitModel(TrainingEinheitModel tem, bool inDB)
        {
            if (tem == null || tem.TEID == Guid.Empty)
                return;

            // Finds only the first entry whose DatenID matches. Further entries for the same unit
            // stay.
            Termin ter = findTerminWidthTEInList(tem.TEID);
            deleteTermin(ter, inDB);
        }

        /// <summary>
        /// Findet einen Termin anhand der ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Termin findTerminInList(Guid id)
        {
            if (_terminList == null || _terminList.Count < 1)
                return null;

            foreach (var termin in _terminList)
            {
                if (termin == null)
                    continue;

                if (termin.ID == id)
                    return termin;
            }

            return null;
        }

        /// <summary>
        /// Findet einen Termin anhand der Datenid also eine Vorlage was die IDzu einer trainings einheit
        /// </summary>
        /// <param name="teId"></param>
        /// <returns></returns>
        public Termin findTerminWidthTEInList(Guid teId)
        {
            if (_terminList == null || _terminList.Count < 1)
                return null;

            foreach (var termin in _terminList)
            {
                if (termin == null)
                    continue;

                // Matches on DatenID, not ID. Callers pass a training unit or test id.
                if (termin.DatenID == teId)
                    return termin;
            }
            return null;
        }

        #endregion
        #region private methods 
        /// <summary>
        /// Wird beim Add von Termine aufgerufen überprüft ob der Ragnge im Bereich der aktuellen Termin liste liegt und modifiziert ist
        /// wenn nicht wird die ganze Terminliste neu eingelsen.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public bool extendDateRangeFromTo(DateTime from, DateTime to)
        {
            // A missing list always forces a full reload, even when the range is already covered.
            var needNewLoad = (this._terminList == null) ? true : false;

            // wenn der Termin in einem noch nicht geladenen Zeitbereich liegt dan check dates flag setzen 
            // und den zu ladenden Renge neu bestimmen
            if (from < _firstTermin)
            {
                // The stored bounds are written directly, not through the properties, so
                // UpdateNeeded is not raised here. The range only ever widens.
                _firstTermin = from;
                needNewLoad = true;
            }
            if (to > _lastTermin)
            {
                _lastTermin = to;
                needNewLoad = true;
            }

            // wenn flag gesetzt wurde dann die liste neu einlesen und dabei gleich Services etc einlesen.
            if (needNewLoad == false)
                return this.UpdateTestsInTerminList();

            // The reload runs synchronously on the UI dispatcher, because it raises TerminChanged,
            // whose handlers reload view models. This call blocks until the reload is finished.
            var needRefresh = Application.Current.Dispatcher.Invoke(() => updateTerminList(true));
                                                                                                            
            return needRefresh;
        }

        /// <summary>
        /// Findet alle Termine im Zeitbereich egal ob TrainingsKalender oder GruppenTrainingsKalender
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public List<Termin> findTermineFromTo(DateTime from, DateTime to)
        {
            // The range is widened first, which may reload the whole list on the UI thread.
            extendDateRangeFromTo(from, to);

            List<Termin> ret = new List<Termin>();
            var vorlageTemproarilyIds = new HashSet<Guid>(_terminList.Where(x => x.TerminType == 4).Select(x => x.VorlageTermin));
            // Any entry that another entry points to through VorlageTermin is hidden, so only the
            // entry made from it appears. Empty references are left out so that they never match
            // an id.
            var realterminIds = new HashSet<Guid>(_terminList.Select(x => x.VorlageTermin).Where(x => x != Guid.Empty).Intersect(_terminList.Select(x => x.ID)));

            foreach (var termin in _terminList)
            {                
                if (termin == null)
                    continue;

                if (termin.Ende <= from)
                    continue;

                if (termin.Anfang >= to)
                    continue;

                if (vorlageTemproarilyIds.Contains(termin.ID))
                    continue;

                if (realterminIds.Contains(termin.ID))
                    continue;

                ret.Add(termin);                
            }

            // Results are sorted by start time, so weekly views add entries in time order.
            ret.Sort((x, y) => x.Anfang.CompareTo(y.Anfang));
            return ret;        
        }

        /// <summary>
        /// Findet alle Termine die individuell zu dem Athleten gelten also keine GruppenTermine (grp termin type)
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="termintype"></param>
        /// <returns></returns>
        public List<Termin> findTermineFromToByType(DateTime from, DateTime to, int termintype)
        {
            List<Termin> ret = new List<Termin>();

            if (_terminList == null || _terminList.Count < 1)
                return ret;

            var vorlageTemproarilyIds = new HashSet<Guid>(_terminList.Where(x=>x.TerminType == 4).Select(x => x.VorlageTermin));
            var realterminIds = new HashSet<Guid>(_terminList.Select(x => x.VorlageTermin).Where(x=>x!=Guid.Empty).Intersect(_terminList.Select(x => x.ID)));

            foreach (var termin in _terminList)
            {
                if (termin == null)
                    continue;

                // Entries without a data id are never returned by type. This also excludes them
                // from the bulk deletes and planning views that use this method.
                if (termin.DatenID == Guid.Empty)
                    continue;

               
                if (termin.TerminType != termintype)
                    continue;

                if (vorlageTemproarilyIds.Contains(termin.ID))
                    continue;

                if (realterminIds.Contains(termin.ID))
                    continue;
                // Same open-ended overlap rule as findTermineFromTo.
                if (termin.Ende <= from)
                    continue;
                if (termin.Anfang >= to)
                    continue;

                ret.Add(termin);
            }

            return ret;
        }

        /// <summary>
        /// Findet alle Termine in der Angegeben Woche vom 1. Tag der Woche Sontag bzw Montag je nach Einstellung in GeneralKonfiguration bis zum
        /// Letzten tag der Woche Samstag bzw Sontag je nach Programmeinstellung.
        /// </summary>
        /// <param name="dayInWeek">Beliegiger Tag der gefragten Woche</param>
        /// <returns>ObservableCollection mit TerminEintägen gruppiert per Tag basierend auf der TerminListe im AthletenmodelTermineModel</returns>
        public TerminRange getTerminRangeForWeek(DateTime dayInWeek)
        {
            TerminRange ret = new TerminRange();

            // Tage Einstellen
            ret.StartDate = ModelTools.getFirstDayOfWeek(dayInWeek);
            ret.EndDate = ModelTools.getLastMomentOfWeek(dayInWeek);

            // Ranage der Woche initialisieren
            ret.initWeek();
            // termine in dem Zeitbereich von der Terminliste holen (ungeordnet)
            var termine = findTermineFromTo(ret.StartDate, ret.EndDate);
            // kann null sein (kommt aber im moment nie vor
            if (termine == null)
                return ret;

            // alle Termine durchgehen und als TerminEintrag in den Zeitbereich zeitlich ODNEN wie es in der
            // TerminListe nicht vorhanden ist.
            foreach (Termin termin in termine)
            {
                if (termin == null)
                    continue;


                // überprüfen ob der Termin im Zeitrahmen liegt
                if (termin.Anfang > ret.EndDate)
                    continue;

                if (termin.Ende < ret.StartDate)
                    continue;

                // Entries whose training unit is not in the cache give null and are left out of
                // the week.
                var te = CreateTerminEintrag(termin);
                if (te == null)
                    continue;

                ret.addTermin(te, termin.Anfang);
            }

            return ret;
        }

        /// <summary>
        /// Liefert alle Termine als gedruppte Termine in einem Zeitbereich von from bis to.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public TerminRange getTerminRangeFromTo(DateTime from, DateTime to)
        {
            TerminRange ret = new TerminRange();

            // Tage Einstellen
            ret.StartDate = ModelTools.getFirstDayOfWeek(from);
            // The range is widened to whole weeks: from the first day of from's week to the last
            // moment of to's week.
            ret.EndDate = ModelTools.getLastMomentOfWeek(to);

            // Ranage der Woche initialisieren
            ret.initWeek();
            // termine in dem Zeitbereich von der Terminliste holen (ungeordnet)
            var termine = findTermineFromTo(ret.StartDate, ret.EndDate);
            // kann null sein (kommt aber im moment nie vor
            if (termine == null)
                return ret;

            // alle Termine durchgehen und als TerminEintrag in den Zeitbereich zeitlich ODNEN wie es in der
            // TerminListe nicht vorhanden ist.
            foreach (Termin termin in termine)
            {
                if (termin == null)
                    continue;

                // überprüfen ob der Termin im Zeitrahmen liegt
                if (termin.Anfang > ret.EndDate)
                    continue;

                if (termin.Ende < ret.StartDate)
                    continue;

                TerminEintrag te = null;
                if (termin.DatenID != Guid.Empty)
                {
                    // Trainings Einheit
                    if (termin.TerminType == 2)
                    {
                        if (_temCache != null)
                        {
                            var temp = _temCache.getTrainingEinheitModelById(termin.DatenID);

                            // A training entry whose unit is missing from the cache is skipped.
                            // Without a cache it is shown with no unit.
                            if (temp == null)
                                continue;

                            te = new TerminEintragTraining(temp, this._athletId);
                        }
                        else
                        {
                            te = new TerminEintragTraining(null,this._athletId);
                        }

                    }
                    else
                    {
                        te = new TerminEintrag();
                    }

                }
                else
                {
                    te = new TerminEintrag();
                }

                te.Name = termin.Name;
                te.Beschreibung = termin.Beschreibung;
                // Sort key in seconds since midnight. For example, 14:30:00 gives 52200.
                te.TerminOrderTime = (int) Math.Round(termin.Anfang.TimeOfDay.TotalSeconds);

                bool res = ret.addTermin(te, termin.Anfang);
            }

            return ret;
        }





        #endregion
        #endregion

        #region Trainingsplanung

        /// <summary>
        /// Löscht alle Termine und Trainingsdaten im Zeitbereich nur die Automatischen berücksichtigen ("Berechnet")
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="deleteTtrainingseinheit"></param>
        public void removeBerechneteTEFromTo(DateTime from, DateTime to, bool deleteTtrainingseinheit)
        {
            if (_terminList == null || _terminList.Count < 1)
                return;

            // Only type 2 entries with a data id inside the range are considered.
            List<Termin> termine = this.findTermineFromToByType(from, to, 2);

            if (termine == null || termine.Count < 1)
                return;

            TrainingEinheitModel tem = null;
            foreach (var termin in termine)
            {
                tem = this.TerminToTEM(termin);

                if (tem != null)
                {
                    if (tem.Berechnet == true)
                    {
                        // The entry is taken out of the list first. deleteTermin then finds
                        // nothing to remove; it deletes the database row and raises TerminChanged.
                        bool ok = _terminList.Remove(termin);
                        this.deleteTermin(termin, true);

                        if (deleteTtrainingseinheit && _temCache != null)
                        {
                            _temCache.removeTrainingEinheit(tem, false);
                        }
                    }
                    else
                    {
                        // Units entered by hand (Berechnet false) are kept.
                        continue;
                    }
                }

                // Entries whose unit cannot be resolved are removed as well.
                if (tem == null)
                {
                    bool ok = _terminList.Remove(termin);
                    this.deleteTermin(termin, false);
                }
            }
        }

        /// <summary>
        /// löscht alle Termine die einem bestimmten Termintype haben
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="termintype"></param>
        /// <param name="deleteTtrainingseinheit"></param>
        public void removeTermineFromTo(DateTime from, DateTime to, int termintype, bool deleteTtrainingseinheit)
        {
            if (_terminList == null || _terminList.Count < 1)
                return;

            List<Termin> termine = this.findTermineFromToByType(from, to, termintype);

            if (termine == null || termine.Count < 1)
                return;
          
            // Only training unit entries may also drop their cached unit, and only when asked to.
            if (termintype == (int) DorraTiaATTerminType.Trainingseinheit)
            {
                foreach (var termin in termine.Where(termin => termin != null))
                {
                    bool ok = _terminList.Remove(termin);
                    this.deleteTermin(termin, false);

                    if (deleteTtrainingseinheit && _temCache != null)
                    {
                        _temCache.removeTEByID(termin.DatenID, false);
                    }
                }
            }
            else
            {
                foreach (var termin in termine)
                {
                    var ok = _terminList.Remove(termin);
                    this.deleteTermin(termin, false);
                }
            }
        }

        #endregion

        #region private methods
        
        /// <summary>
        /// Liefert alle TrainingsEnheiten IDs der Termine in der aktuellen Terminlist
        /// </summary>
        /// <returns></returns>
        public List<Guid> getAllTrainingsEinheitenIDs()
        {
            // Returns null, not an empty list, when no entries are loaded.
            if (_terminList == null || _terminList.Count < 1)
                return null;

            List<Guid> ret = new List<Guid>();

            foreach (var termin in _terminList)
            {
                if (termin == null)
                    continue;

                // Duplicates are kept when several entries point at the same unit.
                if (termin.TerminType == 2)
                {
                    if (termin.DatenID != Guid.Empty)
                    {
                        ret.Add(termin.DatenID);
                    }
                }
            }

            return ret;
        }


        #endregion

        #region TerminModelMethods



        /// <summary>
        /// Übergibt die Trainingseinheitenüberschriftvorlage abhängig von dem Terminmodel.
        /// </summary>
        /// <param name="ter"></param>
        /// <returns></returns>
        public TrainingEinheitModel TerminToTEM(Termin ter)
        {
            if (ter == null)
                return null;

            // Only type 2 entries with a data id map to a unit. Everything else gives null.
            if (ter.TerminType != 2 || ter.DatenID == Guid.Empty)
                return null;

            if (_temCache == null)
                return null;



            var tem = _temCache.getTrainingEinheitModelById(ter.DatenID);

            if (tem != null)
            {
                // Templates are returned untouched. Other units take the entry's start and a group
                // flag, and this changes the shared cached model.
                if (tem.Vorlage == false)
                {
                    tem.PlanedDateTime = ter.Anfang;
                    // A group entry carries the subgroup id as PersonenID, so any person other
                    // than this athlete means group.
                    tem.IsGruppentermin = ter.PersonenID != AthletId;
                }
            }

            return tem;
        }

        /// <summary>
        /// Colour by type: 0 bisque, 2 the main category colour or gray, 3 light coral, 4 beige,
        /// others aqua. Null or a missing cache gives white.
        /// </summary>
        public int getColor(Termin ter)
        {
            if (ter == null)
                return ModelTools.ColorToInt(Colors.White);

            if (ter.TerminType == 0)
                return ModelTools.ColorToInt(Colors.Bisque);

            if (ter.TerminType == 2)
            {
                if (_temCache == null)
                    return ModelTools.ColorToInt(Colors.White);

                var temp = _temCache.getTrainingEinheitModelById(ter.DatenID);
                if (temp != null)
                {
                    if (temp.HauptKategorie != null)
                    {
                        return temp.HauptKategorie.Farbe;
                    }
                }


                return ModelTools.ColorToInt(Colors.Gray);

            }

            if (ter.TerminType == 3)
            {
                return ModelTools.ColorToInt(Colors.LightCoral);
            }
            if (ter.TerminType == 4)
                return ModelTools.ColorToInt(Colors.Beige);

            return ModelTools.ColorToInt(Colors.Aqua);
        }

        /// <summary>
        /// Erzeugt eine LineStream mit den Trainingstagen des Benutzers.
        /// </summary>
        public LineStream getTrainingPlanFromTo(DateTime from, DateTime to, bool useDB)
        {
            LineStream planUnit = new LineStream();
            planUnit.OwnerID = AthletId;

            // Day count including both ends, taken from whole days between the two times. For
            // example, 1 Mar 00:00 to 7 Mar 23:59 gives 6 + 1 = 7.
            var r = to - from;

            // Den Input Range ermitteln (also die Anzahl der Tage)
            var rangeLength = r.Days + 1;

            if (rangeLength < 1)
                return planUnit;

            // Terminanzeige auf die Dauer des Trainingsplanes setzen
            planUnit.TageAnzahl = rangeLength;
            planUnit.InitTage();

            // From here on the day count is the plan's own TageAnzahl as it stands after
            // InitTage.
            rangeLength = planUnit.TageAnzahl;

            planUnit.StartDatum = from;

            if (DatabaseProvider?.TrTDataProvider == null)
                return planUnit;

            if (_athletId == Guid.Empty)
                return planUnit;

            List<Termin> termine;

            if (useDB)
            {
                termine = DatabaseProvider.TrTDataProvider.getPersonTermine(_athletId,
                from,
                to,
                    -1);
            }
            else
            {
                termine = findTermineFromToByType(from,to,(int) DorraTiaATTerminType.Trainingseinheit);
            }
            

            if (termine == null || termine.Count < 1)
                return planUnit;

            int dayNr = 0;
                                    
            foreach (var termin in termine)
            {
                if(termin == null)
                    continue;
                    
                if (termin.DatenID == Guid.Empty)
                    continue;

                // Day index relative to from by whole elapsed days. For example, from 1 Mar 08:00
                // and an entry on 3 Mar 07:00 gives 1.
                dayNr = (termin.Anfang - from).Days;
                                    
                // Entries outside the plan's day count are dropped.
                if (dayNr < 0 || dayNr >= rangeLength)
                    continue;


                var tem = TerminToTEM(termin);
                if (tem == null)
                    continue;

                bool retVal = planUnit.AddToTag(dayNr, tem);
            }

            // Called on every path that reaches the loop, even when no unit was placed.
            planUnit.UpdateSummary();
            return planUnit;
        }

        /// <summary>
        /// Gibt vom Zeitbereich von from bis to alle Termine als Trainingseinheiten überschrift modelle 
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="useDB"></param>
        /// <returns></returns>
        public List<TrainingEinheitModel> getTrainingEinheitModelListFromTo(DateTime from, DateTime to, bool useDB)
        {
            List<TrainingEinheitModel> ret = new List<TrainingEinheitModel>();

            var r = to - from;

            // Den Input Range ermitteln (also die Anzahl der Tage)
            var rangeLength = r.Days + 1;

            if (rangeLength < 1)
                return ret;

            if (DatabaseProvider?.TrTDataProvider == null)
                return ret;

            if (_athletId == Guid.Empty)
                return ret;

            List<Termin> termine;

            if (useDB)
            {
                termine = DatabaseProvider.TrTDataProvider.getPersonTermine(_athletId,
                    from,
                    to,
                    -1);
            }
            else
            {
                termine = findTermineFromToByType(from, to, (int)DorraTiaATTerminType.Trainingseinheit);
            }


            if (termine == null || termine.Count < 1)
                return ret;


            TrainingEinheitModel tem = null;
            foreach (var termin in termine)
            {
                if (termin == null)
                    continue;

                if (termin.DatenID == Guid.Empty)
                    continue;
                
                tem = TerminToTEM(termin);
                if (tem != null)
                {
                    // bei Wettkampf einheiten wird das original gefolltert und mit einem Datum versehen wann er stattgefunden hat und
                    // nicht wann das Wettkampf termin end angelesetzt wurde.
                    if (tem.Wettkampf)
                    {
                        // For competitions a copy gets the entry's date, so the cached model keeps
                        // its own date.
                        tem = new TrainingEinheitModel(tem);
                        tem.PlanedDateTime = termin.Anfang;
                    }

                    ret.Add(tem);
                }

            }
            return ret;
        }

        /// <summary>
        /// Erzeugt eine DialogOptions-Liste aller (im Zeitbereich) in der Terminliste vorhandenen Trainingseinheiten 
        /// (auch in der Datenbank wenn gewünscht mit index des LineStreams)
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="useDB"></param>
        /// <returns></returns>
        public DialogOptions getTrainingEinheitAggregatorFromTo(DateTime from, DateTime to, bool useDB = false)
        {            
            return new DialogOptions(getTrainingEinheitModelListFromTo(from,to,useDB));
        }

        private void initDataProvider()
        {
            // The provider is only taken from the factory when none is set. Without a factory or
            // global model it stays unset and callers return early.
            if (DatabaseProvider?.TrTDataProvider == null)
            {
                if (_factory == null || _factory.GlobalModel == null)
                    return;

                DatabaseProvider = _factory.GlobalModel;
            }
        }

        public TerminEintrag CreateTerminEintrag(Termin ter)
        {
            TerminEintrag te;
            // Trainings Einheit
            if (ter.DatenID != Guid.Empty && ter.TerminType == 2)
            {
                if (_temCache != null)
                {
                    var temp = _temCache.getTrainingEinheitModelById(ter.DatenID);

                    // A training entry whose unit is not cached yields null, and callers must skip
                    // it.
                    if (temp == null)
                        return null;
                    te = new TerminEintragTraining(temp, this._athletId);
                }
                else
                {
                    te = new TerminEintragTraining(null, this._athletId);
                }

            }
            else
            {
                if (ter.TerminType == (int)DorraTiaATTerminType.Wettkampf)
                {
                    te = new TestTerminEintrag();
                }
                else if (ter.TerminType == (int) DorraTiaATTerminType.Allgemein)
                {
                    te = new AllgemeinerTerminEintrag() { Data = ter };
                }
                else
                {
                    te = new TerminEintrag();
                }
                

            }


            te.Name = ter.Name;
            te.Beschreibung = ter.Beschreibung;
            te.TerminOrderTime = (int)Math.Round(ter.Anfang.TimeOfDay.TotalSeconds);
            return te;
        }

        public void NotifyTerminChangedExternally()
        {
            TerminChanged?.Invoke(null);
        }

        /// <summary>
        /// liefert eine Liste von TrainingsEinheiten die die Übergebene TrainingsEinheit ersetzen
        /// </summary>
        /// <param name="teId">Originale TrainingsEinheit auf den angewendet wird</param>
        /// <param name="date">Zeitpunkte bis wann geschaut wird</param>
        /// <returns></returns>
        public List<TrainingEinheitModel> GetLastUsedTEList(Guid teId, DateTime date)
        {
            var ret = new List<TrainingEinheitModel>();

            // An empty id or a date before 1900, such as an unset DateTime, gives an empty list.
            if (teId == Guid.Empty || date.Year<1900)
                return ret;

            // Looks back 14 days from the start of that day up to date. The list is widened first,
            // but the units are then read from the database.
            var from = ModelTools.getFirstMomentOfDay(date.AddDays(-14));
            var ok = extendDateRangeFromTo(from, date);

            var ter = this.getTrainingEinheitModelListFromTo(from, date, true);

            if (ter == null || ter.Count < 1)
                return ret;


            foreach (var te in ter)
            {
                if (te == null)
                    continue;

                // Keeps only units derived from the given base unit.
                if (te.BasisEinheitID != teId)
                    continue;

                ret.Add(te);
            }

            return ret;
        }

        /// <summary>
        /// cnt adds up how often the exercise template is used across all returned units. Units
        /// that do not use it are not returned.
        /// </summary>
        public List<TrainingEinheitModel> GetLastUsedTEUsingUebList(Guid uebId, DateTime date,out int cnt)
        {
            var ret = new List<TrainingEinheitModel>();
            cnt = 0;
            if (uebId == Guid.Empty)
                return ret;

            var from = ModelTools.getFirstMomentOfDay(date.AddDays(-14));
            var ok = extendDateRangeFromTo(from, date);

            var ter = this.getTrainingEinheitModelListFromTo(from, date, true);

            if (ter == null || ter.Count < 1)
                return ret;

            int tmpcnt;

            foreach (var te in ter)
            {
                var tem = te;

                if (tem == null)
                    continue;

                tmpcnt = tem.getNrUebungsUsingVorlage(uebId);

                if (tmpcnt <= 0)
                    continue;

                cnt += tmpcnt;
                ret.Add(tem);
            }
            return ret;
        }

        #endregion
    }
}
