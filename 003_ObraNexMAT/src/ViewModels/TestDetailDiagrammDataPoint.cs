namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// One bar of the test detail diagram: the argument on the axis, its value and the series it
    /// belongs to.
    /// </summary>
    public class TestDetailDiagrammDataPoint
    {
        public TestDetailDiagrammDataPoint(string argument, double value, string series)
        {
            Argument = argument;
            Value = value;
            Series = series;
        }

        public string Argument { get; }
        public double Value { get; }
        public string Series { get; }
    }
}
