/*
 * Builds the checkable items a user ticks to link themselves to athletes, subgroups or groups, and
 * writes changed links back to the database. The constructor loads all groups, subgroups, athletes
 * and the three link tables once, so every item reflects the database as it stood when the service
 * was created. CreateLinkableItems chooses the item shape by role and sets each item's starting
 * state through the IsLinked overloads. Callers then call Save on the returned roots; group and
 * subgroup items pass Save on to their children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Services
{
  internal class LinkableItemCreationService
  {
    private readonly IReadOnlyList<MLDGroup> _allGroups;
    private readonly IReadOnlyList<MLDSubGroup> _allSubGroups;
    private readonly IReadOnlyList<Personendaten> _allPersons;
    /// <summary>
    /// Each link pair holds the linked entity's ID in Item1 and the user's ID in Item2, which is
    /// how the IsLinked overloads read them.
    /// </summary>
    private readonly IReadOnlyCollection<(Guid, Guid)> _allGroupLinks;
    private readonly IReadOnlyCollection<(Guid, Guid)> _allSubGroupLinks;
    private readonly IReadOnlyCollection<(Guid, Guid)> _allPersonLinks;

    public LinkableItemCreationService(IDBMATInterface database)
    {
      _allGroups = database.getGroups();
      _allSubGroups = database.getSubGroups();
      _allPersons = database.getAthlets();
      _allGroupLinks = database.GetAllGroupLinks();
      _allSubGroupLinks = database.GetAllSubGroupLinks();
      _allPersonLinks = database.GetAllPersonLinks();
    }

    /// <summary>
    /// Kunde gets a flat athlete list where at most one entry stays checked; Trainer gets a group,
    /// subgroup, athlete tree; every other role gets an empty list.
    /// </summary>
    public IReadOnlyList<ILinkableItemViewModel> CreateLinkableItems(UserRole role, User user)
    {
      switch (role)
      {
        case UserRole.Kunde:
          // Every item gets a reference to this same list, which is complete once AddRange
          // returns, so the single-select setter can uncheck all other entries. Each entry starts
          // checked if a person link exists, so several can start checked until the user changes
          // one.
          var allSingleSelectPersons = new List<SingleSelectPersonViewModel>();
          allSingleSelectPersons.AddRange(_allPersons.Select(person => new SingleSelectPersonViewModel(person.Vorname + " " + person.Nachname, person.ID, allSingleSelectPersons, IsLinked(user, person))));
          return allSingleSelectPersons;
        case UserRole.Trainer:
          // Subgroups are matched to a group by GroupID and athletes to a subgroup by SubGroupID,
          // so an athlete whose SubGroupID matches no subgroup does not appear in the tree.
          return _allGroups
                 .Select(group =>
                 {
                   var currentGroup = group;
                   var isGroupLinked = IsLinked(user, group);
                   return new SelectGroupViewModel(currentGroup, isGroupLinked,
                     _allSubGroups.Where(subGroup => subGroup.GroupID == group.GroupID)
                       .Select(subGroup =>
                       {
                         var currentSubGroup = subGroup;
                         var isSubgroupLinked = IsLinked(user, subGroup);
                         return new SelectSubGroupViewModel(
                           currentSubGroup,
                           isSubgroupLinked,
                           _allPersons.Where(person => person.SubGroupID == subGroup.SubGroupId)
                             .Select(person => new SelectPersonViewModel(
                               person.Vorname + " " + person.Nachname,
                               person.ID,
                               IsLinked(user, person)))
                             .ToArray());
                       }
                       ).ToArray());
                 })
                 .ToArray();
        case UserRole.Physiotherapeut:
          return Array.Empty<ILinkableItemViewModel>();
        default:
          return Array.Empty<ILinkableItemViewModel>();
      }
    }

    /// <summary>
    /// A null user counts as unlinked; otherwise a linear scan of the person links looks for the
    /// pair (person ID, user ID). The subgroup and group overloads work the same way on their own
    /// link tables.
    /// </summary>
    private bool IsLinked(User user, Personendaten person)
    {
      return user == null ? false : _allPersonLinks.Any(zz => zz.Item1 == person.ID && zz.Item2 == user.ID);
    }

    private bool IsLinked(User user, MLDSubGroup subGroup)
    {
      return user == null ? false : _allSubGroupLinks.Any(z => z.Item1 == subGroup.SubGroupId && z.Item2 == user.ID);
    }

    private bool IsLinked(User user, MLDGroup group)
    {
      return user == null ? false : _allGroupLinks.Any(y => y.Item1 == group.GroupID && y.Item2 == user.ID);
    }

    /// <summary>
    /// Leaf of the trainer tree; it keeps its starting state so that Save writes only a change.
    /// </summary>
    private class SelectPersonViewModel : BindableBase, ILinkableItemViewModel
    {
      private readonly bool _initial;
      private bool _isLinked;

      public SelectPersonViewModel(string name, Guid id, bool isLinked)
      {
        ID = id;
        Name = name;
        // _initial keeps the loaded state, so toggling back to it before Save leaves the database
        // untouched.
        _initial = isLinked;
        _isLinked = isLinked;
      }

      public string Name { get; }

      public bool IsLinked
      {
        get => _isLinked;
        set => SetValue(ref _isLinked, value, nameof(IsLinked));
      }

      public bool IsInitiallyExpanded => false;

      public IReadOnlyList<ILinkableItemViewModel> Children => Array.Empty<ILinkableItemViewModel>();
      public Guid ID { get; }

      public void Save(Guid userID, IDBMATInterface database)
      {
        // Example: loaded unlinked and now checked calls CreateUserPersonLink; loaded linked and
        // now unchecked calls RemoveUserPersonLink; unchanged does nothing.
        if (_isLinked != _initial)
        {
          if (_isLinked)
          {
            database.CreateUserPersonLink(userID, ID);
          }
          else
          {
            database.RemoveUserPersonLink(userID, ID);
          }
        }
      }
    }

    private class SelectSubGroupViewModel : BindableBase, ILinkableItemViewModel
    {
      private readonly MLDSubGroup _subGroup;
      private readonly IReadOnlyCollection<SelectPersonViewModel> _persons;
      private readonly bool _initial;
      private bool _isLinked;

      public SelectSubGroupViewModel(MLDSubGroup subGroup, bool isLinked, IReadOnlyCollection<SelectPersonViewModel> persons)
      {
        _subGroup = subGroup;
        _persons = persons;
        _initial = isLinked;
        _isLinked = isLinked;
        // Starts expanded when any of its athletes is already linked.
        IsInitiallyExpanded = persons.Any(x => x.IsLinked);
      }

      public string Name => _subGroup.Name;

      public bool IsLinked
      {
        get => _isLinked;
        set => SetValue(ref _isLinked, value, nameof(IsLinked));
      }

      public bool IsInitiallyExpanded { get; }

      /// <summary>
      /// Builds a new array on every read.
      /// </summary>
      public IReadOnlyList<ILinkableItemViewModel> Children => _persons.Cast<ILinkableItemViewModel>().ToArray();
      public Guid ID => _subGroup.SubGroupId;

      /// <summary>
      /// Writes its own change first, then lets each athlete write its own, so the subgroup link
      /// and the athlete links under it are saved independently.
      /// </summary>
      public void Save(Guid userID, IDBMATInterface database)
      {
        if (_isLinked != _initial)
        {
          if (_isLinked)
          {
            database.CreateUserSubGroupLink(userID, ID);
          }
          else
          {
            database.RemoveUserSubGroupLink(userID, ID);
          }
        }

        foreach (var person in _persons)
        {
          person.Save(userID, database);
        }
      }
    }

    private class SelectGroupViewModel : BindableBase, ILinkableItemViewModel
    {
      private readonly MLDGroup _group;
      private readonly IReadOnlyCollection<SelectSubGroupViewModel> _subGroups;
      private readonly bool _initial;
      private bool _isLinked;

      public SelectGroupViewModel(MLDGroup group, bool isLinked, IReadOnlyCollection<SelectSubGroupViewModel> subGroups)
      {
        _group = group;
        _subGroups = subGroups;
        _initial = isLinked;
        _isLinked = isLinked;
        // Expands only for a subgroup that is itself unlinked but has a linked athlete. For
        // example, a linked subgroup with linked athletes leaves the group collapsed, while an
        // unlinked subgroup with one linked athlete expands it.
        IsInitiallyExpanded = subGroups.Any(x => (!x.IsLinked) && x.IsInitiallyExpanded);
      }

      public string Name => _group.Name;

      public bool IsLinked
      {
        get => _isLinked;
        set => SetValue(ref _isLinked, value, nameof(IsLinked));
      }

      public bool IsInitiallyExpanded { get; }

      public IReadOnlyList<ILinkableItemViewModel> Children => _subGroups.Cast<ILinkableItemViewModel>().ToArray();
      public Guid ID => _group.GroupID;

      /// <summary>
      /// Uses the same change-only write as the subgroup, then recurses into every subgroup and
      /// through them into every athlete.
      /// </summary>
      public void Save(Guid userID, IDBMATInterface database)
      {
        if (_isLinked != _initial)
        {
          if (_isLinked)
          {
            database.CreateUserGroupLink(userID, ID);
          }
          else
          {
            database.RemoveUserGroupLink(userID, ID);
          }
        }

        foreach (var subGroup in _subGroups)
        {
          subGroup.Save(userID, database);
        }
      }
    }

    /// <summary>
    /// Flat item for the Kunde role; all instances share one list, so checking one unchecks the
    /// rest.
    /// </summary>
    private class SingleSelectPersonViewModel : BindableBase, ILinkableItemViewModel
    {
      private readonly IReadOnlyList<SingleSelectPersonViewModel> _allSingleSelectPersons;
      private bool _isLinked;

      public SingleSelectPersonViewModel(string name, Guid id, IReadOnlyList<SingleSelectPersonViewModel> allSingleSelectPersons, bool isLinked)
      {
        Name = name;
        ID = id;
        _allSingleSelectPersons = allSingleSelectPersons;
        _isLinked = isLinked;
      }

      public string Name { get; }

      public bool IsLinked
      {
        get => _isLinked;
        set
        {
          // SetValue returns true only when the value changed, and only a change to true walks the
          // other entries. Setting those entries to false goes no further, because value is false
          // there. Example: checking B while A is checked sets A to false and leaves B checked.
          if (SetValue(ref _isLinked, value, nameof(IsLinked)) && value)
          {
            foreach (var singleSelectPersonViewModel in _allSingleSelectPersons.Except(new[] { this }))
            {
              singleSelectPersonViewModel.IsLinked = false;
            }
          }
        }
      }


      public bool IsInitiallyExpanded => false;

      public IReadOnlyList<ILinkableItemViewModel> Children => Array.Empty<ILinkableItemViewModel>();
      public Guid ID { get; }

      public void Save(Guid userID, IDBMATInterface database)
      {

      }
    }
  }
}
