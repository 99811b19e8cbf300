/*
 * One point of a time-based chart series: the series key, its time, the plotted number and a
 * preformatted absolute value text. Only SeriesName can be set after construction.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    public class ProfileCurveDataPoint
    {
        public ProfileCurveDataPoint(string series, DateTime time, double value, string absoluteValue)
        {
            Series = series;
            Time = time;
            Value = value;
            AbsoluteValue = absoluteValue;
        }

        public string Series { get; }
        public string SeriesName { get; set; }
        public DateTime Time { get; }
        public double Value { get; }
        public string AbsoluteValue { get; }
    }
}
