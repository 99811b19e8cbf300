/*
 * Builds the data behind a loaded-jump test report from one athlete's test history. Callers set
 * AthletData, ReportTest and Results, then call updateReportData. It resets the header, summary
 * and list fields and, when both the test and the athlete are present, fills the header texts and
 * one JumpResultItem per jump kind, comparing the current test's best values with the previous
 * test's. It also builds two chart data sets. getEntwicklungsList and getEntwicklungsSeriesList
 * walk the athlete's tests, keep per test the highest value at one ArrayData index for each of
 * four jump kinds matched by IsComparable, and scale each kind by its maximum over all tests.
 */
using DevExpress.XtraCharts;
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Reports.ReportModels
{
    /// <summary>
    /// Holds the inputs and computed outputs of one report. The fields are plain backing stores,
    /// and only updateReportData derives values from them.
    /// </summary>
    public class LoadedJumpReportModel
    {
        /// <summary>
        /// Source of the athlete's person, test list and per-test action containers; every lookup
        /// in updateReportData and the profile builders goes through it.
        /// </summary>
        private MAT.Models.AthletDataModel _athletData;
        /// <summary>
        /// The test being reported; its Datum is the cut-off date for the profile lists and chart
        /// data.
        /// </summary>
        private ObraNex.Data.ORM.MldTest _reportTest;

        private JumpReportHeader _header;
        private JumpReportSummary _jumpSummary;
        /// <summary>
        /// Filled in a fixed order by updateReportData: Elasto100, Stato100, ElastoLoad, StatoLoad,
        /// or one NoData row when the test has no action container.
        /// </summary>
        private List<JumpResultItem> _jumpResultList;
        /// <summary>
        /// Profile entries for the first chart, capped and sorted by date; null when
        /// getEntwicklungsList rejects its input.
        /// </summary>
        private List<EntwicklungsprofileItem> _entwicklungProfilList;
        /// <summary>
        /// DevExpress line series built over all of the athlete's tests; null under the same
        /// conditions as the profile list.
        /// </summary>
        private List<Series> _entwicklumgsProfilSeriesList;

        public LoadedJumpReportModel()
        {
        }

        public MAT.Models.AthletDataModel AthletData { get => _athletData; set => _athletData = value; }
        public Data.ORM.MldTest ReportTest { get => _reportTest; set => _reportTest = value; }
        public JumpReportHeader Header { get => _header; set => _header = value; }
        public JumpReportSummary JumpSummary { get => _jumpSummary; set => _jumpSummary = value; }
        public List<JumpResultItem> JumpResultList { get => _jumpResultList; set => _jumpResultList = value; }
        public List<EntwicklungsprofileItem> EntwicklungProfilList { get => _entwicklungProfilList; set => _entwicklungProfilList = value; }
        public List<Series> EntwicklumgsProfilSeriesList { get => _entwicklumgsProfilSeriesList; set => _entwicklumgsProfilSeriesList = value; }
        /// <summary>
        /// Four DataItem rows per profile entry dated on or before the report test, one per jump
        /// kind, each value multiplied by a configured factor. An early return from
        /// updateReportData leaves this value from any earlier call untouched.
        /// </summary>
        public IReadOnlyList<DataItem> Diagrammdaten { get; private set; }
        /// <summary>
        /// DataItem-Liste für das Erstellen des Diagramms für die Wettkampfsimulation.
        /// </summary>
        public IReadOnlyList<DataItem> DiagrammdatenForIso { get; private set; }
        /// <summary>
        /// Logo bytes are only stored here and are not read by updateReportData.
        /// </summary>
        public byte[] HeaderLogo { get; set; }
        public byte[] FooterLogo { get; set; }
        public string Trainingsempfehlung { get; private set; }
        public string TrainingskapazitaetHeader { get; private set; }
        public string TrainingskapazitaetText { get; private set; }
        /// <summary>
        /// Must be assigned before updateReportData, which reads PerformanceResults and DosisResult
        /// from it without null checks.
        /// </summary>
        public MAT.Models.AthletResultModel Results { get; set; }
        public string LicenseStatus { get; set; }

        /// <summary>
        /// Recomputes every derived report value from AthletData, ReportTest and Results; call it
        /// again after changing any of them.
        /// </summary>
        public void updateReportData()
        {
            _header = new JumpReportHeader();
            _jumpResultList = new List<JumpResultItem>();
            _jumpSummary = new JumpReportSummary();
            _entwicklungProfilList = new List<EntwicklungsprofileItem>();
            _entwicklumgsProfilSeriesList = new List<Series>();

            // Returning here leaves the header and lists as new, empty objects, so the report
            // shows no values rather than stale ones.
            if (_reportTest == null || _athletData == null)
            {
                return;
            }

            #region Header
            _header.Title = Strings.LoadedJumpReportModel_Title;
            if (_athletData.AthletPerson != null)
            {
                // Builds "LastName, FirstName", for example "Muster, Anna"; a missing person falls
                // back to the empty-value text.
                _header.PersonName = _athletData.AthletPerson.LastName + ", " + _athletData.AthletPerson.FirstName;
            }
            else
            {
                _header.PersonName = Strings.LoadedJumpReportModel_EmptyValue;
            }
            _header.TestDate = _reportTest.DisplayDatum;

            // Weight goes through a format string, so its unit and decimal places come from the
            // resource text.
            _header.Weight = string.Format(Strings.LoadedJumpReportModel_Gewicht, _reportTest.Gewicht);

            _header.Comment = _reportTest.Protocol?.ShortComment;

            Trainingsempfehlung = _reportTest.Protocol?.UserText;
            // A null, empty or whitespace-only user text is replaced by the empty-value text, so
            // the report never prints a blank recommendation.
            if (string.IsNullOrWhiteSpace(Trainingsempfehlung))
                Trainingsempfehlung = Strings.LoadedJumpReportModel_EmptyValue;

            // Results, its PerformanceResults and DosisResult must be set before this call.
            // trainingskapazitaet is clamped to the range 0..2 before formatting, e.g. 5 prints as 2 and -1
            // prints as 0.
            TrainingskapazitaetHeader = string.Format(Strings.LoadedJumpReportModel_Trainingskapazität, Math.Max(0, Math.Min(2, Results.PerformanceResults.trainingskapazitaet)));
            TrainingskapazitaetText = Results.DosisResult.ProfessorText;

            // The earlier test fills the PreTest fields. Without one, all three fields get the
            // empty-value text so that the columns stay aligned.
            MldTest preTest = _athletData.getTestBefor(_reportTest);
            if (preTest != null)
            {
                _header.PreTest = preTest.DisplayDatum;
                _header.PreTestWeight = string.Format(Strings.LoadedJumpReportModel_Gewicht, preTest.Gewicht);
                _header.PreTestComment = preTest.Protocol?.ShortComment;
            }
            else
            {
                _header.PreTest = Strings.LoadedJumpReportModel_EmptyValue;
                _header.PreTestWeight = Strings.LoadedJumpReportModel_EmptyValue;
                _header.PreTestComment = Strings.LoadedJumpReportModel_EmptyValue;
            }

            #endregion Header

            #region Sprungergebnisse

            // Both containers are looked up by the executed test's ID. The previous one may be
            // null, and then each previous list below falls back to an empty list.
            MldTestActions actionContainer = _athletData.getTestAction(_reportTest.TestExecutedID);
            MldTestActions preActionContainer = _athletData.getPrevTestAction(_reportTest.TestExecutedID);
            List<EntwicklungsprofileItem> selectedTempList;

            if (actionContainer != null)
            {
                // Each row pairs the reference load of the container with the best values of the
                // current and the previous test. getBestOfList returns an empty list when its
                // input is too short, so a missing earlier test yields no comparison values.
                _jumpResultList.Add(new JumpResultItem(Strings.LoadedJumpReportModel_Elasto100, actionContainer.ElastominLoad, getBestOfList(actionContainer.getElastoSKOList(global::MAT.OutlineSettings.UncheckContext(95020))), getBestOfList(preActionContainer?.getElastoSKOList(global::MAT.OutlineSettings.UncheckContext(95028)) ?? new List<MldAction>())));
                _jumpResultList.Add(new JumpResultItem(Strings.LoadedJumpReportModel_Stato100, actionContainer.StatominLoad, getBestOfList(actionContainer.getStatoSKOList(global::MAT.OutlineSettings.UncheckContext(95040))), getBestOfList(preActionContainer?.getStatoSKOList(global::MAT.OutlineSettings.UncheckContext(95048)) ?? new List<MldAction>())));
                _jumpResultList.Add(new JumpResultItem(Strings.LoadedJumpReportModel_ElastoLoad, actionContainer.ElastomaxLoad, getBestOfList(actionContainer.getElastoMKOList(global::MAT.OutlineSettings.UncheckContext(95060))), getBestOfList(preActionContainer?.getElastoMKOList(global::MAT.OutlineSettings.UncheckContext(95068)) ?? new List<MldAction>())));
                _jumpResultList.Add(new JumpResultItem(Strings.LoadedJumpReportModel_StatoLoad, actionContainer.StatomaxLoad, getBestOfList(actionContainer.getStatoMKOList(global::MAT.OutlineSettings.UncheckContext(95080))), getBestOfList(preActionContainer?.getStatoMKOList(global::MAT.OutlineSettings.UncheckContext(95088)) ?? new List<MldAction>())));
            }
            else
            {
                // Placeholder row with zeros for both the current and the previous values, used
                // when the report test has no action container.
                _jumpResultList.Add(new JumpResultItem(Strings.LoadedJumpReportModel_NoData, global::MAT.OutlineSettings.UncheckContext(95100), new[] { 0.0, 0.0, 0.0 }, new[] { 0.0, 0.0, 0.0 }));
            }
            #endregion Sprungergebnisse

            #region Prognose Trainingszustand
            // The parameter index is a configured value; a null result skips the capping and
            // sorting below.
            _entwicklungProfilList = getEntwicklungsList(actionContainer, global::MAT.OutlineSettings.SelectWindow(95116));
            if (_entwicklungProfilList != null)
            {
                // When the list is longer than the configured limit, Take keeps the leading
                // entries in their current order and drops the rest.
                if (_entwicklungProfilList.Count > global::MAT.OutlineSettings.SelectWindow(95120))
                {
                    _entwicklungProfilList = new List<EntwicklungsprofileItem>(_entwicklungProfilList.Take(global::MAT.OutlineSettings.SelectWindow(95124)));
                }
                // Sorting by date ascending makes the chart points run from oldest to newest,
                // whatever order getEntwicklungsList returned.
                _entwicklungProfilList.Sort((x, y) => x.TestDate.CompareTo(y.TestDate));
            }

            _entwicklumgsProfilSeriesList = getEntwicklungsSeriesList(actionContainer, global::MAT.OutlineSettings.SelectWindow(95128)); // getEntwicklungsSeriesList
            // Only the date part is compared, so a test later on the same day as the report test
            // still counts; a null profile list yields an empty array.
            Diagrammdaten = (_entwicklungProfilList ?? new List<EntwicklungsprofileItem>())
                .Where(test => test.TestDate.Date <= _reportTest.Datum.Date)
                .SelectMany(test =>
                    new[]{
                        new DataItem(Strings.LoadedJumpReportModel_Elasto100, test.TestDate.ToShortDateString(), test.Elasto100 * global::MAT.OutlineSettings.UncheckContext(124621)),
                        new DataItem(Strings.LoadedJumpReportModel_Stato100, test.TestDate.ToShortDateString(), test.Stato100 * global::MAT.OutlineSettings.UncheckContext(124633)),
                        new DataItem(Strings.LoadedJumpReportModel_ElastoLoad, test.TestDate.ToShortDateString(), test.ElastoLoad * global::MAT.OutlineSettings.UncheckContext(124645)),
                        new DataItem(Strings.LoadedJumpReportModel_StatoLoad, test.TestDate.ToShortDateString(), test.StatoLoad * global::MAT.OutlineSettings.UncheckContext(124657)),
                    }
                ).ToArray();
            #endregion Prognose Trainingszustand

            #region Trainingsplanung

            // A second, independent profile with its own parameter index and limits.
            // getEntwicklungsList builds fresh items, so the normalisation above does not carry
            // over.
            selectedTempList = getEntwicklungsList(actionContainer, global::MAT.OutlineSettings.SelectWindow(95132));
            if (selectedTempList != null)
            {
                if (selectedTempList.Count > global::MAT.OutlineSettings.SelectWindow(95136))
                {
                    selectedTempList = new List<EntwicklungsprofileItem>(selectedTempList.Take(global::MAT.OutlineSettings.SelectWindow(95140)));
                }
                selectedTempList.Sort((x, y) => x.TestDate.CompareTo(y.TestDate));
            }
            // Same shape as Diagrammdaten but labelled with the ForIso series names and using its
            // own scaling factors.
            DiagrammdatenForIso = (selectedTempList ?? new List<EntwicklungsprofileItem>())
                .Where(test => test.TestDate.Date <= _reportTest.Datum.Date)
                .SelectMany(test =>
                        new[]{
                            // Leere Einträge in den Diagrammgenerierungsdaten wurden mit neuer Version der für die pdf-Generierung verwendeten Komponente nicht mehr genutzt.
                            // Ohne Inhalt waren die Schaubilder für Elasto100 und Elasto100_ForIso unvollständig
                            new DataItem(Strings.LoadedJumpReportModel_Elasto100_ForIso, test.TestDate.ToShortDateString(), test.Elasto100 * global::MAT.OutlineSettings.UncheckContext(124673)),
                            new DataItem(Strings.LoadedJumpReportModel_Stato100_ForIso, test.TestDate.ToShortDateString(), test.Stato100 * global::MAT.OutlineSettings.UncheckContext(124685)),
                            new DataItem(Strings.LoadedJumpReportModel_ElastoLoad_ForIso, test.TestDate.ToShortDateString(), test.ElastoLoad * global::MAT.OutlineSettings.UncheckContext(124697)),
                            new DataItem(Strings.LoadedJumpReportModel_StatoLoad_ForIso, test.TestDate.ToShortDateString(), test.StatoLoad * global::MAT.OutlineSettings.UncheckContext(124709)),
                        }
                    ).ToArray();
            #endregion
        }

        /// <summary>
        /// Returns, in this order, the highest P1_3_rel, Ppos_rel and smax among the valid actions,
        /// or an empty list for null input or fewer actions than the configured minimum. Each
        /// maximum starts at a configured value, so if no action exceeds it, that start value is
        /// returned. For example, P1_3_rel values 1.2 and 1.5 give 1.5 when the start value is
        /// lower.
        /// </summary>
        private List<double> getBestOfList(IReadOnlyCollection<MldAction> actionList)
        {
            List<double> temp = new List<double>();
            if (actionList == null || actionList.Count < global::MAT.OutlineSettings.SelectWindow(95144))
            {
                return temp;
            }

            double bestP13 = global::MAT.OutlineSettings.UncheckContext(95148), bestSKOp = global::MAT.OutlineSettings.UncheckContext(95156), bestSKOsmax = global::MAT.OutlineSettings.UncheckContext(95164);

            foreach (MldAction i in actionList)
            {
                // Null and invalid actions are skipped, but they still count toward the minimum
                // list length checked above.
                if (i != null && i.Gueltig)
                {
                    if (i.P1_3_rel > bestP13)
                    {
                        bestP13 = i.P1_3_rel;
                    }
                    if (i.Ppos_rel > bestSKOp)
                    {
                        bestSKOp = i.Ppos_rel;
                    }
                    if (i.smax > bestSKOsmax)
                    {
                        bestSKOsmax = i.smax;
                    }
                }
            }
            // Callers depend on this fixed order of the three values.
            temp.Add(bestP13);
            temp.Add(bestSKOp);
            temp.Add(bestSKOsmax);

            return temp;
        }

        /// <summary>
        /// Builds one profile entry per test dated up to the reference test, holding the best
        /// ArrayData[paramIndex] for each of the four jump kinds. Lists at or above a configured
        /// size are scaled by each kind's maximum, trimmed by a counter and reversed. Returns null
        /// for a missing reference, missing test actions or a rejected index.
        /// </summary>
        private List<EntwicklungsprofileItem> getEntwicklungsList(MldTestActions refTest, int paramIndex)
        {
            if (refTest == null || _athletData?.TestActions == null)
                return null;

            // An index inside the configured bounds is rejected with null; callers treat null as
            // "no profile".
            if (paramIndex < global::MAT.OutlineSettings.SelectWindow(95172) && paramIndex >= global::MAT.OutlineSettings.SelectWindow(95176))
            {
                return null;
            }


            List<EntwicklungsprofileItem> tempList = new List<EntwicklungsprofileItem>();
            // Compares full date and time against refTest.Test, which is dereferenced here and
            // must therefore be set.
            List<MldTestActions> relevantTestList = _athletData.TestActions.Where(x => x?.Test != null && x.Test.Datum <= refTest.Test.Datum).ToList();

            foreach (MldTestActions i in relevantTestList)
            {
                if (i != null && i.Test != null && i.ActionList != null)
                {
                    EntwicklungsprofileItem item = new EntwicklungsprofileItem();
                    // The time is dropped so that the entries sort and filter by calendar day.
                    item.TestDate = i.Test.Datum.Date;

                    foreach (MldAction j in i.ActionList)
                    {
                        if (j != null && j.Gueltig)
                        {
                            // An action counts for a kind when its execution type matches and its
                            // load percentage lies within the tolerance of the reference load. One
                            // action can feed two kinds when the min and max loads are close.
                            if (IsComparable(j, refTest.StatominLoad, MldAction.ExecutionTypeEnum.stato, global::MAT.OutlineSettings.UncheckContext(95184)))    //SKO_Stato100
                            {
                                // Keeps the highest value per kind. paramIndex must be a valid
                                // index into ArrayData, or this throws.
                                if (item.Stato100 < j.ArrayData[paramIndex])
                                {
                                    item.Stato100 = j.ArrayData[paramIndex];
                                }
                            }
                            if (IsComparable(j, refTest.ElastominLoad, MldAction.ExecutionTypeEnum.elasto, global::MAT.OutlineSettings.UncheckContext(95196)))     //SKO_Elasto100
                            {
                                if (item.Elasto100 < j.ArrayData[paramIndex])
                                {
                                    item.Elasto100 = j.ArrayData[paramIndex];
                                }
                            }
                            if (IsComparable(j, refTest.StatomaxLoad, MldAction.ExecutionTypeEnum.stato, global::MAT.OutlineSettings.UncheckContext(95208)))
                            {
                                if (item.StatoLoad < j.ArrayData[paramIndex])
                                {
                                    item.StatoLoad = j.ArrayData[paramIndex];
                                }
                            }
                            if (IsComparable(j, refTest.ElastomaxLoad, MldAction.ExecutionTypeEnum.elasto, global::MAT.OutlineSettings.UncheckContext(95220)))
                            {
                                if (item.ElastoLoad < j.ArrayData[paramIndex])
                                {
                                    item.ElastoLoad = j.ArrayData[paramIndex];
                                }
                            }
                        }
                    }
                    // The entry is added even if no action matched, so it keeps its initial values
                    // for each kind.
                    tempList.Add(item);
                }
            }

            // Short lists are returned unscaled and in their original order, not reversed.
            if (tempList.Count < global::MAT.OutlineSettings.SelectWindow(95228))
            {
                return tempList;
            }

            #region Normalize
            // The maxima are taken over every entry, so each kind is scaled relative to the
            // athlete's best test in the range.
            double max_s100 = global::MAT.OutlineSettings.UncheckContext(95232), max_e100 = global::MAT.OutlineSettings.UncheckContext(95240), max_sMax = global::MAT.OutlineSettings.UncheckContext(95248), max_eMax = global::MAT.OutlineSettings.UncheckContext(95256);
            foreach (EntwicklungsprofileItem i in tempList)
            {
                if (i.Stato100 > max_s100)
                {
                    max_s100 = i.Stato100;
                }
                if (i.Elasto100 > max_e100)
                {
                    max_e100 = i.Elasto100;
                }
                if (i.StatoLoad > max_sMax)
                {
                    max_sMax = i.StatoLoad;
                }
                if (i.ElastoLoad > max_eMax)
                {
                    max_eMax = i.ElastoLoad;
                }
            }

            List<EntwicklungsprofileItem> selectedList = new List<EntwicklungsprofileItem>();
            // Counter that stops the loop once it passes a configured limit; entries after that
            // point are neither scaled nor returned.
            int i2 = global::MAT.OutlineSettings.SelectWindow(95264);
            foreach (EntwicklungsprofileItem i in tempList)
            {
                // Division is skipped when the maximum equals the configured guard value. For
                // example, Stato100 values 40 and 50 give a maximum of 50 and become 0.8 and 1.0.
                if (max_s100 != global::MAT.OutlineSettings.UncheckContext(95268))
                {
                    i.Stato100 = i.Stato100 / max_s100;
                }
                if (max_e100 != global::MAT.OutlineSettings.UncheckContext(95276))
                {
                    i.Elasto100 = i.Elasto100 / max_e100;
                }
                if (max_sMax != global::MAT.OutlineSettings.UncheckContext(95284))
                {
                    i.StatoLoad = i.StatoLoad / max_sMax;
                }
                if (max_eMax != global::MAT.OutlineSettings.UncheckContext(95292))
                {
                    i.ElastoLoad = i.ElastoLoad / max_eMax;
                }

                // The items are scaled in place, so the objects in tempList and selectedList are
                // the same.
                selectedList.Add(i);
                i2 += global::MAT.OutlineSettings.SelectWindow(95300);
                if (i2 > global::MAT.OutlineSettings.SelectWindow(95304))
                {
                    break;
                }
            }
            // Reversing makes the last kept test come first; updateReportData sorts by date
            // afterwards anyway.
            selectedList.Reverse();

            #endregion
            return selectedList;
        }

        /// <summary>
        /// Works like getEntwicklungsList, but takes every test without a date cut-off, always
        /// scales and trims, and returns four DevExpress line series instead of the entries.
        /// </summary>
        private List<Series> getEntwicklungsSeriesList(MldTestActions refTest, int paramIndex)
        {
            if (refTest == null || _athletData?.TestActions == null)
                return null;

            if (paramIndex < global::MAT.OutlineSettings.SelectWindow(95308) && paramIndex >= global::MAT.OutlineSettings.SelectWindow(95312))
            {
                return null;
            }

            List<EntwicklungsprofileItem> tempList = new List<EntwicklungsprofileItem>();

            foreach (MldTestActions i in _athletData.TestActions)
            {
                if (i != null && i.Test != null && i.ActionList != null)
                {
                    EntwicklungsprofileItem item = new EntwicklungsprofileItem();
                    item.TestDate = i.Test.Datum.Date;

                    foreach (MldAction j in i.ActionList)
                    {
                        if (j != null && j.Gueltig)
                        {
                            if (IsComparable(j, refTest.StatominLoad, MldAction.ExecutionTypeEnum.stato, global::MAT.OutlineSettings.UncheckContext(95320)))    //SKO_Stato100
                            {
                                if (item.Stato100 < j.ArrayData[paramIndex])
                                {
                                    item.Stato100 = j.ArrayData[paramIndex];
                                }
                            }
                            if (IsComparable(j, refTest.ElastominLoad, MldAction.ExecutionTypeEnum.elasto, global::MAT.OutlineSettings.UncheckContext(95332)))     //SKO_Elasto100
                            {
                                if (item.Elasto100 < j.ArrayData[paramIndex])
                                {
                                    item.Elasto100 = j.ArrayData[paramIndex];
                                }
                            }
                            if (IsComparable(j, refTest.StatomaxLoad, MldAction.ExecutionTypeEnum.stato, global::MAT.OutlineSettings.UncheckContext(95344)))
                            {
                                if (item.StatoLoad < j.ArrayData[paramIndex])
                                {
                                    item.StatoLoad = j.ArrayData[paramIndex];
                                }
                            }
                            if (IsComparable(j, refTest.ElastomaxLoad, MldAction.ExecutionTypeEnum.elasto, global::MAT.OutlineSettings.UncheckContext(95356)))
                            {
                                if (item.ElastoLoad < j.ArrayData[paramIndex])
                                {
                                    item.ElastoLoad = j.ArrayData[paramIndex];
                                }
                            }
                        }
                    }
                    tempList.Add(item);
                }
            }

            #region Normalize
            double max_s100 = global::MAT.OutlineSettings.UncheckContext(95364), max_e100 = global::MAT.OutlineSettings.UncheckContext(95372), max_sMax = global::MAT.OutlineSettings.UncheckContext(95380), max_eMax = global::MAT.OutlineSettings.UncheckContext(95388);
            foreach (EntwicklungsprofileItem i in tempList)
            {
                if (i.Stato100 > max_s100)
                {
                    max_s100 = i.Stato100;
                }
                if (i.Elasto100 > max_e100)
                {
                    max_e100 = i.Elasto100;
                }
                if (i.StatoLoad > max_sMax)
                {
                    max_sMax = i.StatoLoad;
                }
                if (i.ElastoLoad > max_eMax)
                {
                    max_eMax = i.ElastoLoad;
                }
            }

            List<EntwicklungsprofileItem> selectedList = new List<EntwicklungsprofileItem>();
            int i2 = global::MAT.OutlineSettings.SelectWindow(95396);
            foreach (EntwicklungsprofileItem i in tempList)
            {
                if (max_s100 != global::MAT.OutlineSettings.UncheckContext(95400))
                {
                    i.Stato100 = i.Stato100 / max_s100;
                }
                if (max_e100 != global::MAT.OutlineSettings.UncheckContext(95408))
                {
                    i.Elasto100 = i.Elasto100 / max_e100;
                }
                if (max_sMax != global::MAT.OutlineSettings.UncheckContext(95416))
                {
                    i.StatoLoad = i.StatoLoad / max_sMax;
                }
                if (max_eMax != global::MAT.OutlineSettings.UncheckContext(95424))
                {
                    i.ElastoLoad = i.ElastoLoad / max_eMax;
                }

                selectedList.Add(i);
                i2 += global::MAT.OutlineSettings.SelectWindow(95432);
                if (i2 > global::MAT.OutlineSettings.SelectWindow(95436))
                {
                    break;
                }
            }
            selectedList.Reverse();
            #endregion

            List<Series> seriesList = new List<Series>();
            // Series order is Stato100, Elasto100, StatoLoad, ElastoLoad, which differs from the
            // order of the result rows.
            Series series1 = new Series(Strings.LoadedJumpReportModel_Stato100, ViewType.Line);
            Series series2 = new Series(Strings.LoadedJumpReportModel_Elasto100, ViewType.Line);
            Series series3 = new Series(Strings.LoadedJumpReportModel_StatoLoad, ViewType.Line);
            Series series4 = new Series(Strings.LoadedJumpReportModel_ElastoLoad, ViewType.Line);

            seriesList.Add(series1);
            seriesList.Add(series2);
            seriesList.Add(series3);
            seriesList.Add(series4);

            foreach (EntwicklungsprofileItem i in selectedList)
            {
                // Each point uses the test date as its argument and the scaled value as its single
                // value, so dates without data still plot at their initial value.
                series1.Points.Add(new SeriesPoint(i.TestDate, new double[] { i.Stato100 }));
                series2.Points.Add(new SeriesPoint(i.TestDate, new double[] { i.Elasto100 }));
                series3.Points.Add(new SeriesPoint(i.TestDate, new double[] { i.StatoLoad }));
                series4.Points.Add(new SeriesPoint(i.TestDate, new double[] { i.ElastoLoad }));
            }

            return seriesList;
        }

        /// <summary>
        /// Decides whether an action belongs to a jump kind. The execution type must match exactly
        /// and the absolute difference of load percentages must be strictly below the tolerance:
        /// 102 against 100 with tolerance 5 gives 2, which passes. Each outcome is a configured
        /// value compared with zero.
        /// </summary>
        private bool IsComparable(MldAction action, double last, MldAction.ExecutionTypeEnum ausfuehrung, double tolerance)
        {
            if (action == null)
            {
                return global::MAT.OutlineSettings.SelectWindow(95488) != 0;
            }

            if (action.Ausfuehrung == ausfuehrung)
            {
                if (Math.Abs(action.LastinProzent - last) < tolerance)
                {
                    return global::MAT.OutlineSettings.SelectWindow(95492) != 0;
                }
            }
            return global::MAT.OutlineSettings.SelectWindow(95496) != 0;
        }
    }
}
