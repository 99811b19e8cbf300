using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ObraNex.Measure.AbstractEndPoints;
using Xunit;

namespace ObraNex.Measure.Tests
{
    /// <summary>
    /// The provider over the USB link to the force-plate stand-in (stubs/SpsPlate), called in
    /// MeasureModel's order: getAndOpenSPSLinkDevices, buildMeasureChain, startMeasureChain,
    /// closeMeasureProvider.
    /// </summary>
    public class ForcePlateTests
    {
        [DllImport("spsplate")] static extern void SpsPlate_Plug(int present);
        [DllImport("spsplate")] static extern void SpsPlate_Load(float[] lines, int n);

        /// <summary>The plate plays this total force (in grams, as the program reads it) from now on, split 0.3/0.2/0.3/0.2 over its cells.</summary>
        static void Load(double[] total)
        {
            SpsPlate_Load(total.SelectMany(f => new[] { 0.3f, 0.2f, 0.3f, 0.2f }.Select(s => (float)(f * s))).ToArray(), total.Length);
        }

        [Fact]
        public void WeighInThenJumpOnThePlate()
        {
            Load(new double[] { 0 });
            var provider = new SPSLinkMeasureProvider();
            try
            {
                Assert.Equal(SPSLinkMeasureProvider.MeasureProviderError.ok, provider.getAndOpenSPSLinkDevices());
                Assert.True(provider.buildMeasureChain());
                var errors = new List<ErrorEventArgs>();
                provider.SpsLinkDevice.ErrorEvent += (s, e) => { lock (errors) errors.Add(e); };
                Assert.True(provider.startMeasureChain());
                Chain.WaitFor(() => provider.getOperatedSamples() >= 10, 3000);
                Assert.Equal(SPSLinkMeasureProvider.PlatformConfigEnum.single_left, provider.Geometry.config);

                // An 80 kg athlete steps on and stands still: 80000.
                Load(Chain.Curve((0.3, 0, 80000), (0.1, 80000, 80000)));
                var weight = provider.GewichtMessAlgorithm;
                weight.MaxAllowedDeviation = 5;
                weight.SmallestAllowedWeight = 100;
                weight.MinIntegrationTime = 2;
                weight.DoStart(600);
                Chain.WaitFor(() => weight.GewichtMessResult.Done, 10000);
                double body = weight.GewichtMessResult.Weight;
                Assert.Equal(80000, body, 1);

                // Counter-movement jump as in MeasureJobTests: h = 19.62 cm, flight 0.4 s.
                Load(Chain.Curve((1.5, 80000, 80000), (0.2, 40000, 40000), (0.3, 160000, 160000), (0.4, 0, 0), (0.1, 80000, 80000)));
                var scanner = provider.JumpScanAlgorithm;
                scanner.AthletParameter = new JumpAlgorithmScanParameter { Weight = body, Load = body };
                scanner.DoStart();
                Chain.WaitFor(() => scanner.ScannerState == JumpScanAlgorithm.ScannerStateType.Done, 10000);
                var js = scanner.ScanResult;
                var sum = provider.SumAlgorithm.OutputDataStreamList[0];
                Assert.True(sum.getDataBlock(js.JumpStart, js.JumpEnd, out double[] force));
                var jump = new JumpCalcModel
                {
                    Kraft = force,
                    AthletParameter = scanner.AthletParameter,
                    ControlPrameter = new JumpAlgorithmControlParameter(),
                    CalcParam = new JumpCalcModel.CalcParamType { triggerOn = js.triggerOn - js.JumpStart, SampleRate = sum.Frequenz, ErlaubteRuheAbweichung = 20 }
                };
                Assert.True(jump.updateCalc());
                Assert.Equal(19.62, jump.JumpParameter[(int)JumpParameterId.MaximalJumpHeigth].Value, 0.3);
                // In grams the flight threshold FminJumped (15) lies at the foot of the filtered edges
                // (51 taps), which then count as flight: 0.377 s.
                Assert.Equal(0.377, (jump.TimeResultMarker.landed - jump.TimeResultMarker.jumped) / sum.Frequenz, 0.003);

                Assert.True(provider.testRunning());
                // The driver's cell limit Fmax (5500, "N") is below any athlete in grams: only that warning (203) comes.
                Assert.All(errors, e => Assert.Equal(203, e.Data));
            }
            finally
            {
                Assert.True(provider.closeMeasureProvider());
            }
            Assert.Equal(SPSLinkMeasureProvider.MeasureProviderState.none, provider.CurrentMeasureProviderState);
        }

        [Fact]
        public void NoPlateConnected()
        {
            SpsPlate_Plug(0);
            try
            {
                var provider = new SPSLinkMeasureProvider();
                Assert.Equal(SPSLinkMeasureProvider.MeasureProviderError.noDevices, provider.getAndOpenSPSLinkDevices());
                Assert.Equal(SPSLinkMeasureProvider.MeasureProviderState.none, provider.CurrentMeasureProviderState);
                Assert.False(provider.buildMeasureChain());
            }
            finally
            {
                SpsPlate_Plug(1);
            }
        }
    }
}
