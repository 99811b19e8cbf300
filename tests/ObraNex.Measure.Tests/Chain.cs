/*
 * Builds a measuring chain for tests. A pattern driver feeds a signal conditioner, whose output
 * goes both to a summing stage and to a centre-of-pressure stage. End points added through Add
 * read from the sum. The constructor wires everything and must run first. Start then starts only
 * the first four stages and waits for summed output, so the test starts its end points itself.
 * Dispose stops every stage, including added end points. The static helpers build piecewise linear
 * curves at Fs and poll conditions with a timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObraNex.Measure.AbstractConverter;
using ObraNex.Measure.AbstractDrivers;

namespace ObraNex.Measure.Tests
{
    /// <summary>
    /// The measuring chain as SPSLinkMeasureProvider.buildMeasureChain joins it, fed by a
    /// PatternGeneratorDriver (one pattern per plate channel) instead of the USB driver.
    /// </summary>
    sealed class Chain : IDisposable
    {
        /// <summary>
        /// Output rate in Hz and the rate Curve samples at: one second of curve is 1000 values.
        /// </summary>
        public const double Fs = 1000;
        public readonly PatternGeneratorDriver Driver = new PatternGeneratorDriver();
        public readonly BasicSignalConditioner Conditioner = new BasicSignalConditioner();
        public readonly SumAlgorithm Sum = new SumAlgorithm();
        public readonly COPAlgorithm Cop = new COPAlgorithm();
        readonly List<AbstractMeasureAlgorithm> _stages = new List<AbstractMeasureAlgorithm>();

        /// <param name="speed">patterns play this many times faster than real time</param>
        public Chain(double speed, params double[][] channels)
        {
            foreach (var c in channels) Driver.addPattern(c);
            // With speed 10 the driver runs at SampleFrequency 10000 while DataStreamFrequency
            // stays at Fs (1000).
            Driver.SampleFrequency = Fs * speed;
            Driver.DataStreamFrequency = Fs;
            Driver.CreateOutput(20000);
            Conditioner.AddInputMeasureAlgorithm(Driver);
            Conditioner.CreateOutput(20000);
            Conditioner.UseFilter = true;
            Sum.AddInputMeasureAlgorithm(Conditioner);
            Sum.CreateOutput(20000);
            Cop.UpdatePeriode = 10;
            Cop.AddInputMeasureAlgorithm(Conditioner);
            // A single plate geometry with isLeft false, the right plate, for all four channels.
            Cop.PlateGeometries = new List<COPAlgorithm.PlateGeometryClass> { new COPAlgorithm.PlateGeometryClass { isLeft = false } };
            Cop.CreateOutput(20000);
            Cop.SendUpdateEvents = true;
            // The order matters: Start takes the first four entries, and anything added later is
            // only stopped.
            _stages.AddRange(new AbstractMeasureAlgorithm[] { Driver, Conditioner, Sum, Cop });
        }

        /// <summary>
        /// Connects the end point to the sum and records it for Dispose; it is not started here.
        /// </summary>
        public T Add<T>(T endPoint) where T : AbstractMeasureAlgorithm
        {
            endPoint.AddInputMeasureAlgorithm(Sum);
            _stages.Add(endPoint);
            return endPoint;
        }

        /// <summary>Starts driver, conditioner, sum and COP and waits for summed samples, as MeasureModel does.</summary>
        public void Start()
        {
            foreach (var s in _stages.Take(4)) s.DoStart();
            // Throws TimeoutException if the sum has fewer than 10 samples after 2 s.
            WaitFor(() => Sum.OutputDataStreamList[0].Count >= 10, 2000);
        }

        /// <summary>
        /// Polls every 5 ms against the wall clock. A condition that is already true returns at
        /// once, and the deadline is checked only after a false result.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMs)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > until) throw new TimeoutException();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Each part adds round(seconds·Fs) samples that ramp from 'from' toward 'to' without
        /// reaching it. For example, (0.5, 0, 2000) gives 500 values 0, 4, …, 1996, and a part with
        /// from equal to to is constant.
        /// </summary>
        public static double[] Curve(params (double seconds, double from, double to)[] parts)
        {
            var r = new List<double>();
            foreach (var (seconds, from, to) in parts)
            {
                int n = (int)Math.Round(seconds * Fs);
                for (int i = 0; i < n; i++) r.Add(from + (to - from) * i / n);
            }
            return r.ToArray();
        }

        /// <summary>
        /// Splits a total into one channel's share, such as 0.25 of it for each of four equal
        /// channels.
        /// </summary>
        public static double[] Scale(double[] curve, double factor) => curve.Select(v => v * factor).ToArray();

        public void Dispose()
        {
            // Stops the end points added by Add as well, although Start never started them.
            foreach (var s in _stages) s.DoStop();
        }
    }
}
