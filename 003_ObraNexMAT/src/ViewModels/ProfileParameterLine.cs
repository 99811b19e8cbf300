/*
 * Carries an index, a display name and a description for one profile parameter as plain
 * properties, with no validation or change notification.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
  public class ProfileParameterLine
  {
    #region Constructor
    private int _index;
    private string _displayName;
    private string _description;

    /// <summary>
    /// Leaves Index at 0 and both strings null until they are set.
    /// </summary>
    public ProfileParameterLine()
    {
    }

    public int Index
    {
      get
      {
        return _index;
      }
      set
      {
        _index = value;
      }
    }

    public string DisplayName
    {
      get
      {
        return _displayName;
      }
      set
      {        
        _displayName = value;
      }
    }

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
      }
    }


    #endregion Constructor
  }
}
