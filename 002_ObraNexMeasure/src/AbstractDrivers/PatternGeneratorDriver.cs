/*
 * Drives one output data stream per registered sample pattern and feeds each stream in real time.
 * On each doWork call it turns the wall-clock time since lastCall into a whole number of samples
 * at SampleFrequency and appends that many values to every stream, repeating each pattern
 * cyclically. CreateOutput must run after the patterns are added, while the algorithm is still
 * Created or Configured. All streams share one position counter, lastpos.
 */
using System;
using System.Collections.Generic;
using ObraNex.DataStreams;
using ObraNex.Measure.Exceptions;

namespace ObraNex.Measure.AbstractDrivers
{
  public class PatternGeneratorDriver: AbstractMeasureAlgorithm
  {
    /// <summary>
    /// Created lazily by addPattern and holds only arrays of two or more values; CreateOutput makes
    /// output stream i for entry i.
    /// </summary>
    private List<Double[]> _patternList;
    private double _sampleFrequency;
    private double _dataStreamFrequency;
    private long lastpos;
  
    public PatternGeneratorDriver()
    {
      Name = "PatternGeneratorDriver";
      State = AbstractMeasureAlgorithmStateEnum.Created;
    }

    /// <summary>
    /// Returns one sine period for pattern 0, a ramp from 0 up to 5*(length-1)/length for pattern
    /// 1, and uniform values in [-1, 1) otherwise; null when length is zero or negative.
    /// </summary>
    private static Double[] Patterngenerator( int pattern, int length )
    {
      if( length <= 0 )
        return null;
      double[] erg = new double[length];
      if( pattern == 0 )
      {
        Double zahnbreite =  (2 * Math.PI) / length;
        for( int i=0; i<length; i++ )
        {
          erg[i] = Math.Sin( zahnbreite*i );
        }
      }
      else if( pattern == 1 )
      {
        Double steigung =  1.0 / length;
        for( int i=0; i<length; i++ )
        {
          erg[i] = i*steigung *5;
        }
      }
      else
      {
        Random rand = new Random();
        for( int i=0; i<length; i++ )
        {
          erg[i] = 2 * rand.NextDouble() -1;
        }
      }
      return erg;
    }


    public void addPattern( double[] pattern )
    {
      if( pattern == null )
        return;
      if( pattern.Length < 2 )
        return;
      if( _patternList == null )
        _patternList = new List<double[]>();
      _patternList.Add(pattern);
    }

    /// <summary>
    /// Values of zero or below are stored as 1.0. Until the property is set the field is 0, so
    /// doWork computes zero samples and emits nothing.
    /// </summary>
    public double SampleFrequency
    {
      get{ return _sampleFrequency;}
      set { 
        if( value <= 0 )
          _sampleFrequency = 1.0;
        else
          _sampleFrequency = value;
      }
    }

    public double DataStreamFrequency
    {
      get{ return _dataStreamFrequency;}
      set { 
        if( value <= 0 )
          _dataStreamFrequency = 1.0;
        else
          _dataStreamFrequency = value;
      }
    }

    public override void CreateOutput() // Konfiguration nur jetzt möglich
    {
      CreateOutput( DefaultOutputDataStreamLength );
    }

    public override void CreateOutput( long Length ) // Konfiguration nur jetzt möglich
    {
      // Outside Created and Configured the call is ignored, as it is when no pattern has been
      // added; the existing output list is then kept.
      if( (State != AbstractMeasureAlgorithmStateEnum.Created) 
        && (State != AbstractMeasureAlgorithmStateEnum.Configured) )
          return;
      if( _patternList == null )
        return;
      if( _patternList.Count <= 0 )
        return;
      _outputDataStreamList = new List<DataStream>();
      for( int i=0; i<_patternList.Count; i++ )
      {
        DataStream ds = new DataStream(Length);
        ds.Frequenz = _dataStreamFrequency;
        ds.Messgroesse = DataStream.Messgroessen.keine;
        _outputDataStreamList.Add(ds);
      }
      State = AbstractMeasureAlgorithmStateEnum.Configured;
    }


    protected override void doWork()
    {
      long counter;
      int i,j;
      long nextSampleIndex;
      
      long timeNow = DateTime.Now.Ticks;
      // Berechne die Anzahl der Samples, die hinzugefügt werden müssen.
      counter = (long)( (timeNow - lastCall) * _sampleFrequency / TimeSpan.TicksPerSecond );

      if( counter > 0 )
      {
        // lastCall only advances by the time of the emitted samples, so short intervals and
        // fractional remainders accumulate instead of being lost.
        lastCall += (long)( counter * TimeSpan.TicksPerSecond / _sampleFrequency );
        for( i=0; i<_patternList.Count; i++ )
        {
          for( j=0; j<counter; j++ )
          {
            // Each pattern wraps by its own length. For a 4-value pattern with lastpos 6, the
            // first inserted value is element 2.
            nextSampleIndex = (lastpos + j) % (_patternList[i].Length);
            OutputDataStreamList[i].insertData(_patternList[i][nextSampleIndex]);
          }
        }
        lastpos += counter;
      }
    }

  }
}
