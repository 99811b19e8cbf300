/*
 * Builds the data for an athlete report that totals the exercises in a date range, first by
 * category and load zone (Belastungsbereich), then by exercise template. The constructor does all
 * the work. It creates one line per category and zone from the shared category data and adds each
 * exercise of the period to its matching line. It then drops categories that have no exercises and
 * groups the remaining lines under head lines that hold their siblings in Lines. A second pass
 * builds the same kind of grouped lines per template, and both passes use TransferInfoIntoLine to
 * fill the two info columns.
 */
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace ObraNex.MAT.Reports.ReportModels
{
    public class SubkategorienReportModel
    {
        public SubkategorienReportModel(AthletTrainingMainModel athletTrainingMainModel,
                                        DateTime startDate,
                                        DateTime endDate,
                                        byte[] headerLogo,
                                        byte[] footerLogo,
                                        string licenseStatus)
        {
            HeaderLogo = headerLogo;
            FooterLogo = footerLogo;
            LicenseStatus = licenseStatus;

            Name = athletTrainingMainModel.AthletData.AthletPerson.LastName + ", " + athletTrainingMainModel.AthletData.AthletPerson.FirstName;
            // Week numbers come from the current culture's calendar using the FirstFourDayWeek
            // rule with Monday as the first day. The format string receives, in order, the start
            // date, its week, the end date and its week.
            Datum = string.Format(Strings.WeekSummaryReportViewModelPaperHeade2r, startDate, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(startDate, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday), endDate, CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(endDate, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday));

            // Creates one line for every zone of every category, sorted by category name and then
            // BereichID. Each category's lines are therefore adjacent, and the later GroupBy lists
            // its zones in ID order.
            var lines = athletTrainingMainModel.CommonDataModel.KategorieContainerDict.Values.SelectMany(kat => kat.BelastungsbereichList.Select(sub => new SubkategorienReportLine(ViewModels.ColorExtensions.Mix(Color.FromArgb(kat.Kategorie.Farbe), Color.White, 1 / 3.0f),
                                                                                                                                           kat.Kategorie.Name,
                                                                                                                                           sub.Name,
                                                                                                                                           sub.BereichID))).OrderBy(x => x.Kategorie).ThenBy(x => x.BereichID).ToList();

            // A null training unit adds no exercises because of the ?. and ?? operators.
            var übungen = (from event_ in athletTrainingMainModel.AthletTrTermin.getTrainingEinheitModelListFromTo(startDate, endDate, true)
                           from übung in event_?.UebungsListe ?? Enumerable.Empty<UEbungModel>()
                           select übung).ToArray();

            var activeKategorien = new HashSet<string>();

            foreach (var übung in übungen)
            {
                // Matching is by category and zone name, not by ID. An exercise whose pair has no
                // line is skipped and does not mark its category active.
                var line = lines.FirstOrDefault(x => x.Kategorie == übung.Kategorie.Name && x.Belastungsbereich == übung.Belastungsbereich.Name);

                if (line != null)
                {
                    // Example: two exercises in one zone with Werteinheit 2 and 3 and first-column
                    // values 10 and 5 give Übungen 2, Werteinheit 5 and Spalte1Wert 15.
                    line.Übungen++;
                    line.Werteinheit += übung.Werteinheit;

                    TransferInfoIntoLine(
                        übung.getShortInfo(true).Spalten,
                        line);

                    activeKategorien.Add(übung.Kategorie.Name);
                }
            }

            // Removes only categories in which no zone received an exercise. Empty zones of an
            // active category stay and show zero.
            lines.RemoveAll(x => activeKategorien.Contains(x.Kategorie) == false);

            if (lines.Any())
            {
                Groups = lines.GroupBy(x => x.Kategorie).Select(x =>
                {
                    // An active category always has a line with exercises, so First succeeds. The
                    // head line is also in its own Lines, so the sums below count each line once.
                    var l = x.First(y => y.Übungen > 0);

                    l.Lines = x.ToList();

                    return l;
                }).ToList();

                SummeWerteinheit = Groups.Sum(x => x.Lines.Sum(y => y.Werteinheit));
                SummeÜbungen = Groups.Sum(x => x.Lines.Sum(y => y.Übungen));
            }
            else
            {
                // Shown when nothing matched. In that case SummeWerteinheit and SummeÜbungen stay
                // 0.
                Groups = new List<SubkategorienReportLine> { new SubkategorienReportLine(Color.White, Strings.SubkategorienReportModel_KeinTraining, string.Empty, 0) };
            }

            Übungen = übungen.GroupBy(x => x.VorlageID).Select(vorlage =>
            {
                // Sums the columns by name across the template's exercises. For example,
                // (Reps,10),(Sets,3) and (Reps,5) give (Reps,15),(Sets,3), in order of first
                // appearance.
                var spalten = vorlage.Where(x => x != null)
                                     .SelectMany(übung => übung.getShortInfo(true).Spalten)
                                     .GroupBy(x => x.Item1)
                                     .Select(x => (x.Key, x.Sum(y => y.Item2)))
                                     .ToArray();

                var kategorie = vorlage.First().Kategorie;

                // Template lines are not tied to a zone, so they use BereichID 0.
                var line = new SubkategorienReportLine(
                    Color.FromArgb(kategorie.Farbe).Mix(Color.White, 1 / 3.0f),
                    kategorie.Name,
                    vorlage.First().VorlageModel.Vorlage.Name,
                    0)
                {
                    Übungen = vorlage.Count(),
                    Werteinheit = vorlage.Sum(x => x.Werteinheit)
                };

                TransferInfoIntoLine(spalten, line);

                return line;
            }).GroupBy(x => x.Kategorie).Select(x =>
            {
                // Every template line counts at least one exercise, so the head is the category's
                // first template line.
                var l = x.First(y => y.Übungen > 0);

                l.Lines = x.ToList();

                return l;
            }).ToList();
        }

        public byte[] HeaderLogo { get; }

        public byte[] FooterLogo { get; }

        public string LicenseStatus { get; }

        public string Name { get; }

        public string Datum { get; }

        public List<SubkategorienReportLine> Groups { get; }

        public List<SubkategorienReportLine> Übungen { get; }

        public double SummeWerteinheit { get; }

        public int SummeÜbungen { get; }

        /// <summary>
        /// Only the first two columns are used, and a missing column gets the Strings.Keine label.
        /// Each call overwrites the name but adds to the value, so accumulated totals assume the
        /// exercises report the same column in the same position.
        /// </summary>
        private static void TransferInfoIntoLine(IReadOnlyList<(string, double)> spalten, SubkategorienReportLine line)
        {
            if (spalten.Count > 0)
            {
                line.Spalte1Name = spalten[0].Item1;
                line.Spalte1Wert += spalten[0].Item2;
            }
            else
            {
                line.Spalte1Name = Strings.Keine;
            }

            if (spalten.Count > 1)
            {
                line.Spalte2Name = spalten[1].Item1;
                line.Spalte2Wert += spalten[1].Item2;
            }
            else
            {
                line.Spalte2Name = Strings.Keine;
            }
        }
    }

    /// <summary>
    /// A single report row. The report model sets Lines only on group head rows.
    /// </summary>
    public class SubkategorienReportLine
    {
        public SubkategorienReportLine(Color color, string kategorie, string belastungsbereich, int bereichID)
        {
            Color = color;
            Kategorie = kategorie;
            Belastungsbereich = belastungsbereich;
            BereichID = bereichID;
        }

        public Color Color { get; }

        public string Kategorie { get; }

        public string Belastungsbereich { get; }

        public int BereichID { get; }

        public double Werteinheit { get; set; }

        public int Übungen { get; set; }

        public string Spalte1Name { get; set; }

        public double Spalte1Wert { get; set; }

        public string Spalte2Name { get; set; }

        public double Spalte2Wert { get; set; }

        public List<SubkategorienReportLine> Lines { get; set; }
    }
}
