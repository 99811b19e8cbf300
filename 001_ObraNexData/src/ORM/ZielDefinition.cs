/*
 * Describes a goal as integer shares across KraftAnteil, KraftAusdauerAnteil, AusdauerAnteil,
 * AGTAnteil and one optional extra category, plus a name and a description that are limited on
 * assignment. The shares are free integers until Normalisieren rescales them in place so that, for
 * non-negative shares, they add up to 100.
 */
using System;

namespace ObraNex.Data.ORM
{
    public class ZielDefinition
    {
        private Guid _iD = Guid.Empty;
        private string _name = string.Empty;
        private string _beschreibung = string.Empty;
        private int _kraftAnteil;
        private int _kraftAusdauerAnteil;
        private int _AusdauerAnteil;
        private int _koerperStatik;
        private int _aGTAnteil;
        private Guid _extraKategorieID = Guid.Empty;
        private int _extraKategorieAnteil;

        public ZielDefinition()
        {
        }

        public Guid ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = ORMTools.limitString(value, 50); }
        }

        public string Beschreibung
        {
            get { return _beschreibung; }
            set { _beschreibung = ORMTools.limitString(value, 400); }
        }

        public int KraftAnteil
        {
            get { return _kraftAnteil; }
            set { _kraftAnteil = value; }
        }

        public int KraftAusdauerAnteil
        {
            get { return _kraftAusdauerAnteil; }
            set { _kraftAusdauerAnteil = value; }
        }

        public int AusdauerAnteil
        {
            get { return _AusdauerAnteil; }
            set { _AusdauerAnteil = value; }
        }

        public int KoerperStatik
        {
            get { return _koerperStatik; }
            set { _koerperStatik = value; }
        }

        public int AGTAnteil
        {
            get { return _aGTAnteil; }
            set { _aGTAnteil = value; }
        }

        public Guid ExtraKategorieID
        {
            get { return _extraKategorieID; }
            set { _extraKategorieID = value; }
        }

        public int ExtraKategorieAnteil
        {
            get { return _extraKategorieAnteil; }
            set { _extraKategorieAnteil = value; }
        }

        public bool System { get; set; }

        public void Normalisieren()
        {
            // Die Anteile adiert auf 100% korrigieren
            double summe = 0.0;
            // KoerperStatik is cleared and left out of the total.
            KoerperStatik = 0;
            // Without an extra category its share is dropped, so it cannot take any part of the
            // 100.
            if (ExtraKategorieID == Guid.Empty)
            {
                ExtraKategorieAnteil = 0;
            }

            // summe is a double, so the divisions below are floating point, not integer division.
            summe = AGTAnteil + AusdauerAnteil + KraftAnteil + KraftAusdauerAnteil + ExtraKategorieAnteil;
            // When the counted shares total zero or less, the whole 100 goes to
            // KraftAusdauerAnteil and the other shares are left as they were.
            if (summe <= 0.0)
            {
                KraftAusdauerAnteil = 100;
                return;
            }

            // Casting to int truncates, so the scaled shares can fall short of 100. Example: AGT
            // 1, Ausdauer 1, Kraft 1, rest 0 gives summe 3 and 33 each, a total of 99.
            AGTAnteil = (int)((AGTAnteil / summe) * 100.0);
            AusdauerAnteil = (int)((AusdauerAnteil / summe) * 100.0);
            ExtraKategorieAnteil = (int)((ExtraKategorieAnteil / summe) * 100.0);
            KraftAnteil = (int)((KraftAnteil / summe) * 100.0);
            KraftAusdauerAnteil = (int)((KraftAusdauerAnteil / summe) * 100.0);
            // The shortfall goes to the largest share, with ties resolved in the order AGT,
            // Ausdauer, Extra, Kraft, then KraftAusdauer; in the example AGT becomes 34. The
            // remainder is added only when it is positive.
            int allthepercentages = 100 - AGTAnteil - AusdauerAnteil - ExtraKategorieAnteil - KraftAnteil - KraftAusdauerAnteil;
            if (allthepercentages > 0)
            {
                if (AGTAnteil >= AusdauerAnteil && AGTAnteil >= ExtraKategorieAnteil && AGTAnteil >= KraftAnteil && AGTAnteil >= KraftAusdauerAnteil)
                {
                    AGTAnteil += allthepercentages;
                    return;
                }

                if (AusdauerAnteil >= AGTAnteil && AusdauerAnteil >= ExtraKategorieAnteil && AusdauerAnteil >= KraftAnteil && AusdauerAnteil >= KraftAusdauerAnteil)
                {
                    AusdauerAnteil += allthepercentages;
                    return;
                }

                if (ExtraKategorieAnteil >= AGTAnteil && ExtraKategorieAnteil >= AusdauerAnteil && ExtraKategorieAnteil >= KraftAnteil && ExtraKategorieAnteil >= KraftAusdauerAnteil)
                {
                    ExtraKategorieAnteil += allthepercentages;
                    return;
                }

                if (KraftAnteil >= AGTAnteil && KraftAnteil >= AusdauerAnteil && KraftAnteil >= ExtraKategorieAnteil && KraftAnteil >= KraftAusdauerAnteil)
                {
                    KraftAnteil += allthepercentages;
                    return;
                }

                KraftAusdauerAnteil += allthepercentages;
            }
        }
    }
}
