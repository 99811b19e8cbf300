/*
 * Builds lower and upper bound envelopes from measurement history. Linie_Berechnen clears all
 * state and takes the current measurement's extreme loads as maximum and minimum. It flags whether
 * that measurement's valid actions reach those extremes within offset. Then, over every valid
 * action in the history list whose load lies within offset of those extremes, it records the
 * smallest and largest ArrayData values per index. These go into eight MldAction envelopes, split
 * into Elasto and Stato, max and min. Results are read through the properties afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.ORM;

namespace MAT {
    public class ProjectCollection {
        /// <summary>
        /// Holds the larger of the current measurement's Elasto and Stato max loads, at least 0;
        /// each call resets it to 0 first.
        /// </summary>
        private double maxIntensity;
        /// <summary>
        /// Each Untergrenze holds the smallest value seen per ArrayData index and each Obergrenze
        /// the largest; all are null until Linie_Berechnen runs with a non-empty list.
        /// </summary>
        private MldAction statoMinUntergrenze;
        private MldAction elastoMinUntergrenze;
        private MldAction statoMaxUntergrenze;
        private MldAction elastoMaxUntergrenze;
        private MldAction statoMinObergrenze;
        private MldAction elastoMinObergrenze;
        private MldAction statoMaxObergrenze;
        private MldAction elastoMaxObergrenze;
        /// <summary>
        /// Set when a valid action in the current measurement reaches the matching extreme within
        /// offset; the public setters let callers override them.
        /// </summary>
        private bool statoMinVorhanden;
        private bool statoMaxVorhanden;
        private bool elastoMinVorhanden;
        private bool elastoMaxVorhanden;
        public ProjectCollection() {
            Linie_Init();
        }
        /// <summary>
        /// Initialisierungsroutine
        /// </summary>
        private void Linie_Init() {
            maxIntensity = 0;
            statoMinUntergrenze = null;
            elastoMinUntergrenze = null;
            statoMaxUntergrenze = null;
            elastoMaxUntergrenze = null;
            statoMinObergrenze = null;
            elastoMinObergrenze = null;
            statoMaxObergrenze = null;
            elastoMaxObergrenze = null;
            statoMaxVorhanden = false;
            statoMinVorhanden = false;
            elastoMaxVorhanden = false;
            elastoMinVorhanden = false;
        }
        /// <summary>
        /// Max Intensity.
        /// </summary>
        public double MaxIntensity {
            get { return maxIntensity; }
        }
        public bool StatoMinVorhanden {
            get { return statoMinVorhanden; }
            set { statoMinVorhanden = value; }
        }
        public bool StatoMaxVorhanden {
            get { return statoMaxVorhanden; }
            set { statoMaxVorhanden = value; }
        }
        public bool ElastoMinVorhanden {
            get { return elastoMinVorhanden; }
            set { elastoMinVorhanden = value; }
        }
        public bool ElastoMaxVorhanden {
            get { return elastoMaxVorhanden; }
            set { elastoMaxVorhanden = value; }
        }
        public MldAction StatoMinUntergrenze {
            get { return statoMinUntergrenze; }
        }
        public MldAction ElastoMinUntergrenze {
            get { return elastoMinUntergrenze; }
        }
        public MldAction StatoMaxUntergrenze {
            get { return statoMaxUntergrenze; }
        }
        public MldAction ElastoMaxUntergrenze {
            get { return elastoMaxUntergrenze; }
        }
        public MldAction StatoMinObergrenze {
            get { return statoMinObergrenze; }
        }
        public MldAction ElastoMinObergrenze {
            get { return elastoMinObergrenze; }
        }
        public MldAction StatoMaxObergrenze {
            get { return statoMaxObergrenze; }
        }
        public MldAction ElastoMaxObergrenze {
            get { return elastoMaxObergrenze; }
        }
        public void Linie_Berechnen(List<MldTestActions> list, MldTestActions aktuelleMessung, double offset) {
            // Clearing first means an early return leaves null envelopes and false flags rather
            // than results from an earlier call.
            Linie_Init();
            if (aktuelleMessung == null) {
                return;
            }
            // The maximum is the larger of the current Elasto and Stato max loads, never below 0;
            // the minimum is the smaller of the current Elasto and Stato min loads, never above 100.
            double maximum = 0;
            double minimum = 100;
            if (aktuelleMessung.ElastomaxLoad > maximum) {
                maximum = aktuelleMessung.ElastomaxLoad;
            }
            if (aktuelleMessung.ElastominLoad < minimum) {
                minimum = aktuelleMessung.ElastominLoad;
            }
            if (aktuelleMessung.StatominLoad < minimum) {
                minimum = aktuelleMessung.StatominLoad;
            }
            if (aktuelleMessung.StatomaxLoad > maximum) {
                maximum = aktuelleMessung.StatomaxLoad;
            }
            maxIntensity = maximum;
            // The flags come only from the current measurement; the history list is not consulted
            // for them.
            foreach (MldAction action in aktuelleMessung.ActionList) {
                if (action.Gueltig) {
                    if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto || action.Ausfuehrung == MldAction.ExecutionTypeEnum.reaktiv) {
                        // Both tests must hold: within offset of the type's own max load, and
                        // above the overall maximum minus offset, which may come from the other
                        // type. With ElastomaxLoad 80, StatomaxLoad 90 and offset 5, an elasto
                        // action at 82 passes the first test (2 < 5) but fails the second (82 <
                        // 85), so the flag stays false.
                        if (Math.Abs(action.LastinProzent - aktuelleMessung.ElastomaxLoad) < offset) {
                            if (action.LastinProzent > maximum - offset) {
                                elastoMaxVorhanden = true;
                            }
                        }
                        // The min flags mirror this, using the overall minimum plus offset.
                        if (Math.Abs(action.LastinProzent - aktuelleMessung.ElastominLoad) < offset) {
                            if (action.LastinProzent < minimum + offset) {
                                elastoMinVorhanden = true;
                            }
                        }
                    }
                    if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.stato) {
                        if (Math.Abs(action.LastinProzent - aktuelleMessung.StatomaxLoad) < offset) {
                            if (action.LastinProzent > maximum - offset) {
                                statoMaxVorhanden = true;
                            }
                        }
                        if (Math.Abs(action.LastinProzent - aktuelleMessung.StatominLoad) < offset) {
                            if (action.LastinProzent < minimum + offset) {
                                statoMinVorhanden = true;
                            }
                        }
                    }
                }
            }
            // Without history, the flags and maxIntensity stay set but all eight envelopes remain
            // null.
            if (list == null || list.Count < 1) {
                return;
            }
            elastoMaxUntergrenze = new MldAction();
            elastoMinObergrenze = new MldAction();
            statoMinUntergrenze = new MldAction();
            elastoMinUntergrenze = new MldAction();
            statoMaxObergrenze = new MldAction();
            statoMaxUntergrenze = new MldAction();
            statoMinObergrenze = new MldAction();
            elastoMaxObergrenze = new MldAction();
            // Seeds indices 0 to 8, with lower envelopes at 100 and upper envelopes at 0, so the
            // first matching value replaces both. If nothing matches, a pair keeps its seeds, and
            // its lower bound of 100 lies above its upper bound of 0.
            for (int i = 0; i < 9; i++) {
                elastoMaxUntergrenze.ArrayData[i] = 100;
                elastoMinUntergrenze.ArrayData[i] = 100;
                elastoMinObergrenze.ArrayData[i] = 0;
                statoMaxUntergrenze.ArrayData[i] = 100;
                statoMaxObergrenze.ArrayData[i] = 0;
                statoMinObergrenze.ArrayData[i] = 0;
                statoMinUntergrenze.ArrayData[i] = 100;
                elastoMaxObergrenze.ArrayData[i] = 0;
            }
            // Every entry of the list is scanned, and the Vorhanden flags do not gate this pass.
            foreach (MldTestActions actions in list) {
                foreach (MldAction action in actions.ActionList) {
                    if (action.Gueltig) {
                        // elasto and reaktiv actions feed the same Elasto envelopes.
                        if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto || action.Ausfuehrung == MldAction.ExecutionTypeEnum.reaktiv) {
                            // History actions are matched against the current measurement's
                            // overall maximum, not against their own measurement's loads. The
                            // strict comparison means an offset of zero or less matches nothing.
                            if (Math.Abs(action.LastinProzent - maximum) < offset) {
                                // Elasto max uses every third index from 0 (0, 3, 6), so other
                                // indices of these envelopes keep their seeds.
                                for (int i = 0; i < 9; i += 3) {
                                    if (elastoMaxUntergrenze.ArrayData[i] > action.ArrayData[i]) {
                                        elastoMaxUntergrenze.ArrayData[i] = action.ArrayData[i];
                                    }
                                    if (elastoMaxObergrenze.ArrayData[i] < action.ArrayData[i]) {
                                        elastoMaxObergrenze.ArrayData[i] = action.ArrayData[i];
                                    }
                                }
                            }
                            if (Math.Abs(action.LastinProzent - minimum) < offset) {
                                // Elasto min uses every third index from 1 (1, 4, 7).
                                for (int i = 1; i < 9; i += 3) {
                                    if (elastoMinUntergrenze.ArrayData[i] > action.ArrayData[i]) {
                                        elastoMinUntergrenze.ArrayData[i] = action.ArrayData[i];
                                    }
                                    if (elastoMinObergrenze.ArrayData[i] < action.ArrayData[i]) {
                                        elastoMinObergrenze.ArrayData[i] = action.ArrayData[i];
                                    }
                                }
                            }
                        }
                        // Stato actions are handled the same way, against the same overall maximum
                        // and minimum.
                        if (action.Ausfuehrung == MldAction.ExecutionTypeEnum.stato) {
                            if (Math.Abs(action.LastinProzent - maximum) < offset) {
                                // Stato max uses indices 2, 5 and 8.
                                for (int i = 2; i < 9; i += 3) {
                                    if (statoMaxUntergrenze.ArrayData[i] > action.ArrayData[i]) {
                                        statoMaxUntergrenze.ArrayData[i] = action.ArrayData[i];
                                    }
                                    if (statoMaxObergrenze.ArrayData[i] < action.ArrayData[i]) {
                                        statoMaxObergrenze.ArrayData[i] = action.ArrayData[i];
                                    }
                                }
                            }
                            if (Math.Abs(action.LastinProzent - minimum) < offset) {
                                for (int i = 4; i < 9; i += 3) {
                                    if (statoMinUntergrenze.ArrayData[i] > action.ArrayData[i]) {
                                        statoMinUntergrenze.ArrayData[i] = action.ArrayData[i];
                                    }
                                    if (statoMinObergrenze.ArrayData[i] < action.ArrayData[i]) {
                                        statoMinObergrenze.ArrayData[i] = action.ArrayData[i];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
