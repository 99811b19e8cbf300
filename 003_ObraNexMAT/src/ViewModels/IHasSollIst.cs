/*
 * Single hook that asks the implementer to refresh its SollIst state.
 */
namespace ObraNex.MAT.ViewModels
{
    public interface IHasSollIst
    {
        void UpdateSollIst();
    }
}
