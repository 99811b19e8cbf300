/*
 * Adds export, navigation and test-list handling to TestMainViewModel. Export picks the athletes
 * the logged-in user may see, copies them into data objects and opens a modal export dialog.
 * Next/previous selection, the mouse wheel and their CanExecute checks share AspectSelectionVM's
 * test list and index. Moving a test goes through a dialog, a transfer and a test-list refresh.
 * Measurement property changes are passed on as a TestingIsActive change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.WindowsUI.Navigation;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Views;

namespace ObraNex.MAT.ViewModels
{
    public partial class TestMainViewModel : AspectViewModelBase, DevExpress.Xpf.WindowsUI.Navigation.INavigationAware, IColumnOrderStorage, ITestMovingService
    {
        /// <summary>
        /// The athlete set depends on login. With login disabled, or for an Administrator, it is
        /// every athlete. A Trainer gets athletes linked directly, by group or by subgroup. Any
        /// other user with a PersonID gets only their own record. With no current user, it stays
        /// empty.
        /// </summary>
        [Command]
        public void Export()
        {
            // This empty default covers a logged-in session with no current user, or a non-admin,
            // non-trainer user whose PersonID is empty.
            IReadOnlyCollection<AthletPersonDataModel> allLinkedInstances = new AthletPersonDataModel[0];

            if (MFactory.GlobalModel.UserManagement.IsLoginEnabled)
            {
                if (MFactory.GlobalModel.UserManagement.CurrentUser != null)
                {
                    if (MFactory.GlobalModel.UserManagement.CurrentUser.Role == UserRole.Administrator)
                    {
                        allLinkedInstances = MFactory.AthCommonDataModel.AthletList;
                    }
                    else if (MFactory.GlobalModel.UserManagement.CurrentUser.Role == UserRole.Trainer)
                    {
                        IReadOnlyCollection<Guid> allLinkedPersons = MFactory.GlobalModel.MATDataProvider.GetAllLinkedPersons(MFactory.GlobalModel.UserManagement.CurrentUser.ID);
                        IReadOnlyCollection<Guid> allLinkedGroups = MFactory.GlobalModel.MATDataProvider.GetAllLinkedGroups(MFactory.GlobalModel.UserManagement.CurrentUser.ID);
                        IReadOnlyCollection<Guid> allLinkedSubGroups = MFactory.GlobalModel.MATDataProvider.GetAllLinkedSubGroups(MFactory.GlobalModel.UserManagement.CurrentUser.ID);

                        // All three queries yield the same objects from AthletList, so Distinct
                        // lists once an athlete who is, say, both directly linked and in a linked
                        // group.
                        allLinkedInstances = MFactory.AthCommonDataModel.AthletList.Where(x => allLinkedPersons.Contains(x.AthleId))
                            .Concat(MFactory.AthCommonDataModel.AthletList.Where(x => allLinkedGroups.Contains(x.GroupId)))
                            .Concat(MFactory.AthCommonDataModel.AthletList.Where(x => allLinkedSubGroups.Contains(x.SubGroupId)))
                            .Distinct()
                            .ToArray();
                    }
                    else if (MFactory.GlobalModel.UserManagement.CurrentUser.PersonID != Guid.Empty)
                    {
                        AthletPersonDataModel athletPersonDataModel = MFactory.AthCommonDataModel.AthletList.FirstOrDefault(x => x.AthleId == MFactory.GlobalModel.UserManagement.CurrentUser.PersonID);
                        allLinkedInstances =
                            athletPersonDataModel != null
                                ? new[] { athletPersonDataModel }
                                : new AthletPersonDataModel[0];
                    }
                }
            }
            else
            {
                allLinkedInstances = MFactory.AthCommonDataModel.AthletList;
            }

            // Copies each model's fields into new AthletPersonData objects handed to the export
            // view model.
            List<AthletPersonData> athletPersonDataList = new List<AthletPersonData>();
            foreach (AthletPersonDataModel athletPersonData in allLinkedInstances)
            {
                athletPersonDataList.Add(
                    new AthletPersonData
                    {
                        AthleId = athletPersonData.AthleId,
                        FirstName = athletPersonData.FirstName,
                        GenderID = athletPersonData.GenderID,
                        GenderText = athletPersonData.GenderText,
                        Group = athletPersonData.Group,
                        Image = athletPersonData.Image,
                        LastDate = athletPersonData.LastDate,
                        LastName = athletPersonData.LastName,
                        LastTestDate = athletPersonData.LastTestDate,
                        NrTests = athletPersonData.NrTests,
                        NrTestsText = athletPersonData.NrTestsText,
                        SubGroup = athletPersonData.SubGroup,
                    }
                );
            }

            ExportToCycView expApp = new ExportToCycView();
            expApp.DataContext = new ExportToCycViewModel(
                MFactory,
                athletPersonDataList,
                athletPersonDataList.Where(x => x.AthleId == AthletID).Take(1).ToArray(),
                false,
                false,
                null,
                null
            );

            // Blocks until the export dialog closes.
            expApp.ShowDialog();

        }

        /// <summary>
        /// Selects the first curve on arrival, or null when ActionDisplayList is null or empty.
        /// </summary>
        public void NavigatedTo(NavigationEventArgs e)
        {
            SelectedCurve = ActionDisplayList?.FirstOrDefault();
        }
        public void NavigatingFrom(NavigatingEventArgs e)
        { }
        public void NavigatedFrom(NavigationEventArgs e)
        { }

        /// <summary>
        /// Does nothing if the test is not found or the measure model is in the waitBars state.
        /// Also does nothing if the dialog returns no owner or the same owner. Otherwise it
        /// transfers the test and reloads the test list.
        /// </summary>
        public void ShowMoveTestDialog(Guid testID)
        {
            MldTest test = AthletDataM.getTest(testID);

            if (test == null || _athletMeasureModel.State == AthletMeasureModel.MeasureModelState.waitBars)
                return;
            Guid? newTestOwner = SelectionTableViewModel.ShowMoveTestDialog(test);
            if (!newTestOwner.HasValue || newTestOwner.Value == test.PersonID)
                return;
            AthletDataM.TransferTest(newTestOwner.Value, test.TestExecutedID);
            AspectSelectionVM.updateTestList(false);
        }

        /// <summary>
        /// Returns true for any non-left button, and for a left click during a running test or at
        /// index 0 or below. Example: a left click at index 3 with no test running returns false.
        /// </summary>
        private bool CheckTestListMouseButton(MouseButtonEventArgs x)
        {
            if (x.ChangedButton != MouseButton.Left)
                return true;
            return _testInProgress || AspectSelectionVM.SelectedTestListIndex <= 0;
        }

        private void SelectNextTest()
        {
            // Relies on CanSelectNextTest, which refuses while a test is in progress and at the
            // end of the list.
            SelectedTest = AspectSelectionVM.TestList[AspectSelectionVM.SelectedTestListIndex + 1];
        }

        /// <summary>
        /// Example with 5 entries: index 3 gives 4 &lt; 5, true; index 4 gives false. With no
        /// selection (index -1), the first entry can still be selected.
        /// </summary>
        private bool CanSelectNextTest()
        {
            if (_testInProgress)
                return false;
            return AspectSelectionVM.SelectedTestListIndex + 1 < AspectSelectionVM.TestList.Count;
        }

        private void SelectPreviousTest()
        {
            // Relies on CanSelectPreviousTest, which refuses during a running test and at the
            // first entry.
            SelectedTest = AspectSelectionVM.TestList[AspectSelectionVM.SelectedTestListIndex - 1];
        }

        /// <summary>
        /// False at index 0 and with no selection (-1), so the index - 1 in SelectPreviousTest
        /// never goes below zero.
        /// </summary>
        private bool CanSelectPreviousTest()
        {
            if (_testInProgress)
                return false;

            return AspectSelectionVM.SelectedTestListIndex > 0;
        }

        /// <summary>
        /// DetailProfil is refreshed after the dialog closes, whatever the dialog result.
        /// </summary>
        private void ShowSimpleProtocol()
        {
            ProtocolViewModel protocolViewModel = new ProtocolViewModel(AthletDataM, CurrentSelectedTest);
            bool? dialogResult = new MAT.Views.SimpleProtocolView()
            {
                DataContext = protocolViewModel
            }.ShowDialog();
            DetailProfil.Update();
        }

        /// <summary>
        /// Checks the selection view model's selected test, not the _currentSelectedTest field that
        /// HasCurrentSelectedTest reads.
        /// </summary>
        private bool HasSelectedTestInList()
        {
            return AspectSelectionVM.SelectedTest != Guid.Empty;
        }

        private bool HasCurrentSelectedTest()
        {
            return _currentSelectedTest != Guid.Empty;
        }

        private void SelectTest(TestListLine a)
        {
            SelectedTest = a;
        }

        /// <summary>
        /// Negative delta selects the previous test, positive the next, and zero does nothing.
        /// Going through the commands keeps their CanExecute guards in force.
        /// </summary>
        private void OnTestListMouseWheel(MouseWheelEventArgs e)
        {
            if (e.Delta < 0)
            {
                if (SelectPreviousTestCommand.CanExecute(null))
                    SelectPreviousTestCommand.Execute(null);
            }
            else if (e.Delta > 0)
            {
                if (SelectNextTestCommand.CanExecute(null))
                    SelectNextTestCommand.Execute(null);
            }
        }

        private void SetSelectedDetailIndex(int e)
        {
            SelectedDetailIndex = e;
        }

        /// <summary>
        /// Toggles: with 2 showing, passing 2 sets 0, while passing 3 switches to 3.
        /// </summary>
        private void ToggleDisplayCurve(int e)
        {
            DisplayCurveSelect = _displayCurveSelect == e ? 0 : e;
        }

        /// <summary>
        /// Stores the string under the setting key built by GroupSettings.BatchBuildMenu, then
        /// refreshes DetailProfil so it uses the new value.
        /// </summary>
        private void SetDetailProfileSetting(String a)
        {
            MFactory.GlobalModel.SettingsProvider.SetSettingsValue(global::MAT.GroupSettings.BatchBuildMenu(179711), a);
            DetailProfil.Update();
        }

        private void SetTestFilterState(TestFilterState e)
        {
            TestFilterState = e;
        }

        /// <summary>
        /// Matches by Header text, so two columns with the same header would both match.
        /// </summary>
        private bool IsLastSelectedColumn(ColumnViewModel x)
        {
            return x.Header == _lastSelectedColumnHeader;
        }

        /// <summary>
        /// Timeout and start-phase changes also affect TestingIsActive, so each of the three raises
        /// that one notification for bindings to read it again.
        /// </summary>
        private void OnMeasurementPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(TestingIsActive))
            {
                RaisePropertyChanged(nameof(TestingIsActive));
            }
            if (args.PropertyName == "MeasurementTimedOut")
            {
                RaisePropertyChanged(nameof(TestingIsActive));
            }
            if (args.PropertyName == "IsInMeasurementStartPhase")
            {
                RaisePropertyChanged(nameof(TestingIsActive));
            }
        }

        private void RefreshAll()
        {
            updateAll(true);
        }
    }
}
