/*
 * Wraps an ImportPerson as a selectable list row. It formats the name from a resource template and
 * derives the test count and the first and last test dates from the lazy test list.
 */
using System;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.MAT.Properties;

namespace ObraNex.MAT.ViewModels
{
  internal partial class ImportPersonViewModel : BindableBase
  {
    private readonly ImportPerson _person;
    private bool _isSelected;

    public ImportPersonViewModel(ImportPerson person)
    {
      _person = person;
    }

    public string Name => string.Format(Strings.ImportPersonViewModel_Name_Template, _person.FirstName, _person.LastName);

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetValue(ref _isSelected, value); }
    }

    /// <summary>
    /// Reading Tests, or either date, forces the lazy test list; a null list counts as 0.
    /// </summary>
    public int Tests => _person.Tests.Value?.Count ?? 0;

    public int Trainings => _person.Trainings;

    /// <summary>
    /// When there are no tests, both dates are null and their texts show "-".
    /// </summary>
    public DateTime? FirstTestDate => _person.Tests.Value?.Count > 0 ? _person.Tests.Value.Min() : (DateTime?)null;

    public DateTime? LastTestDate => _person.Tests.Value?.Count > 0 ? _person.Tests.Value.Max() : (DateTime?)null;

    public string FirstTestDateText => FirstTestDate?.ToShortDateString() ?? "-";

    public string LastTestDateText => LastTestDate?.ToShortDateString() ?? "-";

    internal ExportAthlete Data => _person.GetData();
  }
}
