/*
 * An immutable labelled value tied to a row index, set once through the constructor and exposed
 * through get-only properties.
 */
namespace ObraNex.MAT.Reports.ReportModels
{
    public class MyDataItem
    {
        public MyDataItem(int row, double value, string label)
        {
            Row = row;
            Value = value;
            Label = label;
        }
        public int Row { get; }
        public double Value { get; }
        public string Label { get; }
    }
}
