/*
 * Implemented by the owner of an Athlet tab list to move the selected item first.
 */
namespace ObraNex.MAT.ViewModels
{
    public interface IAthletTabListOwner
    {
        void MoveSelectedToFront();
    }
}
