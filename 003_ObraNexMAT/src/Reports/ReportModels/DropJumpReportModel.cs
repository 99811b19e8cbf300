/*
 * Builds a read-only snapshot of display strings, chart points and a development profile for a
 * drop jump report, all computed once in the constructor. The constructor reads the athlete's
 * personal data and the chosen test. It averages the valid reactive actions of that test in three
 * groups chosen by the IsReactive predicates. It repeats this for the athlete's previous test to
 * derive percentage differences, then looks up target values from the database for the athlete's
 * subgroup. Finally it turns the group averages of up to eight recent tests of the same suite into
 * percent-of-best values through CreateDataItems. Any string that cannot be computed keeps its
 * initializer, the empty-value placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.Reports.ReportModels
{
    /// <summary>
    /// Every property is get-only and set only inside the constructor, so a report can bind to a
    /// finished instance without further calls.
    /// </summary>
    public class DropJumpReportModel
    {
        /// <summary>Chart row of the index 1 and index 2 values.</summary>
        private const int DropJumpReportModel_Index1 = 1, DropJumpReportModel_Index2 = 2;

        /// <summary>
        /// athletDataModel, its AthletPerson, test and database are dereferenced directly; only the
        /// birthday, the protocol and the previous test are treated as optional. Work runs in a
        /// fixed order: header fields, current test groups, maxima, previous test groups with
        /// differences, targets, then the development profile.
        /// </summary>
        public DropJumpReportModel(AthletDataModel athletDataModel, IDBMATInterface database, MldTest test, byte[] headerLogo, byte[] footerLogo, string licenseStatus)
        {
            HeaderLogo = headerLogo;
            FooterLogo = footerLogo;
            LicenseStatus = licenseStatus;
            Nachname = athletDataModel.AthletPerson.LastName;
            Vorname = athletDataModel.AthletPerson.FirstName;
            // A missing birthday yields the empty-value placeholder instead of a formatted date.
            Datum = athletDataModel.AthletPerson.BirthDay?.ToString(Strings.DropJumpReportModel_Geburtstag_Format) ?? Strings.DropJumpReportModel_EmptyValue;
            TestDatum = test.Datum.ToString(Strings.DropJumpReportModel_TestDatum_Format);
            Gewicht = test.Gewicht.ToString(Strings.DropJumpReportModel_Number_Format);
            // Protocol may be null; a null, empty or whitespace-only comment all collapse to the
            // placeholder.
            Bemerkung = string.IsNullOrWhiteSpace(test.Protocol?.ShortComment) ? Strings.DropJumpReportModel_EmptyValue: test.Protocol?.ShortComment;
            Trainingsempfehlung = string.IsNullOrWhiteSpace(test.Protocol?.UserText) ? Strings.DropJumpReportModel_EmptyValue : test.Protocol?.UserText;
            // testBefor decides whether the whole previous-test section below runs; when it is
            // null, every Vortest and Differenz property keeps its placeholder.
            var testBefor = athletDataModel.getTestBefor(test);
            if(testBefor != null)
            {
                // Formatted with the current culture's short date pattern, not with the format
                // resource used for TestDatum.
                VortestDatum = testBefor.Datum.ToShortDateString();
                VortestGewicht = testBefor.Gewicht.ToString(Strings.DropJumpReportModel_Number_Format);
                VortestBemerkung = string.IsNullOrWhiteSpace(testBefor.Protocol?.ShortComment) ? Strings.DropJumpReportModel_EmptyValue : testBefor.Protocol?.ShortComment;
            }
            else
            {
                VortestDatum = Strings.DropJumpReportModel_EmptyValue;
                VortestGewicht = Strings.DropJumpReportModel_EmptyValue;
                VortestBemerkung = Strings.DropJumpReportModel_EmptyValue;
            }
            
            Untergruppe = athletDataModel.AthletPerson.SubGroup;
            // Both chart lists are shared by the current and previous test sections. Entries are
            // appended in the order test 20, 40, 60, then previous 20, 40, 60, and any group
            // without actions is skipped.
            var index1Diagramm = new List<MyDataItem>();
            var index2Diagramm = new List<MyDataItem>();
            var testActions = athletDataModel.getTestAction(test.TestExecutedID);
            // Materialized once so Any and the four Average calls work on the same filtered set.
            var reactive20 = testActions.ActionList.Where(IsReactive20).ToArray();
            // These nullable locals stay null when a group has no actions, which lets the maximum
            // and difference steps below tell a missing group from a real zero.
            double? index1Test20 = null, hoeheTest20 = null, zeitTest20 = null, index2Test20 = null;
            // The guard is needed because Average over an empty sequence of double throws
            // InvalidOperationException.
            if (reactive20.Any())
            {
                // Each metric is the arithmetic mean over the group's actions; for example
                // ArrayData[0] values 1.8, 2.0 and 2.2 give 2.0.
                index1Test20 = reactive20.Average(x => x.ArrayData[0]);
                Index1Test20 = index1Test20.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                index1Diagramm.Add(new MyDataItem(DropJumpReportModel_Index1, index1Test20.Value, Strings.DropJumpReportModel_Test));

                hoeheTest20 = reactive20.Average(x => x.ArrayData[4]);
                HoeheTest20 = hoeheTest20.Value.ToString(Strings.DropJumpReportModel_Number_Format);

                // The averaged value is multiplied by 1000 before it is formatted with the integer
                // format; the previous-test and target times use the same scaling so the columns
                // compare.
                zeitTest20 = reactive20.Average(x => x.ArrayData[8]) * 1000;
                ZeitTest20 = zeitTest20.Value.ToString(Strings.DropJumpReportModel_IntNumber_Format);

                index2Test20 = reactive20.Average(x => x.ArrayData[12]);
                Index2Test20 = index2Test20.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                index2Diagramm.Add(new MyDataItem(DropJumpReportModel_Index2, index2Test20.Value, Strings.DropJumpReportModel_Test));
            }
            // Same steps as the 20 group, with the 40 predicate; results go to the 40 properties
            // and append to the same chart lists.
            var reactive40 = testActions.ActionList.Where(IsReactive40).ToArray();
            double? index1Test40 = null, hoeheTest40 = null, zeitTest40 = null, index2Test40 = null;
            if (reactive40.Any())
            {
                index1Test40 = reactive40.Average(x => x.ArrayData[0]);
                Index1Test40 = index1Test40.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                index1Diagramm.Add(new MyDataItem(DropJumpReportModel_Index1, index1Test40.Value, Strings.DropJumpReportModel_Test));

                hoeheTest40 = reactive40.Average(x => x.ArrayData[4]);
                HoeheTest40 = hoeheTest40.Value.ToString(Strings.DropJumpReportModel_Number_Format);

                zeitTest40 = reactive40.Average(x => x.ArrayData[8]) * 1000;
                ZeitTest40 = zeitTest40.Value.ToString(Strings.DropJumpReportModel_IntNumber_Format);

                index2Test40 = reactive40.Average(x => x.ArrayData[12]);
                Index2Test40 = index2Test40.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                index2Diagramm.Add(new MyDataItem(DropJumpReportModel_Index2, index2Test40.Value, Strings.DropJumpReportModel_Test));
            }
            var reactive60 = testActions.ActionList.Where(IsReactive60).ToArray();
            double? index1Test60 = null, hoeheTest60 = null, zeitTest60 = null, index2Test60 = null;
            if (reactive60.Any())
            {
                index1Test60 = reactive60.Average(x => x.ArrayData[0]);
                Index1Test60 = index1Test60.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                index1Diagramm.Add(new MyDataItem(DropJumpReportModel_Index1, index1Test60.Value, Strings.DropJumpReportModel_Test));

                hoeheTest60 = reactive60.Average(x => x.ArrayData[4]);
                HoeheTest60 = hoeheTest60.Value.ToString(Strings.DropJumpReportModel_Number_Format);

                zeitTest60 = reactive60.Average(x => x.ArrayData[8]) * 1000;
                ZeitTest60 = zeitTest60.Value.ToString(Strings.DropJumpReportModel_IntNumber_Format);

                index2Test60 = reactive60.Average(x => x.ArrayData[12]);
                Index2Test60 = index2Test60.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                index2Diagramm.Add(new MyDataItem(DropJumpReportModel_Index2, index2Test60.Value, Strings.DropJumpReportModel_Test));
            }

            // Max over nullable doubles ignores null entries and returns null only when all three
            // groups were empty, so {null, 2.1, 1.9} gives 2.1 and {null, null, null} leaves the
            // placeholder.
            var index1TestMax = new[] {index1Test20, index1Test40, index1Test60}.Max();
            if (index1TestMax != null) Index1TestMax = index1TestMax.Value.ToString(Strings.DropJumpReportModel_Number_Format);

            var hoeheTestMax = new[] {hoeheTest20, hoeheTest40, hoeheTest60}.Max();
            if (hoeheTestMax != null) HoeheTestMax = hoeheTestMax.Value.ToString(Strings.DropJumpReportModel_Number_Format);

            var zeitTestMax = new[] {zeitTest20, zeitTest40, zeitTest60}.Max();
            if (zeitTestMax != null) ZeitTestMax = zeitTestMax.Value.ToString(Strings.DropJumpReportModel_IntNumber_Format);

            var index2TestMax = new[] {index2Test20, index2Test40, index2Test60}.Max();
            if (index2TestMax != null) Index2TestMax = index2TestMax.Value.ToString(Strings.DropJumpReportModel_Number_Format);

            // Vortests
            if (testBefor != null)
            {
                // The previous test's actions are filtered with the same three predicates so its
                // groups line up with the current test columns.
                var testActionsBefor = athletDataModel.getTestAction(testBefor.TestExecutedID);
                var reactive20Befor = testActionsBefor.ActionList.Where(IsReactive20).ToArray();
                double? index1Vortest20 = null, hoeheVortest20 = null, zeitVortest20 = null, index2Vortest20 = null;
                if (reactive20Befor.Any())
                {
                    index1Vortest20 = reactive20Befor.Average(x => x.ArrayData[0]);
                    Index1Vortest20 = index1Vortest20.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                    index1Diagramm.Add(new MyDataItem(DropJumpReportModel_Index1, index1Vortest20.Value, Strings.DropJumpReportModel_Vortest));

                    hoeheVortest20 = reactive20Befor.Average(x => x.ArrayData[4]);
                    HoeheVortest20 = hoeheVortest20.Value.ToString(Strings.DropJumpReportModel_Number_Format);

                    zeitVortest20 = reactive20Befor.Average(x => x.ArrayData[8]) * 1000;
                    ZeitVortest20 = zeitVortest20.Value.ToString(Strings.DropJumpReportModel_IntNumber_Format);

                    index2Vortest20 = reactive20Befor.Average(x => x.ArrayData[12]);
                    Index2Vortest20 = index2Vortest20.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                    index2Diagramm.Add(new MyDataItem(DropJumpReportModel_Index2, index2Vortest20.Value, Strings.DropJumpReportModel_Vortest));

                    // Percentage change relative to the previous test, set only when both values
                    // exist. A null previous value compares false with > 0, and a zero previous
                    // value is excluded so there is no division by zero. Example: test 2.4 and
                    // previous 2.0 give (2.4 - 2.0) / 2.0 * 100 = 20.
                    if (index1Test20 != null && index1Vortest20 > 0)
                        Index1Differenz20 =
                            ((index1Test20.Value - index1Vortest20.Value) / index1Vortest20.Value * 100)
                            .ToString(Strings.DropJumpReportModel_SignedNumber_Format);
                    if (index2Test20 != null && index2Vortest20 > 0)
                        Index2Differenz20 =
                            ((index2Test20.Value - index2Vortest20.Value) / index2Vortest20.Value * 100)
                            .ToString(Strings.DropJumpReportModel_SignedNumber_Format);
                }
                var reactive40Befor = testActionsBefor.ActionList.Where(IsReactive40).ToArray();
                double? index1Vortest40 = null, hoeheVortest40 = null, zeitVortest40 = null, index2Vortest40 = null;
                if (reactive40Befor.Any())
                {
                    index1Vortest40 = reactive40Befor.Average(x => x.ArrayData[0]);
                    Index1Vortest40 = index1Vortest40.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                    index1Diagramm.Add(new MyDataItem(DropJumpReportModel_Index1, index1Vortest40.Value, Strings.DropJumpReportModel_Vortest));

                    hoeheVortest40 = reactive40Befor.Average(x => x.ArrayData[4]);
                    HoeheVortest40 = hoeheVortest40.Value.ToString(Strings.DropJumpReportModel_Number_Format);

                    zeitVortest40 = reactive40Befor.Average(x => x.ArrayData[8]) * 1000;
                    ZeitVortest40 = zeitVortest40.Value.ToString(Strings.DropJumpReportModel_IntNumber_Format);

                    index2Vortest40 = reactive40Befor.Average(x => x.ArrayData[12]);
                    Index2Vortest40 = index2Vortest40.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                    index2Diagramm.Add(new MyDataItem(DropJumpReportModel_Index2, index2Vortest40.Value, Strings.DropJumpReportModel_Vortest));

                    if (index1Test40 != null && index1Vortest40 > 0)
                        Index1Differenz40 = ((index1Test40.Value - index1Vortest40.Value) / index1Vortest40.Value * 100)
                            .ToString(Strings.DropJumpReportModel_SignedNumber_Format);
                    if(index2Test40 != null && index2Vortest40 > 0)
                        Index2Differenz40 = ((index2Test40.Value - index2Vortest40.Value) / index2Vortest40.Value * 100)
                            .ToString(Strings.DropJumpReportModel_SignedNumber_Format);
                }
                var reactive60Befor = testActionsBefor.ActionList.Where(IsReactive60).ToArray();
                double? index1Vortest60 = null, hoeheVortest60 = null, zeitVortest60 = null, index2Vortest60 = null;
                if (reactive60Befor.Any())
                {
                    index1Vortest60 = reactive60Befor.Average(x => x.ArrayData[0]);
                    Index1Vortest60 = index1Vortest60.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                    index1Diagramm.Add(new MyDataItem(DropJumpReportModel_Index1, index1Vortest60.Value, Strings.DropJumpReportModel_Vortest));

                    hoeheVortest60 = reactive60Befor.Average(x => x.ArrayData[4]);
                    HoeheVortest60 = hoeheVortest60.Value.ToString(Strings.DropJumpReportModel_Number_Format);

                    zeitVortest60 = reactive60Befor.Average(x => x.ArrayData[8]) * 1000;
                    ZeitVortest60 = zeitVortest60.Value.ToString(Strings.DropJumpReportModel_IntNumber_Format);

                    index2Vortest60 = reactive60Befor.Average(x => x.ArrayData[12]);
                    Index2Vortest60 = index2Vortest60.Value.ToString(Strings.DropJumpReportModel_Number_Format);
                    index2Diagramm.Add(new MyDataItem(DropJumpReportModel_Index2, index2Vortest60.Value, Strings.DropJumpReportModel_Vortest));

                    if (index1Test60 != null && index1Vortest60 > 0)
                        Index1Differenz60 = ((index1Test60.Value - index1Vortest60.Value) / index1Vortest60.Value * 100)
                            .ToString(Strings.DropJumpReportModel_SignedNumber_Format);
                    if (index2Test60 != null && index2Vortest60 > 0)
                        Index2Differenz60 = ((index2Test60.Value - index2Vortest60.Value) / index2Vortest60.Value * 100)
                            .ToString(Strings.DropJumpReportModel_SignedNumber_Format);
                }

                // Previous-test maxima follow the same null-ignoring rule as the current-test
                // maxima.
                var index1VortestMax = new[] {index1Vortest20, index1Vortest40, index1Vortest60}.Max();
                if (index1VortestMax != null) Index1VortestMax = index1VortestMax.Value.ToString(Strings.DropJumpReportModel_Number_Format);

                var hoeheVortestMax = new[] {hoeheVortest20, hoeheVortest40, hoeheVortest60}.Max();
                if (hoeheVortestMax != null) HoeheVortestMax = hoeheVortestMax.Value.ToString(Strings.DropJumpReportModel_Number_Format);

                var zeitVortestMax = new[] {zeitVortest20, zeitVortest40, zeitVortest60}.Max();
                if(zeitVortestMax != null) ZeitVortestMax = zeitVortestMax.Value.ToString(Strings.DropJumpReportModel_IntNumber_Format);

                var index2VortestMax = new[] {index2Vortest20, index2Vortest40, index2Vortest60}.Max();
                if (index2VortestMax != null) Index2VortestMax = index2VortestMax.Value.ToString(Strings.DropJumpReportModel_Number_Format);
            }

            // Target values come from a test stored under the athlete's subgroup, not under the
            // athlete.
            var testGroupID = database.GetOrCreateZielpersonID(athletDataModel.AthletPerson.SubGroupId);
            var tests = database.getMldTests(testGroupID, CycDBConstants.DropJump, Guid.Empty, true, null, null);
            if (tests != null && tests.Any())
            {

                // Only the first action of the first returned test list is used. If either is
                // absent, all Ziel strings keep the placeholder and both ZielValue properties stay
                // null.
                var ziel = database.getTestListActions(tests).FirstOrDefault()?.ActionList.FirstOrDefault();
                if (ziel != null)
                {
                    Index1Ziel = ziel.ArrayData[0].ToString(Strings.DropJumpReportModel_Number_Format);
                    // A raw numeric copy is kept next to the string so a chart can draw the target
                    // as a value.
                    Index1ZielValue = ziel.ArrayData[0];

                    HoeheZiel = ziel.ArrayData[4].ToString(Strings.DropJumpReportModel_Number_Format);

                    ZeitZiel = (ziel.ArrayData[8] * 1000).ToString(Strings.DropJumpReportModel_IntNumber_Format);

                    Index2Ziel = ziel.ArrayData[12].ToString(Strings.DropJumpReportModel_Number_Format);
                    Index2ZielValue = ziel.ArrayData[12];
                }
            }

            // Assigned only after the previous-test section, so the charts hold both test and
            // previous-test points.
            Index1Diagramm = index1Diagramm;
            Index2Diagramm = index2Diagramm;
            // Selects at most eight tests of the same suite dated on or before the reported test,
            // newest first, so the reported test itself is included when it is in TestActions.
            var lastTests = athletDataModel.TestActions
                .Where(x => x.Test.Datum <= test.Datum && x.Test.TestSuiteID == test.TestSuiteID)
                .OrderByDescending(x=>x.Test.Datum).Take(8)
                .ToArray();
            // Reversed into oldest-first order for the profile's date axis.
            var tests2 = lastTests.Take(8).Reverse().ToArray();
            var entwicklungsprofil = new List<DataItem>();
            // For each test, a null is prepended to the matching actions. Average over nullable
            // values then returns null instead of throwing when a test has no 20 actions. Max
            // ignores those nulls and returns null if no test has any, including when lastTests is
            // empty.
            var max20 = lastTests.Max(x => x.ActionList.Where(IsReactive20).Prepend(default(MldAction)).Average(y => y?.ArrayData[0]));
            // A positive maximum is required because CreateDataItems divides by it.
            if (max20 != null && max20.Value > 0)
                entwicklungsprofil.AddRange(CreateDataItems(tests2, max20.Value, Strings.DropJumpReportModel_20cm, IsReactive20));
            var max40 = lastTests.Max(x => x.ActionList.Where(IsReactive40).Prepend(default(MldAction)).Average(y => y?.ArrayData[0]));
            if (max40 != null)
            {
                if(max40.Value > 0)
                    entwicklungsprofil.AddRange(CreateDataItems(tests2, max40.Value, Strings.DropJumpReportModel_40cm, IsReactive40));
            }
            var max60 = lastTests.Max(x => x.ActionList.Where(IsReactive60).Prepend(default(MldAction)).Average(y => y?.ArrayData[0]));
            if (max60 != null)
            {
                if (max60.Value > 0)
                    entwicklungsprofil.AddRange(CreateDataItems(tests2, max60.Value, Strings.DropJumpReportModel_60cm, IsReactive60));
            }

            // Profile items are grouped by height: all 20 points in date order, then 40, then 60.
            // A group is left out entirely when its maximum is null or not positive.
            Entwicklungsprofil = entwicklungsprofil;
        }

        public byte[] HeaderLogo { get; }
        public byte[] FooterLogo { get; }
        public string LicenseStatus { get; }
        public string Nachname { get; }
        public string Vorname { get; }
        public string Datum { get; }
        public string TestDatum { get; }
        public string Gewicht { get; }
        public string Bemerkung { get; }
        public string Trainingsempfehlung { get; }
        public string VortestDatum { get; }
        public string VortestGewicht { get; }
        public string VortestBemerkung { get; }
        public string Untergruppe { get; }
        /// <summary>
        /// Each of these initializers is the fallback shown whenever the constructor finds no data
        /// for the value.
        /// </summary>
        public string Index1Test20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Vortest20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Differenz20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheTest20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheVortest20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitTest20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitVortest20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Test20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Vortest20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Differenz20 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Test40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Vortest40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Differenz40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheTest40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheVortest40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitTest40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitVortest40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Test40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Vortest40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Differenz40 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Test60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Vortest60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Differenz60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheTest60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheVortest60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitTest60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitVortest60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Test60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Vortest60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Differenz60 { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1TestMax { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1VortestMax { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheTestMax { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheVortestMax { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitTestMax { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitVortestMax { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2TestMax { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2VortestMax { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index1Ziel { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string HoeheZiel { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string ZeitZiel { get; } = Strings.DropJumpReportModel_EmptyValue;
        public string Index2Ziel { get; } = Strings.DropJumpReportModel_EmptyValue;
        public List<MyDataItem> Index1Diagramm { get; }
        public List<MyDataItem> Index2Diagramm { get; }
        /// <summary>
        /// Null when no target action was found.
        /// </summary>
        public double? Index1ZielValue { get; }
        public double? Index2ZielValue { get; }

        public List<DataItem> Entwicklungsprofil { get; }

        /// <summary>
        /// Classifies by ArrayData[4], the same value averaged into Hoehe. An action qualifies when
        /// it is valid, reactive and strictly within 10 of 20, so 10.5 and 29.9 match but 10 and 30
        /// do not.
        /// </summary>
        private bool IsReactive20(MldAction x)
        {
            return x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.reaktiv
                && Math.Abs(x.ArrayData[4] - 20.0) < 10.0;
        }

        /// <summary>
        /// The window is 30 to 50 exclusive; a value of exactly 30 falls in neither the 20 nor the
        /// 40 group, so each action belongs to at most one group.
        /// </summary>
        private bool IsReactive40(MldAction x)
        {
            return x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.reaktiv
                && Math.Abs(x.ArrayData[4] - 40.0) < 10.0;
        }
        /// <summary>
        /// The window is 50 to 70 exclusive; values of 70 or more, or of 10 or less, match no group
        /// and are left out of every average.
        /// </summary>
        private bool IsReactive60(MldAction x)
        {
            return x.Gueltig && x.Ausfuehrung == MldAction.ExecutionTypeEnum.reaktiv
                && Math.Abs(x.ArrayData[4] - 60.0) < 10.0;
        }

        /// <summary>
        /// Produces one point per test in the given order, scaling the test's mean ArrayData[0]
        /// over the selected actions to a percentage of maximum. With maximum 2.0, means 1.5, 2.0
        /// and 1.8 become 75, 100 and 90. The result is lazily evaluated, and AddRange in the
        /// constructor enumerates it at once.
        /// </summary>
        private IEnumerable<DataItem> CreateDataItems(IEnumerable<MldTestActions> tests, double maximum, string name,
            Func<MldAction, bool> selector)
        {
            return tests.Select(testActions =>
            {
                var actions = testActions.ActionList.Where(selector).ToArray();
                // A test without matching actions still gets a point with value 0, so every group
                // has one point per date.
                if (!actions.Any())
                    return new DataItem(name, testActions.Test.DisplayDatum, 0.0);
                return new DataItem(
                    name,
                    testActions.Test.DisplayDatum,
                    actions.Average(y => y.ArrayData[0]) / maximum * 100);
            });
        }
    }
}
