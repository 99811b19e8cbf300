/*
 * Asks the implementer to refresh its status text from a UEbungModel.
 */
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    public interface IHasStatusText
    {
        void UpdateStatusText(UEbungModel uebungModel);
    }
}
