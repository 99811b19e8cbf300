/*
 * Edits one group and its subgroups in memory, and writes the changes to the database on Save. An
 * existing group is built from an MLDGroup together with the subgroups whose GroupID matches it; a
 * new group gets a fresh Guid and starts dirty. Removing a subgroup that already exists queues it
 * in _deletedSubGroups, and that deletion is carried out only on Save or Delete, while removing a
 * new subgroup simply drops it. IsDirty combines the group's own flag, any queued deletions and
 * the dirtiness of each subgroup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    internal class GroupViewModel : BindableBase
    {
        private readonly Guid _id;
        private readonly IDBMATInterface _database;
        private readonly Action<SubGroupViewModel> _onCreate;
        private readonly AthletCommonDataModel _athletCommonDataModel;
        private readonly ModelFactory _modelFactory;
        private string _name;
        private bool _isDirty;
        private readonly List<SubGroupViewModel> _deletedSubGroups = new List<SubGroupViewModel>();

        public GroupViewModel(MLDGroup group, IEnumerable<MLDSubGroup> allSubGroups, IReadOnlyCollection<Personendaten> athletes, IDBMATInterface database, Action<GroupViewModel> onDelete, Action<SubGroupViewModel> onCreate, AthletCommonDataModel athletCommonDataModel, ModelFactory modelFactory)
        {
            _database = database;
            _onCreate = onCreate;
            _athletCommonDataModel = athletCommonDataModel;
            _modelFactory = modelFactory;
            _id = group.GroupID;
            _name = group.Name;
            var allSubGroupLinks = database.GetAllSubGroupLinks();
            // A subgroup gets a delete callback only when no athlete has its SubGroupID and no
            // subgroup link has it as Item1; otherwise it gets a null callback.
            SubGroups = new ObservableCollection<SubGroupViewModel>(allSubGroups.Where(x => x.GroupID == group.GroupID).Select(x =>
                new SubGroupViewModel(
                    x,
                    _database,
                    (!athletes.Any(y => y.SubGroupID == x.SubGroupId)) && (!allSubGroupLinks.Any(y => y.Item1 == x.SubGroupId)) ?
                        OnDeleteExistingSubGroup : (Action<SubGroupViewModel>)null, athletCommonDataModel, modelFactory)));

            // The delete command can execute only when an onDelete callback was supplied; the
            // constructor for new groups sets no such condition.
            DeleteCommand = new DelegateCommand(() => onDelete(this), () => onDelete != null);
            CreateSubGroupCommand = new DelegateCommand(OnCreateSubGroup);
        }

        public GroupViewModel(string newGroupName, IDBMATInterface database, Action<GroupViewModel> onDelete, Action<SubGroupViewModel> onCreate, AthletCommonDataModel athletCommonDataModel, ModelFactory modelFactory)
        {
            _id = Guid.NewGuid();
            _name = newGroupName;
            _database = database;
            _onCreate = onCreate;
            _athletCommonDataModel = athletCommonDataModel;
            _modelFactory = modelFactory;
            // A new group starts dirty, so it is saved even if nothing is edited.
            _isDirty = true;
            SubGroups = new ObservableCollection<SubGroupViewModel>();

            DeleteCommand = new DelegateCommand(() => onDelete(this));
            CreateSubGroupCommand = new DelegateCommand(OnCreateSubGroup);
        }

        public void Delete()
        {
            // Queued deletions are included, so subgroups removed before the group itself is
            // deleted are also removed from the database.
            foreach (var subGroupViewModel in SubGroups.Concat(_deletedSubGroups))
            {
                subGroupViewModel.Delete();
            }

            _database.DeleteGroup(_id);
        }

        public void Save()
        {
            // Queued deletions run first; the group row is then written before its subgroups are
            // saved. Neither _deletedSubGroups nor _isDirty is reset here.
            foreach (var subGroupViewModel in _deletedSubGroups)
            {
                subGroupViewModel.Delete();
            }
            _database.CreateOrUpdateGroup(_id, _name);
            foreach (var subGroupViewModel in SubGroups)
            {
                subGroupViewModel.Save();
            }
        }

        public bool HasDeletedSubGroups => _deletedSubGroups.Any();

        public bool IsDirty => _isDirty || _deletedSubGroups.Any() || SubGroups.Any(x => x.IsDirty);

        public string Name
        {
            get => _name;
            set
            {
                SetValue(ref _name, value);
                // The group is marked dirty on every assignment, even when the new name is the
                // same as the old one.
                _isDirty = true;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ObservableCollection<SubGroupViewModel> SubGroups { get; }

        public DelegateCommand DeleteCommand { get; }

        public DelegateCommand CreateSubGroupCommand { get; }

        private void OnDeleteExistingSubGroup(SubGroupViewModel subGroupViewModel)
        {
            // The subgroup is kept in the queue so that Save or Delete can remove it from the
            // database.
            _deletedSubGroups.Add(subGroupViewModel);
            SubGroups.Remove(subGroupViewModel);
        }

        private void OnDeleteNewSubGroup(SubGroupViewModel subGroupViewModel)
        {
            // A new subgroup has no database row yet, so removing it from the list is enough.
            SubGroups.Remove(subGroupViewModel);
        }

        private void OnCreateSubGroup()
        {
            // The name is the first formatted template number from 1 to 1000 that no current
            // subgroup uses; if the names for 1 and 2 are taken, the new subgroup gets 3. If all
            // 1000 names are taken, First throws InvalidOperationException.
            var subGroupViewModel = new SubGroupViewModel(
                Enumerable.Range(1, 1000).Select(x => string.Format(Strings.EditGroupsViewModel_NewSubGroupNameTemplate, x))
                    .First(x => SubGroups.All(y => y.Name != x)), _id, _database, OnDeleteNewSubGroup, _athletCommonDataModel, _modelFactory);
            _isDirty = true;
            SubGroups.Add(subGroupViewModel);
            // The owner is told about the new subgroup, if it supplied a callback.
            _onCreate?.Invoke(subGroupViewModel);
        }

        public ExportGroup CreateExport()
        {
            // The export reflects the current in-memory state, so subgroups queued for deletion
            // are left out and unsaved edits are included.
            return new ExportGroup
            {
                ID = _id,
                Name = _name,
                SubGroups = SubGroups.Select(x => x.CreateExport()).ToArray(),
            };
        }
    }
}
