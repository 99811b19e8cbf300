/*
 * Gruppenanalyse page with settable start and end dates, change notification and Update.
 */
using System;
using System.ComponentModel;

namespace ObraNex.MAT.ViewModels
{
    public interface IGruppenanalysePageViewModel : INotifyPropertyChanged
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        void Update();
    }
}
