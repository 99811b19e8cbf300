/*
 * Finds a steady weight reading in the summed input channels. DoStart fixes the start index and
 * the window length ruheSamples, which is the sample rate times MinIntegrationTime. Each doWork
 * call then slides that window forward in steps of about one fifteenth of its length. It records
 * the mean and the max-min spread of each window in GewichtMessResult. The first window whose mean
 * exceeds SmallestAllowedWeight and whose spread is below the allowed deviation raises
 * MeasureDoneEvent and stops the algorithm. Otherwise it sends a time update and resumes from its
 * last window on the next call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using ObraNex.DataStreams;

namespace ObraNex.Measure.AbstractEndPoints
{
  public class Gewichtmess : AbstractEndPoints
  {
    /// <summary>
    /// Stream index where the next doWork call starts scanning; doWork moves it forward after each
    /// pass.
    /// </summary>
    private long startPos; // Startindex, da wo die Messung angefangen hat.

    private long lastWorked;
    private long ruheSamples;
    private double _smallestAllowedWeight;
    private double _maxAllowedDeviation;
    private double _minIntegrationTime;
    /// <summary>
    /// Begin index of the latest window whose mean was below SmallestAllowedWeight; used to loosen
    /// the deviation limit after a long stable stretch.
    /// </summary>
    private long lastAthletOnPlatform;

    private GewichmessResultType _gewichtMessResult = new GewichmessResultType();

    public Gewichtmess() // Constructor
    {
      _smallestAllowedWeight = 100;   // Minimales Messgewicht
      _maxAllowedDeviation = 5;       // Maximale Standardabweichung 
      _minIntegrationTime = 0.5;      // Minimale Messzeit !
      ruheSamples = 500;
      _gewichtMessResult.Weight = 0;
      _gewichtMessResult.MeasureBegin = 0;
      _gewichtMessResult.Deviation = 0;
      _gewichtMessResult.Done = false;
      startPos = 0;
    }

    public double SmallestAllowedWeight 
    { 
      get{ 
        return _smallestAllowedWeight;
      }
      set { 
        _smallestAllowedWeight = value;
      }
    }

    public double MaxAllowedDeviation 
    { 
      get{ 
        return _maxAllowedDeviation;
      }
      set { 
        _maxAllowedDeviation = value;
      }
    }

    public double MinIntegrationTime 
    { 
      get{ 
        return _minIntegrationTime;
      }
      set { 
        _minIntegrationTime = value;
      }
    }

    public GewichmessResultType GewichtMessResult
    {
        // Never returns null; a replacement result object is created if the field was cleared.
        get {
          if( _gewichtMessResult == null )
            _gewichtMessResult = new GewichmessResultType();
          return _gewichtMessResult;
        }
    }

    public class GewichmessResultType
    {
      private double _weight;
      private double _deviation;
      private long _measureBegin;
      private bool _done;

      public double Weight 
      { 
        get{ 
          return _weight;
        }
        set { 
          _weight = value;
        }
      }

      public double Deviation 
      { 
        get{ 
          return _deviation;
        }
        set { 
          _deviation = value;
        }
      }

      public long MeasureBegin 
      { 
        get{ 
          return _measureBegin;
        }
        set { 
          _measureBegin = value;
        }
      }

      public bool Done 
      { 
        get{ 
          return _done;
        }
        set { 
          _done = value;
        }
      }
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
      // Defaults the start to the current end of the data, so only samples that arrive after
      // starting are evaluated.
      long startPos = DataStreamTools.GetMinLast(WorkingDataStreamList);
      DoStart(startPos);
    }

    public void DoStart( long Startposition )
    {
      updateState();
      if( WorkingDataStreamList != null )
      {
        if( WorkingDataStreamList.Count <= 0 )
        {
          throw new ConfigurationErrorsException("zu wenig Inputs");
        }
      }
      startPos = Startposition;
      // A negative start counts back from the shortest stream's end. For example, -2000 with last
      // 10000 gives 8000; anything still below 0 becomes 0.
      if( Startposition < 0 )
      {
        startPos = DataStreamTools.GetMinLast(WorkingDataStreamList) + Startposition; 
      }
      if( startPos < 0 )
      {
        startPos = 0;   
      }
      lastWorked = startPos;

      // Example: 1000 Hz and 0.5 s give 500 samples. The minimum is 10, and the stream must hold
      // at least twice the window, here 1000 samples.
      ruheSamples = (long)Math.Round(WorkingDataStreamList[0].Frequenz*_minIntegrationTime);
      if( ruheSamples < 10 )
        ruheSamples = 10;
      if( ruheSamples > (WorkingDataStreamList[0].Length/2) )
        throw new ConfigurationErrorsException("Gewichtmess: Datenstrom zu kurz für Berechnung");
      lastAthletOnPlatform = startPos;

      base.DoStart();
    }

    protected override void doWork()
    {
      int i;
      long index;

      long first = DataStreamTools.GetMaxFirst(WorkingDataStreamList);
      long last = DataStreamTools.GetMinLast(WorkingDataStreamList);
      // Skips samples the buffers have already dropped, and waits until at least one full window
      // is available.
      if( startPos < first )
        startPos = first;
      if( last < (startPos + ruheSamples) )
        return;

      long gruppe = ruheSamples;
      // With 500 samples per window the step is 33; windows under 15 samples use a step of 1.
      long step = ruheSamples/15;
      if( step < 1 )
        step = 1;

      long lenTillLast = last - startPos;
      double[] D, res;
      if( WorkingDataStreamList.Count == 1 )
      {
        // A single channel is used as read. For several channels every block that reads
        // successfully is added sample by sample into res.
        WorkingDataStreamList[0].getDataBlock(startPos, last, out res);
      }
      else
      {
        res = new double[lenTillLast];
        for( i=0; i<WorkingDataStreamList.Count; i++ )
        {
          if( WorkingDataStreamList[i].getDataBlock(startPos, last, out D) ) // alle angeschlossenen Eingangskanäle addieren
          {
            for( index=0; index<lenTillLast; index++ )
            {
              res[index] += D[index];
            }
          }
        }
      }

      bool messungxxxx = false;
      double mittel, max, min;
      double maxDeviation=_maxAllowedDeviation;
      long groupBegin, groupEnd;

      lastWorked = startPos; 
      do
      {
        groupBegin = (lastWorked - startPos);
        groupEnd = (groupBegin + gruppe);
        // Weight is the first output of CalcMean. Deviation is the difference between the third
        // and second outputs, the window's spread.
        ArrayTool.CalcMean(res, groupBegin, groupEnd, out mittel, out min, out max);
        _gewichtMessResult.Weight = mittel;
        _gewichtMessResult.Deviation = max-min;
        _gewichtMessResult.MeasureBegin = (groupBegin + startPos);
        _gewichtMessResult.Done = false;
        if( mittel < _smallestAllowedWeight )
          lastAthletOnPlatform = groupBegin+startPos; // type long
        // More than 5000 samples after the last low-weight window, the allowed spread is doubled,
        // e.g. from 5 to 10.
        if( ((lastWorked-lastAthletOnPlatform) > 5000) )
          maxDeviation = 2 * _maxAllowedDeviation;
        else
          maxDeviation = _maxAllowedDeviation;
        lastWorked += step; // auf nächsten Messschritt erhöhen
        if( (mittel > _smallestAllowedWeight) && _gewichtMessResult.Deviation < (maxDeviation) )
        {
          messungxxxx = true; 
          _gewichtMessResult.Done = true;
        }
      } while (!(messungxxxx) && ((lastWorked+ruheSamples) < last));

      startPos = lastWorked; // bis hierhin ist alles bearbeitet. Nächster Durchlauf beginnt an dieser Stelle.

      if( messungxxxx )
      {
        onMeasureDoneEvent(new AbstractMeasureEventArgs(AbstractMeasureEventArgs.AbstractMeasureEventType.info));
        DoStop();
      }
      else
      {
        onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.TimeEvent, 0, lastWorked));
      }
    }

    public override void DoStop()
    {
        base.DoStop();
    }
  }
}
