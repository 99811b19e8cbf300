/*
 * Plain export record for an appointment with its time span. The test suite and phase type are
 * optional references by ID.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportAppointment
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public Guid? TestSuite { get; set; }
        public Guid? PhaseTypeID { get; set; }
        public Guid GroupAppointmentID { get; set; }
    }
}
