/*
 * Turns a collection of numeric weights into percentage shares shown as slider rows. The control
 * owns one view model and makes it the data context of mainGrid. Setting initValues copies the
 * weights into that view model, and setting ValueName copies the labels; either one then rebuilds
 * the rows. The rebuild normalises the weights to percentages in Results and fills SliderList with
 * one labelled item per weight. ResultValues is a separate property, and each change to it raises
 * the bubbling DataChanged event.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.ElroLin
{
    /// <summary>
    /// Logik für ObraNexDistributionInput.xaml
    /// </summary>
    public partial class ObraNexDistributionInput : UserControl
    {
        public ObraNexDistributionInput()
        {
            InitializeComponent();
            // The view model exists only from here on, so property callbacks fired while
            // InitializeComponent runs find it null.
            viewModel = new ObraNexDistributionInputViewModel();
            this.mainGrid.DataContext = viewModel;
        }

        private ObraNexDistributionInputViewModel viewModel;

        /// <summary>
        /// One row of the list, holding its zero-based position, its percentage text and its label;
        /// ValueText starts as a bare "%" and Description as empty until the view model fills them.
        /// </summary>
        public class SliderItem 
        {
            public SliderItem()
            { }

            private int _index;
            private string _valueText = "%";
            private string _description = string.Empty;

            public int Index
            {
                get { return _index; }
                set { _index = value; }
            }

            public string ValueText 
            {
                get { return _valueText; }
                set { _valueText = value; }
            }

            public string Description
            { 
                get { return _description; }
                set { _description = value; }
            }
        }

        public static readonly DependencyProperty initValuesProperty =
            DependencyProperty.Register("initValues", typeof(ObservableCollection<double>), typeof(ObraNexDistributionInput), new PropertyMetadata(initValuesPropertyChanged));

        public ObservableCollection<double> initValues
        {
            get { return (ObservableCollection<double>)GetValue(initValuesProperty); }
            set { SetValue(initValuesProperty, value); }
        }

        private static void initValuesPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexDistributionInput diagram = sender as ObraNexDistributionInput;
            if (diagram == null)
                return;

            // Without a view model, one is created and bound here, but the new weights and labels
            // are not copied into it in this call.
            if (diagram.viewModel == null)
            {
                diagram.viewModel = new ObraNexDistributionInputViewModel();
                diagram.mainGrid.DataContext = diagram.viewModel;
                return;
            }

            diagram.viewModel.Description = diagram.ValueName;
            // The collection is shared, not copied, so later edits to its items are visible to the
            // view model; those edits do not raise this callback, and only a new collection
            // instance does.
            diagram.viewModel.SliderValues = diagram.initValues;
            diagram.viewModel.updateAll();
        }

        public static readonly DependencyProperty ValueNameProperty =
            DependencyProperty.Register("ValueName", typeof(string[]), typeof(ObraNexDistributionInput), new PropertyMetadata(ValueNamePropertyChanged));

        public string[] ValueName
        {
            get { return (string[])GetValue(ValueNameProperty); }
            set { SetValue(ValueNameProperty, value); }
        }

        private static void ValueNamePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexDistributionInput diagram = sender as ObraNexDistributionInput;
            // With no view model yet the labels are ignored; otherwise the rows are rebuilt from
            // the weights already held plus the new labels.
            if (diagram == null || diagram.viewModel == null)
                return;

            diagram.viewModel.Description = diagram.ValueName;
            diagram.viewModel.updateAll();
        }

        public static readonly DependencyProperty ResultValuesProperty =
            DependencyProperty.Register("ResultValues", typeof(double[]), typeof(ObraNexDistributionInput), new PropertyMetadata(ResultValuesPropertyChanged));

        public double[] ResultValues
        {
            get { return (double[])GetValue(ResultValuesProperty); }
            set { SetValue(ResultValuesProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the stored array reference changes, so writing the same array
        /// again raises no DataChanged.
        /// </summary>
        private static void ResultValuesPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexDistributionInput diagram = sender as ObraNexDistributionInput;
            if (diagram == null)
            { return; }

            diagram.OnDataChanged();
        }

        public static readonly RoutedEvent DataChangedEvent = EventManager.RegisterRoutedEvent(
            "DataChanged",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(ObraNexDistributionInput));

        public event RoutedEventHandler DataChanged
        {
            add { this.AddHandler(DataChangedEvent, value); }
            remove { this.RemoveHandler(DataChangedEvent, value); }
        }

        private void OnDataChanged() 
        {
            RoutedEventArgs routedEventArgs = new RoutedEventArgs();
            routedEventArgs.RoutedEvent = ObraNexDistributionInput.DataChangedEvent;
            routedEventArgs.Source = this;
            this.RaiseEvent(routedEventArgs);
        }
    }


    public class ObraNexDistributionInputViewModel : ViewModelBase
    {
        private ObservableCollection<double> _sliderValues;
        private string[] _description;
        private double[] _results;
        private ObservableCollection<ObraNexDistributionInput.SliderItem> _sliderList;

        public ObservableCollection<double> SliderValues 
        {
            get 
            { return _sliderValues; }
            set
            {
                SetValue(ref _sliderValues, value, () => this.SliderValues);
            }
        }
        
        public string[] Description 
        { 
            get 
            { return _description; }
            set
            {
                SetValue(ref _description, value, () => this.Description);
            }
        }
        
        public double[] Results 
        {
            get 
            { return _results; }
            set
            {
                SetValue(ref _results, value, () => this.Results);
            }
        }
        
        public ObservableCollection<ObraNexDistributionInput.SliderItem> SliderList 
        {
            get { return _sliderList; }
            set
            {
                SetValue(ref _sliderList, value, () => this.SliderList);
            }
        }

        #region Commands

        public void updateAll()
        {
            this.initValues();
        }

        /// <summary>
        /// Rebuilds every row from scratch on each call. For example, weights 1, 1, 2 sum to 4 and
        /// give 25, 25 and 50, shown as "25%", "25%" and "50%"; weights 1 and 2 give 33.3 and 66.7,
        /// shown rounded as "33%" and "67%".
        /// </summary>
        private void initValues()
        {
            // The list is replaced before the empty check, so null or empty weights leave an empty
            // list while Results keeps its previous array.
            SliderList = new ObservableCollection<ObraNexDistributionInput.SliderItem>();
            if (_sliderValues == null || _sliderValues.Count < 1)
            { return; }
            ObraNexDistributionInput.SliderItem mySliderItem = null;
            double[] myNewSliderValues = new double[_sliderValues.Count];
            double mySum = _sliderValues.Sum();
            // A zero sum would divide by zero; dividing by double.MaxValue instead makes all-zero
            // weights give 0 in every row.
            if (mySum == 0)
            {
                mySum = double.MaxValue;
            }
            for(int i = 0; i < _sliderValues.Count; i++)
            {
                mySliderItem = new ObraNexDistributionInput.SliderItem();
                mySliderItem.Index = i;
                myNewSliderValues[i] = (_sliderValues[i] / mySum) * 100;
                mySliderItem.ValueText = string.Format("{0:F0}%", myNewSliderValues[i]);
                // Labels are matched by position, and a missing or too short label array falls
                // back to the 1-based row number, so row 0 is labelled "1".
                if (_description != null && _description.Length > i)
                {
                    mySliderItem.Description = _description[i];
                }
                else
                {
                    mySliderItem.Description = string.Format("{0}", i + 1);
                }
                SliderList.Add(mySliderItem);
            }
            
            // A fresh array is built on each call, so SetValue sees a new reference and notifies
            // Results.
            Results = myNewSliderValues;
            // SliderList is announced once more after its items are added, so property bindings
            // re-read the filled list.
            RaisePropertyChanged(() => this.SliderList);
        }

        
        /// <summary>
        /// The Command attribute lets the DevExpress view model expose this method as a command; it
        /// recomputes everything exactly as updateAll does.
        /// </summary>
        [Command]
        public void SliderChanged()
        {
            this.initValues();
        }
        
        #endregion
    }
}
