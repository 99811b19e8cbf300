/*
 * Checks three report building blocks. DayListItemContainer picks a column layout for a day's
 * general appointments and fills their header, time and text slots. JumpResultItem formats a jump
 * result row and its percent comparison with a reference. ReportDialogService.CopyAndLoadImage
 * copies a logo into LogosPath and stores its file name through an ISettingsProvider. Settings is
 * an in-memory provider, so that last test needs no configuration store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Reports.ReportModels;
using ObraNex.MAT.Services;
using Xunit;

namespace ObraNex.MAT.Tests.Reports
{
    public class ReportModelTests
    {
        /// <summary>
        /// Every appointment time below is built as an offset from this day.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 6);

        /// <summary>
        /// Allgemein makes a general appointment whose description is its name followed by " text".
        /// Termin3Zeile1 is checked against that description.
        /// </summary>
        private static Termin Allgemein(string name, DateTime anfang, DateTime ende) =>
            new Termin { ID = Guid.NewGuid(), Name = name, Beschreibung = name + " text", Anfang = anfang, Ende = ende, TerminType = DayListItemContainer.TrtTerminType_HoTe };

        [Fact]
        public void DayOverviewKeepsGeneralAppointmentsInTheFourColumnLayout()
        {
            // The four appointments are a whole day, one that began the evening before and ends at
            // 9:00, a test with TerminType 3, and one from 14:00 to 15:30.
            var termine = new[]
            {
                Allgemein("ganztag", Day, Day.AddDays(1)),
                Allgemein("vortag", Day.AddDays(-1).AddHours(20), Day.AddHours(9)),
                new Termin { Name = "test", Anfang = Day.AddHours(10), Ende = Day.AddHours(11), TerminType = 3 },
                Allgemein("termin", Day.AddHours(14), Day.AddHours(15.5)),
            };

            var day = new DayListItemContainer(Day, termine, null);

            // The test appointment takes no slot. The three general ones select the first three
            // flags of the four-column layout, and the fourth flag and the other layouts stay off.
            Assert.Equal(new[] { false, true, true, true, false, false }, new[] { day.ShowTermin1von2, day.ShowTermin1von4, day.ShowTermin2von4, day.ShowTermin3von4, day.ShowTermin4von4, day.ShowTermin1von6 });
            Assert.Equal(new[] { "ganztag", "vortag", "termin" }, new[] { day.Termin1Header, day.Termin2Header, day.Termin3Header });
            // The whole-day appointment shows no start or end time.
            Assert.Equal(new[] { "", "" }, new[] { day.Termin1Anfang, day.Termin1Ende });
            // The appointment that began the day before shows a text in place of its start and
            // shows its end time.
            Assert.Equal(new[] { Strings.TRTUnclear_NotBeginningToday, Day.AddHours(9).ToString(Strings.TRTTimeString) }, new[] { day.Termin2Anfang, day.Termin2Ende });
            Assert.Equal(new[] { Day.AddHours(14).ToString(Strings.TRTTimeString), Day.AddHours(15.5).ToString(Strings.TRTTimeString), "termin text" }, new[] { day.Termin3Anfang, day.Termin3Ende, day.Termin3Zeile1 });
            // Only three general appointments exist, so the fourth slot stays empty.
            Assert.Null(day.Termin4Header);
        }

        [Fact]
        public void JumpResultRowComparesWithTheReferenceInPercent()
        {
            // The reference values give the percent changes here. P1/3 goes from 10 to 15, which
            // is +50 %. PPos goes from 10 to 40, which is +150 %. Smax has a reference of 0, so
            // its target shows the empty value while the reference itself is still printed.
            var item = new JumpResultItem("Elasto", 130, new[] { 15.0, 40.0, 7.0 }, new[] { 10.0, 10.0, 0.0 });

            Assert.Equal(100.0.ToString(Strings.LoadedJumpReportModel_Number_Format), item.LoadPercent);
            Assert.Equal(string.Format(Strings.LoadedJumpReportModel_SignedProzent, 50.0), item.P1_3_ZielWert);
            Assert.Equal(string.Format(Strings.LoadedJumpReportModel_SignedProzent, 150.0), item.PPosZielWert);
            Assert.Equal(Strings.LoadedJumpReportModel_EmptyValue, item.SmaxZielWert);
            Assert.NotEqual(Strings.LoadedJumpReportModel_EmptyValue, item.SmaxReference);
        }

        [Fact]
        public void JumpResultRowWithoutReferenceLeavesTheComparisonEmpty()
        {
            // With an empty reference array, every reference and target field shows the empty
            // value, while the athlete's own values are still printed.
            var item = new JumpResultItem("Stato", 50, new[] { 12.0, 30.0, 5.0 }, new double[0]);

            Assert.NotEqual(Strings.LoadedJumpReportModel_EmptyValue, item.P_1_3Athlet);
            Assert.All(new[] { item.P1_3_Referece, item.PPosReference, item.SmaxReference, item.P1_3_ZielWert, item.PPosZielWert, item.SmaxZielWert },
                x => Assert.Equal(Strings.LoadedJumpReportModel_EmptyValue, x));
        }

        private class Settings : ISettingsProvider
        {
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
            /// <summary>
            /// A missing key reads as null. The last test relies on this to show that nothing was
            /// stored.
            /// </summary>
            public string GetSettingsValue(string key) => Values.TryGetValue(key, out var v) ? v : null;
            public void SetSettingsValue(string key, string value) => Values[key] = value;
        }

        [Fact]
        public void LogoIsCopiedIntoTheLogoFolderAndNamedInTheSettings()
        {
            var settings = new Settings();
            // A GUID file name keeps parallel runs from colliding in the temp folder and in
            // LogosPath.
            string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            File.WriteAllBytes(source, new byte[] { 1, 2, 3 });
            try
            {
                // The call returns the copied bytes. The setting holds only the file name, not the
                // full source path.
                Assert.Equal(new byte[] { 1, 2, 3 }, ReportDialogService.CopyAndLoadImage(source, "HeaderLogo", settings));
                Assert.Equal(Path.GetFileName(source), settings.Values["HeaderLogo"]);
                Assert.True(File.Exists(Path.Combine(ReportDialogService.LogosPath, Path.GetFileName(source))));

                // A missing source gives null and leaves its setting unwritten.
                Assert.Null(ReportDialogService.CopyAndLoadImage(source + ".missing", "FooterLogo", settings));
                Assert.False(settings.Values.ContainsKey("FooterLogo"));
            }
            finally
            {
                // The finally block deletes both the temp source and its copy in LogosPath, even
                // when an assertion fails.
                File.Delete(source);
                File.Delete(Path.Combine(ReportDialogService.LogosPath, Path.GetFileName(source)));
            }
        }
    }
}
