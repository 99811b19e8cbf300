/*
 * Carries one update notification: its type, a select value, a stream position and optional int,
 * double and object payloads. All properties are read-only, so the constructor fixes every value.
 * The shorter constructors set unused numeric payloads to zero and ObjectData to null.
 */
using System;


namespace ObraNex.Measure
{
    public class UpdateEventArgs : System.EventArgs
    {
        /// <summary>
        /// PortSyncFailedButRetry is a separate type from TimeEvent and DataEvent, so handlers can
        /// tell a retried sync failure apart from data and time updates.
        /// </summary>
        public enum UpdateEventType
        {
            TimeEvent = 0,
            DataEvent = 1,
            PortSyncFailedButRetry = 2,
        }
        private int _select;
        private UpdateEventType _eventType;
        private int _intData;
        private double _doubleData;
        private long _eventPos;
        private object _objectData;
        

        /// <summary>
        /// With no arguments, the result is a TimeEvent at position 0 with select 0 and empty
        /// payloads.
        /// </summary>
        public UpdateEventArgs()
        {
            _eventType = UpdateEventType.TimeEvent;
            _select = 0;
            _eventPos = 0;
            _intData = 0;
            _doubleData = 0.0;
            _objectData = null;
        }
        public UpdateEventArgs(UpdateEventType eventType, int select, long pos)
        {
            _eventType = eventType;
            _select = select;
            _eventPos = pos;
            _intData = 0;
            _doubleData = 0.0;
            _objectData = null;
        }
           /// <summary>
           /// Sets only the int payload; DoubleData stays 0.0 and ObjectData null.
           /// </summary>
           public UpdateEventArgs(UpdateEventType eventType, int select, long pos, int iData)
        {
            _eventType = eventType;
            _select = select;
            _eventPos = pos;
            _intData = iData;
            _doubleData = 0.0;
            _objectData = null;
        }
           /// <summary>
           /// The only constructor that sets the double and object payloads; all other constructors
           /// leave them at 0.0 and null.
           /// </summary>
           public UpdateEventArgs(UpdateEventType eventType, int select, long pos, int iData , double dData, object oData)
           {
               _eventType = eventType;
               _select = select;
               _eventPos = pos;
               _intData = iData;
               _doubleData = dData;
               _objectData = oData;
           }
        public int Select
        {
            get { return _select; }
        }
        public UpdateEventType EventType
        {
            get { return _eventType; }
        }
        public int IntData
        {
            get { return _intData; }
        }
        public double DoubleData
        {
            get { return _doubleData; }
        }
        public long EventPos
        {
            get { return _eventPos; }
        }

        public object ObjectData
        {
            get { return _objectData; }
        }
    }
}
