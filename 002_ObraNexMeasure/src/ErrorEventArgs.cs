/*
 * Immutable argument for error events: a severity, an integer code, a message and an optional
 * extra object, all set only through the constructors.
 */
using System;
namespace ObraNex.Measure
{
	public class ErrorEventArgs : EventArgs
	{
        public enum EventErrorType
        {
            info = 0,
            warning = 1,
            error = 2
        }

        private EventErrorType _errorType;
        public EventErrorType ErrorType { get { return _errorType; } }

        private int _data;
		public int Data { get { return _data; } }

        private String _message;
        public String Message { get { return _message; } }

        private object _extra;
        public object Extra { get { return _extra; } }

        /// <summary>
        /// Defaults to info, code 0, an empty message and no extra object.
        /// </summary>
        public ErrorEventArgs()
        {
            _errorType = EventErrorType.info;
            _data = 0;
            _message = string.Empty;
            _extra = null;
        }
        public ErrorEventArgs(EventErrorType type, int data, String message)
        {
            _errorType = type;
            _data = data;
            _message = message;
            _extra = null;
        }
        /// <summary>
        /// The operate loop uses this form with error, code -1 and the failing stage as extra.
        /// </summary>
        public ErrorEventArgs(EventErrorType type, int data, String message, object extra)
        {
            _errorType = type;
            _data = data;
            _message = message;
            _extra = extra;
        }
		
	}
}
