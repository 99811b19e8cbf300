/*
 * Holds the values a dosage view shows: reserve and load numbers, status flags, text labels for a
 * chart, a chart marker, a series of doubles and matching tooltip strings. The constructor runs
 * init(), which also resets everything for reuse. Properties are plain get/set with no change
 * notification, so a bound view sees new values only if it reads them again.
 */
using System.Collections.ObjectModel;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Every field has a defined start value once constructed, because the constructor delegates to
    /// init().
    /// </summary>
    public class DosisViewResults
    {
        private double _belastungsreserve;
        private bool _belastungActiv;
        private bool _resultsOk;
        private string _verlaufLinksText = string.Empty;
        private string _verlaufRechtsText = string.Empty;
        private string _verlaufLabelYOben = string.Empty;
        private string _verlaufLabelYUnten = string.Empty;
        private string _deltaWeight = string.Empty;
        private double _belastung = 0;
        /// <summary>
        /// The marker holds an int cast from SelectionEnum, so it must be cast back to
        /// SelectionEnum when compared.
        /// </summary>
        private int _chartMarker = (int)SelectionEnum.unknown;
        /// <summary>
        /// Left unassigned here because init() creates it, which keeps the collection non-null
        /// after construction.
        /// </summary>
        private ObservableCollection<double> _development;
        private ObservableCollection<string> _toolTipText;
        private string _dosisText = string.Empty;

        public DosisViewResults()
        {
            _belastungActiv = false;
            init();
        }



        /// <summary>
        /// Resets every field to its start value. The two collections are replaced with new empty
        /// instances rather than cleared, so anyone still holding the old collection keeps its old
        /// items and no longer sees changes.
        /// </summary>
        public void init()
        {
            _belastungsreserve = 0.0;
            _belastungActiv = false;
            _resultsOk = false;
            _verlaufLinksText = string.Empty;
            _verlaufRechtsText = string.Empty;
            _verlaufLabelYUnten = string.Empty;
            _verlaufLabelYOben = string.Empty;
            _deltaWeight = string.Empty;
            _belastung = 0;
            _chartMarker = (int)SelectionEnum.unknown;
            // Replacing rather than clearing means a view bound to the previous collection must
            // read Development again to see the empty series.
            _development = new ObservableCollection<double>();
            _toolTipText = new ObservableCollection<string>();
            _dosisText = string.Empty;
        }

        public double Belastungsreserve
        {
            get { return _belastungsreserve; }
            set { _belastungsreserve = value; }
        }

        public bool BelastungActiv
        {
            get { return _belastungActiv; }
            set { _belastungActiv = value; }
        }

        public bool ResultsOk
        {
            get { return _resultsOk; }
            set { _resultsOk = value; }
        }

        public string VerlaufLinksText
        {
            get { return _verlaufLinksText; }
            set { _verlaufLinksText = value; }
        }

        public string VerlaufRechtsText
        {
            get { return _verlaufRechtsText; }
            set { _verlaufRechtsText = value; }
        }

        public string VerlaufLabelYOben
        {
            get { return _verlaufLabelYOben; }
            set { _verlaufLabelYOben = value; }
        }

        public string VerlaufLabelYUnten
        {
            get { return _verlaufLabelYUnten; }
            set { _verlaufLabelYUnten = value; }
        }

        public string DeltaWeight
        {
            get { return _deltaWeight; }
            set { _deltaWeight = value; }
        }

        public double Belastung
        {
            get { return _belastung; }
            set { _belastung = value; }
        }

        /// <summary>
        /// Stores SelectionEnum values as int; reset puts it back to SelectionEnum.unknown.
        /// </summary>
        public int ChartMarker
        {
            get { return _chartMarker; }
            set { _chartMarker = value; }
        }

        /// <summary>
        /// The setter lets callers swap in a whole new series, and it also accepts null.
        /// </summary>
        public ObservableCollection<double> Development
        {
            get { return _development; }
            set { _development = value; }
        }

        /// <summary>
        /// Expected to run parallel to Development, one text per value, though nothing here
        /// enforces equal counts.
        /// </summary>
        public ObservableCollection<string> ToolTipText
        {
            get { return _toolTipText; }
            set { _toolTipText = value; }
        }

        public string DosisText
        {
            get { return _dosisText; }
            set { _dosisText = value; }
        }


    }

}
