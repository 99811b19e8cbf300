/*
 * Export record pairing a machine ID with a usage value.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportSelectedMachine
    {
        public Guid ID { get; set; }
        public int Usage { get; set; }
    }
}
