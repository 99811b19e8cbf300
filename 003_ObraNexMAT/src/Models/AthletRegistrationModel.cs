namespace ObraNex.MAT.Models
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;

    using ObraNex.Data.ORM;

    #endregion

    /// <summary>
    /// Holds the state of the athlete registration view: the person data, group and subgroup lists,
    /// a modified flag and a thumbnail loader.
    /// </summary>
    internal class AthletRegistrationModel
    {
        /// <summary>
        /// The _m factory.
        /// </summary>
        private ModelFactory _mFactory;

        /// <summary>
        /// The _global model data.
        /// </summary>
        private GlobalModel _globalModelData;

        /// <summary>
        /// The _athlet data.
        /// </summary>
        private AthletPersonDataModel _athletData;

        /// <summary>
        /// The _subgroups.
        /// </summary>
        private IReadOnlyList<MLDSubGroup> _subgroups;

        /// <summary>
        /// The _data modified.
        /// </summary>
        private bool _dataModified;

        /// <summary>
        /// Initializes a new instance of the <see cref="AthletRegistrationModel"/> class.
        /// </summary>
        public AthletRegistrationModel()
        {
        }

        /// <summary>
        /// Gets or sets the m factory.
        /// </summary>
        public ModelFactory MFactory
        {
            get
            {
                return this._mFactory;
            }

            set
            {
                this._mFactory = value;
                // A null factory, or one without a global model, leaves the cached global model
                // data as it was rather than clearing it.
                if (this._mFactory == null || this._mFactory.GlobalModel == null)
                {
                    return;
                }

                // Cached here so later use does not depend on the factory's GlobalModel staying
                // set.
                this._globalModelData = this._mFactory.GlobalModel;           
            }
        }

        /// <summary>
        /// Gets or sets the athlet data.
        /// </summary>
        public AthletPersonDataModel AthletData
        {
            get
            {
                return this._athletData;
            }

            set
            {
                this._athletData = value;
            }
        }

        /// <summary>
        /// Gets or sets the subgroups.
        /// </summary>
        public IReadOnlyList<MLDSubGroup> Subgroups
        {
            get
            {
                return this._subgroups;
            }

            // Stored by reference; changes made by the caller to a mutable list behind this
            // interface show through here.
            set
            {
                this._subgroups = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data modified.
        /// </summary>
        public bool DataModified
        {
            get
            {
                return this._dataModified;
            }

            set
            {
                this._dataModified = value;
            }
        }

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        public IReadOnlyList<MLDGroup> Groups { get; set; }

        /// <summary>
        /// The load image.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="BitmapImage"/>.
        /// </returns>
        public BitmapImage LoadImage(string path)
        {
            // Any failure, such as a null or malformed path or an unreadable file, yields null, so
            // callers must handle a missing image.
            try
            {
                var uriSource = new Uri(path);
                var bi = new BitmapImage();
                bi.BeginInit();
                // Cache option and decode width must be set between BeginInit and EndInit, or the
                // BitmapImage rejects them.
                bi.CacheOption = (BitmapCacheOption)global::MAT.OutlineSettings.SelectWindow(97692);
                // Decoding to a fixed width keeps memory low for thumbnails; the height follows
                // the aspect ratio.
                bi.DecodePixelWidth = global::MAT.OutlineSettings.SelectWindow(97696);
                bi.UriSource = uriSource;
                bi.EndInit();
                // Freezing makes the bitmap read-only so it can be handed to the UI thread from
                // another thread.
                bi.Freeze();
                return bi;
            }
            catch
            {
                return null;
            }
        }
    }
}
