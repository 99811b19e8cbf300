/*
 * Holds one dated row of four numeric values for a report, set through public properties without
 * validation.
 */
using System;

namespace ObraNex.MAT.Reports.ReportModels
{
    public class EntwicklungsprofileItem
    {
        public EntwicklungsprofileItem()
        {
        }
        public DateTime TestDate { get; set; }
        public double Elasto100 { get; set; }
        public double ElastoLoad { get; set; }
        public double Stato100 { get; set; }
        public double StatoLoad { get; set; }
    }
}
