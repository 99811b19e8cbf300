/*
 * Export record for a translation: its ID, name and five range texts, Range1 to Range5.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportTranslation
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Range1 { get; set; }
        public string Range2 { get; set; }
        public string Range3 { get; set; }
        public string Range4 { get; set; }
        public string Range5 { get; set; }
    }
}
