/*
 * Copies athletes, their subgroups and groups, tests and per-test actions from a SQL Server
 * database into the MAT data provider, all over one open connection. The steps run in a fixed
 * order, and each step is fed by the one before it. Athletes accepted by createAthlet supply
 * subgroup IDs. Subgroups that MAT still lacks are loaded and supply group IDs, and missing groups
 * are loaded next. Tests accepted by createTest are then collected, and each one's Results_EMS
 * rows are mapped into an MldAction plus two arrays for saveAction. Progress goes to mvm.BusyText
 * and Serilog, and any exception ends the whole import with a logged error and a warning box.
 */
using DevExpress.Mvvm;
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    public partial class SelectionTableViewModel : ViewModelBase
    {
        /// <summary>
        /// Importiert Daten aus einer MLD5-Datenbank.
        /// </summary>
        private void ImportMLD5DatabaseAsyncAction(EnterConnectionStringViewModel connectionStringViewModel, MainViewModel mvm, List<Guid> importierteAthletenIDs)
        {
            // A single try wraps every step, so an exception at any point skips all later steps,
            // including AufräumenNachDemImport. importierteAthletenIDs is the caller's own list
            // and is filled in place, so after a failure it still holds the IDs added before it.
            try
            {
                // Holds the subgroup IDs of athletes that createAthlet accepted. Because it is a
                // set, a subgroup shared by many athletes is looked up only once later on.
                var importierteTeilgruppen = new HashSet<Guid>();
                // Every query below runs on this one connection. Each reader is disposed before
                // the next command executes, so only one reader is ever open. SqlClient requires
                // that unless the connection string enables multiple active result sets.
                using (var con = new SqlConnection(connectionStringViewModel.ConnectionString))
                {
                    // A failure to open, such as a bad connection string or an unreachable server,
                    // goes straight to the catch block.
                    con.Open();

                    // Athleten auslesen und in MAT speichern
                    using (var cmd = new SqlCommand(@"SELECT Athlete.ID, Athlete.GenderID, Athlete.Lastname, Athlete.Surname, Athlete.Birthday, Athlete.Picture, Athlete.CategoryID FROM Test_Suite LEFT OUTER JOIN Results ON Test_Suite.ID = Results.TestSuiteID LEFT OUTER JOIN Results_EMS ON Results.ID = Results_EMS.ResultID RIGHT OUTER JOIN Athlete INNER JOIN Norms_Athletes ON Athlete.ID = Norms_Athletes.AthleteID INNER JOIN Norm ON Norms_Athletes.NormID = Norm.ID ON Results.AthleteID = Athlete.ID WHERE (Norms_Athletes.Active = 1)", con))
                    using (var dr = cmd.ExecuteReader())
                        while (dr.Read())
                        {
                            var person = new Personendaten();
                            // The indexes follow the SELECT list: 0 ID, 1 GenderID, 2 Lastname, 3
                            // Surname, 4 Birthday, 5 Picture, 6 CategoryID. Each field is guarded
                            // by IsDBNull, so a NULL column leaves that property at the value
                            // Personendaten starts with.
                            if (!dr.IsDBNull(0x02))
                                person.Nachname = dr.GetString(0x02);

                            // Column 3 (Surname) goes into Vorname, and column 2 (Lastname) goes
                            // into Nachname above.
                            if (!dr.IsDBNull(0x03))
                                person.Vorname = dr.GetString(0x03);

                            if (!dr.IsDBNull(0x00))
                                person.ID = dr.GetGuid(0x00);

                            if (!dr.IsDBNull(0x01))
                                person.GenderID = dr.GetInt32(0x01);

                            if (!dr.IsDBNull(0x04))
                                person.GeburtsDatum = dr.GetDateTime(0x04);

                            if (!dr.IsDBNull(0x05))
                            {
                                // Calling GetBytes with a null buffer returns the field's length
                                // in bytes rather than copying anything. That length sizes the
                                // array read on the next lines.
                                var size = (int)dr.GetBytes(0x05, 0x00, null, 0, 0);
                                // An empty but non-NULL picture is stored as null, so a
                                // zero-length array never reaches createAthlet.
                                if (size > 0x00)
                                {
                                    var bytes = new byte[size];
                                    dr.GetBytes(0x05, 0x00, bytes, 0x00, size);
                                    person.Bild = bytes;
                                }
                                else
                                    person.Bild = null;
                            }

                            // The subgroup comes from the athlete's CategoryID column. It is later
                            // matched against SubGroup.ID.
                            if (!dr.IsDBNull(0x06))
                                person.SubGroupID = dr.GetGuid(0x06);

                            Log.Information("MLD5Import: Person: {ID}", person.ID);
                            // Shows per-athlete progress, formatting the resource text with first
                            // name then last name.
                            mvm.BusyText = string.Format(Strings.SelectionTableViewModel_WaitIndicator_MLD5_Person, person.Vorname, person.Nachname);
                            // The query's outer joins against Results and Results_EMS can return
                            // an athlete on more than one row. Whether a repeated ID is added
                            // again to importierteAthletenIDs depends on what createAthlet returns
                            // for it.
                            if (_mFactory.GlobalModel.MATDataProvider.createAthlet(person))
                            {
                                // Only athletes that createAthlet accepted contribute subgroups.
                                // An athlete it rejects adds neither its ID nor its subgroup.
                                var result = importierteTeilgruppen.Add(person.SubGroupID);
                                importierteAthletenIDs.Add(person.ID);
                            }
                        }

                    // Collects the group IDs of the subgroups created in the next loop. These are
                    // then checked against the groups already in MAT.
                    var importierteGruppen = new HashSet<Guid>();
                    // Nicht übertragene Teilgruppen einzeln nachladen
                    foreach (var id in importierteTeilgruppen.Except(_mFactory.GlobalModel.MATDataProvider.getSubGroups().Select(x => x.SubGroupId)))
                    {
                        // Opens one command per missing subgroup and reads only the first row. If
                        // an ID has no SubGroup row, nothing is created for it and its group is
                        // never collected.
                        using (var cmd = new SqlCommand(@"SELECT ID, GroupID, Description FROM [SubGroup] WHERE (ID = @ID)", con))
                        {
                            // Binds the loop's subgroup ID to @ID, so the value is passed as a
                            // parameter rather than built into the SQL text.
                            cmd.Parameters.AddWithValue("ID", id);
                            using (var dr = cmd.ExecuteReader())
                                if (dr.Read())
                                {
                                    // SubGroupId comes from the loop variable, not from column 0,
                                    // so it always equals the ID that was searched for.
                                    var sgroup = new ObraNex.Data.ORM.MLDSubGroup
                                    {
                                        SubGroupId = id
                                    };
                                    // If GroupID is NULL, sgroup.GroupID keeps MLDSubGroup's
                                    // initial value, and that value is what gets added to
                                    // importierteGruppen.
                                    if (!dr.IsDBNull(0x01))
                                        sgroup.GroupID = dr.GetGuid(0x01);

                                    if (!dr.IsDBNull(0x02))
                                        sgroup.Name = dr.GetString(0x02);

                                    // CreateSubGroup's result is not checked, so the group ID is
                                    // collected whether or not the subgroup was actually stored.
                                    _mFactory.GlobalModel.MATDataProvider.CreateSubGroup(sgroup);
                                    // Only subgroups created in this run add their group. Groups
                                    // of subgroups that were already in MAT are not looked up.
                                    var result = importierteGruppen.Add(sgroup.GroupID);
                                }
                        }
                    }

                    // Nicht übertragene Gruppen einzeln nachladen
                    foreach (var id in importierteGruppen.Except(_mFactory.GlobalModel.MATDataProvider.getGroups().Select(x => x.GroupID)))
                    {
                        // Works like the subgroup step: it handles groups missing from MAT, issues
                        // one query per ID and uses only the first row.
                        using (var cmd = new SqlCommand(@"SELECT ID, Description FROM [Group] WHERE (ID = @ID)", con))
                        {
                            // Binds the group ID to @ID for this single-row lookup.
                            var param = cmd.Parameters.AddWithValue("ID", id);
                            using (var dr = cmd.ExecuteReader())
                                if (dr.Read())
                                {
                                    // GroupID is taken from the loop variable. A NULL description
                                    // leaves Name unset.
                                    var group = new ObraNex.Data.ORM.MLDGroup
                                    {
                                        GroupID = id
                                    };
                                    if (!dr.IsDBNull(0x01))
                                        group.Name = dr.GetString(0x01);

                                    // Stores the group in MAT; the return value is not checked.
                                    _mFactory.GlobalModel.MATDataProvider.CreateGroup(group);
                                }
                        }
                    }

                    // Tests are gathered into a list first, and their actions are read only after
                    // this reader is closed. That keeps just one reader open on the connection at
                    // a time.
                    var importierteTests = new List<MldTest>();
                    // Test auslesen und speichern
                    using (var cmd = new SqlCommand(@"SELECT Results.Date, Results_EMS.Weight, Results.ID, Test_Suite.ID AS Ausdruck2, Service.ID AS Ausdruck1, Results.Computer, Results.Results, Athlete.ID AS Ausdruck3 FROM Results RIGHT OUTER JOIN Service INNER JOIN Test_Suite ON Service.ID = Test_Suite.ServiceID INNER JOIN Athlete INNER JOIN Norms_Athletes ON Athlete.ID = Norms_Athletes.AthleteID INNER JOIN Norm ON Norms_Athletes.NormID = Norm.ID ON Test_Suite.ServiceID = Norm.ServiceID ON Results.AthleteID = Athlete.ID LEFT OUTER JOIN Activities INNER JOIN Operations ON Activities.ID = Operations.ActivityID ON Results.OperationsID = Operations.ID LEFT OUTER JOIN Results_EMS ON Results.ID = Results_EMS.ResultID WHERE (Norms_Athletes.Active = 1)", con))
                    using (var dr = cmd.ExecuteReader())
                        while (dr.Read())
                        {
                            // The column order is 0 Date, 1 Results_EMS.Weight, 2 Results.ID, 3
                            // Test_Suite.ID, 4 Service.ID, 5 Computer, 6 Results, 7 Athlete.ID.
                            // Because of the left join to Results_EMS, one result can come back on
                            // several rows.
                            var test = new MldTest();

                            // If Date is NULL, Datum keeps MldTest's initial value, DisplayDatum
                            // is not set, and each action's JumpTime later copies that initial
                            // Datum.
                            if (!dr.IsDBNull(0x00))
                            {
                                test.Datum = dr.GetDateTime(0x00);
                                // ToShortDateString formats with the current culture, so the
                                // displayed text depends on the machine's regional settings.
                                test.DisplayDatum = test.Datum.ToShortDateString();
                            }

                            if (!dr.IsDBNull(0x01))
                                test.Gewicht = (double)dr.GetDecimal(0x01);

                            if (!dr.IsDBNull(0x02))
                                test.TestExecutedID = dr.GetGuid(0x02);

                            if (!dr.IsDBNull(0x03))
                                test.TestSuiteID = dr.GetGuid(0x03);

                            if (!dr.IsDBNull(0x04))
                                test.PerformanceFilterID = dr.GetGuid(0x04);

                            if (!dr.IsDBNull(0x05))
                                test.ComputerName = dr.GetString(0x05);

                            if (!dr.IsDBNull(0x06))
                                test.Info = dr.GetString(0x06);

                            // A row without an athlete ID is skipped entirely. It is never logged,
                            // shown or passed to createTest.
                            if (!dr.IsDBNull(0x07))
                            {
                                var athleteID = dr.GetGuid(0x07);
                                Log.Information("MLD5Import: Test: {ID}", test.TestExecutedID);
                                mvm.BusyText = string.Format(Strings.SelectionTableViewModel_WaitIndicator_MLD5_Test, test.TestExecutedID);
                                // Only tests that createTest accepts for the given athlete are
                                // kept. Only those tests have their actions read in the next step.
                                if (_mFactory.GlobalModel.MATDataProvider.createTest(test, athleteID))
                                    importierteTests.Add(test);
                            }
                        }

                    // Runs one action query per accepted test, after the test reader has been
                    // disposed.
                    foreach (var test in importierteTests)
                    {
                        // The column order is 0 ActionID, 1 ExecutedActionID, 2 Weight, 3
                        // TestTypeID, 4 LastinProzent, 5 Repetitions, 6 Order, and then the Add_*
                        // columns in the listed order starting at index 7. The left joins keep
                        // rows whose activity or operation is missing, with those columns NULL.
                        // Rows are sorted by ExecutedActionID.
                        using (var cmd = new SqlCommand(
@"SELECT
Activities.ID AS ActionID,
Results_EMS.ResultsID AS ExecutedActionID,
Results_EMS.Weight,
Operations.TestType as TestTypeID,
Activities.HighweightRelative as LastinProzent,
Activities.Repetitions,
Activities.[Order],
Results_EMS.Add_3_1,
Results_EMS.Add_3_3,
Results_EMS.Add_5_1,
Results_EMS.Add_5_3,
Results_EMS.Add_9_1,
Results_EMS.Add_9_3,
Results_EMS.Add_10_1,
Results_EMS.Add_10_3,
Results_EMS.Add_11_1,
Results_EMS.Add_11_3,
Results_EMS.Add_12,
Results_EMS.Add_8,
Results_EMS.Add_13,
Results_EMS.Add_14,
Results_EMS.Add_15,
Results_EMS.Add_16,
Results_EMS.Add_17,
Results_EMS.Add_18,
Results_EMS.Add_19,
Results_EMS.Add_20,
Results_EMS.Add_21,
Results_EMS.Add_22,
Results_EMS.Add_23,
Results_EMS.Add_24,
Results_EMS.Add_2_1,
Results_EMS.Add_2_2,
Results_EMS.Add_2_3,
Results_EMS.Add_4_1,
Results_EMS.Add_4_2,
Results_EMS.Add_4_3,
Results_EMS.Add_6_1,
Results_EMS.Add_6_2,
Results_EMS.Add_6_3,
Results_EMS.Add_7_1,
Results_EMS.Add_7_2,
Results_EMS.Add_7_3,
Results_EMS.Add_25,
Results_EMS.Add_26,
Results_EMS.Add_27,
Results_EMS.Add_28,
Results_EMS.Add_29,
Results_EMS.Add_30,
Results_EMS.Add_31,
Results_EMS.Add_32,
Results_EMS.Add_33,
Results_EMS.Add_34,
Results_EMS.Add_35,
Results_EMS.Add_36,
Results_EMS.Add_37,
Results_EMS.Add_38,
Results_EMS.Add_39,
Results_EMS.Add_40,
Results_EMS.Add_41,
Results_EMS.Add_42,
Results_EMS.Add_43,
Results_EMS.Add_44
FROM Results_EMS LEFT OUTER JOIN Activities ON Results_EMS.ActivityID = Activities.ID LEFT OUTER JOIN Operations ON Operations.ID = Activities.OperationID
WHERE Results_EMS.ResultID = @resultID ORDER BY ExecutedActionID", con))
                        {
                            // Limits the rows to the Results_EMS entries of this test's result ID.
                            cmd.Parameters.AddWithValue("resultID", test.TestExecutedID);

                            using (var dr = cmd.ExecuteReader())
                                while (dr.Read())
                                {
                                    // Each row builds one MldAction that is saved right away. The
                                    // actions are not collected anywhere.
                                    var action = new MldAction();

                                    if (!dr.IsDBNull(0x01))
                                        action.ExecutedActionID = dr.GetGuid(0x01);

                                    // The action is tied to the current test from the loop, not to
                                    // a value read from the row.
                                    action.TestExecutedID = test.TestExecutedID;

                                    if (!dr.IsDBNull(0x02))
                                        action.Weight = (double)dr.GetDecimal(0x02);

                                    if (!dr.IsDBNull(0x03))
                                        action.Ausfuehrung = (MldAction.ExecutionTypeEnum)dr.GetInt16(0x03);

                                    if (!dr.IsDBNull(0x04))
                                        action.LastinProzent = (double)dr.GetDecimal(0x04);

                                    if (!dr.IsDBNull(0x08))
                                        action.P1_3_rel = (double)dr.GetDecimal(0x08);

                                    if (!dr.IsDBNull(0x09))
                                        action.P3_3_rel = (double)dr.GetDecimal(0x09);

                                    if (!dr.IsDBNull(0x0A))
                                        action.KVIPos = (double)dr.GetDecimal(0x0A);

                                    if (!dr.IsDBNull(0x15))
                                        action.Ppos_rel = (double)dr.GetDecimal(0x15);

                                    if (!dr.IsDBNull(0x16))
                                        action.KVI02 = (double)dr.GetDecimal(0x16);

                                    if (!dr.IsDBNull(0x19))
                                        action.KVFmax = (double)dr.GetDecimal(0x19);

                                    if (!dr.IsDBNull(0x1A))
                                        action.ArrayData[0x00] = (double)dr.GetDecimal(0x1A);

                                    if (!dr.IsDBNull(0x1B))
                                        action.ArrayData[0x01] = (double)dr.GetDecimal(0x1B);

                                    if (!dr.IsDBNull(0x14))
                                        action.ArrayData[0x02] = (double)dr.GetDecimal(0x14);

                                    if (!dr.IsDBNull(0x19))
                                        action.ArrayData[0x19] = (double)dr.GetDecimal(0x19);

                                    if (!dr.IsDBNull(0x1C))
                                        action.ArrayData[0x09] = (double)dr.GetDecimal(0x1C);

                                    if (!dr.IsDBNull(0x1E))
                                        action.ArrayData[0x1E] = (double)dr.GetDecimal(0x1E);

                                    if (!dr.IsDBNull(0x1F))
                                        action.ArrayData[0x1F] = (double)dr.GetDecimal(0x1F);

                                    if (!dr.IsDBNull(0x20))
                                        action.ArrayData[0x20] = (double)dr.GetDecimal(0x20);

                                    // When this column is set, both index 0x2D and index 0x30
                                    // receive its value. If column 0x2D is also non-NULL, the
                                    // later line replaces [0x2D] but [0x30] keeps this value.
                                    if (!dr.IsDBNull(0x21))
                                    {
                                        action.ArrayData[0x2D] = (double)dr.GetDecimal(0x21);
                                        action.ArrayData[0x30] = action.ArrayData[0x2D];
                                    }

                                    if (!dr.IsDBNull(0x22))
                                        action.ArrayData[0x22] = (double)dr.GetDecimal(0x22);

                                    if (!dr.IsDBNull(0x23))
                                        action.ArrayData[0x23] = (double)dr.GetDecimal(0x23);

                                    if (!dr.IsDBNull(0x24))
                                        action.ArrayData[0x24] = (double)dr.GetDecimal(0x24);

                                    if (!dr.IsDBNull(0x27))
                                        action.ArrayData[0x27] = (double)dr.GetDecimal(0x27);

                                    if (!dr.IsDBNull(0x28))
                                        action.ArrayData[0x28] = (double)dr.GetDecimal(0x28);

                                    if (!dr.IsDBNull(0x29))
                                        action.ArrayData[0x29] = (double)dr.GetDecimal(0x29);

                                    if (!dr.IsDBNull(0x2B))
                                        action.ArrayData[0x2B] = (double)dr.GetDecimal(0x2B);

                                    if (!dr.IsDBNull(0x2D))
                                        action.ArrayData[0x2D] = (double)dr.GetDecimal(0x2D);

                                    if (!dr.IsDBNull(0x2E))
                                        action.ArrayData[0x2E] = (double)dr.GetDecimal(0x2E);

                                    if (!dr.IsDBNull(0x2F))
                                        action.ArrayData[0x2F] = (double)dr.GetDecimal(0x2F);

                                    if (!dr.IsDBNull(0x3A))
                                        action.ArrayData[0x3A] = (double)dr.GetDecimal(0x3A);

                                    if (!dr.IsDBNull(0x3B))
                                        action.Gueltig = dr.GetBoolean(0x3B);

                                    if (!dr.IsDBNull(0x3E))
                                        action.Load = (double)dr.GetDecimal(0x3E);

                                    if (!dr.IsDBNull(0x3F))
                                        action.SampleRate = (double)dr.GetInt16(0x3F);

                                    // Every action of a test gets the test's date as its JumpTime.
                                    action.JumpTime = test.Datum;

                                    if (!dr.IsDBNull(0x25))
                                        action.P20_rel = (double)dr.GetDecimal(0x25);

                                    if (!dr.IsDBNull(0x46))
                                        action.Fv0_abs = (double)dr.GetDecimal(0x46);

                                    if (!dr.IsDBNull(0x49))
                                        action.ArrayData[0x49] = (double)dr.GetDecimal(0x49);

                                    if (!dr.IsDBNull(0x4A))
                                        action.ArrayData[0x4A] = (double)dr.GetDecimal(0x4A);

                                    if (!dr.IsDBNull(0x4B))
                                        action.ArrayData[0x4B] = (double)dr.GetDecimal(0x4B);

                                    if (!dr.IsDBNull(0x4C))
                                        action.ArrayData[0x4C] += (double)dr.GetDecimal(0x4C);

                                    if (!dr.IsDBNull(0x4E))
                                        action.ArrayData[0x4E] = (double)dr.GetDecimal(0x4E);

                                    if (!dr.IsDBNull(0x4F))
                                        action.ArrayData[0x4F] = (double)dr.GetDecimal(0x4F);

                                    if (!dr.IsDBNull(0x50))
                                        action.ArrayData[0x50] = (double)dr.GetDecimal(0x50);

                                    if (!dr.IsDBNull(0x51))
                                        action.ArrayData[0x51] = (double)dr.GetDecimal(0x51);

                                    if (!dr.IsDBNull(0x52))
                                        action.ArrayData[0x52] = (double)dr.GetDecimal(0x52);

                                    if (!dr.IsDBNull(0x53))
                                        action.ArrayData[0x53] = (double)dr.GetDecimal(0x53);

                                    // Korrektur für Gewicht
                                    action.Weight -= action.Load;

                                    // Decides whether the weight is rebased onto the test's body
                                    // weight further down. It becomes false in only one case:
                                    // column 0x36 is non-NULL, its Guid matches none of the
                                    // constants below, and Load is exactly -10.0.
                                    var recalculate = true;
                                    // The Guid in this column is compared with CycDBConstants. A
                                    // match overrides the execution type read from TestTypeID.
                                    if (!dr.IsDBNull(0x36))
                                    {
                                        var laenge = dr.GetGuid(0x36);
                                        // The single-leg constants change only the execution type
                                        // and leave ArrayData untouched.
                                        if (laenge == CycDBConstants.EinbeinigLinks)
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
                                        else if (laenge == CycDBConstants.EinbeinigRechts)
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
                                        else if (laenge == CycDBConstants.Reaktiv20)
                                        {
                                            // The reactive variants set the type to reaktiv, write
                                            // the variant's number (20, 40 or 60) into index 20
                                            // and clear index 0x1D.
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
                                            action.ArrayData[20] = 20;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else if (laenge == CycDBConstants.Reaktiv40)
                                        {
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
                                            action.ArrayData[20] = 40;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else if (laenge == CycDBConstants.Reaktiv60)
                                        {
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.reaktiv;
                                            action.ArrayData[20] = 60;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else if (laenge == CycDBConstants.Iso70)
                                        {
                                            // The Iso70 and Iso100 variants, with no side, set the
                                            // type to unbekannt, write 70 or 100 into index 21 and
                                            // clear index 0x1D.
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.unbekannt;
                                            action.ArrayData[21] = 70;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else if (laenge == CycDBConstants.Iso100)
                                        {
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.unbekannt;
                                            action.ArrayData[21] = 100;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else if (laenge == CycDBConstants.Iso70Left)
                                        {
                                            // The sided Iso variants set the matching single-leg
                                            // type and write 70 or 100 into index 21, the same way
                                            // as the unsided ones.
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
                                            action.ArrayData[21] = 70;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else if (laenge == CycDBConstants.Iso100Left)
                                        {
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
                                            action.ArrayData[21] = 100;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else if (laenge == CycDBConstants.Iso70Right)
                                        {
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
                                            action.ArrayData[21] = 70;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else if (laenge == CycDBConstants.Iso100Right)
                                        {
                                            action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinRechts;
                                            action.ArrayData[21] = 100;
                                            action.ArrayData[0x1D] = 0.0;
                                        }
                                        else
                                        {
                                            // Reached only when the Guid matches none of the known
                                            // constants. Any Load other than -10.0 leaves
                                            // recalculate true.
                                            if (action.Load == -10.0)           // bei exc-Übersprüngen ist der Wert 0,
                                            {                                   // das betrifft aber auch exc-Tests wo fl0 und p20 durch Anpassung auf 0 gesetzt wurden.
                                                recalculate = false;            // deshalb hardcoded -10 = falsch test
                                            }
                                        }
                                    }

                                    // Stores the test's body weight in the action's data at index
                                    // 0x42. The later block does not reassign this index.
                                    action.ArrayData[0x42] = test.Gewicht;

                                    // Slot i of this array is filled from reader column 0x3C + i
                                    // when that column is not NULL. Slots for NULL columns stay 0.
                                    // The array goes to saveAction unchanged.
                                    var measb =
                                        new long[0x50];
                                    for (var i = 0x00; i < 0x50; i += 0x01)
                                        if (!dr.IsDBNull(0x3C + i))
                                            measb[i] = (long)dr.GetInt64(0x3C + i);

                                    // Array_B has 0x42 slots. The loop fills slots 0 to 0x3E from
                                    // reader columns 0x3E to 0x7C, leaves slot 0x3F null, and the
                                    // next two lines fill slots 0x40 and 0x41.
                                    var Array_B = new double?[0x42];
                                    for (var i = 0x00; i < 0x3F; i += 0x01)
                                    {
                                        var a = dr[0x3E + i];
                                        if (!(a is DBNull))
                                            Array_B[i] = (double?)Convert.ToDouble(a);
                                    }

                                    // Slots 0x40 and 0x41 copy the action's current ArrayData
                                    // values. This happens before the block below reassigns
                                    // ArrayData[0x40] and [0x41] from Array_B[0x17] and [0x18].
                                    Array_B[0x40] = action.ArrayData[0x40];
                                    Array_B[0x41] = action.ArrayData[0x41];

                                    if (recalculate)
                                    {
                                        // Stores in slot 0x0A the difference between the corrected
                                        // weight and the body weight, then replaces the action's
                                        // weight with the body weight. For example, 60 minus 75
                                        // gives -15, and Weight becomes 75. When recalculate is
                                        // false, slot 0x0A keeps the value read from the reader.
                                        Array_B[0x0A] = action.Weight - test.Gewicht;
                                        action.Weight = test.Gewicht;
                                    }

                                    // Copies Array_B slots into fixed ArrayData indexes.
                                    // GetValueOrDefault turns a null slot into 0.0. These
                                    // assignments run after the column reads above, so for each
                                    // index listed here this is the value that saveAction
                                    // receives.
                                    action.ArrayData[0x01] = Array_B[0x01].GetValueOrDefault();
                                    action.ArrayData[0x02] = Array_B[0x02].GetValueOrDefault();
                                    action.ArrayData[0x1F] = Array_B[0x03].GetValueOrDefault();
                                    action.ArrayData[0x27] = Array_B[0x04].GetValueOrDefault();
                                    action.ArrayData[0x28] = Array_B[0x05].GetValueOrDefault();
                                    action.ArrayData[0x29] = Array_B[0x06].GetValueOrDefault();
                                    action.ArrayData[0x20] = Array_B[0x07].GetValueOrDefault();
                                    action.ArrayData[0x18] = Array_B[0x08].GetValueOrDefault();
                                    action.ArrayData[0x1E] = Array_B[0x09].GetValueOrDefault();
                                    // ArrayData[0x19] receives slot 0x0A, which is the weight
                                    // difference when recalculate was true.
                                    action.ArrayData[0x19] = Array_B[0x0A].GetValueOrDefault();
                                    action.ArrayData[0x03] = Array_B[0x0B].GetValueOrDefault();
                                    action.ArrayData[0x05] = Array_B[0x0C].GetValueOrDefault();
                                    action.ArrayData[0x23] = Array_B[0x0D].GetValueOrDefault();
                                    action.ArrayData[0x24] = Array_B[0x0E].GetValueOrDefault();
                                    action.ArrayData[0x25] = Array_B[0x0F].GetValueOrDefault();
                                    action.ArrayData[0x26] = Array_B[0x10].GetValueOrDefault();
                                    action.ArrayData[0x0C] = Array_B[0x11].GetValueOrDefault();
                                    action.ArrayData[0x0D] = Array_B[0x12].GetValueOrDefault();
                                    action.ArrayData[0x3C] = Array_B[0x13].GetValueOrDefault();
                                    action.ArrayData[0x3D] = Array_B[0x14].GetValueOrDefault();
                                    action.ArrayData[0x3E] = Array_B[0x15].GetValueOrDefault();
                                    action.ArrayData[0x3F] = Array_B[0x16].GetValueOrDefault();
                                    action.ArrayData[0x40] = Array_B[0x17].GetValueOrDefault();
                                    action.ArrayData[0x41] = Array_B[0x18].GetValueOrDefault();
                                    action.ArrayData[0x2C] = Array_B[0x19].GetValueOrDefault();
                                    action.ArrayData[0x2D] = Array_B[0x1A].GetValueOrDefault();
                                    action.ArrayData[0x35] = Array_B[0x1B].GetValueOrDefault();
                                    action.ArrayData[0x31] = Array_B[0x1C].GetValueOrDefault();
                                    action.ArrayData[0x33] = Array_B[0x1D].GetValueOrDefault();
                                    action.ArrayData[0x2A] = Array_B[0x1E].GetValueOrDefault();
                                    action.ArrayData[0x2B] = Array_B[0x1F].GetValueOrDefault();
                                    action.ArrayData[0x2E] = Array_B[0x20].GetValueOrDefault();
                                    action.ArrayData[0x2F] = Array_B[0x21].GetValueOrDefault();
                                    action.ArrayData[0x30] = Array_B[0x22].GetValueOrDefault();
                                    action.ArrayData[0x32] = Array_B[0x23].GetValueOrDefault();
                                    action.ArrayData[0x34] = Array_B[0x24].GetValueOrDefault();
                                    action.ArrayData[0x36] = Array_B[0x25].GetValueOrDefault();
                                    action.ArrayData[0x4D] = Array_B[0x26].GetValueOrDefault();
                                    action.ArrayData[0x37] = Array_B[0x27].GetValueOrDefault();
                                    action.ArrayData[0x38] = Array_B[0x28].GetValueOrDefault();
                                    action.ArrayData[0x39] = Array_B[0x29].GetValueOrDefault();
                                    action.ArrayData[0x3A] = Array_B[0x2A].GetValueOrDefault();
                                    action.ArrayData[0x1A] = Array_B[0x2B].GetValueOrDefault();
                                    action.ArrayData[0x1B] = Array_B[0x2C].GetValueOrDefault();
                                    action.ArrayData[0x04] = Array_B[0x2D].GetValueOrDefault();
                                    action.ArrayData[0x06] = Array_B[0x2E].GetValueOrDefault();
                                    action.ArrayData[0x16] = Array_B[0x2F].GetValueOrDefault();
                                    action.ArrayData[0x17] = Array_B[0x30].GetValueOrDefault();
                                    action.ArrayData[0x14] = Array_B[0x31].GetValueOrDefault();
                                    action.ArrayData[0x15] = Array_B[0x32].GetValueOrDefault();
                                    action.ArrayData[0x21] = Array_B[0x33].GetValueOrDefault();
                                    action.ArrayData[0x22] = Array_B[0x34].GetValueOrDefault();
                                    action.ArrayData[0x4A] = Array_B[0x35].GetValueOrDefault();
                                    action.ArrayData[0x4B] = Array_B[0x36].GetValueOrDefault();
                                    action.ArrayData[0x07] = Array_B[0x37].GetValueOrDefault();
                                    action.ArrayData[0x08] = Array_B[0x38].GetValueOrDefault();
                                    action.ArrayData[0x00] = Array_B[0x39].GetValueOrDefault();
                                    action.ArrayData[0x09] = Array_B[0x3A].GetValueOrDefault();
                                    action.ArrayData[0x10] = Array_B[0x3B].GetValueOrDefault();
                                    action.ArrayData[0x1C] = Array_B[0x3C].GetValueOrDefault();
                                    action.ArrayData[0x0E] = Array_B[0x3D].GetValueOrDefault();
                                    action.ArrayData[0x0F] = Array_B[0x3E].GetValueOrDefault();

                                    // Logs the action and updates the progress text with the
                                    // action ID and its test ID.
                                    Log.Information("MLD5Import: ExecutedAction: {ID}", action.ExecutedActionID);
                                    mvm.BusyText = string.Format(Strings.SelectionTableViewModel_WaitIndicator_MLD5_Action, action.ExecutedActionID, test.TestExecutedID);
                                    // Array_B and measb go to saveAction next to the action, and
                                    // the last argument is passed as null. saveAction's return
                                    // value is not checked, so a failed save does not stop the
                                    // loop.
                                    _mFactory.GlobalModel.MATDataProvider.saveAction(action, test, Array_B, measb, null);
                                }
                        }
                    }
                    // Reached only when every step completed without an exception.
                    mvm.BusyText = Strings.SelectionTableViewModel_WaitIndicator_MLD5_Done;
                    // Receives the caller's list of IDs accepted by createAthlet. Cleanup
                    // therefore covers exactly the athletes added in this run.
                    AufräumenNachDemImport(importierteAthletenIDs);
                }
            }
            catch (Exception ex)
            {
                // Logs the exception with its stack trace under the "MLD5Import" tag before the
                // warning box is shown.
                Log.Error(ex, "MLD5Import");
                // Shows a modal warning with only an OK button. The method then returns normally,
                // so the caller gets no exception.
                var result = System.Windows.MessageBox.Show(Strings.SelectionTableViewModel_ImportMLD5_Error_Message,
                                            Strings.SelectionTableViewModel_ImportMLD5_Error_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

    }
}
