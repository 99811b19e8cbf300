/*
 * Runs one measurement session on an SPSLinkMeasureProvider taken from the factory's global model.
 * startMeasureChain opens the devices, builds and starts the chain, subscribes to the provider's
 * algorithm events and waits for samples to arrive; stopMeasureChain closes the provider again.
 * Once the provider is running, DoWeigthMeasure, DoMaximumForceMeasure and DoJumpMeasure each
 * first end the other measurements through stopAllMeasure, then start their own algorithm and keep
 * the caller's callback in a field. The event handlers turn algorithm update and done events into
 * calls on those callbacks. Error and warning events are raised on pool threads and written to the
 * global error logger, and most public methods also store their outcome in LastError.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using ObraNex.Measure;
using static ObraNex.Measure.AbstractEndPoints.Gewichtmess;
using static ObraNex.Measure.AbstractEndPoints.JumpScanAlgorithm;
using ObraNex.DataStreams;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// startLock and stopLock are static, so they are shared by every instance. The weight, jump
    /// and error locks are per instance and only order calls on the same model.
    /// </summary>
    public class MeasureModel
    {
        /// <summary>
        /// startMeasureChain reads GlobalModel.MeasureProvider through this field, and
        /// saveErrorMessage uses it to log. While it is null, starting returns noMeasureProvider
        /// and log messages are dropped.
        /// </summary>
        private ModelFactory _factory = null;
        /// <summary>
        /// The value none means "not known yet". startMeasureChain and stopMeasureChain reset it to
        /// none, a successful start sets running, and an error event sets error. The CurrentState
        /// getter resolves none lazily.
        /// </summary>
        private StateEnum _currentState = StateEnum.none;

        /// <summary>
        /// Setting the factory only stores it. No provider is fetched until startMeasureChain runs.
        /// </summary>
        public ModelFactory Factory
        {
            get { return _factory; }
            set
            {
                _factory = value;
            }
        }

        #region Mesurement States
        public enum StateEnum
        {
            none,
            running,
            error
        }

        /// <summary>
        /// Fallback returned by SampleRate whenever no frequency can be read from the sum
        /// algorithm's streams. The getter overwrites the field on every read.
        /// </summary>
        private double _sampleRate = 98672;

        /// <summary>
        /// Written only by startMeasureChain: false when a running chain is torn down at start, and
        /// true once at least 10 samples have arrived. stopMeasureChain leaves it unchanged.
        /// </summary>
        private bool _running = false;
        private ResultEnum _lastError = ResultEnum.ok;

        /// <summary>
        /// Set through CopCB and invoked by CenterOfPreasureAlgorithm_UpdateEvent. While it is
        /// null, CoP updates are not forwarded.
        /// </summary>
        private COPCallBack _copCB = null;

        /// <summary>
        /// Null until startMeasureChain copies it from the factory. The public methods check it and
        /// return noMeasureProvider or do nothing while it is null. stopMeasureChain does not clear
        /// it.
        /// </summary>
        SPSLinkMeasureProvider measureProvider = null;
        public MeasureModel()
        {
        }

        /// <summary>
        /// The last five members are aliases that share the value of an earlier member; for example
        /// done equals ok and fail_measurementNotAlive equals noData. A comparison or a switch case
        /// cannot tell an alias from its original.
        /// </summary>
        public enum ResultEnum
        {
            ok,
            noMeasureProvider,
            noDevices,
            cantOpenDevices,
            cantInitMeasureChain,
            noData,
            ResetError,
            EndPointError,
            fail_measurementAlreadyRunning,
            done = ok,
            fail_hardwareIsUnknown = noDevices,
            fail_platformLostConnection = cantOpenDevices,
            fail_internalError_startMeasureChainFailed = cantInitMeasureChain,
            fail_measurementNotAlive = noData
        }

        /// <summary>
        /// Resolved lazily. When the cached state is none and a provider exists, testRunning is
        /// asked once, and running or error is cached. Later reads return the cached value until
        /// start or stop resets it to none. Without a provider the state stays none.
        /// </summary>
        public StateEnum CurrentState
        {
            get
            {
                if (_currentState == StateEnum.none)
                {
                    if (measureProvider == null)
                    {
                        _currentState = StateEnum.none;
                    }
                    else
                    {
                        if (measureProvider.testRunning())
                        {
                            _currentState = StateEnum.running;
                        }
                        else
                        {
                            _currentState = StateEnum.error;
                        }
                    }
                }
                return _currentState;
            }
        }
		
        /// <summary>
        /// Reflects only what startMeasureChain last decided. It is not refreshed from the
        /// provider.
        /// </summary>
        public bool Running
        {
            get
            {
                return _running;
            }
        }

        public ResultEnum LastError
        {
            get
            {
                return _lastError;
            }
        }

        /// <summary>
        /// Write-only. Assign null to stop CoP data from being forwarded.
        /// </summary>
        public COPCallBack CopCB
        {
            set
            {
                _copCB = value;
            }
        }



        #endregion

        #region Measurement Control

        /// <summary>
        /// Holds the last value read by AcquiredSamples. It carries no state of its own.
        /// </summary>
        private long _acquiredSamples = 0;
        /// <summary>
        /// Asks the provider for its operated sample count on every read, and returns 0 while there
        /// is no provider.
        /// </summary>
        public long AcquiredSamples
        {
            get
            {
                if (measureProvider != null)
                {
                    _acquiredSamples = measureProvider.getOperatedSamples();
                }
                else
                {
                    _acquiredSamples = 0;
                }
                return _acquiredSamples;
            }
        }

        /// <summary>
        /// Uses the frequency of the first output stream of the sum algorithm. If the provider, the
        /// algorithm or its stream list is missing, or the list is empty, the getter returns 98672.
        /// </summary>
        public double SampleRate
        {
            get
            {
                if (measureProvider != null)
                {
                    if (measureProvider.SumAlgorithm != null)
                    {
                        if (measureProvider.SumAlgorithm.OutputDataStreamList != null)
                        {
                            if (measureProvider.SumAlgorithm.OutputDataStreamList.Count > 0)
                            {
                                _sampleRate = measureProvider.SumAlgorithm.OutputDataStreamList[0].Frequenz;
                            }
                            else
                            {
                                _sampleRate = 98672;
                            }
                        }
                        else
                        {
                            _sampleRate = 98672;
                        }
                    }
                    else
                    {
                        _sampleRate = 98672;
                    }
                }
                else
                {
                    _sampleRate = 98672;
                }
                return _sampleRate;
            }
        }

        //Alle Messungen angehalten?
        //Verbinde EventErrorHandler mit allen Messungen.
        //Starte Messcyclus
        public MeasureModel.ResultEnum startMeasureChain()
        {
            // Clearing the reset flag means a new chain needs a fresh DoTara. Clearing the cached
            // state makes CurrentState ask the provider again.
            _resetDone = false;
            _currentState = StateEnum.none;
            if (_factory == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }

            // The provider is fetched again on every start, so this reference follows whatever the
            // global model holds at that moment.
            measureProvider = _factory.GlobalModel.MeasureProvider;
            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }

            SPSLinkMeasureProvider.MeasureProviderError result;

            // Holding startLock serialises starts across all instances. Stopping happens inside
            // the lock, so the lock order is startLock and then stopLock.
            lock (startLock)
            {
                // A chain that is already running is torn down first. The running flag is cleared,
                // the active algorithms are ended, and the provider is closed through
                // stopMeasureChain, with a warning logged for each step. The provider state is
                // then read again by the checks that follow.
                if (measureProvider.CurrentMeasureProviderState == SPSLinkMeasureProvider.MeasureProviderState.running)
                {
                    _running = false;
                    saveErrorMessage(false, Strings.MeasureModel_MeasuringStoppingBecauseOfError);
                    stopAllMeasure();

                    saveErrorMessage(false, Strings.MeasureModel_MeasuringStopped);
                    stopMeasureChain();
                }


                // Every path that tries to open the hardware needs the provider to be in
                // none. Any other state that is not running falls through to
                // cantInitMeasureChain.
                if (measureProvider.CurrentMeasureProviderState == SPSLinkMeasureProvider.MeasureProviderState.none)
                {
                    // Only a provider in state none reaches the device-opening path. A provider
                    // that is still running after the teardown is handled after this block.
                    int loops = 0;



                    // Starting from noDevices makes the loop body run at least once. The loop
                    // allows up to 5 attempts. noDevices and cantOpenDevices return at once. Any
                    // other non-ok result logs a warning with the attempt number and retries.
                    // Example: two other errors and then ok gives loops 3 and two warnings.
                    result = SPSLinkMeasureProvider.MeasureProviderError.noDevices;
                    while ((loops < 5) && (result != SPSLinkMeasureProvider.MeasureProviderError.ok))
                    {
                        result = measureProvider.getAndOpenSPSLinkDevices();
                        loops++;
                        if (result == SPSLinkMeasureProvider.MeasureProviderError.noDevices)
                        {
                            _lastError = ResultEnum.noDevices;
                            saveErrorMessage(false, Strings.MeasureModel_NoDeviceFound);
                            return (_lastError);
                        }
                        if (result == SPSLinkMeasureProvider.MeasureProviderError.cantOpenDevices)
                        {
                            _lastError = ResultEnum.cantOpenDevices;
                            saveErrorMessage(false, Strings.MeasureModel_CannotOpenDevice);
                            return (_lastError);
                        }
                        if (result != SPSLinkMeasureProvider.MeasureProviderError.ok)
                        {
                            saveErrorMessage(false, string.Format(Strings.MeasureModel_OpeningDevice, loops, result));
                        }
                    }

                    // If all five attempts give other errors, result is not ok and the method
                    // returns cantOpenDevices.
                    if ((result == SPSLinkMeasureProvider.MeasureProviderError.ok) && (measureProvider.CurrentMeasureProviderState == SPSLinkMeasureProvider.MeasureProviderState.devsOpen)) //kann auch nach der Schleife noch in "CurrentState" sein
                    {
                        //Konfiguration Laden
                        if (measureProvider.buildMeasureChain())
                        {
                            // Events are subscribed only after the chain is built, because
                            // registerEvents reads the algorithm properties of the provider.
                            // registerEvents returns true whenever a provider is set.
                            if (registerEvents())
                            {
                                //Start Measurement
                                if (measureProvider.startMeasureChain())
                                {

                                    // This blocks the calling thread while holding startLock: up
                                    // to three sleeps of 500 ms, about 1.5 s, until at least 10
                                    // samples are counted.
                                    loops = 0;
                                    while ((loops < 3) && (measureProvider.getOperatedSamples() < 10))
                                    {
                                        loops++;
                                        Thread.Sleep(500);
                                    }
                                    // Running is set if the sample count reached 10 within the
                                    // three waits. Otherwise the chain is left open and noData is
                                    // returned.
                                    _running = measureProvider.getOperatedSamples() >= 10;
                                    if (_running)
                                    {
                                        _lastError = ResultEnum.ok;
                                        _currentState = StateEnum.running;

                                        return (_lastError);
                                    }
                                    else
                                    {
                                        saveErrorMessage(false, Strings.MeasureModel_MeasuringButNoValues);
                                        _lastError = ResultEnum.noData;
                                        return (_lastError);
                                    }
                                }
                            }
                            // Reached when registerEvents or the provider's startMeasureChain
                            // fails. The handlers are removed and the opened devices closed before
                            // returning cantInitMeasureChain.
                            saveErrorMessage(false, Strings.MeasureModel_CannotMeasure);
                            unregisterEvents();
                            measureProvider.closeMeasureProvider();
                            _lastError = ResultEnum.cantInitMeasureChain;
                            return (_lastError);

                        }
                        //CleanUp
                        saveErrorMessage(false, Strings.MeasureModel_CannotMeasure);
                        // Reached when buildMeasureChain fails. The devices opened by the loop are
                        // closed, and the close result is not used.
                        unregisterEvents();
                        bool tt = measureProvider.closeMeasureProvider();
                        _lastError = ResultEnum.cantInitMeasureChain;
                        return (_lastError);
                    }
                    // The loop ended without ok, or the provider did not report devsOpen
                    // afterwards.
                    _lastError = ResultEnum.cantOpenDevices;
                    return (_lastError);
                }
                // A provider that is still running after the teardown gives ok without reopening.
                // _running and _currentState are not set on this path.
                if (measureProvider.CurrentMeasureProviderState == SPSLinkMeasureProvider.MeasureProviderState.running)
                {
                    _lastError = ResultEnum.ok;
                    return (_lastError);
                }
            }
            // Any provider state other than none or running ends here.
            _lastError = ResultEnum.cantInitMeasureChain;
            return (_lastError);
        }

        /// <summary>
        /// Static, so two models cannot run startMeasureChain at the same time.
        /// </summary>
        private static object startLock = new object();


        /// <summary>
        /// One error handler is shared by all seven event sources. Update handlers are added for
        /// the device, CoP, weight, jump and maximum-force sources, and done handlers for weight
        /// and maximum force. Each call adds the subscriptions once more, so every call must be
        /// balanced by unregisterEvents, or events reach the handlers more than once.
        /// </summary>
        private bool registerEvents()
        {
            if (measureProvider == null)
            {
                return (false);
            }
            measureProvider.SpsLinkDevice.ErrorEvent += AbstractAlgorithm_ErrorEvent;
            measureProvider.SpsLinkDevice.UpdateEvent += SpsLinkDevice_UpdateEvent;

            measureProvider.BasicSignalConditionerAlgorithm.ErrorEvent += AbstractAlgorithm_ErrorEvent;

            measureProvider.SumAlgorithm.ErrorEvent += AbstractAlgorithm_ErrorEvent;

            measureProvider.CenterOfPreasureAlgorithm.ErrorEvent += AbstractAlgorithm_ErrorEvent;
            measureProvider.CenterOfPreasureAlgorithm.UpdateEvent += CenterOfPreasureAlgorithm_UpdateEvent;

            measureProvider.GewichtMessAlgorithm.ErrorEvent += AbstractAlgorithm_ErrorEvent;
            measureProvider.GewichtMessAlgorithm.MeasureDoneEvent += GewichtMessAlgorithm_MeasureDoneEvent;
            measureProvider.GewichtMessAlgorithm.UpdateEvent += GewichtMessAlgorithm_UpdateEvent;

            measureProvider.JumpScanAlgorithm.ErrorEvent += AbstractAlgorithm_ErrorEvent;
            measureProvider.JumpScanAlgorithm.UpdateEvent += JumpScanAlgorithm_UpdateEvent;

            measureProvider.MaximalkraftAlgorithm.ErrorEvent += AbstractAlgorithm_ErrorEvent;
            measureProvider.MaximalkraftAlgorithm.UpdateEvent += MaximalkraftAlgorithm_UpdateEvent;
            measureProvider.MaximalkraftAlgorithm.MeasureDoneEvent += MaximalkraftAlgorithm_MeasureDoneEvent;
            return (true);
        }

        /// <summary>
        /// Removes exactly the subscriptions that registerEvents adds.
        /// </summary>
        private void unregisterEvents()
        {
            if (measureProvider == null)
            {
                return;
            }
            measureProvider.SpsLinkDevice.ErrorEvent -= AbstractAlgorithm_ErrorEvent;
            measureProvider.SpsLinkDevice.UpdateEvent -= SpsLinkDevice_UpdateEvent;

            measureProvider.BasicSignalConditionerAlgorithm.ErrorEvent -= AbstractAlgorithm_ErrorEvent;

            measureProvider.SumAlgorithm.ErrorEvent -= AbstractAlgorithm_ErrorEvent;

            measureProvider.CenterOfPreasureAlgorithm.ErrorEvent -= AbstractAlgorithm_ErrorEvent;
            measureProvider.CenterOfPreasureAlgorithm.UpdateEvent -= CenterOfPreasureAlgorithm_UpdateEvent;

            measureProvider.GewichtMessAlgorithm.ErrorEvent -= AbstractAlgorithm_ErrorEvent;
            measureProvider.GewichtMessAlgorithm.MeasureDoneEvent -= GewichtMessAlgorithm_MeasureDoneEvent;
            measureProvider.GewichtMessAlgorithm.UpdateEvent -= GewichtMessAlgorithm_UpdateEvent;

            measureProvider.JumpScanAlgorithm.ErrorEvent -= AbstractAlgorithm_ErrorEvent;
            measureProvider.JumpScanAlgorithm.UpdateEvent -= JumpScanAlgorithm_UpdateEvent;

            measureProvider.MaximalkraftAlgorithm.ErrorEvent -= AbstractAlgorithm_ErrorEvent;
            measureProvider.MaximalkraftAlgorithm.UpdateEvent -= MaximalkraftAlgorithm_UpdateEvent;
            measureProvider.MaximalkraftAlgorithm.MeasureDoneEvent -= MaximalkraftAlgorithm_MeasureDoneEvent;
        }



        /// <summary>
        /// Runs under ErrorEventLock, so concurrent algorithm errors are handled one at a time. The
        /// error type sets the state to error, raises ErrorEvent and logs. Warning and info types
        /// are both raised as WarningEvent with the warning type. A null argument is ignored.
        /// </summary>
        private void AbstractAlgorithm_ErrorEvent(object sender, ObraNex.Measure.ErrorEventArgs e)
        {
            lock (ErrorEventLock)
            {
                if (e != null)
                {
                    if (e.ErrorType == ErrorEventArgs.EventErrorType.error)
                    {
                        _currentState = StateEnum.error;
                        onErrorEvent(new AbstractMeasureEventArgs(AbstractMeasureEventArgs.AbstractMeasureEventType.error, e.Data, e.Message));
                        saveErrorMessage(true, e.Message);
                    }
                    if (e.ErrorType == ErrorEventArgs.EventErrorType.warning)
                    {
                        onWarningEvent(new AbstractMeasureEventArgs(AbstractMeasureEventArgs.AbstractMeasureEventType.warning, e.Data, e.Message));
                    }
                    else if (e.ErrorType == ErrorEventArgs.EventErrorType.info)
                    {
                        onWarningEvent(new AbstractMeasureEventArgs(AbstractMeasureEventArgs.AbstractMeasureEventType.warning, e.Data, e.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Per instance, so it only orders error events for this model.
        /// </summary>
        private object ErrorEventLock = new object();

        /// <summary>
        /// Only PortSyncFailedButRetry is forwarded, as a warning with data 0 and a message built
        /// from IntData and EventPos. Other device updates are ignored.
        /// </summary>
        private void SpsLinkDevice_UpdateEvent(object sender, UpdateEventArgs e)
        {
            if (e != null)
            {
                if (e.EventType == UpdateEventArgs.UpdateEventType.PortSyncFailedButRetry)
                {
                    onWarningEvent(new AbstractMeasureEventArgs(AbstractMeasureEventArgs.AbstractMeasureEventType.warning, 0, string.Format(Strings.MeasureModel_Syncing, e.IntData, e.EventPos)));
                }
            }
        }

        /// <summary>
        /// weightMeasureLock guards the weight callback swap and the start of the weight algorithm.
        /// jumpMeasureLock is used by both the jump and the maximum-force starts.
        /// </summary>
        private object weightMeasureLock = new object();
        private object jumpMeasureLock = new object();

        /// <summary>
        /// While set, further CoP update events are skipped instead of queued. Every exit path of
        /// the handler clears it again.
        /// </summary>
        private bool copUpdateInProgress = false;

        /// <summary>
        /// Only TimeEvent is processed, and only when a CoP callback, a provider and at least one
        /// CoP output stream exist.
        /// </summary>
        private void CenterOfPreasureAlgorithm_UpdateEvent(object sender, UpdateEventArgs e)
        {
            if (copUpdateInProgress)
            {
                return;
            }
            copUpdateInProgress = true;
            if (e != null)
            {

                if (e.EventType == UpdateEventArgs.UpdateEventType.TimeEvent)
                {
                    if (_copCB != null)
                        if (measureProvider != null)
                            if (measureProvider.CenterOfPreasureAlgorithm.OutputDataStreamList != null)
                                if (measureProvider.CenterOfPreasureAlgorithm.OutputDataStreamList.Count > 0)
                                {
                                    double[] row;
                                    List<double[]> coordinates = new List<double[]>();

                                    try
                                    {
                                        // The window ends at minLast and starts 2000 samples
                                        // earlier, clipped to maxFirst. Example: minLast 5000,
                                        // maxFirst 1000 gives first 3000, a span of 2000. With
                                        // minLast 1010 and maxFirst 1000 the span is 10, which is
                                        // below 20, so the update is skipped.
                                        long minLast = DataStreamTools.GetMinLast(measureProvider.CenterOfPreasureAlgorithm.OutputDataStreamList);
                                        long maxFirst = DataStreamTools.GetMaxFirst(measureProvider.CenterOfPreasureAlgorithm.OutputDataStreamList);
                                        long first = minLast - 2000;
                                        if (first < maxFirst)
                                        {
                                            first = maxFirst;
                                        }
                                        if (minLast - first < 20)
                                        {
                                            copUpdateInProgress = false;
                                            return;
                                        }
                                        // Each stream's block is passed to downSampleArray with
                                        // 20. A stream whose block cannot be read or downsampled
                                        // is left out, so the coordinates list can have fewer
                                        // entries than there are streams.
                                        for (int i = 0; i < measureProvider.CenterOfPreasureAlgorithm.OutputDataStreamList.Count; i++)
                                        {
                                            if (measureProvider.CenterOfPreasureAlgorithm.OutputDataStreamList[i].getDataBlock(first, minLast, out row))
                                            {
                                                double[] downSample = null;
                                                if (ArrayTool.downSampleArray(row, 20, out downSample))
                                                    coordinates.Add(downSample);
                                            }
                                        }
                                        double[] cc = measureProvider.CenterOfPreasureAlgorithm.RealtivForces;
                                        _copCB.Invoke(coordinates, cc, measureProvider.CenterOfPreasureAlgorithm.TotalForce);
                                    }
                                    catch
                                    {
                                        // Exceptions from reading or from the callback are
                                        // swallowed, and that update is lost.
                                        copUpdateInProgress = false;
                                    }
                                    finally
                                    {
                                        copUpdateInProgress = false;
                                    }
                                }
                }
            }
            // Also clears the flag for events that are not TimeEvent or that fail a null check, so
            // the next event is processed.
            copUpdateInProgress = false;
        }
        #endregion

        #region Fehler Model und Event basteln/durchleiten

        /// <summary>
        /// An error goes to AddError and anything else to AddWarning. Without a factory the message
        /// is dropped.
        /// </summary>
        private void saveErrorMessage(bool error, string message)
        {
            if (Factory == null)
            {
                return;
            }
            if (error)
            {
                Factory.GlobalModel.ErrorLogger.AddError(message);
            }
            else
            {
                Factory.GlobalModel.ErrorLogger.AddWarning(message);
            }
        }

        public event EventHandler<AbstractMeasureEventArgs> WarningEvent;
        /// <summary>
        /// The handler list is copied to a local, so an unsubscribe between the check and the call
        /// cannot turn it null. Handlers run on a pool thread through Task.Run, so the caller does
        /// not wait, and handler exceptions stay in the discarded task. The message is logged as a
        /// warning even when nobody is subscribed.
        /// </summary>
        protected void onWarningEvent(AbstractMeasureEventArgs args)
        {
            var savecopy = WarningEvent;
            if (savecopy != null)
                System.Threading.Tasks.Task.Run(() => savecopy(this, args));
            if (args != null)
            {
                saveErrorMessage(false, args.Message);
            }
        }

        public event EventHandler<AbstractMeasureEventArgs> ErrorEvent;
        /// <summary>
        /// Same pattern as onWarningEvent: handlers run on a pool thread, and the message is logged
        /// as an error.
        /// </summary>
        protected void onErrorEvent(AbstractMeasureEventArgs args)
        {
            var savecopy = ErrorEvent;

            if (savecopy != null)
            {
                System.Threading.Tasks.Task.Run(() => savecopy(this, args));
            }
            if (args != null)
            {
                saveErrorMessage(true, args.Message);
            }
        }
        #endregion

        #region Messung steuern

        /// <summary>
        /// Stops first, then starts. startMeasureChain itself also tears down a chain that is still
        /// running, and its result becomes LastError.
        /// </summary>
        public ResultEnum restartMeasureChain()
        {
            stopMeasureChain();
            _lastError = startMeasureChain();
            return (_lastError);
        }

        //Wenn noch nicht geschehen, cycluss anhalten. 
        public ResultEnum stopMeasureChain()
        {
            // State and reset flag are cleared before the null check, so CurrentState returns to
            // none even without a provider. The event handlers stay subscribed.
            _currentState = StateEnum.none;
            _resetDone = false;
            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }

            bool result;
            lock (stopLock)
            {
                result = measureProvider.closeMeasureProvider();
            }
            // If the first close reports failure, a second close is tried. ok is returned whatever
            // that second attempt gives.
            if (result)
            {
                _lastError = ResultEnum.ok;
                return (_lastError);
            }
            lock (stopLock)
            {
                result = measureProvider.closeMeasureProvider();
            }
            _lastError = ResultEnum.ok;
            return (_lastError);
        }
        /// <summary>
        /// Static and separate from startLock. startMeasureChain calls stopMeasureChain while
        /// already holding startLock.
        /// </summary>
        private static object stopLock = new object();

        /// <summary>
        /// Set by a successful DoTara and cleared by startMeasureChain, stopMeasureChain and a
        /// failed DoTara. Callers may also set it directly.
        /// </summary>
        private bool _resetDone = false;
        public bool ResetDone
        {
            get
            {
                return _resetDone;
            }
            set
            {
                _resetDone = value;
            }
        }

        /// <summary>
        /// Requires a running provider and a signal conditioner. It calls SampleOffset with -1 and
        /// 98304. Returns noDevices when the provider is not running, noMeasureProvider when the
        /// conditioner is missing, and noData when SampleOffset reports failure.
        /// </summary>
        public ResultEnum DoTara()
        {
            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            if (measureProvider.CurrentMeasureProviderState != SPSLinkMeasureProvider.MeasureProviderState.running)
            {
                _lastError = ResultEnum.noDevices;
                return (_lastError);
            }
            if (measureProvider.BasicSignalConditionerAlgorithm == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            if (measureProvider.BasicSignalConditionerAlgorithm.SampleOffset(-1, 98304))
            {
                _resetDone = true;
                _lastError = ResultEnum.ok;
                return (_lastError);
            }
            _resetDone = false;
            _lastError = ResultEnum.noData;
            return (_lastError);
        }

        /// <summary>
        /// Ends weight, jump and maximum-force measurement in that order. Each End call overwrites
        /// _lastError, and the callers set it again afterwards. EndWeightMeasure does nothing while
        /// the provider is not running.
        /// </summary>
        private void stopAllMeasure()
        {
            EndWeightMeasure();
            EndJumpMeasure();
            ResultEnum err = EndMaximalkraftmessung();
        }

        #endregion
        #region Gewichtsmessung

        /// <summary>
        /// Callback of the current weight measurement. It is cleared after done, or after
        /// interrupted from EndWeightMeasure.
        /// </summary>
        private GewichtmessCallBack _weightCB;

        /// <summary>
        /// Wird auf gestoppt gesetzt wenn der send callback gegeben wird.
        /// </summary>
        /// <param name="cb">Wird nicht gesetzt wenn nicht verwendet (null)</param>
        /// <param name="minWeight">in Newton</param>
        /// <param name="maxDeviation">Erlaubte abweichung von ½N noch</param>
        /// <returns></returns>
        public ResultEnum DoWeigthMeasure(GewichtmessCallBack cb, double minWeight, double maxDeviation)
        {
            // The checks run in order: no provider, provider not running, then no weight
            // algorithm. Each failure returns without touching the running measurements.
            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            if (measureProvider.CurrentMeasureProviderState != SPSLinkMeasureProvider.MeasureProviderState.running)
            {
                _lastError = ResultEnum.noDevices;
                return (_lastError);
            }
            if (measureProvider.GewichtMessAlgorithm == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }

            //Stop measurement of other Algorithm

            stopAllMeasure();

            lock (weightMeasureLock)
            {
                // The callback is replaced even if the algorithm still reports Running. In that
                // case the parameters are not written and DoStart is not called.
                _weightCB = cb;
                if (measureProvider.GewichtMessAlgorithm.State != Measure.AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running)
                {
                    measureProvider.GewichtMessAlgorithm.MaxAllowedDeviation = maxDeviation;
                    measureProvider.GewichtMessAlgorithm.SmallestAllowedWeight = minWeight;
                    // The integration time and the DoStart argument are fixed here and cannot be
                    // set by the caller. The search starts 600 samples before the newest one.
                    measureProvider.GewichtMessAlgorithm.MinIntegrationTime = 2;
                    measureProvider.GewichtMessAlgorithm.DoStart(-600);
                }
            }


            _lastError = ResultEnum.ok;
            return (_lastError);
        }

        /// <summary>
        /// Does nothing and returns noDevices unless the provider is running.
        /// </summary>
        public ResultEnum EndWeightMeasure()
        {

            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            if (measureProvider.CurrentMeasureProviderState != SPSLinkMeasureProvider.MeasureProviderState.running)
            {
                _lastError = ResultEnum.noDevices;
                return (_lastError);
            }
            if (measureProvider.GewichtMessAlgorithm.State == Measure.AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running)
            {
                measureProvider.GewichtMessAlgorithm.DoStop();
            }
            // The callback gets interrupted only when a result exists and is not Done. If the
            // result is null or already Done, the callback stays set.
            if (_weightCB != null)
            {
                if (measureProvider.GewichtMessAlgorithm.GewichtMessResult != null)
                {
                    if (!measureProvider.GewichtMessAlgorithm.GewichtMessResult.Done)
                    {
                        _weightCB.Invoke(CallBackMessage.interrupted, null);
                        _weightCB = null;
                    }
                }
            }

            _lastError = ResultEnum.ok;
            return (_lastError);
        }

        /// <summary>
        /// Only TimeEvent is forwarded, as update with the algorithm's current result object.
        /// </summary>
        private void GewichtMessAlgorithm_UpdateEvent(object sender, UpdateEventArgs e)
        {
            if (measureProvider == null)
            {
                return;
            }
            if ((_weightCB != null) && (measureProvider.GewichtMessAlgorithm != null) && (e != null))
            {
                if (e.EventType == UpdateEventArgs.UpdateEventType.TimeEvent)
                {
                    _weightCB.Invoke(CallBackMessage.update, measureProvider.GewichtMessAlgorithm.GewichtMessResult);
                }
            }
        }

        /// <summary>
        /// Sends done with the result, then clears the callback so later events do not reach it.
        /// </summary>
        private void GewichtMessAlgorithm_MeasureDoneEvent(object sender, AbstractMeasureEventArgs e)
        {
            if (measureProvider == null)
            {
                return;
            }
            if (_weightCB != null)
            {
                if (measureProvider.GewichtMessAlgorithm != null)
                {
                    _weightCB.Invoke(CallBackMessage.done, measureProvider.GewichtMessAlgorithm.GewichtMessResult);
                    _weightCB = null;
                }
            }
        }

        /// <summary>
        /// Returns the weight algorithm's result object, whether or not a measurement is running.
        /// Returns null without a provider or algorithm.
        /// </summary>
        public GewichmessResultType getCurrentWeight()
        {
            if (measureProvider == null)
            {
                return (null);
            }
            if (measureProvider.GewichtMessAlgorithm == null)
            {
                return (null);
            }

            return (measureProvider.GewichtMessAlgorithm.GewichtMessResult);
        }

        /// <summary>
        /// Writes the deviation straight to the algorithm, also while it is running. Does nothing
        /// without a provider or algorithm.
        /// </summary>
        public void setMaxWeightDeviation(double maxDeviation)
        {
            if (measureProvider == null)
            {
                return;
            }
            if (measureProvider.GewichtMessAlgorithm == null)
            {
                return;
            }

            measureProvider.GewichtMessAlgorithm.MaxAllowedDeviation = maxDeviation;
        }

        /// <summary>
        /// newResult, newData and messageOnke share the values of done, update and running, so
        /// handlers cannot tell them apart.
        /// </summary>
        public enum CallBackMessage
        {
            none,
            running,
            update,
            interrupted,
            done,
            newResult = done,
            newData = update,
            messageOnke = running
        }

        public delegate void GewichtmessCallBack(CallBackMessage message, GewichmessResultType result);

        #endregion

        #region Maximalkraftscan

        /// <summary>
        /// Uses the jump callback type and shares jumpMeasureLock with DoJumpMeasure. The two
        /// thresholds are written even when the algorithm still reports Running; only DoStart is
        /// skipped then.
        /// </summary>
        public ResultEnum DoMaximumForceMeasure(JumpMeasureCallBack callback, double startThresholdInNewton, double stopThresholdInNewton)
        {
            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            if (measureProvider.CurrentMeasureProviderState != SPSLinkMeasureProvider.MeasureProviderState.running)
            {
                _lastError = ResultEnum.noDevices;
                return (_lastError);
            }
            if (measureProvider.MaximalkraftAlgorithm == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }

            //Stop measurement of other Algorithm

            stopAllMeasure();


            lock (jumpMeasureLock)
            {
                _maximalkraftCallback = callback;
                measureProvider.MaximalkraftAlgorithm.AnsprechschwelleInNewton = startThresholdInNewton;
                measureProvider.MaximalkraftAlgorithm.AbschaltschwelleInNewton = stopThresholdInNewton;
                if (measureProvider.MaximalkraftAlgorithm.State != Measure.AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running)
                {
                    measureProvider.MaximalkraftAlgorithm.DoStart();
                }
            }


            _lastError = ResultEnum.ok;
            return (_lastError);
        }

        /// <summary>
        /// Does not check the provider state. DoStop is always called, and the callback is cleared
        /// without being told, unlike the weight and jump End methods.
        /// </summary>
        public ResultEnum EndMaximalkraftmessung()
        {
            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            if (measureProvider.MaximalkraftAlgorithm == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            measureProvider.MaximalkraftAlgorithm.DoStop();

            _maximalkraftCallback = null;

            _lastError = ResultEnum.ok;
            return (_lastError);
        }

        /// <summary>
        /// Skips the callback when it is null. Running means a sample value in DoubleData, and
        /// update means the result is ready.
        /// </summary>
        private void MaximalkraftAlgorithm_UpdateEvent(object sender, UpdateEventArgs e)
        {
            // Both event types are sent with the update message. TimeEvent carries Forcetriggeron
            // and DoubleData, while DataEvent carries Done and 0. Other event types are ignored.
            if (e.EventType == UpdateEventArgs.UpdateEventType.TimeEvent)
            {
                _maximalkraftCallback?.Invoke(CallBackMessage.update, ScannerStateType.Forcetriggeron, e.DoubleData);
            }
            else if (e.EventType == UpdateEventArgs.UpdateEventType.DataEvent)
            {
                _maximalkraftCallback?.Invoke(CallBackMessage.update, ScannerStateType.Done, 0);
            }

        }
        private void MaximalkraftAlgorithm_MeasureDoneEvent(object sender, AbstractMeasureEventArgs e)
        {
            // The previous result is cleared first. If the total-force block for Von to Bis cannot
            // be read, MaximalkraftResult stays null even though done is still sent.
            MaximalkraftResult = null;
            double[] rowPreasure;
            if (measureProvider.SumAlgorithm.OutputDataStreamList[0].getDataBlock(measureProvider.MaximalkraftAlgorithm.Von.Value, measureProvider.MaximalkraftAlgorithm.Bis.Value, out rowPreasure))
            {

                // One row per conditioner stream whose block could be read.
                List<double[]> forces = new List<double[]>();
                //Kraftverläufe aufbauen
                double[] forcesWest = null;
                double[] forcesEast = null;
                double[] forcesNorth = null;
                double[] forcesSouth = null;

                try
                {
                    foreach (DataStream dataStream in measureProvider.BasicSignalConditionerAlgorithm.OutputDataStreamList)
                    {
                        double[] row;
                        if (dataStream.getDataBlock(measureProvider.MaximalkraftAlgorithm.Von.Value, measureProvider.MaximalkraftAlgorithm.Bis.Value, out row))
                        {
                            forces.Add(row);
                        }
                    }

                    if (forces.Count > 0)
                    {
                        forcesWest = new double[forces[0].Length];
                        forcesEast = new double[forces[0].Length];
                        forcesNorth = new double[forces[0].Length];
                        forcesSouth = new double[forces[0].Length];
                        // With four channels, pairs are summed. Example: channel values 1, 2, 3, 4
                        // give north 3, south 7, west 6, east 4. With eight channels, west sums 0
                        // to 3, east 4 to 7, north 0, 1, 4, 5 and south 2, 3, 6, 7. Any other
                        // non-zero count leaves zero-filled arrays, and zero rows leave them null.
                        if (forces.Count == 4)
                        {
                            for (int i = 0; i < forces[0].Length; i++)
                            {
                                forcesSouth[i] = forces[2][i] + forces[3][i];
                                forcesNorth[i] = forces[0][i] + forces[1][i];
                                forcesWest[i] = forces[1][i] + forces[3][i];
                                forcesEast[i] = forces[0][i] + forces[2][i];
                            }
                        }
                        if (forces.Count == 8)
                        {
                            for (int i = 0; i < forces[0].Length; i++)
                            {
                                forcesEast[i] = forces[4][i] + forces[5][i] + forces[6][i] + forces[7][i];
                                forcesWest[i] = forces[0][i] + forces[1][i] + forces[2][i] + forces[3][i];
                                forcesSouth[i] = forces[2][i] + forces[3][i] + forces[6][i] + forces[7][i];
                                forcesNorth[i] = forces[0][i] + forces[1][i] + forces[4][i] + forces[5][i];

                            }
                        }
                    }
                }
                catch
                {
                }
                // Built even if the split above threw, with the direction arrays as they stood at
                // that point.
                MaximalkraftResult = new MaximalkraftResult(rowPreasure, forcesWest, forcesEast, forcesNorth, forcesSouth, measureProvider.MaximalkraftAlgorithm.AnsprechschwelleInNewton);
            }
            // Sent whether or not a result was built. This callback field is not cleared here.
            _maximalkraftCallback?.Invoke(CallBackMessage.done, ScannerStateType.Done, 0);

        }
        private JumpMeasureCallBack _maximalkraftCallback;

        /// <summary>
        /// Null before the first done event, while a done event is being handled, and when the
        /// total-force block could not be read.
        /// </summary>
        public MaximalkraftResult MaximalkraftResult { get; private set; }
        #endregion
        #region Sprungscan

        /// <summary>
        /// Callback of the current jump scan. It is cleared after done, after interrupted, or when
        /// a required algorithm is missing.
        /// </summary>
        private JumpMeasureCallBack _jumpCB;

        /// <summary>
        /// Shared by the jump scan and the maximum-force scan.
        /// </summary>
        public delegate void JumpMeasureCallBack(CallBackMessage message, ScannerStateType ScannerState, double data);

        /// <summary>
        /// Follows the same guard and start pattern as DoWeigthMeasure. The scan parameters are
        /// stored on the algorithm even if it still reports Running.
        /// </summary>
        public ResultEnum DoJumpMeasure(JumpMeasureCallBack cb, JumpAlgorithmScanParameter param)
        {
            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            if (measureProvider.CurrentMeasureProviderState != SPSLinkMeasureProvider.MeasureProviderState.running)
            {
                _lastError = ResultEnum.noDevices;
                return (_lastError);
            }
            if (measureProvider.JumpScanAlgorithm == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }


            //Stop measurement of other Algorithm
            stopAllMeasure();



            lock (jumpMeasureLock)
            {
                _jumpCB = cb;
                measureProvider.JumpScanAlgorithm.AthletParameter = param;
                if (measureProvider.JumpScanAlgorithm.State != Measure.AbstractMeasureAlgorithm.AbstractMeasureAlgorithmStateEnum.Running)
                {
                    measureProvider.JumpScanAlgorithm.DoStart();
                }
            }

            _lastError = ResultEnum.ok;
            return (_lastError);
        }

        /// <summary>
        /// Does not check the provider state, and DoStop is always called. Interrupted is sent only
        /// when the scanner is not Done; after Done the callback stays set.
        /// </summary>
        public ResultEnum EndJumpMeasure()
        {
            if (measureProvider == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            if (measureProvider.JumpScanAlgorithm == null)
            {
                _lastError = ResultEnum.noMeasureProvider;
                return (_lastError);
            }
            measureProvider.JumpScanAlgorithm.DoStop();
            if (_jumpCB != null)
            {
                if (measureProvider.JumpScanAlgorithm.ScannerState != Measure.AbstractEndPoints.JumpScanAlgorithm.ScannerStateType.Done)
                {
                    _jumpCB.Invoke(CallBackMessage.interrupted, ScannerStateType.Done, 0);
                    _jumpCB = null;
                }
            }

            _lastError = ResultEnum.ok;
            return (_lastError);
        }

        private void JumpScanAlgorithm_UpdateEvent(object sender, UpdateEventArgs e)
        {
            // If any algorithm needed for evaluation is missing, the callback is dropped without
            // being told.
            if ((measureProvider == null) || (measureProvider.JumpScanAlgorithm == null) || (measureProvider.SumAlgorithm == null) || (measureProvider.BasicSignalConditionerAlgorithm == null))
            {
                _jumpCB = null;
                return;
            }
            if ((_jumpCB != null) && (e != null))
            {
                // A time event carries the live value in DoubleData, sent as update with
                // Forcetriggeron.
                if (e.EventType == UpdateEventArgs.UpdateEventType.TimeEvent)
                {
                    _jumpCB.Invoke(CallBackMessage.update, ScannerStateType.Forcetriggeron, e.DoubleData);
                }
                if (e.EventType == UpdateEventArgs.UpdateEventType.DataEvent)
                {
                    // For data events, Select 0 reports progress with the scanner state and Select
                    // 1 triggers evaluation. Other Select values are ignored.
                    if (e.Select == 0)
                    {
                        _jumpCB.Invoke(CallBackMessage.running, measureProvider.JumpScanAlgorithm.ScannerState, 0);
                    }
                    if (e.Select == 1)
                    {
                        // Done is sent once, after evaluation, with the score.
                        JumpScanResults js = measureProvider.JumpScanAlgorithm.ScanResult;

                        // A new model is created for every evaluation, so LastJumpModel is
                        // replaced even when the calculation below fails.
                        _lastJumpModel = new JumpCalcModel();
                        JumpAlgorithmControlParameter c = new JumpAlgorithmControlParameter();
                        JumpCalcModel.CalcParamType p = new JumpCalcModel.CalcParamType();


                        try
                        {
                            double[] forcesTotal;
                            List<double[]> forces = new List<double[]>();
                            // If the total-force block from JumpStart to JumpEnd cannot be read,
                            // the model gets no data and updateCalc is not called.
                            if (measureProvider.SumAlgorithm.OutputDataStreamList[0].getDataBlock(js.JumpStart, js.JumpEnd, out forcesTotal))
                            {
                                double[] forcesWest = null;
                                double[] forcesEast = null;
                                double[] forcesNorth = null;
                                double[] forcesSouth = null;

                                try
                                {
                                    foreach (DataStream dataStream in measureProvider.BasicSignalConditionerAlgorithm.OutputDataStreamList)
                                    {
                                        double[] row;
                                        if (dataStream.getDataBlock(js.JumpStart, js.JumpEnd, out row))
                                        {
                                            forces.Add(row);
                                        }
                                    }

                                    if (forces.Count > 0)
                                    {
                                        forcesWest = new double[forces[0].Length];
                                        forcesEast = new double[forces[0].Length];
                                        forcesNorth = new double[forces[0].Length];
                                        forcesSouth = new double[forces[0].Length];
                                        if (forces.Count == 4)
                                        {
                                            for (int i = 0; i < forces[0].Length; i++)
                                            {
                                                forcesSouth[i] = forces[2][i] + forces[3][i];
                                                forcesNorth[i] = forces[0][i] + forces[1][i];
                                                forcesWest[i] = forces[1][i] + forces[3][i];
                                                forcesEast[i] = forces[0][i] + forces[2][i];
                                            }
                                        }
                                        if (forces.Count == 8)
                                        {
                                            for (int i = 0; i < forces[0].Length; i++)
                                            {
                                                forcesEast[i] = forces[4][i] + forces[5][i] + forces[6][i] + forces[7][i];
                                                forcesWest[i] = forces[0][i] + forces[1][i] + forces[2][i] + forces[3][i];
                                                forcesSouth[i] = forces[2][i] + forces[3][i] + forces[6][i] + forces[7][i];
                                                forcesNorth[i] = forces[0][i] + forces[1][i] + forces[4][i] + forces[5][i];
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }

                                _lastJumpModel.Kraft = forcesTotal;
                                _lastJumpModel.AthletParameter = measureProvider.JumpScanAlgorithm.AthletParameter;
                                _lastJumpModel.ControlPrameter = c;

                                // triggerOn is made relative to the block start. Example:
                                // JumpStart 10000 and triggerOn 10450 give 450, an index into
                                // Kraft. The sample rate is read from the first sum stream.
                                p.triggerOn = js.triggerOn - js.JumpStart;
                                p.SampleRate = measureProvider.SumAlgorithm.OutputDataStreamList[0].Frequenz;
                                p.ErlaubteRuheAbweichung = 20;
                                _lastJumpModel.CalcParam = p;

                                // The direction arrays are assigned only when at least one
                                // conditioner row was read.
                                if ((forces != null) && (forces.Count > 0))
                                {
                                    _lastJumpModel.KraftLinks = forcesWest;
                                    _lastJumpModel.KraftRechts = forcesEast;
                                    _lastJumpModel.KraftVorne = forcesNorth;
                                    _lastJumpModel.KraftHinten = forcesSouth;
                                }
                                _lastJumpModel.updateCalc();
                            }
                        }
                        catch
                        {
                        }
                        // The score is ImpulsMaxTakeOff divided by the athlete Load, when the
                        // result state is at least partialResults and the value exists. Example:
                        // 240 / 80 gives 3. Otherwise 0 is sent.
                        double w = 0;
                        if (_lastJumpModel.ResultState >= JumpCalcModel.ResultStateEnum.partialResults)
                        {
                            if (_lastJumpModel.JumpParameter != null)
                            {
                                if (_lastJumpModel.JumpParameter[(int)JumpParameterId.ImpulsMaxTakeOff].HasValue)
                                {
                                    w = (double)(_lastJumpModel.JumpParameter[(int)JumpParameterId.ImpulsMaxTakeOff] / (_lastJumpModel.AthletParameter.Load));
                                }
                            }
                        }
                        // Clearing the callback after done keeps a later Select 1 event from
                        // reaching it.
                        _jumpCB.Invoke(CallBackMessage.done, measureProvider.JumpScanAlgorithm.ScannerState, w);
                        _jumpCB = null;
                    }
                }
            }
        }

        /// <summary>
        /// Null until the first jump evaluation. It is then replaced on each Select 1 event.
        /// </summary>
        private JumpCalcModel _lastJumpModel = null;
        public JumpCalcModel LastJumpModel
        {
            get { return (_lastJumpModel); }
        }
        #endregion
        #region Copdiagramm

        /// <summary>
        /// Receives one downsampled array per readable CoP stream, the relative forces and the
        /// total force.
        /// </summary>
        public delegate void COPCallBack(List<double[]> coordinates, double[] relativForces, double totalForce);

        #endregion
    }
}
