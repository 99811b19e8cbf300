/*
 * Static event hub: HandleException wraps an exception and raises GlobalException synchronously
 * for all subscribers.
 */
using System;

namespace ObraNex.Measure.Exceptions
{
  public static class GlobalExceptionHandler
  {
    public static event EventHandler<ExceptionEventArgs> GlobalException;

    private static void onGlobalException( object sender, ExceptionEventArgs ex )
    {
      // Nothing happens when there are no subscribers, so the exception is dropped.
      if( GlobalException != null )
      {
        GlobalException( sender, ex );
      }
    }

    public static void HandleException( object sender, Exception ex )
    {
      onGlobalException( sender, new ExceptionEventArgs( ex ) );
    }
  }
}
