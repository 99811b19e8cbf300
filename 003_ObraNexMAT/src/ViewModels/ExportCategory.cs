/*
 * Plain export record for an exercise category. It holds its value type, display names for two
 * values and the extra fields, a color stored as an int, image bytes and display settings.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportCategory
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public int ValueType { get; set; }
        public string Value1Name { get; set; }
        public string Value2Name { get; set; }
        public string ExtraNumberName { get; set; }
        public string ExtraTextName { get; set; }
        public int Color { get; set; }
        public byte[] Image { get; set; }
        public int DisplayType { get; set; }
        public int WorkoutDisplayType { get; set; }
        public string WorkoutDisplayName { get; set; }
    }
}
