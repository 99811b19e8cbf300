/*
 * Sends a training configuration through a temporary zip file and back. ExportService turns it
 * into an export object and writes it as a JSON entry, and ImportService reads it back and builds
 * a configuration for a given athlete. The configuration's Details blob is itself a zip holding
 * JSON. Zip and Unzip build and open that blob, so the first test can compare its content rather
 * than its bytes. The first test checks that the scalar fields and the details survive while
 * PersonID becomes the given athlete. The second test passes bytes that are not a zip and checks
 * that only Details is lost.
 */
using System;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.ViewModels;
using Xunit;

namespace ObraNex.MAT.Tests.ViewModels
{
    /// <summary>
    /// A training configuration goes through ExportService into a zip file and back through
    /// ImportService, as the export/import dialogs and the settings templates of the training setup
    /// do.
    /// </summary>
    public class TrainingConfigurationExportTests
    {
        /// <summary>
        /// Nearly every compared field gets a non-default value: fresh Guids, a true flag,
        /// fractional shares and a set date. A field that is dropped or mixed up on the way then
        /// changes the comparison. Each test passes its own Details bytes, valid or broken.
        /// </summary>
        private static TrainingsKonfigurationTab Konfiguration(byte[] details) => new TrainingsKonfigurationTab
        {
            PersonID = Guid.NewGuid(), ZielID = Guid.NewGuid(), AutoPlan = true, TrainingsTage = 3, MaxBereich = 4,
            EinschraenkungKnie = true, EinschraenkungRuecken = false, UebungsVarianz = 2, TrainingsLevel = 1, Werteinheiten = 3.5,
            Motorik = 7, KraftAnteil = 0.4, KAAnteil = 0.3, AusdauerAnteil = 0.2, AGTAnteil = 0.1, ExtraAnteil = 0.05,
            ExtraKatID = Guid.NewGuid(), VorschauRefPlan = Guid.NewGuid(), VorschauStartDate = new DateTime(2024, 5, 6), Details = details
        };

        private static byte[] Zip(string json)
        {
            using (var memory = new MemoryStream())
            {
                // The archive is disposed before ToArray because ZipArchive writes the zip's
                // central directory only on dispose; reading the stream inside this block would
                // give an incomplete archive.
                using (var archive = new ZipArchive(memory, ZipArchiveMode.Create))
                using (var writer = new StreamWriter(archive.CreateEntry("data.json").Open()))
                    writer.Write(json);
                // ToArray still works after the archive has closed the MemoryStream, which
                // ZipArchive does on dispose unless told to leave it open.
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Reads only the first entry, whatever its name, so the blob's JSON must be its first
        /// entry.
        /// </summary>
        private static string Unzip(byte[] data)
        {
            using (var archive = new ZipArchive(new MemoryStream(data)))
            using (var reader = new StreamReader(archive.Entries[0].Open()))
                return reader.ReadToEnd();
        }

        private static TrainingsKonfigurationTab ExportAndImport(TrainingsKonfigurationTab konfiguration, Guid athlete)
        {
            // A fresh Guid as the file name keeps calls from sharing a file; the finally block
            // removes it even when export or import throws.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            try
            {
                // Both usings end before the file is reopened, so the entry is flushed and the
                // file handle released before reading.
                using (var stream = File.Create(file))
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                    ExportService.WriteObjectToZipAsJson(archive, "configuration.json", ExportService.CreateExportTrainingConfiguration(konfiguration, null));

                // The return inside the usings disposes reader, archive and stream before finally
                // runs, so File.Delete finds the file closed.
                using (var stream = File.OpenRead(file))
                using (var archive = new ZipArchive(stream))
                using (var reader = new StreamReader(archive.GetEntry("configuration.json").Open()))
                    return ImportService.ReadExportTrainingConfiguration(athlete, JsonConvert.DeserializeObject<ExportTrainingConfiguration>(reader.ReadToEnd()));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ConfigurationAndDetailsSurviveTheFile()
        {
            // The empty inner array and the 0 in BelastungsstufenDays make the check cover empty
            // and zero values as well.
            var details = new KonfigurationsTabDetails
            {
                GeräteIDs = new[] { Guid.NewGuid() }, MotorikIDs = new[] { Guid.NewGuid(), Guid.NewGuid() },
                GeräteDaysList = new[] { new[] { Guid.NewGuid() } }, MotorikenDaysList = new[] { new Guid[0] },
                KategorienDaysList = new[] { new[] { Guid.NewGuid() } }, BelastungsstufenDays = new[] { 1, 0, 3 }
            };
            // The details are serialized and zipped the same way as the stored blob, under the
            // entry name data.json.
            var original = Konfiguration(Zip(JsonConvert.SerializeObject(details)));
            var athlete = Guid.NewGuid();

            var imported = ExportAndImport(original, athlete);

            // PersonID is replaced by the athlete passed to the import, not kept from the
            // original.
            Assert.Equal(athlete, imported.PersonID);
            Assert.Equal(Guid.Empty, imported.ReferenzPlanID);
            // Serializing two anonymous objects with the same property names compares all listed
            // fields in one string, exactly for doubles and the date. PersonID and Details are
            // left out because they are checked on their own.
            Assert.Equal(
                JsonConvert.SerializeObject(new { original.ZielID, original.AutoPlan, original.TrainingsTage, original.MaxBereich, original.EinschraenkungKnie, original.EinschraenkungRuecken, original.UebungsVarianz, original.TrainingsLevel, original.Werteinheiten, original.Motorik, original.KraftAnteil, original.KAAnteil, original.AusdauerAnteil, original.AGTAnteil, original.ExtraAnteil, original.ExtraKatID, original.VorschauRefPlan, original.VorschauStartDate }),
                JsonConvert.SerializeObject(new { imported.ZielID, imported.AutoPlan, imported.TrainingsTage, imported.MaxBereich, imported.EinschraenkungKnie, imported.EinschraenkungRuecken, imported.UebungsVarianz, imported.TrainingsLevel, imported.Werteinheiten, imported.Motorik, imported.KraftAnteil, imported.KAAnteil, imported.AusdauerAnteil, imported.AGTAnteil, imported.ExtraAnteil, imported.ExtraKatID, imported.VorschauRefPlan, imported.VorschauStartDate }));
            // The comparison uses the JSON inside the blob rather than the zip bytes, so it does
            // not depend on how the import rezips the details.
            Assert.Equal(JsonConvert.SerializeObject(details), JsonConvert.SerializeObject(JsonConvert.DeserializeObject<KonfigurationsTabDetails>(Unzip(imported.Details))));
        }

        [Fact]
        public void UnreadableDetailsAreDroppedAndTheRestIsKept()
        {
            // Three bytes that do not form a zip archive.
            var original = Konfiguration(new byte[] { 1, 2, 3 });

            // Only Details, ZielID and Werteinheiten are checked here. The import is expected to
            // drop the unreadable blob without failing.
            var imported = ExportAndImport(original, original.PersonID);

            Assert.Null(imported.Details);
            Assert.Equal(original.ZielID, imported.ZielID);
            Assert.Equal(original.Werteinheiten, imported.Werteinheiten);
        }
    }
}
