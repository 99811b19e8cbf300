/*
 * Copy constructor duplicates an entry. The base copy shares Data, so a Termin payload is then
 * replaced by a new Termin built from the shared one.
 */
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Kalender {
    public class AllgemeinerTerminEintrag : TerminEintrag {
        public AllgemeinerTerminEintrag() {            
        }

        public AllgemeinerTerminEintrag(AllgemeinerTerminEintrag te) 
            : base(te) {
            var veraenderlicherTermin = Data as Termin;
            if (veraenderlicherTermin != null)
            {
                Data = new Termin(veraenderlicherTermin);
            }
        }
    }
}
