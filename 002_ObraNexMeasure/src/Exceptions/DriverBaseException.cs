using System;


namespace ObraNex.Measure.Exceptions
{
	/// <summary>Base class for SPSLink driver excpetions</summary>
	public class DriverBaseException : Exception
	{
		/// <summary>
		/// There is no message-only constructor; a message is always passed with an inner
		/// exception.
		/// </summary>
		public DriverBaseException(){}	
		public DriverBaseException(string msg, Exception inner) : base(msg, inner){}	
	}
}
