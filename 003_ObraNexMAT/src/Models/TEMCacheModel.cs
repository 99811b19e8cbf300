/*
 * Caches TrainingEinheitModel instances by their Guid, so each training unit is built or loaded
 * once and then shared. Every add, remove and lookup runs under one lock and creates the
 * dictionary on first use, so initCache is not required before them; initCache instead starts an
 * empty cache and pulls the shared common data from the factory. When both link tables,
 * ZielTELinks and Übungen, are set, lookups build new models from them; otherwise they load each
 * unit from the database. Optional flags pass adds and removals through to storage.
 */
using System;
using System.Collections.Generic;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Models
{
    public class TEMCacheModel
    {
        private ModelFactory _mFactory;
        private TrainingCommonDataModel _commonDataModel;

        private Dictionary<Guid, TrainingEinheitModel> _temCache;

        private readonly object _accessLock = new object();

        public TEMCacheModel()
        {
        }

        /// <summary>
        /// Replaces the dictionary, discarding every cached model; CommonDataModel is taken from
        /// the factory only when it is still unset and a factory is present, so MFactory should be
        /// assigned first.
        /// </summary>
        public void initCache()
        {
            _temCache = new Dictionary<Guid, TrainingEinheitModel>();

            if (_commonDataModel == null && _mFactory != null)
            {
                _commonDataModel = _mFactory.TrTCommonData;
            }
        }

        public ModelFactory MFactory
        {
            get => _mFactory;
            set => _mFactory = value;
        }

        public TrainingCommonDataModel CommonDataModel
        {
            get => _commonDataModel;
            set => _commonDataModel = value;
        }

        public Dictionary<Guid, TrainingEinheitModel> TemCache
        {
            get => _temCache;
            set => _temCache = value;
        }

        public Dictionary<Guid, Guid[]> ZielTELinks { get; set; }

        public Dictionary<Guid, UEbung[]> Übungen { get; set; }


        public void addTrainingEinheit(TrainingEinheitModel tem, bool inDB = false)
        {
            if (tem == null)
            {
                return;
            }

            lock (_accessLock)
            {
                if (_temCache == null)
                {
                    _temCache = new Dictionary<Guid, TrainingEinheitModel>();
                }

                // An existing entry with the same TEID is replaced by the new instance, so the
                // cache holds the latest object passed in.
                if (!_temCache.ContainsKey(tem.TEID))
                {
                    _temCache.Add(tem.TEID, tem);
                }
                else
                {
                    _temCache[tem.TEID] = tem;
                }

                // Saving happens while the lock is held, so other cache calls wait for the
                // database write.
                if (inDB)
                {
                    tem.saveToDB();
                }
            }
        }

        public void removeTrainingEinheit(TrainingEinheitModel tem, bool inDB = false)
        {
            if (tem == null)
            {
                return;
            }

            lock (_accessLock)
            {
                if (_temCache == null)
                {
                    _temCache = new Dictionary<Guid, TrainingEinheitModel>();
                }

                if (_temCache.ContainsKey(tem.TEID))
                {
                    _temCache.Remove(tem.TEID);
                }

                // The database delete runs even when the unit was not cached.
                if (inDB)
                {
                    tem.deleteFromDB();
                }
            }
        }

        public void removeTEByID(Guid id, bool inDB = false)
        {
            if (id == Guid.Empty)
            {
                return;
            }

            lock (_accessLock)
            {
                if (_temCache == null)
                {
                    _temCache = new Dictionary<Guid, TrainingEinheitModel>();
                }

                if (_temCache.ContainsKey(id))
                {
                    _temCache.Remove(id);
                }

                // Deletion by ID goes through the global data provider and is skipped without
                // notice when the factory, its GlobalModel or the provider is missing.
                if (inDB)
                {
                    if (_mFactory != null)
                    {
                        if (_mFactory.GlobalModel != null)
                        {
                            _mFactory.GlobalModel.TrTDataProvider?.removeTrainingseinheitByID(id);
                        }
                    }
                }
            }
        }

        public TrainingEinheitModel getTrainingEinheitModelById(Guid id)
        {
            if (id == Guid.Empty)
            {
                return null;
            }

            lock (_accessLock)
            {
                if (_temCache == null)
                {
                    _temCache = new Dictionary<Guid, TrainingEinheitModel>();
                }

                if (_temCache.ContainsKey(id))
                {
                    return _temCache[id];
                }

                // Without both link tables the model is loaded from the database and cached only
                // when initFromDB succeeds, so a failed load returns null and is tried again on
                // the next call.
                if (ZielTELinks == null || Übungen == null)
                {
                    var temTemp = new TrainingEinheitModel(_mFactory, _commonDataModel);
                    if (temTemp.initFromDB(id))
                    {
                        _temCache.Add(id, temTemp);
                    }
                    else
                    {
                        temTemp = null;
                    }
                    return temTemp;
                }

                // With both tables present the model is built from them and cached without any
                // success check.
                var tem = new TrainingEinheitModel(_mFactory, _commonDataModel, id, ZielTELinks, Übungen);
                _temCache.Add(id, tem);
                return tem;
            }
        }

        public TrainingEinheitModel getTrainingEinheitModelByTE(Trainingseinheit te)
        {
            if (te == null)
            {
                return null;
            }

            lock (_accessLock)
            {
                if (_temCache == null)
                {
                    _temCache = new Dictionary<Guid, TrainingEinheitModel>();
                }

                // A cached model wins over the passed entity, so a different Trainingseinheit
                // object with the same ID does not replace it.
                if (_temCache.ContainsKey(te.ID))
                {
                    return _temCache[te.ID];
                }

                var tem = new TrainingEinheitModel(_mFactory, _commonDataModel, te);
                _temCache.Add(te.ID, tem);
                return tem;
            }
        }
    }
}
