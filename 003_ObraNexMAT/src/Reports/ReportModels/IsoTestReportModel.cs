/*
 * Builds the display data for an isometric strength test report, optionally joined with a loaded
 * jump test, as read-only strings and chart collections that are all computed once in the
 * constructor. The constructor first sets every text value to a placeholder. It then picks earlier
 * comparison tests and averages the matching actions of the current and earlier test, using the
 * four private action predicates. From those averages it derives percentage changes, side
 * differences and deficits, plus target values taken from tests fetched through IDBMATInterface
 * for the ID from GetOrCreateZielpersonID. It builds a normalized development chart with TestInfo
 * and CreateDataItems, and it delegates the loaded jump pages to LoadedJumpReportModel and
 * IsoReportLoadedJumpSeiteModel, while several counts and flags come from
 * OutlineSettings.SelectWindow.
 */
using DevExpress.Mvvm.Native;
using MAT;
using ObraNex.Data.DBInterface;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ObraNex.MAT.Reports.ReportModels
{
    /// <summary>
    /// Immutable report model: every public property is get-only and set in the constructor, so the
    /// whole model is fixed once construction finishes.
    /// </summary>
    public class IsoTestReportModel
    {
        /// <summary>
        /// Does all the work of the model in one pass and in a fixed order: the comparison tests
        /// are chosen first, because the Vortest values, the differences and the loaded jump
        /// section all read them. The isometric part runs only when test.IsIsometricTest is true,
        /// and the loaded jump part runs whenever a loaded jump test is known.
        /// </summary>
        public IsoTestReportModel(Models.AthletDataModel athletDataModel, Models.AthletResultModel athletResultModel, IDBMATInterface database, Data.ORM.MldTest test,
            byte[] headerLogo, byte[] footerLogo, string licenseStatus)
        {
            // The angle labels default to the 100 label, so a side without any one-leg actions
            // still shows 100.
            WinkelLinks = Strings.IsoTestReportModel_Winkel_100;
            WinkelRechts = Strings.IsoTestReportModel_Winkel_100;

            // Every numeric text starts as the empty-value placeholder, and the code below
            // overwrites only those values it can compute, so a missing action or a reference at
            // or below a threshold leaves the placeholder in the report.
            Beidbeinig70KraftTest = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig70KraftVortest = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig70KraftDifferenz = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig70KraftZielwert = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig100KraftTest = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig100KraftVortest = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig100KraftDifferenz = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig100KraftZielwert = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigLinksKraftTest = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigLinksKraftVortest = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigLinksKraftDifferenz = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigLinksKraftZielwert = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigRechtsKraftTest = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigRechtsKraftVortest = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigRechtsKraftDifferenz = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigRechtsKraftZielwert = Strings.IsoTestReportModel_EmptyValue;

            Beidbeinig70RelativTest = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig70RelativVortest = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig70RelativDifferenz = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig70RelativZielwert = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig100RelativTest = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig100RelativVortest = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig100RelativDifferenz = Strings.IsoTestReportModel_EmptyValue;
            Beidbeinig100RelativZielwert = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigLinksRelativTest = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigLinksRelativVortest = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigLinksRelativDifferenz = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigLinksRelativZielwert = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigRechtsRelativTest = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigRechtsRelativVortest = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigRechtsRelativDifferenz = Strings.IsoTestReportModel_EmptyValue;
            EinbeinigRechtsRelativZielwert = Strings.IsoTestReportModel_EmptyValue;
            SeitendifferenzTest = Strings.IsoTestReportModel_EmptyValue;
            SeitendifferenzVortest = Strings.IsoTestReportModel_EmptyValue;
            DefizitTest = Strings.IsoTestReportModel_EmptyValue;
            DefizitVortest = Strings.IsoTestReportModel_EmptyValue;
            ExplosivElastoAbfall = Strings.IsoTestReportModel_EmptyValue;
            ExplosivStatoAbfall = Strings.IsoTestReportModel_EmptyValue;

            HeaderLogo = headerLogo;
            FooterLogo = footerLogo;
            LicenseStatus = licenseStatus;

            Nachname = athletDataModel.AthletPerson.LastName;
            Vorname = athletDataModel.AthletPerson.FirstName;
            // BirthDay is nullable; without a birthday the placeholder is shown instead of a
            // formatted date.
            Datum = athletDataModel.AthletPerson.BirthDay?.ToString(Strings.IsoTestReportModel_Geburtstag_Format) ?? Strings.IsoTestReportModel_EmptyValue;
            TestDatum = test.Datum.ToString(Strings.IsoTestReportModel_Testdatum_Format);
            Gewicht = test.Gewicht.ToString(Strings.IsoTestReportModel_Number_Format);
            // A missing Protocol or a blank ShortComment both give the placeholder, so the report
            // never shows an empty or whitespace-only remark.
            Bemerkung = string.IsNullOrWhiteSpace(test.Protocol?.ShortComment) ?
                Strings.IsoTestReportModel_EmptyValue : test.Protocol?.ShortComment;
            Trainingsempfehlung = string.IsNullOrWhiteSpace(test.Protocol?.UserText) ?
                Strings.IsoTestReportModel_EmptyValue : test.Protocol?.UserText;

            Untergruppe = athletDataModel.AthletPerson.SubGroup;

            // refLoadedJump is the loaded jump shown next to this test, while refTest and
            // refLoadedJumpTest are the earlier isometric and loaded jump tests used as the
            // "Vortest" comparison.
            Data.ORM.MldTest refLoadedJump;
            Data.ORM.MldTest refTest = null;
            Data.ORM.MldTest refLoadedJumpTest = null;
            if (test.IsIsometricTest)
            {
                refLoadedJump = athletDataModel.GetAssociatedLoadedJump(test);
                // The search for a shared earlier test day runs only when the associated loaded
                // jump was done on the same calendar day as this isometric test.
                if (refLoadedJump != null && refLoadedJump.Datum.Date == test.Datum.Date)
                {
                    // Groups earlier isometric and loaded jump tests by calendar day, dated
                    // strictly before this test's day, and takes the newest day that holds at
                    // least one test of each kind. For example, with days 1 May (iso only) and 20
                    // April (iso and jump) before a 10 May test, 20 April is chosen.
                    var refSingleDayTests = athletDataModel.Tests.
                        Where(x => (x.IsIsometricTest || x.IsLoadedJump) && x.Datum.Date < test.Datum.Date).GroupBy(x => x.Datum.Date).
                        OrderByDescending(x => x.Key).
                        FirstOrDefault(x => x.Any(y => y.IsIsometricTest) && x.Any(y => y.IsLoadedJump));
                    if (refSingleDayTests != null && refSingleDayTests.Any())
                    {
                        // Within the chosen day, the latest isometric test and the latest loaded
                        // jump are taken, so both comparisons come from the same session.
                        refTest = refSingleDayTests.Where(x => x.IsIsometricTest).MaxBy(x => x.Datum);
                        refLoadedJumpTest = refSingleDayTests.Where(x => x.IsLoadedJump).MaxBy(x => x.Datum);
                    }
                }
                // Fallback when no shared day was found or the search was skipped: each comparison
                // test is the one getTestBefor returns for the current test or for its loaded
                // jump, independently of each other.
                if (refTest == null)
                {
                    refTest = athletDataModel.getTestBefor(test);
                    refLoadedJumpTest = athletDataModel.getTestBefor(refLoadedJump);
                }
            }
            else
            {
                // For a test that is not isometric, the test itself is the loaded jump, refTest
                // stays null, and so the Vortest header below comes from the previous loaded jump.
                refLoadedJump = test;
                refLoadedJumpTest = athletDataModel.getTestBefor(refLoadedJump);
            }

            // The Vortest header prefers the isometric comparison test, then the loaded jump
            // comparison test, and otherwise shows placeholders. VortestDatum uses
            // ToShortDateString, unlike TestDatum, which uses a format string.
            if (refTest != null)
            {
                VortestDatum = refTest.Datum.ToShortDateString();
                VortestGewicht = refTest.Gewicht.ToString(Strings.IsoTestReportModel_Number_Format);
                VortestBemerkung = string.IsNullOrWhiteSpace(refTest.Protocol?.ShortComment) ?
                    Strings.IsoTestReportModel_EmptyValue : refTest.Protocol?.ShortComment;
            }
            else if (refLoadedJumpTest != null)
            {
                VortestDatum = refLoadedJumpTest.Datum.ToShortDateString();
                VortestGewicht = refLoadedJumpTest.Gewicht.ToString(Strings.IsoTestReportModel_Number_Format);
                VortestBemerkung = string.IsNullOrWhiteSpace(refLoadedJumpTest.Protocol?.ShortComment) ?
                    Strings.IsoTestReportModel_EmptyValue : refLoadedJumpTest.Protocol?.ShortComment;
            }
            else
            {
                VortestDatum = Strings.IsoTestReportModel_EmptyValue;
                VortestGewicht = Strings.IsoTestReportModel_EmptyValue;
                VortestBemerkung = Strings.IsoTestReportModel_EmptyValue;
            }
            // HideLoadedJumpParts is assigned only here; whenever a loaded jump exists it keeps
            // its default of false.
            if (refLoadedJump == null)
            {
                HideLoadedJumpParts = OutlineSettings.SelectWindow(93340) != 0;
            }

            // This ID selects the tests whose values serve as targets (Zielwert) in both the
            // isometric and the loaded jump section.
            var zielpersonID = database.GetOrCreateZielpersonID(athletDataModel.AthletPerson.SubGroupId);

            if (test.IsIsometricTest)
            {
                var testAction = athletDataModel.getTestAction(test.TestExecutedID);
                // Two-leg values take the average of the matching actions' ArrayData[0] for force
                // and ArrayData[1] for relative force. For example, forces 1000 and 1200 average
                // to 1100, which is then printed with the integer format.
                var beidbeinig70 = testAction.ActionList.Where(IsBeidbeinig70).ToArray();
                // The unformatted averages are kept as nullable doubles, where null means no
                // matching action, because the difference and deficit formulas further down need
                // the numbers, not the strings.
                double? beidbeinig70KraftTest = null;
                double? beidbeinig70RelativTest = null;
                if (beidbeinig70.Any())
                {
                    beidbeinig70KraftTest = beidbeinig70.Average(x => x.ArrayData[0]);
                    Beidbeinig70KraftTest = beidbeinig70KraftTest.Value.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                    beidbeinig70RelativTest = beidbeinig70.Average(x => x.ArrayData[1]);
                    Beidbeinig70RelativTest = beidbeinig70RelativTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
                }

                var beidbeinig100 = testAction.ActionList.Where(IsBeidbeinig100).ToArray();
                double? beidbeinig100KraftTest = null;
                double? beidbeinig100RelativTest = null;
                if (beidbeinig100.Any())
                {
                    beidbeinig100KraftTest = beidbeinig100.Average(x => x.ArrayData[0]);
                    Beidbeinig100KraftTest = beidbeinig100KraftTest.Value.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                    beidbeinig100RelativTest = beidbeinig100.Average(x => x.ArrayData[1]);
                    Beidbeinig100RelativTest = beidbeinig100RelativTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
                }

                var einbeinigLinks = testAction.ActionList.Where(IsEinbeinigLinks).ToArray();
                double? einbeinigLinksKraftTest = null;
                double? einbeinigLinksRelativTest = null;
                // The angle setting used to filter the left target action. It starts from one
                // SelectWindow value and is replaced below according to the angles found in the
                // actions.
                var einbeinigLinksWinkel = OutlineSettings.SelectWindow(93344) as int?;
                if (einbeinigLinks.Any())
                {
                    // The left label and filter depend on ArrayData[2] of the left actions. If
                    // every action is within 0.5 of 70, or every one is within 0.5 of 100, the
                    // matching label and setting are used; a mix of angles gives the mixed label
                    // and a null filter, which lets the target lookup accept any angle.
                    if (einbeinigLinks.All(x => Math.Abs(x.ArrayData[2] - 70) < 0.5))
                    {
                        WinkelLinks = Strings.IsoTestReportModel_Winkel_70;
                        einbeinigLinksWinkel = OutlineSettings.SelectWindow(93348) as int?;
                    }
                    else if (einbeinigLinks.All(x => Math.Abs(x.ArrayData[2] - 100) < 0.5))
                    {
                        WinkelLinks = Strings.IsoTestReportModel_Winkel_100;
                        einbeinigLinksWinkel = OutlineSettings.SelectWindow(93352) as int?;
                    }
                    else
                    {
                        WinkelLinks = Strings.IsoTestReportModel_Winkel_Gemischt;
                        einbeinigLinksWinkel = null;
                    }

                    // One-leg actions read force from ArrayData[3] and relative force from
                    // ArrayData[4], not from indices 0 and 1 like the two-leg actions.
                    einbeinigLinksKraftTest = einbeinigLinks.Average(x => x.ArrayData[3]);
                    EinbeinigLinksKraftTest = einbeinigLinksKraftTest.Value.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                    einbeinigLinksRelativTest = einbeinigLinks.Average(x => x.ArrayData[4]);
                    EinbeinigLinksRelativTest = einbeinigLinksRelativTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
                }

                var einbeinigRechts = testAction.ActionList.Where(IsEinbeinigRechts).ToArray();
                double? einbeinigRechtsKraftTest = null;
                double? einbeinigRechtsRelativTest = null;
                // Same angle logic as the left side, with its own SelectWindow values for the
                // right side.
                var einbeinigRechtsWinkel = OutlineSettings.SelectWindow(93356) as int?;
                if (einbeinigRechts.Any())
                {
                    if (einbeinigRechts.All(x => Math.Abs(x.ArrayData[2] - 70) < 0.5))
                    {
                        WinkelRechts = Strings.IsoTestReportModel_Winkel_70;
                        einbeinigRechtsWinkel = OutlineSettings.SelectWindow(93360) as int?;
                    }
                    else if (einbeinigRechts.All(x => Math.Abs(x.ArrayData[2] - 100) < 0.5))
                    {
                        WinkelRechts = Strings.IsoTestReportModel_Winkel_100;
                        einbeinigRechtsWinkel = OutlineSettings.SelectWindow(93364) as int?;
                    }
                    else
                    {
                        WinkelRechts = Strings.IsoTestReportModel_Winkel_Gemischt;
                        einbeinigRechtsWinkel = null;
                    }

                    einbeinigRechtsKraftTest = einbeinigRechts.Average(x => x.ArrayData[3]);
                    EinbeinigRechtsKraftTest = einbeinigRechtsKraftTest.Value.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                    einbeinigRechtsRelativTest = einbeinigRechts.Average(x => x.ArrayData[4]);
                    EinbeinigRechtsRelativTest = einbeinigRechtsRelativTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
                }

                // These earlier-test averages are declared outside the refTest block so that
                // SeitendifferenzVortest and DefizitVortest can use them after it. The 70 degree
                // value is not needed there and stays local.
                double? beidbeinig100KraftVortest = null, einbeinigLinksKraftVortest = null, einbeinigRechtsKraftVortest = null;
                // Each block below averages the earlier test's actions with the same predicate and
                // index as the current test, then prints the change as a percentage of the earlier
                // value.
                if (refTest != null)
                {
                    var refTestActions = athletDataModel.getTestAction(refTest.TestExecutedID);
                    var refBeidbeinig70 = refTestActions.ActionList.Where(IsBeidbeinig70).ToArray();
                    double? refBeidbeinig70KraftTest = null, refBeidbeinig70RelativTest = null;
                    if (refBeidbeinig70.Any())
                    {
                        refBeidbeinig70KraftTest = refBeidbeinig70.Average(x => x.ArrayData[0]);
                        Beidbeinig70KraftVortest = refBeidbeinig70KraftTest.Value.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                        if (beidbeinig70KraftTest != null)
                        {
                            // Example: current 1100 and earlier 1000 give a difference of 100,
                            // which becomes 100 / 1000 * 100 = +10 with the signed format. The
                            // difference stays at the placeholder when either value is missing or
                            // the earlier force is 1.0 or less, which avoids dividing by zero or a
                            // tiny number.
                            var refBeidbeinig70KraftDifferenz = beidbeinig70KraftTest.Value - refBeidbeinig70KraftTest.Value;
                            if (refBeidbeinig70KraftTest.Value > 1.0)
                            {
                                Beidbeinig70KraftDifferenz = (refBeidbeinig70KraftDifferenz / refBeidbeinig70KraftTest.Value * 100).
                                    ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                            }
                        }
                        refBeidbeinig70RelativTest = refBeidbeinig70.Average(x => x.ArrayData[1]);
                        Beidbeinig70RelativVortest = refBeidbeinig70RelativTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
                        if (beidbeinig70RelativTest != null)
                        {
                            var refBeidbeinig70Differenz = beidbeinig70RelativTest.Value - refBeidbeinig70RelativTest.Value;
                            // For relative values the divisor only has to be above 0.001, because
                            // relative values are much smaller numbers than forces.
                            if (refBeidbeinig70RelativTest.Value > 0.001)
                            {
                                Beidbeinig70RelativDifferenz = (refBeidbeinig70Differenz / refBeidbeinig70RelativTest.Value * 100).
                                    ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                            }
                        }
                    }

                    var refBeidbeinig100 = refTestActions.ActionList.Where(IsBeidbeinig100).ToArray();
                    double? refBeidbeinig100KraftTest = null, refBeidbeinig100RelativTest = null;
                    if (refBeidbeinig100.Any())
                    {
                        refBeidbeinig100KraftTest = refBeidbeinig100.Average(x => x.ArrayData[0]);
                        // Kept as a number for DefizitVortest.
                        beidbeinig100KraftVortest = refBeidbeinig100KraftTest;
                        Beidbeinig100KraftVortest = refBeidbeinig100KraftTest.Value.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                        if (beidbeinig100KraftTest != null)
                        {
                            var refBeidbeinig100KraftDifferenz = beidbeinig100KraftTest.Value - refBeidbeinig100KraftTest.Value;
                            if (refBeidbeinig100KraftTest.Value > 1.0)
                            {
                                Beidbeinig100KraftDifferenz = (refBeidbeinig100KraftDifferenz / refBeidbeinig100KraftTest.Value * 100).
                                    ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                            }
                        }
                        refBeidbeinig100RelativTest = refBeidbeinig100.Average(x => x.ArrayData[1]);
                        Beidbeinig100RelativVortest = refBeidbeinig100RelativTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
                        if (beidbeinig100RelativTest != null)
                        {
                            var refBeidbeinig100Differenz = beidbeinig100RelativTest.Value - refBeidbeinig100RelativTest.Value;
                            if (refBeidbeinig100RelativTest.Value > 0.001)
                            {
                                Beidbeinig100RelativDifferenz = (refBeidbeinig100Differenz / refBeidbeinig100RelativTest.Value * 100).
                                    ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                            }
                        }
                    }

                    // The lambda behaves the same as the method-group form used for the two-leg
                    // filters.
                    var refEinbeinigLinks = refTestActions.ActionList.Where(x => IsEinbeinigLinks(x)).ToArray();
                    double? refEinbeinigLinksKraftTest = null, refEinbeinigLinksRelativTest = null;
                    if (refEinbeinigLinks.Any())
                    {
                        refEinbeinigLinksKraftTest = refEinbeinigLinks.Average(x => x.ArrayData[3]);
                        einbeinigLinksKraftVortest = refEinbeinigLinksKraftTest;
                        EinbeinigLinksKraftVortest = refEinbeinigLinksKraftTest.Value.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                        if (einbeinigLinksKraftTest != null)
                        {
                            var refEinbeinigLinksKraftDifferenz = einbeinigLinksKraftTest.Value - refEinbeinigLinksKraftTest.Value;
                            if (refEinbeinigLinksKraftTest.Value > 1.0)
                            {
                                EinbeinigLinksKraftDifferenz = (refEinbeinigLinksKraftDifferenz / refEinbeinigLinksKraftTest.Value * 100).
                                    ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                            }
                        }
                        refEinbeinigLinksRelativTest = refEinbeinigLinks.Average(x => x.ArrayData[4]);
                        EinbeinigLinksRelativVortest = refEinbeinigLinksRelativTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
                        if (einbeinigLinksRelativTest != null)
                        {
                            var refEinbeinigLinksDifferenz = einbeinigLinksRelativTest.Value - refEinbeinigLinksRelativTest.Value;
                            if (refEinbeinigLinksRelativTest.Value > 0.001)
                            {
                                EinbeinigLinksRelativDifferenz = (refEinbeinigLinksDifferenz / refEinbeinigLinksRelativTest.Value * 100).
                                    ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                            }
                        }
                    }

                    var refEinbeinigRechts = refTestActions.ActionList.Where(x => IsEinbeinigRechts(x)).ToArray();
                    double? refEinbeinigRechtsKraftTest = null, refEinbeinigRechtsRelativTest = null;
                    if (refEinbeinigRechts.Any())
                    {
                        refEinbeinigRechtsKraftTest = refEinbeinigRechts.Average(x => x.ArrayData[3]);
                        einbeinigRechtsKraftVortest = refEinbeinigRechtsKraftTest;
                        EinbeinigRechtsKraftVortest = refEinbeinigRechtsKraftTest.Value.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                        if (einbeinigRechtsKraftTest != null)
                        {
                            var refEinbeinigRechtsKraftDifferenz = einbeinigRechtsKraftTest.Value - refEinbeinigRechtsKraftTest.Value;
                            if (refEinbeinigRechtsKraftTest.Value > 1.0)
                            {
                                EinbeinigRechtsKraftDifferenz = (refEinbeinigRechtsKraftDifferenz / refEinbeinigRechtsKraftTest.Value * 100).
                                    ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                            }
                        }
                        refEinbeinigRechtsRelativTest = refEinbeinigRechts.Average(x => x.ArrayData[4]);
                        EinbeinigRechtsRelativVortest = refEinbeinigRechtsRelativTest.Value.ToString(Strings.IsoTestReportModel_Number_Format);
                        if (einbeinigRechtsRelativTest != null)
                        {
                            var refEinbeinigRechtsDifferenz = einbeinigRechtsRelativTest.Value - refEinbeinigRechtsRelativTest.Value;
                            if (refEinbeinigRechtsRelativTest.Value > 0.001)
                            {
                                EinbeinigRechtsRelativDifferenz = (refEinbeinigRechtsDifferenz / refEinbeinigRechtsRelativTest.Value * 100).
                                    ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                            }
                        }
                    }
                }

                        // Targets come from the tests returned for the ID from
                        // GetOrCreateZielpersonID with CycDBConstants.Isometric and Guid.Empty; a
                        // SelectWindow value passed as a flag also shapes the query.
                        var refIsoTests = database.getMldTests(zielpersonID, CycDBConstants.Isometric, Guid.Empty, OutlineSettings.SelectWindow(93496) != 0, null, null);
                        if (refIsoTests != null && refIsoTests.Any())
                        {
                            // Only the first action list returned for those tests is used. Each
                            // target is the first matching action's raw value, not an average.
                            var refIsoTestAction = database.getTestListActions(refIsoTests).FirstOrDefault();
                            // Two-leg target actions are matched by execution type unbekannt and a
                            // Weight within 0.5 of 70 or 100, so the angle here is read from
                            // Weight rather than from ArrayData.
                            var refIsoTestBeidbeinig70 = refIsoTestAction?.ActionList.FirstOrDefault(x => x.Ausfuehrung == Data.ORM.MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(x.Weight - 70) < 0.5);
                            if (refIsoTestBeidbeinig70 != null)
                            {
                                var refIsoTestBeidbeinig70Kraft = refIsoTestBeidbeinig70.ArrayData[0];
                                // A target is printed only above 1.0 for force or 0.001 for
                                // relative force; otherwise the placeholder stays.
                                if (refIsoTestBeidbeinig70Kraft > 1.0)
                                {
                                    Beidbeinig70KraftZielwert = refIsoTestBeidbeinig70Kraft.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                                }
                                var refIsoTestBeidbeinig70Relativ = refIsoTestBeidbeinig70.ArrayData[1];
                                if (refIsoTestBeidbeinig70Relativ > 0.001)
                                {
                                    Beidbeinig70RelativZielwert = refIsoTestBeidbeinig70Relativ.ToString(Strings.IsoTestReportModel_Number_Format);
                                }
                            }
                            var refIsoTestBeidbeinig100 = refIsoTestAction?.ActionList.FirstOrDefault(x => x.Ausfuehrung == Data.ORM.MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(x.Weight - 100) < 0.5);
                            if (refIsoTestBeidbeinig100 != null)
                            {
                                var refIsoTestBeidbeinig100Kraft = refIsoTestBeidbeinig100.ArrayData[0];
                                if (refIsoTestBeidbeinig100Kraft > 1.0)
                                {
                                    Beidbeinig100KraftZielwert = refIsoTestBeidbeinig100Kraft.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                                }
                                var refIsoTestBeidbeinig100Relativ = refIsoTestBeidbeinig100.ArrayData[1];
                                if (refIsoTestBeidbeinig100Relativ > 0.001)
                                {
                                    Beidbeinig100RelativZielwert = refIsoTestBeidbeinig100Relativ.ToString(Strings.IsoTestReportModel_Number_Format);
                                }
                            }
                            // The left target must match the angle filter set above. A null
                            // filter, which happens for mixed angles, accepts the first left
                            // action at any Weight.
                            var refIsoTestEinbeinigLinks = refIsoTestAction?.ActionList.FirstOrDefault(x => x.Ausfuehrung == Data.ORM.MldAction.ExecutionTypeEnum.einbeinLinks && (einbeinigLinksWinkel == null || Math.Abs(x.Weight - einbeinigLinksWinkel.Value) < 0.5));
                            if (refIsoTestEinbeinigLinks != null)
                            {
                                var refIsoTestEinbeinigLinksKraft = refIsoTestEinbeinigLinks.ArrayData[3];
                                if (refIsoTestEinbeinigLinksKraft > 1.0)
                                {
                                    EinbeinigLinksKraftZielwert = refIsoTestEinbeinigLinksKraft.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                                }
                                var refIsoTestEinbeinigLinksRelativ = refIsoTestEinbeinigLinks.ArrayData[4];
                                if (refIsoTestEinbeinigLinksRelativ > 0.001)
                                {
                                    EinbeinigLinksRelativZielwert = refIsoTestEinbeinigLinksRelativ.ToString(Strings.IsoTestReportModel_Number_Format);
                                }
                            }
                            var refIsoTestEinbeinigRechts = refIsoTestAction?.ActionList.FirstOrDefault(x => x.Ausfuehrung == Data.ORM.MldAction.ExecutionTypeEnum.einbeinRechts && (einbeinigRechtsWinkel == null || Math.Abs(x.Weight - einbeinigRechtsWinkel.Value) < 0.5));
                            if (refIsoTestEinbeinigRechts != null)
                            {
                                var refIsoTestEinbeinigRechtsKraft = refIsoTestEinbeinigRechts.ArrayData[3];
                                if (refIsoTestEinbeinigRechtsKraft > 1.0)
                                {
                                    EinbeinigRechtsKraftZielwert = refIsoTestEinbeinigRechtsKraft.ToString(Strings.IsoTestReportModel_IntNumber_Format);
                                }
                                var refIsoTestEinbeinigRechtsRelativ = refIsoTestEinbeinigRechts.ArrayData[4];
                                if (refIsoTestEinbeinigRechtsRelativ > 0.001)
                                {
                                    EinbeinigRechtsRelativZielwert = refIsoTestEinbeinigRechtsRelativ.ToString(Strings.IsoTestReportModel_Number_Format);
                                }
                            }
                        }

                        // The side difference is the gap between the legs as a percentage of the
                        // stronger leg. Example: left 900 and right 1000 give 100 / 1000 * 100 =
                        // 10. Both sides must exist and at least one must be above 1.0, so the
                        // divisor exceeds 1.0.
                        if (einbeinigLinksKraftTest != null && einbeinigRechtsKraftTest != null &&
                            (einbeinigLinksKraftTest.Value > 1.0 || einbeinigRechtsKraftTest.Value > 1.0))
                        {
                            var difTest = Math.Abs(einbeinigLinksKraftTest.Value - einbeinigRechtsKraftTest.Value) /
                                Math.Max(einbeinigLinksKraftTest.Value, einbeinigRechtsKraftTest.Value) * 100;
                            SeitendifferenzTest = difTest.ToString(Strings.IsoTestReportModel_Number_Format);
                        }

                        // The deficit compares the two-leg 100 force with the sum of both one-leg
                        // forces. Example: 1710 / (900 + 1000) - 1 = -0.1, which is printed as -10
                        // with the signed format.
                        if (beidbeinig100KraftTest != null && einbeinigLinksKraftTest != null && einbeinigRechtsKraftTest != null &&
                            (einbeinigLinksKraftTest.Value > 1.0 || einbeinigRechtsKraftTest.Value > 1.0))
                        {
                            var defizitTest = (beidbeinig100KraftTest.Value / (einbeinigLinksKraftTest.Value + einbeinigRechtsKraftTest.Value) - 1) * 100;
                            DefizitTest = defizitTest.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                        }

                        // Same side-difference formula, applied to the earlier test's one-leg
                        // averages. Because these were set only inside the refTest block, the
                        // value stays at the placeholder when there is no earlier isometric test.
                        if (einbeinigLinksKraftVortest != null && einbeinigRechtsKraftVortest != null &&
                            (einbeinigLinksKraftVortest.Value > 1.0 || einbeinigRechtsKraftVortest.Value > 1.0))
                        {
                            var difVortest = Math.Abs(einbeinigLinksKraftVortest.Value - einbeinigRechtsKraftVortest.Value) /
                                Math.Max(einbeinigLinksKraftVortest.Value, einbeinigRechtsKraftVortest.Value) * 100;
                            SeitendifferenzVortest = difVortest.ToString(Strings.IsoTestReportModel_Number_Format);
                        }

                        if (beidbeinig100KraftVortest != null && einbeinigLinksKraftVortest != null && einbeinigRechtsKraftVortest != null &&
                            (einbeinigLinksKraftVortest.Value > 1.0 || einbeinigRechtsKraftVortest.Value > 1.0))
                        {
                            var defizitVortest = (beidbeinig100KraftVortest.Value / (einbeinigLinksKraftVortest.Value + einbeinigRechtsKraftVortest.Value) - 1) * 100;
                            DefizitVortest = defizitVortest.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                        }

                        // Collects the athlete's tests of the same TestSuiteID dated at or before
                        // this test, newest first. Their number is capped by a SelectWindow value,
                        // and each test is reduced to a TestInfo holding per-category average
                        // maximum forces.
                        var isoTests = athletDataModel.TestActions.Where(x => x?.Test != null && x.Test.Datum <= test.Datum &&
                            x.Test.TestSuiteID == test.TestSuiteID).
                            OrderByDescending(x => x.Test.Datum).
                            Take(OutlineSettings.SelectWindow(93708)).
                            Select(x => new TestInfo(
                                            x.Test.Datum,
                                            x.ActionList.Where(IsBeidbeinig70).Prepend(null).
                                                Average(y => y?.ArrayData[(int)Data.ORM.MldAction.ArrayDataIndex.MaxKraft]),
                                            x.ActionList.Where(IsBeidbeinig100).Prepend(null).
                                                Average(y => y?.ArrayData[(int)Data.ORM.MldAction.ArrayDataIndex.MaxKraft]),
                                            x.ActionList.Where(IsEinbeinigLinks).Prepend(null).
                                                Average(y => y?.ArrayData[(int)Data.ORM.MldAction.ArrayDataIndex.MaxKraft]),
                                            x.ActionList.Where(IsEinbeinigRechts).Prepend(null).
                                                Average(y => y?.ArrayData[(int)Data.ORM.MldAction.ArrayDataIndex.MaxKraft]))).
                            ToArray();
                        // The chart shows only the newest entries up to a second SelectWindow
                        // count, reversed into oldest-first order. The maxima below are still
                        // taken over all of isoTests.
                        var tests = isoTests.Take(OutlineSettings.SelectWindow(93712)).Reverse().ToArray();

                        var chartItems = new List<DataItem>();
                        // Max over nullable values ignores nulls and returns null when every entry
                        // is null. A series is added only when its maximum exceeds 1.0, which also
                        // keeps the division inside CreateDataItems away from zero.
                        var maxMaxBeidbeinig70 = isoTests.Max(x => x.MaxBeidbeinig70);
                        if (maxMaxBeidbeinig70 != null && maxMaxBeidbeinig70 > 1.0)
                        {
                            chartItems.AddRange(CreateDataItems(tests, maxMaxBeidbeinig70.Value, Strings.IsoTestReportModel_70Grad, x => x.MaxBeidbeinig70));
                        }
                        var maxMaxBeidbeinig100 = isoTests.Max(x => x.MaxBeidbeinig100);
                        if (maxMaxBeidbeinig100 != null && maxMaxBeidbeinig100 > 1.0)
                        {
                            chartItems.AddRange(CreateDataItems(tests, maxMaxBeidbeinig100.Value, Strings.IsoTestReportModel_100Grad, x => x.MaxBeidbeinig100));
                        }
                        var einbeinigMax = isoTests.Max(x => x.MittelwertEinbeinig);
                        if (einbeinigMax != null && einbeinigMax > 1.0)
                        {
                            chartItems.AddRange(CreateDataItems(tests, einbeinigMax.Value, Strings.IsoTestReportModel_MittelwertEinbeinig, x => x.MittelwertEinbeinig));
                        }

                        // Chart items are sorted by parsing their date strings back with the same
                        // format. OrderBy is stable, so on each date the series stay in the order
                        // they were added: 70, then 100, then the one-leg mean.
                        EntwicklungsprofilIsometrischeMaximalkraft = chartItems.OrderBy(x => DateTime.ParseExact(x.Date, Strings.IsoTestReportModel_Profilpunktdatum_Format, CultureInfo.CurrentCulture)).ToArray();
                    }
                    else
                    {
                        // Reached only for tests that are not isometric; the isometric report
                        // values keep their placeholders.
                        HideIsoTestParts = OutlineSettings.SelectWindow(93740) != 0;
                    }
            #region LoadedJump
            // Runs for both kinds of test whenever a loaded jump is known, either the one
            // associated with an isometric test or the test itself.
            if (refLoadedJump != null)
            {
                var loadedJumpReportModel = new LoadedJumpReportModel()
                {
                    AthletData = athletDataModel,
                    ReportTest = refLoadedJump,
                    Results = athletResultModel
                };
                // updateReportData must run after the three properties are set and before
                // DiagrammdatenForIso is read, since the chart data is taken straight from the
                // filled model.
                loadedJumpReportModel.updateReportData();
                EntwicklungsprofilExplosivkraft = loadedJumpReportModel.DiagrammdatenForIso;

                var testActions = athletDataModel.getTestAction(refLoadedJump.TestExecutedID);
                // refTestActions and the target action list may be null when there is no earlier
                // loaded jump or no target test; they are passed on as they are to each page
                // model.
                var refTestActions = refLoadedJumpTest != null ? athletDataModel.getTestAction(refLoadedJumpTest.TestExecutedID) : null;
                var refLoadedJumpTests = database.getMldTests(zielpersonID, CycDBConstants.LoadedJump, Guid.Empty, OutlineSettings.SelectWindow(93744) != 0, null, null);
                var refLoadedJumpTestActions = refLoadedJumpTests != null && refLoadedJumpTests.Any() ?
                    database.getTestListActions(refLoadedJumpTests).FirstOrDefault() : null;
                // Seite2 must be built before the drop values below, because they read its
                // per-level power values. Every page gets the same three action sets and differs
                // only in the two SelectWindow arguments.
                Seite2 = new IsoReportLoadedJumpSeiteModel(testActions, refTestActions, refLoadedJumpTestActions,
                        OutlineSettings.SelectWindow(93748), OutlineSettings.SelectWindow(93752) != 0);
                // erg is the first non-null power value going up from the 0 level, and ref3s the
                // first non-null going down from the 100 level, so they are the lowest and highest
                // levels that exist. If only one level exists, both are the same value and the
                // drop is 0.
                var erg = Seite2.elasto0LeistungTest ??
                    Seite2.elasto20LeistungTest ??
                    Seite2.elasto40LeistungTest ??
                    Seite2.elasto60LeistungTest ??
                    Seite2.elasto80LeistungTest ??
                    Seite2.elasto100LeistungTest;
                var ref3s = Seite2.elasto100LeistungTest ??
                    Seite2.elasto80LeistungTest ??
                    Seite2.elasto60LeistungTest ??
                    Seite2.elasto40LeistungTest ??
                    Seite2.elasto20LeistungTest ??
                    Seite2.elasto0LeistungTest;
                // The drop is the loss from the lowest to the highest level in percent of the
                // lowest. Example: 30 and 24 give (30 - 24) / 30 * 100 = +20. Values of 0.001 or
                // less leave the placeholder.
                if (erg != null && ref3s != null && erg.Value > 0.001 && ref3s.Value > 0.001)
                {
                    var abfall = (erg.Value - ref3s.Value) / erg.Value * 100;
                    ExplosivElastoAbfall = abfall.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                }
                // Same lowest-to-highest selection and drop formula for the stato power values.
                var erg1 = Seite2.stato0LeistungTest ??
                    Seite2.stato20LeistungTest ??
                    Seite2.stato40LeistungTest ??
                    Seite2.stato60LeistungTest ??
                    Seite2.stato80LeistungTest ??
                    Seite2.stato100LeistungTest;
                var ref3 = Seite2.stato100LeistungTest ??
                    Seite2.stato80LeistungTest ??
                    Seite2.stato60LeistungTest ??
                    Seite2.stato40LeistungTest ??
                    Seite2.stato20LeistungTest ??
                    Seite2.stato0LeistungTest;
                if (erg1 != null && ref3 != null && erg1.Value > 0.001 && ref3.Value > 0.001)
                {
                    var abfall = (erg1.Value - ref3.Value) / erg1.Value * 100;
                    ExplosivStatoAbfall = abfall.ToString(Strings.IsoTestReportModel_SignedNumber_Format);
                }

                Seite4 = new IsoReportLoadedJumpSeiteModel(testActions, refTestActions, refLoadedJumpTestActions,
                        OutlineSettings.SelectWindow(93804), OutlineSettings.SelectWindow(93808) != 0);
                Seite5 = new IsoReportLoadedJumpSeiteModel(testActions, refTestActions, refLoadedJumpTestActions,
                        OutlineSettings.SelectWindow(93812), OutlineSettings.SelectWindow(93816) != 0);
                Seite6 = new IsoReportLoadedJumpSeiteModel(testActions, refTestActions, refLoadedJumpTestActions,
                    OutlineSettings.SelectWindow(93820), OutlineSettings.SelectWindow(93824) != 0);
            }
            #endregion
        }

        /// <summary>
        /// Two-leg 70 filter: a valid action of execution type unbekannt matches when its Winkel
        /// entry is within 0.5 of 70. Any other action gets the result of the SelectWindow check,
        /// whatever its contents.
        /// </summary>
        private bool IsBeidbeinig70(Data.ORM.MldAction x)
        {
            if (x.Gueltig && x.Ausfuehrung == Data.ORM.MldAction.ExecutionTypeEnum.unbekannt)
            {
                return Math.Abs(x.ArrayData[(int)Data.ORM.MldAction.ArrayDataIndex.Winkel] - 70) < 0.5;
            }
            return OutlineSettings.SelectWindow(93296) != 0;
        }

        /// <summary>
        /// Same as IsBeidbeinig70, with a target angle of 100 and its own SelectWindow value.
        /// </summary>
        private bool IsBeidbeinig100(Data.ORM.MldAction x)
        {
            if (x.Gueltig && x.Ausfuehrung == Data.ORM.MldAction.ExecutionTypeEnum.unbekannt)
            {
                return Math.Abs(x.ArrayData[(int)Data.ORM.MldAction.ArrayDataIndex.Winkel] - 100) < 0.5;
            }
            return OutlineSettings.SelectWindow(93320) != 0;
        }

        /// <summary>
        /// One-leg filter: a valid action matches only by execution type, whatever its angle, since
        /// the angle is checked separately by the code that uses it. An action that is not valid
        /// gets the result of a SelectWindow check.
        /// </summary>
        private bool IsEinbeinigLinks(Data.ORM.MldAction x)
        {
            if (x.Gueltig)
            {
                return x.Ausfuehrung == Data.ORM.MldAction.ExecutionTypeEnum.einbeinLinks;
            }
            return OutlineSettings.SelectWindow(93328) != 0;
        }

        private bool IsEinbeinigRechts(Data.ORM.MldAction x)
        {
            if (x.Gueltig)
            {
                return x.Ausfuehrung == Data.ORM.MldAction.ExecutionTypeEnum.einbeinRechts;
            }
            return OutlineSettings.SelectWindow(93336) != 0;
        }

        /// <summary>
        /// Turns one series into chart points, scaled to a percentage of the given maximum.
        /// Example: a value of 800 with a maximum of 1000 gives 80. A null value becomes a 0 point,
        /// so every test date still appears in each series. The sequence is lazy and is evaluated
        /// when the caller adds it to its list.
        /// </summary>
        private IEnumerable<DataItem> CreateDataItems(IEnumerable<TestInfo> tests, double maximum, string name, Func<TestInfo, double?> selector)
        {
            return tests.
                Select(testInfo =>
                {
                    var value = selector(testInfo);
                    return value == null ?
                        new DataItem(name, testInfo.Datum.ToString(Strings.IsoTestReportModel_Profilpunktdatum_Format), 0) :
                        new DataItem(name, testInfo.Datum.ToString(Strings.IsoTestReportModel_Profilpunktdatum_Format), (value.Value / maximum) * 100);
                });
        }

        /// <summary>
        /// One test's per-category averages for the development chart, with null meaning the test
        /// had no matching action in that category.
        /// </summary>
        private class TestInfo
        {
            public TestInfo(DateTime datum, double? maxBeidbeinig70, double? maxBeidbeinig100, double? maxEinbeinigLinks, double? maxEinbeinigRechts)
            {
                Datum = datum;
                MaxBeidbeinig70 = maxBeidbeinig70;
                MaxBeidbeinig100 = maxBeidbeinig100;
                MaxEinbeinigLinks = maxEinbeinigLinks;
                MaxEinbeinigRechts = maxEinbeinigRechts;
            }

            public DateTime Datum { get; }

            public double? MaxBeidbeinig70 { get; }

            public double? MaxBeidbeinig100 { get; }

            public double? MaxEinbeinigLinks { get; }

            public double? MaxEinbeinigRechts { get; }

            public double? MittelwertEinbeinig
            {
                get
                {
                    // Averages the two legs when both exist, otherwise uses whichever one exists.
                    // For example, 900 and 1000 give 950, 900 alone gives 900, and null is
                    // returned when both are missing.
                    return ((MaxEinbeinigLinks == null || MaxEinbeinigRechts == null) ?
                        MaxEinbeinigLinks ?? MaxEinbeinigRechts :
                        (MaxEinbeinigLinks + MaxEinbeinigRechts) / 2);
                }
            }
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
        /// True only when no loaded jump exists and the SelectWindow check is non-zero.
        /// </summary>
        public bool HideLoadedJumpParts { get; }

        /// <summary>
        /// True only for tests that are not isometric and when its SelectWindow check is non-zero.
        /// </summary>
        public bool HideIsoTestParts { get; }

        /// <summary>
        /// Shows the 70, 100 or mixed label depending on the angles of the left one-leg actions.
        /// </summary>
        public string WinkelLinks { get; }

        public string WinkelRechts { get; }

        public string Beidbeinig70KraftTest { get; }

        public string Beidbeinig70KraftVortest { get; }

        public string Beidbeinig70KraftDifferenz { get; }

        public string Beidbeinig70KraftZielwert { get; }

        public string Beidbeinig100KraftTest { get; }

        public string Beidbeinig100KraftVortest { get; }

        public string Beidbeinig100KraftDifferenz { get; }

        public string Beidbeinig100KraftZielwert { get; }

        public string EinbeinigLinksKraftTest { get; }

        public string EinbeinigLinksKraftVortest { get; }

        public string EinbeinigLinksKraftDifferenz { get; }

        public string EinbeinigLinksKraftZielwert { get; }

        public string EinbeinigRechtsKraftTest { get; }

        public string EinbeinigRechtsKraftVortest { get; }

        public string EinbeinigRechtsKraftDifferenz { get; }

        public string EinbeinigRechtsKraftZielwert { get; }

        public string Beidbeinig70RelativTest { get; }

        public string Beidbeinig70RelativVortest { get; }

        public string Beidbeinig70RelativDifferenz { get; }

        public string Beidbeinig70RelativZielwert { get; }

        public string Beidbeinig100RelativTest { get; }

        public string Beidbeinig100RelativVortest { get; }

        public string Beidbeinig100RelativDifferenz { get; }

        public string Beidbeinig100RelativZielwert { get; }

        public string EinbeinigLinksRelativTest { get; }

        public string EinbeinigLinksRelativVortest { get; }

        public string EinbeinigLinksRelativDifferenz { get; }

        public string EinbeinigLinksRelativZielwert { get; }

        public string EinbeinigRechtsRelativTest { get; }

        public string EinbeinigRechtsRelativVortest { get; }

        public string EinbeinigRechtsRelativDifferenz { get; }

        public string EinbeinigRechtsRelativZielwert { get; }

        public string SeitendifferenzTest { get; }

        public string SeitendifferenzVortest { get; }

        public string DefizitTest { get; }

        public string DefizitVortest { get; }

        /// <summary>
        /// Chart points for the isometric development profile, empty when no series had a maximum
        /// above 1.0.
        /// </summary>
        public IReadOnlyCollection<DataItem> EntwicklungsprofilIsometrischeMaximalkraft { get; }

        /// <summary>
        /// Null unless a loaded jump exists, because it is assigned only in the loaded jump
        /// section.
        /// </summary>
        public IReadOnlyCollection<DataItem> EntwicklungsprofilExplosivkraft { get; }

        /// <summary>
        /// This page and Seite4, Seite5 and Seite6 stay null when there is no loaded jump.
        /// </summary>
        public IsoReportLoadedJumpSeiteModel Seite2 { get; }

        public IsoReportLoadedJumpSeiteModel Seite4 { get; }

        public IsoReportLoadedJumpSeiteModel Seite5 { get; }

        public IsoReportLoadedJumpSeiteModel Seite6 { get; }

        /// <summary>
        /// Percentage drop from the lowest to the highest existing elasto level, signed format,
        /// otherwise the placeholder.
        /// </summary>
        public string ExplosivElastoAbfall { get; }

        public string ExplosivStatoAbfall { get; }
    }
}
