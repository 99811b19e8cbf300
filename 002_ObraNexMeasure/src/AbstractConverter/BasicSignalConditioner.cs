/*
 * Conditions each input stream channel by channel. It can convolve the stream with a coefficient
 * array, then subtracts a per-channel offset and multiplies by a per-channel gain, writing the
 * result to a matching output stream. CreateOutput must run while the state is at most Configured:
 * it copies the inputs into the working list, fills missing gains and offsets with 1 and 0, and
 * creates one output per input with the same frequency and quantity. While Running, doWork reads
 * each channel from its saved position onward. SampleOffset can replace the offsets with the means
 * of a recent window, writing them under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using ObraNex.DataStreams;

namespace ObraNex.Measure.AbstractConverter
{
    public class BasicSignalConditioner : AbstractMeasureAlgorithm
    {
        
        /// <summary>
        /// Coefficients convolved with each input in doWork when UseFilter is set. The field starts
        /// as the default array, and its length sets how many samples each filtered block needs and
        /// holds back.
        /// </summary>
        private double[] _filterParameter;
        private double[] _ampSettings;
        private double[] _offsetSettings;
        /// <summary>
        /// init sizes both buffers from the filter length, but doWork replaces inData with the
        /// block it reads and outData with a newly sized result array on every block.
        /// </summary>
        private double[] inData;
        private double[] outData;
        /// <summary>
        /// One position per channel, marking where the next doWork read starts. CreateOutput sets
        /// each to its input's First.
        /// </summary>
        private long[] lastposArray;
        bool _useFilter;
        Nullable<double> _defaultAmpSetting;
        Nullable<double> _defaultOffsetSetting;
        /// <summary>
        /// Sample count that Reset hands to SampleOffset. Any value below 3 makes SampleOffset fall
        /// back to half a second of samples.
        /// </summary>
        int _defaultOffsetSampleTime;
        /// <summary>
        /// Held by SampleOffset while it overwrites the offsets that doWork reads.
        /// </summary>
        object offsetLock = new object();

        /// <summary>
        /// The default coefficients are in place from construction, so turning UseFilter on needs
        /// no further setup.
        /// </summary>
        public BasicSignalConditioner() : base()
        {
            _filterParameter = getdefaultFilter();
        }

        /// <summary>
        /// Returns a new array on each call, so the conditioner owns its copy.
        /// </summary>
        private double[] getdefaultFilter()
        {
            double[] datafilter = new double[]
        {-0.00010121664596541559,-0.0001052134812927279,8.57210996186303E-06,0.0001980198430645106,0.00030233594832734795,
0.00013683765143209021,-0.00031275871493489953,-0.0007435940545300772,-0.0006414991340865438,0.00028729424630217473,
0.0016032206283594767,0.0020683926712812286,0.00046002792488715374,-0.002980296343331037,-0.005636275583622771,
-0.0036592759154480564,0.004453049317040921,0.01397353314955828,0.014120283858312117,-0.004174171783028016,-0.034874650414075926,
-0.04818191778090576,-0.00140707120740525,0.12275520689924738,0.2720078087625935,0.340886716096517,0.2720078087625935,
0.12275520689924738,-0.00140707120740525,-0.04818191778090576,-0.034874650414075926,-0.004174171783028016,0.014120283858312117,
0.01397353314955828,0.004453049317040921,-0.0036592759154480564,-0.005636275583622771,-0.002980296343331037,0.00046002792488715374,
0.0020683926712812286,0.0016032206283594767,0.00028729424630217473,-0.0006414991340865438,-0.0007435940545300772,-0.00031275871493489953,
0.00013683765143209021,0.00030233594832734795,0.0001980198430645106,8.57210996186303E-06,-0.0001052134812927279,-0.00010121664596541559};

            return datafilter;

        }

        /// <summary>
        /// Returns a second, longer coefficient array in the same form, built fresh on each call.
        /// </summary>
        private double[] getSilentFilter()
        {
            double[] datafilter = new double[]{           
0.00001516970549984499,-0.00007530229843167989,-0.00017470122312097827,-0.0002736238779656951,-0.0003609219766559758,-0.000424618815540751,-0.000453093680485348,-0.0004364521629876737,-0.0003679642514191237,-0.00024542208349182746,-0.0000722501255875891,0.00014180355409943072,0.00038055205386178253,0.0006219532267856958,0.0008394603673230333,0.0010041358677468522,0.0010874380274359288,0.0010644991724948112,0.0009176238176650931,0.000639659098544773,0.00023683696054850728,-0.0002693311080798331,-0.0008415021641918118,-0.0014276162053345565,-0.001963879134754771,-0.0023796497466560453,-0.002604063157312808,-0.0025739988848965563,-0.0022427764668342073,-0.0015887591015268123,-0.000622892396019817,0.00060587330060243,0.002008309521755702,0.0034566844440743595,0.004791229204825981,0.0058315642976494615,0.006392876771538491,0.006306088232895705,0.005440673180043258,0.0037282314677072304,0.0011844501321266509,-0.0020732259337901252,-0.00581499481491371,-0.009697780327780126,-0.013276129426721558,-0.016026256116221296,-0.017383452163495072,-0.01679170716363542,-0.013762815065421641,-0.007940603193887856,0.0008356538580108935,0.012475910197758478,0.026600300091619764,0.042524830972806425,0.0592797157022891,0.07566658662527986,0.09035779160061207,0.10203609908408441,0.10956522244005923,0.11216745811153328,0.10956522244005923,0.10203609908408441,0.09035779160061207,0.07566658662527986,0.0592797157022891,0.042524830972806425,0.026600300091619764,0.012475910197758478,0.0008356538580108935,-0.007940603193887856,-0.013762815065421641,-0.01679170716363542,-0.017383452163495072,-0.016026256116221296,-0.013276129426721558,-0.009697780327780126,-0.00581499481491371,-0.0020732259337901252,0.0011844501321266509,0.0037282314677072304,0.005440673180043258,0.006306088232895705,0.006392876771538491,0.0058315642976494615,0.004791229204825981,0.0034566844440743595,0.002008309521755702,0.00060587330060243,-0.000622892396019817,-0.0015887591015268123,-0.0022427764668342073,-0.0025739988848965563,-0.002604063157312808,-0.0023796497466560453,-0.001963879134754771,-0.0014276162053345565,-0.0008415021641918118,-0.0002693311080798331,0.00023683696054850728,0.000639659098544773,0.0009176238176650931,0.0010644991724948112,0.0010874380274359288,0.0010041358677468522,0.0008394603673230333,0.0006219532267856958,0.00038055205386178253,0.00014180355409943072,-0.0000722501255875891,-0.00024542208349182746,-0.0003679642514191237,-0.0004364521629876737,-0.000453093680485348,-0.000424618815540751,-0.0003609219766559758,-0.0002736238779656951,-0.00017470122312097827,-0.00007530229843167989,0.00001516970549984499,0.000089662067297488912           
            };
            return datafilter;
        }

        public bool UseFilter
        {
            get
            {
                return _useFilter;
            }
            set
            {
                _useFilter = value;
            }
        }

        public double[] FilterParameter
        {
            get
            {
                return _filterParameter;
            }
            set
            {
                // Arrays with fewer than two coefficients are rejected. Storing a clone keeps
                // later edits to the caller's array away from the running filter.
                if (value.Length < 2)
                    throw new ArgumentOutOfRangeException("value", "BasicSignalConditioner.FilterParameter");
                _filterParameter = (double[])value.Clone();
            }
        }

        public Nullable<double> DefaultAmpSetting
        {
            get
            {
                return _defaultAmpSetting;
            }
            set
            {
                _defaultAmpSetting = value;
            }
        }

        
        public int DefaultOffsetSampleTime
        {
            get
            {
                return _defaultOffsetSampleTime; 
            }
            set
            {
                _defaultOffsetSampleTime = value;
            }
        }

        /// <summary>
        /// Re-measures the offsets, passing DefaultOffsetSetting as the maximum allowed standard
        /// deviation, not as an offset value. It throws if that setting is unset, SampleOffset
        /// throws unless the state is Running, and the success result is discarded.
        /// </summary>
        public void Reset()
        {
            if (!DefaultOffsetSetting.HasValue)
                throw new Exception("DefaultOffsetSetting has no value!");
            SampleOffset(DefaultOffsetSampleTime, DefaultOffsetSetting.Value);
        }

        public Nullable<double> DefaultOffsetSetting
        {
            get
            {
                return _defaultOffsetSetting;
            }
            set
            {
                _defaultOffsetSetting = value;
            }
        }
         
        public double[] AmpSettings
        {
            get
            {
                return _ampSettings;
            }
            set
            {
                // Once the state is past Configured, doWork is using these arrays, so replacing
                // them is refused. The new array must also cover every working channel.
                if (State>AbstractMeasureAlgorithmStateEnum.Configured)
                    throw new ConfigurationErrorsException("läuft schon, Anpassung nicht mehr möglich");
                if (value.Length < (WorkingDataStreamList.Count))
                    throw new ArgumentOutOfRangeException("value", "BasicSignalConditioner._ampSettings");
                _ampSettings = (double[])value.Clone();
            }
        }

        public double[] OffsetSettings
        {
            get
            {
                return _offsetSettings;
            }
            set
            {
                // Same rules as AmpSettings: no change after Configured, and at least one entry
                // per working channel.
                if (State > AbstractMeasureAlgorithmStateEnum.Configured)
                    throw new ConfigurationErrorsException("läuft schon, Anpassung nicht mehr möglich");
                if (value.Length < WorkingDataStreamList.Count)
                    throw new ArgumentOutOfRangeException("value", "BasicSignalConditioner._ampSettings");
                _offsetSettings = (double[])value.Clone();
            }
        }

        /// <summary>
        /// Fixes the channel set and builds the outputs. It must run before the state moves past
        /// Configured, and it leaves the state at Configured.
        /// </summary>
        public override void CreateOutput(long Length)
        {
            if (State > AbstractMeasureAlgorithmStateEnum.Configured)
                throw new ConfigurationErrorsException("läuft schon, Anpassung nicht mehr möglich");
            // Works on a copy of the input list, so the channel count used by later steps stays as
            // it was at this call.
            _workingDataStreamList = new List<DataStream>(InputDataStreamList);

            int channels = _workingDataStreamList.Count;
            if (channels < 1)
                throw new ConfigurationErrorsException("zu wenig Inputs");

            OutputDataStreamList.Clear();
            lastposArray = new long[channels];
            // Gains or offsets that are missing or too short for the channel count are replaced by
            // neutral values (gain 1, offset 0). Settings given earlier for fewer channels are
            // lost.
            if (_ampSettings == null || _ampSettings.Length < channels)
            {
                _ampSettings = new double[channels];
                for (int i = 0; i < channels; i++)
                    _ampSettings[i] = 1;
            }

            if (_offsetSettings == null || _offsetSettings.Length < channels)
            {
                _offsetSettings = new double[channels];
                for (int i = 0; i < channels; i++)
                    _offsetSettings[i] = 0;
            }

            for (int i = 0; i < channels; i++)
            {
                OutputDataStreamList.Add(new DataStream(Length));
                OutputDataStreamList[i].Frequenz = _workingDataStreamList[i].Frequenz;
                OutputDataStreamList[i].Messgroesse = _workingDataStreamList[i].Messgroesse;
                // Each output starts where its input starts, so input and output positions line
                // up, and doWork's first read begins there.
                lastposArray[i] = _workingDataStreamList[i].First;
                OutputDataStreamList[i].StartPos = lastposArray[i];
            }
            State = AbstractMeasureAlgorithmStateEnum.Configured;

        }

        /// <summary>
        /// Takes the mean of each channel over the last Samples positions that every working stream
        /// holds, and stores these means as the new offsets. It returns false if the window would
        /// begin before every stream has data, or if any channel's standard deviation exceeds
        /// MaxAbweichung; in that second case the offsets are still replaced.
        /// </summary>
        public bool SampleOffset(int Samples, double MaxAbweichung )
        {
            bool fail=false;
            if (State != AbstractMeasureAlgorithmStateEnum.Running)
                throw new ConfigurationErrorsException("wrong state");

            if (Samples < 3)
            {
                // At 1000 Hz this gives 500 samples. At 5.9 Hz it gives (int)2.95 = 2, which still
                // fails the next check and throws.
                Samples = (int)(WorkingDataStreamList[0].Frequenz * 0.5); // eine halbe Sekunde
            }
            if (Samples < 3)
                throw new ArgumentOutOfRangeException(string.Format("BasicSignalConditioner:zu wenig Samples: {0} < 3",Samples));

            // Position berechnen
            long minLast = DataStreamTools.GetMinLast(WorkingDataStreamList);
            // Beginn der Messung
            long first = minLast - Samples; 

            // zu früh angefangen
            if (first < DataStreamTools.GetMaxFirst(WorkingDataStreamList))
                return false;

            // Messdaten holen
            double[] data;
            double std; // Standardabweichung der Messwerte
            // A channel whose block cannot be read keeps a mean of 0, and that 0 is then written
            // as its offset.
            double[] means = new double[WorkingDataStreamList.Count];

            for (int i = 0; i < WorkingDataStreamList.Count; i++)
            {
                if (_workingDataStreamList[i].getDataBlock(first, minLast, out data))
                {
                    ArrayTool.CalcStd(data, out means[i], out std);
                    // The flag collects results across channels, so a single noisy channel makes
                    // the whole call return false.
                    fail |= std > MaxAbweichung;
                }
            }

            // Mittelwert Berechnen
            lock (offsetLock)
            {
                for (int i = 0; i < WorkingDataStreamList.Count; i++)
                {
                    _offsetSettings[i] = means[i];
                }
            }

            return !fail;

        }


        protected override void init()
        {
            base.init();
            // The buffers get twice the filter length, with at least 50 entries. lastUpdateEvent
            // goes back to 0 so update events restart from the beginning of the streams.
            if (_filterParameter.Length < 25)
                inData = new double[50];
            else
                inData = new double[2 * _filterParameter.Length];
            outData = new double[inData.Length];
            lastUpdateEvent = 0;
        }


        /// <summary>
        /// Runs repeatedly while the algorithm works. Each pass handles every channel from its
        /// saved position to the input's current end, then may raise one update event.
        /// </summary>
        protected override void doWork()
        {
            long first;
            long last;
            long length;
            double sum;
            for (int i = 0; i < WorkingDataStreamList.Count; i++)
            {
                first = lastposArray[i];
                last = WorkingDataStreamList[i].Last;
                length = last - first;
                if (UseFilter)
                {
                    // Blocks not longer than the filter are left unread, and lastposArray stays
                    // put, so the same samples are read again together with newer data in a later
                    // pass.
                    if (length > _filterParameter.Length)
                    {
                        if (_workingDataStreamList[i].getDataBlock(first, last, out inData))
                        {
                            // Each output value needs a full window of L coefficients, so a block
                            // of N samples yields N - L values. Example: L = 51 and N = 200 give
                            // 149 values.
                            length = inData.Length - _filterParameter.Length;
                            outData = new double[length];
                            for (long t = 0; t < length; t++)
                            {
                                sum = 0;
                                for (long f = 0; f < _filterParameter.Length; f++)
                                    sum += inData[t + f] * _filterParameter[f];
                                // The offset is subtracted from the filtered value, not from the
                                // raw samples, and the gain is applied afterwards.
                                outData[t] = (sum - _offsetSettings[i]) * _ampSettings[i];
                            }
                            // The next read starts L samples before last. If the block held last -
                            // first samples, the next block's first window begins right after the
                            // last window used here, so the output runs on without a gap or a
                            // repeat.
                            lastposArray[i] = (last - _filterParameter.Length);
                            OutputDataStreamList[i].insertDataBlock(outData);
                        }
                    }
                }
                else
                {
                    if (_workingDataStreamList[i].getDataBlock(first, last, out inData))
                    {
                        // Without filtering, each read sample gives exactly one output value and
                        // reading resumes at last.
                        outData = new double[inData.Length];
                        for (long t = 0; t < inData.Length; t++)
                        {
                            outData[t] = (inData[t] - _offsetSettings[i]) * _ampSettings[i];
                        }
                        lastposArray[i] = last;
                        OutputDataStreamList[i].insertDataBlock(outData);
                    }
                }
          
            }
            //Updateevent
            if (SendUpdateEvents)
            {
                // Update events follow the slowest output. One fires only when that output's end
                // has moved more than UpdatePeriode past the position of the previous event.
                long minLast = DataStreamTools.GetMinLast(OutputDataStreamList);
                if (minLast > lastUpdateEvent + UpdatePeriode)
                {
                    lastUpdateEvent = minLast;
                    onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.TimeEvent, 0, minLast));
                }
            }
        }


    }

}
