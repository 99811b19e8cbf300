namespace MAT
{
    using System;
    using Strings = ObraNex.MAT.Strings;

    public class OutlineEventArgs
    {
        private const double queryHandle = 7d;

        private MemoryScope colorToken;
        private MemoryScope containerSet;
        private int userData;
        private double[] captionLength;
        private double lockHeader;
        private int cancelEnabled;
        private double nameDisposed;
        private int query;
        private string queryDisposed;
        private string categoryInstance;
        private string handlerHandle;
        private string activeQuery;
        private string sessionEnabled;
        private string filterAvailable;
        private string childPath;
        private string outputInstance;
        private string firstOptions;
        private bool lockCache;

        public OutlineEventArgs()
        {
            queryDisposed = string.Empty;
            categoryInstance = string.Empty;
            handlerHandle = string.Empty;
            activeQuery = string.Empty;
            sessionEnabled = string.Empty;
            filterAvailable = string.Empty;
            childPath = string.Empty;
            outputInstance = string.Empty;
            firstOptions = string.Empty;
            // Initial value from settings. ConnectNode and JoinMethod overwrite it whenever they
            // get past their result checks.
            lockCache = OutlineSettings.SelectWindow(3840) != 0;
        }

        public MemoryScope RebuildFunction
        {
            get { return colorToken; }
            set { colorToken = value; }
        }

        public MemoryScope OrderDrive
        {
            get { return containerSet; }
            // Setting the previous test while a current test is present resets lockCache from
            // settings. ClearDrive recomputes it from scratch anyway.
            set
            {
                containerSet = value;
                if (containerSet != null && colorToken != null)
                    lockCache = OutlineSettings.SelectWindow(1632) != 0;
            }
        }

        public int SelectNode
        {
            get { return userData; }
            set { userData = value; }
        }

        public double[] SearchProject
        {
            get { return captionLength; }
            set { captionLength = value; }
        }

        public double OpenDeployment
        {
            get { return lockHeader; }
            set { lockHeader = value; }
        }

        /// <summary>
        /// Read-only. The value is written only by ConnectNode (dose grade).
        /// </summary>
        public int EditAssembly
        {
            get
            {
                return cancelEnabled;
            }
        }

        /// <summary>
        /// Read-only. The value is written only by ConnectNode (recommended dose value).
        /// </summary>
        public double NavigateMenuItem
        {
            get { return nameDisposed; }
        }

        /// <summary>
        /// Read-only. The value is written only by CloseMenuItem (imbalance risk level).
        /// </summary>
        public int RebuildCommand
        {
            get { return query; }
        }

        public string OrderPackage
        {
            get { return queryDisposed; }
            set { queryDisposed = value; }
        }

        public string RegisterConnection
        {
            get { return categoryInstance; }
            set { categoryInstance = value; }
        }

        public string RebuildRegistry
        {
            get { return handlerHandle; }
            set { handlerHandle = value; }
        }

        public string RemoveOptions
        {
            get { return activeQuery; }
            set { activeQuery = value; }
        }

        public string ListDisk
        {
            get { return sessionEnabled; }
            set { sessionEnabled = value; }
        }

        public string HideBitmap
        {
            get { return filterAvailable; }
            set { filterAvailable = value; }
        }

        public string DisconnectEditor
        {
            get { return childPath; }
            set { childPath = value; }
        }

        public string OrderRegistry
        {
            get { return outputInstance; }
            set { outputInstance = value; }
        }

        public string FindOptions
        {
            get { return firstOptions; }
            set { firstOptions = value; }
        }

        /// <summary>
        /// Runs the three text builders in turn. Each one first resets the fields it owns, so
        /// calling this again replaces the earlier texts instead of adding to them.
        /// </summary>
        public void ClearDrive()
        {
            ConnectNode();
            JoinMethod();
            CloseMenuItem();
        }

        /// <summary>
        /// Builds the training-dose advice: an intro, a main part, and a closing part ending with
        /// the recommended value. It also sets the grade (cancelEnabled) and the value
        /// (nameDisposed). Both start from configured defaults, so they keep a value even when an
        /// early return skips the rest.
        /// </summary>
        private void ConnectNode()
        {
            queryDisposed = Strings.ProfessorText_Dosis_Einleitung_Default;
            categoryInstance = string.Empty;
            handlerHandle = string.Empty;
            cancelEnabled = OutlineSettings.SelectWindow(1636);
            nameDisposed = OutlineSettings.UncheckContext(1640);

            // Without usable current results, only the default intro is shown, with empty main and
            // closing parts. The grade and value stay at their defaults.
            if (colorToken == null || !colorToken.Dataok || colorToken.Results == null)
                return;

            // Overwrites whatever lockCache held from the constructor or the OrderDrive setter.
            // From here on it means only "there is no previous test".
            lockCache = containerSet == null;

            // First-test path: fixed texts, and an early return. The closing part does not get the
            // formatted recommended value that is appended at the end of this method.
            if (lockCache || containerSet.Results == null)
            {
                queryDisposed = Strings.ProfessorText_Dosis_Einleitung_FirstTest;
                categoryInstance = Strings.ProfessorText_Dosis_Hauptteil_FirstTest;
                handlerHandle = Strings.ProfessorText_Dosis_Schluß_FirstTest;
                return;
            }

            // All four deltas are current minus previous. A positive delta means improvement, for
            // example 62 - 55 = 7. They are compared against configured bands for rise, unchanged
            // and drop.
            double harddriveWidth = colorToken.Results.trainingskapazitaet - containerSet.Results.trainingskapazitaet;
            double dY12 = colorToken.Results.muskelstatus - containerSet.Results.muskelstatus;
            double dY23 = colorToken.Results.spannungsfaehigkeit - containerSet.Results.spannungsfaehigkeit;
            double dY13 = colorToken.Results.aktivierungsfaehigkeit - containerSet.Results.aktivierungsfaehigkeit;

            // When the gap between the two test dates is larger than the configured number of
            // days, the intro starts with the "last test long ago" sentence. Otherwise the intro
            // is cleared, so the band sentences below are appended to an empty string.
            if (colorToken.RefTest.Test.Datum - containerSet.RefTest.Test.Datum > TimeSpan.FromDays(OutlineSettings.UncheckContext(1648)))
                queryDisposed = Strings.ProfessorText_Dosis_Einleitung_LetzterTestVierMonateHer;
            else
                queryDisposed = string.Empty;

            // The capacity/trend checks below are independent ifs, not an else chain. Every
            // sentence whose band and trend match gets appended, in this order. How many apply
            // depends only on the configured limits.
            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1656))
            {
                if (harddriveWidth > OutlineSettings.UncheckContext(1664))
                    queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätÜber75_Steigerung;
            }
            // Unchanged is tested with an absolute delta. Small rises and drops inside the limit
            // therefore count as unchanged, while the rise and drop tests use signed deltas.
            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1672))
            {
                if (Math.Abs(harddriveWidth) <= OutlineSettings.UncheckContext(1680))
                    queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätÜber75_Unverändert;
            }
            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1688) && harddriveWidth < OutlineSettings.UncheckContext(1696))
            {
                queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätÜber75_Verschlechtert;
            }
            if (colorToken.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1704))
            {
                if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1712))
                {
                    if (harddriveWidth > OutlineSettings.UncheckContext(1720))
                        queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Steigerung;
                }
            }
            if (colorToken.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1728))
            {
                if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1736))
                {
                    if (Math.Abs(harddriveWidth) <= OutlineSettings.UncheckContext(1744))
                        queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Unverändert;
                }
            }
            if (colorToken.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1752))
            {
                if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1760))
                {
                    if (harddriveWidth < OutlineSettings.UncheckContext(1768))
                        queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Verschlechtert;
                }
            }
            if (colorToken.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1776))
            {
                if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1784) && harddriveWidth > OutlineSettings.UncheckContext(1792))
                    queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Steigerung;
            }
            if (colorToken.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1800))
            {
                if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1808))
                {
                    if (Math.Abs(harddriveWidth) <= OutlineSettings.UncheckContext(1816))
                        queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Unverändert;
                }
            }
            if (colorToken.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1824))
            {
                if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1832))
                {
                    if (harddriveWidth < OutlineSettings.UncheckContext(1840))
                        queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Verschlechtert;
                }
            }
            // Lowest capacity band: the low-capacity sentence is added, grade and value are fixed,
            // and the method returns. In this case categoryInstance and handlerHandle stay empty,
            // and the closing format at the end is never applied.
            if (colorToken.Results.trainingskapazitaet <= OutlineSettings.UncheckContext(1848))
            {
                queryDisposed = queryDisposed + Strings.ProfessorText_Dosis_Einleitung_KapazitätUnter25;
                cancelEnabled = OutlineSettings.SelectWindow(1856);
                nameDisposed = OutlineSettings.UncheckContext(1860);
                return;
            }

            // Three lines, one per measure (dY12, dY23, dY13), each classified as rise, unchanged
            // or drop.
            string status = string.Empty;
            string tmpText = string.Empty;
            // tmpText is not cleared between the three measures. If a delta falls in none of its
            // three bands, the text from the previous measure is used again for that line.
            if (dY12 > OutlineSettings.UncheckContext(1868))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Muskelstatus_Steigerung;
            if (Math.Abs(dY12) <= OutlineSettings.UncheckContext(1876))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Muskelstatus_Unverändert;
            if (dY12 < OutlineSettings.UncheckContext(1884))
                tmpText = Strings.ProfessorText_Dosis_Haupttext_Muskelstatus_Verschlechtert;
            status = tmpText;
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
            // A trailing newline is added after the last line, so the main text always ends with a
            // line break.
            status = status + Environment.NewLine + tmpText + Environment.NewLine;
            categoryInstance = status;

            // The closing text is picked from the 3x3x3 combination of the three trends, and then
            // split by capacity. These are independent ifs, so the last matching block wins for
            // handlerHandle, cancelEnabled and nameDisposed. If no block matches, the closing text
            // stays empty but still receives the formatted value below.
            if (dY12 > OutlineSettings.UncheckContext(1940))
            {
                if (dY23 > OutlineSettings.UncheckContext(1948))
                {
                    if (dY13 > OutlineSettings.UncheckContext(1956))
                    {
                        // In the "status rising" blocks with higher capacity, the value also
                        // depends on a second capacity limit. In the lower-capacity blocks it is
                        // fixed.
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(1964))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(1972);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(1976))
                                nameDisposed = OutlineSettings.UncheckContext(1984);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(1992);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2000);
                            nameDisposed = OutlineSettings.UncheckContext(2004);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2012))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2020))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2028);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2032))
                                nameDisposed = OutlineSettings.UncheckContext(2040);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2048);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2056);
                            nameDisposed = OutlineSettings.UncheckContext(2060);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2068))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2076))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2084);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2088))
                                nameDisposed = OutlineSettings.UncheckContext(2096);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2104);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2112);
                            nameDisposed = OutlineSettings.UncheckContext(2116);
                        }
                    }
                }
                if (Math.Abs(dY23) <= OutlineSettings.UncheckContext(2124))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2132))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2140))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2148);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2152))
                                nameDisposed = OutlineSettings.UncheckContext(2160);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2168);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2176);
                            nameDisposed = OutlineSettings.UncheckContext(2180);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2188))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2196))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2204);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2208))
                                nameDisposed = OutlineSettings.UncheckContext(2216);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2224);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2232);
                            nameDisposed = OutlineSettings.UncheckContext(2236);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2244))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2252))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2260);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2264))
                                nameDisposed = OutlineSettings.UncheckContext(2272);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2280);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2288);
                            nameDisposed = OutlineSettings.UncheckContext(2292);
                        }
                    }
                }
                // When tension capacity drops, the value does not depend on the second capacity
                // limit. Each capacity side has one fixed value.
                if (dY23 < OutlineSettings.UncheckContext(2300))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2308))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2316))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2324);
                            nameDisposed = OutlineSettings.UncheckContext(2328);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2336);
                            nameDisposed = OutlineSettings.UncheckContext(2340);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2348))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2356))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2364);
                            nameDisposed = OutlineSettings.UncheckContext(2368);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2376);
                            nameDisposed = OutlineSettings.UncheckContext(2380);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2388))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2396))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2404);
                            nameDisposed = OutlineSettings.UncheckContext(2408);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2416);
                            nameDisposed = OutlineSettings.UncheckContext(2420);
                        }
                    }
                }
            }
            if (Math.Abs(dY12) <= OutlineSettings.UncheckContext(2428))
            {
                if (dY23 > OutlineSettings.UncheckContext(2436))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2444))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2452))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2460);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2464))
                                nameDisposed = OutlineSettings.UncheckContext(2472);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2480);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2488);
                            nameDisposed = OutlineSettings.UncheckContext(2492);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2500))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2508))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2516);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2520))
                                nameDisposed = OutlineSettings.UncheckContext(2528);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2536);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2544);
                            nameDisposed = OutlineSettings.UncheckContext(2548);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2556))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2564))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2572);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2576))
                                nameDisposed = OutlineSettings.UncheckContext(2584);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2592);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2600);
                            nameDisposed = OutlineSettings.UncheckContext(2604);
                        }
                    }
                }
                if (Math.Abs(dY23) <= OutlineSettings.UncheckContext(2612))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2620))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2628))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2636);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2640))
                                nameDisposed = OutlineSettings.UncheckContext(2648);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2656);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2664);
                            nameDisposed = OutlineSettings.UncheckContext(2668);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2676))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2684))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2692);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2696))
                                nameDisposed = OutlineSettings.UncheckContext(2704);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2712);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2720);
                            nameDisposed = OutlineSettings.UncheckContext(2724);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2732))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2740))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2748);
                            if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(2752))
                                nameDisposed = OutlineSettings.UncheckContext(2760);
                            else
                                nameDisposed = OutlineSettings.UncheckContext(2768);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2776);
                            nameDisposed = OutlineSettings.UncheckContext(2780);
                        }
                    }
                }
                if (dY23 < OutlineSettings.UncheckContext(2788))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2796))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2804))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2812);
                            nameDisposed = OutlineSettings.UncheckContext(2816);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2824);
                            nameDisposed = OutlineSettings.UncheckContext(2828);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2836))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2844))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2852);
                            nameDisposed = OutlineSettings.UncheckContext(2856);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2864);
                            nameDisposed = OutlineSettings.UncheckContext(2868);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(2876))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2884))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2892);
                            nameDisposed = OutlineSettings.UncheckContext(2896);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2904);
                            nameDisposed = OutlineSettings.UncheckContext(2908);
                        }
                    }
                }
            }
            // In the "status dropping" branch, some combinations use one closing text for every
            // capacity. Capacity then only chooses the recommended value.
            if (dY12 < OutlineSettings.UncheckContext(2916))
            {
                if (dY23 > OutlineSettings.UncheckContext(2924))
                {
                    if (dY13 > OutlineSettings.UncheckContext(2932))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2940))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2948);
                            nameDisposed = OutlineSettings.UncheckContext(2952);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(2960);
                            nameDisposed = OutlineSettings.UncheckContext(2964);
                        }
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(2972))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(2980))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(2988);
                            nameDisposed = OutlineSettings.UncheckContext(2992);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(3000);
                            nameDisposed = OutlineSettings.UncheckContext(3004);
                        }
                    }
                    if (dY13 < OutlineSettings.UncheckContext(3012))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3020))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(3028);
                            nameDisposed = OutlineSettings.UncheckContext(3032);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(3040);
                            nameDisposed = OutlineSettings.UncheckContext(3044);
                        }
                    }
                }
                if (Math.Abs(dY23) <= OutlineSettings.UncheckContext(3052))
                {
                    if (dY13 > OutlineSettings.UncheckContext(3060))
                    {
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3068))
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75;
                            cancelEnabled = OutlineSettings.SelectWindow(3076);
                            nameDisposed = OutlineSettings.UncheckContext(3080);
                        }
                        else
                        {
                            handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75;
                            cancelEnabled = OutlineSettings.SelectWindow(3088);
                            nameDisposed = OutlineSettings.UncheckContext(3092);
                        }
                    }
                    // Closing text without a capacity suffix. The >= check chooses only between
                    // the two values.
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(3100))
                    {
                        handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich;
                        cancelEnabled = OutlineSettings.SelectWindow(3108);
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3112))
                            nameDisposed = OutlineSettings.UncheckContext(3120);
                        else
                            nameDisposed = OutlineSettings.UncheckContext(3128);
                    }
                    if (dY13 < OutlineSettings.UncheckContext(3136))
                    {
                        handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus;
                        cancelEnabled = OutlineSettings.SelectWindow(3144);
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3148))
                            nameDisposed = OutlineSettings.UncheckContext(3156);
                        else
                            nameDisposed = OutlineSettings.UncheckContext(3164);
                    }
                }
                if (dY23 < OutlineSettings.UncheckContext(3172))
                {
                    if (dY13 > OutlineSettings.UncheckContext(3180))
                    {
                        handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus;
                        cancelEnabled = OutlineSettings.SelectWindow(3188);
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3192))
                            nameDisposed = OutlineSettings.UncheckContext(3200);
                        else
                            nameDisposed = OutlineSettings.UncheckContext(3208);
                    }
                    if (Math.Abs(dY13) <= OutlineSettings.UncheckContext(3216))
                    {
                        handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich;
                        cancelEnabled = OutlineSettings.SelectWindow(3224);
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3228))
                            nameDisposed = OutlineSettings.UncheckContext(3236);
                        else
                            nameDisposed = OutlineSettings.UncheckContext(3244);
                    }
                    if (dY13 < OutlineSettings.UncheckContext(3252))
                    {
                        handlerHandle = Strings.ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus;
                        cancelEnabled = OutlineSettings.SelectWindow(3260);
                        if (colorToken.Results.trainingskapazitaet >= OutlineSettings.UncheckContext(3264))
                            nameDisposed = OutlineSettings.UncheckContext(3272);
                        else
                            nameDisposed = OutlineSettings.UncheckContext(3280);
                    }
                }
            }
            // The recommended value is inserted into the localized closing template and appended
            // to whatever closing text was chosen. This line is reached only when the method has
            // not returned earlier.
            handlerHandle = handlerHandle + string.Format(Strings.ProfessorText_Dosis_Schluß, nameDisposed);
        }

        /// <summary>
        /// Builds the endurance/strength balance text: intro (activeQuery), main part
        /// (sessionEnabled) and closing (filterAvailable).
        /// </summary>
        private void JoinMethod()
        {
            activeQuery = string.Empty;
            sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_Default;
            filterAvailable = string.Empty;

            // Missing or flagged-bad current results leave the default main text, with an empty
            // intro and closing.
            if (colorToken == null || colorToken.Results == null)
                return;
            if (!colorToken.Dataok)
                return;
            lockCache = (containerSet == null);
            // found starts from a configured flag. A previous test can only switch it, never reset
            // it from here.
            bool found = OutlineSettings.SelectWindow(3288) != 0;
            if (containerSet != null)
            {
                // Any exception while reading the test dates is swallowed. found then keeps its
                // configured starting value, and the text is built as if the date check did not
                // fire.
                try
                {
                    if (colorToken.RefTest.Test.Datum - containerSet.RefTest.Test.Datum > TimeSpan.FromDays(OutlineSettings.UncheckContext(3292)))
                        found = OutlineSettings.SelectWindow(3300) != 0;
                }
                catch
                { }
            }
            double percent = 0;
            // Needs more entries than the configured minimum index before two of them are read.
            // percent is their sum scaled by a configured factor. For example, entries 30 and 20
            // with a factor of 1 give 50.
            if (captionLength != null && captionLength.Length > OutlineSettings.SelectWindow(3304))
                percent = (captionLength[OutlineSettings.SelectWindow(3308)] + captionLength[OutlineSettings.SelectWindow(3312)]) * OutlineSettings.UncheckContext(3316);
            else
            {
                // Too few entries: only the "no data" closing is set, and the method returns with
                // an empty intro and the default main text.
                percent = OutlineSettings.UncheckContext(3324);
                filterAvailable = Strings.ProfessorText_Kompaß_Schluß_KeineDaten;
                return;
            }

            // A first test, or a long gap since the previous one, uses the "old or new" text set.
            // This path returns before the standard closing is set, so filterAvailable stays empty
            // here.
            if (lockCache || found)
            {
                // When there is both no previous test and a long gap, the long-gap intro wins.
                if (found)
                    activeQuery = Strings.ProfessorText_Kompaß_Einleitung_LetzterTestVierMonateHer;
                else
                    activeQuery = Strings.ProfessorText_Kompaß_Einleitung_FirstTest;
                // These band checks are independent. If the configured limits leave a gap, percent
                // there keeps the default main text. If they overlap, the later assignment wins.
                if (percent > OutlineSettings.UncheckContext(3332))
                    sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_AltOderNeu_AusdauerÜber75;
				if (percent >= OutlineSettings.UncheckContext(3340) && percent < OutlineSettings.UncheckContext(3348))
                    sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_AltOderNeu_Ausdauer50Bis75;
                if (percent >= OutlineSettings.UncheckContext(3356) && percent < OutlineSettings.UncheckContext(3364))
                    sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_AltOderNeu_Ausdauer25Bis50;
                if (percent < OutlineSettings.UncheckContext(3372))
                    sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_AltOderNeu_AusdauerUnter25;
                return;
            }
            else
            {
                // The percent bands only apply above the configured capacity limit. Otherwise a
                // single low-capacity text replaces them.
                if (colorToken.Results.trainingskapazitaet > OutlineSettings.UncheckContext(3380))
                {
                    // Uses this object's own lockHeader field (OpenDeployment), not
                    // Results.trainingskapazitaet, to decide whether the distribution changed.
                    if (Math.Abs(lockHeader) > OutlineSettings.UncheckContext(3388))
                        activeQuery = Strings.ProfessorText_Kompaß_Einleitung_VerteilungVerändert;
                    else
                        activeQuery = Strings.ProfessorText_Kompaß_Einleitung_VerteilungGleich;
                    if (percent >= OutlineSettings.UncheckContext(3396))
                        sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_AusdauerÜber75;
					if (percent >= OutlineSettings.UncheckContext(3404) && percent < OutlineSettings.UncheckContext(3412))
                        sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_Ausdauer50Bis75;
                    if (percent >= OutlineSettings.UncheckContext(3420) && percent < OutlineSettings.UncheckContext(3428))
                        sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_Ausdauer25Bis50;
                    if (percent < OutlineSettings.UncheckContext(3436))
                        sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_AusdauerUnter25;
                }
                else
                    sessionEnabled = Strings.ProfessorText_Kompaß_Hauptteil_TrainingskapazitätUnter25;
            }
            // Only the comparison path reaches the standard closing.
            filterAvailable = Strings.ProfessorText_Kompaß_Schluß;
        }

        /// <summary>
        /// Builds the left/right imbalance risk text (outputInstance), its closing (firstOptions)
        /// and its level (query). childPath is cleared here and not set again in this method.
        /// </summary>
        private void CloseMenuItem()
        {
            childPath = string.Empty;
            outputInstance = Strings.ProfessorText_Risiko_Hauptteil_Default;
            // With no current test or no results, only the default main text is set. query and
            // firstOptions keep whatever they held before.
            if (colorToken != null)
            {
                if (colorToken.Results != null)
                {
                    // Low imbalance band, based on the absolute value of the current side
                    // difference. The sign of risiko decides right versus left.
                    if (Math.Abs(colorToken.Results.risiko) <= OutlineSettings.UncheckContext(3444))
                    {
                        outputInstance = Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz1;
                        // A very small difference gets a single "balanced" sentence. The side and
                        // SelectStub sentences are used only above that limit.
                        if (Math.Abs(colorToken.Results.risiko) < OutlineSettings.UncheckContext(3452))
                        {
                            outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz2;
                        }
                        else
                        {
                            if (colorToken.Results.risiko > OutlineSettings.UncheckContext(3460))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz3_Rechts;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz3_Links;
                            // A positive result from SelectStub picks the reflex sentence, a
                            // negative one picks the voluntary sentence. Values between the two
                            // configured limits add neither.
                            double ggi = SelectStub(colorToken);
                            if (ggi > OutlineSettings.UncheckContext(3468))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz4_Reflektorisch;
                            if (ggi < OutlineSettings.UncheckContext(3476))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz4_Willkürlich;
                        }
                        // Adds a sentence when the previous test showed a larger imbalance. This
                        // needs previous results. Without them, the sentence is skipped quietly.
                        if (containerSet != null && containerSet.Results != null)
                        {
                            if (Math.Abs(containerSet.Results.risiko) > OutlineSettings.UncheckContext(3484))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz5;
                        }
                        // Two side pairs (statoKvFmax/statoKvi02 and elastoKvi02/elastoKviPos) are
                        // compared by absolute value with a configured margin. At most one
                        // sentence per pair is added, since both directions cannot exceed each
                        // other by a positive margin.
                        if (Math.Abs(colorToken.Results.statoKvFmax) > Math.Abs(colorToken.Results.statoKvi02) + OutlineSettings.UncheckContext(3492))
                        {
                            // statoKvFmax and elastoKviPos map a positive sign to the opposite side
                            // from elastoKvi02. The Links/Rechts order differs per pair on
                            // purpose, so keep it when editing.
                            if (colorToken.Results.statoKvFmax > OutlineSettings.UncheckContext(3500))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz6_Links;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz6_Rechts;
                        }
                        if (Math.Abs(colorToken.Results.statoKvi02) > Math.Abs(colorToken.Results.statoKvFmax) + OutlineSettings.UncheckContext(3508))
                        {
                            if (colorToken.Results.statoKvi02 > OutlineSettings.UncheckContext(3516))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz7_Rechts;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz7_Links;
                        }
                        if (Math.Abs(colorToken.Results.elastoKvi02) > Math.Abs(colorToken.Results.elastoKviPos) + OutlineSettings.UncheckContext(3524))
                        {
                            if (colorToken.Results.elastoKvi02 > OutlineSettings.UncheckContext(3532))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz8_Rechts;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz8_Links;
                        }
                        if (Math.Abs(colorToken.Results.elastoKviPos) > Math.Abs(colorToken.Results.elastoKvi02) + OutlineSettings.UncheckContext(3540))
                        {
                            if (colorToken.Results.elastoKviPos > OutlineSettings.UncheckContext(3548))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz9_Links;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceGering_Satz9_Rechts;
                        }
                        firstOptions = Strings.ProfessorText_Risiko_Schluß_DysbalanceGering;
                        query = OutlineSettings.SelectWindow(3556);
                    }
                    else
                    {
                        // Medium band: strictly between the two configured limits. It returns
                        // early. Everything outside this band, including values exactly on a
                        // limit, falls through to the high-imbalance text below.
                        if (Math.Abs(colorToken.Results.risiko) > OutlineSettings.UncheckContext(3560))
                        {
                            if (Math.Abs(colorToken.Results.risiko) < OutlineSettings.UncheckContext(3568))
                            {
                                // The absolute imbalance is put into the localized sentence as its
                                // number.
                                if (colorToken.Results.risiko > OutlineSettings.UncheckContext(3576))
                                    outputInstance = string.Format(Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz1_Rechts,
                                        Math.Abs(colorToken.Results.risiko));
                                else
                                    outputInstance = string.Format(Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz1_Links,
                                        Math.Abs(colorToken.Results.risiko));
                                if (containerSet != null && containerSet.Results != null)
                                {
                                    // Compares previous and current imbalance with a margin. For
                                    // previous 10, current 6 and a margin of 2, the previous
                                    // imbalance is larger by more than the margin, so the
                                    // "improved" sentence is added.
                                    if (Math.Abs(containerSet.Results.risiko) > OutlineSettings.UncheckContext(3584) + Math.Abs(colorToken.Results.risiko))
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz2;
                                    if (Math.Abs(containerSet.Results.risiko) + OutlineSettings.UncheckContext(3592) < Math.Abs(colorToken.Results.risiko))
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz3;
                                }
                                // A negative variationSpread makes Math.Sqrt return NaN. The
                                // comparison is then false and the sentence is skipped.
                                if (Math.Sqrt(colorToken.Results.variationSpread) < OutlineSettings.UncheckContext(3600))
                                    outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz4;
                                if (Math.Abs(colorToken.Results.statoKvFmax) > Math.Abs(colorToken.Results.statoKvi02) + OutlineSettings.UncheckContext(3608))
                                {
                                    if (colorToken.Results.statoKvFmax > OutlineSettings.UncheckContext(3616))
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz5_Links;
                                    else
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz5_Rechts;
                                }
                                if (Math.Abs(colorToken.Results.statoKvi02) > Math.Abs(colorToken.Results.statoKvFmax) + OutlineSettings.UncheckContext(3624))
                                {
                                    if (colorToken.Results.statoKvi02 > OutlineSettings.UncheckContext(3632))
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz6_Rechts;
                                    else
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz6_Links;
                                }
                                if (Math.Abs(colorToken.Results.elastoKvi02) > Math.Abs(colorToken.Results.elastoKviPos) + OutlineSettings.UncheckContext(3640))
                                {
                                    if (colorToken.Results.elastoKvi02 > OutlineSettings.UncheckContext(3648))
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz7_Rechts;
                                    else
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz7_Links;
                                }
                                if (Math.Abs(colorToken.Results.elastoKviPos) > Math.Abs(colorToken.Results.elastoKvi02) + OutlineSettings.UncheckContext(3656))
                                {
                                    if (colorToken.Results.elastoKviPos > OutlineSettings.UncheckContext(3664))
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz8_Links;
                                    else
                                        outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz8_Rechts;
                                }
                                double gcm = SelectStub(colorToken);
                                if (gcm > OutlineSettings.UncheckContext(3672))
                                    outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz9_Reflektorisch;
                                if (gcm < OutlineSettings.UncheckContext(3680))
                                    outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceMittel_Satz9_Willkürlich;
                                firstOptions = Strings.ProfessorText_Risiko_Schluß_DysbalanceMittel;
                                query = OutlineSettings.SelectWindow(3688);
                                return;
                            }
                        }
                        // High band: reached either because the absolute value is not above the
                        // lower medium limit or because it is not below the upper one.
                        if (colorToken.Results.risiko > OutlineSettings.UncheckContext(3692))
                            outputInstance = string.Format(Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz1_Rechts,
                                Math.Abs(colorToken.Results.risiko));
                        else
                            outputInstance = string.Format(Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz1_Links,
                                Math.Abs(colorToken.Results.risiko));
                        if (containerSet != null && containerSet.Results != null)
                        {
                            // Unlike the medium band, these two checks add the margin to different
                            // sides. Both sentences can be appended for the same pair of tests.
                            if (Math.Abs(containerSet.Results.risiko) + OutlineSettings.UncheckContext(3700) > Math.Abs(colorToken.Results.risiko))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz2;
                            if (Math.Abs(containerSet.Results.risiko) < Math.Abs(colorToken.Results.risiko) + OutlineSettings.UncheckContext(3708))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz3;
                        }
                        if (Math.Sqrt(colorToken.Results.variationSpread) < OutlineSettings.UncheckContext(3716))
                            outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz4;
                        if (Math.Abs(colorToken.Results.statoKvFmax) > Math.Abs(colorToken.Results.statoKvi02) + OutlineSettings.UncheckContext(3724))
                        {
                            if (colorToken.Results.statoKvFmax > OutlineSettings.UncheckContext(3732))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz5_Links;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz5_Rechts;
                        }
                        if (Math.Abs(colorToken.Results.statoKvi02) > Math.Abs(colorToken.Results.statoKvFmax) + OutlineSettings.UncheckContext(3740))
                        {
                            if (colorToken.Results.statoKvi02 > OutlineSettings.UncheckContext(3748))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz6_Rechts;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz6_Links;
                        }
                        if (Math.Abs(colorToken.Results.elastoKvi02) > Math.Abs(colorToken.Results.elastoKviPos) + OutlineSettings.UncheckContext(3756))
                        {
                            if (colorToken.Results.elastoKvi02 > OutlineSettings.UncheckContext(3764))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz7_Rechts;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz7_Links;
                        }
                        if (Math.Abs(colorToken.Results.elastoKviPos) > Math.Abs(colorToken.Results.elastoKvi02) + OutlineSettings.UncheckContext(3772))
                        {
                            if (colorToken.Results.elastoKviPos > OutlineSettings.UncheckContext(3780))
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz8_Links;
                            else
                                outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz8_Rechts;
                        }
                        double ggi = SelectStub(colorToken);
                        if (ggi > OutlineSettings.UncheckContext(3788))
                            outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz9_Reflektorisch;
                        if (ggi < OutlineSettings.UncheckContext(3796))
                            outputInstance += Strings.ProfessorText_Risiko_Hauptteil_DysbalanceHoch_Satz9_Willkürlich;
                        firstOptions = Strings.ProfessorText_Risiko_Schluß_DysbalanceHoch;
                        query = OutlineSettings.SelectWindow(3804);
                    }
                }
            }
        }

        /// <summary>
        /// Returns |mean of one triple of result values| minus |mean of another triple|. The sign
        /// picks the reflex or voluntary sentence. A missing test or missing results return
        /// configured fallback values. The parameter name hides the class constant of the same name
        /// inside this method.
        /// </summary>
        private double SelectStub(MemoryScope queryHandle)
        {
            if (queryHandle == null)
                return OutlineSettings.UncheckContext(3808);
            if (queryHandle.Results == null)
                return OutlineSettings.UncheckContext(3816);

            // Each triple is divided by a configured divisor. A zero divisor gives infinity or
            // NaN, and NaN fails every comparison made by the callers.
            double plain = (queryHandle.Results.elastoKvFmax + queryHandle.Results.elastoKvi02 + queryHandle.Results.elastoKviPos) / OutlineSettings.UncheckContext(3824);
            double flex = (queryHandle.Results.statoKvFmax + queryHandle.Results.statoKvi02 + queryHandle.Results.statoKviPos) / OutlineSettings.UncheckContext(3832);
            return Math.Abs(plain) - Math.Abs(flex);
        }
    }
}
