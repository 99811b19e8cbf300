/*
 * Export record for one numbered day of a plan and its workouts.
 */
using System.Collections.Generic;

namespace ObraNex.MAT.ViewModels
{
    class ExportDayOfPlan
    {
        public int Index { get; set; }

        public IEnumerable<ExportWorkout> Workouts { get; set; }
    }
}
