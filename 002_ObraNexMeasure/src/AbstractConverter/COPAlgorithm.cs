/*
 * Computes center-of-pressure tracks from force plates with four load channels each, reading
 * synchronized input streams and writing position streams. CreateOutput must run first: it copies
 * the inputs, needs at least four, and creates two outputs, or six when eight or more inputs
 * exist. doWork then repeatedly takes the window of samples that all inputs share and passes each
 * group of four channels to doCalc. doCalc returns per-sample X/Y positions plus averaged force
 * pairs. With two plates, doWork also merges both tracks into one force-weighted track. The shared
 * lastpos field carries the next unprocessed sample position between calls, and RealtivForces and
 * TotalForce are rewritten on each pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.DataStreams;

using System.Configuration;

namespace ObraNex.Measure.AbstractConverter
{
    public class COPAlgorithm : AbstractMeasureAlgorithm
    {
        #region globale Variablen
        /// <summary>
        /// Absolute stream position up to which samples have been consumed; CreateOutput sets it to
        /// the latest first sample among the inputs, and doWork advances it to the processed end.
        /// </summary>
        long lastpos;
        private List<PlateGeometryClass> _plateGeometries;
        private double[] _realtivForces;
        /// <summary>
        /// Load threshold: samples whose summed load does not exceed it get a zero (or offset-only)
        /// position and add nothing to the averaged force pairs.
        /// </summary>
        private double _minForce = 50;
        /// <summary>
        /// Gap between two plates, in the same units as SizeY; doWork adds it to a plate's SizeY
        /// and halves the result to place each plate's center left or right of the origin.
        /// </summary>
        private double _plateDistance = 0.01;
        #endregion
        #region constructors and init

        public COPAlgorithm()
        {
        }
        #endregion

        #region properties


        public List<PlateGeometryClass> PlateGeometries
        {
            get { return _plateGeometries; }
            set { _plateGeometries = value; }
        }

        public double MinForce
        {
            get { return _minForce; }
            set { _minForce = value; }
        }

        public double PlateDistance
        {
            get { return _plateDistance; }
            set { _plateDistance = value; }
        }

        /// <summary>
        /// Lazily yields a two-element array when nothing has been computed yet; doWork replaces it
        /// with six entries in two-plate mode or two in single-plate mode.
        /// </summary>
        public double[] RealtivForces
        {
            get 
            {
                if (_realtivForces == null)
                    _realtivForces = new double[2];
                return _realtivForces;
            }
            set { _realtivForces = value; }
        }

        public double TotalForce { get; set; }
        #endregion

        #region public Methods
        /// <summary>
        /// Rejects reconfiguration once State has moved past Configured. Every output gets the
        /// first input's frequency, is marked as a Weg quantity, and starts at the latest first
        /// sample among the inputs, so output positions line up with the window doWork reads.
        /// Outputs 0/1 hold the X/Y track, and in six-output mode outputs 2/3 and 4/5 hold the two
        /// plates' own tracks.
        /// </summary>
        public override void CreateOutput(long Length)
        {
            if (State > AbstractMeasureAlgorithmStateEnum.Configured)
                throw new ConfigurationErrorsException("läuft schon, Anpassung nicht mehr möglich");
            _workingDataStreamList = new List<DataStream>(InputDataStreamList);

            int nInputs = _workingDataStreamList.Count;
            if (nInputs < 4)
                throw new ConfigurationErrorsException("zu wenig Inputs");

            lastpos = DataStreamTools.GetMaxFirst(WorkingDataStreamList);

            OutputDataStreamList.Clear();
            int iIndex;
            int nOut = 2;
            if (nInputs > 7)
                nOut = 6;
            for (iIndex = 0; iIndex < nOut; iIndex++)
            {
                OutputDataStreamList.Add(new DataStream(Length));
                OutputDataStreamList[iIndex].Frequenz = WorkingDataStreamList[0].Frequenz;
                OutputDataStreamList[iIndex].Messgroesse = DataStream.Messgroessen.Weg;
                OutputDataStreamList[iIndex].StartPos = lastpos;
            }
            State = AbstractMeasureAlgorithmStateEnum.Configured;
        }

        protected override void init()
        {
            base.init();
            // Update events are compared against this value in doWork, so the first event fires
            // only once the outputs extend beyond 1000 + UpdatePeriode.
            lastUpdateEvent = 1000;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Turns four channel arrays into [copX, copY, relforces]. It returns null when the
        /// geometry or any array is null, or when the shortest array is empty. Samples beyond the
        /// shortest array are ignored.
        /// </summary>
        private List<double[]> doCalc(PlateGeometryClass geometry, double offsetX, double[] F0, double[] F1, double[] F2, double[] F3)
        {
            if (geometry == null || F0 == null || F1 == null || F2 == null || F3 == null)
                return null;
            // length is the minimum of the four array lengths, so every index below stays in range
            // for all channels.
            long length = 0;
            length = F0.Length;
            if (length > F1.Length)
                length = F1.Length;
            if (length > F2.Length)
                length = F2.Length;
            if (length > F3.Length)
                length = F3.Length;
            if (length <= 0)
                return null;
            List<double[]> outp = new List<double[]>();
            double[] copX = new double[length];
            double[] copY = new double[length];
            double[] relforces = new double[4];
            double sum0, sum1, sumz0, sum1z;
            double totalx;
            double ForceZ0Sum = 0, ForceZ1Sum = 0, ForceZ2Sum = 0, ForceZ3Sum = 0;
            long n;
            // Mobile and mainboard plates pair the channels differently and swap which spacing
            // scales which axis; offsetX is applied only on the mainboard path.
            if (geometry.isMobile)
            {
                for (n = 0; n < length; n++)
                {
                    // für Mobile Plate die Force-Komponenten rotieren
                    sum0 = F2[n]+F3[n];  // rot 0
                    sum1 = F0[n]+F1[n];  // rot 1
                    totalx = sum0 + sum1; // compute total load in x direction

                    sumz0 = F0[n]+F3[n]; // rot 2
                    sum1z = F1[n]+F2[n]; // rot 3

                    // compute center of pressure
                    if (totalx > _minForce)
                    {
                        // Worked example with default geometry: F0=F1=100, F2=F3=0 give sum0=0,
                        // sum1=200, totalx=200, and sumz0=sum1z=100, so copX=0 and
                        // copY=(200-0)/200*(0.33/2)=0.165.
                        copX[n] = (sum1z - sumz0) / totalx * (geometry.distX / 2);  // x center of pressure
                        copY[n] = (sum1 - sum0) / totalx * (geometry.distY / 2);  // y center of pressure
                        // Only samples above the threshold add to these sums, but the averages
                        // below still divide by the full length. Entries 0+1 and entries 2+3 each
                        // equal the mean total load taken over all samples.
                        ForceZ0Sum += sumz0;
                        ForceZ1Sum += sum1z;
                        ForceZ2Sum += sum1;
                        ForceZ3Sum += sum0;
                    }
                    else
                    {
                        copX[n] = 0;
                        copY[n] = 0;
                    }
                }
                relforces[0] = ForceZ0Sum / length;
                relforces[1] = ForceZ1Sum / length;
                relforces[2] = ForceZ2Sum / length;
                relforces[3] = ForceZ3Sum / length;

            }
            else
            {
                for (n = 0; n < length; n++)
                {
                    // für Mainboard die Force-Komponenten rotieren
                    sum0 = F1[n]+F2[n];  // rot 0
                    sum1 = F0[n]+F3[n];  // rot 1
                    totalx = sum0 + sum1; // compute total load in x direction

                    sumz0 = F2[n]+F3[n]; // rot 2
                    sum1z = F0[n]+F1[n]; // rot 3

                    // compute center of pressure
                    if (totalx > _minForce)
                    {
                        // Here distY scales X and distX scales Y, and offsetX shifts the track to
                        // this plate's position next to the other plate.
                        copX[n] = (sum1z - sumz0) / totalx * (geometry.distY / 2) + offsetX;  // x center of pressure
                        copY[n] = (sum1 - sum0) / totalx * (geometry.distX / 2);  // y center of pressure
                        ForceZ0Sum += sumz0;
                        ForceZ1Sum += sum1z;
                        ForceZ2Sum += sum1;
                        ForceZ3Sum += sum0;
                    }
                    else
                    {
                        // Unloaded samples sit at the plate's center offset rather than the
                        // origin.
                        copX[n] = 0 + offsetX;
                        copY[n] = 0;
                    }
                }
                relforces[0] = ForceZ0Sum / length;
                relforces[1] = ForceZ1Sum / length;
                relforces[2] = ForceZ2Sum / length;
                relforces[3] = ForceZ3Sum / length;
            }
            
            outp.Add(copX);
            outp.Add(copY);
            outp.Add(relforces);
            return outp;
        }

        /// <summary>
        /// Does nothing unless at least four inputs, two outputs and one geometry are present, and
        /// waits until more than 50 samples beyond lastpos are available in every input. Every
        /// block read must succeed, otherwise the pass is abandoned without moving lastpos.
        /// </summary>
        protected override void doWork()
        {
            
            int iDs;
            long ioffs = lastpos;
            // The read window starts at the later of the inputs' first sample and lastpos, and it
            // ends at the earliest last sample, so every input can supply the whole block.
            ioffs = DataStreamTools.GetMaxFirst(WorkingDataStreamList);
            double[][] datains;

            
            long endpos = DataStreamTools.GetMinLast(WorkingDataStreamList);

            if (WorkingDataStreamList.Count < 4 || _outputDataStreamList == null || _plateGeometries == null)
                return;
            if (_plateGeometries.Count < 1 || _outputDataStreamList.Count < 2)
                return;
            if (lastpos > ioffs)
                ioffs = lastpos;

            if (endpos - lastpos > 50)
            {
                datains = new double[WorkingDataStreamList.Count][];
                // len is the block size; each datains entry is expected to hold this many samples
                // for the merge loop below.
                long len=endpos-ioffs;
                for (iDs = 0; iDs < WorkingDataStreamList.Count; iDs++)
                {
                    if (!_workingDataStreamList[iDs].getDataBlock(ioffs, endpos, out datains[iDs]))
                        return;
                }

                // Two-plate mode needs eight channels, six outputs and two geometries; inputs 0–3
                // belong to plate 0 and inputs 4–7 to plate 1.
                if ((_workingDataStreamList.Count > 7) && (OutputDataStreamList.Count>5) && (_plateGeometries.Count>1))
                {
                    bool USL = false;
                    bool USK = false;
                    _realtivForces = new double[6];
                    TotalForce = 0;
                    double sumtotal = 0;
                    // With defaults (0.01 + 0.4) / 2 = 0.205, so plate 0 is centered at -0.205 and
                    // plate 1 at +0.205.
                    double USLOFFSET = -(_plateDistance + _plateGeometries[0].SizeY) / 2;
                    List<double[]> USLOut = doCalc(_plateGeometries[0], USLOFFSET, datains[0], datains[1], datains[2], datains[3]);
                    if ((USLOut != null) && (USLOut.Count>1))
                    {
                        USL = true;
                        OutputDataStreamList[2].insertDataBlock(USLOut[0]);
                        OutputDataStreamList[3].insertDataBlock(USLOut[1]);
                        // The first two averaged pairs together give the plate's mean load; when
                        // that does not exceed MinForce, both ratios fall back to 0.5.
                        sumtotal = USLOut[2][0] + USLOut[2][1];
                        if (sumtotal>_minForce)
                        {
                            _realtivForces[2] = USLOut[2][0] / sumtotal;
                            _realtivForces[3] = USLOut[2][2] / sumtotal;
                        }
                        else
                        { 
                            _realtivForces[2] = 0.5;
                            _realtivForces[3] = 0.5;
                        }
                        TotalForce += sumtotal;

                    }
                    double USKOFFSET = USLOFFSET = (_plateDistance + _plateGeometries[1].SizeY) / 2;
                    List<double[]> USKOut = doCalc(_plateGeometries[1], USKOFFSET, datains[4], datains[5], datains[6], datains[7]);
                    if ((USKOut != null) && (USKOut.Count > 1))
                    {
                        USK = true;
                        OutputDataStreamList[4].insertDataBlock(USKOut[0]);
                        OutputDataStreamList[5].insertDataBlock(USKOut[1]);
                        sumtotal = USKOut[2][0] + USKOut[2][1];
                        if (sumtotal > _minForce)
                        {
                            _realtivForces[4] = USKOut[2][0] / sumtotal;
                            _realtivForces[5] = USKOut[2][2] / sumtotal;
                        }
                        else
                        {
                            _realtivForces[4] = 0.5;
                            _realtivForces[5] = 0.5;
                        }
                        TotalForce += sumtotal;
                    }


                    # region Zusammenrechnen der beiden Plates
                    // The combined track at outputs 0/1 is written only when both plates produced
                    // results.
                    if (USL && USK)
                    {
                        double forceUSL, forceUSK, xoffs, yoffs;
                        double[] Xs = new double[len];
                        double[] Ys = new double[len];
                        for (iDs = 0; iDs < len; iDs++)
                        {
                            forceUSL = datains[0][iDs] + datains[1][iDs] + datains[2][iDs] + datains[3][iDs];
                            forceUSK = datains[4][iDs] + datains[5][iDs] + datains[6][iDs] + datains[7][iDs];
                            sumtotal = forceUSL + forceUSK;
                            // Weighted by each plate's load at that sample: loads 300 and 100 with
                            // X positions -0.205 and 0.205 give (300*-0.205 + 100*0.205)/400 =
                            // -0.1025. A plate load exactly equal to MinForce matches none of the
                            // branches, so that sample keeps the array default 0.
                            if (forceUSL > _minForce && forceUSK > _minForce)
                            {
                                xoffs = (forceUSL * USLOut[0][iDs] + forceUSK * USKOut[0][iDs]) / sumtotal;
                                yoffs = (forceUSL * USLOut[1][iDs] + forceUSK * USKOut[1][iDs]) / sumtotal;
                                Xs[iDs] = xoffs;
                                Ys[iDs] = yoffs;
                            }
                            else if (forceUSL > _minForce && forceUSK < _minForce)
                            {
                                Xs[iDs] = USLOut[0][iDs];
                                Ys[iDs] = USLOut[1][iDs];
                            }
                            else if (forceUSL < _minForce && forceUSK > _minForce)
                            {
                                Xs[iDs] = USKOut[0][iDs];
                                Ys[iDs] = USKOut[1][iDs];
                            }
                            else if (forceUSL < _minForce && forceUSK < _minForce)
                            {
                                Xs[iDs] = 0;
                                Ys[iDs] = 0;
                            }
                        }
                        OutputDataStreamList[0].insertDataBlock(Xs);
                        OutputDataStreamList[1].insertDataBlock(Ys);

                        // Mean loads of both plates feed the combined ratios in slots 0 and 1;
                        // below the threshold both ratios become 0.5.
                        sumtotal = USLOut[2][0] + USLOut[2][1] + USKOut[2][0] + USKOut[2][1];
                        if (sumtotal > _minForce)
                        {
                            _realtivForces[0] = (USLOut[2][0] + USLOut[2][1]) / sumtotal;
                            _realtivForces[1] = (USLOut[2][2] + USKOut[2][2]) / sumtotal;
                        }
                        else
                        {
                            _realtivForces[0] = 0.5;
                            _realtivForces[1] = 0.5;
                        }
                    }
                    #endregion


                }
                else
                {
                    // Single-plate mode: the plate is placed left or right by isLeft, and mobile
                    // plates stay centered at 0.
                    double plateOffset = 0;
                    if (_plateGeometries[0].isLeft)
                        plateOffset = -(_plateDistance + _plateGeometries[0].SizeY) / 2;
                    else
                        plateOffset = (_plateDistance + _plateGeometries[0].SizeY) / 2;
                    if (_plateGeometries[0].isMobile)
                        plateOffset = 0;
                    List<double[]> outPut = doCalc(_plateGeometries[0], plateOffset, datains[0], datains[1], datains[2], datains[3]);
                    if ((outPut != null) && (outPut.Count>1))
                    {
                        OutputDataStreamList[0].insertDataBlock(outPut[0]);
                        OutputDataStreamList[1].insertDataBlock(outPut[1]);
                    }
                    _realtivForces = new double[2];
                    double sum = outPut[2][0] + outPut[2][1];
                    if (sum > _minForce)
                    { 
                         _realtivForces[0] = outPut[2][0] / sum;
                        _realtivForces[1] = outPut[2][2] / sum;
                    }
                    else
                    {
                        _realtivForces[0] = 0.5;
                        _realtivForces[1] = 0.5;
                    }
                    TotalForce = sum;
                }
                // lastpos moves to endpos after a full pass, so the next call resumes from there.
                lastpos = endpos;
                if (SendUpdateEvents)
                {
                    long minPos = DataStreamTools.GetMinLast(OutputDataStreamList);
                    // Events are rate-limited: one fires only when the shortest output has grown
                    // more than UpdatePeriode past the last reported position.
                    if (minPos > (lastUpdateEvent + UpdatePeriode))
                    {
                        lastUpdateEvent = minPos;
                        onUpdateEvent(new UpdateEventArgs(UpdateEventArgs.UpdateEventType.TimeEvent, 0, minPos));

                    }
                }
            }
        }

        #endregion
        #region sub classes
        /// <summary>
        /// Plate dimensions and channel spacing; doCalc uses half of distX and distY as the lever
        /// arms, and doWork uses SizeY to space the plates.
        /// </summary>
        public class PlateGeometryClass
        {
            public double SizeX = 0.6;
            public double SizeY = 0.4;
            public double distX = 0.53;
            public double distY = 0.33;
            public bool isLeft = true;
            public bool isMobile = false;
        }
        #endregion
    }
}
