/*
 * Export record for a group, holding its ID, name and nested subgroups.
 */
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.ViewModels
{
    class ExportGroup
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public IEnumerable<ExportSubGroup> SubGroups { get; set; }
    }
}
