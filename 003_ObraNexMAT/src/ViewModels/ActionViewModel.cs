/*
 * Builds an editable list of one action's parameters for a test suite and writes the edited values
 * back to the database. ActionViewModel takes the suite's parameter indices from MldAction, wraps
 * each named one that has a database index in a ParameterViewModel, and seeds values from a
 * matching action among the optional target-value test actions. Save looks the action up again by
 * execution type and weight, then either saves a new action or updates the existing one, in both
 * cases through a 200-slot array indexed by DbIndex. ParameterViewModel reports itself dirty when
 * its value differs from the value it was initialized with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    public class ActionViewModel : BindableBase
    {
        private readonly IDBMATInterface _database;
        private readonly MldAction.ExecutionTypeEnum _ausfuehrung;
        private readonly int _value;

        public ActionViewModel(Guid testSuiteID, string name, IDBMATInterface database, MldAction.ExecutionTypeEnum ausfuehrung, int value, MldTestActions zielwertTestAction = null)
        {
            _database = database;
            _ausfuehrung = ausfuehrung;
            _value = value;
            Name = name;
            var indices = MldAction.Parameters[testSuiteID];
            // Each index x into MldAction.AllParameters serves as both the lookup key and the
            // ArrayDataIndex. Parameters with a blank name, or with a negative database index
            // (which gives a null DbIndex), are dropped.
            Parameters = indices.Select(x => new ParameterViewModel(MldAction.AllParameters[x].Name, MldAction.AllParameters[x].Unit, MldAction.AllParameters[x].DatabaseIndex, x))
                .Where(x => !string.IsNullOrWhiteSpace(x.Name) && x.DbIndex != null)
                .ToArray();
            // An action matches on execution type and on a weight within 0.01 of _value, so for
            // value 5 a weight of 5.004 matches and 5.02 does not. A null test-action object or
            // action list yields no match, and every parameter then stays null.
            var action = zielwertTestAction?.ActionList?.FirstOrDefault(x => x.Ausfuehrung == _ausfuehrung && Math.Abs(x.Weight - _value) < 0.01);
            if (action != null)
            {
                // Only offsets 20, 60, 100 and so on are read, one per 40-wide block of ArrayData.
                // A parameter whose ArrayDataIndex is not such an offset is never initialized
                // here.
                for (int i = 20; i < action.ArrayData.Length; i += 40)
                {
                    var parameterViewModel = Parameters.FirstOrDefault(x => x.ArrayDataIndex == i);
                    // A stored -1.0 leaves the parameter uninitialized, so both its value and its
                    // original value stay null and it is not dirty.
                    if (action.ArrayData[i] != -1.0)
                        parameterViewModel?.Initialize(action.ArrayData[i]);
                }
            }
        }

        /// <summary>
        /// A parameter that was never initialized but has since been given a value also counts as
        /// dirty.
        /// </summary>
        public bool IsDirty => Parameters.Any(x => x.IsDirty);

        public void Save(MldTest zielwertTest)
        {
            // The action is looked up again in the database rather than taken from construction
            // time, so an action inserted by an earlier Save is found and updated instead of being
            // inserted a second time.
            var testActions = _database.getTestListActions(new List<MldTest> { zielwertTest });
            var action = testActions?.FirstOrDefault()?.ActionList?.FirstOrDefault(x => x.Ausfuehrung == _ausfuehrung && Math.Abs(x.Weight - _value) < 0.01);
            if (action == null)
            {
                // A new action takes one value per p-column of the action row (200), indexed by
                // DbIndex.
                double?[] values = new double?[200];
                foreach (var parameter in Parameters.Where(x => x.DbIndex != null))
                {
                    // DbIndex must lie below 200 to fit the array; slots that no parameter uses
                    // stay null.
                    values[parameter.DbIndex.Value] = parameter.Value;
                }
                var result = _database.saveAction(
                                    new MldAction
                                    {
                                        ExecutedActionID = Guid.NewGuid(),
                                        Ausfuehrung = _ausfuehrung,
                                        Weight = _value,
                                        Gueltig = true,
                                    },
                                    zielwertTest, values, new long[2], null);
            }
            else
            {
                // An existing action is updated through the 200 p-columns the provider writes
                // (nulls included), again indexed by DbIndex and not by ArrayDataIndex.
                var values = new double?[200];
                // Only parameters in the target-value slots get a value.
                foreach (var parameter in Parameters.Where(x => x.ArrayDataIndex % 40 == 20))
                {
                    // Parameters whose value is null write null into their column.
                    values[parameter.DbIndex.Value] = parameter.Value;
                }
                _database.UpdateActionParameters(action.ExecutedActionID, values);
            }
        }

        public string Name { get; }
        public IReadOnlyCollection<ParameterViewModel> Parameters { get; }
    }

    public class ParameterViewModel : BindableBase
    {
        private double? _originalValue;
        private double? _value;

        public ParameterViewModel(string name, string unit, int dbIndex, int arrayDataIndex)
        {
            Name = name;
            Unit = unit;
            // A negative dbIndex becomes null, which makes ActionViewModel drop this parameter.
            DbIndex = dbIndex >= 0 ? dbIndex : (int?) null;
            ArrayDataIndex = arrayDataIndex;
        }

        /// <summary>
        /// The nullable values are compared exactly, and before Initialize both are null, so a
        /// fresh parameter is clean.
        /// </summary>
        public bool IsDirty => Value != _originalValue;
        public int? DbIndex { get; }
        public int ArrayDataIndex { get; }

        /// <summary>
        /// Setting both fields here makes a loaded value count as unchanged.
        /// </summary>
        public void Initialize(double value)
        {
            Value = value;
            _originalValue = value;
        }

        public string Name { get; }
        public string Unit { get; }
        public double? Value
        {
            get => _value;
            set
            {
                _value = value;
                // This asks WPF to re-query CanExecute on its commands, so command states that
                // depend on dirtiness are refreshed after each edit.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string NameAndUnit => Name + @" [" + Unit + @"]";

        /// <summary>
        /// Equality and the hash use Name only, so two parameters with the same name but different
        /// indices compare equal.
        /// </summary>
        protected bool Equals(ParameterViewModel other)
        {
            return string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((ParameterViewModel)obj);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public static bool operator ==(ParameterViewModel left, ParameterViewModel right)
        {
            // The static object.Equals handles nulls first and then calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(ParameterViewModel left, ParameterViewModel right)
        {
            return !Equals(left, right);
        }
    }
}
