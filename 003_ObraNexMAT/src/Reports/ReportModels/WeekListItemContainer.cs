/*
 * Builds the report model for one athlete's week, with the constructor doing all the work. It
 * fetches the week's appointments once and creates one day container per day. Each training-unit
 * appointment's description is then attached to the day it starts on and to a flat list, and
 * finally each day's summary text is written from its units. Day containers must exist first,
 * because getDayForTermin finds them in DayList by day offset, and summaries come last because
 * they read TeList.
 */
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Reports.ReportModels
{
    public class WeekListItemContainer
    {
        private readonly AthletTrainingMainModel _trainingMainModel;
        public WeekListItemContainer(DateTime date, AthletTrainingMainModel trainingMainModel)
        {
            _trainingMainModel = trainingMainModel;
            From = date;
            // To comes from the getLastMomentOfWeek extension and bounds both the appointment
            // query and the day loop.
            To = date.getLastMomentOfWeek();
            // The athlete name is read before the null check on trainingMainModel below, so a null
            // model gives a name without first and last name and an empty week.
            Name = trainingMainModel?.AthletData.AthletPerson.LastName + ", " + trainingMainModel?.AthletData.AthletPerson.FirstName;
            // Week number counts weeks starting Monday, with week 1 being the first week with four
            // days in the new year (CalendarWeekRule.FirstFourDayWeek), as in the other week views.
            // Monday to Wednesday count as the Thursday of their week, so a week at the end of
            // December that belongs to the new year is week 1 rather than 53.
            Datum = string.Format("{0} (KW: {1})", From, System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(From.DayOfWeek >= DayOfWeek.Monday && From.DayOfWeek <= DayOfWeek.Wednesday ? From.AddDays(3) : From, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday));
            DayList = new List<DayListItemContainer>();
            TrainingEinheitList = new List<TEDescriptionContainer>();

            // Without a model or appointments the week keeps empty lists, so ShowDetails is false.
            if (trainingMainModel == null || trainingMainModel.AthletTrTermin == null)
                return;

            var toTM = trainingMainModel.AthletTrTermin.findTermineFromTo(From, To);

            // Days run from From up to but not including To, one container per day, and DayNumber
            // is the offset from From starting at 0.
            for (var index = From; index < To; index = index.AddDays(1))
            {
                var i = index;
                // Each day gets the appointments that span it, meaning they start on or before
                // that date and end after its midnight. For example, an appointment from Monday
                // 18:00 to Wednesday 09:00 appears on Monday, Tuesday and Wednesday.
                var dayListItemContainer =
                    new DayListItemContainer(index, toTM.Where(x => x.Anfang.Date <= i.Date && x.Ende > i.Date).OrderBy(x => x.Anfang).ToArray(), _trainingMainModel)
                    {
                        DayName = index.ToShortDateString(),
                        DayNumber = (index - From).Days,
                        DayDesription = Strings.TrainingReportModel_DayDescription_Default,
                        TeList = new List<TEDescriptionContainer>()
                    };

                DayList.Add(dayListItemContainer);
            }

            if (toTM.Count == 0)
                return;

            // Ordering by start keeps each TeList and TrainingEinheitList in time order. A unit is
            // attached only to the day it starts on, even when it spans several days.
            foreach (var termin in toTM.Where(x => x != null).OrderBy(x => x.Anfang))
            {
                var dayForTermin = getDayForTermin(termin);

                if (dayForTermin == null)
                    continue;

                // Only training-unit appointments produce descriptions; other types appear only in
                // the day containers' appointment arrays.
                if (termin.TerminType != AthletTrainingMainModel.TERMTYP_TRAININGSEINHEIT)
                    continue;

                var trainingEinheitModel = trainingMainModel.AthletTrTermin.TerminToTEM(termin);
                // Maximalpuls falls back to 0 when training data or preference settings are
                // missing.
                var teDescriptionContainer = this.getTEContainerFromTEM(trainingEinheitModel,
                    trainingMainModel.AthletTrainingData?.PreferenceSettings?.Maximalpuls ?? 0);

                if (teDescriptionContainer == null)
                    continue;

                teDescriptionContainer.Name = this.Name;
                teDescriptionContainer.Datum = this.Datum;

                dayForTermin.TeList.Add(teDescriptionContainer);
                TrainingEinheitList.Add(teDescriptionContainer);
            }

            foreach (var dayListItemContainer in DayList)
            {
                if (dayListItemContainer?.TeList == null)
                    continue;

                if (dayListItemContainer.TeList.Count <= 0)
                    continue;

                // Only units with a model add to the sum. For example, units worth 1.5 and 2 give
                // 3.5 and select the text with count 2 and 3.5, while a sum of 0 selects the text
                // with the count alone.
                var werteinheiten = 0d;
                foreach (var teDescriptionContainer in dayListItemContainer.TeList)
                {
                    if (teDescriptionContainer?.TEModel != null)
                        werteinheiten += teDescriptionContainer.TEModel.WertEinheit;
                }

                if (werteinheiten > 0)
                    dayListItemContainer.DayDesription =
                        string.Format(Strings.TrainingReportModel_DayDescription_MitWerteinheiten, dayListItemContainer.TeList.Count, werteinheiten);
                else
                    dayListItemContainer.DayDesription =
                        string.Format(Strings.TrainingReportModel_DayDescription_OhneWerteinheiten, dayListItemContainer.TeList.Count);
            }
        }

        public string Name { get; set; }
        public string Datum { get; set; }
        public DateTime From { get; set; }

        public DateTime To { get; set; }

        public List<DayListItemContainer> DayList { get; set; }

        public List<TEDescriptionContainer> TrainingEinheitList { get; set; }

        /// <summary>
        /// True only when TrainingEinheitList is null; an empty list gives false.
        /// </summary>
        public bool ShowDetails => TrainingEinheitList?.Any() ?? true;

        private DayListItemContainer getDayForTermin(Termin term)
        {
            if (term == null)
                return null;

            // Days truncates to whole days: with From at Monday 00:00, a start on Wednesday 10:00
            // gives 2 and the third container. A start with no matching DayNumber returns null,
            // and the unit is skipped.
            var ret = (term.Anfang - From).Days;

            foreach (var dayListItemContainer in DayList)
            {
                if (dayListItemContainer == null)
                    continue;

                if (dayListItemContainer.DayNumber == ret)
                    return dayListItemContainer;
            }

            return null;
        }

        private TEDescriptionContainer getTEContainerFromTEM(TrainingEinheitModel tem, int maximalpuls)
        {
            if (tem == null)
                return null;

            var teDescriptionContainer = new TEDescriptionContainer();

            teDescriptionContainer.TeName = tem.Name;
            teDescriptionContainer.TeDescription = string.Format("({0} Übung(en))", tem.NrUEbungen);
            teDescriptionContainer.Time = tem.PlanedDateTime;
            teDescriptionContainer.Werteinheiten = tem.WertEinheit;
            teDescriptionContainer.TEModel = tem;

            // Without exercises or an exercise list, the container is returned with no UebungsList
            // built.
            if (tem.NrUEbungen <= 0)
                return teDescriptionContainer;

            if (tem.UebungsListe == null)
                return teDescriptionContainer;

            teDescriptionContainer.UebungsList = new List<UebungDescriptionContainer>();

            // The number advances only for listed exercises, so skipped ones leave no gap: A (no
            // template), B and C give "1: B" and "2: C".
            var ÜbungNr = 1;
            foreach (var ÜbungsModel in tem.UebungsListe)
            {
                if (ÜbungsModel?.VorlageModel == null)
                    continue;

                var line = new UebungDescriptionContainer();

                line.Name = string.Format("{0}: {1}", ÜbungNr, ÜbungsModel.Name);
                line.Details = ÜbungsModel.getDescriptionText(maximalpuls, true);
                line.Description1 = ÜbungsModel.Beschreibung1;
                line.Picture1 = ModelTools.ImageByteArrayToLimitedByteArray(ÜbungsModel.VorlageModel.BildImage1);

                // The speech-bubble result is used only when it is an InfoÜbung, and its execution
                // text is appended only when BeschreibungAnzeigen is set; otherwise ExtraText is
                // empty.
                line.ExtraText = _trainingMainModel.getSprechblasenText(tem.PlanedDateTime, 2, false, tem, ÜbungsModel, false) is InfoÜbung
                    infoÜbung
                        ? $"{infoÜbung.Name}{Environment.NewLine}{infoÜbung.ZuletztVerwendet}{Environment.NewLine}{Strings.TrainingReportModel_Belastungsbereich}{Environment.NewLine}{infoÜbung.Belastungsbereich}{Environment.NewLine}{Strings.TrainingReportModel_Motorik}{Environment.NewLine}{infoÜbung.Motorik}{(infoÜbung.BeschreibungAnzeigen ? $"{Environment.NewLine}{Strings.TrainingReportModel_Ausführung}{Environment.NewLine}{infoÜbung.Beschreibung}" : string.Empty)}"
                        : string.Empty;

                // The pause text is set only when the category's Darstellung is 0 and otherwise
                // stays unset.
                if (ÜbungsModel.Kategorie.Darstellung == 0)
                    line.Pausen = string.Format("(Pause: {0}s, Wechsel: {1}s)", ÜbungsModel.PauseZwischenZweiSerien, ÜbungsModel.PauseNachDerÜbung);

                teDescriptionContainer.UebungsList.Add(line);
                ÜbungNr++;
            }

            return teDescriptionContainer;
        }
    }
}
