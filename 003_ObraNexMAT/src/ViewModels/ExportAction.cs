/*
 * Plain export record for one executed action, carrying its load, force curve, jump parameters and
 * optional jump time.
 */
using ObraNex.Data.ORM;
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportAction
    {
        public Guid ID { get; set; }
        public double ExecutionTypeID { get; set; }
        public bool Valid { get; set; }
        public double WeightPlusLoad { get; set; }
        public ForceCurveData ForceCurve { get; set; }
        /// <summary>
        /// The array elements are nullable, so individual parameters can be absent.
        /// </summary>
        public double?[] JumpParameter { get; set; }
        public DateTime? JumpTime { get; set; }
    }
}
