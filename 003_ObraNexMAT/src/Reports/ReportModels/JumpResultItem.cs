/*
 * Builds one report row of display strings from a load percentage and two result lists, one
 * current and one reference. The constructor clamps and formats each number once, and every
 * property is get-only, so the row cannot change after construction. Missing data or a zero
 * reference value produces the empty-value placeholder instead of a number.
 */
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.Reports.ReportModels
{
    public class JumpResultItem
    {
        public JumpResultItem(string aktionsform, double loadPercent, IReadOnlyList<double> curErgList, IReadOnlyList<double> prevErgList)
        {
            ElastoStato = aktionsform;
            // Load is clamped to 0–100 before formatting, so 130 becomes 100 and -5 becomes 0.
            double d = Math.Max(0, Math.Min(100, loadPercent));
            LoadPercent = d.ToString(Strings.LoadedJumpReportModel_Number_Format);

            // A list needs at least three entries; only indices 0, 1 and 2 are read, and any
            // further entries are ignored.
            if (curErgList.Count > 2)
            {
                // Displayed values are clamped to 0–100, but the comparison below uses the raw
                // list values, so a current 120 shows as 100 while its change is still computed
                // from 120.
                d = Math.Max(0.0, Math.Min(100.0, curErgList[0]));
                P_1_3Athlet = d.ToString(Strings.LoadedJumpReportModel_Number_Format);
                d = Math.Max(0.0, Math.Min(100.0, curErgList[1]));
                PPosAthlet = d.ToString(Strings.LoadedJumpReportModel_Number_Format);
                d = Math.Max(0, Math.Min(100, curErgList[2]));
                SmaxAthlet = d.ToString(Strings.LoadedJumpReportModel_Number_Format);
            }
            else
            {
                P_1_3Athlet = Strings.LoadedJumpReportModel_EmptyValue;
                PPosAthlet = Strings.LoadedJumpReportModel_EmptyValue;
                SmaxAthlet = Strings.LoadedJumpReportModel_EmptyValue;
            }

            if (prevErgList.Count > 2)
            {
                d = Math.Max(0.0, Math.Min(100.0, prevErgList[0]));
                P1_3_Referece = d.ToString(Strings.LoadedJumpReportModel_Number_Format);
                d = Math.Max(0.0, Math.Min(100.0, prevErgList[1]));
                PPosReference = d.ToString(Strings.LoadedJumpReportModel_Number_Format);
                d = Math.Max(0.0, Math.Min(100.0, prevErgList[2]));
                SmaxReference = d.ToString(Strings.LoadedJumpReportModel_Number_Format);
            }
            else
            {
                P1_3_Referece = Strings.LoadedJumpReportModel_EmptyValue;
                PPosReference = Strings.LoadedJumpReportModel_EmptyValue;
                SmaxReference = Strings.LoadedJumpReportModel_EmptyValue;
            }

            // Relative change needs both lists complete; if either one is short, all three change
            // fields get the placeholder.
            if (curErgList.Count > 2 && prevErgList.Count > 2)
            {
                // A zero reference would make the ratio infinite or undefined, so that field gets
                // the placeholder instead.
                if (prevErgList[0] != 0)
                {
                    // Change is (current / reference − 1) × 100, clamped to ±150: current 60 with
                    // reference 50 gives 20, while current 200 with reference 50 gives 300, shown
                    // as 150.
                    P1_3_ZielWert = string.Format(Strings.LoadedJumpReportModel_SignedProzent, Math.Max(-150.0, Math.Min(150.0, (curErgList[0] / prevErgList[0] - 1.0) * 100.0d)));
                }
                else
                {
                    P1_3_ZielWert = Strings.LoadedJumpReportModel_EmptyValue;
                }

                if (prevErgList[1] != 0)
                {
                    PPosZielWert = string.Format(Strings.LoadedJumpReportModel_SignedProzent, Math.Max(-150.0, Math.Min(150.0, (curErgList[1] / prevErgList[1] - 1.0) * 100.0d)));
                }
                else
                {
                    PPosZielWert = Strings.LoadedJumpReportModel_EmptyValue;
                }

                if (prevErgList[2] != 0)
                {
                    SmaxZielWert = string.Format(Strings.LoadedJumpReportModel_SignedProzent, Math.Max(-150.0, Math.Min(150.0, (curErgList[2] / prevErgList[2] - 1.0) * 100.0d)));
                }
                else
                {
                    SmaxZielWert = Strings.LoadedJumpReportModel_EmptyValue;
                }
            }
            else
            {
                P1_3_ZielWert = Strings.LoadedJumpReportModel_EmptyValue;
                PPosZielWert = Strings.LoadedJumpReportModel_EmptyValue;
                SmaxZielWert = Strings.LoadedJumpReportModel_EmptyValue;
            }
        }

        public string LoadPercent { get; }
        public string ElastoStato { get; }
        public string P_1_3Athlet { get; }
        public string P1_3_Referece { get; }
        public string P1_3_ZielWert { get; }
        public string PPosAthlet { get; }
        public string PPosReference { get; }
        public string PPosZielWert { get; }
        public string SmaxAthlet { get; }
        public string SmaxReference { get; }
        public string SmaxZielWert { get;  }
    }
}
