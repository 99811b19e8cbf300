using ObraNex.Data.Interfaces;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Database model base class
    /// </summary>
    public class DBModelBase
    {
        /// <summary>
        /// Class attribute variables
        /// <list type="bullet">
        /// <item>
        /// <description><c>dataOk</c> indicates whether the model data is loaded correctly</description>
        /// </item>
        /// </list>
        /// </summary>
        private bool _dataOk;

        /// <summary>
        /// Initializes a new instance of the <see cref="DBModelBase"/> class.
        /// </summary>
        public DBModelBase()
        {
            // A new model counts as not loaded until a load sets DataOk.
            _dataOk = false;
        }

        /// <summary>
        /// Gets or sets database interface
        /// </summary>
        public IDatabaseProvider DatabaseProvider
        { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this model is loaded correctly.
        /// </summary>
        public bool DataOk
        {
            get
            {
                return _dataOk;
            }

            set
            {
                _dataOk = value;
            }
        }
    }
}
