/*
 * Export record for a workout. It holds descriptive texts, state flags such as active, template,
 * computed and course, base workout and pool references, an optional date, its exercises and its
 * linked target IDs.
 */
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.ViewModels
{
    class ExportWorkout
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public bool IsTemplate { get; set; }
        public bool IsComputed { get; set; }
        public DateTime DefaultTime { get; set; }
        public bool IsIncreasingEffectiveness { get; set; }
        public bool IsDevelopment { get; set; }
        public Guid BaseWorkoutID { get; set; }
        public bool IsCourse { get; set; }
        public Guid PoolID { get; set; }
        public bool IsBeginner { get; set; }
        /// <summary>
        /// Date and LastChanged are nullable, unlike DefaultTime, so a workout may carry no
        /// concrete date.
        /// </summary>
        public DateTime? Date { get; set; }
        public IEnumerable<ExportExercise> Exercises { get; set; }
        public IEnumerable<Guid> TargetIDs { get; set; }
        public bool System { get; set; }
        public DateTime? LastChanged { get; set; }
        public bool IsCompetition { get; set; }
    }
}
