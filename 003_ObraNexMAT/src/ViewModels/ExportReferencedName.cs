/*
 * Minimal export record pairing an ID with a display name.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportReferencedName
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }
}
