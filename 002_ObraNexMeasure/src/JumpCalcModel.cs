/*
 * Turns one sampled vertical force curve into jump markers, reconstructed motion curves and a
 * table of numeric jump results. A caller sets ControlPrameter, AthletParameter, CalcParam and
 * Kraft, plus the optional left, right, front and back force arrays, and then calls updateCalc.
 * updateCalc checks the inputs and finds index markers such as trigger, take-off, landing, force
 * maximum and rest window. It integrates force against the athlete load into acceleration,
 * velocity, displacement and power, and fills the nullable JumpParameter array indexed by
 * JumpParameterId. ResultState and TimeResultMarker show how far the last run got, and assigning
 * Kraft discards all derived results.
 */
using System;
using ObraNex.DataStreams;

namespace ObraNex.Measure
{
    /// <summary>
    /// Klasse mit allen Parametern, Daten und Ergebnissen der Sprungberechnungen (Vetikalsprünge)
    /// </summary>
    public class JumpCalcModel
    {
        /// <summary>
        /// Strukur für die Algorithmus Parametrierung, die zur JumpCalc
        /// übergeben werden
        /// </summary>
        public struct CalcParamType
        {
            /// <summary>
            /// Sample Rate des Messsystems
            /// </summary>
            public double SampleRate;
            /// <summary>
            /// erlaubte Abweichung beim Ruhefenster
            /// </summary>
            public double ErlaubteRuheAbweichung;
            /// <summary>Triggerposition für den Start der Berechnung</summary>
            public long triggerOn;
        }

        /// <summary>
        /// Positionsmarker für die wichtigsten (Zwischen)Punkte im Sprung
        /// </summary>
        public struct TimeResultMarkerType
        {
            /// <summary>
            /// Trigger zum Start der Berechnung
            /// </summary>
            public long triggeron;
            /// <summary>
            /// Trigger zum Ende der Abflugsphase
            /// </summary>
            public long jumped;
            /// <summary>
            /// Position der gemessenen Landung
            /// </summary>
            public long landed;
            /// <summary>
            /// Position Absprungkraft Maximum
            /// </summary>
            public long Fmax;
            /// <summary>
            /// Position des maximalen Geschwindigkeitswertes V max
            /// </summary>
            public long vmax;
            /// <summary>
            /// Position der maximalen Leistung Pmax
            /// </summary>
            public long Pmax;
            /// <summary>
            /// global maximaler Weg
            /// </summary>
            public long smax;
            /// <summary>
            /// Position des Bewegungsbeginns (Geschwindigkeitstrigger) V0
            /// </summary>
            public long v0;
            /// <summary>
            /// Triggerposition bei 110% der Last vor dem Kraftmaximum
            /// </summary>
            public long F110;
            /// <summary>
            /// Position, an der die Kraft nach vmax unter die halbe Last fällt
            /// </summary>
            public long FLastHalbe;
            /// <summary>
            /// Ende des gemittelten Messfensters für die Ruhebestimmung
            /// </summary>
            public long ruhePos;
            /// <summary>
            /// tatsächlich verwendeter hoechster Wert für ErlaubteRuheAbweichung
            /// </summary>
            public double usedRuheAbweichung;
            /// <summary>
            /// Ende des von mir gesetzten Endes der Abflugsphase
            /// </summary>
            public long EndJump;
            /// <summary>
            /// Position der minimalen Geschwindigkeit vor v0
            /// </summary>
            public long vmin;
            /// <summary>
            /// Position des globalen Kraftmaximum
            /// </summary>
            public long Fmaxglobal;
            /// <summary>
            /// Abflugzeitpunkt in sec
            /// </summary>
            public double JumpedTime;
        }

        /// <summary>
        /// Slots of the marker list (ForceCurve.Times), in the column order the database stores them
        /// </summary>
        public enum timeMarkerType { triggeron, jumped, landed, Fmax, vmax, Pmax, smax, v0, F110, FLastHalbe, EndJump, vmin, Fmaxglobal, ruhePos }

        /// <summary>
        /// Ergebnisstatus der Messungen
        /// </summary>
        public enum ResultStateEnum
        {
            /// <summary>
            /// Ein Ergebnis ist nicht definiert
            /// </summary>
            none,
            /// <summary>
            /// Berechnungen laufen, es ist noch kein Ergebnis verfügbar
            /// </summary>
            calculating,
            /// <summary>
            /// Berechnungsfehler, es ist kein saubere Messung, Daten sind nicht vorhanden...
            /// </summary>
            calcError,
            /// <summary>
            /// Berechnungsfehler, es konnten nicht alle Ergebnisse berechnet werden (z.B. fehlen Links-Rechts Kräfte)
            /// </summary>
            partialResults,
            /// <summary>
            /// Berechnungen sind fertig - Ergebnisse Okay (im Rahmen der Messgenauigkeit...)
            /// </summary>
            ResultOk
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public JumpCalcModel()
        {
            // initData leaves the derived arrays and jump parameters null and all markers at 0;
            // _jumpID stays Guid.Empty and _calcStartTime stays DateTime.MinValue until the first
            // updateCalc fills them.
            initData();
        }

        /// <summary>
        /// Die Control-Parameter der Sprungberechnung
        /// </summary>
        public JumpAlgorithmControlParameter ControlPrameter
        {
            get { return _controlPrameter; }
            set { _controlPrameter = value; }
        }
        /// <summary>
        /// Held by reference; testInputData rejects null and reads MinWeight, Gravitation,
        /// FminReaktiv and MinFlightTimeReaktiv, and the later stages read FminJumped and
        /// SettleTime from it.
        /// </summary>
        private JumpAlgorithmControlParameter _controlPrameter;

        /// <summary>
        /// Die Daten zum zu testenden Sportler / Probanden (z.B. SArmgewicht)
        /// </summary>
        public JumpAlgorithmScanParameter AthletParameter
        {
            get { return _athletParameter; }
            set { _athletParameter = value; }
        }
        /// <summary>
        /// Load serves as the reference force that turns force into acceleration (force equal to
        /// Load gives zero acceleration), while Weight, when above zero, is the divisor for every
        /// relative result.
        /// </summary>
        private JumpAlgorithmScanParameter _athletParameter;

        /// <summary>
        /// Die Parameterisierung des Algorithmus (Triggerbedingungen
        /// etc...)
        /// </summary>
        public JumpCalcModel.CalcParamType CalcParam
        {
            get { return _calcParam; }
            set { _calcParam = value; }
        }
        /// <summary>
        /// A struct held by value, so the CalcParam getter hands out a copy and callers must assign
        /// a whole modified struct back; updateCalc itself writes a default ErlaubteRuheAbweichung
        /// into this field, and that value stays for later runs.
        /// </summary>
        private JumpCalcModel.CalcParamType _calcParam;

