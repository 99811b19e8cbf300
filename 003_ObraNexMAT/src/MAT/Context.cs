/*
 * Computes a six-value recommendation from a current test's Results, optionally compared with a
 * previous test. Callers set AktuellerTest and, as needed, VorherigerTest, Kategorie, MitToleranz,
 * TrainingstagWert and Trainingsbelastungen, then call Berechnen and read GesamtTage or ToString.
 * Berechnen maps the mean gradient to a value and mixes three ViewConverter distributions. It bins
 * the sum into ergebnis, applies threshold rules on muskelstatus, spannungsfaehigkeit and
 * aktivierungsfaehigkeit, then normalises with Normieren and rounds with Runden. Each call
 * replaces ergebnis.
 */
using System;
using System.Collections.Generic;

namespace MAT {
    class Context {
        private const int StandardWert = 60;
        private const int Anzahl = 4;
        private double[] ergebnis;
        private int kategorie;
        private bool mitToleranz;
        private MemoryScope aktuellerTest;
        private MemoryScope vorherigerTest;
        private List<double> testZeitpunkt;
        private List<double> trainingsbelastungen;
        /// <summary>
        /// Starts at the lower bound of 60 that the TrainingstagWert setter enforces, so both
        /// constructors yield a value inside its range.
        /// </summary>
        private double trainingstagWert = 60;

        /// <summary>
        /// Only the current test is set here; the previous test, both lists and the result stay
        /// null until they are assigned.
        /// </summary>
        public Context(MemoryScope aktuell) {
            ergebnis = null;
            aktuellerTest = aktuell;
            vorherigerTest = null;
        }

        public Context() {
            trainingstagWert = 60;
            ergebnis = null;
            aktuellerTest = null;
            vorherigerTest = null;
        }

        /// <summary>
        /// Gets Empfehlung.
        /// </summary>
        public double[] GesamtTage => ergebnis;

        /// <summary>
        /// Gets or sets the kategorie.
        /// </summary>
        public int Kategorie {
            get => kategorie;
            set {
                kategorie = value;
            }
        }

        /// <summary>
        /// The setter clamps to 60..1000, so 45 becomes 60, 1200 becomes 1000 and 250 is kept.
        /// </summary>
        public double TrainingstagWert {
            get => trainingstagWert;

            set {
                if (value < 60) {
                    trainingstagWert = 60;
                    return;
                }
                if (value > 1000) {
                    trainingstagWert = 1000;
                    return;
                }
                trainingstagWert = value;
            }
        }

        public bool MitToleranz {
            get => mitToleranz;
            set {
                mitToleranz = value;
            }
        }

        internal MemoryScope AktuellerTest {
            get => aktuellerTest;
            set {
                aktuellerTest = value;
            }
        }

        internal MemoryScope VorherigerTest {
            get => vorherigerTest;
            set {
                vorherigerTest = value;
            }
        }

        public List<double> TestZeitpunkt {
            get => testZeitpunkt;
            set {
                testZeitpunkt = value;
            }
        }

        /// <summary>
        /// Berechnen reads this only when the previous test has Results and TrainingstagWert is
        /// above 60; a null or empty list skips that rule.
        /// </summary>
        public List<double> Trainingsbelastungen {
            get => trainingsbelastungen;
            set {
                trainingsbelastungen = value;
            }
        }

