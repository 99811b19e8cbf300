/*
 * Carries an event's severity (info, warning or error), a numeric parameter and a text message as
 * read-only values set through one of three constructors. The parameterless constructor gives an
 * info event with parameter 0 and an empty message.
 */
using SPSLink;
using System;

namespace ObraNex.Measure
{
    public class AbstractMeasureEventArgs : EventArgs
    {
        public enum AbstractMeasureEventType
        {
            info = 0,
            warning = 1,
            error = 2,
        }

        private AbstractMeasureEventType _eventType;
        private int _parameter;
        private string _message = String.Empty;

        public AbstractMeasureEventArgs()
        {
            _eventType = AbstractMeasureEventType.info;
            _parameter = 0;
            _message = String.Empty;
        }

        /// <summary>
        /// Leaves the parameter at 0 and the message at String.Empty from the field initialiser.
        /// </summary>
        public AbstractMeasureEventArgs(AbstractMeasureEventType type)
        {
            _eventType = type;
        }

        public AbstractMeasureEventArgs(AbstractMeasureEventType type, int param, string message)
        {
            _eventType= type;
            _parameter = param;
            _message = message;
        }

        public AbstractMeasureEventType EventType
        {
            get { return _eventType; }
        }

        /// <summary>
        /// numerischer Parameter, z.B Errorcode
        /// </summary>
        public int Parameter
        {
            get { return _parameter; }
        }

        /// <summary>
        /// Textmessage
        /// </summary>
        public string Message
        {
            get { return _message; }
        }
    }
}
