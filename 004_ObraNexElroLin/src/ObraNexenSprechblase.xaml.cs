/*
 * Drives a speech-bubble control in which each property's change callback pushes its value
 * straight onto a named child element. Text fills TextArea, Training turns the TrainingState
 * arrow, TrainingVisible shows or hides the training label and indicator together, and RiscState
 * selects which of five marker elements are visible. TestSuite is only stored and has no callback.
 * Because the callbacks run only when a value differs from the type default (null, 0, Visible, 0),
 * the children keep their markup state until such a value arrives.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.ElroLin
{
    /// <summary>
    /// Logik für ObraNexSprechblase.xaml
    /// </summary>
    public partial class ObraNexSprechblase : UserControl
    {
        /// <summary>
        /// Stores a string that defaults to empty and binds one-way unless a binding asks for
        /// two-way; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty TestSuiteProperty =
            DependencyProperty.Register("TestSuite", typeof(string), typeof(ObraNexSprechblase), new FrameworkPropertyMetadata(string.Empty) { BindsTwoWayByDefault = false });

        public string TestSuite
        {
            get { return (string)GetValue(TestSuiteProperty); }
            set { SetValue(TestSuiteProperty, value); }
        }

        /// <summary>
        /// The static constructor registers the remaining four properties, each with the callback
        /// that forwards its value to the children.
        /// </summary>
        static ObraNexSprechblase()
        {
            TextProperty = DependencyProperty.Register("Text",
                typeof(string),
                typeof(ObraNexSprechblase),
                new PropertyMetadata(TextPropertyChanged));

            TrainingProperty = DependencyProperty.Register("Training",
                typeof(double),
                typeof(ObraNexSprechblase),
                new PropertyMetadata(TrainingPropertyChanged));

            TrainingVisibleProperty = DependencyProperty.Register("TrainingVisible",
                typeof(Visibility),
                typeof(ObraNexSprechblase),
                new PropertyMetadata(TrainingVisiblePropertyChanged));

            RiscStateProperty = DependencyProperty.Register("RiscState",
                typeof(int),
                typeof(ObraNexSprechblase),
                new PropertyMetadata(RiscStatePropertyChanged));
        }

        public ObraNexSprechblase()
        {
            InitializeComponent();
        }

        private static readonly DependencyProperty TextProperty;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void TextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexSprechblase myBlase = sender as ObraNexSprechblase;
            string myText = (string)e.NewValue;

            myBlase.TextArea.Text = myText;
        }

        private static readonly DependencyProperty TrainingProperty;

        public double Training
        {
            get { return (double)GetValue(TrainingProperty); }
            set { SetValue(TrainingProperty, value); }
        }

        private static void TrainingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexSprechblase myBlase = sender as ObraNexSprechblase;
            double myTrainig = (double)e.NewValue;

            // The value is negated before it reaches the arrow, so a Training of 30 sets
            // ArrowAngle to -30.
            myBlase.TrainingState.ArrowAngle = -myTrainig;
        }

        private static readonly DependencyProperty TrainingVisibleProperty;

        public Visibility TrainingVisible
        {
            get { return (Visibility)GetValue(TrainingVisibleProperty); }
            set { SetValue(TrainingVisibleProperty, value); }
        }

        private static void TrainingVisiblePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexSprechblase myBlase = sender as ObraNexSprechblase;
            Visibility myTrainingVisible = (Visibility)e.NewValue;

            // The label and the indicator always share one visibility.
            myBlase.TrainingLabel.Visibility = myTrainingVisible;
            myBlase.TrainingState.Visibility = myTrainingVisible;
        }

        private static readonly DependencyProperty RiscStateProperty;

        public int RiscState
        {
            get { return (int)GetValue(RiscStateProperty); }
            set { SetValue(RiscStateProperty, value); }
        }

        /// <summary>
        /// Maps the state to marker visibility: 0, negatives and anything above 3 hide all five; 1
        /// shows Hacken alone; 2 shows Ruf2 and Punkt2; 3 shows Ruf1, Ruf2, Punkt1 and Punkt2 but
        /// not Hacken.
        /// </summary>
        private static void RiscStatePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexSprechblase myBlase = sender as ObraNexSprechblase;
            int myRisci = (int)e.NewValue;
            // Values above 3 are folded to -1 so they fall into the hide-all branch below; for
            // example, 7 hides every marker.
            if (myRisci > 3)
            {
                myRisci = -1;
            }
            if (myRisci <= 0)
            {
                myBlase.Hacken.Visibility = Visibility.Hidden;
                myBlase.Ruf1.Visibility = Visibility.Hidden;
                myBlase.Ruf2.Visibility = Visibility.Hidden;
                myBlase.Punkt1.Visibility = Visibility.Hidden;
                myBlase.Punkt2.Visibility = Visibility.Hidden;
            }

            // Each branch sets all five elements, so the outcome does not depend on the previous
            // state.
            if (myRisci == 1)
            {
                myBlase.Hacken.Visibility = Visibility.Visible;
                myBlase.Ruf1.Visibility = Visibility.Hidden;
                myBlase.Ruf2.Visibility = Visibility.Hidden;
                myBlase.Punkt1.Visibility = Visibility.Hidden;
                myBlase.Punkt2.Visibility = Visibility.Hidden;
            }

            if (myRisci == 2)
            {
                myBlase.Hacken.Visibility = Visibility.Hidden;
                myBlase.Ruf1.Visibility = Visibility.Hidden;
                myBlase.Ruf2.Visibility = Visibility.Visible;
                myBlase.Punkt1.Visibility = Visibility.Hidden;
                myBlase.Punkt2.Visibility = Visibility.Visible;
            }

            if (myRisci == 3)
            {
                myBlase.Hacken.Visibility = Visibility.Hidden;
                myBlase.Ruf1.Visibility = Visibility.Visible;
                myBlase.Ruf2.Visibility = Visibility.Visible;
                myBlase.Punkt1.Visibility = Visibility.Visible;
                myBlase.Punkt2.Visibility = Visibility.Visible;
            }
        }
    }
}
