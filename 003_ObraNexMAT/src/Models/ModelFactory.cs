using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Caches the models per athlete. Most per-athlete models are held only by weak reference, so
    /// the cache never keeps them alive; a model is reused only while some other reference holds
    /// it. Measure and test-description models are held strongly until removed.
    /// </summary>
    public class ModelFactory
    {
        private ConsoleReport _workLog = new ConsoleReport();
        private GlobalModel _globalModel = null;
        private MeasureModel _measureModel = null;
        private AthletCommonDataModel _athCommonDataModel = null;
        private TrainingCommonDataModel _trTCommonData = null;
        private TEMCacheModel _trTEMCache = null;

        /// <summary>
        /// Weak references let the garbage collector reclaim models that no view uses any more;
        /// dead entries are pruned lazily during lookups and in DeleteAthletFromCache.
        /// </summary>
        private readonly List<WeakReference<AthletDataModel>> _athletDataModelList = new List<WeakReference<AthletDataModel>>();
        private readonly List<WeakReference<AthletResultModel>> _athletResultModelList = new List<WeakReference<AthletResultModel>>();
        /// <summary>
        /// Strong references, unlike the lists above: entries stay until removeAthletMeasureModel
        /// is called.
        /// </summary>
        private readonly List<AthletMeasureModel> _athletMeasureModelList = new List<AthletMeasureModel>();
        private readonly List<TestDescriptionModel> _athletTestDescriptionModelList = new List<TestDescriptionModel>();
        private readonly List<WeakReference<AthletProfileModel>> _athletProfileModelList = new List<WeakReference<AthletProfileModel>>();
        private readonly List<WeakReference<AthletTrainingMainModel>> _athletTrainingMainModelList = new List<WeakReference<AthletTrainingMainModel>>();
        private readonly List<WeakReference<AthletTrainingDataModel>> _athletTrainingDataModelList = new List<WeakReference<AthletTrainingDataModel>>();
        private readonly List<WeakReference<AthletTermineModel>> _athletTermineModelList = new List<WeakReference<AthletTermineModel>>();

        public ModelFactory()
        {
        }

        // The edition: the group-planning build (Velvalor) plans groups, this one athletes.
#if Velvalor
        public bool IsAthlet => false;
        public bool IsGroupsTraining => true;
#else
        public bool IsAthlet => true;
        public bool IsGroupsTraining => false;
#endif

        /// <summary>
        /// May be called only once per factory; a second call throws. The factory is assigned
        /// before Init is awaited, so Init can already reach the factory.
        /// </summary>
        public async Task<GlobalModel> CreateGlobalModel()
        {
            if (_globalModel != null)
            {
                throw new InvalidOperationException("GlobalModel must be a singleton!");
            }

            _globalModel = new GlobalModel();
            _globalModel.Factory = this;
            await _globalModel.Init();

            return _globalModel;
        }
        /// <summary>
        /// Throws until CreateGlobalModel has run, so GetAthletDataModel fails before then, because
        /// it reads this property.
        /// </summary>
        public GlobalModel GlobalModel
        {
            get
            {
                if (_globalModel == null)
                {
                    throw new System.InvalidOperationException("GlobalModel not yet initialized");
                }
                return _globalModel;
            }
        }
        public MeasureModel MeasureModel
        {
            get
            {
                if (_measureModel == null)
                {
                    _measureModel = new MeasureModel();
                    _measureModel.Factory = this;
                }
                return _measureModel;
            }
        }
        public AthletCommonDataModel AthCommonDataModel
        {
            get
            {
                if (_athCommonDataModel == null)
                {
                    _athCommonDataModel = new AthletCommonDataModel();
                    _athCommonDataModel.Factory = this;
                }
                return _athCommonDataModel;
            }
        }
        public TrainingCommonDataModel TrTCommonData
        {
            get
            {
                if (_trTCommonData == null)
                {
                    _trTCommonData = new TrainingCommonDataModel();
                    _trTCommonData.Factory = this;
                }
                return _trTCommonData;
            }
        }
        /// <summary>
        /// The setter accepts null; the next get then builds and initialises a fresh cache.
        /// </summary>
        public TEMCacheModel TrTEMCache
        {
            get
            {
                if (_trTEMCache == null)
                {
                    _trTEMCache = new TEMCacheModel();
                    _trTEMCache.MFactory = this;
                    _trTEMCache.initCache();
                }
                return _trTEMCache;
            }
            set
            {
                _trTEMCache = value;
            }
        }
        public ConsoleReport WorkLog
        {
            get { return _workLog; }
            set { _workLog = value; }
        }
        /// <summary>
        /// Returns null when no live model has this id. The loop walks a copy of the list, so
        /// removing dead references from the real list during the loop cannot invalidate the
        /// iteration.
        /// </summary>
        public AthletDataModel GetExistingAthletDataModel(Guid athletID)
        {
            WeakReference<AthletDataModel>[] _athletDataModelListClone = _athletDataModelList.ToArray();

            for (int i = 0; i < _athletDataModelListClone.Length; i += 1)
            {
                WeakReference<AthletDataModel> weakReference = _athletDataModelListClone[i];

                if (weakReference.TryGetTarget(out var result))
                {
                    if (result.AthletId == athletID)
                    {
                        return result;
                    }
                }
                else
                {
                    _ = _athletDataModelList.Remove(weakReference);
                }
            }
            return null;
        }
        /// <summary>
        /// Get-or-create: at most one live data model per athlete id as long as callers go through
        /// this method.
        /// </summary>
        public AthletDataModel GetAthletDataModel(Guid athletID)
        {
            AthletDataModel athletDataModel = GetExistingAthletDataModel(athletID);
            if (athletDataModel != null)
            {
                return athletDataModel;
            }
            athletDataModel = new AthletDataModel
            {
                Factory = this,
                AthletPerson = new AthletPersonDataModel(),
                DatabaseProvider = GlobalModel,
                AthletId = athletID
            };
            _athletDataModelList.Add(new WeakReference<AthletDataModel>(athletDataModel));
            return athletDataModel;
        }

        [Obsolete("Zum entfernen alle Referenzen nullen")]
        public void removeAthletDataModel(AthletDataModel model)
        {
        }

        /// <summary>
        /// Same lookup as the data model, inlined. A new result model is linked to the shared data
        /// model for the same athlete.
        /// </summary>
        public AthletResultModel GetAthletResultModel(Guid athletID)
        {
            WeakReference<AthletResultModel>[] _athletResultModelListClone = _athletResultModelList.ToArray();

            for (int i = 0; i < _athletResultModelListClone.Length; i += 1)
            {
                WeakReference<AthletResultModel> weakReference = _athletResultModelListClone[i];

                if (weakReference.TryGetTarget(out var result))
                {
                    if (result.AthletID == athletID)
                    {
                        return result;
                    }
                }
                else
                {
                    _ = _athletResultModelList.Remove(weakReference);
                }
            }

            AthletResultModel athletResultModel = new AthletResultModel
            {
                Factory = this,
                AthletDataM = GetAthletDataModel(athletID)
            };

            _athletResultModelList.Add(new WeakReference<AthletResultModel>(athletResultModel));
            return athletResultModel;
        }
        [Obsolete("Zum entfernen alle Referenzen nullen")]
        public void removeAthletResultModel(AthletResultModel model)
        {
        }
        /// <summary>
        /// Each call adds a new model, even for an athlete that already has one;
        /// findAthletMeasureModelByAthletID then returns the earliest match in insertion order.
        /// </summary>
        public AthletMeasureModel getNewAthletMeasureModel()
        {
            AthletMeasureModel amodel = new AthletMeasureModel();
            amodel.Factory = this;
            amodel.MeasureModel = MeasureModel;
            _athletMeasureModelList.Add(amodel);
            return amodel;
        }

        public void removeAthletMeasureModel(AthletMeasureModel model)
        {
            _ = _athletMeasureModelList.Remove(model);
        }

        /// <summary>
        /// Returns the first match in insertion order, or null on an empty list or no match.
        /// </summary>
        public AthletMeasureModel findAthletMeasureModelByAthletID(Guid AthletID)
        {
            if (_athletMeasureModelList.Count < 1)
            {
                return null;
            }
            foreach (AthletMeasureModel amodel in _athletMeasureModelList)
            {
                if (amodel != null && amodel.AthletID == AthletID)
                {
                    return amodel;
                }
            }
            return null;
        }

        #region TestDescriptionModels
        /// <summary>
        /// No athlete id is set here; the caller must set it before findTestDescriptionByAthletId
        /// can match this model.
        /// </summary>
        public TestDescriptionModel getTestDescriptionModel()
        {
            TestDescriptionModel model = new TestDescriptionModel();
            model.Factory = this;
            _athletTestDescriptionModelList.Add(model);
            return model;
        }
        public TestDescriptionModel findTestDescriptionByAthletId(Guid AthletId)
        {
            if (_athletTestDescriptionModelList.Count < 1)
            {
                return null;
            }
            foreach (TestDescriptionModel model in _athletTestDescriptionModelList)
            {
                if (model != null)
                {
                    if (model.AthletId == AthletId)
                    {
                        return model;
                    }
                }
            }
            return null;
        }
        public void removeTestDescriptionModel(TestDescriptionModel model)
        {
            _ = _athletTestDescriptionModelList.Remove(model);
        }
        #endregion

        /// <summary>
        /// Data and result models are fetched or created first, so initModel already sees them
        /// attached.
        /// </summary>
        public AthletProfileModel GetAthletProfileModel(Guid athletID)
        {
            WeakReference<AthletProfileModel>[] _athletProfileModelListClone = _athletProfileModelList.ToArray();

            for (int i = 0; i < _athletProfileModelListClone.Length; i += 1)
            {
                WeakReference<AthletProfileModel> weakReference = _athletProfileModelListClone[i];

                if (weakReference.TryGetTarget(out var result))
                {
                    if (result.AthletID == athletID)
                    {
                        return result;
                    }
                }
                else
                {
                    _ = _athletProfileModelList.Remove(weakReference);
                }
            }

            AthletProfileModel athletProfileModel = new AthletProfileModel
            {
                Factory = this,
                AthletDataM = GetAthletDataModel(athletID),
                AthletResultM = GetAthletResultModel(athletID)
            };
            athletProfileModel.initModel();
            _athletProfileModelList.Add(new WeakReference<AthletProfileModel>(athletProfileModel));
            return athletProfileModel;
        }
        [Obsolete("Zum entfernen alle Referenzen nullen")]
        public void removeAthletProfileModel(AthletProfileModel model)
        {
        }
        #region AthleteTraining Models
        public AthletTrainingMainModel GetExistingAthletTrainingMainModel(Guid athletID)
        {
            WeakReference<AthletTrainingMainModel>[] _athletTrainingMainModelListClone = _athletTrainingMainModelList.ToArray();
            for (int i = 0; i < _athletTrainingMainModelListClone.Length; i += 1)
            {
                WeakReference<AthletTrainingMainModel> weakReference = _athletTrainingMainModelListClone[i];
                if (weakReference.TryGetTarget(out var result))
                {
                    if (result.AthletId == athletID)
                    {
                        return result;
                    }
                }
                else
                {
                    _ = _athletTrainingMainModelList.Remove(weakReference);
                }
            }
            return null;
        }
        /// <summary>
        /// subGroupID is used only when a new model is created; a cached model for the athlete is
        /// returned regardless of its subgroup. The common data and TEM cache are read from the
        /// fields, not the lazy properties, so they are null if those properties have never been
        /// read.
        /// </summary>
        public AthletTrainingMainModel GetAthletTrainingMainModel(Guid athletID, Guid subGroupID)
        {
            AthletTrainingMainModel athletTrainingMainModel = GetExistingAthletTrainingMainModel(athletID);
            if (athletTrainingMainModel != null)
            {
                return athletTrainingMainModel;
            }
            athletTrainingMainModel = new AthletTrainingMainModel
            {
                MFactory = this,
                CommonDataModel = _trTCommonData,
                TEMCache = _trTEMCache,
            };

            // The result of initModel is ignored; the model is cached whether or not
            // initialisation succeeded.
            bool flag = athletTrainingMainModel.initModel(athletID, subGroupID, DateTime.Now);

            _athletTrainingMainModelList.Add(new WeakReference<AthletTrainingMainModel>(athletTrainingMainModel));
            return athletTrainingMainModel;
        }
        [Obsolete("Zum entfernen alle Referenzen nullen")]
        public void removeAthletTrainingMainModel(AthletTrainingMainModel model)
        {
        }
        #endregion AthleteTraining Models

        #region AthleteTrainingData Model
        [Obsolete("Zum entfernen alle Referenzen nullen")]
        public void removeAthletTrainingDataModel(AthletTrainingDataModel model)
        {
        }
        public AthletTrainingDataModel GetExistingAthletTrainingDataModel(Guid athletID)
        {
            WeakReference<AthletTrainingDataModel>[] _athletTrainingDataModelListClone = _athletTrainingDataModelList.ToArray();
            for (int i = 0; i < _athletTrainingDataModelListClone.Length; i += 1)
            {
                WeakReference<AthletTrainingDataModel> weakReference = _athletTrainingDataModelListClone[i];
                if (weakReference.TryGetTarget(out var result))
                {
                    if (result.AthletId == athletID)
                    {
                        return result;
                    }
                }
                else
                {
                    _ = _athletTrainingDataModelList.Remove(weakReference);
                }
            }
            return null;
        }
        /// <summary>
        /// As with the training main model, subGroupID only affects new models, and the shared
        /// models are taken from the fields without lazy creation.
        /// </summary>
        public AthletTrainingDataModel GetAthletTrainingDataModel(Guid athletID, Guid subGroupID)
        {
            AthletTrainingDataModel athletTrainingDataModel = GetExistingAthletTrainingDataModel(athletID);
            if (athletTrainingDataModel != null)
            {
                return athletTrainingDataModel;
            }
            athletTrainingDataModel = new AthletTrainingDataModel
            {
                MFactory = this,
                TemCache = _trTEMCache,
                CommonDataModel = _trTCommonData,
            };

            athletTrainingDataModel.init(athletID, subGroupID);

            _athletTrainingDataModelList.Add(new WeakReference<AthletTrainingDataModel>(athletTrainingDataModel));
            return athletTrainingDataModel;
        }
        #endregion AthleteTraining Model
        [Obsolete("Zum entfernen alle Referenzen nullen")]
        public void removeAthletTermineModel(AthletTermineModel model)
        {
        }
        /// <summary>
        /// Passes the raw TEM cache field, which is null unless TrTEMCache has been read or set
        /// before.
        /// </summary>
        public AthletTermineModel GetAthletTermineModel(Guid athletID)
        {
            WeakReference<AthletTermineModel>[] _athletTermineModelListClone = _athletTermineModelList.ToArray();

            for (int i = 0; i < _athletTermineModelListClone.Length; i += 1)
            {
                WeakReference<AthletTermineModel> weakReference = _athletTermineModelListClone[i];

                if (weakReference.TryGetTarget(out var result))
                {
                    if (result.AthletId == athletID)
                    {
                        return result;
                    }
                }
                else
                {
                    _ = _athletTermineModelList.Remove(weakReference);
                }
            }

            AthletTermineModel athletTermineModel = new AthletTermineModel(this, _trTEMCache, athletID, GetAthletDataModel(athletID));

            _athletTermineModelList.Add(new WeakReference<AthletTermineModel>(athletTermineModel));
            return athletTermineModel;
        }

        /// <summary>
        /// Removes this athlete's entries from every weak-reference list, and dead references too.
        /// Measure and test-description models are left in place. Models still held elsewhere
        /// remain alive but are no longer found, so the next Get creates new ones.
        /// </summary>
        public void DeleteAthletFromCache(Guid athletID)
        {
            // Alle Map EIntraege loeschen
            _ = _athletDataModelList.RemoveAll((WeakReference<AthletDataModel> x) =>
            {
                if (x.TryGetTarget(out var result))
                {
                    return result.AthletId == athletID;
                }
                return true;
            });

            // Alle Results loeschen
            _ = _athletResultModelList.RemoveAll((WeakReference<AthletResultModel> x) =>
            {
                if (x.TryGetTarget(out var result))
                {
                    return result.AthletID == athletID;
                }
                return true;
            });

            // Alle Profile loeschen
            _ = _athletProfileModelList.RemoveAll((WeakReference<AthletProfileModel> x) =>
            {
                if (x.TryGetTarget(out var result))
                {
                    return result.AthletID == athletID;
                }
                return true;
            });

            // Alle TMs loeschen
#pragma warning disable CS0618 // Typ oder Element ist veraltet
            _ = _athletTrainingMainModelList.RemoveAll((WeakReference<AthletTrainingMainModel> x) =>
            {
                if (x.TryGetTarget(out var result))
                {
                    return result.AthletId == athletID;
                }
                return true;
            });
#pragma warning restore CS0618 // Typ oder Element ist veraltet

            // Alle TermineModels loeschen
            _ = _athletTermineModelList.RemoveAll((WeakReference<AthletTermineModel> x) =>
            {
                if (x.TryGetTarget(out var result))
                {
                    return result.AthletId == athletID;
                }
                return true;
            });

            // Alle TrainingDataModels loeschen
            _ = _athletTrainingDataModelList.RemoveAll((WeakReference<AthletTrainingDataModel> x) =>
            {
                if (x.TryGetTarget(out var result))
                {
                    return result.AthletId == athletID;
                }
                return true;
            });
        }
    }
}
