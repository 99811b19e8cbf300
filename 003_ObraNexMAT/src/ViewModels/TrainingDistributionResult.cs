/*
 * Pairs a string Argument with a double Value as one point of a distribution; Argument starts
 * empty, not null.
 */
namespace ObraNex.MAT.ViewModels
{
    public class TrainingDistributionResult
    {
        private double _Value;
        private string _Argument = string.Empty;

        public string Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }

        public double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }
}
