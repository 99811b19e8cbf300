/*
 * Holds the texts, marker, dates, values and tooltips for one profile graph as plain settable
 * properties, with the constructor running init to set defaults. Datum is the only collection
 * created up front, and it has no setter, so callers fill it in place. Development and ToolTipText
 * stay null until a whole collection is assigned. None of the properties raise change
 * notifications; only the collections themselves report changes to their contents.
 */
using System;
using System.Collections.ObjectModel;

namespace ObraNex.MAT.ViewModels
{
  public class ProfileGraphContainer
  {
        #region Constructor

        private String _verlaufLinksText = string.Empty;
        private String _verlaufRechtsText = string.Empty;
        private String _verlaufLabelYOben = string.Empty;
        private String _verlaufLabelYUnten = string.Empty;
        private int _chartMarker = 0;
        private string _xAchse;
        /// <summary>
        /// Created once here and never replaced; init does not touch it, so dates added earlier
        /// survive a later init call.
        /// </summary>
        private ObservableCollection<DateTime> _Datum = new ObservableCollection<DateTime>();
        private ObservableCollection<double> _development;
        private ObservableCollection<string> _toolTipText;

        public ProfileGraphContainer()
        {
            this.init();
        }

        /// <summary>
        /// Resets the four texts to empty, ChartMarker to 0 and both value lists to null, while
        /// XAchse and Datum keep their current contents.
        /// </summary>
        public void init()
        {
            this._verlaufLabelYOben = string.Empty;
            this._verlaufLabelYUnten = string.Empty;
            this._verlaufLinksText = string.Empty;
            this._verlaufRechtsText = string.Empty;
            this._chartMarker = 0;
            this._development = null;
            this._toolTipText = null;
        }

    #endregion Constructor

    #region Public Functions

    public String VerlaufLinksText
    {
      get
      {
        return _verlaufLinksText;
      }
      set
      {
        _verlaufLinksText = value;
      }
    }

    public String VerlaufRechtsText
    {
      get
      {
        return _verlaufRechtsText;
      }
      set
      {
        _verlaufRechtsText = value;
      }
    }

    public String VerlaufLabelYOben
    {
      get
      {
        return _verlaufLabelYOben;
      }
      set
      {
        _verlaufLabelYOben = value;
      }
    }

    public String VerlaufLabelYUnten
    {
      get
      {
        return _verlaufLabelYUnten;
      }
      set
      {
        _verlaufLabelYUnten = value;
      }
    }

    public int ChartMarker
    {
      get
      {
        return _chartMarker;
      }
      set
      {
        _chartMarker = value;
      }
    }

    public string XAchse
    {
        get
        {
            return _xAchse;
        }
        set
        {
            _xAchse = value;
        }
    }

    public ObservableCollection<DateTime> Datum
    {
        get
        {
            return _Datum;
        }
    }

    /// <summary>
    /// Null after construction or init until a caller assigns a collection, so readers must check
    /// for null before indexing.
    /// </summary>
    public ObservableCollection<double> Development
    {
      get
      {
        return _development;
      }
      set
      {
        _development = value;
      }
    }

    /// <summary>
    /// Also null after init and assigned separately from Development, so nothing here keeps the two
    /// collections the same length.
    /// </summary>
    public ObservableCollection<string> ToolTipText
    {
      get
      {
        return _toolTipText;
      }
      set
      {
        _toolTipText = value;
      }
    }

    #endregion Public Functions

    }
}
