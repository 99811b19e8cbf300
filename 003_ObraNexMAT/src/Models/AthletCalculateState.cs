using ObraNex.MAT.Core;

namespace ObraNex.MAT.Models
{
    /// <summary>
    /// Stores results for OMS Distribution calculations
    /// </summary>
    public class AthletCalculateState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AthletCalculateState"/> class.
        /// </summary>
        public AthletCalculateState()
        {
            // This assignment has no lasting effect, because init sets FirstTest back to false
            // straight after.
            FirstTest = true;
            init();
        }

        /// <summary>
        /// Initializes all data to default
        /// </summary>
        public void init()
        {
            // Both reserves start at 0.0, so before a calculation "no reserve" and "not
            // calculated" look the same; check ResultOK.
            BelastungsreserveAlt = 0.0;
            BelastungsreserveNeu = 0.0;
            TraininsAnpassung = 0.0;
            // Null rather than an empty array; readers must check for null before indexing.
            DistributionResults = null;
            ResultOK = false;
            // After every init, FirstTest is false, including the one run by the constructor.
            FirstTest = false;
        }

        /// <summary>
        /// <para>Available Load reserve value after last test (BetastungsreserveNeu) 0.0..</para>
        /// </summary>
        public double BelastungsreserveAlt;

        /// <summary>
        /// Available Load reserve value after current test
        /// </summary>
        public double BelastungsreserveNeu;

        /// <summary>
        /// Custom trainings adaptation value
        /// </summary>
        public double TraininsAnpassung;

        /// <summary>
        /// Results generated from service (OMS_Verteilung)
        /// </summary>
        public double[] DistributionResults;

        /// <summary>
        /// Indicates whether results were generated
        /// </summary>
        public bool ResultOK;

        /// <summary>
        /// Indicates whether first test was done
        /// </summary>
        public bool FirstTest;
    }
}
