/*
 * Builds the read-only texts of an exercise info panel in one pass in the constructor: header,
 * name, a summary of when the exercise's template was last used before the given date, the load
 * range and the template's motor, device and execution details. Every value is fixed after
 * construction except HinzufügenhinweisAnzeigen.
 */
using DevExpress.Mvvm.Native;
using ObraNex.MAT.Models.Training;
using System;
using System.Linq;

namespace ObraNex.MAT.Models.Training
{
    class InfoÜbung
    {
        public InfoÜbung(DateTime date, UEbungModel ueb, int maximalpuls, AthletTermineModel athletTermineModel)
        {
            Überschrift = Strings.InfoÜbung_Header;
            Name = ueb.Name;
            Guid vorlID = ueb.VorlageID;
            // The last-usage lookup only considers units planned after this point, 300 days before
            // date at the first moment of that day.
            DateTime start = date.AddDays(-300).getFirstMomentOfDay();

            // Queries up to the start of the following day, then keeps only units planned strictly
            // before date. The count comes from the query, not from the filtered array.
            TrainingEinheitModel[] teContainingUebung = athletTermineModel.GetLastUsedTEUsingUebList(vorlID, date.Date+new TimeSpan(1,0,0,0), out int count)?.Where(x => x.PlanedDateTime < date).ToArray();

            if (count<1 || teContainingUebung == null || teContainingUebung.Length < 1)
                ZuletztVerwendet = Strings.InfoÜbung_NichtVerwendet;
            else
            {
                var lastUsage = teContainingUebung.Where(x => start < x.PlanedDateTime).MaxBy(x => x.PlanedDateTime);
                var lastUebung = lastUsage.getUebungenUsingVorlage(vorlID);
                if (lastUebung != null && lastUebung.Count > 0)
                    ZuletztVerwendet = string.Format(Strings.InfoÜbung_LetzteVerwendungMitInfo, count, lastUsage.PlanedDateTime, lastUebung.Last().getShortInfo(false).ShortText);
                else
                    ZuletztVerwendet = string.Format(Strings.InfoÜbung_LetzteVerwendung, count, lastUsage.PlanedDateTime);
            }

            UebungShortInfoContainer uebungShortInfo = ueb.getShortInfo(false);
            // Maximalpuls is set on the container before getShortText(0) is called on it for the
            // load range text.
            uebungShortInfo.Maximalpuls = maximalpuls;
            Belastungsbereich = string.Format(Strings.InfoÜbung_Belastungsbereich, ueb.Belastungsbereich.Name, uebungShortInfo.getShortText(0));
            Motorik = ueb.VorlageModel.Motorik;
            Gerät = ueb.VorlageModel.Gerät;
            Ausführung = ueb.VorlageModel.Ausfuehrung;
            // Spezifisch is null rather than empty when the template is not specific. Beschreibung
            // likewise stays null for an empty description, which makes BeschreibungAnzeigen
            // false.
            Spezifisch = ueb.VorlageModel.Vorlage.Spezifisch ? Strings.InfoÜbung_Spezifisch : null;
            if (!string.IsNullOrEmpty(ueb.Beschreibung1))
                Beschreibung = ueb.Beschreibung1;
        }

        public string Überschrift { get; }
        public string Name { get; }
        public string ZuletztVerwendet { get; }
        public string Belastungsbereich { get; }
        public string Motorik { get; }
        public string Gerät { get; }
        public string Ausführung { get; }
        public string Spezifisch { get; }
        public bool BeschreibungAnzeigen => string.IsNullOrWhiteSpace(Beschreibung) == false;
        public string Beschreibung { get; }
        public bool HinzufügenhinweisAnzeigen { get; set; }
    }
}
