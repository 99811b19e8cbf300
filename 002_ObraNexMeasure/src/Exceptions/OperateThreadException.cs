/*
 * Driver exception type that keeps a message and an inner exception.
 */
using System;

namespace ObraNex.Measure.Exceptions
{
  public class OperateThreadException: DriverBaseException
  {
    public OperateThreadException( string msg, Exception innerException ) : base( msg, innerException )
    {
    }
  }
}
