/*
 * Gruppenanalyse Profil page with a settable date range, current parameter and current
 * ITestModule, refreshed through Update.
 */
using ObraNex.MAT.Models;
using System;

namespace ObraNex.MAT.ViewModels
{
    public interface IGruppenanalyseProfilPageViewModel
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        ParameterViewModel CurrentParameter { get; set; }
        ITestModule CurrentTestSuite { get; set; }
        void Update();
    }
}
