/*
 * Two read-only records each pair a type label and a numeric value with a date, which DataItem
 * keeps as text and DatumDataItem as a DateTime.
 */
using System;

namespace ObraNex.MAT.Reports.ReportModels
{
    public  class DataItem
    {
        /// <summary>
        /// Values are set only here and the properties have no setters, so an instance never
        /// changes after construction.
        /// </summary>
        public DataItem(string type, string date, double value)
        {
            Type = type;
            Date = date;
            Value = value;
        }
        public string Type { get; }
        public string Date { get; }
        public double Value { get; }


    }

    public class DatumDataItem
    {
        public DatumDataItem(string type, DateTime date, double value)
        {
            Type = type;
            Date = date;
            Value = value;
        }
        public string Type { get; }
        public DateTime Date { get; }
        public double Value { get; }


    }
}
