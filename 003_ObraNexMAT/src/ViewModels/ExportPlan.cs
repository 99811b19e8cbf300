/*
 * Export record for a plan with its name, description and sequence of days.
 */
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.ViewModels
{
    class ExportPlan
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public IEnumerable<ExportDayOfPlan> Days { get; set; }
    }
}
