/*
 * Builds one ExportToCycViewModel in the static constructor, with a new ModelFactory, two empty
 * athlete lists and a fixed start-date window, and exposes it through ViewModel.
 */
using System;
using System.Collections.Generic;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    public static class ExportToCycViewModelDesignTimeFactory
    {
        static ExportToCycViewModelDesignTimeFactory()
        {
            // 0 != 0 is false and 1 != 0 is true, so only workouts are selected and exercise
            // templates are not.
            bool exerciseTemplates = 0 != 0;
            bool workouts = 1 != 0;
            DateTime startDateStart = new DateTime(2020, 5, 1);
            DateTime startDateEnd = new DateTime(2020, 5, 13);

            ViewModel = new ExportToCycViewModel(new ModelFactory(), new List<AthletPersonData>(), new List<AthletPersonData>(), exerciseTemplates, workouts, startDateStart, startDateEnd);
        }

        internal static ExportToCycViewModel ViewModel
        {
            get;
            set;
        }
    }
}
