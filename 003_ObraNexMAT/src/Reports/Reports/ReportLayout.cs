using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace ObraNex.MAT.Reports.Reports
{
    /// <summary>
    /// Builds the bands of the report classes from the field names of their report models; each
    /// label shows the field named in its expression binding.
    /// </summary>
    internal static class ReportLayout
    {
        internal static XRLabel Label(string field) => Bind(new XRLabel { CanGrow = true, Multiline = true, WordWrap = true, Padding = new PaddingInfo(2, 2, 0, 0, 96F) }, "Text", field);

        internal static XRPictureBox Picture(string field) => Bind(new XRPictureBox { ImageAlignment = ImageAlignment.MiddleCenter, Sizing = ImageSizeMode.ZoomImage }, "ImageSource", field);

        internal static T Bind<T>(T control, string property, string field) where T : XRControl
        {
            control.Name = "xr" + control.GetType().Name.Substring(2) + field.Replace(".", string.Empty);
            control.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", property, "[" + field + "]"));
            return control;
        }

        internal static T Visible<T>(T control, string expression) where T : XRControl
        {
            control.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Visible", expression));
            return control;
        }

        internal static XRPanel Panel(params XRControl[] controls)
        {
            var panel = new XRPanel { CanGrow = false };
            panel.Controls.AddRange(controls);
            return panel;
        }

        /// <summary>One table row per entry of the blocks, one cell per field name of that entry.</summary>
        internal static XRTable Table(string name, params string[][][] blocks)
        {
            var table = new XRTable { Name = name, Padding = new PaddingInfo(0, 0, 0, 0, 100F) };
            foreach (var fields in blocks.SelectMany(x => x))
            {
                var row = new XRTableRow { Name = name + "Row" + table.Rows.Count };
                row.Cells.AddRange(fields.Select(x => Bind(new XRTableCell(), "Text", x)).ToArray());
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>Field names prefix + suffix, one row per prefix: Rows(new[] { "A" }, "1", "2") gives { "A1", "A2" }.</summary>
        internal static string[][] Row(params string[] fields) => new[] { fields };

        internal static string[][] Rows(string[] prefixes, params string[] suffixes) => prefixes.Select(p => suffixes.Select(s => p + s).ToArray()).ToArray();

        internal static DetailBand Detail(string name, PageBreak pageBreak, params XRControl[] controls)
        {
            var band = new DetailBand { Name = name, PageBreak = pageBreak };
            band.Controls.AddRange(controls);
            return band;
        }

        /// <summary>A band that repeats its detail once per element of the list dataMember.</summary>
        internal static DetailReportBand List(string name, string dataMember, int level, params Band[] bands)
        {
            var band = new DetailReportBand { Name = name, DataMember = dataMember, Level = level };
            band.Bands.AddRange(bands);
            return band;
        }

        internal static DetailReportBand List(string name, string dataMember, int level, params string[] fields)
            => List(name, dataMember, level, Detail(name + "Detail", PageBreak.None, Table(name + "Table", Row(fields))));

        /// <summary>The person data at the top of the base jump, drop jump and isometric test reports.</summary>
        internal static XRTable PersonTable() => Table("xrTablePerson",
            Row("Nachname", "Vorname", "Untergruppe", "Datum"),
            Row("TestDatum", "Gewicht", "Bemerkung"),
            Row("VortestDatum", "VortestGewicht", "VortestBemerkung"),
            Row("Trainingsempfehlung"));

        /// <summary>
        /// Header logo on top, footer logo, licence status and page number at the bottom of every
        /// page; then the given bands, for a report bound to an array of one report model.
        /// </summary>
        internal static void Build(XtraReport report, params Band[] bands)
        {
            var top = new TopMarginBand { Name = "TopMargin" };
            top.Controls.Add(Picture("HeaderLogo"));
            var bottom = new BottomMarginBand { Name = "BottomMargin" };
            bottom.Controls.AddRange(new XRControl[] { Picture("FooterLogo"), Label("LicenseStatus"), new XRPageInfo { Name = "pageInfo" } });
            report.Bands.AddRange(new Band[] { top, bottom });
            report.Bands.AddRange(bands);
            report.Version = "21.1";
        }
    }
}
