/*
 * Mini game fed COPData, with a zoom, start and stop, and a nullable active state.
 */
using static ObraNex.ElroLin.ObraNexCOP;

namespace ObraNex.MAT.ViewModels
{
    public interface IMiniGame
    {
        COPData CopCurveData { get; set; }
        double Zoom { get; }

        void Start();
        void Stop();
        bool? IsActive { get; }
    }
}
