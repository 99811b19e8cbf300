/*
 * Builds one shared TestMainViewModel filled with fixed sample data: a status value, a
 * test-in-progress flag, a column layout and eight display rows. The static constructor runs once,
 * on first access to the class. It sets the status and the flag, then calls
 * SetupDisplayedTestListData, which rebuilds the columns, adds the rows and selects the last row.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
	[Localizable(false)]
	public static class TestMainViewModelDesignTimeFactory
	{
		static TestMainViewModelDesignTimeFactory()
		{
			ViewModel = new TestMainViewModel();
			ViewModel.Status = new LastBestimmt(-4255.9299999999998, 3303.23, 1040.2, 317866);
			ViewModel.TestInProgress = true;

			SetupDisplayedTestListData(ViewModel);
		}

		/// <summary>
		/// The setter is public, so a caller can replace the instance that the static constructor
		/// built.
		/// </summary>
		public static TestMainViewModel ViewModel { get; set; }
		private static void SetupDisplayedTestListData(TestMainViewModel testMainViewModel)
		{
			// Anzeige bearbeiten
			testMainViewModel.Columns.Clear();
			// Columns are cleared first, so a second call replaces the layout instead of adding to
			// it. The first constructor argument varies per column (128, 97, 107, 89) and the
			// second is null in every column.
			testMainViewModel.Columns.Add(new ColumnViewModel(128, null) { FieldName = "Ausfuehrung", Header = "Messsituation" + Environment.NewLine + "Laufende Nr." , CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(97, null) { FieldName = "Gueltig", Header = "Gültig", ReadOnly = false, CanSelect = false, Settings = SettingsType.CheckBox});
			testMainViewModel.Columns.Add(new ColumnViewModel(107, null) { FieldName = "Fallhoehe", Header = "Fallhöhe", ReadOnly = false, CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(89, null) { FieldName = "Tiemp", Header = "Tiemp", ReadOnly = false, CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(89, null) { FieldName = "Tiemp", Header = "Tiemp", ReadOnly = false, CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(89, null) { FieldName = "Tiemp", Header = "Tiemp", ReadOnly = false, CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(89, null) { FieldName = "Tiemp", Header = "Tiemp", ReadOnly = false, CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(89, null) { FieldName = "Tiemp", Header = "Tiemp", ReadOnly = false, CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(89, null) { FieldName = "Tiemp", Header = "Tiemp", ReadOnly = false, CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(89, null) { FieldName = "Tiemp", Header = "Tiemp", ReadOnly = false, CanSelect = false });
			testMainViewModel.Columns.Add(new ColumnViewModel(89, null) { FieldName = "Tiemp", Header = "Tiemp", ReadOnly = false, CanSelect = false });
			// i takes the values 1, 3, 5, … 15, so the loop adds eight rows.
			for (int i = 1; i <= 16; i += 2)
			{
				ActionDisplayElement test = new ActionDisplayElement(Guid.NewGuid());
				test.Ausführung = "er";
				// Only the rows built for i = 1 and i = 3 are marked valid; the other six are not.
				test.Gültig = i < 5;
				test.Fallhoehe = "dd";
				test.Action = new MldAction();
				test.Action.Ausfuehrung = MldAction.ExecutionTypeEnum.einbeinLinks;
				testMainViewModel.ActionDisplayList.Add(test);
			}

			// Last() needs at least one row, which the loop guarantees; here it picks the row
			// built for i = 15.
			testMainViewModel.SelectedCurve = testMainViewModel.ActionDisplayList.Last();
		}
	}
}
