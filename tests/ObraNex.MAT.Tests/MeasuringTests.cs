using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.ViewModels;
using ObraNex.Measure;
using Xunit;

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
        public void TareWeighInLoadWeighingAndLoadedJump()
        {
            Load((1, 0, 0));
            var provider = new SPSLinkMeasureProvider();
            try
            {
                var mm = Start(provider);
                var athlet = new AthletMeasureModel { Factory = new ModelFactory(), MeasureModel = mm };
                // doTara, getGewicht, getJump and the callbacks report through onUpdated, which names
                // WPF's Application and so throws on Mono, after their work.
                Record.Exception(() => athlet.doTara());
                Assert.True(mm.ResetDone);

                // A previous athlete of 60 kg, then this one of 80 kg.
                Load((3, 60000, 60000), (0.1, 60000, 80000), (1, 80000, 80000));
                Thread.Sleep(3600);
                Record.Exception(() => athlet.getGewicht(false));
                Assert.True(SpinWait.SpinUntil(() => athlet.State == AthletMeasureModel.MeasureModelState.WeightDone, 10000));
                Assert.Equal(80, athlet.Gewicht, 1);

                // The athlete steps off to shoulder a 20 kg bar (the empty plate drifts 100 g off its
                // tare), then steps back on. The weighing starts once the weigh-in has stopped and the
                // plate is empty.
                Load((3, 100, 100), (0.1, 100, 100000), (1, 100000, 100000));
                Thread.Sleep(1000);
                Record.Exception(() => athlet.getGewicht(true));
                // The live value passes 100 on the ramp, and the algorithm stops before its result's
                // callback (queued on the thread pool) has run: wait until the model holds that result.
                var result = provider.GewichtMessAlgorithm.GewichtMessResult;
                SpinWait.SpinUntil(() => result.Done && athlet.Load == result.Weight / 1000.0, 10000);
                Assert.Equal(100, athlet.Load, 1);

                // The loaded test (its data model joins here: the weigh-in's updateGewicht names WPF's
                // Application). Counter-movement jump with the bar, the 80 kg jump's forces x 1.25:
                // h = 19.62 cm. The scanner takes weight and load in grams, as the test page hands them.
                var test = new MldTest { TestExecutedID = Guid.NewGuid(), TestSuiteID = CycDBConstants.LoadedJump };
                athlet.AthletDataM = new AthletDataModel { Tests = new List<MldTest> { test } };
                athlet.TestID = test.TestExecutedID;
                Load((1.5, 100000, 100000), (0.2, 50000, 50000), (0.3, 200000, 200000), (0.4, 0, 0), (0.1, 100000, 100000));
                Record.Exception(() => athlet.getJump(AthletMeasureModel.JumpTypeEnum.Half,
                    new JumpAlgorithmScanParameter { Weight = athlet.Gewicht * 1000, Load = athlet.Load * 1000 }));
                // jumpCB fills LastAction in place; marking it valid comes after the slots.
                Assert.True(SpinWait.SpinUntil(() => athlet.LastAction?.Gueltig == true, 10000));
                Assert.Equal(JumpCalcModel.ResultStateEnum.ResultOk, athlet.LastJump.ResultState);
                Assert.Equal(19.62, athlet.LastJump.JumpParameter[(int)JumpParameterId.MaximalJumpHeigth].Value, 0.3);
                // jumpCB hands this action to addAction (which names WPF's Application), whose
                // saveAction stores slots 1 and 2 as p1 and p2, read back as load % and load in kg.
                var action = athlet.LastAction;
                Assert.Equal(20, action.Load, 1);
                Assert.Equal(125, action.JumpParameter[1].Value, 1);
                Assert.Equal(20, action.JumpParameter[2].Value, 1);
            }
            finally
            {
                provider.closeMeasureProvider();
            }
        }

        [Fact]
        public void MaximalForceRunsUntilTheAthleteStepsOff()
        {
            Load((1, 0, 0));
            var provider = new SPSLinkMeasureProvider();
            try
            {
                var mm = Start(provider);
                var athlet = new AthletMeasureModel { Factory = new ModelFactory(), MeasureModel = mm, Gewicht = 80 };
                Record.Exception(() => athlet.doTara());

                // Standing, a pull at twice body weight, then off the plate, which drifts 100 g off its
                // tare. The measurement ends when the force falls below half the body weight.
                Load((1, 80000, 80000), (0.5, 80000, 160000), (1, 160000, 160000), (0.5, 160000, 80000), (0.5, 80000, 80000),
                    (0.1, 80000, 100), (1, 100, 100));
                Thread.Sleep(500);
                athlet.MaximalkraftMessen();
                Assert.True(SpinWait.SpinUntil(() => athlet.LastAction != null, 10000));

                // The relative maximal force is in N per kg: 160 kg is 1569.6 N, over 80 kg.
                Assert.Equal(19.62, athlet.LastAction.ArrayData[MldAction.Parameters[CycDBConstants.Isometric][1]], 0.1);
            }
            finally
            {
                provider.closeMeasureProvider();
            }
        }

        [Fact]
        public void MaximalForceUpdateAfterTheEndReachesNoCallback()
        {
            // EndMaximalkraftmessung has dropped the callback; the algorithm's update, queued on the
            // thread pool before its stop, arrives afterwards.
            var mm = new MeasureModel();
            var update = typeof(MeasureModel).GetMethod("MaximalkraftAlgorithm_UpdateEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Null(Record.Exception(() => update.Invoke(mm, new object[] { null, new UpdateEventArgs(UpdateEventArgs.UpdateEventType.TimeEvent, 0, 0) })));
        }

        [Fact]
        public void DropJumpExecutionChoiceStoresItsDropHeight()
        {
            // A both-legged drop jump gets the both-legged choice at 40 cm: the choice then matches it.
            var action = new MldAction { ExecutedActionID = Guid.NewGuid(), Ausfuehrung = MldAction.ExecutionTypeEnum.unbekannt };
            var test = new MldTestActions(new MldTest { TestExecutedID = Guid.NewGuid(), TestSuiteID = CycDBConstants.DropJump }, new List<MldAction> { action });
            var data = new AthletDataModel { Tests = new List<MldTest> { test.Test }, TestActions = new List<MldTestActions> { test } };
            var choice = new AusfuehrungViewModel(CycDBConstants.DropJump, MldAction.ExecutionTypeEnum.unbekannt, 40, new TestDescriptionModel { AthletDataM = data }, null);
            choice.ApplyTo(action);
            Assert.Equal(40, action.ArrayData[22]);
            Assert.True(choice.Matches(action));
        }
    }
}
