/*
 * Holds the results shown in a compass view. These are the texts and axis labels for a development
 * chart with its values and tooltips, the training distribution, an endurance value and two
 * selection flags. It is a plain object without change notification, so a view sees updates only
 * when it rereads the properties or when the collections raise their own events. init returns
 * every field to its start state and, being public, can be called again to clear the results for
 * reuse.
 */
using System.Collections.ObjectModel;
using ObraNex.MAT.Models;
using DevExpress.Mvvm;
using System.Windows;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;
using DevExpress.Xpf.Grid;
using ObraNex.ElroLin;

namespace ObraNex.MAT.ViewModels
{
    public class CompassViewResults
    {
        private bool _effektivierungChecked;
        private bool _entwicklungChecked;
        private bool _resultsOk;


        //Data for Verlauf
        private string _verlaufLinksText;
        private string _verlaufRechtsText;
        private string _verlaufLabelYOben;
        private string _verlaufLabelYUnten;
        private double _belastung;
        private int _chartMarker;
        private ObservableCollection<double> _development;
        private ObservableCollection<string> _toolTipText;

        private string _compassText;

        //Data for TrainingBalance
        private ObservableCollection<TrainingDistributionResult> _distribution;
        private double _ausdauer;

        /// <summary>
        /// The assignments here have no lasting effect, since init assigns every one of these
        /// fields again.
        /// </summary>
        public CompassViewResults()
        {
            _effektivierungChecked = true;
            _verlaufLinksText = string.Empty;
            _verlaufRechtsText = string.Empty;
            _verlaufLabelYOben = string.Empty;
            _verlaufLabelYUnten = string.Empty;
            _chartMarker = 0;
            _compassText = string.Empty;
            init();
        }

        public void init()
        {
            _verlaufLinksText = string.Empty;
            _verlaufRechtsText = string.Empty;
            _verlaufLabelYUnten = string.Empty;
            _verlaufLabelYOben = string.Empty;
            _belastung = 0;
            _chartMarker = 0;
            // New collections replace the old ones. A view still bound to the previous instances
            // keeps showing their contents until it reads Development, ToolTipText and
            // Distribution again.
            _development = new ObservableCollection<double>();
            _toolTipText = new ObservableCollection<string>();

            _distribution = new ObservableCollection<TrainingDistributionResult>();
            _ausdauer = 0;
            _compassText = string.Empty;
            _effektivierungChecked = true;
            // Derived from the line above, so after init Effektivierung is checked and Entwicklung
            // is not.
            _entwicklungChecked = _effektivierungChecked == false;
            // Results count as not ready until a caller sets ResultsOk after filling them.
            _resultsOk = false;
        }

        /// <summary>
        /// The two flags are stored separately, and setting one does not clear the other. Callers
        /// that need them to stay opposite must set both.
        /// </summary>
        public bool EffektivierungChecked
        {
            get { return _effektivierungChecked; }
            set { _effektivierungChecked = value; }
        }
        public bool EntwicklungChecked
        {
            get { return _entwicklungChecked; }
            set { _entwicklungChecked = value; }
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


        public double Belastung
        {
            get { return _belastung; }
            set { _belastung = value; }
        }

        public int ChartMarker
        {
            get { return _chartMarker; }
            set { _chartMarker = value; }
        }

        /// <summary>
        /// The whole collection can be swapped through the setter, which also goes unnoticed by
        /// bindings.
        /// </summary>
        public ObservableCollection<double> Development
        {
            get { return _development; }
            set { _development = value; }
        }

        public ObservableCollection<string> ToolTipText
        {
            get { return _toolTipText; }
            set { _toolTipText = value; }
        }

        public string CompassText
        {
            get { return _compassText; }
            set { _compassText = value; }
        }

     

        public ObservableCollection<TrainingDistributionResult> Distribution
        {
            get { return _distribution; }
            set { _distribution = value; }
        }

        public double Ausdauer
        {
            get { return _ausdauer; }
            set { _ausdauer = value; }
        }
    }
}
