/*
 * Places a TerminEintrag on a calendar day. syncTerminDatenToTermin turns the entry's second
 * offsets into Anfang, Ende and Dauer, and TerminToTermindaten writes a moved slot back as
 * seconds. Dauer changes only through syncTerminDatenToTermin, so it stays zero until that runs.
 */
using System;

namespace ObraNex.MAT.Kalender {
    public class KalenderTermin
    {
        #region Membervariablen
        private DateTime _anfang;
        private DateTime _ende;
        private TimeSpan _dauer;
        private TerminEintrag _terminDaten;
        #endregion

        #region Properties
        public KalenderTermin() { }

        /// <summary>
        /// Ohne Datum, relative Zeit im Tag
        /// </summary>
        public DateTime Anfang {
            get => _anfang;
            set => _anfang = value;
        }

        public DateTime Ende {
            get => _ende;
            set => _ende = value;
        }

        public TimeSpan Dauer => _dauer;

        public TerminEintrag TerminDaten {
            get => _terminDaten;
            set => _terminDaten = value;
        }
        #endregion

        /// <summary>
        /// Übernimmt Ausführungszeit und Dauer der Termindaten
        /// Wird nur beim Verschieben auf links und rechts aktiv und nicht beim laden
        /// </summary>
        public void syncTerminDatenToTermin() {
            if (_terminDaten == null)
                return;
            TimeSpan ZeitTag = _anfang.TimeOfDay;
            // Swaps the time of day and keeps the date: Anfang 10:30 with TerminOrderTime 3600
            // becomes 10:30 + 1 h − 10:30 = 01:00 on the same day.
            _anfang = _anfang.AddSeconds(_terminDaten.TerminOrderTime) - ZeitTag;
            // With TerminDuration 1800 this gives Ende 01:30 and Dauer 30 minutes.
            _ende = _anfang.AddSeconds(_terminDaten.TerminDuration);
            _dauer = _ende - _anfang;
        }

        public void TerminToTermindaten() {
            if (_terminDaten == null)
                return;
            TimeSpan ZeitTag = _anfang.TimeOfDay;
            // The int casts drop fractional seconds, and only the time of day of Anfang is stored,
            // not its date.
            _terminDaten.TerminOrderTime = (int)ZeitTag.TotalSeconds;
            _terminDaten.TerminDuration = (int)(_ende - _anfang).TotalSeconds;
        }
    }
}
