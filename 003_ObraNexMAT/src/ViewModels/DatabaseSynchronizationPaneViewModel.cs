/*
 * Builds the athlete list for a database synchronization pane, filtered by an optional group and
 * subgroup, from the athletes, subgroups and groups that the database returns. The constructor
 * stores three sets of linked ids, loads the groups and then calls RefreshAthletes, which can be
 * called again later to rebuild the list. Each athlete becomes a SynchronizableAthleteViewModel
 * whose selection callback raises a change of AllAthletes, so a select-all binding follows changes
 * to single rows. Selections are carried over by athlete ID each time the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
	
	internal class DatabaseSynchronizationPaneViewModel : BindableBase
	{
		/// <summary>
		/// The three linked-id sets work only together: if any of them is null, RefreshAthletes
		/// excludes no athlete for being linked.
		/// </summary>
		private readonly IReadOnlyCollection<Guid> _allLinkedGroups;

		private readonly IReadOnlyCollection<Guid> _allLinkedSubGroups;

		private readonly IReadOnlyCollection<Guid> _allLinkedPersons;

		private IReadOnlyCollection<SynchronizableAthleteViewModel> _athletes;

		
		public DatabaseSynchronizationPaneViewModel(IDBMATInterface database, IDBTrTInterface trainingDatabase, MLDGroup group, MLDSubGroup subGroup, IReadOnlyCollection<Guid> allLinkedGroups, IReadOnlyCollection<Guid> allLinkedSubGroups, IReadOnlyCollection<Guid> allLinkedPersons)
		{
			_allLinkedGroups = allLinkedGroups;
			_allLinkedSubGroups = allLinkedSubGroups;
			_allLinkedPersons = allLinkedPersons;
			Database = database;
			TrainingDatabase = trainingDatabase;
			Groups = database.getGroups();
			RefreshAthletes(group, subGroup);
		}

		
		public void RefreshAthletes(MLDGroup group, MLDSubGroup subGroup)
		{
			// Invoke runs the whole rebuild synchronously on the UI thread, so Athletes is
			// replaced and its change is raised there.
			System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
			{
				Dictionary<Guid, MLDSubGroup> subGroups = Database.getSubGroups().ToDictionary((MLDSubGroup x) => x.SubGroupId, (MLDSubGroup x) => x);
				Personendaten[] array = Database.getAthlets().Where(delegate(Personendaten x)
				{
					// A null group admits every athlete, even one without a subgroup; with a group
					// set, an athlete whose SubGroupID is empty is dropped, and a non-empty id
					// missing from subGroups is dropped as well.
					if (group == null || x.SubGroupID != Guid.Empty && subGroups.TryGetValue(x.SubGroupID, out var sub) && sub.GroupID == group.GroupID)
					{
						// A set subGroup narrows the result to that single subgroup id; it is not
						// checked against group, so a null group with a set subGroup matches on
						// the subgroup alone.
						if (!(subGroup == null))
						{
							return x.SubGroupID == subGroup.SubGroupId;
						}
						return true;
					}
					return false;
				}).ToArray();
				if (_allLinkedGroups != null && _allLinkedSubGroups != null && _allLinkedPersons != null)
				{
					array = array.Where(delegate(Personendaten person)
					{
						MLDSubGroup value;
						// An athlete is dropped only when its subgroup is found and its group id,
						// subgroup id and person id are all in the linked sets. For example, an
						// athlete whose person id is linked but whose subgroup is not linked stays
						// in the list.
						return !subGroups.TryGetValue(person.SubGroupID, out value) || !_allLinkedGroups.Contains(value.GroupID) || !_allLinkedSubGroups.Contains(person.SubGroupID) || !_allLinkedPersons.Contains(person.ID);
					}).ToArray();
				}
				// ToDictionary throws on a duplicate athlete ID. The entries are ordered by Name
				// and then copied into a second dictionary, whose Values become Athletes.
				Dictionary<Guid, SynchronizableAthleteViewModel> dictionary = (from x in array.Select((Personendaten x) => new SynchronizableAthleteViewModel(x, Database, delegate
					{
						RaisePropertyChanged("AllAthletes");
					})).ToDictionary((SynchronizableAthleteViewModel x) => x.ID, (SynchronizableAthleteViewModel x) => x)
					orderby x.Value.Name
					select x).ToDictionary((KeyValuePair<Guid, SynchronizableAthleteViewModel> x) => x.Key, (KeyValuePair<Guid, SynchronizableAthleteViewModel> x) => x.Value);
				// New view models start unselected, so selections from the previous list are
				// copied over to athletes that are still present, matched by ID.
				if (_athletes != null)
				{
					foreach (SynchronizableAthleteViewModel item in _athletes.Where((SynchronizableAthleteViewModel x) => x.IsSelected))
					{
						if (dictionary.TryGetValue(item.ID, out var value))
						{
							value.IsSelected = true;
						}
					}
				}
				Athletes = dictionary.Values;
			});
		}

		
		public string Title => Database.Title;

		
		public IReadOnlyCollection<SynchronizableAthleteViewModel> Athletes
		{
			get
			{
				return _athletes;
			}
			private set
			{
				SetValue(ref _athletes, value, "Athletes");
			}
		}

		
		public IDBMATInterface Database { get; }

		
		public IDBTrTInterface TrainingDatabase { get; }

		
		public IEnumerable<MLDGroup> Groups { get; }

		
		public IEnumerable<MLDSubGroup> GetSubGroups(MLDGroup group)
		{
			// A null group returns every subgroup.
			return from x in Database.getSubGroups()
				where (object)@group == null || x.GroupID == @group.GroupID
				select x;
		}

		
		public bool AllAthletes
		{
			get
			{
				// An empty list reports false here, whereas All alone would return true on an
				// empty sequence.
				if (_athletes.Any())
				{
					return _athletes.All((SynchronizableAthleteViewModel x) => x.IsSelected);
				}
				return false;
			}
			set
			{
				// Each athlete's setter raises AllAthletes through its callback, but only when its
				// value actually changes.
				foreach (SynchronizableAthleteViewModel athlete in _athletes)
				{
					athlete.IsSelected = value;
				}
			}
		}
	}
}
