/*
 * Turns a current test result, an optional previous one, a distribution array and a trend value
 * into three advisory texts, each split into intro, main and closing parts: training dose,
 * endurance/strength balance (Kompass) and left/right imbalance risk. Callers set
 * CurrentPerformance, PrevPerformance, DistributionResults and KompassTrend, call BuildTexts, and
 * then read the text properties together with BelastungsEmpfehlung, TrainingsAnpassung and
 * RisikoStatus. Every threshold, grade and recommended value is looked up by integer key, through
 * OutlineSettings.SelectWindow for integers and OutlineSettings.UncheckContext for the other
 * numbers, and the sentences come from Strings. The three builders share lockCache, which the dose
 * and Kompass builders both recompute.
 */
namespace MAT
{
    using System;
    using Strings = ObraNex.MAT.Strings;

    /// <summary>
    /// Holds the builder inputs and outputs in plain fields. Most properties are simple
    /// pass-throughs, and nothing is computed until BuildTexts runs. Until then the three read-only
    /// result properties return the C# default of 0, and the text properties return the empty
    /// strings set in the constructor.
    /// </summary>
    public class OutlineEventArgs
    {
        /// <summary>
        /// Inside VariationDifference the parameter of the same name hides this constant, so
        /// queryHandle there refers to the MemoryScope argument and not to this value.
        /// </summary>
        private const double queryHandle = 7d;

        /// <summary>
        /// The test being described. BuildDosisText and BuildKompassText need it non-null, with
        /// Dataok true and Results set, before they go past their default texts. BuildRisikoText
        /// needs it non-null with Results set.
        /// </summary>
        private MemoryScope currentPerformance;
        /// <summary>
        /// Optional earlier test used for the trend comparisons. When it is null, or its Results is
        /// null, the dose text takes the first-test wording and the risk text skips its
        /// before/after sentences.
        /// </summary>
        private MemoryScope prevPerformance;
        private int genderID;
        /// <summary>
        /// Read only by BuildKompassText, which adds two entries at configured indices. A null
        /// array, or one not longer than the configured length, leads to the "no data" closing
        /// text.
        /// </summary>
        private double[] distributionResults;
        /// <summary>
        /// Only its absolute value is used, compared against a configured limit to choose between
        /// the "distribution changed" and "distribution unchanged" Kompass intros.
        /// </summary>
        private double kompassTrend;
        /// <summary>
        /// Integer grade stored through the BelastungsEmpfehlung getter. It is re-initialised from
        /// settings at the start of every BuildDosisText call, so a stale grade from an earlier
        /// build does not survive.
        /// </summary>
        private int belastungsEmpfehlung;
        /// <summary>
        /// Recommended dose value. It is printed at the end of dosisSchluss through the
        /// Strings.ProfessorText_Dosis_Schluß format, so the grade and the number in the text
        /// always come from the same branch.
        /// </summary>
        private double trainingsAnpassung;
        /// <summary>
        /// Integer risk level. Unlike the dose fields it is not reset when BuildRisikoText starts,
        /// so it changes only when one of the three imbalance bands is reached.
        /// </summary>
        private int risikoStatus;
        /// <summary>
        /// The nine text fields start as string.Empty, so reading a text property before BuildTexts
        /// returns an empty string and not null. Each builder then resets its own three fields
        /// before filling them.
        /// </summary>
        private string dosisEinleitung;
        private string dosisHauptteil;
        private string dosisSchluss;
        private string kompassEinleitung;
        private string kompassHauptteil;
        private string kompassSchluss;
        private string risikoEinleitung;
        private string risikoHauptteil;
        private string risikoSchluss;
        /// <summary>
        /// Flag shared by the constructor, the PrevPerformance setter and two builders. After
        /// BuildDosisText or BuildKompassText passes its data checks, it means "no previous test".
        /// Before that point it holds whatever value settings last gave it.
        /// </summary>
        private bool lockCache;

        /// <summary>
        /// Empty texts first, then lockCache from settings. No test data is read here, so the order
        /// in which the properties are set later does not depend on the constructor.
        /// </summary>
        public OutlineEventArgs()
        {
            dosisEinleitung = string.Empty;
            dosisHauptteil = string.Empty;
            dosisSchluss = string.Empty;
            kompassEinleitung = string.Empty;
            kompassHauptteil = string.Empty;
            kompassSchluss = string.Empty;
            risikoEinleitung = string.Empty;
            risikoHauptteil = string.Empty;
            risikoSchluss = string.Empty;
            // Initial value from settings. BuildDosisText and BuildKompassText overwrite it whenever they
            // get past their result checks.
            lockCache = OutlineSettings.SelectWindow(3840) != 0;
        }

        /// <summary>
        /// Setting this property does not touch lockCache. Set it before PrevPerformance if the
        /// setter's settings-based refresh of lockCache should run, because that refresh checks
        /// that both tests are present.
        /// </summary>
        public MemoryScope CurrentPerformance
        {
            get { return currentPerformance; }
            set { currentPerformance = value; }
        }

        /// <summary>
        /// Replacing the previous test does not rebuild any text. The new comparison shows up only
        /// after the next BuildTexts call.
        /// </summary>
        public MemoryScope PrevPerformance
        {
            get { return prevPerformance; }
            // Setting the previous test while a current test is present resets lockCache from
            // settings. BuildTexts recomputes it from scratch anyway.
            set
            {
                prevPerformance = value;
                if (prevPerformance != null && currentPerformance != null)
                    lockCache = OutlineSettings.SelectWindow(1632) != 0;
            }
        }

