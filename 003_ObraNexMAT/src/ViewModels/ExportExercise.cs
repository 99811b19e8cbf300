/*
 * Plain export record for one exercise instance. It links to its template and weight bearing range
 * by ID and holds two values, the extra fields and optional pauses.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportExercise
    {
        public Guid ID { get; set; }
        public Guid TemplateID { get; set; }
        public Guid WeightBearingRangeID { get; set; }
        public string Name { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public double Value1 { get; set; }
        public double Value2 { get; set; }
        public double ExtraNumber { get; set; }
        public string ExtraText { get; set; }
        /// <summary>
        /// The pauses are nullable, so an exercise can leave them unset.
        /// </summary>
        public int? PauseBetweenSeries { get; set; }
        public int? PauseAfterExercise { get; set; }
    }
}