        /// <summary>
        /// Berechnet die Empfehlung.
        /// </summary>
        public void Berechnen() {
            bool vergleich = false;
            // A fresh six-entry array replaces any earlier result, so GesamtTage is non-null after
            // every call, even when the method returns early.
            ergebnis = new double[6];
            // Bounds, step and start value come from OutlineSettings lookups. These entries are
            // what GesamtTage holds when a later check returns early.
            for (int i = OutlineSettings.SelectWindow(4092); i < OutlineSettings.SelectWindow(4108); i += OutlineSettings.SelectWindow(4104)) {
                ergebnis[i] = OutlineSettings.UncheckContext(4096);
            }
            // No current test, or a current test without Results, leaves the initial values in
            // place.
            if (aktuellerTest == null) {
                return;
            }
            DockingPaneInfo aktuell = aktuellerTest.Results;

            if (aktuell == null) {
                return;
            }
            // vergleich becomes true whenever a previous test is set, even if its Results is null
            // and vorherig stays null.
            DockingPaneInfo vorherig = null;
            if (vorherigerTest != null) {
                vorherig = vorherigerTest.Results;
                vergleich = true;
            }
            // A trainingskapazitaet below 300 sets only the first entry and ends the calculation, with no
            // normalisation.
            if (aktuell != null && aktuell.trainingskapazitaet < 300) {
                ergebnis[0] = 1;
                return;
            }
            // The mean gradient is clamped and mapped linearly per category. Kategorie 0 clamps to
            // 0.5..10 and computes 30.81·w − 92.74, so w = 4 gives 30.5. Any other Kategorie
            // clamps to 0..5 and computes 37.82·w − 4.34, so w = 2 gives 71.3.
            double wert = aktuell.meanGradient;
            if (kategorie == 0) {
                if (wert < 0.5) {
                    wert = 0.5;
                }
                if (wert > 10) {
                    wert = 10;
                }
                wert = (wert * 30.81) - 92.74;
            } else {
                if (wert < 0) {
                    wert = 0;
                }
                if (wert > 5) {
                    wert = 5;
                }
                wert = (wert * 37.82) - 4.34;
            }
            // basis is built from OutlineSettings lookups, and the mapped value is held within its
            // MinValue..MaxValue before any distribution is filled.
            ViewConverter basis = new ViewConverter(OutlineSettings.SelectWindow(4236), OutlineSettings.UncheckContext(4240), OutlineSettings.UncheckContext(4248));
            if (wert < basis.MinValue) {
                wert = basis.MinValue;
            }
            if (wert > basis.MaxValue) {
                wert = basis.MaxValue;
            }
            // With MitToleranz, two distributions are added into basis instead of filling basis at
            // wert itself: one at wert minus a looked-up offset and one at wert plus a looked-up
            // offset.
            if (mitToleranz) {
                ViewConverter unten = new ViewConverter(OutlineSettings.SelectWindow(4256), OutlineSettings.UncheckContext(4260), OutlineSettings.UncheckContext(4268));
                ViewConverter oben = new ViewConverter(OutlineSettings.SelectWindow(4276), OutlineSettings.UncheckContext(4280), OutlineSettings.UncheckContext(4288));
                unten.FillNormalDistribution(wert - OutlineSettings.UncheckContext(4296), OutlineSettings.UncheckContext(4304), OutlineSettings.UncheckContext(4312));
                oben.FillNormalDistribution(wert + OutlineSettings.UncheckContext(4320), OutlineSettings.UncheckContext(4328), OutlineSettings.UncheckContext(4336));
                basis.Add(unten);
                basis.Add(oben);
            } else {
                basis.FillNormalDistribution(wert, OutlineSettings.UncheckContext(4344), OutlineSettings.UncheckContext(4352));
            }
            // The second component sits at a fixed looked-up position, independent of the test.
            // The third is placed at TrainingstagWert, so that property's clamping bounds where it
            // can land.
            ViewConverter zweite = new ViewConverter(OutlineSettings.SelectWindow(4360), OutlineSettings.UncheckContext(4364), OutlineSettings.UncheckContext(4372));
            wert = OutlineSettings.UncheckContext(4380);
            zweite.FillNormalDistribution(wert, OutlineSettings.UncheckContext(4388), OutlineSettings.UncheckContext(4396));
            ViewConverter dritte = new ViewConverter(OutlineSettings.SelectWindow(4404), OutlineSettings.UncheckContext(4408), OutlineSettings.UncheckContext(4416));
            dritte.FillNormalDistribution(TrainingstagWert, OutlineSettings.UncheckContext(4424), OutlineSettings.UncheckContext(4432));
            // The three components are summed into gesamt and normalised, and Bin turns the sum
            // into verteilung. A null or too short verteilung returns with the initial entries.
            ViewConverter gesamt = new ViewConverter(OutlineSettings.SelectWindow(4440), OutlineSettings.UncheckContext(4444), OutlineSettings.UncheckContext(4452));
            gesamt.Add(basis);
            gesamt.Add(zweite);
            gesamt.Add(dritte);
            gesamt.Normalize();
            double[] verteilung = gesamt.Bin(OutlineSettings.SelectWindow(4460));
            if (verteilung == null || verteilung.Length < OutlineSettings.SelectWindow(4464)) {
                return;
            }
            // Copies the binned values over the initial entries within the looked-up range.
            for (int i = OutlineSettings.SelectWindow(4468); i < OutlineSettings.SelectWindow(4476); i += OutlineSettings.SelectWindow(4472)) {
                ergebnis[i] = verteilung[i];
            }
            // The following rules add to, set or divide entries by comparing the current test's
            // muskelstatus, spannungsfaehigkeit and aktivierungsfaehigkeit with looked-up
            // thresholds; they run before the first normalisation.
            double index = (double)aktuell.muskelstatus;
            if (index < OutlineSettings.UncheckContext(4480)) {
                ergebnis[OutlineSettings.SelectWindow(4488)] = OutlineSettings.UncheckContext(4492);
            }
            if (index < OutlineSettings.UncheckContext(4500)) {
                ergebnis[OutlineSettings.SelectWindow(4508)] = ergebnis[OutlineSettings.SelectWindow(4512)] / OutlineSettings.UncheckContext(4516);
            }
            if (index > OutlineSettings.UncheckContext(4524)) {
                if (aktuell.spannungsfaehigkeit < OutlineSettings.UncheckContext(4532) && aktuell.aktivierungsfaehigkeit < OutlineSettings.UncheckContext(4540)) {
                    ergebnis[OutlineSettings.SelectWindow(4548)] += OutlineSettings.UncheckContext(4552);
                }
            }
            if (aktuell.spannungsfaehigkeit > OutlineSettings.UncheckContext(4560)) {
                if (aktuell.muskelstatus < OutlineSettings.UncheckContext(4568)) {
                    if (aktuell.aktivierungsfaehigkeit < OutlineSettings.UncheckContext(4576)) {
                        ergebnis[OutlineSettings.SelectWindow(4584)] += OutlineSettings.UncheckContext(4588);
                    }
                }
            }
            // Normieren returns a new array; its adjustments also change the old one, which is
            // discarded here.
            ergebnis = Normieren(ergebnis);
            // When a previous test is set and TrainingstagWert is below a looked-up threshold,
            // four entries may be overwritten, the result is rounded and the method ends, so none
            // of the comparison rules below run.
            if (TrainingstagWert < OutlineSettings.UncheckContext(4596) && vergleich) {
                if (ergebnis[OutlineSettings.SelectWindow(4604)] + ergebnis[OutlineSettings.SelectWindow(4608)] > OutlineSettings.UncheckContext(4612)) {
                    ergebnis[OutlineSettings.SelectWindow(4620)] = OutlineSettings.UncheckContext(4624);
                    ergebnis[OutlineSettings.SelectWindow(4632)] = OutlineSettings.UncheckContext(4636);
                    ergebnis[OutlineSettings.SelectWindow(4644)] = OutlineSettings.UncheckContext(4648);
                    ergebnis[OutlineSettings.SelectWindow(4656)] = OutlineSettings.UncheckContext(4660);
                }
                ergebnis = Runden(ergebnis, OutlineSettings.UncheckContext(4668));
                return;
            }
            // The comparison rules run only when the previous test has Results; vergleich alone
            // does not guarantee that.
            if (vorherig != null) {
                // The change in muskelstatus since the previous test is compared with looked-up
                // limits together with trainingskapazitaet.
                double differenz = aktuell.muskelstatus - vorherig.muskelstatus;
                if (aktuell.trainingskapazitaet > OutlineSettings.UncheckContext(4676)) {
                    if (aktuell.trainingskapazitaet < OutlineSettings.UncheckContext(4684) && differenz < OutlineSettings.UncheckContext(4692)) {
                        ergebnis[OutlineSettings.SelectWindow(4700)] = OutlineSettings.UncheckContext(4704);
                    }
                }
                if (aktuell.trainingskapazitaet > OutlineSettings.UncheckContext(4712) && differenz > OutlineSettings.UncheckContext(4720)) {
                    ergebnis[OutlineSettings.SelectWindow(4728)] += OutlineSettings.UncheckContext(4732);
                }
                // aktuellerTest.Results and vorherigerTest.Results are the same objects as aktuell
                // and vorherig, so this is the change in meanGradient. A rise above a limit
                // adjusts an entry only while that entry is below a cap; a drop below another
                // limit adjusts an entry unconditionally.
                if (aktuellerTest.Results.meanGradient - vorherigerTest.Results.meanGradient > OutlineSettings.UncheckContext(4740)) {
                    if (ergebnis[OutlineSettings.SelectWindow(4748)] < OutlineSettings.UncheckContext(4752)) {
                        ergebnis[OutlineSettings.SelectWindow(4760)] += OutlineSettings.UncheckContext(4764);
                    }
                }
                if (aktuellerTest.Results.meanGradient - vorherigerTest.Results.meanGradient < OutlineSettings.UncheckContext(4772)) {
                    ergebnis[OutlineSettings.SelectWindow(4780)] += OutlineSettings.UncheckContext(4784);
                }
                double indexDifferenz = (double)(aktuell.muskelstatus - vorherig.muskelstatus);
                // A muskelstatus drop below a limit adds two entries onto two others, then sets
                // one entry to a fixed looked-up value.
                if (indexDifferenz < OutlineSettings.UncheckContext(4792)) {
                    ergebnis[OutlineSettings.SelectWindow(4800)] += ergebnis[OutlineSettings.SelectWindow(4804)];
                    ergebnis[OutlineSettings.SelectWindow(4808)] += ergebnis[OutlineSettings.SelectWindow(4812)];
                    ergebnis[OutlineSettings.SelectWindow(4816)] = OutlineSettings.UncheckContext(4820);
                }
                if (indexDifferenz > OutlineSettings.UncheckContext(4828)) {
                    if (aktuell.trainingskapazitaet > OutlineSettings.UncheckContext(4836)) {
                        ergebnis[OutlineSettings.SelectWindow(4844)] += OutlineSettings.UncheckContext(4848);
                    }
                }
                // Renormalises after the comparison adjustments, before the load check and the
                // final rounding.
                ergebnis = Normieren(ergebnis);
                // The setter never stores less than 60, so this branch runs for any value above
                // the minimum; at exactly 60 the else branch below applies.
                if (TrainingstagWert > 60) {
                    if (trainingsbelastungen != null) {
                        // The load rule needs at least one recorded load and a testCount above a
                        // looked-up minimum.
                        if (trainingsbelastungen.Count > 0 && aktuell.testCount > OutlineSettings.SelectWindow(4868)) {
                            // Computes the mean and population standard deviation of the loads,
                            // dividing by n rather than n − 1. For example, loads 2, 4 and 6 give
                            // mean 4 and a deviation of sqrt(8 / 3) ≈ 1.63.
                            double[] x = trainingsbelastungen.ToArray();
                            double mittelwert = 0;
                            double abweichung;
                            long anzahl = x.Length;
                            double summe = 0;
                            long j = 0;
                            for (; j < anzahl; j += 1) {
                                summe += x[j];
                            }
                            mittelwert = summe / anzahl;
                            summe = 0;
                            j = 0;
                            for (; j < anzahl; j += 1) {
                                abweichung = x[j] - mittelwert;
                                summe += abweichung * abweichung;
                            }
                            // Applies when the loads vary little and the current meanGradient lies
                            // close to their mean. cl is derived from two entries, scaled, offset,
                            // possibly reduced and divided. Then four entries are overwritten, one
                            // with a looked-up value minus cl and another with cl itself.
                            if (Math.Sqrt(summe / anzahl) < OutlineSettings.UncheckContext(4912)) {
                                if (Math.Abs(aktuell.meanGradient - mittelwert) < OutlineSettings.UncheckContext(4920)) {
                                    double cl = (ergebnis[OutlineSettings.SelectWindow(4928)] + ergebnis[OutlineSettings.SelectWindow(4932)]) * OutlineSettings.UncheckContext(4936) + OutlineSettings.UncheckContext(4944);
                                    if (cl > OutlineSettings.UncheckContext(4952)) {
                                        cl -= OutlineSettings.UncheckContext(4960);
                                    }
                                    cl /= OutlineSettings.UncheckContext(4968);
                                    ergebnis[OutlineSettings.SelectWindow(4976)] = OutlineSettings.UncheckContext(4980) - cl;
                                    ergebnis[OutlineSettings.SelectWindow(4988)] = OutlineSettings.UncheckContext(4992);
                                    ergebnis[OutlineSettings.SelectWindow(5000)] = OutlineSettings.UncheckContext(5004);
                                    ergebnis[OutlineSettings.SelectWindow(5012)] = cl;
                                }
                            }
                        }
                    }
                } else if (ergebnis[OutlineSettings.SelectWindow(5016)] + ergebnis[OutlineSettings.SelectWindow(5020)] > OutlineSettings.UncheckContext(5024)) {
                    ergebnis[OutlineSettings.SelectWindow(5032)] = OutlineSettings.UncheckContext(5036);
                    ergebnis[OutlineSettings.SelectWindow(5044)] = OutlineSettings.UncheckContext(5048);
                    ergebnis[OutlineSettings.SelectWindow(5056)] = OutlineSettings.UncheckContext(5060);
                    ergebnis[OutlineSettings.SelectWindow(5068)] = OutlineSettings.UncheckContext(5072);
                }
            }
            // Final rounding; the early-return path at the low TrainingstagWert check does its own
            // rounding.
            ergebnis = Runden(ergebnis, OutlineSettings.UncheckContext(5080));
        }

