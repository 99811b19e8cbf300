/*
 * Named recording holding a CenterOfPreasure view model, fed COPData together with the active mini
 * game.
 */
using static ObraNex.ElroLin.ObraNexCOP;

namespace ObraNex.MAT.ViewModels
{
    public interface IRecording
    {
        string Name { get; }
        CenterOfPreasureViewModel CopViewModel { get; }

        void OnDataReceived(COPData data, IMiniGame activeMiniGame);
    }
}
