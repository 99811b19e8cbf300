/*
 * Wraps one athlete as a selectable row for the synchronization pane. Its constructor queries the
 * athlete's tests once and stores the count and the first and last test dates. It builds a title
 * from one of two format strings, depending on whether any tests exist. IsSelected reports real
 * changes to the owner through a callback and asks WPF to re-query its commands.
 */
using System;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
	
	internal class SynchronizableAthleteViewModel : BindableBase
	{
		
		private bool _isSelected;

		private readonly Action _onSelected;

		
		public SynchronizableAthleteViewModel(Personendaten personendaten, IDBMATInterface database, Action onSelected)
		{
			_onSelected = onSelected;
			System.Collections.Generic.List<MldTest> list = database.getMldTests(personendaten.ID, Guid.Empty, new Guid("263E72B8-8DF3-48B4-B27A-375740BBF6A5"), false, null, null);
			Tests = list.Count;
			// With no tests, FirstTestDate and LastTestDate stay null, so the title format without
			// a date is used.
			if (list.Any())
			{
				FirstTestDate = list.Min((MldTest x) => x.Datum);
				LastTestDate = list.Max((MldTest x) => x.Datum);
				Title = string.Format(Strings.SynchronizableAthleteViewModel_Titel_MitTests, personendaten.DisplayText, list.Count, LastTestDate.Value);
			}
			else
			{
				Title = string.Format(Strings.SynchronizableAthleteViewModel_Titel_OhneTest, personendaten.DisplayText);
			}
			ID = personendaten.ID;
			Name = personendaten.DisplayText;
		}

		
		public string Title { get; }

		
		public string Name { get; }

		
		public Guid ID { get; }

		
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				// SetValue returns false when the value is unchanged, so the callback fires only
				// on a real change.
				if (SetValue(ref _isSelected, value, "IsSelected") && _onSelected != null)
				{
					_onSelected();
				}
				// This runs on every set, even an unchanged one, so command CanExecute states that
				// depend on the selection are re-evaluated.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		
		public DateTime? FirstTestDate { get; }

		
		public DateTime? LastTestDate { get; }

		
		public int Tests { get; }
	}
}
