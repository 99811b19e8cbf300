/*
 * Detects one force effort in the summed input channels. It moves a 200-sample window one sample
 * at a time and starts when the windowed value from CalcMean exceeds AnsprechschwelleInNewton. It
 * ends once the value drops below AbschaltschwelleInNewton, storing the stream range in Von and
 * Bis. Between doWork calls, startPos and _schwelleUeberschritten carry the progress. At the end
 * it raises MeasureDoneEvent and stops; until then it sends time updates.
 */
using System.Collections.Generic;
using ObraNex.DataStreams;
using ObraNex.Measure;
using System.Diagnostics;



namespace ObraNex.Measure.AbstractEndPoints
{
  public class MaximalkraftAlgorithm : AbstractEndPoints
  {
    private long startPos; // Startindex, da wo die Messung angefangen hat.
    private long lastWorked;

    public MaximalkraftAlgorithm() // Constructor
    {
    }

    public double AnsprechschwelleInNewton { get; set; }
    public double AbschaltschwelleInNewton { get; set; }

    public long? Von { get; set; }
    public long? Bis { get; set; }

    protected override void updateState()
    {
      base.updateState();
      _workingDataStreamList = new List<DataStream>(InputDataStreamList);
      if( _workingDataStreamList != null )
        if( _workingDataStreamList.Count > 0 )
          State = AbstractMeasureAlgorithmStateEnum.Configured;
    }

    /// <summary>
    /// Set once the start threshold is crossed; reset by DoStart. Only while it is set can the stop
    /// threshold end the measurement.
    /// </summary>
    private bool _schwelleUeberschritten = false;

    public override void DoStart() // Überladen von Threadstart!
    {
      updateState();
      _schwelleUeberschritten = false;
      startPos = DataStreamTools.GetMinLast(WorkingDataStreamList);
      Trace.WriteLine(string.Format("MaximalkraftAlgorithm.DoStart startPos={0}", startPos));
      base.DoStart();
    }

    const long maxGroup = 200; 

    protected override void doWork()
    {
      int i;
      long index;
      long step = 1;
      long n, s;
      double[] D, res;
      double meanMax, meanMin, mean;

      long first = DataStreamTools.GetMaxFirst(WorkingDataStreamList);
      long last = DataStreamTools.GetMinLast(WorkingDataStreamList);
      if( startPos < first )
        startPos = first;
      long lenTillLast = last - startPos;
      // Each call needs more than one full window of new samples.
      if( lenTillLast <= maxGroup )
        return;

      if( WorkingDataStreamList.Count == 1 )
      {
        WorkingDataStreamList[0].getDataBlock(startPos, last, out res);
      }
      else
      {
        // Several channels are summed sample by sample. A channel whose block read fails adds
        // nothing.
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
      lastWorked = startPos; 
      do
      {
        n = (lastWorked - startPos);
        s = (n + maxGroup);
        ArrayTool.CalcMean(res, n, s, out meanMax, out meanMin, out mean);
        lastWorked += step; // auf nächsten Messschritt erhöhen

        // The stop check comes before the start check, so the window that crosses the start
        // threshold cannot also end the measurement.
        if( (_schwelleUeberschritten) && ((meanMax) < AbschaltschwelleInNewton) ) // Messung zu Ende
        {
          // Bis is the end of the current window as an absolute stream index.
          Bis = s + startPos;  
          Trace.WriteLine("* Schwelle unterschritten, Messung beendet");
          messungxxxx = true; 
        }
        if( !(_schwelleUeberschritten) && ((meanMax) > AnsprechschwelleInNewton) ) // Anstiegschwellwert erreicht
        {
          // Includes up to 1000 samples before the crossing, but not before this call's start. For
          // example, startPos 5000 and n 300 give max(5000, 4300) = 5000.
          Von = System.Math.Max(startPos, startPos + n - 1000);
          _schwelleUeberschritten = true;
          Trace.WriteLine("* Schwelle erreicht, jetzt soll die Kraftkurve angezeigt werden");
          onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.DataEvent, 1, lastWorked));
        }
      } while (!(messungxxxx) && ((lastWorked + maxGroup) < last));

      startPos = lastWorked; // bis hierhin ist alles bearbeitet. Nächster Durchlauf beginnt an dieser Stelle.

      if( messungxxxx )
      {
        onMeasureDoneEvent(new AbstractMeasureEventArgs(AbstractMeasureEventArgs.AbstractMeasureEventType.info));
        DoStop();
      }
      else
      {
        // Reports the last window's value, taken from the variable meanMax, with the current
        // position.
        onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.TimeEvent, 0, lastWorked, 0, meanMax, null));
      }
    }
  }
}