        public int GenderID
        {
            get { return genderID; }
            set { genderID = value; }
        }

        /// <summary>
        /// The setter keeps the array reference passed in. Because arrays are reference types,
        /// later changes the caller makes to that array are seen by the next BuildKompassText call.
        /// </summary>
        public double[] DistributionResults
        {
            get { return distributionResults; }
            set { distributionResults = value; }
        }

        /// <summary>
        /// Plain stored value. BuildKompassText compares only its magnitude, so a trend of -3 and a
        /// trend of 3 produce the same intro.
        /// </summary>
        public double KompassTrend
        {
            get { return kompassTrend; }
            set { kompassTrend = value; }
        }

        /// <summary>
        /// Read-only. The value is written only by BuildDosisText (dose grade).
        /// </summary>
        public int BelastungsEmpfehlung
        {
            get
            {
                return belastungsEmpfehlung;
            }
        }

        /// <summary>
        /// Read-only. The value is written only by BuildDosisText (recommended dose value).
        /// </summary>
        public double TrainingsAnpassung
        {
            get { return trainingsAnpassung; }
        }

        /// <summary>
        /// Read-only. The value is written only by BuildRisikoText (imbalance risk level).
        /// </summary>
        public int RisikoStatus
        {
            get { return risikoStatus; }
        }

        public string DosisEinleitung
        {
            get { return dosisEinleitung; }
            set { dosisEinleitung = value; }
        }

        public string DosisHauptteil
        {
            get { return dosisHauptteil; }
            set { dosisHauptteil = value; }
        }

        public string DosisSchluss
        {
            get { return dosisSchluss; }
            set { dosisSchluss = value; }
        }

        public string KompassEinleitung
        {
            get { return kompassEinleitung; }
            set { kompassEinleitung = value; }
        }

        public string KompassHauptteil
        {
            get { return kompassHauptteil; }
            set { kompassHauptteil = value; }
        }

        public string KompassSchluss
        {
            get { return kompassSchluss; }
            set { kompassSchluss = value; }
        }

        public string RisikoEinleitung
        {
            get { return risikoEinleitung; }
            set { risikoEinleitung = value; }
        }

        public string RisikoHauptteil
        {
            get { return risikoHauptteil; }
            set { risikoHauptteil = value; }
        }

        public string RisikoSchluss
        {
            get { return risikoSchluss; }
            set { risikoSchluss = value; }
        }

        /// <summary>
        /// Runs the three builders in a fixed order. Dose and Kompass both assign lockCache =
        /// prevPerformance == null once their checks pass, so whichever runs last leaves the same
        /// value. The risk builder neither reads nor writes lockCache. Each call starts from fresh
        /// text fields, so calling BuildTexts twice with unchanged inputs gives the same dose and
        /// Kompass texts.
        /// </summary>
        public void BuildTexts()
        {
            BuildDosisText();
            BuildKompassText();
            BuildRisikoText();
        }

