/*
 * Export record for a training target that references a target definition. It holds a base value
 * with cycle and test adjustments, ratio weights, an extra category, four resistance values, a
 * trust level, text, flags and training days.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportTrainingTarget
    {
        public Guid ID { get; set; }
        public Guid TargetDefinitionID { get; set; }
        /// <summary>
        /// Both bounds are non-nullable DateTime values, so an unset bound serializes as
        /// DateTime.MinValue, not null.
        /// </summary>
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public double BaseValue { get; set; }
        public double CycleAdjustment { get; set; }
        public double TestAdjustment { get; set; }
        public double StrengthRatio { get; set; }
        public double StrengthEnduranceRatio { get; set; }
        public double EnduranceRatio { get; set; }
        public double BalanceRatio { get; set; }
        public double ExtraRatio { get; set; }
        public Guid ExtraCategoryID { get; set; }
        public double Resistance1 { get; set; }
        public double Resistance2 { get; set; }
        public double Resistance3 { get; set; }
        public double Resistance4 { get; set; }
        public int TrustLevel { get; set; }
        public string Text { get; set; }
        public bool IsDevelopment { get; set; }
        public bool IsManual { get; set; }
        public int TrainingDays { get; set; }
    }
}
