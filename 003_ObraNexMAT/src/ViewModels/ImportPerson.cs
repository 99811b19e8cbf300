/*
 * Holds the summary of one person offered for import, together with a deferred way to load the
 * full export record. The test dates are computed lazily on first access, and GetData invokes the
 * supplied provider on every call, with no caching here.
 */
using System;
using System.Collections.Generic;
using ObraNex.Data;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
  internal class ImportPerson
  {
    private readonly Func<ExportAthlete> _dataProvider;

    public ImportPerson(string firstName, string lastName, string group, string subGroup, 
      Lazy<IReadOnlyCollection<DateTime>> tests, int trainings, Func<ExportAthlete> dataProvider)
    {
      FirstName = firstName;
      LastName = lastName;
      Group = group;
      SubGroup = subGroup;
      Tests = tests;
      Trainings = trainings;
      _dataProvider = dataProvider;
    }

    public string Group { get; }

    public string SubGroup { get; }

    public string FirstName { get; }

    public string LastName { get; }

    public Lazy<IReadOnlyCollection<DateTime>> Tests { get; }

    public int Trainings { get; }

    public ExportAthlete GetData()
    {
      return _dataProvider();
    }
  }
}