        /// <summary>
        /// Builds the training-dose advice: an intro, a main part, and a closing part ending with
        /// the recommended value. It also sets the grade (belastungsEmpfehlung) and the value
        /// (trainingsAnpassung). Both start from configured defaults, so they keep a value even when an
        /// early return skips the rest.
        /// </summary>
        private void BuildDosisText()
        {
            // Resets all five outputs at entry. Because the later steps append with +, starting
            // from fresh values keeps a second call from adding sentences on top of the first
            // call's text.
            dosisEinleitung = Strings.ProfessorText_Dosis_Einleitung_Default;
            dosisHauptteil = string.Empty;
            dosisSchluss = string.Empty;
            belastungsEmpfehlung = OutlineSettings.SelectWindow(1636);
            trainingsAnpassung = OutlineSettings.UncheckContext(1640);

            // Any of the three failures leaves the default intro, empty main and closing parts,
            // and the configured default grade and value.
            if (currentPerformance == null || !currentPerformance.Dataok || currentPerformance.Results == null)
                return;

            // Overwrites whatever lockCache held from the constructor or the PrevPerformance setter.
            // From here on it means only "there is no previous test".
            lockCache = prevPerformance == null;

            // The first-test wording is also chosen when a previous test object exists but has no
            // Results, because none of the deltas below could be computed from it.
            if (lockCache || prevPerformance.Results == null)
            {
                dosisEinleitung = Strings.ProfessorText_Dosis_Einleitung_FirstTest;
                dosisHauptteil = Strings.ProfessorText_Dosis_Hauptteil_FirstTest;
                dosisSchluss = Strings.ProfessorText_Dosis_Schluß_FirstTest;
                return;
            }

            // Each delta is current minus previous, so a positive value means a rise. For example,
            // a current trainingskapazitaet of 62 against a previous 55 gives harddriveWidth = 7.
            // dY12, dY23 and dY13 do the same for muskelstatus, spannungsfaehigkeit and
            // aktivierungsfaehigkeit.
            double harddriveWidth = currentPerformance.Results.trainingskapazitaet - prevPerformance.Results.trainingskapazitaet;
            double dY12 = currentPerformance.Results.muskelstatus - prevPerformance.Results.muskelstatus;
            double dY23 = currentPerformance.Results.spannungsfaehigkeit - prevPerformance.Results.spannungsfaehigkeit;
            double dY13 = currentPerformance.Results.aktivierungsfaehigkeit - prevPerformance.Results.aktivierungsfaehigkeit;

            // Subtracting the two dates gives a TimeSpan, which is compared with a configured
            // number of days. Past that gap the intro starts with the long-gap sentence. Otherwise
            // the default intro is cleared, so the capacity sentences below are appended to an
            // empty string. This comparison has no try/catch, so an exception while reading
            // RefTest.Test.Datum propagates out of BuildTexts.
            if (currentPerformance.RefTest.Test.Datum - prevPerformance.RefTest.Test.Datum > TimeSpan.FromDays(OutlineSettings.UncheckContext(1648)))
                dosisEinleitung = Strings.ProfessorText_Dosis_Einleitung_LetzterTestVierMonateHer;
            else
                dosisEinleitung = string.Empty;

            // The top capacity band has three independent checks on harddriveWidth: a rise above a
            // limit, an absolute change within a limit, and a fall below a limit. Since they are
            // separate ifs, overlapping limits would append more than one sentence, in the order
            // rise, unchanged, fall.
            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1656))
            {
                if (harddriveWidth > OutlineSettings.UncheckContext(1664))
                    dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätÜber75_Steigerung;
            }
            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1672))
            {
                if (Math.Abs(harddriveWidth) <= OutlineSettings.UncheckContext(1680))
                    dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätÜber75_Unverändert;
            }
            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1688) && harddriveWidth < OutlineSettings.UncheckContext(1696))
            {
                dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätÜber75_Verschlechtert;
            }
            // Middle band: the upper bound is inclusive (<=) and the lower bound exclusive (>), so
            // a capacity exactly on a shared limit belongs to the lower band. The three trend
            // checks then follow the same rise/unchanged/fall pattern as above.
            if (currentPerformance.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1704))
            {
                if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1712))
                {
                    if (harddriveWidth > OutlineSettings.UncheckContext(1720))
                        dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Steigerung;
                }
            }
            if (currentPerformance.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1728))
            {
                if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1736))
                {
                    if (Math.Abs(harddriveWidth) <= OutlineSettings.UncheckContext(1744))
                        dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Unverändert;
                }
            }
            if (currentPerformance.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1752))
            {
                if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1760))
                {
                    if (harddriveWidth < OutlineSettings.UncheckContext(1768))
                        dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Verschlechtert;
                }
            }
            // Third band, written with && instead of nested ifs for the rise case. It has the same
            // inclusive-upper, exclusive-lower bounds and the same three trend checks.
            if (currentPerformance.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1776))
            {
                if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1784) && harddriveWidth > OutlineSettings.UncheckContext(1792))
                    dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Steigerung;
            }
            if (currentPerformance.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1800))
            {
                if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1808))
                {
                    if (Math.Abs(harddriveWidth) <= OutlineSettings.UncheckContext(1816))
                        dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Unverändert;
                }
            }
            if (currentPerformance.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1824))
            {
                if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1832))
                {
                    if (harddriveWidth < OutlineSettings.UncheckContext(1840))
                        dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Verschlechtert;
                }
            }
            // Lowest capacity band: the low-capacity sentence is added, grade and value are fixed,
            // and the method returns. In this case dosisHauptteil and dosisSchluss stay empty,
            // and the closing format at the end is never applied.
            if (currentPerformance.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1848))
            {
                // The grade and value set here replace the defaults from the start of the method,
                // and the return skips both the 3x3x3 closing selection and the final format.
                dosisEinleitung = dosisEinleitung + Strings.ProfessorText_Dosis_Einleitung_KapazitätUnter25;
                belastungsEmpfehlung = OutlineSettings.SelectWindow(1856);
                trainingsAnpassung = OutlineSettings.UncheckContext(1860);
                return;
            }

            // The main text is built as three lines, one per measured quantity. Each block leaves
            // its chosen sentence in tmpText, and status collects them with Environment.NewLine
            // between them and one trailing newline, for example "A\r\nB\r\nC\r\n" on Windows.
            string status = string.Empty;
            string tmpText = string.Empty;
            // Within one quantity the three ifs are independent, so when limits overlap the later
            // match wins: a value that passes both the rise and the unchanged test gets the
            // unchanged sentence, and one that passes unchanged and fall gets the fall sentence.
            if (dY12 > OutlineSettings.UncheckContext(1868))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Muskelstatus_Steigerung;
            if (Math.Abs(dY12) <= OutlineSettings.UncheckContext(1876))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Muskelstatus_Unverändert;
            if (dY12 < OutlineSettings.UncheckContext(1884))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Muskelstatus_Verschlechtert;
            status = tmpText;
            // tmpText is not cleared before this block, so the sentence appended here is whichever
            // of the three matched last, or still the muscle-status sentence if none did.
            if (dY23 > OutlineSettings.UncheckContext(1892))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Steigerung;
            if (Math.Abs(dY23) <= OutlineSettings.UncheckContext(1900))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Unverändert;
            if (dY23 < OutlineSettings.UncheckContext(1908))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Verschlechtert;
            status = status + Environment.NewLine + tmpText;
            if (dY13 > OutlineSettings.UncheckContext(1916))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Steigerung;
            if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(1924))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Unverändert;
            if (dY13 < OutlineSettings.UncheckContext(1932))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Verschlechtert;
            status = status + Environment.NewLine + tmpText + Environment.NewLine;
            dosisHauptteil = status;

            // The closing text is picked from the 3x3x3 combination of the three trends, and then
            // split by capacity. These are independent ifs, so the last matching block wins for
            // dosisSchluss, belastungsEmpfehlung and trainingsAnpassung. If no block matches, the closing text
            // stays empty but still receives the formatted value below.
            if (dY12 > OutlineSettings.UncheckContext(1940))
            {
                // Second level of the selection tree: the spannungsfaehigkeit delta splits the
                // muscle-rise branch into rise, unchanged and fall subgroups, and each subgroup
                // then tests the aktivierungsfaehigkeit delta the same way.
                if (dY23 > OutlineSettings.UncheckContext(1948))
                {
                    if (dY13 > OutlineSettings.UncheckContext(1956))
                    {
                        // Capacity splits the closing text here with >=, which is inclusive,
                        // unlike the > used for the intro bands. Inside the upper half a second
                        // capacity comparison with > picks one of two configured values for
                        // trainingsAnpassung, while the grade stays the same.
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(1964))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(1972);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1976))
                                trainingsAnpassung = OutlineSettings.UncheckContext(1984);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(1992);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2000);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2004);
                        }
                    }
                    // Unchanged activation uses the absolute delta against a limit, so both a
                    // small rise and a small fall land here. For example, with a limit of 1,
                    // deltas of 0.6 and -0.6 both match.
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2012))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2020))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2028);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2032))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2040);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2048);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2056);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2060);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2068))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2076))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2084);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2088))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2096);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2104);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2112);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2116);
                        }
                    }
                }
                // Muscle rise with unchanged tension. The layout is the same as the tension-rise
                // subgroup: three activation cases, each with a capacity split and an inner value
                // split in the upper half.
                if (Math.Abs(dY23) <= OutlineSettings.UncheckContext(2124))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2132))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2140))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2148);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2152))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2160);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2168);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2176);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2180);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2188))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2196))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2204);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2208))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2216);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2224);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2232);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2236);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2244))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2252))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2260);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2264))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2272);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2280);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2288);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2292);
                        }
                    }
                }
                // In the tension-fall subgroup each capacity half maps to a single configured
                // trainingsAnpassung, with no inner value split as in the two subgroups above.
                if (dY23 < OutlineSettings.UncheckContext(2300))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2308))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2316))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2324);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2328);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2336);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2340);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2348))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2356))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2364);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2368);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2376);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2380);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2388))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2396))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2404);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2408);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2416);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2420);
                        }
                    }
                }
            }
            // Muscle-unchanged branch. It mirrors the muscle-rise branch case for case: inner
            // value splits in the tension-rise and tension-unchanged subgroups, and single values
            // per capacity half in the tension-fall subgroup.
            if (Math.Abs(dY12) <= OutlineSettings.UncheckContext(2428))
            {
                if (dY23 > OutlineSettings.UncheckContext(2436))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2444))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2452))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2460);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2464))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2472);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2480);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2488);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2492);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2500))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2508))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2516);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2520))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2528);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2536);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2544);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2548);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2556))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2564))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2572);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2576))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2584);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2592);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2600);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2604);
                        }
                    }
                }
                // Muscle and tension both unchanged. The closing still depends on the activation
                // trend and on capacity, so nine delta combinations times two capacity halves give
                // separate closing texts across the whole tree.
                if (Math.Abs(dY23) <= OutlineSettings.UncheckContext(2612))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2620))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2628))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2636);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2640))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2648);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2656);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2664);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2668);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2676))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2684))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2692);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2696))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2704);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2712);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2720);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2724);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2732))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2740))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2748);
                            if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2752))
                                trainingsAnpassung = OutlineSettings.UncheckContext(2760);
                            else
                                trainingsAnpassung = OutlineSettings.UncheckContext(2768);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2776);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2780);
                        }
                    }
                }
                // Tension fall within the muscle-unchanged branch. As in the muscle-rise branch,
                // every case here has a fixed grade and value per capacity half.
                if (dY23 < OutlineSettings.UncheckContext(2788))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2796))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2804))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2812);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2816);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2824);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2828);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2836))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2844))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2852);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2856);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2864);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2868);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2876))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2884))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2892);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2896);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2904);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2908);
                        }
                    }
                }
            }
            // Muscle-fall branch. In the tension-rise subgroup and in the unchanged-tension,
            // activation-rise case, capacity still picks both the text and the value. In the
            // remaining five cases a single text is used, and capacity only chooses between two
            // trainingsAnpassung values.
            if (dY12 < OutlineSettings.UncheckContext(2916))
            {
                if (dY23 > OutlineSettings.UncheckContext(2924))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2932))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2940))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2948);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2952);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2960);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2964);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2972))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2980))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(2988);
                            trainingsAnpassung = OutlineSettings.UncheckContext(2992);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(3000);
                            trainingsAnpassung = OutlineSettings.UncheckContext(3004);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(3012))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3020))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(3028);
                            trainingsAnpassung = OutlineSettings.UncheckContext(3032);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(3040);
                            trainingsAnpassung = OutlineSettings.UncheckContext(3044);
                        }
                    }
                }
                if (Math.Abs(dY23) <= OutlineSettings.UncheckContext(3052))
                {
                    if (dY13 > OutlineSettings.UncheckContext(3060))
                    {
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3068))
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(3076);
                            trainingsAnpassung = OutlineSettings.UncheckContext(3080);
                        }
                        else
                        {
                            dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            belastungsEmpfehlung = OutlineSettings.SelectWindow(3088);
                            trainingsAnpassung = OutlineSettings.UncheckContext(3092);
                        }
                    }
                    // A single closing text is used here whatever the capacity. The grade is set
                    // before the capacity check, so only trainingsAnpassung depends on the >=
                    // comparison.
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(3100))
                    {
                        dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich;
                        belastungsEmpfehlung = OutlineSettings.SelectWindow(3108);
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3112))
                            trainingsAnpassung = OutlineSettings.UncheckContext(3120);
                        else
                            trainingsAnpassung = OutlineSettings.UncheckContext(3128);
                    }
                    if (dY13 < OutlineSettings.UncheckContext(3136))
                    {
                        dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus;
                        belastungsEmpfehlung = OutlineSettings.SelectWindow(3144);
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3148))
                            trainingsAnpassung = OutlineSettings.UncheckContext(3156);
                        else
                            trainingsAnpassung = OutlineSettings.UncheckContext(3164);
                    }
                }
                // Muscle and tension both falling. All three activation cases follow the pattern
                // of a fixed text and grade, with capacity selecting one of two values.
                if (dY23 < OutlineSettings.UncheckContext(3172))
                {
                    if (dY13 > OutlineSettings.UncheckContext(3180))
                    {
                        dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus;
                        belastungsEmpfehlung = OutlineSettings.SelectWindow(3188);
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3192))
                            trainingsAnpassung = OutlineSettings.UncheckContext(3200);
                        else
                            trainingsAnpassung = OutlineSettings.UncheckContext(3208);
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(3216))
                    {
                        dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich;
                        belastungsEmpfehlung = OutlineSettings.SelectWindow(3224);
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3228))
                            trainingsAnpassung = OutlineSettings.UncheckContext(3236);
                        else
                            trainingsAnpassung = OutlineSettings.UncheckContext(3244);
                    }
                    if (dY13 < OutlineSettings.UncheckContext(3252))
                    {
                        dosisSchluss = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus;
                        belastungsEmpfehlung = OutlineSettings.SelectWindow(3260);
                        if (currentPerformance.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3264))
                            trainingsAnpassung = OutlineSettings.UncheckContext(3272);
                        else
                            trainingsAnpassung = OutlineSettings.UncheckContext(3280);
                    }
                }
            }
            // Runs after the selection tree whether or not a block matched. string.Format without
            // a provider uses the current culture, so if the format places trainingsAnpassung in
            // {0}, a value of 0.8 prints as "0.8", or as "0,8" under a culture with a decimal
            // comma.
            dosisSchluss = dosisSchluss + string.Format(Strings.ProfessorText_Dosis_Schluß, trainingsAnpassung);
        }

        /// <summary>
        /// Builds the endurance/strength balance text: intro (kompassEinleitung), main part
        /// (kompassHauptteil) and closing (kompassSchluss).
        /// </summary>
        private void BuildKompassText()
        {
            // The Kompass texts are reset to an empty intro and closing with the default main
            // text. Every early return below leaves at least this state in place.
            kompassEinleitung = string.Empty;
            kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_Default;
            kompassSchluss = string.Empty;

            // Checks Results before Dataok, which is the reverse of the dose builder. The outcome
            // is the same, since either failure returns with the default texts.
            if (currentPerformance == null || currentPerformance.Results == null)
                return;
            if (!currentPerformance.Dataok)
                return;
            // The same expression as in BuildDosisText. It is written again here because the dose
            // builder can return before its own assignment, for example when its Results check
            // fails, so this builder sets the flag for itself.
            lockCache = (prevPerformance == null);
            // found starts from a settings value and is replaced only when the gap between the two
            // test dates exceeds the configured number of days. If reading the dates throws, the
            // empty catch keeps the initial value and the text is still built.
            bool found = OutlineSettings.SelectWindow(3288) != 0;
            if (prevPerformance != null)
            {
                try
                {
                    if (currentPerformance.RefTest.Test.Datum - prevPerformance.RefTest.Test.Datum > TimeSpan.FromDays(OutlineSettings.UncheckContext(3292)))
                        found = OutlineSettings.SelectWindow(3300) != 0;
                }
                catch
                { }
            }
            // percent is the sum of two distribution entries scaled by a configured factor. For
            // example, entries 0.30 and 0.25 with a factor of 100 give 55. A null or too-short
            // array sets the "no data" closing and returns before any intro or band is chosen.
            double percent = 0;
            if (distributionResults != null && distributionResults.Length > OutlineSettings.SelectWindow(3304))
                percent = (distributionResults[OutlineSettings.SelectWindow(3308)] + distributionResults[OutlineSettings.SelectWindow(3312)]) * OutlineSettings.UncheckContext(3316);
            else
            {
                percent = OutlineSettings.UncheckContext(3324);
                kompassSchluss = Strings.ProfessorText_Kompaß_Schluß_KeineDaten;
                return;
            }

            // A first test, or a long gap since the previous one, uses the "old or new" text set.
            // This path returns before the standard closing is set, so kompassSchluss stays empty
            // here.
            if (lockCache || found)
            {
                // found takes priority over the first-test intro. With no previous test, found can
                // only be true through its initial settings value, because the date comparison is
                // skipped.
                if (found)
                    kompassEinleitung = Strings.ProfessorText_Kompaß_Einleitung_LetzterTestVierMonateHer;
                else
                    kompassEinleitung = Strings.ProfessorText_Kompaß_Einleitung_FirstTest;
                // Four independent band checks on percent. The top band uses >, while the middle
                // bands use >= for the lower bound and < for the upper. A later match overrides an
                // earlier one, and a percent that falls in no range keeps the default main text.
                if (percent > OutlineSettings.UncheckContext(3332))
                    kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_AltOderNeu_AusdauerÜber75;
				if (percent >= OutlineSettings.UncheckContext(3340) && percent < OutlineSettings.UncheckContext(3348))
                    kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_AltOderNeu_Ausdauer50Bis75;
                if (percent >= OutlineSettings.UncheckContext(3356) && percent < OutlineSettings.UncheckContext(3364))
                    kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_AltOderNeu_Ausdauer25Bis50;
                if (percent < OutlineSettings.UncheckContext(3372))
                    kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_AltOderNeu_AusdauerUnter25;
                return;
            }
            else
            {
                // Only a capacity above the configured limit gets a distribution-based text.
                // Otherwise a single low-capacity main text is used, with an empty intro, and the
                // standard closing is still set below.
                if (currentPerformance.Results.trainingskapazitaet > OutlineSettings.UncheckContext(3380))
                {
                    // Uses this object's own kompassTrend field (KompassTrend), not
                    // Results.trainingskapazitaet, to decide whether the distribution changed.
                    if (Math.Abs(kompassTrend) > OutlineSettings.UncheckContext(3388))
                        kompassEinleitung = Strings.ProfessorText_Kompaß_Einleitung_VerteilungVerändert;
                    else
                        kompassEinleitung = Strings.ProfessorText_Kompaß_Einleitung_VerteilungGleich;
                    // In this set the top band uses >=, unlike the > in the first-test set above,
                    // so a percent exactly on the top limit counts as the top band here.
                    if (percent >= OutlineSettings.UncheckContext(3396))
                        kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_AusdauerÜber75;
					if (percent >= OutlineSettings.UncheckContext(3404) && percent < OutlineSettings.UncheckContext(3412))
                        kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_Ausdauer50Bis75;
                    if (percent >= OutlineSettings.UncheckContext(3420) && percent < OutlineSettings.UncheckContext(3428))
                        kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_Ausdauer25Bis50;
                    if (percent < OutlineSettings.UncheckContext(3436))
                        kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_AusdauerUnter25;
                }
                else
                    kompassHauptteil = Strings.ProfessorText_Kompaß_Hauptteil_TrainingskapazitätUnter25;
            }
            // Reached only on the regular path, meaning a previous test is present, the gap is not
            // flagged, and data is available, whichever capacity branch was taken.
            kompassSchluss = Strings.ProfessorText_Kompaß_Schluß;
        }

        /// <summary>
        /// Builds the left/right imbalance risk text (risikoHauptteil), its closing (risikoSchluss)
        /// and its level (risikoStatus). risikoEinleitung is cleared here and not set again in this method.
        /// </summary>
        private void BuildRisikoText()
        {
            // The main text is reset to the default on every call, while risikoSchluss and
            // risikoStatus are overwritten only when a band is chosen below.
            risikoEinleitung = string.Empty;
            risikoHauptteil = Strings.ProfessorText_Risiko_Hauptteil_Default;
            // With no current test or no results, only the default main text is set. risikoStatus and
            // risikoSchluss keep whatever they held before.
            if (currentPerformance != null)
            {
                if (currentPerformance.Results != null)
                {
                    // Low imbalance band, based on the absolute value of the current side
                    // difference. The sign of risiko decides right versus left.
                    if (Math.Abs(currentPerformance.Results.risiko) <= OutlineSettings.UncheckContext(3444))
                    {
                        // Satz1 replaces the default main text, and every later low-band sentence
                        // is appended to it with +=, so the final text is Satz1 followed by the
                        // sentences that apply, in source order.
                        risikoHauptteil = Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz1;
                        // A very small difference gets a single "balanced" sentence. The side and
                        // VariationDifference sentences are used only above that limit.
                        if (Math.Abs(currentPerformance.Results.risiko) < OutlineSettings.UncheckContext(3452))
                        {
                            risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz2;
                        }
                        else
                        {
                            // Side choice for the low band: a risiko above the configured value
                            // gives the right-side sentence, and anything else, including a value
                            // equal to it, gives the left-side sentence.
                            if (currentPerformance.Results.risiko > OutlineSettings.UncheckContext(3460))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz3_Rechts;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz3_Links;
                            // A positive result from VariationDifference picks the reflex sentence, a
                            // negative one picks the voluntary sentence. Values between the two
                            // configured limits add neither.
                            double ggi = VariationDifference(currentPerformance);
                            // The two checks are independent ifs, so limits that overlap would
                            // append both the reflex and the voluntary sentence.
                            if (ggi > OutlineSettings.UncheckContext(3468))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz4_Reflektorisch;
                            if (ggi < OutlineSettings.UncheckContext(3476))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz4_Willkürlich;
                        }
                        // This sentence depends only on the previous test's imbalance exceeding a
                        // limit, not on how it compares with the current value, unlike the
                        // before/after sentences in the medium and high bands.
                        if (prevPerformance != null && prevPerformance.Results != null)
                        {
                            if (Math.Abs(prevPerformance.Results.risiko) > OutlineSettings.UncheckContext(3484))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz5;
                        }
                        // Two side pairs (statoKvFmax/statoKvi02 and elastoKvi02/elastoKviPos) are
                        // compared by absolute value with a configured margin. At most one
                        // sentence per pair is added, since both directions cannot exceed each
                        // other by a positive margin.
                        if (Math.Abs(currentPerformance.Results.statoKvFmax) > Math.Abs(currentPerformance.Results.statoKvi02) + OutlineSettings.UncheckContext(3492))
                        {
                            // statoKvFmax and elastoKviPos map a positive sign to the opposite side
                            // from elastoKvi02. The Links/Rechts order differs per pair on
                            // purpose, so keep it when editing.
                            if (currentPerformance.Results.statoKvFmax > OutlineSettings.UncheckContext(3500))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz6_Links;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz6_Rechts;
                        }
                        // Reverse direction of the first pair. Because the margin is added to the
                        // smaller side in both tests, a pair with equal magnitudes, such as 4 and
                        // -4, adds no sentence.
                        if (Math.Abs(currentPerformance.Results.statoKvi02) > Math.Abs(currentPerformance.Results.statoKvFmax) + OutlineSettings.UncheckContext(3508))
                        {
                            if (currentPerformance.Results.statoKvi02 > OutlineSettings.UncheckContext(3516))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz7_Rechts;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz7_Links;
                        }
                        // Second pair, kvi02 against kviPos. A positive elastoKvi02 gives the
                        // right-side sentence, while a positive elastoKviPos in the next check
                        // gives the left-side one.
                        if (Math.Abs(currentPerformance.Results.elastoKvi02) > Math.Abs(currentPerformance.Results.elastoKviPos) + OutlineSettings.UncheckContext(3524))
                        {
                            if (currentPerformance.Results.elastoKvi02 > OutlineSettings.UncheckContext(3532))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz8_Rechts;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz8_Links;
                        }
                        if (Math.Abs(currentPerformance.Results.elastoKviPos) > Math.Abs(currentPerformance.Results.elastoKvi02) + OutlineSettings.UncheckContext(3540))
                        {
                            if (currentPerformance.Results.elastoKviPos > OutlineSettings.UncheckContext(3548))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz9_Links;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz9_Rechts;
                        }
                        // The closing and status are set after all low-band sentences, so they do
                        // not depend on which of the optional sentences were added.
                        risikoSchluss = Strings.ProfessorText_Risiko_Schluß_DysbalanceGering;
                        risikoStatus = OutlineSettings.SelectWindow(3556);
                    }
                    else
                    {
                        // Medium band: both limits are exclusive. A magnitude past the low band
                        // that is not strictly inside this range, for example one at or above the
                        // upper limit, skips this block and continues to the high-band text below.
                        if (Math.Abs(currentPerformance.Results.risiko) > OutlineSettings.UncheckContext(3560))
                        {
                            if (Math.Abs(currentPerformance.Results.risiko) < OutlineSettings.UncheckContext(3568))
                            {
                                // The formatted sentence receives the absolute imbalance, so the
                                // side is carried by the choice of string and the number is always
                                // non-negative. For example, risiko -12.5 gives the left-side
                                // sentence with 12.5 in {0}.
                                if (currentPerformance.Results.risiko > OutlineSettings.UncheckContext(3576))
                                    risikoHauptteil = string.Format(Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz1_Rechts,
                                        Math.Abs(currentPerformance.Results.risiko));
                                else
                                    risikoHauptteil = string.Format(Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz1_Links,
                                        Math.Abs(currentPerformance.Results.risiko));
                                if (prevPerformance != null && prevPerformance.Results != null)
                                {
                                    // Worked case with a margin of 2: a previous value of 15 and a
                                    // current value of 10 give 15 > 12, so the improved sentence
                                    // is added, while 15 + 2 < 10 is false. A previous 5 and a
                                    // current 10 add the worsened sentence instead.
                                    if (Math.Abs(prevPerformance.Results.risiko) > OutlineSettings.UncheckContext(3584) + Math.Abs(currentPerformance.Results.risiko))
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz2;
                                    if (Math.Abs(prevPerformance.Results.risiko) + OutlineSettings.UncheckContext(3592) < Math.Abs(currentPerformance.Results.risiko))
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz3;
                                }
                                // A negative variationSpread makes Math.Sqrt return NaN. The
                                // comparison is then false and the sentence is skipped.
                                if (Math.Sqrt(currentPerformance.Results.variationSpread) < OutlineSettings.UncheckContext(3600))
                                    risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz4;
                                // The same two side-pair comparisons as in the low band, with
                                // medium-band sentences and their own configured margins. Each
                                // pair still adds at most one sentence.
                                if (Math.Abs(currentPerformance.Results.statoKvFmax) > Math.Abs(currentPerformance.Results.statoKvi02) + OutlineSettings.UncheckContext(3608))
                                {
                                    if (currentPerformance.Results.statoKvFmax > OutlineSettings.UncheckContext(3616))
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz5_Links;
                                    else
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz5_Rechts;
                                }
                                if (Math.Abs(currentPerformance.Results.statoKvi02) > Math.Abs(currentPerformance.Results.statoKvFmax) + OutlineSettings.UncheckContext(3624))
                                {
                                    if (currentPerformance.Results.statoKvi02 > OutlineSettings.UncheckContext(3632))
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz6_Rechts;
                                    else
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz6_Links;
                                }
                                if (Math.Abs(currentPerformance.Results.elastoKvi02) > Math.Abs(currentPerformance.Results.elastoKviPos) + OutlineSettings.UncheckContext(3640))
                                {
                                    if (currentPerformance.Results.elastoKvi02 > OutlineSettings.UncheckContext(3648))
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz7_Rechts;
                                    else
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz7_Links;
                                }
                                if (Math.Abs(currentPerformance.Results.elastoKviPos) > Math.Abs(currentPerformance.Results.elastoKvi02) + OutlineSettings.UncheckContext(3656))
                                {
                                    if (currentPerformance.Results.elastoKviPos > OutlineSettings.UncheckContext(3664))
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz8_Links;
                                    else
                                        risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz8_Rechts;
                                }
                                // The medium band computes the reflex-versus-voluntary value after
                                // the side-pair sentences, so that sentence comes last in the main
                                // text, before the closing is set.
                                double gcm = VariationDifference(currentPerformance);
                                if (gcm > OutlineSettings.UncheckContext(3672))
                                    risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz9_Reflektorisch;
                                if (gcm < OutlineSettings.UncheckContext(3680))
                                    risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz9_Willkürlich;
                                // The return keeps the medium band from also running the high-band
                                // code below, which would overwrite risikoHauptteil with the
                                // high-band Satz1.
                                risikoSchluss = Strings.ProfessorText_Risiko_Schluß_DysbalanceMittel;
                                risikoStatus = OutlineSettings.SelectWindow(3688);
                                return;
                            }
                        }
                        // High band, reached when the magnitude exceeds the low-band limit and is
                        // not strictly inside the medium range. The text starts again from a
                        // formatted Satz1, because = replaces rather than appends.
                        if (currentPerformance.Results.risiko > OutlineSettings.UncheckContext(3692))
                            risikoHauptteil = string.Format(Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz1_Rechts,
                                Math.Abs(currentPerformance.Results.risiko));
                        else
                            risikoHauptteil = string.Format(Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz1_Links,
                                Math.Abs(currentPerformance.Results.risiko));
                        if (prevPerformance != null && prevPerformance.Results != null)
                        {
                            // As in the medium band, the "improved" sentence needs the previous
                            // imbalance to be larger by more than the margin, the "worsened" one
                            // the current imbalance; at most one of them is appended.
                            if (Math.Abs(prevPerformance.Results.risiko) > OutlineSettings.UncheckContext(3700) + Math.Abs(currentPerformance.Results.risiko))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz2;
                            if (Math.Abs(prevPerformance.Results.risiko) + OutlineSettings.UncheckContext(3708) < Math.Abs(currentPerformance.Results.risiko))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz3;
                        }
                        // Uses the same square-root test on variationSpread as the medium band,
                        // with its own configured limit and a high-band sentence.
                        if (Math.Sqrt(currentPerformance.Results.variationSpread) < OutlineSettings.UncheckContext(3716))
                            risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz4;
                        if (Math.Abs(currentPerformance.Results.statoKvFmax) > Math.Abs(currentPerformance.Results.statoKvi02) + OutlineSettings.UncheckContext(3724))
                        {
                            if (currentPerformance.Results.statoKvFmax > OutlineSettings.UncheckContext(3732))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz5_Links;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz5_Rechts;
                        }
                        if (Math.Abs(currentPerformance.Results.statoKvi02) > Math.Abs(currentPerformance.Results.statoKvFmax) + OutlineSettings.UncheckContext(3740))
                        {
                            if (currentPerformance.Results.statoKvi02 > OutlineSettings.UncheckContext(3748))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz6_Rechts;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz6_Links;
                        }
                        if (Math.Abs(currentPerformance.Results.elastoKvi02) > Math.Abs(currentPerformance.Results.elastoKviPos) + OutlineSettings.UncheckContext(3756))
                        {
                            if (currentPerformance.Results.elastoKvi02 > OutlineSettings.UncheckContext(3764))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz7_Rechts;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz7_Links;
                        }
                        if (Math.Abs(currentPerformance.Results.elastoKviPos) > Math.Abs(currentPerformance.Results.elastoKvi02) + OutlineSettings.UncheckContext(3772))
                        {
                            if (currentPerformance.Results.elastoKviPos > OutlineSettings.UncheckContext(3780))
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz8_Links;
                            else
                                risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz8_Rechts;
                        }
                        // Same reflex/voluntary selection as in the other two bands. A result
                        // between the two configured limits adds neither sentence.
                        double ggi = VariationDifference(currentPerformance);
                        if (ggi > OutlineSettings.UncheckContext(3788))
                            risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz9_Reflektorisch;
                        if (ggi < OutlineSettings.UncheckContext(3796))
                            risikoHauptteil += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz9_Willkürlich;
                        // Closing and status for the high band. This is the last step of the
                        // builder, so nothing after it can change these fields.
                        risikoSchluss = Strings.ProfessorText_Risiko_Schluß_DysbalanceHoch;
                        risikoStatus = OutlineSettings.SelectWindow(3804);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the mean size of the three elasto values with that of the three stato values.
        /// For example, with a divisor of 3, elasto 3, 4 and 5 give plain = 4, and stato -2, -1 and
        /// 0 give flex = -1, so the result is 4 - 1 = 3. A positive result means the elasto group
        /// is larger.
        /// </summary>
        private double VariationDifference(MemoryScope queryHandle)
        {
            // A null test or missing Results returns a configured fallback instead of throwing, so
            // callers in BuildRisikoText can compare the result without a separate check.
            if (queryHandle == null)
                return OutlineSettings.UncheckContext(3808);
            if (queryHandle.Results == null)
                return OutlineSettings.UncheckContext(3816);

            // The sum is divided before the absolute value is taken, so mixed signs within a group
            // cancel: elasto values of 5, -5 and 0 give plain = 0 even though every single value
            // is large.
            double plain = (queryHandle.Results.elastoKvFmax + queryHandle.Results.elastoKvi02 + queryHandle.Results.elastoKviPos) / OutlineSettings.UncheckContext(3824);
            double flex = (queryHandle.Results.statoKvFmax + queryHandle.Results.statoKvi02 + queryHandle.Results.statoKviPos) / OutlineSettings.UncheckContext(3832);
            return Math.Abs(plain) - Math.Abs(flex);
        }
    }
}
