/*
 * Converts database rows into the training model objects for the Postgres provider. The
 * TrtDataProviderSQLServer part adds static To* wrappers. Each wrapper sends its row to the
 * matching instance mapper on one shared instance, so Postgres code can map rows without keeping
 * its own SQL Server provider. The TrtDataProviderPostgres part adds an exercise-template mapper
 * that reads columns 0 to 19 by position and puts a default in place of each DBNull.
 */
using System;
using System.Data;
using ObraNex.Data.ORM;

namespace ObraNex.Data.DBInterface
{
    // The Postgres tables hold the same columns in the same order as the SQL Server ones, so
    // TrtDataProviderPostgres maps its rows with the SQL Server provider's DataRow mappers.
    public partial class TrtDataProviderSQLServer
    {
        /// <summary>
        /// One instance for the whole class, created on first use of the class. Every static
        /// wrapper below reaches its dataRowTo* mapper through it.
        /// </summary>
        private static readonly TrtDataProviderSQLServer Mapper = new TrtDataProviderSQLServer(string.Empty);

        internal static Kategorien ToKategorien(DataRow dr) => Mapper.dataRowToKategorien(dr);
        internal static Sportart ToSportart(DataRow dr) => Mapper.dataRowToSportart(dr);
        internal static Belastungsbereich ToBelastungsbereich(DataRow dr) => Mapper.dataRowToBelastungsbereich(dr);
        internal static Trainingseinheit ToTrainingseinheit(DataRow dr) => Mapper.dataRowToTrainingseinheit(dr);
        internal static Termin ToTermin(DataRow dr) => Mapper.dataRowToTermin(dr);
        internal static UEbersetzung ToUEbersetzung(DataRow dr) => Mapper.dataRowToUEbersetzung(dr);
        internal static UEbung ToUEbung(DataRow dr) => Mapper.dataRowToUEbung(dr);
        internal static ZielDefinition ToZielDefinition(DataRow dr) => Mapper.dataRowToZielDefinition(dr);
        internal static TrainingsPlanTab ToTrainingsPlanTab(DataRow dr) => Mapper.dataRowToTrainingsPlanTab(dr);
        internal static TrainingPhasePlanTab ToTrainingsPhasePlanTab(DataRow dr) => Mapper.dataRowToTrainingsPhasePlanTab(dr);
        internal static SollTrainingsVorgabenTab ToSollTrainingsVorgabe(DataRow dr) => Mapper.dataRowToSollTrainingsVorgabe(dr);
        internal static TrainingsKonfigurationTab ToTrainingsKonfiguration(DataRow dr) => Mapper.dataRowToTrainingsKonfiguration(dr);
        internal static TrainingPhaseWeekPlanTab ToPhaseWeekPlan(DataRow dr) => Mapper.dataRowToPhaseWeekPlan(dr);
    }

    public partial class TrtDataProviderPostgres
    {
        // Like TrtDataProviderSQLServer.dataRowToUEbungsVorlage, but the template keeps this
        // provider, which loads its picture on demand.
        private UEbungsVorlage ToUEbungsVorlage(DataRow dr)
        {
            // A missing row, a row with errors or a DBNull in column 0 (the ID) gives null rather
            // than a template. Every other column may be DBNull and falls back to a default.
            if (dr == null || dr.HasErrors || dr[0] == DBNull.Value) return null;
            // Reads column i as T, or returns fallback when it holds DBNull. The cast unboxes and
            // does not convert, so the stored type must match T exactly. For example, column 14
            // must hold an int for the fallback type int. When column 17 is DBNull, the repetition
            // length becomes 3 seconds; both pauses fall back to 180.
            T F<T>(int i, T fallback) => dr[i] != DBNull.Value ? (T)dr[i] : fallback;
            return new UEbungsVorlage(this)
            {
                ID = (Guid)dr[0],
                DefaultBelastungsbereichID = F(1, Guid.Empty),
                Name = F(2, Strings.General_UnknownÜbungsvorlagenname),
                UebersetzungID = F(3, Guid.Empty),
                MotorikID = F(4, Guid.Empty),
                AusfuehrungID = F(5, Guid.Empty),
                GeraetID = F(6, Guid.Empty),
                Kuerzel = F<string>(7, null),
                Ort = F<string>(8, null),
                Beschreibung1 = F<string>(9, null),
                Beschreibung2 = F<string>(10, null),
                Spezifisch = F(11, false),
                EinschraenkungKnie = F(12, false),
                EinschraenkungRuecken = F(13, false),
                MinTrainingsLevel = F(14, 0),
                MetaData = F<string>(15, null),
                System = F(16, false),
                DauerEinerWiederholungInSekunden = F(17, 3),
                PauseZwischenZweiSerienInSekunden = F(18, 180),
                PauseNachDerÜbungInSekunden = F(19, 180)
            };
        }
    }
}
