/*
 * Event data carrying one exception, which subscribers can read and replace.
 */
using System;

namespace ObraNex.Measure.Exceptions
{
  public class ExceptionEventArgs: EventArgs
  {
    private Exception _thrownException;
    public ExceptionEventArgs(Exception ex)
    {
      _thrownException = ex;
    }

    public Exception ThrownException 
    { 
      get{
        return _thrownException;
       }
      set {
        _thrownException = value;
      }
    }

  }
}
