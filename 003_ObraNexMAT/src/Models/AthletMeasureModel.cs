/*
 * Runs one athlete's test session on the measuring plate. It creates or resumes a test record
 * through AthletDataModel. Before tare, weight, load and jump measurements it has the
 * device-independent MeasureModel start its acquisition chain (testMeasure), and the results come
 * back in callbacks. Each callback kind takes its own lock, writes the shared session fields
 * (weight, load, deviation, acceleration, last jump and action), stores weight or actions in the
 * current test, and reports through Updated, which is raised on the WPF dispatcher. The state
 * moves from none to newTestDone (a test exists) to WeightDone (body weight known); Factory has to
 * be set before initModel, and getLastLoad and GetPreviousLoadPercents read loads from the data
 * model's previous-test list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Data;
using System.Windows;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using ObraNex.Measure;
using ObraNex.Measure.Exceptions;
using ObraNex.Data.ORM;
using ObraNex.Data.DBInterface;
using Serilog;
using ObraNex.MAT.Core;
using ZoomAndPan;
using JumpScanAlgorithm = ObraNex.Measure.AbstractEndPoints.JumpScanAlgorithm;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// CreateTestSuite passes this instance to three of the four test modules, so they receive the
    /// same object whose fields the measurement callbacks write.
    /// </summary>
    public class AthletMeasureModel
    {
        /// <summary>
        /// createNewTest and gewichtCB compare states with &lt;, so the order none, newTestDone,
        /// WeightDone is part of the logic: below newTestDone means no test exists yet, below
        /// WeightDone means no body weight is stored.
        /// </summary>
        public enum MeasureModelState
        {
            none,
            newTestDone,
            WeightDone,
            // Named by the test page; this model enters none of the states below.
            ResultsMeasured,
            TestCompleted,
            TestInitActiv,
            StartMeasureActiv,
            AnalyzeActiv,
            waitBars
        }

        public enum JumpTypeEnum
        {
            elasto100,
            stato100,
            elastLoad,
            statoLoad,
            Half
        }

        /// <summary>
        /// Share of body weight above which an earlier test's loads count (getLastLoad): the lowest
        /// load stage of the loaded-jump test, 30 %.
        /// </summary>
        public const double MIN_JUMP_LOAD = 0.3;

        /// <summary>
        /// Within this class the state changes only in resetModel and reactivateTest (back to none
        /// or forward), createNewTest (to newTestDone) and gewichtCB (to WeightDone); callers may
        /// also set any value through State.
        /// </summary>
        private MeasureModelState _state = MeasureModelState.none;
        public MeasureModelState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Taken from the factory's GlobalModel by initModel; it stays null when that model is
        /// missing, which is why testMeasure checks it before logging a failed start.
        /// </summary>
        private ObraNex.MAT.Core.ErrorLog errorLogger = null;
        private ModelFactory _factory = null;
        /// <summary>
        /// Filled from the factory by initModel, testMeasure and restartMeasure, and only while
        /// still null, so an instance assigned through the MeasureModel property is kept.
        /// </summary>
        private MeasureModel _measureModel = null;
        

        private AthletDataModel _athletDataM = null;
        private Guid _athletID = Guid.Empty;
        private Guid _testID = Guid.Empty;
        /// <summary>
        /// Cached copy, refreshed from MeasureModel.ResetDone on every read of ResetDone;
        /// resetModel clears it.
        /// </summary>
        private bool _resetDone = false;
        /// <summary>
        /// Set by jumpCB from MeasureModel.LastJumpModel when a jump result arrives; null after
        /// resetModel.
        /// </summary>
        private JumpCalcModel _lastJump = null;
        /// <summary>
        /// Last action built from a jump or maximum-force result and handed to
        /// AthletDataModel.addAction; jumpCB sets it to null before building a new one.
        /// </summary>
        private MldAction _lastAction = null;

        public AthletMeasureModel()
        {

        }

        public void initModel()
        {
            // Without a factory nothing happens, not even the reset, so Factory must be assigned
            // first. MeasureModel and the error logger are taken only when not already present;
            // the final resetModel then clears any earlier session.
            if (_factory == null) { return; }
            if (_measureModel == null)
            {
                _measureModel = _factory.MeasureModel;
            }

            if (errorLogger == null)
            {
                if(_factory.GlobalModel != null)
                {
                    errorLogger = _factory.GlobalModel.ErrorLogger;
                }
            }

            resetModel();
        }

        public void resetModel()
        {
            // Clears the test ID, state and measured values, but keeps the athlete ID, the data
            // and measure models, TestSuite, AllowedDeviation and Force, so the same athlete can
            // start a new test on the running device.
            _state = MeasureModelState.none;
            _testID = Guid.Empty;
            _resetDone = false;
            _lastJump = null;
            _lastAction = null;
            _load = 0;
            _gewicht = 0;
            _deviation = 0;
            _acceleration = 0;
        }

        public void reactivateTest(MldTestActions ta)
        {
            // A null argument or test leaves the model untouched; a test without an executed ID
            // resets the model and leaves it at none. A stored weight above 0 puts the model
            // straight into WeightDone, so the weight step is skipped; a weight of 0 stops at
            // newTestDone.
            if (ta == null || ta.Test == null) { return; }
            resetModel();
            
            if (ta.Test.TestExecutedID != Guid.Empty)
            {
                _testID = ta.Test.TestExecutedID;
                TestSuite = CreateTestSuite(ta.Test.TestSuiteID);

                _state = MeasureModelState.newTestDone;
                // The test record passed in gets the new-test label from the string table as its
                // display date.
                ta.Test.DisplayDatum = Strings.AthletDataModel_NewTestDate;
                _gewicht = (double)ta.Test.Gewicht;
                if (ta.Test.Gewicht > 0)
                {
                    _state = MeasureModelState.WeightDone;
                }
                
            }
        }

        /// <summary>
        /// Factory Verwaltungs Klasse
        /// </summary>
        public ModelFactory Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }

        /// <summary>
        /// Davice unabhängige Messklasse
        /// </summary>
        public MeasureModel MeasureModel
        {
            get { return _measureModel; }
            set { _measureModel = value; }
        }

        /// <summary>
        /// Analyse und Datenverwaltungsklasse
        /// </summary>
        public AthletDataModel AthletDataM
        {
            get { return _athletDataM; }
            set { _athletDataM = value; }
        }

        /// <summary>
        /// GUID vom Athleten mit dem gerade gearbeitet wird 
        /// (Verweisung auf den Athletensatz in der DB)
        /// </summary>
        public Guid AthletID
        {
            get { return _athletID; }
            set { _athletID = value; }
        }

        /// <summary>
        /// Test-GUID in der DB, unter dem neue Messungen gespeichert werden
        /// </summary>
        public Guid TestID
        {
            get { return _testID; }
            set { _testID = value; }
        }

        public bool ResetDone
        {
            // Without a MeasureModel this reports false; otherwise it mirrors
            // MeasureModel.ResetDone.
            get
            {
                if (_measureModel != null)
                {
                    _resetDone = _measureModel.ResetDone;
                }
                else
                {
                    _resetDone = false;
                }
                return _resetDone;
            }
        }
              
        public JumpCalcModel LastJump
        {
            get { return _lastJump; }
        }
        public MldAction LastAction
        {
            get { return _lastAction; }
        }
        

        /// <summary>
        /// Starten der Datenaquise und Analyse.
        /// </summary>
        /// <returns>true - KKAkquise gestartet </returns>
        private bool testMeasure()
        {
            // Called before tare, weight, load and jump measurements. A running chain returns true
            // at once; a chain in state none is restarted, any other state is started, and only
            // the result done counts as success. Each failure posts a user message through
            // onUpdated and, if an error logger exists, logs the result code.
            MeasureMessage mm = null;

            // Check device
            if (_factory == null) { return false; }
            if (_measureModel == null)
            {
                _measureModel = _factory.MeasureModel;
            }
            // A factory that yields no MeasureModel is reported as a failed start, with no message
            // source set.
            if (_measureModel == null)            {
                mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.none, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Error_StartOfMeasuring);
                onUpdated(new MeasureModelEventArgs(null, mm));
                return false;
            }

            // If ready - everything fine
            if (_measureModel.CurrentState == MeasureModel.StateEnum.running)
            {
                return true;
            }

            // Try to restart - if not in right state, restart is recalled by live measurement
            MeasureModel.ResultEnum result;
            // The state none selects restartMeasureChain; every other non-running state goes to
            // startMeasureChain.
            if (_measureModel.CurrentState == MeasureModel.StateEnum.none)
            {
                result = _measureModel.restartMeasureChain();
            }
            else
            {
                result = _measureModel.startMeasureChain();
            }

            if (result != MeasureModel.ResultEnum.done)
            {
                // Result codes without a case here leave mm null, and onUpdated is still called
                // with that null message.
                switch (result)
                {
                    case MeasureModel.ResultEnum.fail_internalError_startMeasureChainFailed:
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.none, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_InternalError_StartOfMeasuring);
                        break;
                    case MeasureModel.ResultEnum.fail_platformLostConnection:
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.none, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Error_NoPlate);
                        break;
                    case MeasureModel.ResultEnum.fail_measurementAlreadyRunning:
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.none, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Error_NoAccessToPlate);
                        break;
                    case MeasureModel.ResultEnum.fail_measurementNotAlive:
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.none, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Error_NoDataFromPlate);
                        break;
                    case MeasureModel.ResultEnum.fail_hardwareIsUnknown:
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.none, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Error_InitializationFailed);
                        break;
                }
                onUpdated(new MeasureModelEventArgs(null, mm));
                if (errorLogger != null)
                {
                    errorLogger.AddError(string.Format("startMeasureChain() failed. Fcode='{0}'", result));
                }
                return false;
            }

            return true;

        }

        public bool restartMeasure()
        {
            // Restarts the chain without checking its state or reporting errors; the result code
            // is not used, so the method returns true whenever a factory is set, even when no
            // MeasureModel could be obtained.
            if (_factory == null) { return false; }
            if (_measureModel == null)
            {
                _measureModel = _factory.MeasureModel;
            }
            if (_measureModel != null)
            {

                MeasureModel.ResultEnum result = _measureModel.restartMeasureChain();

            }
            return true;
        }

        /// <summary>
        /// Taraoperation auf den aktuellen Messwertblock.
        /// Wird real erst in der nächsten Akquisitionsphase durchgeführt 
        /// </summary>
        /// <returns>true - wenn Flag gesetzt</returns>
        public bool doTara()
        {
            
            MeasureMessage mm = null;

            // The chain is started first because the tare needs acquired samples; on a failed
            // start the error message has already been sent by testMeasure.
            if (!testMeasure())
                return false;

            // Wait for valid data - Tara fails otherwise
            int timeout = 0;
            // Polls every 10 ms. The limit 1000 gives about 100 polls, so the longest wait is
            // about one second. The tare averages the last half second of samples.
            while (timeout < 1000 && _measureModel.AcquiredSamples < _measureModel.SampleRate / 2)
            {
                timeout += 10;
                Thread.Sleep(10);
            }

            // DoTara is called even when the wait runs out; only its result decides between the
            // tared and not-tared message and the return value. At a sample rate of 1000 the loop
            // above waits for 500 samples.
            if (_measureModel.DoTara() == MeasureModel.ResultEnum.done)
            {
                mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_Tared);
                onUpdated(new MeasureModelEventArgs(null, mm));
                return true;
            }

            mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_NotTared);
            onUpdated(new MeasureModelEventArgs(null, mm));

            return false;
        }

        /// <summary>
        /// Erzeuge einen Datensatz in der Datenhaltung (evtl. wird die Datensatz-ID zurückgegeben 
        /// </summary>
        /// <returns></returns>
        public bool createNewTest(Guid testSuit)
        {
            // Only a model without a test (state none) creates one; in any later state the call
            // returns true without touching the data. An unknown suite ID is the only false
            // result. When the data model returns no test, ID, state and suite are cleared and
            // true is still returned, so callers check State or TestID to see whether a test
            // exists.
            if (_state < MeasureModelState.newTestDone)
            {
                if (!CycDBConstants.TestSuits.Contains(testSuit))
                {
                    return false;
                }
                MldTest newtest = _athletDataM.createNewTest(true, testSuit);

                if (newtest != null)
                {
                    _testID = newtest.TestExecutedID;
                    _state = MeasureModelState.newTestDone;
                    TestSuite = CreateTestSuite(testSuit);
                }
                else
                {
                    _testID = Guid.Empty;
                    _state = MeasureModelState.none;
                    TestSuite = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Built by CreateTestSuite in createNewTest or reactivateTest; null for unknown IDs and
        /// after a failed createNewTest, and left unchanged by resetModel.
        /// </summary>
        public ITestModule TestSuite { get; private set; }

        /// <summary>
        /// Body weight, written by gewichtCB as the chain's value divided by 1000, by
        /// reactivateTest from the stored test, or through Gewicht; 0 after resetModel. The load
        /// thresholds and relative values are derived from it.
        /// </summary>
        private double _gewicht;
        public double Gewicht
        {
            get { return _gewicht; }
            set { _gewicht = value; }
        }
        
        /// <summary>
        /// Total weight read during the load measurement (lastCB), on the same scale as _gewicht.
        /// copyJumpCalcToAction stores _load minus _gewicht as the added load and _load / _gewicht
        /// * 100 as percent: 120 and 80 give 40 and 150.
        /// </summary>
        private double _load;
        public double Load
        {
            get { return _load; }
            set { _load = value; }
        }

        private double _deviation;
        public double Deviation
        {
            get { return _deviation; }
            set { _deviation = value; }
        }

        /// <summary>
        /// Tolerance handed to DoWeigthMeasure: 100 for body weight, 5 + weight / 10 for load;
        /// resetModel does not restore the default.
        /// </summary>
        private double _allowedDeviation = 100.0;
        public double AllowedDeviation
        {
            get { return _allowedDeviation; }
            set { _allowedDeviation = value; }
        }

        private double _acceleration;
        public double Acceleration
        {
            get { return _acceleration; }
            set { _acceleration = value; }
        }
        /// <summary>
        /// Last total force sent by MaximalkraftmessungCallback while the scanner is in
        /// Forcetriggeron; not cleared by resetModel.
        /// </summary>
        public double Force { get; private set; }
        /// <summary>
        /// Starte Gewichtsmessung
        /// </summary>
        /// <param name="lastmessung"></param>
        /// <returns></returns>
        public bool getGewicht(bool lastmessung)
        {
            // Only starts the measurement and returns; values arrive later through lastCB when
            // lastmessung is true and through gewichtCB otherwise. The body-weight run uses
            // threshold 0 and the fixed tolerance 100.
            MeasureMessage mm = null;

            if (!testMeasure())
                return false;

            if (lastmessung == true)
            {
               
                // Load tolerance grows with body weight: 5 + weight/10. For 80 the tolerance is
                // 13, and the threshold passed along is half the body weight in the chain's unit,
                // 80 * 500 = 40000 g. A body weight of 0 gives tolerance 5 and threshold 0.
                _allowedDeviation = 5 + this._gewicht / 10.0;
                if (_measureModel.DoWeigthMeasure(new MeasureModel.GewichtmessCallBack(lastCB), _gewicht * 500, _allowedDeviation) != MeasureModel.ResultEnum.done)
                {
                    Log.Error("????");
                    return false;
                }

                mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_StartLoadMeasuring);
                onUpdated(new MeasureModelEventArgs(null, mm));
            }
            else
            {
                _allowedDeviation = 100.0;
                if (_measureModel.DoWeigthMeasure(new MeasureModel.GewichtmessCallBack(gewichtCB), 0, _allowedDeviation) != MeasureModel.ResultEnum.done)
                {
                    Log.Error("????");
                    return false;
                }

                mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_StartWeightMeasuring);
                onUpdated(new MeasureModelEventArgs(null, mm));
            }
            return true;
        }
        /// <summary>
        /// Each callback kind has its own lock: gewichtCB and lastCB never block each other, while
        /// jumpCB and MaximalkraftmessungCallback share jumpCBLock.
        /// </summary>
        private object gewichtCBLock = new object();
        /// <summary>
        /// Handles the body-weight measurement. A final result marked Done stores weight and
        /// deviation, writes the weight into the current test, moves the state to WeightDone and
        /// ends the weight measurement; newData only refreshes the display values. Every path
        /// except newData without a result ends in onUpdated, even when no message was built, as
        /// for a result not yet Done.
        /// </summary>
        private void gewichtCB(MeasureModel.CallBackMessage info, ObraNex.Measure.AbstractEndPoints.Gewichtmess.GewichmessResultType result)
        {
            lock (gewichtCBLock)
            {
                MeasureMessage mm = null;

                if (info == MeasureModel.CallBackMessage.newResult)
                {
                    if (result != null)
                    {
                        if (result.Done == true)
                        {
                            // The chain's value is divided by 1000, so 80500 becomes 80.5.
                            _gewicht = result.Weight / 1000.0;
                            _deviation = result.Deviation;
                            if(_athletDataM != null)
                            {
                                bool b = _athletDataM.updateGewicht(_testID, _gewicht);
                            }
                            if (_state < MeasureModelState.WeightDone)
                            {
                                _state = MeasureModelState.WeightDone;
                            }
                            _measureModel.EndWeightMeasure();
                            mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_WeightMeasured);
                            _state = MeasureModelState.WeightDone;
                        }
                    }
                }

                if (info == MeasureModel.CallBackMessage.newData)
                {
                    if(result == null) return;
                    _gewicht = result.Weight / 1000.0;
                    // Below 0.5 the plate counts as empty and the shown deviation is 0: a reading
                    // of 300 gives 0.3 and deviation 0.
                    if(_gewicht > 0.5)
                    {
                        _deviation = result.Deviation;
                    }
                    else
                    {
                        _deviation = 0;
                    }
                    mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifedData, Strings.AthletMeasureModel_Message_NewDisplay);
                }

                if(info == MeasureModel.CallBackMessage.messageOnke)
                {
                    mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_NewDisplay);
                }
                
                onUpdated(new MeasureModelEventArgs(null, mm));
            }
        }
        private object lastCBLock = new object();
        /// <summary>
        /// Same protocol as gewichtCB for the load measurement, but it writes _load, stores nothing
        /// in the test and leaves the state unchanged. A Done result ends the weight measurement;
        /// newData shows the live load with the same 0.5 empty-plate rule for the deviation.
        /// </summary>
        private void lastCB(MeasureModel.CallBackMessage info, ObraNex.Measure.AbstractEndPoints.Gewichtmess.GewichmessResultType result)
        {
            lock (lastCBLock)
            {
                MeasureMessage mm = null;

                if (info == MeasureModel.CallBackMessage.newResult && result != null)
                {
                   
                    if (result.Done == true)
                    {
                        // copyJumpCalcToAction treats _load as including the body weight and
                        // subtracts _gewicht from it.
                        _load = result.Weight / 1000.0;
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_LoadMeasured);
                        _measureModel.EndWeightMeasure();
                    }
                }

                if (info == MeasureModel.CallBackMessage.newData)
                {
                    if(result == null) return;
                    _load = result.Weight / 1000.0;
                    if (_load > 0.5)
                    {
                        _deviation = result.Deviation;
                    }
                    else
                    {
                        _deviation = 0;
                    }
                    mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifedData, Strings.AthletMeasureModel_Message_NewDisplay);
                }
                if (info == MeasureModel.CallBackMessage.messageOnke)
                {
                    mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_NewDisplay);
                }

                onUpdated(new MeasureModelEventArgs(null, mm));
            }
        }

        /// <summary>
        /// Starte Sprungmessung
        /// </summary>
        /// <param name="jumptype"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool getJump(JumpTypeEnum jumptype, JumpAlgorithmScanParameter param)
        {

            // Starts jump detection with jumpCB as callback and the given scan parameters; it
            // returns once detection has started, and the jump result arrives later in jumpCB.
            MeasureMessage mm = null;

            if (!testMeasure())
                return false;


            if(_measureModel.DoJumpMeasure(new MeasureModel.JumpMeasureCallBack(jumpCB), param) == MeasureModel.ResultEnum.done)
            {
                mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_StartJumpDetection);
                onUpdated(new MeasureModelEventArgs(null, mm));
                return true;
            }
            Log.Error("Measure-Error");
            return false;
        }

        /// <summary>
        /// Starte die Maximalkraftmessung
        /// </summary>
        public void MaximalkraftMessen()
        {
            // Both limits scale with body weight: for 80 they are 8000 and 40000, the latter
            // matching the load threshold in getGewicht. This start does not go through
            // testMeasure, and its result code is not evaluated; results arrive in
            // MaximalkraftmessungCallback.
            MeasureModel.ResultEnum res = _measureModel.DoMaximumForceMeasure(new MeasureModel.JumpMeasureCallBack(MaximalkraftmessungCallback), 
                                               Gewicht*100,    // Minimalen Maximalkraft
                                               Gewicht*500);   // Ansprechschwelle
        }
        /// <summary>
        /// Callback von Model, wenn was neues bei Maximalkraftmessung.
        /// </summary>
        /// <param name="info">Ereignisinfo</param>
        /// <param name="scannerState">Statusinformation aus der ScannerKlasse</param>
        /// <param name="data">Daten, Gesamtkraft oder berechnete Beschleunigung auslesen</param>
        private void MaximalkraftmessungCallback(MeasureModel.CallBackMessage info, JumpScanAlgorithm.ScannerStateType scannerState, double data)
        {
            // Shares jumpCBLock with jumpCB. Live data in Forcetriggeron updates Force, and Done
            // only reports that the threshold was reached. A result turns
            // MeasureModel.MaximalkraftResult into an isometric action and adds it to the current
            // test; other combinations still raise Updated with a null message.
            lock (jumpCBLock)
            {
                MeasureMessage mm = null;

                if (info == MeasureModel.CallBackMessage.newData)
                {
                    if (scannerState == JumpScanAlgorithm.ScannerStateType.Forcetriggeron)
                    {
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifedData, Strings.AthletMeasureModel_Message_NewData);
                        Force = data;
                    }
                    else if (scannerState == JumpScanAlgorithm.ScannerStateType.Done)
                    {
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_ThresholdReached);
                    }
                }
                else if (info == MeasureModel.CallBackMessage.newResult)
                {
                    if (_measureModel.MaximalkraftResult != null)
                    {
                        // _lastAction is replaced and stored under _testID; the addAction result
                        // does not affect the message.
                        _lastAction = CreateIsometricAction(_measureModel.MaximalkraftResult);
                        bool result = _athletDataM.addAction(_testID, _lastAction, true);
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_MaximumForceMeasuringSuccessful);
                    }
                    else
                    {
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_NoResults);
                    }
                }
                onUpdated(new MeasureModelEventArgs(null, mm));
            }
        }
        /// <summary>
        /// Also taken by MaximalkraftmessungCallback, so a jump and a maximum-force callback never
        /// run at the same time on this instance.
        /// </summary>
        private object jumpCBLock = new object();
        /// <summary>
        /// Callback von Model, wenn was neues bei Sprungmessung.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ScannerState"></param>
        /// <param name="data"></param>
        private void jumpCB(MeasureModel.CallBackMessage info, JumpScanAlgorithm.ScannerStateType ScannerState, double data)
        {
            // Live data in Forcetriggeron goes to _acceleration for display. A result with scanner
            // state Done takes MeasureModel.LastJumpModel: a full or partial result is converted
            // for the suite of the current test and added to it, any other result state reports a
            // failed jump, and a missing model reports jumpFailed. A result with another scanner
            // state falls through with a null message.
            lock (jumpCBLock)
            {
                MeasureMessage mm = null;

                if (info == MeasureModel.CallBackMessage.newData)
                {
                    if (ScannerState == JumpScanAlgorithm.ScannerStateType.Forcetriggeron)
                    {
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifedData, Strings.AthletMeasureModel_Message_NewData);

                        _acceleration = data;
                    }
                }

                else if (info == MeasureModel.CallBackMessage.newResult && ScannerState == JumpScanAlgorithm.ScannerStateType.Done)
                {
                    _lastJump = _measureModel.LastJumpModel;
                    if (_lastJump != null)
                    {
                        if (_lastJump.ResultState == JumpCalcModel.ResultStateEnum.ResultOk ||
                            _lastJump.ResultState == JumpCalcModel.ResultStateEnum.partialResults)
                        {

                            // Analyse durchführen
                            _lastAction = null;
                            if (_athletDataM != null)
                            {
                                // The test's suite ID decides the execution type in
                                // copyJumpCalcToAction; if the test is not found, no action is
                                // built and the message stays null.
                                MldTest test = _athletDataM.getTest(_testID);
                                if (test != null)
                                {
                                    copyJumpCalcToAction(_lastJump, test.TestSuiteID, out _lastAction);
                                    // The null-conditional covers actions built from a calculation
                                    // without parameters; the value is then 0.
                                    _acceleration = (_lastAction.JumpParameter?[(int)JumpParameterId.MaximumVerticalVelocityDzmax] ?? 0.0) / (_gewicht*9.8f);
                                    bool result = _athletDataM.addAction(_testID, _lastAction, true);
                                    mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_JumpMeasuringSuccessful);
                                }

                            }
                            else
                            {
                                mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_CannotAnalyse);

                            }
                        }
                        else
                        {
                            mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifiedMeasured, Strings.AthletMeasureModel_Message_JumpMeasuringFailed);

                        }
                    }
                    else
                    {
                        mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.jumpFailed, Strings.AthletMeasureModel_Message_JumpMeasuringFailed);

                    }
                    // After any Done result, _acceleration holds the value passed with the
                    // callback.
                    _acceleration = data;
                }

                //Abbruch der Messung 
                else if (info == MeasureModel.CallBackMessage.messageOnke)
                {
                    // An interrupted measurement is sent as modifedData, not as modifiedMeasured.
                    mm = new MeasureMessage(MeasureMessage.MessageSourceEnum.AthletMeasureViewModel, MeasureMessage.MessageContentEnum.modifedData, Strings.AthletMeasureModel_Message_MeasuringInterrupted);
                }
                onUpdated(new MeasureModelEventArgs(null, mm));
            }
        }
        
        public bool deleteAction(Guid ActionId)
        {
            // Without a data model nothing is deleted; otherwise the data model's result is
            // returned.
            if (_athletDataM == null) { return false; }
            return _athletDataM.deleteAction(ActionId, true);
        }
        
        public bool deleteMeasuredTest(Guid TestId)
        {
            // An unknown test ID returns false. Deleting the active test first ends all
            // measurements and resets the session, clearing its ID and values; deleting another
            // test leaves the running measurement alone.
            if (_athletDataM == null) { return false; }
            MldTestActions ta = _athletDataM.getTestAction(TestId);
            if (ta == null) { return false; }
            if (TestId == _testID)
            {
                stopMeasurements();
                resetModel();
            }

            return _athletDataM.deleteTest(ta, true);
        }

        public void stopMeasurements()
        {
            // Ends weight, jump and maximum-force measurement in turn, whichever is running; the
            // result codes are not evaluated. Without a MeasureModel nothing happens.
            if(_measureModel == null) { return; }
            MeasureModel.ResultEnum result = _measureModel.EndWeightMeasure();
            _measureModel.EndJumpMeasure();
            MeasureModel.ResultEnum result2 = _measureModel.EndMaximalkraftmessung();
        }
        

        /// <summary>
        /// Raised for every status and data message; the EventArgs passed are
        /// MeasureModelEventArgs, whose message can be null.
        /// </summary>
        public event EventHandler Updated;
        protected void onUpdated(MeasureModelEventArgs e)
        {
            // The handler is copied once so a concurrent unsubscribe cannot null it between the
            // check and the call. Handlers run asynchronously on the WPF dispatcher thread, after
            // the calling callback has released its lock; without a current Application the
            // message is dropped. Only exceptions from scheduling reach the catch; exceptions in a
            // handler surface on the dispatcher.
            EventHandler saveUpdate = Updated;
            if (saveUpdate != null)
            {
                try
                {
                    if (Application.Current == null) { return; }

                    Application.Current.Dispatcher?.BeginInvoke(new Action(() => saveUpdate(this, e)));
                }
                catch (Exception ex)
                {
                    GlobalExceptionHandler.HandleException(this, ex);
                }
            }
        }

        /// <summary>
        /// Erstellt aus dem Ergebnis der Maximalkraftmessung eine isometrische Aktion.
        /// </summary>
        /// <param name="data">Ergebnis der Maximalkraftmessung</param>
        public MldAction CreateIsometricAction(MaximalkraftResult data)
        {
            // Only even indices of Gesamtkraft are examined: jump gets the index of the first
            // largest value, v0 the first index whose value reaches Ansprechschwelle. Example:
            // values 10, 50, 60, 40, 30 with threshold 55 check 10, 60 and 30, giving max 60 and
            // jump = v0 = 2. An empty curve leaves max, jump and v0 at 0.
            double max = 0.0;
            int jump = 0;
            int v0 = 0;
            for (int i = 0; i < data.Gesamtkraft.Length; i += 2)
            {
                if (data.Gesamtkraft[i] > max)
                {
                    max = data.Gesamtkraft[i];
                    jump = i;
                }
                if (data.Gesamtkraft[i] >= data.Ansprechschwelle && v0 == 0)
                {
                    v0 = i;
                }
            }

            // The action carries a new ID, the current TestID and Gewicht, and the execution type
            // unbekannt.
            MldAction action = new MldAction
            {
                JumpTime = DateTime.Now,
                ExecutedActionID = Guid.NewGuid(),
                TestExecutedID = TestID,
                Weight = Gewicht,
                Ausfuehrung = MldAction.ExecutionTypeEnum.unbekannt
            };

            // The full curve is copied as floats without windowing; missing side channels stay
            // null, and Times holds only jump and v0, not the marker list of getTimeList.
            ForceCurveData fcd

                = new ForceCurveData
                {
                    GesamtKraft = data.Gesamtkraft.Select(x => (float)x).ToArray(),
                    FLinks = data.Links?.Select(x => (float)x).ToArray(),
                    FRechts = data.Rechts?.Select(x => (float)x).ToArray(),
                    FVorne = data.Vorne?.Select(x => (float)x).ToArray(),
                    FHinten = data.Hinten?.Select(x => (float)x).ToArray(),
                    Times = new long[] { jump, v0 },
                    Jumped = jump,
                    V0 = v0

                } ;
            action.ForceCurve = fcd;
            
            // The four isometric slots (MldAction.Parameters[Isometric]: max, relative, left, right) also go
            // into the parameter columns they are read back from.
            action.JumpParameter = new double?[200];
            MldAction a = action;
            IReadOnlyList<int> iso = MldAction.Parameters[CycDBConstants.Isometric];
            a.ArrayData[17] = Gewicht;
            a.ArrayData[iso[0]] = max;
            // Relative maximum force is max in newtons (g / 1000 * 9.81) per kg body weight: 163100 g
            // is 1600 N, and 1600 / 80 = 20. A weight of 0 gives infinity or NaN.
            a.ArrayData[iso[1]] = max / 1000.0 * 9.81 / Gewicht;
            // A missing left or right channel gives 0.
            a.ArrayData[iso[2]] = data.Links?.Max() ?? 0.0;
            a.ArrayData[iso[3]] = data.Rechts?.Max() ?? 0.0;

            foreach (ParameterDescription d in MldAction.AllParameters.Where(x => iso.Contains(x.ArrayDataIndex)))
                a.JumpParameter[d.DatabaseIndex] = a.ArrayData[d.ArrayDataIndex];

            return a;
        }

        public void copyJumpCalcToAction(JumpCalcModel jc, Guid testSuit, out MldAction action)
        {
            // A null calculation leaves action null. Without jump parameters the action keeps only
            // its header (ID from the jump, test ID, weight, load, percent, sample rate) and gets
            // no parameter copy, curve or execution type.
            action = null;
            if (jc == null) { return; }
            action = new MldAction();
            action.JumpTime = DateTime.Now;
            action.ExecutedActionID = jc.JumpID;
            action.TestExecutedID = _testID;
            action.Weight = _gewicht;
            // Both load values use the session fields at callback time; a body weight of 0 makes
            // LastinProzent infinite or NaN.
            action.Load = _load-_gewicht;
            action.LastinProzent = _load/_gewicht*100.0;
            action.SampleRate = jc.CalcParam.SampleRate;

            if (jc.JumpParameter == null) { return; }
            MldAction a = action;

            try
            {
                // The action takes the calculation's array itself, so the body-weight slot written
                // below also changes jc.JumpParameter.
                action.JumpParameter = jc.JumpParameter;
                action.Ausfuehrung = MldAction.ExecutionTypeEnum.undefiniert;
                // Slot 2 is stored as p2 and read back as Load: the load in kg, not the calculation's
                // (Load - Weight) / g in the chain's unit.
                action.JumpParameter[(int)JumpParameterId.AbsoluteBodyWeight] = action.Load;

                // Each ArrayData slot takes the parameter column it is read back from (MldAction.AllParameters);
                // slot 17 is the test weight, as the readers set it.
                foreach (ParameterDescription d in MldAction.AllParameters)
                {
                    // Columns beyond the calculation's array are skipped and null values become 0,
                    // so each copied slot gets a number.
                    if (d.DatabaseIndex >= 0 && d.DatabaseIndex < jc.JumpParameter.Length)
                        action.ArrayData[d.ArrayDataIndex] = jc.JumpParameter[d.DatabaseIndex].GetValueOrDefault();
                }
                action.ArrayData[17] = _gewicht;

                // kompletten Kraftverlauf zusammenstellen
                long zeitLast = jc.TimeResultMarker.jumped + 1; // Maximaler Beschleunigung+1
                // The window ends one sample after the take-off marker, clamped to the last index
                // of the total force. Example with 1000 samples, jumped 500 and v0 350: zeitLast
                // 501, von 501 - 201 = 300, already before v0; with v0 250 the start moves back to
                // 250.
                if (zeitLast >= jc.Kraft.Length)
                {
                    zeitLast = jc.Kraft.Length - 1;
                }
                long von = zeitLast - 201; // Start vor 2s vor Jump-Marker
                if (von > jc.TimeResultMarker.v0)
                {
                    von = jc.TimeResultMarker.v0;
                }
                if (von < 0)
                {
                    von = 0;
                }
                action.ForceCurve = new ForceCurveData();
                // toFloat excludes the end index, so the window above gives 201 values, indices
                // 300 to 500. Each channel is checked against its own length, so a channel shorter
                // than zeitLast comes back null while the others are filled.
                action.ForceCurve.FHinten = toFloat(jc.KraftHinten, von, zeitLast);
                action.ForceCurve.FLinks = toFloat(jc.KraftLinks, von, zeitLast);
                action.ForceCurve.FRechts = toFloat(jc.KraftRechts, von, zeitLast);
                action.ForceCurve.FVorne = toFloat(jc.KraftVorne, von, zeitLast);
                action.ForceCurve.GesamtKraft = toFloat(jc.Kraft, von, zeitLast);
                // Jumped and V0 are relative to the window start: 500 - 300 = 200 and 350 - 300 =
                // 50; Times keeps the absolute markers.
                action.ForceCurve.Jumped = (int)(jc.TimeResultMarker.jumped - von);
                action.ForceCurve.V0 = (int)(jc.TimeResultMarker.v0 - von);
                action.ForceCurve.Times = getTimeList(jc.TimeResultMarker);
                // Every action that gets this far is marked valid; the checks below change only
                // the execution type.
                action.Gueltig = true;

                // Maximale Beschleunigungsgeschwindigkeit liegt sinnvollerweise nicht unter 1,3 m/s, ansonsten war es ein ungültiger Sprung
                if (a.JumpParameter[(int)JumpParameterId.MaximumVerticalVelocityDzmax] >= MldAction.minVmax)
                {
                    // The execution code from the calculation is used only if it names a defined
                    // enum value. Otherwise, and also when Vmax is below the minimum, the type
                    // becomes undefiniert. A null code or Vmax throws and ends in the catch.
                    if (Enum.IsDefined(typeof(MldAction.ExecutionTypeEnum), (int)a.JumpParameter[(int)JumpParameterId.IntJumpType].Value))
                    {
                        // For LoadedJump and BaseJump the calculation's code is taken as is,
                        // DropJump is always reaktiv, and for any other suite the type stays
                        // undefiniert from the start of the try block.
                        if (testSuit == CycDBConstants.LoadedJump)
                        {
                            action.Ausfuehrung = (MldAction.ExecutionTypeEnum)a.JumpParameter[(int)JumpParameterId.IntJumpType].Value;
                        }
                        // Automatische Auswertung auf Auswertung auflaufenten Sprung oder nicht angepasst, am 9.3.2020
                        if (testSuit == CycDBConstants.BaseJump)
                        {
                            action.Ausfuehrung = (MldAction.ExecutionTypeEnum)a.JumpParameter[(int)JumpParameterId.IntJumpType].Value;
                            // The flight-time height check that refined this type rests on results the
                            // jump calculation does not provide (jumpHeight_tflug and its limits).
                        }
                        // bei Dropjump wird nicht auf Auflaufen geprüft
                        if (testSuit == CycDBConstants.DropJump)
                        {
                            // The Fmax plausibility check that split the drop jump into its two result
                            // kinds (both reaktiv) rests on results the jump calculation does not provide.
                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
                        }
                    }
                    else
                    {
                        action.Ausfuehrung = MldAction.ExecutionTypeEnum.undefiniert;
                    }
                }
                else
                {
                    action.Ausfuehrung = MldAction.ExecutionTypeEnum.undefiniert;
                }
            }
            catch(Exception ex)
            {
                Log.Warning(ex, "Fehler bei Actionerstellung");
                Debugger.Break();

            }
        }

        private float[] toFloat(double[] Data, long von, long bis)
        {
            // Copies Data[von] up to Data[bis - 1] into a float array. Null comes back for null
            // data, a negative bound, a bound at or beyond the end, or bis below von; bis equal to
            // von gives an empty array.
            if(Data == null) { return null; }
            if(von < 0 || bis < 0) { return null; }
            if(von >= Data.Length || bis >= Data.Length) { return null; }
            long anzahl = bis - von;
            if(anzahl < 0) { return null; }
            float[] kraft = new float[anzahl];
            for(long i=0; i<anzahl; i++)
            {
                kraft[i] = (float)Data[i + von];
            }
            return kraft;
        }

        private long[] getTimeList(JumpCalcModel.TimeResultMarkerType markers)
        {
            // Fourteen markers are copied to the slot of their timeMarkerType value; the array has
            // 15 slots, so any slot not named here stays 0. The markers are absolute sample
            // indices of the calculation, unlike ForceCurve.Jumped and V0.
            long[] timeList = new long[15];

            timeList[(int)JumpCalcModel.timeMarkerType.triggeron] = markers.triggeron;
            timeList[(int)JumpCalcModel.timeMarkerType.jumped] = markers.jumped;
            timeList[(int)JumpCalcModel.timeMarkerType.landed] = markers.landed;
            timeList[(int)JumpCalcModel.timeMarkerType.Fmax] = markers.Fmax;
            timeList[(int)JumpCalcModel.timeMarkerType.vmax] = markers.vmax;
            timeList[(int)JumpCalcModel.timeMarkerType.Pmax] = markers.Pmax;
            timeList[(int)JumpCalcModel.timeMarkerType.smax] = markers.smax;
            timeList[(int)JumpCalcModel.timeMarkerType.v0] = markers.v0;
            timeList[(int)JumpCalcModel.timeMarkerType.F110] = markers.F110;
            timeList[(int)JumpCalcModel.timeMarkerType.FLastHalbe] = markers.FLastHalbe;
            timeList[(int)JumpCalcModel.timeMarkerType.EndJump] = markers.EndJump;
            timeList[(int)JumpCalcModel.timeMarkerType.vmin] = markers.vmin;
            timeList[(int)JumpCalcModel.timeMarkerType.Fmaxglobal] = markers.Fmaxglobal;
            timeList[(int)JumpCalcModel.timeMarkerType.ruhePos] = markers.ruhePos;

            return timeList;
        }


        /// <summary>
        /// Erstelle ein Test Suite Objekt, mit dem getestet und im Live-Betrieb ausgewertet wird 
        /// </summary>
        /// <param name="testSuiteID">
        /// Identifier der Test-Suite, im Moment nur als Guid
        /// </param>
        /// <returns></returns>
        private ITestModule CreateTestSuite(Guid testSuiteID)
        {
            // Four known suite IDs map to a module; any other ID gives null. The drop-jump module
            // gets no reference to this model, and the loaded and base jump modules get the
            // AthletDataM set at the time of the call.
            if(testSuiteID == CycDBConstants.LoadedJump)
            {
                return new LoadedJumpTestModule(this, AthletDataM);
            }
            if(testSuiteID == CycDBConstants.BaseJump)
            {
                return new BaseJumpTestSuite(this, AthletDataM);
            }
            if (testSuiteID == CycDBConstants.DropJump)
            {
                return new ReactiveJumpTestSuite();
            }
            if(testSuiteID == CycDBConstants.Isometric)
            {
                return new IsometricTestSuite(this);
            }

            return null;
        }

        /// <summary>
        /// Sucht nach der letzten Messung mit der letzten Belastung
        /// </summary>
        /// <param name="elasto"></param>
        /// <param name="stato"></param>
        /// <returns></returns>
        public bool getLastLoad(double minLoad, out double elasto, out double stato)
        {
            // Both outputs start at twice the body weight (80 gives 160) and keep that value when
            // false is returned. The earlier tests come from the data model for the current
            // TestID; fewer than two entries give false, and the first entry is dropped. The first
            // remaining test for which getMaxLoadKG succeeds with minLoad supplies both loads and
            // ends the search with true.
            elasto = 0;
            stato = 0;

            elasto = Gewicht * 2.0;
            stato = Gewicht * 2.0;

            // Ausgelagert in die DB-Abfragen auf DB-Ebene
            List<MldTestActions> list;
            if (AthletDataM == null)
            {
                list = null;
            }
            else
            {
                list = AthletDataM.getPrevTestActionList(TestID);
            }

            if (list == null || list.Count < 2) { return false; }

            list.RemoveAt(0);

            foreach (MldTestActions tas in list)
            {
                
                if (AthletDataM.getMaxLoadKG(tas, minLoad, out double maxElasto, out double maxStato, out _ ))
                {
                    elasto = maxElasto;
                    stato = maxStato;
                    return true;                    
                }
            }

            return false;
        }

        public IReadOnlyCollection<int> GetPreviousLoadPercents(double minLoadPercent, MldAction.ExecutionTypeEnum ausführung)
        {
            //Ausgelagert in die DB-Abfragen auf DB-Ebene
            List<MldTestActions> list;
            // Same list handling as getLastLoad: fewer than two entries give an empty result and
            // the first entry is skipped. Only the first analyseable test is used; the actions
            // getLoadedActions returns for the given execution type and minLoadPercent supply the
            // percentages, and the loop stops there even if none match.
            if (AthletDataM == null)
            {
                list = null;
            }
            else
            {
                list = AthletDataM.getPrevTestActionList(TestID);
            }

            if (list == null || list.Count < 2) return Array.Empty<int>();
            list.RemoveAt(0);

            var result = new List<int>();
            foreach (MldTestActions tas in list)
            {
                if (tas.IsAnalyseable)
                {
                    var actions = AthletDataM.getLoadedActions(tas, ausführung, minLoadPercent, out _);
                    if (actions == null)
                        break;

                    foreach (var action in actions)
                    {
                        // The cast truncates toward zero, so 149.7 becomes 149; duplicates are
                        // then removed.
                        result.Add((int)action.LastinProzent);
                    }
                    break;
                }
            }


            return result.Distinct().ToArray();
        }
    }
}
