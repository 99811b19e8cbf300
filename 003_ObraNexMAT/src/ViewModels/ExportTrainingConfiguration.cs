/*
 * Export record for an athlete's training configuration. It holds the target, planning mode, days,
 * range, limitation flags, variation, level, value and motivity, the ratio weights as doubles, an
 * extra category and preview settings.
 */
using ObraNex.MAT.Models.Training;
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportTrainingConfiguration
    {
        public Guid TargetID { get; set; }
        public bool AutomaticPlanning { get; set; }
        public int TrainingDays { get; set; }
        public int MaximumRange { get; set; }
        public bool HasKneeLimitation { get; set; }
        public bool HasBackLimitation { get; set; }
        public int ExerciseVariation { get; set; }
        public int Level { get; set; }
        public double Value { get; set; }
        public int Motivity { get; set; }
        public double StrengthRatio { get; set; }
        public double StrengthEnduranceRatio { get; set; }
        public double EnduranceRatio { get; set; }
        public double BalanceRatio { get; set; }
        public double ExtraRatio { get; set; }
        public Guid ExtraCategoryID { get; set; }
        public Guid PreviewReferencePlanID { get; set; }
        public DateTime PreviewStartDate { get; set; }
        /// <summary>
        /// Holds the whole reference plan alongside PreviewReferencePlanID. Details reuses the
        /// training model type KonfigurationsTabDetails directly.
        /// </summary>
        public ExportPlan ReferencePlan { get; set; }
        public KonfigurationsTabDetails Details { get; set; }
    }
}
