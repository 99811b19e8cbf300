/*
 * Base for measurement end points that adds a MeasureDoneEvent, raised on the thread pool once a
 * result is found.
 */
using System;
using System.Threading.Tasks;
using ObraNex.Measure.Exceptions;

namespace ObraNex.Measure.AbstractEndPoints
{
  public abstract class AbstractEndPoints : AbstractMeasureAlgorithm
  {
    protected AbstractEndPoints() : base()
    {
        
    }

    public event EventHandler<AbstractMeasureEventArgs> MeasureDoneEvent;

    protected void onMeasureDoneEvent( AbstractMeasureEventArgs args )
    {
      // The copy keeps the null check and the call on the same delegate. Task.Run lets the worker
      // continue without waiting for the subscribers.
      EventHandler<AbstractMeasureEventArgs> handler = MeasureDoneEvent;
      if( handler != null )
      {
        try
        {
          Task.Run(() => {
            handler(this, args);
          });
        }
        catch (Exception ex)
        {
          GlobalExceptionHandler.HandleException(this, ex);
        }
      }
    }
       
  }
}
