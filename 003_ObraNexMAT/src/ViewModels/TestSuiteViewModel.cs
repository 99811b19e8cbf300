/*
 * Immutable pairing of a test suite's display name with its database ID.
 */
using System;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    public class TestSuiteViewModel : BindableBase
    {
        public TestSuiteViewModel(string name, Guid dataBaseID)
        {
            Name = name;
            DataBaseID = dataBaseID;
        }

        public Guid DataBaseID { get; }

        public string Name { get; }
    }
}
