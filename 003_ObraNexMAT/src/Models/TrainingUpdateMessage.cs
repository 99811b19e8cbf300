/*
 * Defines the message sent with training-data update events. It carries who raised it
 * (MessageSource), what kind of change it reports (MessageContent), the athlete's Guid and a
 * payload. Data is typed object, so a reader must cast it to the type the sender stored.
 * TrainingUpdateEventArgs wraps one such message in an EventArgs.
 */
using ObraNex.Data;
using System;


namespace ObraNex.MAT.Models
{
    public class TrainingUpdateMessage
    {
        /// <summary>
        /// Members are numbered implicitly from 0 in order. The trailing names are aliases with the
        /// same values as their targets, so, for example, AddingNewApp and Termine both equal
        /// Termin and cannot be told apart once sent.
        /// </summary>
        public enum MessageSource
        {
            none, Termin, Trainingseinheit, Trainingsplan, Referenzplan, SollVorgaben, WochenVorgaben, SetUp, AthletData,
            AddingNewTE, AthletTrainingMainModel, AutoCommit, AutomatikSchalter, EditManualSV, EditPhases, ForceModelUpdate,
            KalenderOwner, PlanAutoCalculator, PlanWeekCalculator, PreferenceSelector, Professor, ProgressTracker, RefPlanCalculator,
            RefPlanSwapper, SollChangeDialog, SollMapping, SollNodeRetraining, TestModel, TrainingModel,
            Undefined = none, TrainingsEinheit = Trainingseinheit, Termine = Termin, Soll = SollVorgaben, AddingNewApp = Termin
        }
        /// <summary>
        /// Same scheme as the sources: Add and TerminAdded equal add, and Start equals start, so a
        /// receiver comparing against either name matches both.
        /// </summary>
        public enum MessageContent
        {
            none, add, delete, update, start, error, done,
            Stop, Close, CalculationAborted, EndCalculation, ForceUpdateAll, FullPlanUpdate, FullRefPlanUpdate, FullTestUpdate,
            FullWeekUpdate, ListUpdated, ModelChanged, RestrictedUpdateRequest, TerminOrderUpdated,
            Add = add, Start = start, TerminAdded = add
        }

        private MessageSource _source = MessageSource.none;
        private MessageContent _content = MessageContent.none;
        /// <summary>
        /// Guid.Empty means no athlete was given.
        /// </summary>
        private Guid _athlet = Guid.Empty;
        private object _data = null;

        /// <summary>
        /// The default message is none/none, with no athlete and no payload.
        /// </summary>
        public TrainingUpdateMessage()
        {
            _source = MessageSource.none;
            _content = MessageContent.none;
            _athlet = Guid.Empty;
            _data = null;
        }

        /// <summary>
        /// All four values are stored as given, so d can be null or any object.
        /// </summary>
        public TrainingUpdateMessage(MessageSource src, MessageContent cnt, Guid athletID, object d)
        {
            _source = src;
            _content = cnt;
            _athlet = athletID;
            _data = d;
        }

        public MessageSource Source
        {
            set
            {
                _source = value;
            }
            get
            {
                return _source;
            }
        }
        public MessageContent Content
        {
            set
            {
                _content = value;
            }
            get
            {
                return _content;
            }
        }

        public Guid Athlet
        {
            set
            {
                _athlet = value;
            }
            get
            {
                return _athlet;
            }
        }
        public object Data
        {
            set
            {
                _data = value;
            }
            get
            {
                return _data;
            }
        }

    }
    public class TrainingUpdateEventArgs : EventArgs
    {
        private TrainingUpdateMessage _message = null;

        /// <summary>
        /// Creates a default message, so Message is not null for args built this way.
        /// </summary>
        public TrainingUpdateEventArgs()
        {
            _message = new TrainingUpdateMessage();
        }

        /// <summary>
        /// Stores m as given, so Message may be null if the caller passes null.
        /// </summary>
        public TrainingUpdateEventArgs(TrainingUpdateMessage m)
        {
            _message = m;
        }
        public TrainingUpdateMessage Message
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
