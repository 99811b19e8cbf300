/*
 * Positions an indicator from the relative forces of a CenterOfPreasureViewModel assigned through
 * CopData. When CopData is replaced, the change callback moves the PropertyChanged subscription
 * from the old view model to the new one. From then on, every property change on that view model,
 * whatever its name, recomputes the indicator on the dispatcher thread. Too little force data
 * hides the indicator; otherwise HorizontalPosition and VerticalPosition are set from the first
 * two relative forces.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Controls
{
    /// <summary>
    /// Interaktionslogik für MessButton.xaml
    /// </summary>
    internal partial class MessButton : UserControl
    {
        public MessButton()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CopDataProperty =
            DependencyProperty.Register("CopData", typeof(CenterOfPreasureViewModel), typeof(MessButton), new PropertyMetadata(null, OnCOPDataChanged));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(MessButton), new PropertyMetadata(null));

        public static readonly DependencyProperty HorizontalPositionProperty =
            DependencyProperty.Register("HorizontalPosition", typeof(double), typeof(MessButton), new PropertyMetadata(0d));

        public static readonly DependencyProperty VerticalPositionProperty =
            DependencyProperty.Register("VerticalPosition", typeof(double), typeof(MessButton), new PropertyMetadata(0d));

        /// <summary>
        /// Defaults to false, so the indicator stays hidden until the first change with at least
        /// two relative forces.
        /// </summary>
        public static readonly DependencyProperty IsIndicatorVisibleProperty =
            DependencyProperty.Register("IsIndicatorVisible", typeof(bool), typeof(MessButton), new PropertyMetadata(false));

        public CenterOfPreasureViewModel CopData
        {
            get { return (CenterOfPreasureViewModel)GetValue(CopDataProperty); }
            set { SetValue(CopDataProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public double HorizontalPosition
        {
            get { return (double)GetValue(HorizontalPositionProperty); }
            set { SetValue(HorizontalPositionProperty, value); }
        }

        public double VerticalPosition
        {
            get { return (double)GetValue(VerticalPositionProperty); }
            set { SetValue(VerticalPositionProperty, value); }
        }

        public bool IsIndicatorVisible
        {
            get { return (bool)GetValue(IsIndicatorVisibleProperty); }
            set { SetValue(IsIndicatorVisibleProperty, value); }
        }

        /// <summary>
        /// The old view model is unsubscribed before the new one is subscribed; otherwise a
        /// replaced view model would keep moving this control and keep it referenced through the
        /// handler.
        /// </summary>
        private static void OnCOPDataChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is MessButton view)
            {
                if (dependencyPropertyChangedEventArgs.OldValue is CenterOfPreasureViewModel oldData)
                { oldData.PropertyChanged -= view.OnPropertyChanged; }
            }

            if (dependencyObject is MessButton view2)
            {
                if (dependencyPropertyChangedEventArgs.NewValue is CenterOfPreasureViewModel newData)
                { newData.PropertyChanged += view2.OnPropertyChanged; }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // A sender of another type, a null CopCurveData, a null RelativForces array or fewer
            // than two entries all hide the indicator instead of reading past the data.
            if (!(sender is CenterOfPreasureViewModel data) || data.CopCurveData?.RelativForces == null || data.CopCurveData.RelativForces.Length < 2)
            {
                Dispatcher.Invoke(() => IsIndicatorVisible = false);
                return;
            }

            // Invoke runs the update on the control's dispatcher and makes the calling thread wait
            // until it is done.
            Dispatcher.Invoke(() =>
            {
                IsIndicatorVisible = true;
                // A relative force of 0.5 maps to the centre; for example 0.3 gives (0.5 - 0.3) *
                // 55 = 11 horizontally and (0.5 - 0.3) * 200 = 40 vertically, so forces from 0 to
                // 1 span +27.5 to -27.5 and +100 to -100.
                HorizontalPosition = (0.5 - data.CopCurveData.RelativForces[0]) * 55;
                VerticalPosition = ((0.5 - data.CopCurveData.RelativForces[1]) * 200);
            });
        }
    }
}
