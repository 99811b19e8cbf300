/*
 * Holds the results shown in a risk view. These are a level with its text, an active flag and a
 * state number, plus the same chart texts, load value, marker, development values and tooltips as
 * CompassViewResults. Properties store values without change notification, so bindings see only
 * what they read. init resets every field and creates new chart collections; being public, it can
 * clear the object for reuse.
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
    public class RiscViewResults
    {
        private bool _resultsOk;
        private double _riscLevel;
        private string _riscLevelText;
        private bool _riscActiv;
        private int _riscState;


        //Data for Verlauf
        private string _verlaufLinksText;
        private string _verlaufRechtsText;
        private string _verlaufLabelYOben;
        private string _verlaufLabelYUnten;
        private double _belastung;
        private int _chartMarker;
        private ObservableCollection<double> _development;
        private ObservableCollection<string> _toolTipText;

        private string _riscText;

        /// <summary>
        /// init repeats these assignments. _riscLevel and _riscState get their start value of 0
        /// only from init.
        /// </summary>
        public RiscViewResults()
        {
            _riscLevelText = string.Empty;
            _riscActiv = false;
            _verlaufLinksText = string.Empty;
            _verlaufRechtsText = string.Empty;
            _verlaufLabelYOben = string.Empty;
            _verlaufLabelYUnten = string.Empty;
            _belastung = 0;
            _chartMarker = 0;
            _riscText = string.Empty;
            init();
        }

        /// <summary>
        /// New collections replace the old instances. Views bound to the old Development or
        /// ToolTipText keep the previous values until they read the properties again.
        /// </summary>
        public void init()
        {
            _riscLevel = 0;
            _riscLevelText = string.Empty;
            _riscActiv = false;
            _verlaufLinksText = string.Empty;
            _verlaufRechtsText = string.Empty;
            _verlaufLabelYUnten = string.Empty;
            _verlaufLabelYOben = string.Empty;
            _belastung = 0;
            _chartMarker = 0;
            _development = new ObservableCollection<double>();
            _toolTipText = new ObservableCollection<string>();
            _riscText = string.Empty;
            _riscState = 0;
            // Results count as not ready until a caller sets ResultsOk.
            _resultsOk = false;
        }
        public bool ResultsOk
        {
            get { return _resultsOk; }
            set { _resultsOk = value; }
        }
        public double RiscLevel
        {
            get { return _riscLevel; }
            set { _riscLevel = value; }
        }
        public string RiscLevelText
        {
            get { return _riscLevelText; }
            set { _riscLevelText = value; }
        }
        public bool RiscActiv
        {
            get { return _riscActiv; }
            set { _riscActiv = value; }
        }

        /// <summary>
        /// A plain int with no range check; init sets it to 0.
        /// </summary>
        public int RiscState
        {
            get { return _riscState; }
            set { _riscState = value; }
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
        /// Can be swapped whole through the setter, again without notification.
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

        public string RiscText
        {
            get { return _riscText; }
            set { _riscText = value; }
        }
    }
}
