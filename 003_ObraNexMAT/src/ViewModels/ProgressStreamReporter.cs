/*
 * Handler signature for progress reports, carrying the sender and ProgressStreamReportEventArgs.
 */
namespace ObraNex.MAT.ViewModels
{
    public delegate void ProgressStreamReportDelegate(object sender, ProgressStreamReportEventArgs args);
}
