/*
 * Abstract base for training data models that holds the factory, the shared common data and the
 * load state, and leaves syncing and persistence to subclasses. Assigning MFactory runs initDB,
 * which takes the factory's GlobalModel as the database provider.
 */
using System;

namespace ObraNex.MAT.Models
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public abstract class TrainingBaseDataModel : DBModelBase
    {
        private ModelFactory _mFactory;
        private TrainingCommonDataModel _commonDataModel;

        private bool _dBSet;
        private bool _dataLoaded;

        // ReSharper disable once InconsistentNaming
        private string _errorInfo = string.Empty;

        #region Base functions, must be implemented

        public abstract void syncORMToModel();
        public abstract void syncModelToORM();

        public abstract bool saveToDB();
        public abstract bool deleteFromDB();

        public abstract bool initFromDB(Guid id);

        #endregion


        #region Constructors

        protected TrainingBaseDataModel()
        {
        }

        #endregion


        #region Properties

        public ModelFactory MFactory
        {
            get => _mFactory;
            set
            {
                _mFactory = value;
                initDB();
            }
        }

        public TrainingCommonDataModel CommonDataModel
        {
            get => _commonDataModel;
            set => _commonDataModel = value;
        }

        public bool DBSet
        {
            get => _dBSet;
            set => _dBSet = value;
        }

        /// <summary>
        /// TerminModel.initFromDB sets this to whether the lookup found an entity.
        /// </summary>
        public bool DataLoaded
        {
            get => _dataLoaded;
            set => _dataLoaded = value;
        }

        public string ErrorInfo
        {
            get => _errorInfo;
            set => _errorInfo = value;
        }

        #endregion

        /// <summary>
        /// When the factory or its GlobalModel is null nothing changes, so an earlier provider and
        /// DBSet stay in place; otherwise DBSet becomes true only if the provider exposes a
        /// TrTDataProvider.
        /// </summary>
        protected void initDB()
        {
            if (_mFactory != null)
                if (_mFactory.GlobalModel != null)
                {
                    DatabaseProvider = _mFactory.GlobalModel;

                    _dBSet = DatabaseProvider?.TrTDataProvider != null;
                }
        }
    }
}
