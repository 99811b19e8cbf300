namespace ObraNex.MAT.Reports
{
    public static class AppConstants
    {
        /// <summary>Resolution (dpi) at which images and charts are rasterized when a report is saved as PDF.</summary>
        public const int PDFExportRasterizationResolution = 300;
    }
}