        /// <summary>
        /// Positionen (Array-Index) der wichtigsten Marker im Sprung
        /// </summary>
        public TimeResultMarkerType TimeResultMarker { get { return _timeResultMarker; } }

        /// <summary>
        /// Sets every marker index and both double members back to zero; called only through
        /// initData, so a new Kraft array never inherits positions from the previous curve.
        /// </summary>
        private void initTimeResultMarker()
        {
            _timeResultMarker.triggeron = 0;
            _timeResultMarker.jumped = 0;
            _timeResultMarker.landed = 0;
            _timeResultMarker.Fmax = 0;
            _timeResultMarker.vmax = 0;
            _timeResultMarker.Pmax = 0;
            _timeResultMarker.smax = 0;
            _timeResultMarker.v0 = 0;
            _timeResultMarker.F110 = 0;
            _timeResultMarker.FLastHalbe = 0;
            _timeResultMarker.ruhePos = 0;
            _timeResultMarker.EndJump = 0;
            _timeResultMarker.vmin = 0;
            _timeResultMarker.Fmaxglobal = 0;
            _timeResultMarker.JumpedTime = 0.0;
            _timeResultMarker.usedRuheAbweichung = 0.0;
        }

        /// <summary>
        /// All long members are sample indices into Kraft and the derived arrays; JumpedTime is in
        /// seconds and usedRuheAbweichung is a tolerance. TimeResultMarker returns a copy, so
        /// callers cannot change the markers.
        /// </summary>
        private TimeResultMarkerType _timeResultMarker;

        /// <summary>
        /// Eindeutige ID des Sprungs, z.B für das DB-System
        /// </summary>
        public Guid JumpID { get { return _jumpID; } }
        /// <summary>
        /// Created on the first updateCalc that finds it empty and kept for every later run, even
        /// after Kraft is replaced.
        /// </summary>
        private Guid _jumpID;

        /// <summary>
        /// Der berechnungsstatus 
        /// </summary>
        public ResultStateEnum ResultState { get { return _resultState; } }
        /// <summary>
        /// updateCalc resets this to none and leaves it at calcError, partialResults or ResultOk,
        /// depending on which stage the run reached.
        /// </summary>
        private ResultStateEnum _resultState;

        /// <summary>
        /// Berechnungsbeginn
        /// </summary>
        public DateTime CalcStartTime { get { return _calcStartTime; } }
        /// <summary>
        /// Set only while it still holds DateTime.MinValue, so it records the first calculation of
        /// this object and not the latest one.
        /// </summary>
        private DateTime _calcStartTime;

        /// <summary>
        /// Kraftdaten (TestdatenGesamt) des Sprungs
        /// </summary>
        public double[] Kraft
        {
            get { return _kraft; }
            set
            {
                // initData runs before the new array is stored, so previous jump parameters,
                // derived curves and markers are dropped; the side-force arrays, parameters, ID
                // and start time are kept.
                initData();
                _kraft = value;
            }
        }
        /// <summary>
        /// Primary force signal; its length n sizes every derived array, and every marker is an
        /// index into it.
        /// </summary>
        private double[] _kraft;
        /// <summary>
        /// Beschleunigungsdaten des Sprungs
        /// </summary>
        public double[] Beschleunigung { get { return _beschleunigung; } }
        /// <summary>
        /// This and the other derived curves stay null until updateCalc reaches its reconstruction
        /// stage; each then has the same length as Kraft.
        /// </summary>
        private double[] _beschleunigung;
        /// <summary>
        /// Wegdaten des Sprungs
        /// </summary>
        public double[] Weg { get { return _weg; } }
        private double[] _weg;
        /// <summary>
        /// Geschwindigkeitsdaten des Sprungs
        /// </summary>
        public double[] Geschwindigkeit { get { return _geschwindigkeit; } }
        private double[] _geschwindigkeit;
        /// <summary>
        /// Leistungsdaten des Sprungs
        /// </summary>
        public double[] Leistung { get { return _leistung; } }
        private double[] _leistung;
        /// <summary>
        /// Kraft links
        /// </summary>
        public double[] KraftLinks
        {
            get { return _kraftLinks; }
            set { _kraftLinks = value; }
        }
        /// <summary>
        /// The four side-force arrays are optional; they are read only in the last stage, and only
        /// when all four are non-null and at least as long as Kraft.
        /// </summary>
        private double[] _kraftLinks;
        /// <summary>
        /// Kraft Rechts
        /// </summary>
        public double[] KraftRechts
        {
            get { return _kraftRechts; }
            set { _kraftRechts = value; }
        }
        private double[] _kraftRechts;
        /// <summary>
        /// Kraft Vorne
        /// </summary>
        public double[] KraftVorne
        {
            get { return _kraftVorne; }
            set { _kraftVorne = value; }
        }
        private double[] _kraftVorne;
        /// <summary>
        /// Kraft Hinten
        /// </summary>
        public double[] KraftHinten
        {
            get { return _kraftHinten; }
            set { _kraftHinten = value; }
        }
        private double[] _kraftHinten;

        /// <summary>
        /// Berechnete Parameter des Sprungs
        /// </summary>
        public double?[] JumpParameter
        {
            get { return _jumpParameter; }
            set { _jumpParameter = value; }
        }

        /// <summary>
        /// Holds 200 slots addressed by (int)JumpParameterId; a null slot means the value was not
        /// computed in the last run.
        /// </summary>
        private double?[] _jumpParameter;

        /// <summary>
        /// Clears only the results of a calculation; the parameters and the side-force arrays are
        /// left untouched.
        /// </summary>
        private void initData()
        {
            _jumpParameter = null;
            _kraft = null;
            _beschleunigung = null;
            _geschwindigkeit = null;
            _weg = null;
            _leistung = null;
            initTimeResultMarker();
        }

        /// <summary>
        /// Checks the preconditions of updateCalc in order and returns false at the first one that
        /// fails, before anything is allocated or computed.
        /// </summary>
        private bool testInputData()
        {
            if (_controlPrameter == null) { return false; } // keine Kontrollparameter des Algos
            if (_athletParameter == null) { return false; } // keine Probandenparameter

            // Load and Weight must both reach MinWeight; Load is later a divisor when force is
            // turned into acceleration.
            if ((_athletParameter.Load < _controlPrameter.MinWeight) || (_athletParameter.Weight < _controlPrameter.MinWeight)) { return false; } // falsche Parameter, die die Berechnung unmöglich machen...

            // SampleRate and Gravitation must be positive because both are later divisors and
            // define the time step.
            if ((_calcParam.SampleRate <= 0.0) || (_controlPrameter.Gravitation <= 0.0)) { return false; } // falsche Calc Parameter

            if (_kraft == null) { return false; }
            // Fewer than 10 force samples are rejected outright, e.g. an array of length 9.
            if (Kraft.Length < 10) { return false; }

            // The trigger must lie in 1..n-1, e.g. for n = 1000 the values 0 and 1000 both fail,
            // because every later search starts at this index.
            if ((_calcParam.triggerOn < 1) || (_calcParam.triggerOn >= _kraft.Length)) { return false; } // falscher Triggerparameter - da gibts keine richtigen Ergebnisse

            // Both values drive the reactive test at the end; MinFlightTimeReaktiv times
            // SampleRate gives a window length in samples.
            if ((_controlPrameter.FminReaktiv <= 0.0) || (_controlPrameter.MinFlightTimeReaktiv <= 0.0)) { return false; } // primitiver Test der Fmax, Fmin paramter

            return true; // ok
        }

