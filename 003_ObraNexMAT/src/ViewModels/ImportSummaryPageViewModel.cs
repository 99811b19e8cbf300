using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Last page of the import dialog: the log of what was imported, with counts per kind.
    /// </summary>
    public class ImportSummaryPageViewModel
    {
        public ImportSummaryPageViewModel(IReadOnlyCollection<LogEntry> log)
        {
            Log = log.OrderBy(x => x.Date).ToArray();
        }

        public IReadOnlyCollection<LogEntry> Log { get; }
        public int Tests => Log.Count(x => x.IsTest);
        public int Trainings => Log.Count(x => x.IsTraining);
        public int Termine => Log.Count(x => x.IsTermin);
    }
}
