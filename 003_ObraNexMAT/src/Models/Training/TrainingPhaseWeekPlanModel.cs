/*
 * Wraps one stored training-phase week plan (a TrainingPhaseWeekPlanTab record) as an editable
 * model with dirty tracking and database access. The record is copied into private fields by
 * syncORMToModel and written back by syncModelToORM. Property setters mark the model as needing a
 * save, and saveToDB clears that flag. Records come from a TrTDataProvider, either by ID
 * (initFromDB) or by person and week (initForDate). The base class's initDB is run lazily before
 * each database call. EndDate is not stored; it is always derived from StartDate.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Kalender;

namespace ObraNex.MAT.Models.Training
{
  public class TrainingPhaseWeekPlanModel : TrainingBaseDataModel, INotifyPropertyChanged
  {
    // Die zu Grunde liegende DB-Tabelle
    private TrainingPhaseWeekPlanTab _dataTab;
    /// <summary>
    /// These fields mirror the DataTab columns, and every public setter for them marks the model as
    /// needing a save.
    /// </summary>
    private Guid              _iD;
    private Guid              _personID;
    private Guid              _phaseID;
    private DateTime          _startDate;
    /// <summary>
    /// _endDate has no column in the DataTab and is recomputed from _startDate on every assignment
    /// and read.
    /// </summary>
    private DateTime          _endDate;
    private int               _dauer;
    private string            _wochenText;
    private double            _wEAnpassung;
    private bool              _entwicklung;
    private bool              _needSave;
    /// <summary>
    /// _weekDays is copied by neither sync method, so it is not loaded or saved with the record.
    /// </summary>
    private TerminRange       _weekDays;

    public TrainingPhaseWeekPlanModel() : base()
    {
      // Each constructor repeats these defaults: Dauer 1, empty text, WEAnpassung 1.0 and
      // Entwicklung false.
      _phaseID     = Guid.Empty;
      _dauer       = 1;
      _wochenText  = String.Empty;
      _wEAnpassung = 1D;
      _entwicklung = false;
    }

    public TrainingPhaseWeekPlanModel(TrainingCommonDataModel commonData, ModelFactory mFactory, 
                                      TrainingPhaseWeekPlanTab data) : base()
    {
      _phaseID     = Guid.Empty;
      _dauer       = 1;
      _wochenText  = String.Empty;
      _wEAnpassung = 1D;
      _entwicklung = false;
      // With a null record, this constructor assigns no DataTab, CommonDataModel or MFactory and
      // keeps the defaults.
      if (data == null)
        return;
      _dataTab      = data;
      CommonDataModel = commonData;
      MFactory = mFactory;
      syncORMToModel();
    } // TrainingPhaseWeekPlanModel

    public TrainingPhaseWeekPlanModel(TrainingCommonDataModel commonData, ModelFactory mFactory,
                                      Guid PersonID, DateTime date) : base()
    {
      _phaseID     = Guid.Empty;
      _dauer       = 1;
      _wochenText  = String.Empty;
      _wEAnpassung = 1D;
      _entwicklung = false;

      CommonDataModel = commonData;
      MFactory = mFactory;
	    _dataTab    = new TrainingPhaseWeekPlanTab();
	    // _personID must be set before initForDate, because its query filters by this field.
	    _personID   = PersonID;
      _dataTab.PersonID = PersonID;
      _dataTab.StartDate = date;
      // This fresh record with a new ID is replaced when initForDate finds a stored plan for the
      // week. Otherwise syncORMToModel copies it, so the model keeps the new ID and the date as
      // passed.
      _dataTab.ID = Guid.NewGuid();
      // StartDate des Datums initialisieren:
      bool ok = initForDate(date);
    } // TrainingPhaseWeekPlanModel

    /// <summary>
    /// Copy constructor: the copy gets its own new ID so saving it adds a record rather than
    /// overwriting the template. The DataTab is filled here and then copied into the model
    /// fields.
    /// </summary>
    public TrainingPhaseWeekPlanModel(TrainingPhaseWeekPlanModel cpVorlage)
	  {
      _phaseID     = Guid.Empty;
      _dauer       = 1;
      _wochenText  = String.Empty;
      _wEAnpassung = 1D;
      _entwicklung = false;

      _dataTab = new TrainingPhaseWeekPlanTab();
      // When cpVorlage is null, the new ID is kept only in _iD, the DataTab is left unfilled and
      // no sync runs.
      _iD      = Guid.NewGuid();
      if (cpVorlage == null)
      {
        return;
      }
      _dataTab.ID          = _iD;
      _dataTab.Dauer       = cpVorlage.Dauer;
      _dataTab.Entwicklung = cpVorlage.Entwicklung;
      _dataTab.PersonID    = cpVorlage.PersonID;
      _dataTab.PhaseID     = cpVorlage.PhaseID;
      _dataTab.StartDate   = cpVorlage.StartDate;
      _dataTab.WeAnpassung = cpVorlage.WEAnpassung;
      _dataTab.WochenText  = cpVorlage.WochenText;
      // Dauer has no setter, so it reaches the copy only by going through the DataTab and this
      // sync.
      syncORMToModel();
	  } // TrainingPhaseWeekPlanModel( TrainingPhaseWeekPlanModel cpVorlage )

    /// <summary>
    /// Liefert/setzt die DataTab-Instanz des Objekts
    /// </summary>
    public TrainingPhaseWeekPlanTab DataTab
    {
      get => _dataTab;
      set => _dataTab = value;
    }

    public Guid ID
    {
      get => _iD;
      set
      {
        _iD = value;
        // Every data setter raises the dirty flag. Both sync-from-record paths and saveToDB clear
        // it.
        _needSave = true;
      }
    }

    public Guid PersonID
    {
      get => _personID;
      set
      {
        _personID = value;
        _needSave = true;
      }
    }

    public Guid PhaseID
    {
      get => _phaseID;
      set
      {
        _phaseID  = value;
        _needSave = true;
      }
    }

    public DateTime StartDate
    {
      get => _startDate;
      set
      {
        _startDate = value;
        // Recomputing the week end here keeps _endDate in step with the new start.
        _endDate = ModelTools.getLastMomentOfWeek(_startDate);
        _needSave = true;
      }
    }

    public DateTime EndDate
    {
      get 
      {
        // Because it is recomputed on each read, the value cannot go stale even when _startDate
        // was set directly in a sync.
        _endDate = ModelTools.getLastMomentOfWeek(_startDate);
        return _endDate;
      }
    }

    public int Dauer
    {
      // Read-only: Dauer changes only through the DataTab, via syncORMToModel or the copy
      // constructor.
      get => _dauer;
    }

    public string WochenText
    {
      get => _wochenText;
      set
      {
        _wochenText  = value;
        _needSave    = true;
      }
    }

    public double WEAnpassung
    {
      get => _wEAnpassung;
      set
      {
        _wEAnpassung = value;
        _needSave    = true;
      }
    }

    public bool Entwicklung
    {
      get => _entwicklung;
      set
      {
        _entwicklung = value;
        _needSave    = true;
      }
    }

    public bool NeedSave
    {
      get => _needSave;
      set => _needSave = value;
    } // NeedSave

    /// <summary>
    /// Liefert/setzt den Range, der dem Plan (= Kalenderwoche) entspricht
    /// </summary>
    public TerminRange WeekDays
    {
      get => _weekDays;

      set
      {
        _weekDays = value;
        // WeekDays is the only property that raises PropertyChanged; the data properties only set
        // _needSave.
        OnPropertyChanged(nameof(WeekDays));
      }
    } // WeekDays

    public override void syncORMToModel()
    {
      // A missing record is replaced by an empty one, so the copy always has a source and the
      // model takes that record's values.
      if (_dataTab == null)
        _dataTab = new TrainingPhaseWeekPlanTab();
      _iD          = _dataTab.ID;
      _personID    = _dataTab.PersonID;
      _phaseID     = _dataTab.PhaseID;
      _startDate   = _dataTab.StartDate;
      _endDate     = ModelTools.getLastMomentOfWeek(_startDate);
      _dauer       = _dataTab.Dauer;
      // WochenText is trimmed on load, so the trimmed value is what syncModelToORM later writes
      // back.
      _wochenText  = _dataTab.WochenText.Trim();
      _wEAnpassung = _dataTab.WeAnpassung;
      _entwicklung = _dataTab.Entwicklung;
      // A freshly loaded model counts as unchanged.
      _needSave    = false;
	  } // syncORMToModel

    public override void syncModelToORM()
    {
      if (_dataTab == null)
        _dataTab = new TrainingPhaseWeekPlanTab();
      _dataTab.ID          = _iD;
      _dataTab.PersonID    = _personID;
      _dataTab.PhaseID     = _phaseID;
      _dataTab.StartDate   = _startDate;
      _dataTab.Dauer       = _dauer;
      _dataTab.WochenText  = _wochenText;
      _dataTab.WeAnpassung = _wEAnpassung;
      _dataTab.Entwicklung = _entwicklung;
	  } // syncModelToORM

    public override bool saveToDB()
    {
      // The database connection is set up lazily on the first operation that needs it.
      if (!DBSet)
      {
        initDB();
      }
      if (DatabaseProvider?.TrTDataProvider == null)
      {
        return false;
      }
      // Erst die Daten in den DB-Tabelleninstanzen aktualisieren
      syncModelToORM();
      // Dann die Daten in die DB schreiben (abhängig vom IDBInterface-Objekt)
      bool ok = DatabaseProvider.TrTDataProvider.updatePhaseWeekPlan(_dataTab);
      // NeedSave is cleared after the write attempt, whatever updatePhaseWeekPlan returned, so
      // callers must check the returned bool.
      _needSave = false;
      return ok;
	  } // saveToDB

    public override bool deleteFromDB()
    {
      // Den Satz mit der entsprechenden ID löschen
      if ((_dataTab == null) || (_dataTab.ID == Guid.Empty))
        return false;
      if (!DBSet)
      {
        initDB();
      }
      if (DatabaseProvider?.TrTDataProvider == null)
      {
        return false;
      }
      // Only the stored record is removed; the model fields and NeedSave stay as they were.
      return DatabaseProvider.TrTDataProvider.deletePhaseWeekPlan(_dataTab.ID);
	  } // deleteFromDB

    public override bool initFromDB(Guid id)
    {
      // The flags are reset first, so every early return reports that nothing was loaded.
      DataLoaded = false;
      _needSave  = false;

      if (!DBSet)
      {
        initDB();
      }
      if (DatabaseProvider?.TrTDataProvider == null)
      {
        // Without a provider, the model is reset: syncORMToModel swaps the null record for an
        // empty one and copies its values.
        _dataTab = null;
        syncORMToModel();
        DataLoaded = false;
        return DataLoaded;
      }
      _dataTab = DatabaseProvider.TrTDataProvider.getPhaseWeekPlanByID(id);
      // Jetzt aus den TableAdapter-Objekten die Member-Daten aktualisieren
      syncORMToModel();
      if (_dataTab != null)
      {
        DataLoaded = true;
      }
      else
      {
        DataLoaded = false;
      }
      return DataLoaded;
    } // initFromDB

    // StartDate an den Montag einer Woche anpassen und letztes Datum der Woche im Modell setzen
    public bool initForDate(DateTime date)
    {
      DataLoaded = false;
      _needSave  = false;

      if (!DBSet)
      {
        initDB();
      }
      if (DatabaseProvider?.TrTDataProvider == null)
      {
        syncORMToModel();
        DataLoaded = false;
        return DataLoaded;
      }
      // Muss der Montag der Woche sein
      date = ModelTools.getFirstDayOfWeek(date);
      // Both bounds derive from the normalised date, so the query window starts at the week start
      // and ends at that week's last moment.
      DateTime endDate = ModelTools.getLastMomentOfWeek(date);
      // Vorgabe von StartDate und EndDate sorgt dafür, dass max. 1 Plan gefunden wird
      var plans = DatabaseProvider.TrTDataProvider.getPhaseWeekPlanPersonID(_personID, date, endDate);
      if ((plans != null) && (plans.Count > 0))
      {
        // If the query returns several plans, only the first is used.
        _dataTab = plans.First();
        DataLoaded = true;
      }
      // This runs even when nothing was found. It copies whatever _dataTab holds, which for the
      // date constructor is the fresh record, and it clears NeedSave.
      syncORMToModel();
      return DataLoaded;
    } // initForDate

    #region INotifyPropertyChanged Implementierung
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // The null-conditional call skips raising the event when no handler is attached.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion INotifyPropertyChanged Implementierung
  }
}
