/*
 * Export record for one training event. It holds its time span, integer property and extra values,
 * a group appointment link and the workout it contains.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportTrainingEvent
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public int Property { get; set; }
        public int Extra { get; set; }
        public Guid GroupAppointmentID { get; set; }
        public ExportWorkout Workout { get; set; }
    }
}
