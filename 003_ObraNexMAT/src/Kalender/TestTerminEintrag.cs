/*
 * Plain TerminEintrag subclass that adds nothing to its base.
 */
namespace ObraNex.MAT.Kalender
{
    public class TestTerminEintrag : TerminEintrag
    {
        public TestTerminEintrag() {      
        }
    }
}
