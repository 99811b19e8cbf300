/*
 * Export record for one test session: suite, filter, computer name, date and weight, plus its log,
 * the executed actions and free info text.
 */
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.ViewModels
{
    class ExportTest
    {
        public Guid ID { get; set; }
        public Guid TestSuiteID { get; set; }
        public Guid PerformanceFilterID { get; set; }
        public string ComputerName { get; set; }
        public DateTime Date { get; set; }
        public double Weight { get; set; }
        public ExportTestLog Log { get; set; }
        public IEnumerable<ExportAction> Actions { get; set; }
        public string Info { get; set; }
    }
}
