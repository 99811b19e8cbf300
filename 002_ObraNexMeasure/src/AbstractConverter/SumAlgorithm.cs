/*
 * Adds all input streams together sample by sample into one output stream. CreateOutput copies the
 * inputs, creates the output with the first input's frequency and quantity, and sets the start to
 * the latest first sample. doWork then sums from lastpos up to the earliest last sample across the
 * inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using ObraNex.DataStreams;
namespace ObraNex.Measure.AbstractConverter
{
    public class SumAlgorithm : AbstractMeasureAlgorithm
    {
        long lastpos;
        public SumAlgorithm()
        {

        }

        public override void CreateOutput(long Length)
        {
            // Once past Configured, reconfiguration is silently ignored instead of raising an
            // error.
            if (State > AbstractMeasureAlgorithmStateEnum.Configured)
                return;

            _workingDataStreamList = new List<DataStream>(InputDataStreamList);

            if (_workingDataStreamList.Count < 1)
                throw new ConfigurationErrorsException("zu wenig Inputs");


            lastpos = 0;

            OutputDataStreamList.Clear();
            OutputDataStreamList.Add(new DataStream(Length));
            OutputDataStreamList[0].Frequenz = _workingDataStreamList[0].Frequenz;
            OutputDataStreamList[0].Messgroesse = _workingDataStreamList[0].Messgroesse;

            lastpos = DataStreamTools.GetMaxFirst(_workingDataStreamList);
            OutputDataStreamList[0].StartPos = lastpos;

            State = AbstractMeasureAlgorithmStateEnum.Configured;
        }
        /// <summary>
        /// Marks the algorithm Configured as soon as at least one input and one output exist, even
        /// if CreateOutput was never called.
        /// </summary>
        protected override void updateState()
        {
            if ((State < AbstractMeasureAlgorithmStateEnum.Configured) && (InputDataStreamList != null) && (InputDataStreamList.Count>0) && (OutputDataStreamList != null) && (OutputDataStreamList.Count > 0))
            {
                State = AbstractMeasureAlgorithmStateEnum.Configured;
            }
        }
        protected override void doWork()
        {
            int iDs;
            double res, res1;
            double[][] daten;
            double[] res2;
            
            long startpos = lastpos;
            long endpos = DataStreamTools.GetMinLast(_workingDataStreamList);
            // Fewer than 10 new samples are summed one by one. A sample an input cannot supply is
            // skipped, so the sum covers only the inputs that have it. When endpos is not beyond
            // lastpos, nothing is written.
            if (endpos - lastpos < 10)
            {
                while (lastpos < endpos)
                {
                    res = 0;
                    for (iDs = 0; iDs < _workingDataStreamList.Count; iDs++)
                    {
                        if (_workingDataStreamList[iDs].getDataAt(lastpos, out res1))
                            res += res1;
                    }
                    lastpos = lastpos + 1;
                    OutputDataStreamList[0].insertData(res);
                }
            }
            else
            {
                // Larger windows are fetched as blocks from startpos to endpos and summed across
                // all inputs per index.
                daten = new double[_workingDataStreamList.Count][];
                res2 = new double[endpos - startpos];
                for (iDs = 0; iDs < _workingDataStreamList.Count; iDs++)
                {
                    _workingDataStreamList[iDs].getDataBlock(startpos, endpos, out daten[iDs]);
                }

                for (iDs = 0; iDs < endpos - startpos; iDs++)
                {
                    res = 0;
                    for (res1 = 0; res1 < _workingDataStreamList.Count; res1++)
                        res += daten[(int)res1][iDs];
                    res2[iDs] = res;
                }
                daten = null;
                OutputDataStreamList[0].insertDataBlock(res2);
                lastpos = endpos;
            }
            // An update event fires only when the output has grown more than UpdatePeriode past
            // the last reported position.
            if (SendUpdateEvents)
            {
                long minPos = DataStreamTools.GetMinLast(OutputDataStreamList);
                if (minPos > (lastUpdateEvent + UpdatePeriode))
                {
                    lastUpdateEvent = minPos;
                    onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.TimeEvent, 0, minPos));

                }
            }

        }
    }
}
