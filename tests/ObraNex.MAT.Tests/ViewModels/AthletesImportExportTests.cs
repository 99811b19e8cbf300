/*
 * Checks group target values and import and export without any WPF type. ActionTable stands in for
 * IDBMATInterface as a RealProxy. It records every call's name and arguments, answers
 * getTestListActions with Actions, answers saveAction with true and answers every other call with
 * null. The tests then inspect the recorded calls, an imported configuration's zipped details,
 * ExportService's nested projections (found by reflection) and a view model's default file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;
using Xunit;

namespace ObraNex.MAT.Tests.ViewModels
{
    /// <summary>Jobs D (groups' target values) and J (import/export): the parts that name no WPF type.</summary>
    public class AthletesImportExportTests
    {
        /// <summary>IDBMATInterface that records each call's arguments; getTestListActions answers Actions.</summary>
        private class ActionTable : RealProxy
        {
            /// <summary>
            /// Calls are kept in call order, and the tests read the second one by index.
            /// </summary>
            public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();
            public List<MldTestActions> Actions;

            public ActionTable() : base(typeof(IDBMATInterface)) { }

            public IDBMATInterface Database => (IDBMATInterface)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add((call.MethodName, call.InArgs));
                object result = call.MethodName == nameof(IDBMATInterface.getTestListActions) ? Actions
                    : call.MethodName == nameof(IDBMATInterface.saveAction) ? (object)true : null;
                // The ReturnMessage carries no out arguments back, only the result.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void TargetValuesOfAGroupReachTheActionRowInThe200ColumnsTheProviderWrites()
        {
            var table = new ActionTable();
            var test = new MldTest { TestExecutedID = Guid.NewGuid() };
            var target = new ActionViewModel(CycDBConstants.LoadedJump, "Sprung", table.Database, MldAction.ExecutionTypeEnum.elasto, 0);

            // With Actions still null the proxy lists no stored actions, and the second recorded
            // call is expected to insert the action.
            target.Save(test);

            // The saved action keeps its execution type, and its parameters go out as 200 nullable
            // values.
            var (name, args) = table.Calls[1];
            Assert.Equal(nameof(IDBMATInterface.saveAction), name);
            Assert.Equal(MldAction.ExecutionTypeEnum.elasto, ((MldAction)args[0]).Ausfuehrung);
            Assert.Equal(200, ((double?[])args[2]).Length);

            // A stored elasto action with weight 0 matches the target, so the next Save is
            // expected to update that action's parameters instead of inserting a new one.
            var existing = new MldAction { ExecutedActionID = Guid.NewGuid(), Ausfuehrung = MldAction.ExecutionTypeEnum.elasto, Weight = 0 };
            table.Actions = new List<MldTestActions> { new MldTestActions(test, new List<MldAction> { existing }) };
            // Clearing the calls makes index 1 refer again to the second call of the new Save.
            table.Calls.Clear();

            target.Save(test);

            (name, args) = table.Calls[1];
            // The update names the stored action by its ID and again passes 200 values.
            Assert.Equal(nameof(IDBMATInterface.UpdateActionParameters), name);
            Assert.Equal(existing.ExecutedActionID, args[0]);
            Assert.Equal(200, ((double?[])args[1]).Length);
        }

        [Fact]
        public void ImportedTrainingConfigurationKeepsItsDetailsInTheEntryTheAthleteModelReads()
        {
            // The imported Details come back as zip bytes that must hold an entry named Details.
            var imported = ImportService.ReadExportTrainingConfiguration(Guid.NewGuid(), new ExportTrainingConfiguration
            {
                Details = new KonfigurationsTabDetails { GeräteIDs = new[] { Guid.NewGuid() }, BelastungsstufenDays = new[] { 2 } }
            });

            using (var archive = new ZipArchive(new MemoryStream(imported.Details)))
                Assert.NotNull(archive.GetEntry("Details"));
        }

        [Fact]
        public void ExportedAppointmentsAreTheCalendarEntriesNotTheTrainings()
        {
            // ExportSingle names WPF's dispatcher; its per-appointment projections (personal, group, phases) run here as compiled.
            var projections = typeof(ExportService).GetNestedTypes(BindingFlags.NonPublic).SelectMany(x => x.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance))
                .Where(x => x.ReturnType == typeof(IEnumerable<ExportAppointment>) && x.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(Termin) }))
                .ToArray();
            // Exported creates each nested type with its parameterless constructor and runs every
            // matching projection on a new appointment of the given type. It returns the total
            // count of exported entries.
            int Exported(int terminType) => projections.Sum(x => ((IEnumerable<ExportAppointment>)x.Invoke(Activator.CreateInstance(x.DeclaringType), new object[] { new Termin { ID = Guid.NewGuid(), TerminType = terminType } })).Count());

            // A calendar appointment gives two entries across the projections, and a training
            // gives none.
            Assert.Equal(2, Exported(TerminModel.IS_KALENDERTERMIN));
            Assert.Equal(0, Exported(TerminModel.IS_TRAINING));
        }

        [Fact]
        public void DefaultSystemTemplateFileNameIsAPlainFileInTheWorkingFolder()
        {
            // The view model is built with a null argument, and only its default file name is
            // read.
            var fileName = new ExportSystemVorlagenViewModel(null).FileName;

            Assert.Equal(Environment.CurrentDirectory, Path.GetDirectoryName(fileName));
            // The file name must lie directly in the working folder and contain no colon, which
            // would not be valid in a Windows file name.
            Assert.DoesNotContain(":", Path.GetFileName(fileName));
        }
    }
}
