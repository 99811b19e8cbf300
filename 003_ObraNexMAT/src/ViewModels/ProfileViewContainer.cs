/*
 * Holds the title, scale range and indicator lists for one profile view on top of DevExpress
 * BindableBase. Show is the only property routed through SetValue, so it alone raises
 * PropertyChanged, and it fires OnShow when it changes to true. The other properties are plain
 * fields without notification. The constructor runs init for defaults, and IsValid reports whether
 * indicator values have been supplied.
 */
using System;
using DevExpress.Mvvm;
using System.Collections.Generic;

namespace ObraNex.MAT.ViewModels
{
  public class ProfileViewContainer : BindableBase
  {
    #region Constructor
    private string _title = string.Empty;
    private double _scaleMax = 100.0;
    private double _scaleMin = 0.0;
    private string _scaleMaxText = string.Empty;
    private string _scaleMinText = string.Empty;
    private List<double> _indcatorValues = null;
    private List<string> _indicatorScaleTexts = null;
    private List<string> _indicatorToolTipTexts = null;
    private bool _show = false;

    public ProfileViewContainer()
    {
      this.init();
    }

    /// <summary>
    /// Restores the 0 to 100 scale, empty texts and null lists but leaves _show as it is, so a view
    /// already shown stays true and a later Show = true does not fire OnShow again.
    /// </summary>
    public void init ()
    {
      this._title = string.Empty;
      this._scaleMax = 100.0;
      this._scaleMin = 0.0;
      this._scaleMaxText = string.Empty;
      this._scaleMinText = string.Empty;

      this._indcatorValues = null;
      this._indicatorScaleTexts = null;
      this._indicatorToolTipTexts = null;
    }

    #endregion Constructor

    #region Public Functions
    public event Action OnShow;

    /// <summary>
    /// Wenn der Wert auf True gesetzt wird. Dann wird OnShow aufgerufen
    /// </summary>
    public bool Show
    {
      get
      {
        return _show;
      }
      set
      {
        // SetValue returns false when the value is unchanged, so setting true twice fires OnShow
        // once, and setting false only notifies the binding.
        if (this.SetValue(ref _show, value))
        {
          if (_show)
          {
            OnShow?.Invoke();
          }
        }
      }
    }

    public string Title
    {
      get
      {
        return _title;
      }
      set
      {
        _title = value;
      }
    }

    public double ScaleMax
    {
      get
      {
        return _scaleMax;
      }
      set
      {
        _scaleMax = value;
      }
    }

    public double ScaleMin
    {
      get
      {
        return _scaleMin;
      }
      set
      {
        _scaleMin = value;
      }
    }

    public string ScaleMaxText
    {
      get
      {
        return _scaleMaxText;
      }
      set
      {
        _scaleMaxText = value;
      }

    }

    public string ScaleMinText
    {
      get
      {
        return _scaleMinText;
      }
      set
      {
        _scaleMinText = value;
      }

    }

    /// <summary>
    /// May be null; IsValid depends only on this list, not on the scale or tooltip text lists.
    /// </summary>
    public List<double> IndicatorValues
    {
      get
      {
        return _indcatorValues;
      }
      set
      { 
        _indcatorValues = value;
      }
    }

    public List<string> IndicatorScaleTexts
    {
      get
      {
        return _indicatorScaleTexts;
      }
      set
      {
        _indicatorScaleTexts = value;
      }
    }

    public List<string> IndicatorToolTipTexts
    {
      get            
      {
        return _indicatorToolTipTexts;
      }
      set
      {
        _indicatorToolTipTexts = value;
      }
    }

    /// <summary>
    /// Checks for null only, so an empty list also counts as valid.
    /// </summary>
    public bool IsValid
    {
      get
      {
        return _indcatorValues != null;
      }
    }


    #endregion Public Functions

  }
}
