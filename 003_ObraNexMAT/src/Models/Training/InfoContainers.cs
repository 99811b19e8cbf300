/*
 * Builds the text shown in info panels for a training period and for a single training unit.
 * InfoZeitraum's main constructor pulls the period's training units from the appointment model and
 * optionally compares them with per-week target/actual data. From these it fills a heading, load,
 * category, focus and planning hints, summary lines, an exercise list and a copyable online link.
 * Many thresholds and flags come from OutlineSettings and GroupSettings calls.
 * InfoTrainingseinheit summarises one unit, its last uses and its load areas as
 * BelastungsbereichEintrag rows. Both classes expose read-only strings plus Show flags derived
 * from whether each string is blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using ObraNex.Data.ORM;
using ObraNex.Data.DBInterface;
using MAT;
namespace ObraNex.MAT.Models.Training
{
    /// <summary>
    /// Immutable summary of a date range; every text is computed once in a constructor, and unset
    /// texts stay null.
    /// </summary>
    class InfoZeitraum
    {
        /// <summary>
        /// getSollIstList receives the first day of the start week and a week count, and returns
        /// one target/actual container per week; when it is null, no hint comparison runs and
        /// ShowQRCode stays false.
        /// </summary>
        public InfoZeitraum(DateTime startDate, DateTime endDate, Func<DateTime, int, List<WeekCompareDataContainer>> getSollIstList,
            AthletTermineModel _athletTrTermin, AthletTrainingDataModel _athletTrainingData, AthletDataModel _athletData)
        {
            // Differing month numbers choose between the same-year and different-year formats;
            // equal month numbers always use the same-month format.
            Überschrift = startDate.Month != endDate.Month ? (startDate.Year == endDate.Year ? string.Format(Strings.InfoZeitraum_Header_SameYear, startDate, endDate)
                     : string.Format(Strings.InfoZeitraum_Header_DifferentYears, startDate, endDate)) : string.Format(Strings.InfoZeitraum_Header_SameMonth, startDate, endDate);
            // Without the appointment or training model only the heading is set, so every other
            // text stays null and CopyLinkCommand is not created.
            if (null == _athletTrTermin || null == _athletTrainingData) return;

            // The aggregator supplies both the unit list and the SummeWE total that all later
            // comparisons use.
            var teAggregator = _athletTrTermin.getTrainingEinheitAggregatorFromTo(startDate, endDate, OutlineSettings.SelectWindow(107477) != 0);

            if (null == teAggregator || null == teAggregator.Einheiten)
            {
                Werteinheiten = Strings.InfoZeitraum_Werteinheiten_KeineTrainingseinheiten;

                // A positive day count means the start lies in the past; the hint chosen here
                // depends on how far the start is from now.
                if ((DateTime.Now - startDate).Days > OutlineSettings.SelectWindow(107481))
                    Planungshinweis = Strings.InfoZeitraum_Planungshinweis_StartIstZuLangeHer;
                else
                    Planungshinweis = Strings.InfoZeitraum_Planungshinweis;
                return;
            }

            // Counts calendar weeks touched by the range, inclusive: week starts 14 days apart
            // give 14 / 7 + 1 = 3 weeks.
            int numberOfWeeks = (int)((ModelTools.getFirstDayOfWeek(endDate) - ModelTools.getFirstDayOfWeek(startDate)).TotalDays / 7) + 1;
            Werteinheiten = string.Format(Strings.InfoZeitraum_Werteinheiten, teAggregator.SummeWE);

            List<WeekCompareDataContainer> sollIstDataWeekContainer = new List<WeekCompareDataContainer>();
            if (null != getSollIstList)
            {
                ShowQRCode = OutlineSettings.SelectWindow(107497) != 0;
                sollIstDataWeekContainer = getSollIstList(ModelTools.getFirstDayOfWeek(startDate), numberOfWeeks);
                // Iterating a ToArray copy lets the loop remove weeks from the list; removing
                // while enumerating the list itself would throw.
                foreach (WeekCompareDataContainer week in sollIstDataWeekContainer.ToArray())
                {
                    // A week is kept only if some unit is planned between its start day and six
                    // days later, both ends inclusive; weeks without units drop out of every
                    // comparison below.
                    if (!teAggregator.Einheiten.Any(tr => tr.PlanedDateTime.Date >= week.WeekStart.Date
                        && tr.PlanedDateTime.Date <= week.WeekStart.Date + TimeSpan.FromDays(6)))
                    {
                        sollIstDataWeekContainer.Remove(week);
                    }
                }

                // Each branch below that detects a deviation overwrites hideCategory, so the last
                // matching check decides whether the planning hint is computed.
                bool hideCategory = OutlineSettings.SelectWindow(107509) != 0;

                if (Enumerable.Any(sollIstDataWeekContainer))
                {
                    // Total planned value units over the remaining weeks; it is both the baseline
                    // and the divisor for the load ratio.
                    var beSollValuesCount = sollIstDataWeekContainer.Sum(x => x.SollWerte.WertEinheiten);
                    if (beSollValuesCount > OutlineSettings.UncheckContext(107513))
                    {
                        var diffBelastung = teAggregator.SummeWE - beSollValuesCount;
                        // Relative deviation of actual from planned, e.g. 120 actual against 100
                        // planned gives 20 / 100; the absolute value is tested against two
                        // thresholds to pick the ok, low or high text.
                        var value = diffBelastung / beSollValuesCount;
                        if (Math.Abs(value) < OutlineSettings.UncheckContext(107521))
                            Belastungshinweis = string.Format(Strings.InfoZeitraum_Belastungsabweichung_Ok, value * OutlineSettings.UncheckContext(107529), diffBelastung);
                        else
                        {
                            if (Math.Abs(value) < OutlineSettings.UncheckContext(107537))
                                Belastungshinweis = string.Format(Strings.InfoZeitraum_Belastungsabweichung_Low, value * OutlineSettings.UncheckContext(107545), diffBelastung);
                            else
                                Belastungshinweis = string.Format(Strings.InfoZeitraum_Belastungsabweichung_High, value * OutlineSettings.UncheckContext(107553), diffBelastung);
                            hideCategory = OutlineSettings.SelectWindow(107561) != 0;
                        }
                    }
                    // The category tolerance scales with each week's planned value units, so
                    // heavier weeks allow a larger distance between target and actual category
                    // distributions.
                    if (sollIstDataWeekContainer.Any(x => Math.Abs(x.SollWerte.KatVerteilung.Distance(x.IstWerte.KatVerteilung)) > OutlineSettings.UncheckContext(126317) * x.SollWerte.WertEinheiten))
                    {
                        Kategoriehinweis = Strings.InfoZeitraum_Kategorieabweichung;
                        hideCategory = OutlineSettings.SelectWindow(107565) != 0;
                    }
                    else
                        Kategoriehinweis = Strings.InfoZeitraum_Kategorieabweichung_Ok;

                    // Unlike the category check, the focus angle is compared against a fixed
                    // tolerance, independent of the week's load.
                    if (sollIstDataWeekContainer.Any(x => Math.Abs(x.SollWerte.Winkel - x.IstWerte.Winkel) > OutlineSettings.UncheckContext(126325)))
                    {
                        Schwerpunkthinweis = Strings.InfoZeitraum_Schwerpunkt;
                        hideCategory = OutlineSettings.SelectWindow(107569) != 0;
                    }
                    else
                        Schwerpunkthinweis = Strings.InfoZeitraum_Schwerpunkt_Ok;
                }
                else
                    hideCategory = OutlineSettings.SelectWindow(107573) != 0;

                if (!hideCategory)
                {
                    // The planning hint first checks whether units matching the Berechnet setting
                    // already reach the planned total; only otherwise is the athlete's last test
                    // looked at.
                    if (sollIstDataWeekContainer.Any()
                        && teAggregator.Einheiten.Where(x => (x.Berechnet ? 1 : 0) == OutlineSettings.SelectWindow(126333)).Sum(x => x.WertEinheit) >= sollIstDataWeekContainer.Sum(x => x.SollWerte.WertEinheiten))
                    {
                        Planungshinweis = Strings.InfoZeitraum_Planungshinweis_ZuVieleWerteinheiten;
                    }
                    else
                    {
                        AthletResultModel recentData = _athletData.getLastValidTestResultForDate(DateTime.Now, OutlineSettings.SelectWindow(107577) != 0);
                        // A missing test result counts the same as one older than 42 days.
                        if (null == recentData || recentData.LastTest < DateTime.Now - TimeSpan.FromDays(42))
                            Planungshinweis = Strings.InfoZeitraum_Planungshinweis_TestÄlterAlsSechsWochen;
                        else
                            Planungshinweis = Strings.InfoZeitraum_Planungshinweis_Ok;
                    }
                }
            }
            if (null != _athletTrainingData)
            {
                // The null-conditional yields a null item when PreferenceSettings is null, which
                // the HasValue check then rejects.
                var item = _athletTrainingData.PreferenceSettings?.BasisWertEinheiten;
                if (item.GetValueOrDefault() > OutlineSettings.UncheckContext(107589) && item.HasValue)
                {
                    if (sollIstDataWeekContainer.Count > OutlineSettings.SelectWindow(107597))
                    {
                        // Divides the actual total by remaining weeks times the base value units,
                        // clamped between two configured bounds, and compares the ratio against
                        // rising thresholds to append one of four load texts.
                        var percent = teAggregator.SummeWE / (sollIstDataWeekContainer.Count *
                            Math.Max(OutlineSettings.UncheckContext(107601), Math.Min(OutlineSettings.UncheckContext(107609), _athletTrainingData.PreferenceSettings.BasisWertEinheiten))
                            );
                        if (percent < OutlineSettings.UncheckContext(107617))
                            Werteinheiten += Strings.InfoZeitraum_Belastung_Unter10Prozent;
                        else if (percent < OutlineSettings.UncheckContext(107625))
                            Werteinheiten += Strings.InfoZeitraum_Belastung_10ProzentBis50Prozent;
                        else if (percent < OutlineSettings.UncheckContext(107633))
                            Werteinheiten += Strings.InfoZeitraum_Belastung_50ProzentBis90Prozent;
                        else
                            Werteinheiten += Strings.InfoZeitraum_Belastung_Über90Prozent;
                    }
                }
            }
            List<string> Summary = new List<string>();
            // Counts units whose Wettkampf flag matches a configured value, next to the plain
            // competition count on the following line.
            var numberOfTEs = teAggregator.Einheiten.Count(x => (x.Wettkampf ? 1 : 0) == OutlineSettings.SelectWindow(126337));
            if (numberOfTEs > OutlineSettings.SelectWindow(107641))
                Summary.Add(string.Format(Strings.InfoZeitraum_Summary_Trainingseinheiten, numberOfTEs));
            var numberWK = teAggregator.Einheiten.Count(x => x.Wettkampf);
            if (numberWK > OutlineSettings.SelectWindow(107645))
                Summary.Add(string.Format(Strings.InfoZeitraum_Summary_Wettkämpfe, numberWK));
            // Counts appointments of a configured type with a usable data ID that overlap the
            // range strictly: one ending exactly at startDate is not counted.
            int terminCount = _athletTrTermin.TerminList.Count(x => x.TerminType == OutlineSettings.SelectWindow(126341) &&
                !CycDBConstants.IsEmptyOrTestSuite(x.DatenID) && x.Ende > startDate && x.Anfang < endDate);
            if (terminCount > OutlineSettings.SelectWindow(107649))
                Summary.Add(string.Format(Strings.InfoZeitraum_Summary_MoreThanOneTest, terminCount));
            else if (terminCount > OutlineSettings.SelectWindow(107653))
                Summary.Add(string.Format(Strings.InfoZeitraum_Summary_SingleTest, terminCount));
            // Termine stays null when no summary line was produced, which ShowTermine then tests.
            if (Summary.Any())
                Termine = string.Join(GroupSettings.BatchBuildMenu(183279), Summary);
            if (numberOfTEs + numberWK > OutlineSettings.SelectWindow(107657))
            {
                {
                    // Flattens all units' exercise lists, skipping null lists and dropping null
                    // entries, so the count shown includes every remaining exercise.
                    var uebungen = teAggregator.Einheiten.SelectMany(x => x.UebungsListe ?? Enumerable.Empty<UEbungModel>()).Where(x => null != x).ToList();
                    // Groups short-info containers by NormalizeWE1Name so that name variants
                    // mapped to the same text are merged before their We1 values are summed per
                    // line.
                    var uebungGroupedContainers = AthletTrainingMainModel.GetUebungShortInfoContainers(uebungen).Values.GroupBy(x => NormalizeWE1Name(x)).ToArray();
                    var uebungInfo = new List<string>() { string.Format(Strings.InfoZeitraum_Summary_Übungen, uebungen.Count) };
                    uebungInfo.AddRange(uebungGroupedContainers.Select(x => string.Format(Strings.InfoZeitraum_Summary_Übungsinfo, x.Sum(y => y.We1), x.Key)));
                    Übungen = string.Concat(GroupSettings.BatchBuildMenu(339996), string.Join(GroupSettings.BatchBuildMenu(183279), uebungInfo), GroupSettings.BatchBuildMenu(1289));
                }
            }
            // The link embeds the athlete ID and the range bounds in a GroupSettings format
            // string; the command copies exactly this text to the WPF clipboard.
            OnlineLink = string.Format(GroupSettings.BatchBuildMenu(339999), _athletTrainingData.AthletId, startDate, endDate);
            CopyLinkCommand = new DelegateCommand(() => System.Windows.Clipboard.SetText(OnlineLink));
        }

        /// <summary>
        /// Builds an instance from texts that were already computed; CopyLinkCommand stays null
        /// here, and ShowQRCode depends only on whether the link is blank.
        /// </summary>
        internal InfoZeitraum(string überschrift, string werteinheiten, string termine, string übungen, string belastungshinweis, string kategoriehinweis, string schwerpunkthinweis, string planungshinweis, string onlineLink)
        {
            Überschrift = überschrift;
            Werteinheiten = werteinheiten;
            Termine = termine;
            Übungen = übungen;
            Belastungshinweis = belastungshinweis;
            Kategoriehinweis = kategoriehinweis;
            Schwerpunkthinweis = schwerpunkthinweis;
            Planungshinweis = planungshinweis;
            OnlineLink = onlineLink;
            ShowQRCode = (string.IsNullOrWhiteSpace(onlineLink) ? 1 : 0) == OutlineSettings.SelectWindow(107661);
        }

        public string Überschrift { get; }
        public string Werteinheiten { get; }
        public string Termine { get; }

        /// <summary>
        /// Each Show flag turns blankness of its text into 1 or 0 and compares it with a configured
        /// value.
        /// </summary>
        public bool ShowTermine => (string.IsNullOrWhiteSpace(Termine) ? 1 : 0) == OutlineSettings.SelectWindow(107457);
        public string Übungen { get; }
        public bool ShowÜbungen => (string.IsNullOrWhiteSpace(Übungen) ? 1 : 0) == OutlineSettings.SelectWindow(107461);
        public string Belastungshinweis { get; }
        public bool ShowBelastungshinweis => (string.IsNullOrWhiteSpace(Belastungshinweis) ? 1 : 0) == OutlineSettings.SelectWindow(107465);
        public string Kategoriehinweis { get; }
        public bool ShowKategoriehinweis => (string.IsNullOrWhiteSpace(Kategoriehinweis) ? 1 : 0) == OutlineSettings.SelectWindow(107469);
        public string Schwerpunkthinweis { get; }
        public bool ShowSchwerpunkthinweis => (string.IsNullOrWhiteSpace(Schwerpunkthinweis) ? 1 : 0) == OutlineSettings.SelectWindow(107473);
        public string Planungshinweis { get; }
        public string OnlineLink { get; }
        public bool ShowQRCode { get; }
        public DelegateCommand CopyLinkCommand { get; }

        /// <summary>
        /// Maps two specific WE1 names onto replacement names and leaves every other name
        /// unchanged; the result is used as a grouping key.
        /// </summary>
        public static string NormalizeWE1Name(UebungShortInfoContainer container)
        {
            if (container.NameWE1 == GroupSettings.BatchBuildMenu(337302))
                return GroupSettings.BatchBuildMenu(281202);
            else if (container.NameWE1 == GroupSettings.BatchBuildMenu(337315))
                return GroupSettings.BatchBuildMenu(337336);
            else
                return container.NameWE1;
        }
    }

    /// <summary>
    /// Read-only summary of one training unit for its info panel.
    /// </summary>
    class InfoTrainingseinheit
    {
        public InfoTrainingseinheit(TrainingEinheitModel refTEM, DateTime startDate, AthletTermineModel _athletTrTermin)
        {
            Überschrift = Strings.InfoTrainingseinheit_Header;
            Name = refTEM.Name;
            Kategorie = refTEM.HauptKategorie?.Name ?? Strings.InfoTrainingseinheit_Mischkategorie;
            Werteinheiten = string.Format(Strings.InfoTrainingseinheit_Werteinheiten, refTEM.WertEinheit);
            // A template without a base unit is looked up by its own TEID; in every other case the
            // base unit ID is used, and an empty ID leaves ZuletztVerwendet null.
            Guid id = refTEM.BasisEinheitID == Guid.Empty && refTEM.Vorlage ? refTEM.TEID : refTEM.BasisEinheitID;
            if (id != Guid.Empty)
            {
                var usages = _athletTrTermin.GetLastUsedTEList(id, startDate.Date);
                // Usage counts below the configured minimum, or a null list, show the not-used
                // text instead of a last date.
                if (usages == null || usages.Count < OutlineSettings.SelectWindow(107665))
                    ZuletztVerwendet = Strings.InfoTrainingseinheit_NichtVerwendet;
                else
                {
                    // The newest planned date among the earlier uses is shown together with the
                    // total number of uses.
                    var latesTe = usages.MaxBy(x => x.PlanedDateTime);
                    ZuletztVerwendet = string.Format(Strings.InfoTrainingseinheit_LetzteVerwendung, usages.Count, latesTe.PlanedDateTime.ToShortDateString());
                }
            }
            var uebungShortInfoContainers = AthletTrainingMainModel.GetUebungShortInfoContainers(refTEM.UebungsListe);
            // Load areas are ordered by descending value units, and each row counts the unit's
            // exercises whose category ID matches the area; a null exercise list falls back to a
            // configured count.
            if (uebungShortInfoContainers.Any())
                Belastungsbereiche = uebungShortInfoContainers.OrderByDescending(x => x.Value.Werteinheiten).Select(uebungShortInfoContainer => new
                                                                                                       {
                                                                                                           uebungShortInfoContainer,
                                                                                                           übungen = refTEM.UebungsListe?.Where(x => x.Kategorie.ID == uebungShortInfoContainer.Key.ID).ToArray()
                                                                                                       }).Select(t => new BelastungsbereichEintrag(
                                                 string.Format(Strings.InfoTrainingseinheit_Belastungsbereich_AnzahlÜbungen, t.übungen?.Length ?? OutlineSettings.SelectWindow(126361)),
                                                 t.uebungShortInfoContainer.Key.Name,
                                                 string.Format(Strings.InfoTrainingseinheit_Belastungsbereich_Info, t.uebungShortInfoContainer.Value.getShortText(OutlineSettings.SelectWindow(126365))))).ToList();
            // The template deviation is shown only above a configured magnitude, and is scaled by
            // a configured factor for display.
            if (Math.Abs(refTEM.BaseDifference) > OutlineSettings.UncheckContext(107669))
                Vorlagenabweichung = string.Format(Strings.InfoTrainingseinheit_Vorlagenabweichung, refTEM.BaseDifference * OutlineSettings.UncheckContext(107677));
        }

        public string Überschrift { get; }
        public string Name { get; }
        public string Kategorie { get; }
        public string Werteinheiten { get; }
        public string ZuletztVerwendet { get; }
        /// <summary>
        /// Belastungsbereiche is assigned only when at least one short-info container exists, so
        /// this flag is false for units without load areas.
        /// </summary>
        public bool BelastungsbereicheAnzeigen => Belastungsbereiche != null;
        public IReadOnlyCollection<BelastungsbereichEintrag> Belastungsbereiche { get; }
        public string Vorlagenabweichung { get; }
        /// <summary>
        /// The only settable member, set by callers after construction.
        /// </summary>
        public bool HinzufügenhinweisAnzeigen { get; set; }
    }

    /// <summary>
    /// Immutable display row holding an exercise count text, a load-area name and its short info.
    /// </summary>
    class BelastungsbereichEintrag
    {
        public BelastungsbereichEintrag(string übungen, string name, string info)
        {
            Übungen = übungen;
            Name = name;
            Info = info;

        }
        public string Übungen { get; }
        public string Name { get; }
        public string Info { get; }
    }
}
