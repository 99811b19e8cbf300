/*
 * Detects one jump in the first input stream with a threshold state machine. Each doWork call
 * reads the samples from lastWorked up to the stream's current last. It advances through waitTP,
 * TponPlatform, Forcetriggeron, Forcetriggeroff, Tpjumped and Tplanded, and several states can
 * pass in one call when their events are already in the data. Sample indices of each event are
 * kept in _timeScanMarker, and lastWorked records how far the scan has got. When a landing is
 * found, it derives the JumpStart/JumpEnd window, raises MeasureDoneEvent and stops. DoStart
 * requires AthletParameter with Load and Weight at least MinWeight.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using ObraNex.DataStreams;
using ObraNex.Measure;

namespace ObraNex.Measure.AbstractEndPoints
{
  public class JumpScanAlgorithm: AbstractEndPoints
  {
    private double _sampleRate = 1.0; // wird aus _workingDataStreamList[0] ermittelt, wenn gestartet wird.
    private JumpAlgorithmControlParameter _controlParameter = new JumpAlgorithmControlParameter();
    private JumpAlgorithmScanParameter _athletParameter;
    private ScannerStateType _scannerState;
    private JumpScanResults _scanResult;
    private long startPos;
    private long lastWorked;

    public enum ScannerStateType
    {
        ready = 0,
        waitTP = 1,
        TponPlatform = 2,
        Forcetriggeron = 3,
        Forcetriggeroff = 4,
        Tpjumped = 5,
        Tplanded = 6,
        Timeout = 7,
        Calculating = 8,
        Done = 9, 
        cancled = 10, 
        update = 11
    }

    protected struct TimeScanMarkerType
    {
      /// <summary>
      /// All markers are absolute stream indices, not offsets into the current data block.
      /// </summary>
      public long dataReady; // aktueller tiscnt.ready
      public long TPonPlatform; // TP betätigt
      public long triggeron; // Kraft-Trigger on
      public long triggeroff; // Kraft-Trigger off
      public long jumped; // TP Sprungerkennung
      public long landed; // TP Landeerkennung
    }
    private TimeScanMarkerType _timeScanMarker;

    /// <summary>
    /// JumpStart and JumpEnd bound the stored jump window; triggerOn is the index where force first
    /// rose above the trigger threshold.
    /// </summary>
    public struct JumpScanResults
    {
      public long JumpStart;
      public long JumpEnd;
      public long triggerOn;
    }

    public JumpScanAlgorithm()  // Constructor
    {
      resetStateMachine();
    }

    public JumpAlgorithmControlParameter ControlParameterX
    {
      get {
        return _controlParameter;
        }
      set {
        _controlParameter = value;
        }
    }

    public JumpAlgorithmScanParameter AthletParameter 
    {
      get {
        return _athletParameter;
      }
      set {
        _athletParameter = value;
      }
    }

    public ScannerStateType ScannerState 
    {
      get { return _scannerState; }
    }

    public JumpScanResults ScanResult { get{ return _scanResult; } }

    private void resetStateMachine()
    {
      _scannerState = ScannerStateType.ready;
      _timeScanMarker.dataReady = 0;
      _timeScanMarker.jumped = 0;
      _timeScanMarker.landed = 0;
      _timeScanMarker.TPonPlatform = 0;
      _timeScanMarker.triggeron = 0;
      _timeScanMarker.triggeroff = 0;
      _scanResult.JumpStart = 0;
      _scanResult.JumpEnd = 0;
      _scanResult.triggerOn = 0;
    }

    protected override void updateState()
    {
      base.updateState();
      _workingDataStreamList = new List<DataStream>(InputDataStreamList);
      if( _workingDataStreamList != null )
      {
        if( _workingDataStreamList.Count > 0 )
        {
          State = AbstractMeasureAlgorithmStateEnum.Configured;
        }
      }
    }

    public override void DoStart() // Überladen von Threadstart!
    {
      updateState();
      // Defaults the start to the current end of the data, so only samples after starting are
      // scanned.
      long startPos = DataStreamTools.GetMinLast(_workingDataStreamList);
      DoStart(startPos);
    }

    public void DoStart( long Startposition )
    {
      updateState();
      if( _workingDataStreamList != null )
      {
        if( _workingDataStreamList.Count <= 0 )
        {
          throw new ConfigurationErrorsException("zu wenig Inputs");
        }
      }

      startPos = Startposition;
      // A negative start counts back from the shortest stream's end and is clamped to 0.
      if( Startposition < 0 )
      {
        startPos = DataStreamTools.GetMinLast(_workingDataStreamList) + Startposition;
      }
      if( startPos < 0 )
      {
        startPos = 0;
      }
      lastWorked = startPos;

      double sampleRate = _workingDataStreamList[0].Frequenz;
      if( sampleRate <= 0 )
        throw new ConfigurationErrorsException("JumpScanAlgorithm: Ungültige Messfrequenz");
      _sampleRate = sampleRate;
      
      if( AthletParameter == null)
        throw new ConfigurationErrorsException("JumpScanAlgorithm: keine Athletenparamter gestzt");

      if( _athletParameter.Load < _controlParameter.MinWeight )
          throw new ConfigurationErrorsException("JumpScanAlgorithm: Last zu niedrig");
      if( _athletParameter.Weight < _controlParameter.MinWeight )
          throw new ConfigurationErrorsException("JumpScanAlgorithm: Gewicht zu niedrig");

      // Clears markers and results before the worker starts, so a repeated start begins again at
      // waitTP.
      resetStateMachine(); 
       
      base.DoStart();
    }

    protected override void doWork()
    {
      // Only stream 0 is scanned, even though all inputs are copied into the working list.
      long first = _workingDataStreamList[0].First;
      long last = _workingDataStreamList[0].Last;

      if( lastWorked < first )
        lastWorked = first;
      if( last < lastWorked )
        return;
      long n = lastWorked;
      long s = last; 
      // Waits until at least 10 new samples are available.
      if( (s - n) < 10 )
        return;

      double[] dataBlock;
      if( !_workingDataStreamList[0].getDataBlock(n, s, out dataBlock) )
        return;

      {
        // auslesen der TP-Daten und aktualisieren WaightIndicator in der GUI:
        double dlt = 1.0;
        // dlt is the relative difference of the block mean from Load. For example, a mean of 800
        // with Load 750 gives about 0.067; it is 0 when Load is not positive.
        ArrayTool.CalcMean(dataBlock, out double Meanabs, out double MeanMin, out double MeanMax);
        if( _athletParameter.Load > 0 )
          dlt = Meanabs/_athletParameter.Load-1;
        else
          dlt = 0;
        onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.TimeEvent, 0, s, 0, dlt, null) );
      }

      // TP Sprung Schwellwertalgorithmus
      if( _scannerState == ScannerStateType.ready )
      {
        _scannerState = ScannerStateType.waitTP;
        _timeScanMarker.dataReady = n;
      }

      long i = lastWorked;
      // Example: TriggerFactor 0.1, Weight 700 and Load 750 give a threshold of 820.
      double triggerSchwelle = _controlParameter.TriggerFactor * _athletParameter.Weight + _athletParameter.Load;
      long maxForcetriggerOnsamples = (long)(_sampleRate*_controlParameter.MaxCounterMovementTime);

      // state:waitTP
      if( _scannerState == ScannerStateType.waitTP )
      {
        // dataBlock starts at index n, so stream index i maps to dataBlock[i-n]. This searches for
        // the first sample at or above FminJumped.
        while( i < s && 
              dataBlock[i-n] < _controlParameter.FminJumped )
        {
          i++;
        }
        lastWorked = i; // bis hierhin ist alles bearbeitet. Nächster Durchlauf beginnt an dieser Stelle.
        if( (i < s) )
        {
          _scannerState = ScannerStateType.TponPlatform;
          _timeScanMarker.TPonPlatform = i;
          onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 0, s));
        }
        else
          return; // wait for more data
      }
                
      // state:onPlatform:
      if( _scannerState == ScannerStateType.TponPlatform )
      {
        long checkTimeSamples = (long)(_sampleRate*_controlParameter.ClearTime);
        // After more than ClearTime on the platform, the last ClearTime samples are averaged. An
        // average below FminJumped returns to waitTP, and so does a failed read, which leaves the
        // average at 0.
        if( (i - _timeScanMarker.TPonPlatform) > checkTimeSamples && checkTimeSamples > 0 )// wenn schon zu lange auf der Plattform dann neue TP Erkennung
        {
          long iend = i;
          long istart = iend - checkTimeSamples;
          double[] TP;
          double mittel1 = 0;
          if( _workingDataStreamList[0].getDataBlock(istart, iend, out TP) )
          {
            for( long j=0; j<checkTimeSamples; j++ )
            {
              mittel1 += TP[j];
            }
          }
          mittel1 /= checkTimeSamples;
          if( mittel1 < _controlParameter.FminJumped )
          {
            _scannerState = ScannerStateType.waitTP;
            onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 0, s));
            return;
          }
        }
        // Searches for the first sample at or above the trigger threshold, which marks the start
        // of the force rise.
        while( i < s && 
              dataBlock[i-n] < triggerSchwelle )
        {
          i++;
        }
        lastWorked = i;
        if( (i < s) )
        {
          _scannerState = ScannerStateType.Forcetriggeron;
          _timeScanMarker.triggeron = i;
          onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 0, s));
        }
        else
          return; // wait for more data
      }

      // state:onForcetrigger:
      if( _scannerState == ScannerStateType.Forcetriggeron )
      {
        // Skips MaxCounterMovementTime samples past triggeron before looking for the force to
        // drop. If that point is not in the data yet, the call waits. If it lies before the block,
        // it is clamped to n because dataBlock cannot be indexed below n.
        i = _timeScanMarker.triggeron + maxForcetriggerOnsamples;
        if( i >= s ) // wait for more data
        {
          lastWorked = s;
          return;
        }
        else if( i < n )
          i = n;
        
        while( i < s && 
              dataBlock[i-n] > triggerSchwelle )
        {
          i++;
        }
        lastWorked = i; // bis hierhin ist alles bearbeitet. Nächster Durchlauf beginnt an dieser Stelle.

        if( (i < s) )
        {
          long maxCms = (long)(_sampleRate*_controlParameter.MaxForcetriggerOn);
          // A force above the threshold for longer than MaxForcetriggerOn is not taken as a jump;
          // the scan resumes in TponPlatform from i.
          if( (i - _timeScanMarker.triggeron) > maxCms )
          {
            _scannerState = ScannerStateType.TponPlatform;
            _timeScanMarker.TPonPlatform = i;
            onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 0, s));
          }
          else
          {
            _scannerState = ScannerStateType.Forcetriggeroff;
            _timeScanMarker.triggeroff = i;
            onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 0, s));
          }
        }
      }

      // state:Forcetriggeroff:
      if( _scannerState == ScannerStateType.Forcetriggeroff )
      {
        // Searches for the first sample below FminJumped, which is taken as the takeoff.
        while( i < s && 
               dataBlock[i-n] >= _controlParameter.FminJumped )
        {
          i++;
        }

        lastWorked = i;
        if( i < s ) 
        {
          _scannerState = ScannerStateType.Tpjumped;
          _timeScanMarker.jumped = i;
          onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 0, s));
        }

        long backDownTime = (long)(_sampleRate * _controlParameter.BackDown2);
        // This also runs after a takeoff was just found. If i is more than BackDown2 seconds of
        // samples past triggeroff, the takeoff is discarded and scanning resumes at triggeroff+1.
        if( i > (backDownTime + _timeScanMarker.triggeroff) )
        {
          _scannerState = ScannerStateType.TponPlatform;
          lastWorked = _timeScanMarker.triggeroff + 1;
          onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 0, s));
          return;// wait for more data
        }
      }

      // state:Tpjumped:
      if( _scannerState == ScannerStateType.Tpjumped )
      {
        // Reuses the variable for SettleTime samples, which are skipped after takeoff before the
        // search for landing begins.
        maxForcetriggerOnsamples = (long)(_sampleRate*_controlParameter.SettleTime);
        long maxFlightsamples = (long)(_sampleRate*_controlParameter.MaxFlightTime);
        i = _timeScanMarker.jumped + maxForcetriggerOnsamples;
        if( i >= s )  // wait for more data
        {
          lastWorked = s;
          return;
        }
        else if( i < n )
          i = n;
         
        while( i < s && 
              dataBlock[i-n] < _controlParameter.FminJumped )
        {
          i++;
        }
        lastWorked = i;// bis hierhin ist alles bearbeitet. Nächster Durchlauf beginnt an dieser Stelle.

        // A landing is a sample back at or above FminJumped. Once the data extends past
        // MaxFlightTime after takeoff, landing is forced at i, which then equals s.
        if( (i < s) || (s > (_timeScanMarker.jumped + maxFlightsamples)) )
        { // TP geht wieder auf "ON"
          _scannerState = ScannerStateType.Tplanded;
          _timeScanMarker.landed = i;
          onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 0, s));
        }
      }

      // state:Tplanded:
      if( _scannerState == ScannerStateType.Tplanded )
      {
        // Example at 1000 Hz: jumped 12000 and JumpOverhang 0.2 give JumpEnd 12200; MaxJumpLength
        // 3 gives JumpStart 9200, raised to TPonPlatform if that is 10000. JumpEnd is capped at
        // landed.
        _scanResult.JumpEnd = _timeScanMarker.jumped + (long)(_sampleRate*_controlParameter.JumpOverhang) ;
        long maxJumpLegthSamples = (long)(_sampleRate*_controlParameter.MaxJumpLength);
        _scanResult.JumpStart = _scanResult.JumpEnd - maxJumpLegthSamples;
        if( _scanResult.JumpStart < _timeScanMarker.TPonPlatform )
          _scanResult.JumpStart = _timeScanMarker.TPonPlatform;
        if( _scanResult.JumpEnd > _timeScanMarker.landed )
          _scanResult.JumpEnd = _timeScanMarker.landed;
        _scanResult.triggerOn = _timeScanMarker.triggeron;
        
        _scannerState = ScannerStateType.Calculating; // zusätzliche Berechnungen, wenn nötig.
        // The state is Done before the update event, so handlers already see the final state.
        _scannerState = ScannerStateType.Done;
        onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 1, s));
        _scannerState = ScannerStateType.Done;
        onMeasureDoneEvent(new AbstractMeasureEventArgs(AbstractMeasureEventArgs.AbstractMeasureEventType.info,3, "Measure Done, Results available"));
        DoStop();
      }
    }
  }
}