        /// <summary>
        /// Runs the full pipeline on the current inputs in fixed stages, each in its own try block.
        /// A failed check, a failed marker search or an exception in the first five stages sets
        /// calcError and returns false. The reactive stage ignores its exceptions, and the
        /// side-force stage returns true with partialResults when those arrays are missing or fail.
        /// </summary>
        public bool updateCalc()
        {
            // Reset first, so a failed input check never leaves ResultOk from an earlier run.
            _resultState = ResultStateEnum.none;
            // Fehlertoleranter Aufbau der Berechnungsfunktionsaufrufe !!!

            {
                // On failure nothing has been allocated yet, so the arrays of the previous run (or
                // null) remain visible.
                if (!testInputData())
                {
                    _resultState = ResultStateEnum.calcError;
                    return false;
                }
            }

            #region parameterinit-datenaufbereitung
            int i;

            // JumpParameter liste anlegen
            _jumpParameter = new double?[200];
            // Every slot starts null, so a value that is never computed reads as not available
            // instead of 0.
            for (i = 0; i < 200; i++) { _jumpParameter[i] = null; }
            // The jump type starts as DJTest; the reactive stage can refine it later.
            _jumpParameter[(int)JumpParameterId.IntJumpType] = (int)JumpTypeEnum.DJTest;

            // Algorithmusparameter zuweisen
            long n = _kraft.Length;

            bool ret;

            bool minMaxFound;
            long Fmin, FmaxPos;

            _resultState = ResultStateEnum.calculating;
            // Only the first run sets the start time; reruns on the same object keep the original
            // value.
            if (_calcStartTime == DateTime.MinValue)
            {
                _calcStartTime = default(DateTime);
                _calcStartTime = DateTime.Now;
            }
            // The ID is created once, so repeated runs on the same object report the same jump.
            if (_jumpID == Guid.Empty)
            {
                _jumpID = Guid.NewGuid();
            }
            double tmpcalc, tmpcalc2, tmpcalc3;
            double[] tmparray;
            double Fact;
            bool fok;
            #endregion
            #region Triggerbestimmung
            try
            {
                // The trigger from CalcParam becomes the first marker; the take-off and
                // force-maximum searches start from here.
                _timeResultMarker.triggeron = _calcParam.triggerOn;    // Triggerpos

                // Finde takeoff
                ret = ArrayTool.FindNegTrigger(_kraft, _timeResultMarker.triggeron, Kraft.Length,
                                               true, _controlPrameter.FminJumped, out _timeResultMarker.jumped);

                // Finde landing
                long takeoff = _timeResultMarker.jumped + (long)(_controlPrameter.SettleTime * _calcParam.SampleRate);
                // The landing search starts SettleTime seconds after take-off, e.g. 0.05 s at 1000
                // Hz starts 50 samples after jumped. If no landing is found, the run goes on with
                // landed set to n.
                if (!ArrayTool.FindPosTrigger(_kraft, takeoff, Kraft.Length,
                                                                true, _controlPrameter.FminJumped, out _timeResultMarker.landed))
                {
                    // n is one past the last valid index, so landed here marks the end of the data
                    // and must not be used to read an array.
                    _timeResultMarker.landed = _kraft.Length;
                }

                // Finde Maximum and minimum of Kraft
                minMaxFound = ArrayTool.GetMinMax(_kraft, _timeResultMarker.triggeron, _timeResultMarker.jumped,
                                                                out tmpcalc, out Fact, out Fmin, out FmaxPos);
                // Only the position of the force maximum between trigger and take-off is kept; the
                // value outputs are overwritten later.
                _timeResultMarker.Fmax = FmaxPos;

                // Finde auxiliary Kraftmaximum
                fok = ArrayTool.FindNegTrigger(_kraft, 0, _timeResultMarker.Fmax, false,
                                                _athletParameter.Load * 1.1, out _timeResultMarker.F110);

                // The non-short-circuit & joins the take-off search, the min/max search and the
                // F110 search, which looks backwards from Fmax for Load times 1.1 (e.g. 880 for a
                // Load of 800). Failing any of these fails the run, but a missing landing does
                // not.
                if (!(ret & minMaxFound & fok))
                {
                    _resultState = ResultStateEnum.calcError;
                    return false;
                }
            }
            catch
            {
                // Any exception in the marker search, such as an out-of-range index, ends the run
                // with calcError.
                _resultState = ResultStateEnum.calcError;
                return false;
            }
            #endregion
            #region Find Ruhephase 
            // ------- find ruhepunkt - flattness
            try
            {
                // The default tolerance is 5 + Load/40, e.g. 25 for a Load of 800; it is written
                // back into _calcParam, so later runs reuse it.
                if (_calcParam.ErlaubteRuheAbweichung <= 0.0) { _calcParam.ErlaubteRuheAbweichung = 5.0 + (_athletParameter.Load / 40.0); }
                double erlRuheAbw = _calcParam.ErlaubteRuheAbweichung;

                // Divisor for the tolerance; it grows by a factor of 1.5 after each successful
                // rest-window search.
                double erlRuheAbwTimes = 1.0;

                // Window length of a quarter second in samples, e.g. 250 at 1000 Hz.
                var samplerateP2 = (long)(_calcParam.SampleRate * (1.0/(4.0 * 1.0)));

                // FindRuheGW receives pos by ref and moves it; each retry resets it to the
                // trigger.
                var pos = _calcParam.triggerOn;

                // Minimum rest force is 3% of Load, e.g. 24 for a Load of 800, and shrinks by a
                // factor of 1.1 on each retry.
                double minFRuhe = _athletParameter.Load * 0.03;
                bool repeat2 = false;
                // Each successful search is recorded and then retried with a tighter tolerance,
                // e.g. 25, then 16.67, then 11.1. The loop stops at the first failed search or
                // once the divisor reaches 30, after at most nine recorded passes. FindRuheGW is
                // left of &&, so it is still called on the final check, but that result is not
                // recorded.
                while (ArrayTool.FindRuheGW(Kraft, 0, n, samplerateP2, _athletParameter.Load, ref pos, ref erlRuheAbw, minFRuhe) && (erlRuheAbwTimes < 30.0))
                {
                    repeat2 = true;
                    // wiederholen...
                    erlRuheAbwTimes = erlRuheAbwTimes * 1.5;

                    // The last successful pass wins, so ruhePos comes from the tightest tolerance
                    // that still found a rest window, and usedRuheAbweichung holds the tolerance
                    // that pass returned.
                    _timeResultMarker.ruhePos = pos;
                    _timeResultMarker.usedRuheAbweichung = erlRuheAbw;

                    // Each retry searches again from the trigger with the next smaller tolerance,
                    // instead of continuing from the previous result.
                    pos = _calcParam.triggerOn;
                    erlRuheAbw = _calcParam.ErlaubteRuheAbweichung / erlRuheAbwTimes;
                    minFRuhe /= 1.1;
                }

                // Without a single successful pass there is no rest position to zero velocity and
                // displacement against, so the run stops with calcError.
                if (!repeat2)
                {
                    _resultState = ResultStateEnum.calcError;
                    return false;
                }
            }
            catch
            {
                _resultState = ResultStateEnum.calcError;
                return false;
            }

            #endregion
            #region Rekonstruktion
            // Rekonstruktion der wichtigsten Werte
            _beschleunigung = new double[n];
            _weg = new double[n];
            _geschwindigkeit = new double[n];
            _leistung = new double[n];
            tmparray = new double[n];

            // Sample period in seconds, e.g. 0.001 at 1000 Hz; it is the integration step for
            // every integral below.
            double ts = 1.0 / _calcParam.SampleRate;

            double refState;
            try
            {
                for (i = 0; i < _kraft.Length; i++)
                {
                    // Net acceleration is F·g/Load − g, so F = Load gives 0 and F = 0 gives −g;
                    // e.g. Load 800, F 1600, g 9.81 gives 9.81.
                    _beschleunigung[i] = (_kraft[i] * _controlPrameter.Gravitation) / _athletParameter.Load - _controlPrameter.Gravitation;
                }
                // The integral is written into a new array through the out parameter, replacing
                // the tmparray allocated above.
                ArrayTool.Integrate(_beschleunigung, 0, ts, out tmparray);

                // Subtracting the integral at ruhePos makes velocity exactly zero at the rest
                // position, whatever offset the integration started with.
                refState = tmparray[_timeResultMarker.ruhePos];
                for (i = 0; i < tmparray.Length; i++)
                {
                    _geschwindigkeit[i] = tmparray[i] - refState;
                }

                ArrayTool.Integrate(_geschwindigkeit, 0, ts, out tmparray);
                // The same zeroing at ruhePos is applied to displacement, so heights and squat
                // depth are measured from the rest position.
                refState = tmparray[_timeResultMarker.ruhePos];
                for (i = 0; i < tmparray.Length; i++)
                {
                    _weg[i] = tmparray[i] - refState;
                }

                for (i = 0; i < _geschwindigkeit.Length; i++)
                {
                    // Power is velocity times the raw force sample, so it is in the units of Kraft
                    // times velocity.
                    _leistung[i] = _geschwindigkeit[i] * _kraft[i];
                }
            }
            catch
            {
                // An exception here, for example from a ruhePos outside the integrated array, ends
                // the run with calcError after the derived arrays have been replaced.
                _resultState = ResultStateEnum.calcError;
                return false;
            }

            #endregion
            #region Ablaufparameterbestimmung im Sprung: Bestimme Vertikalgeschwindigkeit starttime und div
            // Bestimme Vertikalgeschwindigkeit starttime und div
            try
            {
                // Min Max bestimmen
                ArrayTool.GetMinMax(_kraft, 0, _kraft.Length, out tmpcalc, out Fact, out Fmin, out FmaxPos);
                // This maximum covers the whole curve, including flight and landing, unlike Fmax,
                // which only covers trigger to take-off.
                _timeResultMarker.Fmaxglobal = FmaxPos;

                ArrayTool.GetMinMax(_geschwindigkeit, _timeResultMarker.F110, _timeResultMarker.jumped, out tmpcalc, out Fact, out Fmin, out FmaxPos);
                // Peak velocity is searched only between F110 and take-off; vmax bounds the later
                // search for v0.
                _timeResultMarker.vmax = FmaxPos;

                ArrayTool.GetMinMax(_leistung, _timeResultMarker.F110, _timeResultMarker.jumped, out tmpcalc, out Fact, out Fmin, out FmaxPos);
                // Peak power uses the same F110 to take-off window as vmax.
                _timeResultMarker.Pmax = FmaxPos;

                ArrayTool.GetMinMax(_weg, _timeResultMarker.jumped, _kraft.Length, out tmpcalc, out Fact, out Fmin, out FmaxPos);
                // Peak displacement is searched from take-off to the end of the data, which covers
                // the flight phase.
                _timeResultMarker.smax = FmaxPos;

                // wo ist Vertikalgeschwindigkeit 0 das erste Mal
                ArrayTool.FindNegTrigger(_geschwindigkeit, _timeResultMarker.ruhePos, _timeResultMarker.vmax, false, 0.05, out _timeResultMarker.v0);

                // ???? und was wenn v0 vor F110 liegt - Korrektur auf F110
                if (_timeResultMarker.v0 < _timeResultMarker.F110) { _timeResultMarker.v0 = _timeResultMarker.F110; }

                // wo fällt die Kraft nach vmax unter die halbe Last
                fok = ArrayTool.FindNegTrigger(_kraft, _timeResultMarker.vmax, _timeResultMarker.jumped, false, _athletParameter.Load * 0.5, out _timeResultMarker.FLastHalbe);

                // Find EndJump
                var minTime = (long)(0.1 * _calcParam.SampleRate);
                // FLastHalbe becomes EndJump only when it lies more than 0.1 s before take-off.
                // For example, with 100 samples at 1000 Hz and jumped 1500, FLastHalbe 1350 gives
                // EndJump 1350, while 1450 gives EndJump 1500.
                if (_timeResultMarker.jumped > _timeResultMarker.FLastHalbe + minTime)
                { _timeResultMarker.EndJump = _timeResultMarker.FLastHalbe; }
                else
                { _timeResultMarker.EndJump = _timeResultMarker.jumped; }

                // zum starten (minimum v' = vmin)
                fok = ArrayTool.GetMinMax(_geschwindigkeit, _timeResultMarker.ruhePos, _timeResultMarker.v0, out tmpcalc, out Fact, out Fmin, out FmaxPos);
                // Fmin receives the index of the velocity minimum between ruhePos and v0, so vmin
                // is a position, not a value.
                _timeResultMarker.vmin = Fmin;

                // Take-off time in seconds from the start of the array, e.g. 1500 / 1000 = 1.5 s.
                _timeResultMarker.JumpedTime = _timeResultMarker.jumped / _calcParam.SampleRate;
            }
            catch
            {
                _resultState = ResultStateEnum.calcError;
                return false;
            }
            #endregion
            #region Jumpparameter jparam
            try
            {
                // ------ Fmaximum absolut
                // Fmax bestimmen !!!! zwar auch schon im I vorhaden, aber nicht gesetzt
                _jumpParameter[(int)JumpParameterId.GlobalKraftMax] = _kraft[_timeResultMarker.Fmaxglobal];

                // --------- Parameterermittung im Sprung BEGIN
                _jumpParameter[(int)JumpParameterId.PeakForceAbsolute] = _kraft[_timeResultMarker.Fmax];
                // The peak values are read directly from the curves at the marker positions found
                // above.
                _jumpParameter[(int)JumpParameterId.MaximumVerticalVelocityDzmax] = _geschwindigkeit[_timeResultMarker.vmax];
                _jumpParameter[(int)JumpParameterId.MaximumPower] = _leistung[_timeResultMarker.Pmax];
                _jumpParameter[(int)JumpParameterId.MaximumVerticalVelocityNegativeDzmin] = _geschwindigkeit[_timeResultMarker.vmin];
                // The sample difference is divided by SampleRate to give seconds, e.g. (1500 −
                // 1200) / 1000 = 0.3.
                _jumpParameter[(int)JumpParameterId.FlightTime] = (_timeResultMarker.jumped - _timeResultMarker.F110) / _calcParam.SampleRate;
                // The time from vmin to v0, in seconds; it is negative if v0 lies before vmin.
                _jumpParameter[(int)JumpParameterId.TimeStartMax] = (_timeResultMarker.v0 - _timeResultMarker.vmin) / _calcParam.SampleRate;
                _jumpParameter[(int)JumpParameterId.TimeMaxSquat] = (_timeResultMarker.vmax - _timeResultMarker.v0) / _calcParam.SampleRate;
                // This stores (Fmax − v0) / SampleRate, a time in seconds, in the slot named
                // PeakForceAbsoluteBeforeTakeOff.
                _jumpParameter[(int)JumpParameterId.PeakForceAbsoluteBeforeTakeOff] = (_timeResultMarker.Fmax - _timeResultMarker.v0) / _calcParam.SampleRate;

                // Leistungsmittelung
                long dt02 = (long)(0.02 * _calcParam.SampleRate);
                long dt05 = (long)(0.05 * _calcParam.SampleRate);
                long dt1 = (long)(0.1 * _calcParam.SampleRate);

                // The points thp1 and thp2 split v0..vmax into thirds, e.g. v0 1000 and vmax 1300
                // give 1100 and 1200.
                long thp1 = _timeResultMarker.v0 + (long)((double)((_timeResultMarker.vmax - _timeResultMarker.v0) / 3.0));
                long thp2 = _timeResultMarker.v0 + (long)(2.0 * (double)((_timeResultMarker.vmax - _timeResultMarker.v0) / 3.0));

                // Only the first output of CalcMean is used, as the mean over the window; the
                // other two outputs are discarded.
                ArrayTool.CalcMean(_leistung, _timeResultMarker.vmin, _timeResultMarker.v0, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanPowerBrake] = tmpcalc;  // mittlere leistung
                ArrayTool.CalcMean(_leistung, _timeResultMarker.v0, _timeResultMarker.vmax, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanPower] = tmpcalc;  // mittlere leistung
                ArrayTool.CalcMean(_leistung, _timeResultMarker.v0, thp1, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanPowerFirstThird] = tmpcalc;  // mittlere leistung
                ArrayTool.CalcMean(_leistung, thp1, thp2, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanPowerSecondThird] = tmpcalc;  // mittlere leistung
                ArrayTool.CalcMean(_leistung, thp2, _timeResultMarker.vmax, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanPowerThirdThird] = tmpcalc;  // mittlere leistung
                ArrayTool.CalcMean(_leistung, _timeResultMarker.v0, _timeResultMarker.v0 + dt02, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanPowerStart02] = tmpcalc;  // mittlere leistung Start
                // The windows before the start reach 50 ms (dt05) and, for InstantPower, 100 ms
                // (dt1) back from v0.
                ArrayTool.CalcMean(_leistung, _timeResultMarker.v0 - dt05, _timeResultMarker.v0, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanPowerBeforeStart] = tmpcalc;  // mittlere leistung vor Loslauf
                ArrayTool.CalcMean(_leistung, _timeResultMarker.v0 - dt1, _timeResultMarker.v0, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.InstantPower] = tmpcalc;  // Strategiepunkt

                // ----------------- Bodenkontaktzeit, mittlere Kräfte und Geschwindigkeiten im Fenster I2b
                ArrayTool.CalcMean(_kraft, _timeResultMarker.vmin, _timeResultMarker.v0, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanForceBrake] = tmpcalc;  // mittlere Kraft im Fenster
                ArrayTool.CalcMean(_kraft, _timeResultMarker.v0, _timeResultMarker.vmax, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanForcePowerCalculation] = tmpcalc;  // mittlere Kraft im Fenster
                ArrayTool.CalcMean(_kraft, _timeResultMarker.v0, thp1, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanForceFirstThird] = tmpcalc;  // mittlere Kraft im Fenster
                ArrayTool.CalcMean(_kraft, thp1, thp2, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanForceSecondThird] = tmpcalc;  // mittlere Kraft im Fenster
                ArrayTool.CalcMean(Kraft, thp2, _timeResultMarker.vmax, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanForceThirdThird] = tmpcalc;  // mittlere Kraft im Fenster
                ArrayTool.CalcMean(_kraft, _timeResultMarker.v0, _timeResultMarker.v0 + dt02, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanForceBeginning] = tmpcalc;  // mittlere Kraft im Fenster
                ArrayTool.CalcMean(_kraft, _timeResultMarker.v0 - dt05, _timeResultMarker.v0, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanForceBeforeTakeOff] = tmpcalc;  // mittlere Kraft im Fenster
                // Despite the slot name, this stores the force sample at index v0, not a position.
                _jumpParameter[(int)JumpParameterId.GlobalMinimumForcePosition] = _kraft[_timeResultMarker.v0];  // Strategiepunkt

                ArrayTool.CalcMean(_geschwindigkeit, _timeResultMarker.v0, _timeResultMarker.vmax, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanFlightVelocity] = tmpcalc;  // mittlere Geschwindigkeit im Fenster
                ArrayTool.CalcMean(_geschwindigkeit, _timeResultMarker.v0, thp1, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanVerticalVelocityFirstThird] = tmpcalc;  // mittlere Geschwindigkeit im Fenster
                ArrayTool.CalcMean(_geschwindigkeit, thp1, thp2, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanVerticalVelocitySecondThird] = tmpcalc;  // mittlere Geschwindigkeit im Fenster
                ArrayTool.CalcMean(_geschwindigkeit, thp2, _timeResultMarker.vmax, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanVerticalVelocityThirdThird] = tmpcalc;  // mittlere Geschwindigkeit im Fenster
                ArrayTool.CalcMean(_geschwindigkeit, _timeResultMarker.v0, _timeResultMarker.v0 + dt02, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanVerticalVelocityBeginning] = tmpcalc;  // mittlere Geschwindigkeit im Fenster
                ArrayTool.CalcMean(_geschwindigkeit, _timeResultMarker.v0 - dt05, _timeResultMarker.v0, out tmpcalc, out tmpcalc2, out tmpcalc3);
                _jumpParameter[(int)JumpParameterId.MeanVerticalVelocityBeforeTakeOff] = tmpcalc;  // mittlere Geschwindigkeit im Fenster
                // Velocity at the take-off sample; the second height value below is computed from
                // it.
                _jumpParameter[(int)JumpParameterId.MaximumVerticalVelocityPzmax] = _geschwindigkeit[_timeResultMarker.jumped];  // Strategiepunkt

                double tmpcalcTemp;
                // Height is v²/(2g) scaled by 100, e.g. v = 2.5 and g = 9.81 give 6.25/19.62 =
                // 0.3186, stored as 31.86; a null velocity reads as 0.
                tmpcalcTemp = _jumpParameter[(int)JumpParameterId.MaximumVerticalVelocityDzmax].GetValueOrDefault()
                              * _jumpParameter[(int)JumpParameterId.MaximumVerticalVelocityDzmax].GetValueOrDefault()
                              / (2.0 * _controlPrameter.Gravitation);
                _jumpParameter[(int)JumpParameterId.MaximalJumpHeigth] = tmpcalcTemp * 100;
                tmpcalcTemp = _jumpParameter[(int)JumpParameterId.MaximumVerticalVelocityPzmax].GetValueOrDefault()
                              * _jumpParameter[(int)JumpParameterId.MaximumVerticalVelocityPzmax].GetValueOrDefault()
                              / (2.0 * _controlPrameter.Gravitation);
                _jumpParameter[(int)JumpParameterId.MaximalAcceleratedJumpHeigth] = tmpcalcTemp * 100;

                // Displacement between v0 and vmax; Squat is the first output times 100 and
                // MaximalSquat is the second minus the first, times 100.
                ArrayTool.GetMinMax(Weg, _timeResultMarker.v0, _timeResultMarker.vmax, out tmpcalc, out Fact, out Fmin, out FmaxPos);
                _jumpParameter[(int)JumpParameterId.Squat] = tmpcalc * 100;
                _jumpParameter[(int)JumpParameterId.MaximalSquat] = (Fact - tmpcalc) * 100;
                // The squat type comes from |Fact| falling within 0.1 of 0.2, 0.4 or 0.6, e.g.
                // −0.35 gives CMJ. Values such as 0.05 or 0.75 match none, and the slot then stays
                // null.
                if ((Math.Abs(Math.Abs(Fact) - 0.2) < 0.1))
                {
                    _jumpParameter[(int)JumpParameterId.IntSquatJumpType] = (int)JumpTypeEnum.SSJ;
                }
                else if ((Math.Abs(Math.Abs(Fact) - 0.4) < 0.1))
                {
                    _jumpParameter[(int)JumpParameterId.IntSquatJumpType] = (int)JumpTypeEnum.CMJ;
                }
                else if ((Math.Abs(Math.Abs(Fact) - 0.6) < 0.1))
                {
                    _jumpParameter[(int)JumpParameterId.IntSquatJumpType] = (int)JumpTypeEnum.CMJFast;
                }

                // I2a Impuls berechnen
                ArrayTool.Integrate(_kraft, _timeResultMarker.v0, _timeResultMarker.vmax, 0, ts, out tmparray);
                // The integral array is read at absolute index vmax − 1, the last sample inside
                // the v0..vmax range, which is the impulse up to vmax.
                _jumpParameter[(int)JumpParameterId.ImpulsMaxVmax] = tmparray[_timeResultMarker.vmax - 1]; // zeitindex---
                ArrayTool.Integrate(_kraft, _timeResultMarker.v0, _timeResultMarker.jumped, 0, ts, out tmparray);
                _jumpParameter[(int)JumpParameterId.ImpulsMaxTakeOff] = tmparray[_timeResultMarker.jumped - 1]; // zeitindex---

                // The comparison is false for a null or non-positive value, so division by zero is
                // avoided; e.g. 31.86 / 0.3 / 10 = 10.62.
                if (_jumpParameter[(int)JumpParameterId.FlightTime] > 0.0) // ueberfluess? aber to be sure::
                {
                    _jumpParameter[(int)JumpParameterId.ReactiveStrengthJumpHeigthPerContactTime] = _jumpParameter[(int)JumpParameterId.MaximalJumpHeigth]
                                                                                                    / _jumpParameter[(int)JumpParameterId.FlightTime] / 10.0;
                }

                // Leistungsgewicht bestimmung
                if (_athletParameter.Weight > 0.0)
                {
                    // Leistungsgewicht definiert
                    // Werte werden durch das Leistungsgewicht dividiert und nicht durch das Lastgewicht,
                    // dadurch sind die Werte dann vergleichbar....
                    double massPowerGewicht = _athletParameter.Weight / _controlPrameter.Gravitation;

                    // massPowerGewicht is Weight/g, e.g. 750/9.81 = 76.45; RelativeBodyMass is
                    // Load·100/Weight, e.g. 800·100/750 = 106.7, and AbsoluteBodyWeight is (Load −
                    // Weight)/g = 5.1.
                    _jumpParameter[(int)JumpParameterId.RelativeBodyMass] = _athletParameter.Load * 100.0 / _athletParameter.Weight;
                    _jumpParameter[(int)JumpParameterId.AbsoluteBodyWeight] = _athletParameter.Load / _controlPrameter.Gravitation - massPowerGewicht;

                    // Each relative value is the absolute value divided by massPowerGewicht, with
                    // a null source read as 0. These relative slots exist only when Weight > 0.
                    var tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanPowerBrake].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanPowerBrakeRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanPowerBeforeStart].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanPowerBeforeStartRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanPower].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanPowerRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanPowerFirstThird].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanPowerFirstThirdRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanPowerSecondThird].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanPowerSecondThirdRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanPowerThirdThird].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanPowerThirdThirdRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MaximumPower].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MaximumPowerRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanPowerStart02].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanPowerStart02Rel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.InstantPower].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.InstantPowerRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.GlobalMinimumForcePosition].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.GlobalMinimumForcePositionRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.PeakForceAbsolute].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.PeakForceAbsoluteRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanForceBrake].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanForceBrakeRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanForceBeforeTakeOff].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanForceBeforeTakeOffRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanForcePowerCalculation].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanForcePowerCalculationRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanForceFirstThird].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanForceFirstThirdRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanForceSecondThird].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanForceSecondThirdRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanForceThirdThird].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanForceThirdThirdRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.GlobalKraftMax].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.GlobalKraftMaxRel] = tmpRefCalc;
                    tmpRefCalc = _jumpParameter[(int)JumpParameterId.MeanForceBeginning].GetValueOrDefault() / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MeanForceBeginningRel] = tmpRefCalc;

                    // A product of the relative braking power and the relative mean power, stored
                    // without further scaling.
                    _jumpParameter[(int)JumpParameterId.ContactHeightFlightTime] = _jumpParameter[(int)JumpParameterId.MeanPowerBrakeRel].GetValueOrDefault()
                                                                                   * _jumpParameter[(int)JumpParameterId.MeanPowerRel].GetValueOrDefault();

                    // "Sprungparameter..."
                    ArrayTool.CalcMean(Leistung, _timeResultMarker.v0, _timeResultMarker.v0 + dt1, out tmpcalc, out tmpcalc2, out tmpcalc3);
                    // Mean power over the 100 ms after v0, divided by massPowerGewicht.
                    _jumpParameter[(int)JumpParameterId.Sparamx1] = tmpcalc / massPowerGewicht;

                    // P+ 200ms Setup
                    ArrayTool.CalcMean(Leistung, _timeResultMarker.v0, _timeResultMarker.v0 + dt1 + dt1, out tmpcalc, out tmpcalc2, out tmpcalc3);
                    // The same slot is written again over 200 ms after v0 (dt1 twice), so this
                    // wider window is the value that remains.
                    _jumpParameter[(int)JumpParameterId.Sparamx1] = tmpcalc / massPowerGewicht;

                    // A nullable comparison: when MeanPowerRel is 0 the ratio is skipped and its
                    // slot stays null; otherwise, e.g. 50 / 200 · 100 = 25.
                    if (_jumpParameter[(int)JumpParameterId.MeanPowerRel] != 0.0)
                    {
                        _jumpParameter[(int)JumpParameterId.ContactMaximumRatio] = _jumpParameter[(int)JumpParameterId.MeanPowerFirstThirdRel].GetValueOrDefault()
                                                                                   / _jumpParameter[(int)JumpParameterId.MeanPowerRel].GetValueOrDefault() * 100.0;
                    }

                    // The product of the two relative powers divided by 100; the following step
                    // makes a negative result positive, so the stored value is never negative.
                    _jumpParameter[(int)JumpParameterId.MusclePowerPmusMdp] = _jumpParameter[(int)JumpParameterId.MeanPowerBrakeRel].GetValueOrDefault()
                                                                              * _jumpParameter[(int)JumpParameterId.MeanPowerRel].GetValueOrDefault() / 100.0;
                    if (_jumpParameter[(int)JumpParameterId.MusclePowerPmusMdp].GetValueOrDefault() < 0.0)
                    {
                        _jumpParameter[(int)JumpParameterId.MusclePowerPmusMdp] = -_jumpParameter[(int)JumpParameterId.MusclePowerPmusMdp].GetValueOrDefault();
                    }
                }
            }
            catch
            {
                _resultState = ResultStateEnum.calcError;
                return false; // calculation error
            }
            #endregion
            #region Reaktiv Test                                                                                        
            // -------------------- Reaktiv Test

            try
            {
                // Starts from DJTest; an exception anywhere in this stage is ignored, and
                // IntJumpType then keeps the DJTest value set earlier.
                int jumpType = (int)JumpTypeEnum.DJTest;
                    // vom Ruhepunkt bis zum Trigger die erste Position suchen, an der die Kraft nicht über FminReaktiv liegt
                    long y;
                    long nl;
                    // Scans from the rest position to the trigger for the first force sample at or
                    // below FminReaktiv; when none is found, nl ends equal to triggeron.
                    for (nl = _timeResultMarker.ruhePos; nl < _timeResultMarker.triggeron; nl++)
                    {
                        if (Kraft[nl] <= _controlPrameter.FminReaktiv)
                        {
                            break;
                        }
                    }
                    if (nl < _timeResultMarker.triggeron)
                    {
                        // The minimum flight time becomes a sample count, e.g. 0.1 s at 1000 Hz
                        // gives 100. A mean force below FminReaktiv over that window marks the
                        // jump as DJnotReactive.
                        y = (long)(_controlPrameter.MinFlightTimeReaktiv * _calcParam.SampleRate);  // Die Flugzeit Mindestzeit in Sekunden umrechnen und in den Array-Index...
                        ArrayTool.CalcMean(Kraft, nl, nl + y, out tmpcalc, out tmpcalc2, out tmpcalc3);
                        if (tmpcalc < _controlPrameter.FminReaktiv)
                        {
                            jumpType = (int)JumpTypeEnum.DJnotReactive;
                        }
                    }

                    // Only a jump still typed DJTest is refined, and only when InstantPowerRel
                    // exists, which requires Weight > 0.
                    if ((jumpType == (int)JumpTypeEnum.DJTest)
                        && (_jumpParameter[(int)JumpParameterId.InstantPowerRel].HasValue))
                    {
                        // The elastic check comes first, so a value below minPposForElasto is
                        // typed DJ_elastic even when it also lies between −1 and 1.
                        if (_jumpParameter[(int)JumpParameterId.InstantPowerRel].GetValueOrDefault() < _athletParameter.minPposForElasto)
                        {
                            jumpType = (int)JumpTypeEnum.DJ_elastic;
                        }
                        else if ((_jumpParameter[(int)JumpParameterId.InstantPowerRel].GetValueOrDefault() < 1.0)
                                 && (_jumpParameter[(int)JumpParameterId.InstantPowerRel].GetValueOrDefault() > -1.0))
                        {
                            // DJ_airJump applies when InstantPowerRel lies strictly between −1 and
                            // 1 and is not below minPposForElasto.
                            jumpType = (int)JumpTypeEnum.DJ_airJump;
                        }
                    }

                    // IntJumpTypeLim receives the same final type as IntJumpType.
                    _jumpParameter[(int)JumpParameterId.IntJumpType] = jumpType;
                    _jumpParameter[(int)JumpParameterId.IntJumpTypeLim] = _jumpParameter[(int)JumpParameterId.IntJumpType];
                }
            catch
            {
                // hier nichts tun
            }
            #endregion 
            #region LR Achebestimmung  
            // partialResults is set before the side-force checks, so every early return below
            // reports success with this state.
            _resultState = ResultStateEnum.partialResults;
            try
            {
                // Without all four side-force arrays, the core results stay as they are and the
                // run ends successfully as partialResults.
                if ((_kraftLinks == null) || (_kraftRechts == null) || (_kraftHinten == null) || (_kraftVorne == null))
                {
                    return true;
                }
                else if ((_kraftLinks.Length < _kraft.Length) || (_kraftRechts.Length < _kraft.Length) || (_kraftHinten.Length < _kraft.Length) || (_kraftVorne.Length < _kraft.Length))
                {
                    // Side arrays shorter than Kraft would be indexed with Kraft positions below,
                    // so the stage is skipped instead.
                    return true;
                }

                // LRBalanace-Berechnung   (R-L) / (R+L)
                double fL, fR;
                long maxPosLinks;
                // Only the value and index of the maximum of the left force within v0..vmax are
                // used; the right, front and back maxima follow the same pattern.
                ArrayTool.GetMinMax(_kraftLinks, _timeResultMarker.v0, _timeResultMarker.vmax, out tmpcalc, out Fact, out Fmin, out maxPosLinks);
                _jumpParameter[(int)JumpParameterId.MaximalForceLeftSide] = Fact;

                long maxPosRechts;
                ArrayTool.GetMinMax(_kraftRechts, _timeResultMarker.v0, _timeResultMarker.vmax, out tmpcalc, out Fact, out Fmin, out maxPosRechts);
                _jumpParameter[(int)JumpParameterId.MaximalForceRightSide] = Fact;

                // The index difference becomes seconds, positive when the left maximum comes
                // later, e.g. 20 samples at 1000 Hz give 0.02.
                _jumpParameter[(int)JumpParameterId.TimeShiftBetweenMaximalForces] = (maxPosLinks - maxPosRechts) / _calcParam.SampleRate;

                long ymaxvorne, ymaxhinten;
                ArrayTool.GetMinMax(_kraftVorne, _timeResultMarker.v0, _timeResultMarker.vmax, out tmpcalc, out Fact, out Fmin, out ymaxvorne);
                _jumpParameter[(int)JumpParameterId.MaximalForceFrontSide] = Fact;

                ArrayTool.GetMinMax(_kraftHinten, _timeResultMarker.v0, _timeResultMarker.vmax, out tmpcalc, out Fact, out Fmin, out ymaxhinten);
                _jumpParameter[(int)JumpParameterId.MaximalForceBackSide] = Fact;

                _jumpParameter[(int)JumpParameterId.TimeShiftBetweenFrontBackMaximalForces] = (ymaxvorne - ymaxhinten) / _calcParam.SampleRate;
                // Sums (front − back)/total force over v0..vmax and divides by the sample count to
                // give the mean normalised difference, e.g. over 300 samples.
                double mvoter = 0.0;
                long i33;
                for (i33 = _timeResultMarker.v0; i33 < _timeResultMarker.vmax; i33++)
                {
                    mvoter += (_kraftVorne[i33] - _kraftHinten[i33]) / _kraft[i33];
                }
                _jumpParameter[(int)JumpParameterId.FLEInstantaneousForceDifferenceBetweenKnee] = mvoter / (_timeResultMarker.vmax - _timeResultMarker.v0);

                // The balance at the force maximum is (R − L)/(R + L)·100, e.g. L 400 and R 440
                // give 4.76.
                fL = _kraftLinks[_timeResultMarker.Fmax];
                fR = _kraftRechts[_timeResultMarker.Fmax];

                _jumpParameter[(int)JumpParameterId.LinearBalanace] = 1.0 * (fR - fL) / (fR + fL) * 100.0;

                // positiv - negative Arbeit R-L
                ArrayTool.Integrate(_kraftLinks, _timeResultMarker.v0, _timeResultMarker.vmax, 0, 1.0 / _calcParam.SampleRate, out tmparray);
                // Each integral is read at vmax − 1, as for ImpulsMaxVmax, giving the left and
                // right impulse over v0..vmax.
                fL = tmparray[_timeResultMarker.vmax - 1]; // zeitindex---
                ArrayTool.Integrate(_kraftRechts, _timeResultMarker.v0, _timeResultMarker.vmax, 0, 1.0 / _calcParam.SampleRate, out tmparray);
                fR = tmparray[_timeResultMarker.vmax - 1]; // zeitindex---

                // A zero total impulse skips the balance, so its slot stays null instead of
                // holding a division result.
                if ((fL + fR) != 0)
                {
                    _jumpParameter[(int)JumpParameterId.ImpulsLRBalance] = 1.0 * (fR - fL) / (fL + fR) * 100.0;
                }

                // Window length of 20 ms in samples, e.g. 20 at 1000 Hz, for the impulse balance
                // just before v0, read at index v0 − 1.
                var mttAnzPer = (long)(0.02 * _calcParam.SampleRate);
                ArrayTool.Integrate(_kraftLinks, _timeResultMarker.v0 - mttAnzPer, _timeResultMarker.v0, 0, 1.0 / _calcParam.SampleRate, out tmparray);
                fL = tmparray[_timeResultMarker.v0 - 1]; // zeitindex---
                ArrayTool.Integrate(_kraftRechts, _timeResultMarker.v0 - mttAnzPer, _timeResultMarker.v0, 0, 1.0 / _calcParam.SampleRate, out tmparray);
                fR = tmparray[_timeResultMarker.v0 - 1]; // zeitindex---
                if ((fL + fR) != 0)
                {
                    _jumpParameter[(int)JumpParameterId.ImpulsLRBalanceBeginn] = 1.0 * (fR - fL) / (fL + fR) * 100;
                }

                // The relative side maxima are added only when Weight is positive, using the same
                // divisor as the relative values above.
                if (_athletParameter.Weight > 0.0)
                {
                    // leistungsgewicht definiert
                    double massPowerGewicht = _athletParameter.Weight / _controlPrameter.Gravitation;

                    _jumpParameter[(int)JumpParameterId.MaximalForceLeftSideRel] = _jumpParameter[(int)JumpParameterId.MaximalForceLeftSide].GetValueOrDefault()
                                                                                   / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MaximalForceRightSideRel] = _jumpParameter[(int)JumpParameterId.MaximalForceRightSide].GetValueOrDefault()
                                                                                    / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MaximalForceFrontSideRel] = _jumpParameter[(int)JumpParameterId.MaximalForceFrontSide].GetValueOrDefault()
                                                                                    / massPowerGewicht;
                    _jumpParameter[(int)JumpParameterId.MaximalForceBackSideRel] = _jumpParameter[(int)JumpParameterId.MaximalForceBackSide].GetValueOrDefault()
                                                                                   / massPowerGewicht;
                }
            }
            catch
            {
                // An exception in this stage still returns true, leaving the partialResults state
                // set above.
                return true;
            }
            #endregion
            // ResultOk is reached only when every stage, including the side-force balance, has run
            // without returning early.
            _resultState = ResultStateEnum.ResultOk;
            return true;
        }
    }
}
