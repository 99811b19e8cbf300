/*
 * Declares an empty class with no members, state or behavior.
 */
namespace ObraNex.MAT.Reports.ReportModels
{
    public class JumpReportContainers
    {
    }
}
