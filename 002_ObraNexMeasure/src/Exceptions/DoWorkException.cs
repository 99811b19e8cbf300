using System;

namespace ObraNex.Measure.Exceptions
{
    /// <summary>Runtime exception thrown bye running thread. For internal use only.</summary>
    public class DoWorkException : DriverBaseException
    {
       /***
        * Internal use only
        ***/
        private bool _continueRunning = true;
        /// <summary>
        /// Both flags start true and may be changed on the instance before it is thrown.
        /// </summary>
        private bool _restartOperatingThread=true;
       /***
        * public constructors
        ***/
        public DoWorkException(string msg, Exception exception) : base(msg, exception){}
 
        public bool RestartOperatingThread
        {
          get { return _restartOperatingThread; }
          set { _restartOperatingThread = value; }
        }

        public bool ContinueRunning
        {
          get { return _continueRunning; }
          set { _continueRunning = value; }
        }
    }
}
