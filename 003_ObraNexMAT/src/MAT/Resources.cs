/*
 * Holds only compile-time constants: string keys for stored settings, integer step and selection
 * values, and a block of double values that are all zero. Being const, they are fixed at build
 * time and cannot be changed by configuration at run time.
 */
namespace ObraNex.MAT
{
    /// <summary>Constants of the test page (TestMainViewModel): settings keys, step sizes and the parameter passed with each execution choice.</summary>
    internal static class Resources
    {
        internal const string global_BestSettingsStrings = "ColumnOrder";
        internal const string global_BlankFromSettings = ",";
        internal const string global_SettingsProvider = "DisplayCurveSelect";
        internal const string ArrowImage = "ArrowImage";
        internal const int global_DetailDiagrammStepSize = 1;
        internal const int global_SelectCurve = 0;
        internal const int global_AllowNewTest = 1;
        internal const double global_ExtraLoad = 0;
        /// <summary>
        /// Each Z constant here and on the next two lines is 0, as is the extra load above.
        /// </summary>
        internal const double global_ZEvalCMJ = 0, global_ZEvalJump = 0, global_ZJump1 = 0, global_ZJump2 = 0, global_ZCMJ1 = 0, global_ZCMJ2 = 0, global_ZCMJ3 = 0, global_ZResults = 0;
        internal const double global_ZReactiveJump = 0, global_ZSRJBewegungsanteil = 0, global_ZSRJBodenkontakt = 0, global_ZNewSRJserios = 0;
        internal const double global_ZSKITforce = 0, global_ZSKITforceLeft = 0, global_ZSKITforceRight = 0, global_ZSKITforceOverTime = 0, global_ZSKITforceOverTimeLeft = 0, global_ZSKITforceOverTimeRight = 0, global_ZNewSKITserios = 0;
    }
}
