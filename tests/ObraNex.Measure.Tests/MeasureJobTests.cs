using System;
using System.Linq;
using ObraNex.DataStreams;
using ObraNex.Measure.AbstractEndPoints;
using Xunit;

namespace ObraNex.Measure.Tests
{
    public class MeasureJobTests
    {
        const double G = 9.81;

        [Fact]
        public void WeightOfPersonStandingOnThePlate()
        {
            // 1 s empty plate, then 3 s standing at 800 N with a ±1 N sway (period 0.5 s).
            double[] total = Chain.Curve((1, 0, 0)).Concat(Enumerable.Range(0, 3000).Select(i => 800 + Math.Sin(2 * Math.PI * i / 500))).ToArray();
            using (var chain = new Chain(10, Chain.Scale(total, 0.3), Chain.Scale(total, 0.2), Chain.Scale(total, 0.3), Chain.Scale(total, 0.2)))
            {
                var weight = chain.Add(new Gewichtmess());
                chain.Start();
                weight.MaxAllowedDeviation = 5;
                weight.SmallestAllowedWeight = 100;
                weight.MinIntegrationTime = 2;
                weight.DoStart(600);
                Chain.WaitFor(() => weight.GewichtMessResult.Done, 5000);

                Assert.Equal(800, weight.GewichtMessResult.Weight, 2);
                Assert.True(weight.GewichtMessResult.Deviation < 5);
            }
        }

        [Fact]
        public void CounterMovementJumpHeightFlightAndPushPhase()
        {
            // Body weight 800 N (m = 800/g). Unweighting at 400 N for 0.2 s gives v = -0.981 m/s;
            // pushing at 1600 N (a = +g) for 0.3 s gives take-off at v = 1.962 m/s,
            // so h = v²/2g = 19.62 cm and the flight lasts 2v/g = 0.4 s (the filter blurs each edge by some ms).
            double[] total = Chain.Curve((3, 800, 800), (0.2, 400, 400), (0.3, 1600, 1600), (0.4, 0, 0), (1, 800, 800));
            using (var chain = new Chain(10, Enumerable.Repeat(Chain.Scale(total, 0.25), 4).ToArray()))
            {
                var scanner = chain.Add(new JumpScanAlgorithm());
                chain.Start();
                scanner.AthletParameter = new JumpAlgorithmScanParameter { Weight = 800, Load = 800 };
                scanner.DoStart();
                Chain.WaitFor(() => scanner.ScannerState == JumpScanAlgorithm.ScannerStateType.Done, 5000);

                // Evaluated the way MeasureModel does it after the scanner's final DataEvent.
                var js = scanner.ScanResult;
                Assert.True(chain.Sum.OutputDataStreamList[0].getDataBlock(js.JumpStart, js.JumpEnd, out double[] force));
                var jump = new JumpCalcModel
                {
                    Kraft = force,
                    AthletParameter = scanner.AthletParameter,
                    ControlPrameter = new JumpAlgorithmControlParameter(),
                    CalcParam = new JumpCalcModel.CalcParamType { triggerOn = js.triggerOn - js.JumpStart, SampleRate = Chain.Fs, ErlaubteRuheAbweichung = 20 }
                };
                Assert.True(jump.updateCalc());

                double v = 3 * 0.1 * G - 0.2 * 0.5 * G;
                Assert.Equal(v * v / (2 * G) * 100, jump.JumpParameter[(int)JumpParameterId.MaximalJumpHeigth].Value, 0.3);
                var m = jump.TimeResultMarker;
                Assert.Equal(2 * v / G, (m.landed - m.jumped) / Chain.Fs, 0.015);
                // The FlightTime slot holds the push phase, from 110 % load to take-off.
                Assert.Equal(0.3, jump.JumpParameter[(int)JumpParameterId.FlightTime].Value, 0.005);
            }
        }

