/*
 * Gruppenanalyse fitness page with a settable date range and Update.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    public interface IGruppenanalyseFitnessPageViewModel
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        void Update();
    }
}
