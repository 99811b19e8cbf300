/*
 * Holds the results shown in a protocol view. These are the left and right texts, two Y-axis
 * labels, an X-axis label, the chart values with their tooltips, and a ResultsOk flag. The
 * properties are plain fields with no change notification.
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
    public class ProtocolViewResults
    {
        private bool _resultsOk;
        private string _verlaufLinksText = string.Empty;
        private string _verlaufRechtsText = string.Empty;
        private string _verlaufLabelYOben = string.Empty;
        private string _verlaufLabelYUnten = string.Empty;
        private string _xAchse = string.Empty;

        private ObservableCollection<double> _verlauf;
        private ObservableCollection<string> _toolTipText;

        /// <summary>
        /// The strings are already empty from their initializers; init repeats that and creates the
        /// two collections.
        /// </summary>
        public ProtocolViewResults()
        {
            init();
        }

        /// <summary>
        /// Private and called only by the constructor. Clearing results later means creating a new
        /// instance or setting each property.
        /// </summary>
        private void init()
        {
            _verlaufLinksText = string.Empty;
            _verlaufRechtsText = string.Empty;
            _verlaufLabelYUnten = string.Empty;
            _verlaufLabelYOben = string.Empty;
            _xAchse = string.Empty;
            _verlauf = new ObservableCollection<double>();
            _toolTipText = new ObservableCollection<string>();
            // Stays false until a caller marks the results as complete.
            _resultsOk = false;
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

        public string XAchse
        {
            get { return _xAchse; }
            set { _xAchse = value; }
        }

        public ObservableCollection<double> Verlauf
        {
            get { return _verlauf; }
            set { _verlauf = value; }
        }

        public ObservableCollection<string> ToolTipText
        {
            get { return _toolTipText; }
            set { _toolTipText = value; }
        }
    }
}
