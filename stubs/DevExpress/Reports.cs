// Stand-in for DevExpress.XtraReports.UI, XtraPrinting, DataAccess.ObjectBinding and XtraCharts: the report object model the designer code fills; no layout engine, so export and print refuse.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraReports.UI
{
    public class XRCollection<T> : Collection<T>
    {
        public void AddRange(T[] items)
        {
            foreach (var item in items)
                Add(item);
        }
    }

    public class XtraReport : Component, ISupportInitialize
    {
        public object DataSource { get; set; }
        public XRCollection<Band> Bands { get; } = new XRCollection<Band>();
        public XRCollection<IComponent> ComponentStorage { get; } = new XRCollection<IComponent>();
        public string Version { get; set; }
        public System.Drawing.Printing.Margins Margins { get; set; } = new System.Drawing.Printing.Margins();
        public DevExpress.XtraPrinting.ExportOptions ExportOptions { get; } = new DevExpress.XtraPrinting.ExportOptions();

        /// <summary>
        /// Always throws in this stub, unlike DevExpress, which writes the report to a PDF file.
        /// </summary>
        public void ExportToPdf(string path) => throw NoRenderer();

        public void ExportToPdf(string path, DevExpress.XtraPrinting.PdfExportOptions options) => throw NoRenderer();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        internal static NotSupportedException NoRenderer()
            => new NotSupportedException("The report layout engine is not part of this build; reports cannot be exported, printed or previewed.");
    }

    public class XRControlStyle
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseTextAlignment { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
    }

    public class XRControl : Component
    {
        public string Name { get; set; }
        public XRCollection<XRControl> Controls { get; } = new XRCollection<XRControl>();
        public XRControlStyle StylePriority { get; } = new XRControlStyle();
        public XRCollection<ExpressionBinding> ExpressionBindings { get; } = new XRCollection<ExpressionBinding>();
        public bool CanGrow { get; set; }
        public bool Multiline { get; set; }
        public bool WordWrap { get; set; }
        public DevExpress.XtraPrinting.PaddingInfo Padding { get; set; }
        public StringTrimming TextTrimming { get; set; }
        public Color BackColor { get; set; }
        /// <summary>
        /// Handlers are dropped and never raised here, unlike DevExpress, which raises this event
        /// before printing the control.
        /// </summary>
        public event System.Drawing.Printing.PrintEventHandler BeforePrint { add { } remove { } }
    }

    public class XRLabel : XRControl { }

    public class XRPanel : XRControl { }

    public class XRPageInfo : XRControl { }

    public class XRPictureBox : XRControl
    {
        public DevExpress.XtraPrinting.ImageAlignment ImageAlignment { get; set; }
        public DevExpress.XtraPrinting.ImageSizeMode Sizing { get; set; }
    }

    public class XRLine : XRControl
    {
        public int LineWidth { get; set; }
    }

    public class XRTable : XRControl, ISupportInitialize
    {
        public XRCollection<XRTableRow> Rows { get; } = new XRCollection<XRTableRow>();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class XRTableRow : XRControl
    {
        public XRCollection<XRTableCell> Cells { get; } = new XRCollection<XRTableCell>();
    }

    public class XRTableCell : XRControl { }

    public abstract class Band : XRControl { }

    public class TopMarginBand : Band { }

    public class BottomMarginBand : Band { }

    public enum PageBreak { None, BeforeBand, AfterBand }

    public class DetailBand : Band
    {
        public bool Expanded { get; set; } = true;
        public PageBreak PageBreak { get; set; }
    }

    public class DetailReportBand : Band
    {
        public XRCollection<Band> Bands { get; } = new XRCollection<Band>();
        public string DataMember { get; set; }
        public object DataSource { get; set; }
        public int Level { get; set; }

        /// <summary>
        /// Always null in this stub, unlike DevExpress, which returns the data row being printed.
        /// </summary>
        public object GetCurrentRow() => null;
    }

    public class ExpressionBinding
    {
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            EventName = eventName;
            PropertyName = propertyName;
            Expression = expression;
        }

        public string EventName { get; }
        public string PropertyName { get; }
        public string Expression { get; }
    }
}

namespace DevExpress.XtraPrinting
{
    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom, float dpi)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Dpi = dpi;
        }

        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
        public float Dpi { get; }
    }

    public enum ImageAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public enum ImageSizeMode { Normal, StretchImage, AutoSize, CenterImage, ZoomImage, Squeeze, Cover }

    public class PdfExportOptions
    {
        public int RasterizationResolution { get; set; }
    }

    public class PrintPreviewExportOptions
    {
        public string DefaultFileName { get; set; }
    }

    public class ExportOptions
    {
        public PrintPreviewExportOptions PrintPreview { get; } = new PrintPreviewExportOptions();
    }
}

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectConstructorInfo { }

    public class ObjectDataSource : Component, ISupportInitialize
    {
        public ObjectDataSource(IContainer container) { container?.Add(this); }

        public ObjectConstructorInfo Constructor { get; set; }
        public object DataSource { get; set; }
        public string Name { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraCharts
{
    using System.Collections.Generic;

    public enum ViewType { Bar, Point, Line, Area, Pie }

    public class SeriesPoint
    {
        public SeriesPoint(DateTime argument, params double[] values)
        {
            Argument = argument;
            Values = values;
        }

        public DateTime Argument { get; }
        public double[] Values { get; }
    }

    public class SeriesPointCollection : List<SeriesPoint> { }

    public class Series
    {
        public Series(string name, ViewType viewType)
        {
            Name = name;
            View = viewType;
        }

        public string Name { get; }
        public ViewType View { get; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
    }
}
