/*
 * Export record for a subgroup with its ID, name and associated target tests.
 */
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.ViewModels
{
    class ExportSubGroup
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public IEnumerable<ExportTest> TargetTests { get; set; }
    }
}
