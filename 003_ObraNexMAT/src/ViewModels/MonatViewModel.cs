using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// view model for the content of a specific month
    /// </summary>
    internal class MonatViewModel : BindableBase
    {
        /// <summary>
        /// creates a new VM for the whole month
        /// </summary>
        /// <param name="jahr">year to show</param>
        /// <param name="monat">month to show</param>
        /// <param name="onNavigate">action to use when navigating to a date (mainly for the days VM)</param>
        /// <param name="selectedInterval">currently selected date range to show all selected days as selected</param>
        public MonatViewModel(int jahr, int monat, Action<DateTime> onNavigate, DateTimeRange selectedInterval)
        {
            // The first of the month drives both the display name and the start of the week
            // search; an invalid year or month throws here.
            var first = new DateTime(jahr, monat, 1);
            Name = first.ToString("MMMM"); // e.g. "November"

            var list = new List<WochenViewModel>();
            // first day of week logic
            var date = Models.ModelTools.getFirstDayOfWeek(first);
            // Do-while so the first week is always added, even when it starts in the previous
            // month.
            do
            {
                list.Add(new WochenViewModel(date, monat, onNavigate, selectedInterval));
                // Each week is a fixed seven days; the loop ends once the next week's start lies
                // outside the month, so a month usually yields four to six weeks.
                date = date + TimeSpan.FromDays(7);
            } while (date.Month == monat);  // while we are within the wanted month

            Wochen = list;
        }

        /// <summary>
        /// name of the month
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// collection with all weeks in the wanted month
        /// </summary>
        public IReadOnlyCollection<WochenViewModel> Wochen { get; }
    }
}
