/*
 * Collects what a detail pane shows for an executed test: its display date, the number of recorded
 * actions, the test suite name, and the Dosis, Compass and Risc results. All three result sets are
 * built from one AthletResultModel that points at this test's executed ID.
 */
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    class TestTerminDetailViewModel : BindableBase
    {
        public TestTerminDetailViewModel(MldTestActions test, AspectSelectionViewModel athletViewModel)
        {
            Datum = test.Test.DisplayDatum;
            // Counts the entries in the action list; HeaderText shows this number next to the
            // date.
            Sprünge = test.ActionList.Count;
            Testsuite = CycDBConstants.GetTestSuiteName(test.Test.TestSuiteID);
            // The result model reuses the athlete view model's factory and athlete data rather
            // than loading its own.
            var result = new AthletResultModel { Factory = athletViewModel.MFactory, AthletDataM = athletViewModel.AthletDataM, CurrentTestId = test.Test.TestExecutedID };
            DosisResults = ResultDosisViewModel.GetDosisResults(result);
            CompassResults = ResultCompassViewModel.GetCompassResults(result);
            RiscResults = ResultRiscViewModel.GetRiscResults(result);
            // Selects the test in the athlete view and moves to page 0, the test page, just as a
            // double-click on a navigating appointment does in the day view.
            TestAnzeigenCommand = new DelegateCommand(() =>
            {
                athletViewModel.SelectedTest = test.Test.TestExecutedID;
                athletViewModel.SelectPageCommand.Execute(0);
            });
        }

        public string Datum { get; }

        public int Sprünge { get; }

        public string HeaderText => string.Format(Strings.TestTerminDetailViewModel_HeaderText, Datum, Sprünge);

        public string Testsuite { get; }

        public DosisViewResults DosisResults { get; }

        public CompassViewResults CompassResults { get; }

        public RiscViewResults RiscResults { get; }

        public DelegateCommand TestAnzeigenCommand { get; }
    }
}
