/*
 * Export record for a weight bearing range within a category. It holds a training range ID, a
 * value divisor, and a minimum, maximum and default for each of the two values and the extra
 * value.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportWeightBearingRange
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid CategoryID { get; set; }
        public int TrainingRangeID { get; set; }
        public double ValueDivisor { get; set; }
        /// <summary>
        /// The three min/max/default triples use the same layout for Value1, Value2 and Extra.
        /// </summary>
        public double Value1Min { get; set; }
        public double Value1Max { get; set; }
        public double Value1Default { get; set; }
        public double Value2Min { get; set; }
        public double Value2Max { get; set; }
        public double Value2Default { get; set; }
        public double ExtraMin { get; set; }
        public double ExtraMax { get; set; }
        public double ExtraDefault { get; set; }
    }
}
