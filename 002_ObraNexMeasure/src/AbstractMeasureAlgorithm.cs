/*
 * Base for measurement stages that each run their own worker thread and are wired into a graph: a
 * stage takes other stages as inputs through stream mappers and registers itself as their output.
 * A stage moves through an ordered state enum. CreateOutput marks it Configured, and DoStart
 * launches the operate thread. That thread calls init, loops doWork with a pause until the state
 * leaves Running or the exit flag is raised, then calls exit. Error, update and thread-stopped
 * events are raised on the thread pool.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using ObraNex.DataStreams;
using System.Configuration;
using ObraNex.Measure.Exceptions;

namespace ObraNex.Measure
{
    public abstract class AbstractMeasureAlgorithm
    {
        private bool _automaticStart = true;

        private bool _automaticRestart = false;

        private string _name = "";

        private Guid _id;

        public bool AutomaticStart {
            get { return _automaticStart; }
            set { _automaticStart = value; }
        }

        public bool AutomaticRestart {
            get { return _automaticRestart; }
            set { _automaticRestart = value; }
        }

        public String Name {
            get { return _name; }
            set { _name = value; }
        }

        public Guid Id {
            get { return _id; }
        }

        private long _defaultOutputDataStreamLength = 100;
        public long DefaultOutputDataStreamLength {
            get { return _defaultOutputDataStreamLength; }
            set {
                // Lengths below 100 are raised to 100, so 50 becomes 100; the constructor sets
                // 10000 through this setter.
                if (value < 100) value = 100;
                _defaultOutputDataStreamLength = value;
            }
        }

        /// <summary>
        /// Order matters because the code compares states with &lt;: Start needs at least
        /// Configured, and inputs may be added only while the state is below Starting.
        /// </summary>
        public enum AbstractMeasureAlgorithmStateEnum
        {
            None = 0,
            Created = 1,
            Configured = 2,
            Starting = 3,
            Running = 4,
            Stopped = 5,
            warning = 6,
            error = 7,
            Done = 8,
            terminated = 9
        }

        private AbstractMeasureAlgorithmStateEnum _state;
        public AbstractMeasureAlgorithmStateEnum State {
            get { return _state; }
            set { _state = value; }
        }


        private bool _sendUpdateEvents = false;
        public bool SendUpdateEvents {
            get { return _sendUpdateEvents; }
            set { _sendUpdateEvents = value; }
        }

        private long _updatePeriode = 100;
        protected long lastUpdateEvent = 0;
        public long UpdatePeriode {
            get { return _updatePeriode; }
            set {
                // A negative period is replaced by 1, so -5 gives 1.
                if (value < 0) value = 1;
                _updatePeriode = value;
            }
        }

        /// <summary>
        /// Created by Start; stop and Kill join it and may abort it.
        /// </summary>
        private Thread _operateThread;

        /// <summary>
        /// Maps each source stage to the mapper that picks its streams; there is one entry per
        /// source, so re-adding a source replaces its mapper.
        /// </summary>
        private Dictionary<AbstractMeasureAlgorithm, AbstractStreamMapper> _inputDataStreamDictionary = new Dictionary<AbstractMeasureAlgorithm, AbstractStreamMapper>();
        private List<DataStream> _inputDataStreamList = new List<DataStream>();
        public List<DataStream> InputDataStreamList {
            get {
                // Rebuilt on every get: for each source, the mapper reports how many streams it
                // yields and returns each one by index, appended in the dictionary's enumeration
                // order. Two sources with 2 and 1 streams give 3 entries.
                List<DataStream> inputDataStreamList = new List<DataStream>();
                foreach (KeyValuePair<AbstractMeasureAlgorithm, AbstractStreamMapper> kvpair in _inputDataStreamDictionary)
                {
                    for (int count = 0; count < kvpair.Value.GetInputCount(kvpair.Key);count++) {
                        inputDataStreamList.Add(kvpair.Value.GetInputStream(kvpair.Key, count));
                    }

                }
                _inputDataStreamList = inputDataStreamList;
                return inputDataStreamList;
            }
        }

        protected List<DataStream> _outputDataStreamList = new List<DataStream>();
        public List<DataStream> OutputDataStreamList {
            get {
                // Recreates the list if a subclass has set the field to null, so callers always
                // get a list.
                if (_outputDataStreamList == null) _outputDataStreamList = new List<DataStream>();
                return _outputDataStreamList;
            }
        }

        protected List<DataStream> _workingDataStreamList = new List<DataStream>();
        protected List<DataStream> WorkingDataStreamList {
            get {
                return _workingDataStreamList;
            }
        }


        /// <summary>
        /// Stages fed by this one, filled when they add this stage as an input.
        /// </summary>
        private List<AbstractMeasureAlgorithm> _outputMeasuremetAlgorithms = new List<AbstractMeasureAlgorithm>();


        public AbstractMeasureAlgorithm()
        {
            _name = this.GetType().Name;
            this.DefaultOutputDataStreamLength = 10000;
        }

        public AbstractMeasureAlgorithm AddInputMeasureAlgorithm(AbstractMeasureAlgorithm inputAbstractMeasureAlgorithm)
        {
            return AddInputMeasureAlgorithm(inputAbstractMeasureAlgorithm, new DefaultStreamMapper());
        }

        public AbstractMeasureAlgorithm AddInputMeasureAlgorithm(AbstractMeasureAlgorithm inputAbstractMeasurementAlgorithm, AbstractStreamMapper inputStreamMapper)
        {
            // Wiring is allowed only in None, Created or Configured; from Starting on it throws.
            if (_state < AbstractMeasureAlgorithmStateEnum.Starting) {
                _inputDataStreamDictionary[inputAbstractMeasurementAlgorithm] = inputStreamMapper;
                // Registers the reverse link so the source lists this stage as a child; repeated
                // adds append it again, while the dictionary keeps one entry.
                inputAbstractMeasurementAlgorithm.AddOutputMeasurementAlgorithm(this);
            }
            else
            {
                throw new ConfigurationErrorsException("wrong state");
            }

            // Returns this so calls can be chained.
            return this;
        }

        public void AddOutputMeasurementAlgorithm(AbstractMeasureAlgorithm abstractMeasurementAlgorithm)
        {
            _outputMeasuremetAlgorithms.Add(abstractMeasurementAlgorithm);
        }


        public List<AbstractMeasureAlgorithm> GetChildAbstractMeasurmentAlgorithms()
        {
            // Returns the internal list itself, so changes by the caller affect the stage.
            return _outputMeasuremetAlgorithms;
        }

        protected virtual void updateState()
        {
            // Only lifts None to Created; other states are left alone.
            if (_state == AbstractMeasureAlgorithmStateEnum.None)
            {
                _state = AbstractMeasureAlgorithmStateEnum.Created;
            }
        }

        public virtual void CreateOutput()
        {
            CreateOutput(DefaultOutputDataStreamLength);
        }

        public virtual void CreateOutput(long Length)
        {
            // The base version ignores Length and only marks the stage Configured, the minimum
            // state Start accepts.
            _state = AbstractMeasureAlgorithmStateEnum.Configured;
        }

        /// <summary>
        /// Restarts after stopping
        /// </summary>
        public virtual void DoStart()
        {
            // A running stage is stopped first so a fresh operate thread replaces the old one;
            // DoStop itself acts only on Running.
            if (_state == AbstractMeasureAlgorithmStateEnum.Running || _state == AbstractMeasureAlgorithmStateEnum.Starting) {
                DoStop();
            }
            if (_state < AbstractMeasureAlgorithmStateEnum.Configured) throw new ConfigurationErrorsException("Not correct intialized! Not able to start!");
            Start();
        }

        public virtual void DoStop() {
            // Only a Running stage is stopped; every other state returns without touching the
            // thread.
            if (_state == AbstractMeasureAlgorithmStateEnum.Stopped || _state == AbstractMeasureAlgorithmStateEnum.Done || _state == AbstractMeasureAlgorithmStateEnum.terminated) return;
            if (_state != AbstractMeasureAlgorithmStateEnum.Running) return;
            stop();
        }

        public void Terminate() {
            // Unlike DoStop, this calls stop in any state, and the stage ends at Stopped.
            stop();
        }


        public event EventHandler<ErrorEventArgs> ErrorEvent;
        protected void onErrorEvent(ErrorEventArgs args) {
            // Copying the delegate keeps a handler that is removed between the null check and the
            // call from causing a null call.
            var savecopy = ErrorEvent;
            if (savecopy != null) {
                try {
                    // Handlers run on the thread pool so the operate loop is not blocked; the try
                    // covers only scheduling, and handler exceptions end up in the task.
                    System.Threading.Tasks.Task.Run(() => savecopy(this, args));
                }catch (Exception ex) {
                    GlobalExceptionHandler.HandleException(this, ex);
                }
            }
        }

        public event EventHandler<UpdateEventArgs> UpdateEvent;
        protected void onUpdateEvent(UpdateEventArgs args) {
            var savecopy = UpdateEvent;
            if (savecopy != null) {
                try {
                    System.Threading.Tasks.Task.Run(() => savecopy(this, args));
                }
                catch (Exception ex) {
                    GlobalExceptionHandler.HandleException(this, ex);
                }
            }
        }


        /// <summary>
        /// Nonzero asks the operate loop to leave; stop raises it with Interlocked and Start resets
        /// it to 0.
        /// </summary>
        protected int _exitOperateThread = 0;

        public event EventHandler ThreadStoppedEvent;
        private void onThreadStoppedEvent() {
            var savecopy = ThreadStoppedEvent;
            if (savecopy != null)
            {
                try
                {
                    System.Threading.Tasks.Task.Run(() => savecopy(this, new EventArgs()));
                }
                catch (Exception ex)
                {
                    GlobalExceptionHandler.HandleException(this, ex);
                }
            }

        }


        protected abstract void doWork();


        protected long lastCall = 0;

        /// <summary>
        /// Pause in milliseconds after each doWork while Running; a negative value skips the pause.
        /// </summary>
        protected int _sleepTime = 30;

        protected long initTime = 0;


        protected virtual void init() {
            // Start must have set Starting. Otherwise the exception reaches operate's outer catch
            // and the thread ends without looping.
            if (_state != AbstractMeasureAlgorithmStateEnum.Starting)
                throw new InvalidOperationException();
            _state = AbstractMeasureAlgorithmStateEnum.Running;
            // Ticks are 100 ns units taken from DateTime.Now; lastCall starts equal to initTime.
            initTime = DateTime.Now.Ticks;
            lastCall = initTime;
        }

        protected virtual void exit() {
            // Only Running becomes Stopped, so a state set by stop or Kill is kept.
            if (_state == AbstractMeasureAlgorithmStateEnum.Running)
                _state = AbstractMeasureAlgorithmStateEnum.Stopped;
        }

        protected void Start()
        {
            if (_state < AbstractMeasureAlgorithmStateEnum.Configured)
            {
                throw new ConfigurationErrorsException("Not correct intialized! Not able to start!");
            }
            // Starting is the state init checks on the new thread.
            _state = AbstractMeasureAlgorithmStateEnum.Starting;
            _exitOperateThread = 0;
            _operateThread = new Thread(operate);
            // A background thread does not keep the process alive.
            _operateThread.IsBackground = true;
            _operateThread.Name = this.GetType().Name + "_Thread";
            _operateThread.Start();
        }

        DateTime _lastAutomaticRestart = DateTime.MinValue;
        protected void operate()
        {
            try
            {
                init();
                // The loop ends when stop raises the flag or anything moves the state off Running.
                while (_state == AbstractMeasureAlgorithmStateEnum.Running && _exitOperateThread == 0)
                {
                    try
                    {
                        doWork();
                        if (_sleepTime >= 0 && _state == AbstractMeasureAlgorithmStateEnum.Running)
                            Thread.Sleep(_sleepTime);
                    }
                    catch (Exception ex)
                    {
                        onErrorEvent(
                                    new ErrorEventArgs(
                                        ErrorEventArgs.EventErrorType.error,
                                        -1, String.Format("Schwerer Fehler in Thread {0}, versuche Neustart!\\nMessage: {1}\\nSource: {2}\\n",
                                        this.Name,
                                        ex.Message,
                                        ex.Source), this));
                        // After GlobalExceptionHandler has seen the wrapped exception, its
                        // ContinueRunning and RestartOperatingThread properties decide the next
                        // step. The thread either returns at once, skipping exit and the stopped
                        // event, or keeps looping, or also restarts.
                        DoWorkException doWorkException = new DoWorkException("Fehler in DoWork methode des Operate Thread (automatisches Start und Stop durchführen)", ex);
                        GlobalExceptionHandler.HandleException(this, doWorkException);
                        if (!doWorkException.ContinueRunning) return;
                        if (doWorkException.RestartOperatingThread)
                            if (_lastAutomaticRestart.AddMilliseconds(1000) < DateTime.Now)
                        {
                            (new Thread(
                                () =>
                                {
                                    try
                                    {
                                        DoStop();
                                        DoStart();
                                        // Recorded only after DoStart returns without throwing.
                                        _lastAutomaticRestart = DateTime.Now;
                                    }
                                    catch (Exception ex2)
                                    {
                                        GlobalExceptionHandler.HandleException(this, ex2);
                                    }
                                }
                                )).Start();
                        }

                    }
                }
                // Kill sets terminated, and skipping exit keeps that state.
                if (_state != AbstractMeasureAlgorithmStateEnum.terminated)
                    exit();
                onThreadStoppedEvent();
            }
            catch (Exception ex)
            {
                // Catches init failures and anything thrown outside the per-iteration catch.
                GlobalExceptionHandler.HandleException(this, new OperateThreadException("Fehler im Operate Thread", ex));
            }
        }

        protected void stop()
        {
            // Raising the flag lets the loop end at its next check; Interlocked makes the
            // increment atomic across threads.
            Interlocked.Increment(ref _exitOperateThread);
            if (_operateThread != null)
            {
                // The operate thread cannot join itself, so a call made from doWork only raises
                // the flag.
                if (Thread.CurrentThread != _operateThread)
                {
                    // Waits up to 300 ms, then aborts a thread that is still running.
                    _operateThread.Join(300);
                    if (_operateThread.ThreadState != ThreadState.Stopped)
                    {
                        _operateThread.Abort();
                    }
                }
            }
            // Stopped is set in every case, even if no thread was ever started.
            _state = AbstractMeasureAlgorithmStateEnum.Stopped;
        }

        public void Kill()
        {
            // Setting Stopped first ends the loop. After up to 1 s the thread is aborted if still
            // alive, and terminated tells operate to skip exit; other states are left as they are.
            if (_state == AbstractMeasureAlgorithmStateEnum.Running) {
                _state = AbstractMeasureAlgorithmStateEnum.Stopped;
                _operateThread.Join(1000);
                if (_operateThread.IsAlive)
                {
                    _operateThread.Abort();
                }
                _state = AbstractMeasureAlgorithmStateEnum.terminated;
            }
            
        }

    }




}
