/*
 * Selectable row for choosing a person to export. It formats name and group from the wrapped
 * person record. The first time the row is selected, it loads that person's test dates through the
 * data provider and keeps them in TestDates.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.ORM;
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.ViewModels
{
    class ExportPersonViewModel : BindableBase
    {
        #region Fields

        readonly AthletPersonData _person;
        readonly IDBMATInterface _dataProvider;

        #endregion Fields

        #region Constructors

        public ExportPersonViewModel(AthletPersonData person, IDBMATInterface dataProvider)
        {
            _person = person;
            _dataProvider = dataProvider;
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            get => string.Format(Strings.ExportToCycViewModel_Name_Template, _person.FirstName, _person.LastName);
        }

        public string Group
        {
            // Joins group and subgroup with " / ", so group A and subgroup B give "A / B".
            get => _person.Group + " / " + _person.SubGroup;
        }

        public string LastTest
        {
            get => _person.LastTestDate;
        }

        bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Queries only when selecting and nothing is stored yet, so deselecting or
                // reselecting does not query again. A null result becomes an empty array, which
                // also counts as loaded.
                if (value && TestDates == null)
                {
                    var tests = _dataProvider.getMldTests(_person.AthleId, Guid.Empty, Guid.Empty, Properties.Settings.Default.MinDB, default, default);
                    TestDates = (tests ?? Enumerable.Empty<MldTest>()).Select(x => x.Datum).ToArray();
                }

                SetValue(ref _isSelected, value);
            }
        }

        internal IReadOnlyCollection<DateTime> TestDates { get; private set; }

        internal Guid ID => _person.AthleId;
        #endregion Properties
    }
}
