/*
 * Plain export record for a target definition. It holds a name and description, integer ratios for
 * strength, strength endurance, endurance and balance, body statics, an extra category with its
 * ratio, and a system flag.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportTargetDefinition
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int StrengthRatio { get; set; }
        public int StrengthEnduranceRatio { get; set; }
        public int EnduranceRatio { get; set; }
        public int BodyStatics { get; set; }
        public int BalanceRatio { get; set; }
        public Guid ExtraCategoryID { get; set; }
        public int ExtraRatio { get; set; }
        public bool System { get; set; }
    }
}
