/*
 * Defines the message passed with measurement events. MeasureMessage names the sending stage, what
 * happened and an optional text. MeasureModelEventArgs pairs such a message with the measurement
 * algorithm involved, so a handler can read both from one EventArgs object.
 */
using ObraNex.Measure;
using System;

namespace ObraNex.MAT.Models
{
    public class MeasureMessage
    {
        /// <summary>
        /// Every member has an explicit number, so the numeric values do not depend on the order of
        /// the members.
        /// </summary>
        public enum MessageSourceEnum
        {
            none = 0,
            init = 1,
            device = 2,
            reset = 3, 
            COP = 4,
            Gewicht = 5,
            Last = 6,
            SprungScan = 7,
            SprungCalc = 8,
            AthletMeasureViewModel = 9
        }
        public enum MessageContentEnum
        {
            ok = 0,
            update = 1,
            Start = 2,
            DoneOk = 3,
            DoneError = 4,
            iterrupted = 5,
            Error = 6,
            Triggered = 7,
            modifiedMeasured = 8,
            modifedData = 9,
            jumpFailed = 10
        }
        private MessageSourceEnum _messageSource; // Sender der Nachricht
        private MessageContentEnum _messageContent; //Nachricht
        private string _messageText = string.Empty;  //Nachrichtentext

        /// <summary>
        /// The default message is none/ok with an empty text.
        /// </summary>
        public MeasureMessage()
        {
            _messageSource = MessageSourceEnum.none;
            _messageContent = MessageContentEnum.ok;
            _messageText = string.Empty;
        }
        /// <summary>
        /// Stores the arguments as given, so text can be null here, unlike with the default
        /// constructor.
        /// </summary>
        public MeasureMessage(MessageSourceEnum type, MessageContentEnum message, string text)
        {
            _messageSource = type;
            _messageContent = message;
            _messageText = text;
        }

        public MessageSourceEnum MessageSource
        {
            set
            {
                _messageSource = value;
            }
            get
            {
                return _messageSource;
            }
        }
        public MessageContentEnum MessageContent
        {
            set
            {
                _messageContent = value;
            }
            get
            {
                return _messageContent;
            }
        }
        public string MessageText
        {
            set
            {
                _messageText = value;
            }
            get
            {
                return _messageText;
            }
        }

    }

    public class MeasureModelEventArgs : EventArgs
    {
        private AbstractMeasureAlgorithm _algorithm = null;
        private MeasureMessage _message = null;

        /// <summary>
        /// Leaves Algorithm null but creates a default message, so Message is not null for args
        /// built this way.
        /// </summary>
        public MeasureModelEventArgs()
        {
            _algorithm = null;
            _message = new MeasureMessage();
        }
        /// <summary>
        /// Both arguments are stored as given and may be null.
        /// </summary>
        public MeasureModelEventArgs(AbstractMeasureAlgorithm algorithm, MeasureMessage message)
        {
            _algorithm = algorithm;
            _message = message;
        }

        public AbstractMeasureAlgorithm Algorithm
        {
            set
            {
                _algorithm = value;
            }
            get
            {
                return _algorithm;
            }
        }

        public MeasureMessage Message
        {
            set
            {
                _message = value;
            }
            get
            {
                return _message;
            }
        }
    }
}
