using System.Collections.Generic;

using ObraNex.MAT.Core;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Stores risc results for DisplayRisk_old
    /// </summary>
    public class RiscResultContainer
    {
        /// <summary>
        /// Chart visible mark (line number)
        /// </summary>
        public int ChartMark = (int)Risk.Low;

        /// <summary>
        /// Initializes a new instance of the <see cref="RiscResultContainer"/> class.
        /// </summary>
        public RiscResultContainer()
        {
            // The constructor and init share one reset path, so a fresh instance and a reused one
            // start from the same values.
            init();
        }

        /// <summary>
        /// Initializes this instance,
        /// </summary>
        public void init()
        {
            // Risk 0.0 with status Unknown marks "no result yet"; readers should check
            // RisikoStatus before trusting Risiko.
            Risiko = 0.0;
            ProfessorText = string.Empty;
            // Fresh lists rather than Clear, so any list handed out earlier keeps its old
            // contents.
            Verlauf = new List<double>();
            VerlaufToolTip = new List<string>();
            ChartMark = (int)Risk.Low;
            // Status starts as Unknown, not ok, until a calculation sets it.
            RisikoStatus = (int)Risk.Unknown;
        }

        /// <summary>
        /// <para>Actual risc number (Risiko_akt) 0..</para>
        /// </summary>
        public double Risiko;

        /// <summary>
        /// Description for actual risc
        /// </summary>
        public string ProfessorText;

        /// <summary>
        /// 30-day simulation result
        /// </summary>
        public List<double> Verlauf;

        /// <summary>
        /// Test names for 30-day simulation result
        /// </summary>
        public List<string> VerlaufToolTip;

        /// <summary>
        /// Status to risk:
        /// -1 = data missing
        /// 0 = ok
        /// 1 = old test data
        /// </summary>
        public int RisikoStatus;
    }

    /// <summary>Chart mark and status of the risk result: Low (-1) marks no line, Unknown no result yet.</summary>
    public enum Risk
    {
        Low = -1,
        Unknown
    }
}
