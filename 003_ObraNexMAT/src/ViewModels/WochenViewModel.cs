/*
 * Builds one calendar week of day view models from a start date. Days outside the given month stay
 * null, so each slot keeps its weekday position.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    internal class WochenViewModel : BindableBase
    {
        public WochenViewModel(DateTime wochenstart, Int32 monat, Action<DateTime> onNavigate, DateTimeRange selectedInterval)
        {
            var tage = new TagViewModel[7];
            for (Int32 i = 0; i < 7; i += 1)
            {
                // Days from a neighbouring month are skipped, but the date still advances, so
                // later days land in the right slot.
                if (wochenstart.Month == monat)
                    tage[i] = new TagViewModel(wochenstart, onNavigate, selectedInterval);
                wochenstart += TimeSpan.FromDays(1);
            }
            Tage = tage;
        }
        public IReadOnlyList<TagViewModel> Tage { get; }
    }
}
