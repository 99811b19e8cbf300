/*
 * Builds the points of one development curve for a chosen column, action and test from the athlete
 * profile model, and rebuilds them whenever any of the three selections changes. Update clears and
 * refills Points, refreshes ShowHint and then copies the same points into the second series of the
 * chart control received through LoadedCommand. UpdateViewHack first moves itself onto the UI
 * thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// An immutable date/value pair, one per index of the graph container's Datum and Development
    /// lists.
    /// </summary>
    public class TestDetailProfilDataPoint
    {
        public TestDetailProfilDataPoint(DateTime x, double y)
        {
            X = x;
            Y = y;
        }

        public DateTime X { get; }
        public double Y { get; }
    }

    public class TestDetailProfilViewModel : BindableBase
    {
        #region Felder

        private readonly AthletProfileModel _athletProfileModel;
        private ColumnViewModel _column;
        private ActionDisplayElement _action;
        private string _name;

        #endregion Felder


        #region Konstruktor

        public TestDetailProfilViewModel(AthletDataModel athletDataModel)
        {
            _athletProfileModel = new AthletProfileModel()
            {
                AthletDataM = athletDataModel,
            };
            _athletProfileModel.initModel();

            // The chart is only known once its view has loaded. Storing it and updating at once
            // draws points that were computed before the chart existed.
            LoadedCommand = new DelegateCommand<ChartControl>(x =>
            {
                _viewHack = x;
                UpdateViewHack();
            });
        }

        #endregion Konstruktor


        #region Methoden

        public void SelectColumn(ColumnViewModel column)
        {
            _column = column;
            Update();
        }

        public void SelectAction(ActionDisplayElement action)
        {
            _action = action;
            Update();
        }

        public void SelectTest(Guid testID)
        {
            _athletProfileModel.CurrentTestID = testID;
            Update();
        }

        private void Update()
        {
            Points.Clear();

            // Points stays empty until a column, an action and the current test's actions are all
            // present. Then ShowHint turns true and the chart series is emptied.
            if (_column != null && _action != null && _athletProfileModel.CurrentTestActions != null)
            {
                _athletProfileModel.CurrentDetailAction = _action.Action;
                // The selected action's own value is the 100 % scale, over the latest tests only.
                var container = _athletProfileModel.updateGraph(_column.ArrayDataIndex, _action.Action, _action.Action.ArrayData[_column.ArrayDataIndex], false);
                // Datum and Development are read by the same index. Development's count sets the
                // number of points, so Datum needs at least as many entries.
                for (int i = 0; i < container.Development.Count; i++)
                {
                    Points.Add(new TestDetailProfilDataPoint(container.Datum[i], container.Development[i]));
                }
                Name = _column.DiagrammSubTitle;
            }

            // ShowHint is computed from Points, so its change has to be raised by hand after every
            // rebuild.
            RaisePropertyChanged(nameof(ShowHint));
            UpdateViewHack();
        }

        private void UpdateViewHack()
        {
            // When called off the UI thread, the method re-enters itself through a blocking Invoke
            // and touches the chart only on the dispatcher thread.
            if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => UpdateViewHack());
                return;
            }

            // The method does nothing before the chart has loaded, or unless the diagram has
            // exactly two series. Only the second series (index 1) is replaced; the first is left
            // as it is.
            if (_viewHack?.Diagram?.Series == null || _viewHack.Diagram.Series.Count != 2)
                return;

            _viewHack.Diagram.Series[1].Points.Clear();
            _viewHack.Diagram.Series[1].Points.AddRange(Points.Select(x => new SeriesPoint(x.X, x.Y)));
        }

        #endregion Methoden


        #region Properties

        public string Name { get => _name; set => SetValue(ref _name, value); }

        public ObservableCollection<TestDetailProfilDataPoint> Points { get; } = new ObservableCollection<TestDetailProfilDataPoint>();

        public bool ShowHint => !Points.Any();

        public DelegateCommand<ChartControl> LoadedCommand { get; }
        private ChartControl _viewHack;

        #endregion Properties
    }
}