        [Fact]
        public void CentreOfPressureOfKnownDistribution()
        {
            double[] one = Chain.Curve((1, 1, 1));
            using (var chain = new Chain(10, Chain.Scale(one, 400), Chain.Scale(one, 200), Chain.Scale(one, 100), Chain.Scale(one, 100)))
            {
                chain.Start();
                Chain.WaitFor(() => chain.Cop.OutputDataStreamList[1].Count > 500, 5000);

                var plate = chain.Cop.PlateGeometries[0];
                // Right plate, shifted by (gap + SizeY)/2. X: (F0+F1-F2-F3)/ΣF·distY/2, Y: (F0+F3-F1-F2)/ΣF·distX/2.
                Assert.Equal(400.0 / 800 * plate.distY / 2 + (0.01 + plate.SizeY) / 2, chain.Cop.OutputDataStreamList[0].getLast(), 6);
                Assert.Equal(200.0 / 800 * plate.distX / 2, chain.Cop.OutputDataStreamList[1].getLast(), 6);
                Assert.Equal(800, chain.Cop.TotalForce, 3);
                Assert.Equal(new[] { 0.25, 0.625 }, chain.Cop.RealtivForces.Select(f => Math.Round(f, 6)));
            }
        }

        [Fact]
        public void MaximalForceWindowOfIsometricPull()
        {
            double[] pull = Chain.Curve((2, 0, 0), (0.5, 0, 2000), (1, 2000, 2000), (0.5, 2000, 0), (1, 0, 0));
            using (var chain = new Chain(10, Enumerable.Repeat(Chain.Scale(pull, 0.25), 4).ToArray()))
            {
                var maxForce = chain.Add(new MaximalkraftAlgorithm());
                chain.Start();
                maxForce.AnsprechschwelleInNewton = 500;
                maxForce.AbschaltschwelleInNewton = 200;
                maxForce.DoStart();
                Chain.WaitFor(() => maxForce.Bis.HasValue, 5000);

                Assert.True(chain.Sum.OutputDataStreamList[0].getDataBlock(maxForce.Von.Value, maxForce.Bis.Value, out double[] window));
                Assert.Equal(2000, window.Max(), 0);
                Assert.True(window.First() < 500 && window.Last() < 200);
            }
        }

        [Fact]
        public void ImpulseOverASingleSample()
        {
            // One sample has no neighbour in its range, so it adds its own weight only: 4 * 6 * 0.5 / 6.
            Assert.True(ArrayTool.Integrate(new double[] { 6, 6, 6, 6 }, 0, 1, 0, 0.5, out double[] impulse));
            Assert.Equal(2, impulse[0], 9);
        }

        public static TheoryData<string, double[]> FailingJumps => new TheoryData<string, double[]>
        {
            // Swaying ±100 N around the load: no quarter second stays within the rest tolerance.
            { "no rest phase", Enumerable.Range(0, 2000).Select(i => 800 + 100 * Math.Sin(2 * Math.PI * i / 200))
                .Concat(Chain.Curve((0.3, 1600, 1600), (0.4, 0, 0), (1, 800, 800))).ToArray() },
            // Pushes but never takes off: the force never drops below FminJumped.
            { "never leaves the plate", Chain.Curve((2, 800, 800), (0.3, 1600, 1600), (1, 800, 800)) },
        };

        [Theory]
        [MemberData(nameof(FailingJumps))]
        public void JumpWithoutRestOrTakeOffIsACalcError(string _, double[] force)
        {
            var jump = new JumpCalcModel
            {
                Kraft = force,
                AthletParameter = new JumpAlgorithmScanParameter { Weight = 800, Load = 800 },
                ControlPrameter = new JumpAlgorithmControlParameter(),
                CalcParam = new JumpCalcModel.CalcParamType { triggerOn = 2000, SampleRate = Chain.Fs, ErlaubteRuheAbweichung = 20 }
            };
            Assert.False(jump.updateCalc());
            Assert.Equal(JumpCalcModel.ResultStateEnum.calcError, jump.ResultState);
        }
    }
}
