using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using ObraNex.MAT.Models;
using ObraNex.Measure;
using Xunit;
using static ObraNex.Measure.AbstractEndPoints.Gewichtmess;

namespace ObraNex.MAT.Tests
{
    /// <summary>
    /// Measuring on the athlete tab through the force-plate stand-in (stubs/SpsPlate), which plays
    /// forces in grams: the unit in which AthletMeasureModel reads 80000 as 80 kg.
    /// </summary>
    public class MeasuringTests
    {
        [DllImport("spsplate")] static extern void SpsPlate_Load(float[] lines, int n);

        /// <summary>The plate plays this total force from now on, split 0.3/0.2/0.3/0.2 over its cells.</summary>
        static void Load(params (double seconds, double from, double to)[] parts)
        {
            var total = parts.SelectMany(p => Enumerable.Range(0, (int)(p.seconds * 1000)).Select(i => p.from + (p.to - p.from) * i / (p.seconds * 1000))).ToArray();
            SpsPlate_Load(total.SelectMany(f => new[] { 0.3f, 0.2f, 0.3f, 0.2f }.Select(s => (float)(f * s))).ToArray(), total.Length);
        }

        /// <summary>
        /// MeasureModel.startMeasureChain's steps: it reads the provider from GlobalModel, a type that
        /// Mono cannot load (it holds the WPF MainWindow), so the provider is handed over here.
        /// </summary>
        static MeasureModel Start(SPSLinkMeasureProvider provider)
        {
            Assert.Equal(SPSLinkMeasureProvider.MeasureProviderError.ok, provider.getAndOpenSPSLinkDevices());
            Assert.True(provider.buildMeasureChain());
            var mm = new MeasureModel();
            typeof(MeasureModel).GetField("measureProvider", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mm, provider);
            typeof(MeasureModel).GetMethod("registerEvents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mm, null);
            Assert.True(provider.startMeasureChain());
            for (int loops = 0; loops < 3 && provider.getOperatedSamples() < 10; loops++)
                Thread.Sleep(500);
            return mm;
        }

        [Fact]
        public void TareWeighInAndJump()
        {
            Load((1, 0, 0));
            var provider = new SPSLinkMeasureProvider();
            try
            {
                var mm = Start(provider);
                var athlet = new AthletMeasureModel { Factory = new ModelFactory(), MeasureModel = mm };
                // doTara tares right after the start; its message goes through onUpdated, which
                // names WPF's Application and so throws on Mono.
                Record.Exception(() => athlet.doTara());
                Assert.True(mm.ResetDone);

                // A previous athlete of 60 kg, then this one of 80 kg.
                Load((3, 60000, 60000), (0.1, 60000, 80000), (1, 80000, 80000));
                Thread.Sleep(3600);
                GewichmessResultType weight = null;
                Assert.Equal(MeasureModel.ResultEnum.done, mm.DoWeigthMeasure((m, r) => { if (m == MeasureModel.CallBackMessage.newResult) weight = r; }, 0, 100));
                SpinWait.SpinUntil(() => weight != null, 10000);
                Assert.Equal(80000, weight.Weight, 1);

                // Counter-movement jump: h = 19.62 cm.
                Load((1.5, 80000, 80000), (0.2, 40000, 40000), (0.3, 160000, 160000), (0.4, 0, 0), (0.1, 80000, 80000));
                var done = new List<JumpCalcModel>();
                mm.DoJumpMeasure((m, s, d) => { if (m == MeasureModel.CallBackMessage.newResult) lock (done) done.Add(mm.LastJumpModel); },
                    new JumpAlgorithmScanParameter { Weight = weight.Weight, Load = weight.Weight });
                SpinWait.SpinUntil(() => done.Count > 0, 10000);
                Thread.Sleep(200);
                var jump = Assert.Single(done);
                Assert.Equal(JumpCalcModel.ResultStateEnum.ResultOk, jump.ResultState);
                Assert.Equal(19.62, jump.JumpParameter[(int)JumpParameterId.MaximalJumpHeigth].Value, 0.3);
                // saveAction stores slots 1 and 2 as p1 and p2, read back as load % and load.
                Assert.Equal(100.0, jump.JumpParameter[1].Value, 6);
                Assert.Equal(0.0, jump.JumpParameter[2].Value, 6);
            }
            finally
            {
                provider.closeMeasureProvider();
            }
        }
    }
}
