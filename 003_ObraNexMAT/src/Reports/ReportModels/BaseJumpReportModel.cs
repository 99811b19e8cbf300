/*
 * Builds the display values of a jump test report for one athlete. The constructor turns every
 * figure into a preformatted string or chart item, and the read-only properties only hand them
 * out. It first fills every figure with the empty placeholder. It then overwrites those it can
 * compute from three sources: the valid actions of the current test, the preceding test returned
 * by the athlete model, and the first stored test of the subgroup's target person. Actions are
 * split into four groups by the four private predicates, and per group the ArrayData values at
 * indices 1, 3 and 18 are averaged. Derived figures (percent changes, Defizit, side differences,
 * Prestretch, the development chart) are computed afterwards from those averages, so they depend
 * on locals set in the earlier blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Models;
using ObraNex.Data.ORM;


namespace ObraNex.MAT.Reports.ReportModels
{
    /// <summary>
    /// Holds no behaviour after construction: all data access happens in the constructor, so each
    /// test shown needs a new instance.
    /// </summary>
    public class BaseJumpReportModel
    {
        /// <summary>
        /// Needs a non-null athlete model with AthletPerson and a non-null test; the database is
        /// used only for the target values. The steps must keep their order, because later blocks
        /// read the nullable averages assigned by earlier ones. A null average means its group had
        /// no valid action.
        /// </summary>
        public BaseJumpReportModel(AthletDataModel athletDataModel, IDBMATInterface database, MldTest test, byte[] headerLogo, byte[] footerLogo, string licenseStatus)
        {
            // Every text figure starts as the empty placeholder. Any value that cannot be computed
            // (no matching actions, no previous test, no positive divisor) then still shows the
            // placeholder instead of null.
            this.ElastoLeistungTest = Strings.BaseJumpReportModel_EmptyValue;
            this.ElastoLeistungVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.ElastoLeistungDifferenz = Strings.BaseJumpReportModel_EmptyValue;
            this.ElastoLeistungZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.ElastoHoeheTest = Strings.BaseJumpReportModel_EmptyValue;
            this.ElastoHoeheVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.ElastoHoeheDifferenz = Strings.BaseJumpReportModel_EmptyValue;
            this.ElastoHoeheZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.ElastoWegTest = Strings.BaseJumpReportModel_EmptyValue;
            this.ElastoWegVortest = Strings.BaseJumpReportModel_EmptyValue;

            this.StatoLeistungTest = Strings.BaseJumpReportModel_EmptyValue;
            this.StatoLeistungVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.StatoLeistungDifferenz = Strings.BaseJumpReportModel_EmptyValue;
            this.StatoLeistungZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.StatoHoeheTest = Strings.BaseJumpReportModel_EmptyValue;
            this.StatoHoeheVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.StatoHoeheDifferenz = Strings.BaseJumpReportModel_EmptyValue;
            this.StatoHoeheZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.StatoWegTest = Strings.BaseJumpReportModel_EmptyValue;
            this.StatoWegVortest = Strings.BaseJumpReportModel_EmptyValue;

            this.RechtsLeistungTest = Strings.BaseJumpReportModel_EmptyValue;
            this.RechtsLeistungVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.RechtsLeistungDifferenz = Strings.BaseJumpReportModel_EmptyValue;
            this.RechtsLeistungZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.RechtsHoeheTest = Strings.BaseJumpReportModel_EmptyValue;
            this.RechtsHoeheVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.RechtsHoeheDifferenz = Strings.BaseJumpReportModel_EmptyValue;
            this.RechtsHoeheZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.RechtsWegTest = Strings.BaseJumpReportModel_EmptyValue;
            this.RechtsWegVortest = Strings.BaseJumpReportModel_EmptyValue;

            this.LinksLeistungTest = Strings.BaseJumpReportModel_EmptyValue;
            this.LinksLeistungVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.LinksLeistungDifferenz = Strings.BaseJumpReportModel_EmptyValue;
            this.LinksLeistungZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.LinksHoeheTest = Strings.BaseJumpReportModel_EmptyValue;
            this.LinksHoeheVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.LinksHoeheDifferenz = Strings.BaseJumpReportModel_EmptyValue;
            this.LinksHoeheZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.LinksWegTest = Strings.BaseJumpReportModel_EmptyValue;
            this.LinksWegVortest = Strings.BaseJumpReportModel_EmptyValue;

            this.DifferenzLeistungTest = Strings.BaseJumpReportModel_EmptyValue;
            this.DifferenzLeistungVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.DifferenzHoeheTest = Strings.BaseJumpReportModel_EmptyValue;
            this.DifferenzHoeheVortest = Strings.BaseJumpReportModel_EmptyValue;

            this.DefizitTest = Strings.BaseJumpReportModel_EmptyValue;
            this.DefizitVortest = Strings.BaseJumpReportModel_EmptyValue;
            this.DefizitZielwert = Strings.BaseJumpReportModel_EmptyValue;

            this.PrestretchTest = Strings.BaseJumpReportModel_EmptyValue;
            this.PrestretchVortest = Strings.BaseJumpReportModel_EmptyValue;

            // Empty arrays rather than null, so the charts bound to these properties always get a
            // collection, even when the test has no elasto or stato actions.
            this.KraftverteilungElasto = new MyDataItem[0];
            this.KraftverteilungStato = new MyDataItem[0];
            
            // Logo bytes and license status are stored as passed; nothing here reads them.
            this.HeaderLogo = headerLogo;
            this.FooterLogo = footerLogo;
            this.LicenseStatus = licenseStatus;
            this.Nachname = athletDataModel.AthletPerson.LastName;
            this.Vorname = athletDataModel.AthletPerson.FirstName;
            // BirthDay is nullable; without a birthday the placeholder is shown.
            this.Datum = athletDataModel.AthletPerson.BirthDay?.ToString(Strings.BaseJumpReportModel_Geburtstag_Format) ?? Strings.BaseJumpReportModel_EmptyValue;
            // Test date and weight use format strings from the resource table. The previous test's
            // date below uses ToShortDateString and therefore the current culture's short pattern.
            this.TestDatum = test.Datum.ToString(Strings.BaseJumpReportModel_Testdatum_Format);
            this.Gewicht = test.Gewicht.ToString(Strings.BaseJumpReportModel_Number_Format);
            // Protocol may be null; a null, empty or whitespace-only comment falls back to the
            // placeholder.
            this.Bemerkung = !String.IsNullOrWhiteSpace(test.Protocol?.ShortComment)
                ? test.Protocol?.ShortComment
                : Strings.BaseJumpReportModel_EmptyValue;

            // Same fallback rule for the protocol's UserText.
            this.Trainingsempfehlung = String.IsNullOrWhiteSpace(test.Protocol?.UserText) ? Strings.BaseJumpReportModel_EmptyValue : test.Protocol?.UserText;

            // Null here means getTestBefor found no earlier test. All Vortest figures, and every
            // difference that uses them, then keep the placeholder.
            MldTest vortest = athletDataModel.getTestBefor(test);
            if (vortest != null)
            {
                this.VortestDatum = vortest.Datum.ToShortDateString();
                this.VortestGewicht = vortest.Gewicht.ToString(Strings.BaseJumpReportModel_Number_Format);
                this.VortestBemerkung = String.IsNullOrWhiteSpace(vortest.Protocol?.ShortComment)
                    ? Strings.BaseJumpReportModel_EmptyValue
                    : vortest.Protocol?.ShortComment;
            }
            else
            {
                this.VortestDatum = Strings.BaseJumpReportModel_EmptyValue;
                this.VortestGewicht = Strings.BaseJumpReportModel_EmptyValue;
                this.VortestBemerkung = Strings.BaseJumpReportModel_EmptyValue;
            }


            // The displayed subgroup comes from SubGroup, while the target lookup below uses
            // SubGroupId.
            this.Untergruppe = athletDataModel.AthletPerson.SubGroup;


            // Action list of the current test. Each of the four blocks below filters it with one
            // predicate and averages ArrayData indices 1, 3 and 18 over all matching actions. The
            // first two averages are kept as nullable locals for the later derived figures.
            var cmj = athletDataModel.getTestAction(test.TestExecutedID);
            var beideElasto = cmj.ActionList.Where(IsElastoDyn).ToArray();
            double? beideLeistung = default;
            double? beideHoehe = default;
            // The Any() check guards Average, which throws on an empty sequence of non-nullable
            // numbers; without a match the placeholders remain and the locals stay null.
            if (beideElasto.Any())
            {
                beideLeistung = beideElasto.Average(x => x.ArrayData[1]);
                this.ElastoLeistungTest = beideLeistung.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                beideHoehe = beideElasto.Average(x => x.ArrayData[3]);
                this.ElastoHoeheTest = beideHoehe.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                this.ElastoWegTest = beideElasto.Average(x => x.ArrayData[18]).ToString(Strings.BaseJumpReportModel_Number_Format);
                // One chart item per valid elasto action, indexed by its position in the filtered
                // list. Index 13 is clamped to 0..100, so 120 becomes 100 and -5 becomes 0.
                this.KraftverteilungElasto = beideElasto.Select((x, i) => new MyDataItem(i, Math.Max(0, Math.Min(100, x.ArrayData[13])), Strings.BaseJumpReportModel_Elasto)).ToArray();
            }
            var beideStatisch = cmj.ActionList.Where(IsStatoDyn).ToArray();
            double? beideStatoLeistung = default;
            double? beideStatoHoehe = default;
            if (beideStatisch.Any())
            {
                beideStatoLeistung = beideStatisch.Average(x => x.ArrayData[1]);
                this.StatoLeistungTest = beideStatoLeistung.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                beideStatoHoehe = beideStatisch.Average(x => x.ArrayData[3]);
                this.StatoHoeheTest = beideStatoHoehe.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                this.StatoWegTest = beideStatisch.Average(x => x.ArrayData[18]).ToString(Strings.BaseJumpReportModel_Number_Format);
                // Same clamped per-action series as for elasto, built from the stato actions.
                this.KraftverteilungStato = beideStatisch.Select((x, i) => new MyDataItem(i, Math.Max(0, Math.Min(100, x.ArrayData[13])), Strings.BaseJumpReportModel_Stato)).ToArray();
            }

            // The right and left single-leg groups produce no per-action series; only their
            // averages are kept.
            var rechts = cmj.ActionList.Where(IsEinbeinigRechts).ToArray();
            double? einbeinigRechtsLeistung = default;
            double? einbeinigRechtsHoehe = default;
            if (rechts.Any())
            {
                einbeinigRechtsLeistung = rechts.Average(x => x.ArrayData[1]);
                this.RechtsLeistungTest = einbeinigRechtsLeistung.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                einbeinigRechtsHoehe = rechts.Average(x => x.ArrayData[3]);
                this.RechtsHoeheTest = einbeinigRechtsHoehe.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                this.RechtsWegTest = rechts.Average(x => x.ArrayData[18]).ToString(Strings.BaseJumpReportModel_Number_Format);
            }

            var links = cmj.ActionList.Where(IsEinbeinigLinks).ToArray();
            double? einbeinigLinksLeistung = default;
            double? einbeinigLinksHoehe = default;
            if (links.Any())
            {
                einbeinigLinksLeistung = links.Average(x => x.ArrayData[1]);
                this.LinksLeistungTest = einbeinigLinksLeistung.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                einbeinigLinksHoehe = links.Average(x => x.ArrayData[3]);
                this.LinksHoeheTest = einbeinigLinksHoehe.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                this.LinksWegTest = links.Average(x => x.ArrayData[18]).ToString(Strings.BaseJumpReportModel_Number_Format);
            }

            // Only the Leistung targets need to outlive the target block, because DefizitZielwert
            // uses them. The Hoehe targets are formatted on the spot.
            double? elastoLeistungZielWert = default;
            double? rechtsLeistungZielWert = default;
            double? linksLeistungZielWert = default;

            // Target values come from a separate person tied to the athlete's subgroup, and
            // GetOrCreateZielpersonID is called on every construction.
            var zielwertPersonId = database.GetOrCreateZielpersonID(athletDataModel.AthletPerson.SubGroupId);

            // All stored BaseJump tests of that target person. A null or empty result leaves every
            // Zielwert figure at the placeholder.
            var tests = database.getMldTests(zielwertPersonId, CycDBConstants.BaseJump, Guid.Empty, false, null, null);
            if (tests != null && tests.Any())
            {
                // Only the first entry returned for the target tests is read, so the order of that
                // result decides which target test counts.
                var targetTestActions = database.getTestListActions(tests)
                    .FirstOrDefault();

                // The first valid action of each kind carries the targets at ArrayData index 23
                // (Leistung) and 27 (Hoehe). A null targetTestActions or no matching action skips
                // that kind.
                MldAction beideTarget = targetTestActions?.ActionList.FirstOrDefault(IsElastoDyn);
                if (beideTarget != null)
                {
                    // The nullable keeps the raw value even when it is zero or negative, so
                    // DefizitZielwert can still use it. The displayed Zielwert needs a positive
                    // value.
                    elastoLeistungZielWert = (double)beideTarget.ArrayData[23];
                    if (elastoLeistungZielWert > 0)
                    {
                        this.ElastoLeistungZielwert = elastoLeistungZielWert.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    }
                    var beideHoeheZielWert = (double)beideTarget.ArrayData[27];
                    if (beideHoeheZielWert > 0)
                    {
                        this.ElastoHoeheZielwert = beideHoeheZielWert.ToString(Strings.BaseJumpReportModel_Number_Format);
                    }
                }

                MldAction beideStatoTarget = targetTestActions?.ActionList.FirstOrDefault(IsStatoDyn);
                if (beideStatoTarget != null)
                {
                    // Stato targets are only displayed; they take part in no derived figure.
                    var statoLeistungZielWertVar = (double)beideStatoTarget.ArrayData[23];
                    if (statoLeistungZielWertVar > 0)
                    {
                        this.StatoLeistungZielwert = statoLeistungZielWertVar.ToString(Strings.BaseJumpReportModel_Number_Format);
                    }

                    var statoHoeheZielWert = (double)beideStatoTarget.ArrayData[27];
                    if (statoHoeheZielWert > 0)
                    {
                        this.StatoHoeheZielwert = statoHoeheZielWert.ToString(Strings.BaseJumpReportModel_Number_Format);
                    }
                }

                // Like the elasto target, the right and left Leistung targets are kept in
                // nullables for DefizitZielwert whether or not they are positive.
                MldAction rechtsTarget = targetTestActions?.ActionList.FirstOrDefault(IsEinbeinigRechts);
                if (rechtsTarget != null)
                {
                    rechtsLeistungZielWert = (double)rechtsTarget.ArrayData[23];
                    if (rechtsLeistungZielWert > 0)
                    {
                        this.RechtsLeistungZielwert = rechtsLeistungZielWert.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    }
                    var rechtsHoeheZielWert = (double)rechtsTarget.ArrayData[27];
                    if (rechtsHoeheZielWert > 0)
                    {
                        this.RechtsHoeheZielwert = rechtsHoeheZielWert.ToString(Strings.BaseJumpReportModel_Number_Format);
                    }
                }

                MldAction linksTarget = targetTestActions?.ActionList.FirstOrDefault(IsEinbeinigLinks);
                if (linksTarget != null)
                {
                    linksLeistungZielWert = (double)linksTarget.ArrayData[23];
                    if (linksLeistungZielWert > 0)
                    {
                        this.LinksLeistungZielwert = linksLeistungZielWert.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    }
                    var linksHoeheZielWert = (double)linksTarget.ArrayData[27];
                    if (linksHoeheZielWert > 0)
                    {
                        this.LinksHoeheZielwert = linksHoeheZielWert.ToString(Strings.BaseJumpReportModel_Number_Format);
                    }
                }
            }

            // Previous-test averages used by Defizit, the side differences and Prestretch below.
            // Each stays null when there is no previous test or it has no action of that kind.
            double? vortestBeideLeistung = default;
            double? vortestRechtsLeistung = default;
            double? vortestLinksLeistung = default;
            double? vortestHoehe = default;
            double? vortestRechtsHoehe = default;
            double? vortestLinksHoehe = default;
            double? vortestStatoHoehe = default;
            if (vortest != null)
            {
                // Same filtering and averaging as for the current test, applied to the previous
                // test's actions.
                var actions = athletDataModel.getTestAction(vortest.TestExecutedID);
                var vortestElasto = actions.ActionList.Where(IsElastoDyn).ToArray();
                if (vortestElasto.Any())
                {
                    vortestBeideLeistung = vortestElasto.Average(x => x.ArrayData[1]);
                    this.ElastoLeistungVortest = vortestBeideLeistung.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    if (beideLeistung.HasValue)
                    {
                        if (vortestBeideLeistung.Value > 0)
                        {
                            // Percent change relative to the previous test: current 1100 against
                            // previous 1000 gives (1100-1000)/1000*100 = +10, shown with the
                            // signed format. It is computed only when both averages exist and the
                            // previous one is positive, which keeps the division defined.
                            var value = (beideLeistung.Value - vortestBeideLeistung.Value) / vortestBeideLeistung.Value * 100;
                            this.ElastoLeistungDifferenz = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                        }
                    }

                    vortestHoehe = vortestElasto.Average(x => x.ArrayData[3]);
                    this.ElastoHoeheVortest = vortestHoehe.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    // Same percent change for the index-3 averages, under the same two conditions.
                    if (beideHoehe.HasValue && vortestHoehe.Value > 0)
                    {
                        var d = beideHoehe.Value - vortestHoehe.Value;
                        var value = d / vortestHoehe.Value * 100;
                        this.ElastoHoeheDifferenz = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                    }

                    this.ElastoWegVortest = vortestElasto.Average(x => x.ArrayData[18]).ToString(Strings.BaseJumpReportModel_Number_Format);
                }

                var vortestStato = actions.ActionList.Where(IsStatoDyn).ToArray();
                if (vortestStato.Any())
                {
                    // The previous stato Leistung average is a plain local, since no later figure
                    // needs it.
                    var vortestStatoBeideLeistung = vortestStato.Average(x => x.ArrayData[1]);
                    this.StatoLeistungVortest = vortestStatoBeideLeistung.ToString(Strings.BaseJumpReportModel_Number_Format);
                    if (beideStatoLeistung.HasValue && vortestStatoBeideLeistung > 0)
                    {
                        var value = (beideStatoLeistung.Value - vortestStatoBeideLeistung) / vortestStatoBeideLeistung * 100;
                        this.StatoLeistungDifferenz = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                    }

                    // The previous stato index-3 average is kept in the outer nullable because
                    // PrestretchVortest needs it.
                    vortestStatoHoehe = vortestStato.Average(x => x.ArrayData[3]);
                    this.StatoHoeheVortest = vortestStatoHoehe.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    if (beideStatoHoehe.HasValue && vortestStatoHoehe > 0)
                    {
                        var d = beideStatoHoehe.Value - vortestStatoHoehe.Value;
                        var value = d / vortestStatoHoehe.Value * 100;
                        this.StatoHoeheDifferenz = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                    }

                    this.StatoWegVortest = vortestStato.Average(x => x.ArrayData[18]).ToString(Strings.BaseJumpReportModel_Number_Format);
                }

                var vortestRechts = actions.ActionList.Where(IsEinbeinigRechts).ToArray();
                if (vortestRechts.Any())
                {
                    // The single-leg averages of the previous test feed the Differenz,
                    // DefizitVortest and DifferenzHoeheVortest figures further down.
                    vortestRechtsLeistung = vortestRechts.Average(x => x.ArrayData[1]);
                    this.RechtsLeistungVortest = vortestRechtsLeistung.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    if (einbeinigRechtsLeistung.HasValue)
                    {
                        if (vortestRechtsLeistung > 0)
                        {
                            var value = (einbeinigRechtsLeistung.Value - vortestRechtsLeistung.Value) / vortestRechtsLeistung.Value * 100;
                            this.RechtsLeistungDifferenz = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                        }
                    }

                    vortestRechtsHoehe = vortestRechts.Average(x => x.ArrayData[3]);
                    this.RechtsHoeheVortest = vortestRechtsHoehe.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    if (einbeinigRechtsHoehe.HasValue)
                    {
                        if (vortestRechtsHoehe.Value > 0)
                        {
                            var d = einbeinigRechtsHoehe.Value - vortestRechtsHoehe.Value;
                            var value = d / vortestRechtsHoehe.Value * 100;
                            this.RechtsHoeheDifferenz = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                        }
                    }

                    this.RechtsWegVortest = vortestRechts.Average(x => x.ArrayData[18]).ToString(Strings.BaseJumpReportModel_Number_Format);
                }

                var vortestLinks = actions.ActionList.Where(IsEinbeinigLinks).ToArray();
                if (vortestLinks.Any())
                {
                    vortestLinksLeistung = vortestLinks.Average(x => x.ArrayData[1]);
                    this.LinksLeistungVortest = vortestLinksLeistung.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    if (einbeinigLinksLeistung.HasValue)
                    {
                        if (vortestLinksLeistung > 0)
                        {
                            var value = (einbeinigLinksLeistung.Value - vortestLinksLeistung.Value) / vortestLinksLeistung.Value * 100;
                            this.LinksLeistungDifferenz = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                        }
                    }

                    vortestLinksHoehe = vortestLinks.Average(x => x.ArrayData[3]);
                    this.LinksHoeheVortest = vortestLinksHoehe.Value.ToString(Strings.BaseJumpReportModel_Number_Format);
                    if (einbeinigLinksHoehe.HasValue)
                    {
                        if (vortestLinksHoehe.Value > 0)
                        {
                            var d = einbeinigLinksHoehe.Value - vortestLinksHoehe.Value;
                            var value = d / vortestLinksHoehe.Value * 100;
                            this.LinksHoeheDifferenz = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                        }
                    }

                    this.LinksWegVortest = vortestLinks.Average(x => x.ArrayData[18]).ToString(Strings.BaseJumpReportModel_Number_Format);
                }
            }

            // Development chart: from all tests of the athlete, those of the same test suite dated
            // on or before the current test, newest first, at most five.
            var allTests = athletDataModel.TestActions;
            var testActions = allTests.Where(x => x.Test.Datum <= test.Datum && x.Test.TestSuiteID == test.TestSuiteID)
                .OrderByDescending(x => x.Test.Datum)
                .Take(5)
                .ToArray();
            // The chart shows only the four newest of them, reversed into oldest-first order. The
            // scaling maxima below are taken over all five, so the fifth-newest test can set the
            // scale without being plotted.
            var testActionsList = testActions.Take(4).Reverse().ToArray();

            var data = new List<DataItem>();
            // Per test, the index-13 values of the matching actions are averaged. The nullable
            // Average skips nulls, so the prepended null does not change the mean, and a test with
            // no matching action yields null, which Max ignores. If no test has such actions, or
            // the list is empty, the maximum is null and the series is left out.
            var maxBeideElasto = testActions.Max(a => a.ActionList.Where(IsElastoDyn).Prepend(null).Average(y => y?.ArrayData[13]));
            if (maxBeideElasto.HasValue)
            {
                // A non-positive maximum also drops the series, which keeps the division in
                // CreateDataItems defined.
                if (maxBeideElasto.Value > 0)
                {
                    data.AddRange(CreateDataItems(testActionsList, maxBeideElasto.Value, Strings.BaseJumpReportModel_BeidbeinigElasto, IsElastoDyn));
                }
            }
            var maxBeideStato = testActions.Max(a => a.ActionList.Where(IsStatoDyn).Prepend(null).Average(y => y?.ArrayData[13]));
            if (maxBeideStato.HasValue)
            {
                if (maxBeideStato.Value > 0)
                {
                    data.AddRange(CreateDataItems(testActionsList, maxBeideStato.Value, Strings.BaseJumpReportModel_BeidbeinigStato, IsStatoDyn));
                }
            }

            // Series are appended in the order elasto, stato, left, right, which is the item order
            // of Entwicklungsprofil.
            var maxEinbeinigLinks = testActions.Max(a => a.ActionList.Where(IsEinbeinigLinks).Prepend(null).Average(y => y?.ArrayData[13]));
            if (maxEinbeinigLinks.HasValue)
            {
                if (maxEinbeinigLinks.Value > 0)
                {
                    data.AddRange(CreateDataItems(testActionsList, maxEinbeinigLinks.Value, Strings.BaseJumpReportModel_EinbeinigLinks, IsEinbeinigLinks));
                }
            }
            var maxBeideRechts = testActions.Max(a => a.ActionList.Where(IsEinbeinigRechts).Prepend(null).Average(y => y?.ArrayData[13]));
            if (maxBeideRechts.HasValue)
            {
                if (maxBeideRechts.Value > 0)
                {
                    data.AddRange(CreateDataItems(testActionsList, maxBeideRechts.Value, Strings.BaseJumpReportModel_EinbeinigRechts, IsEinbeinigRechts));
                }
            }

            // Assigned even when no series qualified, so the property is an empty list rather than
            // null.
            this.Entwicklungsprofil = data;

            // Defizit compares the two-leg Leistung with the sum of both single legs: ((both /
            // (left + right)) - 0.5) * 200. With both 1500, left 1000 and right 1000 this gives
            // (0.75 - 0.5) * 200 = +50. A two-leg value of exactly half the sum gives 0.
            if (beideLeistung.HasValue)
            {
                if (einbeinigLinksLeistung.HasValue)
                {
                    if (einbeinigRechtsLeistung.HasValue)
                    {
                        // At least one leg must be positive, so the sum is nonzero as long as
                        // neither value is negative.
                        if (einbeinigLinksLeistung.Value > 0 || einbeinigRechtsLeistung.Value > 0)
                        {
                            var value = ((beideLeistung.Value / (einbeinigLinksLeistung.Value + einbeinigRechtsLeistung.Value)) - 0.5) * 200;
                            this.DefizitTest = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                        }
                    }
                }
            }

            // Same Defizit formula on the previous test's averages; it needs all three of them.
            if (vortestBeideLeistung.HasValue)
            {
                if (vortestLinksLeistung.HasValue)
                {
                    if (vortestRechtsLeistung.HasValue)
                    {
                        if (vortestLinksLeistung.Value > 0 || vortestRechtsLeistung.Value > 0)
                        {
                            var value = ((vortestBeideLeistung.Value / (vortestLinksLeistung.Value + vortestRechtsLeistung.Value)) - 0.5) * 200;
                            this.DefizitVortest = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                        }
                    }
                }
            }

            // Same formula on the target values. These nullables are set whenever the target
            // action exists, even when the target itself is not positive.
            if (elastoLeistungZielWert.HasValue)
            {
                if (linksLeistungZielWert.HasValue)
                {
                    if (rechtsLeistungZielWert.HasValue)
                    {
                        if (linksLeistungZielWert.Value > 0 || rechtsLeistungZielWert.Value > 0)
                        {
                            var value = ((elastoLeistungZielWert.Value / (linksLeistungZielWert.Value + rechtsLeistungZielWert.Value)) - 0.5) * 200;
                            this.DefizitZielwert = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                        }
                    }
                }
            }

            // Side difference as an unsigned percent of the stronger side: left 900 and right 1000
            // give |900-1000|/1000*100 = 10, no matter which side is higher.
            if (einbeinigLinksLeistung.HasValue && einbeinigRechtsLeistung.HasValue)
            {
                if (einbeinigLinksLeistung.Value > 0 || einbeinigRechtsLeistung.Value > 0)
                {
                    var d = Math.Abs(einbeinigLinksLeistung.Value - einbeinigRechtsLeistung.Value);
                    var max = Math.Max(einbeinigLinksLeistung.Value, einbeinigRechtsLeistung.Value);
                    var value = d / max * 100;
                    this.DifferenzLeistungTest = value.ToString(Strings.BaseJumpReportModel_Number_Format);
                }
            }

            if (vortestLinksLeistung.HasValue && vortestRechtsLeistung.HasValue)
            {
                if (vortestLinksLeistung.Value > 0 || vortestRechtsLeistung.Value > 0)
                {
                    var d = Math.Abs(vortestLinksLeistung.Value - vortestRechtsLeistung.Value);
                    var max = Math.Max(vortestLinksLeistung.Value, vortestRechtsLeistung.Value);
                    var value = d / max * 100;
                    this.DifferenzLeistungVortest = value.ToString(Strings.BaseJumpReportModel_Number_Format);
                }
            }

            // Same side difference for the single-leg index-3 averages.
            if (einbeinigLinksHoehe.HasValue && einbeinigRechtsHoehe.HasValue)
            {
                if (einbeinigLinksHoehe.Value > 0 || einbeinigRechtsHoehe.Value > 0)
                {
                    var d = Math.Abs(einbeinigLinksHoehe.Value - einbeinigRechtsHoehe.Value);
                    var value = d / Math.Max(einbeinigLinksHoehe.Value, einbeinigRechtsHoehe.Value) * 100;
                    this.DifferenzHoeheTest = value.ToString(Strings.BaseJumpReportModel_Number_Format);
                }
            }

            if (vortestLinksHoehe.HasValue && vortestRechtsHoehe.HasValue)
            {
                if (vortestLinksHoehe.Value > 0 || vortestRechtsHoehe.Value > 0)
                {
                    var d = Math.Abs(vortestLinksHoehe.Value - vortestRechtsHoehe.Value);
                    var value = d / Math.Max(vortestLinksHoehe.Value, vortestRechtsHoehe.Value) * 100;
                    this.DifferenzHoeheVortest = value.ToString(Strings.BaseJumpReportModel_Number_Format);
                }
            }

            // Prestretch compares the two-leg elasto index-3 average with the stato one, in
            // percent of the stato value: 33 against 30 gives (33-30)/30*100 = +10. It needs both
            // averages from the current test.
            if (beideHoehe.HasValue)
            {
                if (beideStatoHoehe.HasValue)
                {
                    var d = beideHoehe.Value - beideStatoHoehe.Value;
                    var value = d / beideStatoHoehe.Value * 100;
                    this.PrestretchTest = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                }
            }

            // Same comparison for the previous test, using the averages stored in the
            // previous-test block.
            if (vortestHoehe.HasValue)
            {
                if (vortestStatoHoehe.HasValue)
                {
                    var d = vortestHoehe.Value - vortestStatoHoehe.Value;
                    var value = d / vortestStatoHoehe.Value * 100;
                    this.PrestretchVortest = value.ToString(Strings.BaseJumpReportModel_SignedNumber_Format);
                }
            }
        }

        /// <summary>
        /// Builds one chart item per test that has at least one action matching the selector,
        /// labelled with name and the test's DisplayDatum. Its value is that test's index-13
        /// average as a percent of maximum, so with maximum 40 an average of 30 gives 75. Tests
        /// without matching actions contribute nothing, so a series can have fewer points than
        /// there are tests. The result is lazy and is evaluated when the caller's AddRange
        /// enumerates it.
        /// </summary>
        private IEnumerable<DataItem> CreateDataItems(IEnumerable<MldTestActions> tests, double maximum, string name, Func<MldAction, bool> selector)
        {
            return tests.SelectMany(testActions =>
            {
                var actions = testActions.ActionList.Where(selector).ToArray();
                if (!actions.Any())
                    return Enumerable.Empty<DataItem>();

                return new[]
                {
                    new DataItem(name, testActions.Test.DisplayDatum, actions.Average(y=> y.ArrayData[13])/maximum*100)
                };
            });
        }

        public byte[] HeaderLogo { get; }

        public byte[] FooterLogo { get; }

        public string LicenseStatus { get; }

        public string Nachname { get; }

        public string Vorname { get; }

        /// <summary>
        /// Birthday of the athlete, not a test date.
        /// </summary>
        public string Datum { get; }

        public string TestDatum { get; }

        public string Gewicht { get; }

        public string Bemerkung { get; }

        public string Trainingsempfehlung { get; }

        /// <summary>
        /// Formatted with ToShortDateString, unlike TestDatum.
        /// </summary>
        public string VortestDatum { get; }

        public string VortestGewicht { get; }

        public string VortestBemerkung { get; }

        public string Untergruppe { get; }

        public string ElastoLeistungTest { get; }

        public string ElastoLeistungVortest { get; }

        /// <summary>
        /// Signed percent change of the current test against the previous one. It stays the
        /// placeholder unless both averages exist and the previous one is positive.
        /// </summary>
        public string ElastoLeistungDifferenz { get; }

        /// <summary>
        /// Zielwert figures come from the target person's first stored test and are shown only when
        /// positive.
        /// </summary>
        public string ElastoLeistungZielwert { get; }

        public string ElastoHoeheTest { get; }

        public string ElastoHoeheVortest { get; }

        public string ElastoHoeheDifferenz { get; }

        public string ElastoHoeheZielwert { get; }

        public string ElastoWegTest { get; }

        public string ElastoWegVortest { get; }

        public string StatoLeistungTest { get; }

        public string StatoLeistungVortest { get; }

        public string StatoLeistungDifferenz { get; }

        public string StatoLeistungZielwert { get; }

        public string StatoHoeheTest { get; }

        public string StatoHoeheVortest { get; }

        public string StatoHoeheDifferenz { get; }

        public string StatoHoeheZielwert { get; }

        public string StatoWegTest { get; }

        public string StatoWegVortest { get; }

        public string RechtsLeistungTest { get; }

        public string RechtsLeistungVortest { get; }

        public string RechtsLeistungDifferenz { get; }

        public string RechtsLeistungZielwert { get; }

        public string RechtsHoeheTest { get; }

        public string RechtsHoeheVortest { get; }

        public string RechtsHoeheDifferenz { get; }

        public string RechtsHoeheZielwert { get; }

        public string RechtsWegTest { get; }

        public string RechtsWegVortest { get; }

        public string LinksLeistungTest { get; }

        public string LinksLeistungVortest { get; }

        public string LinksLeistungDifferenz { get; }

        public string LinksLeistungZielwert { get; }

        public string LinksHoeheTest { get; }

        public string LinksHoeheVortest { get; }

        public string LinksHoeheDifferenz { get; }

        public string LinksHoeheZielwert { get; }

        public string LinksWegTest { get; }

        public string LinksWegVortest { get; }

        /// <summary>
        /// Unsigned left/right gap in percent of the larger side.
        /// </summary>
        public string DifferenzLeistungTest { get; }

        public string DifferenzLeistungVortest { get; }

        public string DifferenzHoeheTest { get; }

        public string DifferenzHoeheVortest { get; }


        /// <summary>
        /// Signed values; zero means the two-leg value is exactly half the sum of the single legs.
        /// </summary>
        public string DefizitTest { get; }

        public string DefizitVortest { get; }
        public string DefizitZielwert { get; }

        /// <summary>
        /// Signed percent by which the elasto index-3 average exceeds the stato one.
        /// </summary>
        public string PrestretchTest { get; }

        public string PrestretchVortest { get; }

        /// <summary>
        /// Chart items ordered by series (elasto, stato, left, right), and within each series
        /// oldest test first. An item equals 100 when its test holds that series' maximum.
        /// </summary>
        public IReadOnlyCollection<DataItem> Entwicklungsprofil { get; }

        /// <summary>
        /// One item per valid action of the current test, clamped to 0..100; empty when no such
        /// action exists.
        /// </summary>
        public IReadOnlyCollection<MyDataItem> KraftverteilungElasto { get; }

        public IReadOnlyCollection<MyDataItem> KraftverteilungStato { get; }


        /// <summary>
        /// All four predicates accept only actions flagged Gueltig, and each matches one
        /// ExecutionTypeEnum member. An invalid action is therefore excluded from every average,
        /// target lookup and chart above.
        /// </summary>
        private bool IsEinbeinigLinks(MldAction x)
        {
            return x.Gueltig ? x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks : false;
        }

        private bool IsEinbeinigRechts(MldAction x)
        {
            return x.Gueltig ? x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts : false;
        }

        private bool IsStatoDyn(MldAction x)
        {
            return x.Gueltig ? x.Ausfuehrung == MldAction.ExecutionTypeEnum.stato : false;
        }

        private bool IsElastoDyn(MldAction x)
        {
            return x.Gueltig ? x.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto : false;
               
        }
    }
}