        /// <summary>
        /// Changes werte in place and also returns a separate array; Berechnen discards the old
        /// array by reassigning ergebnis.
        /// </summary>
        private double[] Normieren(double[] werte) {
            double summe = 0;
            double[] result = new double[werte.Length];
            // b is the sum of two looked-up entries. When b falls below or rises above looked-up
            // limits, one entry is adjusted before the total is taken.
            double b = werte[OutlineSettings.SelectWindow(5096)] + werte[OutlineSettings.SelectWindow(5100)];
            if (b < OutlineSettings.UncheckContext(5104)) {
                werte[OutlineSettings.SelectWindow(5112)] += OutlineSettings.UncheckContext(5116);
            }
            if (b > OutlineSettings.UncheckContext(5124)) {
                werte[OutlineSettings.SelectWindow(5132)] += OutlineSettings.UncheckContext(5136);
            }
            // Entries below a looked-up floor are replaced before they count toward summe.
            for (int x = OutlineSettings.SelectWindow(5144); x < werte.Length; x += OutlineSettings.SelectWindow(5164)) {
                if (werte[x] < OutlineSettings.UncheckContext(5148)) {
                    werte[x] = OutlineSettings.UncheckContext(5156);
                }
                summe += werte[x];
            }
            // A total not above the threshold leaves result all zeros. Otherwise each entry in the
            // looked-up range is divided by summe, and any entry outside that range stays 0.
            if (summe > OutlineSettings.UncheckContext(5168)) {
                for (int x = OutlineSettings.SelectWindow(5176); x < OutlineSettings.SelectWindow(5184); x += OutlineSettings.SelectWindow(5180)) {
                    result[x] = werte[x] / summe;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString() {
            // A missing or too short result gives an empty string rather than partial text.
            if (ergebnis == null) {
                return string.Empty;
            }
            if (ergebnis.Length < OutlineSettings.SelectWindow(5188)) {
                return string.Empty;
            }
            string retVal = string.Empty;

            // Each entry is scaled by a looked-up factor and appended using a format string from
            // GroupSettings.BatchBuildMenu.
            for (int i = OutlineSettings.SelectWindow(5192); i < ergebnis.Length; i += OutlineSettings.SelectWindow(5204)) {
                retVal += string.Format(GroupSettings.BatchBuildMenu(155867), ergebnis[i] * OutlineSettings.UncheckContext(5196));
            }
            return retVal;
        }

        /// <summary>
        /// Rundet die Werte mit dem angegebenen Faktor ab und schlägt den Rundungsrest einem Wert zu.
        /// </summary>
        /// <param name="werte">The array.</param>
        /// <param name="faktor">The factor.</param>
        /// <returns></returns>
        public double[] Runden(double[] werte, double faktor) {
            // Null input gives null output, and werte itself is never changed.
            if (werte == null) {
                return null;
            }
            // Truncates each value onto a grid of 1 / faktor and adds the total truncation loss to
            // one entry, so the rounded sum matches the input sum up to floating-point error. With
            // faktor 100, 0.3333 and 0.6667 become 0.33 and 0.66; r = 1.0 and b = 0.99, so 0.01
            // goes to the chosen entry.
            double[] vektorNeu = new double[werte.Length];
            double r = 0;
            double b = 0;
            for (int x = OutlineSettings.SelectWindow(5224); x < werte.Length; x += OutlineSettings.SelectWindow(5228)) {
                vektorNeu[x] = werte[x] * faktor;
                // Math.Truncate rounds toward zero, so negative values move up: −0.257 with faktor
                // 100 becomes −0.25.
                vektorNeu[x] = Math.Truncate(vektorNeu[x]);
                vektorNeu[x] /= faktor;
                r += werte[x];
                b += vektorNeu[x];
            }
            vektorNeu[OutlineSettings.SelectWindow(5232)] += r - b;

            return vektorNeu;
        }
    }
}
